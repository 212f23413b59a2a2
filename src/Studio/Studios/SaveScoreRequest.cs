/*
 * Builds the request body for saving scores, stamped at construction with the current game and
 * user ids from SELDAVEX. Callers fill SocialMaps, Scores and MyData, and use HasDataToSave to
 * skip empty requests. CleanUp nulls out empty values before ToJson writes compact JSON without
 * nulls.
 */
using System.Collections.Generic;

namespace Studio.Studios
{
    public class SaveScoreRequest
    {
        public SaveScoreRequest()
        {
            GameId                                                  = StudioSingleton<SELDAVEX>.Instance.GameId;
            UserId                                                  = StudioSingleton<SELDAVEX>.Instance.UserId;
            SocialMaps                                              = null;
            Scores                                                  = null;
            MyData                                                   = null;
        }

        public string GameId                                        {get; set;}
        public string UserId                                        {get; set;}
        public List<StudiosSocialMap> SocialMaps                    {get; set;}
        public List<StudiosScore> Scores                            {get; set;}
        public StudiosUserData MyData                                {get; set;}

        /// <summary>
        /// Only social maps or scores count; a request carrying just MyData reports false.
        /// </summary>
        public bool HasDataToSave()
        {
            return (SocialMaps != null && SocialMaps.Count > 0)
                || (Scores != null && Scores.Count > 0);
        }

        /// <summary>
        /// removes nulls and empty LISTs
        /// to not affect the response
        /// </summary>
        public void CleanUp()
        {
            if(string.IsNullOrEmpty(GameId))
            {
                GameId                                              = null;
            }

            if(string.IsNullOrEmpty(UserId))
            {
                UserId                                              = null;
            }

            if(SocialMaps != null && SocialMaps.Count == 0)
            {
                SocialMaps                                          = null;
            }

            // MyData is left untouched; only the two lists are cleared, and only when empty.
            if(Scores != null && Scores.Count == 0)
            {
                Scores                                              = null;
            }
        }

        public string ToJson()
        {
            return StudioJsonConvert.SerializeObjectIgnoreNull(this,Newtonsoft.Json.Formatting.None);
        }
    }
}
