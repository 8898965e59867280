// Stand-in for Unity's UI event system (UnityEngine.EventSystems): the pointer handlers, sent when the user clicks a UI object.
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class PointerEventData { }

    internal static class EventSystem
    {
        private static GameObject hovered;

        /// <summary>The press of a click on a UI object: enter and down go to the first object up the hierarchy that handles each.</summary>
        internal static void Press(GameObject target)
        {
            PointerEventData data = new PointerEventData();
            if (hovered != target)
            {
                if (hovered != null && hovered.activeInHierarchy) Handler<IPointerExitHandler>(hovered)?.OnPointerExit(data);
                hovered = target;
                Handler<IPointerEnterHandler>(target)?.OnPointerEnter(data);
            }
            Handler<IPointerDownHandler>(target)?.OnPointerDown(data);
        }

        /// <summary>The release of a click: up and click, then the button, toggle or input field takes it.</summary>
        internal static void Release(GameObject target)
        {
            PointerEventData data = new PointerEventData();
            Handler<IPointerUpHandler>(target)?.OnPointerUp(data);
            foreach (UI.Selectable selectable in target.GetComponents<UI.Selectable>())
            {
                if (!selectable.isActiveAndEnabled || !selectable.interactable) continue;
                if (selectable is UI.Button button) button.onClick.Invoke();
                else if (selectable is UI.Toggle toggle) toggle.isOn = !toggle.isOn;
                else if (selectable is TMPro.TMP_InputField field) field.ActivateInputField();
            }
        }

        private static T Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                T handler = t.gameObject.GetComponents<T>().FirstOrDefault(h => !(h is Behaviour b) || b.isActiveAndEnabled);
                if (handler != null) return handler;
            }
            return null;
        }
    }
}
