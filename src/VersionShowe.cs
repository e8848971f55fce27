/*
 * Writes Application.version at Start into whichever of the 2D and 3D text fields is assigned,
 * skipping any field that is null.
 */
using Dalsaza.Helper.Singleton;
using UnityEngine;
using RTLTMPro;
using Dalsaza.system;
using static Dalsaza.SpecialData;

public class VersionShowe : MonoBehaviour
{
    public RTLTextMeshPro version_txt;
    public RTLTextMeshPro3D version3d_txt;

    public void Start()
    {
        if (version_txt != null) {
            version_txt.text = Application.version;
        }
        if (version3d_txt != null) {
            version3d_txt.text = Application.version;
        }
    }
}
