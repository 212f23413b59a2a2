/*
 * Shape of a save reply: the stored social maps and scores, and MyDataSaved, which stays null when
 * the reply carries no such flag. ToJson leaves out null members.
 */
using System.Collections.Generic;
namespace Studio.Studios
{
    public class SaveScoreResponse
    {
        public SaveScoreResponse()
        {

        }

        public List<StudiosSocialMap> SocialMaps                { get; set; } 
        public List<StudiosScore> Scores                        { get; set; }
        public bool? MyDataSaved                                { get; set; }

        public string ToJson()
        {
            return StudioJsonConvert.SerializeObjectIgnoreNull(this);
        }
    }
}
