/*
 * Supplies the green colour scheme for charts by filling the theme fields of ChartTheme with
 * concrete brushes, pens, colours and a font name. Shared settings go through setCommonProperties,
 * the series fills come from createBrushes, and separate overrides fill the fields used by axes,
 * bar, line, pie and radar charts. Most values are solid fills or single pens in greys and greens;
 * the series fills are gradient brushes that all share one blend profile. The radar settings reuse
 * createBrushes and createPens, so radar shapes get newly built brush and pen objects rather than
 * sharing the ones built elsewhere.
 */
using IxvoTran.Drawing;
using System.Drawing;
using System.Drawing.Drawing2D;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using Pen = IxvoTran.Drawing.Pen;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;

namespace IxvoTran.Charting.Themes
{
    internal class ThemeGreen : ChartTheme
    {
        public ThemeGreen()
            : base()
        {
        }

        protected override void setCommonProperties()
        {
            // The base runs first so every assignment below replaces whatever it set for the same
            // fields.
            base.setCommonProperties();
            
            backgroundBrush = new SolidBrush(Color.FromArgb(255, 240, 250, 240));
            legendBackgroundBrush = new SolidBrush(Color.FromArgb(255, 245, 245, 245));

            legendBrush = new SolidBrush(Color.FromArgb(255, 0, 100, 0));
            titleBrush = new SolidBrush(Color.Black);
            subTitleBrush = new SolidBrush(Color.Black);
            labelBrush = new SolidBrush(Color.FromArgb(255, 0, 100, 0));

            legendPen = new Pen(Color.FromArgb(255, 180, 180, 180));
            fontName = "Tahoma";
        }

        protected override BrushCollection createBrushes()
        {
            // Factors give the share of the end colour at each matching position, so every series
            // fill starts at 20% of the lighter colour at the edges, rises to 80% across the
            // middle 0.4 to 0.6 band, and falls back symmetrically; GDI+ needs both arrays of
            // equal length, with positions running from 0 to 1.
            float[] factors = new float[] { 0.2f, 0.4f, 0.8f, 0.8f, 0.4f, 0.2f };
            float[] positions = new float[] { 0, 0.2f, 0.4f, 0.6f, 0.8f, 1 };
            System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend();

            blend.Factors = factors;
            blend.Positions = positions;

            LinearGradientBrush br0 = new LinearGradientBrush(
                Color.FromArgb(255, 52, 177, 177), Color.FromArgb(255, 210, 242, 242));
            // The same Blend instance is assigned to all five brushes, so each series gradient has
            // the same banded profile and differs only in its two colours.
            br0.Blend = blend;
            
            LinearGradientBrush br1 = new LinearGradientBrush(
                Color.FromArgb(255, 0, 174, 0), Color.FromArgb(255, 196, 255, 196));
            br1.Blend = blend;

            LinearGradientBrush br2 = new LinearGradientBrush(
                Color.FromArgb(255, 212, 159, 181), Color.FromArgb(255, 244, 214, 245));
            br2.Blend = blend;

            LinearGradientBrush br3 = new LinearGradientBrush(
                Color.FromArgb(255, 0, 0, 185), Color.FromArgb(255, 102, 102, 255));
            br3.Blend = blend;

            LinearGradientBrush br4 = new LinearGradientBrush(
                Color.FromArgb(255, 0, 128, 164), Color.FromArgb(255, 0, 204, 102));
            br4.Blend = blend;

            // The order of the Add calls sets the series order: the first series gets br0, the
            // second br1, and so on through the five brushes.
            BrushCollection brushes = new BrushCollection();

            brushes.Add(br0);
            brushes.Add(br1);
            brushes.Add(br2);
            brushes.Add(br3);
            brushes.Add(br4);

            return brushes;
        }

        internal override void SetAxesChartSpecificProperties()
        {
            // Every field used by axis-based charts is given a fresh object here, with no
            // dependence on values set by the base.
            axisPen = new Pen(Color.FromArgb(255, 180, 180, 180));
            xLabelBrush = new SolidBrush(Color.DarkGreen);
            yLabelBrush = new SolidBrush(Color.DarkGreen);
            y2LabelBrush = new SolidBrush(Color.DarkGreen);
            axisShadowBrush = new SolidBrush(Color.FromArgb(255, 220, 220, 220));
            plotAreaBrush = new SolidBrush(Color.FromArgb(255, 244, 244, 244));
            plotAreaOutlinePen = new Pen(Color.FromArgb(255, 205, 205, 205));
            altGridBrush = new SolidBrush(Color.FromArgb(255, 244, 244, 244));
            gridBrush = new SolidBrush(Color.FromArgb(255, 232, 232, 232));
            gridPen = new Pen(Color.FromArgb(255, 205, 205, 205));

            // The grid collections hold one pen each, while the vertical and horizontal grid brush
            // collections hold two entries, a mid grey and a near-white.
            horGridPens = new PenCollection();
            horGridPens.Add(new Pen(Color.FromArgb(255, 169, 169, 169)));

            vertGridBrushes = new BrushCollection();
            vertGridBrushes.Add(new SolidBrush(Color.FromArgb(255, 169, 169, 169)));
            vertGridBrushes.Add(new SolidBrush(Color.FromArgb(255, 245, 245, 245)));

            horGridBrushes = new BrushCollection();
            horGridBrushes.Add(new SolidBrush(Color.FromArgb(255, 169, 169, 169)));
            horGridBrushes.Add(new SolidBrush(Color.FromArgb(255, 245, 245, 245)));

            vertGridPens = new PenCollection();
            vertGridPens.Add(new Pen(Color.FromArgb(255, 169, 169, 169)));

            xTitleBrush = new SolidBrush(Color.FromArgb(255, 0, 100, 0));
            yTitleBrush = new SolidBrush(Color.FromArgb(255, 0, 100, 0));
            y2TitleBrush = new SolidBrush(Color.FromArgb(255, 0, 100, 0));

            // The Y2 series gets one gradient from wheat to green and a green pen 3 units wide,
            // set apart from the main series fills.
            y2Brushes = new BrushCollection();
            y2Brushes.Add(new LinearGradientBrush(Color.Wheat, Color.Green, 90f));

            y2Pens = new PenCollection();
            y2Pens.Add(new Pen(Color.Green, 3));

            summaryBrushes = new BrushCollection();
            summaryBrushes.Add(new SolidBrush(Color.GreenYellow));

            summaryPens = new PenCollection();
            summaryPens.Add(new Pen(Color.GreenYellow));
        }

