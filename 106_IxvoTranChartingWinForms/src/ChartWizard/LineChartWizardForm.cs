/*
 * Runs a modal design-time wizard that gathers line chart settings on five tab pages and copies
 * them onto a LineChart. The constructor fills the data source combo from the designer site's
 * container and loads the step captions. While the user works, event handlers write the enum
 * choices into the shared config object and enable or disable control groups to match the chosen
 * label types. ShowWizard stores the target chart and shows the dialog; on an OK result it calls
 * SetLineChartWizardData and then NotifyChart. Finish runs the same pair without closing, so it
 * needs ShowWizard to have assigned chart first.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Collections;

namespace IxvoTran.Charting.WinForms.ChartWizard
{
	public partial class LineChartWizardForm : Form
	{
		/// <summary>
		/// Step captions shown in lblStep, indexed by the selected tab index; filled by
		/// SetConfigData.
		/// </summary>
		List<string> steps;
		/// <summary>
		/// Target of the wizard, assigned only in ShowWizard and dereferenced by
		/// SetLineChartWizardData.
		/// </summary>
		LineChart chart;
		/// <summary>
		/// Holds enum choices made through the combos and the line style list until they are
		/// applied; each is copied to the chart only when its control has a selection.
		/// </summary>
		Configuration config;

		/// <summary>
		/// Designer site the wizard was opened from; when null, the data source combo holds only
		/// its placeholder entry and adding a data source does nothing.
		/// </summary>
		ISite site;

		public LineChartWizardForm(ISite cSite)
		{
			// Must run first, because DesignerDataSource and the step label below touch controls
			// created here.
			InitializeComponent();

			site = cSite;
			config = new Configuration();
			// Leaves "Add new data source..." at index 0, which the selection handler and
			// SetLineChartWizardData treat as a placeholder.
			DesignerDataSource();
			SetConfigData();
			// Shows the caption for the first tab, which is selected at start.
			if (steps.Count > 0)
			{
				lblStep.Text = this.steps[0];
			}
		}

		/// <summary>
		/// The Close button carries DialogResult.OK, so closing through it also counts as OK and
		/// applies the settings; closing the window any other way applies nothing here.
		/// </summary>
		public void ShowWizard(LineChart chart)
		{
			this.chart = chart;
			if (ShowDialog() == DialogResult.OK)
			{
				SetLineChartWizardData();
				NotifyChart();
			}
		}

		/// <summary>
		/// Tells the designer's IComponentChangeService that the chart changed, with no member, old
		/// or new value, so the designer sees the component as modified; it does nothing when there
		/// is no chart, site or service.
		/// </summary>
		void NotifyChart()
		{
			if (this.chart != null)
			{
				if (this.chart.Site != null)
				{
					IComponentChangeService srv = this.chart.Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as IComponentChangeService;
					if (srv != null)
					{
						srv.OnComponentChanged(this.chart, null, null, null);
					}
				}
			}
		}

		/// <summary>
		/// Builds six captions from resources; entry i is the caption for tab i.
		/// </summary>
		void SetConfigData()
		{
			steps = new List<string>();
			steps.Add(Charting.WinForms.ChartWizard.Properties.Resources.LineWizardStep1);
			steps.Add(Charting.WinForms.ChartWizard.Properties.Resources.LineWizardStep2);
			steps.Add(Charting.WinForms.ChartWizard.Properties.Resources.LineWizardStep3);
			steps.Add(Charting.WinForms.ChartWizard.Properties.Resources.LineWizardStep4);
			steps.Add(Charting.WinForms.ChartWizard.Properties.Resources.LineWizardStep5);
			steps.Add(Charting.WinForms.ChartWizard.Properties.Resources.LineWizardStep6);
		}

		/// <summary>
		/// Maps the X label type combo, in the order Automatic, Fixed, Manual, Scrolling, to
		/// config.XAxisLabelType, and enables the manual label group only for Manual.
		/// </summary>
		private void cmbLabelType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The min, max and delta controls start disabled; the first choice of any label type
			// enables them, and this handler never disables them again.
			if (!tbxXAxisMin.Enabled)
			{
				EnableXAxisSettings(true);
			}

			switch (cmbLabelType.SelectedIndex)
			{
				case 0:
					{
						config.XAxisLabelType = AxisLabelType.Automatic;
						// categoryCheckBoxList stands in for the whole manual group, because
						// EnableManual always toggles every control in it together.
						if (categoryCheckBoxList.Enabled)
						{
							EnableManual(false);
						}
						break;
					}
				case 1:
					{
						config.XAxisLabelType = AxisLabelType.Fixed;
						if (categoryCheckBoxList.Enabled)
						{
							EnableManual(false);
						}
						break;
					}

				case 2:
					{
						config.XAxisLabelType = AxisLabelType.Manual;
						if (!categoryCheckBoxList.Enabled)
						{
							EnableManual(true);
						}
						break;
					}

				case 3:
					{
						config.XAxisLabelType = AxisLabelType.Scrolling;
						if (categoryCheckBoxList.Enabled)
						{
							EnableManual(false);
						}
						break;
					}
			}
		}

		/// <summary>
		/// Switches all X axis manual label controls as one group: label, text box, list, the move,
		/// add and remove buttons, and the field list.
		/// </summary>
		void EnableManual(bool state)
		{
			lblCategoryNames.Enabled = state;
			tbxCategory.Enabled = state;
			listBox2.Enabled = state;
			triangleForwardButton.Enabled = state;
			addButton.Enabled = state;
			remButton.Enabled = state;
			triangleBackButton.Enabled = state;
			lblXLabelFields.Enabled = state;
			categoryCheckBoxList.Enabled = state;
		}

		/// <summary>
		/// Switches the X axis min, max and delta labels and text boxes together.
		/// </summary>
		void EnableXAxisSettings(bool state)
		{
			lblXAxisMin.Enabled = state;
			tbxXAxisMin.Enabled = state;
			lblXAxisMax.Enabled = state;
			tbxXAxisMax.Enabled = state;
			lblXAxisDelta.Enabled = state;
			tbxXAxisDelta.Enabled = state;
		}

		/// <summary>
		/// On Enter, appends the text when no item is selected, otherwise replaces the selected
		/// item and clears the selection so the next Enter appends. For example, with [A, B] and B
		/// selected and edited to C, Enter gives [A, C] with nothing selected and an empty box.
		/// </summary>
		private void tbxCategory_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Return)
			{
				TextBox box = sender as TextBox;
				if (listBox2.SelectedIndex < 0)
				{
					listBox2.Items.Add(box.Text);
				}
				else
				{
					listBox2.Items[listBox2.SelectedIndex] = tbxCategory.Text;
					listBox2.SelectedIndex = -1;
				}
				box.Text = "";
			}
		}

		/// <summary>
		/// Copies the selected label into the text box so that it can be edited and written back
		/// with Enter.
		/// </summary>
		private void listBox2_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listBox2.SelectedIndex > -1)
			{
				tbxCategory.Text = listBox2.SelectedItem.ToString();
			}
		}

		/// <summary>
		/// Moves the selected label one place toward the top; the first item, or no selection,
		/// leaves the list unchanged.
		/// </summary>
		private void triangleForwardButton_Click(object sender, EventArgs e)
		{
			int index = listBox2.SelectedIndex;
			if (index > 0)
			{
				object item = listBox2.SelectedItem;
				listBox2.Items.RemoveAt(index);
				listBox2.Items.Insert(index - 1, item);
				listBox2.SelectedItem = item;
			}

		}

		/// <summary>
		/// Moves the selected label one place toward the end; the last item stays where it is.
		/// </summary>
		private void triangleBackButton_Click(object sender, EventArgs e)
		{
			int index = listBox2.SelectedIndex;
			if (index >= 0)
			{
				if (index < listBox2.Items.Count - 1)
				{
					object item = listBox2.SelectedItem;
					listBox2.Items.RemoveAt(index);
					listBox2.Items.Insert(index + 1, item);
					listBox2.SelectedItem = item;
				}
			}
		}

		/// <summary>
		/// Adds the typed text, or the NewCategoryName resource when the box is empty, and clears
		/// the selection so a later Enter appends rather than overwrites.
		/// </summary>
		private void addButton_Click(object sender, EventArgs e)
		{
			if (tbxCategory.Text.Length > 0)
			{
				listBox2.Items.Add(tbxCategory.Text);
				tbxCategory.Text = "";
			}
			else
			{
				listBox2.Items.Add(Charting.WinForms.ChartWizard.Properties.Resources.NewCategoryName);
			}
			listBox2.SelectedIndex = -1;
		}

		/// <summary>
		/// Removes the selected label, then selects a neighbour: from [A, B, C], removing index 1
		/// selects index 1 (C), and removing index 2 selects index 1 (B). Selecting a neighbour
		/// fires listBox2_SelectedIndexChanged, which refills the text box that was just cleared.
		/// </summary>
		private void remButton_Click(object sender, EventArgs e)
		{
			int index = listBox2.SelectedIndex;
			if (index > -1)
			{
				if (index < listBox2.Items.Count)
				{
					listBox2.Items.RemoveAt(index);
					tbxCategory.Text = "";
					// Removing the first item selects the new first item, if any is left.
					if (index == 0)
					{
						if (listBox2.Items.Count > 0)
						{
							listBox2.SelectedIndex = 0;
						}
					}
					else
					{
						// The removed item was last, so the selection moves to the new last item.
						if (index == listBox2.Items.Count)
						{
							listBox2.SelectedIndex = index - 1;
							return;
						}
						listBox2.SelectedIndex = index;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Maps the picked style (items Solid, Dashed, DashedSolid, Cubic, Smooth) together with
		/// the Fill check box to a LineTypes value; Dashed ignores Fill.
		/// </summary>
		private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The ListView can raise this event while nothing is selected, for example between
			// deselecting one item and selecting another.
			if (listBox1.SelectedIndices.Count < 1) return;
			switch (listBox1.SelectedIndices[0])
			{
				case 0:
					if (checkBox1.Checked)
					{
						config.LineType = LineTypes.Lined;
					}
					else
					{
						config.LineType = LineTypes.Straight;
					}
					break;
				case 1:
					config.LineType = LineTypes.Dashed;
					break;
				case 2:
					if (checkBox1.Checked)
					{
						config.LineType = LineTypes.Dashed | LineTypes.Lined;
					}
					else
					{
						config.LineType = LineTypes.Dashed | LineTypes.Straight;
					}
					break;
				case 3:
					if (checkBox1.Checked)
					{
						config.LineType = LineTypes.Cubic;
					}
					else
					{
						config.LineType = LineTypes.Interpolated;
					}
					break;
				case 4:
					if (checkBox1.Checked)
					{
						config.LineType = LineTypes.Smooth;
					}
					else
					{
						config.LineType = LineTypes.Spline;
					}
					break;
			}
		}

		/// <summary>
		/// Swaps the style images to the filled or unfilled set and converts the current LineType
		/// to its counterpart: Interpolated to Cubic, Straight to Lined with any Dashed flag kept,
		/// Spline to Smooth, and back again when unchecked.
		/// </summary>
		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			if (checkBox1.Checked)
			{
				listBox1.LargeImageList = imageList2;
				// Flags are tested with bitwise AND because the value can combine Dashed with
				// another flag; each test sees the value left by the tests before it.
				if ((config.LineType & LineTypes.Interpolated) > 0)
				{
					config.LineType = LineTypes.Cubic;
				}

				// For example, Dashed | Straight becomes Dashed | Lined, while plain Straight
				// becomes Lined.
				if ((config.LineType & LineTypes.Straight) > 0)
				{
					if ((config.LineType & LineTypes.Dashed) > 0)
					{
						config.LineType = LineTypes.Dashed | LineTypes.Lined;
					}
					else
					{
						config.LineType = LineTypes.Lined;
					}
				}

				if ((config.LineType & LineTypes.Spline) > 0)
				{
					config.LineType = LineTypes.Smooth;
				}

			}
			else
			{
				listBox1.LargeImageList = imageList1;
				if ((config.LineType & LineTypes.Cubic) > 0)
				{
					config.LineType = LineTypes.Interpolated;
				}

				if ((config.LineType & LineTypes.Lined) > 0)
				{
					if ((config.LineType & LineTypes.Dashed) > 0)
					{
						config.LineType = LineTypes.Dashed | LineTypes.Straight;
					}
					else
					{
						config.LineType = LineTypes.Straight;
					}
				}

				if ((config.LineType & LineTypes.Smooth) > 0)
				{
					config.LineType = LineTypes.Spline;
				}
			}
		}

		/// <summary>
		/// The Y axis counterpart of cmbLabelType_SelectedIndexChanged, with the same item order,
		/// writing config.YAxisLabelType and toggling the Y manual label group.
		/// </summary>
		private void cmblYAxisLabelType_SelectedIndexChanged_1(object sender, EventArgs e)
		{
			if (!tbxYAxisMin.Enabled)
				EnableYAxisSettings(true);
			switch (cmblYAxisLabelType.SelectedIndex)
			{
				case 0:
					config.YAxisLabelType = AxisLabelType.Automatic;
					if (categoryCheckBoxList2.Enabled)
						EnableManualYAxis(false);
					break;
				case 1:
					config.YAxisLabelType = AxisLabelType.Fixed;
					if (categoryCheckBoxList2.Enabled)
						EnableManualYAxis(false);
					break;
				case 2:
					config.YAxisLabelType = AxisLabelType.Manual;
					if (!categoryCheckBoxList2.Enabled)
						EnableManualYAxis(true);
					break;
				case 3:
					config.YAxisLabelType = AxisLabelType.Scrolling;
					if (categoryCheckBoxList2.Enabled)
						EnableManualYAxis(false);
					break;
			}
		}

		/// <summary>
		/// Switches all Y axis manual label controls together; categoryCheckBoxList2 is the one the
		/// handler checks to read the group's state.
		/// </summary>
		void EnableManualYAxis(bool state)
		{
			lblYLabels.Enabled = state;
			tbxYLabel.Enabled = state;
			listBox4.Enabled = state;
			btnUp.Enabled = state;
			btnAddYAxisLabel.Enabled = state;
			btnRemoveYAxisLabel.Enabled = state;
			btnDown.Enabled = state;
			lblYLabelFields.Enabled = state;
			categoryCheckBoxList2.Enabled = state;
		}

		/// <summary>
		/// Switches the Y axis min, max and delta labels and text boxes together.
		/// </summary>
		void EnableYAxisSettings(bool state)
		{
			lblMinValue.Enabled = state;
			tbxYAxisMin.Enabled = state;
			lblMaxValue.Enabled = state;
			tbxYAxisMax.Enabled = state;
			lblYAxisDelta.Enabled = state;
			tbxYDelta.Enabled = state;
		}

		/// <summary>
		/// Enter either overwrites the selected X value and clears the selection, or appends the
		/// text when nothing is selected; the text box is cleared in both cases.
		/// </summary>
		private void tbxXValue_KeyDown(object sender, KeyEventArgs e)
		{
			Keys key = e.KeyData;
			if (key != Keys.Return) return;

			if (listBoxXValues.SelectedIndex > -1)
			{
				listBoxXValues.Items[listBoxXValues.SelectedIndex] = tbxXValue.Text;
				listBoxXValues.SelectedIndex = -1;
			}
			else
			{
				listBoxXValues.Items.Add(tbxXValue.Text);
			}
			tbxXValue.Text = "";
		}

		private void listBoxXValues_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listBoxXValues.SelectedIndex > -1)
			{
				tbxXValue.Text = listBoxXValues.SelectedItem.ToString();
			}
		}

		/// <summary>
		/// Moves the selected X value down one place and keeps it selected by its new index.
		/// </summary>
		private void btnXValueDown_Click(object sender, EventArgs e)
		{
			int index = listBoxXValues.SelectedIndex;
			if (index > -1)
			{
				if (index < listBoxXValues.Items.Count - 1)
				{
					object item = listBoxXValues.SelectedItem;
					listBoxXValues.Items.RemoveAt(index);
					listBoxXValues.Items.Insert(index + 1, item);
					listBoxXValues.SelectedIndex = index + 1;
				}
			}
		}

		/// <summary>
		/// Moves the selected X value up one place; index 0 or no selection does nothing.
		/// </summary>
		private void btnXValueUp_Click(object sender, EventArgs e)
		{
			int index = listBoxXValues.SelectedIndex;
			if (index > 0)
			{
				object item = listBoxXValues.SelectedItem;
				listBoxXValues.Items.RemoveAt(index);
				listBoxXValues.Items.Insert(index - 1, item);
				listBoxXValues.SelectedIndex = index - 1;
			}
		}

		/// <summary>
		/// Adds the typed value, or the NewValueName resource when the box is empty.
		/// </summary>
		private void btnXValueAdd_Click(object sender, EventArgs e)
		{
			if (tbxXValue.Text.Length > 0)
			{
				listBoxXValues.Items.Add(tbxXValue.Text);
				tbxXValue.Text = "";
			}
			else
			{
				listBoxXValues.Items.Add(Charting.WinForms.ChartWizard.Properties.Resources.NewValueName);
			}
			listBoxXValues.SelectedIndex = -1;
		}

		/// <summary>
		/// After removing an item, the selection stays on the same index (the next item) or falls
		/// back to the new last item; an emptied list keeps no selection.
		/// </summary>
		private void btnXValueRemove_Click(object sender, EventArgs e)
		{
			int index = listBoxXValues.SelectedIndex;
			if (index > -1 && index < listBoxXValues.Items.Count)
			{
				listBoxXValues.Items.RemoveAt(index);
				tbxXValue.Text = "";
				if (index < listBoxXValues.Items.Count)
				{
					listBoxXValues.SelectedIndex = index;
					return;
				}
				if (listBoxXValues.Items.Count > 0)
				{
					listBoxXValues.SelectedIndex = listBoxXValues.Items.Count - 1;
				}
			}
		}

		/// <summary>
		/// Custom enables the manual chart label group; Data and Scrolling disable it.
		/// </summary>
		private void cmbChartLabelType_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch (cmbChartLabelType.SelectedIndex)
			{
				case 0:
					config.LabelType = LabelType.Custom;
					EnableLabels(true);
					break;
				case 1:
					config.LabelType = LabelType.Data;
					EnableLabels(false);
					break;
				case 2:
					config.LabelType = LabelType.Scrolling;
					EnableLabels(false);
					break;
			}
		}

		void EnableLabels(bool state)
		{
			lblLabels.Enabled = state;
			tbxLabel.Enabled = state;
			listBoxLabels.Enabled = state;
			btnLabelUp.Enabled = state;
			btnLabelAdd.Enabled = state;
			btnLabelRemove.Enabled = state;
			btnLabelDown.Enabled = state;
			lblLabelFields.Enabled = state;
			checkListBoxLabelFields.Enabled = state;
		}

		/// <summary>
		/// The combo lists Center, Far, Near, so the indexes map to StringAlignment in that order
		/// and not in the enum's own order.
		/// </summary>
		private void cmbLabelAlignment_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch (cmbLabelAlignment.SelectedIndex)
			{
				case 0:
					config.LabelAlignment = StringAlignment.Center;
					break;
				case 1:
					config.LabelAlignment = StringAlignment.Far;
					break;
				case 2:
					config.LabelAlignment = StringAlignment.Near;
					break;
			}
		}

		/// <summary>
		/// Same Enter rule as the other list editors: replace the selected label or append a new
		/// one.
		/// </summary>
		private void tbxLabel_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData != Keys.Return) return;

			if (listBoxLabels.SelectedIndex < 0)
			{
				listBoxLabels.Items.Add(tbxLabel.Text);
			}
			else
			{
				listBoxLabels.Items[listBoxLabels.SelectedIndex] = tbxLabel.Text;
				listBoxLabels.SelectedIndex = -1;
			}
			tbxLabel.Text = "";
		}

		private void listBoxLabels_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listBoxLabels.SelectedIndex > -1)
			{
				tbxLabel.Text = listBoxLabels.SelectedItem.ToString();
			}
		}

		/// <summary>
		/// Moves the selected chart label up one place, keeping it selected by index.
		/// </summary>
		private void btnLabelUp_Click(object sender, EventArgs e)
		{
			int index = listBoxLabels.SelectedIndex;
			if (index > 0)
			{
				object item = listBoxLabels.SelectedItem;
				listBoxLabels.Items.RemoveAt(index);
				listBoxLabels.Items.Insert(index - 1, item);
				listBoxLabels.SelectedIndex = index - 1;
			}
		}

		/// <summary>
		/// Moves the selected chart label down one place; the last item stays.
		/// </summary>
		private void btnLabelDown_Click(object sender, EventArgs e)
		{
			int index = listBoxLabels.SelectedIndex;
			if (index > -1)
			{
				if (index < listBoxLabels.Items.Count - 1)
				{
					object item = listBoxLabels.SelectedItem;
					listBoxLabels.Items.RemoveAt(index);
					listBoxLabels.Items.Insert(index + 1, item);
					listBoxLabels.SelectedIndex = index + 1;
				}
			}
		}

		/// <summary>
		/// An empty box adds the NewCategoryName resource text.
		/// </summary>
		private void btnLabelAdd_Click(object sender, EventArgs e)
		{
			if (tbxLabel.Text.Length > 0)
			{
				listBoxLabels.Items.Add(tbxLabel.Text);
				tbxLabel.Text = "";
			}
			else
			{
				listBoxLabels.Items.Add(Charting.WinForms.ChartWizard.Properties.Resources.NewCategoryName);
			}
			listBoxLabels.SelectedIndex = -1;
		}

		/// <summary>
		/// The text box is cleared only when the list ends up empty; otherwise selecting the
		/// neighbour refills it.
		/// </summary>
		private void btnLabelRemove_Click(object sender, EventArgs e)
		{
			int index = listBoxLabels.SelectedIndex;
			if (index > -1 && index < listBoxLabels.Items.Count)
			{
				listBoxLabels.Items.RemoveAt(index);
				if (index < listBoxLabels.Items.Count)
				{
					listBoxLabels.SelectedIndex = index;
				}
				else if (listBoxLabels.Items.Count > 0)
				{
					listBoxLabels.SelectedIndex = listBoxLabels.Items.Count - 1;
				}
			}
			if (listBoxLabels.Items.Count == 0)
			{
				tbxLabel.Text = "";
			}
		}

		/// <summary>
		/// Index order follows the combo items Top, Bottom, Left, Right.
		/// </summary>
		private void cmbLegendPosition_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch (cmbLegendPosition.SelectedIndex)
			{
				case 0:
					config.LegendPosition = Position.Top;
					break;
				case 1:
					config.LegendPosition = Position.Bottom;
					break;
				case 2:
					config.LegendPosition = Position.Left;
					break;
				case 3:
					config.LegendPosition = Position.Right;
					break;
			}
		}

		/// <summary>
		/// Index order follows the combo items Near, Center, Far, which differs from the label
		/// alignment combo.
		/// </summary>
		private void cmbLegendAlignment_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch (cmbLegendAlignment.SelectedIndex)
			{
				case 0:
					config.LegendAlignment = Alignment.Near;
					break;
				case 1:
					config.LegendAlignment = Alignment.Center;
					break;
				case 2:
					config.LegendAlignment = Alignment.Far;
					break;
			}
		}

		/// <summary>
		/// Only changes the tab; tabControl1_SelectedIndexChanged then updates the caption and the
		/// Back and Next buttons.
		/// </summary>
		private void btnNext_Click(object sender, EventArgs e)
		{
			int index = tabControl1.SelectedIndex;
			if (index < tabControl1.TabCount - 1)
			{
				tabControl1.SelectedIndex = index + 1;
			}
		}

		private void btnBack_Click(object sender, EventArgs e)
		{
			int index = tabControl1.SelectedIndex;
			if (index > 0)
			{
				tabControl1.SelectedIndex = index - 1;
			}
		}

		/// <summary>
		/// Runs for Next, Back and direct tab clicks alike, so the button states always match the
		/// current tab: Back is off on the first tab and Next is off on the last (index 4 of the
		/// five tabs).
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			TabControl tabControl = sender as TabControl;
			int index = tabControl.SelectedIndex;
			if (index < steps.Count)
			{
				lblStep.Text = steps[index];
			}

			if (index == tabControl.TabCount - 1)
			{
				btnNext.Enabled = false;
				btnBack.Enabled = true;
			}
			else if (index == 0)
			{
				btnNext.Enabled = true;
				btnBack.Enabled = false;
			}
			else
			{
				btnNext.Enabled = true;
				btnBack.Enabled = true;
			}
		}

		/// <summary>
		/// Copies the wizard state to chart, writing a property only when its control has input:
		/// empty text, no selection or an empty list leaves the chart's value unchanged. Curve,
		/// LegendLabels, LegendColumns and LegendBorder are always written.
		/// </summary>
		void SetLineChartWizardData()
		{
			// config.LineType is applied only after a style item has been picked, since only that
			// choice or the Fill box set it.
			if (listBox1.SelectedIndices.Count > 0)
			{
				int index = listBox1.SelectedIndices[0];
				if (index > -1)
				{
					chart.LineType = config.LineType;
				}
			}

			chart.Curve = checkBox2.Checked;

			if (listBoxXValues.Items.Count > 0)
			{
				chart.XData = DataHelper.ToDoubleCollection(listBoxXValues.Items);
			}
			// Index 0 is the "Add new data source..." placeholder, so only real components are
			// assigned.
			if (cmbDataSource.SelectedIndex > 0)
			{
				chart.DataSource = cmbDataSource.SelectedItem;
			}
			if (cmbDataMember.SelectedIndex > -1)
			{
				chart.DataMember = cmbDataMember.SelectedItem.ToString();
			}

			// Joins the checked field names with commas and no spaces, for example "Year" and
			// "Sales" become "Year,Sales"; the same rule is used for every field list below.
			if (checkListBoxXDataFields.CheckedItems.Count > 0)
			{
				StringBuilder fields = new StringBuilder();
				for (int i = 0; i < checkListBoxXDataFields.CheckedItems.Count; i++)
				{
					fields.Append(checkListBoxXDataFields.CheckedItems[i]);
					if (i < checkListBoxXDataFields.CheckedItems.Count - 1)
						fields.Append(',');
				}
				chart.XDataFields = fields.ToString();
			}

			if (listBoxYValues.Items.Count > 0)
			{
				chart.YData = DataHelper.ToDoubleCollection(listBoxYValues.Items);
			}

			if (checkListBoxYAxisFields.CheckedItems.Count > 0)
			{
				StringBuilder fields = new StringBuilder();
				for (int i = 0; i < checkListBoxYAxisFields.CheckedItems.Count; i++)
				{
					fields.Append(checkListBoxYAxisFields.CheckedItems[i]);
					if (i < checkListBoxYAxisFields.CheckedItems.Count - 1)
						fields.Append(',');
				}
				chart.YDataFields = fields.ToString();
			}

			if (tbxXAxisLabel.Text.Length > 0)
			{
				chart.XAxisSettings.TitleLabel = tbxXAxisLabel.Text;
			}
			if (cmbLabelType.SelectedIndex > -1)
			{
				chart.XAxisSettings.LabelType = config.XAxisLabelType;
			}
			// The text boxes start as "0", so unless the user clears them the minimum, maximum and
			// delta are written as 0. Text that double.Parse rejects under the current culture
			// leaves the old value in place.
			if (tbxXAxisMin.Text.Length > 0)
			{
				try
				{
					chart.XAxisSettings.MinValue = double.Parse(tbxXAxisMin.Text);
				}
				catch (Exception)
				{
				}
			}
			if (tbxXAxisMax.Text.Length > 0)
			{
				try
				{
					chart.XAxisSettings.MaxValue = double.Parse(tbxXAxisMax.Text);
				}
				catch (Exception)
				{
				}
			}
			if (tbxXAxisDelta.Text.Length > 0)
			{
				try
				{
					chart.XAxisSettings.AxisDelta = double.Parse(tbxXAxisDelta.Text);
				}
				catch (Exception)
				{
				}
			}
			// Manual X labels are written only when the list has entries, so an emptied list keeps
			// the chart's existing labels.
			if (listBox2.Items.Count > 0)
			{
				chart.XLabels = DataHelper.ToStringCollection(listBox2.Items);
			}
			if (categoryCheckBoxList.CheckedItems.Count > 0)
			{
				StringBuilder fields = new StringBuilder();
				for (int i = 0; i < categoryCheckBoxList.CheckedItems.Count; i++)
				{
					fields.Append(categoryCheckBoxList.CheckedItems[i]);
					if (i < categoryCheckBoxList.CheckedItems.Count - 1)
						fields.Append(',');
				}
				chart.XLabelsFields = fields.ToString();
			}

			if (tbxYAxisLabel.Text.Length > 0)
			{
				chart.YAxisSettings.TitleLabel = tbxYAxisLabel.Text;
			}
			if (cmblYAxisLabelType.SelectedIndex > -1)
			{
				chart.YAxisSettings.LabelType = config.YAxisLabelType;
			}
			if (tbxYAxisMin.Text.Length > 0)
			{
				try
				{
					chart.YAxisSettings.MinValue = double.Parse(tbxYAxisMin.Text);
				}
				catch (Exception)
				{
				}
			}
			if (tbxYAxisMax.Text.Length > 0)
			{
				try
				{
					chart.YAxisSettings.MaxValue = double.Parse(tbxYAxisMax.Text);
				}
				catch (Exception)
				{
				}
			}
			if (tbxYDelta.Text.Length > 0)
			{
				try
				{
					chart.YAxisSettings.AxisDelta = double.Parse(tbxYDelta.Text);
				}
				catch (Exception)
				{
				}
			}
			if (listBox4.Items.Count > 0)
			{
				chart.YLabels = DataHelper.ToStringCollection(listBox4.Items);
			}
			if (categoryCheckBoxList2.CheckedItems.Count > 0)
			{
				StringBuilder fields = new StringBuilder();
				for (int i = 0; i < categoryCheckBoxList2.CheckedItems.Count; i++)
				{
					fields.Append(categoryCheckBoxList2.CheckedItems[i]);
					if (i < categoryCheckBoxList2.CheckedItems.Count - 1)
						fields.Append(',');
				}
				chart.YLabelsFields = fields.ToString();
			}

			if (tbxTitle.Text.Length > 0)
			{
				chart.TitleText = tbxTitle.Text;
			}
			if (tbxSubTitle.Text.Length > 0)
			{
				chart.SubTitleText = tbxSubTitle.Text;
			}
			if (cmbChartLabelType.SelectedIndex > -1)
			{
				chart.LabelType = config.LabelType;
			}
			if (cmbLabelAlignment.SelectedIndex > -1)
			{
				chart.LabelAlignment = config.LabelAlignment;
			}
			if (listBoxLabels.Items.Count > 0)
			{
				chart.Labels = DataHelper.ToStringCollection(listBoxLabels.Items);
			}
			if (checkListBoxLabelFields.CheckedItems.Count > 0)
			{
				StringBuilder fields = new StringBuilder();
				for (int i = 0; i < checkListBoxLabelFields.CheckedItems.Count; i++)
				{
					fields.Append(checkListBoxLabelFields.CheckedItems[i]);
					if (i < checkListBoxLabelFields.CheckedItems.Count - 1)
						fields.Append(',');
				}
				chart.LabelsFields = fields.ToString();
			}

			// An empty text box resets the legend labels to an empty collection instead of keeping
			// the old ones.
			if (tbxLegendLabels.Text.Length > 0)
			{
				chart.LegendLabels = DataHelper.ParseStringCollection(tbxLegendLabels.Text);
			}
			else
			{
				chart.LegendLabels = new StringCollection();
			}
			// The up-down control limits this value to the range 1 to 10.
			chart.LegendColumns = (int)nudLegendColumns.Value;
			if (cmbLegendPosition.SelectedIndex > -1)
			{
				chart.LegendPosition = config.LegendPosition;
			}
			if (cmbLegendAlignment.SelectedIndex > -1)
			{
				chart.LegendAlignment = config.LegendAlignment;
			}
			if (checkBoxLegendBorder.Checked)
			{
				chart.LegendBorder = Border.Rectangle;
			}
			else
			{
				chart.LegendBorder = Border.None;
			}
		}

		/// <summary>
		/// Applies and notifies without closing the dialog, so the user can keep editing and apply
		/// again.
		/// </summary>
		private void btnFinish_Click(object sender, EventArgs e)
		{
			SetLineChartWizardData();
			NotifyChart();
		}

		/// <summary>
		/// Choosing the placeholder opens the add data source flow. Any other choice loads that
		/// source's member names and empties all five field lists, because the fields depend on the
		/// member that will be chosen next.
		/// </summary>
		private void cmbDataSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbDataSource.SelectedIndex == 0)
			{
				// AddNewDataSource rebuilds the combo items, so the member loading below is
				// skipped for this event.
				AddNewDataSource();
				return;
			}

			if (cmbDataSource.SelectedIndex > -1 && cmbDataSource.SelectedItem != null)
			{
				string[] members = GetFieldNames(this.BindingContext, cmbDataSource.SelectedItem, "");
				cmbDataMember.BeginUpdate();
				cmbDataMember.Text = "";
				cmbDataMember.Items.Clear();
				cmbDataMember.SelectedItem = null;
				cmbDataMember.Items.AddRange(members);
				cmbDataMember.EndUpdate();

				checkListBoxXDataFields.BeginUpdate();
				checkListBoxXDataFields.Items.Clear();
				checkListBoxXDataFields.EndUpdate();

				checkListBoxYAxisFields.BeginUpdate();
				checkListBoxYAxisFields.Items.Clear();
				checkListBoxYAxisFields.EndUpdate();

				checkListBoxLabelFields.BeginUpdate();
				checkListBoxLabelFields.Items.Clear();
				checkListBoxLabelFields.EndUpdate();

				categoryCheckBoxList.BeginUpdate();
				categoryCheckBoxList.Items.Clear();
				categoryCheckBoxList.EndUpdate();

				categoryCheckBoxList2.BeginUpdate();
				categoryCheckBoxList2.Items.Clear();
				categoryCheckBoxList2.EndUpdate();
			}
		}

		/// <summary>
		/// Uses the designer's DataSourceProviderService to run its add data source dialog, creates
		/// an instance of the first data source returned, and, for a DataSet, adds one
		/// BindingSource per table to the site's container before refreshing the combo.
		/// </summary>
		void AddNewDataSource()
		{
			// Without a designer site there are no services to ask.
			if (site == null) return;

			IDesignerHost host = site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			DataSourceProviderService dataSourceService = site.GetService(typeof(DataSourceProviderService)) as DataSourceProviderService;
			DataSourceGroup group = dataSourceService.InvokeAddNewDataSource(this, FormStartPosition.CenterScreen);
			if (group == null) return;
			// A cancelled dialog or an empty group adds nothing; only the first data source of the
			// group is used.
			if (group.DataSources.Count <= 0) return;

			object instance = dataSourceService.AddDataSourceInstance(host, group.DataSources[0]);
			DataSet dataSet = instance as DataSet;
			if (dataSet != null)
			{
				foreach (DataTable table in dataSet.Tables)
				{
					BindingSource bindingSource = new BindingSource(dataSet, table.TableName);
					// Adding the BindingSource to the container makes it a designer component,
					// which DesignerDataSource then lists because it implements IEnumerable.
					site.Container.Add(bindingSource);
					dataSourceService.NotifyDataSourceComponentAdded(bindingSource);
				}
			}
			DesignerDataSource();
		}

		/// <summary>
		/// Rebuilds the combo with the placeholder at index 0, followed by every component in the
		/// site container that is an IListSource or IEnumerable; the component objects themselves
		/// are the items.
		/// </summary>
		void DesignerDataSource()
		{
			cmbDataSource.Items.Clear();
			cmbDataSource.Items.Add("Add new data source...");
			if (site == null) return;

			foreach (IComponent component in site.Container.Components)
			{
				if (component is IListSource || component is IEnumerable)
				{
					cmbDataSource.Items.Add(component);
				}
			}
		}

		/// <summary>
		/// Asks the form's BindingContext for the binding manager of the source, or of the source
		/// and member when a member is given, and returns the names of its item properties in
		/// descriptor order.
		/// </summary>
		string[] GetFieldNames(BindingContext context, object dataSource, string dataMember)
		{
			List<string> names = new List<string>();
			PropertyDescriptorCollection properties = dataMember == "" ?
				context[dataSource].GetItemProperties() :
				context[dataSource, dataMember].GetItemProperties();
			for (int i = 0; i < properties.Count; i++)
			{
				names.Add(properties[i].Name);
			}
			return names.ToArray();
		}

		/// <summary>
		/// Fills all five field lists with the fields of the chosen member, which drops any earlier
		/// checks; nothing happens while no data source is selected.
		/// </summary>
		private void cmbDataMember_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbDataMember.SelectedItem == null) return;

			string dataMember = cmbDataMember.SelectedItem.ToString();
			object dataSource = cmbDataSource.SelectedItem;
			if (dataSource != null)
			{
				string[] fields = GetFieldNames(this.BindingContext, dataSource, dataMember);

				checkListBoxXDataFields.BeginUpdate();
				checkListBoxXDataFields.Text = "";
				checkListBoxXDataFields.Items.Clear();
				checkListBoxXDataFields.Items.AddRange(fields);
				checkListBoxXDataFields.EndUpdate();

				checkListBoxYAxisFields.BeginUpdate();
				checkListBoxYAxisFields.Text = "";
				checkListBoxYAxisFields.Items.Clear();
				checkListBoxYAxisFields.Items.AddRange(fields);
				checkListBoxYAxisFields.EndUpdate();

				checkListBoxLabelFields.BeginUpdate();
				checkListBoxLabelFields.Text = "";
				checkListBoxLabelFields.Items.Clear();
				checkListBoxLabelFields.Items.AddRange(fields);
				checkListBoxLabelFields.EndUpdate();

				categoryCheckBoxList.BeginUpdate();
				categoryCheckBoxList.Text = "";
				categoryCheckBoxList.Items.Clear();
				categoryCheckBoxList.Items.AddRange(fields);
				categoryCheckBoxList.EndUpdate();

				categoryCheckBoxList2.BeginUpdate();
				categoryCheckBoxList2.Text = "";
				categoryCheckBoxList2.Items.Clear();
				categoryCheckBoxList2.Items.AddRange(fields);
				categoryCheckBoxList2.EndUpdate();
			}
		}

		/// <summary>
		/// Moves the selected Y value up one place and reselects it by index.
		/// </summary>
		private void btnYValueUp_Click(object sender, EventArgs e)
		{
			int index = listBoxYValues.SelectedIndex;
			if (index > 0)
			{
				object item = listBoxYValues.SelectedItem;
				listBoxYValues.Items.RemoveAt(index);
				listBoxYValues.Items.Insert(index - 1, item);
				listBoxYValues.SelectedIndex = index - 1;
			}
		}

		/// <summary>
		/// An empty box adds the NewValueName resource text.
		/// </summary>
		private void btnYValueAdd_Click(object sender, EventArgs e)
		{
			if (tbxYValue.Text.Length > 0)
			{
				listBoxYValues.Items.Add(tbxYValue.Text);
				tbxYValue.Text = "";
			}
			else
			{
				listBoxYValues.Items.Add(Charting.WinForms.ChartWizard.Properties.Resources.NewValueName);
			}
			listBoxYValues.SelectedIndex = -1;
		}

		/// <summary>
		/// Same reselection rule as the X list: keep the same index, or fall back to the last item.
		/// </summary>
		private void btnYValueRemove_Click(object sender, EventArgs e)
		{
			int index = listBoxYValues.SelectedIndex;
			if (index > -1 && index < listBoxYValues.Items.Count)
			{
				listBoxYValues.Items.RemoveAt(index);
				tbxYValue.Text = "";
				if (index < listBoxYValues.Items.Count)
				{
					listBoxYValues.SelectedIndex = index;
					return;
				}
				if (listBoxYValues.Items.Count > 0)
				{
					listBoxYValues.SelectedIndex = listBoxYValues.Items.Count - 1;
				}
			}
		}

		/// <summary>
		/// Moves the selected Y value down one place; the last item stays.
		/// </summary>
		private void btnYValueDown_Click(object sender, EventArgs e)
		{
			int index = listBoxYValues.SelectedIndex;
			if (index > -1 && index < listBoxYValues.Items.Count - 1)
			{
				object item = listBoxYValues.SelectedItem;
				listBoxYValues.Items.RemoveAt(index);
				listBoxYValues.Items.Insert(index + 1, item);
				listBoxYValues.SelectedIndex = index + 1;
			}
		}

		private void listBoxYValues_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listBoxYValues.SelectedIndex > -1)
			{
				tbxYValue.Text = listBoxYValues.SelectedItem.ToString();
			}
		}

		/// <summary>
		/// Enter replaces the selected Y value or appends a new one, then clears the box.
		/// </summary>
		private void tbxYValue_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData != Keys.Return) return;

			if (listBoxYValues.SelectedIndex > -1)
			{
				listBoxYValues.Items[listBoxYValues.SelectedIndex] = tbxYValue.Text;
				listBoxYValues.SelectedIndex = -1;
			}
			else
			{
				listBoxYValues.Items.Add(tbxYValue.Text);
			}
			tbxYValue.Text = "";
		}

		/// <summary>
		/// Enter replaces the selected Y label or appends a new one, then clears the box.
		/// </summary>
		private void tbxYLabel_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData != Keys.Return) return;

			if (listBox4.SelectedIndex > -1)
			{
				listBox4.Items[listBox4.SelectedIndex] = tbxYLabel.Text;
				listBox4.SelectedIndex = -1;
			}
			else
			{
				listBox4.Items.Add(tbxYLabel.Text);
			}
			tbxYLabel.Text = "";
		}

		/// <summary>
		/// Moves the selected Y label up and reselects it by value through SelectedItem.
		/// </summary>
		private void btnUp_Click(object sender, EventArgs e)
		{
			int index = listBox4.SelectedIndex;
			if (index > 0)
			{
				object item = listBox4.SelectedItem;
				listBox4.Items.RemoveAt(index);
				listBox4.Items.Insert(index - 1, item);
				listBox4.SelectedItem = item;
			}
		}

		/// <summary>
		/// Unlike the other add buttons, this adds whatever the box holds, including an empty
		/// string, with no default name.
		/// </summary>
		private void btnAddYAxisLabel_Click(object sender, EventArgs e)
		{
			int index = listBox4.Items.Add(tbxYLabel.Text);
			listBox4.SelectedIndex = -1;
			tbxYLabel.Text = "";
		}

		/// <summary>
		/// Removing the first item selects the new first item; removing the last selects the new
		/// last; otherwise the same index, now the next item, is selected.
		/// </summary>
		private void btnRemoveYAxisLabel_Click(object sender, EventArgs e)
		{
			int index = listBox4.SelectedIndex;
			if (index > -1)
			{
				if (index < listBox4.Items.Count)
				{
					listBox4.Items.RemoveAt(index);
					tbxYLabel.Text = "";
					if (index == 0 && listBox4.Items.Count > 0)
					{
						listBox4.SelectedIndex = 0;
						return;
					}
					if (index == listBox4.Items.Count)
					{
						listBox4.SelectedIndex = index - 1;
						return;
					}
					listBox4.SelectedIndex = index;
				}
			}
		}

		/// <summary>
		/// Moves the selected Y label down one place; the last item stays.
		/// </summary>
		private void btnDown_Click(object sender, EventArgs e)
		{
			int index = listBox4.SelectedIndex;
			if (index > -1)
			{
				if (index < listBox4.Items.Count - 1)
				{
					object item = listBox4.SelectedItem;
					listBox4.Items.RemoveAt(index);
					listBox4.Items.Insert(index + 1, item);
					listBox4.SelectedIndex = index + 1;
				}
			}
		}

		private void listBox4_SelectedIndexChanged(object sender, EventArgs e)
		{
			int index = listBox4.SelectedIndex;
			if (index > -1)
			{
				tbxYLabel.Text = listBox4.SelectedItem.ToString();
			}
		}

		/// <summary>
		/// The button's DialogResult is OK, so ShowDialog in ShowWizard returns OK and the settings
		/// are applied.
		/// </summary>
		private void btnCloseButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Disposing components also disposes the three image lists that were created with that
		/// container.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
