/*
 * Writes ItemManager.CapOfLife into this text each time the object is enabled.
 */
using UnityEngine;
using Studio;

public class MaxLifeCounter : StudioText
{
    private void OnEnable()
    {
        Set(ItemManager.CapOfLife.ToString());
    }
}
