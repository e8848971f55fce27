// Stand-in for TextMesh Pro (TMPro): text components that keep their text, font and material; the input field; the font asset.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.Object { }

    public class TMP_Text : Graphic
    {
        public string text = "";
        public TMP_FontAsset font;
        public Material fontMaterial;
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public string text = "";
    }
}
