// Stands in for UnityEngine.EventSystems.EventSystem: the current event system; whether the pointer is over UI is host-set state.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        public static EventSystem current => s_Current;

        static EventSystem() { PlayerLoop.onReset += () => s_Current = null; }

        /// <summary>Host state: what IsPointerOverGameObject() reports.</summary>
        public bool pointerOverGameObject;

        public bool IsPointerOverGameObject() => pointerOverGameObject;

        protected override void OnEnable()
        {
            if (s_Current == null) s_Current = this;
        }

        protected override void OnDisable()
        {
            if (s_Current == this) s_Current = null;
        }
    }
}
