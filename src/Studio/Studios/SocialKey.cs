/*
 * Pairs a prefixed social id with the game it belongs to, as sent in the CrossPromoIds of a
 * score-load request; the parameterless constructor lets serializers build it.
 */
namespace Studio.Studios
{
    public class SocialKey
    {
        public SocialKey()
        {

        }

        public SocialKey(string socialId, string gameId)
        {
            SocialId                                                        = socialId;
            GameId                                                          = gameId;
        }

        public string SocialId                                              { get; set; }
        public string GameId                                                { get; set; }
    }
}
