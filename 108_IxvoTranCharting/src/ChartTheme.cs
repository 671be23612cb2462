using System;
using System.Drawing;
using IxvoTran.Drawing;
using System.Xml;
using System.ComponentModel;
using Brush = IxvoTran.Drawing.Brush;
using Pen = IxvoTran.Drawing.Pen;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using Font = System.Drawing.Font;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Used to store charting properties that can be applied at run time to other charts.
    /// </summary>
    public class ChartTheme
    {
		/// <summary>
		/// Initializes a new ChartTheme instance.
		/// </summary>
		public ChartTheme ()
		{
			// Each EmptyPen or EmptyBrush read builds a new instance, so these fields share no
			// object with each other or with any other theme.
			this.backgroundBrush = this.EmptyBrush;
			this.legendBackgroundBrush = this.EmptyBrush;
			this.legendBrush = this.EmptyBrush;
			this.labelBrush = this.EmptyBrush;
			this.titleBrush = this.EmptyBrush;
			this.subTitleBrush = this.EmptyBrush;
			this.axisShadowBrush = this.EmptyBrush;
			this.gridBrush = this.EmptyBrush;
			this.altGridBrush = this.EmptyBrush;
			this.axisPen = this.EmptyPen;
			this.outlinePen = this.EmptyPen;
			this.legendPen = this.EmptyPen;
			this.plotAreaOutlinePen = this.EmptyPen; 
			// Collections start empty rather than null. The save code then writes no array element
			// for them, because it only writes one when Count is above zero.
			this.brushes = new BrushCollection ();
			this.y2Brushes = new BrushCollection ();
			this.pens = new PenCollection ();
			this.y2Pens = new PenCollection ();
			this.summaryBrushes = new BrushCollection ();
			this.summaryPens = new PenCollection ();
			this.gridPen = this.EmptyPen; 
			this.horGridPens = new PenCollection ();
			this.vertGridPens = new PenCollection ();
			this.horGridBrushes = new BrushCollection ();
			this.vertGridBrushes = new BrushCollection ();
			this.shapeBrushes = new BrushCollection ();
			this.shapePens = new PenCollection ();
			this.summaryShapeBrushes = new BrushCollection ();
			this.summaryShapePens = new PenCollection ();
			this.y2ShapeBrushes = new BrushCollection ();
			this.y2ShapePens = new PenCollection ();
			this.xLabelBrush = this.EmptyBrush;
			this.yLabelBrush = this.EmptyBrush;
			this.y2LabelBrush = this.EmptyBrush;
			this.xMajorTickPen = this.EmptyPen;
			this.yMajorTickPen = this.EmptyPen;
			this.y2MajorTickPen = this.EmptyPen;
			this.xMinorTickPen = this.EmptyPen;
			this.yMinorTickPen = this.EmptyPen;
			this.y2MinorTickPen = this.EmptyPen;
			this.innerLabelBackground = this.EmptyBrush;
			this.innerLabelOutline = this.EmptyPen;
			this.topLabelBackground = this.EmptyBrush;
			this.topLabelOutline = this.EmptyPen;
			// Color.Empty marks "not set"; SaveToXml writes background3D only when it differs from
			// Color.Empty.
			this.background3D = System.Drawing.Color.Empty;	
			this.altAxesPens = new PenCollection ();
			this.innerAxisPen = this.EmptyPen;
			this.outerAxisPen = this.EmptyPen;
			this.outerAxisLabelBackground = this.EmptyBrush;
			this.outerAxisLabelOutline = this.EmptyPen;
			this.outerLabelBackground = this.EmptyBrush;
			this.outerLabelOutline = this.EmptyPen;
			this.segmentBrushes = new BrushCollection (); 
			this.sectionBrushes = new BrushCollection ();
			this.rShapeBrushes = new BrushCollection ();
			this.rShapePens = new PenCollection ();
			this.pInnerLabelBackground = this.EmptyBrush;
			this.pInnerLabelOutline = this.EmptyPen;
			this.pOuterLabelBackground = this.EmptyBrush;
			this.pOuterLabelOutline = this.EmptyPen;

			// Fonts are never left null: every font field starts at 8.25 points, so SaveToXml can
			// write all ten fonts without a null check.
			this.legendFont = new Font ("", 8.25f);
			this.labelFont = new Font ("", 8.25f);
			this.subTitleFont = new Font ("", 8.25f); ;
			this.titleFont = new Font ("", 8.25f);
			this.y2LabelFont = new Font ("", 8.25f);
			this.yLabelFont = new Font ("", 8.25f);
			this.xLabelFont = new Font ("", 8.25f);
			this.y2AxisLabelFont = new Font ("", 8.25f);
			this.yAxisLabelFont = new Font ("", 8.25f);
			this.xAxisLabelFont = new Font ("", 8.25f);
		}

		/// <summary>
		/// Initializes a new ChartTheme instance.
		/// </summary>
		public ChartTheme (Chart chart)
		{
			// Single brushes and pens are taken by reference through getBrush/getPen, so the theme
			// and the source chart share those objects. Collections and fonts are cloned below, so
			// later edits to the chart's collections or fonts do not reach the theme. A null chart
			// throws NullReferenceException here, before any field is set.
			this.backgroundBrush = getBrush (chart.BackgroundBrush); 
			// legendBackgroundBrush is read from a lower-case member of Chart, not from a property
			// like the other values.
			this.legendBackgroundBrush = getBrush (chart.legendBackgroundBrush); 
			this.legendBrush = getBrush (chart.LegendBrush);  
			this.labelBrush = getBrush (chart.LabelBrush);  
			this.legendPen = getPen (chart.LegendPen);
			this.titleBrush = getBrush (chart.TitleBrush); 
			this.subTitleBrush = getBrush (chart.SubTitleBrush);
			this.outlinePen = getPen (chart.OutlinePen);
			this.brushes = getBrushes (chart.ChartBrushes);  
			this.pens = getPens (chart.ChartPens); 

			// Each chart-type block only fills the fields of that type. For a chart that is not an
			// AxesChart, the axis fields are left null, not empty, because this constructor does
			// not run the empty-value setup of the parameterless one.
			AxesChart ac = chart as AxesChart;
			if (ac != null)
			{
				this.axisPen = getPen (ac.AxisPen);
				this.axisShadowBrush = getBrush(ac.AxisShadowBrush);
				this.gridBrush = getBrush(ac.GridBrush); 
				this.altGridBrush = getBrush(ac.AltGridBrush); 
				this.plotAreaOutlinePen = getPen (ac.PlotAreaOutlinePen); 
				this.plotAreaBrush = getBrush (ac.PlotAreaBrush); 
				this.gridPen = getPen(ac.GridPen); 
				// The label brushes come from the axis settings' LabelBrush, and the title brushes
				// from TitleLabelBrush. The two groups must not be swapped, because the
				// XLabelBrush and XTitleBrush properties expose them under those names.
				this.xLabelBrush = getBrush (ac.XAxisSettings.LabelBrush); 
				this.yLabelBrush = getBrush (ac.YAxisSettings.LabelBrush); 
				this.y2LabelBrush = getBrush (ac.Y2AxisSettings.LabelBrush); 
				this.xTitleBrush = getBrush (ac.XAxisSettings.TitleLabelBrush); 
				this.yTitleBrush = getBrush (ac.YAxisSettings.TitleLabelBrush); 
				this.y2TitleBrush = getBrush (ac.Y2AxisSettings.TitleLabelBrush); 
				this.xMajorTickPen = getPen (ac.XAxisSettings.MajorTickPen);
				this.xMinorTickPen = getPen (ac.XAxisSettings.MinorTickPen);
				this.yMajorTickPen = getPen (ac.YAxisSettings.MajorTickPen);
				this.yMinorTickPen = getPen (ac.YAxisSettings.MinorTickPen);
				this.y2MajorTickPen = getPen (ac.Y2AxisSettings.MajorTickPen);
				this.y2MinorTickPen = getPen (ac.Y2AxisSettings.MinorTickPen);
				this.y2Brushes = getBrushes (ac.Y2ChartBrushes);  
				this.summaryBrushes = getBrushes (ac.SummaryBrushes); 
				this.summaryPens = getPens (ac.SummaryPens);  
				this.y2Pens = getPens (ac.Y2ChartPens);  
				this.horGridPens = getPens (ac.HorGridPens); 
				this.vertGridPens = getPens (ac.VertGridPens); 
				this.vertGridBrushes = getBrushes (ac.VertGridBrushes); 
				this.horGridBrushes = getBrushes (ac.HorGridBrushes); 
			}

			// A chart can match more than one of these casts, for example an AxesChart that is
			// also a BarChart or LineChart. The blocks are independent, so every matching one
			// runs.
			PieChart pc = chart as PieChart;
			if (pc != null)
			{
				this.pInnerLabelOutline = getPen (pc.InnerLabelOutline);
				this.pOuterLabelOutline = getPen (pc.OuterLabelOutline);
				this.pInnerLabelBackground = getBrush (pc.InnerLabelBackground);
				this.pOuterLabelBackground = getBrush (pc.OuterLabelBackground);
			}

			RadarChart rc = chart as RadarChart;
			if (rc != null)
			{
				// Background3D is a Color value, not a reference, so copying it needs no clone and
				// no null substitute.
				this.background3D = rc.Background3D;
				this.altAxesPens = getPens (rc.AltAxesPens);
				this.innerAxisPen = getPen (rc.InnerAxisPen);
				this.outerAxisPen = getPen (rc.OuterAxisPen);
				this.outerAxisLabelBackground = getBrush (rc.OuterAxisLabelBackground);
				this.outerAxisLabelOutline = getPen (rc.OuterAxisLabelOutline);
				this.outerLabelBackground = getBrush (rc.OuterLabelBackground);
				this.outerLabelOutline = getPen (rc.OuterLabelOutline);
				this.segmentBrushes = getBrushes (rc.SegmentBrushes); 
				this.sectionBrushes = getBrushes (rc.SectionBrushes);  
				this.rShapeBrushes = getBrushes (rc.ShapeBrushes); 
				this.rShapePens = getPens (rc.ShapePens); 
			}

			// The bar-chart label fields share no storage with the pie-chart fields above: pie
			// values go to the p-prefixed fields, bar values to the unprefixed ones.
			BarChart bc = chart as BarChart;
			if (bc != null)
			{
				this.innerLabelBackground = getBrush (bc.InnerLabelBackground);
				this.topLabelBackground = getBrush (bc.TopLabelBackground);
				this.innerLabelOutline = getPen (bc.InnerLabelOutline);
				this.topLabelOutline = getPen (bc.TopLabelOutline);
			}

			LineChart lc = chart as LineChart;
			if (lc != null)
			{
				this.shapePens = getPens (lc.ShapePens); 
				this.shapeBrushes = getBrushes (lc.ShapeBrushes); 
				this.summaryShapePens = getPens (lc.SummaryShapePens); 
				this.summaryShapeBrushes = getBrushes (lc.SummaryShapeBrushes); 
				this.y2ShapePens = getPens (lc.Y2ShapePens);
				this.y2ShapeBrushes = getBrushes (lc.Y2ShapeBrushes);  
				this.labelBorderBackground = getBrush (lc.LabelBorderBackground);
				this.labelBorderOutline = getPen (lc.LabelBorderOutline);
			}

			// The fonts are read after all brushes and pens, but the order does not matter:
			// getFont clones each one, and no step reads another field.
			this.legendFont = getFont (chart.LegendFont); 
			this.labelFont = getFont (chart.LabelFont); 
			this.subTitleFont = getFont (chart.SubTitleFont); 
			this.titleFont = getFont(chart.TitleFont);

			

			// Naming rule for the axis fonts: the fields without "Axis" (xLabelFont, yLabelFont,
			// y2LabelFont) hold the axis title fonts (TitleLabelFont). The fields with "Axis" hold
			// the tick label fonts (LabelFont). The public properties map these names crosswise.
			AxesChart ac2 = chart as AxesChart;
			if (ac2 != null)
			{
				// For a chart that is not an AxesChart, these six font fields stay null. SaveToXml
				// and LoadFromXml still pass them to WriteFont/ReadFont as they are.
				this.y2LabelFont = getFont (ac2.Y2AxisSettings.TitleLabelFont); 
				this.yLabelFont = getFont (ac2.YAxisSettings.TitleLabelFont);  
				this.xLabelFont = getFont (ac2.XAxisSettings.TitleLabelFont);  
				 
				this.y2AxisLabelFont = getFont (ac2.Y2AxisSettings.LabelFont);  
				this.yAxisLabelFont = getFont (ac2.YAxisSettings.LabelFont);  
				this.xAxisLabelFont = getFont (ac2.XAxisSettings.LabelFont);  
			} 
		}

		/// <summary>
		/// A null brush is replaced by a new empty-color SolidBrush, so the theme stores an object
		/// instead of null. A non-null brush is returned as the same instance, not copied.
		/// </summary>
		private Brush getBrush(Brush b)
		{
			if (b == null)
				return this.EmptyBrush;

			return b; 
		}

		/// <summary>
		/// A null pen is replaced by a new pen with Color.Empty. A non-null pen is returned as the
		/// same instance.
		/// </summary>
		private Pen getPen(Pen p)
		{
			if (p == null)
				return this.EmptyPen;

			return p; 
		}

		/// <summary>
		/// A null collection becomes a new empty collection. Otherwise the result is the
		/// collection's Clone, so adding or removing items in the chart later does not change the
		/// theme's list.
		/// </summary>
		private BrushCollection getBrushes(BrushCollection bc)
		{
			if (bc == null)
				return new BrushCollection (); 
			else
				return (bc.Clone () as BrushCollection); 
		}

		/// <summary>
		/// Same rule as getBrushes: null gives an empty PenCollection, otherwise a Clone of the
		/// source.
		/// </summary>
		private PenCollection getPens(PenCollection pc)
		{
			if (pc == null)
				return new PenCollection (); 
			else
				return (pc.Clone () as PenCollection); 
		}

		/// <summary>
		/// Fonts are cloned. A null font becomes an 8.25-point default, the same size the
		/// parameterless constructor uses.
		/// </summary>
		private Font getFont(Font f)
		{
			if (f == null)
				return new Font ("", 8.25f); 
			else
				return (f.Clone () as Font); 
		}

		/// <summary>
		/// Builds a new pen on every read. Two reads never return the same instance.
		/// </summary>
		internal Pen EmptyPen
		{
			get
			{
				return new Pen (System.Drawing.Color.Empty);
			}
		}

		/// <summary>
		/// Builds a new SolidBrush with Color.Empty on every read. Two reads never return the same
		/// instance.
		/// </summary>
		internal Brush EmptyBrush
		{
			get
			{
				return new SolidBrush (System.Drawing.Color.Empty);
			}
		}

        /// <summary>
        /// Saves chart theme to xml file.
        /// </summary>
        /// <param name="fileName">Xml file name.</param>
        public void SaveToXml(string fileName)
        {
            // Builds a new document, fills it through the node overload, then writes it to the
            // file. The file therefore holds only the ChartTheme element as its root. A file that
            // already exists is overwritten by XmlDocument.Save.
            XmlDocument doc = new XmlDocument();
            SaveToXml(doc);
            doc.Save(fileName);
        }

        /// <summary>
        /// Saves chart theme to Xml node.
        /// </summary>
        /// <param name="node">Xml node. Can be the node returned by <see cref="M:IxvoTran.Drawing.SerializationContext.CreateDocument">CreateDocument</see>.</param>
        internal void SaveToXml(XmlNode node)
        {
            // The node may be the document itself or any node inside a document. In the second
            // case the owner document is used to create elements. A null node throws
            // NullReferenceException on OwnerDocument.
            XmlDocument doc = node as XmlDocument;
            if (doc == null)
                doc = node.OwnerDocument;

            if (doc == null)
                throw new InvalidOperationException("Failed to owner document.");

            // The context writes into doc, and AddChildElement puts the new ChartTheme element
            // under the given node. Called with a document, it becomes the root, so a document can
            // receive at most one theme this way.
            XmlSerializationContext context = new XmlSerializationContext(null, doc);
            XmlElement themeNode = context.AddChildElement("ChartTheme", node);
            // The version attribute is written as "2". LoadFromXml does not read this attribute
            // back.
            themeNode.SetAttribute("version", "2");
            // Each single brush or pen is compared to a newly built empty value. The element name
            // given here is the name LoadFromXml looks up, so the two string lists must stay
            // identical.
            if (this.backgroundBrush != this.EmptyBrush)
                context.WriteBrush(this.backgroundBrush, "backgroundBrush", themeNode);
            if (this.legendBackgroundBrush != this.EmptyBrush)
                context.WriteBrush(this.legendBackgroundBrush, "legendBackgroundBrush", themeNode);
            if (this.legendBrush != this.EmptyBrush)
                context.WriteBrush(this.legendBrush, "legendBrush", themeNode);
            if (this.labelBrush != this.EmptyBrush)
                context.WriteBrush(this.labelBrush, "labelBrush", themeNode);
            if (this.legendPen != this.EmptyPen)
                context.WritePen(this.legendPen, "legendPen", themeNode); 
            if (this.titleBrush != this.EmptyBrush)
                context.WriteBrush(this.titleBrush, "titleBrush", themeNode);
            if (this.subTitleBrush != this.EmptyBrush)
                context.WriteBrush(this.subTitleBrush, "subTitleBrush", themeNode);

            if (this.outlinePen != this.EmptyPen)
                context.WritePen(this.outlinePen, "outlinePen", themeNode); 

            // An array element is written only for a non-empty collection. LoadFromXml keeps the
            // current collection when the element is missing.
            if (this.brushes != null)
            {
                if (this.brushes.Count > 0)
                {
                    // Children are named with the array name plus their index, for example
                    // "brushes0", "brushes1", "brushes2" for three entries. LoadFromXml rebuilds
                    // the list by reading names 0 to ChildNodes.Count - 1, so the names must
                    // follow this pattern.
                    XmlElement arrayNode = context.AddChildElement("brushes", themeNode);
                    for (int i = 0; i < this.brushes.Count; i ++)
                    {
                        Brush b = this.brushes [i];
                        // Entries compared equal to the empty brush are not written. The child
                        // count and the index in the name then decide what the reader asks for.
                        if (b != this.EmptyBrush)
                            context.WriteBrush(b, "brushes" + i.ToString (), arrayNode);
                    }
                }
            }

            // Same layout as the brushes array: a "pens" element with children "pens0", "pens1",
            // ….
            if (this.pens != null && this.pens.Count > 0)
            {
                XmlElement arrayNode = context.AddChildElement("pens", themeNode);
                for (int i = 0; i < this.pens.Count; i ++)
                {
                    Pen p = this.pens [i];
                    if (p != this.EmptyPen)
                        context.WritePen(p, "pens" + i.ToString (), arrayNode);
                }
            }

            // The axis-chart values are written even when the theme came from a different chart
            // type. Their values decide which ones appear.
            if (this.axisPen != this.EmptyPen)
                context.WritePen(this.axisPen, "axisPen", themeNode); 
            if (this.axisShadowBrush != this.EmptyBrush)
                context.WriteBrush(this.axisShadowBrush, "axisShadowBrush", themeNode);
            if (this.gridBrush != this.EmptyBrush)
                context.WriteBrush(this.gridBrush, "gridBrush", themeNode);
            if (this.altGridBrush != this.EmptyBrush)
                context.WriteBrush(this.altGridBrush, "altGridBrush", themeNode);
            if (this.plotAreaOutlinePen != this.EmptyPen)
                context.WritePen (this.plotAreaOutlinePen, "plotAreaOutlinePen", themeNode); 
            if (this.plotAreaBrush != this.EmptyBrush)
                context.WriteBrush(this.plotAreaBrush, "plotAreaBrush", themeNode);
            if (this.gridPen != this.EmptyPen)
                context.WritePen(this.gridPen, "gridPen", themeNode);
                
            // The label brush names must match the literals in LoadFromXml.
            if (this.xLabelBrush != this.EmptyBrush)
                context.WriteBrush(this.xLabelBrush, "xLabelBrush", themeNode);
            if (this.yLabelBrush != this.EmptyBrush)
                context.WriteBrush(this.yLabelBrush, "yLabelBrush", themeNode);
            if (this.y2LabelBrush != this.EmptyBrush)
                context.WriteBrush(this.y2LabelBrush, "y2LabelBrush", themeNode);
            if (this.xTitleBrush != this.EmptyBrush)
                context.WriteBrush (this.xTitleBrush, "xTitleBrush", themeNode); 
            if (this.yTitleBrush != this.EmptyBrush)
                context.WriteBrush(this.yTitleBrush, "yTitleBrush", themeNode);
            if (this.y2TitleBrush != this.EmptyBrush)
				context.WriteBrush(this.y2TitleBrush, "y2TitleBrush", themeNode);
            if (this.xMajorTickPen != this.EmptyPen)
				context.WritePen (this.xMajorTickPen, "xMajorTickPen", themeNode); 
            if (this.yMajorTickPen != this.EmptyPen)
				context.WritePen(this.yMajorTickPen, "yMajorTickPen", themeNode);
            if (this.y2MajorTickPen != this.EmptyPen)
				context.WritePen(this.y2MajorTickPen, "y2MajorTickPen", themeNode);
            if (this.xMinorTickPen != this.EmptyPen)
				context.WritePen(this.xMinorTickPen, "xMinorTickPen", themeNode);
            if (this.yMinorTickPen != this.EmptyPen)
				context.WritePen(this.yMinorTickPen, "yMinorTickPen", themeNode); 
            if (this.y2MinorTickPen != this.EmptyPen)
				context.WritePen(this.y2MinorTickPen, "y2MinorTickPen", themeNode);

            // A "y2Brushes" element with children "y2Brushes0", "y2Brushes1", … is written only
            // when the collection has entries.
            if (this.y2Brushes != null)
            {
                if (this.y2Brushes.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("y2Brushes", themeNode);
                    for (int i = 0; i < this.y2Brushes.Count; i++)
                    {
                        Brush b = this.y2Brushes[i];
                        if (b != this.EmptyBrush)
							context.WriteBrush(b, "y2Brushes" + i.ToString(), arrayNode);
                    }
                }
            }

            if (this.y2Pens != null)
            {
                if (this.y2Pens.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("y2Pens", themeNode);
                    for (int i = 0; i < this.y2Pens.Count; i++)
                    {
                        Pen p = this.y2Pens[i];
                        if (p != this.EmptyPen)
							context.WritePen(p, "y2Pens" + i.ToString(), arrayNode);
                    }
                }
            }


            // summaryBrushes and summaryPens use the same index-named child pattern as the other
            // arrays.
            if (this.summaryBrushes != null)
            {
                if (this.summaryBrushes.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("summaryBrushes", themeNode);
                    for (int i = 0; i < summaryBrushes.Count; i++)
                    {
                        Brush b = summaryBrushes[i];
                        if (b != this.EmptyBrush)
							context.WriteBrush(b, "summaryBrushes" + i.ToString(), arrayNode);
                    }
                }
            }

            if (this.summaryPens != null)
            {
                if (this.summaryPens.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("summaryPens", themeNode);
                    for (int i = 0; i < summaryPens.Count; i++)
                    {
                        Pen p = this.summaryPens[i];
                        if (p != this.EmptyPen)
							context.WritePen(p, "summaryPens" + i.ToString(), arrayNode);
                    }
                }
            }

            if (this.horGridPens != null)
            {
                if (this.horGridPens.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("horGridPens", themeNode);
                    for (int i = 0; i < this.horGridPens.Count; i++)
                    {
                        Pen p = this.horGridPens[i];
                        if (p != this.EmptyPen)
							context.WritePen(p, "horGridPens" + i.ToString(), arrayNode); 
                    }
                }
            }

            // vertGridBrushes is stored under the element name "verticalBrushes", not under the
            // field name. LoadFromXml reads the same "verticalBrushes" name, and both sides must
            // change together.
            if (this.vertGridBrushes != null)
            {
                if (this.vertGridBrushes.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("verticalBrushes", themeNode);
                    for (int i = 0; i < this.vertGridBrushes.Count; i++)
                    {
                        Brush b = vertGridBrushes[i];
                        if (b != this.EmptyBrush)
							context.WriteBrush(b, "verticalBrushes" + i.ToString(), arrayNode);
                    }
                }
            }

            if (this.vertGridPens != null)
            {
                if (this.vertGridPens.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("vertGridPens", themeNode);
                    for (int i = 0; i < this.vertGridPens.Count; i++)
                    {
                        Pen p = this.vertGridPens[i];
                        if (p != this.EmptyPen)
							context.WritePen(p, "vertGridPens" + i.ToString(), arrayNode);
                    }
                }
            }

            if (this.horGridBrushes != null)
            {
                if (this.horGridBrushes.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("horGridBrushes", themeNode);
                    for (int i = 0; i < this.horGridBrushes.Count; i++)
                    {
                        Brush b = this.horGridBrushes[i];
                        if (b != this.EmptyBrush)
							context.WriteBrush (b, "horGridBrushes" + i.ToString(), arrayNode); 
                    }
                }
            }

            // The pie-chart label fields are written under their p-prefixed names, so they never
            // collide with the bar-chart names innerLabelBackground and innerLabelOutline.
            if (this.pInnerLabelBackground != this.EmptyBrush)
				context.WriteBrush(this.pInnerLabelBackground, "pInnerLabelBackground", themeNode); 
            if (this.pInnerLabelOutline != this.EmptyPen)
				context.WritePen(this.pInnerLabelOutline, "pInnerLabelOutline", themeNode); 
            if (this.pOuterLabelBackground != this.EmptyBrush)
				context.WriteBrush(this.pOuterLabelBackground, "pOuterLabelBackground", themeNode);
            if (this.pOuterLabelOutline != this.EmptyPen)
				context.WritePen(this.pOuterLabelOutline, "pOuterLabelOutline", themeNode);
            // A Color is written with WriteColor, not WriteBrush. LoadFromXml reads it back with
            // ReadColor.
            if (this.background3D != System.Drawing.Color.Empty)
				context.WriteColor(this.background3D, "background3D", themeNode);

            // altAxesPens uses the index-named child pattern: "altAxesPens0", "altAxesPens1", ….
            if (this.altAxesPens != null)
            {
                if (this.altAxesPens.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("altAxesPens", themeNode);
                    for (int i = 0; i < this.altAxesPens.Count; i++)
                    {
                        Pen p = this.altAxesPens[i];
                        if (p != this.EmptyPen)
							context.WritePen(p, "altAxesPens" + i.ToString(), arrayNode);
                    }
                }
            }
            if (this.innerAxisPen != this.EmptyPen)
				context.WritePen(this.innerAxisPen, "innerAxisPen", themeNode);
            if (this.outerAxisPen != this.EmptyPen)
				context.WritePen(this.outerAxisPen, "outerAxisPen", themeNode);
            if (this.outerAxisLabelBackground != this.EmptyBrush)
				context.WriteBrush(this.outerAxisLabelBackground, "outerAxisLabelBackground", themeNode);
            if (this.outerAxisLabelOutline != this.EmptyPen)
				context.WritePen(this.outerAxisLabelOutline, "outerAxisLabelOutline", themeNode);
            if (this.outerLabelBackground != this.EmptyBrush)
				context.WriteBrush(this.outerLabelBackground, "outerLabelBackground", themeNode);
            if (this.outerLabelOutline != this.EmptyPen)
				context.WritePen(this.outerLabelOutline, "outerLabelOutline", themeNode);

            // The radar collections follow the same pattern. Each child name repeats its array
            // name, for example "segmentBrushes0".
            if (this.segmentBrushes != null)
            {
                if (this.segmentBrushes.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("segmentBrushes", themeNode);
                    for (int i = 0; i < this.segmentBrushes.Count; i++)
                    {
                        Brush b = this.segmentBrushes[i];
                        if (b != this.EmptyBrush)
							context.WriteBrush(b, "segmentBrushes" + i.ToString(), arrayNode);
                    }
                }
            }

            if (this.sectionBrushes != null)
            {
                if (this.sectionBrushes.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("sectionBrushes", themeNode);
                    for (int i = 0; i < this.sectionBrushes.Count; i++)
                    {
                        Brush b = sectionBrushes[i];
                        if (b != this.EmptyBrush)
							context.WriteBrush(b, "sectionBrushes" + i.ToString(), arrayNode);
                    }
                }
            }

            if (this.rShapeBrushes != null)
            {
                if (this.rShapeBrushes.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("rShapeBrushes", themeNode);
                    for (int i = 0; i < this.rShapeBrushes.Count; i++)
                    {
                        Brush b = this.rShapeBrushes[i];
                        if (b != this.EmptyBrush)
							context.WriteBrush(b, "rShapeBrushes" + i.ToString(), arrayNode);
                    }
                }
            }

            if (this.rShapePens != null)
            {
                if (this.rShapePens.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("rShapePens", themeNode);
                    for (int i = 0; i < this.rShapePens.Count; i++)
                    {
                        Pen p = this.rShapePens[i];
                        if (p != this.EmptyPen)
							context.WritePen(p, "rShapePens" + i.ToString(), arrayNode);
                    }
                }
            }


            // Bar-chart label values are written under their unprefixed field names.
            if (this.innerLabelBackground != this.EmptyBrush)
				context.WriteBrush(this.innerLabelBackground, "innerLabelBackground", themeNode); 
            if (this.topLabelBackground != this.EmptyBrush)
				context.WriteBrush(this.topLabelBackground, "topLabelBackground", themeNode); 
            if (this.innerLabelOutline != this.EmptyPen)
				context.WritePen(this.innerLabelOutline, "innerLabelOutline", themeNode); 
            if (this.topLabelOutline != this.EmptyPen)
				context.WritePen(this.topLabelOutline, "topLabelOutline", themeNode); 

            // Line-chart marker collections: each is written only when it is non-null and has
            // entries.
            if (this.shapePens != null)
            {
                if (this.shapePens.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("shapePens", themeNode);
                    for (int i = 0; i < this.shapePens.Count; i++)
                    {
                        Pen p = this.shapePens[i];
                        if (p != this.EmptyPen)
							context.WritePen(p, "shapePens" + i.ToString(), arrayNode);
                    }
                }
            }

            if (this.shapeBrushes != null)
            {
                if (this.shapeBrushes.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("shapeBrushes", themeNode);
                    for (int i = 0; i < this.shapeBrushes.Count; i++)
                    {
                        Brush b = this.shapeBrushes[i];
                        if (b != this.EmptyBrush)
							context.WriteBrush(b, "shapeBrushes" + i.ToString(), arrayNode);
                    }
                }
            }

            if (this.summaryShapePens != null)
            {
                if (this.summaryShapePens.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("summaryShapePens", themeNode);
                    for (int i = 0; i < this.summaryShapePens.Count; i++)
                    {
                        Pen p = this.summaryShapePens[i];
                        if (p != this.EmptyPen)
							context.WritePen(p, "summaryShapePens" + i.ToString(), arrayNode);
                    }
                }
            }

            if (this.summaryShapeBrushes != null)
            {
                if (this.summaryShapeBrushes.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("summaryShapeBrushes", themeNode);
                    for (int i = 0; i < this.summaryShapeBrushes.Count; i++)
                    {
                        Brush b = this.summaryShapeBrushes[i];
                        if (b != this.EmptyBrush)
							context.WriteBrush(b, "summaryShapeBrushes" + i.ToString(), arrayNode);
                    }
                }
            }

            if (this.y2ShapePens != null)
            {
                if (this.y2ShapePens.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("y2ShapePens", themeNode);
                    for (int i = 0; i < this.y2ShapePens.Count; i++)
                    {
                        Pen p = this.y2ShapePens[i];
                        if (p != this.EmptyPen)
							context.WritePen(p, "y2ShapePens" + i.ToString(), arrayNode);
                    }
                }
            }

            if (this.y2ShapeBrushes != null)
            {
                if (this.y2ShapeBrushes.Count > 0)
                {
                    XmlElement arrayNode = context.AddChildElement("y2ShapeBrushes", themeNode);
                    for (int i = 0; i < this.y2ShapeBrushes.Count; i++)
                    {
                        Brush b = this.y2ShapeBrushes[i];
                        if (b != this.EmptyBrush)
							context.WriteBrush(b, "y2ShapeBrushes" + i.ToString(), arrayNode);
                    }
                }
            }

            // labelBorderBackground and labelBorderOutline stay null unless a LineChart, a setter
            // or a load supplied them. They are compared here like the other single values.
            if (this.labelBorderBackground != this.EmptyBrush)
				context.WriteBrush(this.labelBorderBackground, "labelBorderBackground", themeNode); 
            if (this.labelBorderOutline != this.EmptyPen)
				context.WritePen(this.labelBorderOutline, "labelBorderOutline", themeNode); 
            // All ten fonts are written without a check. The font section is therefore present in
            // every file this method writes, and LoadFromXml reads the ten fonts without looking
            // for them first.
            context.WriteFont(this.legendFont, "legendFont", themeNode); 
            // The element returned for labelFont is kept in font2, but nothing below uses it.
            XmlElement font2 = context.WriteFont(this.labelFont, "labelFont", themeNode); 
            context.WriteFont(this.subTitleFont, "subTitleFont", themeNode); 
            context.WriteFont(this.titleFont, "titleFont", themeNode);
            context.WriteFont(this.y2LabelFont, "y2LabelFont", themeNode);
            context.WriteFont(this.yLabelFont, "yLabelFont", themeNode);
            context.WriteFont(this.xLabelFont, "xLabelFont", themeNode);
            context.WriteFont(this.y2AxisLabelFont, "y2AxisLabelFont", themeNode);
            context.WriteFont(this.yAxisLabelFont, "yAxisLabelFont", themeNode);
            context.WriteFont(this.xAxisLabelFont, "xAxisLabelFont", themeNode);
        }

        /// <summary>
        /// Loads a chart theme from an xml file.
        /// </summary>
        /// <param name="fileName">Xml file name.</param>
        public void LoadFromXml(string fileName)
        {
            // Loads the whole file, then hands the document to the node overload, which finds the
            // ChartTheme element under it. XmlDocument.Load throws on a missing file or invalid
            // XML before any field changes.
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);

            this.LoadFromXml(doc);
        }

        /// <summary>
        /// Loads a chart theme from an xml node.
        /// </summary>
        /// <param name="node">Xml mode. Can be the document node.</param>
		public virtual void LoadFromXml (XmlNode node)
        {
            // Same rule as saving: a document is used as it is, any other node uses its owner
            // document, and a node with neither throws InvalidOperationException.
            XmlDocument doc = node as XmlDocument;
            if (doc == null)
                doc = node.OwnerDocument;

            if (doc == null)
				throw new InvalidOperationException ("Failed to owner document.");

            // The ChartTheme element is looked up under the given node. Every read below is
            // relative to that element.
            XmlElement diagramNode = XmlSerializationContext.GetElement(node, "ChartTheme");
            // This context is built with a numeric argument that the save side does not pass. The
            // value comes from this call and is not tied to the "version" attribute written by
            // SaveToXml.
            XmlSerializationContext context = new XmlSerializationContext(null, 6, doc);
            // A single value is replaced only when its element exists. A missing element leaves
            // the field as it was, so loading a partial file into an existing theme merges the
            // two.
            if (XmlSerializationContext.GetElement(diagramNode, "backgroundBrush") != null)
                this.backgroundBrush = context.ReadBrush("backgroundBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "legendBackgroundBrush") != null)
                this.legendBackgroundBrush = context.ReadBrush("legendBackgroundBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "legendBrush") != null)
                this.legendBrush = context.ReadBrush("legendBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "labelBrush") != null)
                this.labelBrush = context.ReadBrush("labelBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "legendPen") != null)
                this.legendPen = context.ReadPen("legendPen", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "titleBrush") != null)
                this.titleBrush = context.ReadBrush("titleBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "subTitleBrush") != null)
                this.subTitleBrush = context.ReadBrush("subTitleBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "outlinePen") != null)
                this.outlinePen = context.ReadPen("outlinePen", diagramNode);
            // When the array element exists, the whole collection is replaced, even when the
            // element has no children. In that case the collection becomes empty. When the element
            // is missing, the existing collection is kept.
            XmlElement brushesNode = XmlSerializationContext.GetElement(diagramNode, "brushes");
            if (brushesNode != null)
            {
                BrushCollection bc = new BrushCollection();
                // Children are read by name, with the index running up to the child count. A file
                // with three children must name them "brushes0", "brushes1" and "brushes2" for all
                // three to be found.
                for (int i = 0; i < brushesNode.ChildNodes.Count; i++)
                    bc.Add (context.ReadBrush("brushes" + i.ToString(), brushesNode));

                // The loaded list is cloned before it is stored, so the temporary list built in
                // this block is never the stored one.
                this.brushes = (bc.Clone () as BrushCollection); 
            }
            XmlElement pensNode = XmlSerializationContext.GetElement(diagramNode, "pens");
            if (pensNode != null)
            {
                PenCollection pc = new PenCollection();
                for (int i = 0; i < pensNode.ChildNodes.Count; i ++)
                    pc.Add(context.ReadPen("pens" + i.ToString(), pensNode));

                this.pens = (pc.Clone() as PenCollection); 
            }
            // The axis-chart values are read regardless of which chart type the theme will be
            // applied to.
            if (XmlSerializationContext.GetElement(diagramNode, "axisPen") != null)
                this.axisPen = context.ReadPen("axisPen", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "axisShadowBrush") != null)
                this.axisShadowBrush = context.ReadBrush("axisShadowBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "gridBrush") != null)
                this.gridBrush = context.ReadBrush("gridBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "altGridBrush") != null)
                this.altGridBrush = context.ReadBrush("altGridBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "plotAreaOutlinePen") != null)
                this.plotAreaOutlinePen = context.ReadPen("plotAreaOutlinePen", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "plotAreaBrush") != null)
                this.plotAreaBrush = context.ReadBrush("plotAreaBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "gridPen") != null)
                this.gridPen = context.ReadPen("gridPen", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "xLabelBrush") != null)
                this.xLabelBrush = context.ReadBrush("xLabelBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "yLabelBrush") != null)
                this.yLabelBrush = context.ReadBrush("yLabelBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "y2LabelBrush") != null)
                this.y2LabelBrush = context.ReadBrush("y2LabelBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "xTitleBrush") != null)
                this.xTitleBrush = context.ReadBrush("xTitleBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "yTitleBrush") != null)
                this.yTitleBrush = context.ReadBrush("yTitleBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "y2TitleBrush") != null)
                this.y2TitleBrush = context.ReadBrush("y2TitleBrush", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "xMajorTickPen") != null)
                this.xMajorTickPen = context.ReadPen("xMajorTickPen", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "yMajorTickPen") != null)
                this.yMajorTickPen = context.ReadPen("yMajorTickPen", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "y2MajorTickPen") != null)
                this.y2MajorTickPen = context.ReadPen("y2MajorTickPen", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "xMinorTickPen") != null)
                this.xMinorTickPen = context.ReadPen("xMinorTickPen", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "yMinorTickPen") != null)
                this.yMinorTickPen = context.ReadPen("yMinorTickPen", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "y2MinorTickPen") != null)
                this.y2MinorTickPen = context.ReadPen("y2MinorTickPen", diagramNode);
            // Same replace-whole-collection rule as "brushes": child names run from "y2Brushes0"
            // to the child count minus one.
            XmlElement y2BrushesNode = XmlSerializationContext.GetElement(diagramNode, "y2Brushes");
            if (y2BrushesNode != null)
            {
                BrushCollection bc = new BrushCollection();
                for (int i = 0; i < y2BrushesNode.ChildNodes.Count; i++)
					bc.Add(context.ReadBrush("y2Brushes" + i.ToString(), y2BrushesNode));

				this.y2Brushes = (bc.Clone () as BrushCollection); 
            }
            XmlElement y2PensNode = XmlSerializationContext.GetElement(diagramNode, "y2Pens");
            if (y2PensNode != null)
            {
                PenCollection pc = new PenCollection();
                for (int i = 0; i < y2PensNode.ChildNodes.Count; i++)
					pc.Add(context.ReadPen("y2Pens" + i.ToString(), y2PensNode));

                this.y2Pens = (pc.Clone() as PenCollection); 
            }
            XmlElement summaryBrushesNode = XmlSerializationContext.GetElement(diagramNode, "summaryBrushes");
            if (summaryBrushesNode != null)
            {
                BrushCollection bc = new BrushCollection();
                for (int i = 0; i < summaryBrushesNode.ChildNodes.Count; i++)
					bc.Add(context.ReadBrush("summaryBrushes" + i.ToString(), summaryBrushesNode));

                this.summaryBrushes = (bc.Clone() as BrushCollection); 
            }
            XmlElement summaryPensNode = XmlSerializationContext.GetElement(diagramNode, "summaryPens");
            if (summaryPensNode != null)
            {
                PenCollection pc = new PenCollection();
                for (int i = 0; i < summaryPensNode.ChildNodes.Count; i++)
					pc.Add(context.ReadPen("summaryPens" + i.ToString(), summaryPensNode));

                this.summaryPens = (pc.Clone() as PenCollection); 
            }
            XmlElement horGridPensNode = XmlSerializationContext.GetElement(diagramNode, "horGridPens");
            if (horGridPensNode != null)
            {
                PenCollection pc = new PenCollection();
                for (int i = 0; i < horGridPensNode.ChildNodes.Count; i++)
					pc.Add(context.ReadPen("horGridPens" + i.ToString(), horGridPensNode));

                this.horGridPens = (pc.Clone() as PenCollection); 
            }
            // Reads the element "verticalBrushes" into vertGridBrushes, matching the name
            // SaveToXml writes.
            XmlElement verticalBrushesNode = XmlSerializationContext.GetElement(diagramNode, "verticalBrushes");
            if (verticalBrushesNode != null)
            {
                BrushCollection bc = new BrushCollection();
                for (int i = 0; i < verticalBrushesNode.ChildNodes.Count; i++)
					bc.Add(context.ReadBrush("verticalBrushes" + i.ToString(), verticalBrushesNode));

                this.vertGridBrushes = (bc.Clone() as BrushCollection); 
            }
            XmlElement vertGridPensNode = XmlSerializationContext.GetElement(diagramNode, "vertGridPens");
            if (vertGridPensNode != null)
            {
                PenCollection pc = new PenCollection();
                for (int i = 0; i < vertGridPensNode.ChildNodes.Count; i++)
					pc.Add(context.ReadPen("vertGridPens" + i.ToString(), vertGridPensNode));

                this.vertGridPens = (pc.Clone() as PenCollection); 
            }
            XmlElement horGridBrushesNode = XmlSerializationContext.GetElement(diagramNode, "horGridBrushes");
            if (horGridBrushesNode != null)
            {
                BrushCollection bc = new BrushCollection();
                for (int i = 0; i < horGridBrushesNode.ChildNodes.Count; i++)
					bc.Add(context.ReadBrush("horGridBrushes" + i.ToString(), horGridBrushesNode));

                this.horGridBrushes = (bc.Clone() as BrushCollection); 
            }

            if (XmlSerializationContext.GetElement(diagramNode, "pInnerLabelBackground") != null)
				this.pInnerLabelBackground = context.ReadBrush("pInnerLabelBackground", diagramNode); 
            if (XmlSerializationContext.GetElement(diagramNode, "pInnerLabelOutline") != null)
				this.pInnerLabelOutline = context.ReadPen("pInnerLabelOutline", diagramNode); 
            if (XmlSerializationContext.GetElement(diagramNode, "pOuterLabelBackground") != null)
				this.pOuterLabelBackground = context.ReadBrush("pOuterLabelBackground", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "pOuterLabelOutline") != null)
				this.pOuterLabelOutline = context.ReadPen("pOuterLabelOutline", diagramNode);
            // background3D is read as a Color. When the element is missing, the current value is
            // kept, which is Color.Empty for a new theme.
            if (XmlSerializationContext.GetElement(diagramNode, "background3D") != null)
				this.background3D = context.ReadColor("background3D", diagramNode);

            XmlElement altAxesPensNode = XmlSerializationContext.GetElement(diagramNode, "altAxesPens");
            if (altAxesPensNode != null)
            {
                PenCollection pc = new PenCollection();
                for (int i = 0; i < altAxesPensNode.ChildNodes.Count; i++)
					pc.Add(context.ReadPen("altAxesPens" + i.ToString(), altAxesPensNode));

                this.altAxesPens = (pc.Clone() as PenCollection); 
            }
            if (XmlSerializationContext.GetElement(diagramNode, "innerAxisPen") != null)
				this.innerAxisPen = context.ReadPen("innerAxisPen", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "outerAxisPen") != null)
				this.outerAxisPen = context.ReadPen("outerAxisPen", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "outerAxisLabelBackground") != null)
				this.outerAxisLabelBackground = context.ReadBrush("outerAxisLabelBackground", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "outerAxisLabelOutline") != null)
				this.outerAxisLabelOutline = context.ReadPen("outerAxisLabelOutline", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "outerLabelBackground") != null)
				this.outerLabelBackground = context.ReadBrush("outerLabelBackground", diagramNode);
            if (XmlSerializationContext.GetElement(diagramNode, "outerLabelOutline") != null)
				this.outerLabelOutline = context.ReadPen("outerLabelOutline", diagramNode);

            XmlElement segmentBrushesNode = XmlSerializationContext.GetElement(diagramNode, "segmentBrushes");
            if (segmentBrushesNode != null)
            {
                BrushCollection bc = new BrushCollection();
				for (int i = 0; i < segmentBrushesNode.ChildNodes.Count; i ++)
					bc.Add(context.ReadBrush("segmentBrushes" + i.ToString(), segmentBrushesNode));

                this.segmentBrushes = (bc.Clone() as BrushCollection); 
            }

            XmlElement sectionBrushesNode = XmlSerializationContext.GetElement(diagramNode, "sectionBrushes");
            if (sectionBrushesNode != null)
            {
                BrushCollection bc = new BrushCollection();
                for (int i = 0; i < sectionBrushesNode.ChildNodes.Count; i++)
					bc.Add(context.ReadBrush("sectionBrushes" + i.ToString(), sectionBrushesNode));

                this.sectionBrushes = (bc.Clone() as BrushCollection); 
            }

            XmlElement rShapeBrushesNode = XmlSerializationContext.GetElement(diagramNode, "rShapeBrushes");
            if (rShapeBrushesNode != null)
            {
                BrushCollection bc = new BrushCollection();
                for (int i = 0; i < rShapeBrushesNode.ChildNodes.Count; i++)
					bc.Add(context.ReadBrush("rShapeBrushes" + i.ToString(), rShapeBrushesNode));

                this.rShapeBrushes = (bc.Clone() as BrushCollection); 
            }

            XmlElement rShapePensNode = XmlSerializationContext.GetElement(diagramNode, "rShapePens");
            if (rShapePensNode != null)
            {
                PenCollection pc = new PenCollection();
                for (int i = 0; i < rShapePensNode.ChildNodes.Count; i++)
					pc.Add(context.ReadPen("rShapePens" + i.ToString(), rShapePensNode));

                this.rShapePens = (pc.Clone() as PenCollection); 
            }

            if (XmlSerializationContext.GetElement(diagramNode, "innerLabelBackground") != null)
				this.innerLabelBackground = context.ReadBrush("innerLabelBackground", diagramNode); 
            if (XmlSerializationContext.GetElement(diagramNode, "topLabelBackground") != null)
				this.topLabelBackground = context.ReadBrush("topLabelBackground", diagramNode); 
            if (XmlSerializationContext.GetElement(diagramNode, "innerLabelOutline") != null)
				this.innerLabelOutline = context.ReadPen("innerLabelOutline", diagramNode); 
            if (XmlSerializationContext.GetElement(diagramNode, "topLabelOutline") != null)
				this.topLabelOutline = context.ReadPen("topLabelOutline", diagramNode); 

            XmlElement shapePensNode = XmlSerializationContext.GetElement(diagramNode, "shapePens");
            if (shapePensNode != null)
            {
                PenCollection pc = new PenCollection();
                for (int i = 0; i < shapePensNode.ChildNodes.Count; i++)
					pc.Add(context.ReadPen("shapePens" + i.ToString(), shapePensNode));

                this.shapePens = (pc.Clone() as PenCollection); 
            }

            XmlElement shapeBrushesNode = XmlSerializationContext.GetElement(diagramNode, "shapeBrushes");
            if (shapeBrushesNode != null)
            {
                BrushCollection bc = new BrushCollection();
                for (int i = 0; i < shapeBrushesNode.ChildNodes.Count; i++)
					bc.Add(context.ReadBrush("shapeBrushes" + i.ToString(), shapeBrushesNode));

                this.shapeBrushes = (bc.Clone() as BrushCollection); 
            }

            XmlElement summaryShapePensNode = XmlSerializationContext.GetElement(diagramNode, "summaryShapePens");
            if (summaryShapePensNode != null)
            {
                PenCollection pc = new PenCollection();
                for (int i = 0; i < summaryShapePensNode.ChildNodes.Count; i++)
					pc.Add(context.ReadPen("summaryShapePens" + i.ToString(), summaryShapePensNode));

                this.summaryShapePens = (pc.Clone() as PenCollection); 
            }

            XmlElement summaryShapeBrushesNode = XmlSerializationContext.GetElement(diagramNode, "summaryShapeBrushes");
            if (summaryShapeBrushesNode != null)
            {
                BrushCollection bc = new BrushCollection();
                for (int i = 0; i < summaryShapeBrushesNode.ChildNodes.Count; i++)
					bc.Add(context.ReadBrush("summaryShapeBrushes" + i.ToString(), summaryShapeBrushesNode));

                this.summaryShapeBrushes = (bc.Clone() as BrushCollection); 
            }

            XmlElement y2ShapePensNode = XmlSerializationContext.GetElement(diagramNode, "y2ShapePens");
            if (y2ShapePensNode != null)
            {
                PenCollection pc = new PenCollection();
                for (int i = 0; i < y2ShapePensNode.ChildNodes.Count; i++)
					pc.Add(context.ReadPen("y2ShapePens" + i.ToString(), y2ShapePensNode));

                this.y2ShapePens = (pc.Clone() as PenCollection); 
            }

            XmlElement y2ShapeBrushesNode = XmlSerializationContext.GetElement(diagramNode, "y2ShapeBrushes");
            if (y2ShapeBrushesNode != null)
            {
                BrushCollection bc = new BrushCollection();
                for (int i = 0; i < y2ShapeBrushesNode.ChildNodes.Count; i++)
					bc.Add(context.ReadBrush("y2ShapeBrushes" + i.ToString(), y2ShapeBrushesNode));

                this.y2ShapeBrushes = (bc.Clone() as BrushCollection); 
            }

            if (XmlSerializationContext.GetElement(diagramNode, "labelBorderBackground") != null)
				this.labelBorderBackground = context.ReadBrush("labelBorderBackground", diagramNode); 
            if (XmlSerializationContext.GetElement(diagramNode, "labelBorderOutline") != null)
				this.labelBorderOutline = context.ReadPen("labelBorderOutline", diagramNode); 

            // Fonts are read without a presence check. A file without these elements relies
            // entirely on what ReadFont returns for a missing name, and the current fonts are
            // overwritten either way.
            legendFont = context.ReadFont ("legendFont", diagramNode); 
            labelFont = context.ReadFont ("labelFont", diagramNode); 
            subTitleFont = context.ReadFont ("subTitleFont", diagramNode); 
            titleFont = context.ReadFont ("titleFont", diagramNode);
            y2LabelFont = context.ReadFont ("y2LabelFont", diagramNode);
            yLabelFont = context.ReadFont ("yLabelFont", diagramNode);
            xLabelFont = context.ReadFont ("xLabelFont", diagramNode);
            y2AxisLabelFont = context.ReadFont ("y2AxisLabelFont", diagramNode);
            yAxisLabelFont = context.ReadFont ("yAxisLabelFont", diagramNode);
            xAxisLabelFont = context.ReadFont ("xAxisLabelFont", diagramNode);
        }

		/// <summary>
		/// Creates a brush collection for this theme.
		/// </summary>
		protected virtual BrushCollection createBrushes ()
		{
			return new BrushCollection (); 
		}

        /// <summary>
        /// Creates a pen collection on the basis of the brushes collection.
        /// </summary>
        /// <returns>Pen collection with pens of different colors.</returns>
        protected PenCollection createPens()
        {
            // Makes one 3-unit-wide pen per brush, for the first five brushes only. For example, 3
            // brushes give 3 pens, and 7 brushes give 5 pens, from brushes 0 to 4. Each pen is
            // built from a brush, so the pen takes its color or gradient from that brush. A null
            // brushes field throws NullReferenceException here.
            PenCollection result = new PenCollection();

            // The checks are written as "index < Count", so an empty collection gives an empty pen
            // list, not an error.
            if(0 < this.brushes.Count)
                result.Add(new Pen(this.brushes[0], 3.0f));
            if(1 < this.brushes.Count)
                result.Add(new Pen(this.brushes[1], 3.0f));
            if (2 < this.brushes.Count)
            {
                result.Add(new Pen(this.brushes[2], 3.0f));
            }
            if (3 < this.brushes.Count)
                result.Add(new Pen(this.brushes[3], 3.0f));

            if (4 < this.brushes.Count)
                result.Add(new Pen(this.brushes[4], 3.0f));

            return result;
        }

        #region common properties
        /// <summary>
        /// Gets or sets the brush for the chart background.
        /// </summary>
        [Category("Chart")]
        public Brush BackgroundBrush
        {
            get
            {
                return this.backgroundBrush;
            }
            set
            {
                this.backgroundBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the background brush of the chart's legend.
        /// </summary>
        [Category("Chart")]
        public Brush LegendBackgroundBrush
        {
            get
            {
                return this.legendBackgroundBrush;
            }
            set
            {
                this.legendBackgroundBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the legend brush of the chart.
        /// </summary>
        [Category("Chart")]
        public Brush LegendBrush
        {
            get
            {
                return this.legendBrush;
            }
            set
            {
                this.legendBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush that draws the texts of the labels on the chart around the chart.
        /// </summary>
        [Category("Chart")]
        public Brush LabelBrush
        {
            get
            {
                return this.labelBrush;
            }
            set
            {
                this.labelBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen for drawing the border of the legend.
        /// </summary>
        [Category("Chart")]
        public Pen LegendPen
        {
            get
            {
                return this.legendPen;
            }
            set
            {

                this.legendPen = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush that draws the title of the chart.
        /// </summary>
        [Category("Chart")]
        public Brush TitleBrush
        {
            get
            {
                return this.titleBrush;
            }
            set
            {

                this.titleBrush = value;
            }
        } 

        /// <summary>
        /// Gets or sets the brush that draws the subtitle of the chart.
        /// </summary>
        [Category("Chart")]
        public Brush SubTitleBrush
        {
            get
            {
                return this.subTitleBrush;
            }
            set
            {
                this.subTitleBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen for drawing the outline of the chart.
        /// </summary>
        [Category("Chart")]
        public Pen OutlinePen
        {
            get
            {
                return this.outlinePen;
            }
            set
            {
                 this.outlinePen = value;
            }
        }


        /// <summary>
        /// Gets or sets the font used by the axis x  of the chart.
        /// </summary>
        [Category("Chart")]
        public Font XLabelFont
        {
            get
            {
                return this.xAxisLabelFont;
            }
            set
            {
                this.xAxisLabelFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the font used by the y axis of the chart.
        /// </summary>
        [Category("Chart")]
        public Font YLabelFont
        {
            get
            {
                return this.yAxisLabelFont;
            }
            set
            {
                this.yAxisLabelFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the font used by the secondary y axis of the chart.
        /// </summary>
        [Category("Chart")]
        public Font Y2LabelFont
        {
            get
            {
                return this.y2AxisLabelFont;
            }
            set
            {
                this.y2AxisLabelFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the font used by the primary x axis title.
        /// </summary>
        [Category("Chart")]
        public Font XAxisLabelFont
        {
            get
            {
                return this.xLabelFont;
            }
            set
            {
                this.xLabelFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the font used by the primary y axis title.
        /// </summary>
        [Category("Chart")]
        public Font YAxisLabelFont
        {
            get
            {
                return this.yLabelFont;
            }
            set
            {
                this.yLabelFont = value;
            }
        }


        /// <summary>
        /// Gets or sets the font used by the secondary y axis title.
        /// </summary>
        [Category("Chart")]
        public Font Y2AxisLabelFont
        {
            get
            {
                return this.y2LabelFont;
            }
            set
            {
                this.y2LabelFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the font used by the chart title.
        /// </summary>
        [Category("Chart")]
        public Font TitleFont
        {
            get
            {
                return this.titleFont;
            }
            set
            {
                this.titleFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the font used by the chart subtitle.
        /// </summary>
        [Category("Chart")]
        public Font SubTitleFont
        {
            get
            {
                return this.subTitleFont;
            }
            set
            {
                this.subTitleFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the font used by the chart labels.
        /// </summary>
        [Category("Chart")]
        public Font LabelFont
        {
            get
            {
                return this.labelFont;
            }
            set
            {
                this.labelFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the font for displaying the chart legend.
        /// </summary>
        [Category("Chart")]
        public Font LegendFont
        {
            get
            {
                return this.legendFont;
            }
            set
            {
                this.legendFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the Brush collection of the chart.
        /// </summary>
        [Category("Chart")]
        public BrushCollection Brushes
        {
            get
            {
                return this.brushes;
            }
            set
            {
                this.brushes = value;
            }
        }

        /// <summary>
        /// Gets or sets the Pen collection of the chart.
        /// </summary>
        [Category("Chart")]
        public PenCollection Pens
        {
            get
            {
                return this.pens;
            }
            set
            {
                this.pens = value;
            }
        }
        #endregion

        #region AxesChart properties

        /// <summary>
        /// Gets or sets the brush that draws horizontal grid lines in the chart.
        /// </summary>
        [Category("AxesChart")]
        public Brush GridBrush
        {
            get
            {
                return this.gridBrush;
            }
            set
            {
                this.gridBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush that draws alternating horizontal grid lines in the chart.
        /// </summary>
        [Category("AxesChart")]
        public Brush AltGridBrush
        {
            get
            {
                return this.altGridBrush;
            }
            set
            {
                this.altGridBrush = value;
            }
        }
        /// <summary>
        /// Gets or sets the pen for drawing the border of the plotting area.
        /// </summary>
        [Category("AxesChart")]
        public Pen PlotAreaOutlinePen
        {
            get
            {
                return this.plotAreaOutlinePen;
            }
            set
            {
                this.plotAreaOutlinePen = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush for the chart plotting area.
        /// </summary>
        [Category("AxesChart")]
        public Brush PlotAreaBrush
        {
            get
            {
                return this.plotAreaBrush;
            }
            set
            {
                this.plotAreaBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen for drawing the lines of the grid in the chart.
        /// </summary>
        [Category("AxesChart")]
        public Pen GridPen
        {
            get
            {
                return this.gridPen;
            }
            set
            {
                this.gridPen = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush for texts of the primary x axis labels.
        /// </summary>
        [Category("AxesChart")]
        public Brush XLabelBrush
        {
            get
            {
                return this.xLabelBrush;
            }
            set
            {
                this.xLabelBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush for the primary x axis title.
        /// </summary>
        [Category("AxesChart")]
        public Brush XTitleBrush
        {
            get
            {
                return this.xTitleBrush;
            }
            set
            {
                this.xTitleBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush for the primary y axis title.
        /// </summary>
        [Category("AxesChart")]
        public Brush YTitleBrush
        {
            get
            {
                return this.yTitleBrush;
            }
            set
            {
                this.yTitleBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush for the secondary y axis title.
        /// </summary>
        [Category("AxesChart")]
        public Brush Y2TitleBrush
        {
            get
            {
                return this.y2TitleBrush;
            }
            set
            {
                this.y2TitleBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush for texts of the primary y axis labels.
        /// </summary>
        [Category("AxesChart")]
        public Brush YLabelBrush
        {
            get
            {
                return this.yLabelBrush;
            }
            set
            {
                this.yLabelBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush for drawing texts of the secondary y axis labels.
        /// </summary>
        [Category("AxesChart")]
        public Brush Y2LabelBrush
        {
            get
            {
                return this.y2LabelBrush;
            }
            set
            {
                this.y2LabelBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen that draws major ticks on the primary x axis of the chart.
        /// </summary>
        [Category("AxesChart")]
        public Pen XMajorTickPen
        {
            get
            {
                return this.xMajorTickPen;
            }
            set
            {
                this.xMajorTickPen = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen that draws major ticks on the primary y axis of the chart.
        /// </summary>
        [Category("AxesChart")]
        public Pen YMajorTickPen
        {
            get
            {
                return this.yMajorTickPen;
            }
            set
            {
                this.yMajorTickPen = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen that draws major ticks on the secondary y axis of the chart.
        /// </summary>
        [Category("AxesChart")]
        public Pen Y2MajorTickPen
        {
            get
            {
                return this.y2MajorTickPen;
            }
            set
            {
                this.y2MajorTickPen = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen that draws minor ticks on the primary x axis of the chart.
        /// </summary>
        [Category("AxesChart")]
        public Pen XMinorTickPen
        {
            get
            {
                return this.xMinorTickPen;
            }
            set
            {
                this.xMinorTickPen = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen that draws minor ticks on the primary y axis of the chart.
        /// </summary>
        [Category("AxesChart")]
        public Pen YMinorTickPen
        {
            get
            {
                return this.yMinorTickPen;
            }
            set
            {
                this.yMinorTickPen = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen that draws minor ticks on the secondary y axis of the chart.
        /// </summary>
        [Category("AxesChart")]
        public Pen Y2MinorTickPen
        {
            get
            {
                return this.y2MinorTickPen;
            }
            set
            {
                this.y2MinorTickPen = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush collection used for the secondary axes.
        /// </summary>
        [Category("AxesChart")]
        public BrushCollection Y2Brushes
        {
            get
            {
                return this.y2Brushes;
            }
            set
            {
                this.y2Brushes = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen for drawing the axis lines on the chart plotting area.
        /// </summary>
        [Category("AxesChart")]
        public Pen AxisPen
        {
            get
            {
                return this.axisPen;
            }
            set
            {
                this.axisPen = value;
            }
        }

        /// <summary>
        /// Gets or sets the shadow brush of the axes.
        /// </summary>
        [Category("AxesChart")]
        public Brush AxisShadowBrush
        {
            get
            {
                return this.axisShadowBrush;
            }
            set
            {
                this.axisShadowBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the brushes used for drawing the background in the chart summary area.
        /// </summary>
        [Category("AxesChart")]
        public BrushCollection SummaryBrushes
        {
            get
            {
                return this.summaryBrushes;
            }
            set
            {
                this.summaryBrushes = value;
            }
        }

        /// <summary>
        /// Gets or sets the pens used for drawing the boundary of the chart summary area.
        /// </summary>
        [Category("AxesChart")]
        public PenCollection SummaryPens
        {
            get
            {
                return this.summaryPens;
            }
            set
            {
                this.summaryPens = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen collection for drawing the secondary axes.
        /// </summary>
        [Category("AxesChart")]
        public PenCollection Y2Pens
        {
            get
            {
                return this.y2Pens;
            }
            set
            {
                this.y2Pens = value;
            }
        }

        /// <summary>
        /// Gets or sets the pens for drawing horizontal grid lines in the chart.
        /// </summary>
        [Category("AxesChart")]
        public PenCollection HorGridPens
        {
            get
            {
                return this.horGridPens;
            }
            set
            {
                this.horGridPens = value;
            }
        }

        /// <summary>
        /// Gets or sets the pens for drawing vertical grid lines in the chart.
        /// </summary>
        [Category("AxesChart")]
        public PenCollection VertGridPens
        {
            get
            {
                return this.vertGridPens;
            }
            set
            {
                this.vertGridPens = value;
            }
        }

        /// <summary>
        /// Gets or sets the brushes for drawing vertical grid lines in the chart.
        /// </summary>
        [Category("AxesChart")]
        public BrushCollection VertGridBrushes
        {
            get
            {
                return this.vertGridBrushes;
            }
            set
            {
                this.vertGridBrushes = value;
            }
        }

        /// <summary>
        /// Gets or sets the brushes for drawing horizontal grid lines in the chart.
        /// </summary>
        [Category("AxesChart")]
        public BrushCollection HorGridBrushes
        {
            get
            {
                return this.horGridBrushes;
            }
            set
            {
                this.horGridBrushes = value;
            }
        }
        #endregion

        #region BarChart properties

        /// <summary>
        /// Gets or sets the brush that draws the labels in inner label mode of the chart.
        /// </summary>
        [Category("BarChart")]
        public Brush InnerLabelBackground
        {
            get
            {
                return this.innerLabelBackground;
            }
            set
            {
                this.innerLabelBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the background brush of the labels on top of the center line of the bars.
        /// </summary>
        [Category("BarChart")]
        public Brush TopLabelBackground
        {
            get
            {
                return this.topLabelBackground;
            }
            set
            {
                this.topLabelBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen for drawing the outline of the labels in inner label mode of the chart.
        /// </summary>
        [Category("BarChart")]
        public Pen InnerLabelOutline
        {
            get
            {
                return this.innerLabelOutline;
            }
            set
            {
                this.innerLabelOutline = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen for drawing the outline of the labels on top of the center line of the bars.
        /// </summary>
        [Category("BarChart")]
        public Pen TopLabelOutline
        {
            get
            {
                return this.topLabelOutline;
            }
            set
            {
                this.topLabelOutline = value;
            }
        }
        #endregion

        #region LineChart properties

        /// <summary>
        /// Gets or sets the pens for drawing markers of each line in a line chart.
        /// </summary>
        [Category("LineChart")]
        public PenCollection ShapePens
        {
            get
            {
                return this.shapePens;
            }
            set
            {
                this.shapePens = value;
            }
        }

        /// <summary>
        /// Gets or sets the brushes for drawing markers of each line in a line chart.
        /// </summary>
        [Category("LineChart")]
        public BrushCollection ShapeBrushes
        {
            get
            {
                return this.shapeBrushes;
            }
            set
            {
                this.shapeBrushes = value;
            }
        }

        /// <summary>
        /// Gets or sets the pens for drawing markers on the summary lines.
        /// </summary>
        [Category("LineChart")]
        public PenCollection SummaryShapePens
        {
            get
            {
                return this.summaryShapePens;
            }
            set
            {
                this.summaryShapePens = value;
            }
        }

        /// <summary>
        /// Gets or sets the brushes for drawing markers on the summary lines.
        /// </summary>
        [Category("LineChart")]
        public BrushCollection SummaryShapeBrushes
        {
            get
            {
                return this.summaryShapeBrushes;
            }
            set
            {
                this.summaryShapeBrushes = value;
            }
        }

        /// <summary>
        /// Gets or sets the pens for drawing jagged lines for the secondary axis.
        /// </summary>
        [Category("LineChart")]
        public PenCollection Y2ShapePens
        {
            get
            {
                return this.y2ShapePens;
            }
            set
            {
                this.y2ShapePens = value;
            }
        }

        /// <summary>
        /// Gets or sets the brushes used for drawing jagged lines for the secondary axis.
        /// </summary>
        [Category("LineChart")]
        public BrushCollection Y2ShapeBrushes
        {
            get
            {
                return this.y2ShapeBrushes;
            }
            set
            {
                this.y2ShapeBrushes = value;
            }
        }

        /// <summary>
        /// Gets or sets the background brush of the labels drawn on the line chart.
        /// </summary>
        [Category("LineChart")]
        public Brush LabelBorderBackground
        {
            get
            {
                return this.labelBorderBackground;
            }
            set
            {
                this.labelBorderBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen for drawing the outline of the labels on the line chart.
        /// </summary>
        [Category("LineChart")]
        public Pen LabelBorderOutline
        {
            get
            {
                return this.labelBorderOutline;
            }
            set
            {
                this.labelBorderOutline = value;
            }
        }
        #endregion

        #region RadarChart properties

        /// <summary>
        /// Gets or sets the color of the background of thin-wall charts.
        /// </summary>
        [Category("RadarChart")]
        public System.Drawing.Color Background3D
        {
            get
            {
                return this.background3D;
            }
            set
            {
                this.background3D = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen collection for drawing alternating axes of chart.
        /// </summary>
        [Category("RadarChart")]
        public PenCollection AltAxesPens
        {
            get
            {
                return this.altAxesPens;
            }
            set
            {
                this.altAxesPens = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen for drawing inner axes of chart.
        /// </summary>
        [Category("RadarChart")]
        public Pen InnerAxisPen
        {
            get
            {
                return this.innerAxisPen;
            }
            set
            {
                this.innerAxisPen = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen for drawing the outer axes of chart.
        /// </summary>
        [Category("RadarChart")]
        public Pen OuterAxisPen
        {
            get
            {
                return this.outerAxisPen;
            }
            set
            {
                this.outerAxisPen = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush that draws the background of the outer axes labels.
        /// </summary>
        [Category("RadarChart")]
        public Brush OuterAxisLabelBackground
        {
            get
            {
                return this.outerAxisLabelBackground;
            }
            set
            {
                this.outerAxisLabelBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen for drawing the outline of the outer axes labels.
        /// </summary>
        [Category("RadarChart")]
        public Pen OuterAxisLabelOutline
        {
            get
            {
                return this.outerAxisLabelOutline;
            }
            set
            {
                this.outerAxisLabelOutline = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush that draws the background of labels drawn in the base of each axis.
        /// </summary>
        [Category("RadarChart")]
        public Brush OuterLabelBackground
        {
            get
            {
                return this.outerLabelBackground;
            }
            set
            {
                this.outerLabelBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen for drawing the outline of the labels drawn in the base of each axis.
        /// </summary>
        [Category("RadarChart")]
        public Pen OuterLabelOutline
        {
            get
            {
                return this.outerLabelOutline;
            }
            set
            {
                this.outerLabelOutline = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush collection for drawing each pie segment.
        /// </summary>
        [Category("RadarChart")]
        public BrushCollection SegmentBrushes
        {
            get
            {
                return this.segmentBrushes;
            }
            set
            {
                this.segmentBrushes = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush collection for drawing each pie section.
        /// </summary>
        [Category("RadarChart")]
        public BrushCollection SectionBrushes
        {
            get
            {
                return this.sectionBrushes;
            }
            set
            {
                this.sectionBrushes = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of brushes used for drawing chart elements.
        /// </summary>
        [Category("RadarChart")]
        public BrushCollection RShapeBrushes
        {
            get
            {
                return this.rShapeBrushes;
            }
            set
            {
                this.rShapeBrushes = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of pens used for drawing chart elements.
        /// </summary>
        [Category("RadarChart")]
        public PenCollection RShapePens
        {
            get
            {
                return this.rShapePens;
            }
            set
            {
                this.rShapePens = value;
            }
        }
        #endregion

        #region PieChart properties

        /// <summary>
        /// Gets or sets the pen for drawing the outline of the labels in inner label mode.
        /// </summary>
        [Category("PieChart")]
        public Pen PInnerLabelOutline
        {
            get
            {
                return this.pInnerLabelOutline;
            }
            set
            {
                this.pInnerLabelOutline = value;
            }
        }

        /// <summary>
        /// Gets or sets the pen for drawing the outline of the labels on outer label mode of the chart.
        /// </summary>
        [Category("PieChart")]
        public Pen POuterLabelOutline
        {
            get
            {
                return this.pOuterLabelOutline;
            }
            set
            {
                this.pOuterLabelOutline = value;
            }
        }


        /// <summary>
        /// Gets or sets the brush that draws the labels in inner label mode of the chart.
        /// </summary>
        [Category("PieChart")]
        public Brush PInnerLabelBackground
        {
            get
            {
                return this.pInnerLabelBackground;
            }
            set
            {
                this.pInnerLabelBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush that draws the texts of the labels in outer label mode of the chart.
        /// </summary>
        [Category("PieChart")]
        public Brush POuterLabelBackground
        {
            get
            {
                return this.pOuterLabelBackground;
            }
            set
            {
                this.pOuterLabelBackground = value;
            }
        }

        #endregion

		#region Protected Methods

		/// <summary>
		/// Runs the five per-type hooks in a fixed order: area, bar, line, pie, radar. A hook that
		/// writes a field also written by an earlier hook wins, because it runs later. All five are
		/// empty in this class.
		/// </summary>
		protected void setChartSpecificProperties ()
		{
			setAreaProperties ();
			setBarProperties ();
			setLineProperties ();
			setPieProperties ();
			setRadarProperties ();
		}

		/// <summary>
		/// Creates a brush object for the current <see cref="ChartTheme"/> class. 
		/// </summary>
		protected Brush createDefaultBrush ()
		{
			// A white-to-blue gradient at 90 degrees. Each call builds a new brush.
			return new LinearGradientBrush (System.Drawing.Color.White, System.Drawing.Color.Blue, 90f); 
		}

		/// <summary>
		/// Creates a pen object for the current <see cref="ChartTheme"/> class.
		/// </summary>
		protected Pen createDefaultPen ()
		{
			// A black pen. Each call builds a new pen.
			return new Pen (System.Drawing.Color.Black); 
		}

		/// <summary>
		/// Empty hook. Derived themes override it to set axis-chart values.
		/// </summary>
		internal virtual void setAreaProperties ()
		{

		}

		internal virtual void setBarProperties ()
		{
		}

		internal virtual void setLineProperties ()
		{

		}

		internal virtual void setPieProperties ()
		{

		}

		internal virtual void setRadarProperties ()
		{

		}

		/// <summary>
		/// Sets the common properties for the current <see cref="ChartTheme"/> class.
		/// </summary>
		protected virtual void setCommonProperties ()
		{
			// Brushes must be created before pens, because createPens builds its pens from the
			// first five entries of this.brushes. Swapping the two lines would derive the pens
			// from the old brush list.
			this.brushes = createBrushes ();
			this.pens = createPens ();
		}

		#endregion

        #region Data Members

        /// <summary>
        /// Font for Legend
        /// </summary>
        private Font legendFont; 

		/// <summary>
		/// Font for labels
		/// </summary>
        private Font labelFont;

		/// <summary>
		/// Font for subTitle
		/// </summary>
        private Font subTitleFont;

		/// <summary>
		/// Font for title
		/// </summary>
        private Font titleFont;

        /// <summary>
        /// Holds the secondary y axis title font (TitleLabelFont). It is exposed through
        /// Y2AxisLabelFont.
        /// </summary>
        private Font y2LabelFont;

        /// <summary>
        /// Holds the primary y axis title font (TitleLabelFont). It is exposed through
        /// YAxisLabelFont.
        /// </summary>
        private Font yLabelFont;

        /// <summary>
        /// Holds the x axis title font (TitleLabelFont). It is exposed through XAxisLabelFont.
        /// </summary>
        private Font xLabelFont;

        /// <summary>
        /// Holds the secondary y axis label font (LabelFont). It is exposed through Y2LabelFont.
        /// </summary>
        private Font y2AxisLabelFont;

        /// <summary>
        /// Holds the primary y axis label font (LabelFont). It is exposed through YLabelFont.
        /// </summary>
        private Font yAxisLabelFont;

        /// <summary>
        /// Holds the x axis label font (LabelFont). It is exposed through XLabelFont.
        /// </summary>
        private Font xAxisLabelFont;

        /// <summary>
        /// Brush for drawing the chart background.
        /// </summary>
        protected Brush backgroundBrush;

        /// <summary>
        /// Brush for drawing the background of the legend.
        /// </summary>
        protected Brush legendBackgroundBrush;

        /// <summary>
        /// Brush for drawing the chart legend.
        /// </summary>
        protected Brush legendBrush;

        /// <summary>
        /// Brush for drawing the text of the labels around the chart.
        /// </summary>
        protected Brush labelBrush;

        /// <summary>
        /// Brush for drawing the chart title.
        /// </summary>
        protected Brush titleBrush;

        /// <summary>
        /// Pen for drawing primary axes main ticks.
        /// </summary>
        protected Pen xMajorTickPen;

        /// <summary>
        /// Pen for drawing primary axes sub ticks.
        /// </summary>
        protected Pen xMinorTickPen;

        /// <summary>
        /// Pen for drawing primary axes main ticks.
        /// </summary>
        protected Pen yMajorTickPen;

        /// <summary>
        /// Pen for drawing primary axes sub ticks.
        /// </summary>
        protected Pen yMinorTickPen;

        

        /// <summary>
        /// Pen for drawing secondary axes main ticks.
        /// </summary>
        protected Pen y2MajorTickPen;

        /// <summary>
        /// Pen for drawing secondary axes sub ticks.
        /// </summary>
        protected Pen y2MinorTickPen;

        /// <summary>
        /// Brush for drawing primary x axis title.
        /// </summary>
        protected Brush xTitleBrush;

        /// <summary>
        /// Brush for drawing primary y axis title.
        /// </summary>
        protected Brush yTitleBrush;

        /// <summary>
        /// Brush for drawing secondary y axis title.
        /// </summary>
        protected Brush y2TitleBrush; 

        /// <summary>
        /// Brush for drawing chart subtitle.
        /// </summary>
        protected Brush subTitleBrush;

        /// <summary>
        /// Brush for drawing the shadow of the chart axes.
        /// </summary>
        protected Brush axisShadowBrush;

        /// <summary>
        /// Brush for drawing the chart grid.
        /// </summary>
        protected Brush gridBrush;

        /// <summary>
        /// Brush for drawing alternating bands of grid.
        /// </summary>
        protected Brush altGridBrush;

        /// <summary>
        /// Brush for drawing the chart plotting area.
        /// </summary>
        protected Brush plotAreaBrush;

        /// <summary>
        /// Pen for drawing the chart legend.
        /// </summary>
        protected Pen legendPen;

        /// <summary>
        /// Pen for drawing the chart axes.
        /// </summary>
        protected Pen axisPen;

        /// <summary>
        /// Pen for drawing the chart plotting area.
        /// </summary>
        protected Pen plotAreaOutlinePen;

        /// <summary>
        /// Pen for drawing the chart outline.
        /// </summary>
        protected Pen outlinePen;

        /// <summary>
        /// Pen for drawing the chart grid.
        /// </summary>
        protected Pen gridPen;

        /// <summary>
        /// Brush collection for drawing the chart.
        /// </summary>
        protected BrushCollection brushes;

        /// <summary>
        /// Pen collection for drawing the chart.
        /// </summary>
        protected PenCollection pens;

        #region AxesChart

        /// <summary>
        /// Brush for drawing primary x axis labels.
        /// </summary>
        protected Brush xLabelBrush;

        /// <summary>
        /// Brush for drawing primary y axis labels.
        /// </summary>
        protected Brush yLabelBrush;

        /// <summary>
        /// Brush for drawing secondary y axis labels.
        /// </summary>
        protected Brush y2LabelBrush;

        /// <summary>
        /// Brush collection for plotting on secondary y axis.
        /// </summary>
        protected BrushCollection y2Brushes;

        /// <summary>
        /// Pen collection for plotting on secondary y axis.
        /// </summary>
        protected PenCollection y2Pens;

        /// <summary>
        /// Pen collection for drawing the grid lines.
        /// </summary>
        protected PenCollection horGridPens;

        /// <summary>
        /// Pen collection for drawing vertical grid lines.
        /// </summary>
        protected PenCollection vertGridPens;

        /// <summary>
        /// Brush collection for drawing vertical grid lines.
        /// </summary>
        protected BrushCollection vertGridBrushes;

        /// <summary>
        /// Brush collection for drawing grid lines.
        /// </summary>
        protected BrushCollection horGridBrushes;

        /// <summary>
        /// Pen collection for drawing summary info.
        /// </summary>
        protected PenCollection summaryPens;
        
        /// <summary>
        /// Brush collection for drawing summary info.
        /// </summary>
        protected BrushCollection summaryBrushes;
        #endregion

        #region BarChart

        /// <summary>
        /// Brush for drawing the background of the line chart labels.
        /// </summary>
        protected Brush labelBorderBackground;

        /// <summary>
        /// Pen for drawing the outline of the line chart labels.
        /// </summary>
        protected Pen labelBorderOutline;

        /// <summary>
        /// Brush for drawing inner bar labels.
        /// </summary>
        protected Brush innerLabelBackground;

        /// <summary>
        /// Brush for drawing labels which exceed the axis zero line.
        /// </summary>
        protected Brush topLabelBackground;

        /// <summary>
        /// Pen for drawing labels which exceed the axis zero line.
        /// </summary>
        protected Pen topLabelOutline;

        /// <summary>
        /// Pen for drawing inner bar labels.
        /// </summary>
        protected Pen innerLabelOutline;

        #endregion

        #region LineChart

        /// <summary>
        /// Pen collection for drawing different markers.
        /// </summary>
        protected PenCollection shapePens;

        /// <summary>
        /// Brush collection for drawing different markers.
        /// </summary>
        protected BrushCollection shapeBrushes;

        /// <summary>
        /// Pen collection for drawing the markers on the summary wire.
        /// </summary>
        protected PenCollection summaryShapePens;

        /// <summary>
        /// Brush collection for drawing the markers on the summary wire.
        /// </summary>
        protected BrushCollection summaryShapeBrushes;

        /// <summary>
        /// Pen collection for plotting on the secondary axis.
        /// </summary>
        protected PenCollection y2ShapePens;

        /// <summary>
        /// Brush collection for plotting on the secondary axis.
        /// </summary>
        protected BrushCollection y2ShapeBrushes;

        #endregion

        #region RadarChart

        /// <summary>
        /// Background of the chart when is as thin wall.
        /// </summary>
		protected System.Drawing.Color background3D;

        /// <summary>
        /// Pen collection for alternative axes.
        /// </summary>
        protected PenCollection altAxesPens;

        /// <summary>
        /// Pen for axes which are closer to the center.
        /// </summary>
        protected Pen innerAxisPen;

        /// <summary>
        /// Pen for the outer axes.
        /// </summary>
        protected Pen outerAxisPen;

        /// <summary>
        /// Background brush for axes labels.
        /// </summary>
        protected Brush outerAxisLabelBackground;

        /// <summary>
        /// Pen for axis labels frames.
        /// </summary>
        protected Pen outerAxisLabelOutline;

        /// <summary>
        /// Brush for drawing the labels in the base of the axes.
        /// </summary>
        protected Brush outerLabelBackground;

        /// <summary>
        /// Pen for drawing labels in the base of the axes.
        /// </summary>
        protected Pen outerLabelOutline;

        /// <summary>
        /// Brushes for poligons.
        /// </summary>
        protected BrushCollection segmentBrushes;

        /// <summary>
        /// Brushes for connecting lines.
        /// </summary>
        protected BrushCollection sectionBrushes;

        /// <summary>
        /// Collection of brushes used by chart elements.
        /// </summary>
        protected BrushCollection rShapeBrushes;

        /// <summary>
        /// Collection of pens used by chart elements.
        /// </summary>
        protected PenCollection rShapePens;
        #endregion

        #region RadarChart and PieChart

        /// <summary>
        /// Background brush for drawing the inner labels.
        /// </summary>
        protected Brush pInnerLabelBackground;

        /// <summary>
        /// Pen for drawing inner labels.
        /// </summary>
        protected Pen pInnerLabelOutline;

        /// <summary>
        /// Pen for drawing outer labels.
        /// </summary>
        protected Pen pOuterLabelOutline;

        /// <summary>
        /// Brush for drawing outer labels.
        /// </summary>
        protected Brush pOuterLabelBackground;

        #endregion
        #endregion
    }
}
