namespace Studio
{
    using UnityEngine;

    /// <summary>
    /// Where a popup grows from: None keeps the pivot the scene gave it.
    /// </summary>
    public enum StudioPivot
    {
        None,
        Middle
    }

    public static class StudioPivotExtensions
    {
        public static bool IsNone(this StudioPivot pivot)
        {
            return pivot == StudioPivot.None;
        }

        public static Vector2 ToVector2(this StudioPivot pivot)
        {
            return new Vector2(0.5f, 0.5f);
        }
    }
}
