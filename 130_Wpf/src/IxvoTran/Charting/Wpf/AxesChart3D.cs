using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Base of the three-dimensional charts laid out along X, Y and Z axes: the axes' ranges, worked
	/// out from the series' data on each build, and the mapping of data values into the model.
	/// </summary>
	public abstract class AxesChart3D : Chart3D
	{
		public static readonly DependencyProperty GridTypeProperty = DependencyProperty.Register(
			"GridType", typeof(GridType), typeof(AxesChart3D), new ChartPropertyMetadata(GridType.Both, OnRebuildPropertyChanged, true, "GridType"));
		public static readonly DependencyProperty GridStrokeThicknessProperty = DependencyProperty.Register(
			"GridStrokeThickness", typeof(double), typeof(AxesChart3D), new ChartPropertyMetadata(0.01, OnRebuildPropertyChanged, true, "GridStrokeThickness"));

		protected AxesChart3D()
		{
			XAxisSettings = new Axis();
			YAxisSettings = new Axis();
			ZAxisSettings = new Axis();
			Z2AxisSettings = new Axis();
		}

		public Axis XAxisSettings { get; set; }
		public Axis YAxisSettings { get; set; }
		public Axis ZAxisSettings { get; set; }
		public Axis Z2AxisSettings { get; set; }

		/// <summary>
		/// Gets or sets the labels of the Z axis.
		/// </summary>
		public IList ZLabels { get; set; }

		/// <summary>
		/// Gets or sets the labels of the secondary Z axis.
		/// </summary>
		public IList Z2Labels { get; set; }

		public GridType GridType
		{
			get { return (GridType)GetValue(GridTypeProperty); }
			set { SetValue(GridTypeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the thickness of the grid planes, in model units.
		/// </summary>
		public double GridStrokeThickness
		{
			get { return (double)GetValue(GridStrokeThicknessProperty); }
			set { SetValue(GridStrokeThicknessProperty, value); }
		}

		/// <summary>
		/// Works out the X and Y axes' ranges from the series' data (the axis' own MinValue,
		/// MaxValue and Interval where set) before the chart type builds its models.
		/// </summary>
		internal override void BuildSeries(string propertyName, bool rebuild)
		{
			base.BuildSeries(propertyName, rebuild);
			SetRange(XAxisSettings, Series.OfType<AxesSeries>().SelectMany(s => s.XData ?? new System.Windows.Media.DoubleCollection()));
			SetRange(YAxisSettings, Series.OfType<AxesSeries>().SelectMany(s => s.YData ?? new System.Windows.Media.DoubleCollection()));
		}

		static void SetRange(Axis axis, System.Collections.Generic.IEnumerable<double> data)
		{
			double[] values = data.ToArray();
			double min = values.Length > 0 ? values.Min() : 0;
			double max = values.Length > 0 ? values.Max() : 1;
			if (!double.IsNaN(axis.MinValue))
				min = axis.MinValue;
			if (!double.IsNaN(axis.MaxValue))
				max = axis.MaxValue;
			if (!(max > min))
				max = min + 1;
			double interval = double.IsNaN(axis.Interval) ? Utilities.CalculateBiggerRoundNumber((max - min) / 5) : axis.Interval;
			if (interval <= 0)
				interval = (max - min) / 5;
			axis.calculatedMinValue = double.IsNaN(axis.MinValue) ? Math.Floor(min / interval) * interval : min;
			axis.calculatedMaxValue = double.IsNaN(axis.MaxValue) ? Math.Ceiling(max / interval) * interval : max;
			axis.calculatedInterval = interval;
		}

		/// <summary>
		/// Scales a length in values of an axis to model units; with <paramref name="fromMinimum"/>
		/// the value is first taken as an offset from the axis' minimum.
		/// </summary>
		internal double ScaleToModel(double value, Axis axis, bool fromMinimum)
		{
			double range = axis.calculatedMaxValue - axis.calculatedMinValue;
			if (range == 0 || double.IsNaN(range))
				return 0;
			if (fromMinimum)
				value -= axis.calculatedMinValue;
			return value / range * ModelSize(axis);
		}

		/// <summary>
		/// Maps a point in data values (X, Y, and Z as a series position) into the model, which is
		/// centred on the origin.
		/// </summary>
		internal Point3D TransformToModel(Point3D value)
		{
			return new Point3D(
				ScaleToModel(value.X, XAxisSettings, true) - GetEffectiveWidth() / 2,
				ScaleToModel(value.Y, YAxisSettings, true) - GetEffectiveHeight() / 2,
				ScaleToModel(value.Z, ZAxisSettings, true) - GetEffectiveDepth() / 2);
		}

		double ModelSize(Axis axis)
		{
			if (axis == XAxisSettings)
				return GetEffectiveWidth();
			if (axis == YAxisSettings)
				return GetEffectiveHeight();
			return GetEffectiveDepth();
		}
	}
}
