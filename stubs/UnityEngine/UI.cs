// Part of the stand-in for the Unity engine: UnityEngine.UI (nothing is drawn; state, events and the canvas
// scaling the scripts read).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        public int fontSize { get; set; } = 14;

        public TextAnchor alignment { get; set; }
    }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        public bool preserveAspect { get; set; }

        // The sprite's size in pixels.
        public override void SetNativeSize()
        {
            if (sprite != null)
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public Graphic targetGraphic { get; set; }

        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        /// <summary>
        /// Only the flag counts here; Unity also gives false when a parent CanvasGroup disallows
        /// interaction.
        /// </summary>
        public virtual bool IsInteractable() { return interactable; }
    }

    // The host's click invokes onClick (Button does not take the pointer events itself here).
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float m_Value;

        /// <summary>
        /// Changing minValue or maxValue leaves value as it is here; Unity's setters clamp it
        /// again, which can fire onValueChanged.
        /// </summary>
        public float minValue { get; set; }

        public float maxValue { get; set; } = 1f;

        public bool wholeNumbers { get; set; }

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers)
                    v = (float)Math.Round(v);
                if (v == m_Value)
                    return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        public float normalizedValue
        {
            get { return maxValue == minValue ? 0f : (value - minValue) / (maxValue - minValue); }
            set { this.value = minValue + (maxValue - minValue) * value; }
        }
    }

    // A drag moves the content (kept within the view, as after Unity's elastic return) and reports
    // normalizedPosition to onValueChanged.
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;

        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        RectTransform View { get { return viewport != null ? viewport : GetComponent<RectTransform>(); } }

        // 0 at the left / bottom end, 1 at the right / top end.
        float Get(int axis)
        {
            if (content == null)
                return 0f;
            Rect view = View.rect, c = content.rect;
            Vector3 p = content.localPosition;
            float cMin = (axis == 0 ? p.x + c.x : p.y + c.y), vMin = axis == 0 ? view.x : view.y;
            float span = axis == 0 ? c.width - view.width : c.height - view.height;
            // The 0-or-1 answer is taken only for near-equal sizes here; Unity also takes it when
            // the content is smaller than the view, where this divides by a negative span.
            if (Math.Abs(span) < 0.001f)
                return vMin > cMin ? 1f : 0f;
            return (vMin - cMin) / span;
        }

        void Set(int axis, float value)
        {
            if (content == null)
                return;
            Rect view = View.rect, c = content.rect;
            Vector3 p = content.localPosition;
            if (axis == 0)
                p.x = view.x - value * (c.width - view.width) - c.x;
            else
                p.y = view.y - value * (c.height - view.height) - c.y;
            content.localPosition = p;
        }

        /// <summary>
        /// These setters fire onValueChanged at once, even when nothing moved; Unity fires it from
        /// LateUpdate and only after the content or the bounds changed.
        /// </summary>
        public float horizontalNormalizedPosition { get { return Get(0); } set { Set(0, value); onValueChanged.Invoke(normalizedPosition); } }

        public float verticalNormalizedPosition { get { return Get(1); } set { Set(1, value); onValueChanged.Invoke(normalizedPosition); } }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(Get(0), Get(1)); }
            set { Set(0, value.x); Set(1, value.y); onValueChanged.Invoke(normalizedPosition); }
        }

        public void StopMovement() { }

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null || !IsActive())
                return;
            Rect view = View.rect, c = content.rect;
            Vector3 p = content.localPosition;
            if (horizontal && c.width > view.width)
                p.x += eventData.delta.x;
            if (vertical && c.height > view.height)
                p.y += eventData.delta.y;
            content.localPosition = p;
            if (horizontal && c.width > view.width)
                Set(0, Mathf.Clamp01(Get(0)));
            if (vertical && c.height > view.height)
                Set(1, Mathf.Clamp01(Get(1)));
            onValueChanged.Invoke(normalizedPosition);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class Canvas : Behaviour
    {
        float m_ScaleFactor = 1f;

        public bool overrideSorting { get; set; }

        public int sortingOrder { get; set; }

        public Camera worldCamera { get; set; }

        public float referencePixelsPerUnit { get; set; } = 100f;

        // A root canvas covers the screen: its rect is the screen over the scale factor.
        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set
            {
                m_ScaleFactor = value;
                if (isRootCanvas && value > 0f)
                    GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width / value, Screen.height / value);
            }
        }

        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                    if (t.m_GameObject.Find(typeof(Canvas)) != null)
                        return false;
                return true;
            }
        }
    }

    // As Unity's: Handle() on enable and every Update, by uiScaleMode.
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

        protected ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        protected float m_ReferencePixelsPerUnit = 100;
        protected float m_ScaleFactor = 1;
        protected Vector2 m_ReferenceResolution = new Vector2(800, 600);
        protected ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        protected float m_MatchWidthOrHeight = 0;

        Canvas m_Canvas;
        float m_PrevScaleFactor = 1;
        float m_PrevReferencePixelsPerUnit = 100;

        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }

        public float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } set { m_ReferencePixelsPerUnit = value; } }

        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = Mathf.Max(0.01f, value); } }

        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }

        public ScreenMatchMode screenMatchMode { get { return m_ScreenMatchMode; } set { m_ScreenMatchMode = value; } }

        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_Canvas = GetComponent<Canvas>();
            Handle();
        }

        protected override void OnDisable()
        {
            SetScaleFactor(1);
            SetReferencePixelsPerUnit(100);
            base.OnDisable();
        }

        protected virtual void Update()
        {
            Handle();
        }

        protected virtual void Handle()
        {
            if (m_Canvas == null || !m_Canvas.isRootCanvas)
                return;
            switch (m_UiScaleMode)
            {
                case ScaleMode.ScaleWithScreenSize: HandleScaleWithScreenSize(); break;
                // ConstantPhysicalSize lands here too, so it acts as constant pixel size; Unity
                // sizes it from the screen's dpi.
                default: HandleConstantPixelSize(); break;
            }
        }

        protected virtual void HandleConstantPixelSize()
        {
            SetScaleFactor(m_ScaleFactor);
            SetReferencePixelsPerUnit(m_ReferencePixelsPerUnit);
        }

        // The game's ExCanvasScaler brings its own scaling; no canvas here uses the plain one's.
        protected virtual void HandleScaleWithScreenSize()
        {
        }

        protected void SetScaleFactor(float scaleFactor)
        {
            if (scaleFactor == m_PrevScaleFactor || m_Canvas == null)
                return;
            m_Canvas.scaleFactor = scaleFactor;
            m_PrevScaleFactor = scaleFactor;
        }

        protected void SetReferencePixelsPerUnit(float referencePixelsPerUnit)
        {
            if (referencePixelsPerUnit == m_PrevReferencePixelsPerUnit || m_Canvas == null)
                return;
            m_Canvas.referencePixelsPerUnit = referencePixelsPerUnit;
            m_PrevReferencePixelsPerUnit = referencePixelsPerUnit;
        }
    }

    /// <summary>
    /// Empty here, so it finds no hits; Unity's raycasts the canvas's graphics for the EventSystem.
    /// </summary>
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
