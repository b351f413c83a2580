// Stands in for UnityEngine.UI's layout and canvas parts (LayoutGroup, VerticalLayoutGroup, CanvasScaler, RectMask2D) and UnityEngine.RectOffset: settings only; nothing is laid out or clipped.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class RectOffset
    {
        public int top, bottom;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; } = new RectOffset();
    }

    public class VerticalLayoutGroup : LayoutGroup { }

    public class CanvasScaler : UIBehaviour { }

    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour { }
}
