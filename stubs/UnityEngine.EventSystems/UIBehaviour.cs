// Stands in for UnityEngine.EventSystems.UIBehaviour: the base of the UI components, with Unity's overridable messages.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        // Unity sends this when the RectTransform's size changes.
        protected virtual void OnRectTransformDimensionsChange() { }
    }
}
