using System;
using System.Collections.Generic;
using IxvoTran.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing;
#if !MAUI && !XAMARIN
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
#endif

namespace IxvoTran.Charting
{
	/// <summary>
	/// Controls the visual appearance of a basic chart.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Theme : INotifyPropertyChanged
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Theme"/> class.
		/// </summary>
		public Theme()
		{
			// SeriesStyle is created before anything else because the Uniform, Common and Series
			// properties all read and write through it.
			SeriesStyle = new MixedSeriesStyle(
				new SolidBrush(WHITE), new SolidBrush(DARK_GRAY),
				1, DashStyle.Solid);

			// DefaultFill creates the text styles. Until it runs, every font and text-brush
			// property would dereference a null style.
			DefaultFill();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Theme"/> class.
		/// </summary>
		public Theme(Brush fill, Brush stroke, double strokeThickness,
			DashStyle strokeDashStyle)
		{
			// The caller's fill, stroke, thickness and dash style become the uniform series style.
			// Everything else gets the same defaults as the parameterless constructor.
			SeriesStyle = new MixedSeriesStyle(
				fill, stroke, strokeThickness, strokeDashStyle);

			DefaultFill();
		}

		/// <summary>
		/// Sets the starting look of every part except the series style and the plot and axis
		/// fields, which keep their field initializers. These assignments go through the property
		/// setters and raise PropertyChanged, but a constructor has no listeners yet.
		/// </summary>
		void DefaultFill()
		{
			// Font names not assigned here, as for the title and subtitle, stay at whatever a new
			// TextStyle holds.
			TitleStyle = new TextStyle();
			TitleStyle.FontSize = 20.0;
			TitleStyle.TextBrush = new SolidBrush(DARK_GRAY);

			SubtitleStyle = new TextStyle();
			SubtitleStyle.FontSize = 12;
			SubtitleStyle.TextBrush = new SolidBrush(DARK_GRAY);

			AxisLabelsStyle = new TextStyle();
			AxisLabelsStyle.FontName = "Verdana";
			AxisLabelsStyle.FontSize = 8.0;
			AxisLabelsStyle.TextBrush = new SolidBrush(DARK_GRAY);

			AxisTitleStyle = new TextStyle();
			AxisTitleStyle.FontName = "Verdana";
			AxisTitleStyle.FontSize = 9.0;
			AxisTitleStyle.TextBrush = new SolidBrush(DARK_GRAY);

			DataLabelsStyle = new TextStyle();
			DataLabelsStyle.FontName = "Arial";
			DataLabelsStyle.FontSize = 8.0;
			DataLabelsStyle.TextBrush = new SolidBrush(INVERSE_GRAY);

			WidgetStyle = new TextStyle();
			WidgetStyle.TextBrush = new SolidBrush(MEDIUM_BLUE);
			WidgetStyle.FontName = "Verdana";
			WidgetStyle.FontStyle = FontStyle.Bold;
			WidgetStyle.FontSize = 9.0;

			LegendTitleStyle = new TextStyle();
			LegendTitleStyle.FontName = "Verdana";
			LegendTitleStyle.FontSize = 11;
			LegendTitleStyle.TextBrush = new SolidBrush(DARK_GRAY);

			LegendBackground = new SolidBrush(WHITE);
			LegendBorderStroke = new SolidBrush(LIGHT_GRAY);

			// Grid fields have no initializers, so without these lines the thickness would be 0
			// and the colours empty.
			GridLineColor = LIGHT_GRAY;
			GridLineThickness = 1.0;
			GridLineStyle = DashStyle.Solid;
			GridColor1 = Color.White;
			GridColor2 = Color.White;

			GaugeBackground = new SolidBrush(LIGHT_GRAY);
			GaugeStroke = new SolidBrush(BLACK);
			GaugeStrokeThickness = 2;

			GaugeScaleBackground = new SolidBrush(WHITE);
			GaugeScaleStroke = new SolidBrush(DARK_GRAY);
			GaugeScaleStrokeThickness = 1;

			GaugePointerBackground = new SolidBrush(DARK_RED);
			GaugePointerStroke = new SolidBrush(BRICK);
			GaugePointerStrokeThickness = 2;

			GaugeTickBackground = new SolidBrush(MEDIUM_GRAY);
			GaugeTickStroke = new SolidBrush(DARK_GRAY);
			GaugeTickStrokeThickness = 1;

			GaugeFontName = "Verdana";
			GaugeFontStyle = FontStyle.Regular;
		}

		/// <summary>
		/// Loads a theme from a string containing a XML document.
		/// </summary>
		/// <param name="xml">The xml source from which the theme is loaded.</param>
		public void LoadFromString(string xml)
		{
			// XDocument.Parse throws on malformed XML before any property is changed.
			System.Xml.Linq.XDocument doc = System.Xml.Linq.XDocument.Parse(xml);
			// Every persist context gets the same FileVersion, whether it is used for loading or
			// saving.
			XmlPersistContext context = new XmlPersistContext(doc, FileVersion);
			LoadFrom(doc, context);
		}

		/// <summary>
		/// Loads a theme from an XML file.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		public void LoadFrom(string fileName)
		{
			System.Xml.Linq.XDocument doc = System.Xml.Linq.XDocument.Load(fileName);
			XmlPersistContext context = new XmlPersistContext(doc, FileVersion);
			LoadFrom(doc, context);
		}

		/// <summary>
		/// Loads theme from an XML element.
		/// </summary>
		public void LoadFrom(System.Xml.Linq.XElement element)
		{
			// The context is bound to the element's owning document, while the Theme child is
			// looked up under the element itself.
			XmlPersistContext context = new XmlPersistContext(element.Document, FileVersion);
			LoadFrom(element, context);
		}

		void LoadFrom(System.Xml.Linq.XContainer parent, XmlPersistContext context)
		{
			// The Theme element must be a direct child of the container passed in. SaveTo adds it
			// the same way, so saving to an element and loading from that same element
			// round-trips.
			System.Xml.Linq.XElement themeNode = parent.Element("Theme");
			// Missing Theme stops the load before notifications are turned off or any property is
			// touched.
			if (themeNode == null)
				throw new System.FormatException("Theme node missing or invalid");

			// Turns off per-property notifications so listeners get one "Theme" event at the end
			// instead of one event for every setting assigned below.
			disableNotifications = true;

			// The brush and image tables are read before any ReadBrush call below. SaveTo writes
			// them after every WriteBrush call, so the table follows all the brushes written into
			// Settings.
			System.Xml.Linq.XElement seriesStyleNode = themeNode.Element("SeriesStyle");
			if (seriesStyleNode != null)
			{
				context.ReadBrushTable(seriesStyleNode);
				context.ReadImageTable(seriesStyleNode);
			}

			// When Settings is absent, every property keeps its current value. When it is present,
			// every property below is assigned from the file, using whatever the reader returns
			// for missing items.
			System.Xml.Linq.XElement themeSettingsNode = themeNode.Element("Settings");
			if (themeSettingsNode != null)
			{
				TitleFontName = context.ReadString("TitleFontName", themeSettingsNode);
				TitleFontSize = context.ReadDouble("TitleFontSize", themeSettingsNode);
				TitleFontStyle = (FontStyle)context.ReadEnum("TitleFontStyle", themeSettingsNode);
				TitleBrush = context.ReadBrush("TitleBrush", themeSettingsNode);

				SubtitleFontName = context.ReadString("SubtitleFontName", themeSettingsNode);
				SubtitleFontSize = context.ReadDouble("SubtitleFontSize", themeSettingsNode);
				SubtitleFontStyle = (FontStyle)context.ReadEnum("SubtitleFontStyle", themeSettingsNode);
				SubtitleBrush = context.ReadBrush("SubtitleBrush", themeSettingsNode);

				AxisLabelsFontName = context.ReadString("AxisLabelsFontName", themeSettingsNode);
				AxisLabelsFontSize = context.ReadDouble("AxisLabelsFontSize", themeSettingsNode);
				AxisLabelsFontStyle = (FontStyle)context.ReadEnum("AxisLabelsFontStyle", themeSettingsNode);
				AxisLabelsBrush = context.ReadBrush("AxisLabelsBrush", themeSettingsNode);

				AxisTitleFontName = context.ReadString("AxisTitleFontName", themeSettingsNode);
				AxisTitleFontSize = context.ReadDouble("AxisTitleFontSize", themeSettingsNode);
				AxisTitleFontStyle = (FontStyle)context.ReadEnum("AxisTitleFontStyle", themeSettingsNode);
				AxisTitleBrush = context.ReadBrush("AxisTitleBrush", themeSettingsNode);

				DataLabelsFontName = context.ReadString("DataLabelsFontName", themeSettingsNode);
				DataLabelsFontSize = context.ReadDouble("DataLabelsFontSize", themeSettingsNode);
				DataLabelsFontStyle = (FontStyle)context.ReadEnum("DataLabelsFontStyle", themeSettingsNode);
				DataLabelsBrush = context.ReadBrush("DataLabelsBrush", themeSettingsNode);

                WidgetFontName = context.ReadString("WidgetFontName", themeSettingsNode);
                WidgetFontSize = context.ReadDouble("WidgetFontSize", themeSettingsNode);
                WidgetFontStyle = (FontStyle)context.ReadEnum("WidgetFontStyle", themeSettingsNode);
				WidgetBrush = context.ReadBrush("WidgetBrush", themeSettingsNode);

				LegendTitleFontName = context.ReadString("LegendTitleFontName", themeSettingsNode);
				LegendTitleFontSize = context.ReadDouble("LegendTitleFontSize", themeSettingsNode);
				LegendTitleFontStyle = (FontStyle)context.ReadEnum("LegendTitleFontStyle", themeSettingsNode);
				LegendTitleBrush = context.ReadBrush("LegendTitleBrush", themeSettingsNode);

				PlotBackground = context.ReadBrush("PlotBackground", themeSettingsNode);
				PlotBorderStroke = context.ReadBrush("PlotBorderStroke", themeSettingsNode);
				PlotBorderStrokeThickness = context.ReadDouble("PlotBorderStrokeThickness", themeSettingsNode);
				PlotBorderStrokeDashStyle = (DashStyle)context.ReadEnum("PlotBorderStrokeDashStyle", themeSettingsNode);

				LegendBackground = context.ReadBrush("LegendBackground", themeSettingsNode);
				LegendBorderStroke = context.ReadBrush("LegendBorderStroke", themeSettingsNode);
				LegendBorderStrokeThickness = context.ReadDouble("LegendBorderStrokeThickness", themeSettingsNode);
				LegendBorderStrokeDashStyle = (DashStyle)context.ReadEnum("LegendBorderStrokeDashStyle", themeSettingsNode);

				AxisStroke = context.ReadBrush("AxisStroke", themeSettingsNode);
				AxisStrokeThickness = context.ReadDouble("AxisStrokeThickness", themeSettingsNode);
				AxisStrokeDashStyle = (DashStyle)context.ReadEnum("AxisStrokeDashStyle", themeSettingsNode);
				HighlightStroke = context.ReadBrush("HighlightStroke", themeSettingsNode);
				HighlightStrokeThickness = context.ReadDouble("HighlightStrokeThickness", themeSettingsNode);
				HighlightStrokeDashStyle = (DashStyle)context.ReadEnum("HighlightStrokeDashStyle", themeSettingsNode);

				// These grid reads pass their own fallbacks, Gray, 1.0 and Solid. They apply when
				// the element is absent, and they differ from the LIGHT_GRAY line colour set by
				// the constructor.
				GridLineColor = context.ReadColor("GridLineColor", themeSettingsNode, Color.Gray);
				GridLineThickness = context.ReadDouble("GridLineThickness", themeSettingsNode, 1.0);
				GridLineStyle = (DashStyle)context.ReadEnum("GridLineStyle", themeSettingsNode, DashStyle.Solid);
				GridColor1 = context.ReadColor("GridColor1", themeSettingsNode);
				GridColor2 = context.ReadColor("GridColor2", themeSettingsNode);

				DataLabelsBackground = context.ReadBrush("DataLabelsBackground", themeSettingsNode);
				DataLabelsBorderStroke = context.ReadBrush("DataLabelsBorderStroke", themeSettingsNode);

				// Presence of the element, not its value, decides between a number and null.
				// SaveTo writes this element only when the thickness has a value, so null survives
				// a round trip.
				if(themeSettingsNode.Element("DataLabelsBorderThickness") != null)
					DataLabelsBorderThickness = context.ReadDouble("DataLabelsBorderThickness", themeSettingsNode, 1);
				else
					DataLabelsBorderThickness = null;

				// Same presence rule as the border thickness. An absent element restores null,
				// meaning no explicit dash style.
				if(themeSettingsNode.Element("DataLabelsBorderDashStyle") != null)
					DataLabelsBorderDashStyle =
						(DashStyle)context.ReadEnum("DataLabelsBorderDashStyle", themeSettingsNode, DashStyle.Solid);
				else
					DataLabelsBorderDashStyle = null;

				GaugeBackground = context.ReadBrush("GaugeBackground", themeSettingsNode);
				GaugeStroke = context.ReadBrush("GaugeStroke", themeSettingsNode);
				GaugeStrokeThickness = context.ReadDouble("GaugeStrokeThickness", themeSettingsNode);

				GaugeScaleBackground = context.ReadBrush("GaugeScaleBackground", themeSettingsNode);
				GaugeScaleStroke = context.ReadBrush("GaugeScaleStroke", themeSettingsNode);
				GaugeScaleStrokeThickness = context.ReadDouble("GaugeScaleStrokeThickness", themeSettingsNode);

				GaugePointerBackground = context.ReadBrush("GaugePointerBackground", themeSettingsNode);
				GaugePointerStroke = context.ReadBrush("GaugePointerStroke", themeSettingsNode);
				GaugePointerStrokeThickness = context.ReadDouble("GaugePointerStrokeThickness", themeSettingsNode);

				GaugeTickBackground = context.ReadBrush("GaugeTickBackground", themeSettingsNode);
				GaugeTickStroke = context.ReadBrush("GaugeTickStroke", themeSettingsNode);
				GaugeTickStrokeThickness = context.ReadDouble("GaugeTickStrokeThickness", themeSettingsNode);

				GaugeFontName = context.ReadString("GaugeFontName", themeSettingsNode);
				GaugeFontStyle = (FontStyle)context.ReadEnum("GaugeFontStyle", themeSettingsNode);
				GaugeFontSize = context.ReadDouble("GaugeFontSize", themeSettingsNode, 0.0);

				UniformSeriesFill = context.ReadBrush("UniformSeriesFill", themeSettingsNode);
				UniformSeriesStroke = context.ReadBrush("UniformSeriesStroke", themeSettingsNode);
				UniformSeriesStrokeThickness = context.ReadDouble("UniformSeriesStrokeThickness", themeSettingsNode);
				UniformSeriesStrokeDashStyle = (DashStyle)context.ReadEnum("UniformSeriesStrokeDashStyle", themeSettingsNode);

				CommonSeriesFills = context.ReadBrushList("CommonSeriesFills", "Brush", themeSettingsNode);
				CommonSeriesStrokes = context.ReadBrushList("CommonSeriesStrokes", "Brush", themeSettingsNode);
				CommonSeriesStrokeThicknesses = context.ReadDoubleList("CommonSeriesStrokeThicknesses", "Thickness", themeSettingsNode);
				// Dash styles go through LoadDashStyles rather than ReadEnum. Each item is parsed
				// as an integer, and SaveDashStyles writes them under the same "Thickness" item
				// name, so both names must change together.
				CommonSeriesStrokeDashStyles = LoadDashStyles(context, "CommonSeriesStrokeDashStyles", "Thickness", themeSettingsNode);

				// A missing SeriesFills element sets the property to null rather than keeping the
				// old value. An element with no FillSet children gives an empty outer list, which
				// is not null.
				System.Xml.Linq.XElement seriesFillsNode = themeSettingsNode.Element("SeriesFills");
				if (seriesFillsNode != null)
				{
					// Each FillSet becomes one inner list, in document order. So the index of a
					// set is the index of the series it styles.
					SeriesFills = new List<List<Brush>>();
					foreach (System.Xml.Linq.XElement child in seriesFillsNode.Elements("FillSet"))
					{
						List<Brush> load = context.ReadBrushList(child, "Brush");
						SeriesFills.Add(load);
					}
				}
				else
					SeriesFills = null;

				// Same rules as SeriesFills: an absent element gives null, and each StrokeSet is
				// one series in document order.
				System.Xml.Linq.XElement seriesStrokesNode = themeSettingsNode.Element("SeriesStrokes");
				if (seriesStrokesNode != null)
				{
					SeriesStrokes = new List<List<Brush>>();
					foreach (System.Xml.Linq.XElement child in seriesStrokesNode.Elements("StrokeSet"))
					{
						List<Brush> load = context.ReadBrushList(child, "Brush");
						SeriesStrokes.Add(load);
					}
				}
				else
					SeriesStrokes = null;

				// Same rules as SeriesFills, with ThicknessSet children holding "Thickness" items.
				System.Xml.Linq.XElement seriesStrokeThicknessesNode = themeSettingsNode.Element("SeriesStrokeThicknesses");
				if (seriesStrokeThicknessesNode != null)
				{
					SeriesStrokeThicknesses = new List<List<double>>();
					foreach (System.Xml.Linq.XElement child in seriesStrokeThicknessesNode.Elements("ThicknessSet"))
					{
						List<double> load = context.ReadDoubleList(child, "Thickness");
						SeriesStrokeThicknesses.Add(load);
					}
				}
				else
					SeriesStrokeThicknesses = null;

				// Same rules as SeriesFills. Each DashStyleSet is parsed by LoadDashStyles with
				// "Thickness" as the item name, matching what SaveTo writes.
				System.Xml.Linq.XElement seriesStrokeDashStylesNode = themeSettingsNode.Element("SeriesStrokeDashStyles");
				if(seriesStrokeDashStylesNode != null)
				{
					SeriesStrokeDashStyles = new List<List<DashStyle>>();
					foreach(System.Xml.Linq.XElement ds in seriesStrokeDashStylesNode.Elements("DashStyleSet"))
					{
						SeriesStrokeDashStyles.Add(LoadDashStyles(context, ds, "Thickness"));
					}
				}
				else
					SeriesStrokeDashStyles = null;
			}

			// Notifications are turned back on only here, after every setting has been read. A
			// single "Theme" change is then raised, even when no Settings element was present and
			// nothing changed.
			disableNotifications = false;
			FirePropertyChanged("Theme");
		}

		/// <summary>
		/// Returns null when the named child is absent, so an unsaved null list stays null after
		/// loading. An empty child yields an empty list.
		/// </summary>
		static List<DashStyle> LoadDashStyles(
			XmlPersistContext context, string node, string item, System.Xml.Linq.XElement parent)
		{
			System.Xml.Linq.XElement child = parent.Element(node);
			if (child == null)
				return null;

			return LoadDashStyles(context, child, item);
		}

		/// <summary>
		/// Every child element named by the item is cast to DashStyle from its integer text. Text
		/// that does not parse falls back to 0 through the converter's default argument. For
		/// example, items "1" and "2" give a list of two styles in that order.
		/// </summary>
		static List<DashStyle> LoadDashStyles(
			XmlPersistContext context, System.Xml.Linq.XElement parent, string item)
		{
			List<DashStyle> styles = new List<DashStyle>();
			foreach (System.Xml.Linq.XElement ds in parent.Elements(item))
				styles.Add((DashStyle)Converter.ToInt32(ds.Value, 0));

			return styles;
		}

		/// <summary>
		/// Saves a theme to a file.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		public void SaveTo(string fileName)
		{
			// A fresh document is created, so the Theme element becomes its root. LoadFrom(string)
			// later finds it as the document's child.
			System.Xml.Linq.XDocument doc = new System.Xml.Linq.XDocument();
			XmlPersistContext context = new XmlPersistContext(doc, FileVersion);
			SaveTo(doc, context);
			// The file is written only after the whole tree, including the brush and image tables,
			// has been built.
			doc.Save(fileName);
		}

		/// <summary>
		/// Saves theme to an XML element.
		/// </summary>
		public void SaveTo(System.Xml.Linq.XElement element)
		{
			// Theme is added as a child of the given element. Loading must then be done from that
			// same parent element.
			XmlPersistContext context = new XmlPersistContext(element.Document, FileVersion);
			SaveTo(element, context);
		}

		void SaveTo(System.Xml.Linq.XContainer parent, XmlPersistContext context)
		{
			System.Xml.Linq.XElement themeNode = context.AddChildElement("Theme", parent);

			System.Xml.Linq.XElement themeSettings = context.AddChildElement("Settings", themeNode);
			context.WriteString(TitleFontName, "TitleFontName", themeSettings);
			context.WriteDouble(TitleFontSize, "TitleFontSize", themeSettings);
			context.WriteEnum(TitleFontStyle, "TitleFontStyle", themeSettings);
			context.WriteBrush(TitleBrush, "TitleBrush", themeSettings);

			context.WriteString(SubtitleFontName, "SubtitleFontName", themeSettings);
			context.WriteDouble(SubtitleFontSize, "SubtitleFontSize", themeSettings);
			context.WriteEnum(SubtitleFontStyle, "SubtitleFontStyle", themeSettings);
			context.WriteBrush(SubtitleBrush, "SubtitleBrush", themeSettings);

			context.WriteString(AxisLabelsFontName, "AxisLabelsFontName", themeSettings);
			context.WriteDouble(AxisLabelsFontSize, "AxisLabelsFontSize", themeSettings);
			context.WriteEnum(AxisLabelsFontStyle, "AxisLabelsFontStyle", themeSettings);
			context.WriteBrush(AxisLabelsBrush, "AxisLabelsBrush", themeSettings);

			context.WriteString(AxisTitleFontName, "AxisTitleFontName", themeSettings);
			context.WriteDouble(AxisTitleFontSize, "AxisTitleFontSize", themeSettings);
			context.WriteEnum(AxisTitleFontStyle, "AxisTitleFontStyle", themeSettings);
			context.WriteBrush(AxisTitleBrush, "AxisTitleBrush", themeSettings);

			context.WriteString(DataLabelsFontName, "DataLabelsFontName", themeSettings);
			context.WriteDouble(DataLabelsFontSize, "DataLabelsFontSize", themeSettings);
			context.WriteEnum(DataLabelsFontStyle, "DataLabelsFontStyle", themeSettings);
			context.WriteBrush(DataLabelsBrush, "DataLabelsBrush", themeSettings);

            context.WriteString(WidgetFontName, "WidgetFontName", themeSettings);
            context.WriteDouble(WidgetFontSize, "WidgetFontSize", themeSettings);
            context.WriteEnum(WidgetFontStyle, "WidgetFontStyle", themeSettings);
			context.WriteBrush(WidgetBrush, "WidgetBrush", themeSettings);

			context.WriteString(LegendTitleFontName, "LegendTitleFontName", themeSettings);
			context.WriteDouble(LegendTitleFontSize, "LegendTitleFontSize", themeSettings);
			context.WriteEnum(LegendTitleFontStyle, "LegendTitleFontStyle", themeSettings);
			context.WriteBrush(LegendTitleBrush, "LegendTitleBrush", themeSettings);

			context.WriteBrush(PlotBackground, "PlotBackground", themeSettings);
			context.WriteBrush(PlotBorderStroke, "PlotBorderStroke", themeSettings);
			context.WriteDouble(PlotBorderStrokeThickness, "PlotBorderStrokeThickness", themeSettings);
			context.WriteEnum(PlotBorderStrokeDashStyle, "PlotBorderStrokeDashStyle", themeSettings);

			context.WriteBrush(LegendBackground, "LegendBackground", themeSettings);
			context.WriteBrush(LegendBorderStroke, "LegendBorderStroke", themeSettings);
			context.WriteDouble(LegendBorderStrokeThickness, "LegendBorderStrokeThickness", themeSettings);
			context.WriteEnum(LegendBorderStrokeDashStyle, "LegendBorderStrokeDashStyle", themeSettings);

			context.WriteBrush(AxisStroke, "AxisStroke", themeSettings);
			context.WriteDouble(AxisStrokeThickness, "AxisStrokeThickness", themeSettings);
			context.WriteEnum(AxisStrokeDashStyle, "AxisStrokeDashStyle", themeSettings);
			context.WriteBrush(HighlightStroke, "HighlightStroke", themeSettings);
			context.WriteDouble(HighlightStrokeThickness, "HighlightStrokeThickness", themeSettings);
			context.WriteEnum(HighlightStrokeDashStyle, "HighlightStrokeDashStyle", themeSettings);

			context.WriteColor(GridLineColor, "GridLineColor", themeSettings);
			context.WriteDouble(GridLineThickness, "GridLineThickness", themeSettings);
			context.WriteEnum(GridLineStyle, "GridLineStyle", themeSettings);
			context.WriteColor(GridColor1, "GridColor1", themeSettings);
			context.WriteColor(GridColor2, "GridColor2", themeSettings);

			context.WriteBrush(DataLabelsBackground, "DataLabelsBackground", themeSettings);
			context.WriteBrush(DataLabelsBorderStroke, "DataLabelsBorderStroke", themeSettings);

			// The element is written only when the value is set, because LoadFrom maps an absent
			// element to null.
			if (DataLabelsBorderThickness != null)
				context.WriteDouble(DataLabelsBorderThickness.Value, "DataLabelsBorderThickness", themeSettings);

			if (DataLabelsBorderDashStyle != null)
				context.WriteEnum(DataLabelsBorderDashStyle.Value, "DataLabelsBorderDashStyle", themeSettings);

			context.WriteBrush(GaugeBackground, "GaugeBackground", themeSettings);
			context.WriteBrush(GaugeStroke, "GaugeStroke", themeSettings);
			context.WriteDouble(GaugeStrokeThickness, "GaugeStrokeThickness", themeSettings);

			context.WriteBrush(GaugeScaleBackground, "GaugeScaleBackground", themeSettings);
			context.WriteBrush(GaugeScaleStroke, "GaugeScaleStroke", themeSettings);
			context.WriteDouble(GaugeScaleStrokeThickness, "GaugeScaleStrokeThickness", themeSettings);

			context.WriteBrush(GaugePointerBackground, "GaugePointerBackground", themeSettings);
			context.WriteBrush(GaugePointerStroke, "GaugePointerStroke", themeSettings);
			context.WriteDouble(GaugePointerStrokeThickness, "GaugePointerStrokeThickness", themeSettings);

			context.WriteBrush(GaugeTickBackground, "GaugeTickBackground", themeSettings);
			context.WriteBrush(GaugeTickStroke, "GaugeTickStroke", themeSettings);
			context.WriteDouble(GaugeTickStrokeThickness, "GaugeTickStrokeThickness", themeSettings);

			context.WriteString(GaugeFontName, "GaugeFontName", themeSettings);
			context.WriteEnum(GaugeFontStyle, "GaugeFontStyle", themeSettings);
			context.WriteDouble(GaugeFontSize, "GaugeFontSize", themeSettings);

			context.WriteBrush(UniformSeriesFill, "UniformSeriesFill", themeSettings);
			context.WriteBrush(UniformSeriesStroke, "UniformSeriesStroke", themeSettings);
			context.WriteDouble(UniformSeriesStrokeThickness, "UniformSeriesStrokeThickness", themeSettings);
			context.WriteEnum(UniformSeriesStrokeDashStyle, "UniformSeriesStrokeDashStyle", themeSettings);

			context.WriteBrushList(CommonSeriesFills, "CommonSeriesFills", "Brush", themeSettings);
			context.WriteBrushList(CommonSeriesStrokes, "CommonSeriesStrokes", "Brush", themeSettings);
			context.WriteDoubleList(CommonSeriesStrokeThicknesses, "CommonSeriesStrokeThicknesses", "Thickness", themeSettings);
			SaveDashStyles(context, CommonSeriesStrokeDashStyles, "CommonSeriesStrokeDashStyles", "Thickness", themeSettings);

			// The outer element is written only for a non-null list, matching the null-when-absent
			// rule in LoadFrom.
			if (SeriesFills != null)
			{
				System.Xml.Linq.XElement seriesFills = context.AddChildElement("SeriesFills", themeSettings);
				foreach (List<Brush> brushSet in SeriesFills)
					context.WriteBrushList(brushSet, "FillSet", "Brush", seriesFills);
			}

			if (SeriesStrokes != null)
			{
				System.Xml.Linq.XElement seriesStrokes = context.AddChildElement("SeriesStrokes", themeSettings);
				foreach (List<Brush> strokeSet in SeriesStrokes)
					context.WriteBrushList(strokeSet, "StrokeSet", "Brush", seriesStrokes);
			}

			if (SeriesStrokeThicknesses != null)
			{
				System.Xml.Linq.XElement seriesStrokeThicknesses = context.AddChildElement("SeriesStrokeThicknesses", themeSettings);
				foreach (List<double> thicknessSet in SeriesStrokeThicknesses)
					context.WriteDoubleList(thicknessSet, "ThicknessSet", "Thickness", seriesStrokeThicknesses);
			}

			if (SeriesStrokeDashStyles != null)
			{
				System.Xml.Linq.XElement seriesStrokeDashStyles = context.AddChildElement("SeriesStrokeDashStyles", themeSettings);
				foreach (List<DashStyle> ds in SeriesStrokeDashStyles)
					SaveDashStyles(context, ds, "DashStyleSet", "Thickness", seriesStrokeDashStyles);
			}

			// Written last, after every WriteBrush and WriteBrushList call above, so the tables
			// cover all brushes of the settings. LoadFrom reads these tables first, before any
			// brush.
			System.Xml.Linq.XElement seriesStyleNode = context.AddChildElement("SeriesStyle", themeNode);
			context.WriteBrushTable(seriesStyleNode);
			context.WriteImageTable(seriesStyleNode);
		}

		/// <summary>
		/// Null lists write nothing at all, which LoadDashStyles turns back into null. An empty
		/// list writes an empty element, which loads as an empty list.
		/// </summary>
		static void SaveDashStyles(
			XmlPersistContext context, IList<DashStyle> values, string node, string item, System.Xml.Linq.XElement parent)
		{
			if (values == null)
				return;

			System.Xml.Linq.XElement child = context.AddChildElement(node, parent);
			foreach (DashStyle dashStyle in values)
				context.WriteEnum(dashStyle, item, child);
		}

		internal MixedSeriesStyle SeriesStyle { get; set; }

		internal TextStyle TitleStyle { get; set; }
		internal TextStyle SubtitleStyle { get; set; }
		internal TextStyle AxisLabelsStyle { get; set; }
		internal TextStyle AxisTitleStyle { get; set; }
		internal TextStyle DataLabelsStyle { get; set; }
		internal TextStyle WidgetStyle { get; set; }
		internal TextStyle LegendTitleStyle { get; set; }

		#region Theme properties

		/// <summary>
		/// Specifies the name of font used to draw the chart title.
		/// </summary>
		[Category("Appearance"),
		DefaultValue("Arial"),
		Description("Specifies the name of font used to draw the chart title.")]
		public string TitleFontName
		{
			get { return TitleStyle.FontName; }
			set { TitleStyle.FontName = value; FirePropertyChanged("TitleFontName"); }
		}

		/// <summary>
		/// Specifies the size of font used to draw the chart title.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(20.0),
		Description("Specifies the size of font used to draw the chart title.")]
		public double TitleFontSize
		{
			// Casts the stored font size to double. DefaultValue attributes on these properties
			// must stay in step with the values DefaultFill assigns, or the designer will
			// serialize values wrongly.
			get { return (double)TitleStyle.FontSize; }
			set { TitleStyle.FontSize = value; FirePropertyChanged("TitleFontSize"); }
		}

