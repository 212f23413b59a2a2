/*
 * Builds the request body for loading scores: the game id plus whichever of the user id, social
 * ids and cross-promotion keys are set. Callers can check HasAnythingToLoad, then CleanUp turns
 * empty strings and lists into null. ToJson then leaves out null members, so only the filled
 * fields reach the server.
 */
using System.Collections.Generic;
using System.Linq;

namespace Studio.Studios
{
    public class LoadScoreRequest
    {
        public LoadScoreRequest()
        {
            // empty values, so that server can return smartly based on non-empty values
            UserId                                                 = null;
            SocialIds                                              = null;
            CrossPromoIds                                          = null;

            // Read from SELDAVEX at construction. CleanUp turns an empty value into null, which
            // then drops it from the JSON.
            GameId                                                 = StudioSingleton<SELDAVEX>.Instance.GameId;
        }

        /// <summary>
        /// req game id so that no need to fetch it from db
        /// </summary>
        public string GameId                                       { get; set; }

        /// <summary>
        /// My DALMELIX id
        /// </summary>
        public string UserId                                       { get; set; }

        /// <summary>
        /// list of all my nativeIds
        /// </summary>
        public List<string> SocialIds                              { get; set; }

        /// <summary>
        /// list of all my cross promo ids
        /// </summary>
        public List<SocialKey> CrossPromoIds                       { get; set; }

        /// <summary>
        /// Returns true as soon as one lookup source is present: a non-empty UserId, or a SocialIds
        /// or CrossPromoIds list with at least one entry. A GameId on its own does not count.
        /// </summary>
        public bool HasAnythingToLoad()
        {
            if(!string.IsNullOrEmpty(UserId))
            {
                return true;
            }

            if(SocialIds != null && SocialIds.Count > 0)
            {
                return true;
            }

            if(CrossPromoIds != null && CrossPromoIds.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Empty lists become null rather than being written as [], and empty strings become null,
        /// so serialization leaves them all out.
        /// </summary>
        public void CleanUp()
        {
            if(string.IsNullOrEmpty(GameId))
            {
                GameId                                                 = null;
            }

            if(string.IsNullOrEmpty(UserId))
            {
                UserId                                                 = null;
            }

            if(SocialIds != null && SocialIds.Count == 0)
            {
                SocialIds                                              = null;
            }

            if(CrossPromoIds != null && CrossPromoIds.Count == 0)
            {
                CrossPromoIds                                          = null;
            }


        }

        /// <summary>
        /// Produces compact single-line JSON with null members left out.
        /// </summary>
        public string ToJson()
        {
            return StudioJsonConvert.SerializeObjectIgnoreNull(this,Newtonsoft.Json.Formatting.None);
        }
    }
}
