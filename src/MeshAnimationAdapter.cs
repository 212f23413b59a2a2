/*
 * Keeps a sibling TextMesh's color equal to a serialized Color field, in edit mode as well as play
 * mode. Start first copies the mesh's current color into the field, so enabling the component
 * changes nothing on screen.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MeshAnimationAdapter : MonoBehaviour
{

    private TextMesh textMesh;

    public Color color = Color.white;

    void Start()
    {
        textMesh = GetComponent<TextMesh>();
        if (textMesh != null)
        {
            this.color = this.textMesh.color;
        }
    }

    void Update()
    {
        DoUpdate();
    }

    void DoUpdate()
    {
        if (textMesh != null && textMesh.color != this.color)
        {
            if (this.textMesh.color != this.color)
                this.textMesh.color = this.color;
        }

    }

}
