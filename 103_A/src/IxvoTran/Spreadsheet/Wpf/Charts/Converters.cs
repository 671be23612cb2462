/*
 * Supplies one-way WPF value converters and static helpers that derive chart-kind details from a
 * ChartType value. Each detail is declared as an attribute on the matching ChartType enum field.
 * The helpers find that field by reflection through the value's name and read the attribute,
 * returning a fixed default when it is absent. The description is the exception: it requires the
 * attribute. The attribute classes below carry those details, plus three data-free markers for
 * classes, while the MarkShape and index overloads map to scatter markers without reflection.
 */
using System;
using System.Windows.Data;
using System.Globalization;

using IxvoTran.Spreadsheet.Wpf.Charts;
using IxvoTran.Charting.Wpf;

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
    /// <summary>
    /// Converts a chart to the description of its chart type.
    /// </summary>
    internal class TypeDescriptionConverter : IValueConverter
    {
        public TypeDescriptionConverter() 
        {
        }

        /// <summary>
        /// A null value gives an empty string; otherwise the result is the chart type's
        /// description, read from its ChartTypeAttribute.
        /// </summary>
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            Chart srs = (Chart)value;
            if (value == null)
            {
                return "";
            }

            return GetChartTypeDescription(srs.Type);
        }

        /// <summary>
        /// Only one-way bindings are supported; converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The enum field is found by name, so a value without a named member, or a member without
        /// ChartTypeAttribute, makes the [0] index throw instead of returning a default.
        /// </summary>
        internal static string GetChartTypeDescription(ChartType type)
        {
            var tp = typeof(ChartType);
            var mem = tp.GetMember(type.ToString());
            var chartType_Attr = mem[0].GetCustomAttributes(typeof(ChartTypeAttribute), false)[0] as ChartTypeAttribute;
            return chartType_Attr.ChartType;
        }
    }

    /// <summary>
    /// Converts a chart to the bar type of its chart type.
    /// </summary>
    internal class BarTypeConverter : IValueConverter
    {
        public BarTypeConverter()
        {
        }

        /// <summary>
        /// Returns an empty string for null rather than a BarType, so the bound target can receive
        /// either type.
        /// </summary>
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            Chart srs = (Chart)value;
            if (value == null)
            {
                return "";
            }


            return GetBarType(srs.Type);
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A ChartType field without BarTypeAttribute counts as Clustered.
        /// </summary>
        internal static BarType GetBarType(ChartType type)
        {
            var tp = typeof(ChartType);
            var mem = tp.GetMember(type.ToString());
            var attrs = mem[0].GetCustomAttributes(typeof(BarTypeAttribute), false);
            if (attrs.Length > 0)
            {
                return ((BarTypeAttribute)attrs[0]).BarType;
            }

            return BarType.Clustered;
        }
    }

    internal class SpecificConverters
    {
        public SpecificConverters()
        {
        }

        /// <summary>
        /// Shared lookup: finds the enum field named like the value and returns its attributes of
        /// the given type, not including inherited ones.
        /// </summary>
        private static object[] GetAttributes(ChartType type, Type attribute)
        {
            var tp = typeof(ChartType);
            var mem = tp.GetMember(type.ToString());
            return mem[0].GetCustomAttributes(attribute, false);
        }

        /// <summary>
        /// Nested is the default when the field has no PieTypeAttribute.
        /// </summary>
        internal static PieType GetPieType(ChartType type)
        {
            var attrs = GetAttributes(type, typeof(PieTypeAttribute));
            if (attrs.Length > 0)
            {
                return ((PieTypeAttribute)attrs[0]).PieType;
            }

            return PieType.Nested;
        }

        /// <summary>
        /// Connected is the default when the field has no LineTypeAttribute.
        /// </summary>
        internal static LineType GetLineType(ChartType type)
        {
            var attrs = GetAttributes(type, typeof(LineTypeAttribute));
            if (attrs.Length > 0)
            {
                return ((LineTypeAttribute)attrs[0]).LineType;
            }

            return LineType.Connected;
        }

        /// <summary>
        /// None is the default when the field has no ScatterTypeAttribute.
        /// </summary>
        internal static ScatterType GetScatterType(ChartType type)
        {
            var attrs = GetAttributes(type, typeof(ScatterTypeAttribute));
            if (attrs.Length > 0)
            {
                return ((ScatterTypeAttribute)attrs[0]).ScatterType;
            }

            return ScatterType.None;
        }

        /// <summary>
        /// Maps marker shapes to scatter types by name, except Rhombus, which becomes Diamond. Any
        /// other shape gives None.
        /// </summary>
        internal static ScatterType GetScatterType(MarkShape shape)
        {
			switch (shape)
			{
				case MarkShape.Circle:
					return ScatterType.Circle;

				case MarkShape.Cross:
					return ScatterType.Cross;

				case MarkShape.Rhombus:
					return ScatterType.Diamond;
				
				case MarkShape.HorStick:
					return ScatterType.HorizontalStick;

				case MarkShape.InvertedTriangle:
					return ScatterType.InvertedTriangle;

				case MarkShape.Square:
					return ScatterType.Square;
					
				case MarkShape.Star:
					return ScatterType.Star;
					
				case MarkShape.Triangle:
					return ScatterType.Triangle;

				case MarkShape.VertStick:
					return ScatterType.VerticalStick;
					
				case MarkShape.Plus:
					return ScatterType.Plus;

				default:
					return ScatterType.None;
			}
        }
		
		/// <summary>
		/// Fixed order of ten marker types for positions 0 through 9; for example, position 3 gives
		/// Diamond. Any other value, including 10 or a negative number, gives None.
		/// </summary>
		internal static ScatterType GetScatterType(int index) 
		{
			switch (index) 
			{
				case 0:
					return ScatterType.Square;

				case 1:
					return ScatterType.Triangle;

				case 2:
					return ScatterType.Circle;
					
				case 3:
					return ScatterType.Diamond;

				case 4:
					return ScatterType.Cross;

				case 5:
					return ScatterType.InvertedTriangle;

				case 6:
					return ScatterType.Star;

				case 7:
					return ScatterType.HorizontalStick;
					
				case 8:
					return ScatterType.Plus;
				
				case 9:
					return ScatterType.VerticalStick;
					
				default:
					return ScatterType.None;		
			}
		}
    }

    /// <summary>
    /// Holds the description text that TypeDescriptionConverter returns for a ChartType field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    internal class ChartTypeAttribute : System.Attribute
    {
        public ChartTypeAttribute(string type)
        {
            ChartType = type;
        }

        public string ChartType { get; set; }
    }

    /// <summary>
    /// The bar, pie, line and scatter attributes each carry one enum value read by the matching Get
    /// method. AllowMultiple is false, so the first attribute the helpers take is the only one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    internal class BarTypeAttribute : System.Attribute
    {
		public BarTypeAttribute(BarType type)
		{
			BarType = type;
		}

        public BarType BarType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    internal class PieTypeAttribute : System.Attribute
    {
        public PieTypeAttribute(PieType type)
        {
            PieType = type;
        }

        public PieType PieType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    internal class LineTypeAttribute : System.Attribute
    {
        public LineTypeAttribute(LineType type)
        {
            LineType = type;
        }

        public LineType LineType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    internal class ScatterTypeAttribute : System.Attribute
    {
        public ScatterTypeAttribute(ScatterType type)
        {
            ScatterType = type;
        }

        public ScatterType ScatterType { get; set; }
    }

    /// <summary>
    /// These last three attributes carry no data and apply to classes, not enum fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    internal class UseDateTimeAxisAttribute : System.Attribute
    {
        public UseDateTimeAxisAttribute() 
        { 
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    internal class HorizontalGridLinePositionAttribute : System.Attribute
    {
        public HorizontalGridLinePositionAttribute() 
        { 
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    internal class VerticalGridLinePositionAttribute : System.Attribute
    {
        public VerticalGridLinePositionAttribute() 
        { 
        }
    }
}
