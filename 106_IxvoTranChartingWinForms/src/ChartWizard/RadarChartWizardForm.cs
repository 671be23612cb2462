/*
 * Runs a modal, tabbed wizard that edits a RadarChart's type, data binding, axis labels, options
 * and legend, then writes the choices onto that chart. ShowWizard stores the chart and shows the
 * dialog. The Next and Previous buttons step through the tabs, and OnTabIndexChanged swaps the
 * help text and enables or disables those buttons. Most combo-box handlers only record enum values
 * in m_settings, while the radar type list changes the chart's pens and brushes at once. Commit
 * copies m_settings and the raw control contents to the chart, and CommitToChart tells the
 * designer the chart changed; both Apply and closing with OK run this pair.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Design;


namespace IxvoTran.Charting.WinForms.ChartWizard
{
    using Color = System.Drawing.Color;

    /// <summary>
    /// Wizard dialog for configuring a radar chart.
    /// </summary>
    public partial class RadarChartWizardForm: System.Windows.Forms.Form
    {
        /// <summary>
        /// Combo-box handlers write enum choices here; Commit copies each one to the chart only if
        /// its combo still has a selection, so unset choices leave the chart's own values alone.
        /// </summary>
        WizardRadar m_settings;  // holds the settings chosen in the wizard
        List<string> m_helpLabels; // help text for each tab
        System.ComponentModel.ISite m_site; // gives access to the design-time services and components

        /// <summary>
        /// Chart being edited, set by ShowWizard; OnSelectedRadarType and Commit dereference it, so
        /// it must be assigned before the dialog is shown.
        /// </summary>
        RadarChart m_chart;

        /// <summary>
        /// Created on the components container so Dispose releases it together with the image
        /// lists.
        /// </summary>
        System.Windows.Forms.ToolTip m_toolTip;
        /// <summary>
        /// Assigned by InitializeComponent; it owns the image lists and the tooltip.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Constructor
        /// <summary>
        /// The site may be null: then data sources are not listed and the define-data-source step
        /// does nothing.
        /// </summary>
        public RadarChartWizardForm(System.ComponentModel.ISite site)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Stored before GetDataSources, which reads it to enumerate the design container's
            // components.
            m_site = site;
            FillHelpLabels();
			m_settings = new WizardRadar();
			// Needs components, so it must come after InitializeComponent.
			m_toolTip = new System.Windows.Forms.ToolTip(components);

            // Seeds the tooltip with the trackbar's starting value, which the designer sets to 100
            // within the 100 to 300 range.
            m_toolTip.SetToolTip(this.m_radiusLengthBar,
					this.m_radiusLengthBar.Value.ToString());

            // Rebuilds the data source combo, replacing the single placeholder the designer put
            // there.
            GetDataSources();
		}
        #endregion////

        #region ShowWizard

        /// <summary>
        /// Blocks until the dialog closes; only the OK button carries DialogResult.OK, so closing
        /// the window any other way skips the final commit, though earlier Apply clicks have
        /// already written to the chart.
        /// </summary>
        public void ShowWizard(RadarChart chart)
        {
            m_chart = chart;

            // Commit writes the properties first, then CommitToChart raises the change
            // notification; reversing them would announce a change before it happens.
            if (ShowDialog() == DialogResult.OK)
            {
                // copy the settings to the chart
                Commit();
                // notify the designer that the chart has changed
                CommitToChart();
            }
        }

        #endregion

        #region CommitToChart
        /// <summary>
        /// Passing null for the member and the old and new values reports that the component as a
        /// whole changed, so the designer marks the chart modified and reserializes it. Without a
        /// site, as at run time, nothing is raised.
        /// </summary>
        private void CommitToChart()
        {
            if (m_chart.Site != null)
            {
                IComponentChangeService srv =
                    m_chart.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;

                if (srv != null)
                    srv.OnComponentChanged(m_chart, null, null, null);
            }
        }
        #endregion

        #region FillHelpLabels
        /// <summary>
        /// {0} is filled with "sectors" or "categories" in FillHelpLabels.
        /// </summary>
        const string TipBase = "This is the area where you specify how your {0} " +
                               "are going to be organized inside the radar.";

        const string SectorsHelp = "In this area you can manage your sectors - add, edit or " +
                                   "remove them, by using the buttons on the right. Note that " +
                                   "this does not affect the data source of your sectors - " +
                                   "if you are accessing them through a data source, use the " +
                                   "data source elements to introduce changes to your sectors.";

        const string BrushesHelp = "In this area you can manage the brushes that can be used to paint the display. You can " +
                                   "use solid or gradiented brushes. You can redefine them by pressing on the 'Redefine Brush' " +
                                   "button, or create a new brush by pressing on the 'Create Brush' button.";

        const string CategoriesHelp = "In this area you can manage your categories - i.e. you can add, edit or " +
                                   "remove them, by using the buttons on the right. Note that " +
                                   "this does not affect the data source of your categories - " +
                                   "if you are accessing them through a data source, use the " +
                                   "data source elements to introduce changes to your categories.";

        const string OptionsHelp = "In this area you can set the title, the radius length and the grid lines of the chart.";

        const string LegendHelp = "In this area you can set the entries, the layout and the position of the legend.";

        /// <summary>
        /// Entry i is the help text for tab i, because OnTabIndexChanged indexes this list with the
        /// selected tab index, so the order of the Add calls must follow the tab order.
        /// </summary>
        private void FillHelpLabels()
        {
		// Capacity matches the seven entries added below.
		m_helpLabels = new List<string>(7);

		m_helpLabels.Add(String.Format(TipBase, "sectors"));
		m_helpLabels.Add(SectorsHelp);
		m_helpLabels.Add(BrushesHelp);
		m_helpLabels.Add(String.Format(TipBase, "categories"));
		m_helpLabels.Add(CategoriesHelp);
		m_helpLabels.Add(OptionsHelp);
		m_helpLabels.Add(LegendHelp);
        }
        #endregion////

        #region OnSelectedIndexChanged
        /// <summary>
        /// Runs whenever the list selection changes, including when it is cleared; with nothing
        /// selected it returns without touching the chart. Unlike the other handlers, it changes
        /// the chart's pen and brush collections immediately instead of waiting for Commit.
        /// </summary>
        private void OnSelectedRadarType(object sender, EventArgs args)
        {
			int selectedTypes = m_radarTypes.SelectedIndices.Count;

			if (selectedTypes < 1)
				return;

            // Keeps the type in step with the Web check box, which OnSpiderWebCheckChanged also
            // sets, so either order of clicks gives the same setting.
            if (m_spiderWeb.Checked)
                m_settings.RadarType = RadarType.SpiderWeb;
            else
                m_settings.RadarType = RadarType.Polar;

            // All four collections are emptied first, so each case starts from nothing and
            // switching styles does not pile up pens or brushes from earlier picks.
            m_chart.ChartBrushes.Clear();
            m_chart.ChartPens.Clear();
            m_chart.ShapeBrushes.Clear();
            m_chart.ShapePens.Clear();

            // MultiSelect is off, so index 0 of SelectedIndices is the single chosen item; the
            // cases follow the order of the five items created in InitializeComponent.
            switch (m_radarTypes.SelectedIndices[0])
            {
                // Radial: only a 2.5-wide red line pen.
                case 0:     // radial
                    m_settings.RadarStyle = RadarStyle.Radial;
                    m_chart.ChartPens.Add(new IxvoTran.Drawing.Pen(
                        Color.Red, 2.5f));
                    break;

                // Points: a single ellipse marker, filled with a path gradient between two opaque
                // colors and outlined with a 1.5-wide red pen.
                case 1:     // point
                    m_settings.RadarStyle = RadarStyle.Points;

                    // The shape list is not in the collections cleared above, so it is reset here
                    // before the single ellipse is added.
                    m_chart.Shapes.Clear();
                    m_chart.Shapes.Add(Shape.Ellipse);

                    m_chart.ShapeBrushes.Add (new IxvoTran.Drawing.PathGradientBrush(
                        Color.FromArgb(255, 255, 99, 71), 
                        Color.FromArgb(255, 255, 245, 238)));

                    m_chart.ShapePens.Add (new IxvoTran.Drawing.Pen(
                        Color.Red, 1.5f));
                    break;

                // Both: the line pen from the radial case plus the marker setup from the point
                // case.
                case 2:     // both
                    m_settings.RadarStyle = RadarStyle.Both;

                    m_chart.Shapes.Clear();
                    m_chart.Shapes.Add(Shape.Ellipse);

                    m_chart.ChartPens.Add(new IxvoTran.Drawing.Pen(
                        Color.Red, 2.5f));

                    m_chart.ShapeBrushes.Add (new IxvoTran.Drawing.PathGradientBrush(
                        Color.FromArgb(255, 255, 99, 71), 
                        Color.FromArgb(255, 255, 245, 238)));

                    m_chart.ShapePens.Add (new IxvoTran.Drawing.Pen(
                        Color.Red, 1.5f));
                    break;

                // Polar gradient uses the Radial style, adding a gradient fill brush to the line
                // pen.
                case 3: // PolarGradient
                    m_settings.RadarStyle = RadarStyle.Radial;

                    // The collection is already empty from the clears above; clearing again
                    // changes nothing.
                    m_chart.ChartBrushes.Clear();
                    m_chart.ChartBrushes.Add(new IxvoTran.Drawing.PathGradientBrush(
                        Color.FromArgb(255, 255, 99, 71), 
                        Color.FromArgb(255, 255, 245, 238)));

                    m_chart.ChartPens.Clear();
                    m_chart.ChartPens.Add(new IxvoTran.Drawing.Pen(
                        Color.Red, 2.5f));
                    break;

                // Point gradient maps to the Area style with the same gradient fill and pen as the
                // polar gradient case.
                case 4: // PointGradient
                    m_settings.RadarStyle = RadarStyle.Area;

                    m_chart.ChartBrushes.Clear();
                    m_chart.ChartBrushes.Add (new IxvoTran.Drawing.PathGradientBrush(
                        Color.FromArgb(255, 255, 99, 71), 
                        Color.FromArgb(255, 255, 245, 238)));

                    m_chart.ChartPens.Clear();
                    m_chart.ChartPens.Add(new IxvoTran.Drawing.Pen(
                        Color.Red, 2.5f));
                    break;
            }
        }
        #endregion////

        #region OnCheckedChanged
        /// <summary>
        /// Both image lists hold five images in the same order, so each list item keeps the same
        /// image index and only the picture style changes.
        /// </summary>
        private void OnSpiderWebCheckChanged(object sender, EventArgs args)
        {
			if (m_spiderWeb.Checked == true)
			{
				m_radarTypes.LargeImageList = m_imageList;
                m_settings.RadarType = RadarType.SpiderWeb;
			}
			else
			{
				m_radarTypes.LargeImageList = m_typeImageList;
                m_settings.RadarType = RadarType.Polar;
			}
		}
		#endregion////

        #region OnTabIndexChanged
        /// <summary>
        /// Also fires when OnNext or OnPrevious set SelectedIndex, so the navigation buttons are
        /// refreshed after every move.
        /// </summary>
        private void OnTabIndexChanged(object sender, EventArgs args)
        {
            TabControl ctrl = sender as TabControl;

            if (ctrl.SelectedIndex > -1)
            {
                // Guards against a tab without a matching help entry; the label then keeps its
                // previous text.
                if (ctrl.SelectedIndex < m_helpLabels.Count)
					m_label.Text = m_helpLabels[ctrl.SelectedIndex];
            }

            if (ctrl.SelectedIndex == 0)
                m_previous.Enabled = false;
            else
                m_previous.Enabled = true;

            // With six tabs, Next is disabled on index 5 and enabled everywhere else.
            if (ctrl.SelectedIndex == ctrl.TabCount - 1)
                m_next.Enabled = false;
            else
                m_next.Enabled = true;
        }
        #endregion////

        #region OnPrevious
        /// <summary>
        /// At the first tab nothing happens; otherwise the move triggers OnTabIndexChanged.
        /// </summary>
        private void OnPrevious(object sender, EventArgs args)
        {
            int pageIndex = m_tabControl.SelectedIndex;
            if (pageIndex > 0)
                m_tabControl.SelectedIndex = pageIndex - 1;
        }
        #endregion////

        #region OnNext
        /// <summary>
        /// At the last tab nothing happens.
        /// </summary>
        private void OnNext(object sender, EventArgs args)
        {
            int pageIndex = m_tabControl.SelectedIndex;
            if (pageIndex < m_tabControl.TabCount - 1)
                m_tabControl.SelectedIndex = pageIndex + 1;
        }
        #endregion////

        #region Commit
        /// <summary>
        /// Each setting is written only when its control holds something, such as a selection,
        /// non-empty text or checked items; otherwise the chart keeps what it had. The radius, grid
        /// line count, web flag, legend columns, border and legend labels are written on every
        /// call.
        /// </summary>
        private void Commit()
        {
            // Later steps may replace this: if categories exist, RadarType is set again further
            // down.
            m_chart.RadarType = m_settings.RadarType;
            m_chart.RadarStyle = m_settings.RadarStyle;

            // Index 0 is the "Define Data Source..." placeholder string, so only real components
            // from the design container are assigned.
            if (m_dataSourceType.SelectedIndex > 0 && m_dataSourceType.SelectedItem != null)
                m_chart.DataSource = m_dataSourceType.SelectedItem;

            if (m_dataMember.SelectedItem != null)
                m_chart.DataMember = m_dataMember.SelectedItem.ToString();

            // Checked field names are joined with commas and no spaces; checking "A", "B" and "C"
            // gives "A,B,C".
            if (m_dataFields.CheckedItems.Count > 0)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < m_dataFields.CheckedItems.Count; i++)
                {
                    sb.Append(m_dataFields.CheckedItems[i].ToString());
                    // The separator goes between items only, so a single field yields just its
                    // name.
                    if (i < m_dataFields.CheckedItems.Count - 1)
                        sb.Append(',');
                }
                m_chart.DataFields = sb.ToString();
            }

            if (m_radarSectors.Items.Count > 0)
                m_chart.Data = WizardUtils.GetStringCollection(m_radarSectors.Items);

            // When categories are present, the radar type set from m_settings at the top is
            // overwritten: Sectors if Web is checked, Radial if not.
            if (m_radarCategories.Items.Count > 0)
            {
                m_chart.Angles = WizardUtils.GetStringCollection(m_radarCategories.Items);

                if (m_spiderWeb.Checked)
                    m_chart.RadarType = RadarType.Sectors;
                else
                    m_chart.RadarType = RadarType.Radial;
            }

            if (m_innerLabelsType.SelectedIndex > -1)
                m_chart.InnerAxisLabelType = m_settings.InnerAxisLabelType;

            if (m_innerLabelsPosition.SelectedIndex > -1)
                m_chart.InnerAxisPosition = m_settings.InnerAxisPosition;

            // Parsed with the current culture; text that does not parse is ignored and the chart
            // keeps its previous minimum. Max and Span below follow the same rule.
            if (m_innerLabelsMin.Text.Length > 0)
            {
                try
                {
                    double f = Double.Parse(m_innerLabelsMin.Text);
                    m_chart.MinValue = f;
                }
                catch (Exception)
                {

                }
            }

            if (m_innerLabelsMax.Text.Length > 0)
            {
                try
                {
                    double f = Double.Parse(m_innerLabelsMax.Text);
                    m_chart.MaxValue = f;
                }
                catch (Exception)
                {

                }
            }

            if (m_innerLabelsSpan.Text.Length > 0)
            {
                try
                {
                    double f = Double.Parse(m_innerLabelsSpan.Text);
                    m_chart.Span = f;
                }
                catch (Exception)
                {

                }
            }

            // The comma-separated text is split by WizardUtils.GetStringCollection, the same
            // helper used for outer and legend labels.
            if (m_groupInnerLabels.Text.Length > 0)
                m_chart.InnerAxisLabels = WizardUtils.GetStringCollection (m_groupInnerLabels.Text);

            // Uses the first selected entry of the field list, not its check marks.
            if (m_innerGroupLabelsField.SelectedItems.Count > 0)
                m_chart.InnerAxisLabelsField = m_innerGroupLabelsField.SelectedItems[0].ToString();

            if (m_outerLabelsType.SelectedIndex > -1)
                m_chart.OuterAxisLabelType = m_settings.OuterAxisLabelType;

            if (m_outerGroupLabels.Text.Length > 0)
                m_chart.OuterAxisLabels = WizardUtils.GetStringCollection(m_outerGroupLabels.Text);

            if (m_outerLabels.Text.Length > 0)
                m_chart.OuterLabels = WizardUtils.GetStringCollection(m_outerLabels.Text);

            if (m_outerGroupLabelsField.SelectedItems.Count > 0)
                m_chart.OuterAxisLabelsField = m_outerGroupLabelsField.SelectedItems[0].ToString();

            if (m_outerLabelsField.SelectedItems.Count > 0)
                m_chart.OuterLabelsField = m_outerLabelsField.SelectedItems[0].ToString();

            if (m_title.Text.Length > 0)
                m_chart.TitleText = m_title.Text;

            if (m_subtitleText.Text.Length > 0)
                m_chart.SubTitleText = m_subtitleText.Text;

            // The trackbar limits this to 100 to 300.
            m_chart.RadiusLength = m_radiusLengthBar.Value;
            // The designer allows -1 to 10 here, with -1 as the starting value, and the decimal is
            // cast straight to int.
            m_chart.AltAxesCount = (int)m_extraGridLines.Value;
            m_chart.SpiderWeb = m_showAltAxes.Checked;

            // The two radio buttons are exclusive. The chosen collection gets two solid brushes,
            // light grey (230,230,230) and white, and the other collection is emptied. If neither
            // is checked, both are left as they were.
            if (m_sectorBrushes.Checked)
            {
                m_chart.SectionBrushes.Clear();
                int index1 = m_chart.SectionBrushes.Add (
                    new IxvoTran.Drawing.SolidBrush(Color.FromArgb(230, 230, 230)));

                int index2 = m_chart.SectionBrushes.Add (
                    new IxvoTran.Drawing.SolidBrush(Color.FromArgb(255, 255, 255)));

                m_chart.SegmentBrushes.Clear();
            }


            if (m_segmentBrushes.Checked)
            {
                m_chart.SegmentBrushes.Clear();

                int index1 = m_chart.SegmentBrushes.Add(
                    new IxvoTran.Drawing.SolidBrush(Color.FromArgb(230, 230, 230)));

                int index2 = m_chart.SegmentBrushes.Add(
                    new IxvoTran.Drawing.SolidBrush(Color.FromArgb(255, 255, 255)));

                m_chart.SectionBrushes.Clear();
            }

            // Unlike the other text fields, empty legend text is not skipped: it replaces the
            // chart's legend labels with an empty collection.
            if (m_legendEntries.Text.Length > 0)
            {
                m_chart.LegendLabels = WizardUtils.GetStringCollection(m_legendEntries.Text);
            }
            else
            {
                m_chart.LegendLabels = new StringCollection();
            }

            // The designer limits the value to 1 to 10.
            m_chart.LegendColumns = (int)m_legendColumns.Value;

            if (m_legendBorder.Checked)
                m_chart.LegendBorder = Border.Solid;
            else
                m_chart.LegendBorder = Border.None;

            if (m_boxAlignment.SelectedIndex > -1)
                m_chart.LegendAlignment = m_settings.LegendAlignment;

            if (m_boxPosition.SelectedIndex > -1)
                m_chart.LegendPosition = m_settings.LegendPosition;
        }
        #endregion

        #region OnOk

        /// <summary>
        /// The Apply button writes to the chart without closing the dialog, so it can run many
        /// times; each run rewrites the same properties from the current control state.
        /// </summary>
        private void OnOk(object sender, EventArgs args)
        {
            Commit();
            CommitToChart();
        }

        #endregion////

        #region OnClose
        /// <summary>
        /// The OK button also carries DialogResult.OK, which makes ShowDialog in ShowWizard return
        /// OK and run the commit after this Close.
        /// </summary>
        private void OnClose(object sender, EventArgs args)
        {
            Close();
        }
        #endregion////

        #region GetDataSources
        /// <summary>
        /// Index 0 is the placeholder that opens the define-data-source flow instead of selecting a
        /// source.
        /// </summary>
        private void OnDataSourceTypeChanged(object sender, EventArgs e)
        {
            if (this.m_dataSourceType.SelectedIndex == 0)
            {
                CallDefineDataSourceWizard();
                return;
            }

            if (m_dataSourceType.SelectedIndex > -1)
            {
                if (m_dataSourceType.SelectedItem != null)
                {
                    // An empty data member asks for the item properties of the source itself; for
                    // a DataSet these are its table names, which become the choices in the data
                    // member combo.
                    string[] itemList = GetMembersForList(this.BindingContext,
                        m_dataSourceType.SelectedItem, "");

                    // Text, items and selection are all reset so a member from the earlier source
                    // cannot stay selected.
                    this.m_dataMember.BeginUpdate();
                    this.m_dataMember.Text = "";
                    this.m_dataMember.Items.Clear();
                    this.m_dataMember.SelectedItem = null;
                    this.m_dataMember.Items.AddRange(itemList);
                    this.m_dataMember.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Opens the designer's add-new-data-source dialog. The first returned data source is added
        /// to the designer host. If the instance is a DataSet, one BindingSource is created per
        /// table and registered in the site's container, so GetDataSources then lists them as
        /// choices.
        /// </summary>
        private void CallDefineDataSourceWizard()
        {
            if (m_site != null)
            {
                IDesignerHost host =
                    m_site.GetService(typeof(IDesignerHost)) as IDesignerHost;

                System.ComponentModel.Design.Data.DataSourceProviderService srv =
                    m_site.GetService(typeof(System.ComponentModel.Design.Data.DataSourceProviderService))
                    as System.ComponentModel.Design.Data.DataSourceProviderService;

                // Shown over the wizard and centered on the screen; a null result or an empty list
                // means nothing was created.
                var g = srv.InvokeAddNewDataSource(this, FormStartPosition.CenterScreen);
 
                if (g != null && g.DataSources.Count > 0)
                {
                    var d = srv.AddDataSourceInstance(host, g.DataSources[0]);
                    var set = d as System.Data.DataSet;
                    if (set != null)
                    {
                        var ds = d as System.Data.DataSet;
                        foreach (System.Data.DataTable t in ds.Tables)
                        {
                            // Each BindingSource binds to one table by name, making that table
                            // enumerable as its own list.
                            var bindingSource = new BindingSource(ds, t.TableName);
                            m_site.Container.Add(bindingSource);
                            // Lets the data source service know about each new binding component
                            // after it joins the container.
                            srv.NotifyDataSourceComponentAdded(bindingSource);
                        }
                    }

                    // Rebuilds the combo so the new components appear after the placeholder.
                    GetDataSources();
                }
            }
        }

        /// <summary>
        /// The placeholder is always re-added first, so index 0 keeps meaning "define a new source"
        /// in OnDataSourceTypeChanged and Commit.
        /// </summary>
        private void GetDataSources()
        {
            this.m_dataSourceType.Items.Clear();

            int index = this.m_dataSourceType.Items.Add("Define Data Source...");

            if (m_site != null)
            {
                foreach (System.ComponentModel.IComponent c in m_site.Container.Components)
                {
                    // A component is listed if it implements IListSource or IEnumerable; all
                    // others are skipped.
                    if (!(c is System.ComponentModel.IListSource))
                    {
                        System.Collections.IEnumerable enumerable = c as System.Collections.IEnumerable;
                        if (enumerable == null)
                            continue;
                    }

                    this.m_dataSourceType.Items.Add(c);
                }
            }
        }

        /// <summary>
        /// The BindingContext indexer returns the binding manager for the source, or for the source
        /// plus a member path. Its item property names are returned in order. For a DataSet with a
        /// table "T", passing "T" returns that table's column names.
        /// </summary>
        private string[] GetMembersForList(BindingContext current, object name, string dataMember)
        {
            List<string> l1 = new List<string>();
            System.ComponentModel.PropertyDescriptorCollection propDescCollection;
            if (dataMember == "")
                propDescCollection = current[name].GetItemProperties();
            else
                propDescCollection = current[name, dataMember].GetItemProperties();

            for (int i = 0; i < propDescCollection.Count; i++)
            {
                l1.Add(propDescCollection[i].Name);
            }

            return (l1.ToArray());
        }
        #endregion////

        #region OnInnerLabelsTypeChanged
        /// <summary>
        /// Switches which panel is editable: Normal enables min, max and span; Group enables the
        /// label text and field list; Percentage disables both.
        /// </summary>
        private void OnInnerLabelsTypeChanged(object sender, EventArgs args)
        {
            System.Windows.Forms.ComboBox ctrl = sender as System.Windows.Forms.ComboBox;

            switch (ctrl.SelectedIndex)
            {
                case 0: // normal
                    m_settings.InnerAxisLabelType = AxisLabelType.Normal;
                    m_normalInnerLabels.Enabled = true;
                    m_groupInnerLabelsGroup.Enabled = false;
                    break;

                case 1: // group labels
                    m_settings.InnerAxisLabelType = AxisLabelType.Group;
                    m_normalInnerLabels.Enabled = false;
                    m_groupInnerLabelsGroup.Enabled = true;
                    break;

                case 2: // percentage
                    m_settings.InnerAxisLabelType = AxisLabelType.Percent;
                    m_normalInnerLabels.Enabled = false;
                    m_groupInnerLabelsGroup.Enabled = false;
                    break;
            }
        }
        #endregion////

        #region OnInnerLabelsPositionChanged
        /// <summary>
        /// The combo entries Left, Right, Top and Bottom map in order to Position values; other
        /// indexes, such as -1, change nothing.
        /// </summary>
        private void OnInnerLabelsPositionChanged(object sender, EventArgs args)
        {
            System.Windows.Forms.ComboBox ctrl = sender as System.Windows.Forms.ComboBox;

            switch (ctrl.SelectedIndex)
            {
                case 0: // Left
                    m_settings.InnerAxisPosition = Position.Left;
                    break;

                case 1: // Right
                    m_settings.InnerAxisPosition = Position.Right;
                    break;

                case 2: // Up
                    m_settings.InnerAxisPosition = Position.Top;
                    break;

                case 3: // Down
                    m_settings.InnerAxisPosition = Position.Bottom;
                    break;
            }
        }
        #endregion////

        #region OnRadiusTrackBarChange
        /// <summary>
        /// Bound to Scroll, so the tooltip shows the new value each time the user moves the bar.
        /// </summary>
        private void OnRadiusTrackBarChange(object sender, EventArgs args)
        {
            this.m_toolTip.Show(this.m_radiusLengthBar.Value.ToString(),
                    this.m_radiusLengthBar);
        }
        #endregion////

        #region OnOuterLabelsTypeChanged
        /// <summary>
        /// Only Group enables the outer group-label controls; Normal and Percentage disable them.
        /// </summary>
        private void OnOuterLabelsTypeChanged(object sender, EventArgs args)
        {
            System.Windows.Forms.ComboBox ctrl = sender as System.Windows.Forms.ComboBox;

            switch (ctrl.SelectedIndex)
            {
                case 0: // normal

                    m_settings.OuterAxisLabelType = AxisLabelType.Normal;
                    ManageOuterLabelsGroupBox(false);
                    break;

                case 1: // group labels

                    m_settings.OuterAxisLabelType = AxisLabelType.Group;
                    ManageOuterLabelsGroupBox(true);
                    break;

                case 2: // percentage

                    m_settings.OuterAxisLabelType = AxisLabelType.Percent;
                    ManageOuterLabelsGroupBox(false);
                    break;
            }
        }

        /// <summary>
        /// The title's Enabled state stands for all five controls, which the designer creates
        /// disabled together, so setting the same state again returns at once.
        /// </summary>
        private void ManageOuterLabelsGroupBox(bool state)
        {
            if (this.m_outerGroupLabelsTitle.Enabled == state)
                return;

            this.m_outerGroupLabelsTitle.Enabled = state;
            this.m_outerGroupLabelsLabel.Enabled = state;
            this.m_outerGroupLabels.Enabled = state;
            this.m_outerGroupLabelsFieldLabel.Enabled = state;
            this.m_outerGroupLabelsField.Enabled = state;
        }
        #endregion////

        #region OnDataMemberChanged
        /// <summary>
        /// Loads the chosen member's field names into all four field lists, for data, inner group
        /// labels, outer group labels and outer labels, replacing their old items and check marks.
        /// </summary>
        private void OnDataMemberChanged(object sender, EventArgs args)
        {
            if (this.m_dataMember.SelectedItem == null)
                return;

            string columnName = this.m_dataMember.SelectedItem.ToString();

            // A data member without a selected source is ignored.
            object dataSourceType = this.m_dataSourceType.SelectedItem;
            if (dataSourceType != null)
            {
                string[] fieldList = GetMembersForList(this.BindingContext,
                        dataSourceType, columnName);

                // add items to datafield collections
                this.m_dataFields.BeginUpdate();
                this.m_dataFields.Text = "";
                this.m_dataFields.Items.Clear();
                this.m_dataFields.Items.AddRange(fieldList);
                this.m_dataFields.EndUpdate();

                this.m_innerGroupLabelsField.BeginUpdate();
                this.m_innerGroupLabelsField.Text = "";
                this.m_innerGroupLabelsField.Items.Clear();
                this.m_innerGroupLabelsField.Items.AddRange(fieldList);
                this.m_innerGroupLabelsField.EndUpdate();

                this.m_outerGroupLabelsField.BeginUpdate();
                this.m_outerGroupLabelsField.Text = "";
                this.m_outerGroupLabelsField.Items.Clear();
                this.m_outerGroupLabelsField.Items.AddRange(fieldList);
                this.m_outerGroupLabelsField.EndUpdate();

                this.m_outerLabelsField.BeginUpdate();
                this.m_outerLabelsField.Text = "";
                this.m_outerLabelsField.Items.Clear();
                this.m_outerLabelsField.Items.AddRange(fieldList);
                this.m_outerLabelsField.EndUpdate();
            }
        }
        #endregion////

        #region OnLegendPositionChanged
        private void OnLegendPositionChanged(object sender, EventArgs args)
        {
            System.Windows.Forms.ComboBox ctrl = sender as System.Windows.Forms.ComboBox;

            switch (ctrl.SelectedIndex)
            {
                // The order matches the position combo's items: Left, Right, Top, Bottom.
                case 0: // Left
                    m_settings.LegendPosition = Position.Left;
                    break;

                case 1: // Right
                    m_settings.LegendPosition = Position.Right;
                    break;

                case 2: // Up
                    m_settings.LegendPosition = Position.Top;
                    break;

                case 3: // Down
                    m_settings.LegendPosition = Position.Bottom;
                    break;
            }
        }
        #endregion////

        #region OnLegendAlignmentChanged
        private void OnLegendAlignmentChanged(object sender, EventArgs args)
        {
            System.Windows.Forms.ComboBox ctrl = sender as System.Windows.Forms.ComboBox;

            // The vertical words in the combo map to the generic Start, Center and End alignments.
            switch (ctrl.SelectedIndex)
            {
                case 0: // top
                    m_settings.LegendAlignment = Alignment.Start;
                    break;

                case 1: // center
                    m_settings.LegendAlignment = Alignment.Center;
                    break;

                case 2: // bottom
                    m_settings.LegendAlignment = Alignment.End;
                    break;
            }
        }
        #endregion////


        #region OnMoveSectorUp
        /// <summary>
        /// Removes the item and inserts it one slot higher. For example, index 2 of 4 becomes index
        /// 1. Selecting it again fires OnSectorChanged, which copies its text into the edit box.
        /// With duplicate texts, the first equal entry gets selected.
        /// </summary>
        private void OnMoveSectorUp(object sender, EventArgs args)
        {
            int index = this.m_radarSectors.SelectedIndex;
            if (index > 0)
            {
                object item = this.m_radarSectors.SelectedItem;
                this.m_radarSectors.Items.RemoveAt(index);
                this.m_radarSectors.Items.Insert(index - 1, item);

                this.m_radarSectors.SelectedItem = item;
            }
        }
        #endregion////

        #region OnAddSector
        /// <summary>
        /// An empty edit box adds the text "New sector". Clearing the selection afterwards means a
        /// later Enter in the edit box appends instead of replacing.
        /// </summary>
        private void OnAddSector(object sender, EventArgs args)
        {
            if (this.m_groupSectors.Text.Length > 0)
            {
                this.m_radarSectors.Items.Add(this.m_groupSectors.Text);
                this.m_groupSectors.Text = "";
            }
            else
                m_radarSectors.Items.Add("New sector");

            this.m_radarSectors.SelectedIndex = -1;
        }
        #endregion////

        #region OnRemoveSector
        /// <summary>
        /// After a removal the selection moves to a neighbor. Removing index 0 selects the new
        /// first item, if one exists. Removing the last item, such as index 4 of 5, selects the new
        /// last one (3). Otherwise the same index stays selected, which now holds the following
        /// item.
        /// </summary>
        private void OnRemoveSector(object sender, EventArgs args)
        {
            int index = this.m_radarSectors.SelectedIndex;
            if (index > -1 && index < this.m_radarSectors.Items.Count)
            {
                this.m_radarSectors.Items.RemoveAt(index);
                // The box is cleared before the reselect, because selecting a neighbor refills it
                // through OnSectorChanged; if the list is now empty it stays blank.
                this.m_groupSectors.Text = "";

                if (index == 0)
                {
                    if (this.m_radarSectors.Items.Count > 0)
                        this.m_radarSectors.SelectedIndex = 0;
                }
                else
                {
                    if (index == this.m_radarSectors.Items.Count)
                        this.m_radarSectors.SelectedIndex = index - 1;
                    else
                        this.m_radarSectors.SelectedIndex = index;
                }
            }
        }
        #endregion////

        #region OnMoveSectorDown
        /// <summary>
        /// Moves only when a selection exists and it is not already last, then reselects the moved
        /// item.
        /// </summary>
        private void OnMoveSectorDown(object sender, EventArgs args)
        {
            int index = this.m_radarSectors.SelectedIndex;
            if (index < this.m_radarSectors.Items.Count - 1)
                if (index > -1)
                {
                    object item = this.m_radarSectors.SelectedItem;
                    this.m_radarSectors.Items.RemoveAt(index);
                    this.m_radarSectors.Items.Insert(index + 1, item);

                    this.m_radarSectors.SelectedItem = item;
                }
        }
        #endregion////

        #region OnSectorChanged
        /// <summary>
        /// Clearing the selection to -1 leaves the edit box text unchanged.
        /// </summary>
        private void OnSectorChanged(object sender, EventArgs args)
        {
            int index = this.m_radarSectors.SelectedIndex;
            if (index > -1)
                this.m_groupSectors.Text = this.m_radarSectors.SelectedItem.ToString();
        }
        #endregion////

        #region OnEditSector
        private void OnEditSector(object sender, System.Windows.Forms.KeyEventArgs args)
        {
            // Reacts only to Enter with no modifier keys, since KeyData includes any modifiers
            // pressed.
            if (!(args.KeyData == System.Windows.Forms.Keys.Return))
                return;

            int index = this.m_radarSectors.SelectedIndex;
            // With a selection, Enter renames that item and then deselects it; without one, it
            // appends the text. Unlike OnAddSector, no placeholder is used for empty text.
            if (index > -1)
            {
                this.m_radarSectors.Items[this.
                    m_radarSectors.SelectedIndex] = this.m_groupSectors.Text;
                this.m_radarSectors.SelectedIndex = -1;
            }
            else
                this.m_radarSectors.Items.Add(this.m_groupSectors.Text);

            this.m_groupSectors.Text = "";
        }
        #endregion////

        #region OnMoveCategoryUp
        /// <summary>
        /// Mirrors OnMoveSectorUp for the category list, with the same reselect and edit-box
        /// refresh.
        /// </summary>
        private void OnMoveCategoryUp(object sender, EventArgs args)
        {
            int index = this.m_radarCategories.SelectedIndex;
            if (index > 0)
            {
                object item = this.m_radarCategories.SelectedItem;
                this.m_radarCategories.Items.RemoveAt(index);
                this.m_radarCategories.Items.Insert(index - 1, item);

                this.m_radarCategories.SelectedItem = item;
            }
        }
        #endregion////

        #region OnAddCategory
        /// <summary>
        /// An empty edit box adds "New category"; the selection is cleared so that Enter appends
        /// next time.
        /// </summary>
        private void OnAddCategory(object sender, EventArgs args)
        {
            if (this.m_editCategory.Text.Length > 0)
            {
                this.m_radarCategories.Items.Add(this.m_editCategory.Text);
                this.m_editCategory.Text = "";
            }
            else
                this.m_radarCategories.Items.Add("New category");

            this.m_radarCategories.SelectedIndex = -1;
        }
        #endregion////

        #region OnRemoveCategory
        /// <summary>
        /// Uses the same selection rule as OnRemoveSector: the first item is replaced by the new
        /// first, the last by the new last, and any other by the item that followed it.
        /// </summary>
        private void OnRemoveCategory(object sender, EventArgs args)
        {
            int index = this.m_radarCategories.SelectedIndex;
            if (index > -1 && index < this.m_radarCategories.Items.Count)
            {
                this.m_radarCategories.Items.RemoveAt(index);
                m_editCategory.Text = "";

                if (index == 0)
                {
                    if (this.m_radarCategories.Items.Count > 0)
                        this.m_radarCategories.SelectedIndex = 0;
                }
                else
                {
                    if (index == this.m_radarCategories.Items.Count)
                        this.m_radarCategories.SelectedIndex = index - 1;
                    else
                        this.m_radarCategories.SelectedIndex = index;
                }
            }
        }
        #endregion////

        #region OnMoveCategoryDown
        /// <summary>
        /// Mirrors OnMoveSectorDown for categories.
        /// </summary>
        private void OnMoveCategoryDown(object sender, EventArgs args)
        {
            int index = this.m_radarCategories.SelectedIndex;
            if (index < this.m_radarCategories.Items.Count - 1)
                if (index > -1)
                {
                    object item = this.m_radarCategories.SelectedItem;
                    this.m_radarCategories.Items.RemoveAt(index);
                    this.m_radarCategories.Items.Insert(index + 1, item);

                    this.m_radarCategories.SelectedItem = item;
                }
        }
        #endregion////

        #region OnCategoryChanged
        private void OnCategoryChanged(object sender, EventArgs args)
        {
            int index = this.m_radarCategories.SelectedIndex;
            if (index > -1)
                this.m_editCategory.Text = this.m_radarCategories.SelectedItem.ToString();
        }
        #endregion////

        #region OnEditCategory
        /// <summary>
        /// Enter renames the selected category and deselects it, or appends the text when nothing
        /// is selected.
        /// </summary>
        private void OnEditCategory(object sender, System.Windows.Forms.KeyEventArgs args)
        {
            if (!(args.KeyData == System.Windows.Forms.Keys.Return))
                return;

            int index = this.m_radarCategories.SelectedIndex;
            if (index > -1)
            {
                this.m_radarCategories.Items[this.
                    m_radarCategories.SelectedIndex] = this.m_editCategory.Text;
                this.m_radarCategories.SelectedIndex = -1;
            }
            else
                this.m_radarCategories.Items.Add(this.m_editCategory.Text);

            this.m_editCategory.Text = "";
        }
        #endregion////

        #region Dispose
        /// <summary>
        /// Disposing components releases the three image lists and the tooltip, which were all
        /// created on that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion////
    }
}
