/*
 * Also runs in edit mode: setting updateNow moves each active child SpriteRenderer to the named
 * sorting layer on the next Update, then clears the flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetSpriterSortingLayer : MonoBehaviour {
    public bool updateNow;
    public string sortingLayer = "Animals";

    void Set()
    {
        var sprs = GetComponentsInChildren<SpriteRenderer>();
        foreach (var sr in sprs)
        {
            Debug.Log("Sr enabled = " + sr.enabled);
            sr.sortingLayerName = sortingLayer;
            Debug.Log("Sr enabled = " + sr.enabled);
        }
        updateNow = false;
    }
    void Update()
    {
        if (updateNow)
        {
            Set();
        }
    }
}
