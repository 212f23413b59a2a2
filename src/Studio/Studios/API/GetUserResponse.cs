/*
 * Holds the parsed answer to the user-data call. FromJson fills this existing instance from the
 * server text. IsSuccess passes only when Status is 0 and no error message came back: Status 0
 * with an empty message passes, while Status 0 with any message, or any other status, fails.
 */
using Newtonsoft.Json;
using Opencoding.Console;

namespace Studio.Studios.API
{
    public class GetUserResponse
    {
        public GetUserResponse()
        {
        }
        public int Status { get; set; }
        public string ErrorMessage { get; set; }

        public RegisterDeviceRequest MyDevice { get; set; }
        public PurchaseSummary MyPurchase { get; set; }

        public bool IsSuccess
        {
            get
            {
                return Status == 0 && string.IsNullOrEmpty(ErrorMessage);
            }
        }

        public void FromJson(string json)
        {
            StudioJsonConvert.PopulateObject(json, this);
        }
        public string ToJson()
        {
            return StudioJsonConvert.SerializeObjectIgnoreNull(this, Formatting.Indented);
        }
    }
}
