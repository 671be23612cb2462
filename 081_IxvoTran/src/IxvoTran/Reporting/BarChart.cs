using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Xml;
using IxvoTran.Charting;
using IxvoTran.DataBinding;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Represents a bar chart.
	/// </summary>
	[Description("Represents a bar chart.")]
	[ToolboxBitmap(typeof(BarChart), "BarChart")]
	[ToolboxItemFilter("IxvoTran.Reporting.Design", ToolboxItemFilterType.Require)]
	[ToolboxItem(false)]
	[Designer("IxvoTran.Reporting.Design.BarChartDesigner, IxvoTran.Reporting.Design")]
	public class BarChart : AxesChart, IVirtualPropertyProvider, BindingTarget
	{
		/// <summary>
		/// Instantiates a new <b>BarChart</b> object.
		/// </summary>
		public BarChart() 
		{
			// The defaults must match the DefaultValue attributes, or the serializer will skip
			// values that are not really defaults.
			barType = BarType.TwoD;
			spacingRatio = 1f;
		}


		/// <summary>
		/// Creates <b>BarChart</b> object that is a copy of a specified one.
		/// </summary>
		/// <param name="other">Another object from which to create a copy.</param>
		internal BarChart(BarChart other) : base(other) 
		{
			barType = other.barType;
			spacingRatio = other.spacingRatio;
            // The field-name strings are shared with the source chart; the Data and label lists
            // are not copied here.
            dataFields = other.dataFields;
            innerLabelsFields = other.innerLabelsFields;
			topLabelsFields = other.topLabelsFields;
		}
	
		internal override Chart CloneChart()
		{
			return new BarChart(this);
		}

		internal override void SaveProperties(XmlElement element, XmlSerializationContext context)
		{
			base.SaveProperties(element, context);

			// Field names are written only when they differ from their defaults. On load, a
			// missing element leaves the constructor default in place.
			if (Utilities2.ShouldSerializeProperty(this, "DataFields"))
				context.WriteString(dataFields, "DataFields", element);
			if (Utilities2.ShouldSerializeProperty(this, "InnerLabelsFields"))
				context.WriteString(innerLabelsFields, "InnerLabelsFields", element);
			if (Utilities2.ShouldSerializeProperty(this, "TopLabelsFields"))
				context.WriteString(topLabelsFields, "TopLabelsFields", element);
		}

		internal override void LoadProperties(XmlElement element, XmlSerializationContext context)
		{
			base.LoadProperties(element, context);

			// The public setters are used so the layout is reset after loading.
			if (Utilities2.SelectSingleElement(element, "DataFields") != null)
				DataFields = context.ReadString("DataFields", element);
			if (Utilities2.SelectSingleElement(element, "InnerLabelsFields") != null)
				InnerLabelsFields = context.ReadString("InnerLabelsFields", element);
			if (Utilities2.SelectSingleElement(element, "TopLabelsFields") != null)
				TopLabelsFields = context.ReadString("TopLabelsFields", element);
		}

		internal override void BuildTheme()
		{
			base.BuildTheme();

			// Horizontal bars put the categories on the Y axis. An interval of 1 gives one label
			// slot per bar, shown as series labels and not as numbers.
			if (Horizontal)
			{
				YAxisDrawer.ShowSeriesLabels = true;
				YAxisDrawer.ShowCoordinates = false;
				GeneratedYAxis.Interval = 1;
			}
			else
			{
				XAxisDrawer.ShowSeriesLabels = true;
				XAxisDrawer.ShowCoordinates = false;
				GeneratedXAxis.Interval = 1;
			}

			BarRenderer barRenderer;
			// Both renderers get the same spacing and orientation. Only the class differs, and it
			// must match the plot type chosen in createPlot.
			if (barType == BarType.TwoD)
			{
				barRenderer = new BarRenderer(Series);
				barRenderer.BarSpacingRatio = spacingRatio;
				barRenderer.HorizontalBars = Horizontal;
			}
			else
			{
                barRenderer = new BarRenderer3D(Series);
                barRenderer.BarSpacingRatio = spacingRatio;
                barRenderer.HorizontalBars = Horizontal;
			}

			Plot.SeriesRenderers.Add(barRenderer);
			if (Legend != null)
				Legend.Content.Add(barRenderer);
		}

		internal override Plot CreatePlot()
		{
			// The 3D bar renderer needs a Plot3D, so changing BarType resets the layout and both
			// the plot and the renderer are rebuilt.
			if (barType == BarType.ThreeD)
				return new Plot3D();
			return new Plot2D();
		}

		internal override ReportItem Run(Report report)
		{
			BarChart copy = (BarChart)base.Run(report);

			// determine if the data for the chart comes from database
			if (string.IsNullOrEmpty(MasterDetailRelation) && !string.IsNullOrEmpty(dataFields) && 
				DataSource != null)
			{
				DataBinder binder = new DataBinder(false);
				DataSourceTracker tracker = binder.AddDataSource(DataSource, DataMember);

				if (tracker != null)
				{
					ConfigureTracker(tracker, copy);
					binder.LoadSourceData(report);
				}
			}
			else
				copy.assignCollectionData(data, XLabels, innerLabels, topLabels);

			return copy;
		}

		internal override void BindDataSources(Report report, DataSourceTracker tracker)
		{
			if (!string.IsNullOrEmpty(MasterDetailRelation) &&
				!string.IsNullOrEmpty(dataFields) &&
				DataSource != null)
			{
				DataSourceTracker tracker1 = tracker.DataBinder.AddDataSource(
					DataSource, DataMember, false);

				ConfigureTracker(tracker1, this);
				tracker.AddProperty(
					MasterDetailRelation, "DataGetter", PropertyType.Collection, 
					tracker1);
			}
		}

		internal override void ConfigureTracker(DataSourceTracker tracker, AxesChart chart)
		{
			base.ConfigureTracker(tracker, chart);

			// A fresh list is made on each call and handed to the tracker as its target, so rows
			// from an earlier bind never pile up. GetValue returns this same list to the binder.
			ownData = new List<BarDataPoint>();
			tracker.SetTargetType(typeof(BarDataPoint));
			tracker.TargetItems = ownData;

			string dataProp = null;
			string topLabelsProp = null;
			string innerLabelsProp = null;

			if (!string.IsNullOrEmpty(dataFields))
			{
				// Only the first name of each comma-separated list is bound, so a bound chart
				// always has a single series. For "Sales,Cost", only "Sales" feeds Value.
				string[] values = dataFields.Split(',');
				if (values.Length > 0)
					dataProp = values[0];
			}

			if (!string.IsNullOrEmpty(topLabelsFields))
			{
				string[] values = topLabelsFields.Split(',');
				if (values.Length > 0)
					topLabelsProp = values[0];
			}

			if (!string.IsNullOrEmpty(innerLabelsFields))
			{
				string[] values = innerLabelsFields.Split(',');
				if (values.Length > 0)
					innerLabelsProp = values[0];
			}

			if (!string.IsNullOrEmpty(dataProp))
				tracker.AddProperty(dataProp, "Value");

			if (!string.IsNullOrEmpty(topLabelsProp))
				tracker.AddProperty(topLabelsProp, "TopLabel");

			if (!string.IsNullOrEmpty(innerLabelsProp))
				tracker.AddProperty(innerLabelsProp, "InnerLabel");

			// The handler goes on the chart passed in, not on this one, so the loaded points reach
			// the copy made in AssignTo. That chart must be a BarChart, or the cast gives null.
			tracker.BindComplete += (chart as BarChart).OnBindComplete;
		}

		#region IVirtualPropertyProvider Members

		object IVirtualPropertyProvider.GetValue(string name)
		{
			// The binder may ask for the target list before ConfigureTracker has run, so a list is
			// created on demand and never given out as null.
			if (ownData == null)
				ownData = new List<BarDataPoint>();

			return ownData;
		}

		void IVirtualPropertyProvider.SetValue(string name, object val)
		{
			// nothing to do
		}

		#endregion

		void BindingTarget.CollectionLoaded(IList list)
		{
			List<BarDataPoint> data = list as List<BarDataPoint>;

			List<double> values =
				(from item in list as List<BarDataPoint>
				 select item.Value).ToList();
			List<string> topLabels =
				(from item in data
				 select item.TopLabel).ToList();
			List<string> innerLabels =
				(from item in data
				 select item.InnerLabel).ToList();
			List<string> xLabels =
				(from item in data
				 select item.XLabel).ToList();

			assignCollectionData(values, xLabels, innerLabels, topLabels);
		}

		void assignCollectionData(IList data, IList labels, IList innerLabels, IList topLabels)
		{
			// BuildTheme creates the bar renderer. Without it the check below finds no renderer
			// and nothing is drawn.
			if (RootPanel == null)
				BuildTheme();

			if (Plot == null || Plot.SeriesRenderers.Count == 0)
				return;

			// Old series are cleared before the empty-data check, so null or empty data leaves an
			// empty chart and not stale bars.
			Series.Clear();

			if (data == null || data.Count == 0)
				return;

			// if legend labels are not set, an empty title is assigned
			IList<string> legendLabels = Utilities2.ToStringList(LegendLabels);

			// if first row is array, then the chart is multi-series
			if (data[0] is IList)
			{
				IList list = data;
				for (int i = 0; i < list.Count; i++)
				{
					object item = list[i];
					if (item is IList)
					{
						IList row = (IList)item;

						// An empty row, or one whose first cell is not numeric, is skipped. Its
						// index i still counts for legend and label lookups, so the rows that
						// follow keep their matching labels.
						if (row.Count == 0 || !Utilities2.CanConvertToDouble(row[0]))
							continue;

						LabeledBarSeries series = new LabeledBarSeries(
							Utilities2.ToDoubleList(row), // the values for this series
							innerLabels != null && i < innerLabels.Count && innerLabels[i] is IList ? Utilities2.ToStringList((IList)innerLabels[i]) : Utilities2.ToStringList(innerLabels),
							topLabels != null && i < topLabels.Count && topLabels[i] is IList ? Utilities2.ToStringList((IList)topLabels[i]) : Utilities2.ToStringList(topLabels));

						series.Title = Chart.GetLabelOrDefault(legendLabels, i);

						// Every series shares one category axis, so the x labels are set on
						// the first series added, even when earlier rows were skipped.
						if (Series.Count == 0) // set labels on the first added series only
							series.XAxisLabels = Utilities2.ToStringList(labels);

						Series.Add(series);
					}
				}
			}
			// single-series
			else if (Utilities2.CanConvertToDouble(data[0]))
			{
				LabeledBarSeries series = new LabeledBarSeries(
					Utilities2.ToDoubleList(data),
					Utilities2.ToStringList(innerLabels),
					Utilities2.ToStringList(topLabels));

				series.Title = Chart.GetLabelOrDefault(legendLabels, 0);

				series.XAxisLabels = Utilities2.ToStringList(labels);

				Series.Add(series);
			}
		}

		/// <summary>
		/// This two-list overload is left empty; bar data always arrives through the single-list
		/// overload.
		/// </summary>
		void BindingTarget.CollectionLoaded(IList list, IList other)
		{
		}

		void OnBindComplete(object sender, EventArgs e)
		{
			((BindingTarget)this).CollectionLoaded((sender as DataSourceTracker).TargetItems);
		}

        private List<BarDataPoint>? ownData;
        private BarType barType;
        private float spacingRatio;
        private IList? data;
        private IList? innerLabels;
        private IList? topLabels;
        private string? dataFields;
        private string? innerLabelsFields;
        private string? topLabelsFields;


		/// <summary>
		/// Gets or sets the type of bars the chart has.
		/// </summary>
		/// <value>The type of bars the chart has.</value>
		[Category("Appearance")]
		[Description("The type of bars.")]
		[DefaultValue(typeof(BarType), "TwoD")]
		public BarType BarType
		{
			get
			{
				return barType;
			}
			set
			{
				barType = value;
				ResetLayout2();
			}
		}

		/// <summary>
		/// Gets or sets the ratio between bar width and width of the space between them.
		/// </summary>
		/// <value>The ratio between bar widths and bar between spacing.</value>
		[Category("Appearance")]
		[Description("The ratio between bar widths and bar spacing.")]
		[DefaultValue(1f)]
		public float BarSpacingRatio
		{
			get
			{
				return spacingRatio;
			}
			set
			{
				spacingRatio = value;
				ResetLayout2();
			}
		}

	    /// <summary>
	    /// Gets or sets the data for the chart when it is not retrieved from database.
	    /// </summary>
	    /// <value>The data for the chart.</value>
	    [Category("Data")]
	    [Description("The data for the chart when not retrieved from a database.")]
	    [DefaultValue(null)]
	    public IList? Data
	    {
	        get
	        {
	            return data;
	        }
	        set
	        {
	            data = value;
	            ResetLayout2();
	        }
	    }


        /// <summary>
        /// Gets or sets the custom texts for labels drawn inside the bars when those are not retrieved from database.
        /// </summary>
        /// <value>The custom texts for labels drawn inside bars.</value>
        [Category("Labels")]
        [Description("Custom text for labels inside bars when not retrieved from a database.")]
        [DefaultValue(null)]
        public IList? InnerLabels
        {
            get
            {
                return innerLabels;
            }
            set
            {
                innerLabels = value;
                ResetLayout2();
            }
        }


		/// <summary>
		/// Gets or sets the custom texts for top labels when those are not retrieved from database.
		/// </summary>
		/// <value>The custom texts for top labels.</value>
		[Category("Labels")]
		[Description("Custom text as top labels when not retrieved from a database.")]
		[DefaultValue(null)]
        public IList? TopLabels
		{
			get
			{
				return topLabels;
			}
			set
			{
				topLabels = value;
				ResetLayout2();
			}
		}

		/// <summary>
		/// Gets or sets the names of the database columns, from which the data for the chart is retrieved.
		/// </summary>
		/// <value>Names of database columns.</value>
		[Category("Data")]
		[Description("The names of database columns, from which data for the chart is retrieved.")]
		[DefaultValue(null)]
		public string? DataFields
		{
			get
			{
				return dataFields;
			}
			set
			{
				dataFields = value;
				ResetLayout2();
			}
		}

		/// <summary>
		/// Gets or sets the column name that stores text for labels drawn inside bars.
		/// </summary>
		/// <value>The name of the database column.</value>
		[Category("Labels")]
		[Description("The names of database columns, from which text for custom labels drawn inside bars is retrieved.")]
		[DefaultValue(null)]
		public string? InnerLabelsFields
		{
			get
			{
				return innerLabelsFields;
			}
			set
			{
				innerLabelsFields = value;
				ResetLayout2();
			}
		}


		/// <summary>
		/// Gets or sets the database column which stores labels that will be shown at the top of the bars.
		/// </summary>
		/// <value>The name of a database column, from which custom labels drawn at the top of bars are retrieved.</value>
		[Category("Labels")]
		[Description("The names of database columns, from which text for custom labels drawn at the top of bars is retrieved.")]
		[DefaultValue(null)]
		public string? TopLabelsFields
		{
			get
			{
				return topLabelsFields;
			}
			set
			{
				topLabelsFields = value;
				ResetLayout2();
			}
		}

		class BarDataPoint : AxisLabels
		{
			public double Value { get; set; }
			public string InnerLabel { get; set; }
			public string TopLabel { get; set; }
		}
	}
}
