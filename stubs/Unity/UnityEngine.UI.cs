// Stand-in for Unity's UI (namespaces UnityEngine.UI and UnityEngine.Events): the members that the
// game's scripts call, and the click that the host sends. Nothing is drawn or laid out.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public FontStyle fontStyle;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
        }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();

        // A click reaches the button only while it is active and enabled.
        public void Click()
        {
            if (isActiveAndEnabled)
                onClick.Invoke();
        }
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
        public ToggleGroup group;

        // Clicked in a group, a toggle turns on and the others in the group off.
        public void Click()
        {
            if (!isActiveAndEnabled)
                return;
            if (group)
                foreach (Toggle toggle in group.GetComponentsInChildren<Toggle>())
                    toggle.isOn = toggle == this;
            else
                isOn = !isOn;
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public float horizontalNormalizedPosition;
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public void CalculateLayoutInputHorizontal()
        {
        }
    }

    public class ContentSizeFitter : MonoBehaviour
    {
        public void SetLayoutHorizontal()
        {
        }
    }
}
