// Stand-in for Unity's UI and event system (namespaces UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.SceneManagement):
// only the members that the scripts call. Nothing is drawn; the host presses buttons by calling their handlers.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Scrollbar : MonoBehaviour
    {
        float position;
        public float value { get => position; set => position = Mathf.Clamp01(value); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class PointerEventData { }
}

namespace UnityEngine.SceneManagement
{
    // Tutorial.cs names this namespace; it calls nothing in it.
    public static class SceneManager { }
}
