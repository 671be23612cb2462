/*
 * Builds and registers design-time metadata for the chart controls in a WPF designer that supports
 * Microsoft.Windows.Design. The metadata says which item types a collection property's editor can
 * create, attaches a text converter to several double-valued properties, and hides helper types
 * from the toolbox. Every attribute is collected in one AttributeTableBuilder, turned into a table
 * and handed to MetadataStore. The designer host calls Register when it loads this assembly.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.PropertyEditing;

namespace IxvoTran.Charting.Wpf.Design
{
	internal class Metadata : IRegisterMetadata
	{
		/// <summary>
		/// Each attribute instance is built once and reused for many properties.
		/// </summary>
		public void Register()
		{
			AttributeTableBuilder builder = new AttributeTableBuilder();
			
			// With this, a brush collection's editor can create solid, linear-gradient or
			// radial-gradient brushes.
			NewItemTypesAttribute brushTypes = new NewItemTypesAttribute(
				typeof(SolidColorBrush), typeof(LinearGradientBrush), typeof(RadialGradientBrush));

			// The Legends property of Chart can then hold either kind of legend.
			NewItemTypesAttribute legendTypes =
				new NewItemTypesAttribute(typeof(ChartLegend), typeof(SeriesLegend));

			// The item types offered when adding entries to a chart's Series collection in the
			// collection editor.
			NewItemTypesAttribute seriesTypes = new NewItemTypesAttribute(typeof(BarSeries),
				typeof(LineSeries), typeof(PieSeries), typeof(RadarSeries), typeof(SurfaceSeries));
			
			// Labels and data collections get a plain string or double item type, so the editor
			// can add single entries.
			NewItemTypesAttribute stringTypes = new NewItemTypesAttribute(typeof(string));
			NewItemTypesAttribute doubleTypes = new NewItemTypesAttribute(typeof(double));
			
			// DoubleCollectionConverter turns text such as "4 2" into a DoubleCollection holding 4
			// and 2, so these properties can be typed in as text.
			TypeConverterAttribute doubleArrayConverter =
				new TypeConverterAttribute(typeof(DoubleCollectionConverter));

			builder.AddCustomAttributes(typeof(AxesChart), "GridStrokes",	brushTypes);
			builder.AddCustomAttributes(typeof(AxesChart), "GridFills",		brushTypes);
			builder.AddCustomAttributes(typeof(AxesChart), "SecondaryGridStrokes", brushTypes);
			builder.AddCustomAttributes(typeof(AxesChart), "SecondaryGridFills", brushTypes);

			builder.AddCustomAttributes(typeof(AxesChart), "XLabels", stringTypes);
			builder.AddCustomAttributes(typeof(AxesChart), "YLabels", stringTypes);
			builder.AddCustomAttributes(typeof(AxesChart), "X2Labels", stringTypes);

			builder.AddCustomAttributes(typeof(AxesSeries), "XData", doubleTypes);
			builder.AddCustomAttributes(typeof(AxesSeries), "X2Data", doubleTypes);
			builder.AddCustomAttributes(typeof(AxesSeries), "YData", doubleTypes);
			builder.AddCustomAttributes(typeof(AxesSeries), "Y2Data", doubleTypes);

			builder.AddCustomAttributes(typeof(Chart), "Series", seriesTypes);
			builder.AddCustomAttributes(typeof(Chart), "Legends", legendTypes);

			builder.AddCustomAttributes(typeof(SeriesLegend), "BrushesSource", brushTypes);
			builder.AddCustomAttributes(typeof(SeriesLegend), "LabelsSource", stringTypes);

			builder.AddCustomAttributes(typeof(ChartSeries), "StrokeDashArray", doubleArrayConverter);
			builder.AddCustomAttributes(typeof(ChartSeries), "Fills", brushTypes);
			builder.AddCustomAttributes(typeof(ChartSeries), "Strokes", brushTypes);

			builder.AddCustomAttributes(typeof(LineSeries), "Labels", stringTypes);
			builder.AddCustomAttributes(typeof(LineSeries), "ScatterStrokes", brushTypes);
			builder.AddCustomAttributes(typeof(LineSeries), "ScatterFills", brushTypes);

			builder.AddCustomAttributes(typeof(PieSeries), "Data", doubleTypes);
			builder.AddCustomAttributes(typeof(PieSeries), "InnerLabel", stringTypes);
			builder.AddCustomAttributes(typeof(PieSeries), "OuterLabel", stringTypes);

			// A property can carry several attributes: DetachedSlicesList gets both a double item
			// type for the collection editor and the text converter.
			builder.AddCustomAttributes(typeof(PieSeries), "DetachedSlicesList", doubleTypes);
			builder.AddCustomAttributes(typeof(PieSeries), "DetachedSlicesList", doubleArrayConverter);

			builder.AddCustomAttributes(typeof(RadarChart), "OuterLabels", stringTypes);
			builder.AddCustomAttributes(typeof(RadarChart), "SectionBrushes", brushTypes);
			builder.AddCustomAttributes(typeof(RadarChart), "SectionStrokes", brushTypes);

			builder.AddCustomAttributes(typeof(RadarSeries), "Data", doubleTypes);
			builder.AddCustomAttributes(typeof(RadarSeries), "Angles", doubleTypes);
			builder.AddCustomAttributes(typeof(RadarSeries), "Labels", stringTypes);
			builder.AddCustomAttributes(typeof(RadarSeries), "RadarScatterStrokes", brushTypes);
			builder.AddCustomAttributes(typeof(RadarSeries), "RadarScatterFills", brushTypes);

			// ZData and Z2Data get the same pair of attributes as DetachedSlicesList.
			builder.AddCustomAttributes(typeof(SurfaceSeries), "ZData", doubleTypes);
			builder.AddCustomAttributes(typeof(SurfaceSeries), "ZData", doubleArrayConverter);
			builder.AddCustomAttributes(typeof(SurfaceSeries), "Z2Data", doubleTypes);
			builder.AddCustomAttributes(typeof(SurfaceSeries), "Z2Data", doubleArrayConverter);

			// ToolboxBrowsable(false) keeps a type out of the designer toolbox. NewItemTypes is
			// set separately, so BarSeries and the other series types stay creatable in the Series
			// editor.
			ToolboxBrowsableAttribute hideFromToolbox = new ToolboxBrowsableAttribute(false);
			builder.AddCustomAttributes(typeof(BarSeries), hideFromToolbox);
			builder.AddCustomAttributes(typeof(LabelPresenter), hideFromToolbox);
			builder.AddCustomAttributes(typeof(LayoutPanel), hideFromToolbox);
			builder.AddCustomAttributes(typeof(CrosshairControl), hideFromToolbox);
			builder.AddCustomAttributes(typeof(CrosshairPanel), hideFromToolbox);
			builder.AddCustomAttributes(typeof(PlotArea), hideFromToolbox);
			builder.AddCustomAttributes(typeof(ChartLegend), hideFromToolbox);
			builder.AddCustomAttributes(typeof(SurfaceSeries), hideFromToolbox);
			builder.AddCustomAttributes(typeof(Axis), hideFromToolbox);
			builder.AddCustomAttributes(typeof(PieSeries), hideFromToolbox);
			builder.AddCustomAttributes(typeof(SeriesLegend), hideFromToolbox);
			builder.AddCustomAttributes(typeof(LineSeries), hideFromToolbox);
			builder.AddCustomAttributes(typeof(BubbleSeries), hideFromToolbox);
			builder.AddCustomAttributes(typeof(RadarSeries), hideFromToolbox);

			// CreateTable builds the table from the attributes added so far, so every
			// AddCustomAttributes call has to come before it. AddAttributeTable then makes the
			// table visible to the designer.
			MetadataStore.AddAttributeTable(builder.CreateTable());
		}
	}
}
