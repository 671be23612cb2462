/*
 * Edits a spreadsheet chart in a modal WPF dialog, either a new chart that the public constructors
 * add to the worksheet's drawing or an existing chart. The private constructor stores the chart
 * and its data-source settings in a ChartInfo, applies them through OnChartChanged, and fills the
 * combo boxes from reflected colour and dash-style properties. SetValues and the Handle… methods
 * then copy the chart's current values into the controls. Most control handlers write each change
 * straight into the chart or into the selected series. The selectionUpdateActive flag is raised
 * while code sets controls, so those handlers ignore changes the form makes itself, and closing
 * without OK removes a chart this form added.
 */
using IxvoTran.Common.Wpf;
using IxvoTran.Spreadsheet.Wpf.Charts;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	public partial class ChartForm : Window
	{
		/// <summary>
		/// Chains down with a null data source, PlotBySeries and cell 0,0, so a new chart is added
		/// at the top-left cell of the worksheet's drawing.
		/// </summary>
		public ChartForm(Worksheet worksheet)
			: this(worksheet, null)
		{ }

		/// <summary>
		/// Edits a chart that already exists: it passes no data source and no label flags, and uses
		/// cell 0,0 for the evaluation context.
		/// </summary>
		public ChartForm(IxvoTran.Spreadsheet.Wpf.Charts.Chart chart)
			: this(chart.Worksheet, chart, null, PlotBy.PlotBySeries, 0, 0, null, null)
		{
            // Setting the flag keeps HandleChartLoaded from removing this existing chart when the
            // dialog closes without OK.
            this.isCancelled = true;
		    // The edit title is used only when the localization has the key; otherwise the title
		    // set by Localize in the private constructor stays.
		    if (chart.Worksheet.Workbook.Localization.Exists("EMBeditChart")) {
		    	this.Title = chart.Worksheet.Workbook.Localization["EMBeditChart"];
		    }

			// Show chart tab
			this.tabControl.SelectedIndex = 1;
		}

		/// <summary>
		/// Initialize the form for editing a chart on a <see cref="Worksheet"/>, 
		/// specifying its data source without setting its location and size.
		/// </summary>
		/// <param name="worksheet">The worksheet, where the chart will be inserted.</param>
		/// <param name="dataSource">The range data source of the new chart.</param>
		public ChartForm(Worksheet worksheet, string dataSource)
			: this(worksheet, dataSource, PlotBy.PlotBySeries)
		{ }

		/// <summary>
		/// Initialize the form for editing a chart on a <see cref="Worksheet"/>, 
		/// specifying its data source and plotting condition without setting its location and size.
		/// </summary>
		/// <param name="worksheet">The worksheet, where the chart will be inserted.</param>
		/// <param name="dataSource">The range data source of the new chart.</param>
		/// <param name="plotBy">The plotting condition for the new chart.</param>
		public ChartForm(Worksheet worksheet, string dataSource, PlotBy plotBy)
			: this(worksheet, dataSource, plotBy, 0, 0, null, null)
		{
		}

		/// <summary>
		/// Initialize the form for editing a chart on a <see cref="Worksheet"/>, 
		/// specifying its data source, plotting condition and location.
		/// </summary>
		/// <param name="worksheet">The worksheet, where the chart will be inserted.</param>
		/// <param name="dataSource">The range data source of the new chart.</param>
		/// <param name="plotBy">The plotting condition for the new chart.</param>
		/// <param name="column">The column where the chart will be inserted.</param>
		/// <param name="row">The row where the chart will be inserted.</param>
		/// <param name="firstColumnAsLabel">Indicates whether the first column of the range data source contains the categories in the chart.</param>
		/// <param name="firstRowAsLabel">Indicates whether the first row of the range data source contains the categories in the chart.</param>
		public ChartForm(Worksheet worksheet, string dataSource,
            PlotBy plotBy, int column, int row,
            bool? firstColumnAsLabel, bool? firstRowAsLabel) :
            this(worksheet, worksheet.Drawing.AddChart(column, row),
            dataSource, plotBy, column, row, firstColumnAsLabel, firstRowAsLabel)
        { }

        /// <summary>
        /// Holds the chart being edited and its data-source settings. It is a struct, so it must be
        /// changed through this field; a local copy would not carry changes back.
        /// </summary>
        ChartInfo chartInfo;
        /// <summary>
        /// Evaluation context for the workbook, prepared at the chart's cell and used when a series
        /// name expression is evaluated.
        /// </summary>
        EvaluationContext evalContext;
        Worksheet worksheet;
        /// <summary>
        /// The series that the series-tab controls read from and write to; null when no series is
        /// selected.
        /// </summary>
        Series selectedSeries;
        /// <summary>
        /// When false, a chart that closes without OK is taken off the drawing; only the
        /// existing-chart constructor sets it to true.
        /// </summary>
        private bool isCancelled = false;

        /// <summary>
        /// All public constructors end here. The chart passed in is either one just added by
        /// AddChart or an existing chart, and the dialog owns the removal of an added chart if it
        /// is cancelled.
        /// </summary>
        private ChartForm(Worksheet worksheet, Chart chart,
			string dataSource, PlotBy plotBy, int column, int row,
			bool? firstColAsLabel, bool? firstRowAsLabel
		)
		{
			// InitializeComponent must run first, because every later step uses the named controls
			// it creates.
			InitializeComponent();
			// Cancel and the title bar's close box both end here; only OK keeps a new chart.
			Closed += (s, e) => { if (DialogResult != true) HandleChartLoaded(s, e); };

			this.Name = "ChartForm";

			// localization
			worksheet.Workbook.Localization.Localize(this);

			this.Background = SystemColors.ControlBrush;

			this.worksheet = worksheet;

			// The context is bound to this worksheet's workbook and then prepared at column and
			// row, so expressions evaluate relative to the chart's cell.
			this.evalContext = new EvaluationContext(
				this.worksheet.Workbook);

			this.evalContext.Prepare(this.worksheet, column, row);

			// Location keeps the column and row as a Point, for example column 3 and row 5 become
			// (3, 5).
			this.chartInfo = new ChartInfo
			{
				Chart = chart,
				DataSource = dataSource,
				PlotBy = plotBy,
				Location = new Point(column, row),
				FirstRowAsLabel = firstRowAsLabel,
				FirstColAsLabel = firstColAsLabel,
			};

			// Applies the data source, plot direction and label flags to the chart before the
			// series list is bound, so the list shows the chart's series after these settings.
			OnChartChanged();

			// Raised for the rest of construction, so setting ItemsSource and SelectedIndex below
			// does not fire the handlers that would write default values back into the chart.
			selectionUpdateActive = true;

			// populate comboboxes
			IEnumerable<PropertyInfo> systemColors = typeof(SystemColors)
				.GetProperties()
				.Where(p => p.Name.EndsWith("Brush"));

			// mediaColors lists the Colors properties followed by the SystemColors brush
			// properties. Colors entries hold a Color and SystemColors entries a brush, which is
			// why ToColor handles both kinds.
			IEnumerable<PropertyInfo> mediaColors = typeof(Colors)
				.GetProperties()
				.Union(systemColors);

			// The WpfExtensions properties come first, so index 0 of every nullable list is a
			// WpfExtensions entry. The handlers treat an entry declared by WpfExtensions, or index
			// 0, as meaning no brush.
			IEnumerable<PropertyInfo> nullableColors = typeof(WpfExtensions)
				.GetProperties()
				.Union(mediaColors);

			// The Media.DashStyles properties come before those of WPF's DashStyles. SetLineStyle
			// and the line-style handlers treat index 0 and an entry named Null as meaning no
			// style.
			IEnumerable<PropertyInfo> dashStyles = typeof(Media.DashStyles)
				.GetProperties()
				.Union(typeof(DashStyles)
					.GetProperties());

			// "Default" at index 0 stands for a null MarkShape; every other entry must match a
			// MarkShape member name, because OnChartMarkShapeChanged turns it into a value with
			// Enum.Parse.
			cmbMarkShape.ItemsSource = new string[]
			{
				"Default",
				"Rectangle",
				"RoundedRectangle",
				"Ellipse",
				"Triangle",
				"RotatedRectangle",
				"Hexagon",
				"Pentagon",
				"West",
				"Northeast",
				"East"
            };

			// The chart fill list uses mediaColors and so has no WpfExtensions entry; the chart
			// line colour list does have one.
			cbChartFill.ItemsSource = mediaColors;
			cbChartLineColor.ItemsSource = nullableColors;
			cbChartLineStyle.ItemsSource = dashStyles;

			// These index-0 selections are only starting points; SetValues below replaces them
			// with the chart's actual values.
			cbChartFill.SelectedIndex = 0;
			cbChartLineColor.SelectedIndex = 0;
			cbChartLineStyle.SelectedIndex = 0;

			// At first the list is bound to the chart's own Series collection; UpdateSeriesList
			// later rebinds it to a new list copy each time.
			lstSeries.ItemsSource = chartInfo.Chart.Series;
			cbSeriesFill.ItemsSource = nullableColors;
			cbSeriesLineColor.ItemsSource = nullableColors;
			cbSeriesLineStyle.ItemsSource = dashStyles;
			cbSeriesFill.SelectedIndex = 0;
			cbSeriesLineColor.SelectedIndex = 0;

			cbAxisBrush.ItemsSource = mediaColors;
			cbAxisBrush.SelectedIndex = 0;

			cbLegendPosition.ItemsSource =
				Enum.GetValues(typeof(LegendPosition));

			cbLegendFill.ItemsSource = nullableColors;
			cbLegendLineColor.ItemsSource = nullableColors;
			cbLegendFill.SelectedIndex = 0;
			cbLegendLineColor.SelectedIndex = 0;

			cbGridLineBrush.ItemsSource = mediaColors;
			cbGridLineBrush.SelectedIndex = 0;

			cbPlotFill.ItemsSource = nullableColors;
			cbPlotLineColor.ItemsSource = nullableColors;
			cbPlotLineColor.SelectedIndex = 0;
			cbPlotFill.SelectedIndex = 0;

			// Copies every chart setting into the controls while the flag is still raised, so
			// nothing is written back into the chart.
			SetValues();

			selectionUpdateActive = false;

		}

		/// <summary>
		/// Displays the form as a modal dialog with specified owner window.
		/// </summary>
		/// <param name="owner">The form the will be the dialog's owner.</param>
		/// <returns>A value indicating how the dialog was closed.</returns>
		public Nullable<bool> ShowDialog(Window owner)
		{
			// Setting Owner before ShowDialog centres the dialog on the owner and keeps it above
			// the owner while it is open.
			this.Owner = owner;
			return ShowDialog();
		}

		/// <summary>
		/// Loads all tabs from chartInfo. It is called only while selectionUpdateActive is raised,
		/// so the handlers that fire do not write the displayed values back into the chart.
		/// </summary>
		void SetValues()
		{
			txtDataSource.Text = chartInfo.DataSource;
			rdbPlotBySeries.IsChecked = chartInfo.PlotBy == PlotBy.PlotBySeries;
			rdbPlotBySetPoint.IsChecked = chartInfo.PlotBy == PlotBy.PlotByPoint;
			chkFirstColAsLabel.IsChecked = chartInfo.FirstColAsLabel;
			chkFirstRowAsLabel.IsChecked = chartInfo.FirstRowAsLabel;

            // The ChartType value is read as an int and sorted into fixed number ranges, one per
            // chart family radio button. For example type 12 lies in 10–16, so only rbPie is
            // checked.
            int type = (int)chartInfo.Chart.Type;


            rbAreaStacked100.IsChecked = type >= 0 && type <= 2;
            rbBarStacked100.IsChecked = type >= 3 && type <= 5;
            rbColumnStacked100.IsChecked = type >= 6 && type <= 7;
            rbLineStacked100.IsChecked = type >= 8 && type <= 9;
            rbPie.IsChecked = type >= 10 && type <= 16;
            rbScatter.IsChecked = type >= 17 && type <= 22;
            rbStock.IsChecked = type >= 23 && type <= 25;
            rbBubble.IsChecked = type >= 26 && type <= 28;
            rbRadar.IsChecked = type >= 29 && type <= 33;
            rbSpider.IsChecked = type == 34;
            // Every value above 34 counts as polar. HandleChartTypeChange only fills the subtype
            // list for 35 to 39.
            rbPolar.IsChecked = type > 34;

			// Radar and spider charts swap the captions and tab order of the series values and
			// labels fields.
			EnableBarLineMarkTabControlEntries((bool)rbRadar.IsChecked || (bool)rbSpider.IsChecked);

			// Fills the subtype combo with the group of the current type and selects that type in
			// it.
			HandleChartTypeChange();
			// The marker shape is editable only when the type's string from
			// Utilities.ToProperString contains "line", compared in lower case.
			cmbMarkShape.IsEnabled =
				Utilities.ToProperString(chartInfo.Chart.Type).ToLowerInvariant().Contains("line");

			// A null MarkShape shows as "Default". Any other value is matched through its ToString
			// name, which must equal one of the strings in the list.
			cmbMarkShape.SelectedItem = chartInfo.Chart.MarkShape == null
				? "Default"
				: chartInfo.Chart.MarkShape.ToString();
			txtChartTitle.Text = chartInfo.Chart.Title;

			txtChartDescription.Text = chartInfo.Chart.Description;

            // The font preview shows the chart-level font settings, which have no fallback.
            SetFont(txtChartFont,  chartInfo.Chart.FontName, chartInfo.Chart.FontSize,
               chartInfo.Chart.FontBold,
               chartInfo.Chart.FontItalic, chartInfo.Chart.FontUnderline,
               chartInfo.Chart.FontStrikeout, chartInfo.Chart.TextBrush);

            SetBrush(cbChartFill, chartInfo.Chart.Fill);
            SetBrush(cbChartLineColor, chartInfo.Chart.LineBrush);
            // A null LineSize shows as an empty box, which the size handler reads as "use the
            // current or default size".
            txtChartSize.Text = chartInfo.Chart.LineSize != null
				? chartInfo.Chart.LineSize.ToString() : "";
            SetLineStyle(cbChartLineStyle, chartInfo.Chart.LineStyle);

            // Selects the first series when there is one. With -1 the series fields are disabled
            // and any earlier selectedSeries is kept.
            if (chartInfo.Chart.Series.Count > 0) {
                HandleSeriesSelectionChanged(0);
            } else {
                HandleSeriesSelectionChanged(-1);
            }
			// The axis tab shows the axis picked by the radio buttons, and the legend tab also
			// loads the plot-area and grid-line settings.
			HandleAxesChange();
			HandleLegendChange();
        }

		/// <summary>
		/// Sets the ComboBox so that it shows the <see cref="PropertyInfo"/>
		/// with a Color that corresponds to the specified <see cref="Brush"/>.
		/// </summary>
		/// <param name="cbox">The ComboBox to set.</param>
		/// <param name="brush">The Brush whose Color to look up.</param>
		void SetBrush(ComboBox cbox, Brush brush)
		{
			// Null stays as the target when the brush is null, and then only an entry named Null
			// can be chosen.
			Nullable<Color> targetColor = null;
			if (brush != null)
			{
				// A brush that is not a SolidColorBrush has no single colour to look up, so the
				// current selection is left unchanged.
				var solidBrush = brush as SolidColorBrush;
				if (solidBrush == null)
					return;

				targetColor = solidBrush.Color;
			}

			// Searches the items in order and picks the first match.
			for (int i = 0; i < cbox.Items.Count; i++)
			{
				PropertyInfo property = (PropertyInfo)cbox.Items[i];

				// An entry is picked when the target is null and the entry is named Null, or when
				// the entry's value is a Color equal to the target and its name is not Null. Only
				// entries whose value is a Color can match, so SystemColors brush entries never
				// do.
				if ((targetColor != null ||
					property.Name != "Null") && 
					(!(property.GetValue(null, null) is Color entryColor) ||
					entryColor != targetColor ||
					property.Name == "Null"))
					continue;

				cbox.SelectedIndex = i;
				return;
			}

			// With no match, the first entry is selected; for the nullable lists this is the
			// WpfExtensions entry.
			cbox.SelectedIndex = 0;
		}

		/// <summary>
		/// The colour of a colour-box entry: a Colors entry holds a Color, a SystemColors entry a
		/// SolidColorBrush.
		/// </summary>
		static Color ToColor(object value)
		{
			return value is SolidColorBrush ? ((SolidColorBrush)value).Color : (Color)value;
		}

		/// <summary>
		/// Sets the ComboBox so that it shows the first <see cref="DashStyle"/>
		/// that corresponds to the specified <see cref="DashStyle"/>.
		/// </summary>
		/// <param name="cbox">The ComboBox to set.</param>
		/// <param name="style">The DashStyle to look up.</param>
        void SetLineStyle(ComboBox cbox, DashStyle style)
		{
			// Each item is a static PropertyInfo, read with a null target, and its value is cast
			// to DashStyle.
			for (int i = 0; i < cbox.Items.Count; i++)
			{
				PropertyInfo property = (PropertyInfo)cbox.Items[i];

                // A null style matches only the entry named Null. A non-null style matches the
                // first entry other than Null whose value is the same DashStyle by reference
                // equality.
                if ((style == null && property.Name == "Null") ||
					((DashStyle)property.GetValue(null, null) == style) &&
					property.Name != "Null")
				{
					cbox.SelectedIndex = i;
					return;
				}
			}

			// With no match, the first entry is selected, which the line-style handlers read as no
			// style.
			cbox.SelectedIndex = 0;
        }

		/// <summary>
		/// Rebuilds the subtype combo for the group that the current chart type belongs to, using
		/// the same number ranges as SetValues.
		/// </summary>
		void HandleChartTypeChange()
		{
			// Clearing ItemsSource first can raise a selection change with index -1, which
			// OnChartSubTypeChanged ignores.
			cbChartType.ItemsSource = null;

            int type = (int)chartInfo.Chart.Type;

            // Each branch filters the enum values to a range between two named members. This
            // relies on the members of a group being declared next to each other, so that their
            // numeric order matches the ranges tested here.
            if (type >= 0 && type <= 2) { 
                cbChartType.ItemsSource = Enum.GetValues(typeof(ChartType)).
                    OfType<ChartType>().Where(x => x >= ChartType.AreaStacked100 && x <= ChartType.AreaStandard).ToArray();

                cbChartType.SelectedItem = chartInfo.Chart.Type; return;
            }
            else if (type >= 3 && type <= 5)

            {
                cbChartType.ItemsSource = Enum.GetValues(typeof(ChartType)).
                    OfType<ChartType>().Where(x => x >= ChartType.BarStacked100 && x <= ChartType.BarStandard).ToArray();
                cbChartType.SelectedItem = chartInfo.Chart.Type; return;
            }
            else if (type >= 6 && type <= 7)
            {   cbChartType.ItemsSource = Enum.GetValues(typeof(ChartType)).
                    OfType<ChartType>().Where(x => x >= ChartType.ColumnStacked100 && x <= ChartType.ColumnStandard).ToArray();
                cbChartType.SelectedItem = chartInfo.Chart.Type; return;
            }
            else if (type >= 8 && type <= 9)
            {
                cbChartType.ItemsSource = Enum.GetValues(typeof(ChartType)).
                    OfType<ChartType>().Where(x => x >= ChartType.LineStacked100 && x <= ChartType.LineStandard).ToArray();
                cbChartType.SelectedItem = chartInfo.Chart.Type; return;
            }
            else if (type >= 10 && type <= 16)
            {
                cbChartType.ItemsSource = Enum.GetValues(typeof(ChartType)).
                    OfType<ChartType>().Where(x => x >= ChartType.PieChart3d && x <= ChartType.PieChartStandard).ToArray();
                cbChartType.SelectedItem = chartInfo.Chart.Type; return;
            }
            else if (type >= 17 && type <= 22)
            {
                cbChartType.ItemsSource = Enum.GetValues(typeof(ChartType)).
                    OfType<ChartType>().Where(x => x >= ChartType.ScatterConnected && x <= ChartType.ScatterStandard).ToArray();
                cbChartType.SelectedItem = chartInfo.Chart.Type; return;
            }
            else if (type >= 23 && type <= 25)
            {
                cbChartType.ItemsSource = Enum.GetValues(typeof(ChartType)).
                    OfType<ChartType>().Where(x => x >= ChartType.StockHLC && x <= ChartType.StockOHLC).ToArray();
                cbChartType.SelectedItem = chartInfo.Chart.Type; return;
            }
            else if (type >= 26 && type <= 28)
            {
                cbChartType.ItemsSource = Enum.GetValues(typeof(ChartType)).
                    OfType<ChartType>().Where(x => x >= ChartType.BubbleBlock && x <= ChartType.BubbleStandard).ToArray();
                cbChartType.SelectedItem = chartInfo.Chart.Type; return;
            }
            else if (type >= 29 && type <= 33)
            {
                cbChartType.ItemsSource = Enum.GetValues(typeof(ChartType)).
                    OfType<ChartType>().Where(x => x >= ChartType.RadarMarkerLine && x <= ChartType.RadarStandard).ToArray();
                cbChartType.SelectedItem = chartInfo.Chart.Type; return;
            }
            else if (type == 34)
            {
                cbChartType.ItemsSource = Enum.GetValues(typeof(ChartType)).
                    OfType<ChartType>().Where(x => x == ChartType.SpiderWeb).ToArray();
                cbChartType.SelectedItem = chartInfo.Chart.Type; return;
            }
            else if (type >= 35 && type <= 39)
            {
                // For a type outside every range, the combo keeps a null ItemsSource and shows
                // nothing.
                cbChartType.ItemsSource = Enum.GetValues(typeof(ChartType)).
                    OfType<ChartType>().Where(x => x >= ChartType.PolarMarkerLine && x <= ChartType.PolarStandard).ToArray();
                cbChartType.SelectedItem = chartInfo.Chart.Type; return;
            }
        }

		/// <summary>
		/// Shows the series at the given index in the series fields and enables or disables them.
		/// It works with SetSelectedSeries, which clears the fields for -1 before calling it.
		/// </summary>
		void HandleSeriesSelectionChanged(int newSelectedIndex)
		{
			if (newSelectedIndex > -1)
			{
				// The index must be valid for the chart's Series collection; -1 leaves
				// selectedSeries as it was.
				selectedSeries =
					chartInfo.Chart.Series[newSelectedIndex];
			}

			// The series editing controls are enabled only when a real index was given.
			var enableControls = newSelectedIndex > -1;

            txtSeriesLineSize.IsEnabled = cbSeriesLineStyle.IsEnabled =
                cbSeriesLineColor.IsEnabled = cbSeriesFill.IsEnabled =
                txtSeriesLabels.IsEnabled = txtSeriesValues.IsEnabled =
                txtSeriesName.IsEnabled = enableControls;

			// With nothing selected there is nothing to load into the fields.
			if (selectedSeries == null)
				return;

			// The method remembers whether it raised the flag itself, so that when it runs inside
			// another update it leaves the flag raised for the outer caller.
			var canWriteSHS = true;
			if (selectionUpdateActive)
			{
				canWriteSHS = false;
			}
			else
			{
				selectionUpdateActive = true;
			}

			// Setting SelectedIndex raises the list's selection event; the raised flag makes that
			// handler return at once instead of calling back in.
			lstSeries.SelectedIndex = newSelectedIndex;

			txtSeriesName.Text = selectedSeries.Name;
			txtSeriesValues.Text = selectedSeries.Values;
			txtSeriesLabels.Text = selectedSeries.Labels;

			SetBrush(cbSeriesFill, selectedSeries.Fill);
			SetBrush(cbSeriesLineColor, selectedSeries.LineBrush);
			txtSeriesLineSize.Text = selectedSeries.LineSize != null
				? selectedSeries.LineSize.ToString() : string.Empty;

			SetLineStyle(cbSeriesLineStyle, selectedSeries.LineStyle);

			// Only the call that raised the flag lowers it again.
			if (canWriteSHS)
				selectionUpdateActive = false;
		}

		/// <summary>
		/// Loads the title, range, units and tick settings of the axis picked by the radio buttons.
		/// The axis colour and size are chart-wide and are the same for both axes.
		/// </summary>
		void HandleAxesChange()
		{
			// The category axis is stored as XAxisSettings and the value axis as YAxisSettings.
			AxisSettings axis = SelectedAxis == AxisType.Category
				? chartInfo.Chart.XAxisSettings : chartInfo.Chart.YAxisSettings;

			txtAxisTitle.Text = axis.Title;
			// These values are nullable; a null value's ToString gives an empty string, so an
			// unset value shows as an empty box.
			txtMinimum.Text = axis.Minimum.ToString();
			txtMaximum.Text = axis.Maximum.ToString();
			txtMinorUnit.Text = axis.MinorUnit.ToString();
			txtMajorUnit.Text = axis.MajorUnit.ToString();
			chkShowMajorGridLines.IsChecked =
				axis.ShowMajorGridLines;
			chkShowMajorTicks.IsChecked =
				axis.ShowMajorTicks;
			chkShowMinorTicks.IsChecked =
				axis.ShowMinorTicks;
            SetBrush(cbAxisBrush, chartInfo.Chart.AxisBrush);
            txtAxisSize.Text = chartInfo.Chart.AxisSize != null
				? chartInfo.Chart.AxisSize.ToString() : "";
		}

		/// <summary>
		/// Loads the legend, plot-area and grid-line controls from the chart.
		/// </summary>
		void HandleLegendChange()
		{
			chkLegendPosition.IsChecked = chartInfo.Chart.ShowLegend;
			cbLegendPosition.SelectedItem = chartInfo.Chart.LegendPosition;

			// Each legend font setting falls back to the chart-level setting when unset. The name
			// also falls back when it is an empty string.
			SetFont(txtLegendFont,
				!string.IsNullOrEmpty(chartInfo.Chart.LegendFontName)
					? chartInfo.Chart.LegendFontName : chartInfo.Chart.FontName,
				chartInfo.Chart.LegendFontSize ?? chartInfo.Chart.FontSize,
				chartInfo.Chart.LegendFontBold ?? chartInfo.Chart.FontBold,
				chartInfo.Chart.LegendFontItalic ?? chartInfo.Chart.FontItalic,
				chartInfo.Chart.LegendFontUnderline ?? chartInfo.Chart.FontUnderline,
				chartInfo.Chart.LegendFontStrikeout ?? chartInfo.Chart.FontStrikeout,
				chartInfo.Chart.LegendTextBrush ?? chartInfo.Chart.TextBrush);

            SetBrush(cbLegendFill, chartInfo.Chart.LegendFill);
            SetBrush(cbLegendLineColor, chartInfo.Chart.LegendBorderBrush);
			txtLegendSize.Text = chartInfo.Chart.LegendBorderSize != null
				? chartInfo.Chart.LegendBorderSize.ToString()
				: "";

			SetBrush(cbPlotFill, chartInfo.Chart.PlotFill);
			SetBrush(cbPlotLineColor, chartInfo.Chart.PlotBorderBrush);
			txtPlotSize.Text = chartInfo.Chart.PlotBorderSize != null
				? chartInfo.Chart.PlotBorderSize.ToString()
				: "";

			SetBrush(cbGridLineBrush, chartInfo.Chart.GridLineBrush);
			txtGridSize.Text = chartInfo.Chart.GridLineSize != null
				? chartInfo.Chart.GridLineSize.ToString()
				: "";
		}

		/// <summary>
		/// Gives the name to show for a series at a zero-based index.
		/// </summary>
		string ResolveSeriesName(Series series, int index)
		{
			// An empty name is replaced by the chart's default format, filled with the one-based
			// position; index 0 gives position 1.
			if (string.IsNullOrEmpty(series.Name))
				return string.Format(chartInfo.Chart.DefaultSeriesNameFormat, index + 1);

			// When a name expression exists and evaluates to a value, that value is shown instead
			// of the stored name. It is formatted with the worksheet's locale and must implement
			// IConvertible.
			if (series.NameExpression != null)
			{
				var nameObj = series.NameExpression.Evaluate(evalContext);
				if (nameObj != null)
					return ((IConvertible)nameObj).ToString(
						worksheet.Locale);
			}

			return series.Name;
		}

		/// <summary>
		/// Picks a default colour for a series from DefaultColors, which must not be empty. The
		/// first round through the palette uses the colours as they are. Each later round moves
		/// every channel toward 220 by pass/passes of the gap, using integer arithmetic. Example:
		/// with 10 colours and 25 series, passes = 3; index 13 is pass 1 with base colour 3, so R =
		/// 40 gives 40 + (180 * 1) / 3 = 100.
		/// </summary>
		Color ResolveDefaultColor(int index, int seriesCount)
		{
			// For example, with 10 default colours index 23 is pass 2 and uses base colour 3.
			var pass = index / chartInfo.Chart.DefaultColors.Length;
			var baseColor = chartInfo.Chart.DefaultColors
				[index % chartInfo.Chart.DefaultColors.Length];

			// For an index below seriesCount, pass stays below passes, so each channel moves only
			// part of the way toward 220.
			if (pass > 0)
			{
				var passes = (int)Math.Ceiling(
					(double)seriesCount / chartInfo.Chart.DefaultColors.Length);

				return Color.FromArgb(255,
					(byte)(baseColor.R + (220 - baseColor.R) * pass / passes),
					(byte)(baseColor.G + (220 - baseColor.G) * pass / passes),
					(byte)(baseColor.B + (220 - baseColor.B) * pass / passes));
			}
			else return baseColor;
		}

		/// <summary>
		/// Reloads the ListBox that shows the series.
		/// </summary>
		void UpdateSeriesList()
		{
			// Rebinding the list changes its selection, so the flag is raised to keep the
			// selection handler from acting on it.
			selectionUpdateActive = true;

			// Setting ItemsSource to null first forces the list to rebind fully and show names
			// that have changed.
			lstSeries.ItemsSource = null;
			// A new list copy is bound each time, so the ListBox does not hold the chart's
			// collection itself.
			lstSeries.ItemsSource = chartInfo.Chart.Series.ToList();

			selectionUpdateActive = false;
		}

		/// <summary>
		/// Pushes the stored data source, plot direction and label flags into the chart through
		/// SetDataSource.
		/// </summary>
		void OnChartChanged()
		{
			chartInfo.Chart.SetDataSource(
				chartInfo.DataSource,
				chartInfo.PlotBy,
				chartInfo.FirstColAsLabel,
				chartInfo.FirstRowAsLabel);
		}

		/// <summary>
		/// Shows a font as a preview in a text box: the text gives the name and size, and the box
		/// is drawn in that family, style, decorations and brush.
		/// </summary>
		void SetFont(TextBox tb, string fontName, double size, bool bold, bool italic,
             bool underlined, bool strikethrough, Brush textBrush)
		{
			// The text is the font name, two spaces, then the size; for example "Arial  10".
			tb.Text = string.Format("{0}  {1}", fontName, size);
            tb.FontFamily = new FontFamily(fontName);
            // The preview always uses size 12; the chosen size appears only in the text.
            tb.FontSize = 12;
            tb.FontStyle = italic ? FontStyles.Italic : FontStyles.Normal;
            tb.FontWeight = bold ? FontWeights.Bold : FontWeights.Normal;
            tb.TextDecorations.Clear();
            if (underlined)
                tb.TextDecorations.Add(TextDecorations.Underline);
			if (strikethrough)
				tb.TextDecorations.Add(TextDecorations.Strikethrough);

			// A null brush is assigned as is.
			tb.Foreground = textBrush;
		}

		/// <summary>
		/// Gets the axis settings that correspond to the selected axis option.
		/// </summary>
		AxisType SelectedAxis =>
			((bool)rbCategoryAxis.IsChecked) ? AxisType.Category : AxisType.Value;

		bool selectionUpdateActive;

		/// <summary>
		/// Runs when the dialog closes without OK. The chart is removed from the drawing
		/// only when isCancelled is false, which is the case for a chart this form added.
		/// </summary>
		void HandleChartLoaded(object sender, System.EventArgs e)
		{
			// Only a chart added by this form is removed, and only if chartInfo still holds a
			// chart.
			if (!isCancelled)
			{
				if (this.chartInfo.Chart != null)
					this.worksheet.Drawing.Remove(this.chartInfo.Chart);
			}
		}

		void btnReset_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Runs when the data source text, the label check boxes or the plot direction change, and
		/// applies them all to the chart at once.
		/// </summary>
		void OnChartDataChanged(object sender, EventArgs e)
		{
			// Raised so that reloading the series list and fields below does not write back into
			// the series.
			selectionUpdateActive = true;

			chartInfo.DataSource = txtDataSource.Text;

			chartInfo.FirstColAsLabel = chkFirstColAsLabel.IsChecked;
			chartInfo.FirstRowAsLabel = chkFirstRowAsLabel.IsChecked;
			// Anything other than the plot-by-series button being checked means plot by point.
			chartInfo.PlotBy = (bool)rdbPlotBySeries.IsChecked
				? PlotBy.PlotBySeries : PlotBy.PlotByPoint;

			OnChartChanged();

			// The series list is reloaded and the first series selected, or none when the chart
			// has no series.
			UpdateSeriesList();
            SetSelectedSeries((lstSeries.Items.Count > 0) ? 0 : -1);

            selectionUpdateActive = false;
		}

		/// <summary>
		/// Runs when a chart family radio button changes, and sets the chart to the first listed
		/// subtype of that family.
		/// </summary>
		void OnChartTypeChanged(object sender, EventArgs e)
		{
            // Ignored while SetValues checks the radio buttons, so loading a chart never changes
            // its type.
            if (selectionUpdateActive)
				return;

            // The sender is compared by reference with each radio button. A sender that matches
            // none leaves the type unchanged, but the steps below still run.
            if (sender == rbAreaStacked100) chartInfo.Chart.Type = ChartType.AreaStacked100;
            else if (sender == rbBarStacked100) chartInfo.Chart.Type = ChartType.BarStacked100;
            else if (sender == rbColumnStacked100) chartInfo.Chart.Type = ChartType.ColumnStacked100;
            else if (sender == rbLineStacked100) chartInfo.Chart.Type = ChartType.LineStacked100;
            else if (sender == rbPie) chartInfo.Chart.Type = ChartType.PieChart3d;
            else if (sender == rbScatter) chartInfo.Chart.Type = ChartType.ScatterConnected;
            else if (sender == rbStock) chartInfo.Chart.Type = ChartType.StockHLC;
            else if (sender == rbBubble) chartInfo.Chart.Type = ChartType.BubbleBlock;
            else if (sender == rbRadar) chartInfo.Chart.Type = ChartType.RadarMarkerLine;
            else if (sender == rbSpider) chartInfo.Chart.Type = ChartType.SpiderWeb;
            else if (sender == rbPolar) chartInfo.Chart.Type = ChartType.PolarMarkerOnly;

            // The radial layout applies only to the radar and spider buttons.
            EnableBarLineMarkTabControlEntries(sender == rbRadar || sender == rbSpider);
            HandleChartTypeChange();
			// The subtype list is rebuilt before the marker shape check, and both follow the type
			// just set.
			cmbMarkShape.IsEnabled = Utilities.ToProperString(
				chartInfo.Chart.Type).ToLowerInvariant().Contains("line");
		}

        /// <summary>
        /// Sets the captions of the series values and labels fields and their tab order.
        /// </summary>
        /// <param name="isRadialChart">Indicates whether the chart is a radar or spider web chart.</param>
        private void EnableBarLineMarkTabControlEntries(bool isRadialChart)
        {   
            // Radar and spider charts use the localization keys EMBchartSeries and EMBchartApp;
            // other charts use EMBseriesForm and EMBchartAppearance.
            lblSeriesValues.Content = worksheet.Workbook.Localization[isRadialChart ? "EMBchartSeries" : "EMBseriesForm"];
            lblSeriesLabels.Content = worksheet.Workbook.Localization[isRadialChart ? "EMBchartApp" : "EMBchartAppearance"];
            // The values and labels fields swap tab indexes 7 and 9, so the tab order follows the
            // swapped captions.
            txtSeriesValues.TabIndex = isRadialChart ? 9 : 7;
            txtSeriesLabels.TabIndex = isRadialChart ? 7 : 9;
        }

		/// <summary>
		/// Sets the chart to the subtype picked in the combo.
		/// </summary>
		void OnChartSubTypeChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			// Index -1 happens while HandleChartTypeChange clears and refills the list, and is
			// skipped.
			if (cbChartType.SelectedIndex == -1)
				return;

			// The items are ChartType values, so the selected item can be cast directly.
			chartInfo.Chart.Type = (ChartType)cbChartType.SelectedItem;
			cmbMarkShape.IsEnabled = Utilities.ToProperString(
				chartInfo.Chart.Type).ToLowerInvariant().Contains("line");
		}

		/// <summary>
		/// Sets the chart's marker shape from the combo.
		/// </summary>
		void OnChartMarkShapeChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (cmbMarkShape.SelectedIndex == -1)
				return;

			// "Default" at index 0 clears the shape, so the chart uses its own default.
			if (cmbMarkShape.SelectedIndex == 0)
			{
				chartInfo.Chart.MarkShape = null;
				return;
			}
			else
			{
				// Enum.Parse throws if the string is not a MarkShape member name.
				chartInfo.Chart.MarkShape = (MarkShape)Enum.Parse(typeof(MarkShape),
					((String)cmbMarkShape.SelectedItem));
			}
		}

		void OnTitleChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			chartInfo.Chart.Title = txtChartTitle.Text;
		}

		/// <summary>
		/// Opens the font picker for the chart title and writes back only the settings the user
		/// changed.
		/// </summary>
		void OnEditTitleFontClick(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			// The picker starts from the effective title font: each title setting falls back to
			// the chart-level setting when null.
			var fontName = chartInfo.Chart.TitleFontName ?? chartInfo.Chart.FontName;

			var dlg = new FontPickerForm(worksheet.Workbook,

				fontName,
				chartInfo.Chart.TitleFontSize ?? chartInfo.Chart.FontSize,
				chartInfo.Chart.TitleFontBold ?? chartInfo.Chart.FontBold,
				chartInfo.Chart.TitleFontItalic ?? chartInfo.Chart.FontItalic,
				chartInfo.Chart.TitleFontUnderline ?? chartInfo.Chart.FontUnderline,
				chartInfo.Chart.TitleFontStrikeout ?? chartInfo.Chart.FontStrikeout,
				chartInfo.Chart.TitleTextBrush ?? chartInfo.Chart.TextBrush);

			// The picker is owned by this form.
			var result = dlg.ShowDialog(this);
			if (result == true)
			{
				// Settings that were not changed stay null, so they keep following the chart-level
				// font.
				if (dlg.IsFontNameChanged)
					chartInfo.Chart.TitleFontName = dlg.FontName;

				if (dlg.IsFontSizeChanged)
					chartInfo.Chart.TitleFontSize = dlg.FontSize;

				if (dlg.IsBoldChanged)
					chartInfo.Chart.TitleFontBold = dlg.Bold;

				if (dlg.IsItalicChanged)
					chartInfo.Chart.TitleFontItalic = dlg.Italic;

				if (dlg.IsUnderlineChanged)
					chartInfo.Chart.TitleFontUnderline = dlg.Underline;

				if (dlg.IsStrikeoutChanged)
					chartInfo.Chart.TitleFontStrikeout = dlg.Strikeout;

				if (dlg.IsTextBrushChanged)
					chartInfo.Chart.TitleTextBrush = dlg.TextBrush;
			}
		}

		void OnDescriptionChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			chartInfo.Chart.Description = txtChartDescription.Text;
		}

		/// <summary>
		/// Opens the font picker for the chart-level font, which the title, legend and axis titles
		/// fall back to.
		/// </summary>
		void OnEditChartFontClick(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			var dlg = new FontPickerForm(
				worksheet.Workbook,
				chartInfo.Chart.FontName,
				chartInfo.Chart.FontSize,
				chartInfo.Chart.FontBold,
				chartInfo.Chart.FontItalic,
				chartInfo.Chart.FontUnderline,
				chartInfo.Chart.FontStrikeout,
				chartInfo.Chart.TextBrush);

			// Nothing changes unless the picker returns true.
			if (dlg.ShowDialog(this) == true)
			{
				if (dlg.IsFontNameChanged)
					chartInfo.Chart.FontName = dlg.FontName;

				// The chart-level settings are not nullable, so the picker's values are unwrapped
				// with Value; strikeout uses == true, so a null value becomes false.
				if (dlg.IsFontSizeChanged)
					chartInfo.Chart.FontSize = dlg.FontSize.Value;

				if (dlg.IsBoldChanged)
					chartInfo.Chart.FontBold = dlg.Bold.Value;

				if (dlg.IsItalicChanged)
					chartInfo.Chart.FontItalic = dlg.Italic.Value;

				if (dlg.IsUnderlineChanged)
					chartInfo.Chart.FontUnderline = dlg.Underline.Value;

				if (dlg.IsStrikeoutChanged)
					chartInfo.Chart.FontStrikeout = dlg.Strikeout == true;

				if (dlg.IsTextBrushChanged)
					chartInfo.Chart.TextBrush = dlg.TextBrush;

                // The preview box is refreshed to show the new chart font.
                SetFont(txtChartFont, chartInfo.Chart.FontName, chartInfo.Chart.FontSize,
                    chartInfo.Chart.FontBold, chartInfo.Chart.FontItalic, chartInfo.Chart.FontUnderline,
                    chartInfo.Chart.FontStrikeout, chartInfo.Chart.TextBrush);
			}
		}

		/// <summary>
		/// Sets the chart's fill from the fill combo.
		/// </summary>
		void OnChartFillChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			// An entry declared by WpfExtensions means no fill.
			if (((PropertyInfo)cbChartFill.SelectedItem).DeclaringType == typeof(WpfExtensions))
			{
				chartInfo.Chart.Fill = null;
				return;
			}

            PropertyInfo property = (PropertyInfo)cbChartFill.SelectedItem;
            // The property is static, so the target passed to GetValue is ignored. ToColor turns
            // either a Color or a SolidColorBrush value into a Color for a new brush.
            chartInfo.Chart.Fill = new SolidColorBrush(
				ToColor(property.GetValue(property.Name, null)));
		}

		/// <summary>
		/// Sets the chart's line brush. Index 0 is the first WpfExtensions entry and means no line
		/// brush.
		/// </summary>
		void OnChartLineColorChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (cbChartLineColor.SelectedIndex == 0)
			{
				chartInfo.Chart.LineBrush = null;
				return;
			}

			PropertyInfo property = (PropertyInfo)cbChartLineColor.SelectedItem;
			chartInfo.Chart.LineBrush = new SolidColorBrush(
				ToColor(property.GetValue(property.Name, null)));
		}

		/// <summary>
		/// Parses the size text into the chart's line size as the user types.
		/// </summary>
		void OnChartLineSizeChanged(object sender, EventArgs e)
		{
			// The second argument gives Parse.ToSingle the value to fall back on: the current
			// size, or the chart's default when none is set.
			chartInfo.Chart.LineSize = Parse.ToSingle(txtChartSize.Text,
				chartInfo.Chart.LineSize ?? chartInfo.Chart.DefaultLineSize, true);
		}

		/// <summary>
		/// When the box loses focus, its text is replaced with the stored size, so text that did
		/// not parse shows the value actually in use.
		/// </summary>
		void OnChartLineSizeLostFocus(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			// An unset size leaves the box as typed.
			if (chartInfo.Chart.LineSize != null)
				txtChartSize.Text = chartInfo.Chart.LineSize.ToString();
		}

		/// <summary>
		/// Sets the chart's line style. Index 0 clears the style; any other entry's value is used
		/// as the DashStyle.
		/// </summary>
		void OnChartLineStyleChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			var linestyle = ((PropertyInfo)cbChartLineStyle.SelectedItem).GetValue(
				cbChartLineStyle.SelectedItem, null) as DashStyle;

			if (cbChartLineStyle.SelectedIndex == 0)
			{
				chartInfo.Chart.LineStyle = null;
				return;
			}
			else
				chartInfo.Chart.LineStyle = linestyle;
        }


		/// <summary>
		/// Selection handler of the series ListBox. It is ignored while code changes the selection
		/// and otherwise loads the clicked series.
		/// </summary>
		void HandleSeriesSelectionChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			// SelectedIndex is -1 when the list has lost its selection, which clears the series
			// fields.
			int seriesIndex = ((ListBox)sender).SelectedIndex;
			SetSelectedSeries(seriesIndex);
		}

		/// <summary>
		/// Loads the series at the index into the fields, or clears them for -1.
		/// </summary>
		void SetSelectedSeries(int seriesIndex)
		{
			// For -1, selectedSeries is cleared and the text fields are emptied under the flag, so
			// their change handlers do not write empty values into a series.
			if (seriesIndex == -1)
			{
				selectedSeries = null;

				selectionUpdateActive = true;
				txtSeriesName.Text = "";
				txtSeriesValues.Text = "";
				txtSeriesLabels.Text = "";
				txtSeriesLineSize.Text = "";
				selectionUpdateActive = false;
			}

			// Called in both cases: it disables the fields for -1 and loads the series otherwise.
			HandleSeriesSelectionChanged(seriesIndex);
		}

		/// <summary>
		/// Adds an empty series, names it, shows it in the list and selects it.
		/// </summary>
		void OnAddSeriesClick(object sender, EventArgs e)
		{
            var series = chartInfo.Chart.Series.Add();
            // The name number comes from a counter kept by this form, not from the number of
            // series; the first series added in a session gets 1 even if the chart already has two
            // series.
            series.Name = string.Format(chartInfo.Chart.DefaultSeriesNameFormat, ++new_serie);
            UpdateSeriesList();

            // The list is no longer under the flag here, so this selection raises the list's
            // handler, which loads the new series.
            lstSeries.SelectedIndex = chartInfo.Chart.Series.IndexOf(series);

            // For the first series the fields are also loaded by a direct call.
            if (lstSeries.Items.Count == 1)
                HandleSeriesSelectionChanged(0);
        }

        /// <summary>
        /// Counts the series added since the form opened; it is only increased, never reset.
        /// </summary>
        private int new_serie = 0;

		/// <summary>
		/// Removes the selected series and selects the one before it, or the first one.
		/// </summary>
		void OnRemoveSeriesClick(object sender, EventArgs e)
		{
			if (selectedSeries == null)
				return;

            // The index is read before removal so the neighbour can be found afterwards.
            int idx = chartInfo.Chart.Series.IndexOf(selectedSeries);

			chartInfo.Chart.Series.Remove(selectedSeries);
			UpdateSeriesList();

            if (chartInfo.Chart.Series.Count > 0)
            {
                // If SelectedIndex already equals the new index, setting it raises no selection
                // event, so the series is loaded directly.
                int old = lstSeries.SelectedIndex;
                // Removing index 2 selects index 1; removing index 0 selects index 0, which is the
                // next series.
                lstSeries.SelectedIndex = Math.Max(0, idx - 1);
                if (old == lstSeries.SelectedIndex)
                {
                    SetSelectedSeries(lstSeries.SelectedIndex);
                }
            }
            else
            {
                // With no series left, the series fields are cleared and disabled.
                SetSelectedSeries(-1);
            }
		}

		/// <summary>
		/// Writes the typed name into the selected series and reloads the list so it shows the new
		/// name.
		/// </summary>
		void OnSeriesNameChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive || selectedSeries == null)
				return;

			selectedSeries.Name = txtSeriesName.Text;

			UpdateSeriesList();
		}

		void OnSeriesValuesChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive || selectedSeries == null)
				return;

			selectedSeries.Values = txtSeriesValues.Text;
		}

		void OnSeriesLabelsChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive || selectedSeries == null)
				return;

			selectedSeries.Labels = txtSeriesLabels.Text;
		}

		/// <summary>
		/// Sets the selected series' fill from the combo; index -1 occurs while the list is rebound
		/// and is skipped.
		/// </summary>
		void OnSeriesFillChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive || selectedSeries == null ||
				cbSeriesFill.SelectedIndex == -1)
				return;

			// A WpfExtensions entry clears the series fill.
			if (((PropertyInfo)cbSeriesFill.SelectedItem).DeclaringType == typeof(WpfExtensions))
			{
				selectedSeries.Fill = null;
				return;
			}

			// The property is static, so the target passed to GetValue is ignored.
			selectedSeries.Fill = new SolidColorBrush(
				ToColor(((PropertyInfo)cbSeriesFill.SelectedItem).GetValue(
					cbSeriesFill.SelectedItem, null)));
		}

		void OnSeriesLineColorChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive || selectedSeries == null ||
				cbSeriesLineColor.SelectedIndex == -1)
				return;

			if (((PropertyInfo)cbSeriesLineColor.SelectedItem).DeclaringType == typeof(WpfExtensions))
			{
				selectedSeries.LineBrush = null;
				return;
			}

			selectedSeries.LineBrush = new SolidColorBrush(
				ToColor(((PropertyInfo)cbSeriesLineColor.SelectedItem).GetValue(
					cbSeriesLineColor.SelectedItem, null)));
		}

		/// <summary>
		/// Parses the size text into the selected series' line size.
		/// </summary>
		void OnSeriesLineSizeChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive || selectedSeries == null)
				return;

			// The fallback is the series' current size, or the chart's default line size when the
			// series has none.
			selectedSeries.LineSize = Parse.ToSingle(txtSeriesLineSize.Text,
				selectedSeries.LineSize ?? chartInfo.Chart.DefaultLineSize, true);
		}

		void OnSeriesLineSizeLostFocus(object sender, EventArgs e)
		{
			if (selectionUpdateActive || selectedSeries == null)
				return;

			if (selectedSeries.LineSize != null)
				txtSeriesLineSize.Text = selectedSeries.LineSize.ToString();
		}

		void OnSeriesLineStyleChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive || selectedSeries == null ||
				cbSeriesLineStyle.SelectedIndex == -1)
				return;

			var linestyle = ((PropertyInfo)cbSeriesLineStyle.SelectedItem).GetValue(
				((PropertyInfo)cbSeriesLineStyle.SelectedItem), null) as DashStyle;

			if (cbSeriesLineStyle.SelectedIndex == 0)
			{
				selectedSeries.LineStyle = null;
				return;
			}
			else
				selectedSeries.LineStyle = linestyle;
		}

		/// <summary>
		/// When the name box loses focus, it shows the stored name again.
		/// </summary>
		void OnSeriesNameLostFocus(object sender, EventArgs e)
		{
			if (selectionUpdateActive || selectedSeries == null)
				return;

			txtSeriesName.Text = selectedSeries.Name;
		}

		void OnSeriesValuesLostFocus(object sender, EventArgs e)
		{
			if (selectionUpdateActive || selectedSeries == null)
				return;

			txtSeriesValues.Text = selectedSeries.Values;
		}

		void OnSeriesLabelsLostFocus(object sender, EventArgs e)
		{
			if (selectionUpdateActive || selectedSeries == null)
				return;

			txtSeriesLabels.Text = selectedSeries.Labels;
		}

		/// <summary>
		/// Reloads the axis fields when the category axis button becomes checked.
		/// </summary>
		void OnAxisTypeChanged(object sender, RoutedEventArgs e)
		{
			// The IsLoaded check skips the events raised while the window is still being built.
			if (selectionUpdateActive || !IsLoaded)
				return;

			// Only the newly checked button reloads, because changing the selection raises events
			// on both radio buttons.
			if ((bool)rbCategoryAxis.IsChecked)
				HandleAxesChange();
		}

		/// <summary>
		/// Reloads the axis fields when the value axis button becomes checked.
		/// </summary>
		void OnAxisSelected(object sender, RoutedEventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if ((bool)rbValueAxis.IsChecked)
                HandleAxesChange();
		}

		/// <summary>
		/// Writes the title into whichever axis the radio buttons currently pick.
		/// </summary>
		void OnAxisTitleChanged(object sender, TextChangedEventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (SelectedAxis == AxisType.Category)
				chartInfo.Chart.XAxisSettings.Title = txtAxisTitle.Text;
			else if (SelectedAxis == AxisType.Value)
				chartInfo.Chart.YAxisSettings.Title = txtAxisTitle.Text;
		}


		/// <summary>
		/// Opens the font picker for the title of the axis the radio buttons currently pick.
		/// </summary>
		void OnAxisTitleFontClick(object sender, EventArgs e)
        {
			if (selectionUpdateActive)
				return;

            // SelectedAxis always returns Category or Value, so an axis is always found.
            AxisSettings axis = null;
            if (SelectedAxis == AxisType.Category)
                axis = chartInfo.Chart.XAxisSettings;
            else if (SelectedAxis == AxisType.Value)
                axis = chartInfo.Chart.YAxisSettings;

            if (axis == null)
                return;

            // Each title setting starts from the axis's own value and falls back to the
            // chart-level font when null.
            var dlg = new FontPickerForm(
                worksheet.Workbook,
                axis.TitleFontName ?? chartInfo.Chart.FontName,
                axis.TitleFontSize ?? chartInfo.Chart.FontSize,
                axis.TitleFontBold ?? chartInfo.Chart.FontBold,
                axis.TitleFontItalic ?? chartInfo.Chart.FontItalic,
                axis.TitleFontUnderline ?? chartInfo.Chart.FontUnderline,
                axis.TitleFontStrikeout ?? chartInfo.Chart.FontStrikeout,
                axis.TitleTextBrush ?? chartInfo.Chart.TextBrush);

            var result = dlg.ShowDialog(this);
            if (result == true)
            {
                if (dlg.IsFontNameChanged)
                    axis.TitleFontName = dlg.FontName;

                if (dlg.IsFontSizeChanged)
                    axis.TitleFontSize = dlg.FontSize;

                if (dlg.IsBoldChanged)
                    axis.TitleFontBold = dlg.Bold;

                if (dlg.IsItalicChanged)
                    axis.TitleFontItalic = dlg.Italic;

                if (dlg.IsUnderlineChanged)
                    axis.TitleFontUnderline = dlg.Underline;

                if (dlg.IsStrikeoutChanged)
                    axis.TitleFontStrikeout = dlg.Strikeout;

                if (dlg.IsTextBrushChanged)
                    axis.TitleTextBrush = dlg.TextBrush;
            }
        }

		/// <summary>
		/// Sets the picked axis' minimum from the text box.
		/// </summary>
		void OnMinimumChanged(object sender, TextChangedEventArgs e)
		{
			if (selectionUpdateActive)
				return;

			// An empty box clears the minimum, so the axis chooses it.
			if (string.IsNullOrEmpty(txtMinimum.Text))
			{
				if (SelectedAxis == AxisType.Category)
					chartInfo.Chart.XAxisSettings.Minimum = null;
				else if (SelectedAxis == AxisType.Value)
					chartInfo.Chart.YAxisSettings.Minimum = null;

				return;
			}

			// double.TryParse uses the current culture; text that does not parse leaves the stored
			// value as it was.
			double val;
			if (!double.TryParse(txtMinimum.Text, out val))
				return;

			if (SelectedAxis == AxisType.Category)
				chartInfo.Chart.XAxisSettings.Minimum = val;
			else if (SelectedAxis == AxisType.Value)
				chartInfo.Chart.YAxisSettings.Minimum = val;
		}

		void OnMaximumChanged(object sender, TextChangedEventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (string.IsNullOrEmpty(txtMaximum.Text))
			{
				if (SelectedAxis == AxisType.Category)
					chartInfo.Chart.XAxisSettings.Maximum = null;
				else if (SelectedAxis == AxisType.Value)
					chartInfo.Chart.YAxisSettings.Maximum = null;

				return;
			}

			double val;
			if (!double.TryParse(txtMaximum.Text, out val))
				return;

			if (SelectedAxis == AxisType.Category)
				chartInfo.Chart.XAxisSettings.Maximum = val;
			else if (SelectedAxis == AxisType.Value)
				chartInfo.Chart.YAxisSettings.Maximum = val;
		}

		/// <summary>
		/// Sets the picked axis' major unit. Empty clears it, and text that does not parse is
		/// ignored.
		/// </summary>
		void OnMajorUnitChanged(object sender, TextChangedEventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (string.IsNullOrEmpty(txtMajorUnit.Text))
			{
				if (SelectedAxis == AxisType.Category)
					chartInfo.Chart.XAxisSettings.MajorUnit = null;
				else if (SelectedAxis == AxisType.Value)
					chartInfo.Chart.YAxisSettings.MajorUnit = null;

				return;
			}

			double val;
			if (!double.TryParse(txtMajorUnit.Text, out val))
				return;

			// A unit must be greater than zero; for example "0" or "-5" leaves the previous value.
			if (val <= 0)
				return;

			if (SelectedAxis == AxisType.Category)
				chartInfo.Chart.XAxisSettings.MajorUnit = val;
			else if (SelectedAxis == AxisType.Value)
				chartInfo.Chart.YAxisSettings.MajorUnit = val;
		}

		/// <summary>
		/// Sets the picked axis' minor unit, with the same rules as the major unit.
		/// </summary>
		void OnMinorUnitChanged(object sender, TextChangedEventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (string.IsNullOrEmpty(txtMinorUnit.Text))
			{
				if (SelectedAxis == AxisType.Category)
					chartInfo.Chart.XAxisSettings.MinorUnit = null;
				else if (SelectedAxis == AxisType.Value)
					chartInfo.Chart.YAxisSettings.MinorUnit = null;

				return;
			}

			double val;
			if (!double.TryParse(txtMinorUnit.Text, out val))
				return;

			// A zero or negative minor unit is ignored, like the major unit.
			if (val <= 0)
				return;

			if (SelectedAxis == AxisType.Category)
				chartInfo.Chart.XAxisSettings.MinorUnit = val;
			else if (SelectedAxis == AxisType.Value)
				chartInfo.Chart.YAxisSettings.MinorUnit = val;
		}

		/// <summary>
		/// Writes the check box state into the picked axis; IsChecked is cast to bool, so the box
		/// must not be three-state.
		/// </summary>
		void OnShowAxesGridLines(object sender, RoutedEventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (SelectedAxis == AxisType.Category)
				chartInfo.Chart.XAxisSettings.ShowMajorGridLines =
					((bool)chkShowMajorGridLines.IsChecked);
			else if (SelectedAxis == AxisType.Value)
				chartInfo.Chart.YAxisSettings.ShowMajorGridLines =
					((bool)chkShowMajorGridLines.IsChecked);
		}

		void OnShowAxesMajorTicks(object sender, RoutedEventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (SelectedAxis == AxisType.Category)
				chartInfo.Chart.XAxisSettings.ShowMajorTicks =
					((bool)chkShowMajorTicks.IsChecked);
			else if (SelectedAxis == AxisType.Value)
				chartInfo.Chart.YAxisSettings.ShowMajorTicks =
					((bool)chkShowMajorTicks.IsChecked);
		}

		void OnShowAxesMinorTicks(object sender, RoutedEventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (SelectedAxis == AxisType.Category)
				chartInfo.Chart.XAxisSettings.ShowMinorTicks =
					((bool)chkShowMinorTicks.IsChecked);
			else if (SelectedAxis == AxisType.Value)
				chartInfo.Chart.YAxisSettings.ShowMinorTicks =
					((bool)chkShowMinorTicks.IsChecked);
		}

		/// <summary>
		/// Sets the chart-wide axis brush; index -1 is skipped, and a WpfExtensions entry would
		/// clear the brush.
		/// </summary>
		void OnAxisBrushChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive || cbAxisBrush.SelectedIndex == -1)
				return;

			if (((PropertyInfo)cbAxisBrush.SelectedItem).DeclaringType == typeof(WpfExtensions))
			{
				chartInfo.Chart.AxisBrush = null;
				return;
			}

			chartInfo.Chart.AxisBrush = new SolidColorBrush(
				ToColor(((PropertyInfo)cbAxisBrush.SelectedItem).GetValue(
					((PropertyInfo)cbAxisBrush.SelectedItem), null)));
		}

		/// <summary>
		/// Parses the axis line size as the user types, falling back to the current size or the
		/// chart default.
		/// </summary>
		void OnAxesLineSizeChanged(object sender, EventArgs e)
		{
			chartInfo.Chart.AxisSize = Parse.ToSingle(txtAxisSize.Text,
				chartInfo.Chart.AxisSize ?? chartInfo.Chart.DefaultLineSize, true);
		}

		void OnAxesLineSizeLostFocus(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (chartInfo.Chart.AxisSize != null)
				txtAxisSize.Text = chartInfo.Chart.AxisSize.ToString();
		}

		/// <summary>
		/// Sets the legend position; index -1 occurs only when nothing is selected and is skipped.
		/// </summary>
		void HandleLegendPositionChange(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (cbLegendPosition.SelectedIndex == -1)
				return;

			chartInfo.Chart.LegendPosition =
				(LegendPosition)cbLegendPosition.SelectedItem;
		}

		/// <summary>
		/// Turns the legend on or off and enables or disables the legend controls to match.
		/// </summary>
		void HandleShowLegendChange(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			chartInfo.Chart.ShowLegend = ((bool)chkLegendPosition.IsChecked);

			// Only the direct visual children of legendProps are changed, so the panel must
			// already have its visual tree when this runs.
			for (int i = 0, count = VisualTreeHelper.GetChildrenCount(legendProps);
				i < count; i++)
			{
				((FrameworkElement)VisualTreeHelper.GetChild(legendProps, i)).IsEnabled =
					((bool)chkLegendPosition.IsChecked);
			}
		}

		/// <summary>
		/// Opens the font picker for the legend font, starting from the legend settings with
		/// fallback to the chart-level font.
		/// </summary>
		void OnEditLegendFontClick(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			var fontName = chartInfo.Chart.LegendFontName ?? chartInfo.Chart.FontName;

			var dlg = new FontPickerForm(
				worksheet.Workbook,

				fontName,
				chartInfo.Chart.LegendFontSize ?? chartInfo.Chart.FontSize,
				chartInfo.Chart.LegendFontBold ?? chartInfo.Chart.FontBold,
				chartInfo.Chart.LegendFontItalic ?? chartInfo.Chart.FontItalic,
				chartInfo.Chart.LegendFontUnderline ?? chartInfo.Chart.FontUnderline,
				chartInfo.Chart.LegendFontStrikeout ?? chartInfo.Chart.FontStrikeout,
				chartInfo.Chart.LegendTextBrush ?? chartInfo.Chart.TextBrush);

			var result = dlg.ShowDialog(this);
			if (result == true)
			{
				if (dlg.IsFontNameChanged)
					chartInfo.Chart.LegendFontName = dlg.FontName;

				if (dlg.IsFontSizeChanged)
					chartInfo.Chart.LegendFontSize = dlg.FontSize;

				if (dlg.IsBoldChanged)
					chartInfo.Chart.LegendFontBold = dlg.Bold;

				if (dlg.IsItalicChanged)
					chartInfo.Chart.LegendFontItalic = dlg.Italic;

				if (dlg.IsUnderlineChanged)
					chartInfo.Chart.LegendFontUnderline = dlg.Underline;

				if (dlg.IsStrikeoutChanged)
					chartInfo.Chart.LegendFontStrikeout = dlg.Strikeout;

				if (dlg.IsTextBrushChanged)
					chartInfo.Chart.LegendTextBrush = dlg.TextBrush;

                // The preview is refreshed with the same fallbacks. Unlike HandleLegendChange, an
                // empty font name here is kept and not replaced.
                SetFont(txtLegendFont, chartInfo.Chart.LegendFontName ?? chartInfo.Chart.FontName,
                    chartInfo.Chart.LegendFontSize ?? chartInfo.Chart.FontSize, 
                    chartInfo.Chart.LegendFontBold ?? chartInfo.Chart.FontBold,
                    chartInfo.Chart.LegendFontItalic ?? chartInfo.Chart.FontItalic,           
                    chartInfo.Chart.LegendFontUnderline ?? chartInfo.Chart.FontUnderline,   
                    chartInfo.Chart.LegendFontStrikeout ?? chartInfo.Chart.FontStrikeout, 
                    chartInfo.Chart.LegendTextBrush ?? chartInfo.Chart.TextBrush);
			}
		}

		/// <summary>
		/// Sets the legend fill; a WpfExtensions entry clears it.
		/// </summary>
		void OnLegendFillChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (((PropertyInfo)cbLegendFill.SelectedItem).DeclaringType == typeof(WpfExtensions))
			{
				chartInfo.Chart.LegendFill = null;
				return;
			}

			chartInfo.Chart.LegendFill = new SolidColorBrush(
				ToColor(((PropertyInfo)cbLegendFill.SelectedItem).GetValue(
					cbLegendFill.SelectedItem, null)));
		}

		void OnLegendLineColorChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (((PropertyInfo)cbLegendLineColor.SelectedItem).DeclaringType == typeof(WpfExtensions))
			{
				chartInfo.Chart.LegendBorderBrush = null;
				return;
			}

			chartInfo.Chart.LegendBorderBrush = new SolidColorBrush(
				ToColor(((PropertyInfo)cbLegendLineColor.SelectedItem).GetValue(
					cbLegendLineColor.SelectedItem, null)));
		}

		/// <summary>
		/// Parses the legend border size, falling back to the current size or the chart default.
		/// </summary>
		void OnLegendLineSizeChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			// The fallback is the legend's current border size, or the chart's default line size
			// when none is set.
			chartInfo.Chart.LegendBorderSize = Parse.ToSingle(txtLegendSize.Text,
				chartInfo.Chart.LegendBorderSize ?? chartInfo.Chart.DefaultLineSize, true);
		}

		void OnLegendLineSizeLostFocus(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (chartInfo.Chart.LegendBorderSize != null)
				txtLegendSize.Text = chartInfo.Chart.LegendBorderSize.ToString();
		}

		void OnGridLineBrushChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (((PropertyInfo)cbGridLineBrush.SelectedItem).DeclaringType == typeof(WpfExtensions))
			{
				chartInfo.Chart.GridLineBrush = null;
				return;
			}

			chartInfo.Chart.GridLineBrush = new SolidColorBrush(
				ToColor(((PropertyInfo)cbGridLineBrush.SelectedItem).GetValue(
					cbGridLineBrush.SelectedItem, null)));
		}

		void OnGridLineSizeChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			chartInfo.Chart.GridLineSize = Parse.ToSingle(txtGridSize.Text,
				chartInfo.Chart.GridLineSize ?? chartInfo.Chart.DefaultLineSize, true);
		}

		void OnGridLineSizeLostFocus(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (chartInfo.Chart.GridLineSize != null)
				txtGridSize.Text = chartInfo.Chart.GridLineSize.ToString();
		}

		/// <summary>
		/// Sets the plot-area fill; a WpfExtensions entry clears it.
		/// </summary>
		void OnPlotFillChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (((PropertyInfo)cbPlotFill.SelectedItem).DeclaringType == typeof(WpfExtensions))
			{
				chartInfo.Chart.PlotFill = null;
				return;
			}

			chartInfo.Chart.PlotFill = new SolidColorBrush(
				ToColor(((PropertyInfo)cbPlotFill.SelectedItem).GetValue(
					cbPlotFill.SelectedItem, null)));
		}

		void OnPlotLineColorChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (((PropertyInfo)cbPlotLineColor.SelectedItem).DeclaringType == typeof(WpfExtensions))
			{
				chartInfo.Chart.PlotBorderBrush = null;
				return;
			}

			chartInfo.Chart.PlotBorderBrush = new SolidColorBrush(
				ToColor(((PropertyInfo)cbPlotLineColor.SelectedItem).GetValue(
					cbPlotLineColor.SelectedItem, null)));
		}

		void OnPlotLineSizeChanged(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			chartInfo.Chart.PlotBorderSize = Parse.ToSingle(txtPlotSize.Text,
				chartInfo.Chart.PlotBorderSize ?? chartInfo.Chart.DefaultLineSize, true);
		}

		void OnPlotLineSizeLostFocus(object sender, EventArgs e)
		{
			if (selectionUpdateActive)
				return;

			if (chartInfo.Chart.PlotBorderSize != null)
				txtPlotSize.Text = chartInfo.Chart.PlotBorderSize.ToString();
		}

		/// <summary>
		/// OK button: setting DialogResult before closing makes the Closed handler keep a newly
		/// added chart.
		/// </summary>
		void OnSaveButtonClick(object sender, RoutedEventArgs e)
		{
			// In a modal dialog, setting DialogResult already ends ShowDialog; Close is called as
			// well.
			DialogResult = true;
			Close();
		}

		/// <summary>
		/// The working state of the dialog: the chart and the data-source options applied to it
		/// through OnChartChanged.
		/// </summary>
		struct ChartInfo
		{
			public Chart Chart { get; set; }

			public string DataSource { get; set; }

			public PlotBy PlotBy { get; set; }

			/// <summary>
			/// Stores the chart's cell, with X as the column and Y as the row.
			/// </summary>
			public Point Location { get; set; }

			public bool? FirstRowAsLabel { get; set; }

			public bool? FirstColAsLabel { get; set; }
		}

		/// <summary>
		/// Which axis the axis tab edits: Category is stored as the chart's X axis and Value as its
		/// Y axis.
		/// </summary>
		enum AxisType
		{
			Category,
			Value
		}
    }
}
