/*
 * Runs a modal six-page wizard that gathers bar chart options and writes them onto a BarChart.
 * Handlers on each page turn combo-box and list-view indices into enum values kept in the settings
 * field, and collect typed rows in list boxes. readSettings later copies these, plus some controls
 * read directly, onto bChart. refreshChart then raises the designer's component-changed
 * notification. ShowWizard must set bChart before the dialog is shown; the Apply button writes
 * immediately, and the Finish button writes again after the dialog returns OK. Data sources and
 * their columns come from the components in the designer site's container, read through the form's
 * BindingContext.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Data;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace IxvoTran.Charting.WinForms.ChartWizard
{
	using ToolTip = System.Windows.Forms.ToolTip;
	public partial class BarChartWizardForm : Form
	{
		/// <summary>
		/// One hint per tab page, in tab order. tc_BarChartWizard_SelectedIndexChanged indexes it
		/// by the selected tab.
		/// </summary>
		private List<string> guideLabels;
		/// <summary>
		/// The chart being edited. It stays null until ShowWizard assigns it, and readSettings
		/// writes every chosen value into it.
		/// </summary>
		private BarChart bChart;
		/// <summary>
		/// Holds enum choices that are mapped from selected indices at the moment of selection.
		/// readSettings copies each one only when its source control still has a selection.
		/// </summary>
		private BarChartSettings settings;
		/// <summary>
		/// The designer site passed in. It is used to list data sources and to reach designer
		/// services. When it is null, the data source combo holds only "&lt;New&gt;".
		/// </summary>
		private ISite site;
		/// <summary>
		/// Shows the top-label rotation angle while the track bar is dragged.
		/// </summary>
		private ToolTip toolTip;

		public BarChartWizardForm(ISite cSite) {
			// Must run first, because the calls below fill and read controls that it creates.
			InitializeComponent();

			site = cSite;
			settings = new BarChartSettings();
			// Replaces the designer-added item list of cb_DataDB, so index 0 is always "<New>".
			// Other handlers rely on this: the DataDB handler and readSettings treat index 0 as
			// "create new" and only indices above 0 as real sources.
			readDataSources();

			// Created on the components container, so the form's Dispose also disposes it.
			toolTip = new ToolTip(components);
			toolTip.SetToolTip(tb_topLabelRAngle, tb_topLabelRAngle.Value.ToString());

			initialize_guideLabels();

			// Shows the hint for the first tab, since SelectedIndexChanged has not fired yet for
			// the initial page.
			if (guideLabels.Count > 0) {
				label_guide.Text = guideLabels[0];
			}
		}

		/// <summary>
		/// Stores the chart and shows the form modally. Settings are written only when ShowDialog
		/// returns OK, which the Finish button produces. Closing the window any other way writes
		/// nothing more, though earlier Apply clicks have already changed the chart.
		/// </summary>
		public void ShowWizard(BarChart chart) {
			bChart = chart;

			if (ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				readSettings();
				refreshChart();
			}
		}

		/// <summary>
		/// Calls OnComponentChanged with null member and values, which tells component-change
		/// listeners that the whole chart changed. It does nothing outside a designer, where the
		/// chart has no site or the service is missing.
		/// </summary>
		private void refreshChart() {
			if (bChart != null && bChart.Site != null) {
				IComponentChangeService componentChangeService =
				   bChart.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;

				if (componentChangeService != null) {
					componentChangeService.OnComponentChanged(bChart, null, null, null);
				}
			}
		}

		/// <summary>
		/// Six entries, one per tab page in tab order: bar type, data, axes, labels, legend, theme.
		/// Reordering the tabs without reordering these shows the wrong hint.
		/// </summary>
		private void initialize_guideLabels() {
			guideLabels = new List<string>();
			guideLabels.Add("Choose bar type and orientation.");
			guideLabels.Add("Type in data values separated with commas or set a data source.");
			guideLabels.Add("Choose type of labels for the axes and customize them. Separate custom typed-in labels with commas.");
			guideLabels.Add("Choose type of inner and top labels and customize them. Separate custom typed-in labels with commas.");
			guideLabels.Add("Add legend labels separated with commas. Customize the legend.");
			guideLabels.Add("Choose appearance theme.");
		}

		#region Axes Pannel
		/// <summary>
		/// The first time any type is picked, the min, max and interval boxes are enabled, since
		/// the designer starts them disabled. After that they stay enabled whatever type is chosen.
		/// </summary>
		private void cb_XLabelsType_SelectedIndexChanged(object sender, EventArgs e) {
			if (!tb_XMinValue.Enabled) {
				XDataControlsChangeState(true);
			}

			// Cases follow the designer item order AutoScale, ChartData, CustomLabels, Empty. Only
			// CustomLabels enables the custom-label list and field controls. Text typed into the
			// editable combo leaves SelectedIndex at -1 and falls to default, which changes
			// nothing.
			switch (cb_XLabelsType.SelectedIndex) {
				case 0: {
						settings.XAxisLabelType = AxisLabelType.AutoScale;
						// clb_xLabelsFields.Enabled serves as the state flag for the whole
						// custom-label group, because XLblControlsChangeState always switches the
						// group together.
						if (clb_xLabelsFields.Enabled) {
							XLblControlsChangeState(false);
						}
						break;
					}
				case 1: {
						settings.XAxisLabelType = AxisLabelType.ChartData;
						if (clb_xLabelsFields.Enabled) {
							XLblControlsChangeState(false);
						}
						break;
					}
				case 2: {
						settings.XAxisLabelType = AxisLabelType.CustomLabels;
						if (!clb_xLabelsFields.Enabled) {
							XLblControlsChangeState(true);
						}
						break;
					}
				case 3: {
						settings.XAxisLabelType = AxisLabelType.Empty;
						if (clb_xLabelsFields.Enabled) {
							XLblControlsChangeState(false);
						}
						break;
					}
				default:
					break;
			}
		}

		/// <summary>
		/// Switches every custom X-label control to the same state, so checking any one of them
		/// tells the state of all.
		/// </summary>
		private void XLblControlsChangeState(bool state) {
			label_XLabels1.Enabled = state;
			tb_XLabels.Enabled = state;
			lb_XLabels.Enabled = state;
			button_XLabelsUp.Enabled = state;
			button_XLabelsAdd.Enabled = state;
			button_XLabelsRemove.Enabled = state;
			button_XLabelsDown.Enabled = state;
			label_XLabels.Enabled = state;

			clb_xLabelsFields.Enabled = state;
		}

		private void XDataControlsChangeState(bool state) {
			label_XStartValue.Enabled = state;
			tb_XMinValue.Enabled = state;
			label_XEndValue.Enabled = state;
			tb_XMaxValue.Enabled = state;
			label_Interval.Enabled = state;
			tb_Interval.Enabled = state;
		}

		/// <summary>
		/// Enter appends the text as a new row when no row is selected. Otherwise it overwrites the
		/// selected row, even with empty text.
		/// </summary>
		private void tb_XLabels_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyData == Keys.Return) {
				TextBox tb = sender as TextBox;
				if (lb_XLabels.SelectedIndex < 0) {
					lb_XLabels.Items.Add(tb.Text);
				}
				else {
					lb_XLabels.Items[lb_XLabels.SelectedIndex] = tb_XLabels.Text;
					// Clearing the selection makes the next Enter append again. The selection
					// handler ignores -1, so the box is not refilled before the next line clears
					// it.
					lb_XLabels.SelectedIndex = -1;
				}
				tb.Text = "";
			}
		}

		/// <summary>
		/// Copies the selected row into the text box so it can be edited and written back with
		/// Enter. Deselection (-1) leaves the box alone.
		/// </summary>
		private void lb_XLabels_SelectedIndexChanged(object sender, EventArgs e) {
			int index = lb_XLabels.SelectedIndex;
			if (index > -1) {
				tb_XLabels.Text = lb_XLabels.SelectedItem.ToString();
			}
		}

		/// <summary>
		/// index &gt; 0 skips both "nothing selected" (-1) and the first row. The row is removed,
		/// reinserted one place higher, and reselected by value.
		/// </summary>
		private void button_XLabelsUp_Click(object sender, EventArgs e) {
			int index = lb_XLabels.SelectedIndex;
			if (index > 0) {
				object b = lb_XLabels.SelectedItem;
				lb_XLabels.Items.RemoveAt(index);
				lb_XLabels.Items.Insert(index - 1, b);
				lb_XLabels.SelectedItem = b;
			}
		}

		private void button_XLabelsDown_Click(object sender, EventArgs e) {
			int index = lb_XLabels.SelectedIndex;
			// Lets only rows 0 to Count-2 move down. With three rows, index 1 is removed and
			// reinserted at 2, and the last row stays put.
			if (index < lb_XLabels.Items.Count - 1 && index > -1) {
				object b = lb_XLabels.SelectedItem;
				lb_XLabels.Items.RemoveAt(index);
				lb_XLabels.Items.Insert(index + 1, b);
				lb_XLabels.SelectedItem = b;
			}
		}

		/// <summary>
		/// An empty text box adds a sample row "label1, label2, label3". The selection is then
		/// cleared so that a following Enter appends instead of overwriting.
		/// </summary>
		private void button_XLabelsAdd_Click(object sender, EventArgs e) {
			if (tb_XLabels.Text.Length > 0) {
				lb_XLabels.Items.Add(tb_XLabels.Text);
				tb_XLabels.Text = "";
			}
			else {
				lb_XLabels.Items.Add("label1, label2, label3");
			}
			lb_XLabels.SelectedIndex = -1;
		}

		/// <summary>
		/// After removal, the row that slides into the old index is selected, or the new last row
		/// if the last one went. Example with [a,b,c]: removing index 2 selects index 1; removing
		/// index 1 selects c at index 1; removing the only row sets the index to -1.
		/// </summary>
		private void button_XLabelsRemove_Click(object sender, EventArgs e) {
			int index = lb_XLabels.SelectedIndex;
			if (index > -1 && index < lb_XLabels.Items.Count) {
				lb_XLabels.Items.RemoveAt(index);
				// This clear only sticks when nothing is selected afterwards. Any new selection
				// fires lb_XLabels_SelectedIndexChanged, which refills the box with that row.
				tb_XLabels.Text = "";

				if (index == 0 && lb_XLabels.Items.Count > 0) {
					lb_XLabels.SelectedIndex = 0;
					return;
				}

				if (index == lb_XLabels.Items.Count) {
					lb_XLabels.SelectedIndex = index - 1;
				}
				else {
					lb_XLabels.SelectedIndex = index;
				}
			}
		}
		#endregion

		#region Bar Type
		/// <summary>
		/// Maps the five list items (Single, GroupsInRow, GroupsInColumn, ClustersInRow,
		/// ClustersInColumn) to a bar type and series layout. Row variants aggregate by group and
		/// column variants by cluster. Single leaves the previous layout unchanged.
		/// </summary>
		private void lv_barType_SelectedIndexChanged(object sender, EventArgs e) {

			// ListView also raises this event when the old item is deselected, with no indices.
			// Returning here keeps the last choice instead of resetting it.
			if (lv_barType.SelectedIndices.Count < 1)
				return;

			// The 3D check box is read at selection time. Toggling it afterwards is handled by
			// changeBarType.
			switch (lv_barType.SelectedIndices[0]) {
				case 0: {
						if (cb_3DChart.Checked)
							settings.BarType = BarType.Single3D;
						else
							settings.BarType = BarType.Single2D;
						break;
					}
				case 1: {
						if (cb_3DChart.Checked)
							settings.BarType = BarType.Groups3D;
						else
							settings.BarType = BarType.Groups2D;
						settings.BarSeriesLayout = BarSeriesLayout.AggregateByGroup;
						break;
					}
				case 2: {
						if (cb_3DChart.Checked)
							settings.BarType = BarType.Groups3D;
						else
							settings.BarType = BarType.Groups2D;
						settings.BarSeriesLayout = BarSeriesLayout.AggregateByCluster;
						break;
					}
				case 3: {
						if (cb_3DChart.Checked)
							settings.BarType = BarType.HorClustered3D;
						else
							settings.BarType = BarType.HorClustered2D;
						settings.BarSeriesLayout = BarSeriesLayout.AggregateByGroup;
						break;
					}
				case 4: {
						if (cb_3DChart.Checked)
							settings.BarType = BarType.HorClustered3D;
						else
							settings.BarType = BarType.HorClustered2D;
						settings.BarSeriesLayout = BarSeriesLayout.AggregateByCluster;
						break;
					}
				default:
					break;
			}
		}
		#endregion

		#region Orientation
		/// <summary>
		/// Both radio handlers fire on each switch, one for the unchecked button. The Checked test
		/// lets only the newly checked button swap the icon set. Orientation itself is not stored
		/// in settings; readSettings reads rb_Horizontal directly.
		/// </summary>
		private void rb_Horizontal_CheckedChanged(object sender, EventArgs e) {
			if (rb_Horizontal.Checked) {
				if (cb_3DChart.Checked) {
					lv_barType.LargeImageList = il_barTypesHor3D;
				}
				else {
					lv_barType.LargeImageList = il_barTypesHor2D;
				}
			}
		}

		/// <summary>
		/// Mirrors rb_Horizontal_CheckedChanged for the vertical icon sets.
		/// </summary>
		private void rb_Vertical_CheckedChanged(object sender, EventArgs e) {
			if (rb_Vertical.Checked) {
				if (cb_3DChart.Checked) {
					lv_barType.LargeImageList = il_barTypesVert3D;
				}
				else {
					lv_barType.LargeImageList = il_barTypesVert2D;
				}
			}
		}
		#endregion

		#region 3D
		/// <summary>
		/// Converts the current bar type to its 2D or 3D counterpart, then swaps the icon set to
		/// match orientation and depth. The series layout is left untouched.
		/// </summary>
		private void cb_3DChart_CheckedChanged(object sender, EventArgs e) {
			if (cb_3DChart.Checked) {
				changeBarType(true);
				if (rb_Horizontal.Checked)
					lv_barType.LargeImageList = il_barTypesHor3D;
				else
					lv_barType.LargeImageList = il_barTypesVert3D;
			}
			else {
				changeBarType(false);
				if (rb_Horizontal.Checked)
					lv_barType.LargeImageList = il_barTypesHor2D;
				else
					lv_barType.LargeImageList = il_barTypesVert2D;
			}
		}

		/// <summary>
		/// Maps Single, HorClustered and Groups to their counterpart in the other dimension. Any
		/// other bar type value is left as it is.
		/// </summary>
		private void changeBarType(bool chart_3D) {
			if (chart_3D) {
				if (settings.BarType.Equals(BarType.Single2D)) {
					settings.BarType = BarType.Single3D;
				}
				else if (settings.BarType.Equals(BarType.HorClustered2D)) {
					settings.BarType = BarType.HorClustered3D;
				}

				else if (settings.BarType.Equals(BarType.Groups2D)) {
					settings.BarType = BarType.Groups3D;
				}
			}
			else {
				if (settings.BarType.Equals(BarType.Single3D)) {
					settings.BarType = BarType.Single2D;
				}

				else if (settings.BarType.Equals(BarType.HorClustered3D)) {
					settings.BarType = BarType.HorClustered2D;
				}

				else if (settings.BarType.Equals(BarType.Groups3D)) {
					settings.BarType = BarType.Groups2D;
				}
			}
		}
		#endregion

		/// <summary>
		/// Mirrors the X-axis handler for the Y axis. The first selection enables the Y min, max
		/// and interval boxes, and only CustomLabels (index 2) enables the custom Y-label group.
		/// </summary>
		private void cb_YAxisLabelsType_SelectedIndexChanged(object sender, EventArgs e) {
			if (!tb_YMinValue.Enabled) {
				YDataControlsChangeState(true);
			}

			switch (cb_YLabelsType.SelectedIndex) {
				case 0: {
						settings.YAxisLabelType = AxisLabelType.AutoScale;
						if (clb_yLabelsFields.Enabled) {
							YLblControlsChangeState(false);
						}
						break;
					}
				case 1: {
						settings.YAxisLabelType = AxisLabelType.ChartData;
						if (clb_yLabelsFields.Enabled) {
							YLblControlsChangeState(false);
						}
						break;
					}
				case 2: {
						settings.YAxisLabelType = AxisLabelType.CustomLabels;
						if (!clb_yLabelsFields.Enabled) {
							YLblControlsChangeState(true);
						}
						break;
					}
				case 3: {
						settings.YAxisLabelType = AxisLabelType.Empty;
						if (clb_yLabelsFields.Enabled) {
							YLblControlsChangeState(false);
						}
						break;
					}
				default:
					break;
			}
		}

		/// <summary>
		/// Switches every custom Y-label control together. clb_yLabelsFields.Enabled is the flag
		/// the type handler tests.
		/// </summary>
		private void YLblControlsChangeState(bool state) {
			label_YLabels1.Enabled = state;
			tb_YLabels.Enabled = state;
			lb_YLabels.Enabled = state;
			button_YLabelsUp.Enabled = state;
			button_YLabelsAdd.Enabled = state;
			button_YLabelsRemove.Enabled = state;
			button_YLabelsDown.Enabled = state;
			label_YLabels.Enabled = state;

			clb_yLabelsFields.Enabled = state;
		}

		private void YDataControlsChangeState(bool state) {
			label_YMinValue.Enabled = state;
			tb_YMinValue.Enabled = state;
			label_YMaxValue.Enabled = state;
			tb_YMaxValue.Enabled = state;
			label_YInterval.Enabled = state;
			tb_YInterval.Enabled = state;
		}

		#region Data
		/// <summary>
		/// Each row is one line of comma-separated values, as the Data page hint asks. Enter
		/// overwrites the selected row and deselects it, or appends when none is selected.
		/// </summary>
		private void tb_Data_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyData == Keys.Return) {
				if (lb_Data.SelectedIndex > -1) {
					lb_Data.Items[lb_Data.SelectedIndex] = tb_Data.Text;
					lb_Data.SelectedIndex = -1;
				}
				else {
					lb_Data.Items.Add(tb_Data.Text);
				}
				tb_Data.Text = "";
			}
		}

		private void lb_Data_SelectedIndexChanged(object sender, EventArgs e) {
			if (lb_Data.SelectedIndex > -1) {
				tb_Data.Text = lb_Data.SelectedItem.ToString();
			}
		}

		/// <summary>
		/// Reselects by index rather than by value, so the moved row stays selected even when rows
		/// hold equal text.
		/// </summary>
		private void btn_DataDown_Click(object sender, EventArgs e) {
			int index = lb_Data.SelectedIndex;
			if (index > -1 && index < lb_Data.Items.Count - 1) {
				object item = lb_Data.SelectedItem;
				lb_Data.Items.RemoveAt(index);
				lb_Data.Items.Insert(index + 1, item);
				lb_Data.SelectedIndex = index + 1;
			}
		}

		private void btn_DataUp_Click(object sender, EventArgs e) {
			int index = lb_Data.SelectedIndex;
			if (index > 0) {
				object item = lb_Data.SelectedItem;
				lb_Data.Items.RemoveAt(index);
				lb_Data.Items.Insert(index - 1, item);
				lb_Data.SelectedIndex = index - 1;
			}
		}

		/// <summary>
		/// An empty text box adds the sample row "1,2,3...". Unlike the label lists, the current
		/// selection is kept.
		/// </summary>
		private void btn_DataAdd_Click(object sender, EventArgs e) {
			if (tb_Data.Text.Length > 0) {
				lb_Data.Items.Add(tb_Data.Text);
				tb_Data.Text = "";
			}
			else {
				lb_Data.Items.Add("1,2,3...");
			}
		}

		/// <summary>
		/// After removal, the next row takes the old index, or the new last row is selected if the
		/// last one went. Nothing is selected once the list is empty. A new selection refills
		/// tb_Data through the selection handler.
		/// </summary>
		private void btn_DataRemove_Click(object sender, EventArgs e) {
			int index = lb_Data.SelectedIndex;
			if (index > -1 && index < lb_Data.Items.Count) {
				lb_Data.Items.RemoveAt(index);
				tb_Data.Text = "";

				if (index < lb_Data.Items.Count) {
					lb_Data.SelectedIndex = index;
				}
				else {
					if (lb_Data.Items.Count > 0) {
						lb_Data.SelectedIndex = lb_Data.Items.Count - 1;
					}
				}
			}
		}
		#endregion

		#region Labels
		/// <summary>
		/// Cases follow the designer order Custom, Data, Empty, Percents. Alignment is enabled for
		/// every type except Empty, and the typed-label and field controls only for Custom.
		/// lb_InnerLabels.Enabled stands for the whole label group's state.
		/// </summary>
		private void cb_InnerLabelType_SelectedIndexChanged(object sender, EventArgs e) {
			switch (cb_InnerLabelType.SelectedIndex) {
				case 0: {
						settings.InnerLabelType = LabelType.Custom;
						if (!cb_InnerLabelAlignment.Enabled)
							changeILblAlControlsState(true);
						if (!lb_InnerLabels.Enabled)
							changeILblControlsState(true);
						break;
					}
				case 1: {
						settings.InnerLabelType = LabelType.Data;

						if (!cb_InnerLabelAlignment.Enabled)
							changeILblAlControlsState(true);
						if (lb_InnerLabels.Enabled)
							changeILblControlsState(false);
						break;
					}
				case 2: {
						settings.InnerLabelType = LabelType.Empty;

						if (cb_InnerLabelAlignment.Enabled)
							changeILblAlControlsState(false);
						if (lb_InnerLabels.Enabled)
							changeILblControlsState(false);
						break;
					}
				case 3: {
						settings.InnerLabelType = LabelType.Percents;

						if (!cb_InnerLabelAlignment.Enabled)
							changeILblAlControlsState(true);
						if (lb_InnerLabels.Enabled)
							changeILblControlsState(false);
						break;
					}
				default:
					break;
			}
		}

		/// <summary>
		/// Switches all custom inner-label controls together, including the database field list.
		/// </summary>
		private void changeILblControlsState(bool newState) {
			label_InnerLabels.Enabled = newState;
			tb_InnerLabels.Enabled = newState;
			lb_InnerLabels.Enabled = newState;
			btn_iLabelsUp.Enabled = newState;
			btn_iLabelsAdd.Enabled = newState;
			btn_iLabelsRemove.Enabled = newState;
			btn_iLabelsDown.Enabled = newState;
			lbl_iLabelsDB.Enabled = newState;

			clb_innerLabelsFields.Enabled = newState;
		}

		private void changeILblAlControlsState(bool newState) {
			label_InnerLabelAlignment.Enabled = newState;
			cb_InnerLabelAlignment.Enabled = newState;
		}

		/// <summary>
		/// Cases follow the designer item order Center, Far, Near. These map directly to
		/// StringAlignment values.
		/// </summary>
		private void cb_InnerLabelAlignment_SelectedIndexChanged(object sender, EventArgs e) {
			switch (cb_InnerLabelAlignment.SelectedIndex) {
				case 0: {
						settings.InnerLabelAlignment = StringAlignment.Center;
						break;
					}
				case 1: {
						settings.InnerLabelAlignment = StringAlignment.Far;
						break;
					}
				case 2: {
						settings.InnerLabelAlignment = StringAlignment.Near;
						break;
					}
				default:
					break;
			}
		}

		/// <summary>
		/// Same add-or-overwrite rule as the other label lists: Enter appends when nothing is
		/// selected, otherwise it replaces the selected row and clears the selection.
		/// </summary>
		private void tb_InnerLabels_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyData == Keys.Return) {
				if (lb_InnerLabels.SelectedIndex < 0) {
					lb_InnerLabels.Items.Add(tb_InnerLabels.Text);
				}
				else {
					lb_InnerLabels.Items[lb_InnerLabels.SelectedIndex] = tb_InnerLabels.Text;
					lb_InnerLabels.SelectedIndex = -1;
				}
				tb_InnerLabels.Text = "";
			}
		}

		private void lb_InnerLabels_SelectedIndexChanged(object sender, EventArgs e) {
			if (lb_InnerLabels.SelectedIndex > -1) {
				tb_InnerLabels.Text = lb_InnerLabels.SelectedItem.ToString();
			}
		}

		/// <summary>
		/// Moves the selected row up one place and reselects it by index. Nothing happens for the
		/// first row or when no row is selected.
		/// </summary>
		private void btn_iLabelsUp_Click(object sender, EventArgs e) {
			int index = lb_InnerLabels.SelectedIndex;
			if (index > 0) {
				object item = lb_InnerLabels.SelectedItem;
				lb_InnerLabels.Items.RemoveAt(index);
				lb_InnerLabels.Items.Insert(index - 1, item);
				lb_InnerLabels.SelectedIndex = index - 1;
			}
		}

		private void btn_iLabelsDown_Click(object sender, EventArgs e) {
			int index = lb_InnerLabels.SelectedIndex;
			// Lets only rows 0 to Count-2 move down, and reselects by the new index.
			if (index > -1 && index < lb_InnerLabels.Items.Count - 1) {
				object item = lb_InnerLabels.SelectedItem;
				lb_InnerLabels.Items.RemoveAt(index);
				lb_InnerLabels.Items.Insert(index + 1, item);
				lb_InnerLabels.SelectedIndex = index + 1;
			}
		}

		/// <summary>
		/// An empty text box adds the sample row "a,b,c". The selection is cleared so the next
		/// Enter appends.
		/// </summary>
		private void btn_iLabelsAdd_Click(object sender, EventArgs e) {
			if (tb_InnerLabels.Text.Length > 0) {
				lb_InnerLabels.Items.Add(tb_InnerLabels.Text);
				tb_InnerLabels.Text = "";
			}
			else {
				lb_InnerLabels.Items.Add("a,b,c");
			}
			lb_InnerLabels.SelectedIndex = -1;
		}

		/// <summary>
		/// Selects the row that slides into the removed index, or the new last row. A new selection
		/// refills the text box through the selection handler.
		/// </summary>
		private void btn_iLabelsRemove_Click(object sender, EventArgs e) {
			int index = lb_InnerLabels.SelectedIndex;
			if (index > -1 && index < lb_InnerLabels.Items.Count) {
				lb_InnerLabels.Items.RemoveAt(index);
				tb_InnerLabels.Text = "";

				if (index < lb_InnerLabels.Items.Count) {
					lb_InnerLabels.SelectedIndex = index;
				}
				else if (lb_InnerLabels.Items.Count > 0) {
					lb_InnerLabels.SelectedIndex = lb_InnerLabels.Items.Count - 1;
				}
			}

			// Runs even when nothing was selected, so an empty list always leaves an empty text
			// box.
			if (lb_InnerLabels.Items.Count == 0) {
				tb_InnerLabels.Text = "";
			}
		}

		/// <summary>
		/// Same add-or-overwrite behaviour as tb_InnerLabels_KeyDown, for the top-label list.
		/// </summary>
		private void tb_topLabels_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyData == Keys.Return) {
				if (lb_topLabels.SelectedIndex < 0) {
					lb_topLabels.Items.Add(tb_topLabels.Text);
				}
				else {
					lb_topLabels.Items[lb_topLabels.SelectedIndex] = tb_topLabels.Text;
					lb_topLabels.SelectedIndex = -1;
				}
				tb_topLabels.Text = "";
			}
		}

		private void lb_topLabels_SelectedIndexChanged(object sender, EventArgs e) {
			if (lb_topLabels.SelectedIndex > -1) {
				tb_topLabels.Text = lb_topLabels.SelectedItem.ToString();
			}
		}

		private void btn_tLabelsUp_Click(object sender, EventArgs e) {
			int index = lb_topLabels.SelectedIndex;
			if (index > 0) {
				object item = lb_topLabels.SelectedItem;
				lb_topLabels.Items.RemoveAt(index);
				lb_topLabels.Items.Insert(index - 1, item);
				lb_topLabels.SelectedIndex = index - 1;
			}
		}

		/// <summary>
		/// An empty text box adds the sample row "a,b,c". The selection is cleared so the next
		/// Enter appends.
		/// </summary>
		private void btn_tLabelsAdd_Click(object sender, EventArgs e) {
			if (tb_topLabels.Text.Length > 0) {
				lb_topLabels.Items.Add(tb_topLabels.Text);
				tb_topLabels.Text = "";
			}
			else {
				lb_topLabels.Items.Add("a,b,c");
			}
			lb_topLabels.SelectedIndex = -1;
		}

		/// <summary>
		/// Same selection rules as btn_iLabelsRemove_Click, for the top-label list.
		/// </summary>
		private void btn_tLabelsRemove_Click(object sender, EventArgs e) {
			int index = lb_topLabels.SelectedIndex;
			if (index > -1 && index < lb_topLabels.Items.Count) {
				lb_topLabels.Items.RemoveAt(index);
				tb_topLabels.Text = "";

				if (index < lb_topLabels.Items.Count) {
					lb_topLabels.SelectedIndex = index;
				}
				else if (lb_topLabels.Items.Count > 0) {
					lb_topLabels.SelectedIndex = lb_topLabels.Items.Count - 1;
				}
			}

			if (lb_topLabels.Items.Count == 0) {
				tb_topLabels.Text = "";
			}
		}

		private void btn_tLabelsDown_Click(object sender, EventArgs e) {
			int index = lb_topLabels.SelectedIndex;
			if (index > -1 && index < lb_topLabels.Items.Count - 1) {
				object item = lb_topLabels.SelectedItem;
				lb_topLabels.Items.RemoveAt(index);
				lb_topLabels.Items.Insert(index + 1, item);
				lb_topLabels.SelectedIndex = index + 1;
			}
		}

		/// <summary>
		/// Shows the current value, 0 to 90 (the designer sets Maximum to 90), beside the track bar
		/// while it moves. The angle is not kept in settings; readSettings reads Value directly.
		/// </summary>
		private void tb_topLabelRAngle_Scroll(object sender, EventArgs e) {
			toolTip.Show(tb_topLabelRAngle.Value.ToString(), tb_topLabelRAngle);
		}

		/// <summary>
		/// Same index order as the inner-label type combo. The rotation controls are enabled for
		/// every type except Empty, and the typed-label and field controls only for Custom.
		/// </summary>
		private void cb_tLabelsType_SelectedIndexChanged(object sender, EventArgs e) {
			switch (cb_tLabelsType.SelectedIndex) {
				case 0: {
						settings.TopLabelType = LabelType.Custom;
						if (!tb_topLabelRAngle.Enabled) {
							changeRAngleCtrlsState(true);
						}
						if (!lb_topLabels.Enabled) {
							changeTopLblControlsState(true);
						}
						break;
					}
				case 1: {
						settings.TopLabelType = LabelType.Data;
						if (!tb_topLabelRAngle.Enabled) {
							changeRAngleCtrlsState(true);
						}
						if (lb_topLabels.Enabled) {
							changeTopLblControlsState(false);
						}
						break;
					}
				case 2: {
						settings.TopLabelType = LabelType.Empty;
						if (tb_topLabelRAngle.Enabled) {
							changeRAngleCtrlsState(false);
						}
						if (lb_topLabels.Enabled) {
							changeTopLblControlsState(false);
						}
						break;
					}
				case 3: {
						settings.TopLabelType = LabelType.Percents;
						if (!tb_topLabelRAngle.Enabled) {
							changeRAngleCtrlsState(true);
						}
						if (lb_topLabels.Enabled) {
							changeTopLblControlsState(false);
						}
						break;
					}
				default:
					break;
			}
		}

		/// <summary>
		/// Enables the angle track bar together with its caption and its 0 and 90 end labels.
		/// </summary>
		private void changeRAngleCtrlsState(bool newState) {
			lbl_topLabels.Enabled = newState;
			tb_topLabelRAngle.Enabled = newState;
			lbl_iLabels0.Enabled = newState;
			lbl_90.Enabled = newState;
		}

		/// <summary>
		/// Switches all custom top-label controls together; lb_topLabels.Enabled is the flag the
		/// type handler tests.
		/// </summary>
		private void changeTopLblControlsState(bool newState) {
			lbl_topLabels1.Enabled = newState;
			tb_topLabels.Enabled = newState;
			lb_topLabels.Enabled = newState;
			btn_tLabelsUp.Enabled = newState;
			btn_tLabelsDown.Enabled = newState;
			btn_tLabelsAdd.Enabled = newState;
			btn_tLabelsRemove.Enabled = newState;
			lbl_tLabelsDB.Enabled = newState;

			clb_topLabelsFields.Enabled = newState;
		}
		#endregion

		#region Legend
		/// <summary>
		/// Cases follow the designer item order Bottom, Left, Right, Top.
		/// </summary>
		private void cb_legendPos_SelectedIndexChanged(object sender, EventArgs e) {
			switch (cb_legendPos.SelectedIndex) {
				case 0: {
						settings.LegendPosition = Position.Bottom;
						break;
					}
				case 1: {
						settings.LegendPosition = Position.Left;
						break;
					}
				case 2: {
						settings.LegendPosition = Position.Right;
						break;
					}
				case 3: {
						settings.LegendPosition = Position.Top;
						break;
					}
				default:
					break;
			}
		}

		/// <summary>
		/// Cases follow the designer item order Begin, Center, End.
		/// </summary>
		private void cb_legendAlignment_SelectedIndexChanged(object sender, EventArgs e) {
			switch (cb_legendAlignment.SelectedIndex) {
				case 0: {
						settings.LegendAlignment = Alignment.Begin;
						break;
					}
				case 1: {
						settings.LegendAlignment = Alignment.Center;
						break;
					}
				case 2: {
						settings.LegendAlignment = Alignment.End;
						break;
					}
				default:
					break;
			}
		}
		#endregion

		/// <summary>
		/// Stops at the last tab. Button states and the hint are updated by
		/// tc_BarChartWizard_SelectedIndexChanged, which fires on the index change.
		/// </summary>
		private void btn_Next_Click(object sender, EventArgs e) {
			int index = tc_BarChartWizard.SelectedIndex;
			if (index < tc_BarChartWizard.TabCount - 1) {
				tc_BarChartWizard.SelectedIndex = index + 1;
			}
		}

		private void btn_Prev_Click(object sender, EventArgs e) {
			int index = tc_BarChartWizard.SelectedIndex;
			if (index > 0) {
				tc_BarChartWizard.SelectedIndex = index - 1;
			}
		}

		/// <summary>
		/// Handles the Next and Previous buttons as well as clicks on tab headers. Example with six
		/// tabs: index 5 disables Next, index 0 disables Previous, and any other index enables
		/// both.
		/// </summary>
		private void tc_BarChartWizard_SelectedIndexChanged(object sender, EventArgs e) {
			TabControl tc = sender as TabControl;
			int index = tc.SelectedIndex;

			// Guards against tabs beyond the hint list, which would otherwise throw.
			if (guideLabels.Count > index) {
				label_guide.Text = guideLabels[index];
			}

			if (index == tc.TabCount - 1) {
				btn_Next.Enabled = false;
				btn_Prev.Enabled = true;
			}
			else if (index == 0) {
				btn_Next.Enabled = true;
				btn_Prev.Enabled = false;
			}
			else {
				btn_Next.Enabled = true;
				btn_Prev.Enabled = true;
			}
		}

		/// <summary>
		/// Mostly copies a value only when the user supplied one, so empty boxes, unselected combos
		/// and empty lists keep the chart's current value. Orientation, top-label angle, legend
		/// labels, legend columns and legend border are always written.
		/// </summary>
		private void readSettings() {
			#region Bar Type
			// The bar type from settings is written only while an item is selected in lv_barType.
			if (lv_barType.SelectedIndices.Count > 0) {
				int index = lv_barType.SelectedIndices[0];
				if (index > -1) {
					bChart.BarType = settings.BarType;
				}
			}

			((AxesChart)bChart).Horizontal = rb_Horizontal.Checked;
			#endregion

			#region Data
			// All data rows are handed to ChartWizardUtilities.parseNestedDoubleList together.
			if (lb_Data.Items.Count > 0) {
				bChart.Data = ChartWizardUtilities.parseNestedDoubleList(lb_Data.Items);
			}

			// Index 0 is "<New>", so only indices above 0 name an actual data source component.
			if (cb_DataDB.SelectedIndex > 0) {
				bChart.DataSource = cb_DataDB.SelectedItem;
			}

			if (cb_dataMembers.SelectedIndex > -1) {
				bChart.DataMember = cb_dataMembers.SelectedItem.ToString();
			}

			// Joins the checked field names with commas and no trailing comma, for example "Price"
			// and "Qty" become "Price,Qty". The same pattern is repeated for each field list
			// below.
			if (clb_dataFields.CheckedItems.Count > 0) {
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < clb_dataFields.CheckedItems.Count; i++) {
					sb.Append(clb_dataFields.CheckedItems[i]);
					if (i < clb_dataFields.CheckedItems.Count - 1) {
						sb.Append(',');
					}
				}

				bChart.DataFields = sb.ToString();
			}
			#endregion

			#region Axes
			#region X
			if (tb_XLabel.Text.Length > 0) {
				((AxesChart)bChart).XAxisSettings.TitleLabel = tb_XLabel.Text;
			}

			if (cb_XLabelsType.SelectedIndex > -1) {
				((AxesChart)bChart).XAxisSettings.LabelType = settings.XAxisLabelType;
			}

			// The min, max and interval boxes are read even when disabled, and they start with the
			// text "NaN". Double.Parse uses the current culture, and text that fails to parse is
			// ignored, leaving the chart's value unchanged.
			if (tb_XMinValue.Text.Length > 0) {
				try {
					double min = Double.Parse(tb_XMinValue.Text);
					((AxesChart)bChart).XAxisSettings.MinValue = min;
				}
				catch (Exception) { }
			}

			if (tb_XMaxValue.Text.Length > 0) {
				try {
					double max = Double.Parse(tb_XMaxValue.Text);
					((AxesChart)bChart).XAxisSettings.MaxValue = max;
				}
				catch (Exception) { }
			}

			if (tb_Interval.Text.Length > 0) {
				try {
					double delta = Double.Parse(tb_Interval.Text);
					((AxesChart)bChart).XAxisSettings.AxisDelta = delta;
				}
				catch (Exception) { }
			}

			if (lb_XLabels.Items.Count > 0) {
				((AxesChart)bChart).XLabels = ChartWizardUtilities.parseNestedStringList(lb_XLabels.Items);
			}

			if (clb_xLabelsFields.CheckedItems.Count > 0) {
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < clb_xLabelsFields.CheckedItems.Count; i++) {
					sb.Append(clb_xLabelsFields.CheckedItems[i]);
					if (i < clb_xLabelsFields.CheckedItems.Count - 1) {
						sb.Append(',');
					}
				}

				((AxesChart)bChart).XLabelsFields = sb.ToString();
			}
			#endregion

			#region Y
			// Y-axis values follow the same rules as the X axis above.
			if (tb_YLabel.Text.Length > 0) {
				((AxesChart)bChart).YAxisSettings.TitleLabel = tb_YLabel.Text;
			}

			if (cb_YLabelsType.SelectedIndex > -1) {
				((AxesChart)bChart).YAxisSettings.LabelType = settings.YAxisLabelType;
			}

			if (tb_YMinValue.Text.Length > 0) {
				try {
					double min = Double.Parse(tb_YMinValue.Text);
					((AxesChart)bChart).YAxisSettings.MinValue = min;
				}
				catch (Exception) { }
			}

			if (tb_YMaxValue.Text.Length > 0) {
				try {
					double max = Double.Parse(tb_YMaxValue.Text);
					((AxesChart)bChart).YAxisSettings.MaxValue = max;
				}
				catch (Exception) { }
			}

			if (tb_YInterval.Text.Length > 0) {
				try {
					double delta = Double.Parse(tb_YInterval.Text);
					((AxesChart)bChart).YAxisSettings.AxisDelta = delta;
				}
				catch (Exception) { }
			}

			if (lb_YLabels.Items.Count > 0) {
				((AxesChart)bChart).YLabels = ChartWizardUtilities.parseNestedStringList(lb_YLabels.Items);
			}

			if (clb_yLabelsFields.CheckedItems.Count > 0) {
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < clb_yLabelsFields.CheckedItems.Count; i++) {
					sb.Append(clb_yLabelsFields.CheckedItems[i]);
					if (i < clb_yLabelsFields.CheckedItems.Count - 1) {
						sb.Append(',');
					}
				}

				((AxesChart)bChart).YLabelsFields = sb.ToString();
			}
			#endregion
			#endregion

			#region Labels
			if (tb_ChartTitle.Text.Length > 0) {
				((Chart)bChart).TitleText = tb_ChartTitle.Text;
			}

			if (tb_ChartSubtitle.Text.Length > 0) {
				((Chart)bChart).SubTitleText = tb_ChartSubtitle.Text;
			}
			#region Inner
			// settings.InnerLabelType was set when the combo selection changed; the SelectedIndex
			// check ensures a type was actually chosen.
			if (cb_InnerLabelType.SelectedIndex > -1) {
				bChart.InnerLabelType = settings.InnerLabelType;
			}

			if (cb_InnerLabelAlignment.SelectedIndex > -1) {
				bChart.InnerLabelAlignment = settings.InnerLabelAlignment;
			}

			if (lb_InnerLabels.Items.Count > 0) {
				bChart.InnerLabels = ChartWizardUtilities.parseNestedStringList(lb_InnerLabels.Items);
			}

			if (clb_innerLabelsFields.CheckedItems.Count > 0) {
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < clb_innerLabelsFields.CheckedItems.Count; i++) {
					sb.Append(clb_innerLabelsFields.CheckedItems[i]);
					if (i < clb_innerLabelsFields.CheckedItems.Count - 1) {
						sb.Append(',');
					}
				}

				bChart.InnerLabelsFields = sb.ToString();
			}
			#endregion

			#region Top
			if (cb_tLabelsType.SelectedIndex > -1) {
				bChart.TopLabelType = settings.TopLabelType;
			}

			// Written unconditionally, including while the track bar is disabled for the Empty
			// type.
			bChart.TopLabelRotAngle = tb_topLabelRAngle.Value;

			if (lb_topLabels.Items.Count > 0) {
				bChart.TopLabels = ChartWizardUtilities.parseNestedStringList(lb_topLabels.Items);
			}

			if (clb_topLabelsFields.CheckedItems.Count > 0) {
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < clb_topLabelsFields.CheckedItems.Count; i++) {
					sb.Append(clb_topLabelsFields.CheckedItems[i]);
					if (i < clb_topLabelsFields.CheckedItems.Count - 1) {
						sb.Append(',');
					}
				}

				bChart.TopLabelsFields = sb.ToString();
			}
			#endregion
			#endregion

			#region Legend
			// Unlike the other text fields, an empty box writes an empty collection, clearing
			// earlier legend labels. The column count from the numeric box (range 1 to 10) is
			// always written.
			if (tb_legendLabels.Text.Length > 0) {
				((Chart)bChart).LegendLabels = ChartWizardUtilities.parseStringList(tb_legendLabels.Text);
			}
			else {
				((Chart)bChart).LegendLabels = new StringCollection();
			}

			((Chart)bChart).LegendColumns = (int)numeric_LegendCols.Value;

			if (cb_legendPos.SelectedIndex > -1) {
				((Chart)bChart).LegendPosition = settings.LegendPosition;
			}

			if (cb_legendAlignment.SelectedIndex > -1) {
				((Chart)bChart).LegendAlignment = settings.LegendAlignment;
			}

			// The check box chooses between a raised border and no border, and one of the two is
			// always written.
			if (cb_drawLegendBorder.Checked) {
				((Chart)bChart).LegendBorder = Border.Raised;
			}
			else {
				((Chart)bChart).LegendBorder = Border.None;
			}
			#endregion

			#region Theme
			// The theme is copied only while a theme item is selected.
			if (lv_theme.SelectedIndices.Count > 0) {
				((Chart)bChart).Theme = settings.Theme;
			}
			#endregion
		}

		/// <summary>
		/// Writes the current choices and notifies the designer without closing the form. Finish
		/// later writes them all again.
		/// </summary>
		private void btnApply_Click(object sender, EventArgs e) {
			readSettings();
			refreshChart();
		}

		private void cb_DataDB_SelectedIndexChanged(object sender, EventArgs e) {
			// Picking "<New>" starts the designer's add-data-source flow.
			if (cb_DataDB.SelectedIndex == 0) {
				CreateNewBindingSource();
			}
			else if (cb_DataDB.SelectedIndex > -1 && cb_DataDB.SelectedItem != null) {
				// An empty member name asks for the properties of the source's own items; these
				// become the member choices.
				string[] dataMembers = readDataMembers(this.BindingContext, cb_DataDB.SelectedItem, "");
				cb_dataMembers.BeginUpdate();
				cb_dataMembers.Text = "";
				// The member combo and all five field lists are emptied, because their entries
				// belonged to the previously chosen source.
				cb_dataMembers.Items.Clear();
				cb_dataMembers.SelectedItem = null;
				cb_dataMembers.Items.AddRange(dataMembers);
				cb_dataMembers.EndUpdate();

				clb_dataFields.BeginUpdate();
				clb_dataFields.Items.Clear();
				clb_dataFields.EndUpdate();

				clb_topLabelsFields.BeginUpdate();
				clb_topLabelsFields.Items.Clear();
				clb_topLabelsFields.EndUpdate();

				clb_innerLabelsFields.BeginUpdate();
				clb_innerLabelsFields.Items.Clear();
				clb_innerLabelsFields.EndUpdate();

				clb_xLabelsFields.BeginUpdate();
				clb_xLabelsFields.Items.Clear();
				clb_xLabelsFields.EndUpdate();

				clb_yLabelsFields.BeginUpdate();
				clb_yLabelsFields.Items.Clear();
				clb_yLabelsFields.EndUpdate();
			}
		}

		/// <summary>
		/// Needs a site. It opens the add-new-data-source dialog and adds only the first data
		/// source of the returned group to the designer. A cancelled dialog (null group) or an
		/// empty group does nothing.
		/// </summary>
		private void CreateNewBindingSource() {
			if (site != null) {
				IDesignerHost dHost = site.GetService(
					typeof(IDesignerHost)) as IDesignerHost;
				DataSourceProviderService dsProvider = site.GetService(
					typeof(DataSourceProviderService)) as DataSourceProviderService;

				DataSourceGroup group = dsProvider.InvokeAddNewDataSource(
					this,
					FormStartPosition.CenterScreen);

				if (group != null && group.DataSources.Count > 0) {
					object ds = dsProvider.AddDataSourceInstance(
						dHost, group.DataSources[0]);
					DataSet dataSet = ds as DataSet;
					// For a DataSet, one BindingSource per table is added. Other source types are
					// added to the designer but get no BindingSource here.
					if (dataSet != null) {
						foreach (DataTable dataTable in dataSet.Tables) {
							BindingSource bindingSource =
								new BindingSource(dataSet, dataTable.TableName);
							// Adding to the site container puts the BindingSource among the
							// components that readDataSources walks, so it shows up in cb_DataDB.
							site.Container.Add(bindingSource);
							dsProvider.NotifyDataSourceComponentAdded(bindingSource);
						}
					}
					// Rebuilding the list also clears the "<New>" selection, so the user then
					// picks the new source from the refreshed combo.
					readDataSources();
				}
			}
		}

		private void readDataSources() {
			// Rebuilds from scratch so that "<New>" stays at index 0 and repeated calls add no
			// duplicates.
			cb_DataDB.Items.Clear();
			cb_DataDB.Items.Add("<New>");
			if (site != null) {
				foreach (IComponent iCom in site.Container.Components) {
					// Components that are list sources or enumerable are added as objects. The
					// combo displays each one's ToString text, and readSettings assigns the object
					// itself as DataSource.
					if (iCom is IListSource || iCom is System.Collections.IEnumerable)
						cb_DataDB.Items.Add(iCom);
				}
			}
		}

		/// <summary>
		/// The BindingContext indexer returns the binding manager for the source, or for the source
		/// plus member path. GetItemProperties lists the properties of its items, and only their
		/// names are returned.
		/// </summary>
		private string[] readDataMembers(BindingContext context, object source, string dataMember) {
			List<string> results = new List<string>();
			PropertyDescriptorCollection propertyCollection;

			// The empty string stands for "no member", selecting the source's own item list.
			if (dataMember == "") {
				propertyCollection = context[source].GetItemProperties();
			}
			else {
				propertyCollection = context[source, dataMember].GetItemProperties();
			}
			for (int i = 0; i < propertyCollection.Count; i++) {
				results.Add(propertyCollection[i].Name);
			}

			return results.ToArray();
		}

		/// <summary>
		/// Reads the item properties under the chosen member and fills all five field lists with
		/// the same names. This lets the data and each label kind pick their columns from one
		/// member.
		/// </summary>
		private void cb_dataMembers_SelectedIndexChanged(object sender, EventArgs e) {
			if (cb_dataMembers.SelectedItem == null)
				return;
			string dataMembers = cb_dataMembers.SelectedItem.ToString();
			object ds = cb_DataDB.SelectedItem;
			// With no data source selected, the field lists are left as they are.
			if (ds != null) {
				string[] fields = readDataMembers(this.BindingContext, ds, dataMembers);

				clb_dataFields.BeginUpdate();
				clb_dataFields.Text = "";
				clb_dataFields.Items.Clear();
				clb_dataFields.Items.AddRange(fields);
				clb_dataFields.EndUpdate();

				clb_topLabelsFields.BeginUpdate();
				clb_topLabelsFields.Text = "";
				clb_topLabelsFields.Items.Clear();
				clb_topLabelsFields.Items.AddRange(fields);
				clb_topLabelsFields.EndUpdate();

				clb_innerLabelsFields.BeginUpdate();
				clb_innerLabelsFields.Text = "";
				clb_innerLabelsFields.Items.Clear();
				clb_innerLabelsFields.Items.AddRange(fields);
				clb_innerLabelsFields.EndUpdate();

				clb_xLabelsFields.BeginUpdate();
				clb_xLabelsFields.Text = "";
				clb_xLabelsFields.Items.Clear();
				clb_xLabelsFields.Items.AddRange(fields);
				clb_xLabelsFields.EndUpdate();

				clb_yLabelsFields.BeginUpdate();
				clb_yLabelsFields.Text = "";
				clb_yLabelsFields.Items.Clear();
				clb_yLabelsFields.Items.AddRange(fields);
				clb_yLabelsFields.EndUpdate();
			}
		}

		/// <summary>
		/// The three items map in designer order to Forest, Gold and Sky. When the selection is
		/// cleared (no indices), the field is set to Night, but readSettings copies Theme only
		/// while an item is selected.
		/// </summary>
		private void lv_theme_SelectedIndexChanged(object sender, EventArgs e) {
			int selected = -1;
			if (lv_theme.SelectedIndices.Count > 0) {
				selected = lv_theme.SelectedIndices[0];
			}

			switch (selected) {
				case 0: {
						settings.Theme = Theme.Forest;
						break;
					}
				case 1: {
						settings.Theme = Theme.Gold;
						break;
					}
				case 2: {
						settings.Theme = Theme.Sky;
						break;
					}
				default: {
						settings.Theme = Theme.Night;
						break;
					}
			}
		}

		/// <summary>
		/// Mirrors the X-label up button: the row moves up one place and is reselected by value.
		/// </summary>
		private void button_YLabelsUp_Click(object sender, EventArgs e) {
			int index = lb_YLabels.SelectedIndex;
			if (index > 0) {
				object b = lb_YLabels.SelectedItem;
				lb_YLabels.Items.RemoveAt(index);
				lb_YLabels.Items.Insert(index - 1, b);
				lb_YLabels.SelectedItem = b;
			}
		}

		/// <summary>
		/// An empty text box adds the sample row "label1, label2, label3". The selection is cleared
		/// so the next Enter appends.
		/// </summary>
		private void button_YLabelsAdd_Click(object sender, EventArgs e) {
			if (tb_YLabels.Text.Length > 0) {
				lb_YLabels.Items.Add(tb_YLabels.Text);
				tb_YLabels.Text = "";
			}
			else {
				lb_YLabels.Items.Add("label1, label2, label3");
			}
			lb_YLabels.SelectedIndex = -1;
		}

		/// <summary>
		/// Same selection rules as the X-label remove: the following row takes the index, or the
		/// previous row when the last is removed, or -1 when the list becomes empty.
		/// </summary>
		private void button_YLabelsRemove_Click(object sender, EventArgs e) {
			int index = lb_YLabels.SelectedIndex;
			if (index > -1 && index < lb_YLabels.Items.Count) {
				lb_YLabels.Items.RemoveAt(index);
				tb_YLabels.Text = "";

				if (index == 0 && lb_YLabels.Items.Count > 0) {
					lb_YLabels.SelectedIndex = 0;
					return;
				}

				if (index == lb_YLabels.Items.Count) {
					lb_YLabels.SelectedIndex = index - 1;
				}
				else {
					lb_YLabels.SelectedIndex = index;
				}
			}
		}

		/// <summary>
		/// Lets only rows 0 to Count-2 move down, and reselects the moved row by value.
		/// </summary>
		private void button_YLabelsDown_Click(object sender, EventArgs e) {
			int index = lb_YLabels.SelectedIndex;
			if (index < lb_YLabels.Items.Count - 1 && index > -1) {
				object b = lb_YLabels.SelectedItem;
				lb_YLabels.Items.RemoveAt(index);
				lb_YLabels.Items.Insert(index + 1, b);
				lb_YLabels.SelectedItem = b;
			}
		}

		private void lb_YLabels_SelectedIndexChanged(object sender, EventArgs e) {
			int index = lb_YLabels.SelectedIndex;
			if (index > -1) {
				tb_YLabels.Text = lb_YLabels.SelectedItem.ToString();
			}
		}

		/// <summary>
		/// Enter appends when nothing is selected, otherwise it overwrites the selected row and
		/// deselects it. The text box is cleared afterwards.
		/// </summary>
		private void tb_YLabels_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyData == Keys.Return) {
				TextBox tb = sender as TextBox;
				if (lb_YLabels.SelectedIndex < 0) {
					lb_YLabels.Items.Add(tb.Text);
				}
				else {
					lb_YLabels.Items[lb_YLabels.SelectedIndex] = tb_YLabels.Text;
					lb_YLabels.SelectedIndex = -1;
				}
				tb.Text = "";
			}
		}

		/// <summary>
		/// The button's DialogResult is OK, so ShowDialog in ShowWizard returns OK and readSettings
		/// and refreshChart run after the form closes.
		/// </summary>
		private void btn_finish_Click(object sender, EventArgs e) {
			Close();
		}
	}
}
