/*
 * Turns a list of numbers into a single pie or doughnut series drawn on a polar plot; the numbers
 * are either set directly or pulled from a data source column. Run works on a clone. With no
 * master/detail relation and a data field, it binds a fresh DataBinder whose tracker fills
 * PieEntry rows and, on BindComplete, calls the clone's CollectionLoaded; otherwise the static
 * Data and label lists go straight to FillContent. As a detail of a master report, BindDataSources
 * registers the same tracker setup with the master's binder instead. FillContent builds the theme
 * when needed, then hands a ReportPieSeries to the PieRenderer that BuildTheme put first in the
 * plot.
 */
using System.Linq;
namespace IxvoTran.Reporting
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Xml;
	using IxvoTran.Charting;
	using IxvoTran.Charting.Components;
	using IxvoTran.DataBinding;
	using IxvoTran.Drawing;

    /// <summary>
    /// Represents a pie chart.
    /// </summary>
    [ToolboxItemFilter("IxvoTran.Reporting.Design", ToolboxItemFilterType.Require)]
	[System.Drawing.ToolboxBitmap(typeof(PieChart), "PieChart")]
	[ToolboxItem(false)]
	[Designer("IxvoTran.Reporting.Design.PieChartDesigner, IxvoTran.Reporting.Design")]
	[Description("Represents a pie chart.")]
	public class PieChart : Chart, IVirtualPropertyProvider, BindingTarget
	{
		/// <summary>
		/// Rows the data tracker fills during binding; each BindExpressions call replaces the list,
		/// and IVirtualPropertyProvider.GetValue also hands it out.
		/// </summary>
		List<PieEntry> pieItsMasters;
		/// <summary>
		/// Column names bound to PieEntry properties; a non-empty data field is what switches Run
		/// and BindDataSources to data-source mode, while the two label fields are optional.
		/// </summary>
		string pieDataField;
		string pieInnerLabelsField;
		string pieOuterLabelsField;
		/// <summary>
		/// Static lists that Run passes to FillContent when no data-source binding takes place.
		/// </summary>
		IList itnnnData;
		IList itnnnInnerLabels;
		IList itnnnOuterLabels;

		IxvoTran.Drawing.Pen itnnnOutlinePen;
		/// <summary>
		/// -1 means no slice is pulled out of the pie; any other value becomes the single entry of
		/// DetachedSlices in GenPieSeries.
		/// </summary>
		int itnnnPieceOutIndex = -1;
		PieType itnnnPieType;
		float itnnnStartAngle;
		LabelType itnnnInnerLabelType;
		LabelType itnnnOuterLabelType;

		/// <summary>
		/// Initializes a new instance of the PieChart class.
		/// </summary>
		public PieChart()
			: base()
		{
			itnnnPieceOutIndex = -1;
			itnnnPieType = PieType.Pie;
		}

		/// <summary>
		/// Copies appearance settings and column names for Run's clone; the static lists are not
		/// copied because Run passes the source's own lists to the clone's FillContent.
		/// </summary>
		internal PieChart(PieChart chart)
			: base(chart)
		{
			itnnnOutlinePen = chart.itnnnOutlinePen;
			itnnnPieceOutIndex = chart.itnnnPieceOutIndex;
			itnnnPieType = chart.itnnnPieType;
			itnnnStartAngle = chart.itnnnStartAngle;
			itnnnInnerLabelType = chart.itnnnInnerLabelType;
			itnnnOuterLabelType = chart.itnnnOuterLabelType;

			pieDataField = chart.pieDataField;
			pieInnerLabelsField = chart.pieInnerLabelsField;
			pieOuterLabelsField = chart.pieOuterLabelsField;
		}
		
		#region Serialization

		/// <summary>
		/// Writes the three column-name properties after the base chart properties, each only when
		/// ShouldSerializeProperty reports that it should be written.
		/// </summary>
		internal override void SaveProperties(XmlElement element, XmlSerializationContext context)
		{
			base.SaveProperties(element, context);

			if (Utilities2.ShouldSerializeProperty(this, StringTable.zs(13312)))
				context.WriteString(DataField, StringTable.zs(13563), element);

			if (Utilities2.ShouldSerializeProperty(this, StringTable.zs(13537)))
				context.WriteString(InnerLabelsField, StringTable.zs(13520), element);

			if (Utilities2.ShouldSerializeProperty(this, StringTable.zs(13519)))
				context.WriteString(OuterLabelsField, StringTable.zs(13502), element);
		}

		/// <summary>
		/// Reads each column name only if its element exists, so a missing element leaves the
		/// current value in place instead of resetting it; assignments go through the property
		/// setters and so call ResetLayout2.
		/// </summary>
		internal override void LoadProperties(XmlElement element, XmlSerializationContext context)
		{
			base.LoadProperties(element, context);

			if (Utilities2.SelectSingleElement(element, StringTable.zs(13485)) != null)
				DataField = context.ReadString(StringTable.zs(13485), element);

			if (Utilities2.SelectSingleElement(element, StringTable.zs(13459)) != null)
				InnerLabelsField = context.ReadString(StringTable.zs(13459), element);

			if (Utilities2.SelectSingleElement(element, StringTable.zs(13442)) != null)
				OuterLabelsField = context.ReadString(StringTable.zs(13442), element);
		}

		#endregion
		
		internal override Chart CloneChart()
		{
			return new PieChart(this);
		}

		/// <summary>
		/// Builds the plot tree with no series; FillContent relies on the PieRenderer added here
		/// being SeriesRenderers[0] and assigns the series to it later.
		/// </summary>
		internal override void BuildTheme()
		{
            base.BuildTheme();

			PolarPlot framedPlot = new IxvoTran.Charting.PolarPlot()
			{
				Padding = 2,
				StartAngle = itnnnStartAngle,
			};

			// Created without a series; PieType.Doughnut turns on the Doughnut flag, and any other
			// PieType leaves it off.
			PieRenderer rendrr = new PieRenderer(null);
			rendrr.Doughnut = (itnnnPieType == PieType.Doughnut);
			rendrr.DetachOffset = 2; 

			framedPlot.SeriesRenderers.Add(rendrr);

			// The renderer is also the legend content, so the legend shows whatever series
			// FillContent later assigns to it.
			if (Legend != null) 
			{
			    Legend.Content.Add(rendrr);
			}

			ChartPanel.Children.Add(framedPlot);

			Plot = framedPlot;
		}

		/// <summary>
		/// Returns a fresh clone in every case and never fills this instance. In data-source mode
		/// the clone is returned before it has content, and its series appears when the binder
		/// raises BindComplete. If DataField is set but DataSource is null, execution falls through
		/// to the static lists.
		/// </summary>
		internal override ReportItem Run(Report root)
		{			
			PieChart cClone = CloneChart() as PieChart;
				
			// Data-source mode needs an empty MasterDetailRelation and a non-empty DataField;
			// detail charts are bound through BindDataSources instead.
			if (string.IsNullOrEmpty(MasterDetailRelation) == true && string.IsNullOrEmpty(pieDataField) == false)
			{
				if (DataSource != null)
				{
					DataBinder dataBinder = new DataBinder(false);

					DataSourceTracker dataTrack = dataBinder.AddDataSource(DataSource, DataMember);
					BindExpressions(dataTrack, cClone);
					dataBinder.LoadSourceData(root);
					return cClone;
				}	
			}

			cClone.FillContent(itnnnData, itnnnInnerLabels, itnnnOuterLabels);

			return cClone;
		}

		/// <summary>
		/// Detail counterpart of Run. When a MasterDetailRelation and a DataField are set and
		/// DataSource exists, the tracker is added to the master's DataBinder and linked to the
		/// master tracker as a reference property. Here the binding target is this instance, not a
		/// clone.
		/// </summary>
		internal override void BindDataSources(Report root, DataSourceTracker mstrTracker)
		{
			if (string.IsNullOrEmpty(MasterDetailRelation) == false && string.IsNullOrEmpty(pieDataField) == false)
			{
				if (DataSource != null)
				{
					DataSourceTracker dataTrack = mstrTracker.DataBinder.AddDataSource(DataSource, DataMember, false);
					BindExpressions(dataTrack, this);

					mstrTracker.AddProperty(MasterDetailRelation, 
						StringTable.zs(13159),
						PropertyType.Reference, dataTrack);
				}
			}
		}

		/// <summary>
		/// Runs on the source instance, so it reads the source's column names and fills the
		/// source's pieItsMasters list; only the BindComplete handler belongs to the clone.
		/// </summary>
		void BindExpressions(DataSourceTracker tracker, PieChart clone)
		{
			pieItsMasters = new List<PieEntry>();
			tracker.SetTargetType(typeof(PieEntry));

			tracker.TargetItems = pieItsMasters;
			// The data column is always bound; label columns are added only when named, so unbound
			// PieEntry labels keep their empty-string defaults.
			tracker.AddProperty(pieDataField, StringTable.zs(12409));

			if (string.IsNullOrEmpty(pieInnerLabelsField) == false)
				tracker.AddProperty(pieInnerLabelsField, StringTable.zs(12372));
			if (string.IsNullOrEmpty(pieOuterLabelsField) == false)
				tracker.AddProperty(pieOuterLabelsField, StringTable.zs(12377));

			tracker.BindComplete += clone.OnBindingComplete;
		}

		/// <summary>
		/// Ignores propertyName and returns the row list, creating an empty one on first access so
		/// the result is never null.
		/// </summary>
		object IVirtualPropertyProvider.GetValue(string propertyName)
		{
			if (pieItsMasters == null)
                pieItsMasters = new List<PieEntry>();
			
            return pieItsMasters;
		}

		void IVirtualPropertyProvider.SetValue(string propertyName, object value)
		{
		}

		/// <summary>
		/// Splits the bound rows into parallel value, inner-label and outer-label lists of equal
		/// length and draws them. items must be a List&lt;PieEntry&gt;; any other argument makes
		/// the cast null, and the Select call then throws ArgumentNullException.
		/// </summary>
		void BindingTarget.CollectionLoaded(IList items)
		{
			List<PieEntry> pChrtData = items as List<PieEntry>;

            List<double> lstData = (items as List<PieEntry>).Select(x => x.Value).ToList();
            List<string> lstInner = pChrtData.Select(x => x.InnerLabel).ToList();
            List<string> lstOuter = pChrtData.Select(x => x.OuterLabel).ToList();

            FillContent(lstData, lstInner, lstOuter);
		}

		#region Content filling operations

		/// <summary>
		/// Returns without drawing when there is no renderer or the data is null or empty. A flat
		/// data list becomes one series. A list of lists is also drawn as one series: the loop
		/// exits after index 0, so only nData[0], element 0 of each non-null label list and legend
		/// label 0 are used.
		/// </summary>
		void FillContent(IList nData, IList nInnerLabels, IList nOuterLabels)
		{
			// Builds the theme on demand when RootPanel has not been created yet.
			if (RootPanel == null)
				BuildTheme();

			if (Plot == null || Plot.SeriesRenderers.Count == 0)
				return;

			if (nData == null || nData.Count == 0)
				return;

			PieRenderer pR = Plot.SeriesRenderers[0] as PieRenderer;

			// LegendLabels is converted to strings once and then indexed by series position below.
			IList<string> legLabels =  Utilities2.ToStringList(LegendLabels);
			
			if (nData[0] is IList)
			{
				for (int i = 0; i < nData.Count; i++)
				{
					pR.Series =
						GenPieSeries(
						nData[i] as IList,
						nInnerLabels != null ? nInnerLabels[i] as IList : nInnerLabels,
						nOuterLabels != null ? nOuterLabels[i] as IList : nOuterLabels,
						Chart.GetLabelOrDefault(legLabels, i));
					break;
				}
			}
			else
			{
				pR.Series =
					GenPieSeries(
					nData as IList,
					nInnerLabels as IList,
					nOuterLabels as IList,
					GetLabelOrDefault(legLabels, 0));
			}
		}
		
		/// <summary>
		/// Wraps the values in a ReportPieSeries so that inner and outer labels can show
		/// percentages. For example, PieceOutIndex 2 gives DetachedSlices { 2 }, the third slice,
		/// while -1 leaves DetachedSlices unset.
		/// </summary>
		PieSeries GenPieSeries(IList data, IList innerLabels, IList outerLabels, string lTitle)
		{
            PieSeries pSeries = new ReportPieSeries(this, Utilities2.ToDoubleList(data), Utilities2.ToStringList(innerLabels), Utilities2.ToStringList(outerLabels));
            pSeries.Title = lTitle;
            if (itnnnPieceOutIndex != -1)
                pSeries.DetachedSlices = new int[] { itnnnPieceOutIndex };
			return pSeries;
		}

		/// <summary>
		/// NOT SUPPORTED.
		/// </summary>
		void BindingTarget.CollectionLoaded(IList data, IList innerLabels)
		{
		}

		/// <summary>
		/// Subscribed on the clone; it reads TargetItems from the sender tracker because the rows
		/// were collected into the source chart's list, not the clone's.
		/// </summary>
		void OnBindingComplete(object sender, EventArgs e)
		{
			(this as BindingTarget).CollectionLoaded((sender as DataSourceTracker).TargetItems);
		}

		#endregion

		#region Chart properties

		/// <summary>
		/// Gets or sets the data for the chart.
		/// </summary>
		[DefaultValue(null)]
		[Description("The data for the chart.")]
		[Category("Data")]
		public IList Data
		{
			get { return itnnnData; }
			// Like every setter in this class, stores the value without validation and then calls
			// ResetLayout2, so null or any IList is accepted.
			set { itnnnData = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets custom text for the inner labels of the chart.
		/// </summary>
		[DefaultValue(null)]
        [Description("Custom text for the inner labels of the chart.")]
		[Category("Labels")]
		public IList InnerLabels
		{
			get { return itnnnInnerLabels; }
			set { itnnnInnerLabels = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets custom text as outer labels.
		/// </summary>
		[DefaultValue(null)]
		[Description("Custom text as outer labels.")]
		[Category("Labels")]
		public IList OuterLabels
		{
			get { return itnnnOuterLabels; }
			set { itnnnOuterLabels = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets the outline pen for the chart.
		/// </summary>
		[DefaultValue(null)]
		[Description("The outline pen for the chart.")]
		[Category("Appearance")]
		public IxvoTran.Drawing.Pen OutlinePen
		{
			get { return itnnnOutlinePen; }
			set { itnnnOutlinePen = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets the prefix for chart labels.
		/// </summary>
        [DefaultValue(-1)]
		[Description("The prefix for chart labels.")]
		[Category("Appearance")]
		public int PieceOutIndex
		{
			get { return itnnnPieceOutIndex; }
			// Not range-checked: -1 or any other index reaches GenPieSeries unchanged.
			set { itnnnPieceOutIndex = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets the type of the chart.
		/// </summary>
		[DefaultValue(typeof(PieType), "Pie")]
		[Description("The type of the chart.")]
		[Category("Appearance")]
		public PieType PieType
		{
			get { return itnnnPieType; }
			set { itnnnPieType = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets the angle, at which drawing of pie pieces starts.
		/// </summary>
		[DefaultValue(0.0f)]
		[Description("The angle, at which drawing of pie pieces starts.")]
		[Category("Appearance")]
		public float StartAngle
		{
			get { return itnnnStartAngle; }
			// Reaches the PolarPlot only when BuildTheme runs.
			set { itnnnStartAngle = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets the data for the chart.
		/// </summary>
		[DefaultValue(null)]
		[Description("The data for the chart.")]
		[Category("Data")]
		public string DataField
		{
			get { return pieDataField; }
			set { pieDataField = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets the database column, from which custom text for the inner labels is retrieved.
		/// </summary>
		[DefaultValue(null)]
        [Description("The database column, from which custom text for the inner labels is retrieved.")]
		[Category("Labels")]
		public string InnerLabelsField
		{
			get { return pieInnerLabelsField; }
			set { pieInnerLabelsField = value; ResetLayout2(); }
		}

		/// <summary>
		/// Gets or sets database column, from which custom text for the outer labels is retrieved.
		/// </summary>
		[DefaultValue(null)]
        [Description("The database column, from which custom text for the outer labels is retrieved.")]
		[Category("Labels")]
		public string OuterLabelsField
		{
			get { return pieOuterLabelsField; }
			set { pieOuterLabelsField = value; ResetLayout2(); }
		}

        /// <summary>
        /// Gets or sets the type of the inner labels.
        /// </summary>
        [DefaultValue(typeof(LabelType), "Data")]
        [Description("The type of the inner labels.")]
        [Category("Labels")]
        public LabelType InnerLabelType
        {
            get { return itnnnInnerLabelType; }
            set { itnnnInnerLabelType = value; ResetLayout2(); }
        }

        /// <summary>
        /// Gets or sets the type of the outer labels.
        /// </summary>
        [DefaultValue(typeof(LabelType), "Data")]
        [Description("The type of the outer labels.")]
        [Category("Labels")]
        public LabelType OuterLabelType
        {
            get { return itnnnOuterLabelType; }
            set { itnnnOuterLabelType = value; ResetLayout2(); }
        }
		#endregion

		#region Master/detail common data

		/// <summary>
		/// Row type the tracker creates for each source record; it is told to set Value from the
		/// data column and the two labels from the optional label columns, with 0 and empty strings
		/// as defaults.
		/// </summary>
		class PieEntry
		{
			double itnnnValue;
			string itnnnInnerLabel;
			string itnnnOuterLabel;
			
			public PieEntry()
			{
				itnnnValue = 0.0;
				itnnnInnerLabel = "";
				itnnnOuterLabel = "";
			}

			public string InnerLabel
			{
				get { return itnnnInnerLabel; }
				set { itnnnInnerLabel = value; }
			}

			public string OuterLabel
			{
				get { return itnnnOuterLabel; }
				set { itnnnOuterLabel = value; }
			}

			public double Value
			{
				get { return itnnnValue; }
				set { itnnnValue = value; }
			}
		}
#endregion
	}
}
