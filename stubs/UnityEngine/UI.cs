// Stand-in for Unity's UI and EventSystem: Text, Image, Button with keyboard navigation, Scrollbar, Slider, and the
// selection with Select/Deselect/Submit events. Not Unity: a plain replacement written from how the scripts call it.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class BaseEventData
    {
        readonly EventSystem system;
        public BaseEventData(EventSystem eventSystem) { system = eventSystem; }
        public GameObject selectedObject => system.currentSelectedGameObject;
    }

    public class UIBehaviour : MonoBehaviour { }

    /// <summary>
    /// Holds the selection. Each frame the arrows (and W/A/S/D) move it: along the button's explicit navigation where
    /// set, else to the previous (up, left) or next (down, right) active, interactable Selectable in hierarchy order;
    /// Enter sends Submit to the selected object's handlers.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject firstSelectedGameObject { get; set; }
        GameObject selected;

        public GameObject currentSelectedGameObject => selected;

        void OnEnable() => current = this;

        public void SetSelectedGameObject(GameObject selection, BaseEventData pointer)
        {
            if (selection == selected) return;
            Send<IDeselectHandler>(selected, h => h.OnDeselect(pointer));
            selected = selection;
            Send<ISelectHandler>(selected, h => h.OnSelect(pointer));
        }

        static void Send<T>(GameObject target, System.Action<T> call) where T : IEventSystemHandler
        {
            if (!target || !target.activeInHierarchy) return;
            foreach (T handler in target.GetComponents<T>())
            {
                if (handler is Behaviour b && !b.isActiveAndEnabled) continue;
                try { call(handler); }
                catch (System.Exception e) { Debug.LogException(e); }
            }
        }

        void Update()
        {
            int step = 0;
            bool up = Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W);
            bool down = Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S);
            bool left = Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A);
            bool right = Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D);
            if (up || left) step = -1;
            if (down || right) step = 1;
            if (step != 0) Move(up, down, left, step);
            if (Input.GetKeyDown(KeyCode.Return) && selected)
                Send<ISubmitHandler>(selected, h => h.OnSubmit(new BaseEventData(this)));
        }

        void Move(bool up, bool down, bool left, int step)
        {
            if (!selected)
            {
                if (firstSelectedGameObject) SetSelectedGameObject(firstSelectedGameObject, new BaseEventData(this));
                return;
            }
            UI.Selectable from = selected.GetComponent<UI.Selectable>();
            if (from != null && from.navigation.mode == UI.Navigation.Mode.Explicit)
            {
                UI.Navigation n = from.navigation;
                UI.Selectable to = up ? n.selectOnUp : down ? n.selectOnDown : left ? n.selectOnLeft : n.selectOnRight;
                if (to && to.IsSelectable) SetSelectedGameObject(to.gameObject, new BaseEventData(this));
                return;
            }
            // Unity's automatic navigation picks the nearest Selectable on screen in the arrow's
            // direction, and Mode.None gives no navigation at all. This stub instead steps through
            // hierarchy order for every mode but Explicit, None included.
            var all = new List<UI.Selectable>();
            foreach (GameObject go in Host.AllObjects())
                if (go.GetComponent<UI.Selectable>() is UI.Selectable s) all.Add(s);
            int at = all.FindIndex(s => s.gameObject == selected);
            if (at < 0) return;
            for (int i = at + step; i >= 0 && i < all.Count; i += step)
                if (all[i].IsSelectable)
                {
                    SetSelectedGameObject(all[i].gameObject, new BaseEventData(this));
                    return;
                }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour { }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct Navigation
    {
        public enum Mode { None, Horizontal, Vertical, Automatic, Explicit }
        public Mode mode;
        public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };

        internal bool IsSelectable => interactable && isActiveAndEnabled;
    }

    public class Button : Selectable { }

    public class Scrollbar : UIBehaviour
    {
        float current;
        /// <summary>Kept within 0..1.</summary>
        public float value { get => current; set => current = Mathf.Clamp01(value); }
    }

    public class Slider : UIBehaviour
    {
        float current;
        public float value { get => current; set => current = Mathf.Clamp01(value); }
    }
}
