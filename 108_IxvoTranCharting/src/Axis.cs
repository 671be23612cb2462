using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Describes the behavior of an axis.
	/// </summary>
	public class Axis : INotifyPropertyChanged
    {
		internal delegate void TickCallback(double value, long index);

		/// <summary>
		///	Occurs when the value of a property is changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Use this method to check whether a specific value is in the range specified by the axis.
		/// </summary>
		/// <param name="value">The value to check.</param>
		/// <returns>true if the specified value is in the axis range; otherwise false.</returns>
		public bool InRange(double value)
		{
			return EffectiveMinValue <= value && value <= EffectiveMaxValue;
		}

		internal bool IsInRangeWithTolerance(double value, double tolerance)
		{
			// Tolerance widens both ends, so values just outside the range still count as inside.
			return EffectiveMinValue - tolerance <= value && value <= EffectiveMaxValue + tolerance;
		}

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="propertyName">The name of the property that triggers the event.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Specifies the title of the axis.
		/// </summary>
		public string Title
		{
			get { return title; }
			set
			{
				// Equal values return early, so PropertyChanged is raised only on a real change.
				if (title == value)
					return;
				title = value;
				OnPropertyChanged("Title");
			}
		}

		private string title = "Axis";

		/// <summary>
		/// Specifies the minimum value to be shown on the axis.
		/// </summary>
		[DefaultValue(null)]
		public double? MinValue
		{
			get { return minValue; }
			set
			{
				if (minValue == value)
					return;
				minValue = value;
				OnPropertyChanged("MinValue");
			}
		}

		double? minValue;

		/// <summary>
		/// Specifies the maximum value to be shown on the axis.
		/// </summary>
		[DefaultValue(null)]
		public double? MaxValue
		{
			get { return maxValue; }
			set
			{
				if (maxValue == value)
					return;
				maxValue = value;
				OnPropertyChanged("MaxValue");
			}
		}

		double? maxValue;

		internal double MeasuredMinValue
		{
			get { return measuredMinValue; }
			set { measuredMinValue = value; }
		}

		double measuredMinValue;

		internal double MeasuredMaxValue
		{
			get { return measuredMaxValue; }
			set { measuredMaxValue = value; }
		}

		double measuredMaxValue;

		/// <summary>
		/// Gets the value of the <see cref="MinValue"/> property if it is initialized and the value of the <see cref="MeasuredMinValue"/> property otherwise.
		/// </summary>
		internal double EffectiveMinValue
		{
			get
			{
				if (MinValue.HasValue)
					return MinValue.Value;

				return MeasuredMinValue;
			}
		}

		/// <summary>
		/// Gets the value of the <see cref="MaxValue"/> property if it is initialized and the value of the <see cref="MeasuredMaxValue"/> property otherwise.
		/// </summary>
		internal double EffectiveMaxValue
		{
			get
			{
				if (MaxValue.HasValue)
					return MaxValue.Value;

				return MeasuredMaxValue;
			}
		}

		/// <summary>
		/// Specifies the value corresponding to the axis origin.
		/// </summary>
		[DefaultValue(null)]
		public double? Origin
		{
			get { return origin; }
			set
			{
				if (origin == value)
					return;
				origin = value;
				OnPropertyChanged("Origin");
			}
		}

		double? origin;

		/// <summary>
		/// Specifies the distance between rendered grid lines.
		/// </summary>
		[DefaultValue(null)]
		public double? Interval
		{
			get { return interval; }
			set
			{
				if (interval == value)
					return;
				interval = value;
				OnPropertyChanged("Interval");
			}
		}

		double? interval;

		/// <summary>
		/// Specifies the suggested number of grid intervals.
		/// </summary>
		public int TargetDivisions
		{
			get { return targetDivisions; }
			set
			{
				if (targetDivisions == value)
					return;
				targetDivisions = value;
				OnPropertyChanged("TargetDivisions");
			}
		}

		int targetDivisions = 10;

		/// <summary>
		/// Indicates whether the axis should adjust the grid interval to match some commonly-used values.
		/// </summary>
		public bool AlignIntervals
		{
			get { return alignIntervals; }
			set
			{
				if (alignIntervals == value)
					return;
				alignIntervals = value;
				OnPropertyChanged("AlignIntervals");
			}
		}

		bool alignIntervals = true;

		/// <summary>
		/// Specifies the format of the numbers displayed on the axis.
		/// </summary>
		public string NumberFormat
		{
			get { return numberFormat; }
			set
			{
				if (numberFormat == value)
					return;
				numberFormat = value;
				OnPropertyChanged("NumberFormat");
			}
		}

		string numberFormat = "0.#";

		/// <summary>
		/// Specifies a custom number formatter for the axis.
		/// </summary>
		public IFormatProvider CustomFormat
		{
			get { return customFormat; }
			set
			{
				if (customFormat == value)
					return;
				customFormat = value;
				OnPropertyChanged("CustomFormat");
			}
		}

		IFormatProvider customFormat;

		/// <summary>
		/// Gets the distance between grid lines that is actually used by the axis.
		/// </summary>
		public double EffectiveInterval
		{
			get
			{
				var minValue = this.EffectiveMinValue;
				var maxValue = this.EffectiveMaxValue;

				// An empty, inverted or NaN range yields 0, and EnumerateTicksWithEnds then
				// reports no ticks.
				if (minValue >= maxValue || double.IsNaN(maxValue))
					return 0;

				// An explicit Interval is used as is. Otherwise the span is split into
				// TargetDivisions parts and, with AlignIntervals, rounded to a neat step. For
				// example, a span of 73 over 10 divisions gives 7.3, which aligns to 10, and a
				// span of 23 gives 2.3, which aligns to 2.
				double valueInterval = Interval.HasValue ? Interval.Value : Math.Abs(maxValue - minValue) / targetDivisions;

				if (!Interval.HasValue && alignIntervals)
					valueInterval = AlignedInterval(valueInterval);

				return valueInterval;
			}
		}

		internal void EnumerateTicks(bool start, TickCallback callback)
		{
			EnumerateTicksWithEnds(start, false, callback);
		}

		internal void EnumerateTicksWithEnds(bool start, bool end, TickCallback callback)
		{
			var minValue = this.EffectiveMinValue;
			var maxValue = this.EffectiveMaxValue;

			double valueInterval = this.EffectiveInterval;

			if (valueInterval > 0)
			{
				double value = start ? minValue : AlignedMax(minValue, valueInterval);
				// With start set, the first tick is the minimum itself and the index begins at -1.
				// Otherwise the index is the tick's multiple of the interval minus one. For
				// example, minimum 3 and interval 2 give a first tick of 4 with index 1.
				long index = start ? -1 : (long)Math.Round(value / valueInterval) - 1;

				// With end set, one extra tick is reported an interval below the first tick,
				// unless that tick is the minimum itself. Another extra tick follows the last tick
				// in range.
				if (end && value != minValue)
					callback(value - valueInterval, index - 1);

				// The body runs at least once, so one tick is always reported even if the first
				// aligned value is past the maximum.
				do
				{
					callback(value, index++);
					value += valueInterval;
				}
				while (value - maxValue <= 0);

				if (end && value != maxValue)
					callback(value, index);
			}
		}

		double AlignedInterval(double interval)
		{
			// The mantissa lies in [1, 10) and is snapped to 1, 2, 5 or 10 at the thresholds 1.5,
			// 3 and 7. For example, 0.04 becomes 0.05.
			double exponent = Math.Floor(Math.Log10(interval));
			double baseValue = Math.Pow(10, exponent);
			double mantissa = interval / baseValue;

			double factor;
			if (mantissa < 1.5)
				factor = 1;
			else if (mantissa < 3)
				factor = 2;
			else if (mantissa < 7)
				factor = 5;
			else
				factor = 10;

			return factor * baseValue;
		}

		double AlignedMax(double minValue, double valueInterval)
		{
			// Returns the smallest multiple of the interval that is not below minValue; an exact
			// multiple is returned unchanged.
			long times = (long)Math.Floor(minValue / valueInterval);
			if (minValue - times * valueInterval == 0)
				return minValue;
			else
				return (times + 1) * valueInterval;
		}

		internal long GetDivisionCount()
		{
			// Without an explicit interval the target count is returned. With one, only whole
			// intervals are counted, so a range of 10 with interval 3 gives 3.
			if (!this.interval.HasValue)
				return targetDivisions;
			else
				return (long)Math.Floor((EffectiveMaxValue - (EffectiveMinValue)) / this.interval.Value);
		}

		/// <summary>
		/// Maps a value to pixel position.
		/// </summary>
		/// <param name="value">A value on the axis.</param>
		/// <param name="viewSize">Defines the length of the axis in pixels.</param>
		/// <returns>The pixel position for the specified value.</returns>
		public double MapValueToPixelX(double value, double viewSize)
		{
			double minV = EffectiveMinValue;
			double maxV = EffectiveMaxValue;

			// A zero-length range maps every value to 0 instead of dividing by zero.
			if (maxV == minV)
				return 0;

			// This is a linear map. For example, a range of 0 to 100 on 400 pixels places 25 at
			// 100.
			return (viewSize * (value - minV)) / (maxV - minV);
		}

		/// <summary>
		/// Maps a value to a vertical pixel position, measured from the bottom of the view.
		/// </summary>
		/// <param name="value">A value on the axis.</param>
		/// <param name="viewSize">Defines the length of the axis in pixels.</param>
		/// <returns>The pixel position for the specified value.</returns>
		public double MapValueToPixelY(double value, double viewSize)
		{
			double minV = EffectiveMinValue;
			double maxV = EffectiveMaxValue;

			if (maxV == minV)
				return 0;

			// The result is flipped because screen Y grows downward. The same example gives 300,
			// and the minimum lands at viewSize.
			return viewSize - (viewSize * (value - minV)) / (maxV - minV);
		}

	}
}
