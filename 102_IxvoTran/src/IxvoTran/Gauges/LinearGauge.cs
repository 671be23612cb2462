using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using IxvoTran.Drawing;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Displays a linear scale with a needle-like pointer.
	/// </summary>	
	public class LinearGauge : GenericGauge<LinearScale>
	{
		private Orientation orientation;
		/// <summary>
		/// Margins are fractions of the control size: 1/7 on the long sides across the scale, 1/22
		/// on the ends, so a 280x100 control gets about 40 units left and right when vertical.
		/// </summary>
		internal static float LargeMarginFraction = 1.0f / 7.0f;
		internal static float SmallMarginFraction = 1.0f / 22.0f;
		/// <summary>
		/// Represents the margin used when the <see cref="Orientation"/> is set to
		/// <see cref="Orientation.Vertical"/>.
		/// </summary>
		internal static readonly Thickness VerticalMargin =
			new Thickness(LinearGauge.LargeMarginFraction, LinearGauge.SmallMarginFraction,
			LinearGauge.LargeMarginFraction, LinearGauge.SmallMarginFraction);
		/// <summary>
		/// Represents the margin used when the <see cref="Orientation"/> is set to
		/// <see cref="Orientation.Horizontal"/>.
		/// </summary>
		internal static readonly Thickness HorizontalMargin =
			new Thickness(LinearGauge.SmallMarginFraction, LinearGauge.LargeMarginFraction,
			LinearGauge.SmallMarginFraction, LinearGauge.LargeMarginFraction);

		/// <summary>
		/// These are percentages; the two getters below swap them with orientation, so a vertical
		/// gauge gets top 8% and left 70%.
		/// </summary>
		private readonly int OrientationRightPosition = 70;
		private readonly int OrientationLeftPosition = 8;

		/// <summary>
		/// Initializes a new instance of the <see cref="LinearGauge"/> class.
		/// </summary>		
		public LinearGauge()
		{
			// Setting through the property only invalidates when the value differs from the
			// field's default.
			Orientation = Orientation.Horizontal;
		}

		private Thickness OrientationMargin
		{
			get { return Orientation == Orientation.Vertical ? VerticalMargin : HorizontalMargin; }
		}

		internal override VisualElement CreateDefaultTemplate()
		{
			VisualElement backgroundPart = base.CreateDefaultTemplate();

			// The inset is smaller along the long axis, so the frame keeps an even border once
			// added to the orientation margin.
			float horizontalInset = Orientation == Orientation.Horizontal ? 0.02f : 0.05f;
			float verticalInset = Orientation == Orientation.Horizontal ? 0.05f : 0.02f;
			Thickness borderMargin = OrientationMargin.Add(
				new Thickness(horizontalInset, verticalInset, horizontalInset, verticalInset));

			// Children are drawn in the order added to the background, so the container goes first
			// and the border last, on top of the gradient.
			RoundRectangle bgContainer = new RoundRectangle()
			{
				Fill = Utils.SolidFill(StringTable.Get(7223)),
				Stroke = Utils.CreateStroke(StringTable.Get(7231), 2f),
				Roundness = 25f,
			};
			RoundRectangle innerShade = new RoundRectangle()
			{
				Fill = Utils.LinearGradient(10f,
					new object[]
					{
						0f, System.Drawing.Color.Transparent,
						0.7f, System.Drawing.Color.Transparent,
						0.7f, Utils.Color(StringTable.Get(7212)),
						1f, Utils.Color(StringTable.Get(7190))
					}
				),
				Stroke = Utils.Stroke(StringTable.Get(7231)),
				Margin = OrientationMargin,
				RelativeCoordinates = false,
				Roundness = 25f,
			};

			RoundRectangle backgroundGradient = new RoundRectangle()
			{
				Stroke = Utils.CreateStroke(Utils.LinearGradient(10f,
					new object[]
					{
						0f, Utils.Color(StringTable.Get(7370)),
						1f, Utils.Color(StringTable.Get(8179))
					}), 4f),
				RelativeCoordinates = true,
				Roundness = 25f,
				Margin = borderMargin,
				Name = "LinearBgGrad",
			};

			RoundRectangle backgroundBorder = new RoundRectangle()
			{
				Stroke = Utils.Stroke(StringTable.Get(8140)),
				RelativeCoordinates = true,
				Roundness = 25f,
				Margin = borderMargin,
			};

			// This adds to the shared background element, not to backgroundPart returned by the
			// base call.
			background.Children.AddRange(
				new VisualElement[]
				{
					bgContainer, 
					innerShade, 
					backgroundGradient, 
					backgroundBorder, 
				}
			);

			RectangleElement trimming = new RectangleElement()
			{
				Fill = Utils.LinearGradient(10f,
					new object[]
					{
						0f, Utils.Color(StringTable.Get(7797)),
						0.3f, Utils.Color(StringTable.Get(7790)),
						0.7f, Utils.Color(StringTable.Get(7797)),
					}
				),
				Name = "LinearFill",
				RelativeCoordinates = false,
			};

			foreground.Children.AddRange(
				new VisualElement[]
				{
					trimming
				}
			);

			// Both layers use relative coordinates, while the trimming and inner shade inside them
			// opt out.
			foreground.RelativeCoordinates = background.RelativeCoordinates = true;

			VisualElementContainer container = new VisualElementContainer();
			// Order sets the z-order: background under the base template part, foreground on top.
			container.Children.AddRange(new VisualElement[] { background, backgroundPart, foreground });

			return container;
		}

		/// <summary>
		/// Template bindings look up values by property name; unmatched names fall through to the
		/// base class.
		/// </summary>
		internal override object GetParameterForTemplate(string property)
		{
			switch (property)
			{
				case nameof(Orientation):
					return Orientation;
				case nameof(OrientationMargin):
					return OrientationMargin;
				case nameof(OrientationTop):
					return OrientationTop;
				case nameof(OrientationLeft):
					return OrientationLeft;
				case nameof(PointerShape):
					// The linear gauge always reports an ellipse pointer shape to the template,
					// whatever the base class would return.
					return PointerShape.Ellipse;
				default:
					return base.GetParameterForTemplate(property);
			}
		}

		private Length OrientationTop
		{
			get { return new Length(Orientation == Orientation.Vertical ? OrientationLeftPosition : OrientationRightPosition, LengthType.Relative); }
		}

		private Length OrientationLeft
		{
			get { return new Length(Orientation == Orientation.Vertical ? OrientationRightPosition : OrientationLeftPosition, LengthType.Relative); }
		}

		/// <summary>
		/// Gets or sets the orientation of this gauge.
		/// </summary>
		/// <remarks>
		/// This property does not set the <see cref="P:IxvoTran.Gauges.Scale.Alignment"/>,
		/// <see cref="P:IxvoTran.Gauges.Scale.Top"/> and <see cref="P:IxvoTran.Gauges.Scale.Left"/> properties.
		/// </remarks>
		public Orientation Orientation
		{
			get { return orientation; }

			set
			{
				// Skipping equal values avoids a remeasure and a rebuild of the cached template.
				if (orientation != value)
				{
					orientation = value;
					InvalidateMeasure();
					// The default template depends on orientation through margins and insets, so
					// the cached template must be discarded.
					InvalidateTemplateCache();
				}
			}
		}

		/// <summary>
		/// Returns the initial size of the control.
		/// </summary>
		protected override Size DefaultSize
		{
			get { return new Size(280, 100); }
		}
	}

	/// <summary>
	/// Represents a linear scale with tick markers.
	/// </summary>
	public class LinearScale : BaseScale
	{
		SizeF constraint;

		private static readonly IxvoTran.Drawing.Brush DefaultBrush = Utils.SolidFill(System.Drawing.Color.LightGray);

		internal override IxvoTran.Drawing.Brush DefaultFill
		{
			get { return DefaultBrush; }
		}

		private static readonly IxvoTran.Drawing.Pen DefaultPen = Utils.CreateStroke(System.Drawing.Color.Gray, 0f);

		internal override IxvoTran.Drawing.Pen DefaultStroke
		{
			get { return DefaultPen; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LinearScale"/> class.
		/// </summary>
		public LinearScale()
		{
			BeginInit();
			ScaleLength = new Length(80f, LengthType.Relative);
			this.ResetMargin();
			EndInit();
		}

		/// <summary>
		/// Measures the needed space for a <see cref="LinearScale"/>.
		/// </summary>
		/// <param name="constraint">Represents how much the container is allowing to take from itself.</param>
		/// <returns>The needed size by the scale.</returns>
		protected override System.Drawing.SizeF MeasureOverride(System.Drawing.SizeF constraint)
		{
			// The constraint is kept because every absolute position and length below is resolved
			// against it.
			this.constraint = constraint;

			base.MeasureOverride(constraint);

			// The scale always claims the whole available size, whatever the base measured.
			DesiredSize = constraint;
			return DesiredSize;
		}

		/// <summary>
		/// Gets the actual value which corresponds to the specified point.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns>The value corresponding to the specified point.</returns>
		public override float GetValueFromPoint(System.Drawing.PointF point)
		{
			return ValueFromAbsolutePosition(AbsolutePositionFromPoint(point));
		}

		/// <summary>
		/// Gets a value on the scale, from an absolute position.
		/// </summary>
		/// <param name="value">The absolute position.</param>
		/// <returns>The value on the scale corresponding to the specified absolute position.</returns>
		private float ValueFromAbsolutePosition(float value)
		{
			// A zero-length scale maps every point to 0, which may lie outside MinValue..MaxValue.
			float length = AbsoluteLength;
			if (length == 0)
				return 0;

			// Linear map from position to value, then clamped. Example: length 200, range 0..100,
			// position 50 gives 25.
			float returnValue = value * (MaxValue - MinValue) / length + MinValue;
			if (returnValue < MinValue)
				returnValue = MinValue;
			if (returnValue > MaxValue)
				returnValue = MaxValue;

			return returnValue;
		}

		/// <summary>
		/// Gets an absolute position from a value on the scale.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The absolute position of the specified value.</returns>
		private float AbsolutePositionFromValue(float value)
		{
			float length = AbsoluteLength;

			if (value < MinValue)
				value = MinValue;
			if (value > MaxValue)
				value = MaxValue;

			// A degenerate range puts every value at the start of the scale and avoids dividing by
			// zero.
			if (MinValue == MaxValue)
				return 0;

			// Example: length 200, range 0..100, value 25 gives position 50.
			return length * (value - MinValue) / (MaxValue - MinValue);
		}

		internal override PathFigure CreateFigure()
		{
			float length = AbsoluteLength;
			float left = AbsoluteLeft;
			float top = AbsoluteTop;
			float startWidth = AbsoluteStartWidth;
			float endWidth = AbsoluteEndWidth;

			// Only one of startOut and startIn is non-zero; it centres the narrower end against
			// the wider one. Start 10, end 20 gives startOut 5.
			float startOut = Math.Max(0, endWidth / 2 - startWidth / 2);
			float startIn = Math.Max(0, startWidth / 2 - endWidth / 2);

			if (ScaleAlignment == Alignment.InnerInside || ScaleAlignment == Alignment.InnerCenter || ScaleAlignment == Alignment.InnerOutside)
			{
				// Inner alignment keeps the inner edge straight, so there is no offset.
				startOut = startIn = 0;
			}
			else if (ScaleAlignment == Alignment.OuterInside || ScaleAlignment == Alignment.OuterCenter || ScaleAlignment == Alignment.OuterOutside)
			{
				// Outer alignment doubles the offset so the outer edge is straight and the whole
				// width difference goes inward.
				startOut *= 2;
				startIn *= 2;
			}

			return ArcGeometry.CreateGeometry(left, top,
				startOut, startOut + startWidth, startIn, startIn + endWidth,
				length, IsVertical);
		}

		internal override SizeF GetFillSize(Pointer p, SizeF desiredSize)
		{
			// Pointer sizes are relative to the short side of the scale: width when vertical,
			// height when horizontal.
			if (IsVertical)
				return new SizeF(
					p.PointerWidth.GetAbsoluteLengthF(desiredSize.Width),
					p.PointerHeight.GetAbsoluteLengthF(desiredSize.Width));
			else
				return new SizeF(
					p.PointerWidth.GetAbsoluteLengthF(desiredSize.Height),
					p.PointerHeight.GetAbsoluteLengthF(desiredSize.Height));
		}

		/// <summary>
		/// Arranges the elements on the <see cref="IxvoTran.Gauges.LinearScale"/>.
		/// </summary>
		protected override void ArrangeOverride()
		{
			base.ArrangeOverride();
		}

		internal override void ArrangePointer(Pointer p)
		{
			// The pointer value goes through the engineering conversion, unlike ticks and labels,
			// which use the raw value.
			float value = EngineeringValueFromRawValue(p.Value);
			float position = AbsolutePositionFromValue(value);

			System.Drawing.PointF location = GetAbsoluteTickPosition(p.PointerOffset, p.Alignment, value, p.DesiredSize);

			System.Drawing.Drawing2D.Matrix transform = new System.Drawing.Drawing2D.Matrix();
			if (IsVertical)
			{
				// Vertical values grow upwards from the base point, so the position is subtracted
				// from Y and the pointer is centred on it.
				transform.Translate(location.X - p.DesiredSize.Width, (location.Y - position - p.DesiredSize.Height / 2));
			}
			else
			{
				// Horizontal values grow to the right, so the position is added to X and the
				// pointer is centred on it.
				transform.Translate(location.X + position - p.DesiredSize.Width / 2, location.Y - p.DesiredSize.Height);
			}
			p.Transform = transform;
		}

		internal override System.Drawing.SizeF GetFillSize(Tick t, System.Drawing.SizeF desiredSize)
		{
			if (IsVertical)
				return new System.Drawing.SizeF(t.Settings.TickWidth.GetAbsoluteLengthF(desiredSize.Width),
					t.Settings.TickHeight.GetAbsoluteLengthF(desiredSize.Width));
			else
				return new System.Drawing.SizeF(t.Settings.TickWidth.GetAbsoluteLengthF(desiredSize.Height),
					t.Settings.TickHeight.GetAbsoluteLengthF(desiredSize.Height));
		}

		/// <summary>
		/// Gets the thickness of the scale at the specified value, interpolated
		/// between the start and the end width.
		/// </summary>
		private float GetWidthAtValue(float value)
		{
			float startWidth = AbsoluteStartWidth;
			float endWidth = AbsoluteEndWidth;

			if (MinValue == MaxValue)
				return startWidth;

			// Linear interpolation. Example: start 10, end 20, range 0..100, value 50 gives 15.
			float fraction = (value - MinValue) / (MaxValue - MinValue);
			return startWidth + (endWidth - startWidth) * fraction;
		}

		/// <summary>
		/// Gets the absolute position along the scale that corresponds to the specified point.
		/// </summary>
		private float AbsolutePositionFromPoint(System.Drawing.PointF point)
		{
			// Vertical scales count from the bottom base point upwards, horizontal ones from the
			// left to the right.
			return IsVertical ? BasePoint.Y - point.Y : point.X - BasePoint.X;
		}

		/// <summary>
		/// Gets the location of an element placed at the specified value, offset and alignment.
		/// </summary>
		private System.Drawing.PointF GetAbsoluteTickPosition(Length offset, Alignment alignment, float value, System.Drawing.SizeF elementSize)
		{
			System.Drawing.PointF location = BasePoint;
			if (IsVertical)
				location.X -= offset.GetAbsoluteLengthF(constraint.Width);
			else
				location.Y -= offset.GetAbsoluteLengthF(constraint.Height);

			float width = GetWidthAtValue(value);
			float coordinate = IsVertical ? location.X : location.Y;
			float elementDim = IsVertical ? elementSize.Width : elementSize.Height;
			// The widest end of the scale, used to line tapered scales up against a straight edge.
			float maxWidth = AbsoluteWidth;

			// CenterInside and alignments not listed leave the coordinate at the centre line.
			switch (alignment)
			{
				case Alignment.InnerInside:
					coordinate -= width / 2;
					break;
				case Alignment.InnerCenter:
					coordinate -= width / 2 - elementDim / 2;
					break;
				case Alignment.InnerOutside:
					coordinate -= width / 2 - elementDim;
					break;
				case Alignment.TrueCenter:
					coordinate += elementDim / 2;
					break;
				case Alignment.CenterOutside:
					coordinate += elementDim;
					break;
				case Alignment.OuterInside:
					coordinate += width / 2;
					break;
				case Alignment.OuterCenter:
					coordinate += width / 2 + elementDim / 2;
					break;
				case Alignment.OuterOutside:
					coordinate += width / 2 + elementDim;
					break;
			}

			// This shifts for the scale's own alignment, so elements follow the straight edge of a
			// tapered scale.
			if (ScaleAlignment == Alignment.InnerInside || ScaleAlignment == Alignment.InnerCenter || ScaleAlignment == Alignment.InnerOutside)
				coordinate -= maxWidth / 2 - width / 2;
			else if (ScaleAlignment == Alignment.OuterInside || ScaleAlignment == Alignment.OuterCenter || ScaleAlignment == Alignment.OuterOutside)
				coordinate += maxWidth / 2 - width / 2;

			if (IsVertical)
				location.X = coordinate;
			else
				location.Y = coordinate;

			return location;
		}

		internal override void ArrangeTick(Tick t)
		{
			float position = AbsolutePositionFromValue(t.RawValue);
			System.Drawing.PointF location = GetAbsoluteTickPosition(t.Settings.TickOffset, t.Settings.TickAlignment, t.RawValue, t.DesiredSize);

			System.Drawing.Drawing2D.Matrix transform = new System.Drawing.Drawing2D.Matrix();
			if (IsVertical)
			{
				// Same placement as the pointer, but ticks use the raw value rather than the
				// engineering value.
				transform.Translate(location.X - t.DesiredSize.Width, location.Y - t.DesiredSize.Height / 2 - position);
			}
			else
			{
				location = Utils.Offset(location, -t.DesiredSize.Width / 2 + position, -t.DesiredSize.Height);
				transform.Translate(location.X, location.Y);
				// Horizontal ticks are rotated a quarter turn about their own centre to point
				// across the scale.
				transform.RotateAt(90, new System.Drawing.PointF(t.DesiredSize.Width / 2, t.DesiredSize.Height / 2));
			}
			t.Transform = transform;
		}

		/// <summary>
		/// Returns true if an element with the specified alignment and offset lies on the inner side
		/// of the scale, false if it lies on the outer side, and null if this cannot be decided.
		/// </summary>
		private bool? IsInnerSide(Alignment alignment, float offset)
		{
			switch (alignment)
			{
				case Alignment.InnerInside:
				case Alignment.InnerCenter:
				case Alignment.InnerOutside:
				case Alignment.CenterInside:
					return true;
				case Alignment.TrueCenter:
					// A true-centre element is placed by the sign of its offset; zero cannot be
					// decided.
					if (offset > 0)
						return true;
					if (offset < 0)
						return false;
					return null;
				case Alignment.OuterInside:
				case Alignment.OuterCenter:
				case Alignment.OuterOutside:
				case Alignment.CenterOutside:
					return false;
				default:
					return null;
			}
		}

		internal override void ArrangeTickLabel(TickLabel label)
		{
			TickSettings settings = label.Settings;
			float position = AbsolutePositionFromValue(label.RawValue);
			System.Drawing.PointF location = GetAbsoluteTickPosition(settings.LabelOffset, settings.LabelAlignment, label.RawValue, label.DesiredSize);

			System.Drawing.Drawing2D.Matrix transform = new System.Drawing.Drawing2D.Matrix();

			// The offset is resolved against the measured size, not the stored constraint used for
			// placement.
			float labelOffset = settings.LabelOffset.GetAbsoluteLengthF(IsVertical ? DesiredSize.Width : DesiredSize.Height);
			bool? inside = IsInnerSide(settings.LabelAlignment, labelOffset);
			float angle = 0;

			if (IsVertical)
			{
				switch (settings.LabelRotation)
				{
					case LabelRotation.BaselineToCenter:
						// An undecided side leaves a vertical label unrotated.
						if (inside.HasValue)
							angle = inside.Value ? 270 : 90;
						break;
					case LabelRotation.BaselineAwayFromCenter:
						if (inside.HasValue)
							angle = inside.Value ? 90 : 270;
						break;
				}
				transform.Translate(location.X - label.WidthF, location.Y - position - label.HeightF / 2);
			}
			else
			{
				switch (settings.LabelRotation)
				{
					case LabelRotation.BaselineToCenter:
						if (inside == false)
							angle = 180;
						break;
					case LabelRotation.BaselineAwayFromCenter:
						// An undecided side counts as inner here, so the label is turned upside
						// down.
						if (inside != false)
							angle = 180;
						break;
					case LabelRotation.Sideways:
						angle = -90;
						break;
				}
				transform.Translate(location.X + position - label.WidthF / 2, location.Y - label.HeightF);
			}
			// The rotation is applied after the translation and is about the label's centre, so
			// placement is unaffected.
			transform.RotateAt(angle, new System.Drawing.PointF(label.WidthF / 2, label.HeightF / 2));

			label.Transform = transform;
		}

		internal override System.Drawing.SizeF MeasureRange(Range range, System.Drawing.SizeF desiredSize)
		{
			return new System.Drawing.SizeF(WidthF, HeightF);
		}

		internal override PathFigure CreateRangeFigure(Range range)
		{
			// An empty range of values produces no figure.
			if (MaxValue - MinValue == 0)
				return null;

			System.Drawing.SizeF noSize = new System.Drawing.SizeF();

			float fromValue = EngineeringValueFromRawValue(range.MinValue);
			float toValue = EngineeringValueFromRawValue(range.MaxValue);
			float fromPosition = AbsolutePositionFromValue(fromValue);
			float toPosition = AbsolutePositionFromValue(toValue);

			float x = BasePoint.X;
			float y = BasePoint.Y;
			if (IsVertical)
				y -= toPosition;
			else
				x += fromPosition;

			// The sweep follows the clamped positions above, so the band stays within the scale
			// ends.
			float sweep = toPosition - fromPosition;

			float startWidth, endWidth;
			if (range.AutoSize)
			{
				startWidth = GetWidthAtValue(fromValue);
				endWidth = GetWidthAtValue(toValue);
			}
			else
			{
				startWidth = range.StartWidth.GetAbsoluteLengthF(AbsoluteShortDim);
				endWidth = range.EndWidth.GetAbsoluteLengthF(AbsoluteShortDim);
			}

			float startInner = 0;
			float startOuter = startInner + startWidth;
			float endInner = 0;
			float endOuter = endInner + endWidth;

			// Alignments not listed keep the default edges from 0 to the width.
			float? widthShare = null;
			switch (range.Alignment)
			{
				case Alignment.InnerInside:
				case Alignment.OuterInside:
				case Alignment.CenterInside:
					widthShare = 0;
					break;
				case Alignment.InnerCenter:
				case Alignment.OuterCenter:
				case Alignment.TrueCenter:
					widthShare = 0.5f;
					break;
				case Alignment.InnerOutside:
				case Alignment.OuterOutside:
				case Alignment.CenterOutside:
					widthShare = 1;
					break;
			}

			// The share places the band across the aligned point: 0 puts its outer edge there, 0.5
			// its centre, 1 its inner edge.
			if (widthShare.HasValue)
			{
				System.Drawing.PointF startPoint = GetAbsoluteTickPosition(range.Offset, range.Alignment, fromValue, noSize);
				System.Drawing.PointF endPoint = GetAbsoluteTickPosition(range.Offset, range.Alignment, toValue, noSize);
				if (IsVertical)
				{
					startOuter = startPoint.X - x + startWidth * widthShare.Value;
					endOuter = endPoint.X - x + endWidth * widthShare.Value;
				}
				else
				{
					startOuter = startPoint.Y - y + startWidth * widthShare.Value;
					endOuter = endPoint.Y - y + endWidth * widthShare.Value;
				}
				// Inner edges follow from the outer edges so each end keeps its width.
				startInner = startOuter - startWidth;
				endInner = endOuter - endWidth;
			}

			return ArcGeometry.CreateFillGeometry(x, y,
				startInner, startOuter, endInner, endOuter,
				sweep, IsVertical, range.CapStart, range.CapEnd, range.StrokeInside, range.StrokeOutside);
		}

		internal float AbsoluteShortDim
		{
			get { return IsVertical ? constraint.Width : constraint.Height; }
		}

		internal float AbsoluteLongDim
		{
			get { return IsVertical ? constraint.Height : constraint.Width; }
		}

		internal override double GetAbsoluteShortLength(Length length)
		{
			return length.GetAbsoluteLength(AbsoluteShortDim);
		}

		Length? left;
		/// <summary>
		/// Gets or sets the distance between the left of this scale and the left of its container.
		/// </summary>
		/// <remarks>
		/// This property is set to a horizontal orientation as default. In the case of setting orientation to vertical
		/// it is recommended to set the left property to at least 10% in order to keep the scale inside of
		/// its parent control.
		/// </remarks>
		[Description("The distance between the left of this scale and the left of its container.")]
		public Length Left
		{
			get
			{
				// An unset value falls back to the ambient value from the container, and then to a
				// default length.
				return this.left.HasValue ? this.left.Value : (Length)(this.GetAmbientValue("Left") ?? new Length());
			}
			set
			{
				if (left.HasValue && left.HasValue && left.Value == value)
					return;

				left = value;
				// Unlike ScaleLength, this requests a new measure instead of invalidating it.
				InvalidateScaleGeometry();
				RequestMeasure();
			}
		}

		/// <summary>
		/// Returns whether the <see cref="Left"/> property has been changed from its default value.
		/// </summary>
		/// <returns>True if the property has been changed; false otherwise.</returns>
		private bool ShouldSerializeLeft()
		{
			return left.HasValue;
		}

		/// <summary>
		/// Resets the <see cref="Left"/> property to its default value.
		/// </summary>
		private void ResetLeft()
		{
			if (this.Orientation == Orientation.Vertical)
			{
				this.Left = new Length(10, LengthType.Relative);
			}
			else
			{
				this.Left = new Length(50, LengthType.Relative);
			}
		}

		Length? top;
		/// <summary>
		/// Gets or sets the distance between the top of the scale and the top of its
		/// container.
		/// </summary>
		/// <remarks>
		/// This property is set to a horizontal orientation as default. In the case of setting orientation to vertical
		/// it is recommended to set the top property to at least 10% in order to keep the scale inside of
		/// its parent control.
		/// </remarks>
		[Description("The distance between the top of the scale and the top of its container.")]
		public Length Top
		{
			get
			{
				return this.top.HasValue ? this.top.Value : (Length)(this.GetAmbientValue("Top") ?? new Length());
			}
			set
			{
				if (top.HasValue && top.HasValue && top.Value == value)
					return;

				top = value;
				InvalidateScaleGeometry();
				RequestMeasure();
			}
		}

		/// <summary>
		/// Returns whether the <see cref="Top"/> property has been changed from its default value.
		/// </summary>
		/// <returns>True if the property has been changed; false otherwise.</returns>
		private bool ShouldSerializeTop()
		{
			// The defaults compared here are 50% horizontal and 10% vertical, the same values
			// that ResetTop assigns.
			if (this.Orientation == Orientation.Horizontal)
				return !this.top.Equals(new Length(50, LengthType.Relative));
			else
				return !this.top.Equals(new Length(10, LengthType.Relative));
		}

		/// <summary>
		/// Resets the <see cref="Top"/> property to its default value.
		/// </summary>
		private void ResetTop()
		{
			this.Top = new Length(this.Orientation == Orientation.Vertical ? 10 : 50, LengthType.Relative);
		}

		Length scaleLength;
		/// <summary>
		/// Gets or sets the length of the scale.
		/// </summary>
		[DefaultValue(typeof(Length), "80%")]
		[Description("The length of the scale.")]
		public Length ScaleLength
		{
			get { return scaleLength; }
			set
			{
				if (scaleLength == value)
					return;

				scaleLength = value;
				InvalidateScaleGeometry();
				InvalidateMeasure(false);
			}
		}

		Orientation? orientation;
		/// <summary>
		/// Gets/Sets the orientation of the scale.
		/// </summary>
		[Description("The orientation of the scale.")]
		public Orientation Orientation
		{
			get
			{
				if (orientation.HasValue)
					return orientation.Value;

				// Without a local value the scale follows the ambient orientation, usually the
				// gauge's own, and is horizontal otherwise.
				object localOrientationValue = GetAmbientValue("Orientation");
				return localOrientationValue != null ? (Orientation)localOrientationValue : Orientation.Horizontal;
			}

			set
			{
				if (orientation == value)
					return;

				orientation = value;
				InvalidateScaleGeometry();
				InvalidateMeasure(false);
			}
		}

		/// <summary>
		/// Returns whether the <see cref="Orientation"/> property has been changed from its default value.
		/// </summary>
		/// <returns>True if the property has been changed; false otherwise.</returns>
		private bool ShouldSerializeOrientation()
		{
			return orientation.HasValue;
		}

		/// <summary>
		/// Resets the <see cref="Orientation"/> property to its default value.
		/// </summary>
		private void ResetOrientation()
		{
			// Clearing goes back to the ambient orientation, and the scale geometry is
			// invalidated here as it is in the setter.
			orientation = null;
			InvalidateScaleGeometry();
			InvalidateMeasure(false);
		}

		Alignment scaleAlignment = Alignment.InnerInside;
		/// <summary>
		/// Gets or sets the alignment of the scale.
		/// </summary>
		/// <example>
		/// This example creates a linear scale and sets its <see cref="ScaleAlignment"/> to center inside.
		/// <code lang="CSharp">
		/// CreateLinearScale();
		/// 
		/// // Set the scale alignment
		/// linearScale.ScaleAlignment = Alignment.CenterInside;
		/// </code>
		/// </example>
		[DefaultValue(typeof(Alignment), "InnerInside")]
		[Description("The alignment of the scale.")]
		public Alignment ScaleAlignment
		{
			get { return scaleAlignment; }
			set
			{
				if (scaleAlignment == value)
					return;

				scaleAlignment = value;
				InvalidateScaleGeometry();
				InvalidateMeasure(false);
			}
		}

		/// <summary>
		/// The PointF where the start of the tickmarks start and the end of the scale is on the scale.
		/// </summary>		
		private PointF BasePoint
		{
			get
			{
				// A vertical base point is at the bottom end, top plus length, because values grow
				// upwards.
				if (IsVertical)
				{
					return new System.Drawing.PointF(
						Left.GetAbsoluteLengthF(constraint.Width),
						(float)(Top.GetAbsoluteLength(constraint.Height) + ScaleLength.GetAbsoluteLength(constraint.Height))
						);
				}
				else
				{
					return new System.Drawing.PointF(
						Left.GetAbsoluteLengthF(constraint.Width),
						Top.GetAbsoluteLengthF(constraint.Height)
						);
				}
			}
		}

		private float AbsoluteWidth
		{
			get
			{
				return (float)Math.Max(
					StartWidth.GetAbsoluteLength(AbsoluteShortDim),
					EndWidth.GetAbsoluteLength(AbsoluteShortDim)
					);
			}
		}

		/// <summary>
		/// Gets the length of the scale, as an absolute value.
		/// </summary>
		private float AbsoluteLength
		{
			get { return ScaleLength.GetAbsoluteLengthF(AbsoluteLongDim); }
		}

		private float AbsoluteStartWidth
		{
			get { return StartWidth.GetAbsoluteLengthF(AbsoluteShortDim); }
		}

		private float AbsoluteEndWidth
		{
			get { return EndWidth.GetAbsoluteLengthF(AbsoluteShortDim); }
		}

		private float AbsoluteLeft
		{
			get
			{
				float left = Left.GetAbsoluteLengthF(constraint.Width);

				// For a vertical scale, left marks the centre line, so half the widest width is
				// taken off to get the figure's edge.
				if (IsVertical)
					left -= Math.Max(AbsoluteStartWidth, AbsoluteEndWidth) / 2;

				return left;
			}
		}

		private float AbsoluteTop
		{
			get
			{
				float top = Top.GetAbsoluteLengthF(constraint.Height);

				// For a horizontal scale, top marks the centre line, so half the widest width is
				// taken off.
				if (!IsVertical)
					top -= Math.Max(AbsoluteStartWidth, AbsoluteEndWidth) / 2;

				return top;
			}
		}

		internal bool IsVertical
		{
			get { return Orientation == Orientation.Vertical; }
		}
	}
}
