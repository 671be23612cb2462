/*
 * Presents a modal five-page tab wizard that collects pie chart settings and writes them onto a
 * PieChart only when the dialog closes with OK. ShowWizard stores the chart and shows the dialog.
 * Apply then reads the controls, plus a WizardBuffer of enum choices filled by the combo and list
 * handlers, and OnComponentChanged notifies the designer. On the data page, picking a designer
 * component lists its bindable members, and picking a member fills three checked lists with that
 * member's property names. Previous and Next step through the tabs, and the tab-change handler
 * keeps the step label and button states in line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Data;
using System.Data;
using System.Linq;
using IxvoTran.Charting;

namespace IxvoTran.Charting.WinForms.ChartWizard
{
	public class PieChartWizardForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label stepIndicatorLabel;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button prevButton;
		private System.Windows.Forms.Button nextButton;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage pgPieType;
		private System.Windows.Forms.TabPage pgData;
		private System.Windows.Forms.ListView pieTypeListView;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox fixTextBoxResizing1;
		private System.Windows.Forms.TabPage pgLabels;
		private System.Windows.Forms.GroupBox innerGroupBox;
		private System.Windows.Forms.ComboBox outerComboBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckedListBox innerCheckedListBox;
		private System.Windows.Forms.TextBox innerTextBox;
		private System.Windows.Forms.GroupBox outerGroupBox;
		private System.Windows.Forms.CheckedListBox outerCheckedListBox;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox outerTextBox;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TabPage pgMisc;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TrackBar radiusTrackBar;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox subTitleTextBox;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox titleTextBox;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.NumericUpDown pieceOutNumericUpDown;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.TabPage pgLegend;
		private System.Windows.Forms.CheckBox showBorderCheckBox;
		private System.Windows.Forms.ComboBox alignComboBox;
		private System.Windows.Forms.ComboBox positionComboBox;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.NumericUpDown columnsNumericUpDown;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox insteadTextBox;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.CheckedListBox labelsCheckedListBox;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.ComboBox dataFieldComboBox;
		private System.Windows.Forms.ComboBox dataMemberComboBox;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.ComboBox innerComboBox;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.TrackBar threeDTension;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.TrackBar doughnutThickness;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.TrackBar threeDThickness;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.TrackBar startAngleTrackBar;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ImageList imageList2;
		private System.Windows.Forms.Button finishButton;

		/// <summary>
		/// Holds enum choices made by the selection handlers until Apply copies them; Apply reads a
		/// value only when its combo or list has a selection.
		/// </summary>
		WizardBuffer buffer;
		/// <summary>
		/// Step captions indexed by tab index; filled by FillHeaders before any tab change can
		/// occur.
		/// </summary>
		List<string> stepHeaders;

		/// <summary>
		/// Designer site given to the constructor. When it is null, the data-member combo holds
		/// only its first entry and that entry's add command does nothing.
		/// </summary>
		ISite site;
		/// <summary>
		/// Set by ShowWizard; Apply and OnComponentChanged dereference it, so they only work after
		/// ShowWizard.
		/// </summary>
		PieChart pieChart;

		/// <summary>
		/// One tooltip per slider, each showing the slider's current value; the Scroll handlers
		/// refresh them.
		/// </summary>
		private ToolTip radToolTip;
		private ToolTip defaultToolTip;
		private ToolTip startAngleToolTip;
		private ToolTip tensionToolTip;
		private ToolTip thickToolTip;

		/// <summary>
		/// The order matters: controls must exist before the headers, buffer and tooltips are set
		/// up, and the data-member combo is rebuilt last so it reflects the site's components.
		/// </summary>
		public PieChartWizardForm(ISite site)
		{
			InitializeComponent();

			this.site = site;

			FillHeaders();

			buffer = new WizardBuffer();

			radToolTip = new ToolTip();
			// Seeds each tooltip with the designer's initial value, e.g. "100" for the radius,
			// until the first scroll.
			radToolTip.SetToolTip(radiusTrackBar, radiusTrackBar.Value.ToString());

			startAngleToolTip = new ToolTip();
			startAngleToolTip.SetToolTip(startAngleTrackBar, startAngleTrackBar.Value.ToString());

			tensionToolTip = new ToolTip();
			tensionToolTip.SetToolTip(threeDTension, threeDTension.Value.ToString());

			thickToolTip = new ToolTip();
			thickToolTip.SetToolTip(threeDThickness, threeDThickness.Value.ToString());

			defaultToolTip = new ToolTip();
			defaultToolTip.SetToolTip(doughnutThickness, doughnutThickness.Value.ToString());

			// Replaces the combo's designer-added single entry with the same entry followed by any
			// bindable components.
			GetDesignerDataSources();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
		/// <summary>
		/// Builds the tabs in the order the tab indices rely on: type, data, labels, misc, legend.
		/// Pie-type items 0 to 3 match the cases in chartTypeListView_SelectedIndexChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(global::IxvoTran.Charting.CoreUtilities.GetString(1), 0);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(global::IxvoTran.Charting.CoreUtilities.GetString(12), 1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(global::IxvoTran.Charting.CoreUtilities.GetString(33), 2);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(global::IxvoTran.Charting.CoreUtilities.GetString(44), 3);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PieChartWizardForm));
			this.stepIndicatorLabel = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.prevButton = new System.Windows.Forms.Button();
			this.nextButton = new System.Windows.Forms.Button();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.pgPieType = new System.Windows.Forms.TabPage();
			this.pieTypeListView = new System.Windows.Forms.ListView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.pgData = new System.Windows.Forms.TabPage();
			this.label20 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.labelsCheckedListBox = new System.Windows.Forms.CheckedListBox();
			this.fixTextBoxResizing1 = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.dataFieldComboBox = new System.Windows.Forms.ComboBox();
			this.dataMemberComboBox = new System.Windows.Forms.ComboBox();
			this.label17 = new System.Windows.Forms.Label();
			this.pgLabels = new System.Windows.Forms.TabPage();
			this.outerGroupBox = new System.Windows.Forms.GroupBox();
			this.outerCheckedListBox = new System.Windows.Forms.CheckedListBox();
			this.label5 = new System.Windows.Forms.Label();
			this.outerTextBox = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.outerComboBox = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.innerGroupBox = new System.Windows.Forms.GroupBox();
			this.innerComboBox = new System.Windows.Forms.ComboBox();
			this.label19 = new System.Windows.Forms.Label();
			this.innerCheckedListBox = new System.Windows.Forms.CheckedListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.innerTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.pgMisc = new System.Windows.Forms.TabPage();
			this.startAngleTrackBar = new System.Windows.Forms.TrackBar();
			this.label24 = new System.Windows.Forms.Label();
			this.doughnutThickness = new System.Windows.Forms.TrackBar();
			this.label22 = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.threeDTension = new System.Windows.Forms.TrackBar();
			this.threeDThickness = new System.Windows.Forms.TrackBar();
			this.label23 = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.pieceOutNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.radiusTrackBar = new System.Windows.Forms.TrackBar();
			this.label7 = new System.Windows.Forms.Label();
			this.subTitleTextBox = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.titleTextBox = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.pgLegend = new System.Windows.Forms.TabPage();
			this.showBorderCheckBox = new System.Windows.Forms.CheckBox();
			this.alignComboBox = new System.Windows.Forms.ComboBox();
			this.positionComboBox = new System.Windows.Forms.ComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.columnsNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.label14 = new System.Windows.Forms.Label();
			this.insteadTextBox = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.finishButton = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.pgPieType.SuspendLayout();
			this.pgData.SuspendLayout();
			this.pgLabels.SuspendLayout();
			this.outerGroupBox.SuspendLayout();
			this.innerGroupBox.SuspendLayout();
			this.pgMisc.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.startAngleTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.doughnutThickness)).BeginInit();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.threeDTension)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.threeDThickness)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pieceOutNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radiusTrackBar)).BeginInit();
			this.pgLegend.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.columnsNumericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// stepIndicatorLabel
			// 
			this.stepIndicatorLabel.AutoSize = true;
			this.stepIndicatorLabel.Location = new System.Drawing.Point(4, 9);
			this.stepIndicatorLabel.Name = "stepIndicatorLabel";
			this.stepIndicatorLabel.Size = new System.Drawing.Size(64, 13);
			this.stepIndicatorLabel.TabIndex = 0;
			this.stepIndicatorLabel.Text = "pie type:";
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(251, 28);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// prevButton
			// 
			this.prevButton.Enabled = false;
			this.prevButton.Location = new System.Drawing.Point(332, 28);
			this.prevButton.Name = "prevButton";
			this.prevButton.Size = new System.Drawing.Size(75, 23);
			this.prevButton.TabIndex = 2;
			this.prevButton.Text = "< Previous";
			this.prevButton.UseVisualStyleBackColor = true;
			this.prevButton.Click += new System.EventHandler(this.prevButton_Click);
			// 
			// nextButton
			// 
			this.nextButton.Location = new System.Drawing.Point(413, 28);
			this.nextButton.Name = "nextButton";
			this.nextButton.Size = new System.Drawing.Size(75, 23);
			this.nextButton.TabIndex = 3;
			this.nextButton.Text = "Next >";
			this.nextButton.UseVisualStyleBackColor = true;
			this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.pgPieType);
			this.tabControl.Controls.Add(this.pgData);
			this.tabControl.Controls.Add(this.pgLabels);
			this.tabControl.Controls.Add(this.pgMisc);
			this.tabControl.Controls.Add(this.pgLegend);
			this.tabControl.Location = new System.Drawing.Point(7, 57);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(573, 442);
			this.tabControl.TabIndex = 4;
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.TabSelectedIndexChanged);
			// 
			// pgPieType
			// 
			this.pgPieType.Controls.Add(this.pieTypeListView);
			this.pgPieType.Location = new System.Drawing.Point(4, 22);
			this.pgPieType.Name = "pgPieType";
			this.pgPieType.Padding = new System.Windows.Forms.Padding(3);
			this.pgPieType.Size = new System.Drawing.Size(565, 416);
			this.pgPieType.TabIndex = 0;
			this.pgPieType.Text = "type selection";
			this.pgPieType.UseVisualStyleBackColor = true;
			// 
			// pieTypeListView
			// 
			this.pieTypeListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4});
			this.pieTypeListView.LargeImageList = this.imageList1;
			this.pieTypeListView.Location = new System.Drawing.Point(3, 17);
			this.pieTypeListView.MultiSelect = false;
			this.pieTypeListView.Name = "pieTypeListView";
			this.pieTypeListView.Size = new System.Drawing.Size(554, 392);
			this.pieTypeListView.TabIndex = 0;
			this.pieTypeListView.UseCompatibleStateImageBehavior = false;
			this.pieTypeListView.SelectedIndexChanged += new System.EventHandler(this.chartTypeListView_SelectedIndexChanged);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "Simple.png");
			this.imageList1.Images.SetKeyName(1, "Pie3d.png");
			this.imageList1.Images.SetKeyName(2, "DoughnutFlat.png");
			this.imageList1.Images.SetKeyName(3, "DoughnutCrossSect.png");
			// 
			// pgData
			// 
			this.pgData.Controls.Add(this.label20);
			this.pgData.Controls.Add(this.label16);
			this.pgData.Controls.Add(this.label1);
			this.pgData.Controls.Add(this.labelsCheckedListBox);
			this.pgData.Controls.Add(this.fixTextBoxResizing1);
			this.pgData.Controls.Add(this.label18);
			this.pgData.Controls.Add(this.dataFieldComboBox);
			this.pgData.Controls.Add(this.dataMemberComboBox);
			this.pgData.Controls.Add(this.label17);
			this.pgData.Location = new System.Drawing.Point(4, 22);
			this.pgData.Name = "pgData";
			this.pgData.Padding = new System.Windows.Forms.Padding(3);
			this.pgData.Size = new System.Drawing.Size(565, 416);
			this.pgData.TabIndex = 1;
			this.pgData.Text = "chart data";
			this.pgData.UseVisualStyleBackColor = true;
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(11, 208);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(55, 13);
			this.label20.TabIndex = 28;
			this.label20.Text = "InnerData";
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(12, 104);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(68, 13);
			this.label16.TabIndex = 27;
			this.label16.Text = "DataMember";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(212, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "The path to the chart\'s data source (DataMember):";
			// 
			// labelsCheckedListBox
			// 
			this.labelsCheckedListBox.CheckOnClick = true;
			this.labelsCheckedListBox.FormattingEnabled = true;
			this.labelsCheckedListBox.Location = new System.Drawing.Point(15, 224);
			this.labelsCheckedListBox.Name = "labelsCheckedListBox";
			this.labelsCheckedListBox.Size = new System.Drawing.Size(120, 79);
			this.labelsCheckedListBox.TabIndex = 26;
			// 
			// fixTextBoxResizing1
			// 
			this.fixTextBoxResizing1.Location = new System.Drawing.Point(14, 36);
			this.fixTextBoxResizing1.Name = "fixTextBoxResizing1";
			this.fixTextBoxResizing1.Size = new System.Drawing.Size(229, 20);
			this.fixTextBoxResizing1.TabIndex = 1;
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(11, 154);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(73, 13);
			this.label18.TabIndex = 25;
			this.label18.Text = "DataField";
			// 
			// dataFieldComboBox
			// 
			this.dataFieldComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dataFieldComboBox.FormattingEnabled = true;
			this.dataFieldComboBox.Location = new System.Drawing.Point(14, 170);
			this.dataFieldComboBox.Name = "dataFieldComboBox";
			this.dataFieldComboBox.Size = new System.Drawing.Size(121, 21);
			this.dataFieldComboBox.TabIndex = 24;
			this.dataFieldComboBox.SelectedIndexChanged += new System.EventHandler(this.dataFieldComboBox_SelectedIndexChanged);
			// 
			// dataMemberComboBox
			// 
			this.dataMemberComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dataMemberComboBox.FormattingEnabled = true;
			this.dataMemberComboBox.Items.AddRange(new object[] {
            global::IxvoTran.Charting.CoreUtilities.GetString(745)});
			this.dataMemberComboBox.Location = new System.Drawing.Point(14, 120);
			this.dataMemberComboBox.Name = "dataMemberComboBox";
			this.dataMemberComboBox.Size = new System.Drawing.Size(121, 21);
			this.dataMemberComboBox.TabIndex = 23;
			this.dataMemberComboBox.SelectedIndexChanged += new System.EventHandler(this.dataMemberComboBox_SelectedIndexChanged);
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(12, 80);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(162, 13);
			this.label17.TabIndex = 22;
			this.label17.Text = "The name of a field in the data:";
			// 
			// pgLabels
			// 
			this.pgLabels.Controls.Add(this.outerGroupBox);
			this.pgLabels.Controls.Add(this.innerGroupBox);
			this.pgLabels.Location = new System.Drawing.Point(4, 22);
			this.pgLabels.Name = "pgLabels";
			this.pgLabels.Padding = new System.Windows.Forms.Padding(3);
			this.pgLabels.Size = new System.Drawing.Size(565, 416);
			this.pgLabels.TabIndex = 3;
			this.pgLabels.Text = "labels";
			this.pgLabels.UseVisualStyleBackColor = true;
			// 
			// outerGroupBox
			// 
			this.outerGroupBox.Controls.Add(this.outerCheckedListBox);
			this.outerGroupBox.Controls.Add(this.label5);
			this.outerGroupBox.Controls.Add(this.outerTextBox);
			this.outerGroupBox.Controls.Add(this.label6);
			this.outerGroupBox.Controls.Add(this.outerComboBox);
			this.outerGroupBox.Controls.Add(this.label8);
			this.outerGroupBox.Location = new System.Drawing.Point(278, 15);
			this.outerGroupBox.Name = "outerGroupBox";
			this.outerGroupBox.Size = new System.Drawing.Size(275, 394);
			this.outerGroupBox.TabIndex = 1;
			this.outerGroupBox.TabStop = false;
			this.outerGroupBox.Text = "outer labels";
			// 
			// outerCheckedListBox
			// 
			this.outerCheckedListBox.CheckOnClick = true;
			this.outerCheckedListBox.Enabled = false;
			this.outerCheckedListBox.FormattingEnabled = true;
			this.outerCheckedListBox.Location = new System.Drawing.Point(24, 163);
			this.outerCheckedListBox.Name = "outerCheckedListBox";
			this.outerCheckedListBox.Size = new System.Drawing.Size(159, 94);
			this.outerCheckedListBox.TabIndex = 25;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Enabled = false;
			this.label5.Location = new System.Drawing.Point(21, 147);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(162, 13);
			this.label5.TabIndex = 24;
			this.label5.Text = "The name of a field in the data:";
			// 
			// outerTextBox
			// 
			this.outerTextBox.Enabled = false;
			this.outerTextBox.Location = new System.Drawing.Point(24, 110);
			this.outerTextBox.Name = "outerTextBox";
			this.outerTextBox.Size = new System.Drawing.Size(202, 20);
			this.outerTextBox.TabIndex = 23;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Enabled = false;
			this.label6.Location = new System.Drawing.Point(21, 94);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(120, 13);
			this.label6.TabIndex = 21;
			this.label6.Text = "Separate labels string:";
			// 
			// outerComboBox
			// 
			this.outerComboBox.FormattingEnabled = true;
			this.outerComboBox.Items.AddRange(new object[] {
            global::IxvoTran.Charting.CoreUtilities.GetString(1195),
            global::IxvoTran.Charting.CoreUtilities.GetString(461),
            global::IxvoTran.Charting.CoreUtilities.GetString(1216),
            global::IxvoTran.Charting.CoreUtilities.GetString(1227)});
			this.outerComboBox.Location = new System.Drawing.Point(77, 29);
			this.outerComboBox.Name = "outerComboBox";
			this.outerComboBox.Size = new System.Drawing.Size(121, 21);
			this.outerComboBox.TabIndex = 1;
			this.outerComboBox.SelectedIndexChanged += new System.EventHandler(this.outerComboBox_SelectedIndexChanged);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(6, 32);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(68, 13);
			this.label8.TabIndex = 1;
			this.label8.Text = "Label source:";
			// 
			// innerGroupBox
			// 
			this.innerGroupBox.Controls.Add(this.innerComboBox);
			this.innerGroupBox.Controls.Add(this.label19);
			this.innerGroupBox.Controls.Add(this.innerCheckedListBox);
			this.innerGroupBox.Controls.Add(this.label2);
			this.innerGroupBox.Controls.Add(this.innerTextBox);
			this.innerGroupBox.Controls.Add(this.label3);
			this.innerGroupBox.Location = new System.Drawing.Point(6, 15);
			this.innerGroupBox.Name = "innerGroupBox";
			this.innerGroupBox.Size = new System.Drawing.Size(256, 394);
			this.innerGroupBox.TabIndex = 0;
			this.innerGroupBox.TabStop = false;
			this.innerGroupBox.Text = "inner labels";
			// 
			// innerComboBox
			// 
			this.innerComboBox.FormattingEnabled = true;
			this.innerComboBox.Items.AddRange(new object[] {
            global::IxvoTran.Charting.CoreUtilities.GetString(1195),
            global::IxvoTran.Charting.CoreUtilities.GetString(461),
            global::IxvoTran.Charting.CoreUtilities.GetString(1216),
            global::IxvoTran.Charting.CoreUtilities.GetString(1227)});
			this.innerComboBox.Location = new System.Drawing.Point(77, 34);
			this.innerComboBox.Name = "innerComboBox";
			this.innerComboBox.Size = new System.Drawing.Size(121, 21);
			this.innerComboBox.TabIndex = 17;
			this.innerComboBox.SelectedIndexChanged += new System.EventHandler(this.innerComboBox_SelectedIndexChanged);
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(6, 37);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(68, 13);
			this.label19.TabIndex = 16;
			this.label19.Text = "Label source:";
			// 
			// innerCheckedListBox
			// 
			this.innerCheckedListBox.CheckOnClick = true;
			this.innerCheckedListBox.Enabled = false;
			this.innerCheckedListBox.FormattingEnabled = true;
			this.innerCheckedListBox.Location = new System.Drawing.Point(9, 173);
			this.innerCheckedListBox.Name = "innerCheckedListBox";
			this.innerCheckedListBox.Size = new System.Drawing.Size(159, 94);
			this.innerCheckedListBox.TabIndex = 15;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Enabled = false;
			this.label2.Location = new System.Drawing.Point(6, 157);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(162, 13);
			this.label2.TabIndex = 14;
			this.label2.Text = "The name of a field in the data:";
			// 
			// innerTextBox
			// 
			this.innerTextBox.Enabled = false;
			this.innerTextBox.Location = new System.Drawing.Point(8, 110);
			this.innerTextBox.Name = "innerTextBox";
			this.innerTextBox.Size = new System.Drawing.Size(202, 20);
			this.innerTextBox.TabIndex = 13;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Enabled = false;
			this.label3.Location = new System.Drawing.Point(6, 94);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(119, 13);
			this.label3.TabIndex = 1;
			this.label3.Text = "Separate labels string:";
			// 
			// pgMisc
			// 
			this.pgMisc.Controls.Add(this.startAngleTrackBar);
			this.pgMisc.Controls.Add(this.label24);
			this.pgMisc.Controls.Add(this.doughnutThickness);
			this.pgMisc.Controls.Add(this.label22);
			this.pgMisc.Controls.Add(this.groupBox4);
			this.pgMisc.Controls.Add(this.pieceOutNumericUpDown);
			this.pgMisc.Controls.Add(this.label11);
			this.pgMisc.Controls.Add(this.radiusTrackBar);
			this.pgMisc.Controls.Add(this.label7);
			this.pgMisc.Controls.Add(this.subTitleTextBox);
			this.pgMisc.Controls.Add(this.label9);
			this.pgMisc.Controls.Add(this.titleTextBox);
			this.pgMisc.Controls.Add(this.label10);
			this.pgMisc.Location = new System.Drawing.Point(4, 22);
			this.pgMisc.Name = "pgMisc";
			this.pgMisc.Padding = new System.Windows.Forms.Padding(3);
			this.pgMisc.Size = new System.Drawing.Size(565, 416);
			this.pgMisc.TabIndex = 4;
			this.pgMisc.Text = "misc";
			this.pgMisc.UseVisualStyleBackColor = true;
			// 
			// startAngleTrackBar
			// 
			this.startAngleTrackBar.BackColor = System.Drawing.SystemColors.Control;
			this.startAngleTrackBar.LargeChange = 10;
			this.startAngleTrackBar.Location = new System.Drawing.Point(130, 155);
			this.startAngleTrackBar.Maximum = 360;
			this.startAngleTrackBar.Name = "startAngleTrackBar";
			this.startAngleTrackBar.Size = new System.Drawing.Size(215, 45);
			this.startAngleTrackBar.SmallChange = 5;
			this.startAngleTrackBar.TabIndex = 18;
			this.startAngleTrackBar.TickFrequency = 10;
			this.startAngleTrackBar.Scroll += new System.EventHandler(this.startAngleTrackBar_Scroll);
			// 
			// label24
			// 
			this.label24.AutoSize = true;
			this.label24.Location = new System.Drawing.Point(15, 169);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(62, 13);
			this.label24.TabIndex = 17;
			this.label24.Text = "Beginning angle";
			// 
			// doughnutThickness
			// 
			this.doughnutThickness.BackColor = System.Drawing.SystemColors.Control;
			this.doughnutThickness.Location = new System.Drawing.Point(130, 210);
			this.doughnutThickness.Maximum = 90;
			this.doughnutThickness.Minimum = 10;
			this.doughnutThickness.Name = "doughnutThickness";
			this.doughnutThickness.Size = new System.Drawing.Size(215, 45);
			this.doughnutThickness.SmallChange = 2;
			this.doughnutThickness.TabIndex = 16;
			this.doughnutThickness.TickFrequency = 5;
			this.doughnutThickness.Value = 50;
			this.doughnutThickness.Scroll += new System.EventHandler(this.doughnutThickness_Scroll);
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(15, 224);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(109, 13);
			this.label22.TabIndex = 15;
			this.label22.Text = "Doughnut thickness";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.threeDTension);
			this.groupBox4.Controls.Add(this.threeDThickness);
			this.groupBox4.Controls.Add(this.label23);
			this.groupBox4.Controls.Add(this.label21);
			this.groupBox4.Location = new System.Drawing.Point(18, 278);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(333, 119);
			this.groupBox4.TabIndex = 14;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "3D visualization";
			// 
			// threeDTension
			// 
			this.threeDTension.BackColor = System.Drawing.SystemColors.Control;
			this.threeDTension.Location = new System.Drawing.Point(103, 66);
			this.threeDTension.Maximum = 90;
			this.threeDTension.Minimum = 10;
			this.threeDTension.Name = "threeDTension";
			this.threeDTension.Size = new System.Drawing.Size(215, 45);
			this.threeDTension.SmallChange = 2;
			this.threeDTension.TabIndex = 16;
			this.threeDTension.TickFrequency = 5;
			this.threeDTension.Value = 30;
			this.threeDTension.Scroll += new System.EventHandler(this.threeDTension_Scroll);
			// 
			// threeDThickness
			// 
			this.threeDThickness.BackColor = System.Drawing.SystemColors.Control;
			this.threeDThickness.Location = new System.Drawing.Point(103, 19);
			this.threeDThickness.Maximum = 100;
			this.threeDThickness.Minimum = 10;
			this.threeDThickness.Name = "threeDThickness";
			this.threeDThickness.Size = new System.Drawing.Size(215, 45);
			this.threeDThickness.SmallChange = 2;
			this.threeDThickness.TabIndex = 11;
			this.threeDThickness.TickFrequency = 5;
			this.threeDThickness.Value = 20;
			this.threeDThickness.Scroll += new System.EventHandler(this.threeDThickness_Scroll);
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new System.Drawing.Point(18, 75);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(65, 13);
			this.label23.TabIndex = 15;
			this.label23.Text = "Thickness";
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new System.Drawing.Point(18, 28);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(76, 13);
			this.label21.TabIndex = 10;
			this.label21.Text = "Pseudo depth";
			// 
			// pieceOutNumericUpDown
			// 
			this.pieceOutNumericUpDown.Location = new System.Drawing.Point(104, 114);
			this.pieceOutNumericUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.pieceOutNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			this.pieceOutNumericUpDown.Name = "pieceOutNumericUpDown";
			this.pieceOutNumericUpDown.Size = new System.Drawing.Size(43, 20);
			this.pieceOutNumericUpDown.TabIndex = 11;
			this.pieceOutNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(15, 116);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(83, 13);
			this.label11.TabIndex = 10;
			this.label11.Text = "Pieces out index:";
			// 
			// radiusTrackBar
			// 
			this.radiusTrackBar.BackColor = System.Drawing.SystemColors.Control;
			this.radiusTrackBar.LargeChange = 20;
			this.radiusTrackBar.Location = new System.Drawing.Point(100, 57);
			this.radiusTrackBar.Maximum = 300;
			this.radiusTrackBar.Minimum = 100;
			this.radiusTrackBar.Name = "radiusTrackBar";
			this.radiusTrackBar.Size = new System.Drawing.Size(215, 45);
			this.radiusTrackBar.SmallChange = 5;
			this.radiusTrackBar.TabIndex = 9;
			this.radiusTrackBar.TickFrequency = 10;
			this.radiusTrackBar.Value = 100;
			this.radiusTrackBar.Scroll += new System.EventHandler(this.radiusTrackBar_Scroll);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(15, 66);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(79, 13);
			this.label7.TabIndex = 8;
			this.label7.Text = "Pie radius length";
			// 
			// subTitleTextBox
			// 
			this.subTitleTextBox.Location = new System.Drawing.Point(226, 16);
			this.subTitleTextBox.Name = "subTitleTextBox";
			this.subTitleTextBox.Size = new System.Drawing.Size(110, 20);
			this.subTitleTextBox.TabIndex = 7;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(175, 20);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(45, 13);
			this.label9.TabIndex = 6;
			this.label9.Text = "Subtitle:";
			// 
			// titleTextBox
			// 
			this.titleTextBox.Location = new System.Drawing.Point(51, 13);
			this.titleTextBox.Name = "titleTextBox";
			this.titleTextBox.Size = new System.Drawing.Size(110, 20);
			this.titleTextBox.TabIndex = 5;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(15, 19);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(30, 13);
			this.label10.TabIndex = 4;
			this.label10.Text = "Title:";
			// 
			// pgLegend
			// 
			this.pgLegend.Controls.Add(this.showBorderCheckBox);
			this.pgLegend.Controls.Add(this.alignComboBox);
			this.pgLegend.Controls.Add(this.positionComboBox);
			this.pgLegend.Controls.Add(this.label12);
			this.pgLegend.Controls.Add(this.label13);
			this.pgLegend.Controls.Add(this.columnsNumericUpDown);
			this.pgLegend.Controls.Add(this.label14);
			this.pgLegend.Controls.Add(this.insteadTextBox);
			this.pgLegend.Controls.Add(this.label15);
			this.pgLegend.Location = new System.Drawing.Point(4, 22);
			this.pgLegend.Name = "pgLegend";
			this.pgLegend.Padding = new System.Windows.Forms.Padding(3);
			this.pgLegend.Size = new System.Drawing.Size(565, 416);
			this.pgLegend.TabIndex = 6;
			this.pgLegend.Text = "legend";
			this.pgLegend.UseVisualStyleBackColor = true;
			// 
			// showBorderCheckBox
			// 
			this.showBorderCheckBox.AutoSize = true;
			this.showBorderCheckBox.Location = new System.Drawing.Point(439, 17);
			this.showBorderCheckBox.Name = "showBorderCheckBox";
			this.showBorderCheckBox.Size = new System.Drawing.Size(84, 17);
			this.showBorderCheckBox.TabIndex = 19;
			this.showBorderCheckBox.Text = "Show border";
			this.showBorderCheckBox.UseVisualStyleBackColor = true;
			// 
			// alignComboBox
			// 
			this.alignComboBox.FormattingEnabled = true;
			this.alignComboBox.Items.AddRange(new object[] {
            global::IxvoTran.Charting.CoreUtilities.GetString(2416),
            global::IxvoTran.Charting.CoreUtilities.GetString(2427),
            global::IxvoTran.Charting.CoreUtilities.GetString(2440)});
			this.alignComboBox.Location = new System.Drawing.Point(420, 53);
			this.alignComboBox.Name = "alignComboBox";
			this.alignComboBox.Size = new System.Drawing.Size(103, 21);
			this.alignComboBox.TabIndex = 18;
			this.alignComboBox.SelectedIndexChanged += new System.EventHandler(this.alignComboBox_SelectedIndexChanged);
			// 
			// positionComboBox
			// 
			this.positionComboBox.FormattingEnabled = true;
			this.positionComboBox.Items.AddRange(new object[] {
            global::IxvoTran.Charting.CoreUtilities.GetString(2484),
            global::IxvoTran.Charting.CoreUtilities.GetString(2497),
            global::IxvoTran.Charting.CoreUtilities.GetString(2506),
            global::IxvoTran.Charting.CoreUtilities.GetString(2517)});
			this.positionComboBox.Location = new System.Drawing.Point(234, 48);
			this.positionComboBox.Name = "positionComboBox";
			this.positionComboBox.Size = new System.Drawing.Size(97, 21);
			this.positionComboBox.TabIndex = 17;
			this.positionComboBox.SelectedIndexChanged += new System.EventHandler(this.positionComboBox_SelectedIndexChanged);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(358, 56);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(56, 13);
			this.label12.TabIndex = 16;
			this.label12.Text = "Alignment:";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(181, 53);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(47, 13);
			this.label13.TabIndex = 15;
			this.label13.Text = "Position:";
			// 
			// columnsNumericUpDown
			// 
			this.columnsNumericUpDown.Location = new System.Drawing.Point(113, 49);
			this.columnsNumericUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.columnsNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.columnsNumericUpDown.Name = "columnsNumericUpDown";
			this.columnsNumericUpDown.Size = new System.Drawing.Size(40, 20);
			this.columnsNumericUpDown.TabIndex = 14;
			this.columnsNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(15, 51);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(92, 13);
			this.label14.TabIndex = 13;
			this.label14.Text = "Number of columns";
			// 
			// insteadTextBox
			// 
			this.insteadTextBox.Location = new System.Drawing.Point(166, 14);
			this.insteadTextBox.Name = "insteadTextBox";
			this.insteadTextBox.Size = new System.Drawing.Size(248, 20);
			this.insteadTextBox.TabIndex = 12;
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(15, 14);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(128, 13);
			this.label15.TabIndex = 11;
			this.label15.Text = "Labels instead of axis data:";
			// 
			// imageList2
			// 
			this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList2.Images.SetKeyName(0, "Ok.png");
			this.imageList2.Images.SetKeyName(1, "Prev.png");
			this.imageList2.Images.SetKeyName(2, "Next.png");
			// 
			// finishButton
			// 
			this.finishButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.finishButton.Location = new System.Drawing.Point(493, 28);
			this.finishButton.Name = "finishButton";
			this.finishButton.Size = new System.Drawing.Size(75, 23);
			this.finishButton.TabIndex = 8;
			this.finishButton.Text = "Finish";
			this.finishButton.UseVisualStyleBackColor = true;
			this.finishButton.Click += new System.EventHandler(this.finishButton_Click);
			// 
			// PieChartWizardForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(576, 500);
			this.Controls.Add(this.finishButton);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.nextButton);
			this.Controls.Add(this.prevButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.stepIndicatorLabel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "PieChartWizardForm";
			this.Text = "PieChartWizardForm";
			this.tabControl.ResumeLayout(false);
			this.pgPieType.ResumeLayout(false);
			this.pgData.ResumeLayout(false);
			this.pgData.PerformLayout();
			this.pgLabels.ResumeLayout(false);
			this.outerGroupBox.ResumeLayout(false);
			this.outerGroupBox.PerformLayout();
			this.innerGroupBox.ResumeLayout(false);
			this.innerGroupBox.PerformLayout();
			this.pgMisc.ResumeLayout(false);
			this.pgMisc.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.startAngleTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.doughnutThickness)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.threeDTension)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.threeDThickness)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pieceOutNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radiusTrackBar)).EndInit();
			this.pgLegend.ResumeLayout(false);
			this.pgLegend.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.columnsNumericUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// ShowDialog blocks until the form closes. Finish carries DialogResult.OK, so only that
        /// path applies changes; Cancel or closing the window leaves the chart untouched.
        /// </summary>
        public void ShowWizard(PieChart chart){
			this.pieChart = chart;
			
			DialogResult result = ShowDialog();
			if (DialogResult.OK == result){
				Apply();
				OnComponentChanged();
			}
		}

		/// <summary>
		/// Reports a change with null member and values so the designer treats the whole chart as
		/// modified. Without a site this does nothing.
		/// </summary>
		private void OnComponentChanged(){
			if (pieChart.Site != null){
				IComponentChangeService changeService = 
					pieChart.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				if(changeService != null)
					changeService.OnComponentChanged(pieChart, null, null, null);
			}
		}

		#region Steps Handling
		/// <summary>
		/// Seven captions for five tabs; TabSelectedIndexChanged only ever reads indices 0 to 4.
		/// </summary>
		private void FillHeaders(){
			stepHeaders = new List<string>(7);

            stepHeaders.Add(global::IxvoTran.Charting.CoreUtilities.GetString(3045));
            stepHeaders.Add(global::IxvoTran.Charting.CoreUtilities.GetString(3112));
            stepHeaders.Add(global::IxvoTran.Charting.CoreUtilities.GetString(3324));
            stepHeaders.Add(global::IxvoTran.Charting.CoreUtilities.GetString(3480));
            stepHeaders.Add(global::IxvoTran.Charting.CoreUtilities.GetString(3626));
            stepHeaders.Add(global::IxvoTran.Charting.CoreUtilities.GetString(3693));
            stepHeaders.Add(global::IxvoTran.Charting.CoreUtilities.GetString(3724));

		}
		#endregion
		#region Step one

		/// <summary>
		/// The event also fires when the selection is cleared, with zero selected items; returning
		/// then keeps the previous PieType in the buffer.
		/// </summary>
		private void chartTypeListView_SelectedIndexChanged( object sender, EventArgs e ){
			if (this.pieTypeListView.SelectedIndices.Count < 1)
				return;

			switch ( this.pieTypeListView.SelectedIndices[0] ){
				case 0:	buffer.PieType = PieType.Simple;	break;
				case 1:	buffer.PieType = PieType.Pie3d;		break;
				case 2:	buffer.PieType = PieType.Doughnut;	break;
				case 3:	buffer.PieType = PieType.DoughnutCrossSection;	break;
			}
		}
		#endregion
		#region Shared step

		private void TabSelectedIndexChanged( object sender, EventArgs e )
		{
            TabControl theTab = sender as TabControl;

            // The range check keeps the list index valid if the tab count and caption count
            // differ.
            if (theTab.SelectedIndex > -1 && theTab.SelectedIndex < stepHeaders.Count)
                this.stepIndicatorLabel.Text = stepHeaders[theTab.SelectedIndex];

            // The first page has no predecessor. For example, with five tabs, index 0 disables
            // Previous and index 4 disables Next.
            if (theTab.SelectedIndex == 0)
            {
                prevButton.Enabled = false;
            }
            else
            {
                prevButton.Enabled = true;
            }

            if (theTab.SelectedIndex == theTab.TabCount - 1)
            {
                nextButton.Enabled = false;
            }
            else
            {
                nextButton.Enabled = true;
            }
        }

		private void prevButton_Click( object sender, System.EventArgs e )
		{
			int cur = tabControl.SelectedIndex;
			// Guards against stepping below the first tab; Next uses the matching upper bound.
			if (cur > 0)
				tabControl.SelectedIndex = cur - 1;
		}

		private void nextButton_Click( object sender, System.EventArgs e )
		{
			int cur = tabControl.SelectedIndex;
			if (cur < tabControl.TabCount - 1)
				tabControl.SelectedIndex = cur + 1;
		}
		#endregion
		#region Step six 

		/// <summary>
		/// Most settings overwrite the chart only when the user supplied something: non-empty text
		/// or a made selection. Sliders, numeric boxes, the border check and the legend labels are
		/// always written.
		/// </summary>
		private void Apply(){
			pieChart.PieType = buffer.PieType;

			// Index 0 is the add-data-source command entry, not a component, so it is never
			// stored.
			if(dataMemberComboBox.SelectedItem != null && dataMemberComboBox.SelectedIndex > 0)
				pieChart.DataSource = dataMemberComboBox.SelectedItem;

			// The field combo's selection is stored in DataMember.
			if (dataFieldComboBox.SelectedItem != null) {
                pieChart.DataMember = dataFieldComboBox.SelectedItem.ToString();
            }

            // Reads the first highlighted item, not the checked ones; with CheckOnClick a click
            // does both.
            if (labelsCheckedListBox.SelectedItems.Count > 0)
            {
                pieChart.DataField = labelsCheckedListBox.SelectedItems[0].ToString();
            }

			// Applied only when the text box is non-empty; its text is parsed as a list of
			// numbers.
			if (fixTextBoxResizing1.Text.Length > 0)
				pieChart.Data = Utilities.ParseNumberList(fixTextBoxResizing1.Text);

			if (innerComboBox.SelectedIndex > -1)
				pieChart.InnerLabelType = buffer.InnerLabelType;

			if (innerTextBox.Text.Length > 0)
				pieChart.InnerLabels = Utilities.ParseStringList(innerTextBox.Text);
            
            if (innerCheckedListBox.SelectedItems.Count > 0)
            {
                pieChart.InnerLabelsField = innerCheckedListBox.SelectedItems[0].ToString();
            }

			if (this.outerComboBox.SelectedIndex != -1)
                pieChart.OuterLabelType = buffer.OuterLabelType;

            if (outerTextBox.Text.Length > 0)
                pieChart.OuterLabels = Utilities.ParseStringList(outerTextBox.Text);

			if (outerCheckedListBox.SelectedItems.Count > 0)
				pieChart.OuterLabelsField = outerCheckedListBox.SelectedItems[0].ToString();		
        
            if (titleTextBox.Text.Length > 0)
                pieChart.TitleText = titleTextBox.Text;

            if (subTitleTextBox.Text.Length > 0)
                pieChart.SubTitleText = subTitleTextBox.Text;

            pieChart.RadiusLength = radiusTrackBar.Value;
            // The designer limits this box to -1 through 10 with no decimals, so the cast to int
            // loses nothing.
            pieChart.PieceOutIndex = (int)pieceOutNumericUpDown.Value;
            pieChart.StartAngle = startAngleTrackBar.Value;
            pieChart.DoughnutThickness = doughnutThickness.Value;

            pieChart.Pie3DTension = threeDTension.Value;
            pieChart.Pie3DThickness = threeDThickness.Value;

            // An empty text box resets the legend labels to an empty collection instead of keeping
            // the old ones.
            if (insteadTextBox.Text.Length > 0)
                pieChart.LegendLabels = Utilities.ParseStringList(insteadTextBox.Text);
            else
                pieChart.LegendLabels = new StringCollection();

            pieChart.LegendColumns = (int)columnsNumericUpDown.Value;

			// The check box picks between exactly two border values: checked means Single,
			// unchecked means None.
			if (showBorderCheckBox.Checked)
				pieChart.LegendBorder = Border.Single;
			else
				pieChart.LegendBorder = Border.None;

			// The buffer's legend values are only meaningful once the combo has a selection, hence
			// the index check.
			if (alignComboBox.SelectedIndex > -1)
				pieChart.LegendAlignment = buffer.LegendAlignment;
			
			if (positionComboBox.SelectedIndex > -1)
				pieChart.LegendPosition = buffer.LegendPosition;
		}
		#endregion
        #region Events Handling

        /// <summary>
        /// Handles the Click event of the finishButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void finishButton_Click( object sender, System.EventArgs e ){
            // The designer sets DialogResult.OK on this button, so closing here makes ShowWizard
            // call Apply.
            this.Close();
		}

        #region Step two

        /// <summary>
        /// Index 0 launches the add-data-source flow. Any other index reloads the field combo with
        /// the members of the chosen component.
        /// </summary>
        private void dataMemberComboBox_SelectedIndexChanged( object sender, EventArgs e ){
            if (dataMemberComboBox.SelectedIndex == 0) {
                AddDesignerDataSource();
            }
            else if (dataMemberComboBox.SelectedIndex > -1){

				if (dataMemberComboBox.SelectedItem != null){
					// Passing "" makes GetDataFileds query the component's own item properties.
					string[] fields = GetDataFileds( this.BindingContext, dataMemberComboBox.SelectedItem, "" );
				
					dataFieldComboBox.BeginUpdate();
					// Clears the text, items and selection before refilling, so no stale field
					// from an earlier source stays selected.
					dataFieldComboBox.Text = "";
					dataFieldComboBox.Items.Clear();
					dataFieldComboBox.SelectedItem = null;
					dataFieldComboBox.Items.AddRange( fields );
					dataFieldComboBox.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Shows the designer's add-new-data-source dialog and uses only the first source returned.
		/// When that source is a DataSet, each table gets a BindingSource added to the container. A
		/// cancelled dialog returns no group and changes nothing.
		/// </summary>
		private void AddDesignerDataSource(){
			if(site != null){
				IDesignerHost host = site.GetService(typeof(IDesignerHost)) as IDesignerHost;
				DataSourceProviderService srv = site.GetService(typeof(DataSourceProviderService)) as DataSourceProviderService;

				DataSourceGroup group = 
					srv.InvokeAddNewDataSource( this, FormStartPosition.CenterScreen );

				if (group != null){
					if (group.DataSources.Count > 0) {
						object instance = srv.AddDataSourceInstance(host, group.DataSources[0]);

						if ( instance is DataSet ){
							DataSet ds = (instance as DataSet);

							foreach (DataTable dt in ds.Tables){
								BindingSource bs = new BindingSource(ds, dt.TableName);
								site.Container.Add(bs);
								// Tells the designer service about each new BindingSource so it is
								// treated as a data source component.
								srv.NotifyDataSourceComponentAdded(bs);
							}
						}
						// Rebuilds the combo so the newly added components appear as choices.
						GetDesignerDataSources();
					}
				}
			}
		}

		/// <summary>
		/// Entry 0 is always the command item. After it, the combo lists each container component
		/// that implements IListSource or IEnumerable, in container order.
		/// </summary>
		private void GetDesignerDataSources(){
			dataMemberComboBox.Items.Clear();
			dataMemberComboBox.Items.Add(global::IxvoTran.Charting.CoreUtilities.GetString(745));

			if(site != null){
				foreach(IComponent comp in site.Container.Components){
					if(comp is IListSource || comp as IEnumerable != null) {
						dataMemberComboBox.Items.Add(comp);
					}
				}
			}
		}

		/// <summary>
		/// Asks the form's BindingContext for the currency manager of obj, or of obj at dataMem
		/// when one is given. It returns the names of its item properties in descriptor order. For
		/// example, a DataSet with dataMem set to a table name yields that table's column names.
		/// </summary>
		private string[] GetDataFileds(BindingContext ctx, object obj, string dataMem){
			List<string> props = new List<string>();

			PropertyDescriptorCollection propDC = 
				(dataMem == "") ? ctx[obj].GetItemProperties() : ctx[obj, dataMem].GetItemProperties();

			for (int i = 0; i < propDC.Count; i++){
				props.Add(propDC[i].Name);
			}

			return props.ToArray();
		}

		#endregion
		#region Step three

		/// <summary>
		/// Only index 0 enables the inner text box and field list; every other choice disables
		/// them. For example, choosing index 2 stores FromSeries and greys out both.
		/// </summary>
		private void innerComboBox_SelectedIndexChanged( object sender, EventArgs e ){
			ComboBox combo = sender as ComboBox;
			
			switch (combo.SelectedIndex){
				case 0:
					buffer.InnerLabelType = LabelType.FromValues;
					ChangeTextEnable(true);
					break;
				case 1:
					buffer.InnerLabelType = LabelType.FromSeparatedString;
					ChangeTextEnable(false);
					break;
				case 2:
					buffer.InnerLabelType = LabelType.FromSeries;
					ChangeTextEnable(false);
					break;
				case 3:
					buffer.InnerLabelType = LabelType.FromPoints;
					ChangeTextEnable(false);
					break;
			}
		}

		/// <summary>
		/// Mirrors the inner handler for the outer label controls, with the same index-to-enum
		/// mapping.
		/// </summary>
		private void outerComboBox_SelectedIndexChanged( object sender, EventArgs e ){
			ComboBox combo = sender as ComboBox;

			switch (combo.SelectedIndex){
				case 0:
					buffer.OuterLabelType = LabelType.FromValues;
					OuterStringEnableChange(true);
					break;
				case 1:
					buffer.OuterLabelType = LabelType.FromSeparatedString;
					OuterStringEnableChange(false);
					break;
				case 2:
					buffer.OuterLabelType = LabelType.FromSeries;
					OuterStringEnableChange(false);
					break;
				case 3:
					buffer.OuterLabelType = LabelType.FromPoints;
					OuterStringEnableChange(false);
					break;
			}
		}
		#endregion
		#region Step four slider change

		/// <summary>
		/// Shows the live value beside the slider while it is dragged.
		/// </summary>
		private void radiusTrackBar_Scroll( object sender, EventArgs e ){
			radToolTip.Show(radiusTrackBar.Value.ToString(), radiusTrackBar);
		}
		#endregion
		#region Step six sliders change
		private void startAngleTrackBar_Scroll( object sender, EventArgs e ){
			startAngleToolTip.Show(startAngleTrackBar.Value.ToString(), startAngleTrackBar);
		}

		private void doughnutThickness_Scroll( object sender, EventArgs e ){
			defaultToolTip.Show(doughnutThickness.Value.ToString(), doughnutThickness);
		}

		private void threeDThickness_Scroll( object sender, EventArgs e ){
			thickToolTip.Show(threeDThickness.Value.ToString(), threeDThickness);
		}

		private void threeDTension_Scroll( object sender, EventArgs e ){
			tensionToolTip.Show(threeDTension.Value.ToString(), threeDTension);
		}

		#endregion

		#region Local Methods

		/// <summary>
		/// label2's state stands for the whole group, so a repeated call with the same value
		/// returns without touching the controls.
		/// </summary>
		private void ChangeTextEnable(bool hasChanged){
			if (label2.Enabled == hasChanged)
				return;
			else {
				label2.Enabled = hasChanged;
				label3.Enabled = hasChanged;
				innerTextBox.Enabled = hasChanged;
				innerCheckedListBox.Enabled = hasChanged;
			}
		}

		/// <summary>
		/// label6's state stands for the outer group, in the same way as ChangeTextEnable.
		/// </summary>
		private void OuterStringEnableChange(bool hasChanged){
			if (label6.Enabled == hasChanged)
				return;
			else {
				label6.Enabled = hasChanged;
				label5.Enabled = hasChanged;
				outerTextBox.Enabled = hasChanged;
				outerCheckedListBox.Enabled = hasChanged;
			}
		}

		/// <summary>
		/// Treats the chosen field as a data member under the selected source and loads its
		/// property names into all three checked lists, so they always show the same names.
		/// </summary>
		private void dataFieldComboBox_SelectedIndexChanged( object sender, EventArgs e ){
			object dataSrc = dataMemberComboBox.SelectedItem;

			if (null == dataSrc || null == dataFieldComboBox.SelectedItem)
				return;

			string dataMem = dataFieldComboBox.SelectedItem.ToString();

			string[] props = GetDataFileds( this.BindingContext, dataSrc, dataMem );

			innerCheckedListBox.BeginUpdate();
			innerCheckedListBox.Text = "";
			innerCheckedListBox.Items.Clear();
			innerCheckedListBox.Items.AddRange( props );
			innerCheckedListBox.EndUpdate();

			outerCheckedListBox.BeginUpdate();
			outerCheckedListBox.Text = "";
			outerCheckedListBox.Items.Clear();
			outerCheckedListBox.Items.AddRange( props );
			outerCheckedListBox.EndUpdate();

			labelsCheckedListBox.BeginUpdate();
			labelsCheckedListBox.Text = "";
			labelsCheckedListBox.Items.Clear();
			labelsCheckedListBox.Items.AddRange( props );
			labelsCheckedListBox.EndUpdate();
		}
		#endregion

		#region Step six combos

		/// <summary>
		/// Maps the combo's four indices to Left, Right, Bottom and Top, in that order.
		/// </summary>
		private void positionComboBox_SelectedIndexChanged( object sender, EventArgs e ){
			ComboBox combo = sender as ComboBox;

			switch (combo.SelectedIndex){
				case 0:	buffer.LegendPosition = Position.Left;		break;
				case 1:	buffer.LegendPosition = Position.Right;		break;
				case 2:	buffer.LegendPosition = Position.Bottom;	break;
				case 3:	buffer.LegendPosition = Position.Top;		break;
			}
		}

		/// <summary>
		/// Maps the combo's three indices to Near, Center and Far.
		/// </summary>
		private void alignComboBox_SelectedIndexChanged( object sender, EventArgs e ){
			ComboBox combo = sender as ComboBox;

			switch (combo.SelectedIndex){
				case 0:	buffer.LegendAlignment = Alignment.Near;	break;
				case 1:	buffer.LegendAlignment = Alignment.Center;	break;
				case 2:	buffer.LegendAlignment = Alignment.Far;		break;
			}
		}
		#endregion
        #endregion

        /// <summary>
        /// Handles the Click event of the cancelButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cancelButton_Click( object sender, EventArgs e ){
            // Sets Cancel explicitly so ShowWizard skips Apply.
            this.DialogResult = DialogResult.Cancel;
			this.Close();
        }
    }
}
