using UnityEngine;
using Studio;
using Spine.Unity;

public class CharacterItemSpawner : MonoBehaviour
{

    public CharacterTheme me;
    public CharacterItem item;


    /// <summary>
    /// Returns the cached item if there is one; otherwise it loads the prefab named after the theme
    /// under Players/, and adds a CharacterItem component if the prefab has none.
    /// </summary>
    public CharacterItem Spawn()
    {
        if (item != null) return item;
        GameObject character = Instantiate<GameObject>(ResourceLoader.Instance.GetObj(GetPath()));
        character.transform.SetParent(transform, false);
        item = character.GetComponentInChildren<CharacterItem>();
        if (item == null)
        {
            item = character.AddComponent<CharacterItem>();
        }
        item.me = me;
        return item;
    }

    /// <summary>
    /// Destroys the spawned prefab, whichever of its objects carries the item, and clears the item
    /// reference, so the next Spawn makes a new one.
    /// </summary>
    public void Free()
    {
        if (item != null)
        {
            Transform spawned = item.transform;
            while (spawned.parent != null && spawned.parent != transform) spawned = spawned.parent;
            Destroy(spawned.gameObject);
        }
        item = null;
    }

    string GetPath()
    {
        // Example: PlrCharacter_1 resolves to "Players/PlrCharacter_1".
        return string.Format("{0}{1}", "Players/", me.ToString());
    }
}
