/*
 * Purchase summary record that the device manager caches between server fetches and writes to
 * ObscuredPrefs. ToJson gives an indented form.
 */
using Newtonsoft.Json;
using Opencoding.Console;

namespace Studio.Studios.API
{
    public class PurchaseSummary
    {
        public PurchaseSummary()
        {
        }
        public float TierValue { get; set; }
        public int BestTime { get; set; }
        public int BestDay { get; set; }
        
        public string ToJson()
        {
            return StudioJsonConvert.SerializeObjectIgnoreNull(this, Formatting.Indented);
        }
    }
}
