// Stand-in for RTLTMPro's right-to-left TextMesh Pro texts: the text is stored as given (no reshaping).
using TMPro;

namespace RTLTMPro
{
    public class RTLTextMeshPro : TextMeshProUGUI { }
    public class RTLTextMeshPro3D : TextMeshPro { }
}
