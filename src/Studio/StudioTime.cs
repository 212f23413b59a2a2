/*
 * Reads Unity's clocks and converts between DateTime and Unix time, counted in milliseconds since
 * the UTC epoch in both directions.
 */
namespace Studio{
    using System;
    using UnityEngine;

    public class StudioTime {

        // http://www.epochconverter.com/csharp
        public StudioTime() {
        }

        public static float getTime(bool timeScaleIndependent = false)
        {
            // realtimeSinceStartup keeps advancing while timeScale is zero; Time.time does not.
            return  (timeScaleIndependent) ? Time.realtimeSinceStartup : Time.time ;
        }

        public static DateTime FromUnixTime(double unixMs)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(unixMs);
        }

        public static double ToUnixTime(DateTime date)
        {
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Converts to UTC first, so local and UTC inputs for the same instant give the same
            // value; Convert.ToInt64 rounds to whole milliseconds.
            return Convert.ToInt64((date.ToUniversalTime() - epoch).TotalMilliseconds);
        }


    }

}
