/*
 * A modal WinForms dialog that edits one spreadsheet chart in place: its data range, type, title
 * and fonts, series, axes, legend, plot area and grid. Every constructor leads into the private
 * one. That constructor builds the controls and wraps the arguments in the ChartState template. It
 * then applies the data range to the chart, fills the pickers and loads the chart's current
 * settings into the controls. After that, nearly every control event writes its value straight
 * into template.Chart or the selected series, so the OK button only closes the form. The shared
 * refreshingUI flag marks control changes made by code, and the handlers skip writing back while
 * it is set. When the form closes without OK, a chart that the form itself added to the worksheet
 * is removed again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using IxvoTran.Spreadsheet;
using IxvoTran.Spreadsheet.Charts;
using IxvoTran.Spreadsheet.Expressions;

namespace IxvoTran.Spreadsheet.WinForms
{
    /// <summary>
    /// Dialog that edits a Chart. The worksheet constructors first add a new chart at the given
    /// cell through worksheet.Drawing.AddChart. The Chart constructor instead edits a chart that is
    /// already on a worksheet. chartReadOnly tells the close handler which of the two cases
    /// applies.
    /// </summary>
    public class ChartForm : Form
    {
        /// <summary>
        /// Groups shown in the category list. getChartCategory maps every ChartType onto one of
        /// these, and fromCatagoryToChartType picks the type a category starts with. The list box
        /// is bound to Enum.GetValues, so the declared order is the display order.
        /// </summary>
        private enum ChartCategory
        {
            Columns,
            Bars,
            Lines,
            Areas,
            Pies,
            Scatters,
            Radars,
            Bubbles,
            Funnels,
            Stocks,
            Candlesticks,
            Gauges,
            Surfaces,
            Sunbursts,
            Treemaps,
        }

        /// <summary>
        /// Which axis the Axes tab is editing at the moment; currentMovingOn derives it from the X
        /// axis radio button.
        /// </summary>
        private enum AxisTarget
        {
            XAxis, YAxis
        }

        /// <summary>
        /// Win32 edit-control message that sets the grey hint text shown while a text box is empty.
        /// </summary>
        private const int EM_SETCUEBANNER = 0x1501;

        /// <summary>
        /// Set while code, not the user, changes controls. Most change handlers return at once when
        /// it is set, so loading values does not write them back into the chart or series. Code
        /// that raises it must clear it afterwards, except where an outer caller already holds it,
        /// as loadSeriesData shows.
        /// </summary>
        private bool refreshingUI = false;
        /// <summary>
        /// The chart being edited, plus the data source settings that createDataUI applies to it.
        /// Because it is a struct held in a field, btnBuildRange_Click assigns its members in
        /// place.
        /// </summary>
        private ChartState template;
        /// <summary>
        /// Prepared for the worksheet and the origin cell. Only getSeriesName uses it, to evaluate
        /// series name expressions.
        /// </summary>
        private EvaluationContext evaluator;

        private Worksheet worksheet;
        /// <summary>
        /// Series bound to the series editors. It is null when no series is selected, and the
        /// series handlers then do nothing.
        /// </summary>
        private Series currentSeries = null;
        /// <summary>
        /// Set only by the Chart constructor; when true, the close handler never removes the chart.
        /// </summary>
        private bool chartReadOnly = false;

        private IContainer components = null;
        private BufferedPanel pnlButtons;
        private Button btnCancel;
        private Button btnOK;
        private TabPage tabLegend;
        private GroupBox gbxLegend;
        private Label lblLegendBorderStyle;
        private CheckBox chkShowLegend;
        private Label lblLegendBorderColor;
        private ComboBox cbxLegendBorderStyle;
        private Button btnLegendFont;
        private TextBox tbxLegendBorderSize;
        private Label lblLegendBorderSize;
        private Label lblLegendPosition;
        private Label lblLegendFont;
        private ComboBox cbxLegendBorderColor;
        private TextBox tbxLegendName;
        private ComboBox lbxLegendPosition;
        private ComboBox cbxLegendBackColor;
        private Label lblLegendBackColor;
        private TabPage tabAxes;
        private RadioButton rbtYAxis;
        private RadioButton rbtXAxis;
        private Panel pnlAxis;
        private GroupBox gbxAxisLine;
        private ComboBox cbxAxisStyle;
        private Label lblAxisStyle;
        private TextBox tbxAxisSize;
        private Label lblAxisSize;
        private ComboBox cbxMajorColor;
        private Label lblAxisColor;
        private TextBox tbxMinor;
        private Label lblAxisTitle;
        private Label lblMinor;
        private Button btnTitleAxis;
        private TextBox tbxMajor;
        private TextBox tbxAxisTitle;
        private Label lblMajor;
        private CheckBox chkShowMajorGridLines;
        private TextBox tbxMaxVal;
        private CheckBox chkShowMajorTicks;
        private Label lblAxisMax;
        private CheckBox chkShowMinorTicks;
        private TextBox tbxMinVal;
        private Label lblAxisMin;
        private CheckBox chkShowAxis;
        private TabPage tabSeries;
        private TextBox tbxLabels;
        private TextBox tbxValues;
        private TextBox tbxSeriesName;
        private Label lblMax;
        private GroupBox gbxSeriesGraphic;
        private ComboBox cbxBorderStyle;
        private Label lblBorderStyle;
        private TextBox tbxBorderSize;
        private Label lblBorderSize;
        private ComboBox cbxBorderColor;
        private Label lblBorderColor;
        private ComboBox cbxBackColor;
        private Label lblBackColor;
        private Button btnRemoveSeries;
        private Button btnAddSeries;
        private Label lblMinVal;
        private Label lblSeriesName;
        private ListBox lbxCollection;
        private Label lblCollection;
        private TabPage tabType;
        private Label lblMarker;
        private ComboBox cbxMarker;
        private ComboBox cbxChartEnum;
        private Label lblChartType;
        private GroupBox gbxChartCategory;
        private ListBox lbxChartCatagory;
        private TabPage tabDataSource;
        private CheckBox chkFirstColumnAsLabels;
        private CheckBox chkFirstRowAsLabels;
        private Button btnBuildRange;
        private RadioButton chkPlotByColumns;
        private TextBox tbxDataSourceRange;
        private RadioButton chkPlotByRows;
        private Label lblPlotBy;
        private Label lblDataSourceRange;
        private TabControl tabControl;
        private GroupBox gbxPlotArea;
        private Label lblPlotBorderStyle;
        private Label lblPlotBackColor;
        private Label lblPlotBorderColor;
        private ComboBox cbxPlotBackColor;
        private ComboBox cbxPlotBorderStyle;
        private ComboBox cbxPlotBorderColor;
        private TextBox tbxPlotBorderSize;
        private Label lblPlotBorderSize;
        private GroupBox gbxGrid;
        private Label lblGridStyle;
        private Label lblGridColor;
        private ComboBox cbxGridStyle;
        private ComboBox cbxGridColor;
        private TextBox tbxGridSize;
        private Label lblGridSize;
        private GroupBox gbxChartGraphic;
        private Button btnFont;
        private Label lblFont;
        private TextBox tbxFont;
        private ComboBox cbxFontBackColor;
        private Label lblFontBackColor;
        private Label lblFontBorderColor;
        private ComboBox cbxFontBorderColor;
        private Label lblFontBorderStyle;
        private ComboBox cbxFontBorderStyle;
        private TextBox tbxFontBorderSize;
        private Label lblFontBorderSize;
        private Button btnHidden;
        private TextBox tbxDescription;
        private Label lblDescription;
        private TextBox tbxName;
        private Label lblTitle;
        private Button btnTitleFont;

        /// <summary>
        /// The arguments the form was opened with. FirstColumnAsLabel and FirstRowAsLabel are
        /// nullable to match the three-state check boxes that edit them.
        /// </summary>
        private struct ChartState
        {
            public Chart Chart { get; set; }
            public string DataSource { get; set; }
            public PlotBy PlotBy { get; set; }
            /// <summary>
            /// Column and row of the cell the form was opened at; the evaluator is prepared with
            /// the same cell.
            /// </summary>
            public Point Origin { get; set; }
            public bool? FirstColumnAsLabel { get; set; }
            public bool? FirstRowAsLabel { get; set; }
        }

        /// <summary>
        /// Creates a chart form.
        /// </summary>
        public ChartForm(Worksheet worksheet)
            : this(worksheet, (string)null)
        { }

        /// <summary>
        /// Creates a chart form for a given chart.
        /// </summary>
        public ChartForm(Chart chart)
           : this(chart.Worksheet, chart, null, PlotBy.Rows, 0, 0, null, null)
        {
            // Marks the chart as one the form did not create, so closing without OK leaves it on
            // the worksheet.
            this.chartReadOnly = true;

            // Uses a separate window title for editing an existing chart when the localization
            // table has that entry; otherwise the title stays as it was.
            if (chart.Worksheet.Workbook.Localization.Exists("ChartForm_Title"))
                this.Text = chart.Worksheet.Workbook.Localization["ChartForm_Title"];

            // Index 1 is tabType in the order the pages are added (data source, type, series,
            // axes, legend). An existing chart therefore opens on its type and text settings.
            tabControl.SelectedIndex = 1;
        }

        /// <summary>
        /// Creates a chart form with a given data source range.
        /// </summary>
        public ChartForm(Worksheet worksheet, string dataSource)
            : this(worksheet, dataSource, PlotBy.Rows)
        { }

        /// <summary>
        /// Creates a chart form with a given data source range and plot by option.
        /// </summary>
        public ChartForm(Worksheet worksheet, string dataSource, PlotBy plotBy)
            : this(worksheet, dataSource, plotBy, 0, 0, null, null)
        { }

        /// <summary>
        /// Creates a chart form with a given data source range and plot by option and labels settings.
        /// </summary>
        public ChartForm(Worksheet worksheet, string dataSource, PlotBy plotBy, int column, int row, bool? firstColumnAsLabel, bool? firstRowAsLabel)
            : this(worksheet, worksheet.Drawing.AddChart(column, row), dataSource, plotBy, column, row, firstColumnAsLabel, firstRowAsLabel)
        { }

        /// <summary>
        /// Shared by all constructors, and the order of steps matters. The controls must exist
        /// before localization and the cue banners. The template must exist before createDataUI
        /// applies the data range. refreshingUI is raised before any DataSource is assigned,
        /// because binding a list selects an item and raises the SelectedIndexChanged handlers,
        /// which would otherwise write defaults into the chart.
        /// </summary>
        private ChartForm(Worksheet worksheet, Chart chart, string dataSource, PlotBy plotBy, int column, int row, bool? firstColumnAsLabel, bool? firstRowAsLabel)
        {
            InitializeComponent();

            // Localization runs on the freshly built controls; the same table later supplies the
            // captions that updateLabels switches between.
            worksheet.Workbook.Localization.Localize(this);

            // Show a dash as a cue banner in the empty size and value boxes
            Interop.SendMessage(tbxFontBorderSize.Handle, EM_SETCUEBANNER, 1, "-");
            Interop.SendMessage(tbxBorderSize.Handle, EM_SETCUEBANNER, 1, "-");
            Interop.SendMessage(tbxMinVal.Handle, EM_SETCUEBANNER, 1, "-");
            Interop.SendMessage(tbxMaxVal.Handle, EM_SETCUEBANNER, 1, "-");
            Interop.SendMessage(tbxMajor.Handle, EM_SETCUEBANNER, 1, "-");
            Interop.SendMessage(tbxMinor.Handle, EM_SETCUEBANNER, 1, "-");
            Interop.SendMessage(tbxAxisSize.Handle, EM_SETCUEBANNER, 1, "-");
            Interop.SendMessage(tbxLegendBorderSize.Handle, EM_SETCUEBANNER, 1, "-");
            Interop.SendMessage(tbxGridSize.Handle, EM_SETCUEBANNER, 1, "-");
            Interop.SendMessage(tbxPlotBorderSize.Handle, EM_SETCUEBANNER, 1, "-");

            this.worksheet = worksheet;
            this.evaluator = new EvaluationContext(this.worksheet.Workbook);
            // Expressions are evaluated relative to the chart's origin cell, which is 0,0 when the
            // form is opened for an existing chart.
            this.evaluator.Prepare(this.worksheet, column, row);

            // Captures the chart and its data source settings so that createDataUI and
            // btnBuildRange_Click can read and update them.
            template = new ChartState()
            {
                Chart = chart,
                DataSource = dataSource,
                PlotBy = plotBy,
                Origin = new Point(column, row),
                FirstColumnAsLabel = firstColumnAsLabel,
                FirstRowAsLabel = firstRowAsLabel
            };

            // Applies the requested range to the chart before the controls are filled, so the
            // series list bound below is read after the range is set. For an existing chart this
            // passes a null data source, PlotBy.Rows and null label flags.
            this.createDataUI();


            // Held through every DataSource assignment and through loadData, so the selection
            // events they raise do not reach the chart.
            refreshingUI = true;

            // A deferred query over all KnownColor values; each new List below enumerates it
            // again.
            var knownColorsCollection = ((KnownColor[])Enum.GetValues(typeof(KnownColor)))
                .Select(rc => Color.FromKnownColor(rc));

            // Color.Empty is placed first, so index 0 of every fill and border color box means no
            // color, and the handlers map index 0 back to null. Union also drops duplicate colors.
            var colorsCollection = (new Color[] { Color.Empty })
                .Union(knownColorsCollection);

            // In the same way, "-" at index 0 stands for no dash style. The other entries are
            // DashStyle member names, so the handlers can pass the selected text to Enum.Parse.
            var dashStylesCollection = (new string[] { "-" })
                .Union(Enum.GetNames(typeof(DashStyle)));

            // Index 0 clears the marker shape. cbxMarker_SelectedIndexChanged passes the other
            // entries to Enum.Parse as MarkShape names.
            cbxMarker.DataSource = new string[] { "-", "Lines and Bars", "Pie", "Area & Surface", "Waterfall" };
            // Each box gets its own list instance, so boxes bound through the same form do not
            // share one selection position.
            cbxFontBackColor.DataSource = new List<Color>(colorsCollection);
            cbxFontBorderColor.DataSource = new List<Color>(colorsCollection);
            cbxFontBorderStyle.DataSource = new List<string>(dashStylesCollection);

            // A copy of the series collection. After series are added or removed, refreshSeriesUI
            // must rebind the list.
            lbxCollection.DataSource = new List<Series>(template.Chart.Series);

            cbxBackColor.DataSource = new List<Color>(colorsCollection);
            cbxBorderColor.DataSource = new List<Color>(colorsCollection);
            cbxBorderStyle.DataSource = new List<string>(dashStylesCollection);

            // The axis and grid color boxes get no Color.Empty entry, so every choice is a real
            // color and their handlers have no none case.
            cbxMajorColor.DataSource = new List<Color>(knownColorsCollection);
            cbxAxisStyle.DataSource = new List<string>(dashStylesCollection);

            // Legend positions come straight from the enum, so selected items can be cast back to
            // LegendPosition.
            lbxLegendPosition.DataSource = Enum.GetValues(typeof(LegendPosition));

            cbxLegendBackColor.DataSource = new List<Color>(colorsCollection);
            cbxLegendBorderColor.DataSource = new List<Color>(colorsCollection);
            cbxLegendBorderStyle.DataSource = new List<string>(dashStylesCollection);

            cbxGridColor.DataSource = new List<Color>(knownColorsCollection);
            cbxGridStyle.DataSource = new List<string>(dashStylesCollection);

            cbxPlotBackColor.DataSource = new List<Color>(colorsCollection);
            cbxPlotBorderColor.DataSource = new List<Color>(colorsCollection);
            cbxPlotBorderStyle.DataSource = new List<string>(dashStylesCollection);

            // The category list holds ChartCategory values, which
            // cbxChartType_SelectedIndexChanged casts back.
            lbxChartCatagory.DataSource = Enum.GetValues(typeof(ChartCategory));

            // Runs while refreshingUI is still raised, so filling the controls writes nothing
            // back.
            loadData();

            refreshingUI = false;
        }

        /// <summary>
        /// Copies the template and chart settings into every tab. It runs only inside the
        /// constructor, with refreshingUI raised, and its order matters. The category is selected
        /// before loadChartTypes reads the chart type. The series list is already bound before
        /// loadSeriesData selects an entry in it.
        /// </summary>
        private void loadData()
        {
            // general chart settings

            tbxDataSourceRange.Text = template.DataSource;

            // Both radio buttons are set explicitly, so a PlotBy value other than Rows or Columns
            // would leave neither checked.
            chkPlotByRows.Checked = template.PlotBy == PlotBy.Rows;
            chkPlotByColumns.Checked = template.PlotBy == PlotBy.Columns;

            // The three-state boxes show a null flag through FormatHelpers.ToCheckState;
            // btnBuildRange_Click converts back with ToNullableBool.
            chkFirstRowAsLabels.CheckState = FormatHelpers.ToCheckState(template.FirstRowAsLabel);
            chkFirstColumnAsLabels.CheckState = FormatHelpers.ToCheckState(template.FirstColumnAsLabel);

            var chartCategory = getChartCategory(template.Chart.Type);

            // Selecting the category here does not run its change handler, because refreshingUI is
            // still raised.
            lbxChartCatagory.SelectedItem = chartCategory;
            // Funnel and stock charts swap the series value and label boxes and relabel them; see
            // updateLabels.
            updateLabels(chartCategory == ChartCategory.Funnels || chartCategory == ChartCategory.Stocks);
            loadChartTypes();

            // Marker
            cbxMarker.Enabled = FormatHelpers.EnumToText(template.Chart.Type).ToLowerInvariant().Contains("scatter");
            // The marker box is enabled only for chart types whose display text contains
            // "scatter". A missing MarkShape selects the "-" entry.
            cbxMarker.SelectedItem = template.Chart.MarkShape.HasValue ?
                template.Chart.MarkShape.ToString() : "-";

            // Text
            tbxName.Text = template.Chart.Title;
            tbxDescription.Text = template.Chart.Description;
            updateFontRepresentation(tbxFont, template.Chart.FontName, template.Chart.FontSize, template.Chart.FontBold, template.Chart.FontItalic, template.Chart.FontUnderline, template.Chart.FontStrikeout, template.Chart.TextColor);
            // Only the first color of the fill brush is shown; a null fill selects the None entry,
            // which is Color.Empty.
            cbxFontBackColor.SelectedItem = template.Chart.Fill != null ? FormatHelpers.GetBrushColors(template.Chart.Fill)[0] : Color.Empty;
            cbxFontBorderColor.SelectedItem = template.Chart.LineColor.HasValue ? template.Chart.LineColor.Value : Color.Empty;
            // An empty box shows the "-" cue banner, meaning no border size is set.
            tbxFontBorderSize.Text = template.Chart.LineSize != null ? template.Chart.LineSize.ToString() : string.Empty;
            cbxFontBorderStyle.SelectedItem = template.Chart.LineStyle.HasValue ?
                template.Chart.LineStyle.ToString() : "-";

            // Graphic
            if (template.Chart.Series.Count > 0)
                loadSeriesData(0);
            else
                loadSeriesData(-1);

            // The axis tab starts on the X axis because rbtXAxis is checked when the form is
            // built.
            loadXYAxisData();
            loadLegendData();
        }

        /// <summary>
        /// Rebinds the type box to the ChartType values in the current type's category, selects the
        /// current type, and enables the box only when there is a choice. For example, a Line chart
        /// lists Line and SmoothLine and the box stays enabled. A GaugeRadial chart lists one entry
        /// and the box is disabled. ChartType values without a case in getChartCategory fall into
        /// the Columns list through its default.
        /// </summary>
        private void loadChartTypes()
        {
            // Unbinding first drops the old items before the filtered array is bound.
            cbxChartEnum.DataSource = null;

            ChartCategory category = getChartCategory(template.Chart.Type);
            cbxChartEnum.DataSource = ((ChartType[])Enum.GetValues(typeof(ChartType)))
                .Where(type => getChartCategory(type) == category)
                .ToArray();
            cbxChartEnum.SelectedItem = template.Chart.Type;

            cbxChartEnum.Enabled = cbxChartEnum.Items.Count > 1;
        }

        /// <summary>
        /// Shows the series at the given index in the series editors; with -1 it only disables
        /// them. With -1, currentSeries is left as it is, which is why selectSeries clears it
        /// first; at start-up it is still null.
        /// </summary>
        private void loadSeriesData(int selectedIndeX)
        {
            if (selectedIndeX > -1)
            {
                currentSeries = template.Chart.Series[selectedIndeX];
            }

            TextBox nameBox = tbxSeriesName;
            TextBox valuesBox = tbxValues;
            TextBox labelsBox = tbxLabels;
            ComboBox backColorBox = cbxBackColor;
            ComboBox borderColorBox = cbxBorderColor;

            // The seven series editors are enabled exactly when an index other than -1 is given.
            nameBox.Enabled = valuesBox.Enabled = labelsBox.Enabled = backColorBox.Enabled
                = borderColorBox.Enabled = tbxBorderSize.Enabled = cbxBorderStyle.Enabled = selectedIndeX > -1;

            if (currentSeries == null)
                return;

            // oldUpdatingUI ends up true only when this call raised refreshingUI itself, so a
            // caller that already holds the flag, such as the constructor, keeps it after return.
            // For example, when called through lbxCollection_SelectedIndexChanged the flag is
            // false, so it is raised here and cleared at the end.
            bool oldUpdatingUI = true;
            if (!refreshingUI)
                refreshingUI = oldUpdatingUI = true;
            else
                oldUpdatingUI = false;

            // Moving the list selection raises lbxCollection_SelectedIndexChanged, and the raised
            // flag turns that into a no-op instead of a second load.
            lbxCollection.SelectedIndex = selectedIndeX;

            tbxSeriesName.Text = currentSeries.Name;
            tbxValues.Text = currentSeries.Values;
            tbxLabels.Text = currentSeries.Labels;


            // A null fill selects the None entry, which the color box then paints with the default
            // color of the selected series.
            if (currentSeries.Fill != null)
            {
                cbxBackColor.SelectedItem = FormatHelpers.GetBrushColors(currentSeries.Fill)[0];
                // Forces the owner-drawn box to repaint with the new selection.
                cbxBackColor.Invalidate();
            }
            else
            {
                cbxBackColor.SelectedItem = Color.Empty;
                cbxBackColor.Invalidate();
            }

            if (currentSeries.LineColor.HasValue)
            {
                cbxBorderColor.SelectedItem = currentSeries.LineColor.Value;
                cbxBorderColor.Invalidate();
            }
            else
            {
                cbxBorderColor.SelectedItem = Color.Empty;
                cbxBorderColor.Invalidate();
            }

            if (currentSeries.LineSize != null)
                tbxBorderSize.Text = currentSeries.LineSize.ToString();
            else
                tbxBorderSize.Text = string.Empty;


            // SelectedIndex 0 is the "-" entry, meaning no dash style.
            if (currentSeries.LineStyle.HasValue)
                cbxBorderStyle.SelectedItem = currentSeries.LineStyle.ToString();
            else
                cbxBorderStyle.SelectedIndex = 0;

            if (oldUpdatingUI)
                refreshingUI = false;
        }

        /// <summary>
        /// Fills the axis tab from the X or Y axis settings, chosen by currentMovingOn. Null limits
        /// and units print as empty text, because a nullable value with no value gives an empty
        /// string, so the "-" cue shows. refreshingUI is not raised here. When this runs after a
        /// radio switch, the TextChanged and CheckedChanged handlers run and store the values they
        /// read back into the newly selected axis.
        /// </summary>
        private void loadXYAxisData()
        {
            tbxAxisTitle.Text = currentMovingOn == AxisTarget.XAxis ? template.Chart.XAxisSettings.Title : template.Chart.YAxisSettings.Title;
            tbxMinVal.Text = currentMovingOn == AxisTarget.XAxis ? template.Chart.XAxisSettings.Minimum.ToString() : template.Chart.YAxisSettings.Minimum.ToString();
            tbxMaxVal.Text = currentMovingOn == AxisTarget.XAxis ? template.Chart.XAxisSettings.Maximum.ToString() : template.Chart.YAxisSettings.Maximum.ToString();
            tbxMinor.Text = currentMovingOn == AxisTarget.XAxis ? template.Chart.XAxisSettings.MinorUnit.ToString() : template.Chart.YAxisSettings.MinorUnit.ToString();
            tbxMajor.Text = currentMovingOn == AxisTarget.XAxis ? template.Chart.XAxisSettings.MajorUnit.ToString() : template.Chart.YAxisSettings.MajorUnit.ToString();

            chkShowMajorGridLines.Checked = currentMovingOn == AxisTarget.XAxis ? template.Chart.XAxisSettings.ShowMajorGridLines : template.Chart.YAxisSettings.ShowMajorGridLines;
            chkShowMajorTicks.Checked = currentMovingOn == AxisTarget.XAxis ? template.Chart.XAxisSettings.ShowMajorTicks : template.Chart.YAxisSettings.ShowMajorTicks;
            chkShowMinorTicks.Checked = currentMovingOn == AxisTarget.XAxis ? template.Chart.XAxisSettings.ShowMinorTicks : template.Chart.YAxisSettings.ShowMinorTicks;

            // Axis line color, size and style belong to the chart, not to one axis, so they are
            // the same whichever radio button is checked.
            cbxMajorColor.SelectedItem = template.Chart.AxisColor;
            tbxAxisSize.Text = template.Chart.AxisSize != null ? template.Chart.AxisSize.ToString() : string.Empty;
            cbxAxisStyle.SelectedItem = template.Chart.AxisStyle.HasValue ? template.Chart.AxisStyle.ToString() : "-";
        }

        /// <summary>
        /// Fills the Legend tab, which also holds the plot area and grid group boxes. Each legend
        /// font property that is not set falls back to the matching chart font property for the
        /// preview. The stored legend overrides stay null.
        /// </summary>
        private void loadLegendData()
        {
            chkShowLegend.Checked = template.Chart.ShowLegend;

            lbxLegendPosition.SelectedItem = template.Chart.LegendPosition;

            updateFontRepresentation(tbxLegendName,
                !string.IsNullOrEmpty(template.Chart.LegendFontName) ? template.Chart.LegendFontName : template.Chart.FontName,
                template.Chart.LegendFontSize.HasValue ? template.Chart.LegendFontSize.Value : template.Chart.FontSize,
                template.Chart.LegendFontBold.HasValue ? template.Chart.LegendFontBold.Value : template.Chart.FontBold,
                template.Chart.LegendFontItalic.HasValue ? template.Chart.LegendFontItalic.Value : template.Chart.FontItalic,
                template.Chart.LegendFontUnderline.HasValue ? template.Chart.LegendFontUnderline.Value : template.Chart.FontUnderline,
                template.Chart.LegendFontStrikeout.HasValue ? template.Chart.LegendFontStrikeout.Value : template.Chart.FontStrikeout,
                template.Chart.LegendTextColor.HasValue ? template.Chart.LegendTextColor.Value : template.Chart.TextColor);


            cbxLegendBackColor.SelectedItem =
                template.Chart.LegendFill != null ?
                FormatHelpers.GetBrushColors(template.Chart.LegendFill)[0] :
                Color.Empty;

            cbxLegendBorderColor.SelectedItem = template.Chart.LegendBorderColor.HasValue ? template.Chart.LegendBorderColor.Value : Color.Empty;
            tbxLegendBorderSize.Text = template.Chart.LegendBorderSize != null ? template.Chart.LegendBorderSize.ToString() : string.Empty;
            cbxLegendBorderStyle.SelectedItem =
                template.Chart.LegendBorderStyle.HasValue ?
                template.Chart.LegendBorderStyle.ToString() : "-";

            // The plot area and grid settings live on the same tab and are loaded here with the
            // same None and "-" conventions.
            cbxPlotBackColor.SelectedItem = template.Chart.PlotFill != null ? FormatHelpers.GetBrushColors(template.Chart.PlotFill)[0] : Color.Empty;
            cbxPlotBorderColor.SelectedItem = template.Chart.PlotBorderColor.HasValue ? template.Chart.PlotBorderColor.Value : Color.Empty;
            tbxPlotBorderSize.Text = template.Chart.PlotBorderSize != null ? template.Chart.PlotBorderSize.ToString() : string.Empty;
            cbxPlotBorderStyle.SelectedItem = template.Chart.PlotBorderStyle.HasValue ? template.Chart.PlotBorderStyle.Value.ToString() : "-";


            cbxGridColor.SelectedItem = template.Chart.GridLineColor;
            tbxGridSize.Text = template.Chart.GridLineSize != null ? template.Chart.GridLineSize.ToString() : string.Empty;
            cbxGridStyle.SelectedItem = template.Chart.GridLineStyle.HasValue ? template.Chart.GridLineStyle.ToString() : "-";
        }

        /// <summary>
        /// Returns the text shown for a series in the list. An empty Name yields
        /// DefaultSeriesNameFormat filled with the one-based position, so index 0 is formatted with
        /// 1. A non-empty Name with a NameExpression is evaluated against the worksheet; a non-null
        /// result is converted with the worksheet locale. With a null result or no expression, the
        /// code falls back to Name itself. An expression is never consulted while Name is empty.
        /// </summary>
        private string getSeriesName(Series series, int index)
        {
            if (string.IsNullOrEmpty(series.Name))
            {
                return string.Format(template.Chart.DefaultSeriesNameFormat, index + 1);
            }
            else if (series.NameExpression != null)
            {
                object result = series.NameExpression.Evaluate(this.evaluator);
                if (result != null)
                    return ((IConvertible)result).ToString(this.worksheet.Locale);
            }

            return series.Name;
        }

        /// <summary>
        /// Picks a series color from DefaultColors, cycling through the palette; on each later pass
        /// it blends the base color toward RGB 220. Example: with 6 palette colors and 14 series,
        /// index 7 gives nr = 1, base color DefaultColors[1] and d = ceil(14/6) = 3. A red channel
        /// of 40 then becomes 40 + (180 × 1) / 3 = 100, and a channel of 250 moves down to 240.
        /// While index is below seriesCount, nr stays below d, so each channel stays between its
        /// base value and 220. Indexes 0 to 5 return the palette color unchanged.
        /// </summary>
        private Color getSeriesDefaultColor(int index, int seriesCount)
        {
            int nr = index / template.Chart.DefaultColors.Length;
            Color baseColor = template.Chart.DefaultColors[index % template.Chart.DefaultColors.Length];
            if (nr > 0)
            {
                int d = (int)Math.Ceiling((double)seriesCount / template.Chart.DefaultColors.Length);
                return Color.FromArgb(
                    baseColor.R + ((220 - baseColor.R) * nr) / d,
                    baseColor.G + ((220 - baseColor.G) * nr) / d,
                    baseColor.B + ((220 - baseColor.B) * nr) / d);
            }
            return baseColor;
        }

        /// <summary>
        /// Rebinds the list to a fresh copy of template.Chart.Series after the collection changes;
        /// setting DataSource to null first drops the old copy. refreshingUI is raised to mute
        /// lbxCollection_SelectedIndexChanged during the rebind. It is always cleared on return,
        /// even if the caller had raised it, so callers select a series again afterwards.
        /// </summary>
        private void refreshSeriesUI()
        {
            this.refreshingUI = true;
            lbxCollection.DataSource = null;
            lbxCollection.DataSource = new List<Series>(template.Chart.Series);
            this.refreshingUI = false;
        }

        /// <summary>
        /// Applies the template's range, orientation and label flags to the chart through
        /// SetDataSource. It is called from the constructor and again from btnBuildRange_Click
        /// after the template has been updated from the Data Source tab.
        /// </summary>
        private void createDataUI()
        {
            template.Chart.SetDataSource(template.DataSource, template.PlotBy, template.FirstColumnAsLabel, template.FirstRowAsLabel);
        }

        /// <summary>
        /// Shows a font as text in a read-only box. The text gives family and size, for example
        /// "Arial, 9", and is drawn in that family and style and in the given color. The box keeps
        /// its own font size, so only the text tells the chosen size.
        /// </summary>
        private void updateFontRepresentation(TextBox textBox, string fontFamily, double fontSize, bool fontBold, bool fontItalic, bool fontUnderline, bool fontStrikeout, Color color)
        {

            FontStyle style = FormatHelpers.ToFontStyle(fontBold, fontItalic, fontUnderline, fontStrikeout);

            textBox.Text = string.Format("{0}, {1}", fontFamily, fontSize);
            textBox.Font = new Font(fontFamily, textBox.Font.Size, style);
            textBox.ForeColor = color;
        }

        /// <summary>
        /// Read from the radio button every time, so it always matches the Axes tab; every per-axis
        /// handler routes through it.
        /// </summary>
        private AxisTarget currentMovingOn
        {
            get
            {
                return rbtXAxis.Checked ? AxisTarget.XAxis : AxisTarget.YAxis;
            }
        }

        /// <summary>
        /// Despite its name, InitializeComponent attaches this handler to FormClosed, so it runs
        /// however the form closes. A chart added by one of the worksheet constructors is removed
        /// again whenever the dialog result is anything but OK, for example after Cancel or Escape.
        /// A chart passed to the Chart constructor is never removed here, and the edits already
        /// written into it stay.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (!this.chartReadOnly && this.DialogResult != DialogResult.OK)
            {
                if (template.Chart != null)
                    worksheet.Drawing.Remove(template.Chart);
            }
        }

        private void btnHidden_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Owner-draw handler for the six dash style boxes, despite its name: cbxBorderStyle,
        /// cbxFontBorderStyle, cbxAxisStyle, cbxLegendBorderStyle, cbxGridStyle and
        /// cbxPlotBorderStyle. Item 0 is the "-" entry and is painted as None. Every other item is
        /// a DashStyle name, parsed back and used to draw a 2-pixel sample line across the item.
        /// </summary>
        private void cbxBackColor_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index -1 means there is no item to paint, for example when the list is empty.
            if (e.Index == -1)
                return;

            ComboBox cbx = sender as ComboBox;

            e.DrawBackground();
            e.DrawFocusRectangle();

            Brush backBrush, foreBrush;

            // Disabled is checked before Selected, so a disabled box is painted greyed out even
            // when it has a selection.
            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                backBrush = new SolidBrush(SystemColors.Control);
                foreBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                backBrush = new SolidBrush(SystemColors.Highlight);
                foreBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                backBrush = new SolidBrush(cbx.BackColor);
                foreBrush = new SolidBrush(cbx.ForeColor);
            }

            e.Graphics.FillRectangle(backBrush, e.Bounds);

            if (e.Index == 0)
            {
                e.Graphics.DrawString("None", Font, foreBrush, e.Bounds.Left, e.Bounds.Top + 3);
            }
            else
            {
                // draw the dash selection style
                DashStyle style = (DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), cbx.Items[e.Index].ToString());
                using (Pen p = new Pen(foreBrush, 2))
                {
                    p.DashStyle = style;
                    // Top + 10 is the middle of the 20-pixel item height these boxes use; the line
                    // is inset 5 pixels on each side.
                    e.Graphics.DrawLine(p, e.Bounds.Left + 5, e.Bounds.Top + 10, e.Bounds.Right - 5, e.Bounds.Top + 10);
                }
            }

            // The brushes were created for this one paint and are released here.
            foreBrush.Dispose();
            backBrush.Dispose();
        }

        /// <summary>
        /// Owner-draw handler for all ten color boxes, despite its name. It serves the fill and
        /// border colors of the chart, series, legend and plot, plus the axis and grid colors. Each
        /// item shows a swatch 20 pixels wide and the color name, or None for Color.Empty. In the
        /// series fill box, an empty color is previewed with the default color that
        /// getSeriesDefaultColor gives the selected series.
        /// </summary>
        private void cbxGraphicBorderStyle_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1)
                return;

            ComboBox cbx = sender as ComboBox;

            e.DrawBackground();
            e.DrawFocusRectangle();

            Brush backBrush, foreBrush;

            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                backBrush = new SolidBrush(SystemColors.Control);
                foreBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                backBrush = new SolidBrush(SystemColors.Highlight);
                foreBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                backBrush = new SolidBrush(cbx.BackColor);
                foreBrush = new SolidBrush(cbx.ForeColor);
            }

            e.Graphics.FillRectangle(backBrush, e.Bounds);

            // Every item of these boxes is a Color, so the cast holds.
            Color c = (Color)cbx.Items[e.Index];
            Rectangle colorRect = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 20, e.Bounds.Height - 4);
            if (!c.IsEmpty)
            {
                using (SolidBrush colorBrush = new SolidBrush(c))
                {
                    e.Graphics.FillRectangle(colorBrush, colorRect);
                }
            }
            else if (sender == cbxBackColor && lbxCollection.SelectedIndex > -1)
            {
                // The list's selected index and item count stand for the series index and count,
                // because the list is bound to a copy of the same collection.
                using (SolidBrush colorBrush = new SolidBrush(getSeriesDefaultColor(lbxCollection.SelectedIndex, lbxCollection.Items.Count)))
                {
                    e.Graphics.FillRectangle(colorBrush, colorRect);
                }
            }

            // The outline is drawn even for None, so an empty swatch still shows its frame.
            e.Graphics.DrawRectangle(Pens.Black, colorRect);
            e.Graphics.DrawString(c.IsEmpty ? "None" : c.Name, this.Font, foreBrush, colorRect.Right + 5, e.Bounds.Top + 4);

            foreBrush.Dispose();
            backBrush.Dispose();
        }

        /// <summary>
        /// Applies the Data Source tab. The range text, orientation and three-state label flags are
        /// copied into the template, and the chart's data source is rebuilt. The series list is
        /// then rebound and the first series, or none, is selected. The tab's controls have no
        /// change handlers, so edits there take effect only here.
        /// </summary>
        private void btnBuildRange_Click(object sender, EventArgs e)
        {
            refreshingUI = true;

            template.DataSource = tbxDataSourceRange.Text;
            template.PlotBy = chkPlotByRows.Checked ? PlotBy.Rows : PlotBy.Columns;
            template.FirstColumnAsLabel = FormatHelpers.ToNullableBool(chkFirstColumnAsLabels.CheckState);
            template.FirstRowAsLabel = FormatHelpers.ToNullableBool(chkFirstRowAsLabels.CheckState);

            createDataUI();
            refreshSeriesUI();
            // refreshSeriesUI has already cleared refreshingUI by now, so selectSeries runs
            // normally and loadSeriesData manages the flag itself.
            selectSeries(lbxCollection.Items.Count > 0 ? 0 : -1);

            refreshingUI = false;
        }

        /// <summary>
        /// Wired to the category list, not to a combo box. When the chosen category differs from
        /// the current type's category, the chart type is reset to that category's starting type;
        /// otherwise the current type is kept. For example, a SmoothLine chart stays SmoothLine
        /// when Lines is picked again but becomes Pie when Pies is chosen. The type list, the value
        /// and label box layout and the marker box are then updated to match.
        /// </summary>
        private void cbxChartType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (lbxChartCatagory.SelectedIndex == -1) return;

            ChartCategory selectedCatagory = (ChartCategory)this.lbxChartCatagory.SelectedItem;

            if (getChartCategory(template.Chart.Type) != selectedCatagory)
                template.Chart.Type = fromCatagoryToChartType(selectedCatagory);

            updateLabels(selectedCatagory == ChartCategory.Funnels || selectedCatagory == ChartCategory.Stocks);

            loadChartTypes();

            cbxMarker.Enabled = FormatHelpers.EnumToText(template.Chart.Type).ToLowerInvariant().Contains("scatter");
        }

        /// <summary>
        /// Draws the category list; enum values go through FormatHelpers.EnumToText and anything
        /// else through ToString.
        /// </summary>
        private void lbxListTypes_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1)
                return;

            ListBox listBox = sender as ListBox;
            object item = listBox.Items[e.Index];

            e.DrawBackground();
            e.DrawFocusRectangle();

            Brush backBrush, foreBrush;

            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                backBrush = new SolidBrush(SystemColors.Control);
                foreBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                backBrush = new SolidBrush(SystemColors.Highlight);
                foreBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                backBrush = new SolidBrush(listBox.BackColor);
                foreBrush = new SolidBrush(listBox.ForeColor);
            }

            e.Graphics.FillRectangle(backBrush, e.Bounds);

            string text = item is Enum ? FormatHelpers.EnumToText((Enum)item) : item.ToString();
            e.Graphics.DrawString(
                text,
                listBox.Font,
                foreBrush,
                e.Bounds.X + 2,
                e.Bounds.Y + 2);

            foreBrush.Dispose();
            backBrush.Dispose();
        }

        /// <summary>
        /// With true, for funnel and stock charts, the two series boxes trade places. The label box
        /// moves to the upper slot at Top 70 and the value box to Top 109. Their tab indexes are
        /// swapped too, so tabbing follows the new order. The upper and lower captions switch from
        /// the Min and Max localization entries to the Start and End entries. With false the
        /// original layout is restored, so repeated calls just settle on one of the two layouts.
        /// </summary>
        private void updateLabels(bool isForPieChart)
        {
            lblMinVal.Text = !isForPieChart ?
                worksheet.Workbook.Localization["ChartForm_3.3.Min"] :
                worksheet.Workbook.Localization["ChartForm_3.3.Start"];

            lblMax.Text = !isForPieChart ?
                worksheet.Workbook.Localization["ChartForm_3.3.Max"] :
                worksheet.Workbook.Localization["ChartForm_3.3.End"];

            tbxValues.Top = !isForPieChart ?
                70 :
                109;

            tbxValues.TabIndex = !isForPieChart ?
                7 :
                9;

            tbxLabels.Top = !isForPieChart ?
                109 :
                70;

            tbxLabels.TabIndex = !isForPieChart ?
                9 :
                7;
        }

        /// <summary>
        /// Stores the chosen type and checks again whether the marker box applies. Index -1 occurs
        /// while loadChartTypes has the box unbound.
        /// </summary>
        private void cbxChartEnum_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (this.cbxChartEnum.SelectedIndex == -1)
                return;

            template.Chart.Type = (ChartType)this.cbxChartEnum.SelectedItem;

            cbxMarker.Enabled = FormatHelpers.EnumToText(template.Chart.Type).ToLowerInvariant().Contains("scatter");
        }

        /// <summary>
        /// Index 0 ("-") clears the marker; any other entry's text is parsed as a MarkShape member
        /// name.
        /// </summary>
        private void cbxMarker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (this.cbxMarker.SelectedIndex == -1)
                return;

            template.Chart.MarkShape = cbxMarker.SelectedIndex == 0 ?
                (MarkShape?)null :
                (MarkShape)Enum.Parse(typeof(MarkShape), cbxMarker.Text);
        }

        /// <summary>
        /// Draws the marker box entries as their plain strings.
        /// </summary>
        private void cbxListTypes_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1)
                return;

            ComboBox cbx = sender as ComboBox;
            object item = cbx.Items[e.Index];

            e.DrawBackground();
            e.DrawFocusRectangle();

            Brush backBrush, foreBrush;

            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                backBrush = new SolidBrush(SystemColors.Control);
                foreBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                backBrush = new SolidBrush(SystemColors.Highlight);
                foreBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                backBrush = new SolidBrush(cbx.BackColor);
                foreBrush = new SolidBrush(cbx.ForeColor);
            }

            e.Graphics.FillRectangle(backBrush, e.Bounds);

            e.Graphics.DrawString(
                item.ToString(),
                cbx.Font,
                foreBrush,
                e.Bounds);

            foreBrush.Dispose();
            backBrush.Dispose();
        }

        /// <summary>
        /// The title box is tbxName; its text goes straight to Chart.Title on every change.
        /// </summary>
        private void tbxTitle_TextChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            template.Chart.Title = tbxName.Text;
        }

        /// <summary>
        /// Edits the title font with the picker seeded from the title properties. On OK each
        /// returned value is stored without substitution, unlike bntFont_Click, which replaces
        /// nulls with defaults.
        /// </summary>
        private void bntTitleFont_Click(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            FontPickerForm f = new FontPickerForm(
                worksheet.Workbook,
                template.Chart.TitleFontName,
                template.Chart.TitleFontSize,
                template.Chart.TitleFontBold,
                template.Chart.TitleFontItalic,
                template.Chart.TitleFontUnderline,
                template.Chart.TitleFontStrikeout,
                template.Chart.TitleTextColor);
            // ShowDialog blocks until the picker closes; the result is read afterwards, and the
            // picker is disposed whether or not OK was chosen.
            f.ShowDialog(this);

            if (f.DialogResult == DialogResult.OK)
            {
                template.Chart.TitleFontName = f.FontName;
                template.Chart.TitleFontSize = f.FontSize;
                template.Chart.TitleFontBold = f.Bold;
                template.Chart.TitleFontItalic = f.Italic;
                template.Chart.TitleFontUnderline = f.Underline;
                template.Chart.TitleFontStrikeout = f.Strikeout;
                template.Chart.TitleTextColor = f.TextColor;
            }
            f.Dispose();
        }

        private void tbxDescription_TextChanged(object sender, EventArgs e)
        {
            if (refreshingUI) return;

            this.template.Chart.Description = tbxDescription.Text;
        }

        /// <summary>
        /// Edits the chart's base font, which the legend and axis title pickers in this form fall
        /// back to. Any value the picker leaves null is replaced with a default: family Arial, size
        /// 9, no styles and black text. The read-only preview is then refreshed.
        /// </summary>
        private void bntFont_Click(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            FontPickerForm f = new FontPickerForm(
                worksheet.Workbook,
                template.Chart.FontName,
                template.Chart.FontSize,
                template.Chart.FontBold,
                template.Chart.FontItalic,
                template.Chart.FontUnderline,
                template.Chart.FontStrikeout,
                template.Chart.TextColor);
            f.ShowDialog(this);

            if (f.DialogResult == DialogResult.OK)
            {
                template.Chart.FontName = string.IsNullOrEmpty(f.FontName) ?
                    "Arial" : f.FontName;
                template.Chart.FontSize = f.FontSize.HasValue ? f.FontSize.Value : 9;
                template.Chart.FontBold = f.Bold.HasValue ? f.Bold.Value : false;
                template.Chart.FontItalic = f.Italic.HasValue ? f.Italic.Value : false;
                template.Chart.FontUnderline = f.Underline.HasValue ? f.Underline.Value : false;
                template.Chart.FontStrikeout = f.Strikeout.HasValue ? f.Strikeout.Value : false;
                template.Chart.TextColor = f.TextColor.HasValue ? f.TextColor.Value : Color.Black;

                updateFontRepresentation(tbxFont, template.Chart.FontName, template.Chart.FontSize, template.Chart.FontBold, template.Chart.FontItalic, template.Chart.FontUnderline, template.Chart.FontStrikeout, template.Chart.TextColor);
            }
            f.Dispose();
        }

        /// <summary>
        /// Wired to cbxFontBackColor, the chart-level fill. Index 0 is Color.Empty and clears the
        /// fill; any other color becomes a new solid brush.
        /// </summary>
        private void cbxBackColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            template.Chart.Fill = cbxFontBackColor.SelectedIndex == 0 ?
                null : new IxvoTran.Drawing.SolidBrush((Color)cbxFontBackColor.SelectedItem);
        }

        /// <summary>
        /// Wired to cbxFontBorderColor; index 0 clears the chart border color.
        /// </summary>
        private void cbxBorderColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            template.Chart.LineColor = cbxFontBorderColor.SelectedIndex == 0 ?
                (Color?)null : (Color)cbxFontBorderColor.SelectedItem;
        }

        /// <summary>
        /// Wired to tbxFontBorderSize for the chart border width and run on every keystroke. It has
        /// no refreshingUI check, so loadData's assignment also passes through it.
        /// ParseMeasureOrDefault gets the current size as its default, or DefaultLineSize when no
        /// size is set.
        /// </summary>
        private void tbxBorderSize_TextChanged(object sender, EventArgs e)
        {
            template.Chart.LineSize = FormatHelpers.ParseMeasureOrDefault(tbxFontBorderSize.Text, template.Chart.LineSize ?? template.Chart.DefaultLineSize, true);
        }

        /// <summary>
        /// On leaving the box, the text is replaced with the stored size's own string form, so the
        /// box shows what was stored rather than what was typed.
        /// </summary>
        private void tbxBorderSize_Leave(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (template.Chart.LineSize != null)
                tbxFontBorderSize.Text = template.Chart.LineSize.ToString();
        }

        /// <summary>
        /// Wired to cbxFontBorderStyle; the "-" entry clears the chart border style, and any other
        /// entry is parsed as a DashStyle name.
        /// </summary>
        private void cbxBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (cbxFontBorderStyle.SelectedIndex == 0)
                template.Chart.LineStyle = null;
            else
                template.Chart.LineStyle = (DashStyle)Enum.Parse(typeof(DashStyle), cbxFontBorderStyle.Text);
        }

        /// <summary>
        /// Passes the user's selection to selectSeries; selection changes made by code are muted by
        /// refreshingUI.
        /// </summary>
        private void lbxCollection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            int value = (sender as ListBox).SelectedIndex;

            selectSeries(value);
        }

        /// <summary>
        /// The single entry point for changing the edited series. With -1 it drops currentSeries
        /// and blanks the name, values and labels boxes under refreshingUI, so their TextChanged
        /// handlers do not write empty text into a series. loadSeriesData then disables the
        /// editors. The color, size and style boxes keep their last values while disabled.
        /// </summary>
        private void selectSeries(int index)
        {
            if (index == -1)
            {
                currentSeries = null;
                refreshingUI = true;
                tbxSeriesName.Text = string.Empty;
                tbxValues.Text = string.Empty;
                tbxLabels.Text = string.Empty;
                refreshingUI = false;
            }

            loadSeriesData(index);
        }

        /// <summary>
        /// Each item is drawn with getSeriesName, so unnamed series show the default name and
        /// others may show an evaluated expression; items that are not a Series are skipped.
        /// </summary>
        private void lbxCollection_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1)
                return;

            ListBox lbx = sender as ListBox;
            Series series = lbx.Items[e.Index] as Series;
            if (series == null) return;

            e.DrawBackground();
            e.DrawFocusRectangle();

            Brush backBrush, foreBrush;

            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                backBrush = new SolidBrush(SystemColors.Control);
                foreBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                backBrush = new SolidBrush(SystemColors.Highlight);
                foreBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                backBrush = new SolidBrush(lbx.BackColor);
                foreBrush = new SolidBrush(lbx.ForeColor);
            }

            e.Graphics.FillRectangle(backBrush, e.Bounds);

            e.Graphics.DrawString(
                getSeriesName(series, e.Index),
                lbx.Font,
                foreBrush,
                e.Bounds);

            foreBrush.Dispose();
            backBrush.Dispose();
        }

        /// <summary>
        /// Adds an empty series to the chart, rebinds the list and selects the new entry.
        /// </summary>
        private void btnAddSeries_Click(object sender, EventArgs e)
        {
            var series = template.Chart.Series.Add();
            refreshSeriesUI();
            // Setting the index raises lbxCollection_SelectedIndexChanged, which loads the new
            // series through selectSeries.
            lbxCollection.SelectedIndex = template.Chart.Series.IndexOf(series);

            // When the new series is the only one, the rebind may already have put the selection
            // on index 0 while events were muted. Setting the same index then raises nothing, so
            // this load covers that case.
            if (lbxCollection.Items.Count == 1)
                loadSeriesData(0);
        }

        /// <summary>
        /// Removes the edited series and selects the one before it, or the first series when the
        /// first was removed. Example: with four series, removing the third (index 2) selects index
        /// 1.
        /// </summary>
        private void btnRemoveSeries_Click(object sender, EventArgs e)
        {
            if (currentSeries == null)
                return;

            // The position is taken before removal, because IndexOf cannot find the series
            // afterwards.
            int lastSelected = template.Chart.Series.IndexOf(currentSeries);

            template.Chart.Series.Remove(currentSeries);
            refreshSeriesUI();

            if (template.Chart.Series.Count > 0)
            {
                var old = lbxCollection.SelectedIndex;
                lbxCollection.SelectedIndex = Math.Max(0, lastSelected - 1);

                // Setting SelectedIndex raises no event when the selection is already there after
                // the rebind, so the series is then loaded directly.
                if (old == lbxCollection.SelectedIndex)
                    selectSeries(lbxCollection.SelectedIndex);
            }
            else
                selectSeries(-1);
        }

        /// <summary>
        /// Each keystroke writes the name into the series; the Leave handler then shows the name as
        /// stored.
        /// </summary>
        private void tbxSeriesName_TextChanged(object sender, EventArgs e)
        {
            if (refreshingUI || currentSeries == null)
                return;

            currentSeries.Name = tbxSeriesName.Text;
        }

        /// <summary>
        /// Stores the values text as typed into the series; tbxValues_Leave shows it again as the
        /// series keeps it.
        /// </summary>
        private void tbxVlues_TextChanged(object sender, EventArgs e)
        {
            if (refreshingUI || currentSeries == null)
                return;

            currentSeries.Values = tbxValues.Text;
        }

        /// <summary>
        /// Stores the labels text into the series, following the same write-through rule as the
        /// values box.
        /// </summary>
        private void tbxLabels_TextChanged(object sender, EventArgs e)
        {
            if (refreshingUI || currentSeries == null)
                return;

            currentSeries.Labels = tbxLabels.Text;
        }

        /// <summary>
        /// An empty color clears the series fill, and the color box then previews the series
        /// default color.
        /// </summary>
        private void cbxGraphicBackColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI ||
                currentSeries == null ||
                cbxBackColor.SelectedIndex == -1)
                return;

            if (((Color)cbxBackColor.SelectedItem).IsEmpty)
                currentSeries.Fill = null;
            else
                currentSeries.Fill = new IxvoTran.Drawing.SolidBrush((Color)cbxBackColor.SelectedItem);
        }

        /// <summary>
        /// An empty color clears the series border color; any other entry is stored as is.
        /// </summary>
        private void cbxGraphicBorderColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI ||
                currentSeries == null ||
                cbxBorderColor.SelectedIndex == -1)
                return;

            if (((Color)cbxBorderColor.SelectedItem).IsEmpty)
                currentSeries.LineColor = (Color?)null;
            else
                currentSeries.LineColor = (Color)cbxBorderColor.SelectedItem;
        }

        /// <summary>
        /// Parsed like the chart border size, with the series size or the chart's DefaultLineSize
        /// as the default. Unlike the chart-level handler, it checks refreshingUI and needs a
        /// selected series.
        /// </summary>
        private void tbxGraphicBorderSize_TextChanged(object sender, EventArgs e)
        {
            if (currentSeries == null || refreshingUI)
                return;

            currentSeries.LineSize = FormatHelpers.ParseMeasureOrDefault(tbxBorderSize.Text, currentSeries.LineSize ?? template.Chart.DefaultLineSize, true);
        }

        /// <summary>
        /// Shows the stored series border size again once focus leaves, when one is set.
        /// </summary>
        private void tbxGraphicBorderSize_Leave(object sender, EventArgs e)
        {
            if (currentSeries == null || refreshingUI)
                return;

            if (currentSeries.LineSize != null)
                tbxBorderSize.Text = currentSeries.LineSize.ToString();
        }

        /// <summary>
        /// Index 0 ("-") clears the series border style; other entries are parsed as DashStyle
        /// names.
        /// </summary>
        private void cbxGraphicBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI ||
                currentSeries == null ||
                cbxBorderStyle.SelectedIndex == -1)
                return;

            if (cbxBorderStyle.SelectedIndex == 0)
                currentSeries.LineStyle = null;
            else
                currentSeries.LineStyle = (DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), cbxBorderStyle.Text);
        }

        /// <summary>
        /// Rewrites the box with the name the series holds once focus leaves.
        /// </summary>
        private void tbxSeriesName_Leave(object sender, EventArgs e)
        {
            if (refreshingUI || currentSeries == null)
                return;

            tbxSeriesName.Text = currentSeries.Name;
        }

        /// <summary>
        /// Rewrites the values box from the series once focus leaves.
        /// </summary>
        private void tbxValues_Leave(object sender, EventArgs e)
        {
            if (refreshingUI || currentSeries == null)
                return;

            tbxValues.Text = currentSeries.Values;
        }

        /// <summary>
        /// Rewrites the labels box from the series once focus leaves.
        /// </summary>
        private void tbxLabels_Leave(object sender, EventArgs e)
        {
            if (refreshingUI || currentSeries == null)
                return;

            tbxLabels.Text = currentSeries.Labels;
        }

        /// <summary>
        /// CheckedChanged fires both for the button being checked and for the one being cleared.
        /// Only the newly checked one reloads the axis tab, after clearing the other button
        /// explicitly.
        /// </summary>
        private void rbtXAxis_CheckedChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (rbtXAxis.Checked)
            {
                rbtYAxis.Checked = false;
                loadXYAxisData();
            }
        }

        /// <summary>
        /// Mirror of the X axis handler for the Y axis.
        /// </summary>
        private void rbtYAxis_CheckedChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (rbtYAxis.Checked)
            {
                rbtXAxis.Checked = false;
                loadXYAxisData();
            }
        }

        /// <summary>
        /// Writes the title text to whichever axis is selected at the moment of the change.
        /// </summary>
        private void tbxAxisTitle_TextChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (currentMovingOn == AxisTarget.XAxis)
            {
                template.Chart.XAxisSettings.Title = tbxAxisTitle.Text;
                return;
            }

            if (currentMovingOn == AxisTarget.YAxis)
                template.Chart.YAxisSettings.Title = tbxAxisTitle.Text;
        }

        /// <summary>
        /// Edits the title font of the selected axis. Axis properties that are unset are seeded
        /// from the chart font. On OK every returned value is stored on the axis, so values seeded
        /// from the chart font become the axis's own if the picker returns them.
        /// </summary>
        private void btnTitleAxis_Click(object sender, EventArgs e)
        {

            if (refreshingUI)
                return;

            AxisSettings settings = null;

            if (currentMovingOn == AxisTarget.XAxis)
                settings = template.Chart.XAxisSettings;
            else if (currentMovingOn == AxisTarget.YAxis)
                settings = template.Chart.YAxisSettings;

            if (settings == null) return;

            FontPickerForm f = new FontPickerForm(
                worksheet.Workbook,
                !string.IsNullOrEmpty(settings.TitleFontName) ? settings.TitleFontName : template.Chart.FontName,
                settings.TitleFontSize != null ? settings.TitleFontSize : template.Chart.FontSize,
                settings.TitleFontBold != null ? settings.TitleFontBold : template.Chart.FontBold,
                settings.TitleFontItalic != null ? settings.TitleFontItalic : template.Chart.FontItalic,
                settings.TitleFontUnderline != null ? settings.TitleFontUnderline : template.Chart.FontUnderline,
                settings.TitleFontStrikeout != null ? settings.TitleFontStrikeout : template.Chart.FontStrikeout,
                settings.TitleTextColor != null ? settings.TitleTextColor : template.Chart.TextColor);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                settings.TitleFontName = f.FontName;
                settings.TitleFontSize = f.FontSize;
                settings.TitleFontBold = f.Bold;
                settings.TitleFontItalic = f.Italic;
                settings.TitleFontUnderline = f.Underline;
                settings.TitleFontStrikeout = f.Strikeout;
                settings.TitleTextColor = f.TextColor;
            }
            f.Dispose();
        }

        /// <summary>
        /// Sets the minimum of the selected axis. Empty text stores null, which shows as the "-"
        /// cue. Text that double.TryParse rejects under the current culture is ignored, so a
        /// half-typed number keeps the previous value. Negative minimums such as "-5" are accepted.
        /// </summary>
        private void tbxMinVal_TextChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (string.IsNullOrEmpty(tbxMinVal.Text))
            {
                if (currentMovingOn == AxisTarget.XAxis)
                {
                    template.Chart.XAxisSettings.Minimum = null;
                    return;
                }

                if (currentMovingOn == AxisTarget.YAxis)
                    template.Chart.YAxisSettings.Minimum = null;

                return;
            }

            double value;
            if (!double.TryParse(tbxMinVal.Text, out value)) return;

            if (currentMovingOn == AxisTarget.XAxis)
            {
                template.Chart.XAxisSettings.Minimum = value;
                return;
            }

            if (currentMovingOn == AxisTarget.YAxis)
                template.Chart.YAxisSettings.Minimum = value;
        }

        /// <summary>
        /// Follows the same rules as the minimum; nothing here keeps the maximum above the minimum.
        /// </summary>
        private void tbxMaxVal_TextChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (string.IsNullOrEmpty(tbxMaxVal.Text))
            {
                if (currentMovingOn == AxisTarget.XAxis)
                {
                    template.Chart.XAxisSettings.Maximum = null;
                    return;
                }

                if (currentMovingOn == AxisTarget.YAxis)
                    template.Chart.YAxisSettings.Maximum = null;

                return;
            }

            double value;
            if (!double.TryParse(tbxMaxVal.Text, out value)) return;

            if (currentMovingOn == AxisTarget.XAxis)
            {
                template.Chart.XAxisSettings.Maximum = value;
                return;
            }

            if (currentMovingOn == AxisTarget.YAxis)
                template.Chart.YAxisSettings.Maximum = value;
        }

        /// <summary>
        /// Works like the limits, but zero and negative units are also ignored, so "0" or "-1"
        /// leaves the previous major unit in place.
        /// </summary>
        private void tbxMajor_TextChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (string.IsNullOrEmpty(tbxMajor.Text))
            {
                if (currentMovingOn == AxisTarget.XAxis)
                {
                    template.Chart.XAxisSettings.MajorUnit = null;
                    return;
                }

                if (currentMovingOn == AxisTarget.YAxis)
                    template.Chart.YAxisSettings.MajorUnit = null;

                return;
            }

            double value;
            if (!double.TryParse(tbxMajor.Text, out value)) return;

            if (value <= 0) return;

            if (currentMovingOn == AxisTarget.XAxis)
            {
                template.Chart.XAxisSettings.MajorUnit = value;
                return;
            }

            if (currentMovingOn == AxisTarget.YAxis)
                template.Chart.YAxisSettings.MajorUnit = value;
        }

        /// <summary>
        /// Works like the major unit; no relation between the minor and major unit is enforced.
        /// </summary>
        private void tbxMinor_TextChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (string.IsNullOrEmpty(tbxMinor.Text))
            {
                if (currentMovingOn == AxisTarget.XAxis)
                {
                    template.Chart.XAxisSettings.MinorUnit = null;
                    return;
                }

                if (currentMovingOn == AxisTarget.YAxis)
                    template.Chart.YAxisSettings.MinorUnit = null;

                return;
            }

            double value;
            if (!double.TryParse(tbxMinor.Text, out value)) return;

            if (value <= 0) return;

            if (currentMovingOn == AxisTarget.XAxis)
            {
                template.Chart.XAxisSettings.MinorUnit = value;
                return;
            }

            if (currentMovingOn == AxisTarget.YAxis)
                template.Chart.YAxisSettings.MinorUnit = value;
        }

        /// <summary>
        /// This and the two tick check boxes each write to whichever axis is selected when the
        /// change happens.
        /// </summary>
        private void chkShowMajorGridLines_CheckedChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (currentMovingOn == AxisTarget.XAxis)
            {
                template.Chart.XAxisSettings.ShowMajorGridLines = chkShowMajorGridLines.Checked;
                return;
            }

            if (currentMovingOn == AxisTarget.YAxis)
                template.Chart.YAxisSettings.ShowMajorGridLines = chkShowMajorGridLines.Checked;
        }

        private void chkShowMajorTicks_CheckedChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (currentMovingOn == AxisTarget.XAxis)
            {
                template.Chart.XAxisSettings.ShowMajorTicks = chkShowMajorTicks.Checked;
                return;
            }

            if (currentMovingOn == AxisTarget.YAxis)
                template.Chart.YAxisSettings.ShowMajorTicks = chkShowMajorTicks.Checked;
        }

        private void chkShowMinorTicks_CheckedChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (currentMovingOn == AxisTarget.XAxis)
            {
                template.Chart.XAxisSettings.ShowMinorTicks = chkShowMinorTicks.Checked;
                return;
            }

            if (currentMovingOn == AxisTarget.YAxis)
                template.Chart.YAxisSettings.ShowMinorTicks = chkShowMinorTicks.Checked;
        }

        /// <summary>
        /// The axis line color applies to the whole chart, not to one axis, and this box has no
        /// None entry.
        /// </summary>
        private void cbxMajorColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI || cbxMajorColor.SelectedIndex == -1)
                return;

            template.Chart.AxisColor = (Color)cbxMajorColor.SelectedItem;
        }

        /// <summary>
        /// The "-" entry clears the chart-wide axis line style; other entries are parsed as
        /// DashStyle names.
        /// </summary>
        private void cbxAxisStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI || cbxAxisStyle.SelectedIndex == -1)
                return;

            if (cbxAxisStyle.SelectedIndex == 0)
                template.Chart.AxisStyle = null;
            else
                template.Chart.AxisStyle = (DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), cbxAxisStyle.Text);
        }

        /// <summary>
        /// Chart-wide axis line width, parsed like the other sizes. It has no refreshingUI check,
        /// so it also runs when loadXYAxisData fills the box.
        /// </summary>
        private void tbxAxisSize_TextChanged(object sender, EventArgs e)
        {
            template.Chart.AxisSize = FormatHelpers.ParseMeasureOrDefault(tbxAxisSize.Text, template.Chart.AxisSize ?? template.Chart.DefaultLineSize, true);
        }

        /// <summary>
        /// Shows the stored axis width again once focus leaves, when one is set.
        /// </summary>
        private void tbxAxisSize_Leave(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (template.Chart.AxisSize != null)
                tbxAxisSize.Text = template.Chart.AxisSize.ToString();
        }

        /// <summary>
        /// Draws the legend position box, lbxLegendPosition, whose items are the LegendPosition
        /// values bound in the constructor.
        /// </summary>
        private void lbxFontPosition_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1)
                return;

            ComboBox cbx = sender as ComboBox;
            LegendPosition item = (LegendPosition)cbx.Items[e.Index];

            e.DrawBackground();
            e.DrawFocusRectangle();

            Brush backBrush, foreBrush;

            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                backBrush = new SolidBrush(SystemColors.Control);
                foreBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                backBrush = new SolidBrush(SystemColors.Highlight);
                foreBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                backBrush = new SolidBrush(cbx.BackColor);
                foreBrush = new SolidBrush(cbx.ForeColor);
            }

            e.Graphics.FillRectangle(backBrush, e.Bounds);

            e.Graphics.DrawString(
                FormatHelpers.EnumToText(item),
                cbx.Font,
                foreBrush,
                e.Bounds);

            foreBrush.Dispose();
            backBrush.Dispose();
        }

        /// <summary>
        /// Stores the chosen legend position; -1 means nothing is selected.
        /// </summary>
        private void lbxFontPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI || lbxLegendPosition.SelectedIndex == -1)
                return;

            template.Chart.LegendPosition = (LegendPosition)lbxLegendPosition.SelectedItem;
        }

        /// <summary>
        /// Shows or hides the legend by writing the check state straight to the chart.
        /// </summary>
        private void chkShowLegend_CheckedChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            template.Chart.ShowLegend = chkShowLegend.Checked;
        }

        /// <summary>
        /// Wired to btnLegendFont. It opens the picker seeded with the legend font, each unset
        /// property taking the chart font's value.
        /// </summary>
        private void tbxLegendName_Click(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            FontPickerForm f = new FontPickerForm(
                worksheet.Workbook,
                !string.IsNullOrEmpty(template.Chart.LegendFontName) ? template.Chart.LegendFontName : template.Chart.FontName,
                template.Chart.LegendFontSize.HasValue ? template.Chart.LegendFontSize.Value : template.Chart.FontSize,
                template.Chart.LegendFontBold.HasValue ? template.Chart.LegendFontBold.Value : template.Chart.FontBold,
                template.Chart.LegendFontItalic.HasValue ? template.Chart.LegendFontItalic.Value : template.Chart.FontItalic,
                template.Chart.LegendFontUnderline.HasValue ? template.Chart.LegendFontUnderline.Value : template.Chart.FontUnderline,
                template.Chart.LegendFontStrikeout.HasValue ? template.Chart.LegendFontStrikeout.Value : template.Chart.FontStrikeout,
                template.Chart.LegendTextColor.HasValue ? template.Chart.LegendTextColor.Value : template.Chart.TextColor);

            f.ShowDialog(this);

            if (f.DialogResult == DialogResult.OK)
            {
                // Only values the picker returns are applied. A blank result keeps the existing
                // legend override instead of resetting it to the chart font.
                if (!string.IsNullOrEmpty(f.FontName))
                    template.Chart.LegendFontName = f.FontName;

                if (f.FontSize.HasValue)
                    template.Chart.LegendFontSize = f.FontSize.Value;

                if (f.Bold.HasValue)
                    template.Chart.LegendFontBold = f.Bold;

                if (f.Italic.HasValue)
                    template.Chart.LegendFontItalic = f.Italic;

                if (f.Underline.HasValue)
                    template.Chart.LegendFontUnderline = f.Underline;

                if (f.Strikeout.HasValue)
                    template.Chart.LegendFontStrikeout = f.Strikeout;

                if (f.TextColor.HasValue)
                    template.Chart.LegendTextColor = f.TextColor.Value;

                // Refreshes the preview with the same fallback rule that loadLegendData uses.
                updateFontRepresentation(tbxLegendName,
                     !string.IsNullOrEmpty(template.Chart.LegendFontName) ? template.Chart.LegendFontName : template.Chart.FontName,
                     template.Chart.LegendFontSize.HasValue ? template.Chart.LegendFontSize.Value : template.Chart.FontSize,
                     template.Chart.LegendFontBold.HasValue ? template.Chart.LegendFontBold.Value : template.Chart.FontBold,
                     template.Chart.LegendFontItalic.HasValue ? template.Chart.LegendFontItalic.Value : template.Chart.FontItalic,
                     template.Chart.LegendFontUnderline.HasValue ? template.Chart.LegendFontUnderline.Value : template.Chart.FontUnderline,
                     template.Chart.LegendFontStrikeout.HasValue ? template.Chart.LegendFontStrikeout.Value : template.Chart.FontStrikeout,
                     template.Chart.LegendTextColor.HasValue ? template.Chart.LegendTextColor.Value : template.Chart.TextColor);
            }
            f.Dispose();
        }

        /// <summary>
        /// Index 0 clears the legend fill; other colors become a new solid brush.
        /// </summary>
        private void cbxLegendBackColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            template.Chart.LegendFill = cbxLegendBackColor.SelectedIndex == 0 ?
                null : new IxvoTran.Drawing.SolidBrush((Color)cbxLegendBackColor.SelectedItem);
        }

        /// <summary>
        /// Index 0 clears the legend border color.
        /// </summary>
        private void cbxLegendBorderColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            template.Chart.LegendBorderColor = cbxLegendBorderColor.SelectedIndex == 0 ?
                (Color?)null : (Color)cbxLegendBorderColor.SelectedItem;
        }

        /// <summary>
        /// The "-" entry clears the legend border style.
        /// </summary>
        private void cbxLegendBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (cbxLegendBorderStyle.SelectedIndex == 0)
                template.Chart.LegendBorderStyle = null;
            else
                template.Chart.LegendBorderStyle = (DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), cbxLegendBorderStyle.Text);
        }

        /// <summary>
        /// Parsed like the other sizes, with the legend size or DefaultLineSize as the default.
        /// </summary>
        private void tbxLegendBorderSize_TextChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            template.Chart.LegendBorderSize = FormatHelpers.ParseMeasureOrDefault(tbxLegendBorderSize.Text, template.Chart.LegendBorderSize ?? template.Chart.DefaultLineSize, true);
        }

        private void tbxLegendBorderSize_Leave(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (template.Chart.LegendBorderSize != null)
                tbxLegendBorderSize.Text = template.Chart.LegendBorderSize.ToString();
        }

        /// <summary>
        /// The grid color box holds only real colors, so the selection is stored directly.
        /// </summary>
        private void cbxGridColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            template.Chart.GridLineColor = (Color)cbxGridColor.SelectedItem;
        }

        /// <summary>
        /// Parsed like the other sizes, with the grid size or DefaultLineSize as the default.
        /// </summary>
        private void tbxGridLineSize_TextChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            template.Chart.GridLineSize = FormatHelpers.ParseMeasureOrDefault(tbxGridSize.Text, template.Chart.GridLineSize ?? template.Chart.DefaultLineSize, true);
        }

        private void tbxGridLineSize_Leave(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (template.Chart.GridLineSize != null)
                tbxGridSize.Text = template.Chart.GridLineSize.ToString();
        }

        /// <summary>
        /// The "-" entry clears the grid line style.
        /// </summary>
        private void cbxGridStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (cbxGridStyle.SelectedIndex == 0)
                template.Chart.GridLineStyle = null;
            else
                template.Chart.GridLineStyle = (DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), cbxGridStyle.Text);
        }

        /// <summary>
        /// Index 0 clears the plot area fill; other colors become a new solid brush.
        /// </summary>
        private void cbxPlotBackColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            template.Chart.PlotFill = cbxPlotBackColor.SelectedIndex == 0 ?
                null : new IxvoTran.Drawing.SolidBrush((Color)cbxPlotBackColor.SelectedItem);
        }

        /// <summary>
        /// Index 0 clears the plot border color.
        /// </summary>
        private void cbxPlotBorderColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            template.Chart.PlotBorderColor = cbxPlotBorderColor.SelectedIndex == 0 ?
                (Color?)null : (Color)cbxPlotBorderColor.SelectedItem;
        }

        /// <summary>
        /// Parsed like the other sizes, with the plot size or DefaultLineSize as the default.
        /// </summary>
        private void tbxPlotBorderSize_TextChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            template.Chart.PlotBorderSize = FormatHelpers.ParseMeasureOrDefault(tbxPlotBorderSize.Text, template.Chart.PlotBorderSize ?? template.Chart.DefaultLineSize, true);
        }

        private void tbxPlotBorderSize_Leave(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (template.Chart.PlotBorderSize != null)
                tbxPlotBorderSize.Text = template.Chart.PlotBorderSize.ToString();
        }

        /// <summary>
        /// The "-" entry clears the plot border style.
        /// </summary>
        private void cbxPlotBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshingUI)
                return;

            if (cbxPlotBorderStyle.SelectedIndex == 0)
                template.Chart.PlotBorderStyle = null;
            else
                template.Chart.PlotBorderStyle = (DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), cbxPlotBorderStyle.Text);
        }

        /// <summary>
        /// Maps each chart type to the category shown in the list. The stock types are split: Stock
        /// alone is in Stocks, while HLC, OHLC, Candlestick, StockHLC and StockOHLC are in
        /// Candlesticks. Any type without a case falls into Columns and so appears in the Columns
        /// type list.
        /// </summary>
        private static ChartCategory getChartCategory(ChartType chartType)
        {
            switch (chartType)
            {
                case ChartType.Column:
                case ChartType.StackedColumn:
                case ChartType.PercentStackedColumn:
                case ChartType.Column3D:
                    return ChartCategory.Columns;
                case ChartType.Bar:
                case ChartType.StackedBar:
                case ChartType.PercentStackedBar:
                case ChartType.Bar3D:
                    return ChartCategory.Bars;
                case ChartType.Line:
                case ChartType.SmoothLine:
                    return ChartCategory.Lines;
                case ChartType.Area:
                case ChartType.SmoothArea:
                    return ChartCategory.Areas;
                case ChartType.Pie:
                case ChartType.Doughnut:
                case ChartType.ExplodedPie:
                case ChartType.ExplodedDoughnut:
                case ChartType.PieOfPie:
                case ChartType.BarOfPie:
                case ChartType.Pie3D:
                    return ChartCategory.Pies;
                case ChartType.Scatter:
                case ChartType.ScatterLine:
                case ChartType.ScatterSmoothLine:
                case ChartType.ScatterLineMarkers:
                case ChartType.ScatterSmoothLineMarkers:
                case ChartType.ScatterMarkers:
                    return ChartCategory.Scatters;
                case ChartType.Radar:
                case ChartType.RadarMarkers:
                case ChartType.FilledRadar:
                    return ChartCategory.Radars;
                case ChartType.Bubble:
                case ChartType.ShadedBubble:
                case ChartType.Bubble3D:
                    return ChartCategory.Bubbles;
                case ChartType.Funnel:
                case ChartType.ConeFunnel:
                case ChartType.CylinderFunnel:
                case ChartType.ConeStacked:
                case ChartType.PyramidStacked:
                    return ChartCategory.Funnels;
                case ChartType.Stock:
                    return ChartCategory.Stocks;
                case ChartType.HLC:
                case ChartType.Candlestick:
                case ChartType.OHLC:
                case ChartType.StockHLC:
                case ChartType.StockOHLC:
                    return ChartCategory.Candlesticks;
                case ChartType.GaugeRadial:
                    return ChartCategory.Gauges;
                case ChartType.Surface:
                    return ChartCategory.Surfaces;
                case ChartType.Sunburst:
                    return ChartCategory.Sunbursts;
                case ChartType.Treemap:
                    return ChartCategory.Treemaps;

                default:
                    return ChartCategory.Columns;
            }
        }

        /// <summary>
        /// Gives the starting type for a category. For every category, getChartCategory maps the
        /// result back to that same category. cbxChartType_SelectedIndexChanged depends on this
        /// when it resets the type.
        /// </summary>
        private static ChartType fromCatagoryToChartType(ChartCategory chartCatagory)
        {
            switch (chartCatagory)
            {
                case ChartCategory.Columns:
                    return ChartType.Column;
                case ChartCategory.Bars:
                    return ChartType.Bar;
                case ChartCategory.Lines:
                    return ChartType.Line;
                case ChartCategory.Areas:
                    return ChartType.Area;
                case ChartCategory.Pies:
                    return ChartType.Pie;
                case ChartCategory.Scatters:
                    return ChartType.Scatter;
                case ChartCategory.Radars:
                    return ChartType.Radar;
                case ChartCategory.Bubbles:
                    return ChartType.Bubble;
                case ChartCategory.Funnels:
                    return ChartType.Funnel;
                case ChartCategory.Stocks:
                    return ChartType.Stock;
                case ChartCategory.Candlesticks:
                    return ChartType.Candlestick;
                case ChartCategory.Gauges:
                    return ChartType.GaugeRadial;
                case ChartCategory.Surfaces:
                    return ChartType.Surface;
                case ChartCategory.Sunbursts:
                    return ChartType.Sunburst;
                case ChartCategory.Treemaps:
                    return ChartType.Treemap;
                default:
                    return ChartType.Column;
            }
        }

        /// <summary>
        /// Draws the type box with each ChartType's display text from FormatHelpers.EnumToText.
        /// This is the same text the marker check searches for "scatter".
        /// </summary>
        private void cbxChartEnum_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1)
                return;

            ComboBox lbx = sender as ComboBox;
            Enum item = (Enum)lbx.Items[e.Index];

            e.DrawBackground();
            e.DrawFocusRectangle();

            Brush backBrush, foreBrush;

            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                backBrush = new SolidBrush(SystemColors.Control);
                foreBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                backBrush = new SolidBrush(SystemColors.Highlight);
                foreBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                backBrush = new SolidBrush(lbx.BackColor);
                foreBrush = new SolidBrush(lbx.ForeColor);
            }

            e.Graphics.FillRectangle(backBrush, e.Bounds);

            e.Graphics.DrawString(
                FormatHelpers.EnumToText(item),
                lbx.Font,
                foreBrush,
                e.Bounds);

            foreBrush.Dispose();
            backBrush.Dispose();
        }

        /// <summary>
        /// Releases the components container when disposing managed resources, then disposes the
        /// base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the events. Several handlers go to controls their names do
        /// not suggest: FormClosed goes to btnCancel_Click, and the two DrawItem handlers for color
        /// and style boxes are crossed. The data source controls and chkShowAxis get no change
        /// handlers, and chkShowAxis and btnHidden are hidden. No control text is set here. The
        /// pages are added in the order data source, type, series, axes, legend, which fixes the
        /// tab index used by the Chart constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabLegend = new TabPage();
            this.gbxGrid = new GroupBox();
            this.lblGridStyle = new Label();
            this.lblGridColor = new Label();
            this.cbxGridStyle = new ComboBox();
            this.cbxGridColor = new ComboBox();
            this.tbxGridSize = new TextBox();
            this.lblGridSize = new Label();
            this.gbxPlotArea = new GroupBox();
            this.lblPlotBorderStyle = new Label();
            this.lblPlotBackColor = new Label();
            this.lblPlotBorderColor = new Label();
            this.cbxPlotBackColor = new ComboBox();
            this.cbxPlotBorderStyle = new ComboBox();
            this.cbxPlotBorderColor = new ComboBox();
            this.tbxPlotBorderSize = new TextBox();
            this.lblPlotBorderSize = new Label();
            this.gbxLegend = new GroupBox();
            this.lblLegendBorderStyle = new Label();
            this.chkShowLegend = new CheckBox();
            this.lblLegendBorderColor = new Label();
            this.cbxLegendBorderStyle = new ComboBox();
            this.btnLegendFont = new Button();
            this.tbxLegendBorderSize = new TextBox();
            this.lblLegendBorderSize = new Label();
            this.lblLegendPosition = new Label();
            this.lblLegendFont = new Label();
            this.cbxLegendBorderColor = new ComboBox();
            this.tbxLegendName = new TextBox();
            this.lbxLegendPosition = new ComboBox();
            this.cbxLegendBackColor = new ComboBox();
            this.lblLegendBackColor = new Label();
            this.tabAxes = new TabPage();
            this.rbtYAxis = new RadioButton();
            this.rbtXAxis = new RadioButton();
            this.pnlAxis = new Panel();
            this.gbxAxisLine = new GroupBox();
            this.cbxAxisStyle = new ComboBox();
            this.lblAxisStyle = new Label();
            this.tbxAxisSize = new TextBox();
            this.lblAxisSize = new Label();
            this.cbxMajorColor = new ComboBox();
            this.lblAxisColor = new Label();
            this.tbxMinor = new TextBox();
            this.lblAxisTitle = new Label();
            this.lblMinor = new Label();
            this.btnTitleAxis = new Button();
            this.tbxMajor = new TextBox();
            this.tbxAxisTitle = new TextBox();
            this.lblMajor = new Label();
            this.chkShowMajorGridLines = new CheckBox();
            this.tbxMaxVal = new TextBox();
            this.chkShowMajorTicks = new CheckBox();
            this.lblAxisMax = new Label();
            this.chkShowMinorTicks = new CheckBox();
            this.tbxMinVal = new TextBox();
            this.lblAxisMin = new Label();
            this.chkShowAxis = new CheckBox();
            this.tabSeries = new TabPage();
            this.tbxLabels = new TextBox();
            this.tbxValues = new TextBox();
            this.tbxSeriesName = new TextBox();
            this.lblMax = new Label();
            this.gbxSeriesGraphic = new GroupBox();
            this.cbxBorderStyle = new ComboBox();
            this.lblBorderStyle = new Label();
            this.tbxBorderSize = new TextBox();
            this.lblBorderSize = new Label();
            this.cbxBorderColor = new ComboBox();
            this.lblBorderColor = new Label();
            this.cbxBackColor = new ComboBox();
            this.lblBackColor = new Label();
            this.btnRemoveSeries = new Button();
            this.btnAddSeries = new Button();
            this.lblMinVal = new Label();
            this.lblSeriesName = new Label();
            this.lbxCollection = new ListBox();
            this.lblCollection = new Label();
            this.tabType = new TabPage();
            this.btnTitleFont = new Button();
            this.gbxChartGraphic = new GroupBox();
            this.lblFontBorderStyle = new Label();
            this.cbxFontBorderStyle = new ComboBox();
            this.tbxFontBorderSize = new TextBox();
            this.lblFontBorderSize = new Label();
            this.lblFontBorderColor = new Label();
            this.cbxFontBorderColor = new ComboBox();
            this.btnFont = new Button();
            this.lblFont = new Label();
            this.tbxFont = new TextBox();
            this.cbxFontBackColor = new ComboBox();
            this.lblFontBackColor = new Label();
            this.lblMarker = new Label();
            this.tbxDescription = new TextBox();
            this.cbxMarker = new ComboBox();
            this.lblDescription = new Label();
            this.cbxChartEnum = new ComboBox();
            this.lblChartType = new Label();
            this.lblTitle = new Label();
            this.tbxName = new TextBox();
            this.gbxChartCategory = new GroupBox();
            this.lbxChartCatagory = new ListBox();
            this.tabDataSource = new TabPage();
            this.chkFirstColumnAsLabels = new CheckBox();
            this.chkFirstRowAsLabels = new CheckBox();
            this.btnBuildRange = new Button();
            this.chkPlotByColumns = new RadioButton();
            this.tbxDataSourceRange = new TextBox();
            this.chkPlotByRows = new RadioButton();
            this.lblPlotBy = new Label();
            this.lblDataSourceRange = new Label();
            this.tabControl = new TabControl();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.pnlButtons = new BufferedPanel();
            this.btnHidden = new Button();
            this.tabLegend.SuspendLayout();
            this.gbxGrid.SuspendLayout();
            this.gbxPlotArea.SuspendLayout();
            this.gbxLegend.SuspendLayout();
            this.tabAxes.SuspendLayout();
            this.pnlAxis.SuspendLayout();
            this.gbxAxisLine.SuspendLayout();
            this.tabSeries.SuspendLayout();
            this.gbxSeriesGraphic.SuspendLayout();
            this.tabType.SuspendLayout();
            this.gbxChartGraphic.SuspendLayout();
            this.gbxChartCategory.SuspendLayout();
            this.tabDataSource.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // tabLegend
            //
            this.tabLegend.BorderStyle = BorderStyle.FixedSingle;
            this.tabLegend.Controls.Add(this.gbxGrid);
            this.tabLegend.Controls.Add(this.gbxPlotArea);
            this.tabLegend.Controls.Add(this.gbxLegend);
            this.tabLegend.Location = new Point(4, 22);
            this.tabLegend.Name = "tabLegend";
            this.tabLegend.Padding = new Padding(3);
            this.tabLegend.Size = new Size(588, 227);
            this.tabLegend.TabIndex = 8;
            this.tabLegend.UseVisualStyleBackColor = true;
            //
            // gbxGrid
            //
            this.gbxGrid.Controls.Add(this.lblGridStyle);
            this.gbxGrid.Controls.Add(this.lblGridColor);
            this.gbxGrid.Controls.Add(this.cbxGridStyle);
            this.gbxGrid.Controls.Add(this.cbxGridColor);
            this.gbxGrid.Controls.Add(this.tbxGridSize);
            this.gbxGrid.Controls.Add(this.lblGridSize);
            this.gbxGrid.Location = new Point(231, 129);
            this.gbxGrid.Name = "gbxGrid";
            this.gbxGrid.Size = new Size(348, 83);
            this.gbxGrid.TabIndex = 2;
            this.gbxGrid.TabStop = false;
            //
            // lblGridStyle
            //
            this.lblGridStyle.AutoSize = true;
            this.lblGridStyle.Location = new Point(6, 54);
            this.lblGridStyle.Name = "lblGridStyle";
            this.lblGridStyle.Size = new Size(30, 13);
            this.lblGridStyle.TabIndex = 2;
            //
            // lblGridColor
            //
            this.lblGridColor.AutoSize = true;
            this.lblGridColor.Location = new Point(6, 22);
            this.lblGridColor.Name = "lblGridColor";
            this.lblGridColor.Size = new Size(31, 13);
            this.lblGridColor.TabIndex = 0;
            //
            // cbxGridStyle
            //
            this.cbxGridStyle.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxGridStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxGridStyle.FormattingEnabled = true;
            this.cbxGridStyle.ItemHeight = 20;
            this.cbxGridStyle.Location = new Point(43, 49);
            this.cbxGridStyle.Name = "cbxGridStyle";
            this.cbxGridStyle.Size = new Size(138, 26);
            this.cbxGridStyle.TabIndex = 3;
            this.cbxGridStyle.DrawItem += new DrawItemEventHandler(this.cbxBackColor_DrawItem);
            this.cbxGridStyle.SelectedIndexChanged += new EventHandler(this.cbxGridStyle_SelectedIndexChanged);
            //
            // cbxGridColor
            //
            this.cbxGridColor.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxGridColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxGridColor.FormattingEnabled = true;
            this.cbxGridColor.ItemHeight = 20;
            this.cbxGridColor.Location = new Point(43, 17);
            this.cbxGridColor.Name = "cbxGridColor";
            this.cbxGridColor.Size = new Size(138, 26);
            this.cbxGridColor.TabIndex = 1;
            this.cbxGridColor.DrawItem += new DrawItemEventHandler(this.cbxGraphicBorderStyle_DrawItem);
            this.cbxGridColor.SelectedIndexChanged += new EventHandler(this.cbxGridColor_SelectedIndexChanged);
            //
            // tbxGridSize
            //
            this.tbxGridSize.Location = new Point(220, 19);
            this.tbxGridSize.Name = "tbxGridSize";
            this.tbxGridSize.Size = new Size(122, 20);
            this.tbxGridSize.TabIndex = 5;
            this.tbxGridSize.TextChanged += new EventHandler(this.tbxGridLineSize_TextChanged);
            this.tbxGridSize.Leave += new EventHandler(this.tbxGridLineSize_Leave);
            //
            // lblGridSize
            //
            this.lblGridSize.AutoSize = true;
            this.lblGridSize.Location = new Point(187, 22);
            this.lblGridSize.Name = "lblGridSize";
            this.lblGridSize.Size = new Size(27, 13);
            this.lblGridSize.TabIndex = 4;
            //
            // gbxPlotArea
            //
            this.gbxPlotArea.Controls.Add(this.lblPlotBorderStyle);
            this.gbxPlotArea.Controls.Add(this.lblPlotBackColor);
            this.gbxPlotArea.Controls.Add(this.lblPlotBorderColor);
            this.gbxPlotArea.Controls.Add(this.cbxPlotBackColor);
            this.gbxPlotArea.Controls.Add(this.cbxPlotBorderStyle);
            this.gbxPlotArea.Controls.Add(this.cbxPlotBorderColor);
            this.gbxPlotArea.Controls.Add(this.tbxPlotBorderSize);
            this.gbxPlotArea.Controls.Add(this.lblPlotBorderSize);
            this.gbxPlotArea.Location = new Point(231, 6);
            this.gbxPlotArea.Name = "gbxPlotArea";
            this.gbxPlotArea.Size = new Size(348, 117);
            this.gbxPlotArea.TabIndex = 1;
            this.gbxPlotArea.TabStop = false;
            //
            // lblPlotBorderStyle
            //
            this.lblPlotBorderStyle.AutoSize = true;
            this.lblPlotBorderStyle.Location = new Point(167, 67);
            this.lblPlotBorderStyle.Name = "lblPlotBorderStyle";
            this.lblPlotBorderStyle.Size = new Size(62, 13);
            this.lblPlotBorderStyle.TabIndex = 6;
            //
            // lblPlotBackColor
            //
            this.lblPlotBackColor.AutoSize = true;
            this.lblPlotBackColor.Location = new Point(6, 22);
            this.lblPlotBackColor.Name = "lblPlotBackColor";
            this.lblPlotBackColor.Size = new Size(19, 13);
            this.lblPlotBackColor.TabIndex = 0;
            //
            // lblPlotBorderColor
            //
            this.lblPlotBorderColor.AutoSize = true;
            this.lblPlotBorderColor.Location = new Point(6, 67);
            this.lblPlotBorderColor.Name = "lblPlotBorderColor";
            this.lblPlotBorderColor.Size = new Size(64, 13);
            this.lblPlotBorderColor.TabIndex = 2;
            //
            // cbxPlotBackColor
            //
            this.cbxPlotBackColor.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxPlotBackColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxPlotBackColor.FormattingEnabled = true;
            this.cbxPlotBackColor.ItemHeight = 20;
            this.cbxPlotBackColor.Location = new Point(9, 38);
            this.cbxPlotBackColor.Name = "cbxPlotBackColor";
            this.cbxPlotBackColor.Size = new Size(152, 26);
            this.cbxPlotBackColor.TabIndex = 1;
            this.cbxPlotBackColor.DrawItem += new DrawItemEventHandler(this.cbxGraphicBorderStyle_DrawItem);
            this.cbxPlotBackColor.SelectedIndexChanged += new EventHandler(this.cbxPlotBackColor_SelectedIndexChanged);
            //
            // cbxPlotBorderStyle
            //
            this.cbxPlotBorderStyle.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxPlotBorderStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxPlotBorderStyle.FormattingEnabled = true;
            this.cbxPlotBorderStyle.ItemHeight = 20;
            this.cbxPlotBorderStyle.Location = new Point(170, 83);
            this.cbxPlotBorderStyle.Name = "cbxPlotBorderStyle";
            this.cbxPlotBorderStyle.Size = new Size(172, 26);
            this.cbxPlotBorderStyle.TabIndex = 7;
            this.cbxPlotBorderStyle.DrawItem += new DrawItemEventHandler(this.cbxBackColor_DrawItem);
            this.cbxPlotBorderStyle.SelectedIndexChanged += new EventHandler(this.cbxPlotBorderStyle_SelectedIndexChanged);
            //
            // cbxPlotBorderColor
            //
            this.cbxPlotBorderColor.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxPlotBorderColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxPlotBorderColor.FormattingEnabled = true;
            this.cbxPlotBorderColor.ItemHeight = 20;
            this.cbxPlotBorderColor.Location = new Point(9, 83);
            this.cbxPlotBorderColor.Name = "cbxPlotBorderColor";
            this.cbxPlotBorderColor.Size = new Size(152, 26);
            this.cbxPlotBorderColor.TabIndex = 3;
            this.cbxPlotBorderColor.DrawItem += new DrawItemEventHandler(this.cbxGraphicBorderStyle_DrawItem);
            this.cbxPlotBorderColor.SelectedIndexChanged += new EventHandler(this.cbxPlotBorderColor_SelectedIndexChanged);
            //
            // tbxPlotBorderSize
            //
            this.tbxPlotBorderSize.Location = new Point(170, 38);
            this.tbxPlotBorderSize.Name = "tbxPlotBorderSize";
            this.tbxPlotBorderSize.Size = new Size(172, 20);
            this.tbxPlotBorderSize.TabIndex = 5;
            this.tbxPlotBorderSize.TextChanged += new EventHandler(this.tbxPlotBorderSize_TextChanged);
            this.tbxPlotBorderSize.Leave += new EventHandler(this.tbxPlotBorderSize_Leave);
            //
            // lblPlotBorderSize
            //
            this.lblPlotBorderSize.AutoSize = true;
            this.lblPlotBorderSize.Location = new Point(167, 22);
            this.lblPlotBorderSize.Name = "lblPlotBorderSize";
            this.lblPlotBorderSize.Size = new Size(59, 13);
            this.lblPlotBorderSize.TabIndex = 4;
            //
            // gbxLegend
            //
            this.gbxLegend.Controls.Add(this.lblLegendBorderStyle);
            this.gbxLegend.Controls.Add(this.chkShowLegend);
            this.gbxLegend.Controls.Add(this.lblLegendBorderColor);
            this.gbxLegend.Controls.Add(this.cbxLegendBorderStyle);
            this.gbxLegend.Controls.Add(this.btnLegendFont);
            this.gbxLegend.Controls.Add(this.tbxLegendBorderSize);
            this.gbxLegend.Controls.Add(this.lblLegendBorderSize);
            this.gbxLegend.Controls.Add(this.lblLegendPosition);
            this.gbxLegend.Controls.Add(this.lblLegendFont);
            this.gbxLegend.Controls.Add(this.cbxLegendBorderColor);
            this.gbxLegend.Controls.Add(this.tbxLegendName);
            this.gbxLegend.Controls.Add(this.lbxLegendPosition);
            this.gbxLegend.Controls.Add(this.cbxLegendBackColor);
            this.gbxLegend.Controls.Add(this.lblLegendBackColor);
            this.gbxLegend.Location = new Point(7, 6);
            this.gbxLegend.Name = "gbxLegend";
            this.gbxLegend.Size = new Size(218, 206);
            this.gbxLegend.TabIndex = 0;
            this.gbxLegend.TabStop = false;
            //
            // lblLegendBorderStyle
            //
            this.lblLegendBorderStyle.AutoSize = true;
            this.lblLegendBorderStyle.Location = new Point(7, 169);
            this.lblLegendBorderStyle.Name = "lblLegendBorderStyle";
            this.lblLegendBorderStyle.Size = new Size(51, 13);
            this.lblLegendBorderStyle.TabIndex = 12;
            //
            // chkShowLegend
            //
            this.chkShowLegend.AutoSize = true;
            this.chkShowLegend.Location = new Point(10, -1);
            this.chkShowLegend.Name = "chkShowLegend";
            this.chkShowLegend.Size = new Size(62, 17);
            this.chkShowLegend.TabIndex = 0;
            this.chkShowLegend.UseVisualStyleBackColor = true;
            this.chkShowLegend.CheckedChanged += new EventHandler(this.chkShowLegend_CheckedChanged);
            //
            // lblLegendBorderColor
            //
            this.lblLegendBorderColor.AutoSize = true;
            this.lblLegendBorderColor.Location = new Point(7, 111);
            this.lblLegendBorderColor.Name = "lblLegendBorderColor";
            this.lblLegendBorderColor.Size = new Size(53, 13);
            this.lblLegendBorderColor.TabIndex = 8;
            //
            // cbxLegendBorderStyle
            //
            this.cbxLegendBorderStyle.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxLegendBorderStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxLegendBorderStyle.FormattingEnabled = true;
            this.cbxLegendBorderStyle.ItemHeight = 20;
            this.cbxLegendBorderStyle.Location = new Point(64, 164);
            this.cbxLegendBorderStyle.Name = "cbxLegendBorderStyle";
            this.cbxLegendBorderStyle.Size = new Size(148, 26);
            this.cbxLegendBorderStyle.TabIndex = 13;
            this.cbxLegendBorderStyle.DrawItem += new DrawItemEventHandler(this.cbxBackColor_DrawItem);
            this.cbxLegendBorderStyle.SelectedIndexChanged += new EventHandler(this.cbxLegendBorderStyle_SelectedIndexChanged);
            //
            // btnLegendFont
            //
            this.btnLegendFont.Location = new Point(169, 46);
            this.btnLegendFont.Name = "btnLegendFont";
            this.btnLegendFont.Size = new Size(43, 23);
            this.btnLegendFont.TabIndex = 5;
            this.btnLegendFont.UseVisualStyleBackColor = true;
            this.btnLegendFont.Click += new EventHandler(this.tbxLegendName_Click);
            //
            // tbxLegendBorderSize
            //
            this.tbxLegendBorderSize.Location = new Point(64, 138);
            this.tbxLegendBorderSize.Name = "tbxLegendBorderSize";
            this.tbxLegendBorderSize.Size = new Size(148, 20);
            this.tbxLegendBorderSize.TabIndex = 11;
            this.tbxLegendBorderSize.TextChanged += new EventHandler(this.tbxLegendBorderSize_TextChanged);
            this.tbxLegendBorderSize.Leave += new EventHandler(this.tbxLegendBorderSize_Leave);
            //
            // lblLegendBorderSize
            //
            this.lblLegendBorderSize.AutoSize = true;
            this.lblLegendBorderSize.Location = new Point(7, 141);
            this.lblLegendBorderSize.Name = "lblLegendBorderSize";
            this.lblLegendBorderSize.Size = new Size(48, 13);
            this.lblLegendBorderSize.TabIndex = 10;
            //
            // lblLegendPosition
            //
            this.lblLegendPosition.AutoSize = true;
            this.lblLegendPosition.Location = new Point(7, 22);
            this.lblLegendPosition.Name = "lblLegendPosition";
            this.lblLegendPosition.Size = new Size(44, 13);
            this.lblLegendPosition.TabIndex = 1;
            //
            // lblLegendFont
            //
            this.lblLegendFont.AutoSize = true;
            this.lblLegendFont.Location = new Point(7, 51);
            this.lblLegendFont.Name = "lblLegendFont";
            this.lblLegendFont.Size = new Size(28, 13);
            this.lblLegendFont.TabIndex = 3;
            //
            // cbxLegendBorderColor
            //
            this.cbxLegendBorderColor.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxLegendBorderColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxLegendBorderColor.FormattingEnabled = true;
            this.cbxLegendBorderColor.ItemHeight = 20;
            this.cbxLegendBorderColor.Location = new Point(64, 106);
            this.cbxLegendBorderColor.Name = "cbxLegendBorderColor";
            this.cbxLegendBorderColor.Size = new Size(148, 26);
            this.cbxLegendBorderColor.TabIndex = 9;
            this.cbxLegendBorderColor.DrawItem += new DrawItemEventHandler(this.cbxGraphicBorderStyle_DrawItem);
            this.cbxLegendBorderColor.SelectedIndexChanged += new EventHandler(this.cbxLegendBorderColor_SelectedIndexChanged);
            //
            // tbxLegendName
            //
            this.tbxLegendName.BackColor = SystemColors.Control;
            this.tbxLegendName.Location = new Point(64, 48);
            this.tbxLegendName.Name = "tbxLegendName";
            this.tbxLegendName.ReadOnly = true;
            this.tbxLegendName.Size = new Size(100, 20);
            this.tbxLegendName.TabIndex = 4;
            this.tbxLegendName.TabStop = false;
            //
            // lbxLegendPosition
            //
            this.lbxLegendPosition.DrawMode = DrawMode.OwnerDrawFixed;
            this.lbxLegendPosition.DropDownStyle = ComboBoxStyle.DropDownList;
            this.lbxLegendPosition.FormattingEnabled = true;
            this.lbxLegendPosition.Location = new Point(64, 19);
            this.lbxLegendPosition.Name = "lbxLegendPosition";
            this.lbxLegendPosition.Size = new Size(148, 21);
            this.lbxLegendPosition.TabIndex = 2;
            this.lbxLegendPosition.DrawItem += new DrawItemEventHandler(this.lbxFontPosition_DrawItem);
            this.lbxLegendPosition.SelectedIndexChanged += new EventHandler(this.lbxFontPosition_SelectedIndexChanged);
            //
            // cbxLegendBackColor
            //
            this.cbxLegendBackColor.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxLegendBackColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxLegendBackColor.FormattingEnabled = true;
            this.cbxLegendBackColor.ItemHeight = 20;
            this.cbxLegendBackColor.Location = new Point(64, 74);
            this.cbxLegendBackColor.Name = "cbxLegendBackColor";
            this.cbxLegendBackColor.Size = new Size(148, 26);
            this.cbxLegendBackColor.TabIndex = 7;
            this.cbxLegendBackColor.DrawItem += new DrawItemEventHandler(this.cbxGraphicBorderStyle_DrawItem);
            this.cbxLegendBackColor.SelectedIndexChanged += new EventHandler(this.cbxLegendBackColor_SelectedIndexChanged);
            //
            // lblLegendBackColor
            //
            this.lblLegendBackColor.AutoSize = true;
            this.lblLegendBackColor.Location = new Point(7, 79);
            this.lblLegendBackColor.Name = "lblLegendBackColor";
            this.lblLegendBackColor.Size = new Size(19, 13);
            this.lblLegendBackColor.TabIndex = 6;
            //
            // tabAxes
            //
            this.tabAxes.BorderStyle = BorderStyle.FixedSingle;
            this.tabAxes.Controls.Add(this.rbtYAxis);
            this.tabAxes.Controls.Add(this.rbtXAxis);
            this.tabAxes.Controls.Add(this.pnlAxis);
            this.tabAxes.Controls.Add(this.chkShowAxis);
            this.tabAxes.Location = new Point(4, 22);
            this.tabAxes.Name = "tabAxes";
            this.tabAxes.Size = new Size(588, 227);
            this.tabAxes.TabIndex = 2;
            this.tabAxes.UseVisualStyleBackColor = true;
            //
            // rbtYAxis
            //
            this.rbtYAxis.AutoSize = true;
            this.rbtYAxis.Location = new Point(67, 13);
            this.rbtYAxis.Name = "rbtYAxis";
            this.rbtYAxis.Size = new Size(54, 17);
            this.rbtYAxis.TabIndex = 1;
            this.rbtYAxis.UseVisualStyleBackColor = true;
            this.rbtYAxis.CheckedChanged += new EventHandler(this.rbtYAxis_CheckedChanged);
            //
            // rbtXAxis
            //
            this.rbtXAxis.AutoSize = true;
            this.rbtXAxis.Checked = true;
            this.rbtXAxis.Location = new Point(7, 13);
            this.rbtXAxis.Name = "rbtXAxis";
            this.rbtXAxis.Size = new Size(54, 17);
            this.rbtXAxis.TabIndex = 0;
            this.rbtXAxis.TabStop = true;
            this.rbtXAxis.UseVisualStyleBackColor = true;
            this.rbtXAxis.CheckedChanged += new EventHandler(this.rbtXAxis_CheckedChanged);
            //
            // pnlAxis
            //
            this.pnlAxis.Controls.Add(this.gbxAxisLine);
            this.pnlAxis.Controls.Add(this.tbxMinor);
            this.pnlAxis.Controls.Add(this.lblAxisTitle);
            this.pnlAxis.Controls.Add(this.lblMinor);
            this.pnlAxis.Controls.Add(this.btnTitleAxis);
            this.pnlAxis.Controls.Add(this.tbxMajor);
            this.pnlAxis.Controls.Add(this.tbxAxisTitle);
            this.pnlAxis.Controls.Add(this.lblMajor);
            this.pnlAxis.Controls.Add(this.chkShowMajorGridLines);
            this.pnlAxis.Controls.Add(this.tbxMaxVal);
            this.pnlAxis.Controls.Add(this.chkShowMajorTicks);
            this.pnlAxis.Controls.Add(this.lblAxisMax);
            this.pnlAxis.Controls.Add(this.chkShowMinorTicks);
            this.pnlAxis.Controls.Add(this.tbxMinVal);
            this.pnlAxis.Controls.Add(this.lblAxisMin);
            this.pnlAxis.Location = new Point(2, 36);
            this.pnlAxis.Name = "pnlAxis";
            this.pnlAxis.Size = new Size(580, 193);
            this.pnlAxis.TabIndex = 3;
            //
            // gbxAxisLine
            //
            this.gbxAxisLine.Controls.Add(this.cbxAxisStyle);
            this.gbxAxisLine.Controls.Add(this.lblAxisStyle);
            this.gbxAxisLine.Controls.Add(this.tbxAxisSize);
            this.gbxAxisLine.Controls.Add(this.lblAxisSize);
            this.gbxAxisLine.Controls.Add(this.cbxMajorColor);
            this.gbxAxisLine.Controls.Add(this.lblAxisColor);
            this.gbxAxisLine.Location = new Point(395, 3);
            this.gbxAxisLine.Name = "gbxAxisLine";
            this.gbxAxisLine.Size = new Size(182, 159);
            this.gbxAxisLine.TabIndex = 14;
            this.gbxAxisLine.TabStop = false;
            //
            // cbxAxisStyle
            //
            this.cbxAxisStyle.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxAxisStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxAxisStyle.FormattingEnabled = true;
            this.cbxAxisStyle.ItemHeight = 20;
            this.cbxAxisStyle.Location = new Point(9, 119);
            this.cbxAxisStyle.Name = "cbxAxisStyle";
            this.cbxAxisStyle.Size = new Size(167, 26);
            this.cbxAxisStyle.TabIndex = 5;
            this.cbxAxisStyle.DrawItem += new DrawItemEventHandler(this.cbxBackColor_DrawItem);
            this.cbxAxisStyle.SelectedIndexChanged += new EventHandler(this.cbxAxisStyle_SelectedIndexChanged);
            //
            // lblAxisStyle
            //
            this.lblAxisStyle.AutoSize = true;
            this.lblAxisStyle.Location = new Point(8, 101);
            this.lblAxisStyle.Name = "lblAxisStyle";
            this.lblAxisStyle.Size = new Size(50, 13);
            this.lblAxisStyle.TabIndex = 4;
            //
            // tbxAxisSize
            //
            this.tbxAxisSize.Location = new Point(9, 78);
            this.tbxAxisSize.Name = "tbxAxisSize";
            this.tbxAxisSize.Size = new Size(167, 20);
            this.tbxAxisSize.TabIndex = 3;
            this.tbxAxisSize.TextChanged += new EventHandler(this.tbxAxisSize_TextChanged);
            this.tbxAxisSize.Leave += new EventHandler(this.tbxAxisSize_Leave);
            //
            // lblAxisSize
            //
            this.lblAxisSize.AutoSize = true;
            this.lblAxisSize.Location = new Point(6, 62);
            this.lblAxisSize.Name = "lblAxisSize";
            this.lblAxisSize.Size = new Size(47, 13);
            this.lblAxisSize.TabIndex = 2;
            //
            // cbxMajorColor
            //
            this.cbxMajorColor.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxMajorColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxMajorColor.FormattingEnabled = true;
            this.cbxMajorColor.ItemHeight = 20;
            this.cbxMajorColor.Location = new Point(9, 33);
            this.cbxMajorColor.Name = "cbxMajorColor";
            this.cbxMajorColor.Size = new Size(167, 26);
            this.cbxMajorColor.TabIndex = 1;
            this.cbxMajorColor.DrawItem += new DrawItemEventHandler(this.cbxGraphicBorderStyle_DrawItem);
            this.cbxMajorColor.SelectedIndexChanged += new EventHandler(this.cbxMajorColor_SelectedIndexChanged);
            //
            // lblAxisColor
            //
            this.lblAxisColor.AutoSize = true;
            this.lblAxisColor.Location = new Point(6, 17);
            this.lblAxisColor.Name = "lblAxisColor";
            this.lblAxisColor.Size = new Size(52, 13);
            this.lblAxisColor.TabIndex = 0;
            //
            // tbxMinor
            //
            this.tbxMinor.Location = new Point(257, 62);
            this.tbxMinor.Name = "tbxMinor";
            this.tbxMinor.Size = new Size(132, 20);
            this.tbxMinor.TabIndex = 10;
            this.tbxMinor.TextChanged += new EventHandler(this.tbxMinor_TextChanged);
            //
            // lblAxisTitle
            //
            this.lblAxisTitle.AutoSize = true;
            this.lblAxisTitle.Location = new Point(3, 9);
            this.lblAxisTitle.Name = "lblAxisTitle";
            this.lblAxisTitle.Size = new Size(27, 13);
            this.lblAxisTitle.TabIndex = 0;
            //
            // lblMinor
            //
            this.lblMinor.AutoSize = true;
            this.lblMinor.Location = new Point(198, 65);
            this.lblMinor.Name = "lblMinor";
            this.lblMinor.Size = new Size(53, 13);
            this.lblMinor.TabIndex = 9;
            //
            // btnTitleAxis
            //
            this.btnTitleAxis.Location = new Point(314, 4);
            this.btnTitleAxis.Name = "btnTitleAxis";
            this.btnTitleAxis.Size = new Size(75, 23);
            this.btnTitleAxis.TabIndex = 2;
            this.btnTitleAxis.UseVisualStyleBackColor = true;
            this.btnTitleAxis.Click += new EventHandler(this.btnTitleAxis_Click);
            //
            // tbxMajor
            //
            this.tbxMajor.Location = new Point(257, 36);
            this.tbxMajor.Name = "tbxMajor";
            this.tbxMajor.Size = new Size(132, 20);
            this.tbxMajor.TabIndex = 8;
            this.tbxMajor.TextChanged += new EventHandler(this.tbxMajor_TextChanged);
            //
            // tbxAxisTitle
            //
            this.tbxAxisTitle.Location = new Point(36, 6);
            this.tbxAxisTitle.Name = "tbxAxisTitle";
            this.tbxAxisTitle.Size = new Size(272, 20);
            this.tbxAxisTitle.TabIndex = 1;
            this.tbxAxisTitle.TabStop = false;
            this.tbxAxisTitle.TextChanged += new EventHandler(this.tbxAxisTitle_TextChanged);
            //
            // lblMajor
            //
            this.lblMajor.AutoSize = true;
            this.lblMajor.Location = new Point(198, 39);
            this.lblMajor.Name = "lblMajor";
            this.lblMajor.Size = new Size(53, 13);
            this.lblMajor.TabIndex = 7;
            //
            // chkShowMajorGridLines
            //
            this.chkShowMajorGridLines.AutoSize = true;
            this.chkShowMajorGridLines.Location = new Point(6, 99);
            this.chkShowMajorGridLines.Name = "chkShowMajorGridLines";
            this.chkShowMajorGridLines.Size = new Size(125, 17);
            this.chkShowMajorGridLines.TabIndex = 11;
            this.chkShowMajorGridLines.UseVisualStyleBackColor = true;
            this.chkShowMajorGridLines.CheckedChanged += new EventHandler(this.chkShowMajorGridLines_CheckedChanged);
            //
            // tbxMaxVal
            //
            this.tbxMaxVal.Location = new Point(60, 62);
            this.tbxMaxVal.Name = "tbxMaxVal";
            this.tbxMaxVal.Size = new Size(132, 20);
            this.tbxMaxVal.TabIndex = 6;
            this.tbxMaxVal.TextChanged += new EventHandler(this.tbxMaxVal_TextChanged);
            //
            // chkShowMajorTicks
            //
            this.chkShowMajorTicks.AutoSize = true;
            this.chkShowMajorTicks.Location = new Point(6, 122);
            this.chkShowMajorTicks.Name = "chkShowMajorTicks";
            this.chkShowMajorTicks.Size = new Size(106, 17);
            this.chkShowMajorTicks.TabIndex = 12;
            this.chkShowMajorTicks.UseVisualStyleBackColor = true;
            this.chkShowMajorTicks.CheckedChanged += new EventHandler(this.chkShowMajorTicks_CheckedChanged);
            //
            // lblAxisMax
            //
            this.lblAxisMax.AutoSize = true;
            this.lblAxisMax.Location = new Point(3, 65);
            this.lblAxisMax.Name = "lblAxisMax";
            this.lblAxisMax.Size = new Size(51, 13);
            this.lblAxisMax.TabIndex = 5;
            //
            // chkShowMinorTicks
            //
            this.chkShowMinorTicks.AutoSize = true;
            this.chkShowMinorTicks.Location = new Point(6, 145);
            this.chkShowMinorTicks.Name = "chkShowMinorTicks";
            this.chkShowMinorTicks.Size = new Size(106, 17);
            this.chkShowMinorTicks.TabIndex = 13;
            this.chkShowMinorTicks.UseVisualStyleBackColor = true;
            this.chkShowMinorTicks.CheckedChanged += new EventHandler(this.chkShowMinorTicks_CheckedChanged);
            //
            // tbxMinVal
            //
            this.tbxMinVal.Location = new Point(60, 36);
            this.tbxMinVal.Name = "tbxMinVal";
            this.tbxMinVal.Size = new Size(132, 20);
            this.tbxMinVal.TabIndex = 4;
            this.tbxMinVal.TextChanged += new EventHandler(this.tbxMinVal_TextChanged);
            //
            // lblAxisMin
            //
            this.lblAxisMin.AutoSize = true;
            this.lblAxisMin.Location = new Point(3, 39);
            this.lblAxisMin.Name = "lblAxisMin";
            this.lblAxisMin.Size = new Size(48, 13);
            this.lblAxisMin.TabIndex = 3;
            //
            // chkShowAxis
            //
            this.chkShowAxis.AutoSize = true;
            this.chkShowAxis.Checked = true;
            this.chkShowAxis.CheckState = CheckState.Checked;
            this.chkShowAxis.Location = new Point(127, 14);
            this.chkShowAxis.Name = "chkShowAxis";
            this.chkShowAxis.Size = new Size(77, 17);
            this.chkShowAxis.TabIndex = 2;
            this.chkShowAxis.UseVisualStyleBackColor = true;
            this.chkShowAxis.Visible = false;
            //
            // tabSeries
            //
            this.tabSeries.BorderStyle = BorderStyle.FixedSingle;
            this.tabSeries.Controls.Add(this.tbxLabels);
            this.tabSeries.Controls.Add(this.tbxValues);
            this.tabSeries.Controls.Add(this.tbxSeriesName);
            this.tabSeries.Controls.Add(this.lblMax);
            this.tabSeries.Controls.Add(this.gbxSeriesGraphic);
            this.tabSeries.Controls.Add(this.btnRemoveSeries);
            this.tabSeries.Controls.Add(this.btnAddSeries);
            this.tabSeries.Controls.Add(this.lblMinVal);
            this.tabSeries.Controls.Add(this.lblSeriesName);
            this.tabSeries.Controls.Add(this.lbxCollection);
            this.tabSeries.Controls.Add(this.lblCollection);
            this.tabSeries.Location = new Point(4, 22);
            this.tabSeries.Name = "tabSeries";
            this.tabSeries.Size = new Size(588, 227);
            this.tabSeries.TabIndex = 7;
            this.tabSeries.UseVisualStyleBackColor = true;
            //
            // tbxLabels
            //
            this.tbxLabels.Location = new Point(182, 109);
            this.tbxLabels.Name = "tbxLabels";
            this.tbxLabels.Size = new Size(186, 20);
            this.tbxLabels.TabIndex = 9;
            this.tbxLabels.TextChanged += new EventHandler(this.tbxLabels_TextChanged);
            this.tbxLabels.Leave += new EventHandler(this.tbxLabels_Leave);
            //
            // tbxValues
            //
            this.tbxValues.Location = new Point(182, 70);
            this.tbxValues.Name = "tbxValues";
            this.tbxValues.Size = new Size(186, 20);
            this.tbxValues.TabIndex = 7;
            this.tbxValues.TextChanged += new EventHandler(this.tbxVlues_TextChanged);
            this.tbxValues.Leave += new EventHandler(this.tbxValues_Leave);
            //
            // tbxSeriesName
            //
            this.tbxSeriesName.Location = new Point(182, 31);
            this.tbxSeriesName.Name = "tbxSeriesName";
            this.tbxSeriesName.Size = new Size(186, 20);
            this.tbxSeriesName.TabIndex = 5;
            this.tbxSeriesName.TextChanged += new EventHandler(this.tbxSeriesName_TextChanged);
            this.tbxSeriesName.Leave += new EventHandler(this.tbxSeriesName_Leave);
            //
            // lblMax
            //
            this.lblMax.AutoSize = true;
            this.lblMax.Location = new Point(179, 93);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new Size(38, 13);
            this.lblMax.TabIndex = 8;
            //
            // gbxSeriesGraphic
            //
            this.gbxSeriesGraphic.Controls.Add(this.cbxBorderStyle);
            this.gbxSeriesGraphic.Controls.Add(this.lblBorderStyle);
            this.gbxSeriesGraphic.Controls.Add(this.tbxBorderSize);
            this.gbxSeriesGraphic.Controls.Add(this.lblBorderSize);
            this.gbxSeriesGraphic.Controls.Add(this.cbxBorderColor);
            this.gbxSeriesGraphic.Controls.Add(this.lblBorderColor);
            this.gbxSeriesGraphic.Controls.Add(this.cbxBackColor);
            this.gbxSeriesGraphic.Controls.Add(this.lblBackColor);
            this.gbxSeriesGraphic.Location = new Point(374, 3);
            this.gbxSeriesGraphic.Name = "gbxSeriesGraphic";
            this.gbxSeriesGraphic.Size = new Size(205, 196);
            this.gbxSeriesGraphic.TabIndex = 10;
            this.gbxSeriesGraphic.TabStop = false;
            //
            // cbxBorderStyle
            //
            this.cbxBorderStyle.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxBorderStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxBorderStyle.FormattingEnabled = true;
            this.cbxBorderStyle.ItemHeight = 20;
            this.cbxBorderStyle.Location = new Point(9, 161);
            this.cbxBorderStyle.Name = "cbxBorderStyle";
            this.cbxBorderStyle.Size = new Size(190, 26);
            this.cbxBorderStyle.TabIndex = 7;
            this.cbxBorderStyle.DrawItem += new DrawItemEventHandler(this.cbxBackColor_DrawItem);
            this.cbxBorderStyle.SelectedIndexChanged += new EventHandler(this.cbxGraphicBorderStyle_SelectedIndexChanged);
            //
            // lblBorderStyle
            //
            this.lblBorderStyle.AutoSize = true;
            this.lblBorderStyle.Location = new Point(6, 145);
            this.lblBorderStyle.Name = "lblBorderStyle";
            this.lblBorderStyle.Size = new Size(51, 13);
            this.lblBorderStyle.TabIndex = 6;
            //
            // tbxBorderSize
            //
            this.tbxBorderSize.Location = new Point(9, 122);
            this.tbxBorderSize.Name = "tbxBorderSize";
            this.tbxBorderSize.Size = new Size(190, 20);
            this.tbxBorderSize.TabIndex = 5;
            this.tbxBorderSize.TextChanged += new EventHandler(this.tbxGraphicBorderSize_TextChanged);
            this.tbxBorderSize.Leave += new EventHandler(this.tbxGraphicBorderSize_Leave);
            //
            // lblBorderSize
            //
            this.lblBorderSize.AutoSize = true;
            this.lblBorderSize.Location = new Point(6, 106);
            this.lblBorderSize.Name = "lblBorderSize";
            this.lblBorderSize.Size = new Size(48, 13);
            this.lblBorderSize.TabIndex = 4;
            //
            // cbxBorderColor
            //
            this.cbxBorderColor.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxBorderColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxBorderColor.FormattingEnabled = true;
            this.cbxBorderColor.ItemHeight = 20;
            this.cbxBorderColor.Location = new Point(9, 77);
            this.cbxBorderColor.Name = "cbxBorderColor";
            this.cbxBorderColor.Size = new Size(190, 26);
            this.cbxBorderColor.TabIndex = 3;
            this.cbxBorderColor.DrawItem += new DrawItemEventHandler(this.cbxGraphicBorderStyle_DrawItem);
            this.cbxBorderColor.SelectedIndexChanged += new EventHandler(this.cbxGraphicBorderColor_SelectedIndexChanged);
            //
            // lblBorderColor
            //
            this.lblBorderColor.AutoSize = true;
            this.lblBorderColor.Location = new Point(9, 61);
            this.lblBorderColor.Name = "lblBorderColor";
            this.lblBorderColor.Size = new Size(53, 13);
            this.lblBorderColor.TabIndex = 2;
            //
            // cbxBackColor
            //
            this.cbxBackColor.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxBackColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxBackColor.FormattingEnabled = true;
            this.cbxBackColor.ItemHeight = 20;
            this.cbxBackColor.Location = new Point(9, 32);
            this.cbxBackColor.Name = "cbxBackColor";
            this.cbxBackColor.Size = new Size(190, 26);
            this.cbxBackColor.TabIndex = 1;
            this.cbxBackColor.DrawItem += new DrawItemEventHandler(this.cbxGraphicBorderStyle_DrawItem);
            this.cbxBackColor.SelectedIndexChanged += new EventHandler(this.cbxGraphicBackColor_SelectedIndexChanged);
            //
            // lblBackColor
            //
            this.lblBackColor.AutoSize = true;
            this.lblBackColor.Location = new Point(6, 16);
            this.lblBackColor.Name = "lblBackColor";
            this.lblBackColor.Size = new Size(19, 13);
            this.lblBackColor.TabIndex = 0;
            //
            // btnRemoveSeries
            //
            this.btnRemoveSeries.Location = new Point(96, 176);
            this.btnRemoveSeries.Name = "btnRemoveSeries";
            this.btnRemoveSeries.Size = new Size(75, 23);
            this.btnRemoveSeries.TabIndex = 3;
            this.btnRemoveSeries.UseVisualStyleBackColor = true;
            this.btnRemoveSeries.Click += new EventHandler(this.btnRemoveSeries_Click);
            //
            // btnAddSeries
            //
            this.btnAddSeries.Location = new Point(15, 176);
            this.btnAddSeries.Name = "btnAddSeries";
            this.btnAddSeries.Size = new Size(75, 23);
            this.btnAddSeries.TabIndex = 2;
            this.btnAddSeries.UseVisualStyleBackColor = true;
            this.btnAddSeries.Click += new EventHandler(this.btnAddSeries_Click);
            //
            // lblMinVal
            //
            this.lblMinVal.AutoSize = true;
            this.lblMinVal.Location = new Point(179, 54);
            this.lblMinVal.Name = "lblMinVal";
            this.lblMinVal.Size = new Size(39, 13);
            this.lblMinVal.TabIndex = 6;
            //
            // lblSeriesName
            //
            this.lblSeriesName.AutoSize = true;
            this.lblSeriesName.Location = new Point(179, 15);
            this.lblSeriesName.Name = "lblSeriesName";
            this.lblSeriesName.Size = new Size(35, 13);
            this.lblSeriesName.TabIndex = 4;
            //
            // lbxCollection
            //
            this.lbxCollection.DrawMode = DrawMode.OwnerDrawFixed;
            this.lbxCollection.FormattingEnabled = true;
            this.lbxCollection.Location = new Point(10, 32);
            this.lbxCollection.Name = "lbxCollection";
            this.lbxCollection.Size = new Size(166, 134);
            this.lbxCollection.TabIndex = 1;
            this.lbxCollection.DrawItem += new DrawItemEventHandler(this.lbxCollection_DrawItem);
            this.lbxCollection.SelectedIndexChanged += new EventHandler(this.lbxCollection_SelectedIndexChanged);
            //
            // lblCollection
            //
            this.lblCollection.AutoSize = true;
            this.lblCollection.Location = new Point(7, 15);
            this.lblCollection.Name = "lblCollection";
            this.lblCollection.Size = new Size(36, 13);
            this.lblCollection.TabIndex = 0;
            //
            // tabType
            //
            this.tabType.BorderStyle = BorderStyle.FixedSingle;
            this.tabType.Controls.Add(this.btnTitleFont);
            this.tabType.Controls.Add(this.gbxChartGraphic);
            this.tabType.Controls.Add(this.lblMarker);
            this.tabType.Controls.Add(this.tbxDescription);
            this.tabType.Controls.Add(this.cbxMarker);
            this.tabType.Controls.Add(this.lblDescription);
            this.tabType.Controls.Add(this.cbxChartEnum);
            this.tabType.Controls.Add(this.lblChartType);
            this.tabType.Controls.Add(this.lblTitle);
            this.tabType.Controls.Add(this.tbxName);
            this.tabType.Controls.Add(this.gbxChartCategory);
            this.tabType.Location = new Point(4, 22);
            this.tabType.Name = "tabType";
            this.tabType.Size = new Size(588, 227);
            this.tabType.TabIndex = 6;
            this.tabType.UseVisualStyleBackColor = true;
            //
            // btnTitleFont
            //
            this.btnTitleFont.Location = new Point(195, 178);
            this.btnTitleFont.Name = "btnTitleFont";
            this.btnTitleFont.Size = new Size(70, 23);
            this.btnTitleFont.TabIndex = 8;
            this.btnTitleFont.UseVisualStyleBackColor = true;
            this.btnTitleFont.Click += new EventHandler(this.bntTitleFont_Click);
            //
            // gbxChartGraphic
            //
            this.gbxChartGraphic.Controls.Add(this.lblFontBorderStyle);
            this.gbxChartGraphic.Controls.Add(this.cbxFontBorderStyle);
            this.gbxChartGraphic.Controls.Add(this.tbxFontBorderSize);
            this.gbxChartGraphic.Controls.Add(this.lblFontBorderSize);
            this.gbxChartGraphic.Controls.Add(this.lblFontBorderColor);
            this.gbxChartGraphic.Controls.Add(this.cbxFontBorderColor);
            this.gbxChartGraphic.Controls.Add(this.btnFont);
            this.gbxChartGraphic.Controls.Add(this.lblFont);
            this.gbxChartGraphic.Controls.Add(this.tbxFont);
            this.gbxChartGraphic.Controls.Add(this.cbxFontBackColor);
            this.gbxChartGraphic.Controls.Add(this.lblFontBackColor);
            this.gbxChartGraphic.Location = new Point(195, 66);
            this.gbxChartGraphic.Name = "gbxChartGraphic";
            this.gbxChartGraphic.Size = new Size(384, 108);
            this.gbxChartGraphic.TabIndex = 5;
            this.gbxChartGraphic.TabStop = false;
            //
            // lblFontBorderStyle
            //
            this.lblFontBorderStyle.AutoSize = true;
            this.lblFontBorderStyle.Location = new Point(193, 83);
            this.lblFontBorderStyle.Name = "lblFontBorderStyle";
            this.lblFontBorderStyle.Size = new Size(51, 13);
            this.lblFontBorderStyle.TabIndex = 8;
            //
            // cbxFontBorderStyle
            //
            this.cbxFontBorderStyle.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxFontBorderStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxFontBorderStyle.FormattingEnabled = true;
            this.cbxFontBorderStyle.ItemHeight = 20;
            this.cbxFontBorderStyle.Location = new Point(248, 75);
            this.cbxFontBorderStyle.Name = "cbxFontBorderStyle";
            this.cbxFontBorderStyle.Size = new Size(130, 26);
            this.cbxFontBorderStyle.TabIndex = 9;
            this.cbxFontBorderStyle.DrawItem += new DrawItemEventHandler(this.cbxBackColor_DrawItem);
            this.cbxFontBorderStyle.SelectedIndexChanged += new EventHandler(this.cbxBorderStyle_SelectedIndexChanged);
            //
            // tbxFontBorderSize
            //
            this.tbxFontBorderSize.Location = new Point(248, 47);
            this.tbxFontBorderSize.Name = "tbxFontBorderSize";
            this.tbxFontBorderSize.Size = new Size(130, 20);
            this.tbxFontBorderSize.TabIndex = 7;
            this.tbxFontBorderSize.TextChanged += new EventHandler(this.tbxBorderSize_TextChanged);
            this.tbxFontBorderSize.Leave += new EventHandler(this.tbxBorderSize_Leave);
            //
            // lblFontBorderSize
            //
            this.lblFontBorderSize.AutoSize = true;
            this.lblFontBorderSize.Location = new Point(193, 50);
            this.lblFontBorderSize.Name = "lblFontBorderSize";
            this.lblFontBorderSize.Size = new Size(48, 13);
            this.lblFontBorderSize.TabIndex = 6;
            //
            // lblFontBorderColor
            //
            this.lblFontBorderColor.AutoSize = true;
            this.lblFontBorderColor.Location = new Point(6, 83);
            this.lblFontBorderColor.Name = "lblFontBorderColor";
            this.lblFontBorderColor.Size = new Size(53, 13);
            this.lblFontBorderColor.TabIndex = 4;
            //
            // cbxFontBorderColor
            //
            this.cbxFontBorderColor.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxFontBorderColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxFontBorderColor.FormattingEnabled = true;
            this.cbxFontBorderColor.ItemHeight = 20;
            this.cbxFontBorderColor.Location = new Point(63, 75);
            this.cbxFontBorderColor.Name = "cbxFontBorderColor";
            this.cbxFontBorderColor.Size = new Size(124, 26);
            this.cbxFontBorderColor.TabIndex = 5;
            this.cbxFontBorderColor.DrawItem += new DrawItemEventHandler(this.cbxGraphicBorderStyle_DrawItem);
            this.cbxFontBorderColor.SelectedIndexChanged += new EventHandler(this.cbxBorderColor_SelectedIndexChanged);
            //
            // btnFont
            //
            this.btnFont.Location = new Point(308, 15);
            this.btnFont.Name = "btnFont";
            this.btnFont.Size = new Size(70, 23);
            this.btnFont.TabIndex = 1;
            this.btnFont.UseVisualStyleBackColor = true;
            this.btnFont.Click += new EventHandler(this.bntFont_Click);
            //
            // lblFont
            //
            this.lblFont.AutoSize = true;
            this.lblFont.Location = new Point(6, 20);
            this.lblFont.Name = "lblFont";
            this.lblFont.Size = new Size(28, 13);
            this.lblFont.TabIndex = 0;
            //
            // tbxFont
            //
            this.tbxFont.BackColor = SystemColors.Control;
            this.tbxFont.Location = new Point(40, 17);
            this.tbxFont.Name = "tbxFont";
            this.tbxFont.ReadOnly = true;
            this.tbxFont.Size = new Size(262, 20);
            this.tbxFont.TabIndex = 0;
            this.tbxFont.TabStop = false;
            //
            // cbxFontBackColor
            //
            this.cbxFontBackColor.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxFontBackColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxFontBackColor.FormattingEnabled = true;
            this.cbxFontBackColor.ItemHeight = 20;
            this.cbxFontBackColor.Location = new Point(63, 43);
            this.cbxFontBackColor.Name = "cbxFontBackColor";
            this.cbxFontBackColor.Size = new Size(124, 26);
            this.cbxFontBackColor.TabIndex = 3;
            this.cbxFontBackColor.DrawItem += new DrawItemEventHandler(this.cbxGraphicBorderStyle_DrawItem);
            this.cbxFontBackColor.SelectedIndexChanged += new EventHandler(this.cbxBackColor_SelectedIndexChanged);
            //
            // lblFontBackColor
            //
            this.lblFontBackColor.AutoSize = true;
            this.lblFontBackColor.Location = new Point(6, 50);
            this.lblFontBackColor.Name = "lblFontBackColor";
            this.lblFontBackColor.Size = new Size(19, 13);
            this.lblFontBackColor.TabIndex = 2;
            //
            // lblMarker
            //
            this.lblMarker.AutoSize = true;
            this.lblMarker.Location = new Point(250, 42);
            this.lblMarker.Name = "lblMarker";
            this.lblMarker.Size = new Size(63, 13);
            this.lblMarker.TabIndex = 3;
            //
            // tbxDescription
            //
            this.tbxDescription.Location = new Point(337, 180);
            this.tbxDescription.Multiline = true;
            this.tbxDescription.Name = "tbxDescription";
            this.tbxDescription.ScrollBars = ScrollBars.Vertical;
            this.tbxDescription.Size = new Size(236, 37);
            this.tbxDescription.TabIndex = 10;
            this.tbxDescription.TextChanged += new EventHandler(this.tbxDescription_TextChanged);
            //
            // cbxMarker
            //
            this.cbxMarker.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxMarker.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxMarker.DropDownWidth = 120;
            this.cbxMarker.FormattingEnabled = true;
            this.cbxMarker.Location = new Point(319, 39);
            this.cbxMarker.Name = "cbxMarker";
            this.cbxMarker.Size = new Size(117, 21);
            this.cbxMarker.TabIndex = 4;
            this.cbxMarker.DrawItem += new DrawItemEventHandler(this.cbxListTypes_DrawItem);
            this.cbxMarker.SelectedIndexChanged += new EventHandler(this.cbxMarker_SelectedIndexChanged);
            //
            // lblDescription
            //
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new Point(271, 183);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(60, 13);
            this.lblDescription.TabIndex = 9;
            //
            // cbxChartEnum
            //
            this.cbxChartEnum.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxChartEnum.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxChartEnum.DropDownWidth = 253;
            this.cbxChartEnum.FormattingEnabled = true;
            this.cbxChartEnum.Location = new Point(253, 12);
            this.cbxChartEnum.Name = "cbxChartEnum";
            this.cbxChartEnum.Size = new Size(244, 21);
            this.cbxChartEnum.TabIndex = 2;
            this.cbxChartEnum.DrawItem += new DrawItemEventHandler(this.cbxChartEnum_DrawItem);
            this.cbxChartEnum.SelectedIndexChanged += new EventHandler(this.cbxChartEnum_SelectedIndexChanged);
            //
            // lblChartType
            //
            this.lblChartType.AutoSize = true;
            this.lblChartType.Location = new Point(201, 15);
            this.lblChartType.Name = "lblChartType";
            this.lblChartType.Size = new Size(46, 13);
            this.lblChartType.TabIndex = 1;
            //
            // lblTitle
            //
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new Point(10, 183);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(27, 13);
            this.lblTitle.TabIndex = 6;
            //
            // tbxName
            //
            this.tbxName.Location = new Point(43, 180);
            this.tbxName.Name = "tbxName";
            this.tbxName.Size = new Size(143, 20);
            this.tbxName.TabIndex = 7;
            this.tbxName.TextChanged += new EventHandler(this.tbxTitle_TextChanged);
            //
            // gbxChartCategory
            //
            this.gbxChartCategory.Controls.Add(this.lbxChartCatagory);
            this.gbxChartCategory.Location = new Point(7, 15);
            this.gbxChartCategory.Name = "gbxChartCategory";
            this.gbxChartCategory.Size = new Size(179, 159);
            this.gbxChartCategory.TabIndex = 0;
            this.gbxChartCategory.TabStop = false;
            //
            // lbxChartCatagory
            //
            this.lbxChartCatagory.DrawMode = DrawMode.OwnerDrawFixed;
            this.lbxChartCatagory.FormattingEnabled = true;
            this.lbxChartCatagory.IntegralHeight = false;
            this.lbxChartCatagory.ItemHeight = 18;
            this.lbxChartCatagory.Location = new Point(6, 19);
            this.lbxChartCatagory.Name = "lbxChartCatagory";
            this.lbxChartCatagory.Size = new Size(167, 134);
            this.lbxChartCatagory.TabIndex = 0;
            this.lbxChartCatagory.DrawItem += new DrawItemEventHandler(this.lbxListTypes_DrawItem);
            this.lbxChartCatagory.SelectedIndexChanged += new EventHandler(this.cbxChartType_SelectedIndexChanged);
            //
            // tabDataSource
            //
            this.tabDataSource.BorderStyle = BorderStyle.FixedSingle;
            this.tabDataSource.Controls.Add(this.chkFirstColumnAsLabels);
            this.tabDataSource.Controls.Add(this.chkFirstRowAsLabels);
            this.tabDataSource.Controls.Add(this.btnBuildRange);
            this.tabDataSource.Controls.Add(this.chkPlotByColumns);
            this.tabDataSource.Controls.Add(this.tbxDataSourceRange);
            this.tabDataSource.Controls.Add(this.chkPlotByRows);
            this.tabDataSource.Controls.Add(this.lblPlotBy);
            this.tabDataSource.Controls.Add(this.lblDataSourceRange);
            this.tabDataSource.Location = new Point(4, 22);
            this.tabDataSource.Name = "tabDataSource";
            this.tabDataSource.Size = new Size(588, 227);
            this.tabDataSource.TabIndex = 1;
            this.tabDataSource.UseVisualStyleBackColor = true;
            //
            // chkFirstColumnAsLabels
            //
            this.chkFirstColumnAsLabels.AutoSize = true;
            this.chkFirstColumnAsLabels.Location = new Point(342, 36);
            this.chkFirstColumnAsLabels.Name = "chkFirstColumnAsLabels";
            this.chkFirstColumnAsLabels.Size = new Size(104, 17);
            this.chkFirstColumnAsLabels.TabIndex = 5;
            this.chkFirstColumnAsLabels.ThreeState = true;
            this.chkFirstColumnAsLabels.UseVisualStyleBackColor = true;
            //
            // chkFirstRowAsLabels
            //
            this.chkFirstRowAsLabels.AutoSize = true;
            this.chkFirstRowAsLabels.Location = new Point(342, 59);
            this.chkFirstRowAsLabels.Name = "chkFirstRowAsLabels";
            this.chkFirstRowAsLabels.Size = new Size(121, 17);
            this.chkFirstRowAsLabels.TabIndex = 6;
            this.chkFirstRowAsLabels.ThreeState = true;
            this.chkFirstRowAsLabels.UseVisualStyleBackColor = true;
            //
            // btnBuildRange
            //
            this.btnBuildRange.Location = new Point(342, 82);
            this.btnBuildRange.Name = "btnBuildRange";
            this.btnBuildRange.Size = new Size(75, 23);
            this.btnBuildRange.TabIndex = 7;
            this.btnBuildRange.UseVisualStyleBackColor = true;
            this.btnBuildRange.Click += new EventHandler(this.btnBuildRange_Click);
            //
            // chkPlotByColumns
            //
            this.chkPlotByColumns.AutoSize = true;
            this.chkPlotByColumns.Location = new Point(455, 13);
            this.chkPlotByColumns.Name = "chkPlotByColumns";
            this.chkPlotByColumns.Size = new Size(52, 17);
            this.chkPlotByColumns.TabIndex = 4;
            this.chkPlotByColumns.UseVisualStyleBackColor = true;
            //
            // tbxDataSourceRange
            //
            this.tbxDataSourceRange.AcceptsReturn = true;
            this.tbxDataSourceRange.Location = new Point(78, 12);
            this.tbxDataSourceRange.Multiline = true;
            this.tbxDataSourceRange.Name = "tbxDataSourceRange";
            this.tbxDataSourceRange.Size = new Size(237, 93);
            this.tbxDataSourceRange.TabIndex = 1;
            //
            // chkPlotByRows
            //
            this.chkPlotByRows.AutoSize = true;
            this.chkPlotByRows.Checked = true;
            this.chkPlotByRows.Location = new Point(384, 13);
            this.chkPlotByRows.Name = "chkPlotByRows";
            this.chkPlotByRows.Size = new Size(65, 17);
            this.chkPlotByRows.TabIndex = 3;
            this.chkPlotByRows.TabStop = true;
            this.chkPlotByRows.UseVisualStyleBackColor = true;
            //
            // lblPlotBy
            //
            this.lblPlotBy.AutoSize = true;
            this.lblPlotBy.Location = new Point(339, 15);
            this.lblPlotBy.Name = "lblPlotBy";
            this.lblPlotBy.Size = new Size(39, 13);
            this.lblPlotBy.TabIndex = 2;
            //
            // lblDataSourceRange
            //
            this.lblDataSourceRange.AutoSize = true;
            this.lblDataSourceRange.Location = new Point(7, 15);
            this.lblDataSourceRange.Name = "lblDataSourceRange";
            this.lblDataSourceRange.Size = new Size(65, 13);
            this.lblDataSourceRange.TabIndex = 0;
            //
            // tabControl
            //
            this.tabControl.Controls.Add(this.tabDataSource);
            this.tabControl.Controls.Add(this.tabType);
            this.tabControl.Controls.Add(this.tabSeries);
            this.tabControl.Controls.Add(this.tabAxes);
            this.tabControl.Controls.Add(this.tabLegend);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Location = new Point(0, 0);
            this.tabControl.Multiline = true;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(596, 253);
            this.tabControl.TabIndex = 4;
            //
            // btnOK
            //
            this.btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(428, 10);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.UseVisualStyleBackColor = true;
            //
            // btnCancel
            //
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(509, 10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.FormClosed += new FormClosedEventHandler(this.btnCancel_Click);
            //
            // pnlButtons
            //
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnHidden);
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Location = new Point(0, 253);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(596, 45);
            this.pnlButtons.TabIndex = 1;
            //
            // btnHidden
            //
            this.btnHidden.Location = new Point(509, 10);
            this.btnHidden.Name = "btnHidden";
            this.btnHidden.Size = new Size(75, 23);
            this.btnHidden.TabIndex = 2;
            this.btnHidden.UseVisualStyleBackColor = true;
            this.btnHidden.Visible = false;
            this.btnHidden.Click += new EventHandler(this.btnHidden_Click);
            //
            // ChartForm
            //
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(596, 298);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.pnlButtons);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChartForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.tabLegend.ResumeLayout(false);
            this.gbxGrid.ResumeLayout(false);
            this.gbxGrid.PerformLayout();
            this.gbxPlotArea.ResumeLayout(false);
            this.gbxPlotArea.PerformLayout();
            this.gbxLegend.ResumeLayout(false);
            this.gbxLegend.PerformLayout();
            this.tabAxes.ResumeLayout(false);
            this.tabAxes.PerformLayout();
            this.pnlAxis.ResumeLayout(false);
            this.pnlAxis.PerformLayout();
            this.gbxAxisLine.ResumeLayout(false);
            this.gbxAxisLine.PerformLayout();
            this.tabSeries.ResumeLayout(false);
            this.tabSeries.PerformLayout();
            this.gbxSeriesGraphic.ResumeLayout(false);
            this.gbxSeriesGraphic.PerformLayout();
            this.tabType.ResumeLayout(false);
            this.tabType.PerformLayout();
            this.gbxChartGraphic.ResumeLayout(false);
            this.gbxChartGraphic.PerformLayout();
            this.gbxChartCategory.ResumeLayout(false);
            this.gbxChartCategory.PerformLayout();
            this.tabDataSource.ResumeLayout(false);
            this.tabDataSource.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
