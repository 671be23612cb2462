/*
 * Element that holds an ordered list of child elements, lays them out within its own desired size,
 * and paints and hit-tests them. Measure and arrange pass each child a rectangle from
 * ComputeBounds and store the child's render size and offset. Handlers attached to each child
 * mirror layout-state drops, forward Invalidated and paint events upward, and answer
 * ambient-property queries. Painting and hit testing move into each child's space by its offset
 * and transform; children later in the list paint on top, and HitTest and HitTestObj try them
 * first.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

namespace IxvoTran.Gauges
{
    public class VisualElementContainer : VisualElement
    {
        private ObservableCollection<VisualElement> children;
        private bool isHitTestVisible;

        public VisualElementContainer()
        {
            children = new ObservableCollection<VisualElement>();
            // OnChildrenChanged attaches handlers and the parent link to added children and
            // removes them from removed ones.
            children.CollectionChanged += new EventHandler<NotifyCollectionChangedEventArgs<VisualElement>>(OnChildrenChanged);
            // A container works in absolute units, so its own transform is not scaled by
            // RenderSize and ToLocalPoint does not divide by it.
            RelativeCoordinates = false;
            IsHitTestVisible = true;
        }

        protected override SizeF MeasureOverride(SizeF constraint)
        {
            base.MeasureOverride(constraint);
            foreach (VisualElement child in children)
                child.Measure(ComputeBounds(child, DesiredSize).Size);
            return DesiredSize;
        }

        protected override void ArrangeOverride()
        {
            base.ArrangeOverride();
            foreach (VisualElement child in children)
            {
                // Hidden children keep their last render size and offset.
                if (child.IsVisible)
                {
                    child.Arrange();
                    RectangleF bounds = ComputeBounds(child, DesiredSize);
                    child.RenderSize = bounds.Size;
                    child.offsetX = bounds.X;
                    child.offsetY = bounds.Y;
                }
            }
        }

        internal static RectangleF ComputeBounds(VisualElement element, SizeF available)
        {
            RectangleF bounds = default(RectangleF);
            // Example: available 200 by 100, absolute margin Left 10, Top 5, Width 20, Heigth 10,
            // element X and Y 0 and no explicit size give a rectangle at (10, 5) sized 180 by 90;
            // an explicit size is used as is, and the margin only shifts it.
            Thickness margin = element.Margin.ToAbsolute(available);
            bounds.Width = float.IsNaN(element.WidthF) ? available.Width - margin.Width : element.WidthF;
            bounds.Height = float.IsNaN(element.HeightF) ? available.Height - margin.Heigth : element.HeightF;
            bounds.X = (float)element.X + margin.Left;
            bounds.Y = (float)element.Y + margin.Top;
            return bounds;
        }

        internal override void Paint(IGraphics graphics)
        {
            // Nothing is drawn for a hidden or zero-sized container, and it has no fill or stroke
            // of its own.
            if (!IsVisible || RenderSize.IsEmpty)
                return;
            Matrix saved = Utils.SaveTransform(graphics);
            if (parent != null)
                graphics.Transform = parent.ApplyTransform(graphics.Transform, false);
            Matrix current = graphics.Transform.Clone();
            graphics.Transform = ApplyTransform(graphics.Transform, false);
            Matrix ownTransform = graphics.Transform.Clone();
            if (RaisePrepaint(graphics))
            {
                // Children are painted from the transform that precedes this container's own, each
                // translated by its offset; the child's Paint then applies this container's
                // transform as the parent transform.
                graphics.Transform = current;
                foreach (VisualElement child in children)
                {
                    current = graphics.Transform.Clone();
                    graphics.TranslateTransform(child.offsetX, child.offsetY);
                    child.Paint(graphics);
                    graphics.Transform = current;
                }
                // Postpaint handlers see the container's own transform.
                graphics.Transform = ownTransform;
                RaisePostpaint(graphics);
            }
            Utils.RestoreTransform(graphics, saved);
        }

        internal override void Invalidate()
        {
            // Each child raises its own Invalidated, which also reaches this container through
            // OnChildInvalidated.
            foreach (VisualElement child in children)
                child.Invalidate();
            base.Invalidate();
        }

        internal override bool HitTest(PointF point)
        {
            if (!IsHitTestVisible)
                return false;
            PointF local = ToLocalPoint(point);
            // Walks from last to first so the topmost child wins; base.HitTest returns false, so
            // only children can produce a hit.
            for (int i = children.Count - 1; 0 <= i; i--)
            {
                if (children[i].HitTest(local))
                    return true;
            }
            return base.HitTest(point);
        }

        internal override void CollectHits(InputPoint input, PointF point)
        {
            if (!IsHitTestVisible)
                return;
            PointF local = ToLocalPoint(point);
            // Unlike HitTest, this visits every child, in paint order.
            foreach (VisualElement child in children)
                child.CollectHits(input, local);
            base.CollectHits(input, point);
        }

        public override bool HitTestObj(PointF point, HitTestResultHandler handleResult)
        {
            Matrix matrix = new Matrix();
            PointF[] points = new PointF[1];
            bool hit = false;
            for (int i = children.Count - 1; 0 <= i; i--)
            {
                VisualElement child = children[i];
                matrix.Reset();
                // The matrix maps child space to this container's space, and its inverse brings
                // the point into the child's space. ApplyTransform returns the same matrix, and
                // Reset clears it for the next child.
                matrix.Translate(child.offsetX, child.offsetY);
                Matrix childTransform = child.ApplyTransform(matrix, false);
                childTransform.Invert();
                points[0] = point;
                childTransform.TransformPoints(points);
                // The child call is on the right of |=, so it runs for every child even after a
                // hit.
                hit |= child.HitTestObj(points[0], handleResult);
            }
            // The container reports itself once when any child was hit.
            if (hit)
                handleResult(this, point);
            hit |= base.HitTestObj(point, handleResult);
            return hit;
        }

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs<VisualElement> e)
        {
            if (e.OldItems != null)
            {
                foreach (VisualElement oldItem in e.OldItems)
                {
                    // Removal works with new delegates because they compare equal to the added
                    // ones, wrapping the same method on the same instance.
                    oldItem.Invalidated -= new EventHandler(OnChildInvalidated);
                    oldItem.Prepaint -= new EventHandler<PrepaintEventArgs>(OnChildPrepaint);
                    oldItem.Postpaint -= new EventHandler<CustomPaintEventArgs>(OnChildPostpaint);
                    oldItem.QueryAmbientPropertyValue -= new EventHandler<AmbientPropertyEventArgs>(OnChildQueryAmbientPropertyValue);
                    oldItem.parent = null;
                }
            }
            if (e.NewItems != null)
            {
                foreach (VisualElement newItem in e.NewItems)
                {
                    // The first Invalidate runs before any handlers are attached, so it resets the
                    // child without notifying this container; the second, after the handlers and
                    // parent link are set, lowers this container's state through
                    // OnChildInvalidated.
                    newItem.Invalidate();
                    newItem.Invalidated += new EventHandler(OnChildInvalidated);
                    newItem.Prepaint += new EventHandler<PrepaintEventArgs>(OnChildPrepaint);
                    newItem.Postpaint += new EventHandler<CustomPaintEventArgs>(OnChildPostpaint);
                    newItem.QueryAmbientPropertyValue += new EventHandler<AmbientPropertyEventArgs>(OnChildQueryAmbientPropertyValue);
                    newItem.parent = this;
                    newItem.Invalidate();
                }
            }
        }

        private void OnChildInvalidated(object sender, EventArgs e)
        {
            // Calls the base implementation so only this container's own state drops to the
            // child's stage, without pushing it back down to every child.
            base.SetLayoutState((sender as VisualElement).LayoutStage);
            OnInvalidated(e);
        }

        private void OnChildPrepaint(object sender, PrepaintEventArgs e)
        {
            // Child paint events are raised again from this container, so a listener on the root
            // sees them for every descendant.
            OnPrepaint(e);
        }

        private void OnChildPostpaint(object sender, CustomPaintEventArgs e)
        {
            OnPostpaint(e);
        }

        private void OnChildQueryAmbientPropertyValue(object sender, AmbientPropertyEventArgs e)
        {
            string propertyName = e.PropertyName;
            // Two property names are answered from this container's Fill and Stroke, which may
            // themselves resolve ambiently; other names pass up to this container's own parent.
            if (propertyName == StringTable.Get(5187))
            {
                e.PropertyValue = Fill;
                return;
            }
            if (propertyName == StringTable.Get(5198))
            {
                e.PropertyValue = Stroke;
                return;
            }
            OnQueryAmbientPropertyValue(e);
        }

        internal override void SetLayoutState(LayoutState state)
        {
            // Children are lowered first, then this container.
            foreach (VisualElement child in children)
                child.SetLayoutState(state);
            base.SetLayoutState(state);
        }

        internal override VisualElement FindByName(string elementName)
        {
            // Depth-first search: this container first, then each child's subtree in order.
            VisualElement found = base.FindByName(elementName);
            if (found != null)
                return found;
            foreach (VisualElement child in children)
            {
                found = child.FindByName(elementName);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal void DisposeChildren()
        {
            // Children are disposed but stay in the collection.
            foreach (VisualElement child in Children)
                child.Dispose();
        }

        internal ObservableCollection<VisualElement> Children
        {
            get { return children; }
        }

        internal override GraphicsPath CreatePath(bool forOutline, bool absolute)
        {
            // A container has no geometry of its own.
            return null;
        }

        internal bool IsHitTestVisible
        {
            // When false, HitTest and CollectHits ignore this container and its whole subtree.
            get { return isHitTestVisible; }
            set { isHitTestVisible = value; }
        }
    }
}
