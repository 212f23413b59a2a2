/*
 * Holds one level button on the map. Awake sets a uniform scale from LerpResolution(0.85, 1).
 * SetLevel always records the id; when activate is true and no child exists yet, it spawns the
 * button, reparents the button's parent here, may flip this slot 180° on Y, and resets the map
 * name to zero world rotation so it is not mirrored.
 */
using UnityEngine;

public class LevelButtonParent : MonoBehaviour
{
    private const bool POOL_ENABLED = false;

    public SelectLevel child;

    public int ID;

    public bool flipMe;

    void Awake()
    {
        transform.localScale = Studio.StudioUILib.LerpResolution(0.85f, 1f) * Vector3.one;
    }

    public void SetLevel(int id, bool activate)
    {
        ID = id;

        if (activate && child == null)
        {
            child = BranchPairSetup.Instance.SpawnLevelButton(id);
            child.transform.parent.SetParent(transform, false);
            child.SetLevel(ID);

            if(flipMe)
            {
                transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }

            child.MapName.transform.rotation = Quaternion.Euler(Vector3.zero);
        }
    }
}
