/*
 * Gold color theme for the chart. It overrides the ChartTheme hooks to assign solid and gradient
 * brushes, pens and the font name for the common, axes, bar, line, pie and radar settings. Each
 * hook replaces the fields it sets with new objects. createBrushes builds five gradient series
 * brushes that share one Blend, and the radar hook calls it again for its shape brushes.
 */
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;

namespace IxvoTran.Charting.Themes
{
    internal class ThemeGold : ChartTheme
    {
        public ThemeGold()
            : base()
        {
        }

        /// <summary>
        /// The base runs first, so every value set here replaces the one the base assigned.
        /// </summary>
        protected override void setCommonProperties()
        {
            base.setCommonProperties();
            backgroundBrush = new SolidBrush(System.Drawing.Color.FromArgb(255, 248, 240, 214));

            legendBackgroundBrush = new SolidBrush(System.Drawing.Color.FromArgb(255, 245, 245, 245));
            legendBrush = new SolidBrush(System.Drawing.Color.FromArgb(255, 184, 134, 11));
            labelBrush = new SolidBrush(System.Drawing.Color.FromArgb(255, 184, 134, 11));
            titleBrush = new SolidBrush(System.Drawing.Color.Black);
            subTitleBrush = new SolidBrush(System.Drawing.Color.Black);

            legendPen = new Pen (System.Drawing.Color.FromArgb(255, 180, 180, 180));

            // The font is set only by name; any size or style comes from elsewhere.
            fontName = "Verdana";
        }

        /// <summary>
        /// Returns a new collection on each call, so the palette and the radar shapes do not share
        /// brush objects.
        /// </summary>
        protected override BrushCollection createBrushes()
        {
            // Factors and positions must have the same length, with positions running from 0 to 1.
            // The factor is the share of the end color: 20% at both edges and 80% across 0.4 to
            // 0.6, so each brush is lighter in the middle.
            float[] factors = new float[] { 0.2f, 0.4f, 0.8f, 0.8f, 0.4f, 0.2f };
            float[] positions = new float[] { 0f, 0.2f, 0.4f, 0.6f, 0.8f, 1f };

            Blend blend = new Blend();
            blend.Factors = factors;
            blend.Positions = positions;

            // Each of the five series brushes runs from a deeper shade to a lighter one and uses
            // the same Blend.
            LinearGradientBrush brush1 = new LinearGradientBrush(
                System.Drawing.Color.FromArgb(255, 201, 158, 80),
                System.Drawing.Color.FromArgb(255, 234, 217, 185));
            brush1.Blend = blend;

            LinearGradientBrush brush2 = new LinearGradientBrush(
                System.Drawing.Color.FromArgb(255, 249, 124, 0),
                System.Drawing.Color.FromArgb(255, 255, 215, 174));
            brush2.Blend = blend;

            LinearGradientBrush brush3 = new LinearGradientBrush(
                System.Drawing.Color.FromArgb(255, 248, 232, 139),
                System.Drawing.Color.FromArgb(255, 253, 244, 196));
            brush3.Blend = blend;

            LinearGradientBrush brush4 = new LinearGradientBrush(
                System.Drawing.Color.FromArgb(255, 181, 181, 181),
                System.Drawing.Color.FromArgb(255, 233, 233, 233));
            brush4.Blend = blend;

            LinearGradientBrush brush5 = new LinearGradientBrush(
                System.Drawing.Color.FromArgb(255, 128, 128, 0),
                System.Drawing.Color.FromArgb(255, 191, 191, 0));
            brush5.Blend = blend;

            BrushCollection lcltempBrushes = new BrushCollection();
            lcltempBrushes.Add(brush1);
            lcltempBrushes.Add(brush2);
            lcltempBrushes.Add(brush3);
            lcltempBrushes.Add(brush4);
            lcltempBrushes.Add(brush5);

            return lcltempBrushes;
        }

