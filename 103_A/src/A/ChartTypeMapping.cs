/*
 * Maps the spreadsheet ChartType to core chart settings by reading attributes on the enum member
 * through reflection. WPF value converters let bindings show the chart name and bar type, and
 * fixed tables turn marker shapes or indexes into ScatterType. Each reflection lookup finds the
 * member through the value's ToString name. Every lookup falls back to a default when the
 * attribute is missing, except GetName, which requires it.
 */
using System; 
using System.Windows; 
using System.Windows.Data; 
 
using IxvoTran.Charting.Wpf;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Charts;

namespace A
{
  #region ChartChangedEventArgs

  /// <summary>
  /// Event data carrying a single ResetSeries flag.
  /// </summary>
  internal class ChartChangedEventArgs : EventArgs
  {
    public ChartChangedEventArgs()
    {
    }

    public bool ResetSeries
    {
      get;
      set;
    }

  }

  #endregion

  #region ChartTypeNameConverter

  internal class ChartTypeNameConverter : IValueConverter
  {
    public ChartTypeNameConverter()
    {
    }
    /// <summary>
    /// One-way converter from a model chart to its display name. A null value gives an empty
    /// string.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter,
      System.Globalization.CultureInfo culture)
    {
      var chart = (IxvoTran.Spreadsheet.Wpf.Charts.Chart)value;
      if (value == null)
        return "";
      return GetName(chart.Type);
    }

    public object ConvertBack(object value, Type targetType, object parameter,
      System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }


    /// <summary>
    /// There is no default here: the member must carry ChartTypeNameAttribute, since the first
    /// entry is read unchecked.
    /// </summary>
    internal static string GetName(ChartType chartType)
    {
      Type type = typeof(ChartType);
      System.Reflection.MemberInfo[] memInfo = type.GetMember(chartType.ToString());
      object[] attributes = memInfo[0].GetCustomAttributes(typeof(ChartTypeNameAttribute),
        false);
      return ((ChartTypeNameAttribute)attributes[0]).ChartType;
    }
  }

  #endregion

  #region BarTypeConverter

  internal class BarTypeConverter : IValueConverter
  {
    public BarTypeConverter()
    {
    }
    /// <summary>
    /// One-way converter to the chart's BarType. A null value gives an empty string instead of a
    /// BarType.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter,
      System.Globalization.CultureInfo culture)
    {
      var chart = (IxvoTran.Spreadsheet.Wpf.Charts.Chart)value;
      if (value == null)
        return "";
      return GetBarType(chart.Type);
    }

    public object ConvertBack(object value, Type targetType, object parameter,
      System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }


    /// <summary>
    /// Reads BarTypeAttribute from the enum member named by the chart type, and returns Simple when
    /// it is absent.
    /// </summary>
    internal static BarType GetBarType(ChartType chartType)
    {
      Type type = typeof(ChartType);
      System.Reflection.MemberInfo[] memInfo = type.GetMember(chartType.ToString());
      object[] attributes = memInfo[0].GetCustomAttributes(typeof(BarTypeAttribute),
        false);
      if (attributes.Length > 0)
        return ((BarTypeAttribute)attributes[0]).BarType;
      return BarType.Simple;
    }
  }

  #endregion

  #region ChartTypeMapping

  internal class ChartTypeMapping
  {
    public ChartTypeMapping()
    {
    }

    /// <summary>
    /// Shared reflection lookup. GetCustomAttributes returns an empty array when the member lacks
    /// the attribute, and each caller turns that into its default.
    /// </summary>
    private static object[] GetAttributes(ChartType chartType, Type attributeType)
    {
      Type type = typeof(ChartType);
      System.Reflection.MemberInfo[] memInfo = type.GetMember(chartType.ToString());
      return memInfo[0].GetCustomAttributes(attributeType, false);
    }

    /// <summary>
    /// Returns the PieTypeAttribute value, or PlainPie when the member has none.
    /// </summary>
    internal static PieType GetPieType(ChartType chartType)
    {
      var attributes = ChartTypeMapping.GetAttributes(chartType, typeof(PieTypeAttribute));
      if (attributes.Length > 0)
        return ((PieTypeAttribute)attributes[0]).PieType;
      return PieType.PlainPie;
    }

    /// <summary>
    /// Returns the LineTypeAttribute value, or Line when the member has none.
    /// </summary>
    internal static LineType GetLineType(ChartType chartType)
    {
      var attributes = ChartTypeMapping.GetAttributes(chartType, typeof(LineTypeAttribute));
      if (attributes.Length > 0)
        return ((LineTypeAttribute)attributes[0]).LineType;
      return LineType.Line;
    }

    /// <summary>
    /// Returns the ScatterTypeAttribute value, or None when the member has none.
    /// </summary>
    internal static ScatterType GetScatterType(ChartType chartType)
    {
      var attributes = ChartTypeMapping.GetAttributes(chartType, typeof(ScatterTypeAttribute));
      if (attributes.Length > 0)
        return ((ScatterTypeAttribute)attributes[0]).ScatterType;
      return ScatterType.None;
    }

    /// <summary>
    /// Fixed table from marker shape to ScatterType. Any shape not listed gives None.
    /// </summary>
    internal static ScatterType GetScatterType(MarkShape shape)
    {
      switch (shape)
      {
        case MarkShape.Circle:
          return ScatterType.Circle;
        case MarkShape.Rhombus:
          return ScatterType.Cube;
        case MarkShape.Square:
          return ScatterType.Dot;
        case MarkShape.Triangle:
          return ScatterType.LeftTriangle;
        case MarkShape.Cross:
          return ScatterType.DblCross;
        case MarkShape.InvertedTriangle:
          return ScatterType.Cross;
        case MarkShape.Star:
          return ScatterType.RightTriangle;
        case MarkShape.HorStick:
          return ScatterType.Star;
        case MarkShape.VertStick:
          return ScatterType.TriangleCross;
        case MarkShape.Plus:
          return ScatterType.TriangleCircle;
      }
      return ScatterType.None;
    }

    /// <summary>
    /// Fixed table for indexes 0 to 9. Any other index, including a negative one, gives None.
    /// </summary>
    internal static ScatterType GetScatterType(int index)
    {
      switch (index)
      {
        case 0:
          return ScatterType.Dot;
        case 1:
          return ScatterType.LeftTriangle;
        case 2:
          return ScatterType.Circle;
        case 3:
          return ScatterType.Cube;
        case 4:
          return ScatterType.DblCross;
        case 5:
          return ScatterType.Cross;
        case 6:
          return ScatterType.RightTriangle;
        case 7:
          return ScatterType.Star;
        case 8:
          return ScatterType.TriangleCircle;
        case 9:
          return ScatterType.TriangleCross;
      }
      return ScatterType.None;
    }
  }

  #endregion



}
