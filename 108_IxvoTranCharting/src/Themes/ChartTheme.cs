/*
 * Supplies the brushes, pens, colours, font name and font sizes that chart drawing code reads
 * through get-only properties. The constructor fills every styling field with a default, then
 * calls two hooks: setCommonProperties rebuilds the series brushes and the pens derived from them,
 * and setChartSpecificProperties runs five empty virtual methods, one each for axes, bar, line,
 * pie and radar charts. Subclasses override these hooks and assign the protected fields directly,
 * so a theme's look is fixed when construction finishes. Each font property builds a new Font from
 * fontName on every read.
 */
namespace IxvoTran.Charting.Themes
{
	using Drawing = IxvoTran.Drawing;

	internal abstract class ChartTheme
	{
		#region Fields

		/// <summary>
		/// Fields are protected so derived themes can assign them inside the override hooks; the
		/// public properties expose them read-only, but the returned objects are the live
		/// instances, so changing one changes the theme.
		/// </summary>
		protected Drawing.Brush backgroundBrush;
		protected Drawing.Brush legendBackgroundBrush;
		protected Drawing.Brush legendBrush;
		protected Drawing.Brush labelBrush;
		protected Drawing.Brush titleBrush;
		/// <summary>
		/// The x, y and y2 title brushes are never assigned by the base constructor and stay null
		/// unless a derived theme sets them.
		/// </summary>
		protected Drawing.Brush xTitleBrush;
		protected Drawing.Brush yTitleBrush;
		protected Drawing.Brush y2TitleBrush;
		protected Drawing.Brush subTitleBrush;
		protected Drawing.Brush axisShadowBrush;
		protected Drawing.Brush gridBrush;
		protected Drawing.Brush altGridBrush;
		/// <summary>
		/// The plot area brush is also left unassigned here, so PlotAreaBrush returns null unless
		/// an override fills it.
		/// </summary>
		protected Drawing.Brush plotAreaBrush;

		protected Drawing.Pen legendPen;
		protected Drawing.Pen axisPen;
		protected Drawing.Pen plotAreaOutlinePen;
		protected Drawing.Pen outlinePen;
		protected Drawing.Pen gridPen;

		protected Drawing.BrushCollection brushes;
		protected Drawing.PenCollection pens;
		protected Drawing.BrushCollection y2Brushes;
		protected Drawing.PenCollection y2Pens;

		protected Drawing.PenCollection horGridPens;
		protected Drawing.PenCollection vertGridPens;
		protected Drawing.BrushCollection vertGridBrushes;
		protected Drawing.BrushCollection horGridBrushes;

		protected Drawing.PenCollection summaryPens;
		protected Drawing.BrushCollection summaryBrushes;

		/// <summary>
		/// The label border background and outline are not assigned by the base constructor either,
		/// so both stay null unless a derived theme sets them.
		/// </summary>
		protected Drawing.Brush labelBorderBackground;
		protected Drawing.Pen labelBorderOutline;

		protected Drawing.Brush innerLabelBackground;
		protected Drawing.Brush topLabelBackground;
		protected Drawing.Pen topLabelOutline;
		protected Drawing.Pen innerLabelOutline;

		protected Drawing.PenCollection shapePens;
		protected Drawing.BrushCollection shapeBrushes;
		protected Drawing.PenCollection summaryShapePens;
		protected Drawing.BrushCollection summaryShapeBrushes;
		protected Drawing.PenCollection y2ShapePens;
		protected Drawing.BrushCollection y2ShapeBrushes;

		/// <summary>
		/// This is a plain Color value rather than a Drawing brush, and it defaults to White.
		/// </summary>
		protected System.Drawing.Color background3D;

		protected Drawing.PenCollection altAxesPens;
		protected Drawing.Pen innerAxisPen;
		protected Drawing.Pen outerAxisPen;

		protected Drawing.Brush outerAxisLabelBackground;
		protected Drawing.Pen outerAxisLabelOutline;

		protected Drawing.Brush outerLabelBackground;
		protected Drawing.Pen outerLabelOutline;

		/// <summary>
		/// Unlike most brush collections built in the constructor, the segment, section and radar
		/// shape brush collections get no DefaultBrush assigned.
		/// </summary>
		protected Drawing.BrushCollection segmentBrushes;
		protected Drawing.BrushCollection sectionBrushes;

