/*
 * Lays out a straight gauge scale, either vertical or horizontal, with its pointers, ticks, tick
 * labels and range bands. MeasureOverride caches the available area size. Every Length is then
 * turned into pixels against that cached width or height, so measuring has to happen before the
 * scale path is built or any element is arranged. A value becomes a distance along the axis
 * through ScalePointToPointVector. GetTickPoint finds the position across the axis from the
 * offset, the alignment and the scale's thickness at that value. The Arrange methods combine both
 * into a RenderTransform, adding a 90 degree rotation for horizontal scales. Geometry property
 * changes all go through InvalidateScale.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using ScaleTick = TickMarker;

namespace IxvoTran.Gauges.Wpf
{
    /// <summary>
    /// Represents a horizontal or a vertical scale with pointers.
    /// </summary>
	public class LinearScale : BaseScale
	{
        /// <summary>
        /// Shared owner type for every dependency property registered here and for the default
        /// style key.
        /// </summary>
        private static readonly Type typeOfControl = typeof(LinearScale);

        /// <summary>
        /// Identifies the Left dependency property.
        /// </summary>
        public static readonly DependencyProperty LeftProperty =
            DependencyProperty.Register(nameof(Left), typeof(Length), typeOfControl,
                new PropertyMetadata(new Length(50, LengthType.Relative), OnLeftChanged));
        /// <summary>
        /// Gets or sets a value indicating the left offset of the scale's base line,
        /// starting from the top left corner of a gauge.
        /// </summary>
        public Length Left
        {
            get { return (Length)GetValue(LeftProperty); }
            set { SetValue(LeftProperty, value); }
        }

        /// <summary>
        /// Left, Top, ScaleLength, Orientation and ScaleAlignment changes all make the same
        /// InvalidateScale call with the same arguments, so each triggers the same rebuild of the
        /// scale.
        /// </summary>
        private static void OnLeftChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InvalidateScale(d, false, true);
        }

        /// <summary>
        /// Identifies the Top dependency property.
        /// </summary>
        public static readonly DependencyProperty TopProperty =
            DependencyProperty.Register(nameof(Top), typeof(Length), typeOfControl,
                new PropertyMetadata(new Length(50, LengthType.Relative), OnTopChanged));
        /// <summary>
        /// Gets or sets a value indicating the top offset of the scale's base line,
        /// starting from the top left corner of a gauge.
        /// </summary>
        public Length Top
        {
            get { return (Length)GetValue(TopProperty); }
            set { SetValue(TopProperty, value); }
        }

        private static void OnTopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InvalidateScale(d, false, true);
        }

        /// <summary>
        /// Identifies the ScaleLength dependency property.
        /// </summary>
        public static readonly DependencyProperty ScaleLengthProperty =
            DependencyProperty.Register(nameof(ScaleLength), typeof(Length), typeOfControl,
                new PropertyMetadata(new Length(80, LengthType.Relative), OnScaleLengthChanged));
        /// <summary>
        /// Gets or sets the scale's length.
        /// </summary>
        public Length ScaleLength
        {
            get { return (Length)GetValue(ScaleLengthProperty); }
            set { SetValue(ScaleLengthProperty, value); }
        }

        private static void OnScaleLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InvalidateScale(d, false, true);
        }

        /// <summary>
        /// Identifies the Orientation dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(nameof(Orientation), typeof(Orientation),
                typeOfControl, new PropertyMetadata(OnOrientationChanged));
        /// <summary>
        /// Gets a value indicating whether the scale is vertical or horizontal.
        /// </summary>
        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InvalidateScale(d as LinearScale, false, true);
        }

        /// <summary>
        /// Identifies the ScaleAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty ScaleAlignmentProperty =
            DependencyProperty.Register(nameof(ScaleAlignment), typeof(Alignment),
                typeOfControl, new PropertyMetadata(OnScaleAlignmentChanged));
        /// <summary>
        /// Gets or sets a value indicating the position of the scale.
        /// </summary>
        public Alignment ScaleAlignment
        {
            get { return (Alignment)GetValue(ScaleAlignmentProperty); }
            set { SetValue(ScaleAlignmentProperty, value); }
        }

        private static void OnScaleAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InvalidateScale(d, false, true);
        }

        /// <summary>
        /// Overrides the default style key so the theme style keyed to LinearScale is applied
        /// instead of the base class style.
        /// </summary>
        static LinearScale()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeOfControl,
                new FrameworkPropertyMetadata(typeOfControl));
        }

        /// <include file='../Common/BaseScale.xml' path='members/Constructor[@name="ctor"]/*'/>
        public LinearScale()
        {
        }

        /// <summary>
        /// Area size cached by MeasureOverride. It is zero until the first measure, and also when
        /// the constraint is infinite, so any relative Length resolves against 0 in those cases.
        /// </summary>
        private double areaWidth = 0;
        private double areaHeight = 0;

        /// <summary>
        /// Screen point that MinValue maps to. A vertical scale starts at its bottom end (Top plus
        /// ScaleLength) and values grow upward. A horizontal scale starts at (Left, Top) and values
        /// grow rightward. For example, if the Lengths resolve to Left 20, Top 10 and ScaleLength
        /// 80, a vertical base point is (20, 90).
        /// </summary>
        private System.Windows.Point BasePoint
        {
            get
            {
                if (IsVertical)
                    return new System.Windows.Point(
                        GetAbsoluteValue(Left, areaWidth),
                        GetAbsoluteValue(Top, areaHeight) + GetAbsoluteValue(ScaleLength, areaHeight));
                else
                    return new System.Windows.Point(
                        GetAbsoluteValue(Left, areaWidth),
                        GetAbsoluteValue(Top, areaHeight));
            }
        }

        /// <summary>
        /// Thickness across the axis, taken as the larger of the two end widths. Widths resolve
        /// against the dimension perpendicular to the axis: area width for vertical, area height
        /// for horizontal.
        /// </summary>
        private double AbsoluteWidth
        {
            get
            {
                if (IsVertical)
                    return Math.Max(GetAbsoluteValue(StartWidth, areaWidth), GetAbsoluteValue(EndWidth, areaWidth));
                else
                    return Math.Max(GetAbsoluteValue(StartWidth, areaHeight), GetAbsoluteValue(EndWidth, areaHeight));
            }
        }

        /// <summary>
        /// Length along the axis: the area height for vertical scales and the area width for
        /// horizontal ones.
        /// </summary>
        private double AbsoluteLength
        {
            get
            {
                if (IsVertical)
                    return GetAbsoluteValue(ScaleLength, areaHeight);
                else
                    return GetAbsoluteValue(ScaleLength, areaWidth);
            }
        }

        private double AbsoluteStartWidth
        {
            get
            {
                if (IsVertical)
                    return GetAbsoluteValue(StartWidth, areaWidth);
                else
                    return GetAbsoluteValue(StartWidth, areaHeight);
            }
        }

        private double AbsoluteEndWidth
        {
            get
            {
                if (IsVertical)
                    return GetAbsoluteValue(EndWidth, areaWidth);
                else
                    return GetAbsoluteValue(EndWidth, areaHeight);
            }
        }

        /// <summary>
        /// For a vertical scale, moves the band's left edge half of its maximum thickness to the
        /// left of Left, so Left marks the band's centre line. A horizontal scale is left
        /// unchanged.
        /// </summary>
        private double AbsoluteLeft
        {
            get
            {
                double x = GetAbsoluteValue(Left, areaWidth);
                if (IsVertical)
                    x -= Math.Max(AbsoluteStartWidth, AbsoluteEndWidth) / 2;
                return x;
            }
        }

        /// <summary>
        /// Same centring as AbsoluteLeft, but for horizontal scales: Top marks the centre line and
        /// the band starts half its thickness above it.
        /// </summary>
        private double AbsoluteTop
        {
            get
            {
                double y = GetAbsoluteValue(Top, areaHeight);
                if (!IsVertical)
                    y -= Math.Max(AbsoluteStartWidth, AbsoluteEndWidth) / 2;
                return y;
            }
        }

        internal bool IsVertical => Orientation == Orientation.Vertical;

        /// <summary>
        /// Provides measurement logic for the scale.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            // Infinite constraints, such as inside a ScrollViewer or StackPanel, are replaced with
            // 0 so the arithmetic stays finite.
            areaWidth = constraint.Width;
            if (Double.IsInfinity(areaWidth))
                areaWidth = 0;
            areaHeight = constraint.Height;
            if (Double.IsInfinity(areaHeight))
                areaHeight = 0;
            return base.MeasureOverride(constraint);
        }

        #region Pointer

        /// <include file='../Common/BaseScale.xml' path='members/Member[@name="M:IxvoTran.Gauges.BaseScale.GetValueFromPoint(IxvoTran.Drawing.Point)"]/*'/>
		public override double GetValueFromPoint(System.Windows.Point point)
		{
			// Clamped to MinValue..MaxValue, so points beyond either end report the end value.
			return InterpolatePoint(PointToScaleValue(point), true);
		}

        /// <include file='../Common/BaseScale.xml' path='members/Member[@name="M:IxvoTran.Gauges.BaseScale.GetAbsoluteValueFromPoint(IxvoTran.Drawing.Point)"]/*'/>
		public override double GetAbsoluteValueFromPoint(System.Windows.Point point)
		{
			// Unclamped, so points before the start or past the end give values outside the scale
			// range.
			return InterpolatePoint(PointToScaleValue(point), false);
		}

		/// <summary>
		/// Linear map from a distance along the axis to a value. With Min 0, Max 100 and length
		/// 200, a distance of 50 gives 25. A distance of 250 gives 125, which becomes 100 when
		/// clamp is set. A zero length returns 0 rather than MinValue, avoiding a division by zero.
		/// </summary>
		private double InterpolatePoint(double distance, bool clamp)
		{
			double length = AbsoluteLength;
			if (length == 0)
				return 0;

			double value = distance * (MaxValue - MinValue) / length + MinValue;
			if (clamp)
			{
				if (value < MinValue)
					value = MinValue;
				if (value > MaxValue)
					value = MaxValue;
			}

			return value;
		}

		/// <summary>
		/// Inverse of InterpolatePoint: the value is clamped first, then scaled to a distance from
		/// the base point. With Min 0, Max 100 and length 200, the value 25 gives 50, and 150 is
		/// clamped to 100 and gives 200. Equal Min and Max return 0.
		/// </summary>
		private double ScalePointToPointVector(double value)
		{
			double length = AbsoluteLength;
			if (value < MinValue)
				value = MinValue;
			if (value > MaxValue)
				value = MaxValue;

			if (MinValue == MaxValue)
				return 0;

			return length * (value - MinValue) / (MaxValue - MinValue);
		}

        internal override void UpdateScalePath()
        {
            // Finds the named template part that draws the scale band. If there is no template, or
            // the part is missing or is not a Path, nothing is drawn.
            System.Windows.Shapes.Path path = Template != null
                ? Template.FindName(ResourceStrings.GetString(10200), this) as System.Windows.Shapes.Path
                : null;
            if (path == null)
                return;

            double length = AbsoluteLength;
            double left = AbsoluteLeft;
            double top = AbsoluteTop;
            double start = AbsoluteStartWidth;
            double end = AbsoluteEndWidth;

            // At most one of these is positive: half the difference between the end thicknesses.
            // It insets the narrower end so both ends share a centre line. For example, start 10
            // and end 20 give borderLeft 5, so the start edge spans 5..15 and the end edge spans
            // 0..20.
            double borderLeft = Math.Max(0, end / 2 - start / 2);
            double borderRight = Math.Max(0, start / 2 - end / 2);

            // Inner scale alignments drop the inset so both ends share the near edge (start 0..10,
            // end 0..20). Outer alignments double it so both share the far edge (start 10..20, end
            // 0..20). Any other alignment keeps the centred shape.
            if (ScaleAlignment == Alignment.InnerInside ||
                ScaleAlignment == Alignment.InnerCenter ||
                ScaleAlignment == Alignment.InnerOutside)
            {
                borderLeft = 0;
                borderRight = 0;
            }
            else if (ScaleAlignment == Alignment.OuterInside ||
                     ScaleAlignment == Alignment.OuterCenter ||
                     ScaleAlignment == Alignment.OuterOutside)
            {
                borderLeft *= 2;
                borderRight *= 2;
            }
            
            path.Data = GeometryFactory.CreateQuad(
                left, top,
                borderLeft, borderLeft + start,
                borderRight, borderRight + end,
                length, IsVertical);
        }

        /// <summary>
        /// Both pointer dimensions resolve against the cross-axis dimension, so pointer size
        /// follows the scale's thickness rather than its length.
        /// </summary>
        internal override Size GetPointerSize(Pointer pointer, System.Windows.Size effective)
        {
            if (IsVertical)
                return new Size(
                    GetAbsoluteValue(pointer.PointerWidth, areaWidth),
                    GetAbsoluteValue(pointer.PointerHeight, areaWidth));
            else
                return new Size(
                    GetAbsoluteValue(pointer.PointerWidth, areaHeight),
                    GetAbsoluteValue(pointer.PointerHeight, areaHeight));
        }

        /// <summary>
        /// The pointer value goes through ApplyFunction before mapping. For horizontal scales the
        /// pointer is rotated 90 degrees, so GetTickPoint gets its size with width and height
        /// swapped. That makes the cross-axis extent match what appears on screen.
        /// </summary>
        internal override void ArrangePointer(Pointer pointer)
        {
            bool animated = pointer.IsAnimated && pointer.HasValueChanged && CanAnimate();

            System.Windows.Size actual = pointer.DesiredSize;
            System.Windows.Size size = new Size(actual.Height, actual.Width);
            double value = this.ApplyFunction(pointer.Value);
            double distance = ScalePointToPointVector(value);
            Point origin = GetTickPoint(pointer.PointerOffset, pointer.Alignment, value, IsVertical ? actual : size);

            double x = 0;
            double y = 0;
            if (IsVertical)
            {
                // Vertical: the pointer's right edge sits on the computed cross-axis coordinate,
                // and its vertical centre sits distance above the base point.
                x = origin.X - actual.Width;
                y = origin.Y - actual.Height / 2 - distance;
            }
            else
            {
                // Horizontal: after rotation the on-screen width is actual.Height. This centres
                // the pointer on base X plus distance and puts its bottom edge on origin.Y.
                x = origin.X - actual.Height / 2 + distance;
                y = origin.Y - actual.Width;
            }

            if (animated)
            {
                // Reuses the existing translation only if the transform group has the shape this
                // method builds: one child for vertical, or a rotation then a translation for
                // horizontal. Otherwise, for example on the first arrange or after an orientation
                // change, the group is rebuilt without animation.
                var group = pointer.RenderTransform as TransformGroup;
                TranslateTransform translation = null;
                if (group != null)
                {
                    if (IsVertical)
                    {
                        if (group.Children.Count == 1)
                            translation = group.Children[0] as TranslateTransform;
                    }
                    else
                    {
                        if (group.Children.Count == 2)
                            translation = group.Children[1] as TranslateTransform;
                    }
                }
                if (translation != null)
                {
                    // Only To is set, so each animation starts from the current animated position,
                    // and a value change during a running animation continues smoothly. Returning
                    // early keeps the existing transform group.
                    DoubleAnimation animX = new DoubleAnimation { To = x, Duration = PointerAnimationDuration, DecelerationRatio = PointerAnimationDecelerationRatio };
                    DoubleAnimation animY = new DoubleAnimation { To = y, Duration = PointerAnimationDuration, DecelerationRatio = PointerAnimationDecelerationRatio };
                    translation.BeginAnimation(TranslateTransform.XProperty, animX);
                    translation.BeginAnimation(TranslateTransform.YProperty, animY);
                    return;
                }
            }

            TransformGroup transGroup = new TransformGroup();
            if (IsVertical)
            {
                transGroup.Children.Add(new TranslateTransform { X = x, Y = y });
            }
            else
            {
                // Rotating 90 degrees about (h/2, h/2) maps a w by h box onto the box 0..h by
                // 0..w, whose top-left corner stays at the origin. The translation that follows
                // can therefore treat the rotated pointer as a plain box.
                transGroup.Children.Add(new RotateTransform { Angle = 90, CenterX = actual.Height / 2, CenterY = actual.Height / 2 });
                transGroup.Children.Add(new TranslateTransform { X = x, Y = y });
            }
            pointer.RenderTransform = transGroup;
        }

        #endregion

        #region Tick

        /// <summary>
        /// Tick sizes resolve against the cross-axis dimension, as pointer sizes do.
        /// </summary>
        internal override Size GetTickSize(ScaleTick tick, System.Windows.Size effective)
        {
            if (IsVertical)
                return new Size(
                    GetAbsoluteValue(tick.Settings.TickWidth, areaWidth),
                    GetAbsoluteValue(tick.Settings.TickHeight, areaWidth));
            else
                return new Size(
                    GetAbsoluteValue(tick.Settings.TickWidth, areaHeight),
                    GetAbsoluteValue(tick.Settings.TickHeight, areaHeight));
        }

        /// <summary>
        /// Scale thickness at a value, interpolated linearly between StartWidth and EndWidth. The
        /// value is not clamped. With start 10, end 30, Min 0 and Max 100, the value 25 gives 15.
        /// Equal Min and Max return the start width.
        /// </summary>
        private double DistanceToScaleWidth(double value)
        {
            double startWidth = 0;
            double endWidth = 0;
            if (IsVertical)
            {
                startWidth = GetAbsoluteValue(StartWidth, areaWidth);
                endWidth = GetAbsoluteValue(EndWidth, areaWidth);
            }
            else
            {
                startWidth = GetAbsoluteValue(StartWidth, areaHeight);
                endWidth = GetAbsoluteValue(EndWidth, areaHeight);
            }

            if (MinValue == MaxValue)
                return startWidth;
            double position = (value - MinValue) / (MaxValue - MinValue);
            return startWidth + (endWidth - startWidth) * position;
        }

        /// <summary>
        /// Signed distance of a point from the base point along the axis. Vertical distances are
        /// measured upward, because the base point is at the bottom. Points before the start give
        /// negative results.
        /// </summary>
        private double PointToScaleValue(System.Windows.Point point)
        {
            if (IsVertical)
                return BasePoint.Y - point.Y;
            else
                return point.X - BasePoint.X;
        }

        /// <summary>
        /// Returns the base point with only the cross-axis coordinate moved; callers add the
        /// along-axis distance themselves. A positive offset moves toward smaller coordinates, left
        /// for vertical or up for horizontal. The size argument supplies the element's cross-axis
        /// extent.
        /// </summary>
        private Point GetTickPoint(Length offset, Alignment alignment, double value, System.Windows.Size size)
        {
            System.Windows.Point point = BasePoint;
            if (IsVertical)
                point.X -= GetAbsoluteValue(offset, areaWidth);
            else
                point.Y -= GetAbsoluteValue(offset, areaHeight);

            double localWidth = DistanceToScaleWidth(value);

            double coord = IsVertical ? point.X : point.Y;
            double width = IsVertical ? size.Width : size.Height;
            double scaleWidth = this.AbsoluteWidth;

            // Places the coordinate relative to the band slice at this value. For example, with
            // base coordinate 100, local width 10 and element width 4: InnerInside gives 95,
            // InnerCenter 97, InnerOutside 99, CenterInside 100, TrueCenter 102, CenterOutside
            // 104, OuterInside 105, OuterCenter 107 and OuterOutside 109.
            switch (alignment)
            {
                case Alignment.InnerInside:
                    coord -= localWidth / 2;
                    break;
                case Alignment.InnerCenter:
                    coord -= localWidth / 2 - width / 2;
                    break;
                case Alignment.InnerOutside:
                    coord -= localWidth / 2 - width;
                    break;
                case Alignment.CenterInside:
                    coord += 0;
                    break;
                case Alignment.TrueCenter:
                    coord += width / 2;
                    break;
                case Alignment.CenterOutside:
                    coord += width;
                    break;
                case Alignment.OuterInside:
                    coord += localWidth / 2;
                    break;
                case Alignment.OuterCenter:
                    coord += localWidth / 2 + width / 2;
                    break;
                case Alignment.OuterOutside:
                    coord += localWidth / 2 + width;
                    break;
            }

            // Corrects for the drawn band not being centred. With inner or outer scale alignment,
            // a thinner slice hugs one edge of the widest part, so its midline moves by half the
            // thickness difference. For example, with maximum 20 and local 10, the coordinate
            // moves 5 toward the hugged side. The null case leaves the coordinate unchanged.
            bool? centered = null;
            if (ScaleAlignment == Alignment.InnerInside ||
                ScaleAlignment == Alignment.InnerCenter ||
                ScaleAlignment == Alignment.InnerOutside)
            {
                centered = true;
            }
            else if (ScaleAlignment == Alignment.OuterInside ||
                     ScaleAlignment == Alignment.OuterCenter ||
                     ScaleAlignment == Alignment.OuterOutside)
            {
                centered = false;
            }

            if (centered == true)
                coord -= scaleWidth / 2 - localWidth / 2;
            else if (centered == false)
                coord += scaleWidth / 2 - localWidth / 2;

            if (IsVertical)
                point.X = coord;
            else
                point.Y = coord;
            
            return point;
        }

        /// <summary>
        /// Ticks use RawValue directly, without ApplyFunction. The vertical translation puts a
        /// tick's right edge on the computed coordinate and centres it on the value's height.
        /// </summary>
        internal override void ArrangeTick(ScaleTick tick)
        {
            double distance = ScalePointToPointVector(tick.RawValue);
            System.Windows.Size actual = tick.DesiredSize;
            Point origin = GetTickPoint(tick.Settings.TickOffset, tick.Settings.TickAlignment, tick.RawValue, actual);

            TransformGroup transGroup = new TransformGroup();
            if (IsVertical)
            {
                transGroup.Children.Add(new TranslateTransform { X = origin.X - actual.Width, Y = origin.Y - actual.Height / 2 - distance });
            }
            else
            {
                // Horizontal ticks rotate 90 degrees about their own centre, and the translation
                // then centres them on base X plus distance.
                transGroup.Children.Add(new RotateTransform { Angle = 90, CenterX = actual.Width / 2, CenterY = actual.Height / 2 });
                transGroup.Children.Add(new TranslateTransform { X = origin.X - actual.Width / 2 + distance, Y = origin.Y - actual.Height });
            }
            tick.RenderTransform = transGroup;
        }

        /// <summary>
        /// Tells which side of the base line an alignment places a label on. Inner alignments and
        /// CenterInside return true; outer alignments and CenterOutside return false. TrueCenter
        /// depends on the offset's sign and gives null for a zero offset, as does any unlisted
        /// alignment.
        /// </summary>
        private bool? HorizontalAlignment(Alignment alignment, double offset)
        {
            switch (alignment)
            {
                case Alignment.InnerInside:
                case Alignment.InnerCenter:
                case Alignment.InnerOutside:
                case Alignment.CenterInside:
                    return true;

                case Alignment.TrueCenter:
                    if (offset > 0)
                        return true;
                    if (offset < 0)
                        return false;
                    break;

                case Alignment.OuterInside:
                case Alignment.OuterCenter:
                case Alignment.OuterOutside:
                case Alignment.CenterOutside:
                    return false;
            }

            return null;
        }

        internal override void ArrangeTickLabel(TickLabel label)
        {
            TickSettings sett = label.Settings;
            double distance = ScalePointToPointVector(label.RawValue);
            System.Windows.Size actual = label.DesiredSize;
            Point origin = GetTickPoint(sett.LabelOffset, sett.LabelAlignment, label.RawValue, actual);

            TransformGroup transGroup = new TransformGroup();
            if (IsVertical)
            {
                double angle = 0;
                // This branch is vertical, so the offset resolves against areaWidth.
                double localOff = GetAbsoluteValue(sett.LabelOffset, IsVertical ? areaWidth : areaHeight);
                bool? horAlignment = HorizontalAlignment(sett.LabelAlignment, localOff);
                // Vertical labels stay upright for None, Auto and Sideways. The baseline modes
                // turn the text a quarter turn, with direction chosen by the side found above. A
                // null side keeps the label upright.
                switch (sett.LabelRotation)
                {
                    case LabelRotation.None:
                    case LabelRotation.Auto:
                    case LabelRotation.Sideways:
                        angle = 0;
                        break;
                    case LabelRotation.BaselineToCenter:
                        if (horAlignment == null)
                            angle = 0;
                        else if (horAlignment.Value)
                            angle = 270;
                        else
                            angle = 90;
                        break;
                    case LabelRotation.BaselineAwayFromCenter:
                        if (horAlignment == null)
                            angle = 0;
                        else if (horAlignment.Value)
                            angle = 90;
                        else
                            angle = 270;
                        break;
                }

                transGroup.Children.Add(new RotateTransform { Angle = angle, CenterX = actual.Width / 2, CenterY = actual.Height / 2 });
                transGroup.Children.Add(new TranslateTransform { X = origin.X - actual.Width, Y = origin.Y - actual.Height / 2 - distance });
            }
            else
            {
                double angle = 0;
                double localOff = GetAbsoluteValue(sett.LabelOffset, IsVertical ? areaWidth : areaHeight);
                bool? horAlignment = HorizontalAlignment(sett.LabelAlignment, localOff);
                // Horizontal labels flip 180 degrees for the baseline modes depending on the side,
                // with a null side treated like true. Sideways turns them -90 degrees.
                switch (sett.LabelRotation)
                {
                    case LabelRotation.None:
                    case LabelRotation.Auto:
                        angle = 0;
                        break;
                    case LabelRotation.BaselineToCenter:
                        if (horAlignment == null || horAlignment.Value)
                            angle = 0;
                        else
                            angle = 180;
                        break;
                    case LabelRotation.BaselineAwayFromCenter:
                        if (horAlignment == null || horAlignment.Value)
                            angle = 180;
                        else
                            angle = 0;
                        break;
                    case LabelRotation.Sideways:
                        angle = -90;
                        break;
                }

                // Labels rotate about their centre, then are centred on base X plus distance, with
                // their bottom edge at origin.Y.
                transGroup.Children.Add(new RotateTransform { Angle = angle, CenterX = actual.Width / 2, CenterY = actual.Height / 2 });
                transGroup.Children.Add(new TranslateTransform { X = origin.X - actual.Width / 2 + distance, Y = origin.Y - actual.Height });
            }

            label.RenderTransform = transGroup;
        }

        #endregion

        #region Range

        /// <summary>
        /// Ranges are sized to the whole cached area, so the geometry's absolute coordinates line
        /// up with the scale.
        /// </summary>
        internal override Size GetRangeSize(Range range, System.Windows.Size effective)
        {
            return new System.Windows.Size(areaWidth, areaHeight);
        }

        /// <summary>
        /// Returns null for a zero-width value range. Range ends pass through ApplyFunction and are
        /// then clipped to the scale range: the lower end only from below, the upper only from
        /// above.
        /// </summary>
        internal override System.Windows.Media.Geometry GetRangeGeometry(Range range)
        {
            if (this.MaxValue - this.MinValue == 0)
                return null;

            // A zero size is passed to GetTickPoint, so the element-width terms vanish. The
            // inside, centre and outside variants are instead applied below, using the range's own
            // thicknesses.
            System.Windows.Size size = new System.Windows.Size();
            double localMin = ApplyFunction(range.MinValue);
            if (localMin < this.MinValue)
                localMin = this.MinValue;
            double localMax = ApplyFunction(range.MaxValue);
            if (localMax > this.MaxValue)
                localMax = this.MaxValue;
            double dMin = ScalePointToPointVector(localMin);
            double dMax = ScalePointToPointVector(localMax);

            // The origin is the range's top end for vertical scales, since values grow upward, and
            // its left end for horizontal ones. With Min 0, Max 100, length 200 and range 20..60:
            // dMin is 40, dMax is 120 and the range length is 80.
            double ptX = this.BasePoint.X;
            double ptY = this.BasePoint.Y;
            if (IsVertical)
                ptY -= dMax;
            else
                ptX += dMin;

            double length = AbsoluteLength * (localMax - localMin) / (MaxValue - MinValue);
            double dStart = 0;
            double dEnd = 0;

            // AutoSize takes the band thickness at each end from the scale's own thickness at
            // those values. Otherwise the range's StartWidth and EndWidth resolve against the
            // cross-axis dimension.
            if (range.AutoSize)
            {
                dStart = DistanceToScaleWidth(localMin);
                dEnd = DistanceToScaleWidth(localMax);
            }
            else
            {
                dStart = GetAbsoluteValue(range.StartWidth, IsVertical ? areaWidth : areaHeight);
                dEnd = GetAbsoluteValue(range.EndWidth, IsVertical ? areaWidth : areaHeight);
            }

            // left and right are the cross-axis edges at the range's minimum end; start and end
            // are those at its maximum end. All four are relative to the origin's cross-axis
            // coordinate.
            double left = 0;
            double right = left + dStart;
            double start = 0;
            double end = start + dEnd;

            // Inside alignments put the band's far edge on the aligned point. Centre alignments
            // centre the band on it. Outside alignments put its near edge on it.
            switch (range.Alignment)
            {
                case Alignment.InnerInside:
                case Alignment.OuterInside:
                case Alignment.CenterInside:
                    var pLeft = GetTickPoint(range.Offset, range.Alignment, localMin, size);
                    var pRight = GetTickPoint(range.Offset, range.Alignment, localMax, size);
                    if (IsVertical)
                    {
                        right = pLeft.X - ptX;
                        end = pRight.X - ptX;
                    }
                    else
                    {
                        right = pLeft.Y - ptY;
                        end = pRight.Y - ptY;
                    }
                    left = right - dStart;
                    start = end - dEnd;
                    break;
                case Alignment.InnerCenter:
                case Alignment.OuterCenter:
                case Alignment.TrueCenter:
                    var pLeft2 = GetTickPoint(range.Offset, range.Alignment, localMin, size);
                    var pRight2 = GetTickPoint(range.Offset, range.Alignment, localMax, size);
                    if (IsVertical)
                    {
                        right = pLeft2.X - ptX + dStart / 2;
                        end = pRight2.X - ptX + dEnd / 2;
                    }
                    else
                    {
                        right = pLeft2.Y - ptY + dStart / 2;
                        end = pRight2.Y - ptY + dEnd / 2;
                    }
                    left = right - dStart;
                    start = end - dEnd;
                    break;
                case Alignment.InnerOutside:
                case Alignment.OuterOutside:
                case Alignment.CenterOutside:
                    var pLeft3 = GetTickPoint(range.Offset, range.Alignment, localMin, size);
                    var pRight3 = GetTickPoint(range.Offset, range.Alignment, localMax, size);
                    if (IsVertical)
                    {
                        right = pLeft3.X - ptX + dStart;
                        end = pRight3.X - ptX + dEnd;
                    }
                    else
                    {
                        right = pLeft3.Y - ptY + dStart;
                        end = pRight3.Y - ptY + dEnd;
                    }
                    left = right - dStart;
                    start = end - dEnd;
                    break;
            }
			
			return GeometryFactory.CreateQuadDetailed(ptX, ptY, left, right, start, end, length, IsVertical, range.CapStart, range.CapEnd, range.StrokeInside, range.StrokeOutside);
        }

        #endregion

        /// <summary>
        /// Resolves a Length against the dimension perpendicular to the axis: area height for
        /// horizontal scales, area width otherwise.
        /// </summary>
        internal override double GetLengthInAxis(Length length)
        {
            if (this.Orientation == Orientation.Horizontal)
                return GetAbsoluteValue(length, areaHeight);
            else
                return GetAbsoluteValue(length, areaWidth);
        }
	}
}
