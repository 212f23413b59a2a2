/*
 * In the editor, each time it is enabled, rebuilds world sprites from UI images. It first clears
 * the children of parent. Then, for each direct child, it copies the sprite of the first
 * grandchild's Image into a new SpriteRenderer at the same world position under parent and hides
 * the Image. When CLEAN is set, it also removes the Images and then this component.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorSpawnSprites : MonoBehaviour
{
    public Transform parent;
    public bool CLEAN;

    /// <summary>
    /// Keeps only the digits and pads a single digit: "Map_7" gives "WorldSprite07" and "Map 12"
    /// gives "WorldSprite12".
    /// </summary>
    string GetName(string name)
    {
        string real = string.Empty;
        foreach (var item in name.ToCharArray())
        {
            if (char.IsNumber(item))
            {
                real += item.ToString();
            }
        }
        if (real.Length == 1)
        {
            real = "0" + real;
        }
        return "WorldSprite" + real;
    }

    void Do()
    {
        Debug.Log("--- MAP SPRITING -----");
        foreach (var item in parent.transform.GetComponentsInChildren<Transform>())
        {
            // GetComponentsInChildren also returns parent itself, so it is skipped to keep the
            // container.
            if (item != parent)
            {
                DestroyImmediate(item.gameObject);
            }
        }

        for (int i = 0; i < this.transform.childCount; i++)
        {
            var child = this.transform.GetChild(i);
            var scrollItem = child.GetChild(0).GetChild(0);
            GameObject go = new GameObject();
            go.name = GetName(scrollItem.name);
            go.AddComponent<SpriteRenderer>().sprite = scrollItem.GetComponent<UnityEngine.UI.Image>().sprite;
            go.transform.SetParent(parent);
            go.transform.position = scrollItem.position;
            go.GetComponent<SpriteRenderer>().sortingOrder = -2;
            go.transform.localScale = 1.23f * Vector3.one;
            scrollItem.GetComponent<UnityEngine.UI.Image>().enabled = false;
            if (CLEAN)
            {
                DestroyImmediate(scrollItem.GetComponent<UnityEngine.UI.Image>());
            }
        }
        // Disabling means the next enable in the editor runs the rebuild again.
        enabled = false;

        if (CLEAN)
            DestroyImmediate(this);
    }

    void OnEnable()
    {
        if (!Application.isPlaying)
            Do();
    }
}
