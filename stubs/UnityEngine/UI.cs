// Stand-in for Unity UI: components that hold their values and invoke their events; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    [System.Serializable]
    public class RectOffset
    {
        public int left { get; set; }

        public int right { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IBeginDragHandler
    {
    }

    public interface IEndDragHandler
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    public class AnimationTriggers
    {
        [SerializeField] private string m_NormalTrigger = "Normal";
        [SerializeField] private string m_DisabledTrigger = "Disabled";

        public string normalTrigger { get { return m_NormalTrigger; } }

        public string disabledTrigger { get { return m_DisabledTrigger; } }
    }

    public class Selectable : MonoBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint,
            Animation,
        }

        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        private readonly AnimationTriggers _animationTriggers = new AnimationTriggers();

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Transition transition
        {
            get { return m_Transition; }
            set { m_Transition = value; }
        }

        public AnimationTriggers animationTriggers { get { return _animationTriggers; } }
    }

    /// <summary>Pressing it is its onClick's Invoke.</summary>
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private readonly ButtonClickedEvent _onClick = new ButtonClickedEvent();

        /// <summary>
        /// Invoking it ignores interactable and whether the button is active, which Unity checks
        /// before firing onClick on a press.
        /// </summary>
        public ButtonClickedEvent onClick { get { return _onClick; } }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;

        /// <summary>
        /// The toggle joins its group when enabled but never leaves it when disabled, unlike Unity,
        /// whose Toggle drops out of its group in OnDisable.
        /// </summary>
        private void OnEnable()
        {
            m_Group?.RegisterToggle(this);
        }

        /// <summary>Turning on tells the group, which turns the others off; the last one on in a group stays on.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                // The group here always keeps one toggle on, like a Unity group with
                // allowSwitchOff off; a Unity group can be set to allow switching all off.
                if (m_IsOn == value || (!value && m_Group != null && !m_Group.AnyOtherOn(this)))
                {
                    return;
                }
                m_IsOn = value;
                if (value && m_Group != null)
                {
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group?.UnregisterToggle(this);
                m_Group = value;
                if (value != null)
                {
                    value.RegisterToggle(this);
                    if (m_IsOn)
                    {
                        value.NotifyToggleOn(this);
                    }
                }
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        private readonly List<Toggle> _toggles = new List<Toggle>();

        public void RegisterToggle(Toggle toggle)
        {
            if (!_toggles.Contains(toggle))
            {
                _toggles.Add(toggle);
            }
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            _toggles.Remove(toggle);
        }

        internal bool AnyOtherOn(Toggle toggle)
        {
            return _toggles.Exists(t => t != toggle && t.isOn);
        }

        /// <summary>
        /// There is no check that the toggle belongs to this group, unlike Unity, which throws an
        /// ArgumentException for one that does not.
        /// </summary>
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var other in _toggles.ToArray())
            {
                if (other != toggle && other.isOn)
                {
                    other.isOn = false;
                }
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private readonly ScrollRectEvent _onValueChanged = new ScrollRectEvent();
        private Vector2 _normalizedPosition;

        public ScrollRectEvent onValueChanged { get { return _onValueChanged; } }

        public Vector2 velocity { get; set; }

        public float horizontalNormalizedPosition
        {
            get { return _normalizedPosition.x; }
            set { SetNormalizedPosition(new Vector2(value, _normalizedPosition.y)); }
        }

        public float verticalNormalizedPosition
        {
            get { return _normalizedPosition.y; }
            set { SetNormalizedPosition(new Vector2(_normalizedPosition.x, value)); }
        }

        /// <summary>
        /// No content moves here: the value is only stored, whereas Unity's ScrollRect places its
        /// content to match.
        /// </summary>
        private void SetNormalizedPosition(Vector2 position)
        {
            if (position.x == _normalizedPosition.x && position.y == _normalizedPosition.y)
            {
                return;
            }
            _normalizedPosition = position;
            _onValueChanged.Invoke(position);
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
        [SerializeField] private RectOffset m_Padding = new RectOffset();
        [SerializeField] private float m_Spacing;

        public RectOffset padding
        {
            get { return m_Padding; }
        }

        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        /// <summary>Lines the active children up from padding.left, each as wide as its preferred width (else its rect), spacing apart.</summary>
        public void SetLayoutHorizontal()
        {
            var x = (float)padding.left;
            foreach (Transform child in transform)
            {
                if (!(child is RectTransform rect) || !child.gameObject.activeSelf)
                {
                    continue;
                }
                var element = child.GetComponent<LayoutElement>();
                var width = element != null && element.preferredWidth >= 0f ? element.preferredWidth : rect.rect.width;
                rect.anchoredPosition = new Vector2(x + width * rect.pivot.x, rect.anchoredPosition.y);
                x += width + spacing;
            }
        }
    }

    public class LayoutElement : MonoBehaviour
    {
        [SerializeField] private float m_PreferredWidth = -1f;

        public float preferredWidth
        {
            get { return m_PreferredWidth; }
            set { m_PreferredWidth = value; }
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] private float m_MatchWidthOrHeight;

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; }
        }
    }
}
