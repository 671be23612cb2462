// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Charts
{
    /// <summary>
    /// A chart: one diagram of series, drawn by nothing here (the WPF base draws the control alone).
    /// </summary>
    public class ChartControl : Control
    {
        public static readonly DependencyProperty DiagramProperty = DependencyProperty.Register(nameof(Diagram), typeof(Diagram), typeof(ChartControl));
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(nameof(SelectionMode), typeof(ElementSelectionMode), typeof(ChartControl));
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(nameof(SelectedItems), typeof(IList), typeof(ChartControl));
        public static readonly DependencyProperty PaletteProperty = DependencyProperty.Register(nameof(Palette), typeof(Palette), typeof(ChartControl));
        public Diagram Diagram { get => (Diagram)GetValue(DiagramProperty); set => SetValue(DiagramProperty, value); }
        public ElementSelectionMode SelectionMode { get => (ElementSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public IList SelectedItems { get => (IList)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }
        public Palette Palette { get => (Palette)GetValue(PaletteProperty); set => SetValue(PaletteProperty, value); }

        public event CustomDrawSeriesPointEventHandler CustomDrawSeriesPoint;
        public event CustomDrawCrosshairEventHandler CustomDrawCrosshair;
    }

    public enum ElementSelectionMode { None, Single, Multiple, Extended }

    public enum ScaleType { Auto, Qualitative, Numerical, DateTime, TimeSpan }

    public abstract class ChartElement : FrameworkContentElement { }

    public class SeriesCollection : ObservableCollection<Series>
    {
        public void BeginInit() { }
        public void EndInit() { }
        public void AddRange(IEnumerable<Series> series) { foreach (var s in series) Add(s); }
    }

    public abstract class Diagram : ChartElement
    {
        public SeriesCollection Series { get; } = new SeriesCollection();
    }

    public abstract class Diagram2D : Diagram { }

    public class SimpleDiagram2D : Diagram2D { }

    public class XYDiagram2D : Diagram2D
    {
        public static readonly DependencyProperty AxisXProperty = DependencyProperty.Register(nameof(AxisX), typeof(AxisX2D), typeof(XYDiagram2D));
        public static readonly DependencyProperty AxisYProperty = DependencyProperty.Register(nameof(AxisY), typeof(AxisY2D), typeof(XYDiagram2D));
        public static readonly DependencyProperty SeriesAxisYProperty = DependencyProperty.RegisterAttached("SeriesAxisY", typeof(SecondaryAxisY2D), typeof(XYDiagram2D));
        public AxisX2D AxisX { get => (AxisX2D)GetValue(AxisXProperty); set => SetValue(AxisXProperty, value); }
        public AxisY2D AxisY { get => (AxisY2D)GetValue(AxisYProperty); set => SetValue(AxisYProperty, value); }
        public AxisX2D ActualAxisX => AxisX ?? (AxisX = new AxisX2D());
        public AxisY2D ActualAxisY => AxisY ?? (AxisY = new AxisY2D());
        public ObservableCollection<SecondaryAxisY2D> SecondaryAxesY { get; } = new ObservableCollection<SecondaryAxisY2D>();
        public static readonly DependencyProperty RotatedProperty = DependencyProperty.Register(nameof(Rotated), typeof(bool), typeof(XYDiagram2D));
        public bool Rotated { get => (bool)GetValue(RotatedProperty); set => SetValue(RotatedProperty, value); }
        public static void SetSeriesAxisY(XYSeries series, SecondaryAxisY2D axis) => series.SetValue(SeriesAxisYProperty, axis);
        public static SecondaryAxisY2D GetSeriesAxisY(XYSeries series) => (SecondaryAxisY2D)series.GetValue(SeriesAxisYProperty);
    }

    public abstract class Series : ChartElement
    {
        public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register(nameof(DisplayName), typeof(string), typeof(Series));
        public static readonly DependencyProperty ArgumentDataMemberProperty = DependencyProperty.Register(nameof(ArgumentDataMember), typeof(string), typeof(Series));
        public static readonly DependencyProperty ArgumentScaleTypeProperty = DependencyProperty.Register(nameof(ArgumentScaleType), typeof(ScaleType), typeof(Series));
        public static readonly DependencyProperty ToolTipPointPatternProperty = DependencyProperty.Register(nameof(ToolTipPointPattern), typeof(string), typeof(Series));
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(nameof(Label), typeof(SeriesLabel), typeof(Series));
        public static readonly DependencyProperty LegendTextPatternProperty = DependencyProperty.Register(nameof(LegendTextPattern), typeof(string), typeof(Series));
        public string LegendTextPattern { get => (string)GetValue(LegendTextPatternProperty); set => SetValue(LegendTextPatternProperty, value); }
        public string DisplayName { get => (string)GetValue(DisplayNameProperty); set => SetValue(DisplayNameProperty, value); }
        public string ArgumentDataMember { get => (string)GetValue(ArgumentDataMemberProperty); set => SetValue(ArgumentDataMemberProperty, value); }
        public ScaleType ArgumentScaleType { get => (ScaleType)GetValue(ArgumentScaleTypeProperty); set => SetValue(ArgumentScaleTypeProperty, value); }
        public string ToolTipPointPattern { get => (string)GetValue(ToolTipPointPatternProperty); set => SetValue(ToolTipPointPatternProperty, value); }
        public SeriesLabel Label { get => (SeriesLabel)GetValue(LabelProperty) ?? (Label = new SeriesLabel()); set => SetValue(LabelProperty, value); }
        public ObservableCollection<SeriesPoint> Points { get; } = new ObservableCollection<SeriesPoint>();
        public ObservableCollection<Title> Titles { get; } = new ObservableCollection<Title>();

        /// <summary>
        /// The argument scale in use: the one set, or on Auto the kind of the first point's argument.
        /// </summary>
        public ScaleType ActualArgumentScaleType
        {
            get
            {
                if (ArgumentScaleType != ScaleType.Auto || Points.Count == 0) return ArgumentScaleType == ScaleType.Auto ? ScaleType.Qualitative : ArgumentScaleType;
                var p = Points[0];
                return p.DateTimeArgument != null ? ScaleType.DateTime : p.NumericalArgument != null ? ScaleType.Numerical : ScaleType.Qualitative;
            }
        }
    }

    public class SeriesLabel : ChartElement
    {
        public static readonly DependencyProperty TextPatternProperty = DependencyProperty.Register(nameof(TextPattern), typeof(string), typeof(SeriesLabel));
        public string TextPattern { get => (string)GetValue(TextPatternProperty); set => SetValue(TextPatternProperty, value); }
    }

    public abstract class XYSeries : Series { }

    public abstract class XYSeries2D : XYSeries
    {
        public static readonly DependencyProperty CrosshairLabelPatternProperty = DependencyProperty.Register(nameof(CrosshairLabelPattern), typeof(string), typeof(XYSeries2D));
        public string CrosshairLabelPattern { get => (string)GetValue(CrosshairLabelPatternProperty); set => SetValue(CrosshairLabelPatternProperty, value); }
    }

    public class BarSeries2D : XYSeries2D { }

    public class BarSideBySideSeries2D : BarSeries2D { }
    public class BarStackedSeries2D : BarSeries2D { }
    public class BarFullStackedSeries2D : BarStackedSeries2D { }
    public class AreaSeries2D : XYSeries2D { }
    public class AreaStackedSeries2D : AreaSeries2D { }
    public class AreaFullStackedSeries2D : AreaStackedSeries2D { }
    public class SplineAreaSeries2D : AreaSeries2D { }
    public class SplineAreaStackedSeries2D : AreaStackedSeries2D { }
    public class SplineAreaFullStackedSeries2D : AreaFullStackedSeries2D { }
    public class AreaStepSeries2D : AreaSeries2D { }
    public class LineSeries2D : XYSeries2D { }
    public class SplineSeries2D : LineSeries2D { }
    public class LineStepSeries2D : LineSeries2D { }
    public class PointSeries2D : XYSeries2D { }

    /// <summary>
    /// Points drawn as bubbles whose size follows each point's weight, between MinSize and MaxSize.
    /// </summary>
    public class BubbleSeries2D : XYSeries2D
    {
        public static readonly DependencyProperty MaxSizeProperty = DependencyProperty.Register(nameof(MaxSize), typeof(double), typeof(BubbleSeries2D), new PropertyMetadata(0.9));
        public static readonly DependencyProperty MinSizeProperty = DependencyProperty.Register(nameof(MinSize), typeof(double), typeof(BubbleSeries2D), new PropertyMetadata(0.3));
        public static readonly DependencyProperty WeightProperty = DependencyProperty.RegisterAttached("Weight", typeof(double), typeof(BubbleSeries2D));
        public double MaxSize { get => (double)GetValue(MaxSizeProperty); set => SetValue(MaxSizeProperty, value); }
        public double MinSize { get => (double)GetValue(MinSizeProperty); set => SetValue(MinSizeProperty, value); }
        public static void SetWeight(SeriesPoint point, double value) => point.SetValue(WeightProperty, value);
        public static double GetWeight(SeriesPoint point) => (double)point.GetValue(WeightProperty);
    }

    /// <summary>
    /// Stock and candle series: each point carries its low, high, open and close values.
    /// </summary>
    public class FinancialSeries2D : XYSeries2D
    {
        public static readonly DependencyProperty LowValueProperty = DependencyProperty.RegisterAttached("LowValue", typeof(double), typeof(FinancialSeries2D));
        public static readonly DependencyProperty HighValueProperty = DependencyProperty.RegisterAttached("HighValue", typeof(double), typeof(FinancialSeries2D));
        public static readonly DependencyProperty OpenValueProperty = DependencyProperty.RegisterAttached("OpenValue", typeof(double), typeof(FinancialSeries2D));
        public static readonly DependencyProperty CloseValueProperty = DependencyProperty.RegisterAttached("CloseValue", typeof(double), typeof(FinancialSeries2D));
        public static void SetLowValue(SeriesPoint point, double value) => point.SetValue(LowValueProperty, value);
        public static void SetHighValue(SeriesPoint point, double value) => point.SetValue(HighValueProperty, value);
        public static void SetOpenValue(SeriesPoint point, double value) => point.SetValue(OpenValueProperty, value);
        public static void SetCloseValue(SeriesPoint point, double value) => point.SetValue(CloseValueProperty, value);
    }

    public class StockSeries2D : FinancialSeries2D { }
    public class CandleStickSeries2D : FinancialSeries2D { }

    /// <summary>
    /// A pie; a hole radius above zero makes it a donut.
    /// </summary>
    public class PieSeries2D : Series
    {
        public static readonly DependencyProperty HoleRadiusPercentProperty = DependencyProperty.Register(nameof(HoleRadiusPercent), typeof(double), typeof(PieSeries2D));
        public double HoleRadiusPercent { get => (double)GetValue(HoleRadiusPercentProperty); set => SetValue(HoleRadiusPercentProperty, value); }
    }

    public class NestedDonutSeries2D : PieSeries2D { }

    public class FunnelSeries2D : Series { }

    /// <summary>
    /// One point: its argument (text, number or date) and value.
    /// </summary>
    public class SeriesPoint : ChartElement
    {
        public SeriesPoint() { }
        public SeriesPoint(string argument, double value) { Argument = argument; Value = value; }
        public SeriesPoint(double argument, double value) : this(argument.ToString(), value) => NumericalArgument = argument;
        public SeriesPoint(DateTime argument, double value) : this(argument.ToString(), value) => DateTimeArgument = argument;
        public string Argument { get; set; }
        public string ActualArgument => Argument;
        public double? NumericalArgument { get; }
        public DateTime? DateTimeArgument { get; }
        public double Value { get; set; }
        public object ToolTipHint { get; set; }
    }

    public abstract class Axis2D : ChartElement
    {
        public static readonly DependencyProperty ReverseProperty = DependencyProperty.Register(nameof(Reverse), typeof(bool), typeof(Axis2D));
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(nameof(Label), typeof(AxisLabel), typeof(Axis2D));
        public static readonly DependencyProperty WholeRangeProperty = DependencyProperty.Register(nameof(WholeRange), typeof(Range), typeof(Axis2D));
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(AxisTitle), typeof(Axis2D));
        public bool Reverse { get => (bool)GetValue(ReverseProperty); set => SetValue(ReverseProperty, value); }
        public AxisLabel Label { get => (AxisLabel)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public Range WholeRange { get => (Range)GetValue(WholeRangeProperty); set => SetValue(WholeRangeProperty, value); }
        public AxisTitle Title { get => (AxisTitle)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public Range ActualWholeRange => WholeRange ?? (WholeRange = new Range());
    }

    public class AxisX2D : Axis2D { }

    public class AxisY2D : Axis2D { }

    public class SecondaryAxisY2D : AxisY2D { }

    /// <summary>
    /// A title docked at one side of its chart element.
    /// </summary>
    public class Title : ContentControl
    {
        public static readonly DependencyProperty DockProperty = DependencyProperty.Register(nameof(Dock), typeof(Dock), typeof(Title));
        public Dock Dock { get => (Dock)GetValue(DockProperty); set => SetValue(DockProperty, value); }
    }

    public class AxisTitle : Title { }

    public class AxisLabel : ChartElement
    {
        public static readonly DependencyProperty TextPatternProperty = DependencyProperty.Register(nameof(TextPattern), typeof(string), typeof(AxisLabel));
        public string TextPattern { get => (string)GetValue(TextPatternProperty); set => SetValue(TextPatternProperty, value); }
    }

    /// <summary>
    /// An axis range: automatic, or between a minimum and a maximum.
    /// </summary>
    public class Range : ChartElement
    {
        public object MinValue { get; private set; }
        public object MaxValue { get; private set; }
        public void SetAuto() { MinValue = null; MaxValue = null; }
        public void SetMinMaxValues(object minValue, object maxValue) { MinValue = minValue; MaxValue = maxValue; }
    }

    /// <summary>
    /// The colours a chart gives its series or points, in turn.
    /// </summary>
    public abstract class Palette : Collection<Color>
    {
        public virtual string PaletteName => GetType().Name;
    }

    public abstract class PredefinedPalette : Palette { }

    public delegate void CustomDrawSeriesPointEventHandler(object sender, CustomDrawSeriesPointEventArgs e);

    public class CustomDrawSeriesPointEventArgs : EventArgs
    {
        public Series Series { get; set; }
        public SeriesPoint SeriesPoint { get; set; }
        public string LegendText { get; set; }
        public string LabelText { get; set; }
        public DrawOptions DrawOptions { get; } = new DrawOptions();
    }

    public class DrawOptions
    {
        public Color Color { get; set; }
    }

    public delegate void CustomDrawCrosshairEventHandler(object sender, CustomDrawCrosshairEventArgs e);

    public class CustomDrawCrosshairEventArgs : EventArgs
    {
        public List<CrosshairElementGroup> CrosshairElementGroups { get; } = new List<CrosshairElementGroup>();
        public bool Handled { get; set; }
    }

    public class CrosshairElementGroup
    {
        public CrosshairGroupHeaderElement HeaderElement { get; } = new CrosshairGroupHeaderElement();
        public List<CrosshairElement> CrosshairElements { get; } = new List<CrosshairElement>();
    }

    public class CrosshairGroupHeaderElement
    {
        public string Text { get; set; }
    }

    public class CrosshairElement
    {
        public Series Series { get; set; }
        public SeriesPoint SeriesPoint { get; set; }
        public CrosshairLabelElement LabelElement { get; } = new CrosshairLabelElement();
    }

    public class CrosshairLabelElement
    {
        public string Text { get; set; }
    }
}
