/*
 * Abstract chart on top of Dashboard. Its constructor places a title, a subtitle and a grid panel
 * in LayoutPanel, and a legend in RootPanel. The grid panel holds the plot, an optional background
 * image and zoom buttons. The data-field collections are parallel string lists that BindSeries
 * pairs up by index to build one series per index. FromJson restores the same properties from a
 * JSON dictionary. Setting DataSource to a different object clears the inherited skipDataBind
 * flag, and BindSeries sets it again once the series are built. Most appearance properties keep no
 * state here and forward to the child components, the legend or the abstract SeriesRenderer.
 */
namespace IxvoTran.Charting.WebForms
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Linq;
	using System.Xml;
	using System.Collections;
	using System.Collections.ObjectModel;
	using System.Web;
	using System.Web.Script.Serialization;

	using IxvoTran.Charting.Components;
	using IxvoTran.Drawing;
	using BrushSerialization;

	using Brush = IxvoTran.Drawing.Brush;
	using Pen = IxvoTran.Drawing.Pen;
	using SolidBrush = IxvoTran.Drawing.SolidBrush;


	/// <summary>
	/// Represents a basic Chart, which can be inherited
	/// to create custom chart which draws other objects on the
	/// plotting area.
	/// </summary>
	public abstract class Chart : Dashboard
	{
		/// <summary>
		/// Created by CreatePlot in the constructor before any panel is built, because the
		/// constructor adds it to plotPanel and, when it is a Plot2D, attaches the zoom handler to
		/// it.
		/// </summary>
		protected Plot plot;
		/// <summary>
		/// Holds, in this order, the plot background image, the plot and the zoom button strip.
		/// </summary>
		IxvoTran.Charting.Components.Panel plotPanel;
		/// <summary>
		/// Rebuilt by every BindSeries call. It is created in the constructor, so BindSeries can
		/// call Clear on it without a null check.
		/// </summary>
		List<Series> dataBoundSeries;
		GridPanel chartPanel;
		TextComponent titlePanel;
		TextComponent subtitlePanel;
		/// <summary>
		/// Only stored here. Whether it is null is what decides if plotImage is shown.
		/// </summary>
		string plotImageLocation;
		ImageComponent plotImage;
		/// <summary>
		/// Mirrors the visibility of zoomWidgetsPanel. The ShowZoomWidgets setter keeps the two in
		/// step.
		/// </summary>
		bool showZoomWidgets;
		IxvoTran.Charting.Components.Panel zoomWidgetsPanel;
		object dataSource;
		/// <summary>
		/// Created by the field initializer, so it already exists when the constructor gives it a
		/// margin and adds it to RootPanel. FromJson can swap it for a deserialized instance.
		/// </summary>
		LegendRenderer legend = new LegendRenderer();

		/// <summary>
		/// Internal so that other classes in the assembly can read the bound series. The
		/// constructor sets it once.
		/// </summary>
		internal List<Series> DataBoundSeries
		{
			get { return dataBoundSeries; }
			set { dataBoundSeries = value; }
		}

		/// <summary>
		/// Clears the list first, so a null DataSource leaves the chart with no bound series. A
		/// single X field is shared by every Y field. Otherwise the X and Y counts must be equal.
		/// For example, X=["Date"] with Y=["Sales","Cost"] gives two series that both use Date.
		/// X=["a","b"] with Y=["c"] throws. X=["a","b"] with no Y list also throws, because 2 is
		/// not 0. An empty X list with no Y list passes and produces no series.
		/// </summary>
		internal override void BindSeries()
		{
			// rebuild the series collections
			DataBoundSeries.Clear();

			if (DataSource == null)
				return;

			// Reads the backing field rather than the lazy property. The field is null if
			// XDataFields was never read, was never assigned or was reset, so that case throws
			// here.
			if (xDataFields == null)
				throw new InvalidOperationException("XDataFields collection contains invalid number of items.");

			if (xDataFields.Count != 1)
			{
				if (xDataFields.Count != (yDataFields == null ? 0 : yDataFields.Count))
					throw new InvalidOperationException("XDataFields collection contains invalid number of items.");
			}

			// The larger of the two counts. When there is one X field and several Y fields, this
			// is the Y count, so one series is made per Y field.
			int count = Math.Max(xDataFields.Count, yDataFields == null ? 0 : yDataFields.Count);
			// Checked once, outside the loop. An XmlDocument source becomes XmlSeries objects, and
			// any other object becomes DataBoundSeries objects.
			bool isXmlDataSource = DataSource is XmlDocument;

			for (int i = 0; i < count; i++)
			{
				if (isXmlDataSource)
				{
					// Takes the X field at the same index when one exists and falls back to the
					// only X field otherwise. The optional lists go through GetField, so a shorter
					// list leaves the later series with null for that field.
					XmlSeries serie = new XmlSeries((XmlDocument)DataSource,
						xDataFields.Count > i ?
							xDataFields[i] :
							xDataFields[0],
						GetField(yDataFields, i),
						GetField(zDataFields, i),
						GetField(innerLabelsDataFields, i),
						GetField(outerLabelsDataFields, i),
						GetField(toolTipsDataFields, i),
						GetField(xAxisLabelsDataFields, i),
						GetField(yAxisLabelsDataFields, i),
						GetField(zAxisLabelsDataFields, i)
						);

					DataBoundSeries.Add(serie);
				}
				else
				{
					// Same index pairing as the XML branch, but the fields are set as properties
					// on a DataBoundSeries that wraps the raw DataSource object.
					DataBoundSeries serie = new DataBoundSeries(DataSource)
					{
						XDataField =
							xDataFields.Count > i ?
							xDataFields[i] :
							xDataFields[0],
						YDataField = GetField(yDataFields, i),
						ZDataField = GetField(zDataFields, i),
						InnerLabelsDataField = GetField(innerLabelsDataFields, i),
						OuterLabelsDataField = GetField(outerLabelsDataFields, i),
						ToolTipsDataField = GetField(toolTipsDataFields, i),
						XAxisLabelsDataField = GetField(xAxisLabelsDataFields, i),
						YAxisLabelsDataField = GetField(yAxisLabelsDataFields, i),
						ZAxisLabelsDataField = GetField(zAxisLabelsDataFields, i)
					};

					DataBoundSeries.Add(serie);
				}
			}

			// Marks the current DataSource as bound. The DataSource setter clears this flag again
			// when a different object is assigned.
			skipDataBind = true;
		}

		/// <summary>
		/// Returns null when the list is null or too short. For example, a list of one name asked
		/// for index 1 returns null, so the optional field lists never throw on a short length.
		/// </summary>
		static string GetField(IList<string> list, int index)
		{
			if (list == null || list.Count <= index)
				return null;

			return list[index];
		}

		#region Data Members

		/// <summary>
		/// Specifies the chart's data source.
		/// </summary>
		[Description("Specifies the chart's data source.")]
		[DefaultValue(null)]
		[Category("Data")]
		public object DataSource
		{
			get { return dataSource; }

			// Uses a reference comparison, so assigning the same object again does not clear
			// skipDataBind.
			set
			{
				if (dataSource == value)
					return;

				dataSource = value;
				skipDataBind = false;
			}
		}

		/// <summary>
		/// Specifies names of X data fields in the data source.
		/// </summary>
		[Description("Specifies names of X data fields in the data source.")]
		[Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<string> XDataFields
		{
			// Creates the collection on first read, so this getter never returns null. The backing
			// field can still be null, which BindSeries checks for.
			get
			{
				if (xDataFields == null)
					xDataFields = new ObservableCollection<string>();

				return xDataFields;
			}

			set
			{
				// Assigning null is allowed. The next read of the property then creates a fresh
				// empty collection.
				if (xDataFields == value)
					return;

				xDataFields = value;
			}
		}

		ObservableCollection<string> xDataFields;

		/// <summary>
		/// Tells the designer to persist the list only when it holds at least one name. An empty or
		/// never-created list is not written out.
		/// </summary>
		bool ShouldSerializeXDataFields()
		{
			return xDataFields != null && xDataFields.Count > 0;
		}

		/// <summary>
		/// Sets the field to null rather than clearing it, so a collection that outside code still
		/// holds is left untouched.
		/// </summary>
		void ResetXDataFields()
		{
			xDataFields = null;
		}

		/// <summary>
		/// Specifies names of Y data fields in the data source.
		/// </summary>
		[Description("Specifies names of Y data fields in the data source.")]
		[Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<string> YDataFields
		{
			// The same lazy pattern as XDataFields. BindSeries reads the field and treats null as
			// zero Y fields.
			get
			{
				if (yDataFields == null)
					yDataFields = new ObservableCollection<string>();

				return yDataFields;
			}

			set
			{
				if (yDataFields == value)
					return;

				yDataFields = value;
			}
		}

		ObservableCollection<string> yDataFields;

		/// <summary>
		/// Written out only when it holds at least one name.
		/// </summary>
		bool ShouldSerializeYDataFields()
		{
			return yDataFields != null && yDataFields.Count > 0;
		}

		void ResetYDataFields()
		{
			yDataFields = null;
		}

		/// <summary>
		/// Specifies names of Z data fields in the data source.
		/// </summary>
		[Description("Specifies names of Z data fields in the data source.")]
		[Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<string> ZDataFields
		{
			// Optional per-series field. BindSeries uses it through GetField, so a missing entry
			// is passed on as null.
			get
			{
				if (zDataFields == null)
					zDataFields = new ObservableCollection<string>();

				return zDataFields;
			}

			set
			{
				if (zDataFields == value)
					return;

				zDataFields = value;
			}
		}

		ObservableCollection<string> zDataFields;

		bool ShouldSerializeZDataFields()
		{
			return zDataFields != null && zDataFields.Count > 0;
		}

		void ResetZDataFields()
		{
			zDataFields = null;
		}

		/// <summary>
		/// Specifies names of inner label fields in the data source.
		/// </summary>
		[Description("Specifies names of inner label fields in the data source.")]
		[Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<string> InnerLabelsDataFields
		{
			// Same lazy creation as the other field lists. The entries line up by index with the
			// series that BindSeries builds.
			get
			{
				if (innerLabelsDataFields == null)
					innerLabelsDataFields = new ObservableCollection<string>();

				return innerLabelsDataFields;
			}

			set
			{
				if (innerLabelsDataFields == value)
					return;

				innerLabelsDataFields = value;
			}
		}

		ObservableCollection<string> innerLabelsDataFields;

		bool ShouldSerializeInnerLabelsDataFields()
		{
			return innerLabelsDataFields != null
				&& innerLabelsDataFields.Count > 0;
		}

		void ResetInnerLabelsDataFields()
		{
			innerLabelsDataFields = null;
		}

		/// <summary>
		/// Specifies names of outer label fields in the data source.
		/// </summary>
		[Description("Specifies names of outer label fields in the data source.")]
		[Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<string> OuterLabelsDataFields
		{
			get
			{
				if (outerLabelsDataFields == null)
					outerLabelsDataFields = new ObservableCollection<string>();

				return outerLabelsDataFields;
			}

			set
			{
				if (outerLabelsDataFields == value)
					return;

				outerLabelsDataFields = value;
			}
		}

		ObservableCollection<string> outerLabelsDataFields;

		bool ShouldSerializeOuterLabelsDataFields()
		{
			return outerLabelsDataFields != null
				&& outerLabelsDataFields.Count > 0;
		}

		void ResetOuterLabelsDataFields()
		{
			outerLabelsDataFields = null;
		}

		/// <summary>
		/// Specifies names of tooltip fields in the data source.
		/// </summary>
		[Description("Specifies names of tooltip fields in the data source.")]
		[Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<string> ToolTipsDataFields
		{
			// Tooltip field names. Entry i goes to series i, and series with no matching entry get
			// null.
			get
			{
				if (toolTipsDataFields == null)
					toolTipsDataFields = new ObservableCollection<string>();

				return toolTipsDataFields;
			}

			set
			{
				if (toolTipsDataFields == value)
					return;

				toolTipsDataFields = value;
			}
		}

		ObservableCollection<string> toolTipsDataFields;

		bool ShouldSerializeToolTipsDataFields()
		{
			return toolTipsDataFields != null
				&& toolTipsDataFields.Count > 0;
		}

		void ResetToolTipsDataFields()
		{
			toolTipsDataFields = null;
		}

		/// <summary>
		/// Specifies names of X axis label fields in the data source.
		/// </summary>
		[Description("Specifies names of X axis label fields in the data source.")]
		[Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<string> XAxisLabelsDataFields
		{
			// Axis-label field lists follow the same index pairing. Any of them may be shorter
			// than the series count.
			get
			{
				if (xAxisLabelsDataFields == null)
					xAxisLabelsDataFields = new ObservableCollection<string>();

				return xAxisLabelsDataFields;
			}

			set
			{
				if (xAxisLabelsDataFields == value)
					return;

				xAxisLabelsDataFields = value;
			}
		}

		ObservableCollection<string> xAxisLabelsDataFields;

		bool ShouldSerializeXAxisLabelsDataFields()
		{
			return xAxisLabelsDataFields != null
				&& xAxisLabelsDataFields.Count > 0;
		}

		void ResetXAxisLabelsDataFields()
		{
			xAxisLabelsDataFields = null;
		}

		/// <summary>
		/// Specifies names of Y axis label fields in the data source.
		/// </summary>
		[Description("Specifies names of Y axis label fields in the data source.")]
		[Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<string> YAxisLabelsDataFields
		{
			get
			{
				if (yAxisLabelsDataFields == null)
					yAxisLabelsDataFields = new ObservableCollection<string>();

				return yAxisLabelsDataFields;
			}

			set
			{
				if (yAxisLabelsDataFields == value)
					return;

				yAxisLabelsDataFields = value;
			}
		}

		ObservableCollection<string> yAxisLabelsDataFields;

		bool ShouldSerializeYAxisLabelsDataFields()
		{
			return yAxisLabelsDataFields != null
				&& yAxisLabelsDataFields.Count > 0;
		}

		void ResetYAxisLabelsDataFields()
		{
			yAxisLabelsDataFields = null;
		}

		/// <summary>
		/// Specifies names of Z axis label fields in the data source.
		/// </summary>
		[Description("Specifies names of Z axis label fields in the data source.")]
		[Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<string> ZAxisLabelsDataFields
		{
			get
			{
				if (zAxisLabelsDataFields == null)
					zAxisLabelsDataFields = new ObservableCollection<string>();

				return zAxisLabelsDataFields;
			}

			set
			{
				if (zAxisLabelsDataFields == value)
					return;

				zAxisLabelsDataFields = value;
			}
		}

		ObservableCollection<string> zAxisLabelsDataFields;

		bool ShouldSerializeZAxisLabelsDataFields()
		{
			return zAxisLabelsDataFields != null
				&& zAxisLabelsDataFields.Count > 0;
		}

		void ResetZAxisLabelsDataFields()
		{
			zAxisLabelsDataFields = null;
		}
		#endregion

		#region Serialization

		/// <summary>
		/// Fills the properties of this object from a JSON string.
		/// </summary>
		public override Dictionary<string, object> FromJson(string json)
		{
			// Cleared on each call so that object references from a previous JSON string are not
			// reused.
			idObjects = new Dictionary<int, object>();

			// Registers the converters before deserializing. The direct casts below to Theme,
			// Margins, LegendRenderer and Font assume those converters have already produced such
			// objects.
			serializer.RegisterConverters(ConvertersInOrder());
			Dictionary<string, object> props = serializer.Deserialize<Dictionary<string, object>>(json);

			// Each key is applied only when it is present and not null, so keys that are absent
			// keep the chart's current values.
			if (props.ContainsKey("AllowZoom"))
				if (props["AllowZoom"] != null)
					AllowZoom = (bool)props["AllowZoom"];
			
			if (props.ContainsKey("Theme"))
				if (props["Theme"] != null)
					Theme = (Theme)props["Theme"];

			// Unlike the other keys, this one is reset first, so JSON without a PlotImageLocation
			// hides the plot image.
			PlotImageLocation = null;
			if (props.ContainsKey("PlotImageLocation"))
				if (props["PlotImageLocation"] != null)
					PlotImageLocation = props["PlotImageLocation"].ToString();
			
			if (props.ContainsKey("Title"))
				if (props["Title"] != null)
					Title = props["Title"].ToString();
			
			// The brush arrives as a plain dictionary. Serializing it back to text and
			// deserializing it as Brush lets the registered Brush converter rebuild the concrete
			// brush type.
			if (props.ContainsKey("TitleBrush"))
				if(props["TitleBrush"] != null)
					TitleBrush = serializer.Deserialize<Brush>(serializer.Serialize(props["TitleBrush"]));
			
			if (props.ContainsKey("TitleFontName"))
				if (props["TitleFontName"] != null)
					TitleFontName = props["TitleFontName"].ToString();
			
			// Goes through IConvertible so that either an integer or a decimal JSON number is
			// accepted. It converts to float with the invariant culture and then widens to double.
			if (props.ContainsKey("TitleFontSize"))
				if (props["TitleFontSize"] != null)
					TitleFontSize = (double)((IConvertible)props["TitleFontSize"]).ToSingle(System.Globalization.CultureInfo.InvariantCulture);
			
			// The style is sent as its integer value and cast back to the FontStyle enum.
			if (props.ContainsKey("TitleFontStyle"))
				if (props["TitleFontStyle"] != null)
					TitleFontStyle = (FontStyle)((IConvertible)props["TitleFontStyle"]).ToInt32(System.Globalization.CultureInfo.InvariantCulture);
			
			if (props.ContainsKey("TitleMargin"))
				if (props["TitleMargin"] != null)
					TitleMargin = (Margins)props["TitleMargin"];
			
			if (props.ContainsKey("Subtitle"))
				if (props["Subtitle"] != null)
					Subtitle = props["Subtitle"].ToString();
			
			if (props.ContainsKey("SubtitleBrush"))
				if(props["SubtitleBrush"] != null)
					SubtitleBrush = serializer.Deserialize<Brush>(serializer.Serialize(props["SubtitleBrush"]));
			
			if (props.ContainsKey("SubtitleFontName"))
				if (props["SubtitleFontName"] != null)
					SubtitleFontName = props["SubtitleFontName"].ToString();
			
			if (props.ContainsKey("SubtitleFontSize"))
				if (props["SubtitleFontSize"] != null)
					SubtitleFontSize = (double)((IConvertible)props["SubtitleFontSize"]).ToSingle(System.Globalization.CultureInfo.InvariantCulture);
			
			if (props.ContainsKey("SubtitleFontStyle"))
				if (props["SubtitleFontStyle"] != null)
					SubtitleFontStyle = (FontStyle)((IConvertible)props["SubtitleFontStyle"]).ToInt32(System.Globalization.CultureInfo.InvariantCulture);
			
			if (props.ContainsKey("SubtitleMargin"))
				if (props["SubtitleMargin"] != null)
					SubtitleMargin = (Margins)props["SubtitleMargin"];
			
			// A legend with no entries takes over the renderers of the current legend. The old
			// instance is removed from RootPanel before the new one is added, so the tree keeps a
			// single legend, and every legend property now targets the new instance.
			if (props.ContainsKey("legend"))
				if (props["legend"] != null)
				{
					LegendRenderer newLegend = (LegendRenderer)props["legend"];
					if (newLegend.Content.Count == 0)
						foreach (SeriesRenderer renderer in legend.Content)
							newLegend.Content.Add(renderer);
					RootPanel.Children.Remove(legend);
					legend = newLegend;
					RootPanel.Children.Add(legend);
				}
			
			if (props.ContainsKey("ShowZoomWidgets"))
				if (props["ShowZoomWidgets"] != null)
					ShowZoomWidgets = (bool)props["ShowZoomWidgets"];
			
			// Goes through the DataSource setter, so skipDataBind is cleared when the object
			// differs from the current one.
			if (props.ContainsKey("DataSource"))
				if (props["DataSource"] != null)
					DataSource = props["DataSource"];

			// JSON arrays arrive as ArrayList. Cast<string> throws if an element is not a string.
			// These keys start with a lowercase letter, unlike the other keys.
			if (props.ContainsKey("innerLabelsDataFields") && props["innerLabelsDataFields"] != null)
				InnerLabelsDataFields = new ObservableCollection<string>(((ArrayList)props["innerLabelsDataFields"]).Cast<string>().ToList());

			if (props.ContainsKey("outerLabelsDataFields"))
				if (props["outerLabelsDataFields"] != null)
					OuterLabelsDataFields = new ObservableCollection<string>(((ArrayList)props["outerLabelsDataFields"]).Cast<string>().ToList());

			if (props.ContainsKey("toolTipsDataFields"))
				if (props["toolTipsDataFields"] != null)
					ToolTipsDataFields = new ObservableCollection<string>(((ArrayList)props["toolTipsDataFields"]).Cast<string>().ToList());

			if (props.ContainsKey("xAxisLabelsDataFields"))
				if (props["xAxisLabelsDataFields"] != null)
					XAxisLabelsDataFields = new ObservableCollection<string>(((ArrayList)props["xAxisLabelsDataFields"]).Cast<string>().ToList());

			if (props.ContainsKey("yAxisLabelsDataFields"))
				if (props["yAxisLabelsDataFields"] != null)
					YAxisLabelsDataFields = new ObservableCollection<string>(((ArrayList)props["yAxisLabelsDataFields"]).Cast<string>().ToList());

			if (props.ContainsKey("zAxisLabelsDataFields"))
				if (props["zAxisLabelsDataFields"] != null)
					ZAxisLabelsDataFields = new ObservableCollection<string>(((ArrayList)props["zAxisLabelsDataFields"]).Cast<string>().ToList());

			if (props.ContainsKey("xDataFields"))
				if (props["xDataFields"] != null)
					XDataFields = new ObservableCollection<string>(((ArrayList)props["xDataFields"]).Cast<string>().ToList());

			if (props.ContainsKey("yDataFields") && props["yDataFields"] != null)
				YDataFields = new ObservableCollection<string>(((ArrayList)props["yDataFields"]).Cast<string>().ToList());

			if (props.ContainsKey("zDataFields"))
				if (props["zDataFields"] != null)
					ZDataFields = new ObservableCollection<string>(((ArrayList)props["zDataFields"]).Cast<string>().ToList());

			// The tooltip settings are assigned through the ToolTip type rather than through this
			// chart, so they are shared state and not per chart.
			if (props.ContainsKey("ToolTipBrush"))
				if (props["ToolTipBrush"] != null)
					IxvoTran.Charting.ToolTip.Brush = serializer.Deserialize<Brush>(serializer.Serialize(props["ToolTipBrush"]));

			if (props.ContainsKey("ToolTipTextBrush"))
				if (props["ToolTipTextBrush"] != null)
					IxvoTran.Charting.ToolTip.TextBrush = serializer.Deserialize<Brush>(serializer.Serialize(props["ToolTipTextBrush"]));

			// The pen is built from a color string only. Any width or dash information is not
			// read.
			if (props.ContainsKey("ToolTipPen"))
				if (props["ToolTipPen"] != null)
					IxvoTran.Charting.ToolTip.Pen = new Pen(ConversionHelper.ParseColor(props["ToolTipPen"].ToString()));

			if (props.ContainsKey("ToolTipFont"))
				if (props["ToolTipFont"] != null)
					IxvoTran.Charting.ToolTip.Font = (System.Drawing.Font)props["ToolTipFont"];

			// The direct (int) unboxing only succeeds when the deserialized value is a boxed
			// Int32. Any other numeric type throws InvalidCastException.
			if (props.ContainsKey("ToolTipHorizontalOffset"))
				if (props["ToolTipHorizontalOffset"] != null)
					IxvoTran.Charting.ToolTip.HorizontalOffset = (int)props["ToolTipHorizontalOffset"];

			if (props.ContainsKey("ToolTipVerticalOffset"))
				if (props["ToolTipVerticalOffset"] != null)
					IxvoTran.Charting.ToolTip.VerticalOffset = (int)props["ToolTipVerticalOffset"];

			if (props.ContainsKey("ToolTipHorizontalPadding"))
				if (props["ToolTipHorizontalPadding"] != null)
					IxvoTran.Charting.ToolTip.HorizontalPadding = (int)props["ToolTipHorizontalPadding"];

			if (props.ContainsKey("ToolTipVerticalPadding"))
				if (props["ToolTipVerticalPadding"] != null)
					IxvoTran.Charting.ToolTip.VerticalPadding = (int)props["ToolTipVerticalPadding"];
			
			// Returns the raw dictionary so that callers can read keys not handled here.
			return props;
		}

		#endregion

		/// <summary>
		/// Creates a plot object supporting this chart.
		/// </summary>
		/// <returns>The created plot object.</returns>
		protected virtual Plot CreatePlot()
		{
            // Called from the base constructor, which runs before a derived class's constructor
            // body. An override must not depend on fields that the derived constructor sets.
            return new Plot2D();
		}

		/// <summary>
		/// Initializes a new instance of the Chart class.
		/// </summary>
		protected Chart()
		{
			plot = CreatePlot();
			// Default theme, used until FromJson or the caller replaces it.
			Theme = new Theme(
				new SolidBrush(Color.LightGreen),
				new SolidBrush(Color.Black),
				2d,
				System.Drawing.Drawing2D.DashStyle.Solid);

			// Title, subtitle and ChartPanel are added to LayoutPanel in this order, which gives
			// their order in that panel.
			TitlePanel = new TextComponent();
			TitlePanel.HorizontalAlignment = LayoutAlignment.Stretch;
			LayoutPanel.Children.Add(TitlePanel);

			SubtitlePanel = new TextComponent { StyleHint = TextStyleHint.Subtitle };
			SubtitlePanel.HorizontalAlignment = LayoutAlignment.Stretch;
			LayoutPanel.Children.Add(SubtitlePanel);

			ChartPanel = new GridPanel();

			plotPanel = new SimplePanel();
			plotPanel.HorizontalAlignment = LayoutAlignment.Stretch;
			plotPanel.VerticalAlignment = LayoutAlignment.Stretch;

			// Collapsed until PlotImageLocation is set. It is added to plotPanel before the plot.
			plotImage = new ImageComponent();
			plotImage.ImageAlign = ImageAlign.Stretch;
			plotImage.Visibility = Visibility.Collapsed;
			plotPanel.Children.Add(plotImage);
			plotPanel.Children.Add(plot);

			// Right-aligned strip with a 4-unit margin. It stays collapsed until ShowZoomWidgets
			// is set to true.
			StackPanel zoomStack = new StackPanel { Orientation = Orientation.Horizontal };
			zoomStack.HorizontalAlignment = LayoutAlignment.Far;
			zoomStack.Margin = new Margins(4d);
			zoomWidgetsPanel = zoomStack;
			zoomWidgetsPanel.Visibility = Visibility.Collapsed;

			// Rounded only on its left corners so that it can join the zoom-out button into one
			// shape. It stays hidden until the plot reports a zoom.
			ButtonComponent resetButton = new ButtonComponent
			{
				Content = new BorderComponent
				{
					BorderBrush = new SolidBrush(Color.LightSteelBlue),
					BorderThickness = 1d,
					Padding = 2d,
					CornerRadiusBottomLeft = 10d,
					CornerRadiusBottomRight = 0d,
					CornerRadiusTopLeft = 10d,
					CornerRadiusTopRight = 0d,
					Content = new ImageComponent
					{
						Image = IxvoTran.Charting.Properties.Resources.ZoomReset,
						AutoSize = true
					}
				}
			};
			resetButton.Margin = new Margins(0d, 0d, 0d, 0d);
			resetButton.ToolTip = ResourceStrings.ReadString(1499);
			resetButton.Visibility = Visibility.Collapsed;
			zoomWidgetsPanel.Children.Add(resetButton);

			// Fully rounded while it is the only visible button. The ZoomChanged handler squares
			// its left side when the reset button appears.
			ButtonComponent zoomOutButton = new ButtonComponent
			{
				Content = new BorderComponent
				{
					BorderBrush = new SolidBrush(Color.LightSteelBlue),
					BorderThickness = 1d,
					Padding = 2d,
					CornerRadiusBottomLeft = 10d,
					CornerRadiusBottomRight = 10d,
					CornerRadiusTopLeft = 10d,
					CornerRadiusTopRight = 10d,
					Content = new ImageComponent
					{
						Image = IxvoTran.Charting.Properties.Resources.ZoomOut,
						AutoSize = true
					}
				}
			};
			zoomOutButton.ToolTip = ResourceStrings.ReadString(1520);
			zoomWidgetsPanel.Children.Add(zoomOutButton);

			plotPanel.Children.Add(zoomWidgetsPanel);

			// The zoom handler is attached only when CreatePlot returned a Plot2D. With any other
			// plot, the buttons never change state.
			Plot2D zoomPlot = plot as Plot2D;
			if (zoomPlot != null)
			{
				// When zoomed, shows the reset button and squares zoom-out's left corners so the
				// two buttons meet. Otherwise it hides reset and restores the 10-unit radius. The
				// lambda captures both buttons, so later rebuilding of this strip must keep these
				// references.
				zoomPlot.ZoomChanged += (sender, e) =>
				{
					if (zoomPlot.IsZoomed)
					{
						resetButton.Visibility = Visibility.Visible;
						BorderComponent zoomedBorder = zoomOutButton.Content as BorderComponent;
						zoomedBorder.CornerRadiusTopLeft = 0d;
						zoomedBorder.CornerRadiusBottomLeft = 0d;
						return;
					}

					resetButton.Visibility = Visibility.Collapsed;
					BorderComponent border = zoomOutButton.Content as BorderComponent;
					border.CornerRadiusTopLeft = 10d;
					border.CornerRadiusBottomLeft = 10d;
				};
			}

			// plotPanel is the content of ChartPanel, and ChartPanel comes after the subtitle in
			// LayoutPanel.
			ChartPanel.Children.Add(plotPanel);
			LayoutPanel.Children.Add(ChartPanel);

			legend.Margin = new Margins(10d);
			// The legend goes into RootPanel rather than LayoutPanel. FromJson removes and re-adds
			// it in the same RootPanel.
			RootPanel.Children.Add(legend);

			DataBoundSeries = new List<Series>();

			// Adds the Theme and Margins converters to this instance's converter list, alongside
			// whatever the base class already holds.
			Converters.Add(new ThemeConverter());
			Converters.Add(new MarginsConverter());
		}

		/// <summary>
		/// Initializes a new instance of the Chart class.
		/// </summary>
		protected Chart(SeriesRenderer renderer) : this()
		{
			Plot.SeriesRenderers.Add(renderer);
			legend.Content.Add(renderer);
		}

		#region Renderers

		/// <summary>
		/// Gets a reference to the Plot object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Plot Plot
		{
			get { return plot; }
		}

		/// <summary>
		/// Gets the <see cref="SeriesRenderer"/> object that
		/// renders series shapes.
		/// </summary>
		protected abstract SeriesRenderer SeriesRenderer
		{
			get;
		}

		#endregion

		#region Panels

		/// <summary>
		/// Gets the panel that holds PlotPanel and zoom widgets.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public IxvoTran.Charting.Components.Panel PlotPanel
		{
			get	{ return plotPanel;	}
		}

		/// <summary>
		/// Gets the panel that provides the main layout in the chart.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public GridPanel ChartPanel 
		{ 
			get { return chartPanel; }
			set { chartPanel = value; }
		}

		#endregion

		#region Title

		/// <summary>
		/// Gets the component that draws the title.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal TextComponent TitlePanel
		{
			get { return titlePanel; }
			set { titlePanel = value; }
		}

		/// <summary>
		/// Specifies the title of this chart.
		/// </summary>
		[Description("Specifies the title of this chart.")]
		[DefaultValue("")]
		[Category("Appearance")]
		public string Title
		{
			// Stores nothing here. The text lives only in TitlePanel.
			get { return TitlePanel.Text; }
			set { TitlePanel.Text = value; }
		}

		/// <summary>
		/// Specifies the margin space around Title.
		/// </summary>
		[Description("Specifies the margin space around Title.")]
		[Category("Appearance")]
		public Margins TitleMargin
		{
			get { return TitlePanel.Margin; }
			set { TitlePanel.Margin = value; }
		}

		/// <summary>
		/// Designer persistence for a margin is based on whether it is null, not on a default
		/// value.
		/// </summary>
		bool ShouldSerializeTitleMargin()
		{
			return TitleMargin != null;
		}

		void ResetTitleMargin()
		{
			TitleMargin = null;
		}

		/// <summary>
		/// Specifies the name of Font used to draw chart's Title.
		/// </summary>
		[Description("Specifies the name of Font used to draw chart's Title.")]
		[DefaultValue("Verdana")]
		[Category("Appearance")]
		public string TitleFontName
		{
			get { return TitlePanel.FontName; }
			set { TitlePanel.FontName = value; }
		}

		/// <summary>
		/// Specifies the size of Font used to draw chart's Title.
		/// </summary>
		[Description("Specifies the size of Font used to draw chart's Title.")]
		[DefaultValue(10d)]
		[Category("Appearance")]
		public double? TitleFontSize
		{
			// Nullable because TitlePanel.FontSize is nullable. FromJson always sets a value here.
			get { return TitlePanel.FontSize; }
			set {  TitlePanel.FontSize = value; }
		}

		/// <summary>
		/// Specifies the style of Font used to draw chart's Title.
		/// </summary>
		[Description("Specifies the style of Font used to draw chart's Title.")]
		[DefaultValue(FontStyle.Regular)]
		[Category("Appearance")]
		public FontStyle? TitleFontStyle
		{
			get { return TitlePanel.FontStyle; }
			set { TitlePanel.FontStyle = value; }
		}

		/// <summary>
		/// Specifies the Brush used to draw chart's Title.
		/// </summary>
		[Description("Specifies the Brush used to draw chart's Title.")]
		[Category("Appearance")]
		public Brush TitleBrush
		{
			get { return TitlePanel.TextBrush; }
			set { TitlePanel.TextBrush = value; }
		}

		/// <summary>
		/// Brushes have no DefaultValue attribute, so persistence depends on whether the brush is
		/// null.
		/// </summary>
		bool ShouldSerializeTitleBrush()
		{
			return TitleBrush != null;
		}

		void ResetTitleBrush()
		{
			TitleBrush = null;
		}

		#endregion

		#region Subtitle

		/// <summary>
		/// Specifies the sub-title of this chart.
		/// </summary>
		[Description("Specifies the sub-title of this chart.")]
		[Category("Appearance")]
		[DefaultValue("")]
		public string Subtitle
		{
			get { return SubtitlePanel.Text; }
			set { SubtitlePanel.Text = value; }
		}

		/// <summary>
		/// Gets the component that draws the subtitle.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal TextComponent SubtitlePanel
		{
			get { return subtitlePanel; }
			set { subtitlePanel = value; }
		}

		/// <summary>
		/// Specifies the margin space around Subtitle.
		/// </summary>
		[Description("Specifies the margin space around Subtitle.")]
		[Category("Appearance")]
		public Margins SubtitleMargin
		{
			get { return SubtitlePanel.Margin; }
			set { SubtitlePanel.Margin = value; }
		}

		bool ShouldSerializeSubtitleMargin()
		{
			return SubtitleMargin != null;
		}

		void ResetSubtitleMargin()
		{
			SubtitleMargin = null;
		}

		/// <summary>
		/// Specifies the name of Font used to draw chart's Subtitle.
		/// </summary>
		[Description("Specifies the name of Font used to draw chart's Subtitle.")]
		[DefaultValue("Verdana")]
		[Category("Appearance")]
		public string SubtitleFontName
		{
			get { return SubtitlePanel.FontName; }
			set { SubtitlePanel.FontName = value; }
		}

		/// <summary>
		/// Specifies the size of Font used to draw chart's Subtitle.
		/// </summary>
		[Description("Specifies the size of Font used to draw chart's Subtitle.")]
		[DefaultValue(10d)]
		[Category("Appearance")]
		public double? SubtitleFontSize
		{
			get { return SubtitlePanel.FontSize; }
			set {  SubtitlePanel.FontSize = value; }
		}

		/// <summary>
		/// Specifies the style of Font used to draw chart's Subtitle.
		/// </summary>
		[Description("Specifies the style of Font used to draw chart's Subtitle.")]
		[DefaultValue(FontStyle.Regular)]
		[Category("Appearance")]
		public FontStyle? SubtitleFontStyle
		{
			get { return SubtitlePanel.FontStyle; }
			set { SubtitlePanel.FontStyle = value; }
		}

		/// <summary>
		/// Specifies the Brush used to draw chart's Subtitle.
		/// </summary>
		[Description("Specifies the Brush used to draw chart's Subtitle.")]
		[Category("Appearance")]
		[DefaultValue(null)]
		public Brush SubtitleBrush
		{
			get { return SubtitlePanel.TextBrush; }
			set { SubtitlePanel.TextBrush = value; }
		}

		bool ShouldSerializeSubtitleBrush()
		{
			return SubtitleBrush != null;
		}

		void ResetSubtitleBrush()
		{
			SubtitleBrush = null;
		}

		#endregion

		#region PlotImage

		/// <summary>
		/// Specifies the Image drawn inside chart's plot area.
		/// </summary>
		[Description("Specifies the Image drawn inside chart's plot area.")]
		[Category("Appearance")]
		[DefaultValue(null)]
		public string PlotImageLocation
		{
            get { return plotImageLocation; }
			// Stores the string only and does no image loading here. Null collapses the image, and
			// any other value, including an empty string, makes it visible.
			set
			{
                plotImageLocation = value;
				plotImage.Visibility = value == null ?
					Visibility.Collapsed : Visibility.Visible;
			}
		}

		/// <summary>
		/// Specifies whether auto-size mode is enabled for PlotImage.
		/// </summary>
		[Description("Specifies whether auto-size mode is enabled for PlotImage.")]
		[Category("Appearance")]
		[DefaultValue(false)]
		public bool PlotImageAutoSize
		{
			// Forwards to plotImage, so it applies whether or not the image is currently visible.
			get { return plotImage.AutoSize; }
			set { plotImage.AutoSize = value; }
		}

		/// <summary>
		/// Specifies the alignment of PlotImage relatively to the plot boundaries.
		/// </summary>
		[Description("Specifies the alignment of PlotImage relatively to the plot boundaries.")]
		[Category("Appearance")]
		[DefaultValue(typeof(ImageAlign), "Stretch")]
		public ImageAlign PlotImageAlign
		{
			get { return plotImage.ImageAlign; }
			set { plotImage.ImageAlign = value; }
		}
		#endregion

		#region Legend

		/// <summary>
		/// Specifies the legend title.
		/// </summary>
		[Description("Specifies the legend title.")]
		[DefaultValue("")]
		[Category("Appearance")]
		public string LegendTitle
		{
			// These legend properties read the legend field each time, so after FromJson swaps the
			// legend they apply to the new instance.
			get { return legend.Title; }
			set { legend.Title = value; }
		}

		/// <summary>
		/// Specifies whether to display the legend title.
		/// </summary>
		[Description("Specifies whether to display the legend title.")]
		[Category("Appearance")]
		[DefaultValue(true)]
		public bool ShowLegendTitle
		{
			get { return legend.ShowTitle; }
			set { legend.ShowTitle = value; }
		}

		/// <summary>
		/// Specifies the distance between adjacent entries in the legend.
		/// </summary>
		[Description("Specifies the distance between adjacent entries in the legend.")]
		[Category("Appearance")]
		[DefaultValue(5d)]
		public double LegendSpacing
		{
			get { return legend.Spacing; }
			set { legend.Spacing = value; }
		}

		/// <summary>
		/// Specifies the horizontal alignment of the legend.
		/// </summary>
		[Description("Specifies the horizontal alignment of the legend.")]
		[Category("Appearance")]
		[DefaultValue(LayoutAlignment.Near)]
		public LayoutAlignment LegendHorizontalAlignment
		{
			get { return legend.HorizontalAlignment; }
			set { legend.HorizontalAlignment = value; }
		}

		/// <summary>
		/// Specifies the vertical alignment of the legend.
		/// </summary>
		[Description("Specifies the vertical alignment of the legend.")]
		[Category("Appearance")]
		[DefaultValue(LayoutAlignment.Near)]
		public LayoutAlignment LegendVerticalAlignment
		{
			get { return legend.VerticalAlignment; }
			set { legend.VerticalAlignment = value; }
		}

		/// <summary>
		/// Specifies the margin space around the legend.
		/// </summary>
		[Description("Specifies the margin space around the legend.")]
		[Category("Appearance")]
		public Margins LegendMargin
		{
			get { return legend.Margin; }
			set { legend.Margin = value; }
		}

		bool ShouldSerializeLegendMargin()
		{
			return LegendMargin != null;
		}

		void ResetLegendMargin()
		{
			LegendMargin = null;
		}

		/// <summary>
		/// Specifies whether the chart should draw a legend.
		/// </summary>
		[Description("Specifies whether the chart should draw a legend.")]
		[Category("Appearance")]
		[DefaultValue(false)]
		public bool ShowLegend
		{
			// True only for Visible. Any other Visibility value reads as false, and setting false
			// always uses Collapsed.
			get { return legend.Visibility == Visibility.Visible; }
			set { legend.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
		}

		/// <summary>
		/// Gets a reference to the LegendRenderer
		/// component that draws the legend.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public LegendRenderer LegendRenderer
		{
			get { return legend; }
		}

		/// <summary>
		/// Specifies whether users are allowed to move the legend.
		/// </summary>
		[Description("Specifies whether users are allowed to move the legend.")]
		[DefaultValue(true)]
		[Category("Behavior")]
		public bool AllowMoveLegend
		{
			// The null check returns false when no legend exists. The setter skips the assignment
			// when the value is unchanged.
			get { return (legend != null) ? legend.AllowMove : false; }
			set
			{
				if (legend != null)
				{
					if (legend.AllowMove != value)
						legend.AllowMove = value;
				}
			}
		}

		#endregion

		/// <summary>
		/// Specifies whether the plot should show zoom buttons.
		/// </summary>
		[Description("Specifies whether the plot should show zoom buttons.")]
		[DefaultValue(false)]
		[Category("Appearance")]
		public bool ShowZoomWidgets
		{
			get
			{
				return showZoomWidgets;
			}
			set
			{
				// An unchanged value returns early, which avoids a needless layout pass.
				if (showZoomWidgets == value)
					return;

				showZoomWidgets = value;

				// Re-layout of plotPanel follows so that the panel is measured again with the
				// strip shown or collapsed.
				zoomWidgetsPanel.Visibility = showZoomWidgets ? Visibility.Visible : Visibility.Collapsed;
				plotPanel.InvalidateLayout();
			}
		}

		/// <summary>
		/// Specifies what kind of labels from data series should be drawn.
		/// </summary>
		[Description("Specifies what kind of labels from data series should be drawn.")]
		[Category("Appearance")]
		[DefaultValue(typeof(LabelKinds), "All")]
		public LabelKinds ShowDataLabels
		{
			// Nothing is cached here. The derived SeriesRenderer is asked on every read, so the
			// value follows whichever renderer that property returns.
			get
			{
				return SeriesRenderer.ShowDataLabels;
			}
			set
			{
				// Writes only when the value differs, the same as ShowHighlight and ShowToolTips
				// below.
				if(SeriesRenderer.ShowDataLabels == value)
					return;

				SeriesRenderer.ShowDataLabels = value;
			}
		}

		/// <summary>
		/// Specifies whether to show highlights on data items.
		/// </summary>
		[Description("Specifies whether to show highlights on data items.")]
		[Category("Appearance")]
		[DefaultValue(typeof(bool), "true")]
		public bool ShowHighlight
		{
			get
			{
				// Highlighting is a setting of the series renderer, not of the plot.
				return SeriesRenderer.ShowHighlight;
			}
			set
			{
				if(SeriesRenderer.ShowHighlight == value)
					return;

				SeriesRenderer.ShowHighlight = value;
			}
		}

		/// <summary>
		/// Specifies whether to show tooltips.
		/// </summary>
		[Description("Specifies whether to show tooltips.")]
		[Category("Appearance")]
		[DefaultValue(typeof(bool), "true")]
		public bool ShowToolTips
		{
			get
			{
				// Applies per chart through its renderer. The tooltip look set in FromJson is
				// shared across charts.
				return SeriesRenderer.ShowToolTips;
			}
			set
			{
				if(SeriesRenderer.ShowToolTips == value)
					return;
				
				SeriesRenderer.ShowToolTips = value;
			}
		}

	}
}
