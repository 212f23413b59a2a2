/*
 * Creates the enemy on demand from the Resources prefab named after the theme, parents it here,
 * and reuses it until Free destroys it.
 */
using UnityEngine;

public class DragonItemSpawner : MonoBehaviour
{
    public EnemyTheme me;
    public DragonItem item;
    public Transform[] dragonPath;

    public DragonItem Spawn()
    {
        if (item == null)
        {
            var gObj = Instantiate(Resources.Load(GetPath())) as GameObject;
            gObj.transform.SetParent(transform, false);
            item = gObj.GetComponent<DragonItem>();
        }
        return item;
    }

    public void Free()
    {
        if (item != null)
            Destroy(item.gameObject);
        item = null;
    }

    string GetPath()
    {
        // A Boss theme loads "Enemies/Boss".
        return "Enemies/" + me.ToString();
    }
}
