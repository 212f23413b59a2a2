/*
 * Parsed reply to a device registration, with the device record in Data. IsSuccess needs Status 0
 * and an empty error message. FromJson fills this instance in place.
 */
using Newtonsoft.Json;
using Opencoding.Console;

namespace Studio.Studios.API
{
    public class RegisterDeviceResponse
    {
        public RegisterDeviceResponse()
        {
        }
        public int Status { get; set; }
        public string ErrorMessage { get; set; }
        public RegisterDeviceRequest Data { get; set; }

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
    }
}