		/// <summary>
		/// Specifies the style of font used to draw the chart title.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(FontStyle), "Regular"),
		Description("Specifies the style of font used to draw the chart title.")]
		public FontStyle TitleFontStyle
		{
			get { return (FontStyle)TitleStyle.FontStyle; }
			set { TitleStyle.FontStyle = value; FirePropertyChanged("TitleFontStyle"); }
		}

		/// <summary>
		/// Specifies the Brush used to draw the chart title.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies the Brush used to draw the chart title.")]
		public Brush TitleBrush
		{
			get { return (Brush)TitleStyle.TextBrush; }
			set { TitleStyle.TextBrush = value; FirePropertyChanged("TitleBrush"); }
		}

		/// <summary>
		/// The designer pattern pairs ShouldSerialize with Reset. Brushes are compared by colour,
		/// because a new SolidBrush of the default colour is never the same reference.
		/// </summary>
		bool ShouldSerializeTitleBrush()
		{
			return !IsColor(TitleBrush, DARK_GRAY);
		}

		void ResetTitleBrush()
		{
			TitleBrush = new SolidBrush(DARK_GRAY);
		}

		/// <summary>
		/// Specifies the name of font used to draw the chart sub-title.
		/// </summary>
		[Category("Appearance"),
		DefaultValue("Arial"),
		Description("Specifies the name of font used to draw the chart sub-title.")]
		public string SubtitleFontName
		{
			get { return SubtitleStyle.FontName; }
			set { SubtitleStyle.FontName = value; FirePropertyChanged("SubtitleFontName"); }
		}

		/// <summary>
		/// Specifies the size of font used to draw the chart sub-title.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(12.0),
		Description("Specifies the size of font used to draw the chart sub-title.")]
		public double SubtitleFontSize
		{
			get { return (double)SubtitleStyle.FontSize; }
			set { SubtitleStyle.FontSize = value; FirePropertyChanged("SubtitleFontSize"); }
		}

		/// <summary>
		/// Specifies the style of font used to draw the chart sub-title.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(FontStyle), "Regular"),
		Description("Specifies the style of font used to draw the chart sub-title.")]
		public FontStyle SubtitleFontStyle
		{
			get { return (FontStyle)SubtitleStyle.FontStyle; }
			set { SubtitleStyle.FontStyle = value; FirePropertyChanged("SubtitleFontStyle"); }
		}

		/// <summary>
		/// Specifies the Brush used to draw the chart sub-title.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies the Brush used to draw the chart sub-title.")]
		public Brush SubtitleBrush
		{
			get { return (Brush)SubtitleStyle.TextBrush; }
			set { SubtitleStyle.TextBrush = value; FirePropertyChanged("SubtitleBrush"); }
		}

		bool ShouldSerializeSubtitleBrush()
		{
			return !IsColor(SubtitleBrush, DARK_GRAY);
		}

		void ResetSubtitleBrush()
		{
			SubtitleBrush = new SolidBrush(DARK_GRAY);
		}

		/// <summary>
		/// Specifies the name of font used to draw axis labels.
		/// </summary>
		[Category("Appearance"),
		DefaultValue("Verdana"),
		Description("Specifies the name of font used to draw axis labels.")]
		public string AxisLabelsFontName
		{
			get { return AxisLabelsStyle.FontName; }
			set { AxisLabelsStyle.FontName = value; FirePropertyChanged("AxisLabelsFontName"); }
		}

		/// <summary>
		/// Specifies the size of font used to draw axis labels.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(8.0),
		Description("Specifies the size of font used to draw axis labels.")]
		public double AxisLabelsFontSize
		{
			get { return (double)AxisLabelsStyle.FontSize; }
			set { AxisLabelsStyle.FontSize = value; FirePropertyChanged("AxisLabelsFontSize"); }
		}

		/// <summary>
		/// Specifies the style of font used to draw axis labels.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(FontStyle), "Regular"),
		Description("Specifies the style of font used to draw axis labels.")]
		public FontStyle AxisLabelsFontStyle
		{
			get { return (FontStyle)AxisLabelsStyle.FontStyle; }
			set { AxisLabelsStyle.FontStyle = value; FirePropertyChanged("AxisLabelsFontStyle"); }
		}

		/// <summary>
		/// Specifies the Brush used to draw axis labels.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies the Brush used to draw axis labels.")]
		public Brush AxisLabelsBrush
		{
			get { return AxisLabelsStyle.TextBrush; }
			set { AxisLabelsStyle.TextBrush = value; FirePropertyChanged("AxisLabelsBrush"); }
		}

		bool ShouldSerializeAxisLabelsBrush()
		{
			return !IsColor(AxisLabelsBrush, DARK_GRAY);
		}

		void ResetAxisLabelsBrush()
		{
			AxisLabelsBrush = new SolidBrush(DARK_GRAY);
		}

		/// <summary>
		/// Specifies the name of font used to draw axis titles.
		/// </summary>
		[Category("Appearance"),
		DefaultValue("Verdana"),
		Description("Specifies the name of font used to draw axis titles.")]
		public string AxisTitleFontName
		{
			get { return AxisTitleStyle.FontName; }
			set { AxisTitleStyle.FontName = value; FirePropertyChanged("AxisTitleFontName"); }
		}

		/// <summary>
		/// Specifies the size of font used to draw axis titles.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(9.0),
		Description("Specifies the size of font used to draw axis titles.")]
		public double AxisTitleFontSize
		{
			get { return (double)AxisTitleStyle.FontSize; }
			set { AxisTitleStyle.FontSize = value; FirePropertyChanged("AxisTitleFontSize"); }
		}

		/// <summary>
		/// Specifies the style of font used to draw axis titles.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(FontStyle), "Regular"),
		Description("Specifies the style of font used to draw axis titles.")]
		public FontStyle AxisTitleFontStyle
		{
			get { return (FontStyle)AxisTitleStyle.FontStyle; }
			set { AxisTitleStyle.FontStyle = value; FirePropertyChanged("AxisTitleFontStyle"); }
		}

		/// <summary>
		/// Specifies the Brush used to draw axis titles.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies the Brush used to draw axis titles.")]
		public Brush AxisTitleBrush
		{
			get { return AxisTitleStyle.TextBrush; }
			set { AxisTitleStyle.TextBrush = value; FirePropertyChanged("AxisTitleBrush"); }
		}

		bool ShouldSerializeAxisTitleBrush()
		{
			return !IsColor(AxisTitleBrush, DARK_GRAY);
		}

		void ResetAxisTitleBrush()
		{
			AxisTitleBrush = new SolidBrush(DARK_GRAY);
		}

		/// <summary>
		/// Specifies the name of font used to draw data labels.
		/// </summary>
		[Category("Appearance"),
		DefaultValue("Arial"),
		Description("Specifies the name of font used to draw data labels.")]
		public string DataLabelsFontName
		{
			get { return DataLabelsStyle.FontName; }
			set { DataLabelsStyle.FontName = value; FirePropertyChanged("DataLabelsFontName"); }
		}

		/// <summary>
		/// Specifies the size of font used to draw data labels.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(8.0),
		Description("Specifies the size of font used to draw data labels.")]
		public double DataLabelsFontSize
		{
			get { return (double)DataLabelsStyle.FontSize; }
			set { DataLabelsStyle.FontSize = value; FirePropertyChanged("DataLabelsFontSize"); }
		}

		/// <summary>
		/// Specifies the style of font used to draw data labels.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(FontStyle), "Regular"),
		Description("Specifies the style of font used to draw data labels.")]
		public FontStyle DataLabelsFontStyle
		{
			get { return (FontStyle)DataLabelsStyle.FontStyle; }
			set { DataLabelsStyle.FontStyle = value; FirePropertyChanged("DataLabelsFontStyle"); }
		}

		/// <summary>
		/// Specifies the Brush used to draw data labels.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies the Brush used to draw data labels.")]
		public Brush DataLabelsBrush
		{
			get { return (Brush)DataLabelsStyle.TextBrush; }
			set { DataLabelsStyle.TextBrush = value; FirePropertyChanged("DataLabelsBrush"); }
		}

		bool ShouldSerializeDataLabelsBrush()
		{
			return !IsColor(DataLabelsBrush, INVERSE_GRAY);
		}

		void ResetDataLabelsBrush()
		{
			DataLabelsBrush = new SolidBrush(INVERSE_GRAY);
		}

		/// <summary>
		/// Specifies the Brush used to fill the background of data labels.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies the Brush used to fill the background of data labels."),
		DefaultValue(null)]
		public Brush DataLabelsBackground
		{
			// Data label background, border and its thickness and dash style live in
			// DataLabelsStyle. Null means none is set, which is also their DefaultValue.
			get { return (Brush)DataLabelsStyle.Background; }
			set { DataLabelsStyle.Background = value; FirePropertyChanged("DataLabelsBackground"); }
		}

		/// <summary>
		/// Specifies the Brush used to draw borders of data labels.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies the Brush used to draw borders of data labels."),
		DefaultValue(null)]
		public Brush DataLabelsBorderStroke
		{
			get { return (Brush)DataLabelsStyle.BorderStroke; }
			set { DataLabelsStyle.BorderStroke = value; FirePropertyChanged("DataLabelsBorderStroke"); }
		}

		/// <summary>
		/// Specifies the width of data labels' borders.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies the width of data labels' borders."),
		DefaultValue(null)]
		public double? DataLabelsBorderThickness
		{
			get { return DataLabelsStyle.BorderStrokeThickness; }
			set { DataLabelsStyle.BorderStrokeThickness = value; FirePropertyChanged("DataLabelsBorderThickness"); }
		}

		/// <summary>
		/// Specifies the dash style of data labels' borders.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies the dash style of data labels' borders."),
		DefaultValue(null)]
		public DashStyle? DataLabelsBorderDashStyle
		{
			get { return DataLabelsStyle.BorderStrokeDashStyle; }
			set { DataLabelsStyle.BorderStrokeDashStyle = value; FirePropertyChanged("DataLabelsBorderDashStyle"); }
		}

		/// <summary>
		/// Specifies the name of font used to draw text in UI widgets.
		/// </summary>
		[Category("Appearance"),
		DefaultValue("Verdana"),
		Description("Specifies the name of font used to draw text in UI widgets.")]
		public string WidgetFontName
		{
			get { return WidgetStyle.FontName; }
			set { WidgetStyle.FontName = value; FirePropertyChanged("WidgetFontName"); }
		}

		/// <summary>
		/// Specifies the size of font used to draw text in UI widgets.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(9.0),
		Description("Specifies the size of font used to draw text in UI widgets.")]
		public double WidgetFontSize
		{
			get { return (double)WidgetStyle.FontSize; }
			set { WidgetStyle.FontSize = value; FirePropertyChanged("WidgetFontSize"); }
		}

		/// <summary>
		/// Specifies the style of font used to draw text in UI widgets.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(FontStyle), "Bold"),
		Description("Specifies the style of font used to draw text in UI widgets.")]
		public FontStyle WidgetFontStyle
		{
			get { return (FontStyle)WidgetStyle.FontStyle; }
			set { WidgetStyle.FontStyle = value; FirePropertyChanged("WidgetFontStyle"); }
		}

		/// <summary>
		/// Specifies the Brush used to draw text in UI widgets.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies the Brush used to draw text in UI widgets.")]
		public Brush WidgetBrush
		{
			get { return (Brush)WidgetStyle.TextBrush; }
			set { WidgetStyle.TextBrush = value; FirePropertyChanged("WidgetBrush"); }
		}

		bool ShouldSerializeWidgetBrush()
		{
			return !IsColor(WidgetBrush, MEDIUM_BLUE);
		}

		void ResetWidgetBrush()
		{
			WidgetBrush = new SolidBrush(MEDIUM_BLUE);
		}

		/// <summary>
		/// Specifies the name of font used to draw legend titles.
		/// </summary>
		[Category("Appearance"),
		DefaultValue("Verdana"),
		Description("Specifies the name of font used to draw legend titles.")]
		public string LegendTitleFontName
		{
			get { return LegendTitleStyle.FontName; }
			set { LegendTitleStyle.FontName = value; FirePropertyChanged("LegendTitleFontName"); }
		}

		/// <summary>
		/// Specifies the size of font used to draw legend titles.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(11.0),
		Description("Specifies the size of font used to draw legend titles.")]
		public double LegendTitleFontSize
		{
			get { return (double)LegendTitleStyle.FontSize; }
			set { LegendTitleStyle.FontSize = value; FirePropertyChanged("LegendTitleFontSize"); }
		}

		/// <summary>
		/// Specifies the style of font used to draw legend titles.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(FontStyle), "Regular"),
		Description("Specifies the style of font used to draw legend titles.")]
		public FontStyle LegendTitleFontStyle
		{
			get { return (FontStyle)LegendTitleStyle.FontStyle; }
			set { LegendTitleStyle.FontStyle = value; FirePropertyChanged("LegendTitleFontStyle"); }
		}

		/// <summary>
		/// Specifies the Brush used to draw legend titles.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies the Brush used to draw legend titles.")]
		public Brush LegendTitleBrush
		{
			get { return (Brush)LegendTitleStyle.TextBrush; }
			set { LegendTitleStyle.TextBrush = value; FirePropertyChanged("LegendTitleBrush"); }
		}

		bool ShouldSerializeLegendTitleBrush()
		{
			return !IsColor(LegendTitleBrush, DARK_GRAY);
		}

		void ResetLegendTitleBrush()
		{
			LegendTitleBrush = new SolidBrush(DARK_GRAY);
		}

		/// <summary>
		/// A Brush used to fill all elements of all series uniformly.
		/// </summary>
		[Category("Appearance"),
		Description("A Brush used to fill all elements of all series uniformly.")]
		public Brush UniformSeriesFill
		{
			get { return SeriesStyle.UniformFill; }
			set { SeriesStyle.UniformFill = value; FirePropertyChanged("UniformSeriesFill"); }
		}

		/// <summary>
		/// The default colour here matches the brush created in the parameterless constructor. A
		/// theme built with other brushes serializes them.
		/// </summary>
		bool ShouldSerializeUniformSeriesFill()
		{
			return !IsColor(UniformSeriesFill, WHITE);
		}

		void ResetUniformSeriesFill()
		{
			UniformSeriesFill = new SolidBrush(WHITE);
		}

		/// <summary>
		/// A Brush used to stroke all elements of all series uniformly.
		/// </summary>
		[Category("Appearance"),
		Description("A Brush used to stroke all elements of all series uniformly.")]
		public Brush UniformSeriesStroke
		{
			get { return SeriesStyle.UniformStroke; }
			set { SeriesStyle.UniformStroke = value; FirePropertyChanged("UniformSeriesStroke"); }
		}

		bool ShouldSerializeUniformSeriesStroke()
		{
			return !IsColor(UniformSeriesStroke, DARK_GRAY);
		}

		void ResetUniformSeriesStroke()
		{
			UniformSeriesStroke = new SolidBrush(DARK_GRAY);
		}

		/// <summary>
		/// Specifies uniform stroke thickness for all elements of all series.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(1.0),
		Description("Specifies uniform stroke thickness for all elements of all series.")]
		public double UniformSeriesStrokeThickness
		{
			get { return (double)SeriesStyle.UniformStrokeThickness; }
			set { SeriesStyle.UniformStrokeThickness = value; FirePropertyChanged("UniformSeriesStrokeThickness"); }
		}

		/// <summary>
		/// Specifies uniform stroke dash style for all elements of all series.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(DashStyle), "Solid"),
		Description("Specifies uniform stroke dash style for all elements of all series.")]
		public DashStyle UniformSeriesStrokeDashStyle
		{
			get { return (DashStyle)SeriesStyle.UniformStrokeDashStyle; }
			set { SeriesStyle.UniformStrokeDashStyle = value; FirePropertyChanged("UniformSeriesStrokeDashStyle"); }
		}

		/// <summary>
		/// A list of brushes, each Brush used to fill all elements of a series.
		/// </summary>
		[Category("Appearance"),
		Description("A list of brushes, each Brush used to fill all elements of a series.")]
		public List<Brush> CommonSeriesFills
		{
			get { return SeriesStyle.CommonFills; }
			set { SeriesStyle.CommonFills = value; FirePropertyChanged("CommonSeriesFills"); }
		}

		/// <summary>
		/// List properties count as set whenever they are non-null, even if empty. Reset clears
		/// them back to null.
		/// </summary>
		bool ShouldSerializeCommonSeriesFills()
		{
			return CommonSeriesFills != null;
		}

		void ResetCommonSeriesFills()
		{
			CommonSeriesFills = null;
		}

		/// <summary>
		/// A list of brushes, each Brush used to stroke all elements of a series.
		/// </summary>
		[Category("Appearance"),
		Description("A list of brushes, each Brush used to stroke all elements of a series.")]
		public List<Brush> CommonSeriesStrokes
		{
			get { return SeriesStyle.CommonStrokes; }
			set { SeriesStyle.CommonStrokes = value; FirePropertyChanged("CommonSeriesStrokes"); }
		}

		bool ShouldSerializeCommonSeriesStrokes()
		{
			return CommonSeriesStrokes != null;
		}

		void ResetCommonSeriesStrokes()
		{
			CommonSeriesStrokes = null;
		}

		/// <summary>
		/// A list of stroke thicknesses, each thickness applied to all elements of a series.
		/// </summary>
		[Category("Appearance"),
		Description("A list of stroke thicknesses, each thickness applied to all elements of a series.")]
		public List<double> CommonSeriesStrokeThicknesses
		{
			get { return SeriesStyle.CommonStrokeThicknesses; }
			set { SeriesStyle.CommonStrokeThicknesses = value; FirePropertyChanged("CommonSeriesStrokeThicknesses"); }
		}

		bool ShouldSerializeCommonSeriesStrokeThicknesses()
		{
			return CommonSeriesStrokeThicknesses != null;
		}

		void ResetCommonSeriesStrokeThicknesses()
		{
			CommonSeriesStrokeThicknesses = null;
		}

		/// <summary>
		/// A list of dash styles, each style applied to all elements of a series.
		/// </summary>
		[Category("Appearance"),
		Description("A list of dash styles, each style applied to all elements of a series.")]
		public List<DashStyle> CommonSeriesStrokeDashStyles
		{
			get { return SeriesStyle.CommonStrokeDashStyles; }
			set { SeriesStyle.CommonStrokeDashStyles = value; FirePropertyChanged("CommonSeriesStrokeDashStyles"); }
		}

		bool ShouldSerializeCommonSeriesStrokeDashStyles()
		{
			return CommonSeriesStrokeDashStyles != null;
		}

		void ResetCommonSeriesStrokeDashStyles()
		{
			CommonSeriesStrokeDashStyles = null;
		}

		/// <summary>
		/// A list of Brush lists, each list used to draw a different series, and each Brush used
		/// to fill individual elements of a series.
		/// </summary>
		[Category("Appearance"),
		Description("A list of Brush lists, each list used to draw a different series, and each " +
		"Brush used to fill individual elements of a series.")]
		public List<List<Brush>> SeriesFills
		{
			get { return SeriesStyle.Fills; }
			set { SeriesStyle.Fills = value; FirePropertyChanged("SeriesFills"); }
		}

		bool ShouldSerializeSeriesFills()
		{
			return SeriesFills != null;
		}

		void ResetSeriesFills()
		{
			SeriesFills = null;
		}

		/// <summary>
		/// A list of Brush lists, each list used to stroke a different series, and each Brush used
		/// to stroke individual elements of a series.
		/// </summary>
		[Category("Appearance"),
		Description("A list of Brush lists, each list used to stroke a different series, and each " +
		"Brush used to stroke individual elements of a series.")]
		public List<List<Brush>> SeriesStrokes
		{
			get { return SeriesStyle.Strokes; }
			set { SeriesStyle.Strokes = value; FirePropertyChanged("SeriesStrokes"); }
		}

		bool ShouldSerializeSeriesStrokes()
		{
			return SeriesStrokes != null;
		}

		void ResetSeriesStrokes()
		{
			SeriesStrokes = null;
		}

		/// <summary>
		/// A list of double lists, each list used to stroke a different series, and each double value
		/// specifying thickness of individual elements of a series.
		/// </summary>
		[Category("Appearance"),
		Description("A list of double lists, each list used to stroke a different series, and each double " +
		"value specifying thickness of individual elements of a series.")]
		public List<List<double>> SeriesStrokeThicknesses
		{
			get { return SeriesStyle.StrokeThicknesses; }
			set { SeriesStyle.StrokeThicknesses = value; FirePropertyChanged("SeriesStrokeThicknesses"); }
		}

		bool ShouldSerializeSeriesStrokeThicknesses()
		{
			return SeriesStrokeThicknesses != null;
		}

		void ResetSeriesStrokeThicknesses()
		{
			SeriesStrokeThicknesses = null;
		}

		/// <summary>
		/// A list of DashStyle lists, each list used to stroke a different series, and each
		/// DashStyle value specifying style of individual elements of a series.
		/// </summary>
		[Category("Appearance"),
		Description("A list of DashStyle lists, each list used to stroke a different series, and " +
		 "each DashStyle value specifying style of individual elements of a series.")]
		public List<List<DashStyle>> SeriesStrokeDashStyles
		{
			get { return SeriesStyle.StrokeDashStyles; }
			set { SeriesStyle.StrokeDashStyles = value; FirePropertyChanged("SeriesStrokeDashStyles"); }
		}

		bool ShouldSerializeSeriesStrokeDashStyles()
		{
			return SeriesStrokeDashStyles != null;
		}

		void ResetSeriesStrokeDashStyles()
		{
			SeriesStrokeDashStyles = null;
		}

		/// <summary>
		/// Specifies a Brush used to draw the background of plots.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies a Brush used to draw the background of plots.")]
		public Brush PlotBackground
		{
			get { return plotBackground; }
			set { plotBackground = value; FirePropertyChanged("PlotBackground"); }
		}

		/// <summary>
		/// Plot brushes have no default, so any non-null brush is serialized.
		/// </summary>
		bool ShouldSerializePlotBackground()
		{
			return PlotBackground != null;
		}

		void ResetPlotBackground()
		{
			PlotBackground = null;
		}

		/// <summary>
		/// Specifies a Brush used to stroke plot borders.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies a Brush used to stroke plot borders.")]
		public Brush PlotBorderStroke
		{
			get { return plotBorderStroke; }
			set { plotBorderStroke = value; FirePropertyChanged("PlotBorderStroke"); }
		}

		bool ShouldSerializePlotBorderStroke()
		{
			return PlotBorderStroke != null;
		}

		void ResetPlotBorderStroke()
		{
			PlotBorderStroke = null;
		}

		/// <summary>
		/// Specifies the thickness of plot borders.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(1.0),
		Description("Specifies the thickness of plot borders.")]
		public double PlotBorderStrokeThickness
		{
			get { return plotBorderStrokeThickness; }
			set { plotBorderStrokeThickness = value; FirePropertyChanged("PlotBorderStrokeThickness"); }
		}

		/// <summary>
		/// Specifies the dash style of plot borders.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(DashStyle), "Solid"),
		Description("Specifies the dash style of plot borders.")]
		public DashStyle PlotBorderStrokeDashStyle
		{
			get { return plotBorderStrokeDashStyle; }
			set { plotBorderStrokeDashStyle = value; FirePropertyChanged("PlotBorderStrokeDashStyle"); }
		}

		/// <summary>
		/// Specifies a Brush used to draw legend background.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies a Brush used to draw legend background.")]
		public Brush LegendBackground
		{
			get { return legendBackground; }
			set { legendBackground = value; FirePropertyChanged("LegendBackground"); }
		}

		bool ShouldSerializeLegendBackground()
		{
			return !IsColor(LegendBackground, WHITE);
		}

		void ResetLegendBackground()
		{
			LegendBackground = new SolidBrush(WHITE);
		}

		/// <summary>
		/// Specifies a Brush used to stroke highlighted items.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies a Brush used to stroke highlighted items.")]
		public Brush HighlightStroke
		{
			get { return this.highlightStroke; }
			set
			{
				// Brushes are compared by reference. Assigning a new brush of the same colour
				// still raises the event.
				if (highlightStroke != value)
				{
					highlightStroke = value;
					FirePropertyChanged("HighlightStroke");
				}
			}
		}

		bool ShouldSerializeHighlightStroke()
		{
			return !IsColor(highlightStroke, INVERSE_GRAY);
		}

		void ResetHighlightStroke()
		{
			// Assigns the field directly, so no PropertyChanged is raised for a reset.
			highlightStroke = new SolidBrush(INVERSE_GRAY);
		}

		/// <summary>
		/// Specifies the thickness of highlight strokes.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(2.0),
		Description("Specifies the thickness of highlight strokes.")]
		public double HighlightStrokeThickness
		{
			get { return this.highlightStrokeThickness; }
			set
			{
				// The event is raised only when the value really differs, so setting the same
				// thickness again is silent.
				if (highlightStrokeThickness != value)
				{
					highlightStrokeThickness = value;
					FirePropertyChanged("HighlightStrokeThickness");
				}
			}
		}

		/// <summary>
		/// Specifies the dash style of highlight strokes.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(DashStyle.Solid),
		Description("Specifies the dash style of highlight strokes.")]
		public DashStyle HighlightStrokeDashStyle
		{
			get { return this.highlightStrokeDashStyle; }
			set
			{
				if (highlightStrokeDashStyle != value)
				{
					highlightStrokeDashStyle = value;
					FirePropertyChanged("HighlightStrokeDashStyle");
				}
			}
		}

		/// <summary>
		/// Specifies a Brush used to stroke axis lines.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies a Brush used to stroke axis lines.")]
		public Brush AxisStroke
		{
			get { return this.axisStroke; }
			set
			{
				if (axisStroke != value)
				{
					axisStroke = value;
					FirePropertyChanged("AxisStroke");
				}
			}
		}

		bool ShouldSerializeAxisStroke()
		{
			return !IsColor(axisStroke, LIGHT_GRAY);
		}

		void ResetAxisStroke()
		{
			// Writes the field directly, so resetting raises no change event.
			axisStroke = new SolidBrush(LIGHT_GRAY);
		}

		/// <summary>
		/// Specifies the thickness of axis lines.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(1.0),
		Description("Specifies the thickness of axis lines.")]
		public double AxisStrokeThickness
		{
			get { return this.axisStrokeThickness; }
			set
			{
				if (axisStrokeThickness != value)
				{
					axisStrokeThickness = value;
					FirePropertyChanged("AxisStrokeThickness");
				}
			}
		}

		/// <summary>
		/// Specifies the dash style of axis lines.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(DashStyle.Solid),
		Description("Specifies the dash style of axis lines.")]
		public DashStyle AxisStrokeDashStyle
		{
			get { return this.axisStrokeDashStyle; }
			set
			{
				if (axisStrokeDashStyle != value)
				{
					axisStrokeDashStyle = value;
					FirePropertyChanged("AxisStrokeDashStyle");
				}
			}
		}

		/// <summary>
		/// Specifies a Brush used to draw legend borders.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies a Brush used to draw legend borders.")]
		public Brush LegendBorderStroke
		{
			get { return legendBorderStroke; }
			set { legendBorderStroke = value; FirePropertyChanged("LegendBorderStroke"); }
		}

		bool ShouldSerializeLegendBorderStroke()
		{
			return !IsColor(LegendBorderStroke, LIGHT_GRAY);
		}

		void ResetLegendBorderStroke()
		{
			LegendBorderStroke = new SolidBrush(LIGHT_GRAY);
		}

		/// <summary>
		/// Specifies the thickness of legend borders.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(1.0),
		Description("Specifies the thickness of legend borders.")]
		public double LegendBorderStrokeThickness
		{
			get { return legendBorderStrokeThickness; }
			set { legendBorderStrokeThickness = value; FirePropertyChanged("LegendBorderStrokeThickness"); }
		}

		/// <summary>
		/// Specifies the dash style of legend borders.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(DashStyle), "Solid"),
		Description("Specifies the dash style of legend borders.")]
		public DashStyle LegendBorderStrokeDashStyle
		{
			get { return legendBorderStrokeDashStyle; }
			set { legendBorderStrokeDashStyle = value; FirePropertyChanged("LegendBorderStrokeDashStyle"); }
		}

		/// <summary>
		/// Specifies the line color of plot grid.
		/// </summary>
		[Category("Appearance"),
		 Description("Specifies the line color of plot grid.")]
		public Color GridLineColor
		{
			get { return gridLineColor; }
			set { gridLineColor = value; FirePropertyChanged("GridLineColor"); }
		}

		bool ShouldSerializeGridLineColor()
		{
			// Compares against LIGHT_GRAY, the colour DefaultFill assigns. LoadFrom falls back to
			// Gray instead when the element is absent.
			return this.GridLineColor != LIGHT_GRAY;
		}

		void ResetGridLineColor()
		{
			// Writes the field directly, bypassing the setter and its notification.
			this.gridLineColor = LIGHT_GRAY;
		}

		/// <summary>
		/// Specifies the thickness of plot grid lines.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(1.0),
		Description("Specifies the thickness of plot grid lines.")]
		public double GridLineThickness
		{
			get { return gridLineThickness; }
			set { gridLineThickness = value; FirePropertyChanged("GridLineThickness"); }
		}

		/// <summary>
		/// Specifies the style of plot grid lines.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(DashStyle), "Solid"),
		Description("Specifies the style of plot grid lines.")]
		public DashStyle GridLineStyle
		{
			get { return gridLineStyle; }
			set { gridLineStyle = value; FirePropertyChanged("GridLineStyle"); }
		}

		/// <summary>
		/// Specifies the main color of plot grid.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(Color), "White"),
		Description("Specifies the main color of plot grid.")]
		public Color GridColor1
		{
			get { return gridColor1; }
			set { gridColor1 = value; FirePropertyChanged("GridColor1"); }
		}

		/// <summary>
		/// Specifies the alternating color of plot grid.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(Color), "White"),
		Description("Specifies the alternating color of plot grid.")]
		public Color GridColor2
		{
			get { return gridColor2; }
			set { gridColor2 = value; FirePropertyChanged("GridColor2"); }
		}

		/// <summary>
		/// Specifies a Brush used to draw gauge backgrounds.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies a Brush used to draw gauge backgrounds.")]
		public Brush GaugeBackground
		{
			get { return gaugeBackground; }
			set { gaugeBackground = value; FirePropertyChanged("GaugeBackground"); }
		}

		bool ShouldSerializeGaugeBackground()
		{
			return !IsColor(GaugeBackground, LIGHT_GRAY);
		}

		void ResetGaugeBackground()
		{
			GaugeBackground = new SolidBrush(LIGHT_GRAY);
		}

		/// <summary>
		/// Specifies a Brush used to stroke gauge borders.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies a Brush used to stroke gauge borders.")]
		public Brush GaugeStroke
		{
			get { return gaugeStroke; }
			set { gaugeStroke = value; FirePropertyChanged("GaugeStroke"); }
		}

		bool ShouldSerializeGaugeStroke()
		{
			return !IsColor(GaugeStroke, BLACK);
		}

		void ResetGaugeStroke()
		{
			GaugeStroke = new SolidBrush(BLACK);
		}

		/// <summary>
		/// Specifies the thickness of gauge borders.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(2.0),
		Description("Specifies the thickness of gauge borders.")]
		public double GaugeStrokeThickness
		{
			get { return gaugeStrokeThickness; }
			set { gaugeStrokeThickness = value; FirePropertyChanged("GaugeStrokeThickness"); }
		}

		/// <summary>
		/// Specifies a Brush used to draw the background of gauge scales.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies a Brush used to draw the background of gauge scales.")]
		public Brush GaugeScaleBackground
		{
			get { return gaugeScaleBackground; }
			set { gaugeScaleBackground = value; FirePropertyChanged("GaugeScaleBackground"); }
		}

		bool ShouldSerializeGaugeScaleBackground()
		{
			return !IsColor(GaugeScaleBackground, WHITE);
		}

		void ResetGaugeScaleBackground()
		{
			GaugeScaleBackground = new SolidBrush(WHITE);
		}

		/// <summary>
		/// Specifies a Brush used to stroke gauge scales.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies a Brush used to stroke gauge scales.")]
		public Brush GaugeScaleStroke
		{
			get { return gaugeScaleStroke; }
			set { gaugeScaleStroke = value; FirePropertyChanged("GaugeScaleStroke"); }
		}

		bool ShouldSerializeGaugeScaleStroke()
		{
			return !IsColor(GaugeScaleStroke, DARK_GRAY);
		}

		void ResetGaugeScaleStroke()
		{
			GaugeScaleStroke = new SolidBrush(DARK_GRAY);
		}

		/// <summary>
		/// Specifies the thickness of gauge scale strokes.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(1.0),
		Description("Specifies the thickness of gauge scale strokes.")]
		public double GaugeScaleStrokeThickness
		{
			get { return gaugeScaleStrokeThickness; }
			set { gaugeScaleStrokeThickness = value; FirePropertyChanged("GaugeScaleStrokeThickness"); }
		}

		/// <summary>
		/// Specifies a Brush used to draw gauge pointer backgrounds.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies a Brush used to draw gauge pointer backgrounds.")]
		public Brush GaugePointerBackground
		{
			get { return gaugePointerBackground; }
			set { gaugePointerBackground = value; FirePropertyChanged("GaugePointerBackground"); }
		}

		bool ShouldSerializeGaugePointerBackground()
		{
			return !IsColor(GaugePointerBackground, DARK_RED);
		}

		void ResetGaugePointerBackground()
		{
			GaugePointerBackground = new SolidBrush(DARK_RED);
		}

		/// <summary>
		/// Specifies a Brush used to stroke gauge pointers.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies a Brush used to stroke gauge pointers.")]
		public Brush GaugePointerStroke
		{
			get { return gaugePointerStroke; }
			set { gaugePointerStroke = value; FirePropertyChanged("GaugePointerStroke"); }
		}

		bool ShouldSerializeGaugePointerStroke()
		{
			return !IsColor(GaugePointerStroke, BRICK);
		}

		void ResetGaugePointerStroke()
		{
			GaugePointerStroke = new SolidBrush(BRICK);
		}

		/// <summary>
		/// Specifies the thickness of gauge pointer strokes.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(2.0),
		Description("Specifies the thickness of gauge pointer strokes.")]
		public double GaugePointerStrokeThickness
		{
			get { return gaugePointerStrokeThickness; }
			set { gaugePointerStrokeThickness = value; FirePropertyChanged("GaugePointerStrokeThickness"); }
		}

		/// <summary>
		/// Specifies a Brush used to draw gauge tick backgrounds.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies a Brush used to draw gauge tick backgrounds.")]
		public Brush GaugeTickBackground
		{
			get { return gaugeTickBackground; }
			set { gaugeTickBackground = value; FirePropertyChanged("GaugeTickBackground"); }
		}

		bool ShouldSerializeGaugeTickBackground()
		{
			return !IsColor(GaugeTickBackground, MEDIUM_GRAY);
		}

		void ResetGaugeTickBackground()
		{
			GaugeTickBackground = new SolidBrush(MEDIUM_GRAY);
		}

		/// <summary>
		/// Specifies a Brush used to stroke gauge ticks.
		/// </summary>
		[Category("Appearance"),
		Description("Specifies a Brush used to stroke gauge ticks.")]
		public Brush GaugeTickStroke
		{
			get { return gaugeTickStroke; }
			set { gaugeTickStroke = value; FirePropertyChanged("GaugeTickStroke"); }
		}

		bool ShouldSerializeGaugeTickStroke()
		{
			return !IsColor(GaugeTickStroke, DARK_GRAY);
		}

		void ResetGaugeTickStroke()
		{
			GaugeTickStroke = new SolidBrush(DARK_GRAY);
		}

		/// <summary>
		/// Specifies the thickness of gauge tick strokes.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(1.0),
		Description("Specifies the thickness of gauge tick strokes.")]
		public double GaugeTickStrokeThickness
		{
			get { return gaugeTickStrokeThickness; }
			set { gaugeTickStrokeThickness = value; FirePropertyChanged("GaugeTickStrokeThickness"); }
		}

		/// <summary>
		/// Specifies the name of font used to draw text in gauges.
		/// </summary>
		[Category("Appearance"),
		DefaultValue("Verdana"),
		Description("Specifies the name of font used to draw text in gauges.")]
		public string GaugeFontName
		{
			get { return gaugeFontName; }
			set { gaugeFontName = value; FirePropertyChanged("GaugeFontName"); }
		}

		/// <summary>
		/// Specifies the style of font used to draw text in gauges.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(FontStyle), "Regular"),
		Description("Specifies the style of font used to draw text in gauges.")]
		public FontStyle GaugeFontStyle
		{
			get { return gaugeFontStyle; }
			set { gaugeFontStyle = value; FirePropertyChanged("GaugeFontStyle"); }
		}

		/// <summary>
		/// Specifies the size of font used to draw text in gauges.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(0.0),
		Description("Specifies the size of font used to draw text in gauges.")]
		public double GaugeFontSize
		{
			get { return gaugeFontSize; }
			set { gaugeFontSize = value; FirePropertyChanged("GaugeFontSize"); }
		}

		#endregion

		#region PropertyChanged

		/// <summary>
		/// Event fired when theme properties are changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the event only when someone is subscribed and no load is in progress.
		/// </summary>
		void FirePropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				if (!disableNotifications)
					this.PropertyChanged(this,
						new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Only a SolidBrush can match. A null brush or any other brush kind counts as different,
		/// so the designer always serializes it.
		/// </summary>
		bool IsColor(Brush brush, Color color)
		{
			SolidBrush solidBrush = brush as SolidBrush;
			return solidBrush != null &&
				solidBrush.Color == color;
		}

		#endregion

		Brush plotBackground;
		Brush plotBorderStroke;
		/// <summary>
		/// Plot and legend border thicknesses start at 1 here. Their dash styles start at the
		/// enum's zero value.
		/// </summary>
		double plotBorderStrokeThickness = 1;
		DashStyle plotBorderStrokeDashStyle;
		Brush legendBackground;
		/// <summary>
		/// Highlight and axis fields get their defaults here, since DefaultFill does not assign
		/// them.
		/// </summary>
		Brush highlightStroke = new SolidBrush(INVERSE_GRAY);
		double highlightStrokeThickness = 2;
		DashStyle highlightStrokeDashStyle;
		Brush axisStroke = new SolidBrush(LIGHT_GRAY);
		double axisStrokeThickness = 1;
		DashStyle axisStrokeDashStyle;
		Brush legendBorderStroke;
		double legendBorderStrokeThickness = 1;
		DashStyle legendBorderStrokeDashStyle;
		Color gridLineColor;
		double gridLineThickness;
		DashStyle gridLineStyle;
		Color gridColor1;
		Color gridColor2;
		Brush gaugeBackground;
		Brush gaugeStroke;
		double gaugeStrokeThickness;
		Brush gaugeScaleBackground;
		Brush gaugeScaleStroke;
		double gaugeScaleStrokeThickness;
		Brush gaugePointerBackground;
		Brush gaugePointerStroke;
		double gaugePointerStrokeThickness;
		Brush gaugeTickBackground;
		Brush gaugeTickStroke;
		double gaugeTickStrokeThickness;
		string gaugeFontName;
		FontStyle gaugeFontStyle;
		/// <summary>
		/// Stays 0 unless set, which matches its DefaultValue of 0.0.
		/// </summary>
		double gaugeFontSize;

		/// <summary>
		/// Passed to every XmlPersistContext, for reading and writing alike.
		/// </summary>
		const int FileVersion = 1;
		/// <summary>
		/// Static colours are set once when the type is first used, before any instance initializer
		/// or constructor reads them.
		/// </summary>
		static Color INVERSE_GRAY = Converter.ToColor("#FF505050");
		static Color DARK_GRAY = Converter.ToColor("#FF404040");
		static Color WHITE = Converter.ToColor("#FFFFFFFF");
		static Color MEDIUM_GRAY = Converter.ToColor("#FFD0D0D0");
		static Color LIGHT_GRAY = Converter.ToColor("#FFF0F0F0");
		static Color BLACK = Converter.ToColor("#FF000000");
		static Color MEDIUM_BLUE = Converter.ToColor("#FF303080");
		static Color DARK_RED = Converter.ToColor("#FF800040");
		static Color BRICK = Converter.ToColor("#FFB00000");

		/// <summary>
		/// True only while LoadFrom is assigning settings. FirePropertyChanged checks it.
		/// </summary>
		bool disableNotifications;
	}
}
