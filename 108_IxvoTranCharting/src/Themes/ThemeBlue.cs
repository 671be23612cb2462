/*
 * Supplies a chart theme built from fixed colors: light bluish backgrounds, dark blue label and
 * title text, grey outlines and a five-entry gradient palette. Each override fills a group of
 * fields inherited from ChartTheme: common properties, the default brush palette, and settings
 * specific to axes, bar, line, pie and radar charts. The line and radar overrides take their shape
 * brushes from createBrushes, so changing that palette changes those series fills too. Brushes and
 * pens are newly created on each call.
 */
namespace IxvoTran.Charting.Themes
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using IxvoTran.Drawing;
    using SolidBrush = IxvoTran.Drawing.SolidBrush;
    using Pen = IxvoTran.Drawing.Pen;
    using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;

    internal class ThemeBlue : ChartTheme
    {
        public ThemeBlue() : base() { }

        /// <summary>
        /// Calls the base first so its defaults are in place. It then replaces the backgrounds,
        /// text brushes, legend pen and font name with this theme's values.
        /// </summary>
        protected override void setCommonProperties()
        {
            base.setCommonProperties();

            // Every color here has alpha 255, so all these fills are opaque.
            this.backgroundBrush = new SolidBrush(Color.FromArgb(255, 236, 236, 255));
            this.legendBackgroundBrush = new SolidBrush(Color.FromArgb(255, 245, 245, 245));
            this.legendBrush = new SolidBrush(Color.FromArgb(255, 0, 0, 139));
            this.labelBrush = new SolidBrush(Color.FromArgb(255, 0, 0, 139));
            this.titleBrush = new SolidBrush(Color.Black);
            this.subTitleBrush = new SolidBrush(Color.Black);
            this.legendPen = new Pen(Color.FromArgb(255, 169, 169, 169));
            this.fontName = "Arial";
        }

        protected override BrushCollection createBrushes()
        {
            // Factors pair with positions by index. The share of the end color is 0.2 at both
            // edges and 0.8 from 0.4 to 0.6, so each gradient leans toward its second color in the
            // middle and is symmetric. Both arrays hold six entries, and positions run from 0 to
            // 1.
            float[] factors = { 0.2F, 0.4F, 0.8F, 0.8F, 0.4F, 0.2F };
            float[] positions = { 0.0F, 0.2F, 0.4F, 0.6F, 0.8F, 1.0F };
            // One Blend object is assigned to all five brushes below.
            Blend blend = new Blend();
            blend.Factors = factors;
            blend.Positions = positions;

            LinearGradientBrush brush1 = new LinearGradientBrush(Color.FromArgb(255, 183, 183, 255), Color.FromArgb(255, 210, 210, 255));
            brush1.Blend = blend;
            LinearGradientBrush brush2 = new LinearGradientBrush(Color.FromArgb(255, 233, 150, 122), Color.FromArgb(255, 255, 228, 225));
            brush2.Blend = blend;
            LinearGradientBrush brush3 = new LinearGradientBrush(Color.FromArgb(255, 255, 105, 180), Color.FromArgb(255, 250, 197, 250));
            brush3.Blend = blend;
            LinearGradientBrush brush4 = new LinearGradientBrush(Color.FromArgb(255, 221, 160, 221), Color.FromArgb(255, 219, 112, 147));
            brush4.Blend = blend;
            LinearGradientBrush brush5 = new LinearGradientBrush(Color.FromArgb(255, 250, 235, 215), Color.FromArgb(255, 245, 222, 179));
            brush5.Blend = blend;

            // Returns a new collection of five gradient brushes on each call.
            BrushCollection defaultBrushes = new BrushCollection();
            defaultBrushes.Add(brush1);
            defaultBrushes.Add(brush2);
            defaultBrushes.Add(brush3);
            defaultBrushes.Add(brush4);
            defaultBrushes.Add(brush5);

            return defaultBrushes;
        }

        /// <summary>
        /// Sets the axis, grid and plot area drawing tools. The horizontal and vertical grid brush
        /// collections each hold two fills, a grey and a near-white, while each grid pen collection
        /// holds one pen.
        /// </summary>
        internal override void SetAxesChartSpecificProperties()
        {
            this.axisPen = new Pen(Color.FromArgb(255, 169, 169, 169));
            this.axisShadowBrush = new SolidBrush(Color.FromArgb(255, 220, 220, 220));
            this.xTitleBrush = new SolidBrush(Color.FromArgb(255, 0, 0, 139));
            this.yTitleBrush = new SolidBrush(Color.FromArgb(255, 0, 0, 139));
            this.y2TitleBrush = new SolidBrush(Color.FromArgb(255, 0, 0, 139));
            this.xLabelBrush = new SolidBrush(Color.DarkBlue);
            this.yLabelBrush = new SolidBrush(Color.DarkBlue);
            this.y2LabelBrush = new SolidBrush(Color.DarkBlue);
            this.altGridBrush = new SolidBrush(Color.FromArgb(255, 230, 230, 230));
            this.gridBrush = new SolidBrush(Color.FromArgb(255, 202, 202, 202));
            this.gridPen = new Pen(Color.FromArgb(255, 159, 159, 159));
            this.plotAreaOutlinePen = new Pen(Color.FromArgb(255, 159, 159, 159));
            this.plotAreaBrush = new SolidBrush(Color.FromArgb(255, 230, 230, 230));
            this.horGridPens = new PenCollection();
            this.horGridPens.Add(new Pen(Color.FromArgb(255, 169, 169, 169)));
            this.vertGridBrushes = new BrushCollection();
            this.vertGridBrushes.Add(new SolidBrush(Color.FromArgb(255, 169, 169, 169)));
            this.vertGridBrushes.Add(new SolidBrush(Color.FromArgb(255, 245, 245, 245)));
            this.horGridBrushes = new BrushCollection();
            this.horGridBrushes.Add(new SolidBrush(Color.FromArgb(255, 169, 169, 169)));
            this.horGridBrushes.Add(new SolidBrush(Color.FromArgb(255, 245, 245, 245)));
            this.vertGridPens = new PenCollection();
            this.vertGridPens.Add(new Pen(Color.FromArgb(255, 169, 169, 169)));

            //y2Brushes and y2Pens
            this.y2Brushes = new BrushCollection();
            this.y2Brushes.Add(new LinearGradientBrush(Color.Wheat, Color.Blue));
            this.y2Pens = new PenCollection();
            this.y2Pens.Add(new Pen(Color.Blue, 3F));

            // Summary series use one deep sky blue brush and a matching pen.
            this.summaryBrushes = new BrushCollection();
            this.summaryBrushes.Add(new SolidBrush(Color.DeepSkyBlue));
            this.summaryPens = new PenCollection();
            this.summaryPens.Add(new Pen(Color.DeepSkyBlue));
        }

        /// <summary>
        /// Inner and top bar labels share the same near-white fill and grey outline.
        /// </summary>
        internal override void SetBarChartSpecificProperties()
        {
            // innerLabelBackground and innerLabelOutline
            this.innerLabelBackground = new SolidBrush(Color.FromArgb(255, 245, 245, 245));
            this.innerLabelOutline = new Pen(Color.FromArgb(255, 169, 169, 169));

            // topLabelBackground and topLabelOutline
            this.topLabelBackground = new SolidBrush(Color.FromArgb(255, 245, 245, 245));
            this.topLabelOutline = new Pen(Color.FromArgb(255, 169, 169, 169));
        }

        internal override void SetLineChartSpecificProperties()
        {
            // Takes the five-brush palette, then builds pens one unit wide from its first two
            // brushes. The Count checks keep this from indexing past the end if createBrushes
            // returns fewer.
            this.shapeBrushes = createBrushes();

            this.shapePens = new PenCollection();
            if (this.shapeBrushes.Count > 0)
            {
                shapePens.Add(new Pen(this.shapeBrushes[0], 1F));
            }
            if (this.shapeBrushes.Count > 1)
            {
                shapePens.Add(new Pen(this.shapeBrushes[1], 1F));
            }
            // Summary and y2 shapes get identical white-to-light-blue gradients and pure blue
            // pens.
            this.summaryShapeBrushes = new BrushCollection();
            this.summaryShapeBrushes.Add(new LinearGradientBrush(Color.White, Color.FromArgb(255, 173, 216, 230)));
            this.summaryShapePens = new PenCollection();
            this.summaryShapePens.Add(new Pen(Color.FromArgb(255, 0, 0, 255)));
            this.y2ShapeBrushes = new BrushCollection();
            this.y2ShapeBrushes.Add(new LinearGradientBrush(Color.White, Color.FromArgb(255, 173, 216, 230)));
            this.y2ShapePens = new PenCollection();
            this.y2ShapePens.Add(new Pen(Color.FromArgb(255, 0, 0, 255)));

            this.labelBorderBackground = new SolidBrush(Color.FromArgb(255, 245, 245, 245));
            this.labelBorderOutline = new Pen(Color.FromArgb(255, 169, 169, 169));
        }
                
        /// <summary>
        /// Pie outlines and both the inner and outer slice labels use the same light grey pen
        /// color. The label fills are WhiteSmoke.
        /// </summary>
        internal override void SetPieChartSpecificProperties()
        {
            //outlinePen
            this.outlinePen = new Pen(Color.FromArgb(255, 180, 180, 180));
            
            this.pInnerLabelOutline = new Pen(Color.FromArgb(255, 180, 180, 180));
            this.pOuterLabelOutline = new Pen(Color.FromArgb(255, 180, 180, 180));
            this.pInnerLabelBackground = new SolidBrush(Color.WhiteSmoke);
            this.pOuterLabelBackground = new SolidBrush(Color.WhiteSmoke);
        }

        internal override void SetRadarChartSpecificProperties()
        {
            this.background3D = Color.LightBlue;

            // The alternate axis collection holds one dotted blue pen, 1.2 units wide, with
            // mitered joins limited to 10.
            this.altAxesPens = new PenCollection();
            Pen axisPen = new Pen(Color.FromArgb(255, 70, 130, 180), 1.2F);
            axisPen.DashOffset = 0;
            axisPen.DashStyle = DashStyle.Dot;
            axisPen.LineJoin = LineJoin.Miter;
            axisPen.MiterLimit = 10F;
            this.altAxesPens.Add(axisPen);
            // Alpha 150 makes the inner and outer axis pens and the label outlines partly
            // transparent over the fill beneath.
            this.innerAxisPen = new Pen(Color.FromArgb(150, 70, 130, 180));
            this.outerAxisPen = new Pen(Color.FromArgb(150, 70, 130, 180));
            this.outerAxisLabelBackground = new SolidBrush(Color.FromArgb(255, 241, 249, 249));
            this.outerAxisLabelOutline = new Pen(Color.FromArgb(150, 70, 130, 180));
            this.outerLabelBackground = new SolidBrush(Color.FromArgb(255, 241, 249, 249));
            this.outerLabelOutline = new Pen(Color.FromArgb(150, 70, 130, 180));
            // segmentBrushes and sectionBrushes are not created here, so they must already exist.
            // These two fills are appended after any entries they already hold.
            this.segmentBrushes.Add(new SolidBrush(Color.FromArgb(255, 224, 224, 224)));
            this.segmentBrushes.Add(new SolidBrush(Color.WhiteSmoke));
            this.sectionBrushes.Add(new SolidBrush(Color.FromArgb(255, 224, 224, 224)));
            this.sectionBrushes.Add(new SolidBrush(Color.WhiteSmoke));

            // Radar shapes use the same five-brush palette as line charts, paired with the pens
            // from createPens.
            this.rShapeBrushes = createBrushes();
            this.rShapePens = createPens();
        }
    }
}
