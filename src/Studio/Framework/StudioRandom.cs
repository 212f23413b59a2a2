namespace Studio
{
    using System.Collections.Generic;

    /// <summary>
    /// Random picks over the engine's random numbers.
    /// </summary>
    public static class StudioRandom
    {
        public static bool getRandomBool()
        {
            return UnityEngine.Random.Range(0, 2) == 1;
        }

        /// <summary>
        /// True with the given chance in percent: 25 is true a quarter of the time.
        /// </summary>
        public static bool getRandomWeightageBool(float percent)
        {
            return UnityEngine.Random.Range(0f, 100f) < percent;
        }

        public static T pickRandom<T>(params T[] items)
        {
            return items[UnityEngine.Random.Range(0, items.Length)];
        }

        public static T pickRandom<T>(List<T> items)
        {
            return items[UnityEngine.Random.Range(0, items.Count)];
        }

        /// <summary>
        /// One of the first `max` items.
        /// </summary>
        public static T pickRandom<T>(List<T> items, int max)
        {
            return items[UnityEngine.Random.Range(0, UnityEngine.Mathf.Min(max, items.Count))];
        }
    }
}
