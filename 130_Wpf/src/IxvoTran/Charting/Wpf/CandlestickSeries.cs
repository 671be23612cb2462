using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// Represents a candlestick series.
    /// </summary>
    public class CandlestickSeries : AxesSeries
    {
        #region Fields

        /// <summary>
        /// Identifies the Values dependency property.
        /// </summary>
        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.Register(
                "Values",
                typeof(IList<StockPrice>),
                typeof(CandlestickSeries),
                new PropertyMetadata(null, OnDataPropertyChanged));

        /// <summary>
        /// Identifies the CandleWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty CandleWidthProperty =
            DependencyProperty.Register(
                "CandleWidth",
                typeof(double),
                typeof(CandlestickSeries),
                new PropertyMetadata(20.0, OnDataPropertyChanged));

        /// <summary>
        /// The TopLabels dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLabelsProperty =
            DependencyProperty.Register(
                "TopLabels",
                typeof(IList),
                typeof(CandlestickSeries),
                new PropertyMetadata(new ArrayList(), OnDataPropertyChanged));

        /// <summary>
        /// The TopLabelType dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLabelTypeProperty =
            DependencyProperty.Register(
                "TopLabelType",
                typeof(LabelType),
                typeof(CandlestickSeries),
                new PropertyMetadata(LabelType.Empty, OnDataPropertyChanged));

        /// <summary>
        /// The TopLabelOffset dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLabelOffsetProperty =
            DependencyProperty.Register(
                "TopLabelOffset",
                typeof(double),
                typeof(CandlestickSeries),
                new PropertyMetadata(5.0, OnDataPropertyChanged));

        /// <summary>
        /// The InnerLabel dependency property.
        /// </summary>
        public static readonly DependencyProperty InnerLabelsProperty =
            DependencyProperty.Register(
                "InnerLabels",
                typeof(IList),
                typeof(CandlestickSeries),
                new PropertyMetadata(new ArrayList(), OnDataPropertyChanged));

        /// <summary>
        /// The InnerLabelType dependency property.
        /// </summary>
        public static readonly DependencyProperty InnerLabelTypeProperty =
            DependencyProperty.Register(
                "InnerLabelType",
                typeof(LabelType),
                typeof(CandlestickSeries),
                new PropertyMetadata(LabelType.Empty, OnDataPropertyChanged));

        /// <summary>
        /// The TopLabelPath dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLabelPathProperty =
            DependencyProperty.Register(
                "TopLabelPath",
                typeof(string),
                typeof(CandlestickSeries),
                new PropertyMetadata(string.Empty, OnDataPropertyChanged));

        /// <summary>
        /// The InnerLabelPath dependency property.
        /// </summary>
        public static readonly DependencyProperty InnerLabelPathProperty =
            DependencyProperty.Register(
                "InnerLabelPath",
                typeof(string),
                typeof(CandlestickSeries),
                new PropertyMetadata(string.Empty, OnDataPropertyChanged));

        /// <summary>
        /// The TopLabelFormatProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLabelFormatProperty =
            DependencyProperty.Register(
                "TopLabelFormat",
                typeof(string),
                typeof(CandlestickSeries),
                new PropertyMetadata("{0:#.00}", OnDataPropertyChanged));

        /// <summary>
        /// The InnerLabelFormat dependency property.
        /// </summary>
        public static readonly DependencyProperty InnerLabelFormatProperty =
            DependencyProperty.Register(
                "InnerLabelFormat",
                typeof(string),
                typeof(CandlestickSeries),
                new PropertyMetadata("{0:#.00}", OnDataPropertyChanged));

        /// <summary>
        /// The DateFormat dependency property.
        /// </summary>
        public static readonly DependencyProperty DateFormatProperty =
            DependencyProperty.Register(
                "DateFormat",
                typeof(string),
                typeof(CandlestickSeries),
                new PropertyMetadata("MM.dd.yy", OnDataPropertyChanged));

        /// <summary>
        /// The FallingPriceBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty FallingPriceBrushProperty =
            DependencyProperty.Register(
                "FallingPriceBrush",
                typeof(Brush),
                typeof(CandlestickSeries),
                new PropertyMetadata(Brushes.OrangeRed, OnDataPropertyChanged));

        /// <summary>
        /// The RisingPriceBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty RisingPriceBrushProperty =
            DependencyProperty.Register(
                "RisingPriceBrush",
                typeof(Brush),
                typeof(CandlestickSeries),
                new PropertyMetadata(Brushes.LawnGreen, OnDataPropertyChanged));

        /// <summary>
        /// Holds bar shapes rendered by this series.
        /// </summary>
        internal List<CandleVisual> renderedCandles =
            new List<CandleVisual>();

        /// <summary>
        /// Holds top label strings of the current values in the series.
        /// </summary>
        internal List<string> topLabelTexts;

        /// <summary>
        /// Holds inner label strings for the current values in the series.
        /// </summary>
        internal List<string> innerLabelTexts;

        /// <summary>
        /// Holds top labels rendered by this series.
        /// </summary>
        internal List<TextBlock> topLabelBlocks;

        /// <summary>
        /// Holds inner labels rendered by this series.
        /// </summary>
        internal List<TextBlock> innerLabelBlocks;

        /// <summary>
        /// Holds the elements of the candles.
        /// </summary>
        internal CandlestickElementCollection candleElements = new CandlestickElementCollection();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CandlestickSeries class with the specified axes.
        /// </summary>
        /// <param name="xAxis">A reference to the x axis.</param>
        /// <param name="yAxis">A reference to the y axis.</param>
        public CandlestickSeries(Axis xAxis, Axis yAxis)
            : base(xAxis, yAxis)
        {
            this.innerLabelBlocks = new List<TextBlock>();
            this.topLabelBlocks = new List<TextBlock>();
            this.topLabelTexts = new List<string>();
            this.innerLabelTexts = new List<string>();
            this.SetCurrentValue(TopLabelsProperty, new ArrayList());
            this.SetCurrentValue(InnerLabelsProperty, new ArrayList());
        }

        /// <summary>
        /// Constructs a candlestick series.
        /// </summary>
        public CandlestickSeries()
        {
            this.innerLabelBlocks = new List<TextBlock>();
            this.topLabelBlocks = new List<TextBlock>();
            this.topLabelTexts = new List<string>();
            this.innerLabelTexts = new List<string>();
            this.SetCurrentValue(TopLabelsProperty, new ArrayList());
            this.SetCurrentValue(InnerLabelsProperty, new ArrayList());
        }
        #endregion

        #region Methods

        /// <summary>
        /// Fills innerLabelTexts with one string per entry of Values, or one per entry of
        /// InnerLabels for CustomText. The barType argument is never read here. Any other label
        /// type leaves the list empty, because it is cleared first.
        /// </summary>
        internal void BuildInnerLabels(BarType barType)
        {
            // Cleared first so repeated builds replace the old texts instead of appending to them;
            // the list keeps its identity for anything already holding it.
            this.innerLabelTexts.Clear();

            // ChartData, Percents and None all produce the same price-based text. Percents is not
            // computed as a percentage, and None still yields one label per price.
            if (this.InnerLabelType == LabelType.ChartData ||
                this.InnerLabelType == LabelType.Percents ||
                this.InnerLabelType == LabelType.None)
            {
                // Throws if Values is null, which is its registered default, so a series with
                // labels of these types needs Values set before building.
                foreach (StockPrice sp in this.Values)
                {
                    // Format arguments are indexed as {0}=Open, {1}=Close, {2}=Low, {3}=High,
                    // {4}=formatted date. The default "{0:#.00}" shows only Open, e.g. 12.5 gives
                    // "12.50". Note that "#" drops a leading zero, so 0.5 gives ".50". An index
                    // above 4 in the format throws FormatException.
                    this.innerLabelTexts.Add(
                        string.Format(
                        this.InnerLabelFormat,
                        sp.Open,
                        sp.Close,
                        sp.Low,
                        sp.High,
                        sp.Date.ToString(this.DateFormat)));
                }
            }
            else if (this.InnerLabelType == LabelType.CustomText)
            {
                // One text per custom item, in list order. Their count is not matched to Values,
                // so it may differ from the number of candles. A null item throws on ToString.
                foreach (object obj in this.InnerLabels)
                    this.innerLabelTexts.Add(obj.ToString());
            }
        }

        /// <summary>
        /// Same rules as BuildInnerLabels, but driven by the Top* properties. The result goes into
        /// topLabelTexts.
        /// </summary>
        internal void BuildTopLabels(BarType barType)
        {
            // Cleared first so a rebuild replaces rather than appends.
            this.topLabelTexts.Clear();

            // Percents and None format the price data the same way ChartData does.
            if (this.TopLabelType == LabelType.ChartData ||
                this.TopLabelType == LabelType.Percents ||
                this.TopLabelType == LabelType.None)
            {
                // Values must be non-null here; its default is null.
                foreach (StockPrice sp in this.Values)
                {
                    // DateFormat is a DateTime custom format string. With the default "MM.dd.yy",
                    // the 5th of March 2024 formats as "03.05.24". The separators are literal in a
                    // custom format.
                    string date = sp.Date.ToString(this.DateFormat);

                    // The date is passed as the 5th argument, so it is reachable as {4} in
                    // TopLabelFormat.
                    this.topLabelTexts.Add(
                        string.Format(
                        this.TopLabelFormat,
                        sp.Open,
                        sp.Close,
                        sp.Low,
                        sp.High,
                        date));
                }
            }
            else if (this.TopLabelType == LabelType.CustomText)
            {
                // Custom labels are used as-is and are not checked against the number of prices.
                foreach (object obj in this.TopLabels)
                    this.topLabelTexts.Add(obj.ToString());
            }
        }

        #endregion

        #region Properties
        //---------------------------------------------------------

        /// <summary>
        /// Gets or sets the values to be represented by the series.
        /// </summary>
        public IList<StockPrice> Values
        {
            // Changing this property calls OnDataPropertyChanged. Changes inside the list itself
            // do not raise that callback.
            get { return (IList<StockPrice>)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        /// <summary>
        /// Sets the width of the series candlesticks.
        /// </summary>
        public double CandleWidth
        {
            // Default 20.0. Any change goes through OnDataPropertyChanged, like every property of
            // this series.
            get { return (double)GetValue(CandleWidthProperty); }
            set { SetValue(CandleWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the custom top labels.
        /// </summary>
        [Category("Appearance"),
        Description("The custom top labels."),
        TypeConverter(typeof(StringArrayConverter))]
        public IList TopLabels
        {
            // Each instance starts with its own ArrayList, assigned in the constructors.
            get { return (IList)GetValue(TopLabelsProperty); }
            set { SetValue(TopLabelsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of the top labels.
        /// </summary>
        [Category("Appearance"),
        Description("The type of the top labels.")]
        public LabelType TopLabelType
        {
            // Only CustomText reads TopLabels. ChartData, Percents and None format Values, and any
            // other value yields no top texts.
            get { return (LabelType)GetValue(TopLabelTypeProperty); }
            set { SetValue(TopLabelTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the top label offset.
        /// </summary>
        [Category("Appearance"),
        Description("The offset for the top labels.")]
        public double TopLabelOffset
        {
            // Default 5.0. This class does not read the value itself.
            get { return (double)GetValue(TopLabelOffsetProperty); }
            set { SetValue(TopLabelOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the custom inner labels.
        /// </summary>
        [Category("Appearance"),
        Description("The custom inner labels."),
        TypeConverter(typeof(StringArrayConverter))]
        public IList InnerLabels
        {
            // Each instance starts with its own list, as with TopLabels.
            get { return (IList)GetValue(InnerLabelsProperty); }
            set { SetValue(InnerLabelsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of the inner labels.
        /// </summary>
        [Category("Appearance"),
        Description("The type of the inner labels.")]
        public LabelType InnerLabelType
        {
            // Selects how BuildInnerLabels fills innerLabelTexts. The default, Empty, yields no
            // texts.
            get { return (LabelType)GetValue(InnerLabelTypeProperty); }
            set { SetValue(InnerLabelTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path used for retrieving top label values from the DataSource.
        /// </summary>
        [Category("Appearance"),
        Description("The path used for retrieving top label values from the DataSource.")]
        public string TopLabelPath
        {
            // This class does not read this property. The default is string.Empty.
            get { return (string)GetValue(TopLabelPathProperty); }
            set { SetValue(TopLabelPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path used for retrieving inner label values from the DataSource.
        /// </summary>
        [Category("Appearance"),
        Description("The path used for retrieving inner label values from the DataSource.")]
        public string InnerLabelPath
        {
            // This class does not read this property. The default is string.Empty.
            get { return (string)GetValue(InnerLabelPathProperty); }
            set { SetValue(InnerLabelPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the format of the top labels.
        /// </summary>
        public string TopLabelFormat
        {
            // A composite format string. It can use {0} through {4}: Open, Close, Low, High, date.
            get { return (string)GetValue(TopLabelFormatProperty); }
            set { SetValue(TopLabelFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the format of the inner labels.
        /// </summary>
        public string InnerLabelFormat
        {
            // A composite format string with the same argument order as TopLabelFormat.
            get { return (string)GetValue(InnerLabelFormatProperty); }
            set { SetValue(InnerLabelFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the date format used for the stock prices.
        /// </summary>
        public string DateFormat
        {
            // Applied by both label builders to StockPrice.Date before it is passed as {4}.
            get { return (string)GetValue(DateFormatProperty); }
            set { SetValue(DateFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the falling price brush for the candlestick series.
        /// </summary>
        public Brush FallingPriceBrush
        {
            // Default Brushes.OrangeRed, a frozen shared brush. Changes trigger
            // OnDataPropertyChanged.
            get { return (Brush)GetValue(FallingPriceBrushProperty); }
            set { SetValue(FallingPriceBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the raising price brush for the candlestick series.
        /// </summary>
        public Brush RisingPriceBrush
        {
            // Default Brushes.LawnGreen, a frozen shared brush.
            get { return (Brush)GetValue(RisingPriceBrushProperty); }
            set { SetValue(RisingPriceBrushProperty, value); }
        }
        #endregion
    }
}
