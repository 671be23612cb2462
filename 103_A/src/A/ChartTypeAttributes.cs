/*
 * Attributes placed on ChartType enum members carry metadata that is read by reflection: a display
 * name; the bar, pie, line and scatter styles for the core chart; and marker attributes that hold
 * no data.
 */
using System;

using IxvoTran.Spreadsheet.Wpf;


namespace A
{
  /// <summary>
  /// GetName reads the first of these without a check, so every ChartType passed to it needs this
  /// attribute.
  /// </summary>
  internal class ChartTypeNameAttribute : Attribute
  {
    public ChartTypeNameAttribute(string chartType)
    {
      this.ChartType = chartType;
    }
    public string ChartType
    {
      get;
      set;
    }
  }

  /// <summary>
  /// When a member has none, GetBarType returns BarType.Simple.
  /// </summary>
  internal class BarTypeAttribute : Attribute
  {
    public BarTypeAttribute(IxvoTran.Charting.Wpf.BarType barType)
    {
      this.BarType = barType;
    }

    public IxvoTran.Charting.Wpf.BarType BarType
    {
      get;
      set;
    }
  }

  /// <summary>
  /// When a member has none, GetPieType returns PieType.PlainPie.
  /// </summary>
  internal class PieTypeAttribute : Attribute
  {
    public PieTypeAttribute(IxvoTran.Charting.Wpf.PieType pieType)
    {
      this.PieType = pieType;
    }

    public IxvoTran.Charting.Wpf.PieType PieType
    {
      get;
      set;
    }
  }

  /// <summary>
  /// When a member has none, GetLineType returns LineType.Line.
  /// </summary>
  internal class LineTypeAttribute : Attribute
  {
    public LineTypeAttribute(IxvoTran.Charting.Wpf.LineType lineType)
    {
      this.LineType = lineType;
    }

    public IxvoTran.Charting.Wpf.LineType LineType
    {
      get;
      set;
    }
  }

  /// <summary>
  /// When a member has none, GetScatterType returns ScatterType.None.
  /// </summary>
  internal class ScatterTypeAttribute : Attribute
  {
    public ScatterTypeAttribute(IxvoTran.Charting.Wpf.ScatterType scatterType)
    {
      this.ScatterType = scatterType;
    }

    public IxvoTran.Charting.Wpf.ScatterType ScatterType
    {
      get;
      set;
    }
  }

  /// <summary>
  /// Presence alone matters: IsPercentStacked checks for it to turn on percent scaling and percent
  /// axis labels.
  /// </summary>
  internal class PercentStackedAttribute : Attribute
  {
    public PercentStackedAttribute()
    {
    }
  }

  internal class ChartTypeFlagAttribute : Attribute
  {
    public ChartTypeFlagAttribute()
    {
    }
  }

  internal class ChartTypeOptionAttribute : Attribute
  {
    public ChartTypeOptionAttribute()
    {
    }
  }

}
