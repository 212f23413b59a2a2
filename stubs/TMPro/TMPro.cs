// Stand-in for TextMesh Pro (TMPro): the text components keep the text, colour, font material and
// right-to-left flag they are given. Written from the game's calls.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject { }

    public class TMP_Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public bool isRightToLeftText { get; set; }
        public TMP_FontAsset font { get; set; }
        public Material fontMaterial { get; set; } = new Material();
        public Vector4 margin { get; set; }
        public void UpdateMeshPadding() { }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public static class ShaderUtilities
    {
        public static int ID_UnderlayColor = 1;
    }
}
