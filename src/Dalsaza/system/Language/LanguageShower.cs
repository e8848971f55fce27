/*
 * Fills one or two text components with the localized string, font and material for their keys.
 * Outside play mode it finds a LanguageController in the scene, so the context menu can preview
 * the text in the editor. In play mode it goes through the singleton. Start applies the values
 * once.
 */
using RTLTMPro;
using UnityEngine;
using static Dalsaza.SpecialData.Language;
using Dalsaza.Helper.Singleton;
using TMPro;
using BreakInfinity;

namespace Dalsaza.system.Language
{
    public class LanguageShower : MonoBehaviour
    {

        public Default type;
        /// <summary>
        /// When false, only the font and material are applied, and text set elsewhere is kept.
        /// </summary>
        public bool changeText = true;
        public SpecialData.MaterialLanguage material;

        public RTLTextMeshPro text;
        public RTLTextMeshPro3D text2;

        [ContextMenu("-> Update")]
        public void ShowValue()
        {
            if (!Application.isPlaying)
            {
                // Needs a LanguageController in a loaded scene; a null result makes the calls
                // below throw.
                LanguageController controller = FindAnyObjectByType<LanguageController>();
                if (text != null)
                {
                    if (changeText)
                    {
                        text.text = controller.GetString(type);
                    }
                    text.font = controller.GetFont(type);
                    // The font follows the type key, while the material follows the separate
                    // material key.
                    text.fontMaterial = controller.GetMaterial(material);
                }
                if (text2 != null)
                {
                    if (changeText)
                    {
                        text2.text = controller.GetString(type);
                    }
                    text2.font = controller.GetFont(type);
                    text2.fontMaterial = controller.GetMaterial(material);
                }
            }
            else
            {
                if (text != null)
                {
                    if (changeText)
                    {
                        text.text = Singleton<LanguageController>.Instance.GetString(type);
                    }
                    text.font = Singleton<LanguageController>.Instance.GetFont(type);
                    text.fontMaterial = Singleton<LanguageController>.Instance.GetMaterial(material);
                }
                if (text2 != null)
                {
                    if (changeText)
                    {
                        text2.text = Singleton<LanguageController>.Instance.GetString(type);
                    }
                    text2.font = Singleton<LanguageController>.Instance.GetFont(type);
                    text2.fontMaterial = Singleton<LanguageController>.Instance.GetMaterial(material);
                }

            }
        }
        private void Start()
        {
            ShowValue();
        }

        [ContextMenu("Print UniCode")]
        public void PrintUniCode()
        {
            for (int i = 0; i < text.text.Length; i++)
            {
                print(text.text + "_\\u" + ((int)text.text[i]).ToString("X4"));
            }
        }
    }
}
