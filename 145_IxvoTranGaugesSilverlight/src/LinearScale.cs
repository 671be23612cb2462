/*
 * Lays out a straight gauge scale and converts between scale values and pixel positions along it.
 * MeasureOverride caches the constraint width and height, and every length, width and position
 * helper resolves Length values against those cached fields, so a measure pass must run before the
 * arrange and geometry methods give useful numbers. A value becomes a distance along the scale
 * through GetTranslationFromValue and a cross-axis position through GetAlignmentPoint, which
 * combines an offset, the scale's width at that value and the scale's own alignment. Pointers,
 * ticks and labels are placed by building render transforms from these two results, and ranges by
 * building geometry from them. Vertical scales grow upward from a base point at their bottom end,
 * while horizontal scales grow to the right and turn their elements by 90 degrees.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using GaugeGeometry;

namespace IxvoTran.Gauges.Silverlight
{
	/// <summary>
	/// A linear scale.
	/// </summary>
	public class LinearScale : BaseScale
	{
		/// <summary>
		/// Cached in MeasureOverride, with infinity replaced by 0. Vertical scales resolve widths,
		/// offsets and Left against this value, and horizontal scales resolve their length against
		/// it.
		/// </summary>
		private double _constraintWidth;
		private double _constraintHeight;

		/// <summary>
		/// Initializes a new instance of the <see cref="LinearScale"/> class.
		/// </summary>
		public LinearScale()
		{
			// Set before UpdateStyles, which then replaces Style with the resource for the current
			// orientation. No default is registered for Orientation, so that starts as the enum
			// default, Horizontal.
			this.DefaultStyleKey = typeof(LinearScale);

			UpdateStyles();
		}

		#region Public dependency properties

		/// <summary>
		/// Identifies the Left dependency property.
		/// </summary>
		public static readonly DependencyProperty LeftProperty =
			DependencyProperty.Register(
				"Left",
				typeof(Length),
				typeof(LinearScale),
				new PropertyMetadata(
					new Length(50.0, LengthType.Relative),
					new PropertyChangedCallback(OnLeftChanged)));

		/// <summary>
		/// Identifies the Top dependency property.
		/// </summary>
		public static readonly DependencyProperty TopProperty =
			DependencyProperty.Register(
				"Top",
				typeof(Length),
				typeof(LinearScale),
				new PropertyMetadata(
					new Length(50.0, LengthType.Relative),
					new PropertyChangedCallback(OnTopChanged)));

		/// <summary>
		/// Identifies the ScaleLength dependency property.
		/// </summary>
		public static readonly DependencyProperty ScaleLengthProperty =
			DependencyProperty.Register(
				"ScaleLength",
				typeof(Length),
				typeof(LinearScale),
				new PropertyMetadata(
					new Length(80.0, LengthType.Relative),
					new PropertyChangedCallback(OnScaleLengthChanged)));

		/// <summary>
		/// Identifies the Orientation dependency property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register(
				"Orientation",
				typeof(Orientation),
				typeof(LinearScale),
				new PropertyMetadata(new PropertyChangedCallback(OnOrientationChanged)));

		/// <summary>
		/// Identifies the ScaleAlignment dependency property.
		/// </summary>
		public static readonly DependencyProperty ScaleAlignmentProperty =
			DependencyProperty.Register(
				StringPool.ReadString(2260),
				typeof(Alignment),
				typeof(LinearScale),
				new PropertyMetadata(new PropertyChangedCallback(OnScaleAlignmentChanged)));

		#endregion

		#region Overrides

		/// <summary>
		/// Provides the behavior for the Measure pass of Silverlight layout. Classes can override this method to
		/// define their own Measure pass behavior.
		/// </summary>
		/// <param name="constraint">The size available to child elements.</param>
		/// <returns>The desired size of the child element.</returns>
		protected override Size MeasureOverride(Size constraint)
		{
			// Infinite constraints are stored as 0 so that later arithmetic on the cached fields
			// stays finite.
			_constraintWidth = constraint.Width;
			if (double.IsInfinity(_constraintWidth))
			{
				_constraintWidth = 0;
			}

			_constraintHeight = constraint.Height;
			if (double.IsInfinity(_constraintHeight))
			{
				_constraintHeight = 0;
			}

			// The fields are set before the base call, so any use of them during that call sees
			// this pass's constraint.
			return base.MeasureOverride(constraint);
		}

		/// <summary>
		/// Gets a value indicating the value corresponding to the pointer location in this scale's coordinate system.
		/// </summary>
		/// <param name="point">A coordinate in this scale's coordinate system.</param>
		/// <returns>Value corresponding to the pointer location.</returns>
		public override double GetValueFromPoint(Point point)
		{
			// The result is clamped to MinValue..MaxValue, so a point past either end of the scale
			// reports the end value.
			return GetValueFromPoint(GetRawValueFromPoint(point), true);
		}

		/// <summary>
		/// Gets a value indicating the value corresponding to a particular point.
		/// </summary>
		/// <param name="point">A coordinate in this scale's coordinate system.</param>
		/// <returns>Value corresponding to the location.</returns>
		public override double GetAbsoluteValueFromPoint(Point point)
		{
			// This result is not clamped, so a point beyond the scale's ends extrapolates past
			// MinValue or MaxValue.
			return GetValueFromPoint(GetRawValueFromPoint(point), false);
		}

		/// <summary>
		/// Maps a pixel distance along the scale linearly onto the value range. For example, with
		/// length 200, MinValue 0 and MaxValue 100, val 50 gives 50*100/200+0 = 25. With limit set,
		/// val 250 gives 125, which is clamped to 100. A zero length returns 0 instead of dividing
		/// by zero.
		/// </summary>
		private double GetValueFromPoint(double val, bool limit)
		{
			// independent of alignment

			double length = AbsoluteLength;
			if (length == 0)
			{
				return 0;
			}

			var value = val * (MaxValue - MinValue) / length + MinValue;

			if (limit)
			{
				if (value < MinValue)
				{
					value = MinValue;
				}

				if (value > MaxValue)
				{
					value = MaxValue;
				}
			}

			return value;
		}

		/// <summary>
		/// Inverse of GetValueFromPoint. It gives the pixel distance from the base point for a
		/// value, clamped first so out-of-range values stick to the ends. With length 200 and range
		/// 0..100, 25 gives 50, and 150 is clamped to 100 and gives 200. An empty range returns 0
		/// instead of dividing by zero.
		/// </summary>
		private double GetTranslationFromValue(double val)
		{
			// indpendent of alignment

			double length = AbsoluteLength;

			if (val < MinValue)
			{
				val = MinValue;
			}

			if (val > MaxValue)
			{
				val = MaxValue;
			}

			if (MinValue == MaxValue)
			{
				return 0;
			}

			return length * (val - MinValue) / (MaxValue - MinValue);
		}

		#endregion

		#region Internal methods

		internal override void UpdateScalePath()
		{
			// Before the template is applied the part is missing, and the method quietly does
			// nothing.
			Path path = GetTemplateChild(PART_GEOMETRY_INTERVAL) as Path;
			if (path == null)
			{
				return;
			}

			double length = AbsoluteLength;

			double left = AbsoluteLeft;
			double top = AbsoluteTop;

			double existingWidth = AbsoluteStartWidth;
			// Despite its name, difference holds the end width.
			double difference = AbsoluteEndWidth;

			// Only one of these two offsets can be positive: the narrower end is shifted by half
			// the width difference so both ends share a centerline. With a start width of 10 and
			// an end width of 30, leftOffset is 10 and rightOffset is 0, so the start spans 10..20
			// and the end spans 0..30.
			double leftOffset = Math.Max(0, difference / 2 - existingWidth / 2);
			double rightOffset = Math.Max(0, existingWidth / 2 - difference / 2);

			// Inner alignments zero the offsets so both ends sit flush on the low side. Outer
			// alignments double them so the ends are flush on the high side, which turns the
			// example's start span into 20..30.
			if (ScaleAlignment == Alignment.InnerInside
				|| ScaleAlignment == Alignment.InnerCenter
				|| ScaleAlignment == Alignment.InnerOutside)
			{
				leftOffset = 0;
				rightOffset = 0;
			}
			else if (ScaleAlignment == Alignment.OuterInside
				|| ScaleAlignment == Alignment.OuterCenter
				|| ScaleAlignment == Alignment.OuterOutside)
			{
				leftOffset *= 2;
				rightOffset *= 2;
			}

			path.Data = GeometryBuilder.CreateLinearGeometry(
				left, top,
				leftOffset, leftOffset + existingWidth,
				rightOffset, rightOffset + difference,
				length, IsVertical);
		}

		/// <summary>
		/// Both pointer dimensions resolve against the cross-axis constraint: width for vertical
		/// scales and height for horizontal ones.
		/// </summary>
		internal override Size MeasurePointer(Pointer pointer, Size availableSize)
		{
			if (IsVertical)
			{
				return new Size(
					GetAbsoluteLength(pointer.PointerWidth, _constraintWidth),
					GetAbsoluteLength(pointer.PointerHeight, _constraintWidth));
			}
			else
			{
				return new Size(
					GetAbsoluteLength(pointer.PointerWidth, _constraintHeight),
					GetAbsoluteLength(pointer.PointerHeight, _constraintHeight));
			}
		}

		internal override void ArrangePointer(Pointer pointer)
		{
			bool shouldAnimate;
			// Animation needs the pointer to be animated, its value to have changed and
			// IsPointerAnimationEnabled to agree. Otherwise the pointer jumps to its position.
			if (pointer.IsAnimated && pointer.HasValueChanged)
			{
				shouldAnimate = IsPointerAnimationEnabled();
			}
			else
			{
				shouldAnimate = false;
			}

			Size existingSize = pointer.DesiredSize;

			// Horizontal pointers are turned 90 degrees, so their thickness across the scale is
			// their original width. The swapped size gives GetAlignmentPoint that thickness,
			// because it reads Height for horizontal scales.
			Size rotatedSize = new Size(existingSize.Height, existingSize.Width);
			double val = GetRawValue(pointer.Value);
			double transform = GetTranslationFromValue(val);
			Point offsetPoint = GetAlignmentPoint(pointer.PointerOffset, pointer.Alignment, val, IsVertical ? existingSize : rotatedSize);

			double left = 0;
			double top = 0;
			if (IsVertical)
			{
				// Vertical: the pointer's right edge sits at the alignment point, and it is
				// centred on the value, which lies transform pixels above the base.
				left = offsetPoint.X - existingSize.Width;
				top = offsetPoint.Y - existingSize.Height / 2 - transform;
			}
			else
			{
				// Horizontal: after the rotation the pointer's footprint is Height wide and Width
				// tall. It is centred horizontally on the value and its bottom edge rests on the
				// alignment point.
				left = offsetPoint.X - existingSize.Height / 2 + transform;
				top = offsetPoint.Y - existingSize.Width;
			}

			if (shouldAnimate)
			{
				TransformGroup existing = pointer.RenderTransform as TransformGroup;
				TranslateTransform trans = null;

				// An existing translate is reused only when the group has the shape built below:
				// one child for vertical, or a rotate followed by a translate for horizontal.
				// After an orientation change or on the first arrange the shape does not match,
				// and the code falls through to an immediate rebuild.
				if (existing != null)
				{
					if (IsVertical)
					{
						if (existing.Children.Count == 1)
						{
							trans = existing.Children[0] as TranslateTransform;
						}
					}
					else
					{
						if (existing.Children.Count == 2)
						{
							trans = existing.Children[1] as TranslateTransform;
						}
					}
				}

				if (trans != null)
				{
					// Only To is set, so each animation runs from the translate's current X or Y
					// to the new position.
					DoubleAnimation leftAnim = new DoubleAnimation { To = left, Duration = this.PointerAnimationDuration, SpeedRatio = this.PointerAnimationSpeedRatio };
					DoubleAnimation topAnim = new DoubleAnimation { To = top, Duration = this.PointerAnimationDuration, SpeedRatio = this.PointerAnimationSpeedRatio };

					Storyboard movement = new Storyboard();
					Storyboard.SetTarget(leftAnim, trans);
					Storyboard.SetTargetProperty(leftAnim, new PropertyPath(TranslateTransform.XProperty));
					movement.Children.Add(leftAnim);

					Storyboard.SetTarget(topAnim, trans);
					Storyboard.SetTargetProperty(topAnim, new PropertyPath(TranslateTransform.YProperty));
					movement.Children.Add(topAnim);

					movement.Begin();

					// Returning here keeps the existing group, including its rotation, and lets
					// the storyboard finish the move.
					return;
				}
			}

			TransformGroup transforms = new TransformGroup();

			if (IsVertical)
			{
				transforms.Children.Add(
					new TranslateTransform
					{
						X = left,
						Y = top
					});
			}
			else
			{
				// Rotating by 90 degrees about (Height/2, Height/2) maps a point (x, y) to (Height
				// - y, x). The turned pointer therefore occupies [0, Height] by [0, Width] from
				// the origin, which is what the left and top values assume.
				transforms.Children.Add(
					new RotateTransform
					{
						Angle = 90.0,
						CenterX = existingSize.Height / 2,
						CenterY = existingSize.Height / 2
					});

				transforms.Children.Add(
					new TranslateTransform
					{
						X = left,
						Y = top
					});
			}

			pointer.RenderTransform = transforms;
		}

		/// <summary>
		/// Tick sizes are resolved like pointer sizes, against the cross-axis constraint only.
		/// </summary>
		internal override Size MeasureTick(Tick tick, Size availableSize)
		{
			if (IsVertical)
			{
				return new Size(
					GetAbsoluteLength(tick.Settings.TickWidth, _constraintWidth),
					GetAbsoluteLength(tick.Settings.TickHeight, _constraintWidth));
			}
			else
			{
				return new Size(
					GetAbsoluteLength(tick.Settings.TickWidth, _constraintHeight),
					GetAbsoluteLength(tick.Settings.TickHeight, _constraintHeight));
			}
		}

		/// <summary>
		/// Interpolates linearly between the start and end widths by the value's position in the
		/// range. With widths 10 and 30 over 0..100, a value of 25 gives 10 + 20*0.25 = 15. Values
		/// outside the range are not clamped and extrapolate. An empty range returns the start
		/// width.
		/// </summary>
		private double GetScaleWidth(double val)
		{
			double start = 0;
			double end = 0;
			if (IsVertical)
			{
				start = GetAbsoluteLength(StartWidth, _constraintWidth);
				end = GetAbsoluteLength(EndWidth, _constraintWidth);
			}
			else
			{
				start = GetAbsoluteLength(StartWidth, _constraintHeight);
				end = GetAbsoluteLength(EndWidth, _constraintHeight);
			}

			if (MinValue == MaxValue)
			{
				return start;
			}

			double perc = (val - MinValue) / (MaxValue - MinValue);
			return start + (end - start) * perc;
		}

		private double GetRawValueFromPoint(Point point)
		{
			// The base point of a vertical scale is its bottom end and values grow upward, so the
			// distance is measured from the base's Y up to the point. Horizontal scales measure
			// rightward from the base's X.
			if (IsVertical)
			{
				Point basePoint = this.BasePoint;
				return basePoint.Y - point.Y;
			}
			else
			{
				return point.X - this.BasePoint.X;
			}
		}

		/// <summary>
		/// Returns the base point with only its cross-axis coordinate replaced. The offset is
		/// subtracted first, so positive offsets move left on vertical scales and up on horizontal
		/// ones. The alignment case then moves the coordinate relative to the scale's edges at this
		/// value. Callers subtract the element's thickness or half of it to get its top-left
		/// corner.
		/// </summary>
		private Point GetAlignmentPoint(Length offset, Alignment alignment, double val, Size element)
		{
			Point point = this.BasePoint;

			if (IsVertical)
			{
				point.X -= GetAbsoluteLength(offset, _constraintWidth);
			}
			else
			{
				point.Y -= GetAbsoluteLength(offset, _constraintHeight);
			}

			// This is the scale's thickness at this value, so alignments follow a tapered scale.
			double width = GetScaleWidth(val);

			double coord = IsVertical ? point.X : point.Y;
			double elementThickness = IsVertical ? element.Width : element.Height;
			// This is the larger of the start and end widths, used below to shift for the scale's
			// own alignment.
			double rectThickness = this.AbsoluteWidth;

			// The Inner cases measure from the near edge (coord - width/2), the Center cases from
			// the centerline and the Outer cases from the far edge. Within each group the
			// element's thickness adds nothing, half of it or all of it. Alignments not listed
			// leave coord unchanged.
			switch (alignment)
			{
					// tick aligned inside
				case Alignment.InnerInside:
					coord -= width / 2;
					break;
				case Alignment.InnerCenter:
					coord -= (width / 2 - elementThickness / 2);
					break;
				case Alignment.InnerOutside:
					coord -= (width / 2 - elementThickness);
					break;

					// tick aligned centered
				case Alignment.CenterInside:
					coord += 0;
					break;
				case Alignment.TrueCenter:
					coord += elementThickness / 2;
					break;
				case Alignment.CenterOutside:
					coord += elementThickness;
					break;

					// tick aligned outside
				case Alignment.OuterInside:
					coord += width / 2;
					break;
				case Alignment.OuterCenter:
					coord += (width / 2 + elementThickness / 2);
					break;
				case Alignment.OuterOutside:
					coord += (width / 2 + elementThickness);
					break;
			}

			// first - ScaleAlignment is checked here for margin calculation
			bool? scaleOutside = null;
			// The scale's own alignment also shifts the coordinate. An inner-aligned scale moves
			// by (rectThickness - width)/2 toward lower coordinates, so items follow the edges
			// drawn by UpdateScalePath. With widths 10 and 30 and a local width of 15 the shift is
			// 7.5. Center alignments shift nothing.
			if (ScaleAlignment == Alignment.InnerInside
				|| ScaleAlignment == Alignment.InnerCenter
				|| ScaleAlignment == Alignment.InnerOutside)
			{
				scaleOutside = true;
			}
			else if (ScaleAlignment == Alignment.OuterInside
				|| ScaleAlignment == Alignment.OuterCenter
				|| ScaleAlignment == Alignment.OuterOutside)
			{
				scaleOutside = false;
			}

			if (scaleOutside == true)
			{
				coord -= rectThickness / 2 - width / 2;
			}
			else if (scaleOutside == false)
			{
				coord += rectThickness / 2 - width / 2;
			}

			if (IsVertical)
			{
				point.X = coord;
			}
			else
			{
				point.Y = coord;
			}

			return point;
		}

		/// <summary>
		/// Inner alignments and CenterInside give true, and Outer alignments and CenterOutside give
		/// false. TrueCenter takes its answer from the sign of length, with zero giving null, and
		/// any alignment not listed also gives null.
		/// </summary>
		private bool? GetRotatedOrientation(Alignment alignment, double length)
		{
			switch (alignment)
			{
				case Alignment.InnerInside:
				case Alignment.InnerCenter:
				case Alignment.InnerOutside:
				case Alignment.CenterInside:
					return true;
				case Alignment.TrueCenter:
					if (length > 0)
					{
						return true;
					}
					else if (length < 0)
					{
						return false;
					}
					else
					{
						return null;
					}
				case Alignment.OuterInside:
				case Alignment.OuterCenter:
				case Alignment.OuterOutside:
				case Alignment.CenterOutside:
					return false;
				default:
					return null;
			}
		}

		/// <summary>
		/// Ticks are positioned like pointers, but for horizontal scales the rotation is about the
		/// tick's centre. The translate then puts the tick's centre at offsetPoint.X +
		/// tickTransform.
		/// </summary>
		internal override void ArrangeTick(Tick tick)
		{
			double tickTransform = GetTranslationFromValue(tick.RawValue);
			Size existingSize = tick.DesiredSize;

			Point offsetPoint = GetAlignmentPoint(tick.Settings.TickOffset, tick.Settings.TickAlignment, tick.RawValue, existingSize);

			TransformGroup transforms = new TransformGroup();

			if (IsVertical)
			{
				transforms.Children.Add(
					new TranslateTransform
					{
						X = offsetPoint.X - existingSize.Width,
						Y = offsetPoint.Y - existingSize.Height / 2 - tickTransform
					});
			}
			else
			{
				transforms.Children.Add(
					new RotateTransform
					{
						Angle = 90.0,
						CenterX = existingSize.Width / 2,
						CenterY = existingSize.Height / 2
					});

				transforms.Children.Add(
					new TranslateTransform
					{
						X = offsetPoint.X - existingSize.Width / 2 + tickTransform,
						Y = offsetPoint.Y - existingSize.Height
					});
			}

			tick.RenderTransform = transforms;
		}

		internal override void ArrangeTickLabel(TickLabel label)
		{
			TickSettings labelSettings = label.Settings;

			double tickTransform = GetTranslationFromValue(label.RawValue);
			Size existingSize = label.DesiredSize;
			Point offsetPoint = GetAlignmentPoint(labelSettings.LabelOffset, labelSettings.LabelAlignment, label.RawValue, existingSize);

			TransformGroup transforms = new TransformGroup();

			if (IsVertical)
			{
				double rot = 0;
				// This branch is vertical, so the offset resolves against the width. Its sign only
				// matters for TrueCenter in GetRotatedOrientation.
				double offset = GetAbsoluteLength(labelSettings.LabelOffset, IsVertical ? _constraintWidth : _constraintHeight);
				bool? rotatedOrientation = GetRotatedOrientation(labelSettings.LabelAlignment, offset);

				// On vertical scales None, Auto and Sideways leave labels upright. The two
				// Baseline modes turn them 270 or 90 degrees by side, the opposite way from each
				// other, and a null orientation leaves them at 0.
				switch (labelSettings.LabelRotation)
				{
					case LabelRotation.None:
					case LabelRotation.Auto:
					case LabelRotation.Sideways:
						rot = 0;
						break;
					case LabelRotation.BaselineToCenter:
						if (!rotatedOrientation.HasValue)
						{
							rot = 0;
						}
						else if (rotatedOrientation.Value)
						{
							rot = 270;
						}
						else
						{
							rot = 90;
						}
						break;
					case LabelRotation.BaselineAwayFromCenter:
						if (!rotatedOrientation.HasValue)
						{
							rot = 0;
						}
						else if (rotatedOrientation.Value)
						{
							rot = 90;
						}
						else
						{
							rot = 270;
						}
						break;
				}

				transforms.Children.Add(
					new RotateTransform
					{
						Angle = rot,
						CenterX = existingSize.Width / 2,
						CenterY = existingSize.Height / 2,
					});

				transforms.Children.Add(
					new TranslateTransform
					{
						X = offsetPoint.X - existingSize.Width,
						Y = offsetPoint.Y - existingSize.Height / 2 - tickTransform,
					});
			}
			else
			{
				double rot = 0;
				double offset = GetAbsoluteLength(labelSettings.LabelOffset, IsVertical ? _constraintWidth : _constraintHeight);
				bool? rotatedOrientation = GetRotatedOrientation(labelSettings.LabelAlignment, offset);

				// On horizontal scales BaselineToCenter turns labels 180 degrees only when the
				// orientation is false. BaselineAwayFromCenter turns them 180 degrees unless it is
				// false, which includes null. Sideways uses -90 degrees.
				switch (labelSettings.LabelRotation)
				{
					case LabelRotation.None:
					case LabelRotation.Auto:
						rot = 0;
						break;
					case LabelRotation.BaselineToCenter:
						if (rotatedOrientation.HasValue && !rotatedOrientation.Value)
						{
							rot = 180;
						}
						else
						{
							rot = 0;
						}
						break;
					case LabelRotation.BaselineAwayFromCenter:
						if (rotatedOrientation.HasValue && !rotatedOrientation.Value)
						{
							rot = 0;
						}
						else
						{
							rot = 180;
						}
						break;
					case LabelRotation.Sideways:
						rot = -90;
						break;
				}

				// Rotation is about the label's centre, and the translate below then centres it on
				// the tick position.
				transforms.Children.Add(
					new RotateTransform
					{
						Angle = rot,
						CenterX = existingSize.Width / 2,
						CenterY = existingSize.Height / 2,
					});

				transforms.Children.Add(
					new TranslateTransform
					{
						X = offsetPoint.X - existingSize.Width / 2 + tickTransform,
						Y = offsetPoint.Y - existingSize.Height,
					});
			}

			label.RenderTransform = transforms;
		}

		internal override Size MeasureRange(Range range, Size availableSize)
		{
			// A range measures to the full cached constraint.
			return new Size(_constraintWidth, _constraintHeight);
		}

		internal override Geometry CreateRangeGeometry(Range range)
		{
			// An empty scale range gives no geometry, which also avoids dividing by zero in the
			// length below.
			if (MaxValue - MinValue == 0)
			{
				return null;
			}

			// A zero size makes GetAlignmentPoint add no element thickness, so every alignment in
			// a group lands on the same edge. The switch below then applies the Inside, Center or
			// Outside placement using the range's own widths.
			Size size = new Size();

			double rangeMin = GetRawValue(range.MinValue);
			// Each end is clamped on its own side. GetTranslationFromValue clamps both ends again.
			if (rangeMin < MinValue)
			{
				rangeMin = MinValue;
			}
			double rangeMax = GetRawValue(range.MaxValue);
			if (rangeMax > MaxValue)
			{
				rangeMax = MaxValue;
			}

			double minValueEndpoint = GetTranslationFromValue(rangeMin);
			double maxValueEndpoint = GetTranslationFromValue(rangeMax);

			double left = this.BasePoint.X;
			double top = this.BasePoint.Y;

			// Vertical geometry starts at its upper end, which is the max value. For example, with
			// length 200 and a range of 20..60 on 0..100 the endpoints are 40 and 120, and top
			// becomes base Y - 120. Horizontal geometry starts 40 pixels right of the base.
			if (IsVertical)
			{
				top -= maxValueEndpoint;
			}
			else
			{
				left += minValueEndpoint;
			}

			// The span is proportional to the share of the range covered: 200 * (60 - 20) / 100 =
			// 80 in the example.
			double length = this.AbsoluteLength * (rangeMax - rangeMin) / (MaxValue - MinValue);

			double startWidth = 0;
			double endWidth = 0;
			// AutoSize takes the scale's interpolated width at each end. Otherwise the range's own
			// StartWidth and EndWidth are used.
			if (range.AutoSize)
			{
				startWidth = GetScaleWidth(rangeMin);
				endWidth = GetScaleWidth(rangeMax);
			}
			else
			{
				startWidth = GetAbsoluteLength(range.StartWidth, IsVertical ? _constraintWidth : _constraintHeight);
				endWidth = GetAbsoluteLength(range.EndWidth, IsVertical ? _constraintWidth : _constraintHeight);
			}

			// These defaults stay in force for any alignment not handled below: spans from 0 to
			// each width.
			double leftOffset = 0;
			double leftValue = leftOffset + startWidth;

			double rightOffset = 0;
			double rightValue = rightOffset + endWidth;

			// Each case turns the alignment point into a span [offset, value] measured from the
			// geometry's origin. Inside cases end the span at the point, Center cases centre it on
			// the point, and Outside cases start it at the point.
			switch (range.Alignment)
			{
				case Alignment.InnerInside:
				case Alignment.OuterInside:
				case Alignment.CenterInside:
					Point start = GetAlignmentPoint(range.Offset, range.Alignment, rangeMin, size);
					Point end = GetAlignmentPoint(range.Offset, range.Alignment, rangeMax, size);

					if (IsVertical)
					{
						leftValue = start.X - left;
						rightValue = end.X - left;
					}
					else
					{
						leftValue = start.Y - top;
						rightValue = end.Y - top;
					}

					leftOffset = leftValue - startWidth;
					rightOffset = rightValue - endWidth;

					break;
				case Alignment.InnerCenter:
				case Alignment.OuterCenter:
				case Alignment.TrueCenter:
					Point centerStart = GetAlignmentPoint(range.Offset, range.Alignment, rangeMin, size);
					Point centerEnd = GetAlignmentPoint(range.Offset, range.Alignment, rangeMax, size);

					if (IsVertical)
					{
						leftValue = centerStart.X - left + startWidth / 2;
						rightValue = centerEnd.X - left + endWidth / 2;
					}
					else
					{
						leftValue = centerStart.Y - top + startWidth / 2;
						rightValue = centerEnd.Y - top + endWidth / 2;
					}

					leftOffset = leftValue - startWidth;
					rightOffset = rightValue - endWidth;

					break;
				case Alignment.InnerOutside:
				case Alignment.OuterOutside:
				case Alignment.CenterOutside:
					Point innerStart = GetAlignmentPoint(range.Offset, range.Alignment, rangeMin, size);
					Point innerEnd = GetAlignmentPoint(range.Offset, range.Alignment, rangeMax, size);

					if (IsVertical)
					{
						leftValue = innerStart.X - left + startWidth;
						rightValue = innerEnd.X - left + endWidth;
					}
					else
					{
						leftValue = innerStart.Y - top + startWidth;
						rightValue = innerEnd.Y - top + endWidth;
					}

					leftOffset = leftValue - startWidth;
					rightOffset = rightValue - endWidth;

					break;
			}

			return GeometryBuilder.CreateLinearGeometry(
				left, top,
				leftOffset, leftValue,
				rightOffset, rightValue,
				length, IsVertical, false, false, false, false);
		}

		/// <summary>
		/// Lengths resolve against the cross-axis constraint: height for horizontal scales and
		/// width for vertical ones.
		/// </summary>
		internal override double ToAbsoluteLength(Length length)
		{
			if (this.Orientation == Orientation.Horizontal)
			{
				return GetAbsoluteLength(length, _constraintHeight);
			}
			else
			{
				return GetAbsoluteLength(length, _constraintWidth);
			}
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the distance from the left edge of the gauge to the point 
		/// where this scale starts.
		/// </summary>
		/// <value>A positive value of type Length.</value>
		/// <remarks>
		/// When the orientation of the scale is Vertical<see cref="Orientation" />,
		/// this value is measured in widths to the center of the scale range element.
		/// Otherwise this value is measured in widths to the point on the middle of the scale's lower side.
		/// </remarks>
		public Length Left
		{
			get { return (Length)GetValue(LeftProperty); }
			set { SetValue(LeftProperty, value); }
		}

		private static void OnLeftChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			RedrawAll(d, false, true);
		}

		/// <summary>
		/// Gets or sets the distance from the top edge of the gauge to the point 
		/// where this scale starts.
		/// </summary>
		/// <value>A positive value of type Length.</value>
		/// <remarks>
		/// When the orientation of the scale is Vertical<see cref="Orientation" />,
		/// this value is measured in heights to the point on the middle of the scale's lower side.
		/// Otherwise this value is measured in heights to the center of the scale range element. 
		/// </remarks>
		public Length Top
		{
			get { return (Length)GetValue(TopProperty); }
			set { SetValue(TopProperty, value); }
		}

		private static void OnTopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			RedrawAll(d, false, true);
		}

		/// <summary>
		/// Gets or sets the length of this linear scale.
		/// </summary>
		/// <value>A positive value of type Length.</value>
		/// <remarks>
		/// When the orientation of the scale is Vertical this value is measured in heights to the 
		/// point on the middle of the scale's lower side. 
		/// Otherwise this value is measured in widths to the center of the scale range element.
		/// </remarks> 
		public Length ScaleLength
		{
			get { return (Length)GetValue(ScaleLengthProperty); }
			set { SetValue(ScaleLengthProperty, value); }
		}

		private static void OnScaleLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			RedrawAll(d, false, true);
		}

		/// <summary>
		/// Gets or sets the orientation of this linear scale.
		/// </summary>
		/// <value>The orientation.</value>
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// After the redraw the style is swapped, because each orientation has its own style
		/// resource.
		/// </summary>
		private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			LinearScale scale = d as LinearScale;
			RedrawAll(scale, false, true);
			scale.UpdateStyles();
		}

		private void UpdateStyles()
		{
			// The key is horizontal unless Orientation is Vertical.
			string key = "LinearScaleStyleH";

			if (this.Orientation == Orientation.Vertical)
			{
				key = "LinearScaleStyleV";
			}

			// The lookup result is cast with as, so a resource that is not a Style gives a null
			// Style.
			this.Style = ResourceFinder.FindResource(key) as Style;
		}

		/// <summary>
		/// Gets or sets the alignment of the actual scale element.
		/// </summary>
		/// <value>The scale alignment.</value>
		public Alignment ScaleAlignment
		{
			get { return (Alignment)GetValue(ScaleAlignmentProperty); }
			set { SetValue(ScaleAlignmentProperty, value); }
		}

		private static void OnScaleAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			RedrawAll(d, false, true);
		}

		#endregion

		#region Internal properties

		/// <summary>
		/// For vertical scales this is the bottom end, Top plus ScaleLength resolved against the
		/// height, because values grow upward. For horizontal scales it is the left end at (Left,
		/// Top).
		/// </summary>
		private Point BasePoint
		{
			get
			{
				if (IsVertical)
				{
					return new Point(GetAbsoluteLength(Left, _constraintWidth), GetAbsoluteLength(Top, _constraintHeight) + GetAbsoluteLength(ScaleLength, _constraintHeight));
				}
				else
				{
					return new Point(GetAbsoluteLength(Left, _constraintWidth), GetAbsoluteLength(Top, _constraintHeight));
				}
			}
		}

		/// <summary>
		/// Thickness of the widest part of the scale, resolved against the cross-axis constraint.
		/// </summary>
		private double AbsoluteWidth
		{
			get
			{
				if (IsVertical)
				{
					return Math.Max(GetAbsoluteLength(StartWidth, _constraintWidth), GetAbsoluteLength(EndWidth, _constraintWidth));
				}
				else
				{
					return Math.Max(GetAbsoluteLength(StartWidth, _constraintHeight), GetAbsoluteLength(EndWidth, _constraintHeight));
				}
			}
		}

		/// <summary>
		/// Resolved against the along-axis constraint: height for vertical scales and width for
		/// horizontal ones.
		/// </summary>
		private double AbsoluteLength
		{
			get
			{
				if (IsVertical)
				{
					return GetAbsoluteLength(ScaleLength, _constraintHeight);
				}
				else
				{
					return GetAbsoluteLength(ScaleLength, _constraintWidth);
				}
			}
		}

		private double AbsoluteStartWidth
		{
			get
			{
				if (IsVertical)
				{
					return GetAbsoluteLength(StartWidth, _constraintWidth);
				}
				else
				{
					return GetAbsoluteLength(StartWidth, _constraintHeight);
				}
			}
		}

		private double AbsoluteEndWidth
		{
			get
			{
				if (IsVertical)
				{
					return GetAbsoluteLength(EndWidth, _constraintWidth);
				}
				else
				{
					return GetAbsoluteLength(EndWidth, _constraintHeight);
				}
			}
		}

		/// <summary>
		/// On vertical scales Left marks the centerline, so half the widest width is subtracted to
		/// get the path's left edge. Horizontal scales use Left unchanged.
		/// </summary>
		private double AbsoluteLeft
		{
			get
			{
				var left = GetAbsoluteLength(Left, _constraintWidth);
				if (IsVertical)
				{
					left -= Math.Max(this.AbsoluteStartWidth, this.AbsoluteEndWidth) / 2;
				}

				return left;
			}
		}

		/// <summary>
		/// The mirror of AbsoluteLeft: on horizontal scales Top marks the centerline, so half the
		/// widest width is subtracted.
		/// </summary>
		private double AbsoluteTop
		{
			get
			{
				var top = GetAbsoluteLength(Top, _constraintHeight);
				if (!IsVertical)
				{
					top -= Math.Max(this.AbsoluteStartWidth, this.AbsoluteEndWidth) / 2;
				}

				return top;
			}
		}

		internal bool IsVertical
		{
			get { return this.Orientation == Orientation.Vertical; }
		}
		#endregion
	}
}
