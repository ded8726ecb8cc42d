// Stand-in for the Unity engine: the event system (current system, selection, event data, raycast results).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        protected readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        /// <summary>Screen position of the pointer.</summary>
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    /// <summary>Keeps the selected object; current is the system enabled last that is still enabled.</summary>
    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        GameObject selected;

        public static EventSystem current
        {
            get
            {
                for (int i = enabledSystems.Count - 1; i >= 0; i--)
                {
                    if (enabledSystems[i] != null)
                        return enabledSystems[i];
                    // Destroyed without being disabled first.
                    enabledSystems.RemoveAt(i);
                }
                return null;
            }
        }

        public GameObject currentSelectedGameObject { get { return selected; } }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            this.selected = selected;
        }

        void OnEnable()
        {
            enabledSystems.Remove(this);
            enabledSystems.Add(this);
        }

        void OnDisable()
        {
            enabledSystems.Remove(this);
        }
    }
}
