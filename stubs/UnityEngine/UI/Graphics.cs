// Stand-in for Unity's RectTransform, Canvas, CanvasRenderer, CanvasGroup, Graphic, MaskableGraphic, Text, Image, Shadow and Outline (engine API), written for headless runs; not the engine.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// A Transform with a rectangle. anchoredPosition is the pivot's place relative to the anchors'
    /// reference point in the parent's rect; it is read from and written to localPosition, so both agree.
    /// </summary>
    public class RectTransform : Transform
    {
        Vector2 anchorMinValue = new Vector2(0.5f, 0.5f), anchorMaxValue = new Vector2(0.5f, 0.5f);
        Vector2 pivotValue = new Vector2(0.5f, 0.5f);
        Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        Rect ParentRect
        {
            get
            {
                var p = parent as RectTransform;
                return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
            }
        }

        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                return new Vector2(pr.x + pr.width * Mathf.LerpUnclamped(anchorMinValue.x, anchorMaxValue.x, pivotValue.x),
                                   pr.y + pr.height * Mathf.LerpUnclamped(anchorMinValue.y, anchorMaxValue.y, pivotValue.y));
            }
        }

        public Vector2 anchoredPosition
        {
            get { Vector3 lp = localPosition; Vector2 r = AnchorReference; return new Vector2(lp.x - r.x, lp.y - r.y); }
            set { Vector2 r = AnchorReference; localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z); }
        }
        public Vector2 pivot { get { return pivotValue; } set { Vector2 a = anchoredPosition; pivotValue = value; anchoredPosition = a; } }

        /// <summary>
        /// The rectangle in local space (around the pivot). A root canvas (screen space) covers the
        /// screen; otherwise the size is sizeDelta plus the anchors' share of the parent's rect.
        /// </summary>
        public Rect rect
        {
            get
            {
                Vector2 size;
                var canvas = go != null ? go.GetComponent<Canvas>() : null;
                if (canvas != null && canvas.renderMode != RenderMode.WorldSpace && !(parent is RectTransform))
                    size = new Vector2(Screen.width, Screen.height);
                else
                {
                    Rect pr = ParentRect;
                    size = sizeDeltaValue + Vector2.Scale(anchorMaxValue - anchorMinValue, new Vector2(pr.width, pr.height));
                }
                return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
            }
        }

        /// <summary>Gives a GameObject a RectTransform in place of its plain Transform (as adding a UI component does in Unity).</summary>
        internal static RectTransform Ensure(GameObject g)
        {
            return g.transform as RectTransform ?? g.AddComponent<RectTransform>();
        }
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public float scaleFactor { get; set; } = 1f;
    }

    /// <summary>The colour a UI element is drawn with, apart from its Graphic.color.</summary>
    public sealed class CanvasRenderer : Component
    {
        Color tint = Color.white;

        public void SetColor(Color color) { tint = color; }
        public Color GetColor() { return tint; }
        public void SetAlpha(float alpha) { tint.a = alpha; }
        public float GetAlpha() { return tint.a; }
        public void Clear() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color colorValue = Color.white;

        public virtual Color color { get { return colorValue; } set { colorValue = value; } }
        public virtual Material material { get; set; }
        public int depth { get { return -1; } }

        /// <summary>The object's RectTransform (a plain Transform is replaced by one, as in Unity).</summary>
        public RectTransform rectTransform { get { return RectTransform.Ensure(gameObject); } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        string value = "";

        public virtual string text { get { return value; } set { this.value = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        public float lineSpacing { get; set; } = 1f;
    }

    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

    public class Image : MaskableGraphic
    {
        float fill = 1f;

        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }
        public Type type { get; set; } = Type.Simple;
        /// <summary>Clamped to 0..1, as in Unity.</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Shadow : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Outline : Shadow { }
}
