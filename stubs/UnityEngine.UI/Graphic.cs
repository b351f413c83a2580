// Stands in for UnityEngine.UI's graphics (Graphic, Image, RawImage, Text): the state callers set and read; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic { }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        string m_Text = "";
        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }
    }
}
