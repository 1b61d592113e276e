// Stand-in for the Unity engine: UI components and the event system's selection, without drawing.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A label.
    /// </summary>
    public class Text : Behaviour {
        public string text = "";
    }

    public class Toggle : Behaviour {
        public bool isOn = true;
    }

    public class Slider : Behaviour {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Data passed with a selection.
    /// </summary>
    public class BaseEventData {
    }

    public interface ISelectHandler {
        void OnSelect(BaseEventData eventData);
    }

    /// <summary>
    /// The scene's selection; the newest one made is current.
    /// </summary>
    public class EventSystem : Behaviour {

        public static EventSystem current;
        public GameObject firstSelectedGameObject;
        public GameObject currentSelectedGameObject;

        public EventSystem() { current = this; }

        /// <summary>
        /// Calls OnSelect on each ISelectHandler of the new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
            if (selected == null) { return; }
            foreach (ISelectHandler handler in selected.components.OfType<ISelectHandler>().ToArray()) { Application.Send(handler, "OnSelect", new BaseEventData()); }
        }
    }
}