        internal override void SetAxesChartSpecificProperties()
        {
            axisPen = new Pen(System.Drawing.Color.FromArgb(255, 218, 165, 32));
            axisShadowBrush = new SolidBrush(System.Drawing.Color.FromArgb(255, 220, 220, 220));
            xLabelBrush = new SolidBrush(System.Drawing.Color.DarkGoldenrod);
            yLabelBrush = new SolidBrush(System.Drawing.Color.DarkGoldenrod);
            y2LabelBrush = new SolidBrush(System.Drawing.Color.DarkGoldenrod);
            // Both grid brushes have alpha 150, so plot-area content shows through them.
            altGridBrush = new SolidBrush(System.Drawing.Color.FromArgb(150, 233, 233, 233));
            gridBrush = new SolidBrush(System.Drawing.Color.FromArgb(150, 192, 192, 192));
            gridPen = new Pen(System.Drawing.Color.FromArgb(255, 167, 167, 167));
            plotAreaOutlinePen = new Pen(System.Drawing.Color.FromArgb(255, 167, 167, 167));
            plotAreaBrush = new SolidBrush(System.Drawing.Color.FromArgb(255, 233, 233, 233));

            horGridPens = new PenCollection();
            horGridPens.Add(new Pen(System.Drawing.Color.FromArgb(255, 169, 169, 169)));
            vertGridPens = new PenCollection();
            vertGridPens.Add(new Pen(System.Drawing.Color.FromArgb(255, 169, 169, 169)));

            // Two brushes each, probably so alternate grid bands can take turns between them.
            vertGridBrushes = new BrushCollection();
            vertGridBrushes.Add(new SolidBrush(System.Drawing.Color.FromArgb(255, 169, 169, 169)));
            vertGridBrushes.Add(new SolidBrush(System.Drawing.Color.FromArgb(255, 245, 245, 245)));

            horGridBrushes = new BrushCollection();
            horGridBrushes.Add(new SolidBrush(System.Drawing.Color.FromArgb(255, 169, 169, 169)));
            horGridBrushes.Add(new SolidBrush(System.Drawing.Color.FromArgb(255, 245, 245, 245)));

            xTitleBrush = new SolidBrush(System.Drawing.Color.FromArgb(255, 184, 134, 11));
            yTitleBrush = new SolidBrush(System.Drawing.Color.FromArgb(255, 184, 134, 11));
            y2TitleBrush = new SolidBrush(System.Drawing.Color.FromArgb(255, 184, 134, 11));

            y2Brushes = new BrushCollection();
            // The third argument passed here is 90; the other gradient brushes in this theme use
            // the two-argument form.
            y2Brushes.Add(new LinearGradientBrush(
                System.Drawing.Color.Gold,
                System.Drawing.Color.Wheat,
                90));

            y2Pens = new PenCollection();
            // The secondary-axis pen is 3 wide, while the other pens in this theme keep the
            // default width.
            y2Pens.Add(new Pen(System.Drawing.Color.Gold, 3));

            summaryBrushes = new BrushCollection();
            summaryBrushes.Add(new SolidBrush(System.Drawing.Color.Goldenrod));
            summaryPens = new PenCollection();
            summaryPens.Add(new Pen(System.Drawing.Color.Goldenrod));
        }

        internal override void SetBarChartSpecificProperties()
        {
            innerLabelBackground = new SolidBrush(System.Drawing.Color.FromArgb(255, 236, 236, 236));
            innerLabelOutline = new Pen(System.Drawing.Color.FromArgb(255, 180, 180, 180));

            topLabelBackground = new SolidBrush(System.Drawing.Color.FromArgb(255, 236, 236, 236));
            topLabelOutline = new Pen(System.Drawing.Color.FromArgb(255, 180, 180, 180));
        }

