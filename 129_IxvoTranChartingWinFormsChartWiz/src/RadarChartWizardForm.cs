/*
 * Runs a tabbed wizard that collects radar and polar chart options and writes them onto a
 * RadarChart. Selection handlers store enum choices in a RadarChartSettings object. Text boxes,
 * list boxes and checked lists are read directly when the settings are applied. readSettings
 * copies both kinds of value onto the chart, and refreshChart then tells the designer the chart
 * changed. Apply runs that pair while the dialog stays open, and ShowWizard runs it once after
 * Finish closes the dialog with an OK result. The chart must be set before the radar type list is
 * used, because that handler writes pens and brushes onto the chart at once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using System.ComponentModel.Design.Data;
using System.ComponentModel.Design;

using System.Data;
using System.Collections;

using IxvoTran.Charting;
using IxvoTran.Charting.WinForms;

namespace IxvoTran.Charting.WinForms.ChartWizard
{
	using ToolTip = System.Windows.Forms.ToolTip;
	public partial class RadarChartWizardForm : Form
	{
		/// <summary>
		/// Holds choices from the combo boxes, the type list and the theme list; readSettings
		/// copies each one only when its control still has a selection.
		/// </summary>
		RadarChartSettings settings;
		/// <summary>
		/// Guide texts looked up by the tab control's selected index.
		/// </summary>
		List<string> guideLabels;

		/// <summary>
		/// Designer site that supplies container components and services; when null, the data
		/// source list holds only "&lt;New&gt;" and creating a binding source does nothing.
		/// </summary>
		ISite site;
		/// <summary>
		/// Target chart set by ShowWizard; the radar type handler changes its pens, brushes and
		/// shapes straight away, not only on apply.
		/// </summary>
		RadarChart chart;

		/// <summary>
		/// Created on the designer's components container, so Dispose releases it with the form.
		/// </summary>
		ToolTip toolTip;

		public RadarChartWizardForm(ISite site)
		{
			// Runs first because every later step uses controls created here.
			InitializeComponent();

			this.site = site;

			initializeGuideLabels();
			settings = new RadarChartSettings();

			toolTip = new ToolTip(components);
			// Starts the tooltip at the trackbar's initial value of 100; the Scroll handler
			// updates it after that.
			toolTip.SetToolTip(tb_radiusLength, tb_radiusLength.Value.ToString());

			readDataSources();
		}

		public void ShowWizard(RadarChart chart)
		{
			// Stored before ShowDialog because handlers that run while the dialog is open use the
			// chart.
			this.chart = chart;

			// Blocks until the dialog closes; only an OK result applies the settings, but pen and
			// brush changes already made by the type list stay on the chart either way.
			if (ShowDialog() == DialogResult.OK)
			{
				readSettings();
				refreshChart();
			}
		}

		private void refreshChart()
		{
			// Only a sited chart, one placed in a designer, can reach the change service.
			if (chart.Site != null)
			{
				IComponentChangeService changeService = chart.Site.
					GetService(typeof(IComponentChangeService)) as IComponentChangeService;

				if (changeService != null)
				{
					// Null member and null old and new values report a change to the chart as a
					// whole, not to one property.
					changeService.OnComponentChanged(chart,
						null, null, null);
				}
			}
		}

		#region Initialize

		private void initializeGuideLabels()
		{
			// Seven entries, one per tab page, stored in tab index order.
			guideLabels = new List<string>(7);

			guideLabels.Add("Choose the type of the radar chart.");
			guideLabels.Add("Type in the data values, separated by commas or set a data source. For a polar chart give also the angles.");
			guideLabels.Add("Choose the settings for the inner axis.");
			guideLabels.Add("Choose the settings for the outer axis and set labels at outer segments.");
			guideLabels.Add("Customize the chart's appearance.");
			guideLabels.Add("Choose a theme.");
			guideLabels.Add("Add legend labels, separate them with commas. Customize the legend.");
		}

		#endregion

		#region ListView RadarType

		private void lv_radarType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Moving from one item to another can raise this event while nothing is selected;
			// without this check, SelectedIndices[0] would throw.
			if (lv_radarType.SelectedIndices.Count < 1)
				return;

			// set the radar type
			if (cb_3D.Checked)
				settings.RadarType = IxvoTran.Charting.RadarType.Radar3D;
			else
				settings.RadarType = RadarType.Radar2D;

			// clear ChartBrushes.Defaults and ChartPens.Defaults
			chart.ChartBrushes.Clear();
			// All four pen and brush collections are emptied first, so each style below starts
			// from nothing. For example, choosing Scatter leaves ChartPens empty and gives one
			// shape brush and one shape pen.
			chart.ChartPens.Clear();

			// clear ShapesBrushes.Defaults and ShapesPens.Defaults
			chart.ShapeBrushes.Clear();
			chart.ShapePens.Clear();

			// Cases follow the item order in lv_radarType: 0 Line, 1 Scatter, 2 Line with Scatter,
			// 3 Area, 4 Arcs.
			switch (lv_radarType.SelectedIndices[0])
			{
				// case 0 - Line
				case 0:
					settings.RadarStyle = RadarStyle.Line;
					chart.ChartPens.Add(new IxvoTran.Drawing.Pen(System.Drawing.Color.Red, 2.5f));
					break;

				// case 1 - Scatter
				case 1:
					settings.RadarStyle = RadarStyle.Scatter;
					// Only the two scatter styles reset Shapes, to a single RoundRect; the other
					// styles leave Shapes as they were.
					chart.Shapes.Clear();
					chart.Shapes.Add(IxvoTran.Charting.Shape.RoundRect);

					chart.ShapeBrushes.Add(new IxvoTran.Drawing.PathGradientBrush(
						System.Drawing.Color.FromArgb(255, 255, 99, 71),
						System.Drawing.Color.FromArgb(255, 255, 245, 238)));

					chart.ShapePens.Add(new IxvoTran.Drawing.Pen(System.Drawing.Color.Red, 1.5f));

					break;

				// case 2 - LineScatter
				case 2:
					settings.RadarStyle = RadarStyle.LineScatter;
					chart.Shapes.Clear();
					chart.Shapes.Add(IxvoTran.Charting.Shape.RoundRect);

					chart.ChartPens.Add(new IxvoTran.Drawing.Pen(System.Drawing.Color.Red, 2.5f));

					chart.ShapeBrushes.Add(new IxvoTran.Drawing.PathGradientBrush(
						System.Drawing.Color.FromArgb(255, 255, 99, 71),
						System.Drawing.Color.FromArgb(255, 255, 245, 238)));

					chart.ShapePens.Add(new IxvoTran.Drawing.Pen(System.Drawing.Color.Red, 1.5f));

					break;

				// case 3 - Area
				case 3:
					settings.RadarStyle = RadarStyle.Line;

					chart.ChartBrushes.Clear();
					chart.ChartBrushes.Add(new IxvoTran.Drawing.PathGradientBrush(
						System.Drawing.Color.FromArgb(255, 255, 99, 71),
						System.Drawing.Color.FromArgb(255, 255, 245, 238)));

					chart.ChartPens.Clear();
					chart.ChartPens.Add(new IxvoTran.Drawing.Pen(System.Drawing.Color.Red, 2.5f));

					break;

				// case 4 - Arcs
				case 4:
					settings.RadarStyle = RadarStyle.Arcs;

					chart.ChartBrushes.Clear();
					chart.ChartBrushes.Add(new IxvoTran.Drawing.PathGradientBrush(
						System.Drawing.Color.FromArgb(255, 255, 99, 71),
						System.Drawing.Color.FromArgb(255, 255, 245, 238)));

					chart.ChartPens.Clear();
					chart.ChartPens.Add(new IxvoTran.Drawing.Pen(System.Drawing.Color.Red, 2.5f));

					break;
			}
		}

		#endregion

		#region CheckBox 3D

		private void cb_3D_CheckedChanged(object sender, EventArgs e)
		{
			if (cb_3D.Checked)
			{
				// Both image lists hold five images in the same order, so swapping them keeps each
				// item's image index pointing at the same style.
				lv_radarType.LargeImageList = il_radarTypes3D;
				// Also set here so that toggling 3D takes effect without choosing a type again;
				// readSettings can still turn it into a polar type.
				settings.RadarType = IxvoTran.Charting.RadarType.Radar3D;
			}
			else
			{
				lv_radarType.LargeImageList = il_radarTypes2D;
				settings.RadarType = IxvoTran.Charting.RadarType.Radar2D;
			}
		}

		#endregion

		#region ButtonNext / ButtonPrevious stuff

		private void tc_RadarChartWizard_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Raised both by clicking a tab and by the Prev and Next buttons, which set
			// SelectedIndex.
			TabControl tc = sender as TabControl;

			// change guide label
			if (tc.SelectedIndex > -1 && tc.SelectedIndex < guideLabels.Count)
				lbl_Guide.Text = guideLabels[tc.SelectedIndex];

			// Prev is off on the first tab and Next on the last; the designer starts Prev disabled
			// to match tab 0.
			if (tc.SelectedIndex == 0)
				btn_Prev.Enabled = false;
			else
				btn_Prev.Enabled = true;

			if (tc.SelectedIndex == tc.TabCount - 1)
				btn_Next.Enabled = false;
			else
				btn_Next.Enabled = true;
		}

		private void btn_Prev_Click(object sender, EventArgs e)
		{
			// The local holds the current tab index; changing SelectedIndex raises the handler
			// above, which updates the buttons and the guide text.
			int tabCount = tc_RadarChartWizard.SelectedIndex;

			if (tabCount > 0)
				tc_RadarChartWizard.SelectedIndex = tabCount - 1;
		}

		private void btn_Next_Click(object sender, EventArgs e)
		{
			int tabCount = tc_RadarChartWizard.SelectedIndex;

			// Ignores clicks on the last tab, where index + 1 would be out of range.
			if (tabCount < tc_RadarChartWizard.TabCount - 1)
				tc_RadarChartWizard.SelectedIndex = tabCount + 1;
		}

		#endregion

		#region ReadSettings

		/*
		 * When reading the settings, don't check for
		 * the Site property of the chart. Build the chart and
		 * after that check its Site, but if Site is null, the
		 * designer is not ready yet.
		 */
		private void readSettings()
		{
			{
				// RadarType is set from settings first and may be overwritten below. For example,
				// with 3D checked and one angle row present, the chart ends up as Polar3D.
				chart.RadarType = settings.RadarType;
				chart.RadarStyle = settings.RadarStyle;

				// Index 0 is the "<New>" placeholder string, so only a real component at index 1
				// or above becomes the DataSource.
				if (cb_dataSource.SelectedIndex > 0 && cb_dataSource.SelectedItem != null)
					chart.DataSource = cb_dataSource.SelectedItem;

				if (cb_dataMember.SelectedItem != null)
					chart.DataMember = cb_dataMember.SelectedItem.ToString();

				// Joins the names of the selected items with commas. For example, selected items
				// Sales and Cost give "Sales,Cost".
				if (clb_dataFields.SelectedItems.Count > 0)
				{
					StringBuilder sb = new StringBuilder();

					for (int i = 0; i < clb_dataFields.SelectedItems.Count; ++i)
					{
						sb.Append(clb_dataFields.SelectedItems[i].ToString());

						if (i < clb_dataFields.SelectedItems.Count - 1)
							sb.Append(',');
					}

					chart.DataFields = sb.ToString();
				}

				// Each list item is one comma-separated row; the whole item collection goes to
				// ChartWizardUtilities.parseNestedDoubleList.
				if (lb_Data.Items.Count > 0)
					chart.Data = ChartWizardUtilities.parseNestedDoubleList(
						lb_Data.Items);

				// Any angle row makes the chart polar, whatever radar type was chosen before.
				if (lb_Angles.Items.Count > 0)
				{
					chart.Angles = ChartWizardUtilities.parseNestedDoubleList(
						lb_Angles.Items);

					if (cb_3D.Checked)
						chart.RadarType = RadarType.Polar3D;
					else
						chart.RadarType = RadarType.Polar2D;
				}

				// Combo-backed settings apply only when the combo has a selection, so a tab the
				// user never touched leaves the chart's value unchanged.
				if (cb_innerAxisLabelType.SelectedIndex > -1)
					chart.InnerAxisLabelType = settings.InnerAxisLabelType;

				if (cb_iAxisPosition.SelectedIndex > -1)
					chart.InnerAxisPosition = settings.InnerAxisPosition;

				if (tb_minValue.Text.Length > 0)
				{
					// double.Parse follows the current culture; text it rejects is swallowed here
					// and the chart keeps its previous minimum. The maximum and interval below
					// work the same way.
					try
					{
						double minV = double.Parse(tb_minValue.Text);
						chart.MinValue = minV;
					}
					catch (Exception) { }
				}

				if (tb_maxValue.Text.Length > 0)
				{
					try
					{
						double maxV = double.Parse(tb_maxValue.Text);
						chart.MaxValue = maxV;
					}
					catch (Exception) { }
				}

				if (tb_Interval.Text.Length > 0)
				{
					try
					{
						double span = double.Parse(tb_Interval.Text);
						chart.Span = span;
					}
					catch (Exception) { }
				}

				if (tb_innerAxisLabels.Text.Length > 0)
					chart.InnerAxisLabels = ChartWizardUtilities.parseStringList(
						tb_innerAxisLabels.Text);

				// Only the first selected field name is used, even if more are selected.
				if (clb_innerAxisLabelsDB.SelectedItems.Count > 0)
					chart.InnerAxisLabelsField = clb_innerAxisLabelsDB.
						SelectedItems[0].ToString();

				if (cb_oAxisLabelType.SelectedIndex > -1)
					chart.OuterAxisLabelType = settings.OuterAxisLabelType;

				if (tb_oAxisLabels.Text.Length > 0)
					chart.OuterAxisLabels = ChartWizardUtilities.parseStringList(
						tb_oAxisLabels.Text);

				if (tb_oLabels.Text.Length > 0)
					chart.OuterLabels = ChartWizardUtilities.parseStringList(
						tb_oLabels.Text);

				if (clb_oAxisLabelsDB.SelectedItems.Count > 0)
					chart.OuterAxisLabelsField = clb_oAxisLabelsDB.
						SelectedItems[0].ToString();

				if (clb_oLabelsDB.SelectedItems.Count > 0)
					chart.OuterLabelsField = clb_oLabelsDB.SelectedItems[0].ToString();

				if (tb_ChartTitle.Text.Length > 0)
					chart.TitleText = tb_ChartTitle.Text;

				if (tb_ChartSubtitle.Text.Length > 0)
					chart.SubTitleText = tb_ChartSubtitle.Text;

				// These three are assigned on every apply. The trackbar limits RadiusLength to 100
				// through 300, and the decimal from the numeric box is cast to int.
				chart.RadiusLength = tb_radiusLength.Value;
				chart.AltAxesCount = (int)num_altAxesCount.Value;
				chart.SpiderWeb = cb_spiderWeb.Checked;

				// Gives one collection two solid brushes, grey 230 and white, and empties the
				// other. If neither radio button is checked, both collections stay as they were.
				if (rb_sections.Checked)
				{
					chart.SectionBrushes.Clear();
					chart.SectionBrushes.Add(new IxvoTran.Drawing.SolidBrush(
						System.Drawing.Color.FromArgb(230, 230, 230)));
					chart.SectionBrushes.Add(new IxvoTran.Drawing.SolidBrush(
						System.Drawing.Color.FromArgb(255, 255, 255)));

					chart.SegmentBrushes.Clear();
				}

				if (rb_segments.Checked)
				{
					chart.SegmentBrushes.Clear();
					chart.SegmentBrushes.Add(new IxvoTran.Drawing.SolidBrush(
						System.Drawing.Color.FromArgb(230, 230, 230)));
					chart.SegmentBrushes.Add(new IxvoTran.Drawing.SolidBrush(
						System.Drawing.Color.FromArgb(255, 255, 255)));

					chart.SectionBrushes.Clear();
				}

				// Unlike the other text fields, empty legend text resets the labels to an empty
				// collection instead of leaving them untouched.
				if (tb_legendLabels.Text.Length > 0)
					chart.LegendLabels = ChartWizardUtilities.parseStringList(tb_legendLabels.Text);
				else
					chart.LegendLabels = new IxvoTran.Charting.StringCollection();

				chart.LegendColumns = (int)numeric_LegendCols.Value;

				// The border is always written: Plane when checked, otherwise None.
				if (cb_drawLegendBorder.Checked)
					chart.LegendBorder = Border.Plane;
				else
					chart.LegendBorder = Border.None;

				if (cb_legendAlignment.SelectedIndex > -1)
					chart.LegendAlignment = settings.LegendAlignment;

				if (cb_legendPos.SelectedIndex > -1)
					chart.LegendPosition = settings.LegendPosition;

				// Checks the list's own selection because settings.Theme keeps its last value when
				// the selection is cleared.
				if (lv_theme.SelectedIndices.Count > 0)
					chart.Theme = settings.Theme;
			}
		}

		private void btn_Apply_Click(object sender, EventArgs e)
		{
			// Same steps as after Finish, but the dialog stays open, so Apply can be used any
			// number of times.
			readSettings();
			refreshChart();
		}

		#endregion

		#region Combobox DataSource stuff

		private void cb_dataSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			// create a new binding source through a data source provider service
			if (cb_dataSource.SelectedIndex == 0)
				CreateNewBindingSource();
			else if (cb_dataSource.SelectedIndex > -1 && cb_dataSource.SelectedItem != null)
			{
				// An empty member asks for the item properties of the source itself.
				string[] dataMembers = readDataMembers(BindingContext,
					cb_dataSource.SelectedItem, "");

				// BeginUpdate and EndUpdate hold off repainting while the member list is cleared
				// and refilled.
				cb_dataMember.BeginUpdate();

				cb_dataMember.Text = "";
				cb_dataMember.Items.Clear();
				// Clearing text, items and selection means no member from the previous source can
				// stay chosen.
				cb_dataMember.SelectedItem = null;

				cb_dataMember.Items.AddRange(dataMembers);

				cb_dataMember.EndUpdate();
			}
		}

		private void CreateNewBindingSource()
		{
			// Without a site there is no service provider, so nothing happens.
			if (site != null)
			{
				IDesignerHost host = site.GetService(typeof(IDesignerHost)) as IDesignerHost;
				DataSourceProviderService service = site.GetService(
					typeof(DataSourceProviderService)) as DataSourceProviderService;

				if (service == null)
					return;

				// Opens the designer's add-data-source dialog; a null group or one with no sources
				// means nothing was added.
				DataSourceGroup group = service.InvokeAddNewDataSource(this,
					FormStartPosition.CenterScreen);

				if (group != null && group.DataSources.Count > 0)
				{
					// Only the first data source in the returned group is instantiated.
					object instanceParent = service.AddDataSourceInstance(host,
						group.DataSources[0]);

					// Each table of a DataSet gets its own BindingSource, added to the site's
					// container and reported to the service. Other instance types are not wrapped.
					if (instanceParent is DataSet)
					{
						DataSet ds = instanceParent as DataSet;

						foreach (DataTable table in ds.Tables)
						{
							BindingSource newSource = new BindingSource(ds, table.TableName);

							site.Container.Add(newSource);

							service.NotifyDataSourceComponentAdded(newSource);
						}
					}

					// Rebuilds the combo so that the new components appear as choices.
					readDataSources();
				}
			}
		}

		private void readDataSources()
		{
			// The list is rebuilt from scratch, and "<New>" is added first so that index 0 always
			// means create-new.
			cb_dataSource.Items.Clear();
			cb_dataSource.Items.Add("<New>");

			if (site != null)
			{
				// Only container components that implement IListSource or IEnumerable can be
				// chosen as sources.
				foreach (IComponent cp in site.Container.Components)
					if (cp is IListSource || cp is IEnumerable)
						cb_dataSource.Items.Add(cp);
			}
		}

		// BindingContext, Object, DataMember - return names
		private string[] readDataMembers(BindingContext context, Object source, String dataMember)
		{
			// Names come from the item properties of the binding context's manager for the source,
			// or for the source plus a member path. For a DataSet, the first level lists its
			// tables and the second, given a table name, lists that table's columns.
			List<string> dataMembers = new List<string>();
			PropertyDescriptorCollection propCollection;

			if (dataMember == "")
				propCollection = context[source].GetItemProperties();
			else
				propCollection = context[source, dataMember].GetItemProperties();

			for (int i = 0; i < propCollection.Count; ++i)
				dataMembers.Add(propCollection[i].Name);

			return dataMembers.ToArray();
		}

		private void cb_dataMember_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Clearing the member list sets the selection to null and raises this event, which is
			// ignored.
			if (cb_dataMember.SelectedItem == null)
				return;

			string dataMember = cb_dataMember.SelectedItem.ToString();
			object dataSource = cb_dataSource.SelectedItem;

			if (dataSource != null)
			{
				// The same column names fill four checked lists: data fields, inner axis labels,
				// outer axis labels and outer labels. Refilling them drops any earlier checks.
				string[] columns = readDataMembers(BindingContext, dataSource, dataMember);

				// The data fields:
				clb_dataFields.BeginUpdate();

				clb_dataFields.Text = "";
				clb_dataFields.Items.Clear();
				clb_dataFields.Items.AddRange(columns);

				clb_dataFields.EndUpdate();

				// The custom text for the inner axis:
				clb_innerAxisLabelsDB.BeginUpdate();

				clb_innerAxisLabelsDB.Text = "";
				clb_innerAxisLabelsDB.Items.Clear();
				clb_innerAxisLabelsDB.Items.AddRange(columns);

				clb_innerAxisLabelsDB.EndUpdate();

				// The custom text for the outer axis:
				clb_oAxisLabelsDB.BeginUpdate();

				clb_oAxisLabelsDB.Text = "";
				clb_oAxisLabelsDB.Items.Clear();
				clb_oAxisLabelsDB.Items.AddRange(columns);

				clb_oAxisLabelsDB.EndUpdate();

				// The outer labels:
				clb_oLabelsDB.BeginUpdate();

				clb_oLabelsDB.Text = "";
				clb_oLabelsDB.Items.Clear();
				clb_oLabelsDB.Items.AddRange(columns);

				clb_oLabelsDB.EndUpdate();
			}
		}

		#endregion

		#region Inner Axis

		private void cb_innerAxisLabelType_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cb = sender as ComboBox;

			// Cases follow the combo items AutoScale, CustomText, Empty. At most one group box is
			// enabled, and Empty disables both; the designer starts both disabled until a choice
			// is made.
			switch (cb.SelectedIndex)
			{
				// AutoScale
				case 0:
					settings.InnerAxisLabelType = AxisLabelType.AutoScale;
					gb_iAxisAutoScale.Enabled = true;
					gb_iAxisCustomText.Enabled = false;

					break;

				// CustomText
				case 1:
					settings.InnerAxisLabelType = AxisLabelType.CustomText;
					gb_iAxisAutoScale.Enabled = false;
					gb_iAxisCustomText.Enabled = true;

					break;

				// Empty
				case 2:
					settings.InnerAxisLabelType = AxisLabelType.Empty;
					gb_iAxisAutoScale.Enabled = false;
					gb_iAxisCustomText.Enabled = false;

					break;
			}
		}

		private void cb_iAxisPosition_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cb = sender as ComboBox;

			// Cases follow the combo items Bottom, Left, Right, Top; typed text that matches no
			// item gives index -1 and changes nothing.
			switch (cb.SelectedIndex)
			{
				// Bottom
				case 0:
					settings.InnerAxisPosition = Position.Bottom;
					break;

				// Left
				case 1:
					settings.InnerAxisPosition = Position.Left;
					break;

				// Right
				case 2:
					settings.InnerAxisPosition = Position.Right;
					break;

				// Top
				case 3:
					settings.InnerAxisPosition = Position.Top;
					break;
			}
		}

		#endregion

		#region Appearance

		private void tb_radiusLength_Scroll(object sender, EventArgs e)
		{
			// Shows the current value next to the trackbar while it is dragged.
			toolTip.Show(tb_radiusLength.Value.ToString(), tb_radiusLength);
		}

		#endregion

		#region Theme

		private void lv_theme_SelectedIndexChanged(object sender, EventArgs e)
		{
			// -1 stands for no selection and matches no case, so settings.Theme keeps its previous
			// value.
			int selectedIdx = -1;

			if(lv_theme.SelectedIndices.Count > 0)
				selectedIdx = lv_theme.SelectedIndices[0];

			// Cases follow the list items Forest, Gold, Sky.
			switch (selectedIdx)
			{
				// case 0 - Forest
				case 0:
					settings.Theme = Theme.Forest;
					break;

				// case 1 - Gold
				case 1:
					settings.Theme = Theme.Gold;
					break;

				// case 2 - Night Sky
				case 2:
					settings.Theme = Theme.NightSky;
					break;
			}
		}

		#endregion

		#region Outer Axis

		private void cb_oAxisLabelType_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cb = sender as ComboBox;

			// Only CustomText enables the custom outer-axis label controls.
			switch (cb.SelectedIndex)
			{
				// AutoScale
				case 0:
					settings.OuterAxisLabelType = AxisLabelType.AutoScale;
					changeState_oAxisLabelsControls(false);

					break;

				// CustomText
				case 1:
					settings.OuterAxisLabelType = AxisLabelType.CustomText;
					changeState_oAxisLabelsControls(true);

					break;

				// Empty
				case 2:
					settings.OuterAxisLabelType = AxisLabelType.Empty;
					changeState_oAxisLabelsControls(false);

					break;
			}
		}

		private void changeState_oAxisLabelsControls(bool newState)
		{
			// The first label stands for all five controls, which works because this method always
			// switches them together; the designer starts all five disabled.
			if (lbl_oAxisLabels1.Enabled == newState)
				return;

			lbl_oAxisLabels1.Enabled = newState;
			lbl_oAxisLabels2.Enabled = newState;

			tb_oAxisLabels.Enabled = newState;

			lbl_oAxisLabelsDB.Enabled = newState;
			clb_oAxisLabelsDB.Enabled = newState;
		}

		#endregion

		#region Legend

		private void cb_legendPos_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cb = sender as ComboBox;

			// Same index mapping as the inner axis position combo.
			switch (cb.SelectedIndex)
			{
				// Bottom
				case 0:
					settings.LegendPosition = Position.Bottom;
					break;

				// Left
				case 1:
					settings.LegendPosition = Position.Left;
					break;

				// Right
				case 2:
					settings.LegendPosition = Position.Right;
					break;

				// Top
				case 3:
					settings.LegendPosition = Position.Top;
					break;
			}
		}

		private void cb_legendAlignment_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cb = sender as ComboBox;

			// Cases follow the combo items Begin, Center, End.
			switch (cb.SelectedIndex)
			{
				// Begin
				case 0:
					settings.LegendAlignment = Alignment.Begin;
					break;

				// Center
				case 1:
					settings.LegendAlignment = Alignment.Center;
					break;

				// End
				case 2:
					settings.LegendAlignment = Alignment.End;
					break;
			}
		}

		#endregion

		#region Data ListBox and Angles ListBox functionality

		private void btn_dataUp_Click(object sender, EventArgs e)
		{
			int idx = lb_Data.SelectedIndex;

			// The first row cannot move up. Otherwise the row is removed and reinserted one place
			// higher, so a row at index 2 moves to 1. Reselecting it copies it into tb_Data
			// through the selection handler.
			if (idx > 0)
			{
				object obj = lb_Data.SelectedItem;

				lb_Data.Items.RemoveAt(idx);
				lb_Data.Items.Insert(idx - 1, obj);

				lb_Data.SelectedItem = obj;
			}
		}

		private void btn_dataAdd_Click(object sender, EventArgs e)
		{
			// With empty text a sample row "1,2,3" is added instead.
			if (tb_Data.Text.Length > 0)
			{
				lb_Data.Items.Add(tb_Data.Text);
				tb_Data.Text = "";
			}
			else
				lb_Data.Items.Add("1,2,3");

			// Clearing the selection means the next Enter in tb_Data appends a row instead of
			// replacing one.
			lb_Data.SelectedIndex = -1;
		}

		private void btn_dataRemove_Click(object sender, EventArgs e)
		{
			int idx = lb_Data.SelectedIndex;

			if (idx > -1 && idx < lb_Data.Items.Count)
			{
				lb_Data.Items.RemoveAt(idx);
				tb_Data.Text = "";

				// Picks a neighbour of the removed row. With three rows, removing index 2 leaves
				// Count 2 and selects index 1. Removing the only row gives idx 0 equal to Count 0,
				// so the selection becomes -1.
				if (idx == 0 && lb_Data.Items.Count > 0)
					lb_Data.SelectedIndex = 0;
				else if (idx == lb_Data.Items.Count)
					lb_Data.SelectedIndex = idx - 1;
				else
					lb_Data.SelectedIndex = idx;
			}
		}

		private void btn_dataDown_Click(object sender, EventArgs e)
		{
			int idx = lb_Data.SelectedIndex;

			// The last row cannot move down, and -1 (no selection) is excluded as well.
			if (idx < lb_Data.Items.Count - 1 && idx > -1)
			{
				object obj = lb_Data.SelectedItem;

				lb_Data.Items.RemoveAt(idx);
				lb_Data.Items.Insert(idx + 1, obj);

				lb_Data.SelectedItem = obj;
			}
		}

		private void lb_Data_SelectedIndexChanged(object sender, EventArgs e)
		{
			int idx = lb_Data.SelectedIndex;

			// Copies the selected row into the text box so it can be edited and stored again with
			// Enter.
			if (idx > -1)
				tb_Data.Text = lb_Data.SelectedItem.ToString();
		}

		private void tb_Data_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter replaces the selected row and then deselects it; with no selection, the text
			// is appended as a new row.
			if (e.KeyData == Keys.Return)
			{
				if (lb_Data.SelectedIndex > -1)
				{
					lb_Data.Items[lb_Data.SelectedIndex] = tb_Data.Text;
					lb_Data.SelectedIndex = -1;
				}
				else
				{
					lb_Data.Items.Add(tb_Data.Text);
				}

				tb_Data.Text = "";
			}
		}

		private void btn_anglesUp_Click(object sender, EventArgs e)
		{
			int idx = lb_Angles.SelectedIndex;

			// Mirrors the data list's move-up logic for the angle rows.
			if (idx > 0)
			{
				object obj = lb_Angles.SelectedItem;

				lb_Angles.Items.RemoveAt(idx);
				lb_Angles.Items.Insert(idx - 1, obj);

				lb_Angles.SelectedItem = obj;
			}
		}

		private void btn_anglesAdd_Click(object sender, EventArgs e)
		{
			// With empty text a sample angle row "30,60,90,120" is added instead.
			if (tb_Angles.Text.Length > 0)
			{
				lb_Angles.Items.Add(tb_Angles.Text);
				tb_Angles.Text = "";
			}
			else
				lb_Angles.Items.Add("30,60,90,120");

			lb_Angles.SelectedIndex = -1;
		}

		private void btn_anglesRemove_Click(object sender, EventArgs e)
		{
			int idx = lb_Angles.SelectedIndex;

			if (idx > -1 && idx < lb_Angles.Items.Count)
			{
				lb_Angles.Items.RemoveAt(idx);
				tb_Angles.Text = "";

				// Same neighbour selection as for the data rows after a removal.
				if (idx == 0 && lb_Angles.Items.Count > 0)
					lb_Angles.SelectedIndex = 0;
				else if (idx == lb_Angles.Items.Count)
					lb_Angles.SelectedIndex = idx - 1;
				else
					lb_Angles.SelectedIndex = idx;
			}
		}

		private void btn_anglesDown_Click(object sender, EventArgs e)
		{
			int idx = lb_Angles.SelectedIndex;

			// Mirrors the data list's move-down logic.
			if (idx < lb_Angles.Items.Count - 1 && idx > -1)
			{
				object obj = lb_Angles.SelectedItem;

				lb_Angles.Items.RemoveAt(idx);
				lb_Angles.Items.Insert(idx + 1, obj);

				lb_Angles.SelectedItem = obj;
			}
		}

		private void lb_Angles_SelectedIndexChanged(object sender, EventArgs e)
		{
			int idx = lb_Angles.SelectedIndex;

			// Copies the selected angle row into tb_Angles for editing.
			if (idx > -1)
				tb_Angles.Text = lb_Angles.SelectedItem.ToString();
		}

		private void tb_Angles_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter replaces the selected angle row or appends a new one, then clears the text
			// box.
			if (e.KeyData == Keys.Return)
			{
				if (lb_Angles.SelectedIndex > -1)
				{
					lb_Angles.Items[lb_Angles.SelectedIndex] = tb_Angles.Text;
					lb_Angles.SelectedIndex = -1;
				}
				else
				{
					lb_Angles.Items.Add(tb_Angles.Text);
				}

				tb_Angles.Text = "";
			}
		}

		#endregion

		#region Finish

		private void btn_finish_Click(object sender, EventArgs e)
		{
			// The designer gives this button DialogResult OK, so closing here makes ShowDialog
			// return OK and ShowWizard applies the settings.
			Close();
		}

		#endregion

	}
}