		protected Drawing.BrushCollection rShapeBrushes;
		protected Drawing.PenCollection rShapePens;

		protected Drawing.Brush pInnerLabelBackground;
		protected Drawing.Pen pInnerLabelOutline;
		protected Drawing.Brush pOuterLabelBackground;
		protected Drawing.Pen pOuterLabelOutline;

		/// <summary>
		/// Every font property reads this name, so changing it changes all ten fonts together.
		/// </summary>
		protected string fontName;

		protected Drawing.Brush xLabelBrush;
		protected Drawing.Brush yLabelBrush;
		protected Drawing.Brush y2LabelBrush;

		#endregion

		#region Ctor

		/// <summary>
		/// Every default is assigned before the two hooks run, so an override can read or replace
		/// any field it needs. Virtual calls made from a base constructor run before the derived
		/// constructor body, so overrides must not depend on fields that the derived constructor
		/// itself initialises.
		/// </summary>
		public ChartTheme()
		{
			// The two background brushes are solid white, while most other single brushes use the
			// white-to-blue default from createDefaultBrush.
			backgroundBrush = new Drawing.SolidBrush(System.Drawing.Color.White);
			legendBackgroundBrush = new Drawing.SolidBrush(System.Drawing.Color.White);
			legendBrush = createDefaultBrush();
			labelBrush = createDefaultBrush();
			titleBrush = createDefaultBrush();
			subTitleBrush = createDefaultBrush();
			axisShadowBrush = createDefaultBrush();
			gridBrush = createDefaultBrush();
			altGridBrush = createDefaultBrush();

			axisPen = createDefaultPen();
			outlinePen = createDefaultPen();
			legendPen = createDefaultPen();
			plotAreaOutlinePen = createDefaultPen();

			// This collection is replaced by setCommonProperties later in the constructor, and the
			// DefaultBrush assigned here is lost with it, because the default createBrushes
			// returns a bare collection.
			brushes = new Drawing.BrushCollection();
			brushes.DefaultBrush = new Drawing.LinearGradientBrush(System.Drawing.Color.White, System.Drawing.Color.Blue,
															90.0f);

			y2Brushes = new Drawing.BrushCollection();
			y2Brushes.DefaultBrush = new Drawing.LinearGradientBrush(System.Drawing.Color.White, System.Drawing.Color.Blue,
															90.0f);
			// Like brushes, pens is replaced in setCommonProperties, this time by the result of
			// createPens.
			pens = new Drawing.PenCollection();
			y2Pens = new Drawing.PenCollection();

			summaryBrushes = new Drawing.BrushCollection();
			summaryBrushes.DefaultBrush = new Drawing.LinearGradientBrush(System.Drawing.Color.White, System.Drawing.Color.Blue,
															90.0f);
			summaryPens = new Drawing.PenCollection();

			gridPen = createDefaultPen();
			horGridPens = new Drawing.PenCollection();
			vertGridPens = new Drawing.PenCollection();
			horGridBrushes = new Drawing.BrushCollection();
			horGridBrushes.DefaultBrush = new Drawing.LinearGradientBrush(System.Drawing.Color.White, System.Drawing.Color.Blue,
															90.0f);
			vertGridBrushes = new Drawing.BrushCollection();
			vertGridBrushes.DefaultBrush = new Drawing.LinearGradientBrush(System.Drawing.Color.White, System.Drawing.Color.Blue,
															90.0f);

			shapeBrushes = new Drawing.BrushCollection();
			shapeBrushes.DefaultBrush = new Drawing.LinearGradientBrush(System.Drawing.Color.White, System.Drawing.Color.Blue,
															90.0f);
			shapePens = new Drawing.PenCollection();

			summaryShapeBrushes = new Drawing.BrushCollection();
			summaryShapeBrushes.DefaultBrush = new Drawing.LinearGradientBrush(System.Drawing.Color.White, System.Drawing.Color.Blue,
															90.0f);
			summaryShapePens = new Drawing.PenCollection();

			y2ShapeBrushes = new Drawing.BrushCollection();
			y2ShapeBrushes.DefaultBrush = new Drawing.LinearGradientBrush(System.Drawing.Color.White, System.Drawing.Color.Blue,
															90.0f);
			y2ShapePens = new Drawing.PenCollection();

			xLabelBrush = createDefaultBrush();
			yLabelBrush = createDefaultBrush();
			y2LabelBrush = createDefaultBrush();

			innerLabelBackground = createDefaultBrush();
			innerLabelOutline = createDefaultPen();
			topLabelBackground = createDefaultBrush();
			topLabelOutline = createDefaultPen();

			// This is the default face for every font property unless a derived theme assigns
			// another name.
			fontName = "Times New Roman";

			background3D = System.Drawing.Color.White;
			altAxesPens = new Drawing.PenCollection();
			innerAxisPen = createDefaultPen();
			outerAxisPen = createDefaultPen();

			outerAxisLabelBackground = createDefaultBrush();
			outerAxisLabelOutline = createDefaultPen();

			outerLabelBackground = createDefaultBrush();
			outerLabelOutline = createDefaultPen();

			segmentBrushes = new Drawing.BrushCollection();
			sectionBrushes = new Drawing.BrushCollection();

			rShapeBrushes = new Drawing.BrushCollection();
			rShapePens = new Drawing.PenCollection();

			pInnerLabelBackground = createDefaultBrush();
			pInnerLabelOutline = createDefaultPen();
			pOuterLabelBackground = createDefaultBrush();
			pOuterLabelOutline = createDefaultPen();

			// Common properties run before the chart-specific hooks, so the chart-specific hooks
			// see the rebuilt brushes and pens and can overwrite them.
			setCommonProperties();
			setChartSpecificProperties();
		}

