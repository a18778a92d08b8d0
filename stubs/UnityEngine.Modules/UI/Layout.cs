// Stand-in for the uGUI layout system (com.unity.ugui): ILayoutElement / ILayoutController, the
// layout groups (Vertical, Horizontal, Grid), ContentSizeFitter, LayoutUtility and LayoutRebuilder.
// ForceRebuildLayoutImmediate runs Unity's layout passes over the subtree (sizes bottom-up, then
// positions top-down, width before height) and moves and sizes the children's RectTransforms the way
// the groups do. Text and Image give their preferred sizes (Text's is an estimate from its characters).
// As in Unity, a group whose children changed (one added, removed, shown, hidden or moved in the order)
// is laid out again before the canvases are drawn (StandIn.Engine.CanvasesWillRender), and once when enabled.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    internal interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }

    internal interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    internal interface ILayoutGroup : ILayoutController { }

    internal interface ILayoutSelfController : ILayoutController { }

    internal interface ILayoutIgnorer
    {
        bool ignoreLayout { get; }
    }

    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
    {
        // Per instance, outside the fields (a clone copies fields and would share the template's RectOffset).
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<LayoutGroup, RectOffset> s_Padding =
            new System.Runtime.CompilerServices.ConditionalWeakTable<LayoutGroup, RectOffset>();
        [SerializeField] internal TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        [System.NonSerialized] private readonly List<RectTransform> m_RectChildren = new List<RectTransform>();
        private Vector2 m_TotalMinSize = Vector2.zero;
        private Vector2 m_TotalPreferredSize = Vector2.zero;
        private Vector2 m_TotalFlexibleSize = Vector2.zero;

        public RectOffset padding
        {
            get { return s_Padding.GetValue(this, g => new RectOffset()); }
            // Unity marks the layout dirty when padding is assigned; here the new offsets wait for
            // the next rebuild.
            set
            {
                s_Padding.Remove(this);
                s_Padding.Add(this, value ?? new RectOffset());
            }
        }

        internal TextAnchor childAlignment { get { return m_ChildAlignment; } }

        // the enabled groups and their children as last laid out (0: not yet)
        static readonly Dictionary<LayoutGroup, int> s_Laid = new Dictionary<LayoutGroup, int>();

        static LayoutGroup()
        {
            StandIn.Engine.CanvasesWillRender += LayOutChanged;
            StandIn.Engine.Resetting += () => s_Laid.Clear();
        }

        /// <summary>
        /// Unity's OnEnable marks the layout dirty and its OnDisable marks the layout root for
        /// rebuild. Here enabling only queues this group for the next CanvasesWillRender, and
        /// disabling just drops it from s_Laid, so nothing is laid out again at that moment.
        /// </summary>
        protected virtual void OnEnable() { s_Laid[this] = 0; }

        protected virtual void OnDisable() { s_Laid.Remove(this); }

        static void LayOutChanged()
        {
            foreach (var g in new List<LayoutGroup>(s_Laid.Keys))
            {
                if (g == null) { s_Laid.Remove(g); continue; }
                if (!g.isActiveAndEnabled) continue;
                int children = 17;
                foreach (Transform c in g.transform)
                    if (c is RectTransform && c.gameObject.activeSelf) children = children * 31 + c.GetHashCode();
                // Only the set and order of active RectTransform children feed this key. A child
                // whose text, size or layout values change leaves the key equal, so nothing is
                // laid out again. Unity instead rebuilds whenever a child's Text, Image or layout
                // element marks its layout dirty, and also when the group's own rect changes size.
                if (s_Laid[g] == children) continue;
                s_Laid[g] = children;
                LayoutRebuilder.ForceRebuildLayoutImmediate(g.rectTransform);
            }
        }

        internal RectTransform rectTransform
        {
            get
            {
                var rt = transform as RectTransform;
                return rt != null ? rt : GetComponent<RectTransform>();
            }
        }

        internal List<RectTransform> rectChildren { get { return m_RectChildren; } }

        /// <summary>Collects the active children that take part in the layout.</summary>
        public virtual void CalculateLayoutInputHorizontal()
        {
            m_RectChildren.Clear();
            var rt = rectTransform;
            if (rt == null) return;
            for (int i = 0; i < rt.childCount; i++)
            {
                var child = rt.GetChild(i) as RectTransform;
                if (child == null || !child.gameObject.activeInHierarchy) continue;
                bool ignore = false;
                foreach (var c in child.GetComponents<Component>())
                {
                    var ig = c as ILayoutIgnorer;
                    var b = c as Behaviour;
                    if (ig != null && (b == null || b.isActiveAndEnabled) && ig.ignoreLayout) { ignore = true; break; }
                }
                if (!ignore) m_RectChildren.Add(child);
            }
        }

        public abstract void CalculateLayoutInputVertical();

        public virtual float minWidth { get { return GetTotalMinSize(0); } }
        public virtual float preferredWidth { get { return GetTotalPreferredSize(0); } }
        public virtual float flexibleWidth { get { return GetTotalFlexibleSize(0); } }
        public virtual float minHeight { get { return GetTotalMinSize(1); } }
        public virtual float preferredHeight { get { return GetTotalPreferredSize(1); } }
        public virtual float flexibleHeight { get { return GetTotalFlexibleSize(1); } }
        public virtual int layoutPriority { get { return 0; } }

        public abstract void SetLayoutHorizontal();

        public abstract void SetLayoutVertical();

        internal float GetTotalMinSize(int axis) { return m_TotalMinSize[axis]; }

        internal float GetTotalPreferredSize(int axis) { return m_TotalPreferredSize[axis]; }

        internal float GetTotalFlexibleSize(int axis) { return m_TotalFlexibleSize[axis]; }

        internal float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            float requiredSpace = requiredSpaceWithoutPadding + (axis == 0 ? padding.horizontal : padding.vertical);
            float availableSpace = rectTransform.rect.size[axis];
            float surplusSpace = availableSpace - requiredSpace;
            float alignmentOnAxis = GetAlignmentOnAxis(axis);
            return (axis == 0 ? padding.left : padding.top) + surplusSpace * alignmentOnAxis;
        }

        internal float GetAlignmentOnAxis(int axis)
        {
            if (axis == 0) return ((int)childAlignment % 3) * 0.5f;
            return ((int)childAlignment / 3) * 0.5f;
        }

        internal void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
            m_TotalMinSize[axis] = totalMin;
            m_TotalPreferredSize[axis] = totalPreferred;
            m_TotalFlexibleSize[axis] = totalFlexible;
        }

        internal void SetChildAlongAxisWithScale(RectTransform rect, int axis, float pos, float scaleFactor)
        {
            if (rect == null) return;
            SetChildAlongAxisWithScale(rect, axis, pos, rect.sizeDelta[axis], scaleFactor);
        }

        internal void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            SetChildAlongAxisWithScale(rect, axis, pos, size, 1.0f);
        }

        /// <summary>Anchors the child to the top-left corner and places it pos from the left/top edge with the given size.</summary>
        internal void SetChildAlongAxisWithScale(RectTransform rect, int axis, float pos, float size, float scaleFactor)
        {
            if (rect == null) return;
            rect.anchorMin = Vector2.up;
            rect.anchorMax = Vector2.up;
            Vector2 sizeDelta = rect.sizeDelta;
            sizeDelta[axis] = size;
            rect.sizeDelta = sizeDelta;
            Vector2 anchoredPosition = rect.anchoredPosition;
            anchoredPosition[axis] = (axis == 0)
                ? (pos + size * rect.pivot[axis] * scaleFactor)
                : (-pos - size * (1f - rect.pivot[axis]) * scaleFactor);
            rect.anchoredPosition = anchoredPosition;
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] internal float m_Spacing = 0;
        [SerializeField] internal bool m_ChildForceExpandWidth = true;
        [SerializeField] internal bool m_ChildForceExpandHeight = true;
        [SerializeField] internal bool m_ChildControlWidth = true;
        [SerializeField] internal bool m_ChildControlHeight = true;
        [SerializeField] internal bool m_ChildScaleWidth = false;
        [SerializeField] internal bool m_ChildScaleHeight = false;
        [SerializeField] internal bool m_ReverseArrangement = false;

        /// <summary>
        /// Unity's setter marks the layout dirty so the new spacing is applied before the next
        /// render. This one only stores the value, which takes effect at the next
        /// ForceRebuildLayoutImmediate or change of children.
        /// </summary>
        public float spacing { internal get { return m_Spacing; } set { m_Spacing = value; } }

        internal void CalcAlongAxis(int axis, bool isVertical)
        {
            float combinedPadding = (axis == 0 ? padding.horizontal : padding.vertical);
            bool controlSize = (axis == 0 ? m_ChildControlWidth : m_ChildControlHeight);
            bool useScale = (axis == 0 ? m_ChildScaleWidth : m_ChildScaleHeight);
            bool childForceExpandSize = (axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight);

            float totalMin = combinedPadding;
            float totalPreferred = combinedPadding;
            float totalFlexible = 0;

            bool alongOtherAxis = (isVertical ^ (axis == 1));
            var children = rectChildren;
            for (int i = 0; i < children.Count; i++)
            {
                RectTransform child = children[i];
                float min, preferred, flexible;
                GetChildSizes(child, axis, controlSize, childForceExpandSize, out min, out preferred, out flexible);
                if (useScale)
                {
                    float scaleFactor = child.localScale[axis];
                    min *= scaleFactor;
                    preferred *= scaleFactor;
                    flexible *= scaleFactor;
                }
                if (alongOtherAxis)
                {
                    totalMin = Mathf.Max(min + combinedPadding, totalMin);
                    totalPreferred = Mathf.Max(preferred + combinedPadding, totalPreferred);
                    totalFlexible = Mathf.Max(flexible, totalFlexible);
                }
                else
                {
                    totalMin += min + spacing;
                    totalPreferred += preferred + spacing;
                    totalFlexible += flexible;
                }
            }
            if (!alongOtherAxis && children.Count > 0)
            {
                totalMin -= spacing;
                totalPreferred -= spacing;
            }
            totalPreferred = Mathf.Max(totalMin, totalPreferred);
            SetLayoutInputForAxis(totalMin, totalPreferred, totalFlexible, axis);
        }

        internal void SetChildrenAlongAxis(int axis, bool isVertical)
        {
            float size = rectTransform.rect.size[axis];
            bool controlSize = (axis == 0 ? m_ChildControlWidth : m_ChildControlHeight);
            bool useScale = (axis == 0 ? m_ChildScaleWidth : m_ChildScaleHeight);
            bool childForceExpandSize = (axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight);
            float alignmentOnAxis = GetAlignmentOnAxis(axis);
            bool alongOtherAxis = (isVertical ^ (axis == 1));
            var children = rectChildren;
            int startIndex = m_ReverseArrangement ? children.Count - 1 : 0;
            int endIndex = m_ReverseArrangement ? 0 : children.Count;
            int increment = m_ReverseArrangement ? -1 : 1;

            if (alongOtherAxis)
            {
                float innerSize = size - (axis == 0 ? padding.horizontal : padding.vertical);
                for (int i = startIndex; m_ReverseArrangement ? i >= endIndex : i < endIndex; i += increment)
                {
                    RectTransform child = children[i];
                    float min, preferred, flexible;
                    GetChildSizes(child, axis, controlSize, childForceExpandSize, out min, out preferred, out flexible);
                    float scaleFactor = useScale ? child.localScale[axis] : 1f;
                    float requiredSpace = Mathf.Clamp(innerSize, min, flexible > 0 ? size : preferred);
                    float startOffset = GetStartOffset(axis, requiredSpace * scaleFactor);
                    if (controlSize)
                    {
                        SetChildAlongAxisWithScale(child, axis, startOffset, requiredSpace, scaleFactor);
                    }
                    else
                    {
                        float offsetInCell = (requiredSpace - child.sizeDelta[axis]) * alignmentOnAxis;
                        SetChildAlongAxisWithScale(child, axis, startOffset + offsetInCell, scaleFactor);
                    }
                }
            }
            else
            {
                float pos = (axis == 0 ? padding.left : padding.top);
                float itemFlexibleMultiplier = 0;
                float surplusSpace = size - GetTotalPreferredSize(axis);
                if (surplusSpace > 0)
                {
                    if (GetTotalFlexibleSize(axis) == 0)
                        pos = GetStartOffset(axis, GetTotalPreferredSize(axis) - (axis == 0 ? padding.horizontal : padding.vertical));
                    else if (GetTotalFlexibleSize(axis) > 0)
                        itemFlexibleMultiplier = surplusSpace / GetTotalFlexibleSize(axis);
                }
                float minMaxLerp = 0;
                if (GetTotalMinSize(axis) != GetTotalPreferredSize(axis))
                    minMaxLerp = Mathf.Clamp01((size - GetTotalMinSize(axis)) / (GetTotalPreferredSize(axis) - GetTotalMinSize(axis)));

                for (int i = startIndex; m_ReverseArrangement ? i >= endIndex : i < endIndex; i += increment)
                {
                    RectTransform child = children[i];
                    float min, preferred, flexible;
                    GetChildSizes(child, axis, controlSize, childForceExpandSize, out min, out preferred, out flexible);
                    float scaleFactor = useScale ? child.localScale[axis] : 1f;
                    float childSize = Mathf.Lerp(min, preferred, minMaxLerp);
                    childSize += flexible * itemFlexibleMultiplier;
                    if (controlSize)
                    {
                        SetChildAlongAxisWithScale(child, axis, pos, childSize, scaleFactor);
                    }
                    else
                    {
                        float offsetInCell = (childSize - child.sizeDelta[axis]) * alignmentOnAxis;
                        SetChildAlongAxisWithScale(child, axis, pos + offsetInCell, scaleFactor);
                    }
                    pos += childSize * scaleFactor + spacing;
                }
            }
        }

        private void GetChildSizes(RectTransform child, int axis, bool controlSize, bool childForceExpand, out float min, out float preferred, out float flexible)
        {
            if (!controlSize)
            {
                min = child.sizeDelta[axis];
                preferred = min;
                flexible = 0;
            }
            else
            {
                min = LayoutUtility.GetMinSize(child, axis);
                preferred = LayoutUtility.GetPreferredSize(child, axis);
                flexible = LayoutUtility.GetFlexibleSize(child, axis);
            }
            if (childForceExpand) flexible = Mathf.Max(flexible, 1);
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            CalcAlongAxis(0, false);
        }

        public override void CalculateLayoutInputVertical() { CalcAlongAxis(1, false); }

        public override void SetLayoutHorizontal() { SetChildrenAlongAxis(0, false); }

        public override void SetLayoutVertical() { SetChildrenAlongAxis(1, false); }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            CalcAlongAxis(0, true);
        }

        public override void CalculateLayoutInputVertical() { CalcAlongAxis(1, true); }

        public override void SetLayoutHorizontal() { SetChildrenAlongAxis(0, true); }

        public override void SetLayoutVertical() { SetChildrenAlongAxis(1, true); }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// Unity's Corner also has UpperRight, LowerLeft and LowerRight, and its Axis also has
        /// Vertical; this stub names only UpperLeft and Horizontal.
        /// </summary>
        internal enum Corner { UpperLeft = 0 }

        internal enum Axis { Horizontal = 0 }

        internal enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] internal Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] internal Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] internal Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] internal Vector2 m_Spacing = Vector2.zero;
        [SerializeField] internal Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] internal int m_ConstraintCount = 2;

        internal Corner startCorner { get { return m_StartCorner; } }
        internal Axis startAxis { get { return m_StartAxis; } }
        /// <summary>
        /// Unity's cellSize and spacing setters mark the layout dirty; these only store the vector
        /// until the next rebuild.
        /// </summary>
        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { internal get { return m_Spacing; } set { m_Spacing = value; } }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            int minColumns, preferredColumns;
            int count = rectChildren.Count;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                minColumns = preferredColumns = m_ConstraintCount;
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                minColumns = preferredColumns = Mathf.CeilToInt(count / (float)m_ConstraintCount - 0.001f);
            }
            else
            {
                minColumns = 1;
                preferredColumns = Mathf.CeilToInt(Mathf.Sqrt(count));
            }
            SetLayoutInputForAxis(
                padding.horizontal + (cellSize.x + spacing.x) * minColumns - spacing.x,
                padding.horizontal + (cellSize.x + spacing.x) * preferredColumns - spacing.x,
                -1, 0);
        }

        public override void CalculateLayoutInputVertical()
        {
            int minRows;
            int count = rectChildren.Count;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                minRows = Mathf.CeilToInt(count / (float)m_ConstraintCount - 0.001f);
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                minRows = m_ConstraintCount;
            }
            else
            {
                float width = rectTransform.rect.width;
                int cellCountX = Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
                minRows = Mathf.CeilToInt(count / (float)cellCountX);
            }
            float minSpace = padding.vertical + (cellSize.y + spacing.y) * minRows - spacing.y;
            SetLayoutInputForAxis(minSpace, minSpace, -1, 1);
        }

        public override void SetLayoutHorizontal() { SetCellsAlongAxis(0); }

        public override void SetLayoutVertical() { SetCellsAlongAxis(1); }

        private void SetCellsAlongAxis(int axis)
        {
            var children = rectChildren;
            if (axis == 0)
            {
                // Only sizes are set here; positions follow in the vertical pass.
                for (int i = 0; i < children.Count; i++)
                {
                    RectTransform rect = children[i];
                    rect.anchorMin = Vector2.up;
                    rect.anchorMax = Vector2.up;
                    rect.sizeDelta = cellSize;
                }
                return;
            }

            float width = rectTransform.rect.size.x;
            float height = rectTransform.rect.size.y;
            int count = children.Count;
            int cellCountX = 1;
            int cellCountY = 1;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                cellCountX = m_ConstraintCount;
                if (count > cellCountX) cellCountY = count / cellCountX + (count % cellCountX > 0 ? 1 : 0);
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                cellCountY = m_ConstraintCount;
                if (count > cellCountY) cellCountX = count / cellCountY + (count % cellCountY > 0 ? 1 : 0);
            }
            else
            {
                if (cellSize.x + spacing.x <= 0) cellCountX = int.MaxValue;
                else cellCountX = Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
                if (cellSize.y + spacing.y <= 0) cellCountY = int.MaxValue;
                else cellCountY = Mathf.Max(1, Mathf.FloorToInt((height - padding.vertical + spacing.y + 0.001f) / (cellSize.y + spacing.y)));
            }

            int cornerX = (int)startCorner % 2;
            int cornerY = (int)startCorner / 2;
            int cellsPerMainAxis, actualCellCountX, actualCellCountY;
            if (startAxis == Axis.Horizontal)
            {
                cellsPerMainAxis = cellCountX;
                actualCellCountX = Mathf.Clamp(cellCountX, 1, count);
                actualCellCountY = Mathf.Clamp(cellCountY, 1, Mathf.CeilToInt(count / (float)cellsPerMainAxis));
            }
            else
            {
                cellsPerMainAxis = cellCountY;
                actualCellCountY = Mathf.Clamp(cellCountY, 1, count);
                actualCellCountX = Mathf.Clamp(cellCountX, 1, Mathf.CeilToInt(count / (float)cellsPerMainAxis));
            }

            Vector2 requiredSpace = new Vector2(
                actualCellCountX * cellSize.x + (actualCellCountX - 1) * spacing.x,
                actualCellCountY * cellSize.y + (actualCellCountY - 1) * spacing.y);
            Vector2 startOffset = new Vector2(GetStartOffset(0, requiredSpace.x), GetStartOffset(1, requiredSpace.y));

            for (int i = 0; i < count; i++)
            {
                int positionX, positionY;
                if (startAxis == Axis.Horizontal)
                {
                    positionX = i % cellsPerMainAxis;
                    positionY = i / cellsPerMainAxis;
                }
                else
                {
                    positionX = i / cellsPerMainAxis;
                    positionY = i % cellsPerMainAxis;
                }
                if (cornerX == 1) positionX = actualCellCountX - 1 - positionX;
                if (cornerY == 1) positionY = actualCellCountY - 1 - positionY;
                SetChildAlongAxis(children[i], 0, startOffset.x + (cellSize[0] + spacing[0]) * positionX, cellSize[0]);
                SetChildAlongAxis(children[i], 1, startOffset.y + (cellSize[1] + spacing[1]) * positionY, cellSize[1]);
            }
        }
    }

    /// <summary>
    /// Unity's fitter marks its own layout dirty when enabled or when its rect's size changes. This
    /// stub has no such hooks, so a fitter is applied only when ForceRebuildLayoutImmediate walks
    /// its object, directly or as part of a group's subtree.
    /// </summary>
    public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
    {
        /// <summary>
        /// Unity's FitMode also has PreferredSize, which fits to the preferred size. With only
        /// these two values, HandleSelfFittingAlongAxis either fits to the min size or leaves the
        /// axis alone.
        /// </summary>
        public enum FitMode { Unconstrained, MinSize }

        [SerializeField] internal FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] internal FitMode m_VerticalFit = FitMode.Unconstrained;

        public FitMode horizontalFit { get { return m_HorizontalFit; } }

        public FitMode verticalFit { get { return m_VerticalFit; } }

        private void HandleSelfFittingAlongAxis(int axis)
        {
            FitMode fitting = (axis == 0 ? horizontalFit : verticalFit);
            var rt = transform as RectTransform;
            if (fitting == FitMode.Unconstrained || rt == null) return;
            float size = fitting == FitMode.MinSize ? LayoutUtility.GetMinSize(rt, axis) : LayoutUtility.GetPreferredSize(rt, axis);
            LayoutUtility.SetSizeWithCurrentAnchors(rt, axis, size);
        }

        public virtual void SetLayoutHorizontal() { HandleSelfFittingAlongAxis(0); }

        public virtual void SetLayoutVertical() { HandleSelfFittingAlongAxis(1); }
    }

    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis) { return axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect); }

        public static float GetPreferredSize(RectTransform rect, int axis) { return axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect); }

        internal static float GetFlexibleSize(RectTransform rect, int axis) { return axis == 0 ? GetFlexibleWidth(rect) : GetFlexibleHeight(rect); }

        internal static float GetMinWidth(RectTransform rect) { return GetLayoutProperty(rect, e => e.minWidth, 0); }

        internal static float GetPreferredWidth(RectTransform rect)
        {
            return Mathf.Max(GetLayoutProperty(rect, e => e.minWidth, 0), GetLayoutProperty(rect, e => e.preferredWidth, 0));
        }

        internal static float GetFlexibleWidth(RectTransform rect) { return GetLayoutProperty(rect, e => e.flexibleWidth, 0); }

        internal static float GetMinHeight(RectTransform rect) { return GetLayoutProperty(rect, e => e.minHeight, 0); }

        internal static float GetPreferredHeight(RectTransform rect)
        {
            return Mathf.Max(GetLayoutProperty(rect, e => e.minHeight, 0), GetLayoutProperty(rect, e => e.preferredHeight, 0));
        }

        internal static float GetFlexibleHeight(RectTransform rect) { return GetLayoutProperty(rect, e => e.flexibleHeight, 0); }

        internal static float GetLayoutProperty(RectTransform rect, System.Func<ILayoutElement, float> property, float defaultValue)
        {
            ILayoutElement dummy;
            return GetLayoutProperty(rect, property, defaultValue, out dummy);
        }

        /// <summary>The value the highest-priority active layout element on the object gives (the largest among equals; negative means none).</summary>
        internal static float GetLayoutProperty(RectTransform rect, System.Func<ILayoutElement, float> property, float defaultValue, out ILayoutElement source)
        {
            source = null;
            if (rect == null) return 0;
            float min = defaultValue;
            int maxPriority = int.MinValue;
            foreach (var c in rect.GetComponents<Component>())
            {
                var layoutComp = c as ILayoutElement;
                if (layoutComp == null) continue;
                var b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                int priority = layoutComp.layoutPriority;
                if (priority < maxPriority) continue;
                float prop = property(layoutComp);
                if (prop < 0) continue;
                if (priority > maxPriority)
                {
                    min = prop;
                    maxPriority = priority;
                    source = layoutComp;
                }
                else if (prop > min)
                {
                    min = prop;
                    source = layoutComp;
                }
            }
            return min;
        }

        /// <summary>Sets the size along the axis keeping the anchors (RectTransform.SetSizeWithCurrentAnchors).</summary>
        internal static void SetSizeWithCurrentAnchors(RectTransform rt, int axis, float size)
        {
            var parent = rt.parent as RectTransform;
            float parentSize = parent == null ? 0f : parent.rect.size[axis];
            Vector2 sizeDelta = rt.sizeDelta;
            sizeDelta[axis] = size - parentSize * (rt.anchorMax[axis] - rt.anchorMin[axis]);
            rt.sizeDelta = sizeDelta;
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Runs the layout passes over layoutRoot's active subtree now: layout inputs bottom-up, then
        /// self-fitters and groups top-down, first horizontally then vertically.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null || !layoutRoot.gameObject.activeInHierarchy) return;
            PerformLayoutCalculation(layoutRoot, e => e.CalculateLayoutInputHorizontal());
            PerformLayoutControl(layoutRoot, c => c.SetLayoutHorizontal());
            PerformLayoutCalculation(layoutRoot, e => e.CalculateLayoutInputVertical());
            PerformLayoutControl(layoutRoot, c => c.SetLayoutVertical());
        }

        private static List<T> Active<T>(RectTransform rect) where T : class
        {
            var list = new List<T>();
            foreach (var c in rect.GetComponents<Component>())
            {
                var t = c as T;
                if (t == null) continue;
                var b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                list.Add(t);
            }
            return list;
        }

        /// <summary>
        /// Unity skips the children of a rect that has no active layout controller. This stub walks
        /// every active child whether or not the parent has one, so a fitter or group deep under a
        /// plain object is reached too.
        /// </summary>
        private static void PerformLayoutControl(RectTransform rect, System.Action<ILayoutController> action)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy) return;
            var controllers = Active<ILayoutController>(rect);
            // self controllers (fitters) first, so a group lays its children out in its fitted size
            foreach (var c in controllers) if (c is ILayoutSelfController) action(c);
            foreach (var c in controllers) if (!(c is ILayoutSelfController)) action(c);
            for (int i = 0; i < rect.childCount; i++) PerformLayoutControl(rect.GetChild(i) as RectTransform, action);
        }

        /// <summary>
        /// In Unity, a rect with no active layout element and no layout group cuts the walk off for
        /// its subtree; here each active descendant is visited.
        /// </summary>
        private static void PerformLayoutCalculation(RectTransform rect, System.Action<ILayoutElement> action)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy) return;
            // children first: a group's input depends on its children's
            for (int i = 0; i < rect.childCount; i++) PerformLayoutCalculation(rect.GetChild(i) as RectTransform, action);
            foreach (var e in Active<ILayoutElement>(rect)) action(e);
        }
    }
}
