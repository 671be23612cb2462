/*
 * Defines attributes read from the members of the ChartType enum, plus reflection-based readers
 * that turn a chart type into the chart control's id and its bar, pie, line and scatter kinds.
 * Each reader finds the enum member by name, takes the first attribute of the requested kind, and
 * returns a fixed default when the member has none. The converters implement WPF's IValueConverter
 * for one-way use from a Chart to a value, and ConvertBack throws. Scatter kinds can also come
 * from a marker shape or from a series index.
 */
using System;
using System.Globalization;
using IxvoTran.Charting.Wpf;
using IxvoTran.Common.Wpf;
using System.Windows.Shapes;
using System.Windows;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
    /// <summary>
    /// Attribute that specifies the XML id of a chart type.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    class CoreChartAttribute : Attribute
    {
        /// <summary>
        /// The XML id that ChartTypeId returns for the marked member.
        /// </summary>
        private string chartType;

        public CoreChartAttribute(string chartType)
        {
            this.ChartType = chartType;
        }

        public string ChartType { get { return chartType; } set { chartType = value; } }
    }

    /// <summary>
    /// Attribute that corresponds to <see cref="Charting.Wpf.BarType"/>
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    class BarTypeAttribute : Attribute
    {
		private BarType barType;

        public BarTypeAttribute(BarType barType)
        {
            this.BarType = barType;
        }

		public BarType BarType { get { return barType; } set { barType = value; } }
	}

    /// <summary>
    /// Attribute that corresponds to <see cref="Charting.Wpf.PieType"/>
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    class PieTypeAttribute : Attribute
    {
		private PieType pieType;

		public PieTypeAttribute(PieType pieType)
        {
			this.PieType = pieType;
        }

		public PieType PieType { get { return pieType; } set { pieType = value; } }
	}

    /// <summary>
    /// Attribute that corresponds to <see cref="Charting.Wpf.LineType"/>
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    class LineTypeAttribute : Attribute
    {
		private LineType lineType;

		public LineTypeAttribute(LineType lineType)
        {
            this.LineType = lineType;
        }

		public LineType LineType { get { return lineType; } set { lineType = value; } }
	}

    /// <summary>
    /// Attribute that corresponds to <see cref="Charting.Wpf.ScatterType"/>
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    class ScatterTypeAttribute : Attribute
    {
		private ScatterType scatterType;

		public ScatterTypeAttribute(ScatterType scatterType)
        {
            this.ScatterType = scatterType;
        }

		public ScatterType ScatterType { get { return scatterType; } set { scatterType = value; } }
	}

    /// <summary>
    /// Attribute that indicates wether a bar chart should be scaled to fill its entire size.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    class ScaleToFillAttribute : Attribute
    {
    }

    /// <summary>
    /// Attribute that indicates wether a line chart should map to a curve or a line.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    class CurveAttribute : Attribute
    {
    }

    /// <summary>
    /// Attribute that indicates wether a chart's data should be set using its X coordinates.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    class SetXDataAttribute : Attribute
    {
    }

    /// <summary>
    /// Binding converter from a Chart to the XML id of its chart type.
    /// </summary>
    class ChartTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var c = (Chart)value;
            if (value == null)
                return "";

            return ChartTypeId(c.Type);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way binding is supported; converting back always throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Every ChartType passed here must carry a CoreChartAttribute. Indexing [0] throws when
        /// the attribute array is empty, or when the value names no enum member.
        /// </summary>
        internal static string ChartTypeId(ChartType chartType)
        {
            return ((CoreChartAttribute)typeof(ChartType).GetMember(chartType.ToString())[0]
                .GetCustomAttributes(typeof(CoreChartAttribute), false)[0]).ChartType;
        }
    }

	/// <summary>
	/// Binding converter from a Chart to its bar kind.
	/// </summary>
	class BarTypeConverter : IValueConverter
	{
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			var c = (Chart)value;
			if (value == null)
				return "";

			return ToBarType(c.Type);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        
        /// <summary>
        /// A member without a BarTypeAttribute maps to Column.
        /// </summary>
        internal static BarType ToBarType(ChartType chartType)
        {
			var attributes = typeof(ChartType).GetMember(chartType.ToString())[0]
				.GetCustomAttributes(typeof(BarTypeAttribute), false);
			if (attributes.Length > 0)
				return ((BarTypeAttribute)attributes[0]).BarType;
			return BarType.Column;
        }
    }

    /// <summary>
    /// Static readers for the other chart kinds, sharing one attribute lookup.
    /// </summary>
    class EnumConvert
    {
		/// <summary>
		/// Looks up the enum member named by the value and returns its attributes of the given
		/// type, excluding inherited ones; an empty array means the member has none.
		/// </summary>
		static object[] GetAttributes(ChartType chartType, Type attributeType)
		{
			return typeof(ChartType).GetMember(chartType.ToString())[0]
				.GetCustomAttributes(attributeType, false);
		}

		/// <summary>
		/// A member without a PieTypeAttribute maps to Pie.
		/// </summary>
		internal static PieType ToPieType(ChartType chartType)
        {
			var attributes = GetAttributes(chartType, typeof(PieTypeAttribute));
			if (attributes.Length > 0)
				return ((PieTypeAttribute)attributes[0]).PieType;
			return PieType.Pie;
        }

		/// <summary>
		/// A member without a LineTypeAttribute maps to Straight.
		/// </summary>
		internal static LineType ToLineType(ChartType chartType)
		{
			var attributes = GetAttributes(chartType, typeof(LineTypeAttribute));
			if (attributes.Length > 0)
				return ((LineTypeAttribute)attributes[0]).LineType;
			return LineType.Straight;
		}

        /// <summary>
        /// A member without a ScatterTypeAttribute maps to Line.
        /// </summary>
        internal static ScatterType ToScatterType(ChartType chartType)
        {
			var attributes = GetAttributes(chartType, typeof(ScatterTypeAttribute));
			if (attributes.Length > 0)
				return ((ScatterTypeAttribute)attributes[0]).ScatterType;
			return ScatterType.Line;
		}

		/// <summary>
		/// Maps marker shapes to scatter marks: Rhombus becomes Diamond, Cross becomes
		/// DiagonalCross and Plus becomes PlusCross. Any shape not listed falls back to Line.
		/// </summary>
		internal static ScatterType ToScatterType(MarkShape shape)
		{
			switch (shape)
			{
				case MarkShape.Circle: return ScatterType.Circle;
				case MarkShape.Rhombus: return ScatterType.Diamond;
				case MarkShape.Square: return ScatterType.Square;
				case MarkShape.Triangle: return ScatterType.Triangle;
				case MarkShape.Cross: return ScatterType.DiagonalCross;
				case MarkShape.InvertedTriangle: return ScatterType.InvertedTriangle;
				case MarkShape.Star: return ScatterType.Star;
				case MarkShape.HorStick: return ScatterType.HorizontalStick;
				case MarkShape.VertStick: return ScatterType.VerticalStick;
				case MarkShape.Plus: return ScatterType.PlusCross;
			}

			return ScatterType.Line;
		}

        /// <summary>
        /// Picks a marker by its position in a fixed sequence of ten. Indices outside 0 to 9 do not
        /// wrap and give Line; for example, 10 gives Line.
        /// </summary>
        internal static ScatterType ToScatterType(int index)
        {
			switch (index)
			{
				case 0: return ScatterType.Square;
				case 1: return ScatterType.Triangle;
				case 2: return ScatterType.Circle;
				case 3: return ScatterType.Diamond;
				case 4: return ScatterType.DiagonalCross;
				case 5: return ScatterType.InvertedTriangle;
				case 6: return ScatterType.Star;
				case 7: return ScatterType.HorizontalStick;
				case 8: return ScatterType.PlusCross;
				case 9: return ScatterType.VerticalStick;
			}

			return ScatterType.Line;
		}
    }
}
