// Stands in for the Unity engine's UI and event system: only the members that the scripts call.
namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        /// <summary>True while the frame's tap is on a UI button.</summary>
        public bool IsPointerOverGameObject(int pointerId) => Input.overUI;
    }
}