        internal override void SetBarChartSpecificProperties()
        {
            innerLabelBackground = new SolidBrush(Color.FromArgb(255, 236, 236, 236));

            innerLabelOutline = new Pen(Color.FromArgb(255, 180, 180, 180));

            topLabelBackground = new SolidBrush(Color.FromArgb(255, 236, 236, 236));

            topLabelOutline = new Pen(Color.FromArgb(255, 180, 180, 180));
        }

        internal override void SetLineChartSpecificProperties()
        {
            // Regular, summary and Y2 line shapes all use the same white-to-yellow-green gradient
            // and green outline, each built as its own separate object.
            shapeBrushes = new BrushCollection();
            shapeBrushes.Add(new LinearGradientBrush(Color.White, Color.FromArgb( 255, 154, 205, 50 ) ));

            shapePens = new PenCollection();
            shapePens.Add(new Pen(Color.FromArgb(255, 12,176,12)));

            summaryShapeBrushes = new BrushCollection();
            summaryShapeBrushes.Add(new LinearGradientBrush(Color.White, Color.FromArgb(255, 154, 205, 50)));

            summaryShapePens = new PenCollection();
            summaryShapePens.Add(new Pen(Color.FromArgb(255, 12, 176, 12)));

            y2ShapeBrushes = new BrushCollection();
            y2ShapeBrushes.Add(new LinearGradientBrush(Color.White, Color.FromArgb(255, 154, 205, 50)));

            y2ShapePens = new PenCollection();
            y2ShapePens.Add(new Pen(Color.FromArgb(255, 12, 176, 12)));

            // Background and outline for label borders, read when a line chart draws a border
            // around a label.
            labelBorderBackground = new SolidBrush(Color.FromArgb(255, 236, 236, 236));
            labelBorderOutline = new Pen(Color.FromArgb(255, 180, 180, 180));
        }

        internal override void SetPieChartSpecificProperties()
        {
            // Pie slice outlines and both inner and outer label outlines use the same light grey
            // as the legend pen.
            outlinePen = new Pen(Color.FromArgb(255, 180, 180, 180));

            pInnerLabelOutline = new Pen(Color.FromArgb(255, 180, 180, 180));
            pOuterLabelOutline = new Pen(Color.FromArgb(255, 180, 180, 180));
            pInnerLabelBackground = new SolidBrush(Color.WhiteSmoke);
            pOuterLabelBackground = new SolidBrush(Color.WhiteSmoke);
        }

        internal override void SetRadarChartSpecificProperties() 
        {
            background3D = Color.DarkSeaGreen;


            // A new collection holding one dotted dark-green pen with miter joins, replacing any
            // alternate axis pens set before.
            altAxesPens = new PenCollection();

            Pen altPen = new Pen(Color.DarkGreen);
            altPen.DashOffset = 0;
            altPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            altPen.LineJoin = System.Drawing.Drawing2D.LineJoin.Miter;
            altPen.MiterLimit = 10;
            altAxesPens.Add(altPen);

            // An alpha of 150 in FromArgb makes these axis and label outlines partly transparent,
            // so the shapes beneath them stay visible.
            innerAxisPen = new Pen(Color.FromArgb(150, 0, 64, 0));
            outerAxisPen = new Pen(Color.FromArgb(150, 0, 64, 0));
            outerAxisLabelBackground = new SolidBrush(Color.FromArgb(255, 223, 245, 223));
            outerAxisLabelOutline = new Pen(Color.FromArgb(150, 0, 64, 0));
            outerLabelBackground = new SolidBrush(Color.FromArgb(255, 223, 245, 223));
            outerLabelOutline = new Pen(Color.FromArgb(150, 0, 64, 0));

            // These calls append to segmentBrushes and sectionBrushes, which this method does not
            // create, so both collections must already exist when it runs.
            segmentBrushes.Add(new SolidBrush(Color.FromArgb(255, 224, 224, 224)));
            segmentBrushes.Add(new SolidBrush(Color.WhiteSmoke));

            sectionBrushes.Add(new SolidBrush(Color.FromArgb(255, 224, 224, 224)));
            sectionBrushes.Add(new SolidBrush(Color.WhiteSmoke));

            // Radar shapes get the same five gradient fills as the series, but createBrushes
            // builds new brush objects on each call, so none are shared with the series set.
            rShapeBrushes = createBrushes();
            rShapePens = createPens();
        }

    }
}
