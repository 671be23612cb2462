/*
 * Draws one or more series of numbers around a radar or spiderweb grid, with values either set
 * directly or read from a data source. BuildTheme picks a line, area, arc or point renderer from
 * RadarStyle and constructs it with the chart's Series; FillContent then clears Series and adds
 * one BarSeries per data list. Run and BindDataSources split the work as the pie chart does. A
 * top-level chart gets a standalone DataBinder, and a chart with a MasterDetailRelation uses the
 * master's binder. In both cases BindComplete routes the bound RadarEntry rows through
 * CollectionLoaded into FillContent.
 */
using System.Linq;
namespace IxvoTran.Reporting
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Xml;
	using IxvoTran.Charting;
	using IxvoTran.Charting.Components;
	using IxvoTran.DataBinding;
	using IxvoTran.Drawing;

	/// <summary>
	/// Represents a radar chart.
	/// </summary>
	[ToolboxItemFilter("IxvoTran.Reporting.Design", ToolboxItemFilterType.Require)]
	[System.Drawing.ToolboxBitmap(typeof(RadarChart), "RadarChart")]
	[ToolboxItem(false)]
	[Designer("IxvoTran.Reporting.Design.RadarChartDesigner, IxvoTran.Reporting.Design")]
	[Description("Represents a radar chart.")]
	public class RadarChart : Chart, IVirtualPropertyProvider, BindingTarget
	{
		/// <summary>
		/// Rows collected by the tracker during binding; every BindExpressions call replaces the
		/// list.
		/// </summary>
		List<RadarEntry> radarItsMasters;
		/// <summary>
		/// Comma-separated column names, of which only the first is bound; see BindExpressions.
		/// </summary>
		string radarDataFields;
		string radarInnerAxisLabelsField;
		string radarOuterAxisLabelsField;
		string radarOuterLabelsField;
		IList itnnnData;
		IList itnnnInnerAxisLabels;
		/// <summary>
		/// NaN in either bound means unset; BuildTheme copies only non-NaN values to the axis.
		/// </summary>
		double itnnnMaxValue;
		double itnnnMinValue;
		IList itnnnOuterAxisLabels;
		IList itnnnOuterLabels;
		RadarStyle itnnnRadarStyle;
		RadarType itnnnRadarType;
		float itnnnRadius;

		/// <summary>
		/// Initializes a new instance of the RadarChart class.
		/// </summary>
		public RadarChart()
			: base()
		{
			itnnnMinValue = double.NaN;
			itnnnMaxValue = double.NaN;
		}

		/// <summary>
		/// Copies the axis bounds, style, type and data column names for Run's clone. Label column
		/// names are read from the source instance in BindExpressions, and Run hands over the
		/// static lists, so the clone does not need them.
		/// </summary>
		internal RadarChart(RadarChart chart)
			: base(chart)
		{
			itnnnMinValue = chart.itnnnMinValue;
			itnnnMaxValue = chart.itnnnMaxValue;
			itnnnRadarStyle = chart.itnnnRadarStyle;
			itnnnRadarType = chart.itnnnRadarType;

			radarDataFields = chart.radarDataFields;
		}
		
		#region Serialization

		/// <summary>
		/// Writes the four column-name properties after the base properties, each only when
		/// ShouldSerializeProperty allows it.
		/// </summary>
		internal override void SaveProperties(XmlElement element, XmlSerializationContext context)
		{
			base.SaveProperties(element, context);

			if (Utilities2.ShouldSerializeProperty(this, StringTable.zs(12809)))
				context.WriteString(DataFields, StringTable.zs(13054), element);
			if (Utilities2.ShouldSerializeProperty(this, StringTable.zs(13034)))
				context.WriteString(InnerAxisLabelsField, StringTable.zs(12997), element);
			if (Utilities2.ShouldSerializeProperty(this, StringTable.zs(12976)))
				context.WriteString(OuterAxisLabelsField, StringTable.zs(12956), element);
			if (Utilities2.ShouldSerializeProperty(this, StringTable.zs(12663)))
				context.WriteString(OuterLabelsField, StringTable.zs(12616), element);
		}

		/// <summary>
		/// Reads each column name only if its element exists, so an absent element leaves the
		/// current value in place; assignments go through the setters and so call ResetLayout2.
		/// </summary>
		internal override void LoadProperties(XmlElement element, XmlSerializationContext context)
		{
			base.LoadProperties(element, context);

			if (Utilities2.SelectSingleElement(element, StringTable.zs(12021)) != null)
				DataFields = context.ReadString(StringTable.zs(12021), element);
			if (Utilities2.SelectSingleElement(element, StringTable.zs(12004)) != null)
				InnerAxisLabelsField = context.ReadString(StringTable.zs(12004), element);
			if (Utilities2.SelectSingleElement(element, StringTable.zs(11999)) != null)
				OuterAxisLabelsField = context.ReadString(StringTable.zs(11999), element);
			if (Utilities2.SelectSingleElement(element, StringTable.zs(11957)) != null)
				OuterLabelsField = context.ReadString(StringTable.zs(11957), element);
		}

		#endregion

		internal override void BuildTheme()
		{
            base.BuildTheme();

			IxvoTran.Charting.RadarPlot framedPlot = new IxvoTran.Charting.RadarPlot();
			framedPlot.StartAngle = -90;
			framedPlot.DefaultAxis.Title = "";

            // NaN skips the assignment and the axis keeps its own setting; for example, MinValue 0
            // with MaxValue NaN fixes only the lower end.
            if (!double.IsNaN(itnnnMinValue))
                framedPlot.DefaultAxis.MinValue = itnnnMinValue;
            if (!double.IsNaN(itnnnMaxValue))
                framedPlot.DefaultAxis.MaxValue = itnnnMaxValue;

			// RadarType.Radar maps to the Spiderweb grid, and every other RadarType value maps to
			// RadarGridType.Radar.
			framedPlot.GridType = itnnnRadarType == RadarType.Radar ? RadarGridType.Spiderweb : RadarGridType.Radar;
			framedPlot.Padding = 0;

			Plot = framedPlot;
			RadarRenderer sRndr;

			// Arcs and AreaArcs use the PieRadarRenderer; every other style uses the plain
			// RadarRenderer.
			if (itnnnRadarStyle == RadarStyle.AreaArcs || itnnnRadarStyle == RadarStyle.Arcs)
			{
				PieRadarRenderer radrr = new PieRadarRenderer(Series);
				sRndr = radrr;
			}
			else
			{
				sRndr = new RadarRenderer(Series);
			}

			// Area and AreaArcs set AreaOpacity to 0.25; other styles leave it at the renderer's
			// own value.
			if (itnnnRadarStyle == RadarStyle.Area ||
				itnnnRadarStyle == RadarStyle.AreaArcs)
			{
				sRndr.AreaOpacity = 0.25;
			}

			// Points replaces the renderer built above with a scatter renderer of shape size 2, so
			// exactly one renderer goes to the plot and the legend.
			SeriesRenderer shown = sRndr;
			if (itnnnRadarStyle == RadarStyle.Points)
			{
				RadarScatterRenderer radrScttrr = new RadarScatterRenderer(Series);
				radrScttrr.ShapeSize = 2;
				shown = radrScttrr;
			}
			Plot.SeriesRenderers.Add(shown);

			if (Legend != null) 
			{
			    Legend.Content.Add(shown);
			}

			// Plot was assigned before the renderer was added; FillContent checks that
			// Plot.SeriesRenderers has at least one entry before drawing.
			ChartPanel.Children.Add(framedPlot);
		}

		internal override Chart CloneChart()
		{
			return new RadarChart(this);
		}

		/// <summary>
		/// Returns a clone in every case. With no MasterDetailRelation, a non-empty DataFields and
		/// a DataSource, it starts a standalone binder and returns the clone empty until
		/// BindComplete fires. Otherwise it fills the clone from the static lists set through Data
		/// and the label properties.
		/// </summary>
		internal override ReportItem Run(Report root)
		{
			RadarChart rChart = CloneChart() as RadarChart;
				
			if (string.IsNullOrEmpty(MasterDetailRelation) == true && string.IsNullOrEmpty(radarDataFields) == false)
			{
				if (DataSource != null)
				{
					DataBinder dataBinder = new DataBinder(false);

					DataSourceTracker dataTrack = dataBinder.AddDataSource(DataSource, DataMember);
					BindExpressions(dataTrack, rChart);
					dataBinder.LoadSourceData(root);
					return rChart;
				}	
			}

			rChart.FillContent(itnnnData, itnnnInnerAxisLabels, itnnnOuterAxisLabels, itnnnOuterLabels);

			return rChart;
		}

		/// <summary>
		/// Handles the detail case, which needs a MasterDetailRelation, a non-empty DataFields and
		/// a DataSource. The tracker is added to the master's DataBinder and linked to the master
		/// tracker as a reference property, and the handler is wired to this instance.
		/// </summary>
		internal override void BindDataSources(Report root, DataSourceTracker mstrTracker)
		{
			if (string.IsNullOrEmpty(MasterDetailRelation) == false && string.IsNullOrEmpty(radarDataFields) == false)
			{
				if (DataSource != null)
				{
					DataSourceTracker dataTrack = mstrTracker.DataBinder.AddDataSource(DataSource, DataMember, false);
					BindExpressions(dataTrack, this);

					mstrTracker.AddProperty(MasterDetailRelation,
						StringTable.zs(11923),
						PropertyType.Reference, dataTrack);
				}
			}
		}

		/// <summary>
		/// Called on the source chart, so it reads the source's column names and fills the source's
		/// radarItsMasters; only the BindComplete handler belongs to the clone passed in.
		/// </summary>
		void BindExpressions(DataSourceTracker tracker, RadarChart clone)
		{
			radarItsMasters = new List<RadarEntry>();
			tracker.SetTargetType(typeof(RadarEntry));
			tracker.TargetItems = radarItsMasters;

			string valueField = null;
			if (string.IsNullOrEmpty(radarDataFields) == false)
			{
				// Only the first name becomes the value property, and names are not trimmed.
				// 'Sales,Cost' binds Sales, while ',Cost' yields an empty first name, so no value
				// column is bound and every RadarEntry keeps Value 0.
				string[] fieldNames = radarDataFields.Split(',');
				if (fieldNames.Length > 0)
					valueField = fieldNames[0];
			}

			if (string.IsNullOrEmpty(valueField) == false)
				tracker.AddProperty(valueField, StringTable.zs(11909));
			// Label columns are bound only when named, so unbound labels stay empty strings.
			if (string.IsNullOrEmpty(radarInnerAxisLabelsField) == false)
				tracker.AddProperty(radarInnerAxisLabelsField, StringTable.zs(11913));
			if (string.IsNullOrEmpty(radarOuterAxisLabelsField) == false)
				tracker.AddProperty(radarOuterAxisLabelsField, StringTable.zs(11642));
			if (string.IsNullOrEmpty(radarOuterLabelsField) == false)
				tracker.AddProperty(radarOuterLabelsField, StringTable.zs(11627));

			tracker.BindComplete += clone.OnBindingComplete;
		}

		/// <summary>
		/// Ignores propertyName and returns the row list, creating it empty on first use so the
		/// result is never null.
		/// </summary>
		object IVirtualPropertyProvider.GetValue(string propertyName)
		{
			if (radarItsMasters == null)
				radarItsMasters = new List<RadarEntry>();
			return radarItsMasters;
		}

		void IVirtualPropertyProvider.SetValue(string propertyName, object value)
		{
		}

		/// <summary>
		/// Projects the rows into four parallel lists of equal length and draws them as a single
		/// series. A non-List&lt;RadarEntry&gt; argument leaves chData null, and the first Select
		/// then throws ArgumentNullException.
		/// </summary>
		void BindingTarget.CollectionLoaded(IList items)
		{
            List<RadarEntry> chData = items as List<RadarEntry>;
            
            List<double> lData = chData.Select(x => x.Value).ToList();
            List<string> lInnerAxis = chData.Select(x => x.InnerAxisLabel).ToList();
            List<string> lOuterAxis = chData.Select(x => x.OuterAxisLabel).ToList();
            List<string> lStroke = chData.Select(x => x.OuterLabel).ToList();

			FillContent(lData, lInnerAxis, lOuterAxis, lStroke);
		}

		#region Content filling operations

		/// <summary>
		/// Series is cleared before the data check, so null or empty data leaves the chart with no
		/// series rather than the previous ones. A list of lists gives one series per inner list,
		/// and a flat list gives one series.
		/// </summary>
		void FillContent(IList nData, IList nInnerAxisLabels, IList nOuterAxisLabels, IList nOuterLabels)
		{
			if (RootPanel == null)
				BuildTheme();

			if (Plot == null || Plot.SeriesRenderers.Count == 0)
				return;

			Series.Clear();

			if (nData == null || nData.Count == 0)
				return;

			IList<string> legLabels =  Utilities2.ToStringList(LegendLabels);

			// there are more than one series
			if (nData[0] is IList)
			{
				// Each non-null label list is indexed with the same i, so it needs at least as
				// many elements as nData; for example, three data lists with a two-element List as
				// InnerAxisLabels throw at i = 2.
				for (int i = 0; i < nData.Count; i++)
				{
					Series.Add(
						CreateSeries(
						nData[i] as IList,
						nInnerAxisLabels != null ? nInnerAxisLabels[i] as IList : nInnerAxisLabels,
						nOuterAxisLabels != null ? nOuterAxisLabels[i] as IList : nOuterAxisLabels,
						nOuterLabels != null ? nOuterLabels[i] as IList : nOuterLabels,
						Chart.GetLabelOrDefault(legLabels, i)));
				}
			}
			else // single series
			{
				Series.Add(
					CreateSeries(
					nData,
					nInnerAxisLabels,
					nOuterAxisLabels,
					nOuterLabels,
					GetLabelOrDefault(legLabels, 0)));
			}
		}

		/// <summary>
		/// Converts the values to doubles and the inner and outer axis labels to strings, then
		/// builds a BarSeries titled with the legend label.
		/// </summary>
		Series CreateSeries(IList data, IList innerLabels, IList outerLabels, IList outerLines, string lTitle)
		{
			IxvoTran.Charting.BarSeries bSeries = new IxvoTran.Charting.BarSeries(Utilities2.ToDoubleList(data), Utilities2.ToStringList(innerLabels), Utilities2.ToStringList(outerLabels));
			bSeries.Title = lTitle;
			return bSeries;
		}

		/// <summary>
		/// NOT SUPPORTED.
		/// </summary>
		void BindingTarget.CollectionLoaded(IList data, IList innerLabels)
		{
		}

		/// <summary>
		/// Takes the rows from the sender tracker because they were gathered into the source
		/// chart's list, while this handler runs on the clone.
		/// </summary>
		void OnBindingComplete(object sender, EventArgs e)
		{
			(this as BindingTarget).CollectionLoaded((sender as DataSourceTracker).TargetItems);
		}

		#endregion

		/// <summary>
		/// Gets or sets the chart data.
		/// </summary>
		[DefaultValue(null)]
		[Description("The chart data.")]
		[Category("Data")]
		public IList Data
		{
			get { return itnnnData; }
			// Every setter stores the value unchecked and calls ResetLayout2.
			set { itnnnData = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets custom labels for the inner axis.
		/// </summary>
		[DefaultValue(null)]
		[Description("Custom labels for the inner axis.")]
		[Category("Labels")]
		public IList InnerAxisLabels
		{
			get { return itnnnInnerAxisLabels; }
			set { itnnnInnerAxisLabels = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets the maximum number at the inner axis.
		/// </summary>
		[DefaultValue(typeof(double), "NaN")]
		[Description("The maximum number at the inner axis.")]
		[Category("Appearance")]
		public double MaxValue
		{
			get { return itnnnMaxValue; }
			// NaN means no explicit maximum; see BuildTheme.
			set { itnnnMaxValue = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets the minimum number at the inner axis.
		/// </summary>
		[DefaultValue(typeof(double), "NaN")]
		[Description("The minimum number at the inner axis.")]
		[Category("Appearance")]
		public double MinValue
		{
			get { return itnnnMinValue; }
			set { itnnnMinValue = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets custom labels drawn at the outer axis.
		/// </summary>
		[DefaultValue(null)]
		[Description("Custom labels drawn at the outer axis.")]
		[Category("Labels")]
		public IList OuterAxisLabels
		{
			get { return itnnnOuterAxisLabels; }
			set { itnnnOuterAxisLabels = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets custom labels drawn in the middle of outer axis segments.
		/// </summary>
		[DefaultValue(null)]
		[Description("Custom labels drawn in the middle of outer axis segments.")]
		[Category("Labels")]
		public IList OuterLabels
		{
			get { return itnnnOuterLabels; }
			set { itnnnOuterLabels = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets the style of the radar chart.
		/// </summary>
		[DefaultValue(typeof(RadarStyle), "Lines")]
		[Description("The style of the radar chart.")]
		[Category("Appearance")]
		public RadarStyle RadarStyle
		{
			get { return itnnnRadarStyle; }
			set { itnnnRadarStyle = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets the type of radar chart.
		/// </summary>
		[DefaultValue(typeof(RadarType), "Radar")]
		[Description("The type of radar chart.")]
		[Category("Appearance")]
		public RadarType RadarType
		{
			get { return itnnnRadarType; }
			set { itnnnRadarType = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets the length of the radar radius.
		/// </summary>
		[DefaultValue(100.0f)]
		[Description("The length of the radar radius.")]
		[Category("Appearance")]
		public float RadiusLength
		{
			get { return itnnnRadius; }
			set { itnnnRadius = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets the database column, from which data for the chart is retrieved.
		/// </summary>
		[DefaultValue(null)]
		[Description("The database column, from which data for the chart is retrieved.")]
		[Category("Data")]
		public string DataFields
		{
			get { return radarDataFields; }
			set { radarDataFields = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets the database column, from which labels for the inner axis are retrieved.
		/// </summary>
		[DefaultValue(null)]
		[Description("The database column, from which labels for the inner axis are retrieved.")]
		[Category("Labels")]
		public string InnerAxisLabelsField
		{
			get { return radarInnerAxisLabelsField; }
			set { radarInnerAxisLabelsField = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets the database column, from which labels for the outer axis are retrieved.
		/// </summary>
		[DefaultValue(null)]
		[Description("The database column, from which labels for the outer axis are retrieved.")]
		[Category("Labels")]
		public string OuterAxisLabelsField
		{
			get { return radarOuterAxisLabelsField; }
			set { radarOuterAxisLabelsField = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets the database column, from which labels at the chart segments are retrieved.
		/// </summary>
		[DefaultValue(null)]
		[Description("The database column, from which labels at the chart segments are retrieved.")]
		[Category("Labels")]
		public string OuterLabelsField
		{
			get { return radarOuterLabelsField; }
			set { radarOuterLabelsField = value; ResetLayout2(); }
		}

		#region Master/detail common data

		/// <summary>
		/// Row type the tracker creates for each record; Value comes from the first DataFields
		/// column and each label from its optional column, with 0 and empty strings as defaults.
		/// </summary>
		internal class RadarEntry
		{
			double itnnnValue;
			string itnnnInnerAxisLabel;
			string itnnnOuterAxisLabel;
			string itnnnOuterLabel;

			public RadarEntry()
			{
				itnnnValue = 0.0;
				itnnnInnerAxisLabel = "";
				itnnnOuterAxisLabel = "";
				itnnnOuterLabel = "";
			}

			public double Value
			{
				get { return itnnnValue; }
				set { itnnnValue = value; }
			}

			public string InnerAxisLabel
			{
				get { return itnnnInnerAxisLabel; }
				set { itnnnInnerAxisLabel = value; }
			}

			public string OuterAxisLabel
			{
				get { return itnnnOuterAxisLabel; }
				set { itnnnOuterAxisLabel = value; }
			}

			public string OuterLabel
			{
				get { return itnnnOuterLabel; }
				set { itnnnOuterLabel = value; }
			}
		}

		#endregion
}
}
