// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events), event system (UnityEngine.EventSystems)
// and Canvas: the members the game calls. The host taps a Button by invoking onClick, a Toggle by flipping isOn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Instantiate copies the listeners, retargeted at the clones, as Unity copies an editor-wired event.
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public class EventSystem : Behaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        ToggleEvent m_OnValueChanged = new ToggleEvent();
        public ToggleEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;

        // Raises onValueChanged only on a change. In a group, turning one on turns the others off,
        // and the last one on stays on.
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (value == m_IsOn) return;
                if (!value && m_Group != null && !m_Group.AnyOnBut(this)) return;
                m_IsOn = value;
                if (value && m_Group != null) m_Group.TurnOffAllBut(this);
                onValueChanged.Invoke(value);
            }
        }

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group = value;
                if (m_IsOn && value != null) value.TurnOffAllBut(this);
            }
        }
    }

    // Members are the Toggles whose group is this one.
    public class ToggleGroup : MonoBehaviour
    {
        internal bool AnyOnBut(Toggle t)
        {
            foreach (var o in FindObjectsOfType<Toggle>())
                if (o != t && o.group == this && o.isOn) return true;
            return false;
        }

        internal void TurnOffAllBut(Toggle t)
        {
            foreach (var o in FindObjectsOfType<Toggle>())
                if (o != t && o.group == this) o.isOn = false;
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        float m_Vertical = 1f;
        // 1 is the top, 0 the bottom.
        public float verticalNormalizedPosition { get => m_Vertical; set => m_Vertical = Mathf.Clamp01(value); }
    }

    public class GraphicRaycaster : Behaviour { }
}
