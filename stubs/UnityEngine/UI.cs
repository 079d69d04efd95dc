/*
 * Stand-in for the Unity engine's UI, not Unity's own code: UnityEvent, Button and the event
 * system's selected object (the UI focus).
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();

        public void Select()
        {
            if (EventSystem.current)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            // Only records the object, where Unity also sends deselect and select events to the
            // old and new selections.
            currentSelectedGameObject = selected;
        }

        private void OnEnable()
        {
            current = this;
        }
    }
}
