/*
 * Converts a spreadsheet chart model into an axes-based core chart. SetCoreChartProperties
 * replaces the axes with one X and one Y axis and styles them, the plot area and the grid from the
 * model. AddDataToCoreChart then lets the base add series, computes per-category totals, rescales
 * to percentages for percent-stacked types, sizes the value axis and labels the category axis. The
 * categoryCount, totals and negativeTotals fields are filled by ComputeTotals and read afterwards
 * by ScaleToPercent and the pie-type range pass, so ComputeTotals has to run first. Subclasses
 * choose orientation through IsHorizontal, which swaps which physical axis carries the values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using System.Windows.Data;

using IxvoTran.Charting.Wpf;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Charts;

namespace A
{
  internal abstract class AxesChartBuilder : RMA
  {
    /// <summary>
    /// Largest number of points found in any series on the value axis; it sets the length of totals
    /// and negativeTotals.
    /// </summary>
    private int categoryCount;
    /// <summary>
    /// Per category, the sum of absolute values across all series.
    /// </summary>
    private double[] totals;
    /// <summary>
    /// Per category, the sum of the negative values only, so zero or below.
    /// </summary>
    private double[] negativeTotals;

    public AxesChartBuilder(IxvoTran.Spreadsheet.Wpf.Charts.Chart chart)
      : base(chart)
    {
    }

    /// <summary>
    /// AddDataToCoreChart and BarChartBuilder.CreateCoreSeries index XAxes[0] and YAxes[0], which
    /// SetupAxes creates here.
    /// </summary>
    protected internal override void SetCoreChartProperties(IxvoTran.Charting.Wpf.Chart chart)
    {
      base.SetCoreChartProperties(chart);

      AxesChart axesChart = (AxesChart)chart;
      SetupAxes(axesChart);

      axesChart.PlotAreaFill = this.Chart.PlotFill;
      if (this.Chart.PlotBorderBrush != null)
      {
        axesChart.PlotAreaStroke = this.Chart.PlotBorderBrush;
        // The border thickness falls back to 1 when the model gives no border size.
        axesChart.PlotAreaStrokeThickness =
          new Thickness(this.Chart.PlotBorderSize != null ?
            this.Chart.PlotBorderSize.V() : 1);
      }
    }

    protected internal override void AddDataToCoreChart(IxvoTran.Charting.Wpf.Chart chart)
    {
      base.AddDataToCoreChart(chart);
      // Totals come from the raw data before any scaling, because ScaleToPercent divides by them.
      ComputeTotals(chart);
      if (IsPercentStacked())
        ScaleToPercent(chart);
      AxesChart axesChart = ((AxesChart)chart);


      string type = this.Chart.Type.ToString();
      // For chart type names containing the ERZ.U(15099) text, the range comes from the stacked
      // totals instead of from the individual series values.
      bool isPie = type.Contains(ERZ.U(15099));
      // The bounds start at opposite extremes so the first value replaces both. With no data they
      // stay there, and SetupValueAxis then clamps both to 0.
      double min = double.MaxValue;
      double max = double.MinValue;
      int i = 0;

      if (isPie)
      {
        for (i = 0; i < this.totals.Length; i++)
        {
          double total = this.totals[i];
          double negative = this.negativeTotals[i];

          min = Math.Min(min, negative);
          // total + negative is the sum of the positive values. For example, 3 and -2 in one
          // category give total 5 and negative -2, so the candidates are max 3 and min -2.
          max = Math.Max(max, total + negative);
        }
      }
      else 
      {
        foreach (AxesSeries s in axesChart.Series) 
        {
          if (s == null)
            continue;

          // IsHorizontal means the bars lie horizontally, so values sit on X and categories on Y.
          DoubleCollection data = this.IsHorizontal() ? s.XData : s.YData;

          foreach (double value in data) 
          {
            min = Math.Min(min, value);
            max = Math.Max(max, value);
          }
        }
      }


      // The value axis is chosen by orientation and sized from the collected min and max, using
      // the Y axis settings and the percent mode.
      Axis valueAxis = this.IsHorizontal() ? axesChart.XAxes[0] : axesChart.YAxes[0];
      SetupValueAxis(valueAxis, min, max, Chart.YAxisSettings, IsPercentStacked());

      Axis categoryAxis = this.IsHorizontal() ? axesChart.YAxes[0] : axesChart.XAxes[0];
      // With several series, the category axis gets one interval per series.
      if (axesChart.Series.Count > 1)
      {
        categoryAxis.IntervalCount = axesChart.Series.Count;
      }

      // When there are no series, the labels are null and the axis falls back to series labels.
      categoryAxis.Labels = GetCategoryLabels(Chart);
      if (categoryAxis.Labels != null)
      {
        categoryAxis.LabelType = LabelType.UserDefined;
      }
      else
      {
        categoryAxis.LabelType = LabelType.Series;
      }
    }


    /// <summary>
    /// Only the first model series supplies the category labels, and OA's result is passed through
    /// unchanged.
    /// </summary>
    private string[] GetCategoryLabels(IxvoTran.Spreadsheet.Wpf.Charts.Chart chart)
    {
      if (chart.Series.Count > 0)
      {
        return OA(chart.Series[0]);
      }
      return null;
    }

    /// <summary>
    /// Clears any existing axes and adds exactly one X and one Y axis. Stroke and stroke thickness
    /// are bound to the model so later model changes show on the axes. Titles, labels, ticks and
    /// the grid are copied once.
    /// </summary>
    private void SetupAxes(IxvoTran.Charting.Wpf.AxesChart chart)
    {
      MeasureValueConverter converter = new MeasureValueConverter();

      chart.XAxes.Clear();
      chart.YAxes.Clear();

      Axis xAxis = new Axis();
      Axis yAxis = new Axis();
      chart.XAxes.Add(xAxis);
      chart.YAxes.Add(yAxis);

      xAxis.SetBinding(Axis.StrokeProperty, new Binding(A.ERZ.U(15114)) { Source = this.Chart });
      yAxis.SetBinding(Axis.StrokeProperty, new Binding(A.ERZ.U(15114)) { Source = this.Chart });

      // The thickness goes through MeasureValueConverter, while the stroke brush is bound
      // directly.
      xAxis.SetBinding(Axis.StrokeThicknessProperty, new Binding(A.ERZ.U(15133)) { Source = this.Chart, Converter = converter});
      yAxis.SetBinding(Axis.StrokeThicknessProperty, new Binding(A.ERZ.U(15133)) { Source = this.Chart, Converter = converter });
      // The title brush follows the same swap, so the physical X axis shows the Y settings when
      // horizontal. A null settings brush falls back to the chart text brush.
      xAxis.TitleStroke = (this.IsHorizontal() ? Chart.YAxisSettings.TitleTextBrush : Chart.XAxisSettings.TitleTextBrush) ?? Chart.TextBrush;
      yAxis.TitleStroke = (this.IsHorizontal() ? Chart.XAxisSettings.TitleTextBrush : Chart.YAxisSettings.TitleTextBrush) ?? Chart.TextBrush;

      xAxis.LabelStroke = Chart.TextBrush;
      yAxis.LabelStroke = Chart.TextBrush;

      // X settings style the category axis and Y settings the value axis, even when IsHorizontal swaps which
      // physical axis each one is.
      Axis categoryAxis = this.IsHorizontal() ? yAxis : xAxis;
      Axis valueAxis = this.IsHorizontal() ? xAxis : yAxis;

      IxvoTran.Spreadsheet.Wpf.Charts.AxisSettings xSettings = Chart.XAxisSettings;
      IxvoTran.Spreadsheet.Wpf.Charts.AxisSettings ySettings = Chart.YAxisSettings;

      // Without a title, the axis gets an empty string and its title font is left as it was.
      if (xSettings.Title != null)
      {
        categoryAxis.Title = xSettings.Title;
        categoryAxis.TitleFontFamily = new FontFamily(xSettings.TitleFontName ?? Chart.FontName);
        categoryAxis.TitleFontSize = (xSettings.TitleFontSize ?? Chart.FontSize).SZ();
        bool bold = xSettings.TitleFontBold ?? Chart.FontBold;
        categoryAxis.TitleFontWeight = bold ? FontWeights.Bold : FontWeights.Normal;
        bool italic = xSettings.TitleFontItalic ?? Chart.FontItalic;
        categoryAxis.TitleFontStyle = italic ? FontStyles.Italic : FontStyles.Normal;
      }
      else
        categoryAxis.Title = "";
      // Tick is 4 when major ticks are shown and 0 otherwise.
      categoryAxis.Tick = xSettings.ShowMajorTicks ? 4 : 0;

      categoryAxis.LabelFontFamily = new FontFamily(Chart.FontName);
      categoryAxis.LabelFontSize = Chart.FontSize.SZ();

      if (ySettings.Title != null)
      {
        valueAxis.Title = ySettings.Title;
        valueAxis.TitleFontFamily = new FontFamily(ySettings.TitleFontName ?? Chart.FontName);
        valueAxis.TitleFontSize = (ySettings.TitleFontSize ?? Chart.FontSize).SZ();
        bool bold = ySettings.TitleFontBold ?? Chart.FontBold;
        valueAxis.TitleFontWeight = bold ? FontWeights.Bold : FontWeights.Normal;
        bool italic = ySettings.TitleFontItalic ?? Chart.FontItalic;
        valueAxis.TitleFontStyle = italic ? FontStyles.Italic : FontStyles.Normal;
      }
      else
        valueAxis.Title = "";
      valueAxis.Tick = ySettings.ShowMajorTicks ? 4 : 0;

      valueAxis.LabelFontFamily = new FontFamily(Chart.FontName);
      valueAxis.LabelFontSize = Chart.FontSize.SZ();

      // The grid type follows the X and Y settings flags, not the physical axes: both set gives
      // Crossed, only X gives Vertical, and only Y gives Horizontal.
      if (Chart.XAxisSettings.ShowMajorGridLines && Chart.YAxisSettings.ShowMajorGridLines)
        chart.GridType = GridType.Crossed;
      else if (Chart.XAxisSettings.ShowMajorGridLines)
        chart.GridType = GridType.Vertical;
      else if (Chart.YAxisSettings.ShowMajorGridLines)
        chart.GridType = GridType.Horizontal;
      else
        chart.GridType = GridType.None;

      // Grid fills hold the model fill brush when one is set, followed by Transparent, so the list
      // has one or two entries.
      chart.GridFills = new List<Brush>();
      if (Chart.GridFillBrush != null)
        chart.GridFills.Add(Chart.GridFillBrush);
      chart.GridFills.Add(Brushes.Transparent);

      // Stroke brush and thickness are set only when some grid lines show. The thickness keeps its
      // previous value when GridLineSize is null.
      if (chart.GridType != GridType.None)
      {
        chart.GridStrokes = new List<Brush>() { Chart.GridLineBrush };
        if (Chart.GridLineSize != null)
          chart.GridStrokeThickness = Chart.GridLineSize.V();
      }
    }

    /// <summary>
    /// Finds the ChartType enum member named by the current type and reports whether it carries
    /// PercentStackedAttribute. The reflection lookup runs on every call.
    /// </summary>
    private bool IsPercentStacked()
    {
      Type type = typeof(ChartType);
      System.Reflection.MemberInfo[] memInfo = type.GetMember(Chart.Type.ToString());
      object[] attributes = memInfo[0].GetCustomAttributes(typeof(PercentStackedAttribute),
        false);
      return attributes.Length > 0;
    }

    /// <summary>
    /// Multiplies each category's values in every series by 100 / total, where total is the sum of
    /// magnitudes, so the magnitudes in a category add up to 100. For example, 30 and -10 give
    /// total 40 and factor 2.5, which yields 75 and -25.
    /// </summary>
    private void ScaleToPercent(IxvoTran.Charting.Wpf.Chart chart)
    {
      for (int i = 0; i < this.categoryCount; i++)
      {
        double total = this.totals[i];
        // A category whose total is within TGZ.O of zero is left unscaled rather than divided by
        // it.
        if (Math.Abs(total) < TGZ.O)
          continue;

        double factor = 100 / total;

        foreach (AxesSeries series in chart.Series)
        {
          var data = this.IsHorizontal() ? series.XData : series.YData;
          // A shorter series has no entry for this category and is skipped.
          if (data.Count > i)
            data[i] *= factor;
        }
      }

      // negativeTotals takes the same factor, or 0 where K() holds for the total, so -10 above
      // becomes -25. Setting totals to 100 makes the pie-type range pass work in percentages.
      for (int i = 0; i < this.negativeTotals.Length; i++)
        this.negativeTotals[i] *= this.totals[i].K() ? 0 : 100 / this.totals[i];
      for (int i = 0; i < this.totals.Length; i++)
        this.totals[i] = 100;
    }

    /// <summary>
    /// Picks a round step from the data range, then sets the axis min, max, interval and label
    /// format. Each non-null setting overrides its computed value.
    /// </summary>
    private static void SetupValueAxis(Axis axis, double min, double max,
      IxvoTran.Spreadsheet.Wpf.Charts.AxisSettings settings, bool percent)
    {
      // The computed range always includes zero before any settings override.
      if (min > 0)
        min = 0;

      if (max < 0)
        max = 0;

      if (settings.Minimum != null)
        min = settings.Minimum.Value;
      if (settings.Maximum != null)
        max = settings.Maximum.Value;

      // The step starts from the larger magnitude of the two ends.
      double interval = Math.Max(max, Math.Abs(min));

      // find better fitting interval
      if (interval < 10 || (min < 0 && max > 0))
        interval /= 5;
      else
        interval /= 10;
        
      
      // The step is rounded to 4 decimals and then normalised into the 1 to 10 range while the
      // power of ten is counted. A step not above TGZ.O skips normalisation and ends up as 2.
      interval = Math.Round(interval, 4);
      int exponent = 0;
      // Example with max 87 and min 0: the step is 87 / 10 = 8.7, already in range, so the
      // exponent is 0 and it snaps to 10. With max 3 and min 0, 3 / 5 = 0.6 scales to 6 with
      // exponent -1 and snaps to 10 × 0.1 = 1.
      if (Math.Abs(interval) > TGZ.O)
      {
        if (interval < 1)
        {
          while (interval < 1)
          {
            interval *= 10;
            exponent--;
          }
        }
        else
        {
          while (interval > 10)
          {
            interval /= 10;
            exponent++;
          }
        }
      }
      
      
      // The normalised mantissa snaps up to 2, 5 or 10.
      if (interval <= 2)
        interval = 2;
      else if (interval <= 5)
        interval = 5;
      else
        interval = 10;
        

      interval *= Math.Pow(10, (double)exponent);


      if (settings.Minimum == null)
      {
        // Percent mode keeps the zero-including ends unchanged. Otherwise QXZ.P and the step set
        // each end, and an end closer than a third of a step to the data is pushed one more step
        // away from zero.
        if (percent)
        {
          axis.MinValue = min;
        }
        else
        {
          axis.MinValue = QXZ.P(Math.Abs(min), interval, 0) * Math.Sign(min);
          if (Math.Abs(min - axis.MinValue) < interval / 3)
            axis.MinValue += interval * Math.Sign(axis.MinValue);
        }
      }
      else
      {
        axis.MinValue = settings.Minimum.Value;
      }

      if (settings.Maximum == null)
      {
        if (percent)
        {
          axis.MaxValue = max;
        }
        else
        {
          axis.MaxValue = QXZ.P(max, interval, 0);
          if (Math.Abs(max - axis.MaxValue) < interval / 3)
            axis.MaxValue += interval;
        }
      }
      else
      {
        axis.MaxValue = settings.Maximum.Value;
      }

      // A MajorUnit setting replaces the computed step, both for the axis interval and for
      // choosing the label format.
      if (settings.MajorUnit == null)
      {
        axis.Interval = interval;
      }
      else
      {
        axis.Interval = settings.MajorUnit.Value;
      }

      var unit = interval;
      if (settings.MajorUnit != null)
        unit = settings.MajorUnit.Value;

      // Fractional and whole steps use different label formats, and each has a percent variant.
      bool fractional = Math.Abs(unit - Math.Floor(unit)) > TGZ.O;
      if (fractional)
      {
        if (percent)
          axis.LabelFormat = ERZ.U(15150);
        else
          axis.LabelFormat = ERZ.U(15165);
      }
      else
      {
        if (percent)
          axis.LabelFormat = ERZ.U(15174);
        else
          axis.LabelFormat = ERZ.U(12798);
      }

      axis.LabelType = LabelType.Series;
    }

    /// <summary>
    /// The first pass finds the longest value series to size the arrays. The second pass adds each
    /// value's magnitude to totals and each negative value to negativeTotals. For example, 30 and
    /// -10 in category 0 give total 40 and negative -10.
    /// </summary>
    private void ComputeTotals(IxvoTran.Charting.Wpf.Chart chart)
    {
      foreach (AxesSeries series in chart.Series)
      {
        // Writing !IsHorizontal ? Y : X selects the same collection as the second loop does.
        var data = !this.IsHorizontal() ? series.YData : series.XData;
        this.categoryCount = Math.Max(this.categoryCount, data.Count);
      }

      this.totals = new double[this.categoryCount];
      this.negativeTotals = new double[this.categoryCount];

      foreach (AxesSeries series in chart.Series)
      {
        var data = this.IsHorizontal() ? series.XData : series.YData;
        for (int i = 0; i < data.Count; i++)
        {
          double value = data[i];
          this.totals[i] += Math.Abs(value);
          if (value < 0)
            this.negativeTotals[i] += value;
        }
      }
    }

  }
}
