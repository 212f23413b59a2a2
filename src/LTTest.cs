/*
 * When it starts, calls Show(1) on each active MoveMe component under this object.
 */
using UnityEngine;

public class LTTest : MonoBehaviour
{
    void Start()
    {
        var children = GetComponentsInChildren<MoveMe>();
        foreach(var child in children)
        {
            child.Show(1);
        }
    }
}
