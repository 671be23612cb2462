/*
 * Drives a six-tab wizard dialog that configures a LineChart on a design surface. Combo-box and
 * list-view handlers turn each selection into an enum value kept in a LineChartSettings buffer.
 * List boxes, text boxes and checked lists keep the raw data, labels and field names in the
 * controls themselves. readSettings later copies both kinds onto the chart, skipping any part the
 * user left untouched, and refreshChart then tells the designer the chart changed; this pair runs
 * on Apply and again after the dialog closes with OK. Data sources come from the components in the
 * designer site's container, and choosing a member fills all five field lists with its field
 * names.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Data;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IxvoTran.Charting;

namespace IxvoTran.Charting.WinForms.ChartWizard
{
    public partial class LineChartWizardForm : Form
    {
        /// <summary>
        /// One guide text per tab, looked up by the tab control's SelectedIndex, so its order must
        /// match the tab order set in InitializeComponent.
        /// </summary>
        List<string> guideLabels;
        /// <summary>
        /// Set only by ShowWizard. readSettings uses it without a null check, so it must be
        /// assigned before Apply or Finish can run.
        /// </summary>
        LineChart lChart;                   //the LineChart being configured
        /// <summary>
        /// Its fields keep their initial values until the matching handler runs. readSettings
        /// copies a field only when the related control has a selection, so an untouched initial
        /// value never overwrites the chart.
        /// </summary>
        LineChartSettings settings;         //holds the options chosen in this wizard
        /// <summary>
        /// Designer site passed to the constructor. It supplies the container scanned for data
        /// sources and the services used to add a new one; with a null site the source combo holds
        /// only the &lt;New&gt; entry.
        /// </summary>
        ISite site;

        public LineChartWizardForm(ISite cSite)
        {
            // Controls must exist before readDataSources fills cb_DataDB and before the guide
            // label is set.
            InitializeComponent();

            site = cSite;
            settings = new LineChartSettings();
            // Replaces the combo items set in the designer with <New> at index 0, followed by the
            // site's data components, so index 0 always means create a new source.
            readDataSources();
            initialize_guideLabels();
            // InitializeComponent set SelectedIndex to 0 before attaching the tab change handler,
            // so that handler has not run yet and the first guide text has to be shown here.
            if(guideLabels.Count>0)
            {
                this.label_guide.Text = this.guideLabels[0];
            }
        }

        /// <summary>
        /// Sets user chosen options to current chart and refreshes it
        /// </summary>
        /// <param name="chart"></param>
        public void ShowWizard(LineChart chart)
        {
            // Stored before ShowDialog so the Apply button, which runs while the dialog is open,
            // has a chart to write to.
            lChart = chart;
            // Finish carries DialogResult.OK, so closing through it returns OK and applies the
            // settings once more. Closing any other way keeps only what Apply has already written.
            if ( this.ShowDialog() == DialogResult.OK)
            {
                // readSettings must come before refreshChart so that the change notification
                // follows the writes.
                readSettings();
                refreshChart();
            }
        }
       
        private void refreshChart()
        {
            if(lChart !=null && lChart.Site != null)
            {
                // The change service is reached through the chart's own site; a chart without a
                // site gets no notification.
                IComponentChangeService component = lChart.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                if(component!=null)
                {
                    // Null member and null old and new values report a change to the whole
                    // component rather than to one property.
                    component.OnComponentChanged(lChart, null, null, null);
                }
            }
        }

        #region Wizard controls event handlers

        /// <summary>
        /// Initializes questions that guide user through the wizard.
        /// </summary>
        private void initialize_guideLabels()
        {
            // Six entries, one per tab from Line Type to Theme. The tab change handler skips the
            // guide update for any tab index past the end of this list.
            this.guideLabels = new List<String>();
            this.guideLabels.Add("Choose the line type.");
            this.guideLabels.Add("Type in data values, separate them with commas or choose a data source.");
            this.guideLabels.Add("Choose type of labels for the axes and customize them. Separate custom typed-in labels with commas.");
            this.guideLabels.Add("Choose type of labels at data points and customize them. Separate custom typed-in labels with commas.");
            this.guideLabels.Add("Add legend labels, separate them with commas choose. Customize the legend.");
            this.guideLabels.Add("Choose appearance theme.");
        }
        //X-axis labels event handlers
        private void cb_XLabelsType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The min, max and interval boxes start disabled in the designer. They are enabled on
            // the first choice of any label type, and no branch disables them again.
            if(this.tb_XMinValue.Enabled == false)
            {
                XDataControlsChangeState(true);
            }
            // Cases follow the designer's item order AutoScale, ChartData, CustomLabels, Empty.
            // Only CustomLabels enables the custom-label controls, and the Enabled check on
            // clb_xLabelsFields skips toggling when the group is already in the wanted state. The
            // combo accepts typed text; text that matches no item leaves SelectedIndex at -1, so
            // no case runs.
            switch(cb_XLabelsType.SelectedIndex)
            {
                case 0://AutoScale
                    settings.XAxisLabelType = AxisLabelType.AutoScale;
                    if(this.clb_xLabelsFields.Enabled)
                    {
                        XLblControlsChangeState(false);
                    }
                    break;
                case 1://chart data labels
                    settings.XAxisLabelType = AxisLabelType.ChartData;
                    if(this.clb_xLabelsFields.Enabled)
                    {
                        XLblControlsChangeState(false);
                    }
                    break;
                case 2://Custom Labels
                    settings.XAxisLabelType = AxisLabelType.Custom;
                    if(!this.clb_xLabelsFields.Enabled)
                    {
                        XLblControlsChangeState(true);
                    }
                    break;
                case 3://Empty
                    settings.XAxisLabelType = AxisLabelType.Empty;
                    if (this.clb_xLabelsFields.Enabled)
                    {
                        XLblControlsChangeState(false);
                    }
                    break;
            }
        }
        /// <summary>
        /// Switches every X-axis custom-label control together. Callers read
        /// clb_xLabelsFields.Enabled as the state of the whole group.
        /// </summary>
        private void XLblControlsChangeState(bool state)
        {
            this.label_XLabels1.Enabled = state;
            this.tb_XLabels.Enabled = state;
            this.lb_XLabels.Enabled = state;
            this.button_XLabelsUp.Enabled = state;
            this.button_XLabelsAdd.Enabled = state;
            this.button_XLabelsRemove.Enabled = state;
            this.button_XLabelsDown.Enabled = state;
            this.label_XLabels.Enabled = state;
            clb_xLabelsFields.Enabled = state;
        }
        private void XDataControlsChangeState(bool state)
        {
            this.label_XStartValue.Enabled = state;
            this.tb_XMinValue.Enabled = state;
            this.label_XEndValue.Enabled = state;
            this.tb_XMaxValue.Enabled = state;
            this.label_Interval.Enabled = state;
            this.tb_Interval.Enabled = state;
        }
        //custom labels textboxes events
        private void tb_XLabels_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes modifier keys, so only a plain Enter commits the text; Shift+Enter
            // and other combinations are ignored.
            if (e.KeyData == Keys.Enter)
            {
                TextBox tb = sender as TextBox;
                // With no selection the text is appended as a new entry. With a selection that
                // entry is overwritten and the selection cleared, so the next Enter appends again.
                // Empty text is committed as well.
                if (lb_XLabels.SelectedIndex < 0)
                {
                    this.lb_XLabels.Items.Add(tb.Text);
                }
                else
                {
                    this.lb_XLabels.Items[lb_XLabels.SelectedIndex] = this.tb_XLabels.Text;
                    lb_XLabels.SelectedIndex = -1;
                }
                tb.Text = "";
            }
        }
        private void lb_XLabels_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = lb_XLabels.SelectedIndex;
            // Loading the selected entry into the text box is what lets Enter edit that entry in
            // place.
            if ( index > -1)
            {
                this.tb_XLabels.Text = this.lb_XLabels.SelectedItem.ToString();
            }
        }
        private void button_XLabelsUp_Click(object sender, EventArgs e)
        {
            int index = this.lb_XLabels.SelectedIndex;
            // Index 0 cannot move up, and -1 means nothing is selected.
            if ( index > 0)
            {
                Object itemSelectedValue = this.lb_XLabels.SelectedItem;

                // Removing and reinserting moves the item one place. With [a,b,c] and b selected,
                // the list becomes [b,a,c].
                this.lb_XLabels.Items.RemoveAt(index);
                this.lb_XLabels.Items.Insert(index - 1, itemSelectedValue);
                // Reselecting by value picks the first equal entry, so with duplicate texts a
                // different copy than the moved one can end up selected; the selection change also
                // reloads the text box.
                this.lb_XLabels.SelectedItem = itemSelectedValue;
            }
        }
        private void button_XLabelsDown_Click(object sender, EventArgs e)
        {
            int index = this.lb_XLabels.SelectedIndex;
            // The upper bound keeps the last entry from moving past the end; with 3 items, index 2
            // fails 2 < 2.
            if ( (index < lb_XLabels.Items.Count - 1) && (index > -1) )
            {
                Object itemSelectedValue = this.lb_XLabels.SelectedItem;

                this.lb_XLabels.Items.RemoveAt(index);
                this.lb_XLabels.Items.Insert(index + 1, itemSelectedValue);
                this.lb_XLabels.SelectedItem = itemSelectedValue;
            }
        }
        private void button_XLabelsAdd_Click(object sender, EventArgs e)
        {
            // An empty text box adds a placeholder entry rather than nothing.
            if(this.tb_XLabels.Text.Length > 0)
            {
                this.lb_XLabels.Items.Add(this.tb_XLabels.Text);
                this.tb_XLabels.Text = "";
            }
            else
            {
                this.lb_XLabels.Items.Add("label1,label2,label3");
            }
            // Clearing the selection makes the next Enter in the text box append instead of
            // overwrite.
            this.lb_XLabels.SelectedIndex = -1;
        }
        private void button_XLabelsRemove_Click(object sender, EventArgs e)
        {
            int index = this.lb_XLabels.SelectedIndex;
            // After removal the selection moves to the item now at the same place, or to the new
            // last item when the removed one was last. With [a,b,c], removing index 2 leaves a
            // count of 2 and selects index 1, while removing index 1 selects index 1, now c.
            // Removing the only item makes index 0 equal count 0 and sets SelectedIndex to -1.
            if ( index > -1 && index < lb_XLabels.Items.Count)
            {
                lb_XLabels.Items.RemoveAt(index);
                // Any selection made below raises SelectedIndexChanged and refills the text box
                // with that item, so the box stays blank only when the list becomes empty.
                this.tb_XLabels.Text = "";
                if (index == 0 && lb_XLabels.Items.Count > 0)
                {
                    lb_XLabels.SelectedIndex = 0;
                }
                else
                {
                    if (index == lb_XLabels.Items.Count)
                    {
                        lb_XLabels.SelectedIndex = index - 1;
                    }
                    else
                    {
                        lb_XLabels.SelectedIndex = index;
                    }
                }
            }
        }

        //Line type listview event handlers
        private void lv_lineType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the ListView's selection is cleared the count is 0, and the type chosen earlier
            // is kept.
            if(lv_lineType.SelectedIndices.Count < 1)
            {
               return;
            }
            // Indices follow the item order Line, Scatter, Line with Scatter, Area, Bubble. The 3D
            // checkbox is read when the selection changes, and Scatter is set the same way whether
            // or not the box is checked.
            switch (lv_lineType.SelectedIndices[0])
            {
                case 0:
                    if (cb_3DChart.Checked)
                    {
                        settings.LineType = LineTypes.Line3D;
                    }
                    else
                    {
                        settings.LineType = LineTypes.Line;
                    }
                    break;

                case 1:
                    settings.LineType = LineTypes.Scatter;
                    break;

                case 2:
                    if (cb_3DChart.Checked)
                    {
                        settings.LineType = LineTypes.LineWithScatter3D;
                    }
                    else
                    {
                        settings.LineType = LineTypes.LineWithScatter;
                    }
                    break;

                case 3:
                    if (cb_3DChart.Checked)
                    {
                        settings.LineType = LineTypes.Area3D;
                    }
                    else
                    {
                        settings.LineType = LineTypes.Area;
                    }
                    break;

                case 4:
                    if (cb_3DChart.Checked)
                    {
                        settings.LineType = LineTypes.Bubble3D;
                    }
                    else
                    {
                        settings.LineType = LineTypes.Bubble;
                    }
                    break;
            }
        }
        private void cb_3DChart_CheckedChanged(object sender, EventArgs e)
        {
            // Swaps the image list so the same five items show 2D or 3D pictures, then rewrites
            // the type already chosen into the matching form. This handles the case where the
            // checkbox is toggled after a type was picked. The flag tests run one after another,
            // so each test sees the value left by the ones before it.
            if (cb_3DChart.Checked)
            {
                lv_lineType.LargeImageList = il_lineTypes3D;
                // Each test checks whether LineType shares any bit with the named member, so which
                // branches fire depends on how the LineTypes members are laid out. A type that
                // matches none of the tests is left unchanged.
                if ((settings.LineType & LineTypes.Area) > 0)
                {
                    settings.LineType = LineTypes.Area3D;
                }
                if ((settings.LineType  & LineTypes.Line) > 0)
                {
                    // Within the line branch, a Scatter bit selects the combined line-with-scatter
                    // form instead of the plain line form.
                    if ((settings.LineType & LineTypes.Scatter) > 0)
                    {
                        settings.LineType = LineTypes.LineWithScatter3D;
                    }
                    else
                    {
                        settings.LineType = LineTypes.Line3D;
                    }
                }
                if ((settings.LineType & LineTypes.Bubble) > 0)
                {
                    settings.LineType = LineTypes.Bubble3D;
                }
            }
            else
            {
                lv_lineType.LargeImageList = il_lineTypes2D;
                if ((settings.LineType & LineTypes.Area3D) > 0)
                {
                    settings.LineType = LineTypes.Area;
                }
                if ((settings.LineType & LineTypes.Line3D) > 0)
                {
                    if ((settings.LineType & LineTypes.Scatter) > 0)
                    {
                        settings.LineType = LineTypes.LineWithScatter;
                    }
                    else
                    {
                        settings.LineType = LineTypes.Line;
                    }
                }
                if ((settings.LineType & LineTypes.Bubble3D) > 0)
                {
                    settings.LineType = LineTypes.Bubble;
                }
            }

        }

        //Y-axis labels event handlers
        private void cb_YAxisLabelsType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Follows the same rules as the X-axis handler. The first label-type choice enables
            // min, max and interval for good, and only index 2, CustomLabels, enables the
            // custom-label group.
            if (this.tb_YMinValue.Enabled == false)
            {
                YDataControlsChangeState(true);
            }
            switch (cb_YLabelsType.SelectedIndex)
            {
                case 0://AutoScale
                    settings.YAxisLabelType = AxisLabelType.AutoScale;
                    if (this.clb_yLabelsFields.Enabled)
                    {
                        YLblControlsChangeState(false);
                    }
                    break;
                case 1://chart data labels
                    settings.YAxisLabelType = AxisLabelType.ChartData;
                    if (this.clb_yLabelsFields.Enabled)
                    {
                        YLblControlsChangeState(false);
                    }
                    break;
                case 2://Custom Labels
                    settings.YAxisLabelType = AxisLabelType.Custom;
                    if (!this.clb_yLabelsFields.Enabled)
                    {
                        YLblControlsChangeState(true);
                    }
                    break;
                case 3://Empty
                    settings.YAxisLabelType = AxisLabelType.Empty;
                    if (this.clb_yLabelsFields.Enabled)
                    {
                        YLblControlsChangeState(false);
                    }
                    break;
            }
        }
        private void YLblControlsChangeState(bool state)
        {
            this.label_YLabels1.Enabled = state;
            this.tb_YLabels.Enabled = state;
            this.lb_YLabels.Enabled = state;
            this.button_YLabelsUp.Enabled = state;
            this.button_YLabelsAdd.Enabled = state;
            this.button_YLabelsRemove.Enabled = state;
            this.button_YLabelsDown.Enabled = state;
            this.label_YLabels.Enabled = state;
            this.clb_yLabelsFields.Enabled = state;
        }
        private void YDataControlsChangeState(bool state)
        {
            this.label_YMinValue.Enabled = state;
            this.tb_YMinValue.Enabled = state;
            this.label_YMaxValue.Enabled = state;
            this.tb_YMaxValue.Enabled = state;
            this.label_YInterval.Enabled = state;
            this.tb_YInterval.Enabled = state;
        }

        //XData textboxes
        private void tb_xData_KeyDown(object sender, KeyEventArgs e)
        {
            // Only a plain Enter, with no modifier keys, commits the text, and later keys leave
            // the list untouched.
            if (e.KeyData != Keys.Enter)
            {
                return;
            }

            // A selected entry is overwritten and then deselected; otherwise the text is appended.
            // The box is emptied in both cases.
            if (lb_xData.SelectedIndex > -1)
            {
                this.lb_xData.Items[lb_xData.SelectedIndex] = this.tb_xData.Text;
                this.lb_xData.SelectedIndex = -1;
            }
            else
            {
                this.lb_xData.Items.Add(this.tb_xData.Text);
            }
            this.tb_xData.Text = "";
        }
        private void lb_xData_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lb_xData.SelectedIndex > -1)
            {
                this.tb_xData.Text = lb_xData.SelectedItem.ToString();
            }
        }
        private void btn_xDataDown_Click(object sender, EventArgs e)
        {
            int index = this.lb_xData.SelectedIndex;
            // The bound keeps the last entry in place; with 3 items, index 2 fails 2 < 2 and
            // nothing moves.
            if (index > -1 && index < this.lb_xData.Items.Count - 1)
            {
                object xdata = this.lb_xData.SelectedItem;
                this.lb_xData.Items.RemoveAt(index);
                this.lb_xData.Items.Insert(index + 1, xdata);
                // Selecting by index rather than by value keeps the moved entry selected even when
                // other entries have the same text.
                this.lb_xData.SelectedIndex = (index + 1);
            }
        }
        private void btn_xDataUp_Click(object sender, EventArgs e)
        {
            int index = this.lb_xData.SelectedIndex;
            if (index > 0)
            {
                object xdata = this.lb_xData.SelectedItem;
                this.lb_xData.Items.RemoveAt(index);
                this.lb_xData.Items.Insert(index - 1, xdata);
                this.lb_xData.SelectedIndex = (index - 1);
            }
        }
        private void btn_xDataAdd_Click(object sender, EventArgs e)
        {
            // An empty box adds the placeholder text 1,2,3... as an entry.
            if (this.tb_xData.Text.Length > 0)
            {
                this.lb_xData.Items.Add(this.tb_xData.Text);
                this.tb_xData.Text = "";
            }
            else
            {
                this.lb_xData.Items.Add("1,2,3...");
            }
            this.lb_xData.SelectedIndex = -1;
        }
        private void btn_xDataRemove_Click(object sender, EventArgs e)
        {
            int index = this.lb_xData.SelectedIndex;
            // After removal the selection goes to the entry that slid into the same index,
            // otherwise to the new last entry, otherwise to nothing when the list is empty. With
            // [x,y], removing index 1 selects index 0.
            if (index > -1 && index < lb_xData.Items.Count)
            {
                lb_xData.Items.RemoveAt(index);
                this.tb_xData.Text = "";
                if (index < lb_xData.Items.Count)
                {
                    this.lb_xData.SelectedIndex = index;
                }
                else
                {
                    if (this.lb_xData.Items.Count > 0)
                    {
                        this.lb_xData.SelectedIndex = this.lb_xData.Items.Count - 1;
                    }
                }
            }
        }

        //label textboxes
        private void cb_labelType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Indices follow Custom, Data, Empty. Custom maps to LabelType.Custom and enables the
            // typed and database label controls. Data maps to LabelType.Values, and both Data and
            // Empty disable those controls.
            switch (cb_labelType.SelectedIndex)
            {
                case 0://custom
                    settings.LabelType = LabelType.Custom;
                    changeLblControlsState(true);
                    break;
                case 1://data
                    settings.LabelType = LabelType.Values;
                    changeLblControlsState(false);
                    break;
                case 2://empty
                    settings.LabelType = LabelType.Empty;
                    changeLblControlsState(false);
                    break;
            }
        }
        private void changeLblControlsState(bool newState)
        {
            this.label_Labels.Enabled = newState;
            this.tb_labels.Enabled = newState;
            this.lb_labels.Enabled = newState;
            this.btn_labelsUp.Enabled = newState;
            this.btn_labelsAdd.Enabled = newState;
            this.btn_labelsRemove.Enabled = newState;
            this.btn_labelsDown.Enabled = newState;
            this.lbl_labelsDB.Enabled = newState;
            clb_labelsFields.Enabled = newState;
        }
        private void cb_labelAlignment_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Indices match the designer's items Center, Far, Near, so reordering those items
            // means changing these cases too.
            switch (cb_labelAlignment.SelectedIndex)
            {
                case 0:
                    settings.LabelAlignment = StringAlignment.Center;
                    break;
                case 1:
                    settings.LabelAlignment = StringAlignment.Far;
                    break;
                case 2:
                    settings.LabelAlignment = StringAlignment.Near;
                    break;
            }
        }
        private void tb_labels_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Enter)
            {
                // Append when nothing is selected; otherwise overwrite the selected entry and
                // clear the selection so the next Enter appends.
                if (this.lb_labels.SelectedIndex < 0)
                {
                    this.lb_labels.Items.Add(this.tb_labels.Text);
                }
                else
                {
                    this.lb_labels.Items[lb_labels.SelectedIndex] = this.tb_labels.Text;
                    this.lb_labels.SelectedIndex = -1;
                }
                this.tb_labels.Text = "";
            }
        }
        private void lb_labels_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lb_labels.SelectedIndex > -1)
            {
                this.tb_labels.Text = this.lb_labels.SelectedItem.ToString();
            }
        }
        private void btn_labelsUp_Click(object sender, EventArgs e)
        {
            int index = this.lb_labels.SelectedIndex;
            if (index > 0)
            {
                Object itemSelectedValue = this.lb_labels.SelectedItem;
                this.lb_labels.Items.RemoveAt(index);
                this.lb_labels.Items.Insert(index - 1, itemSelectedValue);
                this.lb_labels.SelectedIndex = (index - 1);
            }
        }
        private void btn_labelsDown_Click(object sender, EventArgs e)
        {
            int index = this.lb_labels.SelectedIndex;
            if (index > -1 && index < this.lb_labels.Items.Count - 1)
            {
                Object itemSelectedValue = this.lb_labels.SelectedItem;
                this.lb_labels.Items.RemoveAt(index);
                this.lb_labels.Items.Insert(index + 1, itemSelectedValue);
                this.lb_labels.SelectedIndex = (index + 1);
            }
        }
        private void btn_labelsAdd_Click(object sender, EventArgs e)
        {
            if (this.tb_labels.Text.Length > 0)
            {
                this.lb_labels.Items.Add(this.tb_labels.Text);
                this.tb_labels.Text = "";
            }
            else
            {
                this.lb_labels.Items.Add("label1,label2,label3");
            }
            this.lb_labels.SelectedIndex = -1;
        }
        private void btn_labelsRemove_Click(object sender, EventArgs e)
        {
            int index = this.lb_labels.SelectedIndex;
            // After removal the selection goes to the entry now at the same index, or to the new
            // last entry; e.g. with [p,q,r], removing index 2 selects index 1.
            if (index > -1 && index < (lb_labels.Items.Count))
            {
                lb_labels.Items.RemoveAt(index);
                if (index < lb_labels.Items.Count)
                {
                    this.lb_labels.SelectedIndex = index;
                }
                else if(this.lb_labels.Items.Count > 0)
                {
                    this.lb_labels.SelectedIndex = this.lb_labels.Items.Count - 1;
                }
            }
            // Unlike the axis-label removal, the text box is blanked only when the list ends up
            // empty; otherwise the new selection reloads it.
            if (lb_labels.Items.Count == 0)
            {
                this.tb_labels.Text = "";
            }
        }

        //legend event handlers
        private void cb_legendPos_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cases follow the designer's item order Bottom, Left, Right, Top.
            switch (cb_legendPos.SelectedIndex)
            {
                case 0: //bottom
                    settings.LegendPosition = Position.Bottom;
                    break;
                case 1: //left
                    settings.LegendPosition = Position.Left;
                    break;
                case 2: //right
                    settings.LegendPosition = Position.Right;
                    break;
                case 3: //top
                    settings.LegendPosition = Position.Top;
                    break;
            }
        }
        private void cb_legendAlignment_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cases follow the designer's item order Begin, Center, End.
            switch (cb_legendAlignment.SelectedIndex)
            {
                case 0:
                    this.settings.LegendAlignment = Alignment.Begin;
                    break;
                case 1:
                    this.settings.LegendAlignment = Alignment.Center;
                    break;
                case 2:
                    this.settings.LegendAlignment = Alignment.End;
                    break;
            }
        }

        //buttons
        private void btn_Next_Click(object sender, EventArgs e)
        {
            int currentTab = tc_LineChartWizard.SelectedIndex;
            // Stops at the last tab. Changing SelectedIndex raises the tab change handler, which
            // updates the guide text and the button states.
            if (currentTab < tc_LineChartWizard.TabCount - 1)
            {
                tc_LineChartWizard.SelectedIndex = currentTab + 1;
            }
        }
        private void btn_Prev_Click(object sender, EventArgs e)
        {
            int currentTab = tc_LineChartWizard.SelectedIndex;
            if (currentTab > 0)
            {
                tc_LineChartWizard.SelectedIndex = currentTab - 1;
            }
        }
        private void tc_BarChartWizard_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also runs when a tab header is clicked, so the guide text and button states follow
            // any kind of tab change. With six tabs, index 5 disables Next, index 0 disables
            // Previous, and indices 1 to 4 enable both.
            TabControl tc = sender as TabControl;
            int currentTab = tc.SelectedIndex;
            if (guideLabels.Count > currentTab)
            {
                label_guide.Text = guideLabels[currentTab];
            }
            if (currentTab == tc.TabCount - 1)
            {
                btn_Next.Enabled = false;
                btn_Prev.Enabled = true;
            }
            else if (currentTab == 0)
            {
                btn_Next.Enabled = true;
                btn_Prev.Enabled = false;
            }
            else
            {
                btn_Next.Enabled = true;
                btn_Prev.Enabled = true;
            }
        }

        /// <summary>
        /// Reads all user chosen options from controls and passes them to chart
        /// </summary>
        private void readSettings()
        {            
            // The type is copied only while a list item is selected; without a selection
            // settings.LineType could still hold its initial value.
            if(lv_lineType.SelectedIndices.Count > 0)
            {
                int index = lv_lineType.SelectedIndices[0];
                if (index > -1)
                {
                    lChart.LineType = settings.LineType;
                }
            }
            // Curve is copied every time, so an unchecked box turns curving off on the chart.
            lChart.Curve = cb_Curved.Checked;
            // Each block below writes only when its source control has content, so the chart keeps
            // its current value otherwise. The list entries are passed as a whole to
            // ChartWizardUtilities for parsing.
            if (lb_xData.Items.Count > 0)
            {
                IList xData = ChartWizardUtilities.parseNestedDoubleList(lb_xData.Items);
                lChart.XData = xData;
            }
            
            // Index 0 is the <New> entry, so only a real data component is assigned. The combo
            // item is the component object itself.
            if (cb_DataDB.SelectedIndex > 0)
            {
                lChart.DataSource = cb_DataDB.SelectedItem;
            }
            if (cb_dataMembers.SelectedIndex > -1)
            {
                // The member name is the text that readDataMembers listed for the chosen source.
                lChart.DataMember = cb_dataMembers.SelectedItem.ToString();
            }
            // Joins the checked list's SelectedItems with commas. With A and B selected,
            // XDataFields becomes A,B, and the separator is skipped after the last item, so no
            // trailing comma appears.
            if (clb_xDataFields.SelectedItems.Count > 0)
            {
                StringBuilder fields = new StringBuilder();
                for (int i = 0; i < clb_xDataFields.SelectedItems.Count; i++)
                {
                    fields.Append(clb_xDataFields.SelectedItems[i]);
                    if (i < clb_xDataFields.SelectedItems.Count - 1)
                    {
                        fields.Append(',');
                    }
                }
                lChart.XDataFields = fields.ToString();
            }

            if (lb_yData.Items.Count > 0)
            {
                IList yData = ChartWizardUtilities.parseNestedDoubleList(lb_yData.Items);
                lChart.YData = yData;
            }

            if (clb_yDataFields.SelectedItems.Count > 0)
            {
                StringBuilder fields = new StringBuilder();
                for (int i = 0; i < clb_yDataFields.SelectedItems.Count; i++)
                {
                    fields.Append(clb_yDataFields.SelectedItems[i]);
                    if (i < clb_yDataFields.SelectedItems.Count - 1)
                    {
                        fields.Append(',');
                    }
                }
                lChart.YDataFields = fields.ToString();
            }
            if (tb_XLabel.Text.Length > 0)
            {
                this.lChart.XAxisSettings.TitleLabel = this.tb_XLabel.Text;
            }
            // The label type is copied only once a type has been picked from the list.
            if (this.cb_XLabelsType.SelectedIndex > -1)
            {
                this.lChart.XAxisSettings.LabelType = settings.XAxisLabelType;
            }
            // Text that double.Parse rejects under the current culture is dropped without notice,
            // and the chart keeps its previous minimum.
            if (tb_XMinValue.Text.Length > 0)
            {
                try
                {
                    double minVal = double.Parse(tb_XMinValue.Text);
                    lChart.XAxisSettings.MinValue = minVal;
                }
                catch (Exception) { }
            }
            if (tb_XMaxValue.Text.Length > 0)
            {
                try
                {
                    double maxVal = double.Parse(tb_XMaxValue.Text);
                    lChart.XAxisSettings.MaxValue = maxVal;
                }
                catch (Exception) { }
            }
            if (tb_Interval.Text.Length > 0)
            {
                try
                {
                    double xint = double.Parse(tb_Interval.Text);
                    lChart.XAxisSettings.AxisDelta = xint;
                }
                catch (Exception) { }
            }
            if (lb_XLabels.Items.Count > 0)
            {
                // Custom X labels are written whenever the list has entries, whichever label type
                // is chosen.
                IList xLabels = ChartWizardUtilities.parseNestedStringList(lb_XLabels.Items);
                lChart.XLabels = xLabels;
            }
            if (clb_xLabelsFields.SelectedItems.Count > 0)
            {
                StringBuilder fields = new StringBuilder();
                for (int i = 0; i < clb_xLabelsFields.SelectedItems.Count; i++)
                {
                    fields.Append(clb_xLabelsFields.SelectedItems[i]);
                    if (i < clb_xLabelsFields.SelectedItems.Count - 1)
                    {
                        fields.Append(',');
                    }
                }
                lChart.XLabelsFields = fields.ToString();
            }
            if (this.tb_YLabel.Text.Length > 0)
            {
                this.lChart.YAxisSettings.TitleLabel = this.tb_YLabel.Text;
            }
            if (this.cb_YLabelsType.SelectedIndex > -1)
            {
                this.lChart.YAxisSettings.LabelType = settings.YAxisLabelType;
            }
            if (tb_YMinValue.Text.Length > 0)
            {
                try
                {
                    double minVal = double.Parse(tb_YMinValue.Text);
                    lChart.YAxisSettings.MinValue = minVal;
                }
                catch (Exception) { }
            }
            if (tb_YMaxValue.Text.Length > 0)
            {
                try
                {
                    double maxVal = double.Parse(tb_YMaxValue.Text);
                    lChart.YAxisSettings.MaxValue = maxVal;
                }
                catch (Exception) { }
            }
            if (tb_YInterval.Text.Length > 0)
            {
                try
                {
                    double xint = double.Parse(tb_YInterval.Text);
                    lChart.YAxisSettings.AxisDelta = xint;
                }
                catch (Exception) { }
            }
            if (lb_YLabels.Items.Count > 0)
            {
                IList yLabels = ChartWizardUtilities.parseNestedStringList(lb_YLabels.Items);
                lChart.YLabels = yLabels;
            }
            if (clb_yLabelsFields.SelectedItems.Count > 0)
            {
                StringBuilder fields = new StringBuilder();
                for (int i = 0; i < clb_yLabelsFields.SelectedItems.Count; i++)
                {
                    fields.Append(clb_yLabelsFields.SelectedItems[i]);
                    if (i < clb_yLabelsFields.SelectedItems.Count - 1)
                    {
                        fields.Append(',');
                    }
                }
                lChart.YLabelsFields = fields.ToString();
            }
            if (this.tb_ChartTitle.Text.Length > 0)
            {
                this.lChart.TitleText = this.tb_ChartTitle.Text;
            }
            if (tb_ChartSubtitle.Text.Length > 0)
            {
                this.lChart.SubTitleText = this.tb_ChartSubtitle.Text;
            }
            if (cb_labelType.SelectedIndex > -1)
            {
                this.lChart.LabelType = settings.LabelType;
            }
            if (cb_labelAlignment.SelectedIndex > -1)
            {
                this.lChart.LabelAlignment = settings.LabelAlignment;
            }
            if (this.lb_labels.Items.Count > 0)
            {
                IList labels = ChartWizardUtilities.parseNestedStringList(lb_labels.Items);
                lChart.Labels = labels;
            }
            if (clb_labelsFields.SelectedItems.Count > 0)
            {
                StringBuilder fields = new StringBuilder();
                for (int i = 0; i < clb_labelsFields.SelectedItems.Count; i++)
                {
                    fields.Append(clb_labelsFields.SelectedItems[i]);
                    if (i < clb_labelsFields.SelectedItems.Count - 1)
                    {
                        fields.Append(',');
                    }
                }
                lChart.LabelsFields = fields.ToString();
            }
            // Legend labels are always written. An empty box assigns a new empty collection, which
            // clears any labels the chart already had.
            if (tb_legendLabels.Text.Length > 0)
            {
                lChart.LegendLabels = ChartWizardUtilities.parseStringList(tb_legendLabels.Text);
            }
            else
            {
                lChart.LegendLabels = new IxvoTran.Charting.StringCollection();
            }
            // The up-down control limits this value to 1 through 10, and it is copied on every
            // call.
            lChart.LegendColumns = (int)this.numeric_LegendCols.Value;
            if (cb_legendPos.SelectedIndex > -1)
            {
                lChart.LegendPosition = settings.LegendPosition;
            }
            if (cb_legendAlignment.SelectedIndex > -1)
            {
                lChart.LegendAlignment = settings.LegendAlignment;
            }
            //draw border
            if (this.cb_drawLegendBorder.Checked)
            {
                // Both branches assign, so an unchecked box removes a border the chart already
                // had.
                lChart.LegendBorder = IxvoTran.Charting.Border.Etched;
            }
            else
            {
                lChart.LegendBorder = IxvoTran.Charting.Border.None;
            }
            // theme
            if (lv_theme.SelectedIndices.Count > 0)
            {
                // The theme is copied only while a theme item is selected.
                lChart.Theme = settings.Theme;
            }
        }
        private void btn_Apply_Click(object sender, EventArgs e)
        {
            // Writes to the chart without closing the dialog. Finish later applies the same
            // control state again.
            readSettings();
            refreshChart();
        }
        private void cb_DataDB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the <New> entry and opens the add-data-source flow instead of reading
            // members.
            if (this.cb_DataDB.SelectedIndex == 0)
            {
                CreateNewBindingSource();
            }

            else if (this.cb_DataDB.SelectedIndex > -1 && this.cb_DataDB.SelectedItem != null)
            {
                // An empty member name asks for the source's top-level members. The five field
                // lists are emptied below because their names came from the member chosen before.
                string[] properties = readDataMembers(this.BindingContext, cb_DataDB.SelectedItem, "");
                this.cb_dataMembers.BeginUpdate();
                // Text and selection are reset before the new names go in, so no member from the
                // previous source stays shown.
                this.cb_dataMembers.Text = "";
                this.cb_dataMembers.Items.Clear();
                this.cb_dataMembers.SelectedItem = null;
                this.cb_dataMembers.Items.AddRange(properties);
                this.cb_dataMembers.EndUpdate();

                this.clb_xDataFields.BeginUpdate();
                this.clb_xDataFields.Items.Clear();
                this.clb_xDataFields.EndUpdate();

                this.clb_yDataFields.BeginUpdate();
                this.clb_yDataFields.Items.Clear();
                this.clb_yDataFields.EndUpdate();

                this.clb_labelsFields.BeginUpdate();
                this.clb_labelsFields.Items.Clear();
                this.clb_labelsFields.EndUpdate();

                this.clb_xLabelsFields.BeginUpdate();
                this.clb_xLabelsFields.Items.Clear();
                this.clb_xLabelsFields.EndUpdate();

                this.clb_yLabelsFields.BeginUpdate();
                this.clb_yLabelsFields.Items.Clear();
                this.clb_yLabelsFields.EndUpdate();
            }
        }
        private void CreateNewBindingSource()
        {
            if (site != null)
            {
                // Both services come from the wizard's own site, not from the chart's site.
                IDesignerHost host = site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                DataSourceProviderService dsps = site.GetService(typeof(DataSourceProviderService)) as DataSourceProviderService;
                object comp = null;
                // Shows the designer's add-data-source dialog owned by this form. A null or empty
                // group means nothing was added, and the method ends without changes.
                DataSourceGroup group = dsps.InvokeAddNewDataSource(this, FormStartPosition.CenterScreen);
                if (group != null && group.DataSources.Count > 0)
                {
                    // Only the first data source of the group is placed on the design surface as a
                    // component.
                    comp = dsps.AddDataSourceInstance(host, group.DataSources[0]);
                    if (comp is DataSet)
                    {
                        DataSet data = comp as DataSet;
                        // Each table of a new DataSet gets its own BindingSource. The
                        // BindingSource is added to the site's container and announced to the
                        // provider service.
                        foreach (DataTable table in data.Tables)
                        {
                            BindingSource bSource = new BindingSource(data, table.TableName);
                            site.Container.Add(bSource);
                            dsps.NotifyDataSourceComponentAdded(bSource);
                        }
                    }
                    // Rescans the container so the newly added components appear in cb_DataDB; the
                    // combo is rebuilt from scratch.
                    readDataSources();
                }
            }
        }
        private void readDataSources()
        {
            // Clearing first keeps entries from repeating when this runs again after a new source
            // is added.
            this.cb_DataDB.Items.Clear();
            this.cb_DataDB.Items.Add("<New>");
            if (site != null)
            {
                foreach (IComponent comp in site.Container.Components)
                {
                    // Only components usable as bound lists, IListSource or IEnumerable, are
                    // offered. The component objects themselves become the combo items.
                    if (comp is IListSource || comp is IEnumerable)
                    {
                        cb_DataDB.Items.Add(comp);
                    }
                }
            }
        }
        private string[] readDataMembers(BindingContext context, object source, string dataMember)
        {
            List<String> fields = new List<String>();
            PropertyDescriptorCollection props;
            // An empty member asks the binding context for the manager of the source alone;
            // otherwise it asks for the manager of the source plus member. The result lists the
            // item property names at that level, so the first call yields the members and the
            // second yields the fields beneath the chosen member.
            if (dataMember == "")
            {
                props = context[source].GetItemProperties();
            }
            else
            {
                props = context[source,dataMember].GetItemProperties();
            }
            for (int i = 0; i < props.Count; i++)
            {
                fields.Add(props[i].Name);
            }
            return fields.ToArray();
        }
        private void cb_dataMembers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection, such as after the member list was cleared, the field lists are
            // left as they are.
            if (this.cb_dataMembers.SelectedItem == null)
                return;

            string dataMember = this.cb_dataMembers.SelectedItem.ToString();
            Object source = this.cb_DataDB.SelectedItem;

            if(source != null)
            {
                // The same field names go into all five checked lists, so data, point labels and
                // axis labels can each draw on any field of the member.
                string[] fields = readDataMembers(this.BindingContext, source, dataMember);

                this.clb_xDataFields.BeginUpdate();
                this.clb_xDataFields.Text = "";
                this.clb_xDataFields.Items.Clear();
                this.clb_xDataFields.Items.AddRange(fields);
                this.clb_xDataFields.EndUpdate();

                this.clb_yDataFields.BeginUpdate();
                this.clb_yDataFields.Text = "";
                this.clb_yDataFields.Items.Clear();
                this.clb_yDataFields.Items.AddRange(fields);
                this.clb_yDataFields.EndUpdate();

                this.clb_labelsFields.BeginUpdate();
                this.clb_labelsFields.Text = "";
                this.clb_labelsFields.Items.Clear();
                this.clb_labelsFields.Items.AddRange(fields);
                this.clb_labelsFields.EndUpdate();

                this.clb_xLabelsFields.BeginUpdate();
                this.clb_xLabelsFields.Text = "";
                this.clb_xLabelsFields.Items.Clear();
                this.clb_xLabelsFields.Items.AddRange(fields);
                this.clb_xLabelsFields.EndUpdate();

                this.clb_yLabelsFields.BeginUpdate();
                this.clb_yLabelsFields.Text = "";
                this.clb_yLabelsFields.Items.Clear();
                this.clb_yLabelsFields.Items.AddRange(fields);
                this.clb_yLabelsFields.EndUpdate();
            }
        }
  
        private void lv_theme_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With nothing selected the value stays -1 and falls to the default case, so clearing
            // the selection resets settings.Theme to Default.
            int selectedIndex = -1;
            if (lv_theme.SelectedIndices.Count > 0)
            {
                 selectedIndex = lv_theme.SelectedIndices[0];
            }
            // Cases follow the designer's item order Forest, Gold, Sky and map them to Mountain,
            // Grass and Blue.
            switch (selectedIndex)
            {
                case 0:
                    Theme t = Theme.Mountain;
                    settings.Theme = t;
                    break;
                case 1:
                    settings.Theme = Theme.Grass;
                    break;
                case 2:
                    settings.Theme = Theme.Blue;
                    break;
                default:
                    settings.Theme = Theme.Default;
                    break;
            }
        }

        //YData textboxes
        private void btn_yDataUp_Click(object sender, EventArgs e)
        {
            int index = this.lb_yData.SelectedIndex;
            if (index > 0)
            {
                object ydata = this.lb_yData.SelectedItem;
                this.lb_yData.Items.RemoveAt(index);
                this.lb_yData.Items.Insert(index - 1, ydata);
                this.lb_yData.SelectedIndex = (index - 1);
            }
        }
        /// <summary>
        /// Works like the X data add: empty text adds the 1,2,3... placeholder, and the selection
        /// is cleared so Enter appends.
        /// </summary>
        private void btn_yDataAdd_Click(object sender, EventArgs e)
        {
            if (this.tb_yData.Text.Length > 0)
            {
                this.lb_yData.Items.Add(this.tb_yData.Text);
                this.tb_yData.Text = "";
            }
            else
            {
                this.lb_yData.Items.Add("1,2,3...");
            }
            this.lb_yData.SelectedIndex = -1;
        }
        private void btn_yDataRemove_Click(object sender, EventArgs e)
        {
            int index = this.lb_yData.SelectedIndex;
            // Uses the same selection rule as the X data removal: the entry now at the same index,
            // otherwise the new last entry, otherwise none.
            if (index > -1 && index < lb_yData.Items.Count)
            {
                lb_yData.Items.RemoveAt(index);
                this.tb_yData.Text = "";
                if (index < lb_yData.Items.Count)
                {
                    this.lb_yData.SelectedIndex = index;
                }
                else
                {
                    if (this.lb_yData.Items.Count > 0)
                    {
                        this.lb_yData.SelectedIndex = this.lb_yData.Items.Count - 1;
                    }
                }
            }
        }
        private void btn_yDataDown_Click(object sender, EventArgs e)
        {
            int index = this.lb_yData.SelectedIndex;
            if (index > -1 && index < this.lb_yData.Items.Count - 1)
            {
                object ydata = this.lb_yData.SelectedItem;
                this.lb_yData.Items.RemoveAt(index);
                this.lb_yData.Items.Insert(index + 1, ydata);
                this.lb_yData.SelectedIndex = (index + 1);
            }
        }
        private void lb_yData_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lb_yData.SelectedIndex > -1)
            {
                this.tb_yData.Text = lb_yData.SelectedItem.ToString();
            }
        }
        private void tb_yData_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData != Keys.Enter)
            {
                return;
            }

            // Overwrites the selected entry and clears the selection, or appends when nothing is
            // selected; the box is emptied either way.
            if (lb_yData.SelectedIndex > -1)
            {
                this.lb_yData.Items[lb_yData.SelectedIndex] = this.tb_yData.Text;
                this.lb_yData.SelectedIndex = -1;
            }
            else
            {
                this.lb_yData.Items.Add(this.tb_yData.Text);
            }
            this.tb_yData.Text = "";
        }

        //Y-axis custom labels
        private void tb_YLabels_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData != Keys.Enter)
            {
                return;
            }

            if (lb_YLabels.SelectedIndex > -1)
            {
                this.lb_YLabels.Items[lb_YLabels.SelectedIndex] = this.tb_YLabels.Text;
                this.lb_YLabels.SelectedIndex = -1;
            }
            else
            {
                this.lb_YLabels.Items.Add(this.tb_YLabels.Text);
            }
            this.tb_YLabels.Text = "";
        }
        private void button_YLabelsUp_Click(object sender, EventArgs e)
        {
            int index = this.lb_YLabels.SelectedIndex;
            if (index > 0)
            {
                Object itemSelectedValue = this.lb_YLabels.SelectedItem;

                this.lb_YLabels.Items.RemoveAt(index);
                this.lb_YLabels.Items.Insert(index - 1, itemSelectedValue);
                // Selecting by value picks the first equal entry when texts repeat.
                this.lb_YLabels.SelectedItem = itemSelectedValue;
            }
        }
        /// <summary>
        /// Unlike the other add buttons, the text is added as typed even when it is empty, and no
        /// placeholder is used.
        /// </summary>
        private void button_YLabelsAdd_Click(object sender, EventArgs e)
        {
            this.lb_YLabels.Items.Add(this.tb_YLabels.Text);
            this.lb_YLabels.SelectedIndex = -1;
            this.tb_YLabels.Text = "";
        }
        private void button_YLabelsRemove_Click(object sender, EventArgs e)
        {
            int index = this.lb_YLabels.SelectedIndex;
            if (index > -1 && index < lb_YLabels.Items.Count)
            {
                lb_YLabels.Items.RemoveAt(index);
                this.tb_YLabels.Text = "";
                // Uses the same selection rule as the X-axis label removal. Removing the only
                // entry sets SelectedIndex to index - 1, which is -1.
                if (index == 0 && lb_YLabels.Items.Count > 0)
                {
                    lb_YLabels.SelectedIndex = 0;
                }
                else
                {
                    if (index == lb_YLabels.Items.Count)
                    {
                        lb_YLabels.SelectedIndex = index - 1;
                    }
                    else
                    {
                        lb_YLabels.SelectedIndex = index;
                    }
                }
            }
        }
        private void button_YLabelsDown_Click(object sender, EventArgs e)
        {
            int index = this.lb_YLabels.SelectedIndex;
            if (index > -1 && index < this.lb_YLabels.Items.Count - 1)
            {
                Object itemSelectedValue = this.lb_YLabels.SelectedItem;

                this.lb_YLabels.Items.RemoveAt(index);
                this.lb_YLabels.Items.Insert(index + 1, itemSelectedValue);
                this.lb_YLabels.SelectedIndex = (index + 1);
            }
        }
        private void lb_YLabels_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = lb_YLabels.SelectedIndex;
            if (index > -1)
            {
                this.tb_YLabels.Text = this.lb_YLabels.SelectedItem.ToString();
            }
        }
        private void btn_finish_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is OK, so ShowDialog returns OK and ShowWizard applies the
            // settings.
            this.Close();
        }
        #endregion
    }
}
