// Stand-in for Unity's UnityEngine.UI graphics: Graphic (color), Image, RawImage, Text, and ScrollRect.
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1f;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Math.Clamp(value, 0f, 1f); }
    }

    public class RawImage : Graphic
    {
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class ScrollRect : MonoBehaviour
    {
        /// <summary>
        /// A plain field in this stub; in Unity setting it scrolls the content.
        /// </summary>
        public float horizontalNormalizedPosition;
    }
}
