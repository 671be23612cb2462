/*
 * Base for elements of a gauge drawing that take part in a two-pass layout, paint themselves
 * through a chain of matrix transforms, and take missing styling from their container. Measure and
 * Arrange each run only when the layout state has been lowered far enough, and property setters
 * lower it through Invalidate, RequestMeasure or RequestArrange while raising Invalidated. Paint
 * applies the parent and own transforms, raises Prepaint, draws fill then stroke from a cached or
 * newly built path, and raises Postpaint. Fill, Stroke and Margin fall back to defaults, then to
 * values requested through QueryAmbientPropertyValue.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

namespace IxvoTran.Gauges
{
    public abstract class VisualElement : IDisposable
    {
        /// <summary>
        /// Cached fill and stroke geometry; when set, painting reuses it instead of calling
        /// CreatePath, and Dispose releases it.
        /// </summary>
        protected GraphicsPath filling;
        protected GraphicsPath outline;
        private LayoutState layoutState;
        private bool isVisible;
        private IxvoTran.Drawing.Brush fill;
        private IxvoTran.Drawing.Pen stroke;
        public bool RelativeStroke;
        private double width;
        private SizeF renderSize;
        /// <summary>
        /// Written by MeasureOverride; a container measures and arranges its children against this
        /// size.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SizeF DesiredSize;
        private double height;
        /// <summary>
        /// Position within the parent, set by the container's ArrangeOverride; painting translates
        /// by it and ToLocalPoint subtracts it.
        /// </summary>
        internal float offsetX;
        internal float offsetY;
        internal VisualElement parent;
        private string name;
        private Matrix transform;
        private double x;
        private double y;
        /// <summary>
        /// Starts as an explicit zero margin; only ResetMargin makes it null, which lets the getter
        /// ask for an ambient value.
        /// </summary>
        private Thickness? margin = new Thickness(0f);
        /// <summary>
        /// When true, paths are in unit coordinates and are scaled by RenderSize at paint time, and
        /// hit points are divided by RenderSize in ToLocalPoint.
        /// </summary>
        public bool RelativeCoordinates = true;

        protected VisualElement()
        {
            // NaN means no explicit size, so a container's ComputeBounds stretches the element
            // over the available space minus the margin.
            width = height = double.NaN;
            isVisible = true;
        }

        public override string ToString()
        {
            return base.ToString() + (string.IsNullOrEmpty(Name) ? "" : StringTable.Get(5242) + Name + StringTable.Get(5257));
        }

        internal void Measure(SizeF constraint)
        {
            // Runs only while the state is at Invalid; a measured or arranged element keeps its
            // DesiredSize until something lowers the state.
            if (layoutState > LayoutState.Invalid)
                return;
            MeasureOverride(constraint);
            layoutState = LayoutState.Measured;
        }

        internal void Arrange()
        {
            if (layoutState > LayoutState.Measured)
                return;
            // Arrange starts from an identity matrix, so ArrangeOverride builds the element
            // transform again instead of adding to the one from the last arrange.
            if (Transform == null)
                Transform = new Matrix();
            else
                Transform.Reset();
            ArrangeOverride();
            layoutState = LayoutState.Arranged;
        }

        protected virtual SizeF MeasureOverride(SizeF constraint)
        {
            DesiredSize = Utils.DesiredSizeOf(Size, constraint);
            return DesiredSize;
        }

        protected virtual void ArrangeOverride()
        {
        }

        internal void PaintFill(IGraphics graphics)
        {
            IxvoTran.Drawing.Brush brush = Fill;
            if (brush != null)
            {
                Matrix saved = Utils.SaveTransform(graphics);
                // The true flag adds the render-size scale, so a relative path spanning 0 to 1
                // covers the whole render rectangle.
                graphics.Transform = ApplyTransform(graphics.Transform, true);
                GraphicsPath path = filling ?? CreatePath(false, false);
                // A relative path gets the brush bounds from Utils.UnitSquare. An absolute path uses the
                // render rectangle.
                RectangleF bounds = RelativeCoordinates ? Utils.UnitSquare : Utils.ToRectangleF(RenderSize);
                using (System.Drawing.Brush gdiBrush = brush.CreateGdiBrush(bounds))
                {
                    graphics.FillPath(gdiBrush, path);
                }
                // Only a path built here is disposed; the cached one belongs to the element.
                if (filling == null)
                    path.Dispose();
                Utils.RestoreTransform(graphics, saved);
            }
        }

        internal void PaintStroke(IGraphics graphics)
        {
            IxvoTran.Drawing.Pen pen = Stroke;
            if (pen != null)
            {
                Matrix saved = Utils.SaveTransform(graphics);
                // With RelativeStroke false the render-size scale is left off and the path is
                // requested in absolute coordinates instead, so the pen width is not stretched
                // along with the shape.
                graphics.Transform = ApplyTransform(graphics.Transform, RelativeStroke);
                GraphicsPath path = outline ?? CreatePath(true, !RelativeStroke);
                using (System.Drawing.Pen gdiPen = pen.CreateGdiPen(graphics))
                {
                    graphics.DrawPath(gdiPen, path);
                }
                if (outline == null)
                    path.Dispose();
                Utils.RestoreTransform(graphics, saved);
            }
        }

        internal virtual void Paint(IGraphics graphics)
        {
            Matrix saved = Utils.SaveTransform(graphics);
            if (parent != null)
                graphics.Transform = parent.ApplyTransform(graphics.Transform, false);
            Matrix parentTransform = Utils.SaveTransform(graphics);
            graphics.Transform = ApplyTransform(graphics.Transform, false);
            Matrix ownTransform = Utils.SaveTransform(graphics);
            // Prepaint handlers see the own transform. Fill and stroke go back to the parent
            // transform because PaintFill and PaintStroke apply the own transform themselves, and
            // applying it twice would misplace the shape. Postpaint handlers get the own transform
            // again.
            if (RaisePrepaint(graphics))
            {
                Utils.RestoreTransform(graphics, parentTransform);
                PaintFill(graphics);
                PaintStroke(graphics);
                Utils.RestoreTransform(graphics, ownTransform);
                RaisePostpaint(graphics);
            }
            Utils.RestoreTransform(graphics, saved);
        }

        /// <summary>
        /// Subclasses return their geometry; forOutline selects the stroke outline, and absolute is
        /// true when the render-size scale is not on the graphics transform.
        /// </summary>
        internal virtual GraphicsPath CreatePath(bool forOutline, bool absolute)
        {
            return null;
        }

        internal virtual void CollectHits(InputPoint input, PointF point)
        {
        }

        internal virtual bool HitTest(PointF point)
        {
            return false;
        }

        public virtual bool HitTestObj(PointF point, HitTestResultHandler f)
        {
            return false;
        }

        internal virtual void Invalidate()
        {
            // Dropping to Invalid makes both Measure and Arrange run again.
            SetLayoutState(LayoutState.Invalid);
            OnInvalidated(EventArgs.Empty);
        }

        internal void RequestMeasure()
        {
            // Keeps the measurement but lets Arrange run again, unless the state is already lower.
            SetLayoutState(LayoutState.Measured);
            OnInvalidated(EventArgs.Empty);
        }

        internal void RequestArrange()
        {
            // Lowers the state only when it is above Arranged; the Invalidated event fires either
            // way so listeners can repaint.
            SetLayoutState(LayoutState.Arranged);
            OnInvalidated(EventArgs.Empty);
        }

        internal virtual void OnInvalidated(EventArgs e)
        {
            if (Invalidated != null)
                Invalidated(this, e);
        }

        internal virtual void OnPrepaint(PrepaintEventArgs e)
        {
            if (Prepaint != null)
                Prepaint(this, e);
        }

        internal virtual void OnPostpaint(CustomPaintEventArgs e)
        {
            if (Postpaint != null)
                Postpaint(this, e);
        }

        /// <summary>
        /// Asks whoever handles QueryAmbientPropertyValue, normally the parent container, for a
        /// named value and returns what the handlers leave in PropertyValue.
        /// </summary>
        internal object GetAmbientValue(string propertyName)
        {
            AmbientPropertyEventArgs args = new AmbientPropertyEventArgs();
            args.PropertyName = propertyName;
            OnQueryAmbientPropertyValue(args);
            return args.PropertyValue;
        }

        internal virtual void OnQueryAmbientPropertyValue(AmbientPropertyEventArgs e)
        {
            if (QueryAmbientPropertyValue != null)
                QueryAmbientPropertyValue(this, e);
        }

        internal virtual void SetLayoutState(LayoutState state)
        {
            // This method only lowers the state; only Measure and Arrange raise it.
            if (layoutState > state)
                layoutState = state;
        }

        internal bool RaisePrepaint(IGraphics graphics)
        {
            // A hidden element raises no Prepaint and reports that nothing should be painted.
            if (!isVisible)
                return false;
            PrepaintEventArgs args = new PrepaintEventArgs();
            args.Element = this;
            args.Graphics = graphics;
            OnPrepaint(args);
            // A handler that sets CancelDefaultPainting suppresses fill, stroke, child painting
            // and Postpaint.
            return !args.CancelDefaultPainting;
        }

        internal void RaisePostpaint(IGraphics graphics)
        {
            CustomPaintEventArgs args = new CustomPaintEventArgs();
            args.Element = this;
            args.Graphics = graphics;
            OnPostpaint(args);
        }

        internal virtual VisualElement FindByName(string elementName)
        {
            // Two null names compare equal, so a null search matches an unnamed element.
            if (Name == elementName)
                return this;
            return null;
        }

        internal LayoutState LayoutStage
        {
            get { return layoutState; }
        }

        internal bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible == value)
                    return;
                isVisible = value;
                // Visibility changes need only a re-arrange; hidden elements are skipped when
                // arranging and painting.
                RequestArrange();
            }
        }

        [Description("The name of this element.")]
        [DefaultValue((string)null)]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public IxvoTran.Drawing.Brush Fill
        {
            get
            {
                // The value comes from the explicit field, then the subclass default, then the
                // ambient value from the container; the result is null when none of these yields a
                // Brush.
                if (fill != null)
                    return fill;
                if (DefaultFill != null)
                    return DefaultFill;
                return GetAmbientValue(StringTable.Get(5259)) as IxvoTran.Drawing.Brush;
            }
            set
            {
                // The check compares references, so an equal but distinct brush still counts as a
                // change.
                if ((object)fill == (object)value)
                    return;
                fill = value;
                RequestArrange();
            }
        }

        /// <summary>
        /// The designer serializer finds this method through the ShouldSerialize naming pattern;
        /// the value is written only when it differs from the default or, if there is none, from
        /// the ambient value.
        /// </summary>
        private bool ShouldSerializeFill()
        {
            return !object.Equals(Fill, DefaultFill ?? GetAmbientValue(StringTable.Get(5360)));
        }

        private void ResetFill()
        {
            // Stores DefaultFill as the explicit value, so with a null default the getter falls
            // back to the ambient brush.
            Fill = DefaultFill;
        }

        internal virtual IxvoTran.Drawing.Brush DefaultFill
        {
            get { return null; }
        }

        public IxvoTran.Drawing.Pen Stroke
        {
            get
            {
                if (stroke != null)
                    return stroke;
                if (DefaultStroke != null)
                    return DefaultStroke;
                return GetAmbientValue(StringTable.Get(5365)) as IxvoTran.Drawing.Pen;
            }
            set
            {
                if ((object)stroke == (object)value)
                    return;
                stroke = value;
                RequestArrange();
            }
        }

        private bool ShouldSerializeStroke()
        {
            if (DefaultStroke != null)
                return !object.Equals(Stroke, DefaultStroke);
            return !object.Equals(Stroke, GetAmbientValue(StringTable.Get(5372)));
        }

        private void ResetStroke()
        {
            // Clearing the field lets the getter resolve DefaultStroke or the ambient pen again.
            Stroke = null;
        }

        internal virtual IxvoTran.Drawing.Pen DefaultStroke
        {
            get { return null; }
        }

        internal event EventHandler<AmbientPropertyEventArgs> QueryAmbientPropertyValue;

        internal event EventHandler Invalidated;

        internal event EventHandler<PrepaintEventArgs> Prepaint;

        internal event EventHandler<CustomPaintEventArgs> Postpaint;

        public Thickness Margin
        {
            get
            {
                // Only a reset margin takes the ambient value; if nothing answers, it becomes
                // default(Thickness).
                if (!margin.HasValue)
                {
                    object value = GetAmbientValue(StringTable.Get(5347));
                    if (value == null)
                        value = default(Thickness);
                    return (Thickness)value;
                }
                return margin.Value;
            }
            set
            {
                // A null margin always takes the new value, even when it equals the ambient one.
                if (margin.HasValue && margin.Value == value)
                    return;
                margin = value;
                RequestArrange();
            }
        }

        internal void ResetMargin()
        {
            margin = null;
        }

        /// <summary>
        /// Mutates and returns the matrix passed in. GDI+ Multiply and Scale prepend by default, so
        /// points go through the render-size scale first, then Transform, then the incoming matrix;
        /// a relative point (0.5, 0.5) with RenderSize 200 by 100 becomes (100, 50) before
        /// Transform.
        /// </summary>
        internal Matrix ApplyTransform(Matrix matrix, bool scaleToRenderSize)
        {
            if (Transform != null)
                matrix.Multiply(Transform);
            if (scaleToRenderSize)
            {
                if (RelativeCoordinates)
                    matrix.Scale(RenderSize.Width, RenderSize.Height);
            }
            return matrix;
        }

        internal Matrix ApplyFullTransform(Matrix matrix)
        {
            return ApplyTransform(matrix, true);
        }

        internal PointF ToLocalPoint(PointF point)
        {
            // An empty render size gives the origin, which also avoids dividing by zero below.
            if (RenderSize.IsEmpty)
                return default(PointF);
            // Undoes the offset, then the element transform, then the relative scaling, which is
            // the reverse of the paint order.
            PointF local = Utils.Offset(point, -offsetX, -offsetY);
            if (Transform != null)
            {
                // Inverts a clone so the element's own matrix stays untouched. Example: point
                // (110, 60), offset (10, 10), no transform and RenderSize 200 by 100 give (0.5,
                // 0.5).
                using (Matrix inverse = Transform.Clone())
                {
                    inverse.Invert();
                    local = Utils.Transform(inverse, local);
                }
            }
            if (RelativeCoordinates)
            {
                local.X = local.X / RenderSize.Width;
                local.Y /= renderSize.Height;
            }
            return local;
        }

        internal Matrix Transform
        {
            get { return transform; }
            set
            {
                // The previous matrix is disposed when a different one replaces it, since each
                // arrange creates a new one.
                if (transform != null && transform != value)
                    transform.Dispose();
                transform = value;
            }
        }

        internal double Width
        {
            get { return width; }
            set
            {
                // NaN never equals itself, so assigning NaN again still invalidates.
                if (width == value)
                    return;
                width = value;
                // A size change needs a full re-measure, not just a re-arrange.
                Invalidate();
            }
        }

        internal float WidthF
        {
            get { return (float)width; }
        }

        internal float HeightF
        {
            get { return (float)height; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SizeF RenderSize
        {
            get { return renderSize; }
            set
            {
                // The container sets RenderSize on each arrange, so OnRenderSizeChanged runs then,
                // but only when the size actually differs.
                if (renderSize == value)
                    return;
                renderSize = value;
                OnRenderSizeChanged();
            }
        }

        protected virtual void OnRenderSizeChanged()
        {
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double Height
        {
            get { return height; }
            set
            {
                if (height == value)
                    return;
                height = value;
                Invalidate();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double X
        {
            get { return x; }
            // Position changes raise no invalidation; they take effect at the next arrange.
            set { x = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double Y
        {
            get { return y; }
            set { y = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RectangleF Bounds
        {
            get { return new RectangleF((float)X, (float)Y, WidthF, HeightF); }
            set
            {
                // Width and Height invalidate separately, so setting Bounds can raise Invalidated
                // twice.
                X = value.X;
                Y = value.Y;
                Width = value.Width;
                Height = value.Height;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SizeF Size
        {
            get { return new SizeF(WidthF, HeightF); }
        }

        public void Dispose()
        {
            // Fields are nulled after disposal, so a second Dispose does nothing.
            if (filling != null)
            {
                filling.Dispose();
                filling = null;
            }
            if (outline != null)
            {
                outline.Dispose();
                outline = null;
            }
            if (transform != null)
            {
                transform.Dispose();
                transform = null;
            }
        }
    }
}
