using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Represents a bubble series.
	/// </summary>
    [ToolboxItem(false)]
	public class BubbleSeries : AxesSeries
	{
		#region Public API
		/// <summary>
		/// Identifies the Labels dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelsProperty =
			DependencyProperty.Register(
				"Labels",
				typeof(IList),
				typeof(BubbleSeries),
				new PropertyMetadata(
					default(IList),
					new PropertyChangedCallback(ChartSeries.OnDataPropertyChanged)));
        /// <summary>
        /// Gets or sets the labels drawn at the data points of the series.
        /// </summary>
        [Category("Labels"),
        Description("The labels drawn at data points.")]
        public IList Labels
		{
			get
			{
				return (IList)GetValue(LabelsProperty);
			}
			set
			{
				SetValue(LabelsProperty, value);
			}
		}

        /// <summary>
        /// Identifies the LabelType dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelTypeProperty =
            DependencyProperty.Register(
                "LabelType",
                typeof(BubbleLabelType),
                typeof(BubbleSeries),
                new PropertyMetadata(
                    BubbleLabelType.Empty,
                    new PropertyChangedCallback(ChartSeries.OnDataPropertyChanged)));
        /// <summary>
        /// Gets or sets the type of labels drawn at the data points of the series.
        /// </summary>
        [Category("Labels"),
        Description("The type of labels.")]
        public BubbleLabelType LabelType
        {
            get
            {
                return (BubbleLabelType)(GetValue(LabelTypeProperty));
            }
            set
            {
                SetValue(LabelTypeProperty, value);
            }
        }

        /// <summary>
        /// Identifies the LabelPath dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelPathProperty =
            DependencyProperty.Register(
                "LabelPath",
                typeof(string),
                typeof(BubbleSeries),
                new PropertyMetadata(
                    string.Empty,
                    new PropertyChangedCallback(ChartSeries.OnDataPropertyChanged)));
        /// <summary>
        /// Gets or sets the path to a property of the DataSource, the series should use to extract custom labels.
        /// </summary>
        [Category("Labels"),
        Description("The path to the property of the DataSource used for retrieving custom labels.")]
        public string LabelPath
        {
            get
            {
                return (string)GetValue(LabelPathProperty);
            }
            set
            {
                SetValue(LabelPathProperty, value);
            }
        }

        /// <summary>
        /// Identifies the LabelPosition dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelPositionProperty =
            DependencyProperty.Register(
                "LabelPosition",
                typeof(VerticalAlignment),
                typeof(BubbleSeries),
                new PropertyMetadata(
                    VerticalAlignment.Stretch,
                    new PropertyChangedCallback(ChartSeries.OnDataPropertyChanged)));
        /// <summary>
        /// Gets or sets the vertical alignment of the labels relatively to their associated bubbles.
        /// </summary>
        [Category("Labels"),
        Description("The vertical alignment of the labels relatively to their associated bubbles.")]
        public VerticalAlignment LabelPosition
        {
            get
            {
                return (VerticalAlignment)GetValue(LabelPositionProperty);
            }
            set
            {
                SetValue(LabelPositionProperty, value);
            }
        }

        /// <summary>
        /// Identifies the SizeData dependency property.
        /// </summary>
        public static readonly DependencyProperty SizeDataProperty =
            DependencyProperty.Register(
                "SizeData",
                typeof(DoubleCollection),
                typeof(BubbleSeries),
                new PropertyMetadata(
                    default(DoubleCollection),
                    new PropertyChangedCallback(ChartSeries.OnDataPropertyChanged)));
        /// <summary>
        /// Gets or sets the relative sizes of the bubbles in the series.
        /// </summary>
        [Category("Data"),
        Description("The relative sizes of the bubbles in the series.")]
        public DoubleCollection SizeData
        {
            get
            {
                return (DoubleCollection)GetValue(SizeDataProperty);
            }
            set
            {
                SetValue(SizeDataProperty, value);
            }
        }
		#endregion

        /// <summary>
        /// Creates a new instance of the BubbleSeries class.
        /// </summary>
        /// <param name="xAxis">The X axis of the series.</param>
        /// <param name="yAxis">The Y axis of the series.</param>
        public BubbleSeries(Axis xAxis, Axis yAxis) : base(xAxis, yAxis)
        {
            // Both constructors must create the same working collections, because ResetSeriesData and
            // the chart use them without null checks.
            labelTexts = new List<string>();
            dataPoints = new List<Point>();
            sizedPoints = new List<Point>();
            shapePoints = new PointCollection();
            labelBlocks = new List<TextBlock>();
            state = default(BubbleState);
        }

        /// <summary>
        /// Creates a new instance of the BubbleSeries class.
        /// </summary>
        public BubbleSeries()
        {
            labelTexts = new List<string>();
            dataPoints = new List<Point>();
            sizedPoints = new List<Point>();
            shapePoints = new PointCollection();
            labelBlocks = new List<TextBlock>();
            state = default(BubbleState);
        }

		/// <summary>
		/// Empties the cached label and point data, keeping the list instances, so references held
		/// elsewhere stay valid.
		/// </summary>
		internal override void ResetSeriesData()
		{
			base.ResetSeriesData();
            labelTexts.Clear();
            dataPoints.Clear();
            sizedPoints.Clear();
            shapePoints.Clear();
            labelBlocks.Clear();
            state = default(BubbleState);
		}

		/// <summary>
		/// Fills labelTexts from Labels only when no LabelPath is set; with a path the chart reads
		/// the labels from the data source instead.
		/// </summary>
		internal void CollectLabels()
		{
            // A non-empty path leaves labelTexts unchanged here.
            if (string.IsNullOrEmpty(LabelPath))
            {
                if (Labels != null)
                {
                    foreach (var label in Labels)
                    {
                        // Each label is turned into text with ToString; a null entry in Labels
                        // becomes an empty text so the indices stay aligned with the data points.
                        labelTexts.Add(label == null ? string.Empty : label.ToString());
                    }
                }
            }
		}

		/// <summary>
		/// Label texts indexed by data point; the chart clears and refills this list on each label
		/// update.
		/// </summary>
		internal List<string> labelTexts;
		internal List<Point> dataPoints;
		internal List<Point> sizedPoints;
		internal PointCollection shapePoints;
	    internal BubbleState state;
		internal List<TextBlock> labelBlocks;
    }
}
