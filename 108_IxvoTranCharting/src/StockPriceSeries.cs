using System;
using System.Collections.Generic;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Displays a simple series of stock prices.
    /// </summary>
    public class StockPriceSeries : Series
    {
        private string title;
        private IList<StockPrice> values;
        private DateTimeFormat dateTimeFormat;
        private string customDateTimeFormat;

        private string prefix;
        private string suffix;

        private LabelKinds supported = LabelKinds.XAxisLabel;

        /// <summary>
        /// Constructs a new instance of the <see cref="StockPriceSeries"/> class.
        /// </summary>
        /// <param name="values">List of stock price data.</param>
        public StockPriceSeries(IList<StockPrice> values)
        {
            this.values = values;
        }

        /// <summary>
        /// Dimension 0 is the record index rather than the date, so points are evenly spaced
        /// whatever the dates are; 1 to 4 are open, close, low and high, and any other dimension
        /// gives 0.
        /// </summary>
        public double GetValue(int index, int dimension)
        {
            if (dimension == 0)
                return index;
            
            if (dimension == 1)
                return values[index].Open;

            if (dimension == 2)
                return values[index].Close;

            if (dimension == 3)
                return values[index].Low;

            if (dimension == 4)
                return values[index].High;

            return 0;
        }

        /// <summary>
        /// Only x axis labels carry text, the formatted date; every other kind is an empty string.
        /// Prefix and suffix are not applied here.
        /// </summary>
        public string GetLabel(int index, LabelKinds kind)
        {
            if (kind == LabelKinds.XAxisLabel)
            {
                return ChartGeometry.FormatDateTime(values[index].Date.Ticks, DateTimeFormat,
                    CustomDateTimeFormat, "", "");
            }

            return string.Empty;
        }

        public bool IsEmphasized(int index)
        {
            return false;
        }

        /// <summary>
        /// Only dimension 0, the index, is reported as sorted; prices can come in any order.
        /// </summary>
        public bool IsSorted(int dimension)
        {
            return dimension == 0;
        }

        /// <summary>Gets the number of data points in the series.</summary>
        public int Size { get { return values.Count; } }

        public int Dimensions { get { return 5; } }

        /// <summary>
        /// Gets or sets the kind of labels contained in the series.
        /// The default value is XAxisLabel.
        /// </summary>
        public LabelKinds SupportedLabels
        {
            get { return supported; }
            set { supported = value; }
        }

        /// <summary>
        /// Series of stock price data.
        /// </summary>
        public IList<StockPrice> Values
        {
            get { return values; }
            set
            {
                if (values == value)
                    return;

                values = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Text of the series title that is displayed in the legend.
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Gets or sets the x axis label format that is displayed for this series.
        /// </summary>
        public DateTimeFormat DateTimeFormat
        {
            get { return dateTimeFormat; }
            set
            {
                if (dateTimeFormat == value)
                    return;

                dateTimeFormat = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Gets or sets the format string that describes how the time part of x data of this series is formatted.
        /// </summary>
        public string CustomDateTimeFormat
        {
            get { return customDateTimeFormat; }
            set
            {
                if (customDateTimeFormat == value)
                    return;

                customDateTimeFormat = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Gets or sets the prefix that is added before each label.
        /// </summary>
        public string LabelPrefix
        {
            get { return prefix; }
            set
            {
                if (prefix == value)
                    return;

                prefix = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Gets or sets the suffix that is added after each label.
        /// </summary>
        public string LabelSuffix
        {
            get { return suffix; }
            set
            {
                if (suffix == value)
                    return;

                suffix = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// Occurs when any data series is changed.
        /// </summary>
        public event EventHandler DataChanged;

        /// <summary>
        /// Invokes the DataChanged event.
        /// </summary>
        protected virtual void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Represents a single stock price record.
    /// </summary>
    public class StockPrice
    {
        private double open;
        private double close;
        private double low;
        private double high;
        private DateTime date;

        /// <summary>
        /// Initializes a new instance of the <see cref="StockPrice"/> class.
        /// </summary>
        /// <param name="open">Open stock price.</param>
        /// <param name="close">Close stock price.</param>
        /// <param name="low">Lowest stock price in the time span.</param>
        /// <param name="high">Highest stock price in the time span.</param>
        public StockPrice(double open, double close, double low, double high)
            : this(open, close, low, high, new DateTime())
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="StockPrice"/> class.
        /// </summary>
        /// <param name="open">Open stock price.</param>
        /// <param name="close">Close stock price.</param>
        /// <param name="low">Lowest stock price in the time span.</param>
        /// <param name="high">Highest stock price in the time span.</param>
        /// <param name="date">Base date.</param>
        public StockPrice(double open, double close, double low, double high, DateTime date)
        {
            Open = open;
            Close = close;
            Low = low;
            High = high;
            Date = date;
        }

        /// <summary>
        /// Gets or sets the open price.
        /// </summary>
        /// <value>The open price.</value>
        public double Open
        {
            get { return open; }
            set { open = value; }
        }

        /// <summary>
        /// Gets or sets the close price.
        /// </summary>
        /// <value>The close price.</value>
        public double Close
        {
            get { return close; }
            set { close = value; }
        }

        /// <summary>
        /// Gets or sets the lowest stock price.
        /// </summary>
        /// <value>The low price.</value>
        public double Low
        {
            get { return low; }
            set { low = value; }
        }

        /// <summary>
        /// Gets or sets the highest stock price.
        /// </summary>
        /// <value>The high price.</value>
        public double High
        {
            get { return high; }
            set { high = value; }
        }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }
    }
}