		/// <summary>
		/// The base version returns an empty collection with no DefaultBrush set, so a theme that
		/// does not override this has no series brushes and, through createPens, no series pens.
		/// </summary>
		protected virtual Drawing.BrushCollection createBrushes()
		{
			return new Drawing.BrushCollection();
		}

		/// <summary>
		/// Builds one pen of width 3 for each of the first five entries in brushes and ignores any
		/// beyond that. For example, 7 brushes give 5 pens built from brushes[0] to brushes[4], 2
		/// brushes give 2 pens, and 0 brushes give an empty collection. It reads this.brushes, so
		/// it must run after brushes has been set.
		/// </summary>
		protected Drawing.PenCollection createPens()
		{
			Drawing.PenCollection pens = new Drawing.PenCollection();

			if (this.brushes.Count > 0)
				pens.Add(new Drawing.Pen(this.brushes[0], 3.0f));

			if (this.brushes.Count > 1)
				pens.Add(new Drawing.Pen(this.brushes[1], 3.0f));

			if (this.brushes.Count > 2)
				pens.Add(new Drawing.Pen(this.brushes[2], 3.0f));

			if (this.brushes.Count > 3)
				pens.Add(new Drawing.Pen(this.brushes[3], 3.0f));

			if (this.brushes.Count > 4)
				pens.Add(new Drawing.Pen(this.brushes[4], 3.0f));

			return pens;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Each property returns the field itself with no copy and no null check, so the value is
		/// whatever the constructor and hooks left there.
		/// </summary>
		public Drawing.Brush BackgroundBrush
		{
			get { return backgroundBrush; }
		}

		public Drawing.Brush LegendBackgroundBrush
		{
			get { return legendBackgroundBrush; }
		}

		public Drawing.Brush LegendBrush
		{
			get { return legendBrush; }
		}

		public Drawing.Brush LabelBrush
		{
			get { return labelBrush; }
		}

		public Drawing.Pen AxisPen
		{
			get { return axisPen; }
		}

		public Drawing.Brush AxisShadowBrush
		{
			get { return axisShadowBrush; }
		}

		public Drawing.Pen LegendPen
		{
			get { return legendPen; }
		}

		public Drawing.Brush TitleBrush
		{
			get { return titleBrush; }
		}

		public Drawing.Brush SubTitleBrush
		{
			get { return subTitleBrush; }
		}

		public Drawing.Brush GridBrush
		{
			get { return gridBrush; }
		}

		public Drawing.Brush AltGridBrush
		{
			get { return altGridBrush; }
		}

		public Drawing.Pen PlotAreaOutlinePen
		{
			get { return plotAreaOutlinePen; }
		}

		public Drawing.Brush PlotAreaBrush
		{
			get { return plotAreaBrush; }
		}

		public Drawing.Pen OutlinePen
		{
			get { return outlinePen; }
		}

		public Drawing.Pen GridPen
		{
			get { return gridPen; }
		}

		public Drawing.Brush XLabelBrush
		{
			get { return xLabelBrush; }
		}

		public Drawing.Brush XTitleBrush
		{
			get { return xTitleBrush; }
		}

		public Drawing.Brush YTitleBrush
		{
			get { return yTitleBrush; }
		}

		public Drawing.Brush Y2TitleBrush
		{
			get { return y2TitleBrush; }
		}

		public Drawing.Brush YLabelBrush
		{
			get { return yLabelBrush; }
		}

		public Drawing.Brush Y2LabelBrush
		{
			get { return y2LabelBrush; }
		}

		/// <summary>
		/// Each read allocates a new Font. Axis tick labels use size 8, axis labels, labels and
		/// legend use 10, the subtitle uses 12 and the title uses 14. Font is IDisposable, so the
		/// caller holds and disposes each instance.
		/// </summary>
		public System.Drawing.Font XLabelFont
		{
			get { return new System.Drawing.Font(fontName, 8.0f); }
		}

		public System.Drawing.Font YLabelFont
		{
			get { return new System.Drawing.Font(fontName, 8.0f); }
		}

		public System.Drawing.Font Y2LabelFont
		{
			get { return new System.Drawing.Font(fontName, 8.0f); }
		}

		public System.Drawing.Font XAxisLabelFont
		{
			get { return new System.Drawing.Font(fontName, 10.0f); }
		}

		public System.Drawing.Font YAxisLabelFont
		{
			get { return new System.Drawing.Font(fontName, 10.0f); }
		}

		public System.Drawing.Font Y2AxisLabelFont
		{
			get { return new System.Drawing.Font(fontName, 10.0f); }
		}

		public System.Drawing.Font TitleFont
		{
			get { return new System.Drawing.Font(fontName, 14.0f); }
		}

		public System.Drawing.Font SubTitleFont
		{
			get { return new System.Drawing.Font(fontName, 12.0f); }
		}

		public System.Drawing.Font LabelFont
		{
			get { return new System.Drawing.Font(fontName, 10.0f); }
		}

		public System.Drawing.Font LegendFont
		{
			get { return new System.Drawing.Font(fontName, 10.0f); }
		}

		public string FontName
		{
			get { return fontName; }
		}

		/// <summary>
		/// Returns the collection produced by createBrushes during construction, not the one
		/// created at the top of the constructor.
		/// </summary>
		public Drawing.BrushCollection Brushes
		{
			get { return brushes; }
		}

		public Drawing.BrushCollection Y2Brushes
		{
			get { return y2Brushes; }
		}

		/// <summary>
		/// The pens are derived once at construction from the first five brushes. Later changes to
		/// Brushes are not carried into this collection.
		/// </summary>
		public Drawing.PenCollection Pens
		{
			get { return pens; }
		}

		public Drawing.BrushCollection SummaryBrushes
		{
			get { return summaryBrushes; }
		}

		public Drawing.PenCollection SummaryPens
		{
			get { return summaryPens; }
		}

		public Drawing.PenCollection Y2Pens
		{
			get { return y2Pens; }
		}

		public Drawing.PenCollection HorGridPens
		{
			get { return horGridPens; }
		}

		public Drawing.PenCollection VertGridPens
		{
			get { return vertGridPens; }
		}

		public Drawing.BrushCollection VertGridBrushes
		{
			get { return vertGridBrushes; }
		}

		public Drawing.BrushCollection HorGridBrushes
		{
			get { return horGridBrushes; }
		}

		public Drawing.Brush InnerLabelBackground
		{
			get { return innerLabelBackground; }
		}

		public Drawing.Brush TopLabelBackground
		{
			get { return topLabelBackground; }
		}

		public Drawing.Pen InnerLabelOutline
		{
			get { return innerLabelOutline; }
		}

		public Drawing.Pen TopLabelOutline
		{
			get { return topLabelOutline; }
		}

		public Drawing.PenCollection ShapePens
		{
			get { return shapePens; }
		}

		public Drawing.BrushCollection ShapeBrushes
		{
			get { return shapeBrushes; }
		}

		public Drawing.PenCollection SummaryShapePens
		{
			get { return summaryShapePens; }
		}

		public Drawing.BrushCollection SummaryShapeBrushes
		{
			get { return summaryShapeBrushes; }
		}

		public Drawing.PenCollection Y2ShapePens
		{
			get { return y2ShapePens; }
		}

		public Drawing.BrushCollection Y2ShapeBrushes
		{
			get { return y2ShapeBrushes; }
		}

		public Drawing.Brush LabelBorderBackground
		{
			get { return labelBorderBackground; }
		}

		public Drawing.Pen LabelBorderOutline
		{
			get { return labelBorderOutline; }
		}

		public System.Drawing.Color Background3D
		{
			get { return background3D; }
		}

		public Drawing.PenCollection AltAxesPens
		{
			get { return altAxesPens; }
		}

		public Drawing.Pen InnerAxisPen
		{
			get { return innerAxisPen; }
		}

		public Drawing.Pen OuterAxisPen
		{
			get { return outerAxisPen; }
		}

		public Drawing.Brush OuterAxisLabelBackground
		{
			get { return outerAxisLabelBackground; }
		}

		public Drawing.Pen OuterAxisLabelOutline
		{
			get { return outerAxisLabelOutline; }
		}

		public Drawing.Brush OuterLabelBackground
		{
			get { return outerLabelBackground; }
		}

		public Drawing.Pen OuterLabelOutline
		{
			get { return outerLabelOutline; }
		}

		public Drawing.BrushCollection SegmentBrushes
		{
			get { return segmentBrushes; }
		}

		public Drawing.BrushCollection SectionBrushes
		{
			get { return sectionBrushes; }
		}

		public Drawing.BrushCollection RShapeBrushes
		{
			get { return rShapeBrushes; }
		}

		public Drawing.PenCollection RShapePens
		{
			get { return rShapePens; }
		}

		public Drawing.Pen PInnerLabelOutline
		{
			get { return pInnerLabelOutline; }
		}

		public Drawing.Pen POuterLabelOutline
		{
			get { return pOuterLabelOutline; }
		}

		public Drawing.Brush PInnerLabelBackground
		{
			get { return pInnerLabelBackground; }
		}

		public Drawing.Brush POuterLabelBackground
		{
			get { return pOuterLabelBackground; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// The hooks run in a fixed order: axes, bar, line, pie, radar. If two overrides assign the
		/// same field, the later hook's value wins.
		/// </summary>
		protected void setChartSpecificProperties()
		{
			SetAxesChartSpecificProperties();
			SetBarChartSpecificProperties();
			SetLineChartSpecificProperties();
			SetPieChartSpecificProperties();
			SetRadarChartSpecificProperties();
		}

		/// <summary>
		/// Each call returns a new brush built from White, Blue and an angle argument of 90, so no
		/// two fields set from it share an instance.
		/// </summary>
		protected Drawing.Brush createDefaultBrush()
		{
			return new Drawing.LinearGradientBrush(
				System.Drawing.Color.White, System.Drawing.Color.Blue, 90.0f);
		}

		/// <summary>
		/// Each call returns a new black pen. Only the colour is passed, so the width is whatever
		/// the Drawing.Pen constructor gives by default.
		/// </summary>
		protected Drawing.Pen createDefaultPen()
		{
			return new Drawing.Pen(System.Drawing.Color.Black);
		}

		/// <summary>
		/// The five hooks do nothing in the base class, so a theme that does not override them
		/// keeps the constructor defaults for that chart type.
		/// </summary>
		internal virtual void SetAxesChartSpecificProperties()
		{
		}
		internal virtual void SetBarChartSpecificProperties()
		{
		}
		internal virtual void SetLineChartSpecificProperties()
		{
		}
		internal virtual void SetPieChartSpecificProperties()
		{
		}
		internal virtual void SetRadarChartSpecificProperties()
		{
		}

		/// <summary>
		/// Brushes must be assigned before createPens runs, because createPens reads this.brushes.
		/// An override that replaces the brushes should keep this order or call the base method
		/// after setting them.
		/// </summary>
		protected virtual void setCommonProperties()
		{
			brushes = createBrushes();
			pens = createPens();
		}
		#endregion
	}
}
