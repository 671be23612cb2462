/*
 * Runs a modal, tab-based wizard that collects pie chart settings from the user and copies them
 * onto a PieChart, usually inside a design-time host. The constructor builds the controls, stores
 * the designer site and fills the data source list from the site's container. Selection handlers
 * on the list views and combo boxes write the user's choices into a PieChartSettings object, while
 * text boxes, track bars and numeric fields are read directly when settings are applied.
 * ShowWizard stores the chart and shows the dialog; Apply, or closing through Finish, runs
 * readSettings to copy everything onto the chart and then refreshChart to tell the designer the
 * chart changed. The data source, data member and field lists cascade: choosing a source lists its
 * members, and choosing a member fills the three field lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Data;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;

namespace IxvoTran.Charting.WinForms.ChartWizard
{
	using ToolTip = System.Windows.Forms.ToolTip;
    /// <summary>
    /// PieChart wizard.
    /// </summary>
    public class PieChartWizardForm : Form 
    {
        #region fields

        private Label lbl_Guide;
        private Button btn_Apply;
        private Button btn_Prev;
        private Button btn_Next;
        /// <summary>
        /// Holds the six wizard pages; the Previous and Next buttons move through it by index, and
        /// its selection handler keeps the guide text and button states in step.
        /// </summary>
        private TabControl tc_RadarChartWizard;
        private TabPage tp_pieType;
        private TabPage tp_data;
        /// <summary>
        /// The item order here sets the indices that lv_pieType_SelectedIndexChanged maps to
        /// PieType values, so reordering items changes which type each one selects.
        /// </summary>
        private ListView lv_pieType;
        private Label label1;
        /// <summary>
        /// Free-text data values; when it is not empty its parsed content is written to chart.Data
        /// on every apply, in addition to any data source fields chosen.
        /// </summary>
        private TextBox tb_Data;
        /// <summary>
        /// Buffers the choices made through selection handlers (pie type, label types, legend
        /// position and alignment, theme) until readSettings copies them to the chart; it is
        /// created once per form, so choices persist between Apply clicks.
        /// </summary>
        private PieChartSettings settings;
        /// <summary>
        /// Guide text per tab, indexed by the tab control's SelectedIndex and filled by
        /// initializeGuideLabels.
        /// </summary>
        private List<string> guideLabels;
        /// <summary>
        /// Design-time site passed to the constructor; it supplies the container searched for data
        /// sources and the services used to add a new one, and may be null, in which case only
        /// "&lt;New&gt;" is listed and creating a source does nothing.
        /// </summary>
        private ISite site;
        /// <summary>
        /// Set by ShowWizard; readSettings and refreshChart dereference it, so both must run only
        /// after ShowWizard has been called.
        /// </summary>
        private PieChart chart;
        private TabPage tp_labels;
        private GroupBox gb_outerAxisLabels;
        private ComboBox cb_outerLabelType;
        private Label label13;
        /// <summary>
        /// Also used as the state marker for the inner label input group:
        /// changeState_innerLabelsControls compares against its Enabled value to skip redundant
        /// updates.
        /// </summary>
        private Label lbl_innerLabels1;
        private CheckedListBox clb_innerLabelsField;
        private Label lbl_innerLabels;
        private TextBox tb_innerLabels;
        private GroupBox gb_outerLabels;
        private CheckedListBox clb_outerLabelsField;
        private Label lbl_outerLabels;
        private TextBox tb_outerLabels;
        /// <summary>
        /// Also used as the state marker for the outer label input group:
        /// changeState_outerLabelsControls compares against its Enabled value to skip redundant
        /// updates.
        /// </summary>
        private Label lbl_outerLabels1;
        private TabPage tp_appearance;
        private Label label20;
        private TrackBar tb_radiusLength;
        private Label label17;
        private TextBox tb_ChartSubtitle;
        private Label label_ChartSubtitle;
        private TextBox tb_ChartTitle;
        private Label label_ChartTitle;
        /// <summary>
        /// One tooltip per track bar, each created in the constructor and shown from that bar's
        /// Scroll handler with the current value.
        /// </summary>
        private ToolTip toolTip; 
        /// <summary>
        /// Its value is cast to int and written to chart.PieceOutIndex on every apply, within the
        /// minimum and maximum set in InitializeComponent.
        /// </summary>
        private NumericUpDown num_pieceOutIndex;
        private GroupBox gb_3DCharts;
        private TabPage tp_theme;
        private ListView lv_theme;
        private TabPage tp_legend;
        private CheckBox cb_drawLegendBorder;
        private ComboBox cb_legendAlignment;
        private ComboBox cb_legendPos;
        private Label lblLegendAlignment;
        private Label lbl_legendPos;
        private NumericUpDown numeric_LegendCols;
        private Label lbl_legendCols;
        private TextBox tb_legendLabels;
        private Label lblLegend;
        /// <summary>
        /// Lists the fields of the chosen data member; readSettings takes the first highlighted
        /// (selected) item, not the checked ones, as the chart's data field.
        /// </summary>
        private CheckedListBox clb_dataField;
        private Label label2;
        private ComboBox cb_dataMember;
        /// <summary>
        /// Index 0 is always the "&lt;New&gt;" entry added by readDataSources; every later item is
        /// a container component that can serve as a list.
        /// </summary>
        private ComboBox cb_dataSource;
        private Label label14;
        private Label label3;
        private Label label4;
        /// <summary>
        /// The position of each entry in this combo box decides which LabelType
        /// cb_innerLabelType_SelectedIndexChanged stores, so its item order and the switch must be
        /// kept together.
        /// </summary>
        private ComboBox cb_innerLabelType;
        private Label label5;
        private ToolTip dThickness_toolTip;
        private ToolTip stAngle_toolTip;
        private TrackBar tb_3DThickness;
        private ToolTip thickness3D_toolTip;
        private Label label15;
        private TrackBar tb_3DTension;
        private Label label16;
        private ToolTip tension3D_toolTip;
        private TrackBar tb_doughnutThickness;
        private Label label18;
        private TrackBar tb_startAngle;
        private Label label19;
        private ImageList il_themes;
        private ImageList il_pieTypes2D;
        /// <summary>
        /// Owns the two image lists created in InitializeComponent, which Dispose releases through
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Its DialogResult is OK, which is what makes ShowDialog in ShowWizard return OK and
        /// trigger readSettings.
        /// </summary>
        private Button btn_finish;

        /// <summary>
        /// Pie chart wizard form constructor.
        /// </summary>
        /// <param name="site">The control with which the wizard is assotiated.</param>
        public PieChartWizardForm(ISite site)
        {
            // Must run first: every control used below, including the track bars read for the
            // tooltips, is created here.
            InitializeComponent();
            // Stored before readDataSources runs, because that method searches this site's
            // container.
            this.site = site;

            initializeGuideLabels();
            settings = new PieChartSettings();

            // Each tooltip starts with the track bar's initial value; with the designer defaults
            // the radius bar shows "100" and the doughnut thickness bar "50".
            toolTip = new ToolTip();     
            toolTip.SetToolTip(tb_radiusLength, tb_radiusLength.Value.ToString());
            dThickness_toolTip = new ToolTip();
            dThickness_toolTip.SetToolTip(tb_doughnutThickness, tb_doughnutThickness.Value.ToString());
            stAngle_toolTip = new ToolTip();
            stAngle_toolTip.SetToolTip(tb_startAngle, tb_startAngle.Value.ToString());
            thickness3D_toolTip = new ToolTip();
            thickness3D_toolTip.SetToolTip(tb_3DThickness, tb_3DThickness.Value.ToString());
            tension3D_toolTip = new ToolTip();
            tension3D_toolTip.SetToolTip(tb_3DTension, tb_3DTension.Value.ToString());

            // Fills the data source combo box so existing components can be chosen as soon as the
            // form opens.
            readDataSources();
        }

        #endregion

        #region methods

        /// <summary>
        /// Shows pie chart wizard.
        /// </summary>
        /// <param name="chart">The chart which is binded with this wizard.</param>
        public void ShowWizard(PieChart chart)
        {
            // Kept so the later apply steps know which chart to update; the same form instance can
            // be reused for another chart by calling this again.
            this.chart = chart;

            // Only Finish returns OK here; closing the window any other way skips the final apply,
            // though changes already applied with Apply stay on the chart.
            if (this.ShowDialog() == DialogResult.OK)
            {
                readSettings();
                refreshChart();
            }
        }

        /// <summary>
        /// Refreshes chart.
        /// </summary>
        private void refreshChart()
        {
            // Outside a designer the chart has no site, and the change notification is skipped.
            if (chart.Site != null)
            {
                // Passing null for the member and values tells the designer the whole component
                // changed, so it marks the chart as modified and refreshes it.
                IComponentChangeService svc = chart.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                if (svc != null)
                    svc.OnComponentChanged(chart, null, null, null);
            }
        }

        /// <summary>
        /// Initializes guide labels text.
        /// </summary>
        private void initializeGuideLabels()
        {
            // Entries are matched to tabs purely by position, so the list order must follow the
            // tab order for each page to show its own guide.
            guideLabels = new List<string>(7);

            guideLabels.Add("Choose the type of the pie chart.");
            guideLabels.Add("Write data values, separate them with commas " + 
                "or set a data source. For a polar chart set also the angles.");
            guideLabels.Add("Choose the settings for the inner axis, separate typed-in labels with commas.");
            guideLabels.Add("Choose the settings for the outer axis and set labels at outer segments.");
            guideLabels.Add("Customize the chart's appearance.");
            guideLabels.Add("Choose a theme.");
            guideLabels.Add("Add legend labels, separate them with commas choose. Customize the legend.");
        }

        /// <summary>
        /// Sets pie type, when user selects one of the all types of pie chart.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void lv_pieType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A ListView raises this event when an item is deselected as well, with no items
            // selected, so the handler waits for the event that carries the new selection.
            if(lv_pieType.SelectedIndices.Count < 1) return;
           
            // Index 0 to 3 follow the item order in lv_pieType; any other index leaves the stored
            // pie type unchanged.
            switch(lv_pieType.SelectedIndices[0])
            {
                case 0:                    
                    settings.PieType = PieType.Pie2D;
                    break;
                case 1:                 
                    settings.PieType = PieType.Doughnut2D;
                    break;
                case 2:
                    settings.PieType = PieType.Pie3D;
                    break;
                case 3:
                    settings.PieType = PieType.Doughnut3D;
                    break;
            }
        }

        /// <summary>
        /// Sets guide text, when user selects a new tabPage.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void tc_RadarChartWizard_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The range check on the index keeps a tab without a matching guide entry, or no
            // selection at all (-1), from throwing.
            TabControl tc = sender as TabControl;

            // sets guide text
            if (tc.SelectedIndex > -1 && tc.SelectedIndex < guideLabels.Count)
            {
                lbl_Guide.Text = guideLabels[tc.SelectedIndex];
            }

            // sets enabled state of "Previous" button
            if (tc.SelectedIndex == 0) btn_Prev.Enabled = false;
            else btn_Prev.Enabled = true;

            // sets enabled state of "Next" button
            if (tc.SelectedIndex == tc.TabCount - 1) btn_Next.Enabled = false;
            else btn_Next.Enabled = true;
        }

        /// <summary>
        /// Click on button "Previous".
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void btn_Prev_Click(object sender, EventArgs e)
        {
            // On the first tab the button is disabled anyway; the check also keeps SelectedIndex
            // from going below 0.
            int selIndex = tc_RadarChartWizard.SelectedIndex;

            if (selIndex > 0)
            {
                tc_RadarChartWizard.SelectedIndex = selIndex - 1;
            }
        }

        /// <summary>
        /// Click on button "Next".
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void btn_Next_Click(object sender, EventArgs e)
        {
            // Stops at TabCount - 1; with six tabs, pressing Next on index 5 does nothing.
            int selIndex = tc_RadarChartWizard.SelectedIndex;

            if (selIndex < tc_RadarChartWizard.TabCount - 1)
            {
                tc_RadarChartWizard.SelectedIndex = selIndex + 1;
            }
        }
    
        /// <summary>
        /// Reads data from the user interface and applies them to the chart.
        /// </summary>
        private void readSettings()
        {
            // pie type
            chart.PieType = settings.PieType;
            
            // data source
            if (cb_dataSource.SelectedItem != null)
                chart.DataSource = cb_dataSource.SelectedItem;
            // data member
            if (cb_dataMember.SelectedItem != null)
                chart.DataMember = cb_dataMember.SelectedItem.ToString();
            // data field
            if (clb_dataField.SelectedItems.Count > 0)
                chart.DataField = clb_dataField.SelectedItems[0].ToString();
            // if type in data
            if(tb_Data.Text.Length > 0)
            {
                // The raw text is handed to ChartWizardUtilities.parseDoubleList and its result
                // replaces the chart's data.
                chart.Data = ChartWizardUtilities.parseDoubleList(tb_Data.Text);
            }
          
            // inner label type
            if (cb_innerLabelType.SelectedIndex > -1)
                chart.InnerLabelType = settings.InnerLabelType; 
            // inner labels type in
            if (tb_innerLabels.Text.Length > 0)
            {
                // Typed labels are written whenever the box has text, even if the label type
                // chosen is not CustomText and the box is disabled.
                chart.InnerLabels = ChartWizardUtilities.parseStringList(tb_innerLabels.Text);
            }
            // inner labels from database
            if (clb_innerLabelsField.SelectedItems.Count > 0)
                chart.InnerLabelsField = clb_innerLabelsField.SelectedItems[0].ToString();

            // outer label type
            if (cb_outerLabelType.SelectedIndex > -1)
                chart.OuterLabelType = settings.OuterLabelType;
            // outer labels type in
            if (tb_outerLabels.Text.Length > 0)
            {
                // Same rule as the inner labels: any text present is applied regardless of the
                // chosen outer label type.
                chart.OuterLabels = ChartWizardUtilities.parseStringList(tb_outerLabels.Text);
            }
            // outer labels from database
            if (clb_outerLabelsField.SelectedItems.Count > 0)
                chart.OuterLabelsField = clb_outerLabelsField.SelectedItems[0].ToString();

            // title and subtitle
            if (tb_ChartTitle.Text.Length > 0)
                chart.TitleText = tb_ChartTitle.Text;
            // Title and subtitle are only overwritten when text was entered, so an empty box keeps
            // the chart's existing text.
            if (tb_ChartSubtitle.Text.Length > 0)
                chart.SubTitleText = tb_ChartSubtitle.Text;

            // radius length
            chart.RadiusLength = tb_radiusLength.Value;

            // piece out index
            chart.PieceOutIndex = (int)num_pieceOutIndex.Value;

            // start angle
            chart.StartAngle = tb_startAngle.Value;

            // doughnut thickness
            chart.DoughnutThickness = tb_doughnutThickness.Value;

            // 3d tension
            chart.Pie3DTension = tb_3DTension.Value;

            // 3D Thickness
            chart.Pie3DThickness = tb_3DThickness.Value;

            // legend labels
            if (tb_legendLabels.Text.Length > 0)
            {
                // Unlike title and subtitle, an empty legend box clears the chart's legend labels
                // by assigning an empty StringCollection.
                chart.LegendLabels = ChartWizardUtilities.parseStringList(tb_legendLabels.Text);
            }
            else chart.LegendLabels = new StringCollection();

            // legend colums
            chart.LegendColumns = (int)numeric_LegendCols.Value;

            // legend border
            if (cb_drawLegendBorder.Checked)
                chart.LegendBorder = Border.Inset;
            else 
                chart.LegendBorder = Border.None;

            // legend alignment
            if (cb_legendAlignment.SelectedIndex > -1)
                chart.LegendAlignment = settings.LegendAlignment;

            // legend position
            if (cb_legendPos.SelectedIndex > -1)
                chart.LegendPosition = settings.LegendPosition;

            // theme
            if (lv_theme.SelectedIndices.Count > 0)
            {
                // Applied only while a theme item is selected; otherwise the chart keeps its
                // current theme.
                chart.Theme = settings.Theme;
            }
        }

        /// <summary>
        /// Click on button "Apply".
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void btn_Apply_Click(object sender, EventArgs e)
        {
            // Applies without closing the dialog, so the user can see the result on the chart and
            // keep editing.
            readSettings();
            refreshChart();
        }

        /// <summary>
        /// Creates a new data source or reads the data members of the selected one.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void cb_dataSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is "<New>": it starts the add-data-source flow instead of listing members.
            if (cb_dataSource.SelectedIndex == 0)
                this.CreateNewBindingSource();
            else if(cb_dataSource.SelectedIndex > -1 && cb_dataSource.SelectedItem != null)
            {
                // An empty data member makes readDataMembers list the properties of the source's
                // own items.
                string[] dataMembers = readDataMembers(this.BindingContext,
                    cb_dataSource.SelectedItem, "");

                // The member list is rebuilt from scratch, clearing the text and selection first
                // so no stale member stays chosen for the new source.
                cb_dataMember.BeginUpdate();
                cb_dataMember.Text = "";
                cb_dataMember.Items.Clear();
                cb_dataMember.SelectedItem = null;
                cb_dataMember.Items.AddRange(dataMembers);
                cb_dataMember.EndUpdate();              
            }
        }

        /// <summary>
        /// Creates a new instance of BindingSource.
        /// </summary>
        private void CreateNewBindingSource()
        {
            // Without a site there is no designer to host a new source, so nothing happens.
            if (site != null)
            {
                IDesignerHost host = site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                DataSourceProviderService dsService = site.GetService(typeof(DataSourceProviderService)) as DataSourceProviderService;

                // Opens the host's add-data-source dialog; a null group or an empty group means
                // the user cancelled or added nothing.
                DataSourceGroup group = dsService.InvokeAddNewDataSource(this, FormStartPosition.CenterScreen);
                if (group != null && group.DataSources.Count > 0)
                {
                    // Only the first data source in the group is instantiated and added to the
                    // designer host.
                    object dataSource = dsService.AddDataSourceInstance(host,
                        group.DataSources[0]);

                    // For a DataSet one BindingSource per table is created and added to the site's
                    // container, so each table appears as its own selectable source.
                    if (dataSource is DataSet)
                    {
                        DataSet ds = dataSource as DataSet;
                        foreach (DataTable adt in ds.Tables)
                        {
                            BindingSource bs = new BindingSource(ds, adt.TableName);
                            site.Container.Add(bs);
                            dsService.NotifyDataSourceComponentAdded(bs);
                        }
                    }

                    // Rebuilds the combo box so the newly added components appear; this also
                    // clears the current selection.
                    readDataSources();
                }
            }
        }

        /// <summary>
        /// Reads data sources fot the chart.
        /// </summary>
        private void readDataSources()
        {
            // Clearing and re-adding "<New>" first keeps it at index 0, which the selection
            // handler relies on.
            cb_dataSource.Items.Clear();
            cb_dataSource.Items.Add("<New>");
            if (site != null)
            {
                // Any component that is an IListSource or IEnumerable is offered, in the
                // container's order.
                foreach (IComponent component in site.Container.Components)
                {
                    if (component is IListSource || component is IEnumerable)
                    {
                        cb_dataSource.Items.Add(component);
                    }
                }
            }
        }

        /// <summary>
        /// Reads data members.
        /// </summary>
        /// <param name="context">Corresponding BindingContext.</param>
        /// <param name="source">Data source name.</param>
        /// <param name="dataMember">Data member name.</param>
        /// <returns>Returns data members.</returns>
        private string[] readDataMembers(BindingContext context, object source, string dataMember)
        {
            // Returns the property names exposed by the items of the bound list, or of the named
            // member when dataMember is not empty; for example a table source yields one name per
            // column.
            List<string> dataMembers = new List<string>();
            // The BindingContext indexer returns the currency manager for the source (or source
            // plus member), whose GetItemProperties describes one item of that list.
            PropertyDescriptorCollection descriptors = dataMember == "" ?
                context[source].GetItemProperties() : context[source, dataMember].GetItemProperties();

            for (int i = 0; i < descriptors.Count; i++)
            {
                dataMembers.Add(descriptors[i].Name);
            }
            return dataMembers.ToArray();
        }

        /// <summary>
        /// Sets inner label type, when user selects on of the label types in combo box.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void cb_innerLabelType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the only case that enables the typed-in and database label inputs;
            // indices 1 to 3 disable them, and any other index changes nothing.
            ComboBox cb = sender as ComboBox;

            switch (cb.SelectedIndex)
            {
                case 0:
                    settings.InnerLabelType = LabelType.CustomText;
                    changeState_innerLabelsControls(true);
                    break;
                case 1:
                    settings.InnerLabelType = LabelType.Empty;
                    changeState_innerLabelsControls(false);
                    break;
                case 2:
                    settings.InnerLabelType = LabelType.Data;
                    changeState_innerLabelsControls(false);
                    break;
                case 3:
                    settings.InnerLabelType = LabelType.Percents;
                    changeState_innerLabelsControls(false);
                    break;                
            }
        }

        /// <summary>
        /// Sets outer label type, when user selects on of the label types in combo box.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void cb_outerLabelType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Mirrors the inner label handler for the outer labels: only index 0 enables the outer
            // label inputs.
            ComboBox cb = sender as ComboBox;

            switch (cb.SelectedIndex)
            {
                case 0:
                    settings.OuterLabelType = LabelType.CustomText;
                    changeState_outerLabelsControls(true);
                    break;
                case 1:
                    settings.OuterLabelType = LabelType.Empty;
                    changeState_outerLabelsControls(false);
                    break;
                case 2:
                    settings.OuterLabelType = LabelType.Data;
                    changeState_outerLabelsControls(false);
                    break;
                case 3:
                    settings.OuterLabelType = LabelType.Percents;
                    changeState_outerLabelsControls(false);
                    break;                
            }
        }

        /// <summary>
        /// Shows the radius length in a tool tip when user moves the trackBar.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void tb_radiusLength_Scroll(object sender, EventArgs e)
        {
            // Shows the current value next to the bar while it is dragged; the radius bar runs
            // from 100 to 300.
            toolTip.Show(tb_radiusLength.Value.ToString(), tb_radiusLength);                         
        }

        /// <summary>
        /// Sets theme.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void lv_theme_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no item selected sel stays -1, no case matches and the stored theme is left as
            // it was.
            int sel = -1;
            if(lv_theme.SelectedIndices.Count > 0)
                sel = lv_theme.SelectedIndices[0];

            switch (sel)
            {
                case 0:
                    settings.Theme = Theme.ForestGreen;
                    break;
                case 1:
                    settings.Theme = Theme.Gold;
                    break;
                case 2:
                    settings.Theme = Theme.Sky;
                    break;          
            }

        }

        /// <summary>
        /// Changes enable state of controls, which are related with settings for inner 
        /// labels from database.
        /// </summary>
        /// <param name="newState">New state, which has to be setted.</param>
        private void changeState_innerLabelsControls(bool newState)
        {
            // The label's Enabled state stands for the whole group, so a repeated choice of the
            // same state returns early.
            if(lbl_innerLabels1.Enabled == newState)
                return;

            lbl_innerLabels1.Enabled = newState;
            lbl_innerLabels.Enabled = newState;
            tb_innerLabels.Enabled = newState;
            clb_innerLabelsField.Enabled = newState;
        }

        /// <summary>
        /// Changes enable state of controls, which are related with settings for outer 
        /// labels from database.
        /// </summary>
        /// <param name="newState">New state, which has to be setted.</param>
        private void changeState_outerLabelsControls(bool newState)
        {
            // Same early return as the inner group, keyed on lbl_outerLabels1.
            if (lbl_outerLabels1.Enabled == newState)
                return;

            lbl_outerLabels1.Enabled = newState;
            lbl_outerLabels.Enabled = newState;
            tb_outerLabels.Enabled = newState;
            clb_outerLabelsField.Enabled = newState;           
        }

        /// <summary>
        /// Reads data from a database pieces source, when user changes data member.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void cb_dataMember_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the member list in cb_dataSource_SelectedIndexChanged can raise this event
            // with no selection, which the guard ignores.
            if (cb_dataMember.SelectedItem == null)
                return;

            string dataMember = cb_dataMember.SelectedItem.ToString();
            // Members are resolved against the currently selected source; without one, the field
            // lists are left untouched.
            object dataSource = cb_dataSource.SelectedItem;

            if(dataSource != null)
            {
                // The same field names feed all three lists, so data values, inner labels and
                // outer labels all come from the same data member.
                string[] pieceFields = readDataMembers(this.BindingContext,
                    dataSource, dataMember);

                clb_dataField.BeginUpdate();
                    clb_dataField.Text = "";
                    clb_dataField.Items.Clear();
                    clb_dataField.Items.AddRange(pieceFields);
                clb_dataField.EndUpdate();

                clb_innerLabelsField.BeginUpdate();
                    clb_innerLabelsField.Text = "";
                    clb_innerLabelsField.Items.Clear();
                    clb_innerLabelsField.Items.AddRange(pieceFields);
                clb_innerLabelsField.EndUpdate();

                clb_outerLabelsField.BeginUpdate();
                    clb_outerLabelsField.Text = "";
                    clb_outerLabelsField.Items.Clear();
                    clb_outerLabelsField.Items.AddRange(pieceFields);
                clb_outerLabelsField.EndUpdate();
            }
        }

        /// <summary>
        /// Sets legend position.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void cb_legendPos_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;

            // Index 0 to 3 map to Bottom, Left, Right and Top, in the combo box's item order.
            switch (cb.SelectedIndex)
            {
                case 0:
                    settings.LegendPosition = Position.Bottom;
                    break;
                case 1:
                    settings.LegendPosition = Position.Left;
                    break;
                case 2:
                    settings.LegendPosition = Position.Right;
                    break;
                case 3:
                    settings.LegendPosition = Position.Top;
                    break;

            }
        }

        /// <summary>
        /// Sets legend alignment.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void cb_legendAlignment_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;

            // Index 0 to 2 map to Begin, Center and End, in the combo box's item order.
            switch (cb.SelectedIndex)
            {
                case 0:
                    settings.LegendAlignment = Alignment.Begin;
                    break;
                case 1:
                    settings.LegendAlignment = Alignment.Center;
                    break;
                case 2:
                    settings.LegendAlignment = Alignment.End;
                    break;
            }
        }

        /// <summary>
        /// Shows the starting angle in a tool tip when user moves scroll bar.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void tb_startAngle_Scroll(object sender, EventArgs e)
        {
            // The start angle bar runs from 0 to 360, and the tooltip shows the raw value.
            stAngle_toolTip.Show(tb_startAngle.Value.ToString(), tb_startAngle);  
        }

        /// <summary>
        /// Shows the doughnut thickness in a tool tip when user moves scroll bar.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void tb_doughnutThickness_Scroll(object sender, EventArgs e)
        {
            // The doughnut thickness bar runs from 10 to 90 and starts at 50.
            dThickness_toolTip.Show(tb_doughnutThickness.Value.ToString(), tb_doughnutThickness);  
        }

        /// <summary>
        /// Shows the 3D thickness in a tool tip.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void tb_3DThickness_Scroll(object sender, EventArgs e)
        {
            // The 3D thickness bar runs from 10 to 100 and starts at 20.
            thickness3D_toolTip.Show(tb_3DThickness.Value.ToString(), tb_3DThickness);  
        }

        /// <summary>
        /// Shows the 3D tension in a tool tip.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void tb_3DTension_Scroll(object sender, EventArgs e)
        {
            // The 3D tension bar runs from 10 to 90 and starts at 30.
            tension3D_toolTip.Show(tb_3DTension.Value.ToString(), tb_3DTension);  
        }

        /// <summary>
        /// Closes the wizard.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">An object that contains the event data.</param>
        private void btn_finish_Click(object sender, EventArgs e)
        {
            // Because the button's DialogResult is OK, ShowDialog returns OK and ShowWizard
            // applies the settings after the form closes.
            this.Close();
        }

        #endregion  
      
      /// <summary>
      /// Releases the resources used by the form.
      /// </summary>
      /// <param name="disposing">True to release managed resources.</param>
      protected override void Dispose(bool disposing)
      {
         // Only the component container is released here; the base class disposes the child
         // controls.
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
       
       #region Designer generated code
       
       /// <summary>
       /// Builds every control, sets ranges and defaults, and attaches the event handlers, adding
       /// the tabs in the order Pie Type, Data, Labels, Appearance, Legend, Theme. The item orders
       /// set here decide which value each switch-based handler picks. The tab control's
       /// SelectedIndex is set before its handler is attached, so the guide label keeps its
       /// designer text until the first tab change. The label input groups start disabled until a
       /// label type enables them, and the image lists are loaded from the form's resources.
       /// </summary>
       private void InitializeComponent()
      {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Pie2D", 0);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Doughnut2D", 1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Pie3D", 2);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Doughnut3D", 3);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PieChartWizardForm));
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Forest", 0);
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Gold", 1);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Sky", 2);
            this.lbl_Guide = new System.Windows.Forms.Label();
            this.btn_Apply = new System.Windows.Forms.Button();
            this.btn_Prev = new System.Windows.Forms.Button();
            this.btn_Next = new System.Windows.Forms.Button();
            this.tc_RadarChartWizard = new System.Windows.Forms.TabControl();
            this.tp_pieType = new System.Windows.Forms.TabPage();
            this.lv_pieType = new System.Windows.Forms.ListView();
            this.il_pieTypes2D = new System.Windows.Forms.ImageList(this.components);
            this.tp_data = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.clb_dataField = new System.Windows.Forms.CheckedListBox();
            this.tb_Data = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cb_dataMember = new System.Windows.Forms.ComboBox();
            this.cb_dataSource = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tp_labels = new System.Windows.Forms.TabPage();
            this.gb_outerLabels = new System.Windows.Forms.GroupBox();
            this.clb_outerLabelsField = new System.Windows.Forms.CheckedListBox();
            this.lbl_outerLabels = new System.Windows.Forms.Label();
            this.tb_outerLabels = new System.Windows.Forms.TextBox();
            this.lbl_outerLabels1 = new System.Windows.Forms.Label();
            this.cb_outerLabelType = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.gb_outerAxisLabels = new System.Windows.Forms.GroupBox();
            this.cb_innerLabelType = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.clb_innerLabelsField = new System.Windows.Forms.CheckedListBox();
            this.lbl_innerLabels = new System.Windows.Forms.Label();
            this.tb_innerLabels = new System.Windows.Forms.TextBox();
            this.lbl_innerLabels1 = new System.Windows.Forms.Label();
            this.tp_appearance = new System.Windows.Forms.TabPage();
            this.tb_startAngle = new System.Windows.Forms.TrackBar();
            this.label19 = new System.Windows.Forms.Label();
            this.tb_doughnutThickness = new System.Windows.Forms.TrackBar();
            this.label18 = new System.Windows.Forms.Label();
            this.gb_3DCharts = new System.Windows.Forms.GroupBox();
            this.tb_3DTension = new System.Windows.Forms.TrackBar();
            this.tb_3DThickness = new System.Windows.Forms.TrackBar();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.num_pieceOutIndex = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.tb_radiusLength = new System.Windows.Forms.TrackBar();
            this.label17 = new System.Windows.Forms.Label();
            this.tb_ChartSubtitle = new System.Windows.Forms.TextBox();
            this.label_ChartSubtitle = new System.Windows.Forms.Label();
            this.tb_ChartTitle = new System.Windows.Forms.TextBox();
            this.label_ChartTitle = new System.Windows.Forms.Label();
            this.tp_legend = new System.Windows.Forms.TabPage();
            this.cb_drawLegendBorder = new System.Windows.Forms.CheckBox();
            this.cb_legendAlignment = new System.Windows.Forms.ComboBox();
            this.cb_legendPos = new System.Windows.Forms.ComboBox();
            this.lblLegendAlignment = new System.Windows.Forms.Label();
            this.lbl_legendPos = new System.Windows.Forms.Label();
            this.numeric_LegendCols = new System.Windows.Forms.NumericUpDown();
            this.lbl_legendCols = new System.Windows.Forms.Label();
            this.tb_legendLabels = new System.Windows.Forms.TextBox();
            this.lblLegend = new System.Windows.Forms.Label();
            this.tp_theme = new System.Windows.Forms.TabPage();
            this.lv_theme = new System.Windows.Forms.ListView();
            this.il_themes = new System.Windows.Forms.ImageList(this.components);
            this.btn_finish = new System.Windows.Forms.Button();
            this.tc_RadarChartWizard.SuspendLayout();
            this.tp_pieType.SuspendLayout();
            this.tp_data.SuspendLayout();
            this.tp_labels.SuspendLayout();
            this.gb_outerLabels.SuspendLayout();
            this.gb_outerAxisLabels.SuspendLayout();
            this.tp_appearance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tb_startAngle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tb_doughnutThickness)).BeginInit();
            this.gb_3DCharts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tb_3DTension)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tb_3DThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_pieceOutIndex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tb_radiusLength)).BeginInit();
            this.tp_legend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_LegendCols)).BeginInit();
            this.tp_theme.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_Guide
            // 
            this.lbl_Guide.AutoSize = true;
            this.lbl_Guide.Location = new System.Drawing.Point(4, 9);
            this.lbl_Guide.Name = "lbl_Guide";
            this.lbl_Guide.Size = new System.Drawing.Size(64, 13);
            this.lbl_Guide.TabIndex = 0;
            this.lbl_Guide.Text = "Guide text...";
            // 
            // btn_Apply
            // 
            this.btn_Apply.Location = new System.Drawing.Point(251, 28);
            this.btn_Apply.Name = "btn_Apply";
            this.btn_Apply.Size = new System.Drawing.Size(75, 23);
            this.btn_Apply.TabIndex = 1;
            this.btn_Apply.Text = "Apply";
            this.btn_Apply.UseVisualStyleBackColor = true;
            this.btn_Apply.Click += new System.EventHandler(this.btn_Apply_Click);
            // 
            // btn_Prev
            // 
            this.btn_Prev.Enabled = false;
            this.btn_Prev.Location = new System.Drawing.Point(332, 28);
            this.btn_Prev.Name = "btn_Prev";
            this.btn_Prev.Size = new System.Drawing.Size(75, 23);
            this.btn_Prev.TabIndex = 2;
            this.btn_Prev.Text = "Previous";
            this.btn_Prev.UseVisualStyleBackColor = true;
            this.btn_Prev.Click += new System.EventHandler(this.btn_Prev_Click);
            // 
            // btn_Next
            // 
            this.btn_Next.Location = new System.Drawing.Point(413, 28);
            this.btn_Next.Name = "btn_Next";
            this.btn_Next.Size = new System.Drawing.Size(75, 23);
            this.btn_Next.TabIndex = 3;
            this.btn_Next.Text = "Next";
            this.btn_Next.UseVisualStyleBackColor = true;
            this.btn_Next.Click += new System.EventHandler(this.btn_Next_Click);
            // 
            // tc_RadarChartWizard
            // 
            this.tc_RadarChartWizard.Controls.Add(this.tp_pieType);
            this.tc_RadarChartWizard.Controls.Add(this.tp_data);
            this.tc_RadarChartWizard.Controls.Add(this.tp_labels);
            this.tc_RadarChartWizard.Controls.Add(this.tp_appearance);
            this.tc_RadarChartWizard.Controls.Add(this.tp_legend);
            this.tc_RadarChartWizard.Controls.Add(this.tp_theme);
            this.tc_RadarChartWizard.Location = new System.Drawing.Point(7, 57);
            this.tc_RadarChartWizard.Name = "tc_RadarChartWizard";
            this.tc_RadarChartWizard.SelectedIndex = 0;
            this.tc_RadarChartWizard.Size = new System.Drawing.Size(573, 442);
            this.tc_RadarChartWizard.TabIndex = 4;
            this.tc_RadarChartWizard.SelectedIndexChanged += new System.EventHandler(this.tc_RadarChartWizard_SelectedIndexChanged);
            // 
            // tp_pieType
            // 
            this.tp_pieType.Controls.Add(this.lv_pieType);
            this.tp_pieType.Location = new System.Drawing.Point(4, 22);
            this.tp_pieType.Name = "tp_pieType";
            this.tp_pieType.Padding = new System.Windows.Forms.Padding(3);
            this.tp_pieType.Size = new System.Drawing.Size(565, 416);
            this.tp_pieType.TabIndex = 0;
            this.tp_pieType.Text = "Pie Type";
            this.tp_pieType.UseVisualStyleBackColor = true;
            // 
            // lv_pieType
            // 
            this.lv_pieType.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4});
            this.lv_pieType.LargeImageList = this.il_pieTypes2D;
            this.lv_pieType.Location = new System.Drawing.Point(3, 17);
            this.lv_pieType.MultiSelect = false;
            this.lv_pieType.Name = "lv_pieType";
            this.lv_pieType.Size = new System.Drawing.Size(554, 392);
            this.lv_pieType.TabIndex = 0;
            this.lv_pieType.UseCompatibleStateImageBehavior = false;
            this.lv_pieType.SelectedIndexChanged += new System.EventHandler(this.lv_pieType_SelectedIndexChanged);
            // 
            // il_pieTypes2D
            // 
            this.il_pieTypes2D.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_pieTypes2D.ImageStream")));
            this.il_pieTypes2D.TransparentColor = System.Drawing.Color.Transparent;
            this.il_pieTypes2D.Images.SetKeyName(0, "pie2D.png");
            this.il_pieTypes2D.Images.SetKeyName(1, "doughnut2D.png");
            this.il_pieTypes2D.Images.SetKeyName(2, "pie3D.png");
            this.il_pieTypes2D.Images.SetKeyName(3, "doughnut3D.png");
            // 
            // tp_data
            // 
            this.tp_data.Controls.Add(this.label4);
            this.tp_data.Controls.Add(this.label3);
            this.tp_data.Controls.Add(this.label1);
            this.tp_data.Controls.Add(this.clb_dataField);
            this.tp_data.Controls.Add(this.tb_Data);
            this.tp_data.Controls.Add(this.label2);
            this.tp_data.Controls.Add(this.cb_dataMember);
            this.tp_data.Controls.Add(this.cb_dataSource);
            this.tp_data.Controls.Add(this.label14);
            this.tp_data.Location = new System.Drawing.Point(4, 22);
            this.tp_data.Name = "tp_data";
            this.tp_data.Padding = new System.Windows.Forms.Padding(3);
            this.tp_data.Size = new System.Drawing.Size(565, 416);
            this.tp_data.TabIndex = 1;
            this.tp_data.Text = "Data";
            this.tp_data.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(11, 208);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(55, 13);
            this.label4.TabIndex = 28;
            this.label4.Text = "Data field:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 104);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 13);
            this.label3.TabIndex = 27;
            this.label3.Text = "Data source:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(212, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Type in the numbers separated by commas:";
            // 
            // clb_dataField
            // 
            this.clb_dataField.CheckOnClick = true;
            this.clb_dataField.FormattingEnabled = true;
            this.clb_dataField.Location = new System.Drawing.Point(15, 224);
            this.clb_dataField.Name = "clb_dataField";
            this.clb_dataField.Size = new System.Drawing.Size(120, 79);
            this.clb_dataField.TabIndex = 26;
            // 
            // tb_Data
            // 
            this.tb_Data.Location = new System.Drawing.Point(14, 36);
            this.tb_Data.Name = "tb_Data";
            this.tb_Data.Size = new System.Drawing.Size(229, 20);
            this.tb_Data.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 154);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 13);
            this.label2.TabIndex = 25;
            this.label2.Text = "Data member:";
            // 
            // cb_dataMember
            // 
            this.cb_dataMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_dataMember.FormattingEnabled = true;
            this.cb_dataMember.Location = new System.Drawing.Point(14, 170);
            this.cb_dataMember.Name = "cb_dataMember";
            this.cb_dataMember.Size = new System.Drawing.Size(121, 21);
            this.cb_dataMember.TabIndex = 24;
            this.cb_dataMember.SelectedIndexChanged += new System.EventHandler(this.cb_dataMember_SelectedIndexChanged);
            // 
            // cb_dataSource
            // 
            this.cb_dataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_dataSource.FormattingEnabled = true;
            this.cb_dataSource.Items.AddRange(new object[] {
            "<New>"});
            this.cb_dataSource.Location = new System.Drawing.Point(14, 120);
            this.cb_dataSource.Name = "cb_dataSource";
            this.cb_dataSource.Size = new System.Drawing.Size(121, 21);
            this.cb_dataSource.TabIndex = 23;
            this.cb_dataSource.SelectedIndexChanged += new System.EventHandler(this.cb_dataSource_SelectedIndexChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(12, 80);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(162, 13);
            this.label14.TabIndex = 22;
            this.label14.Text = "or choose them from a database.";
            // 
            // tp_labels
            // 
            this.tp_labels.Controls.Add(this.gb_outerLabels);
            this.tp_labels.Controls.Add(this.gb_outerAxisLabels);
            this.tp_labels.Location = new System.Drawing.Point(4, 22);
            this.tp_labels.Name = "tp_labels";
            this.tp_labels.Padding = new System.Windows.Forms.Padding(3);
            this.tp_labels.Size = new System.Drawing.Size(565, 416);
            this.tp_labels.TabIndex = 3;
            this.tp_labels.Text = "Labels";
            this.tp_labels.UseVisualStyleBackColor = true;
            // 
            // gb_outerLabels
            // 
            this.gb_outerLabels.Controls.Add(this.clb_outerLabelsField);
            this.gb_outerLabels.Controls.Add(this.lbl_outerLabels);
            this.gb_outerLabels.Controls.Add(this.tb_outerLabels);
            this.gb_outerLabels.Controls.Add(this.lbl_outerLabels1);
            this.gb_outerLabels.Controls.Add(this.cb_outerLabelType);
            this.gb_outerLabels.Controls.Add(this.label13);
            this.gb_outerLabels.Location = new System.Drawing.Point(278, 15);
            this.gb_outerLabels.Name = "gb_outerLabels";
            this.gb_outerLabels.Size = new System.Drawing.Size(275, 394);
            this.gb_outerLabels.TabIndex = 1;
            this.gb_outerLabels.TabStop = false;
            this.gb_outerLabels.Text = "Outer Labels";
            // 
            // clb_outerLabelsField
            // 
            this.clb_outerLabelsField.CheckOnClick = true;
            this.clb_outerLabelsField.Enabled = false;
            this.clb_outerLabelsField.FormattingEnabled = true;
            this.clb_outerLabelsField.Location = new System.Drawing.Point(24, 163);
            this.clb_outerLabelsField.Name = "clb_outerLabelsField";
            this.clb_outerLabelsField.Size = new System.Drawing.Size(159, 94);
            this.clb_outerLabelsField.TabIndex = 25;
            // 
            // lbl_outerLabels
            // 
            this.lbl_outerLabels.AutoSize = true;
            this.lbl_outerLabels.Enabled = false;
            this.lbl_outerLabels.Location = new System.Drawing.Point(21, 147);
            this.lbl_outerLabels.Name = "lbl_outerLabels";
            this.lbl_outerLabels.Size = new System.Drawing.Size(162, 13);
            this.lbl_outerLabels.TabIndex = 24;
            this.lbl_outerLabels.Text = "or choose them from a database:";
            // 
            // tb_outerLabels
            // 
            this.tb_outerLabels.Enabled = false;
            this.tb_outerLabels.Location = new System.Drawing.Point(24, 110);
            this.tb_outerLabels.Name = "tb_outerLabels";
            this.tb_outerLabels.Size = new System.Drawing.Size(202, 20);
            this.tb_outerLabels.TabIndex = 23;
            // 
            // lbl_outerLabels1
            // 
            this.lbl_outerLabels1.AutoSize = true;
            this.lbl_outerLabels1.Enabled = false;
            this.lbl_outerLabels1.Location = new System.Drawing.Point(21, 94);
            this.lbl_outerLabels1.Name = "lbl_outerLabels1";
            this.lbl_outerLabels1.Size = new System.Drawing.Size(120, 13);
            this.lbl_outerLabels1.TabIndex = 21;
            this.lbl_outerLabels1.Text = "Type in the outer labels:";
            // 
            // cb_outerLabelType
            // 
            this.cb_outerLabelType.FormattingEnabled = true;
            this.cb_outerLabelType.Items.AddRange(new object[] {
            "CustomText",
            "Data",
            "Empty",
            "Percents"});
            this.cb_outerLabelType.Location = new System.Drawing.Point(77, 29);
            this.cb_outerLabelType.Name = "cb_outerLabelType";
            this.cb_outerLabelType.Size = new System.Drawing.Size(121, 21);
            this.cb_outerLabelType.TabIndex = 1;
            this.cb_outerLabelType.SelectedIndexChanged += new System.EventHandler(this.cb_outerLabelType_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 32);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(68, 13);
            this.label13.TabIndex = 1;
            this.label13.Text = "Labels Type:";
            // 
            // gb_outerAxisLabels
            // 
            this.gb_outerAxisLabels.Controls.Add(this.cb_innerLabelType);
            this.gb_outerAxisLabels.Controls.Add(this.label5);
            this.gb_outerAxisLabels.Controls.Add(this.clb_innerLabelsField);
            this.gb_outerAxisLabels.Controls.Add(this.lbl_innerLabels);
            this.gb_outerAxisLabels.Controls.Add(this.tb_innerLabels);
            this.gb_outerAxisLabels.Controls.Add(this.lbl_innerLabels1);
            this.gb_outerAxisLabels.Location = new System.Drawing.Point(6, 15);
            this.gb_outerAxisLabels.Name = "gb_outerAxisLabels";
            this.gb_outerAxisLabels.Size = new System.Drawing.Size(256, 394);
            this.gb_outerAxisLabels.TabIndex = 0;
            this.gb_outerAxisLabels.TabStop = false;
            this.gb_outerAxisLabels.Text = "Inner Labels";
            // 
            // cb_innerLabelType
            // 
            this.cb_innerLabelType.FormattingEnabled = true;
            this.cb_innerLabelType.Items.AddRange(new object[] {
            "CustomText",
            "Data",
            "Empty",
            "Percents"});
            this.cb_innerLabelType.Location = new System.Drawing.Point(77, 34);
            this.cb_innerLabelType.Name = "cb_innerLabelType";
            this.cb_innerLabelType.Size = new System.Drawing.Size(121, 21);
            this.cb_innerLabelType.TabIndex = 17;
            this.cb_innerLabelType.SelectedIndexChanged += new System.EventHandler(this.cb_innerLabelType_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 37);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(68, 13);
            this.label5.TabIndex = 16;
            this.label5.Text = "Labels Type:";
            // 
            // clb_innerLabelsField
            // 
            this.clb_innerLabelsField.CheckOnClick = true;
            this.clb_innerLabelsField.Enabled = false;
            this.clb_innerLabelsField.FormattingEnabled = true;
            this.clb_innerLabelsField.Location = new System.Drawing.Point(9, 173);
            this.clb_innerLabelsField.Name = "clb_innerLabelsField";
            this.clb_innerLabelsField.Size = new System.Drawing.Size(159, 94);
            this.clb_innerLabelsField.TabIndex = 15;
            // 
            // lbl_innerLabels
            // 
            this.lbl_innerLabels.AutoSize = true;
            this.lbl_innerLabels.Enabled = false;
            this.lbl_innerLabels.Location = new System.Drawing.Point(6, 157);
            this.lbl_innerLabels.Name = "lbl_innerLabels";
            this.lbl_innerLabels.Size = new System.Drawing.Size(162, 13);
            this.lbl_innerLabels.TabIndex = 14;
            this.lbl_innerLabels.Text = "or choose them from a database:";
            // 
            // tb_innerLabels
            // 
            this.tb_innerLabels.Enabled = false;
            this.tb_innerLabels.Location = new System.Drawing.Point(8, 110);
            this.tb_innerLabels.Name = "tb_innerLabels";
            this.tb_innerLabels.Size = new System.Drawing.Size(202, 20);
            this.tb_innerLabels.TabIndex = 13;
            // 
            // lbl_innerLabels1
            // 
            this.lbl_innerLabels1.AutoSize = true;
            this.lbl_innerLabels1.Enabled = false;
            this.lbl_innerLabels1.Location = new System.Drawing.Point(6, 94);
            this.lbl_innerLabels1.Name = "lbl_innerLabels1";
            this.lbl_innerLabels1.Size = new System.Drawing.Size(119, 13);
            this.lbl_innerLabels1.TabIndex = 1;
            this.lbl_innerLabels1.Text = "Type in the inner labels:";
            // 
            // tp_appearance
            // 
            this.tp_appearance.Controls.Add(this.tb_startAngle);
            this.tp_appearance.Controls.Add(this.label19);
            this.tp_appearance.Controls.Add(this.tb_doughnutThickness);
            this.tp_appearance.Controls.Add(this.label18);
            this.tp_appearance.Controls.Add(this.gb_3DCharts);
            this.tp_appearance.Controls.Add(this.num_pieceOutIndex);
            this.tp_appearance.Controls.Add(this.label20);
            this.tp_appearance.Controls.Add(this.tb_radiusLength);
            this.tp_appearance.Controls.Add(this.label17);
            this.tp_appearance.Controls.Add(this.tb_ChartSubtitle);
            this.tp_appearance.Controls.Add(this.label_ChartSubtitle);
            this.tp_appearance.Controls.Add(this.tb_ChartTitle);
            this.tp_appearance.Controls.Add(this.label_ChartTitle);
            this.tp_appearance.Location = new System.Drawing.Point(4, 22);
            this.tp_appearance.Name = "tp_appearance";
            this.tp_appearance.Padding = new System.Windows.Forms.Padding(3);
            this.tp_appearance.Size = new System.Drawing.Size(565, 416);
            this.tp_appearance.TabIndex = 4;
            this.tp_appearance.Text = "Appearance";
            this.tp_appearance.UseVisualStyleBackColor = true;
            // 
            // tb_startAngle
            // 
            this.tb_startAngle.BackColor = System.Drawing.SystemColors.Control;
            this.tb_startAngle.LargeChange = 10;
            this.tb_startAngle.Location = new System.Drawing.Point(130, 155);
            this.tb_startAngle.Maximum = 360;
            this.tb_startAngle.Name = "tb_startAngle";
            this.tb_startAngle.Size = new System.Drawing.Size(215, 45);
            this.tb_startAngle.SmallChange = 5;
            this.tb_startAngle.TabIndex = 18;
            this.tb_startAngle.TickFrequency = 10;
            this.tb_startAngle.Scroll += new System.EventHandler(this.tb_startAngle_Scroll);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(15, 169);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(62, 13);
            this.label19.TabIndex = 17;
            this.label19.Text = "Start Angle:";
            // 
            // tb_doughnutThickness
            // 
            this.tb_doughnutThickness.BackColor = System.Drawing.SystemColors.Control;
            this.tb_doughnutThickness.Location = new System.Drawing.Point(130, 210);
            this.tb_doughnutThickness.Maximum = 90;
            this.tb_doughnutThickness.Minimum = 10;
            this.tb_doughnutThickness.Name = "tb_doughnutThickness";
            this.tb_doughnutThickness.Size = new System.Drawing.Size(215, 45);
            this.tb_doughnutThickness.SmallChange = 2;
            this.tb_doughnutThickness.TabIndex = 16;
            this.tb_doughnutThickness.TickFrequency = 5;
            this.tb_doughnutThickness.Value = 50;
            this.tb_doughnutThickness.Scroll += new System.EventHandler(this.tb_doughnutThickness_Scroll);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(15, 224);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(109, 13);
            this.label18.TabIndex = 15;
            this.label18.Text = "Doughnut Thickness:";
            // 
            // gb_3DCharts
            // 
            this.gb_3DCharts.Controls.Add(this.tb_3DTension);
            this.gb_3DCharts.Controls.Add(this.tb_3DThickness);
            this.gb_3DCharts.Controls.Add(this.label16);
            this.gb_3DCharts.Controls.Add(this.label15);
            this.gb_3DCharts.Location = new System.Drawing.Point(18, 278);
            this.gb_3DCharts.Name = "gb_3DCharts";
            this.gb_3DCharts.Size = new System.Drawing.Size(333, 119);
            this.gb_3DCharts.TabIndex = 14;
            this.gb_3DCharts.TabStop = false;
            this.gb_3DCharts.Text = "3D charts";
            // 
            // tb_3DTension
            // 
            this.tb_3DTension.BackColor = System.Drawing.SystemColors.Control;
            this.tb_3DTension.Location = new System.Drawing.Point(103, 66);
            this.tb_3DTension.Maximum = 90;
            this.tb_3DTension.Minimum = 10;
            this.tb_3DTension.Name = "tb_3DTension";
            this.tb_3DTension.Size = new System.Drawing.Size(215, 45);
            this.tb_3DTension.SmallChange = 2;
            this.tb_3DTension.TabIndex = 16;
            this.tb_3DTension.TickFrequency = 5;
            this.tb_3DTension.Value = 30;
            this.tb_3DTension.Scroll += new System.EventHandler(this.tb_3DTension_Scroll);
            // 
            // tb_3DThickness
            // 
            this.tb_3DThickness.BackColor = System.Drawing.SystemColors.Control;
            this.tb_3DThickness.Location = new System.Drawing.Point(103, 19);
            this.tb_3DThickness.Maximum = 100;
            this.tb_3DThickness.Minimum = 10;
            this.tb_3DThickness.Name = "tb_3DThickness";
            this.tb_3DThickness.Size = new System.Drawing.Size(215, 45);
            this.tb_3DThickness.SmallChange = 2;
            this.tb_3DThickness.TabIndex = 11;
            this.tb_3DThickness.TickFrequency = 5;
            this.tb_3DThickness.Value = 20;
            this.tb_3DThickness.Scroll += new System.EventHandler(this.tb_3DThickness_Scroll);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(18, 75);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(65, 13);
            this.label16.TabIndex = 15;
            this.label16.Text = "3D Tension:";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(18, 28);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(76, 13);
            this.label15.TabIndex = 10;
            this.label15.Text = "3D Thickness:";
            // 
            // num_pieceOutIndex
            // 
            this.num_pieceOutIndex.Location = new System.Drawing.Point(104, 114);
            this.num_pieceOutIndex.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.num_pieceOutIndex.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.num_pieceOutIndex.Name = "num_pieceOutIndex";
            this.num_pieceOutIndex.Size = new System.Drawing.Size(43, 20);
            this.num_pieceOutIndex.TabIndex = 11;
            this.num_pieceOutIndex.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(15, 116);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(83, 13);
            this.label20.TabIndex = 10;
            this.label20.Text = "Piece out index:";
            // 
            // tb_radiusLength
            // 
            this.tb_radiusLength.BackColor = System.Drawing.SystemColors.Control;
            this.tb_radiusLength.LargeChange = 20;
            this.tb_radiusLength.Location = new System.Drawing.Point(100, 57);
            this.tb_radiusLength.Maximum = 300;
            this.tb_radiusLength.Minimum = 100;
            this.tb_radiusLength.Name = "tb_radiusLength";
            this.tb_radiusLength.Size = new System.Drawing.Size(215, 45);
            this.tb_radiusLength.SmallChange = 5;
            this.tb_radiusLength.TabIndex = 9;
            this.tb_radiusLength.TickFrequency = 10;
            this.tb_radiusLength.Value = 100;
            this.tb_radiusLength.Scroll += new System.EventHandler(this.tb_radiusLength_Scroll);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(15, 66);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(79, 13);
            this.label17.TabIndex = 8;
            this.label17.Text = "Radius Length:";
            // 
            // tb_ChartSubtitle
            // 
            this.tb_ChartSubtitle.Location = new System.Drawing.Point(226, 16);
            this.tb_ChartSubtitle.Name = "tb_ChartSubtitle";
            this.tb_ChartSubtitle.Size = new System.Drawing.Size(110, 20);
            this.tb_ChartSubtitle.TabIndex = 7;
            // 
            // label_ChartSubtitle
            // 
            this.label_ChartSubtitle.AutoSize = true;
            this.label_ChartSubtitle.Location = new System.Drawing.Point(175, 20);
            this.label_ChartSubtitle.Name = "label_ChartSubtitle";
            this.label_ChartSubtitle.Size = new System.Drawing.Size(45, 13);
            this.label_ChartSubtitle.TabIndex = 6;
            this.label_ChartSubtitle.Text = "Subtitle:";
            // 
            // tb_ChartTitle
            // 
            this.tb_ChartTitle.Location = new System.Drawing.Point(51, 13);
            this.tb_ChartTitle.Name = "tb_ChartTitle";
            this.tb_ChartTitle.Size = new System.Drawing.Size(110, 20);
            this.tb_ChartTitle.TabIndex = 5;
            // 
            // label_ChartTitle
            // 
            this.label_ChartTitle.AutoSize = true;
            this.label_ChartTitle.Location = new System.Drawing.Point(15, 19);
            this.label_ChartTitle.Name = "label_ChartTitle";
            this.label_ChartTitle.Size = new System.Drawing.Size(30, 13);
            this.label_ChartTitle.TabIndex = 4;
            this.label_ChartTitle.Text = "Title:";
            // 
            // tp_legend
            // 
            this.tp_legend.Controls.Add(this.cb_drawLegendBorder);
            this.tp_legend.Controls.Add(this.cb_legendAlignment);
            this.tp_legend.Controls.Add(this.cb_legendPos);
            this.tp_legend.Controls.Add(this.lblLegendAlignment);
            this.tp_legend.Controls.Add(this.lbl_legendPos);
            this.tp_legend.Controls.Add(this.numeric_LegendCols);
            this.tp_legend.Controls.Add(this.lbl_legendCols);
            this.tp_legend.Controls.Add(this.tb_legendLabels);
            this.tp_legend.Controls.Add(this.lblLegend);
            this.tp_legend.Location = new System.Drawing.Point(4, 22);
            this.tp_legend.Name = "tp_legend";
            this.tp_legend.Padding = new System.Windows.Forms.Padding(3);
            this.tp_legend.Size = new System.Drawing.Size(565, 416);
            this.tp_legend.TabIndex = 6;
            this.tp_legend.Text = "Legend";
            this.tp_legend.UseVisualStyleBackColor = true;
            // 
            // cb_drawLegendBorder
            // 
            this.cb_drawLegendBorder.AutoSize = true;
            this.cb_drawLegendBorder.Location = new System.Drawing.Point(439, 17);
            this.cb_drawLegendBorder.Name = "cb_drawLegendBorder";
            this.cb_drawLegendBorder.Size = new System.Drawing.Size(84, 17);
            this.cb_drawLegendBorder.TabIndex = 19;
            this.cb_drawLegendBorder.Text = "Draw border";
            this.cb_drawLegendBorder.UseVisualStyleBackColor = true;
            // 
            // cb_legendAlignment
            // 
            this.cb_legendAlignment.FormattingEnabled = true;
            this.cb_legendAlignment.Items.AddRange(new object[] {
            "Begin",
            "Center",
            "End"});
            this.cb_legendAlignment.Location = new System.Drawing.Point(420, 53);
            this.cb_legendAlignment.Name = "cb_legendAlignment";
            this.cb_legendAlignment.Size = new System.Drawing.Size(103, 21);
            this.cb_legendAlignment.TabIndex = 18;
            this.cb_legendAlignment.SelectedIndexChanged += new System.EventHandler(this.cb_legendAlignment_SelectedIndexChanged);
            // 
            // cb_legendPos
            // 
            this.cb_legendPos.FormattingEnabled = true;
            this.cb_legendPos.Items.AddRange(new object[] {
            "Bottom",
            "Left",
            "Right",
            "Top"});
            this.cb_legendPos.Location = new System.Drawing.Point(234, 48);
            this.cb_legendPos.Name = "cb_legendPos";
            this.cb_legendPos.Size = new System.Drawing.Size(97, 21);
            this.cb_legendPos.TabIndex = 17;
            this.cb_legendPos.SelectedIndexChanged += new System.EventHandler(this.cb_legendPos_SelectedIndexChanged);
            // 
            // lblLegendAlignment
            // 
            this.lblLegendAlignment.AutoSize = true;
            this.lblLegendAlignment.Location = new System.Drawing.Point(358, 56);
            this.lblLegendAlignment.Name = "lblLegendAlignment";
            this.lblLegendAlignment.Size = new System.Drawing.Size(56, 13);
            this.lblLegendAlignment.TabIndex = 16;
            this.lblLegendAlignment.Text = "Alignment:";
            // 
            // lbl_legendPos
            // 
            this.lbl_legendPos.AutoSize = true;
            this.lbl_legendPos.Location = new System.Drawing.Point(181, 53);
            this.lbl_legendPos.Name = "lbl_legendPos";
            this.lbl_legendPos.Size = new System.Drawing.Size(47, 13);
            this.lbl_legendPos.TabIndex = 15;
            this.lbl_legendPos.Text = "Position:";
            // 
            // numeric_LegendCols
            // 
            this.numeric_LegendCols.Location = new System.Drawing.Point(113, 49);
            this.numeric_LegendCols.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numeric_LegendCols.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numeric_LegendCols.Name = "numeric_LegendCols";
            this.numeric_LegendCols.Size = new System.Drawing.Size(40, 20);
            this.numeric_LegendCols.TabIndex = 14;
            this.numeric_LegendCols.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lbl_legendCols
            // 
            this.lbl_legendCols.AutoSize = true;
            this.lbl_legendCols.Location = new System.Drawing.Point(15, 51);
            this.lbl_legendCols.Name = "lbl_legendCols";
            this.lbl_legendCols.Size = new System.Drawing.Size(92, 13);
            this.lbl_legendCols.TabIndex = 13;
            this.lbl_legendCols.Text = "Count of columns:";
            // 
            // tb_legendLabels
            // 
            this.tb_legendLabels.Location = new System.Drawing.Point(166, 14);
            this.tb_legendLabels.Name = "tb_legendLabels";
            this.tb_legendLabels.Size = new System.Drawing.Size(248, 20);
            this.tb_legendLabels.TabIndex = 12;
            // 
            // lblLegend
            // 
            this.lblLegend.AutoSize = true;
            this.lblLegend.Location = new System.Drawing.Point(15, 14);
            this.lblLegend.Name = "lblLegend";
            this.lblLegend.Size = new System.Drawing.Size(128, 13);
            this.lblLegend.TabIndex = 11;
            this.lblLegend.Text = "Type in the legend labels:";
            // 
            // tp_theme
            // 
            this.tp_theme.Controls.Add(this.lv_theme);
            this.tp_theme.Location = new System.Drawing.Point(4, 22);
            this.tp_theme.Name = "tp_theme";
            this.tp_theme.Padding = new System.Windows.Forms.Padding(3);
            this.tp_theme.Size = new System.Drawing.Size(565, 416);
            this.tp_theme.TabIndex = 5;
            this.tp_theme.Text = "Theme";
            this.tp_theme.UseVisualStyleBackColor = true;
            // 
            // lv_theme
            // 
            this.lv_theme.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem5,
            listViewItem6,
            listViewItem7});
            this.lv_theme.LargeImageList = this.il_themes;
            this.lv_theme.Location = new System.Drawing.Point(6, 6);
            this.lv_theme.Name = "lv_theme";
            this.lv_theme.Size = new System.Drawing.Size(547, 403);
            this.lv_theme.TabIndex = 0;
            this.lv_theme.UseCompatibleStateImageBehavior = false;
            this.lv_theme.SelectedIndexChanged += new System.EventHandler(this.lv_theme_SelectedIndexChanged);
            // 
            // il_themes
            // 
            this.il_themes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_themes.ImageStream")));
            this.il_themes.TransparentColor = System.Drawing.Color.Transparent;
            this.il_themes.Images.SetKeyName(0, "forest.png");
            this.il_themes.Images.SetKeyName(1, "gold.png");
            this.il_themes.Images.SetKeyName(2, "sky.png");
            // 
            // btn_finish
            // 
            this.btn_finish.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_finish.Location = new System.Drawing.Point(493, 28);
            this.btn_finish.Name = "btn_finish";
            this.btn_finish.Size = new System.Drawing.Size(75, 23);
            this.btn_finish.TabIndex = 8;
            this.btn_finish.Text = "Finish";
            this.btn_finish.UseVisualStyleBackColor = true;
            this.btn_finish.Click += new System.EventHandler(this.btn_finish_Click);
            // 
            // PieChartWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(576, 500);
            this.Controls.Add(this.btn_finish);
            this.Controls.Add(this.tc_RadarChartWizard);
            this.Controls.Add(this.btn_Next);
            this.Controls.Add(this.btn_Prev);
            this.Controls.Add(this.btn_Apply);
            this.Controls.Add(this.lbl_Guide);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PieChartWizardForm";
            this.Text = "PieChartWizardForm";
            this.tc_RadarChartWizard.ResumeLayout(false);
            this.tp_pieType.ResumeLayout(false);
            this.tp_data.ResumeLayout(false);
            this.tp_data.PerformLayout();
            this.tp_labels.ResumeLayout(false);
            this.gb_outerLabels.ResumeLayout(false);
            this.gb_outerLabels.PerformLayout();
            this.gb_outerAxisLabels.ResumeLayout(false);
            this.gb_outerAxisLabels.PerformLayout();
            this.tp_appearance.ResumeLayout(false);
            this.tp_appearance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tb_startAngle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tb_doughnutThickness)).EndInit();
            this.gb_3DCharts.ResumeLayout(false);
            this.gb_3DCharts.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tb_3DTension)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tb_3DThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_pieceOutIndex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tb_radiusLength)).EndInit();
            this.tp_legend.ResumeLayout(false);
            this.tp_legend.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_LegendCols)).EndInit();
            this.tp_theme.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
       #endregion
    }
}
