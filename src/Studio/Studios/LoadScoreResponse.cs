/*
 * Shape of a score-load reply: social maps, scores, other games' user data and this user's own
 * record. ToJson writes it back out with null members left out.
 */
using System.Collections.Generic;
namespace Studio.Studios
{
    public class LoadScoreResponse
    {
        public LoadScoreResponse()
        {

        }

        public List<StudiosSocialMap> SocialMaps       { get; set; } 
        public List<StudiosScore> Scores               { get; set; }
        public List<StudiosUserData> CrossUserData     { get; set; }
        public StudiosUserData MyUserData              { get; set; }

        public string ToJson()
        {
            return StudioJsonConvert.SerializeObjectIgnoreNull(this);
        }
    }
}