        internal override void SetLineChartSpecificProperties()
        {
            // The shape, summary-shape and secondary-axis shape collections each get a separate
            // but identical gradient brush and pen, so none of these objects is shared between
            // them.
            shapeBrushes = new BrushCollection();
            shapeBrushes.Add(new LinearGradientBrush(
                System.Drawing.Color.White,
                System.Drawing.Color.FromArgb(255, 255, 215, 0)));

            shapePens = new PenCollection();
            shapePens.Add(new Pen(System.Drawing.Color.FromArgb(255, 255, 192, 128)));

            summaryShapeBrushes = new BrushCollection();
            summaryShapeBrushes.Add(new LinearGradientBrush(
                System.Drawing.Color.White,
                System.Drawing.Color.FromArgb(255, 255, 215, 0)));

            summaryShapePens = new PenCollection();
            summaryShapePens.Add(new Pen(System.Drawing.Color.FromArgb(255, 255, 192, 128)));

            y2ShapeBrushes = new BrushCollection();
            y2ShapeBrushes.Add(new LinearGradientBrush(
                System.Drawing.Color.White,
                System.Drawing.Color.FromArgb(255, 255, 215, 0)));

            y2ShapePens = new PenCollection();
            y2ShapePens.Add(new Pen(System.Drawing.Color.FromArgb(255, 255, 192, 128)));

            // Background and outline for label borders, used when a label border style other than
            // none is drawn.
            labelBorderBackground = new SolidBrush(System.Drawing.Color.FromArgb(255, 236, 236, 236));
            labelBorderOutline = new Pen(System.Drawing.Color.FromArgb(255, 180, 180, 180));
        }

        internal override void SetPieChartSpecificProperties()
        {
            outlinePen = new Pen(System.Drawing.Color.FromArgb(255, 180, 180, 180));

            pInnerLabelOutline = new Pen(System.Drawing.Color.FromArgb(255, 180, 180, 180));
            pOuterLabelOutline = new Pen(System.Drawing.Color.FromArgb(255, 180, 180, 180));
            pInnerLabelBackground = new SolidBrush(System.Drawing.Color.WhiteSmoke);
            pOuterLabelBackground = new SolidBrush(System.Drawing.Color.WhiteSmoke);
        }

        internal override void SetRadarChartSpecificProperties()
        {
            background3D = System.Drawing.Color.Khaki;

            altAxesPens = new PenCollection();
            // A dotted pen, width 1.2, with a miter join and miter limit 10, used for the
            // alternate radar axes.
            Pen pen = new Pen(System.Drawing.Color.FromArgb(255, 218, 165, 32), 1.2f);
            pen.DashOffset = 0f;
            pen.DashStyle = DashStyle.Dot;
            pen.LineJoin = LineJoin.Miter;
            pen.MiterLimit = 10f;
            altAxesPens.Add(pen);

            // Inner and outer axis pens, and the outlines of the outer labels, all use the same
            // color with alpha 150.
            innerAxisPen = new Pen(System.Drawing.Color.FromArgb(150, 255, 128, 0));
            outerAxisPen = new Pen(System.Drawing.Color.FromArgb(150, 255, 128, 0));
            outerAxisLabelBackground = new SolidBrush(System.Drawing.Color.FromArgb(255, 255, 255, 245));
            outerAxisLabelOutline = new Pen(System.Drawing.Color.FromArgb(150, 255, 128, 0));
            outerLabelBackground = new SolidBrush(System.Drawing.Color.FromArgb(255, 255, 255, 245));
            outerLabelOutline = new Pen(System.Drawing.Color.FromArgb(150, 255, 128, 0));

            // These two brushes are added to the existing segment and section collections rather
            // than to new ones, so they come after any entries already there.
            segmentBrushes.Add(new SolidBrush(System.Drawing.Color.FromArgb(255, 224, 224, 224)));
            segmentBrushes.Add(new SolidBrush(System.Drawing.Color.WhiteSmoke));

            sectionBrushes.Add(new SolidBrush(System.Drawing.Color.FromArgb(255, 224, 224, 224)));
            sectionBrushes.Add(new SolidBrush(System.Drawing.Color.WhiteSmoke));

            // The radar shapes reuse the theme's series palette built by createBrushes.
            rShapeBrushes = createBrushes();
            rShapePens = createPens();
        }
    }
}
