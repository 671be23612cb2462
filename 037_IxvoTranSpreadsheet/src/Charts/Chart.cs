/*
 * Builds and draws a worksheet chart from series that point at cell ranges or formula expressions.
 * PrepareChart evaluates every series against the workbook and turns the result into a component
 * tree from the charting library: a background, a title, a plot grid with axes and plot, a legend,
 * and a theme of fills and strokes. For on-screen drawing the tree is kept in rootComponent and
 * rasterized once into chartImage; printing builds a fresh tree and draws it straight onto the
 * printer graphics. InvalidateChart drops both caches and InvalidateChartImage drops only the
 * bitmap. Property setters, series collection changes, resizes and workbook cell updates that
 * touch a series' cells call these methods, so the next Draw rebuilds what it needs. SetDataSource
 * replaces all series by splitting one cell range into label, name and value ranges.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using WinDraw = System.Drawing;

using IxvoTran.Spreadsheet.Expressions;

namespace IxvoTran.Spreadsheet.Charts
{
	using Text = IxvoTran.Spreadsheet.Expressions.Text;
	/// <summary>
	/// Represents a chart in a worksheet.
	/// </summary>
	public class Chart : InteractiveObject
	{
		static Chart()
		{
		}

		/// <summary>
		/// Set when the cached component tree must be measured and arranged again before it is
		/// rasterized. It starts true, is set again on resize and invalidation, and is cleared by
		/// CreateChartImage after layout.
		/// </summary>
		private bool needUpdateChart = true;
		/// <summary>
		/// Cached root of the component tree built by PrepareChart. Null means the tree must be
		/// rebuilt, and InitializeChartImage throws if it is still null when a bitmap is needed.
		/// </summary>
		private IxvoTran.Charting.Components.SimplePanel rootComponent;
		/// <summary>
		/// Theme produced together with rootComponent. It holds the per-series fills, strokes and
		/// data label fonts that CreateChartImage passes to the render context.
		/// </summary>
		private IxvoTran.Charting.Theme chartTheme;
		/// <summary>
		/// Plot inside the cached tree. CreateChartImage calls its data-range measuring steps
		/// around layout. It can be null when PrepareChart found no plot for the chart type.
		/// </summary>
		private IxvoTran.Charting.Plot chartPlot;
		/// <summary>
		/// Cached bitmap of the chart at the last drawn size. InvalidateChartImage disposes it, and
		/// the next on-screen Draw renders it again from rootComponent.
		/// </summary>
		private WinDraw.Image chartImage;

		/// <summary>
		/// Series that define what data the chart shows. Changes to this collection invalidate the
		/// chart through OnSeriesCollectionChanged.
		/// </summary>
		private SeriesCollection series;
		private ChartType type;
		/// <summary>
		/// Composite format string used for a series with an empty Name. It is formatted with the
		/// one-based series index.
		/// </summary>
		private string defaultSeriesNameFormat;
		/// <summary>
		/// Palette that GetColor cycles through. It must not be empty, because GetColor divides by
		/// its length and takes the index modulo its length.
		/// </summary>
		private WinDraw.Color[] defaultColors;

		private AxisSettings xAxis;
		private AxisSettings yAxis;

		private string fontName;
		private double fontSize;
		private bool fontBold;
		private bool fontItalic;
		private bool fontUnderline;
		private bool fontStrikeout;
		private Drawing.Brush fill;
		private WinDraw.Color textColor;

		private string titleFontName;
		/// <summary>
		/// The nullable title, legend and axis-title font settings fall back to the chart-wide font
		/// fields when they are null. PrepareChart uses ?? for name and size, and passes the
		/// chart-wide flags to Utilities.GetFontStyle as a fallback for the style flags.
		/// </summary>
		private double? titleFontSize;
		private bool? titleFontBold;
		private bool? titleFontItalic;
		private bool? titleFontUnderline;
		private bool? titleFontStrikeout;
		private WinDraw.Color? titleTextColor;

		private Drawing.Brush plotFill;
		private WinDraw.Color? plotBorderColor;
		/// <summary>
		/// Null means the default: PrepareChart then sets a plot border thickness of 1. Any other
		/// Measure is converted to whole pixels by ApplyMeasure.
		/// </summary>
		private Measure plotBorderSize;
		private WinDraw.Drawing2D.DashStyle? plotBorderStyle;

		private bool showLegend;
		private LegendPosition legendPosition;
		private string legendFontName;
		private double? legendFontSize;
		private bool? legendFontBold;
		private bool? legendFontItalic;
		private bool? legendFontUnderline;
		private bool? legendFontStrikeout;
		private WinDraw.Color? legendTextColor;
		private Drawing.Brush legendFill;
		private WinDraw.Color? legendBorderColor;
		private Measure legendBorderSize;
		private WinDraw.Drawing2D.DashStyle? legendBorderStyle;
		private int? legendLanes;

		private WinDraw.Color gridLineColor;
		private Measure gridLineSize;
		private WinDraw.Drawing2D.DashStyle? gridLineStyle;

		private WinDraw.Color axisColor;
		private Measure axisSize;
		private WinDraw.Drawing2D.DashStyle? axisStyle;
		/// <summary>
		/// Stroke width used for a series whose own LineSize is null. The constructor sets it to
		/// 1.5 points.
		/// </summary>
		private Measure defLineSize;
		private MarkShape? markShape;

		/// <summary>
		/// Sets the defaults that a new chart has before any property is set: Column type, no
		/// series, a five-color palette, the workbook default font, a white background, black text,
		/// grid and axis colors, and a legend on the right.
		/// </summary>
		internal Chart(Worksheet worksheet)
			: base(worksheet)
		{
			this.type = ChartType.Column;
			// The collection is created for this chart, and the handler is attached right away, so
			// any series added later, including by SetDataSource, invalidates the cached chart.
			this.series = new SeriesCollection(worksheet.Workbook, this);
			this.series.CollectionChanged += new NotifyCollectionChangedEventHandler(OnSeriesCollectionChanged);
			this.defaultSeriesNameFormat = Resources.DefaultSeriesName;
			this.defaultColors = new WinDraw.Color[]
			{
				WinDraw.Color.FromArgb(52, 87, 128),
				WinDraw.Color.FromArgb(192, 33, 38),
				WinDraw.Color.FromArgb(48, 180, 70),
				WinDraw.Color.FromArgb(51, 59, 114),
				WinDraw.Color.FromArgb(237, 110, 35),
			};
			this.xAxis = new AxisSettings(this);
			this.yAxis = new AxisSettings(this);
			this.fontName = Style.DefaultStyle.FontName;
			// FontSize on the default style is nullable; .Value expects the default style to
			// always carry a size.
			this.fontSize = Style.DefaultStyle.FontSize.Value;
			this.fill = new IxvoTran.Drawing.SolidBrush(WinDraw.Color.White);
			this.textColor = WinDraw.Color.Black;

			this.showLegend = true;
			this.legendPosition = LegendPosition.RightMiddle;
			this.gridLineColor = WinDraw.Color.Black;
			this.axisColor = WinDraw.Color.Black;
			this.defLineSize = new Measure(1.5, MeasureUnit.Point);
		}

		/// <summary>
		/// Base disposal runs first. With disposing true, InvalidateChart then drops the cached
		/// component tree and disposes the cached bitmap.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
			{
				InvalidateChart();
			}
		}

		/// <summary>
		/// A resize keeps the component tree, because the data did not change. It only forces a new
		/// layout and disposes the bitmap, which is rendered at the old size, so the next Draw
		/// re-rasterizes at the new size.
		/// </summary>
		protected override void OnResized()
		{
			this.needUpdateChart = true;
			InvalidateChartImage();
			base.OnResized();
		}

		/// <summary>
		/// Margin and Border change the area the chart has to fill, so the whole chart is
		/// invalidated before the base class handles the change.
		/// </summary>
		internal override void OnPropertyChanged(string propertyName, object oldValue, object newValue)
		{
			if (propertyName == "Margin" || propertyName == "Border")
				InvalidateChart();

			base.OnPropertyChanged(propertyName, oldValue, newValue);
		}

		/// <summary>
		/// The workbook locale affects number and text formatting. A locale change therefore
		/// disposes only the bitmap and keeps the tree.
		/// </summary>
		internal override void OnWorksheetPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
   			base.OnWorksheetPropertyChanged(sender, e);
			if (e.PropertyName == nameof(Workbook.Locale))
				InvalidateChartImage();
		}

		/// <summary>
		/// Subscribing on attach and unsubscribing on detach must stay paired. A detached chart
		/// then stops reacting to cell updates, and the workbook no longer holds a handler that
		/// points at it.
		/// </summary>
		internal override void OnAttach()
		{
            base.OnAttach();

            this.Worksheet.Workbook.CellsUpdated += OnCellsChanged;
		}

		internal override void OnDetach()
		{
			base.OnDetach();

			this.Worksheet.Workbook.CellsUpdated -= OnCellsChanged;
		}

		/// <summary>
		/// Decides whether an edit in the workbook affects the chart. Changed and removed cells are
		/// merged, grouped by worksheet, and each group is reduced to its bounding box. The chart
		/// is invalidated at most once per event.
		/// </summary>
		private void OnCellsChanged(object sender, CellsUpdatedEventArgs e)
		{
			// Either list can be null. When both are null the event touched no cells and nothing
			// happens. When both are present they are combined with Union.
			IEnumerable<CellStorage> cells = null;
			if (e.Cells != null)
				cells = e.Cells;
			if (e.RemovedCells != null)
			{
				if (cells == null)
					cells = e.RemovedCells;
				else
					cells = cells.Union(e.RemovedCells);
			}

			if (cells == null)
				return;

			// Example: changed cells at column 2, row 5 and column 4, row 1 give the box left 2,
			// top 1, right 4, bottom 5. The box can cover cells that did not change, so a chart
			// may be invalidated when it did not need to be, but every changed cell is inside the
			// box.
			foreach (var group in cells.GroupBy(cell => cell.Worksheet))
			{
				int left = int.MaxValue;
				int top = int.MaxValue;
				int right = int.MinValue;
				int bottom = int.MinValue;

				foreach (var cell in group)
				{
					left = Math.Min(left, cell.Column);
					top = Math.Min(top, cell.Row);
					right = Math.Max(right, cell.Column);
					bottom = Math.Max(bottom, cell.Row);
				}

				// The box is tagged with the group's worksheet name, so the intersection tests in
				// DependsOn can compare sheets too. The loop stops at the first hit, because one
				// invalidation rebuilds everything.
				if (this.DependsOn(new CellRef(left, top, right, bottom, group.Key.Name)))
				{
					InvalidateChart();
					break;
				}
			}
		}

		/// <summary>
		/// For each series, checks the name, labels and values against the area. A parsed
		/// expression is checked through all of its dependencies. Otherwise the stored reference is
		/// checked, as long as its text is not empty. Returns true on the first intersection.
		/// </summary>
		private bool DependsOn(CellRef area)
		{
			foreach(var series in this.series)
			{
				// The expression takes priority. The plain-text reference is consulted only when
				// no expression exists, which is the same order PrepareChart uses to read the
				// data.
				var nameExpr = series.NameExpression;
				if (nameExpr != null)
				{
					foreach (var cellRef in nameExpr.GetDependencies())
						if (cellRef.IntersectsWith(area))
							return true;
				}
				else if (!String.IsNullOrEmpty(series.Name))
				{
					CellRef nameRef = series.NameRef;
					if (nameRef != null && nameRef.IntersectsWith(area))
						return true;
				}

				var labelsExpr = series.LabelsExpression;
				if (labelsExpr != null)
				{
					foreach (var cellRef in labelsExpr.GetDependencies())
						if (cellRef.IntersectsWith(area))
							return true;
				}
				else if (!String.IsNullOrEmpty(series.Labels))
				{
					CellRef labels = series.LabelsRef;
					if (labels != null && labels.IntersectsWith(area))
						return true;
				}

				var valsExpr = series.ValuesExpression;
				if(valsExpr != null)
				{
					foreach(var cellRef in valsExpr.GetDependencies())
						if (cellRef.IntersectsWith(area))
							return true;
				}
				else if(!String.IsNullOrEmpty(series.Values))
				{
					CellRef values = series.ValuesRef;
					if (values != null && values.IntersectsWith(area))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// On screen, the chart is drawn from the cached bitmap, which is built on first use. When
		/// printing, a fresh tree is built and drawn as vectors, so printed output does not reuse
		/// the screen bitmap or its zoom and resolution.
		/// </summary>
		internal override void Draw(IRenderTarget target, RenderContext context, WinDraw.Rectangle rect)
		{
			// UpdateChartImage must run before InitializeChartImage: the second method throws when
			// rootComponent is null, and it only rasterizes the tree that the first one built.
			if (!context.IsPrinting)
			{
				UpdateChartImage(context);
				InitializeChartImage(rect, context);

				// Draw the visuals images.
				target.DrawImage(chartImage, rect);
			}
			else
			{
				// The printing path keeps the tree, plot and theme in locals. The cached fields
				// stay untouched, so the on-screen bitmap still matches its own layout.
				var container = PrepareChart(context, out var chartPlot, out var theme);

				// Draw the visuals images.
				var graphics = ((GraphicsRenderTarget)target).Graphics;
				// The graphics state is saved, the output is clipped to the chart rectangle, and
				// the state is restored afterwards. This undoes both the clip and the translation
				// that DrawChart applies.
				var state = graphics.Save();
				graphics.SetClip(rect, WinDraw.Drawing2D.CombineMode.Intersect);

				DrawChart(graphics, rect, container, chartPlot, theme);

				graphics.Restore(state);
			}

			base.Draw(target, context, rect);
		}

		/// <summary>
		/// Each series rewrites its references with func and returns a state object. The objects
		/// are collected by series position, so RestoreReferences can undo the change later. The
		/// chart is invalidated because its data ranges may have moved.
		/// </summary>
		internal override object RefactorReferences(Func<CellRef, CellRef> func)
		{
			var state = new object[this.series.Count];
			for (int i = 0; i < this.series.Count; i++)
				state[i] = series[i].RefactorReferences(func);

			InvalidateChart();
			return state;
		}

		/// <summary>
		/// Restores by index into the current series list. It relies on the list having the same
		/// order, and at least as many entries, as when the state was captured. A null state means
		/// there is nothing to undo.
		/// </summary>
		internal override void RestoreReferences(object state)
		{
			if (state == null)
				return;

			var args = (object[])state;
			for (int i = 0; i < args.Length; i++)
				series[i].RestoreReferences(args[i]);

			InvalidateChart();
		}

		/// <summary>
		/// Builds the component tree only when none is cached. The output parameters also refresh
		/// chartPlot and chartTheme, so the three fields always come from the same build.
		/// </summary>
		private void UpdateChartImage(RenderContext context)
		{
			if (rootComponent != null)
				return;

			rootComponent = PrepareChart(context, out chartPlot, out chartTheme);
		}

		/// <summary>
		/// Builds the complete chart tree for the current settings and data. It lays out panels and
		/// a legend, extracts names, categories and values from every series, picks a plot and
		/// renderers by ChartType, stacks and scales values, fills chart series, sets axis bounds
		/// and styles, and builds the theme. Returns null when no plot type matches.
		/// </summary>
		private IxvoTran.Charting.Components.SimplePanel PrepareChart(RenderContext context, out IxvoTran.Charting.Plot chartPlot, out IxvoTran.Charting.Theme chartTheme)
		{
			var workbook = Worksheet.Workbook;
			var cultureInfo = workbook.Locale;

			// One evaluation context, anchored at row 0, column 0 of the chart's own worksheet, is
			// shared by every name, label and value expression evaluated below.
			var evalContext = new EvaluationContext(workbook);
			evalContext.Prepare(Worksheet, 0, 0);

			var fontStyle = Utilities.GetFontStyle(this.fontBold, this.fontItalic, this.fontUnderline, this.fontStrikeout);
			// A fully transparent brush. It is used later as the slice outline color for pie and
			// donut charts when no LineColor is set.
			var textBrush = new IxvoTran.Drawing.SolidBrush(WinDraw.Color.Transparent);
			var foreBrush = new IxvoTran.Drawing.SolidBrush(this.textColor);

			IxvoTran.Drawing.Brush titleTextBrush = null;
			if (this.titleTextColor != null)
				titleTextBrush = new IxvoTran.Drawing.SolidBrush(this.titleTextColor.Value);

			IxvoTran.Drawing.Brush xAxisTextBrush = null;
            if (this.xAxis.TitleTextColor != null)
                xAxisTextBrush = new IxvoTran.Drawing.SolidBrush(this.xAxis.TitleTextColor.Value);

            IxvoTran.Drawing.Brush yAxisTextBrush = null;
            if (this.yAxis.TitleTextColor != null)
                 yAxisTextBrush = new IxvoTran.Drawing.SolidBrush(this.yAxis.TitleTextColor.Value);

			// chartPlot stays null until a chart-type branch creates a plot. The null check after
			// those branches relies on this starting value.
			chartPlot = null;
			chartTheme = new IxvoTran.Charting.Theme();

			//parent panel
			var chart = new IxvoTran.Charting.Components.SimplePanel
			{
				Children =
				{
					//white background
					new ChartBackground()
					{
						// The background panel stretches across the whole chart and is painted
						// with the chart Fill by ChartBackground.Draw. The header stack panel is
						// added after it, so it draws on top.
						Background = this.Fill,
                        BorderBrush = null,
                        BorderThickness = 0,
                        HorizontalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Stretch,
                        VerticalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Stretch
					},
				}
			};

			//panel for title, plot and legend
			IxvoTran.Charting.Components.StackPanel headerStackPanel = new IxvoTran.Charting.Components.StackPanel
			{
				Orientation = IxvoTran.Charting.Components.Orientation.Vertical,
				HorizontalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Stretch,
                VerticalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Stretch
			};
			// The vertical stack holds, in order: the title, an optional top legend, the plot
			// grid, and an optional bottom legend. The legend cases below insert into and append
			// to this order.
			chart.Children.Add(headerStackPanel);

			var titleComponent = new IxvoTran.Charting.Components.TextComponent
			{
				Text = this.Title,
				HorizontalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Stretch
			};
			headerStackPanel.Children.Add(titleComponent);
			// Each title setting that is null falls back to the chart-wide font name, size and
			// color.
			titleComponent.FontName = this.titleFontName ?? this.fontName;
			titleComponent.FontSize = this.ScaleAxisFontSize((float)(this.titleFontSize ?? this.fontSize), context);
			titleComponent.FontStyle = Utilities.GetFontStyle(this.titleFontBold, this.titleFontItalic, this.titleFontUnderline, this.titleFontStrikeout, /*fallback*/this.fontBold, this.fontItalic, this.fontUnderline, this.fontStrikeout);
			titleComponent.TextBrush = titleTextBrush ?? foreBrush;

			var chartPanel = new IxvoTran.Charting.Components.SimplePanel
			{
				HorizontalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Stretch,
				VerticalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Stretch
			};

			//chart grid
			var plotGrid = new IxvoTran.Charting.Components.GridPanel
			{
				Margin = new IxvoTran.Charting.Margins(5),
				VerticalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Stretch,
			};

			// The first grid row takes the remaining height, so the plot area grows with the
			// chart. Axis types add a second row below it later.
			plotGrid.Rows[0].LengthType = IxvoTran.Charting.Components.LengthType.Relative;
			plotGrid.Children.Add(chartPanel);
			headerStackPanel.Children.Add(plotGrid);

			//panel for plot and legend
			int gridRowLegendPosition = 0;
			// These type groups decide the legend column, which renderer is used, and how series
			// data is turned into chart series further down.
			bool chartIsCircular = this.type == ChartType.Pie ||
				this.type == ChartType.PieExploded ||
				this.type == ChartType.Donut ||
				this.type == ChartType.DonutExploded;
			bool chartIsRadar = this.type == ChartType.RadarWithLines ||
				this.type == ChartType.RadarWithMarks ||
				this.type == ChartType.RadarWithLinesAndMarks ||
				this.type == ChartType.RadarFilled ||
				this.type == ChartType.RadarFilledWithLines;
			bool chartIsFunnel = this.type == ChartType.Funnel;
			bool chartIsTower = this.type == ChartType.Tower;
			// chartIsStacked covers all column and bar types, not only the stacked ones. The name
			// means the data is built as BarSeries; chartIsStackedByColumns then picks vertical
			// bars over horizontal ones.
			bool chartIsStacked = this.type == ChartType.Column ||
				this.type == ChartType.ColumnStacked ||
				this.type == ChartType.ColumnStacked100Percent ||
				this.type == ChartType.ColumnOverlayed ||
				this.type == ChartType.Bar ||
				this.type == ChartType.BarStacked ||
				this.type == ChartType.BarStacked100Percent ||
				this.type == ChartType.BarOverlayed;
			bool chartIsStackedByColumns = this.type == ChartType.Column ||
				this.type == ChartType.ColumnStacked ||
				this.type == ChartType.ColumnStacked100Percent ||
				this.type == ChartType.ColumnOverlayed;
			// With the legend hidden, chartLegend stays null. The series names array is also
			// skipped, so every legend-related step below checks for null.
			IxvoTran.Charting.LegendRenderer chartLegend = null;
			if (this.showLegend)
			{
				chartLegend = new IxvoTran.Charting.LegendRenderer()
				{
					Background = new IxvoTran.Drawing.SolidBrush(WinDraw.Color.Transparent),
					Margin = new IxvoTran.Charting.Margins(10),
					ShowTitle = false
				};

				// The legend position decides where the legend is placed in the layout: a grid
				// column to the left or right of the plot, a slot in the vertical stack above or
				// below the plot grid, or a floating child of the root panel.
				switch (this.legendPosition)
				{
					case LegendPosition.Left:
					case LegendPosition.LeftUp:
					case LegendPosition.LeftMiddle:
					case LegendPosition.LeftDown:
						{
							chartLegend.GridColumn = 0;
							if (this.legendPosition == LegendPosition.LeftUp)
								chartLegend.VerticalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Near;
							else if (this.legendPosition == LegendPosition.LeftDown)
								chartLegend.VerticalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Far;
							else
								chartLegend.VerticalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Center;
							// A left legend takes grid column 0. gridRowLegendPosition, which is
							// used as a column index despite its name, becomes 1, so the plot and
							// axes move one column to the right.
							plotGrid.Columns.Add(new IxvoTran.Charting.Components.GridColumn());
							gridRowLegendPosition = 1;
							plotGrid.Children.Add(chartLegend);
						}
						break;
					// A top legend is inserted at index 1 of the header stack: after the title and
					// before the plot grid.
					case LegendPosition.Top:
						{
							chartLegend.HorizontalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Center;
							headerStackPanel.Children.Insert(1, chartLegend);
						}
						break;
					case LegendPosition.Bottom:
						{
							chartLegend.HorizontalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Center;
							headerStackPanel.Children.Add(chartLegend);
						}
						break;
					// Plots with axes add their own axis column (see the 2D branch), so a right
					// legend goes in column 2. Pie, donut, radar, funnel and tower plots have no
					// axis column, so the legend sits in column 1, right of the plot.
					case LegendPosition.RightUp:
					case LegendPosition.RightMiddle:
					case LegendPosition.RightDown:
						{
							chartLegend.GridColumn = (chartIsCircular || chartIsRadar || chartIsFunnel || chartIsTower) ? 1 : 2;
							if (this.legendPosition == LegendPosition.RightUp)
								chartLegend.VerticalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Near;
							else if (this.legendPosition == LegendPosition.RightDown)
								chartLegend.VerticalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Far;
							else
								chartLegend.VerticalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Center;
							plotGrid.Columns.Add(new IxvoTran.Charting.Components.GridColumn());
							plotGrid.Children.Add(chartLegend);
						}
						break;
					// A floating legend is added to the root panel, so it overlays the chart
					// instead of taking layout space.
					case LegendPosition.Float:
						chart.Children.Add(chartLegend);
						break;
				}
			}
			// The plot column, which the 2D axis branch later moves one further right.
			chartPanel.GridColumn = gridRowLegendPosition;

			// Types that stack values. For these, per-category totals are computed, and the axis
			// range uses the stacked totals instead of the single values.
			bool isStackedValues = this.type == ChartType.ColumnStacked ||
				this.type == ChartType.ColumnStacked100Percent ||
				this.type == ChartType.BarStacked ||
				this.type == ChartType.BarStacked100Percent ||
				this.type == ChartType.LineStacked ||
				this.type == ChartType.LineStacked100Percent ||
				this.type == ChartType.LineWithMarksStacked ||
				this.type == ChartType.LineWithMarksStacked100Percent ||
				this.type == ChartType.SmoothLineStacked ||
				this.type == ChartType.SmoothLineStacked100Percent ||
				this.type == ChartType.SmoothLineWithMarksStacked ||
				this.type == ChartType.SmoothLineWithMarksStacked100Percent ||
				this.type == ChartType.AreaStacked ||
				this.type == ChartType.AreaStacked100Percent ||
				this.type == ChartType.SmoothAreaStacked ||
				this.type == ChartType.SmoothAreaStacked100Percent;
			bool isScatter = this.type == ChartType.ScatterWithLines ||
				this.type == ChartType.ScatterWithMarks ||
				this.type == ChartType.ScatterWithLinesAndMarks ||
				this.type == ChartType.ScatterWithSmoothLines ||
				this.type == ChartType.ScatterWithSmoothLinesAndMarks;
			bool isBubble = this.type == ChartType.Bubble;

			// categoryData holds numeric x values per series (scatter only; bubble replaces it
			// later). seriesData holds the numeric y values per series. An entry stays null when
			// its source could not be read.
			double[][] categoryData = new double[this.series.Count][];
			double[][] seriesData = new double[this.series.Count][];
			string[] categories = null;
			// Names are collected only when a legend is shown and at least one series exists.
			string[] seriesNames = this.showLegend && this.series.Count > 0 ? new string[this.series.Count] : null;

			// Add series data.
			for (int i = 0; i < this.series.Count; ++i)
			{
				Series series = this.series[i];

				// Create series names.
				if (this.showLegend && seriesNames != null)
				{
					// A series with an empty Name gets the default format with its one-based
					// index, so the first one is formatted with 1.
					if (string.IsNullOrEmpty(series.Name))
						seriesNames[i] = string.Format(this.defaultSeriesNameFormat, i+1);
					else
					{
						var nameExpr = series.NameExpression;
						if (nameExpr != null)
						{
							// An evaluation that yields null or an Error leaves the slot null. The
							// default-name pass after the loop fills it.
							object nameVal = nameExpr.Evaluate(evalContext);

							// ignore #NA values
							if (nameVal != null && !(nameVal is Error))
								seriesNames[i] = ((IConvertible)nameVal).ToString(cultureInfo);
						}
						else
						{
							var name = series.NameRef;
							if (name != null)
							{
								// A reference whose sheet does not resolve falls back to the
								// chart's own worksheet. Only the top-left cell of the reference
								// is shown as the name.
								Worksheet refWorksheet = workbook.Worksheets[name.SheetRef];
								if (refWorksheet == null)
									refWorksheet = Worksheet;
								seriesNames[i] = refWorksheet.Cells[name.Left, name.Top].GetDisplayValue();
							}
							else
							{
								seriesNames[i] = series.Name;
							}
						}
					}
				}

				// Create category data.
				if (categories == null && !isScatter)
				{
					// Categories come from the first series that provides them. Once set, later
					// series are skipped, so every series shares the first labels found. Scatter
					// charts read their labels as numeric x values instead.
					var labelsExpr = series.LabelsExpression;
					object exprValue = null;

					CellRef labelsRef = null;
					if (labelsExpr != null)
					{
						exprValue = labelsExpr.EvaluateRaw(evalContext);
						if (exprValue is Reference)
							labelsRef = ((Reference)exprValue).Value;
					}
					else if (!String.IsNullOrEmpty(series.Labels))
						labelsRef = series.LabelsRef;

					if (labelsRef != null)
					{
						Worksheet refWorksheet = workbook.Worksheets[labelsRef.SheetRef];
						if (refWorksheet != null)
						{
							// A range taller than wide is read down its left column. Otherwise it
							// is read across its top row, so a square or single-cell range is read
							// as a row. Example: A1:A4 gives four labels, and A1:D2 gives four
							// labels from row 1.
							if (labelsRef.Width < labelsRef.Height)
							{
								categories = new string[labelsRef.Height];
								for (int j = labelsRef.Top; j <= labelsRef.Bottom; ++j)
								{
									Cell cell = refWorksheet.Cells[labelsRef.Left, j];
									categories[j - labelsRef.Top] = cell.GetDisplayValue();
								}
							}
							else
							{
								categories = new string[labelsRef.Width];
								for (int j = labelsRef.Left; j <= labelsRef.Right; ++j)
								{
									Cell cell = refWorksheet.Cells[j, labelsRef.Top];
									categories[j - labelsRef.Left] = cell.GetDisplayValue();
								}
							}
						}
					}
					else if(exprValue is Matrix)
					{
						// An expression that evaluates to a matrix is read along Columns with
						// second index 0. Empty matrices give no categories, and null items leave
						// a null label.
						Matrix labels = (Matrix)exprValue;
						if(labels.Columns > 0 && labels.Rows > 0)
						{
							categories = new string[labels.Columns];
							for (int j = 0; j < labels.Columns; j++)
							{
								Base item = labels.Value[j, 0];
								if (item != null)
									categories[j] = ((IConvertible)item).ToString(cultureInfo);
							}
						}
					}
				}

				// Extract data coordinates.
				if (isScatter)
				{
					// For scatter charts the labels reference supplies numeric x values. It is
					// resolved the same way as categories, but always per series.
					var labelsExpr = series.LabelsExpression;
					object exprValue = null;
					CellRef xValuesRef = null;

					if (labelsExpr != null)
					{
						exprValue = labelsExpr.EvaluateRaw(evalContext);
						if (exprValue is Reference)
							xValuesRef = ((Reference)exprValue).Value;
					}
					else if (!String.IsNullOrEmpty(series.Labels))
						xValuesRef = series.LabelsRef;

					if (xValuesRef != null)
					{
						Worksheet refWorksheet = workbook.Worksheets[xValuesRef.SheetRef];
						if (refWorksheet != null)
						{
							// Only stored cells inside the rectangle are enumerated. Empty cells
							// are not visited and keep 0 in the array.
							var source = refWorksheet.CellStorage.Where(cell =>
							{
								return xValuesRef.Left <= cell.Column && cell.Column <= xValuesRef.Right &&
									xValuesRef.Top <= cell.Row && cell.Row <= xValuesRef.Bottom;
							});

							double[] cellValues = null;
							if (xValuesRef.Width < xValuesRef.Height)
							{
								cellValues = new double[xValuesRef.Height];
								foreach (var cell in source)
								{
									// A single non-numeric stored cell discards the whole x array.
									// categoryData[i] then stays null, and the scatter branch
									// later plots this series against point indexes.
									if (!(cell.Value is Numeric))
									{
										cellValues = null;
										break;
									}
									cellValues[cell.Row - xValuesRef.Top] = ((Numeric)cell.Value).Value;
								}
							}
							else
							{
								cellValues = new double[xValuesRef.Width];
								foreach (var cell in source)
								{
									if (!(cell.Value is Numeric))
									{
										cellValues = null;
										break;
									}
									cellValues[cell.Column - xValuesRef.Left] = ((Numeric)cell.Value).Value;
								}
							}

							categoryData[i] = cellValues;
						}
					}
					else if(exprValue is Matrix)
					{
						// Matrix x values follow the same rule: any non-numeric item drops the
						// array.
						Matrix labels = (Matrix)exprValue;
						if (labels.Columns > 0 && labels.Rows > 0)
						{
							double[] cellValues = new double[labels.Columns];
							for (int j = 0; j < labels.Columns; j++)
							{
								Base item = labels.Value[j, 0];
								if(!(item is Numeric))
								{
									cellValues = null;
									break;
								}
								cellValues[j] = ((Numeric)item).Value;
							}
							categoryData[i] = cellValues;
						}
					}
				}

				// Values resolve like labels: an expression result is used as a reference or as a
				// matrix, and otherwise the stored reference text is used.
				var valuesExpr = series.ValuesExpression;
				object valueExpr = null;

				CellRef valuesRef = null;
				if (valuesExpr != null)
				{
					valueExpr = valuesExpr.EvaluateRaw(evalContext);
					if (valueExpr is Reference)
						valuesRef = ((Reference)valueExpr).Value;
				}
				else if (!String.IsNullOrEmpty(series.Values))
					valuesRef = series.ValuesRef;

				if (valuesRef != null)
				{
					Worksheet refWorksheet = workbook.Worksheets[valuesRef.SheetRef];
					if (refWorksheet != null)
					{
						// CellRef.Contains limits the enumeration to stored cells inside the
						// values range.
						var source = refWorksheet.CellStorage.Where(cell =>
						{
							return valuesRef.Contains(cell.Column, cell.Row);
						});

						double[] cellValues = null;
						// Values follow the same orientation rule as categories. Only cells in the
						// left column (tall range) or the top row (wide range) are read.
						// Non-numeric or empty cells stay 0 and do not discard the array, unlike
						// scatter x values.
						if (valuesRef.Width < valuesRef.Height)
						{
							cellValues = new double[valuesRef.Height];
							foreach (var cell in source)
							{
								if (cell.Column == valuesRef.Left && cell.Value is Numeric)
									cellValues[cell.Row - valuesRef.Top] = ((Numeric)cell.Value).Value;
							}
						}
						else
						{
							cellValues = new double[valuesRef.Width];
							foreach (var cell in source)
							{
								if (cell.Row == valuesRef.Top && cell.Value is Numeric)
									cellValues[cell.Column - valuesRef.Left] = ((Numeric)cell.Value).Value;
							}
						}

						seriesData[i] = cellValues;
					}
				}
				else if (valueExpr is Matrix)
				{
					// Matrix values keep 0 for non-numeric items. Their count is the matrix column
					// count.
					Matrix values = (Matrix)valueExpr;
					if (values.Columns > 0 && values.Rows > 0)
					{
						double[] cellValues = new double[values.Columns];
						for (int j = 0; j < values.Columns; j++)
						{
							Base item = values.Value[j, 0];
							if (item is Numeric)
								cellValues[j] = ((Numeric)item).Value;
						}
						seriesData[i] = cellValues;
					}
				}
			}

			// Add defaults for invalid series names.
			if (seriesNames != null)
			{
				// Every name that is still empty gets the generic default series name.
				for (int i = 0; i < seriesNames.Length; i++)
				{
					if (string.IsNullOrEmpty(seriesNames[i]))
						seriesNames[i] = Resources.DefaultDataSeriesName;
				}
			}

			// Create chart plot renderers.
			var chartSeries = new ObservableCollection<IxvoTran.Charting.Series>();
			IxvoTran.Charting.Axis xAxis = null;
			IxvoTran.Charting.Axis yAxis = null;
			IxvoTran.Charting.XAxisRenderer xAxisRenderer = null;
			IxvoTran.Charting.YAxisRenderer yAxisRenderer = null;
			// All types listed here share a Plot2D with an x axis and a y axis. Pie, radar, funnel
			// and tower charts take the branches below.
			if (this.type == ChartType.Column ||
				this.type == ChartType.ColumnStacked ||
				this.type == ChartType.ColumnStacked100Percent ||
				this.type == ChartType.ColumnOverlayed ||
				this.type == ChartType.Bar ||
				this.type == ChartType.BarStacked ||
				this.type == ChartType.BarStacked100Percent ||
				this.type == ChartType.BarOverlayed ||
				this.type == ChartType.Line ||
				this.type == ChartType.LineMarks ||
				this.type == ChartType.LineWithMarks ||
				this.type == ChartType.LineStacked ||
				this.type == ChartType.LineStacked100Percent ||
				this.type == ChartType.LineWithMarksStacked ||
				this.type == ChartType.LineWithMarksStacked100Percent ||
				this.type == ChartType.SmoothLine ||
				this.type == ChartType.SmoothLineStacked ||
				this.type == ChartType.SmoothLineStacked100Percent ||
				this.type == ChartType.SmoothLineWithMarks ||
				this.type == ChartType.SmoothLineWithMarksStacked ||
				this.type == ChartType.SmoothLineWithMarksStacked100Percent ||
				this.type == ChartType.Area ||
				this.type == ChartType.AreaStacked ||
				this.type == ChartType.AreaStacked100Percent ||
				this.type == ChartType.SmoothArea ||
				this.type == ChartType.SmoothAreaStacked ||
				this.type == ChartType.SmoothAreaStacked100Percent ||
				this.type == ChartType.ScatterWithLines ||
				this.type == ChartType.ScatterWithMarks ||
				this.type == ChartType.ScatterWithLinesAndMarks ||
				this.type == ChartType.ScatterWithSmoothLines ||
				this.type == ChartType.ScatterWithSmoothLinesAndMarks ||
				this.type == ChartType.Bubble ||
				this.type == ChartType.Candlestick ||
				this.type == ChartType.Heatmap)
			{
				chartPlot = new IxvoTran.Charting.Plot2D();

				// The axis containers add a grid row and a grid column. With no left legend, the
				// container with GridColumn 0 takes column 0, the container with GridRow 1 takes
				// row 1, and the plot moves to column 1 of row 0.
				var xAxisContainer = new IxvoTran.Charting.Components.StackPanel
				{
					Orientation = IxvoTran.Charting.Components.Orientation.Horizontal,
					GridRow = 0,
					GridColumn = gridRowLegendPosition
				};

				var yAxisContainer = new IxvoTran.Charting.Components.StackPanel
				{
					Orientation = IxvoTran.Charting.Components.Orientation.Vertical,
					GridRow = 1,
					GridColumn = gridRowLegendPosition + 1
				};

				plotGrid.Rows.Add(new IxvoTran.Charting.Components.GridRow());
				plotGrid.Columns.Add(new IxvoTran.Charting.Components.GridColumn());
				plotGrid.Children.Add(xAxisContainer);
				plotGrid.Children.Add(yAxisContainer);
				chartPanel.GridColumn = gridRowLegendPosition + 1;

				// Both renderers take their labels from the plot. The y renderer also receives the
				// x axis.
				xAxis = new IxvoTran.Charting.Axis();
				xAxisRenderer = new IxvoTran.Charting.XAxisRenderer(xAxis);
				xAxisRenderer.LabelsSource = chartPlot;
				yAxis = new IxvoTran.Charting.Axis();
				yAxisRenderer = new IxvoTran.Charting.YAxisRenderer(yAxis, xAxis);
				yAxisRenderer.LabelsSource = chartPlot;
				((IxvoTran.Charting.Plot2D)chartPlot).XAxis = xAxis;
				((IxvoTran.Charting.Plot2D)chartPlot).YAxis = yAxis;

				yAxisContainer.Children.Add(xAxisRenderer);
				xAxisContainer.Children.Add(yAxisRenderer);

				IxvoTran.Charting.Renderer2D plotRenderer = null;
				// Horizontal bar types draw bars sideways. The same set later swaps the category
				// and value axes.
				bool horz = this.type == ChartType.Bar ||
							this.type == ChartType.BarStacked ||
							this.type == ChartType.BarStacked100Percent ||
							this.type == ChartType.BarOverlayed;
				switch (this.type)
				{
				case ChartType.Column:
				case ChartType.Bar:
					plotRenderer = new IxvoTran.Charting.BarRenderer(chartSeries)
					{
						HorizontalBars = horz,
					};
					break;
				case ChartType.ColumnStacked:
				case ChartType.ColumnStacked100Percent:
				case ChartType.BarStacked:
				case ChartType.BarStacked100Percent:
					plotRenderer = new IxvoTran.Charting.BarStackRenderer(chartSeries)
					{
						HorizontalBars = horz,
					};
					break;
				case ChartType.Line:
				case ChartType.LineMarks:
				case ChartType.LineStacked:
				case ChartType.LineStacked100Percent:
				case ChartType.LineWithMarks:
				case ChartType.LineWithMarksStacked:
				case ChartType.LineWithMarksStacked100Percent:
					plotRenderer = new IxvoTran.Charting.LineRenderer(chartSeries);
					break;
				case ChartType.SmoothLine:
				case ChartType.SmoothLineStacked:
				case ChartType.SmoothLineStacked100Percent:
				case ChartType.SmoothLineWithMarks:
				case ChartType.SmoothLineWithMarksStacked:
				case ChartType.SmoothLineWithMarksStacked100Percent:
				case ChartType.ScatterWithSmoothLines:
				case ChartType.ScatterWithSmoothLinesAndMarks:
					plotRenderer = new IxvoTran.Charting.CurveRenderer(chartSeries);
					break;
				case ChartType.Area:
					plotRenderer = new IxvoTran.Charting.AreaRenderer(chartSeries);
					break;
				case ChartType.AreaStacked:
				case ChartType.AreaStacked100Percent:
					plotRenderer = new IxvoTran.Charting.AreaStackRenderer(chartSeries);
					break;
				case ChartType.SmoothArea:
					plotRenderer = new IxvoTran.Charting.CurveAreaRenderer(chartSeries);
					break;
				case ChartType.SmoothAreaStacked:
				case ChartType.SmoothAreaStacked100Percent:
					plotRenderer = new IxvoTran.Charting.CurveAreaStackRenderer(chartSeries);
					break;
				case ChartType.Bubble:
					plotRenderer = new IxvoTran.Charting.BubbleRenderer(chartSeries)
					{
						LabelAlignment = IxvoTran.Charting.BubbleLabelAlignment.Center,
					};
					break;
				case ChartType.ColumnOverlayed:
				case ChartType.BarOverlayed:
					plotRenderer = new IxvoTran.Charting.BarOverlayRenderer(chartSeries)
					{
						HorizontalBars = horz,
					};
					break;
				case ChartType.Candlestick:
					plotRenderer = new IxvoTran.Charting.CandlestickRenderer(chartSeries);
					break;
				case ChartType.Heatmap:
					plotRenderer = new IxvoTran.Charting.HeatmapRenderer(chartSeries)
					{
						HeatmapLayout = IxvoTran.Charting.HeatmapLayout.Smooth
					};
					break;
				default:
					plotRenderer = new IxvoTran.Charting.LineRenderer(chartSeries);
					break;
				}

				// LineMarks adds no line renderer, so only the marker renderer below draws it and
				// the series show as marks alone.
				if (this.type != ChartType.LineMarks && plotRenderer != null)
					chartPlot.SeriesRenderers.Add(plotRenderer);

				switch (this.type)
				{
					case ChartType.LineMarks:
					case ChartType.LineWithMarks:
					case ChartType.LineWithMarksStacked:
					case ChartType.LineWithMarksStacked100Percent:
					case ChartType.SmoothLineWithMarks:
					case ChartType.SmoothLineWithMarksStacked:
					case ChartType.SmoothLineWithMarksStacked100Percent:
					case ChartType.ScatterWithMarks:
					case ChartType.ScatterWithLinesAndMarks:
					case ChartType.ScatterWithSmoothLinesAndMarks:
						{
							// Marker types add a scatter renderer on top of the line or curve
							// renderer. The chart's MarkShape sets the marker shape, and a circle
							// is used when MarkShape is null.
							var scatter = new IxvoTran.Charting.ScatterRenderer(chartSeries);

							if (this.markShape != null)
								scatter.Shape = this.GetChartMarkShape(this.markShape.Value);
							else
								scatter.Shape = IxvoTran.Charting.ScatterType.Circle;

							chartPlot.SeriesRenderers.Add(scatter);
						}
						break;
				}
			}
			else if (chartIsCircular)
			{
				// Pie and donut charts use a polar plot with one pie renderer. Its series is
				// assigned after the data is built, because the renderer is created without one.
				chartPlot = new IxvoTran.Charting.PolarPlot();

				var renderer = new IxvoTran.Charting.PieRenderer(null)
				{
					Doughnut = this.type == ChartType.Donut || this.type == ChartType.DonutExploded,
                };

				chartPlot.SeriesRenderers.Add(renderer);
			}
			else if (chartIsRadar)
			{
				// The radar grid starts at -90 degrees, so the first axis points up. Filled radar
				// types draw their area at 25% opacity, and the others draw no area.
				chartPlot = new IxvoTran.Charting.RadarPlot()
				{
					GridType = IxvoTran.Charting.RadarGridType.Radar,
					StartAngle = -90,
				};

				var radarRenderer = new IxvoTran.Charting.RadarRenderer(chartSeries);
				if (this.type == ChartType.RadarFilled || this.type == ChartType.RadarFilledWithLines)
                {
					radarRenderer.AreaOpacity = 0.25;
                }
                else
                {
					radarRenderer.AreaOpacity = 0;
                }
					
				// RadarWithMarks skips the line renderer and keeps only markers.
				// RadarWithLinesAndMarks gets both.
				if (this.type != ChartType.RadarWithMarks)
					chartPlot.SeriesRenderers.Add(radarRenderer);

				if (this.type == ChartType.RadarWithMarks ||
					this.type == ChartType.RadarWithLinesAndMarks)
				{
					var radarScatter = new IxvoTran.Charting.RadarScatterRenderer(chartSeries);

					if (this.markShape != null)
						radarScatter.Shape = this.GetChartMarkShape(this.markShape.Value);
					else
						radarScatter.Shape = IxvoTran.Charting.ScatterType.Circle;

					chartPlot.SeriesRenderers.Add(radarScatter);
				}
			}
			else if (this.type == ChartType.Funnel)
			{
				// Funnel and tower charts use a Plot2D without axis renderers. xAxis and yAxis
				// stay null, so the axis setup further down is skipped for them.
				chartPlot = new IxvoTran.Charting.Plot2D();
				var funnelRenderer = new IxvoTran.Charting.FunnelRenderer(null)
				{
					SegmentSpacing = 2,
					StemWidth = 0.2f,
                };

				chartPlot.SeriesRenderers.Add(funnelRenderer);
			}
			else if (this.type == ChartType.Tower)
			{
				chartPlot = new IxvoTran.Charting.Plot2D();
				// The tower renderer takes separate left and right series. They are built from the
				// data further down.
				var towerRenderer = new IxvoTran.Charting.TowerRenderer(null, null)
				{
					Layout = IxvoTran.Charting.TowerLayout.Interleave,
                    SegmentShape = IxvoTran.Charting.TowerSegmentShape.Rectangle,
                    SeriesPadding = 4,
                    Margins = new IxvoTran.Charting.Margins(10, 10, 10, 10)
                };

				chartPlot.SeriesRenderers.Add(towerRenderer);
			}

			// A type not handled by any branch leaves no plot. The method then returns null
			// without building the rest.
			if (chartPlot == null)
				return null;

			if (this.plotFill != null)
				chartPlot.Background = this.plotFill;

			if (this.plotBorderColor != null)
				chartPlot.BorderStroke = new IxvoTran.Drawing.SolidBrush(this.plotBorderColor.Value);
			// With no plot border size set, the border is drawn 1 pixel thick.
			if (this.plotBorderSize != null)
				chartPlot.BorderStrokeThickness = ApplyMeasure(this.plotBorderSize, context);
            else
                chartPlot.BorderStrokeThickness = 1;

			if (this.plotBorderStyle != null)
				chartPlot.BorderStrokeDashStyle = this.plotBorderStyle.Value;

			chartPanel.Children.Add(chartPlot);

			// The 100% stacked types. Their values are rescaled to percentages of each category's
			// total, and AdjustBounds uses the exact range and a percent format for them.
			bool rightToLeftValues = this.type == ChartType.ColumnStacked100Percent ||
				this.type == ChartType.BarStacked100Percent ||
				this.type == ChartType.LineStacked100Percent ||
				this.type == ChartType.LineWithMarksStacked100Percent ||
				this.type == ChartType.SmoothLineStacked100Percent ||
				this.type == ChartType.SmoothLineWithMarksStacked100Percent ||
				this.type == ChartType.AreaStacked100Percent ||
				this.type == ChartType.SmoothAreaStacked100Percent;

			// Calculate total for each category.
			int count = 0;
			// totalPos is null for types that do not stack values. The percentage scaling and the
			// stacked range code run only when isStackedValues is true, and those are the only
			// places that read it.
			double[] totalPos = null;
			double[] totalNeg = null;
			if (isStackedValues)
			{
				foreach (double[] sd in seriesData)
				{
					if (sd == null)
						continue;
					count = Math.Max(count, sd.Length);
				}

				// count is the longest series, so the totals cover every category index. totalPos
				// adds absolute values and totalNeg adds only negatives. Example: values 3 and -1
				// in one category give totalPos 4 and totalNeg -1, so the positive sum is totalPos
				// + totalNeg = 3.
				totalPos = new double[count];
				totalNeg = new double[count];

				foreach (double[] sd in seriesData)
				{
					if (sd == null)
						continue;
					for (int i = 0; i < sd.Length; ++i)
					{
						totalPos[i] += Math.Abs(sd[i]);
						if (sd[i] < 0)
							totalNeg[i] += sd[i];
					}
				}
			}

			// All line and smooth-line types. Combined with isStackedValues, this picks out the
			// stacked line types, whose values are turned into running sums before drawing.
			bool stackedLineType =
				   this.type == ChartType.Line
				|| this.type == ChartType.LineMarks
				|| this.type == ChartType.LineWithMarks
				|| this.type == ChartType.LineStacked
				|| this.type == ChartType.LineStacked100Percent
				|| this.type == ChartType.LineWithMarksStacked
				|| this.type == ChartType.LineWithMarksStacked100Percent
				|| this.type == ChartType.SmoothLine
				|| this.type == ChartType.SmoothLineStacked
				|| this.type == ChartType.SmoothLineStacked100Percent
				|| this.type == ChartType.SmoothLineWithMarks
				|| this.type == ChartType.SmoothLineWithMarksStacked
				|| this.type == ChartType.SmoothLineWithMarksStacked100Percent;

			// Each series is replaced by its running total across series. The length of the first
			// series limits which categories are summed. Example: A = [2, 4] and B = [3, 1] make B
			// = [5, 5]. This happens after totalPos was computed from the raw values.
			if (stackedLineType && isStackedValues && seriesData.Length > 0 && seriesData[0] != null)
			{
				double[] total = new double[seriesData[0].Length];
				foreach (var cellValues in seriesData)
				{
					if (cellValues == null)
						continue;
					for (int i = 0; i < cellValues.Length && i < total.Length; ++i)
					{
						cellValues[i] += total[i];
						total[i] = cellValues[i];
					}
				}
			}

			// Scale series values.
			if (rightToLeftValues)
			{
				const double oneHundredPercent = 100.0;

				// For each category, every series value is multiplied by 100 / totalPos.
				// Categories whose total is within Epsilon of 0 stay unchanged, which avoids
				// dividing by zero. Example: 3 and -1 become 75 and -25.
				for (int i = 0; i < totalPos.Length; ++i)
				{
					var posAmount = totalPos[i];

					if (Math.Abs(posAmount) >= NumberUtilities.Epsilon)
					{
						double factor = oneHundredPercent / posAmount;

						foreach (var item in seriesData)
						{
							if (item != null && item.Length > i)
								item[i] = item[i] * factor;
						}
					}
				}

				for (int i = 0; i < totalNeg.Length; ++i)
				{
					// The negative total uses the same factor, and is set to 0 for a zero total.
					// Then every positive total becomes exactly 100. In the example, totalNeg
					// becomes -25 and the range maximum becomes 100 - 25 = 75.
					totalNeg[i] = totalNeg[i] * (NumberUtilities.IsZero(totalPos[i]) ? 0 : (oneHundredPercent / totalPos[i]));
				}

				for (int i = 0; i < totalPos.Length; ++i)
				{
					totalPos[i] = oneHundredPercent;
				}
           }

			// Add series to plot.
			chartSeries.Clear();
			// Pie and donut charts show only the first series. An exploded chart detaches every
			// slice by listing all slice indexes and using a detach offset of 10.
			if (chartIsCircular)
			{
				var renderer = chartPlot.SeriesRenderers[0] as IxvoTran.Charting.PieRenderer;
				if (renderer != null)
				{
					if(seriesData.Length > 0 && seriesData[0] != null)
					{
						var serie = new IxvoTran.Charting.PieSeries(seriesData[0], null, null);
						if (seriesNames != null)
							serie.Title = seriesNames[0];
						if (this.type == ChartType.PieExploded || this.type == ChartType.DonutExploded)
						{
							int[] explodedSet = new int[seriesData[0].Length];
							for (int i = 0; i < explodedSet.Length; i++)
								explodedSet[i] = i;
							serie.DetachedSlices = explodedSet;
							renderer.DetachOffset = 10;
						}
						renderer.Series = serie;
					}
				}
			}
			else if (this.type == ChartType.Funnel)
			{
				var renderer = chartPlot.SeriesRenderers[0] as IxvoTran.Charting.FunnelRenderer;
				if (renderer != null)
				{
					if (seriesData.Length > 0 && seriesData[0] != null && seriesData[0].Length > 0)
					{
						// A funnel also shows only the first series, with the categories used both
						// as inner and top labels.
						var serie = new IxvoTran.Charting.BarSeries(
							seriesData[0], categories, categories, null);
						if (seriesNames != null)
							serie.Title = seriesNames[0];

						renderer.Series = serie;
					}
				}
			}
			else if (this.type == ChartType.Tower)
			{
				var renderer = chartPlot.SeriesRenderers[0] as IxvoTran.Charting.TowerRenderer;
				if (renderer != null)
				{
					var leftEvents = new List<IxvoTran.Charting.ChartEvent>();
					var rightEvents = new List<IxvoTran.Charting.ChartEvent>();

					// GROUPED
					if (seriesData.Length >= 4 && seriesData[0] != null &&
						seriesData[1] != null && seriesData[2] != null && seriesData[3] != null)
					{
						// Grouped tower mode needs four non-null series: x, y, radius, and a group
						// number rounded to an integer. A missing y or radius defaults to 1 and a
						// missing group to 0. Group 0 goes to the left series and any other group
						// to the right.
						for (int i = 0; i < seriesData[0].Length; ++i)
						{
							double xVal = seriesData[0][i];
							double yVal = seriesData[1].Length <= i ? 1 : seriesData[1][i];
							double radiusVal = seriesData[2].Length <= i ? 1 : seriesData[2][i];
							int group = seriesData[3].Length <= i ? 0 : (int)Math.Round(seriesData[3][i]);
							string innerLabel = categories != null && i < categories.Length ? categories[i] : null;

							var temp = new IxvoTran.Charting.ChartEvent(xVal, yVal, radiusVal);
							if (!string.IsNullOrEmpty(innerLabel))
								temp.InnerLabel = innerLabel;
							if (group == 0)
								leftEvents.Add(temp);
							else
								rightEvents.Add(temp);
						}
					}
					// UNGROUPED 
					else if (seriesData.Length >= 2 && seriesData[0] != null && seriesData[1] != null)
					{
						// Ungrouped mode puts series 0 on the left at even x positions and series
						// 1 on the right at odd ones. Example: index 2 gives left x 4 and right x
						// 5. Every event has y 1.
						for (int i = 0; i < seriesData[0].Length; ++i)
						{
							double radiusVal = seriesData[0][i];
							string innerLabel = categories != null && i < categories.Length ? categories[i] : null;

							var temp = new IxvoTran.Charting.ChartEvent(2 * i, 1, radiusVal);
							if (!string.IsNullOrEmpty(innerLabel))
								temp.InnerLabel = innerLabel;
							leftEvents.Add(temp);
						}

						for (int i = 0; i < seriesData[1].Length; ++i)
						{
							double radiusVal = seriesData[1][i];
							string innerLabel = categories != null && i < categories.Length ? categories[i] : null;

							var temp = new IxvoTran.Charting.ChartEvent(2 * i + 1, 1, radiusVal);
							if (!string.IsNullOrEmpty(innerLabel))
								temp.InnerLabel = innerLabel;
							rightEvents.Add(temp);
						}
					}

					// With fewer than two names, the default data series names are used for the
					// left and right titles.
					var left = new IxvoTran.Charting.EventSeries(leftEvents)
					{
						Title = seriesNames == null || seriesNames.Length == 0 ? Resources.DefaultDataSeriesName : seriesNames[0]
					};
					var right = new IxvoTran.Charting.EventSeries(rightEvents)
					{
						Title = seriesNames == null || seriesNames.Length <= 1 ? Resources.DefaultDataSeriesName2 : seriesNames[1]
					};

					renderer.LeftSeries = left;
					renderer.RightSeries = right;

					chartSeries.Add(left);
					chartSeries.Add(right);
				}
			}
			else if (isBubble)
			{
				// Series 0 gives bubble x, series 1 gives y, and series 2, if present, gives the
				// size (Z). A point is made only where a y value exists. categoryData is replaced
				// by one array of x values, used later for the category axis range. Indexes
				// without a y keep 0 in that array.
				var points = new List<IxvoTran.Charting.Point3D>();
				categoryData = new double[1][];
				if (seriesData.Length > 0 && seriesData[0] != null && seriesData[0].Length > 0)
				{
					var arr = new double[seriesData[0].Length];
					for (int i = 0; i < seriesData[0].Length; ++i)
					{
						if (seriesData.Length >= 2 && seriesData[1] != null && i < seriesData[1].Length)
						{
							var p = new IxvoTran.Charting.Point3D();
							p.X = seriesData[0][i];
							p.Y = seriesData[1][i];
							if (seriesData.Length > 2 && seriesData[2] != null && i < seriesData[2].Length)
								p.Z = seriesData[2][i];
							arr[i] = seriesData[0][i];
							points.Add(p);
						}
					}
					categoryData[0] = arr;
				}

				var serie = new IxvoTran.Charting.PointSeries3D(points, categories) { Title = Resources.DefaultDataSeriesName }; 
				chartSeries.Add(serie);
			}
			else if (this.type == ChartType.Candlestick)
			{
				if (seriesData.Length > 0 && seriesData[0] != null && seriesData[0].Length > 0)
				{
					// Series 0 to 4 give open, close, low, high and a date serial number. The
					// number of prices follows series 0. Series 1 to 4 are indexed by the same
					// position, so they are expected to be at least as long as series 0.
					var values = new List<IxvoTran.Charting.StockPrice>();
					for (int i = 0; i < seriesData[0].Length; ++i)
					{
						var sp = new IxvoTran.Charting.StockPrice(0, 0, 0, 0);
						if (seriesData.Length > 0)
							sp.Open = seriesData[0][i];
						if (seriesData.Length > 1 && seriesData[1] != null)
							sp.Close = seriesData[1][i];
						if (seriesData.Length > 2 && seriesData[2] != null)
							sp.Low = seriesData[2][i];
						if (seriesData.Length > 3 && seriesData[3] != null)
							sp.High = seriesData[3][i];
						if (seriesData.Length > 4 && seriesData[4] != null)
							sp.Date = new Date(seriesData[4][i]).ToDateTime();
						values.Add(sp);
					}

					var serie = new IxvoTran.Charting.StockPriceSeries(values)
					{
						Title = Resources.DefaultDataSeriesName,
						DateTimeFormat = IxvoTran.Charting.DateTimeFormat.MonthDateTime,
					};
					chartSeries.Add(serie);
				}
			}
			else if (this.type == ChartType.Heatmap)
			{
				if (seriesData.Length > 0 && seriesData[0] != null && seriesData[0].Length > 0)
				{
					// A fourth non-null series switches the heatmap to four dimensions. Missing
					// values in series 1 to 3 default to 0, and categories become inner labels.
					var dim = seriesData.Length >= 4 && seriesData[3] != null ? 4 : 3;

					var points = new List<IxvoTran.Charting.HeatmapPoint>();
					for (int i = 0; i < seriesData[0].Length; ++i)
					{
						var temp = new IxvoTran.Charting.HeatmapPoint(
							seriesData[0][i],
							seriesData.Length > 1 && seriesData[1] != null && seriesData[1].Length > i ? seriesData[1][i] : 0,
							seriesData.Length > 2 && seriesData[2] != null && seriesData[2].Length > i ? seriesData[2][i] : 0,
							dim == 4 && seriesData[3].Length > i ? seriesData[3][i] : 0
							);

						if (categories != null && i < categories.Length)
							temp.InnerLabel = categories[i];

						points.Add(temp);
					}

					var serie = new IxvoTran.Charting.HeatmapSeries(points, dim)
					{
						Title = Resources.DefaultDataSeriesName,
					};

					chartSeries.Add(serie);
				}
			}
			else if (chartIsStacked)
			{
				// Column and bar types get one BarSeries per non-null series. Only the first
				// carries the categories as axis labels. Horizontal bar types use ChartBarSeries,
				// which answers y-axis label requests with these labels.
				for (int j = 0; j < seriesData.Length; ++j)
				{
					if (seriesData[j] == null)
						continue;

					IxvoTran.Charting.BarSeries serie;
					if (chartIsStackedByColumns)
					{
						serie = new IxvoTran.Charting.BarSeries(
							seriesData[j],
							null,
							null,
							j == 0 ? categories : null);
					}
					else
					{
						serie = new ChartBarSeries(
							seriesData[j],
							null,
							null,
							j == 0 ? categories : null);
					}

					if (seriesNames != null)
						serie.Title = seriesNames[j];

					chartSeries.Add(serie);
				}
			}
			else if (chartIsRadar)
			{
				// Radar charts get one axis per data point, up to the longest series, titled with
				// the matching category. The axis title font follows the chart font.
				int maxCount = 0;
				for (int j = 0; j < seriesData.Length; ++j)
				{
					if (seriesData[j] == null)
						continue;

					var serie = new IxvoTran.Charting.SimpleSeries(seriesData[j], null);
					if (seriesNames != null)
						serie.Title = seriesNames[j];

					chartSeries.Add(serie);
					maxCount = Math.Max(seriesData[j].Length, maxCount);
				}

				if (maxCount > 0)
				{
					var radarPlot = chartPlot as IxvoTran.Charting.RadarPlot;
					for (int i = 0; i < maxCount; ++i)
					{
						var axis = new IxvoTran.Charting.Axis();
						if (categories != null && i < categories.Length)
							axis.Title = categories[i];
						radarPlot.Axes.Add(axis);
					}

					radarPlot.AxisOptions.TitleFontName = this.fontName;
					radarPlot.AxisOptions.TitleFontSize = this.ScaleAxisFontSize(this.fontSize, context);
					radarPlot.AxisOptions.TitleFontStyle = fontStyle;
				}
			}
			else if (isScatter)
			{
				for (int j = 0; j < seriesData.Length; ++j)
				{
					if (seriesData[j] == null)
						continue;

					// A null x array, which happens when the x values were missing or non-numeric,
					// plots each point at its index.
					var xs = categoryData[j];
					var points = new List<System.Drawing.PointF>();
					for (int i = 0; i < seriesData[j].Length; ++i)
					{
						points.Add(new System.Drawing.PointF(xs == null ? i : (float)xs[i], (float)seriesData[j][i]));
					}
					var serie = new IxvoTran.Charting.PointSeries(points, j == 0 ? categories : null);

					if (seriesNames != null)
						serie.Title = seriesNames[j];

					chartSeries.Add(serie);
				}
			}
			else
			{
				for (int j = 0; j < seriesData.Length; ++j)
				{
					if (seriesData[j] == null)
						continue;
					// Line and area types plot each value at its index through XYSeries, with
					// categories attached to the first series only.
					var serie = new XYSeries(seriesData[j], j == 0 ? categories : null);
					serie.SupportedLabels = IxvoTran.Charting.LabelKinds.XAxisLabel;
					if (seriesNames != null)
						serie.Title = seriesNames[j];
					chartSeries.Add(serie);
				}
			}
			// Horizontal bar types put categories on the vertical axis and values on the
			// horizontal one, so the axis roles are swapped below.
			bool verti = this.type == ChartType.Bar ||
						 this.type == ChartType.BarStacked ||
						 this.type == ChartType.BarStacked100Percent ||
						 this.type == ChartType.BarOverlayed;

			if (chartLegend != null)
			{
				// Legend font settings that are null fall back to the chart-wide font, and a null
				// legend text color falls back to the chart text color.
				chartLegend.TitleFontName = this.legendFontName ?? this.fontName;
				chartLegend.TitleFontSize = this.ScaleAxisFontSize(this.legendFontSize ?? this.fontSize, context);
				chartLegend.TitleFontStyle = Utilities.GetFontStyle(this.legendFontBold, this.legendFontItalic, this.legendFontUnderline, this.legendFontStrikeout, /* fallback */ this.fontBold, this.fontItalic, this.fontUnderline, this.fontStrikeout);

				// Only the first renderer feeds the legend. For marker types that is the line or
				// curve renderer, and for LineMarks it is the scatter renderer.
				if (chartPlot.SeriesRenderers.Count > 0)
					chartLegend.Content.Add(chartPlot.SeriesRenderers[0]);

				// A funnel with categories lists one legend entry per segment, labeled by the
				// segment's inner label, instead of one per series.
				if (chartIsFunnel && categories != null)
				{
					chartLegend.ShowSeriesElements = true;
					chartLegend.ElementLabelKind = IxvoTran.Charting.LabelKinds.InnerLabel;
				}

				if (this.legendTextColor != null)
					chartLegend.TitleBrush = new IxvoTran.Drawing.SolidBrush(this.legendTextColor.Value);
				else
					chartLegend.TitleBrush = foreBrush;
				if (this.legendFill != null)
					chartLegend.Background = this.legendFill;
				if (this.legendBorderColor != null)
					chartLegend.BorderStroke = new IxvoTran.Drawing.SolidBrush(this.legendBorderColor.Value);
				if (this.legendBorderSize != null)
					chartLegend.BorderStrokeThickness = ApplyMeasure(this.legendBorderSize, context);
				if (this.legendBorderStyle != null)
					chartLegend.BorderStrokeDashStyle = this.legendBorderStyle.Value;
			}

			// hasData is true when any series has at least one value. AdjustBounds runs only with
			// data, so empty charts keep the library's default axis range.
			bool hasData = false;
			foreach (var item in seriesData)
			{
				if (item == null || item.Length == 0)
					continue;
				hasData = true;
				break;
			}
			if (chartIsCircular)
			{
                // Categories become the slice labels of the pie series assigned above.
                var renderer = chartPlot.SeriesRenderers[0] as IxvoTran.Charting.PieRenderer;
                if (renderer != null)
                {
                    var serie = renderer.Series as IxvoTran.Charting.PieSeries;
                    if (serie != null)
						serie.InnerLabels = categories;
                }
            }

			// Find the value range.
			double min = double.MaxValue, max = double.MinValue;
			// Stacked types take the range from the totals: min is the most negative total and max
			// is the positive sum. Bubble, candlestick and heatmap use their built points, and all
			// other types use every raw value.
			if (isStackedValues)
			{
				for (int i = 0; i < totalPos.Length; ++i)
				{
					min = Math.Min(min, totalNeg[i]);
					max = Math.Max(max, totalPos[i] + totalNeg[i]);
				}
			}
			else if (this.type == ChartType.Bubble)
			{
				foreach (var serie in chartSeries)
				{
					foreach (var point in ((IxvoTran.Charting.PointSeries3D)serie).Points)
					{
						min = Math.Min(min, point.Y);
						max = Math.Max(max, point.Y);
					}
				}
			}
			else if (this.type == ChartType.Candlestick)
			{
				foreach (var serie in chartSeries)
				{
					foreach (var price in ((IxvoTran.Charting.StockPriceSeries)serie).Values)
					{
						min = Math.Min(min, price.Low);
						max = Math.Max(max, price.High);
					}
				}
			}
			else if (this.type == ChartType.Heatmap)
			{
				foreach (var serie in chartSeries)
				{
					var heatmap = serie as IxvoTran.Charting.HeatmapSeries;
					if (heatmap == null)
						continue;
					foreach (var point in heatmap.Values)
					{
						min = Math.Min(min, point.Y);
						max = Math.Max(max, point.Y);
					}
				}
			}
			else
			{
				foreach (double[] item in seriesData)
				{
					if (item == null)
						continue;
					foreach (double val in item)
					{
						min = Math.Min(min, val);
						max = Math.Max(max, val);
					}
				}
			}

            if (xAxis != null && yAxis != null)
            {
				// Category and value axes map to x and y, or to y and x for horizontal bars. The
				// value axis still uses the y-axis settings, and the category axis uses the x-axis
				// settings.
				IxvoTran.Charting.Axis categoryAxis = verti ? yAxis : xAxis;
				IxvoTran.Charting.Axis valueAxis = verti ? xAxis : yAxis;
				IxvoTran.Charting.AxisRenderer categoryRenderer = verti ? yAxisRenderer : xAxisRenderer;
				IxvoTran.Charting.AxisRenderer valueRenderer = verti ? xAxisRenderer : yAxisRenderer;

				// Make sure value axis always shows 0.
				if (hasData)
					AdjustBounds(valueAxis, min, max, this.yAxis, rightToLeftValues);

				// Scatter, bubble and heatmap charts have a numeric category axis. Its range is
				// recomputed from the x values, with hasData reset first, and is never treated as
				// 100% stacked.
				if (isScatter || isBubble || this.type == ChartType.Heatmap)
				{
					min = double.MaxValue;
					max = double.MinValue;
					hasData = false;
					if (this.type == ChartType.Heatmap)
					{
						foreach (var serie in chartSeries)
						{
							var heatmap = serie as IxvoTran.Charting.HeatmapSeries;
							if (heatmap == null)
								continue;
							foreach (var point in heatmap.Values)
							{
								min = Math.Min(min, point.X);
								max = Math.Max(max, point.X);
								hasData = true;
							}
						}
					}
					else if (categoryData != null)
					{
						foreach (double[] item in categoryData)
						{
							if (item == null)
								continue;
							foreach (double val in item)
							{
								min = Math.Min(min, val);
								max = Math.Max(max, val);
								hasData = true;
							}
						}
					}

					if (hasData)
						AdjustBounds(categoryAxis, min, max, this.xAxis, false);
				}

                // Axis color always applies. Thickness and dash style apply only when set, and
                // otherwise the renderer's own defaults stay.
                xAxisRenderer.AxisStroke = new IxvoTran.Drawing.SolidBrush(this.axisColor);
				yAxisRenderer.AxisStroke = new IxvoTran.Drawing.SolidBrush(this.axisColor);

                if (this.axisSize != null)
                {
                    xAxisRenderer.AxisStrokeThickness = ApplyMeasure(this.axisSize, context);
                    yAxisRenderer.AxisStrokeThickness = ApplyMeasure(this.axisSize, context);
				}

				if (this.axisStyle != null)
				{
					xAxisRenderer.AxisStrokeDashStyle = this.axisStyle.Value;
                    yAxisRenderer.AxisStrokeDashStyle = this.axisStyle.Value;
                }

				// The axis title is applied only when a title is set. Its font and color fall back
				// to the chart-wide settings.
				if (this.xAxis.Title != null)
				{
					categoryAxis.Title = this.xAxis.Title;
					categoryRenderer.TitleFontName = this.xAxis.TitleFontName ?? this.fontName;
					categoryRenderer.TitleFontSize = ScaleAxisFontSize((float)(this.xAxis.TitleFontSize ?? this.fontSize), context);
					categoryRenderer.TitleFontStyle = Utilities.GetFontStyle(this.xAxis.TitleFontBold, this.xAxis.TitleFontItalic, this.xAxis.TitleFontUnderline, this.xAxis.TitleFontStrikeout, /*fallback*/this.fontBold, this.fontItalic, this.fontUnderline, this.fontStrikeout);
					categoryRenderer.TitleBrush = xAxisTextBrush ?? foreBrush;
				}

				categoryRenderer.LabelBrush = foreBrush;
				if (this.xAxis.ShowMajorTicks)
					categoryRenderer.ShowTicks = true;
				else
					categoryRenderer.ShowTicks = false;

				// On a text category axis, numeric coordinates are hidden. Without categories the
				// ticks are hidden too. With categories, one label per category is shown at
				// interval 1.
				if (!isScatter && !isBubble && this.type != ChartType.Heatmap)
				{
					if (categories == null)
					{
						categoryRenderer.ShowCoordinates = false;
						categoryRenderer.ShowTicks = false;
					}
					else
					{
						categoryRenderer.ShowSeriesLabels = true;
						categoryRenderer.ShowCoordinates = false;
						categoryAxis.Interval = 1;
					}
				}
				if (this.yAxis.Title != null)
				{
					valueAxis.Title = this.yAxis.Title;
					valueRenderer.TitleFontName = this.yAxis.TitleFontName ?? this.fontName;
					valueRenderer.TitleFontSize = ScaleAxisFontSize((float)(this.yAxis.TitleFontSize ?? this.fontSize), context);
					valueRenderer.TitleFontStyle = Utilities.GetFontStyle(this.yAxis.TitleFontBold, this.yAxis.TitleFontItalic, this.yAxis.TitleFontUnderline, this.yAxis.TitleFontStrikeout, /*fallback*/this.fontBold, this.fontItalic, this.fontUnderline, this.fontStrikeout);
					valueRenderer.TitleBrush = yAxisTextBrush ?? foreBrush;
				}
				valueRenderer.LabelBrush = foreBrush;
				if (this.yAxis.ShowMajorTicks)
					valueRenderer.ShowTicks = true;
				else
					valueRenderer.ShowTicks = false;

				// Grid fills are transparent, so only grid lines show. Both axes enabled gives a
				// crossed grid and one axis gives lines in one direction. With neither, GridType
				// is left as it is.
				var plot2d = chartPlot as IxvoTran.Charting.Plot2D;
				if (plot2d != null)
				{
					plot2d.GridLineColor = this.gridLineColor;
					if (this.gridLineSize != null)
						plot2d.GridLineThickness = ApplyMeasure(this.gridLineSize, context);
					if (this.gridLineStyle != null)
						plot2d.GridLineStyle = this.gridLineStyle.Value;

					plot2d.GridColor1 = WinDraw.Color.Transparent;
					plot2d.GridColor2 = WinDraw.Color.Transparent;
					if (this.xAxis.ShowMajorGridLines && this.yAxis.ShowMajorGridLines)
						plot2d.GridType = IxvoTran.Charting.GridType.Crossed;
					else if (this.xAxis.ShowMajorGridLines)
						plot2d.GridType = IxvoTran.Charting.GridType.Vertical;
					else if (this.yAxis.ShowMajorGridLines)
						plot2d.GridType = IxvoTran.Charting.GridType.Horizontal;
				}

				// Tick labels on both axes use the chart-wide font, not the axis title font.
				categoryRenderer.LabelFontName = this.fontName;
				categoryRenderer.LabelFontSize = this.ScaleAxisFontSize(this.fontSize, context);
				categoryRenderer.LabelFontStyle = fontStyle;

				valueRenderer.LabelFontName = this.fontName;
				valueRenderer.LabelFontSize = this.ScaleAxisFontSize(this.fontSize, context);
				valueRenderer.LabelFontStyle = fontStyle;
			}
			else if (chartPlot is IxvoTran.Charting.RadarPlot)
			{
				// Radar axes share one AxisOptions. The value range goes on the radar's default
				// axis, with the y-axis settings.
				var radarPlot = (IxvoTran.Charting.RadarPlot)chartPlot;

				radarPlot.AxisOptions.AxisStroke = new IxvoTran.Drawing.SolidBrush(this.axisColor);
				if (this.axisSize != null)
					radarPlot.AxisOptions.AxisStrokeThickness = ApplyMeasure(this.axisSize, context);
				if (this.axisStyle != null)
					radarPlot.AxisOptions.AxisStrokeDashStyle = this.axisStyle.Value;

				radarPlot.AxisOptions.LabelFontName = this.fontName;
				radarPlot.AxisOptions.LabelFontSize = this.ScaleAxisFontSize(this.fontSize, context);
				radarPlot.AxisOptions.LabelFontStyle = fontStyle;

				if (hasData)
					AdjustBounds(radarPlot.DefaultAxis, min, max, this.yAxis, rightToLeftValues);
			}

			// Theme lists are per series, and each inner list is per point or per series. Data
			// labels use the chart font and text color, then take the legend's font settings where
			// they are set.
			chartTheme.SeriesFills = new List<List<Drawing.Brush>>();
			chartTheme.SeriesStrokes = new List<List<Drawing.Brush>>();
			chartTheme.SeriesStrokeThicknesses = new List<List<double>>();
			chartTheme.DataLabelsFontName = this.fontName;
			chartTheme.DataLabelsFontSize = this.ScaleAxisFontSize(this.fontSize, context);
			chartTheme.DataLabelsFontStyle = fontStyle;
			chartTheme.DataLabelsBrush = foreBrush;
			if (chartLegend != null)
			{
				if (chartLegend.TitleFontName != null)
					chartTheme.DataLabelsFontName = chartLegend.TitleFontName;
				if (chartLegend.TitleFontSize != null)
					chartTheme.DataLabelsFontSize = this.ScaleAxisFontSize(chartLegend.TitleFontSize.Value, context);
				if (chartLegend.TitleFontStyle != null)
					chartTheme.DataLabelsFontStyle = chartLegend.TitleFontStyle.Value;
			}

			// Pie, donut and funnel charts color by point: one fill per point of the first series,
			// spread over the palette with GetColor.
			if (chartIsCircular || this.type == ChartType.Funnel)
			{
				if (seriesData.Length > 0 && seriesData[0] != null)
				{
					var seriesFills = new List<Drawing.Brush>();
					var seriesStrokes = new List<Drawing.Brush>();
					var seriesStrokeThicknesses = new List<double>();

					// A set LineColor and LineSize win. Otherwise a funnel gets white outlines 2
					// pixels wide, and a pie gets transparent outlines 1 pixel wide.
					var lineColor = this.LineColor != null ?
						new IxvoTran.Drawing.SolidBrush(this.LineColor.Value) :
						this.type == ChartType.Funnel ? new IxvoTran.Drawing.SolidBrush(WinDraw.Color.White) : textBrush;
					var lineSize = this.LineSize != null ? ApplyMeasure(this.LineSize, context) : this.type == ChartType.Funnel ? 2 : 1;
					for (int i = 0; i < seriesData[0].Length; ++i)
					{
						seriesFills.Add(new IxvoTran.Drawing.SolidBrush(GetColor(i, seriesData[0].Length)));
						seriesStrokes.Add(lineColor);
						seriesStrokeThicknesses.Add(lineSize);
					}

					chartTheme.SeriesFills.Add(seriesFills);
					chartTheme.SeriesStrokes.Add(seriesStrokes);
					chartTheme.SeriesStrokeThicknesses.Add(seriesStrokeThicknesses);
				}
			}
			else
			{
				// Every other type colors by series. The series' own Fill and LineColor win, and
				// otherwise palette colors are used. RadarFilled always gets a transparent stroke.
				for (int i = 0; i < this.series.Count; ++i)
				{
					var seriesFills = new List<Drawing.Brush>();
					var seriesStrokes = new List<Drawing.Brush>();
					var seriesStrokeThicknesses = new List<double>();

					var serie = series[i];
					if (serie.Fill != null)
						seriesFills.Add(serie.Fill);
					else
						seriesFills.Add(new IxvoTran.Drawing.SolidBrush(GetColor(i, series.Count)));

					if (type == ChartType.RadarFilled)
						seriesStrokes.Add(new IxvoTran.Drawing.SolidBrush(WinDraw.Color.Transparent));
					else
					{
						if (serie.LineColor != null)
							seriesStrokes.Add(new IxvoTran.Drawing.SolidBrush(serie.LineColor.Value));
						else
							seriesStrokes.Add(new IxvoTran.Drawing.SolidBrush(GetColor(i, series.Count)));
					}
					// The series LineSize, or the chart default when null, is converted to whole
					// pixels.
					seriesStrokeThicknesses.Add(ApplyMeasure(serie.LineSize ?? defLineSize, context));

					chartTheme.SeriesFills.Add(seriesFills);
					chartTheme.SeriesStrokes.Add(seriesStrokes);
					chartTheme.SeriesStrokeThicknesses.Add(seriesStrokeThicknesses);
				}

				if (this.type == ChartType.Tower)
				{
					// Don't allow series to share fills.
					while (chartTheme.SeriesFills.Count < 2)
					{
						// A tower always draws a left and a right series. When fewer than two
						// series exist, palette fills with white strokes are added, so the two
						// sides never share one fill list.
						int i = chartTheme.SeriesFills.Count;
						chartTheme.SeriesFills.Add(new List<Drawing.Brush>{ new IxvoTran.Drawing.SolidBrush(GetColor(i, 2)) });
						chartTheme.SeriesStrokes.Add(new List<Drawing.Brush>{ new IxvoTran.Drawing.SolidBrush(WinDraw.Color.White) });
						chartTheme.SeriesStrokeThicknesses.Add(new List<double> { 1 });
					}
				}
			}

			return chart;
		}

		/// <summary>
		/// Returns the size as given, so chart font sizes pass through unchanged to the charting
		/// components.
		/// </summary>
		private double ScaleAxisFontSize(double fontSize, RenderContext context)
		{
			return fontSize;
		}

		/// <summary>
		/// Maps the spreadsheet marker shape to the library's marker type. Rhombus maps to Diamond,
		/// and None and any unlisted value map to no marker.
		/// </summary>
		private IxvoTran.Charting.ScatterType GetChartMarkShape(MarkShape shape)
		{
			switch (shape)
			{
				case Charts.MarkShape.Circle:
					return IxvoTran.Charting.ScatterType.Circle;
				case Charts.MarkShape.Rhombus:
					return IxvoTran.Charting.ScatterType.Diamond;
				case Charts.MarkShape.Square:
					return IxvoTran.Charting.ScatterType.Square;
				case Charts.MarkShape.Triangle:
					return IxvoTran.Charting.ScatterType.Triangle;
				default: //None
					return IxvoTran.Charting.ScatterType.None;
			}
		}

		/// <summary>
		/// Sets an axis range and interval from the data range. The range is widened to include 0,
		/// and explicit minimum and maximum settings override it. A step of 2, 5 or 10 times a
		/// power of ten is chosen, and each unset bound is moved to a step multiple with some
		/// headroom. 100% stacked axes keep the exact bounds and use a percent format.
		/// </summary>
		private static void AdjustBounds(IxvoTran.Charting.Axis axis, double min, double max, AxisSettings settings, bool fullStacked)
		{
			// Clamping to 0 makes the value axis always include zero. An all-positive range starts
			// at 0, and an all-negative range ends at 0.
			if (min > 0)
				min = 0;
			if (max < 0)
				max = 0;

			if (settings.Minimum != null)
				min = settings.Minimum.Value;

			if (settings.Maximum != null)
				max = settings.Maximum.Value;

			// The raw step is the larger absolute bound divided by 5 for small or sign-crossing
			// ranges, and by 10 otherwise. Example: max 47 and min 0 give 4.7. Max 0.37 gives
			// 0.074.
			double mag = Math.Max(max, Math.Abs(min));

			if (mag < 10 || (min < 0 && max > 0))
				mag /= 5;
			else
				mag /= 10;

			mag = Math.Round(mag, 4);

			// The step is normalized into the range 1 to 10 while its power of ten is counted.
			// 0.074 becomes 7.4 with power -2. A step that rounds to zero skips this and ends as
			// 2.
			int power = 0;
			if (Math.Abs(mag) > NumberUtilities.Epsilon)
			{
				if (mag < 1)
				{
					while (mag < 1)
					{
						mag *= 10;
						power--;
					}
				}
				while (mag > 10)
				{
					mag /= 10;
					power++;
				}
			}

			// It then snaps up to 2, 5 or 10 and is scaled back: 4.7 becomes 5, and 7.4 with power
			// -2 becomes 10 × 10^-2 = 0.1.
			if (mag <= 2)
				mag = 2;
			else if (mag <= 5)
				mag = 5;
			else
				mag = 10;

			mag *= Math.Pow(10, power);

			if (settings.Minimum == null)
			{
				if (fullStacked)
				{
					axis.MinValue = min;
				}
				else
				{
					// An unset bound on a normal axis comes from Functions.Ceiling with the chosen
					// step. When that bound lies within a third of a step of the data, it is
					// pushed one more step outward, so the extreme values do not touch the plot
					// edge.
					axis.MinValue = Functions.Ceiling(Math.Abs(min), mag, 0) * Math.Sign(min);
					if (Math.Abs(min - axis.MinValue.Value) < mag / 3)
						axis.MinValue += mag * Math.Sign(axis.MinValue.Value);
				}
			}
			else
			{
				axis.MinValue = settings.Minimum.Value;
			}

			if (settings.Maximum == null)
			{
				if (fullStacked)
				{
					axis.MaxValue = max;
				}
				else
				{
					axis.MaxValue = Functions.Ceiling(max, mag, 0);
					if (Math.Abs(max - axis.MaxValue.Value) < mag / 3)
						axis.MaxValue += mag;
				}
			}
			else
			{
				axis.MaxValue = settings.Maximum.Value;
			}

			// An explicit major unit replaces the computed step, both as the axis interval and for
			// choosing the number format.
			if (settings.MajorUnit == null)
				axis.Interval = mag;
			else
				axis.Interval = settings.MajorUnit.Value;

            double interval = mag;
            if (settings.MajorUnit != null)
                interval = settings.MajorUnit.Value;

            // A fractional interval such as 0.1 gets one decimal place, and an integer interval
            // gets no decimals. 100% stacked axes always use the percent format.
            if (Math.Abs(interval - Math.Floor(interval)) > NumberUtilities.Epsilon) // interval is real number
            {
                if (fullStacked)
                    axis.NumberFormat = @"0%";
                else
                    axis.NumberFormat = @"0.0";
            }
            else
            {
                if (fullStacked)
                    axis.NumberFormat = @"0%";
                else
                    axis.NumberFormat = @"#";
            }
        }

		/// <summary>
		/// Colors past the palette length are blended toward the light gray value 220 by how many
		/// times the palette has wrapped. For example, with 5 palette colors and a total of 12, a
		/// wrapped index has cycle 1 and denominator ceil(12/5) = 3, so a component of 40 becomes
		/// 40 + 180 × 1 / 3 = 100.
		/// </summary>
		private WinDraw.Color GetColor(int index, int totalCount)
		{
			int cycle = index / this.defaultColors.Length;
			WinDraw.Color color = this.defaultColors[index % this.defaultColors.Length];
			if(cycle > 0)
			{
				int denominator = (int)Math.Ceiling(totalCount / (double)this.defaultColors.Length);
				return WinDraw.Color.FromArgb(
					color.R + (220 - color.R) * cycle / denominator,
					color.G + (220 - color.G) * cycle / denominator,
					color.B + (220 - color.B) * cycle / denominator
					);
			}
			return color;
		}

		/// <summary>
		/// Rasterizes the cached tree only when no bitmap is cached. It throws
		/// InvalidOperationException when the tree is missing, so UpdateChartImage must have run
		/// first.
		/// </summary>
		private void InitializeChartImage(WinDraw.Rectangle rect, RenderContext context)
		{
			if (chartImage != null)
				return;

			if (rootComponent == null)
				throw new System.InvalidOperationException();

			chartImage = CreateChartImage(rect, context.ZoomFactor, (float)context.DpiX);
		}

		private WinDraw.Image CreateChartImage(WinDraw.Rectangle rect, float zoomFactor, float dpi)
		{
			// Width and height are at least 1 pixel, so an empty rectangle still gives a valid
			// bitmap.
			int width = System.Math.Max(1, rect.Width);
			int height = System.Math.Max(1, rect.Height);

			var map = new WinDraw.Bitmap(width, height);
			map.SetResolution(dpi, dpi);

			//Create the graphics object to draw to the bitmap.
			using (var graphics = WinDraw.Graphics.FromImage(map))
			{
				// The bitmap is in device pixels, while layout uses unzoomed units. Example: a
				// 300-pixel rectangle at zoom 1.5 is laid out 200 wide and scaled back to 300 when
				// drawn.
				graphics.ScaleTransform(zoomFactor, zoomFactor);
				width = (int)(width / zoomFactor);
				height = (int)(height / zoomFactor);

				//Draw the objects to the bitmap.
				var bounds = new WinDraw.Rectangle(0, 0, width, height);
				graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				var renderContext = new IxvoTran.Charting.RenderContext(new IxvoTran.Charting.RectD(bounds), chartTheme)
				{
					Graphics = new IxvoTran.Drawing.GdiGraphics(graphics)
				};

				// The plot's data ranges are measured before layout and adjusted after it, in this
				// order, on every rasterization. Measure and Arrange of the tree run only when
				// needUpdateChart is set.
				if (chartPlot != null)
				{
					chartPlot.StartMeasureData(renderContext);
					chartPlot.MeasureDataRanges(renderContext);
				}

				if (needUpdateChart)
				{
					rootComponent.Measure(bounds.Width, bounds.Height, renderContext);
					rootComponent.Arrange(0, 0, bounds.Width, bounds.Height, renderContext);
					needUpdateChart = false;
				}

				if (chartPlot != null)
					chartPlot.AdjustDataRanges(renderContext);
				if (rootComponent.Visibility == IxvoTran.Charting.Components.Visibility.Visible)
					rootComponent.Draw(renderContext);
			}

			return map;
		}

		/// <summary>
		/// The printing counterpart of CreateChartImage. It translates to the rectangle's corner
		/// and lays out in the rectangle's own units with no zoom. It always measures and arranges,
		/// because the tree it gets is built fresh.
		/// </summary>
		private void DrawChart(IxvoTran.Drawing.IGraphics graphics, WinDraw.Rectangle rect, IxvoTran.Charting.Components.SimplePanel root, IxvoTran.Charting.Plot chartPlot, IxvoTran.Charting.Theme chartTheme)
		{
			graphics.TranslateTransform(
				rect.Left,
				rect.Top);

			int width = System.Math.Max(1, rect.Width);
			int height = System.Math.Max(1, rect.Height);

			//Draw the objects to the bitmap.
			var bounds = new WinDraw.Rectangle(0, 0, width, height);
			graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			var renderContext = new IxvoTran.Charting.RenderContext(new IxvoTran.Charting.RectD(bounds), chartTheme)
			{
				Graphics = graphics
			};

			if (chartPlot != null)
			{
				chartPlot.StartMeasureData(renderContext);
				chartPlot.MeasureDataRanges(renderContext);
			}

			root.Measure(bounds.Width, bounds.Height, renderContext);
			root.Arrange(0, 0, bounds.Width, bounds.Height, renderContext);

			if (chartPlot != null)
				chartPlot.AdjustDataRanges(renderContext);
			root.Draw(renderContext);
		}

		/// <summary>
		/// Converts a Measure to pixels using the given context and rounds to the nearest whole
		/// pixel.
		/// </summary>
		private int ApplyMeasure(Measure measure, object context)
		{
			return (int)System.Math.Round(measure.ConvertTo(MeasureUnit.Pixel, context).Amount);
		}

		/// <summary>
		/// A chart with no explicit size is 225 by 150 points.
		/// </summary>
		internal override Measure GetActualWidth()
		{
			Measure width = base.GetActualWidth();
			if (width != null)
				return width;
			else
				return new Measure(225d, MeasureUnit.Point);
		}

		internal override Measure GetActualHeight()
		{
			Measure height = base.GetActualHeight();
			if (height != null)
				return height;
			else
				return new Measure(150d, MeasureUnit.Point);
		}

		/// <summary>
		/// The public overload reads data in the workbook locale.
		/// </summary>
		public bool SetDataSource(string data, PlotBy plotBy, bool? firstColumnAsLabel, bool? firstRowAsLabel)
		{
			return this.SetDataSource(data, plotBy, firstColumnAsLabel, firstRowAsLabel, isCultureInvariant: false);
		}

		/// <summary>
		/// Replaces all series by splitting one range into series. data can be a formula or a
		/// literal reference. Returns false when no valid range results. An empty range or an
		/// unknown sheet clears every series and still returns true.
		/// </summary>
		internal bool SetDataSource(string data, PlotBy plotBy, bool? firstColumnAsLabel, bool? firstRowAsLabel, bool isCultureInvariant)
		{
            var worksheet = Worksheet;
			var workbook = worksheet.Workbook;
			// special handling: we need to make sure that the cultureInfo is InvariantCulture
			var cultureInfo = isCultureInvariant ? CultureInfo.InvariantCulture : workbook.Locale;

			object exprValue = null;
			// Text that forms an expression is evaluated against the chart's worksheet. Any other
			// text is parsed as a plain value, and a text result is then read as a cell reference.
			var refExpr = Utilities.CreateExpression(data, cultureInfo);
			if (refExpr != null)
			{
				var context = new EvaluationContext(workbook);
				context.Prepare(worksheet, 0, 0);
				exprValue = refExpr.EvaluateRaw(context);
			}
			else
			{
				exprValue = ValueParser.Parse(data, cultureInfo);
			}

			CellRef range = null;
			if (exprValue is Text)
				range = new CellRef(((Text)exprValue).Value);
			else if (exprValue is Reference)
				range = ((Reference)exprValue).Value;

			if (range == null || !range.IsValid)
				return false;

			// A range without a sheet name refers to the chart's own worksheet.
			string refSheet = string.IsNullOrEmpty(range.SheetRef) ? worksheet.Name : range.SheetRef;
			var refWorksheet = workbook.Worksheets[refSheet];

			if (range.Width == 0 || range.Height == 0 || refWorksheet == null)
			{
				this.series.Clear();
				InvalidateChart();
				Invalidate();
				return true;
			}

			// Get union of source range and header range.
			var chartRange = new CellRef(range.Left, range.Top, range.Left, range.Bottom, refSheet);
			// chartRange is the first column of the range and labelsRange is the first row. They
			// are the cells tested for header content, and they give the label ranges.
			var labelsRange = new CellRef(range.Left, range.Top, range.Right, range.Top, refSheet);

			// Scatter-with-lines and bubble charts have no name and value pairs. Plotted by row,
			// they always treat both the first row and the first column as labels.
			bool hasNamesAndValues = this.type != ChartType.ScatterWithLines &&
									 this.type != ChartType.ScatterWithLinesAndMarks &&
									 this.type != ChartType.ScatterWithSmoothLines &&
									 this.type != ChartType.ScatterWithSmoothLinesAndMarks &&
									 this.type != ChartType.Bubble;

			// Check if first column of chart data contains category data.
			bool takeFirstColumnAsLabel = false;
			// When the caller does not decide, the first column counts as labels when none of its
			// stored cells is numeric. A single number turns it into data. The first row is tested
			// the same way for series names.
			if (hasNamesAndValues || plotBy == PlotBy.Column)
			{
				if (firstColumnAsLabel != null)
				{
					takeFirstColumnAsLabel = firstColumnAsLabel.Value;
				}
				else
				{
					bool hasNumeric = false;
					// Check only the first column.
					for (int i = chartRange.Top; i <= chartRange.Bottom; ++i)
					{
						var cell = refWorksheet.Cells[range.Left, i];
						if (cell.CellStorage != null && cell.CellStorage.Value is Numeric)
						{
							hasNumeric = true;
							break;
						}
					}
					if (!hasNumeric)
						takeFirstColumnAsLabel = true;
				}
			}
			else
			{
				takeFirstColumnAsLabel = true;
			}

			// Check if first row of chart data contains series names.
			bool takeFirstRowAsLabel = false;
			if (hasNamesAndValues || plotBy == PlotBy.Column)
			{
				if (firstRowAsLabel != null)
				{
					takeFirstRowAsLabel = firstRowAsLabel.Value;
				}
				else
				{
					bool hasNumeric = false;
					// Check only the first row.
					for (int i = labelsRange.Left; i <= labelsRange.Right; ++i)
					{
						var cell = refWorksheet.Cells[i, range.Top];
						if (cell.CellStorage != null && cell.CellStorage.Value is Numeric)
						{
							hasNumeric = true;
							break;
						}
					}
					if (!hasNumeric)
						takeFirstRowAsLabel = true;
				}
			}
			else
			{
				takeFirstRowAsLabel = true;
			}

			// All series changes run inside one composite workbook operation, so the clear and all
			// additions form one unit.
			using (workbook.StartCompositeOperation())
			{
				this.series.Clear();

				// By column, each data column becomes a series. Example: A1:C4 with a text header
				// row and a text first column gives series for B and C, with labels A2:A4, values
				// B2:B4 and C2:C4, and names from B1 and C1.
				if (plotBy == PlotBy.Column)
				{
					// Break column range to series.
					for (int i = range.Left + (takeFirstColumnAsLabel ? 1 : 0); i <= range.Right; ++i)
					{
						var serie = this.series.Add();
						if (takeFirstColumnAsLabel)
							serie.Labels = CreateRange(chartRange.Left, chartRange.Top + (takeFirstRowAsLabel ? 1 : 0), chartRange.Right, chartRange.Bottom, refSheet);
						serie.Values = CreateRange(i, range.Top + (takeFirstRowAsLabel ? 1 : 0), i, range.Bottom, refSheet);
						if (takeFirstRowAsLabel)
							serie.Name = CreateRange(i, range.Top, i, range.Top, refSheet);
					}
				}
				else //PlotBy.Row
				{
					// Break row range to series.
					for (int i = range.Top + (takeFirstRowAsLabel ? 1 : 0); i <= range.Bottom; ++i)
					{
						// By row, each data row becomes a series. With the same A1:C4 example, the
						// rows 2 to 4 become series with labels B1:C1, values such as B2:C2, and
						// names from A2, A3 and A4.
						var serie = this.series.Add();
						if (takeFirstRowAsLabel)
							serie.Labels = CreateRange(labelsRange.Left + (takeFirstColumnAsLabel ? 1 : 0), labelsRange.Top, labelsRange.Right, labelsRange.Bottom, refSheet);
						serie.Values = CreateRange(range.Left + (takeFirstColumnAsLabel ? 1 : 0), i, range.Right, i, refSheet);
						if (takeFirstColumnAsLabel)
							serie.Name = CreateRange(range.Left, i, range.Left, i, refSheet);
					}
				}
			}

			InvalidateChart();
			Invalidate();
			return true;
		}

		/// <summary>
		/// Formats a range with an escaped sheet name, column letters and 1-based rows, using the
		/// single-cell resource format when the range is one cell.
		/// </summary>
		private string CreateRange(int left, int top, int right, int bottom, string sheet)
		{
			if (left == right)
			{
				if (top == bottom)
				{
					return string.Format(Resources.ChartCell, Utilities.EscapeSheetName(sheet), CellIndex.GetColumnLetter(left), top + 1);
				}
			}
			return string.Format(Resources.ChartRange, Utilities.EscapeSheetName(sheet), CellIndex.GetColumnLetter(left), top + 1, CellIndex.GetColumnLetter(right), bottom + 1);
		}

		/// <summary>
		/// Disposes the cached bitmap and clears the field, so the next Draw renders a new one.
		/// </summary>
		private void InvalidateChartImage()
		{
			if (chartImage != null)
			{
				chartImage.Dispose();
				chartImage = null;
			}
		}

		/// <summary>
		/// Draws the chart and returns the resulting image.
		/// </summary>
		internal WinDraw.Image GetImage()
		{
			// The image is made at the chart's actual size with a default render context. It goes
			// into a local variable, so the cached on-screen bitmap is left unchanged.
			var context = new RenderContext();
			this.UpdateChartImage(context);

            using (var measurer = new WorksheetMeasurer(this.Worksheet, context, zoomFactor: context.ZoomFactor))
			{
				int width = this.ApplyMeasure(GetActualWidth(), context);
				int height = this.ApplyMeasure(GetActualHeight(), context);

				var chartImage = this.CreateChartImage(new WinDraw.Rectangle(0, 0, width, height), context.ZoomFactor, (float)context.DpiX);

                // restore layout
				this.needUpdateChart = true;
				// needUpdateChart was cleared by this off-screen layout, so it is set again. The
				// next on-screen draw then lays out the tree at its own size.
				return chartImage;
			}
		}

		/// <summary>
		/// Drops the cached tree and bitmap and forces a new layout. The next Draw rebuilds
		/// everything from the current data.
		/// </summary>
		internal void InvalidateChart()
		{
			rootComponent = null;
			this.needUpdateChart = true;
			InvalidateChartImage();
		}

		/// <summary>
		/// Each property setter below follows one pattern: return on an unchanged value, store it,
		/// raise OnPropertyChanged with the old and new values, then InvalidateChart. Measure
		/// properties compare with Equals, so equal measures in different instances do not trigger
		/// a rebuild.
		/// </summary>
		public ChartType Type { get => type; set { if (type == value) return; var prev = type; type = value; OnPropertyChanged(nameof(Type), prev, value); InvalidateChart(); } }

		public SeriesCollection Series { get => series; }

		public string DefaultSeriesNameFormat { get => defaultSeriesNameFormat; set { if (value == null) throw new ArgumentNullException(nameof(value)); if (defaultSeriesNameFormat == value) return; var prev = defaultSeriesNameFormat; defaultSeriesNameFormat = value; OnPropertyChanged(nameof(DefaultSeriesNameFormat), prev, value); InvalidateChart(); } }

		/// <summary>
		/// The palette must be non-null and non-empty, because GetColor uses its length as a
		/// divisor and as a modulus.
		/// </summary>
		public WinDraw.Color[] DefaultColors { get => defaultColors; set { if (value == null) throw new ArgumentNullException(nameof(value)); if (value.Length == 0) throw new ArgumentException(nameof(value)); if (defaultColors == value) return; var prev = defaultColors; defaultColors = value; OnPropertyChanged(nameof(DefaultColors), prev, value); InvalidateChart(); } }

		public AxisSettings XAxisSettings { get => xAxis; }

		public AxisSettings YAxisSettings { get => yAxis; }

		public string FontName { get => fontName; set { if (value == null) throw new ArgumentNullException(nameof(value)); if (fontName == value) return; var prev = fontName; fontName = value; OnPropertyChanged(nameof(FontName), prev, value); InvalidateChart(); } }

		public double FontSize { get => fontSize; set { if (fontSize == value) return; var prev = fontSize; fontSize = value; OnPropertyChanged(nameof(FontSize), prev, value); InvalidateChart(); } }

		public bool FontBold { get => fontBold; set { if (fontBold == value) return; var prev = fontBold; fontBold = value; OnPropertyChanged(nameof(FontBold), prev, value); InvalidateChart(); } }

		public bool FontItalic { get => fontItalic; set { if (fontItalic == value) return; var prev = fontItalic; fontItalic = value; OnPropertyChanged(nameof(FontItalic), prev, value); InvalidateChart(); } }

		public bool FontUnderline { get => fontUnderline; set { if (fontUnderline == value) return; var prev = fontUnderline; fontUnderline = value; OnPropertyChanged(nameof(FontUnderline), prev, value); InvalidateChart(); } }

		public bool FontStrikeout { get => fontStrikeout; set { if (fontStrikeout == value) return; var prev = fontStrikeout; fontStrikeout = value; OnPropertyChanged(nameof(FontStrikeout), prev, value); InvalidateChart(); } }

		public Drawing.Brush Fill { get => fill; set { if (fill == value) return; var prev = fill; fill = value; OnPropertyChanged(nameof(Fill), prev, value); InvalidateChart(); } }

		public WinDraw.Color TextColor { get => textColor; set { if (textColor == value) return; var prev = textColor; textColor = value; OnPropertyChanged(nameof(TextColor), prev, value); InvalidateChart(); } }

		public string TitleFontName { get => titleFontName; set { if (titleFontName == value) return; var prev = titleFontName; titleFontName = value; OnPropertyChanged(nameof(TitleFontName), prev, value); InvalidateChart(); } }

		public double? TitleFontSize { get => titleFontSize; set { if (titleFontSize == value) return; var prev = titleFontSize; titleFontSize = value; OnPropertyChanged(nameof(TitleFontSize), prev, value); InvalidateChart(); } }

		public bool? TitleFontBold { get => titleFontBold; set { if (titleFontBold == value) return; var prev = titleFontBold; titleFontBold = value; OnPropertyChanged(nameof(TitleFontBold), prev, value); InvalidateChart(); } }

		public bool? TitleFontItalic { get => titleFontItalic; set { if (titleFontItalic == value) return; var prev = titleFontItalic; titleFontItalic = value; OnPropertyChanged(nameof(TitleFontItalic), prev, value); InvalidateChart(); } }

		public bool? TitleFontUnderline { get => titleFontUnderline; set { if (titleFontUnderline == value) return; var prev = titleFontUnderline; titleFontUnderline = value; OnPropertyChanged(nameof(TitleFontUnderline), prev, value); InvalidateChart(); } }

		public bool? TitleFontStrikeout { get => titleFontStrikeout; set { if (titleFontStrikeout == value) return; var prev = titleFontStrikeout; titleFontStrikeout = value; OnPropertyChanged(nameof(TitleFontStrikeout), prev, value); InvalidateChart(); } }

		public WinDraw.Color? TitleTextColor { get => titleTextColor; set { if (titleTextColor == value) return; var prev = titleTextColor; titleTextColor = value; OnPropertyChanged(nameof(TitleTextColor), prev, value); InvalidateChart(); } }

		public Drawing.Brush PlotFill { get => plotFill; set { if (plotFill == value) return; var prev = plotFill; plotFill = value; OnPropertyChanged(nameof(PlotFill), prev, value); InvalidateChart(); } }

		public WinDraw.Color? PlotBorderColor { get => plotBorderColor; set { if (plotBorderColor == value) return; var prev = plotBorderColor; plotBorderColor = value; OnPropertyChanged(nameof(PlotBorderColor), prev, value); InvalidateChart(); } }

		public Measure PlotBorderSize { get => plotBorderSize; set { if (Equals(plotBorderSize, value)) return; var prev = plotBorderSize; plotBorderSize = value; OnPropertyChanged(nameof(PlotBorderSize), prev, value); InvalidateChart(); } }

		public WinDraw.Drawing2D.DashStyle? PlotBorderStyle { get => plotBorderStyle; set { if (plotBorderStyle == value) return; var prev = plotBorderStyle; plotBorderStyle = value; OnPropertyChanged(nameof(PlotBorderStyle), prev, value); InvalidateChart(); } }

		public bool ShowLegend { get => showLegend; set { if (showLegend == value) return; var prev = showLegend; showLegend = value; OnPropertyChanged(nameof(ShowLegend), prev, value); InvalidateChart(); } }

		public LegendPosition LegendPosition { get => legendPosition; set { if (legendPosition == value) return; var prev = legendPosition; legendPosition = value; OnPropertyChanged(nameof(LegendPosition), prev, value); InvalidateChart(); } }

		public string LegendFontName { get => legendFontName; set { if (legendFontName == value) return; var prev = legendFontName; legendFontName = value; OnPropertyChanged(nameof(LegendFontName), prev, value); InvalidateChart(); } }

		public double? LegendFontSize { get => legendFontSize; set { if (legendFontSize == value) return; var prev = legendFontSize; legendFontSize = value; OnPropertyChanged(nameof(LegendFontSize), prev, value); InvalidateChart(); } }

		public bool? LegendFontBold { get => legendFontBold; set { if (legendFontBold == value) return; var prev = legendFontBold; legendFontBold = value; OnPropertyChanged(nameof(LegendFontBold), prev, value); InvalidateChart(); } }

		public bool? LegendFontItalic { get => legendFontItalic; set { if (legendFontItalic == value) return; var prev = legendFontItalic; legendFontItalic = value; OnPropertyChanged(nameof(LegendFontItalic), prev, value); InvalidateChart(); } }

		public bool? LegendFontUnderline { get => legendFontUnderline; set { if (legendFontUnderline == value) return; var prev = legendFontUnderline; legendFontUnderline = value; OnPropertyChanged(nameof(LegendFontUnderline), prev, value); InvalidateChart(); } }

		public bool? LegendFontStrikeout { get => legendFontStrikeout; set { if (legendFontStrikeout == value) return; var prev = legendFontStrikeout; legendFontStrikeout = value; OnPropertyChanged(nameof(LegendFontStrikeout), prev, value); InvalidateChart(); } }

		public WinDraw.Color? LegendTextColor { get => legendTextColor; set { if (legendTextColor == value) return; var prev = legendTextColor; legendTextColor = value; OnPropertyChanged(nameof(LegendTextColor), prev, value); InvalidateChart(); } }

		public Drawing.Brush LegendFill { get => legendFill; set { if (legendFill == value) return; var prev = legendFill; legendFill = value; OnPropertyChanged(nameof(LegendFill), prev, value); InvalidateChart(); } }

		public WinDraw.Color? LegendBorderColor { get => legendBorderColor; set { if (legendBorderColor == value) return; var prev = legendBorderColor; legendBorderColor = value; OnPropertyChanged(nameof(LegendBorderColor), prev, value); InvalidateChart(); } }

		public Measure LegendBorderSize { get => legendBorderSize; set { if (Equals(legendBorderSize, value)) return; var prev = legendBorderSize; legendBorderSize = value; OnPropertyChanged(nameof(LegendBorderSize), prev, value); InvalidateChart(); } }

		public WinDraw.Drawing2D.DashStyle? LegendBorderStyle { get => legendBorderStyle; set { if (legendBorderStyle == value) return; var prev = legendBorderStyle; legendBorderStyle = value; OnPropertyChanged(nameof(LegendBorderStyle), prev, value); InvalidateChart(); } }

		public int? LegendLanes { get => legendLanes; set { if (legendLanes == value) return; var prev = legendLanes; legendLanes = value; OnPropertyChanged(nameof(LegendLanes), prev, value); InvalidateChart(); } }

		public WinDraw.Color GridLineColor { get => gridLineColor; set { if (gridLineColor == value) return; var prev = gridLineColor; gridLineColor = value; OnPropertyChanged(nameof(GridLineColor), prev, value); InvalidateChart(); } }

		public Measure GridLineSize { get => gridLineSize; set { if (Equals(gridLineSize, value)) return; var prev = gridLineSize; gridLineSize = value; OnPropertyChanged(nameof(GridLineSize), prev, value); InvalidateChart(); } }

		public WinDraw.Drawing2D.DashStyle? GridLineStyle { get => gridLineStyle; set { if (gridLineStyle == value) return; var prev = gridLineStyle; gridLineStyle = value; OnPropertyChanged(nameof(GridLineStyle), prev, value); InvalidateChart(); } }

		public WinDraw.Color AxisColor { get => axisColor; set { if (axisColor == value) return; var prev = axisColor; axisColor = value; OnPropertyChanged(nameof(AxisColor), prev, value); InvalidateChart(); } }

		public Measure AxisSize { get => axisSize; set { if (Equals(axisSize, value)) return; var prev = axisSize; axisSize = value; OnPropertyChanged(nameof(AxisSize), prev, value); InvalidateChart(); } }

		public WinDraw.Drawing2D.DashStyle? AxisStyle { get => axisStyle; set { if (axisStyle == value) return; var prev = axisStyle; axisStyle = value; OnPropertyChanged(nameof(AxisStyle), prev, value); InvalidateChart(); } }

		public Measure DefaultLineSize { get => defLineSize; set { if (Equals(defLineSize, value)) return; var prev = defLineSize; defLineSize = value; OnPropertyChanged(nameof(DefaultLineSize), prev, value); InvalidateChart(); } }

		public MarkShape? MarkShape { get => markShape; set { if (markShape == value) return; var prev = markShape; markShape = value; OnPropertyChanged(nameof(MarkShape), prev, value); InvalidateChart(); } }

		/// <summary>
		/// A series list change rebuilds the cached chart and asks the host to redraw it.
		/// </summary>
		private void OnSeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			InvalidateChart();
			Invalidate();
		}

		/// <summary>
		/// Background panel that fills its arranged bounds with a drawing brush turned into a GDI
		/// brush, then lets the base component draw its border on top.
		/// </summary>
		private class ChartBackground : IxvoTran.Charting.Components.BorderComponent
		{
			private Drawing.Brush background;

			public override void Draw(IxvoTran.Charting.RenderContext context)
			{
				var bounds = new WinDraw.RectangleF(0, 0, (float)this.ActualWidth, (float)this.ActualHeight);
				using (var brush = this.Background.CreateGdiBrush(bounds))
				{
					context.Graphics.FillRectangle(brush, bounds);
				}

				base.Draw(context);
			}

			public Drawing.Brush Background { get => background; set => background = value; }
		}

		/// <summary>
		/// Series for line and area charts whose x coordinate is the point index, so the values are
		/// spaced evenly along the category axis.
		/// </summary>
		private class XYSeries : IxvoTran.Charting.Series2D
		{
			public XYSeries(IList<double> yValues, IList<string> labels) : base(null, yValues, labels) { }

			/// <summary>
			/// Dimension 0 is x and returns the index. All other dimensions come from the base
			/// series.
			/// </summary>
			public override double GetValue(int index, int dimension)
			{
				if(dimension == 0)
					return index;
				return base.GetValue(index, dimension);
			}

			public override int Size => this.YData.Count;
		}

		/// <summary>
		/// Bar series for horizontal bars, where the categories lie on the vertical axis.
		/// </summary>
		private class ChartBarSeries : IxvoTran.Charting.BarSeries
		{
			public ChartBarSeries(IList<double> values, IList<string> innerLabels, IList<string> topLabels) :base(values, innerLabels, topLabels) {}
			public ChartBarSeries(IList<double> values, IList<string> innerLabels, IList<string> topLabels, IList<string> xAxisLabels) : base(values, innerLabels, topLabels, xAxisLabels) { }

			/// <summary>
			/// A y-axis label request is answered with the x-axis label, because the categories
			/// were passed as x-axis labels.
			/// </summary>
			public override string GetLabel(int index, IxvoTran.Charting.LabelKinds kind)
			{
				if(kind == IxvoTran.Charting.LabelKinds.YAxisLabel)
					return base.GetLabel(index, IxvoTran.Charting.LabelKinds.XAxisLabel);

				return base.GetLabel(index, kind);
			}

			/// <summary>
			/// XAxisLabel is removed from the supported labels, and OuterLabel and YAxisLabel are
			/// added, so category names show on the vertical axis.
			/// </summary>
			public override IxvoTran.Charting.LabelKinds SupportedLabels =>
				(base.SupportedLabels & ~IxvoTran.Charting.LabelKinds.XAxisLabel) |
				IxvoTran.Charting.LabelKinds.OuterLabel |
				IxvoTran.Charting.LabelKinds.YAxisLabel;
		}
	}
}
