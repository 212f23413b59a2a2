/*
 * Builds the JSON body for the user-data call. The constructor copies the advertiser id, game id
 * and config collection name from shared singletons, clears the device payload and calls
 * FetchAll(false) to switch all three fetch flags off. The caller then switches on only the flags
 * it needs before calling ToJson.
 */
using Newtonsoft.Json;
using Opencoding.Console;

namespace Studio.Studios.API
{
    public class GetUserRequest
    {
        public GetUserRequest()
        {
            this.AdvId = StudioSingleton<StudioIdentifiers>.Instance.StudioAdvertiserId;
            this.GameId = StudioSingleton<StudioAPI>.Instance.DalmelixGameId;
            this.ToSaveDevice = null;
            this.ConfigColName = ConfigDownloader.ConfigColName;
            this.FetchAll(false);
        }
        public string AdvId { get; set; }
        public string GameId { get; set; }
        public bool OpGetDevice { get; set; }
        public bool OpGetPurchase { get; set; }
        public RegisterDeviceRequest ToSaveDevice { get; set; }
        public bool OpGetGameConfig { get; set; }
        public string ConfigColName { get; set; }
        
        /// <summary>
        /// Sets the device, purchase and game-config flags to the same value. ToSaveDevice is left
        /// as it is.
        /// </summary>
        public void FetchAll(bool val)
        {
            this.OpGetDevice = val;
            this.OpGetPurchase = val;
            this.OpGetGameConfig = val;
        }

        public string ToJson(Formatting format = Formatting.None)
        {
            return StudioJsonConvert.SerializeObjectIgnoreNull(this, format);
        }
    }
}
