/*
 * Maps values to angles on a circular arc and lays out the scale band, ranges, ticks, labels and
 * pointers around a center point. MeasureOverride computes the state every other method reads: the
 * radius, half the shorter side, the last constraint and the center in pixels. It must therefore
 * run before any figure or arrange method. Angles are in degrees and grow clockwise on screen,
 * because y points down. Ticks, labels and pointers get a System.Drawing matrix that rotates them
 * about the center. The scale band and ranges are built as arc figures by ArcGeometry. The angle,
 * radius and center properties each fall back to an ambient value and then to a fixed default.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using IxvoTran.Drawing;
using SystemPen = System.Drawing.Pen;
using SystemBrush = System.Drawing.SolidBrush;
using SystemMatrix = System.Drawing.Drawing2D.Matrix;

namespace IxvoTran.Gauges
{
    public class OvalScale : BaseScale
    {
        /// <summary>
        /// Pixel radius of the outer edge: the shorter side times ScaleRelativeRadius. It is the
        /// base for every relative Length converted by GetPixelsFromLength.
        /// </summary>
        float scaleRadius;
        /// <summary>
        /// Half of the shorter side, used only by GetAbsoluteLength. For a 300 by 200 constraint
        /// with ScaleRelativeRadius 0.4, scaleRadius is 80 but this is 100.
        /// </summary>
        float scaleConstraint;

        /// <summary>
        /// Scale center in pixels, set by MeasureOverride; it stays empty until the first measure.
        /// </summary>
        PointF basePoint = PointF.Empty;
        SizeF scaleSizeConstraint;

        public OvalScale()
        {
        }

        /// <summary>
        /// Stores the radius, center and constraint, then asks for a square of the shorter side,
        /// centered in the constraint. For example, 300 by 200 with center (0.5, 0.5) gives
        /// basePoint (150, 100), a desired size of 200 by 200, X = 50 and Y = 0.
        /// </summary>
        protected override SizeF MeasureOverride(SizeF constraint)
        {
            this.scaleConstraint = Math.Min(constraint.Width, constraint.Height) / 2;
            this.scaleRadius = Math.Min(constraint.Width, constraint.Height) * ScaleRelativeRadius;

            // The previous constraint and center are kept so the pointer is invalidated only when
            // one of them actually changes.
            SizeF prevConstraint = this.scaleSizeConstraint;
            PointF prevCenter = this.basePoint;
            this.scaleSizeConstraint = new SizeF(constraint.Width, constraint.Height);
            this.basePoint = new PointF(constraint.Width * ScaleRelativeCenter.X, constraint.Height * ScaleRelativeCenter.Y);

            if (prevConstraint != this.scaleSizeConstraint ||
                prevCenter != this.basePoint)
                InvalidatePointer();

            this.DesiredSize.Width = this.DesiredSize.Height = Math.Min(constraint.Width, constraint.Height);
            this.X = (constraint.Width - this.DesiredSize.Width) / 2;
            this.Y = (constraint.Height - this.DesiredSize.Height) / 2;

            base.MeasureOverride(constraint);
            return DesiredSize;
        }

        protected override void ArrangeOverride()
        {
            base.ArrangeOverride();
        }

        public override float GetValueFromPoint(PointF point)
        {
            return GetValueFromAngle(GetAngleFromPoint(point));
        }

        /// <summary>
        /// Interpolates the band width linearly between the start and end widths. With widths 10
        /// and 30 over angles 120 to 420, angle 270 gives percent 0.5 and a width of 20. Angles
        /// outside the range extrapolate. Equal start and end angles return the start width instead
        /// of dividing by zero.
        /// </summary>
        private float GetWidthFromAngle(float angle)
        {
            float startWidth = GetPixelsFromLength(StartWidth);
            float endWidth = GetPixelsFromLength(EndWidth);

            if (StartAngle == EndAngle)
                return startWidth;
            
            float percent = (angle - StartAngle) / (EndAngle - StartAngle);
            return startWidth + (endWidth - startWidth) * percent;
        }

        /// <summary>
        /// Returns the angle of the point around the center in degrees. A point straight right of
        /// the center gives 0, straight left gives 180. A point straight above returns -90 rather
        /// than 270; GetValueFromAngle normalizes that.
        /// </summary>
        private float GetAngleFromPoint(PointF pt)
        {
            if (Math.Abs(pt.X - this.basePoint.X) < float.Epsilon)
                return pt.Y > this.basePoint.Y ? 90 : -90;

            // Atan only covers -90 to 90 degrees, so the branches below move the result into the
            // correct half. The right side yields 0 to 360 (negative values get a full turn added)
            // and the left side adds 180.
            float alpha = (float)Math.Atan((pt.Y - this.basePoint.Y) / (pt.X - this.basePoint.X));
            if (pt.X >= this.basePoint.X)
            {
                if (pt.Y >= this.basePoint.Y)
                {
                    //// trigonometry rule 1: +/+ = +
                }
                else
                {
                    //// trigonometry rule 2: +/- = -
                    alpha = (float)(360 * Math.PI / 180 + alpha);
                }
            }
            else
            {
                if (pt.Y >= this.basePoint.Y)
                {
                    //// trigonometry rule 3: -/+ = -
                    alpha = (float)(180 * Math.PI / 180 + alpha);
                }
                else
                {
                    //// trigonometry rule 4: -/- = +
                    alpha = (float)(180 * Math.PI / 180 + alpha);
                }
            }

            return (float)(alpha * 180 / Math.PI);
        }

        /// <summary>
        /// Normalizes the angle to 0–360, shifts it by whole turns into the scale's angle span if
        /// it can, and maps the position linearly onto MinValue..MaxValue.
        /// </summary>
        private float GetValueFromAngle(float angle)
        {
            float a = (angle + 360) % 360;

            float delta1 = 0;
            float delta2 = 0;
            float startAngle = Math.Min(StartAngle, EndAngle);
            float endAngle = Math.Max(StartAngle, EndAngle);
            float deltaAngle = (endAngle - startAngle); 

            // delta1 records how far the angle falls before the start and delta2 how far it lies
            // past the end. Take start 120, end 420 and angle 90. The angle first becomes 450, 30
            // past the end, then 90, 30 before the start, so it stays outside the span.
            while (a < startAngle)
                a += 360;
            while (a > endAngle)
            {
                delta2 = a - endAngle;
                a -= 360;
            }
            while (a < startAngle)
            {
                delta1 = startAngle - a;
                a += 360;
            }

            // An angle outside the arc snaps to the nearer end. A tie, as in the 90-degree
            // example, goes to MaxValue.
            if (a < startAngle || endAngle < a)
                return delta1 < delta2 ? MinValue : MaxValue;

            if (deltaAngle == 0)
                return MinValue;

            if (Math.Abs(MinValue - MaxValue) < float.Epsilon)
                return MinValue;

            // For start 120, end 420, range 0 to 100 and angle 30 (shifted to 390), the result is
            // (390 - 120) / 300 * 100 = 90. Reversed angles are swapped above, so the result is
            // mirrored here.
            float res = (a - startAngle) / deltaAngle * (MaxValue - MinValue) + MinValue;
            if (StartAngle > EndAngle)
                res = MaxValue - res + MinValue;
            return res;
        }

        /// <summary>
        /// Clamps the value to the scale range, then interpolates linearly between the two angles.
        /// With 0 to 100 over 120 to 420, a value of 25 gives 195. The result is not normalized and
        /// can exceed 360.
        /// </summary>
        private float GetAngleFromValue(float value)
        {
            float deltaAngle = EndAngle - StartAngle;
            if (value < MinValue)
                value = MinValue;
            if (value > MaxValue)
                value = MaxValue;

            if (deltaAngle == 0)
                return StartAngle;

            if (Math.Abs(MinValue - MaxValue) < float.Epsilon)
                return StartAngle;

            float pos = StartAngle + (value - MinValue) / (MaxValue - MinValue) * deltaAngle;
            // Guards against a NaN value, which passes both clamps because comparisons with NaN
            // are false.
            if (float.IsNaN(pos) || float.IsInfinity(pos))
                return StartAngle;
            return pos;
        }

        private float GetPixelsFromLength(Length l)
        {
            return l.GetAbsoluteLengthF(scaleRadius);
        }

        /// <summary>
        /// Returns an unrotated position on the horizontal ray to the right of the center. Callers
        /// rotate it by the angle about basePoint afterward, so the x distance from the center acts
        /// as the radius. It starts at the outer edge, moves inward by the offset, then shifts
        /// according to the alignment, the band width at this angle and the item size. For example,
        /// OuterInside stays at the edge and CenterInside moves half the band width inward.
        /// </summary>
        private PointF GetCenter(Length offset, Alignment alignment, float angle, SizeF size)
        {
            PointF point = BasePoint;
            point.X -= GetPixelsFromLength(offset);
            float width = GetWidthFromAngle(angle);  //the pointer width
            switch (alignment)
            {
                case Alignment.InnerInside:
                    point.X -= width;
                    break;
                case Alignment.InnerCenter:
                    point.X -= width - size.Width / 2;
                    break;
                case Alignment.InnerOutside:
                    point.X -= width - size.Width;
                    break;

                case Alignment.TrueCenter:
                    point.X -= width / 2 - size.Width / 2;
                    break;
                case Alignment.CenterInside:
                    point.X -= width / 2;
                    break;
                case Alignment.CenterOutside:
                    point.X -= width / 2 - size.Width;
                    break;

                case Alignment.OuterInside:
                    point.X -= 0;
                    break;
                case Alignment.OuterCenter:
                    point.X += size.Width / 2;
                    break;
                case Alignment.OuterOutside:
                    point.X += size.Width;
                    break;
            }
            return point;
        }

        /// <summary>
        /// Distance of a point from the scale center. For the points GetCenter returns, this equals
        /// the absolute horizontal distance from basePoint.
        /// </summary>
        private float GetRadiusFromPoint(PointF p)
        {
            return (float)Math.Sqrt(Math.Pow(p.X - this.basePoint.X, 2) + Math.Pow(p.Y - this.basePoint.Y, 2));
        }

        // draws the background path
        internal override PathFigure CreateScaleFigure()
        {
            // A zero radius means the scale has not been measured or has no room; no figure is
            // returned then.
            if (scaleRadius == 0)
                return null;

            //// Calculate the inner radius and outer radius of the current scale
            float startWidth = GetPixelsFromLength(StartWidth);
            float endWidth = GetPixelsFromLength(EndWidth);
            float outerRadius = scaleRadius;
            // The outer edge stays at the full radius and the inner edge moves in by the width at
            // each end. With a radius of 100 and widths 20 and 40, the band runs from 80–100 at
            // the start angle to 60–100 at the end angle.
            float innerStartRadius = outerRadius - startWidth;
            float innerEndRadius = outerRadius - endWidth;

            return ArcGeometry.CreateArc(
                this.basePoint.X,
                this.basePoint.Y,
                innerStartRadius,
                outerRadius,
                innerEndRadius,
                outerRadius,
                StartAngle, EndAngle);
        }

        /// <summary>
        /// Converts against half the shorter side, not against scaleRadius, so it can disagree with
        /// GetPixelsFromLength whenever ScaleRelativeRadius is not 0.5.
        /// </summary>
        internal override double GetAbsoluteLength(Length value)
        {
            return value.GetAbsoluteLength(scaleConstraint);
        }

        /// <summary>
        /// The proposed size is ignored; the pointer's own width and height Lengths are converted
        /// against the scale radius.
        /// </summary>
        internal override SizeF SetPointerSizeInternal(Pointer pointer, SizeF newSize)
        {
            return new SizeF(
                GetPixelsFromLength(pointer.PointerWidth),
                GetPixelsFromLength(pointer.PointerHeight));
        }

        /// <summary>
        /// Places the pointer so it turns about the scale center to the clamped value's angle. With
        /// System.Drawing's default prepend order, the rotation runs first about the local point
        /// (h/2 + offset, h/2). The translation then carries that local point exactly onto
        /// basePoint.
        /// </summary>
        internal override void ArrangePointer(Pointer pointer)
        {
            float newOffset = GetPixelsFromLength(pointer.PointerOffset);
            float rawValue = ClampValue(pointer.Value);
            float angle = GetAngleFromValue(rawValue);

            SystemMatrix matrix = new SystemMatrix();
            matrix.Translate(
                this.basePoint.X - pointer.DesiredSize.Height / 2 - newOffset,
                this.basePoint.Y - pointer.DesiredSize.Height / 2);
            matrix.RotateAt(angle,
                new PointF(pointer.DesiredSize.Height / 2 + newOffset, pointer.DesiredSize.Height / 2));

            pointer.Transform = matrix;
        }

        /// <summary>
        /// As with pointers, the proposed size is ignored and the tick size comes from its
        /// settings.
        /// </summary>
        internal override SizeF SetTickSizeInternal(Tick tick, SizeF newSize)
        {
            return new SizeF(
                GetPixelsFromLength(tick.Settings.TickWidth),
                GetPixelsFromLength(tick.Settings.TickHeight));
        }

        /// <summary>
        /// Because Translate is prepended after RotateAt, the tick is first placed on the
        /// zero-degree ray. Its right edge lands on the GetCenter point and it is centered on the
        /// horizontal line through the center. It is then rotated by the value's angle about
        /// basePoint.
        /// </summary>
        internal override void ArrangeTick(Tick tick)
        {
            TickSettings setttings = tick.Settings;
            float rawValue = tick.RawValue;
            float angle = GetAngleFromValue(rawValue);
            SizeF tickSizeConstraint = new SizeF((float)tick.DesiredSize.Width, (float)tick.DesiredSize.Height);
            PointF tickCenterPoint = GetCenter(setttings.TickOffset, setttings.TickAlignment, angle, tickSizeConstraint);

            SystemMatrix matrix = new SystemMatrix();
            matrix.RotateAt(angle, this.basePoint);
            matrix.Translate(
                tickCenterPoint.X - (float)tick.DesiredSize.Width,
                tickCenterPoint.Y - (float)tick.DesiredSize.Height / 2);
            tick.Transform = matrix;
        }

        internal override void ArrangeTickLabel(TickLabel label)
        {
            TickSettings settings = label.Settings;
            float rawValue = label.RawValue;
            float angle = GetAngleFromValue(rawValue);
            // The label is sized from its own width and height, so the alignment offsets in
            // GetCenter account for the label's extent along the ray.
            PointF center = GetCenter(settings.LabelOffset, settings.LabelAlignment, angle, new SizeF(label.WidthF, label.HeightF));

            // The extra rotation is applied about the label's own middle before placement. None
            // uses -ang, which differs from the placement angle by whole turns, so the text ends
            // up with no net rotation. Auto turns by -90 on the lower half (0 to 180, since y
            // points down) and by 90 elsewhere. Sideways keeps the right half at 0 and flips the
            // left half by 180.
            float rotationAngle = 0;
            float ang = (angle + 360) % 360;
            switch (settings.LabelRotation)
            {
                case LabelRotation.None:
                    rotationAngle = -ang;
                    break;
                case LabelRotation.BaselineToCenter:
                    rotationAngle = 90;
                    break;

                case LabelRotation.BaselineAwayFromCenter:
                    rotationAngle = -90;
                    break;

                case LabelRotation.Auto:
                    if (ang >= 0 && ang <= 180)
                        rotationAngle = -90;
                    else
                        rotationAngle = 90;
                    break;

                case LabelRotation.Sideways:
                    if (ang >= 0 && ang <= 90 || ang >= 270 && ang <= 360)
                        rotationAngle = 0;
                    else
                        rotationAngle = 180;
                    break;
            }

            SystemMatrix matrix = new SystemMatrix();
            matrix.RotateAt(angle, new PointF(this.basePoint.X, this.basePoint.Y));
            matrix.Translate(
                (float)(center.X - label.Width),
                (float)(center.Y - label.Height / 2));
            matrix.RotateAt(rotationAngle,
                new PointF(label.WidthF / 2, label.HeightF / 2));

            label.Transform = matrix;
        }

        /// <summary>
        /// Every range is given the full last measured constraint, whatever size is proposed.
        /// </summary>
        internal override SizeF MeasureRange(Range range, SizeF newSize)
        {
            return this.scaleSizeConstraint;
        }

        // draws the range path
        internal override PathFigure CreateRangeFigure(Range range)
        {
            // The empty size makes every size term in GetCenter zero, so only the offset, the
            // alignment and the band width move the range.
            SizeF rangeSizeConstraint = new SizeF();
            float minValue = ClampValue(range.MinValue);
            float maxValue = ClampValue(range.MaxValue);
            float minValueAngle = GetAngleFromValue(minValue);
            float maxValueAngle = GetAngleFromValue(maxValue);

            float minValueRangeWidth = 0;
            float maxValueRangeWidth = 0;

            //calculate actual size
            if (range.AutoSize)
            {
                minValueRangeWidth = GetWidthFromAngle(minValueAngle);
                maxValueRangeWidth = GetWidthFromAngle(maxValueAngle);
            }
            else
            {
                minValueRangeWidth = GetPixelsFromLength(range.StartWidth);
                maxValueRangeWidth = GetPixelsFromLength(range.EndWidth);
            }

            // The radius of 100 is only a starting value. Every alignment case below overwrites
            // all four radii; only an alignment not listed keeps it.
            float outerStartRadius = 100;
            float outerEndRadius = outerStartRadius + minValueRangeWidth;
            float innerStartRadius = 100;
            float innerEndRadius = innerStartRadius + maxValueRangeWidth;
            //// calculate range end values
            ////
            switch (range.Alignment)
            {
                // For example, with scale radius 100, no offset and width 20, GetCenter lands at
                // radius 80. The band at that end then spans 60 to 80, inside the scale band.
                case Alignment.InnerInside:
                    outerEndRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, minValueAngle, rangeSizeConstraint));
                    outerStartRadius = outerEndRadius - minValueRangeWidth;
                    innerEndRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, maxValueAngle, rangeSizeConstraint));
                    innerStartRadius = innerEndRadius - maxValueRangeWidth;
                    break;
                // With no offset, TrueCenter yields R - w/2 from GetCenter, and adding w/2 here
                // brings the end back to R. With the same numbers the band spans 80 to 100.
                case Alignment.TrueCenter:
                    outerEndRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, minValueAngle, rangeSizeConstraint)) + minValueRangeWidth / 2;
                    outerStartRadius = outerEndRadius - minValueRangeWidth;
                    innerEndRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, maxValueAngle, rangeSizeConstraint)) + maxValueRangeWidth / 2;
                    innerStartRadius = innerEndRadius - maxValueRangeWidth;
                    break;
                case Alignment.CenterInside:
                    outerEndRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, minValueAngle, rangeSizeConstraint));
                    outerStartRadius = outerEndRadius - minValueRangeWidth;
                    innerEndRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, maxValueAngle, rangeSizeConstraint));
                    innerStartRadius = innerEndRadius - maxValueRangeWidth;
                    break;
                case Alignment.CenterOutside:
                    outerEndRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, minValueAngle, rangeSizeConstraint)) + minValueRangeWidth;
                    outerStartRadius = outerEndRadius - minValueRangeWidth;
                    innerEndRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, maxValueAngle, rangeSizeConstraint)) + maxValueRangeWidth;
                    innerStartRadius = innerEndRadius - maxValueRangeWidth;
                    break;
                case Alignment.InnerCenter:
                    outerStartRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, minValueAngle, rangeSizeConstraint)) - minValueRangeWidth / 2;
                    outerEndRadius = outerStartRadius + minValueRangeWidth;
                    innerStartRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, maxValueAngle, rangeSizeConstraint)) - maxValueRangeWidth / 2;
                    innerEndRadius = innerStartRadius + maxValueRangeWidth;
                    break;
                case Alignment.InnerOutside:
                    outerStartRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, minValueAngle, rangeSizeConstraint));
                    outerEndRadius = outerStartRadius + minValueRangeWidth;
                    innerStartRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, maxValueAngle, rangeSizeConstraint));
                    innerEndRadius = innerStartRadius + maxValueRangeWidth;
                    break;

                case Alignment.OuterCenter:
                    outerStartRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, minValueAngle, rangeSizeConstraint)) - minValueRangeWidth / 2;
                    outerEndRadius = outerStartRadius + minValueRangeWidth;
                    innerStartRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, maxValueAngle, rangeSizeConstraint)) - maxValueRangeWidth / 2;
                    innerEndRadius = innerStartRadius + maxValueRangeWidth;
                    break;
                case Alignment.OuterInside:
                    outerEndRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, minValueAngle, rangeSizeConstraint));
                    outerStartRadius = outerEndRadius - minValueRangeWidth;
                    innerEndRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, maxValueAngle, rangeSizeConstraint));
                    innerStartRadius = innerEndRadius - maxValueRangeWidth;
                    break;
                case Alignment.OuterOutside:
                    outerStartRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, minValueAngle, rangeSizeConstraint));
                    outerEndRadius = outerStartRadius + minValueRangeWidth;
                    innerStartRadius = GetRadiusFromPoint(GetCenter(range.Offset, range.Alignment, maxValueAngle, rangeSizeConstraint));
                    innerEndRadius = innerStartRadius + maxValueRangeWidth;
                    break;
            }

            return ArcGeometry.CreateArc2(
                this.basePoint.X,
                this.basePoint.Y,
                outerStartRadius,
                outerEndRadius,
                innerStartRadius,
                innerEndRadius,
                minValueAngle, maxValueAngle,
                range.CapStart, range.CapEnd,
                range.StrokeInside, range.StrokeOutside);
        }

        /// <summary>
        /// A new brush is created on every read.
        /// </summary>
        internal override IxvoTran.Drawing.Brush DefaultFill
        {
            get { return new IxvoTran.Drawing.SolidBrush(Color.LightGray); }
        }

        internal override IxvoTran.Drawing.Pen DefaultStroke
        {
            get { return new IxvoTran.Drawing.Pen(Color.Gray, 0); }
        }

        /// <summary>
        /// Null means "not set locally". The getter then falls back to the ambient value and
        /// finally to 0.5. At 0.5, scaleRadius equals half the shorter side, the same as
        /// scaleConstraint.
        /// </summary>
        float? scaleRadiusRelative;
        [Description("The radius of the scale relative to the scale bounds.")]
        public float ScaleRelativeRadius
        {
            get { return scaleRadiusRelative ?? (GetAmbientValue("ScaleRelativeRadius") as float? ?? 0.5f); }
            set
            {
                if (scaleRadiusRelative == value)
                    return;
                scaleRadiusRelative = value;
                InvalidatePointer();
                Invalidate();
            }
        }

        /// <summary>
        /// Follows the ShouldSerialize and Reset naming pattern of System.ComponentModel. Only a
        /// locally set value is serialized, and Reset makes the ambient or default value apply
        /// again.
        /// </summary>
        bool ShouldSerializeScaleRelativeRadius()
        {
            return this.scaleRadiusRelative.HasValue;
        }

        void ResetScaleRelativeRadius()
        {
            this.scaleRadiusRelative = null;
            InvalidatePointer();
            Invalidate();
        }

        PointF? scaleCenterRelative = null;
        [TypeConverter(typeof(PointFConverter))]
        [Description("The center of the scale relative to the scale bounds.")]
        public PointF ScaleRelativeCenter
        {
            // The default center is the middle of the bounds. OvalGauge supplies other centers per
            // style through the ambient lookup.
            get { return scaleCenterRelative ?? (GetAmbientValue("ScaleRelativeCenter") as PointF? ?? new PointF(0.5f, 0.5f)); }
            set
            {
                if (scaleCenterRelative == value)
                    return;
                scaleCenterRelative = value;
                InvalidatePointer();
                Invalidate();
            }
        }

        bool ShouldSerializeScaleRelativeCenter()
        {
            return this.scaleCenterRelative.HasValue;
        }

        /// <summary>
        /// Unlike ResetScaleRelativeRadius, this calls only Invalidate.
        /// </summary>
        void ResetScaleRelativeCenter()
        {
            this.scaleCenterRelative = null;
            Invalidate();
        }

        internal override Thickness DefaultMargin
        {
            get { return new Thickness(0.075f); }
        }

        float? startAngle;
        [Description("The start angle of the scale.")]
        public float StartAngle
        {
            // The fallback of 120 matches OvalGauge's circular default. The setter also
            // invalidates the pointer, because a pointer's angle depends on both end angles.
            get { return startAngle ?? (GetAmbientValue("StartAngle") as float? ?? 120f); }
            set
            {
                if (startAngle == value)
                    return;
                startAngle = value;
                InvalidatePointer();
                OnDisplayStyleChanged(false);
            }
        }

        bool ShouldSerializeStartAngle()
        {
            return this.startAngle.HasValue;
        }

        void ResetStartAngle()
        {
            this.startAngle = null;
            OnDisplayStyleChanged(false);
        }

        float? endAngle;
        [Description("The end angle of the scale.")]
        public float EndAngle
        {
            // The fallback of 420 is 60 plus a full turn. GetValueFromAngle and GetAngleFromValue
            // both handle end angles above 360.
            get { return endAngle ?? (GetAmbientValue("EndAngle") as float? ?? 420f); }
            set
            {
                if (endAngle == value)
                    return;
                endAngle = value;
                InvalidatePointer();
                OnDisplayStyleChanged(false);
            }
        }

        bool ShouldSerializeEndAngle()
        {
            return this.endAngle.HasValue;
        }

        void ResetEndAngle()
        {
            this.endAngle = null;
            OnDisplayStyleChanged(false);
        }

        /// <summary>
        /// This differs from the basePoint field: it is the point on the outer edge at angle 0, one
        /// radius to the right of the center, and GetCenter starts from it.
        /// </summary>
        private PointF BasePoint
        {
            get { return new PointF(this.basePoint.X + scaleRadius, this.basePoint.Y); }
        }

        internal override void Render(IGraphics g)
        {
            base.Render(g);
        }
    }
}
