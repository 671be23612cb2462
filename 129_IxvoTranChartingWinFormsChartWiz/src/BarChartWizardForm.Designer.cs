namespace IxvoTran.Charting.WinForms.ChartWizard
{
	partial class BarChartWizardForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Single", 0);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("GroupsInRow", 1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("GroupsInColumn", 2);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("ClustersInRow", 3);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("ClustersInColumn", 4);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BarChartWizardForm));
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Forest", 0);
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Gold", 1);
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("Sky", 2);
			this.tc_BarChartWizard = new System.Windows.Forms.TabControl();
			this.tp_BarType = new System.Windows.Forms.TabPage();
			this.cb_3DChart = new System.Windows.Forms.CheckBox();
			this.gb_layout = new System.Windows.Forms.GroupBox();
			this.rb_Horizontal = new System.Windows.Forms.RadioButton();
			this.rb_Vertical = new System.Windows.Forms.RadioButton();
			this.lv_barType = new System.Windows.Forms.ListView();
			this.il_barTypesVert2D = new System.Windows.Forms.ImageList(this.components);
			this.tp_Data = new System.Windows.Forms.TabPage();
			this.clb_dataFields = new System.Windows.Forms.CheckedListBox();
			this.lbl_dataFields = new System.Windows.Forms.Label();
			this.cb_dataMembers = new System.Windows.Forms.ComboBox();
			this.lblDataMember = new System.Windows.Forms.Label();
			this.btn_DataRemove = new System.Windows.Forms.Button();
			this.btn_DataDown = new System.Windows.Forms.Button();
			this.btn_DataAdd = new System.Windows.Forms.Button();
			this.btn_DataUp = new System.Windows.Forms.Button();
			this.lb_Data = new System.Windows.Forms.ListBox();
			this.cb_DataDB = new System.Windows.Forms.ComboBox();
			this.label_chooseData = new System.Windows.Forms.Label();
			this.tb_Data = new System.Windows.Forms.TextBox();
			this.label_DataLabel = new System.Windows.Forms.Label();
			this.tp_Axes = new System.Windows.Forms.TabPage();
			this.gb_YAxis = new System.Windows.Forms.GroupBox();
			this.clb_yLabelsFields = new System.Windows.Forms.CheckedListBox();
			this.button_YLabelsRemove = new System.Windows.Forms.Button();
			this.button_YLabelsAdd = new System.Windows.Forms.Button();
			this.button_YLabelsDown = new System.Windows.Forms.Button();
			this.button_YLabelsUp = new System.Windows.Forms.Button();
			this.label_YLabels = new System.Windows.Forms.Label();
			this.label_YLabels1 = new System.Windows.Forms.Label();
			this.tb_YLabels = new System.Windows.Forms.TextBox();
			this.lb_YLabels = new System.Windows.Forms.ListBox();
			this.tb_YInterval = new System.Windows.Forms.TextBox();
			this.label_YInterval = new System.Windows.Forms.Label();
			this.tb_YMaxValue = new System.Windows.Forms.TextBox();
			this.label_YMaxValue = new System.Windows.Forms.Label();
			this.tb_YMinValue = new System.Windows.Forms.TextBox();
			this.label_YMinValue = new System.Windows.Forms.Label();
			this.cb_YLabelsType = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.tb_YLabel = new System.Windows.Forms.TextBox();
			this.gb_XAxis = new System.Windows.Forms.GroupBox();
			this.clb_xLabelsFields = new System.Windows.Forms.CheckedListBox();
			this.button_XLabelsRemove = new System.Windows.Forms.Button();
			this.button_XLabelsAdd = new System.Windows.Forms.Button();
			this.button_XLabelsDown = new System.Windows.Forms.Button();
			this.button_XLabelsUp = new System.Windows.Forms.Button();
			this.label_XLabels = new System.Windows.Forms.Label();
			this.label_XLabels1 = new System.Windows.Forms.Label();
			this.tb_XLabels = new System.Windows.Forms.TextBox();
			this.lb_XLabels = new System.Windows.Forms.ListBox();
			this.tb_Interval = new System.Windows.Forms.TextBox();
			this.label_Interval = new System.Windows.Forms.Label();
			this.tb_XMaxValue = new System.Windows.Forms.TextBox();
			this.label_XEndValue = new System.Windows.Forms.Label();
			this.tb_XMinValue = new System.Windows.Forms.TextBox();
			this.label_XStartValue = new System.Windows.Forms.Label();
			this.cb_XLabelsType = new System.Windows.Forms.ComboBox();
			this.label_XLabelsType = new System.Windows.Forms.Label();
			this.xAxisLabel = new System.Windows.Forms.Label();
			this.tb_XLabel = new System.Windows.Forms.TextBox();
			this.tp_Labels = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.clb_topLabelsFields = new System.Windows.Forms.CheckedListBox();
			this.lbl_90 = new System.Windows.Forms.Label();
			this.lbl_iLabels0 = new System.Windows.Forms.Label();
			this.tb_topLabelRAngle = new System.Windows.Forms.TrackBar();
			this.lbl_tLabelsDB = new System.Windows.Forms.Label();
			this.btn_tLabelsDown = new System.Windows.Forms.Button();
			this.btn_tLabelsRemove = new System.Windows.Forms.Button();
			this.btn_tLabelsAdd = new System.Windows.Forms.Button();
			this.btn_tLabelsUp = new System.Windows.Forms.Button();
			this.lb_topLabels = new System.Windows.Forms.ListBox();
			this.tb_topLabels = new System.Windows.Forms.TextBox();
			this.lbl_topLabels1 = new System.Windows.Forms.Label();
			this.cb_tLabelsType = new System.Windows.Forms.ComboBox();
			this.lbl_topLabels = new System.Windows.Forms.Label();
			this.lb_topLabelsType = new System.Windows.Forms.Label();
			this.gb_InnerLabels = new System.Windows.Forms.GroupBox();
			this.clb_innerLabelsFields = new System.Windows.Forms.CheckedListBox();
			this.lbl_iLabelsDB = new System.Windows.Forms.Label();
			this.btn_iLabelsDown = new System.Windows.Forms.Button();
			this.btn_iLabelsRemove = new System.Windows.Forms.Button();
			this.btn_iLabelsAdd = new System.Windows.Forms.Button();
			this.btn_iLabelsUp = new System.Windows.Forms.Button();
			this.lb_InnerLabels = new System.Windows.Forms.ListBox();
			this.tb_InnerLabels = new System.Windows.Forms.TextBox();
			this.label_InnerLabels = new System.Windows.Forms.Label();
			this.cb_InnerLabelAlignment = new System.Windows.Forms.ComboBox();
			this.cb_InnerLabelType = new System.Windows.Forms.ComboBox();
			this.label_InnerLabelAlignment = new System.Windows.Forms.Label();
			this.label_InnerLabelType = new System.Windows.Forms.Label();
			this.tb_ChartSubtitle = new System.Windows.Forms.TextBox();
			this.label_ChartSubtitle = new System.Windows.Forms.Label();
			this.tb_ChartTitle = new System.Windows.Forms.TextBox();
			this.label_ChartTitle = new System.Windows.Forms.Label();
			this.tp_Legend = new System.Windows.Forms.TabPage();
			this.cb_drawLegendBorder = new System.Windows.Forms.CheckBox();
			this.cb_legendAlignment = new System.Windows.Forms.ComboBox();
			this.cb_legendPos = new System.Windows.Forms.ComboBox();
			this.lblLegendAlignment = new System.Windows.Forms.Label();
			this.lbl_legendPos = new System.Windows.Forms.Label();
			this.numeric_LegendCols = new System.Windows.Forms.NumericUpDown();
			this.lbl_legendCols = new System.Windows.Forms.Label();
			this.tb_legendLabels = new System.Windows.Forms.TextBox();
			this.lblLegend = new System.Windows.Forms.Label();
			this.tp_Theme = new System.Windows.Forms.TabPage();
			this.lv_theme = new System.Windows.Forms.ListView();
			this.il_barThemes = new System.Windows.Forms.ImageList(this.components);
			this.btn_Next = new System.Windows.Forms.Button();
			this.btn_Prev = new System.Windows.Forms.Button();
			this.label_guide = new System.Windows.Forms.Label();
			this.btnApply = new System.Windows.Forms.Button();
			this.il_barTypesVert3D = new System.Windows.Forms.ImageList(this.components);
			this.il_barTypesHor2D = new System.Windows.Forms.ImageList(this.components);
			this.il_barTypesHor3D = new System.Windows.Forms.ImageList(this.components);
			this.btn_finish = new System.Windows.Forms.Button();
			this.tc_BarChartWizard.SuspendLayout();
			this.tp_BarType.SuspendLayout();
			this.gb_layout.SuspendLayout();
			this.tp_Data.SuspendLayout();
			this.tp_Axes.SuspendLayout();
			this.gb_YAxis.SuspendLayout();
			this.gb_XAxis.SuspendLayout();
			this.tp_Labels.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tb_topLabelRAngle)).BeginInit();
			this.gb_InnerLabels.SuspendLayout();
			this.tp_Legend.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numeric_LegendCols)).BeginInit();
			this.tp_Theme.SuspendLayout();
			this.SuspendLayout();
			// 
			// tc_BarChartWizard
			// 
			this.tc_BarChartWizard.Controls.Add(this.tp_BarType);
			this.tc_BarChartWizard.Controls.Add(this.tp_Data);
			this.tc_BarChartWizard.Controls.Add(this.tp_Axes);
			this.tc_BarChartWizard.Controls.Add(this.tp_Labels);
			this.tc_BarChartWizard.Controls.Add(this.tp_Legend);
			this.tc_BarChartWizard.Controls.Add(this.tp_Theme);
			this.tc_BarChartWizard.Location = new System.Drawing.Point(7, 57);
			this.tc_BarChartWizard.Name = "tc_BarChartWizard";
			this.tc_BarChartWizard.SelectedIndex = 0;
			this.tc_BarChartWizard.Size = new System.Drawing.Size(573, 448);
			this.tc_BarChartWizard.TabIndex = 0;
			this.tc_BarChartWizard.SelectedIndexChanged += new System.EventHandler(this.tc_BarChartWizard_SelectedIndexChanged);
			// 
			// tp_BarType
			// 
			this.tp_BarType.Controls.Add(this.cb_3DChart);
			this.tp_BarType.Controls.Add(this.gb_layout);
			this.tp_BarType.Controls.Add(this.lv_barType);
			this.tp_BarType.Location = new System.Drawing.Point(4, 22);
			this.tp_BarType.Name = "tp_BarType";
			this.tp_BarType.Padding = new System.Windows.Forms.Padding(3);
			this.tp_BarType.Size = new System.Drawing.Size(565, 422);
			this.tp_BarType.TabIndex = 0;
			this.tp_BarType.Text = "Bar Type";
			this.tp_BarType.UseVisualStyleBackColor = true;
			// 
			// cb_3DChart
			// 
			this.cb_3DChart.AutoSize = true;
			this.cb_3DChart.Location = new System.Drawing.Point(270, 389);
			this.cb_3DChart.Name = "cb_3DChart";
			this.cb_3DChart.Size = new System.Drawing.Size(40, 17);
			this.cb_3DChart.TabIndex = 4;
			this.cb_3DChart.Text = "3D";
			this.cb_3DChart.UseVisualStyleBackColor = true;
			this.cb_3DChart.CheckedChanged += new System.EventHandler(this.cb_3DChart_CheckedChanged);
			// 
			// gb_layout
			// 
			this.gb_layout.Controls.Add(this.rb_Horizontal);
			this.gb_layout.Controls.Add(this.rb_Vertical);
			this.gb_layout.Location = new System.Drawing.Point(17, 370);
			this.gb_layout.Name = "gb_layout";
			this.gb_layout.Size = new System.Drawing.Size(211, 45);
			this.gb_layout.TabIndex = 3;
			this.gb_layout.TabStop = false;
			this.gb_layout.Text = "Orientation";
			// 
			// rb_Horizontal
			// 
			this.rb_Horizontal.AutoSize = true;
			this.rb_Horizontal.Location = new System.Drawing.Point(26, 19);
			this.rb_Horizontal.Name = "rb_Horizontal";
			this.rb_Horizontal.Size = new System.Drawing.Size(72, 17);
			this.rb_Horizontal.TabIndex = 1;
			this.rb_Horizontal.Text = "Horizontal";
			this.rb_Horizontal.UseVisualStyleBackColor = true;
			this.rb_Horizontal.CheckedChanged += new System.EventHandler(this.rb_Horizontal_CheckedChanged);
			// 
			// rb_Vertical
			// 
			this.rb_Vertical.AutoSize = true;
			this.rb_Vertical.Checked = true;
			this.rb_Vertical.Location = new System.Drawing.Point(122, 19);
			this.rb_Vertical.Name = "rb_Vertical";
			this.rb_Vertical.Size = new System.Drawing.Size(60, 17);
			this.rb_Vertical.TabIndex = 2;
			this.rb_Vertical.TabStop = true;
			this.rb_Vertical.Text = "Vertical";
			this.rb_Vertical.UseVisualStyleBackColor = true;
			this.rb_Vertical.CheckedChanged += new System.EventHandler(this.rb_Vertical_CheckedChanged);
			// 
			// lv_barType
			// 
			this.lv_barType.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5});
			this.lv_barType.LargeImageList = this.il_barTypesVert2D;
			this.lv_barType.Location = new System.Drawing.Point(0, 6);
			this.lv_barType.MultiSelect = false;
			this.lv_barType.Name = "lv_barType";
			this.lv_barType.Size = new System.Drawing.Size(559, 348);
			this.lv_barType.TabIndex = 0;
			this.lv_barType.UseCompatibleStateImageBehavior = false;
			this.lv_barType.SelectedIndexChanged += new System.EventHandler(this.lv_barType_SelectedIndexChanged);
			// 
			// il_barTypesVert2D
			// 
			this.il_barTypesVert2D.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_barTypesVert2D.ImageStream")));
			this.il_barTypesVert2D.TransparentColor = System.Drawing.Color.Transparent;
			this.il_barTypesVert2D.Images.SetKeyName(0, "single2D.png");
			this.il_barTypesVert2D.Images.SetKeyName(1, "groups2D.png");
			this.il_barTypesVert2D.Images.SetKeyName(2, "groups2DInCol.png");
			this.il_barTypesVert2D.Images.SetKeyName(3, "clustered2D.png");
			this.il_barTypesVert2D.Images.SetKeyName(4, "clustered2DInCol.png");
			// 
			// tp_Data
			// 
			this.tp_Data.Controls.Add(this.clb_dataFields);
			this.tp_Data.Controls.Add(this.lbl_dataFields);
			this.tp_Data.Controls.Add(this.cb_dataMembers);
			this.tp_Data.Controls.Add(this.lblDataMember);
			this.tp_Data.Controls.Add(this.btn_DataRemove);
			this.tp_Data.Controls.Add(this.btn_DataDown);
			this.tp_Data.Controls.Add(this.btn_DataAdd);
			this.tp_Data.Controls.Add(this.btn_DataUp);
			this.tp_Data.Controls.Add(this.lb_Data);
			this.tp_Data.Controls.Add(this.cb_DataDB);
			this.tp_Data.Controls.Add(this.label_chooseData);
			this.tp_Data.Controls.Add(this.tb_Data);
			this.tp_Data.Controls.Add(this.label_DataLabel);
			this.tp_Data.Location = new System.Drawing.Point(4, 22);
			this.tp_Data.Name = "tp_Data";
			this.tp_Data.Padding = new System.Windows.Forms.Padding(3);
			this.tp_Data.Size = new System.Drawing.Size(565, 422);
			this.tp_Data.TabIndex = 1;
			this.tp_Data.Text = "Data";
			this.tp_Data.UseVisualStyleBackColor = true;
			// 
			// clb_dataFields
			// 
			this.clb_dataFields.CheckOnClick = true;
			this.clb_dataFields.FormattingEnabled = true;
			this.clb_dataFields.Location = new System.Drawing.Point(11, 314);
			this.clb_dataFields.Name = "clb_dataFields";
			this.clb_dataFields.Size = new System.Drawing.Size(120, 79);
			this.clb_dataFields.TabIndex = 14;
			// 
			// lbl_dataFields
			// 
			this.lbl_dataFields.AutoSize = true;
			this.lbl_dataFields.Location = new System.Drawing.Point(10, 298);
			this.lbl_dataFields.Name = "lbl_dataFields";
			this.lbl_dataFields.Size = new System.Drawing.Size(63, 13);
			this.lbl_dataFields.TabIndex = 12;
			this.lbl_dataFields.Text = "Data Fields:";
			// 
			// cb_dataMembers
			// 
			this.cb_dataMembers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cb_dataMembers.FormattingEnabled = true;
			this.cb_dataMembers.Location = new System.Drawing.Point(13, 259);
			this.cb_dataMembers.Name = "cb_dataMembers";
			this.cb_dataMembers.Size = new System.Drawing.Size(121, 21);
			this.cb_dataMembers.TabIndex = 11;
			this.cb_dataMembers.SelectedIndexChanged += new System.EventHandler(this.cb_dataMembers_SelectedIndexChanged);
			// 
			// lblDataMember
			// 
			this.lblDataMember.AutoSize = true;
			this.lblDataMember.Location = new System.Drawing.Point(8, 243);
			this.lblDataMember.Name = "lblDataMember";
			this.lblDataMember.Size = new System.Drawing.Size(74, 13);
			this.lblDataMember.TabIndex = 10;
			this.lblDataMember.Text = "Data Member:";
			// 
			// btn_DataRemove
			// 
			this.btn_DataRemove.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
			this.btn_DataRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_DataRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_DataRemove.Location = new System.Drawing.Point(175, 139);
			this.btn_DataRemove.Name = "btn_DataRemove";
			this.btn_DataRemove.Size = new System.Drawing.Size(20, 20);
			this.btn_DataRemove.TabIndex = 9;
			this.btn_DataRemove.UseVisualStyleBackColor = true;
			this.btn_DataRemove.Click += new System.EventHandler(this.btn_DataRemove_Click);
			// 
			// btn_DataDown
			// 
			this.btn_DataDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
			this.btn_DataDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_DataDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_DataDown.Location = new System.Drawing.Point(176, 162);
			this.btn_DataDown.Name = "btn_DataDown";
			this.btn_DataDown.Size = new System.Drawing.Size(20, 20);
			this.btn_DataDown.TabIndex = 8;
			this.btn_DataDown.UseVisualStyleBackColor = true;
			this.btn_DataDown.Click += new System.EventHandler(this.btn_DataDown_Click);
			// 
			// btn_DataAdd
			// 
			this.btn_DataAdd.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
			this.btn_DataAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_DataAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_DataAdd.Location = new System.Drawing.Point(176, 116);
			this.btn_DataAdd.Name = "btn_DataAdd";
			this.btn_DataAdd.Size = new System.Drawing.Size(20, 20);
			this.btn_DataAdd.TabIndex = 7;
			this.btn_DataAdd.UseVisualStyleBackColor = true;
			this.btn_DataAdd.Click += new System.EventHandler(this.btn_DataAdd_Click);
			// 
			// btn_DataUp
			// 
			this.btn_DataUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
			this.btn_DataUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_DataUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_DataUp.Location = new System.Drawing.Point(176, 93);
			this.btn_DataUp.Name = "btn_DataUp";
			this.btn_DataUp.Size = new System.Drawing.Size(20, 20);
			this.btn_DataUp.TabIndex = 6;
			this.btn_DataUp.UseVisualStyleBackColor = true;
			this.btn_DataUp.Click += new System.EventHandler(this.btn_DataUp_Click);
			// 
			// lb_Data
			// 
			this.lb_Data.FormattingEnabled = true;
			this.lb_Data.Location = new System.Drawing.Point(11, 82);
			this.lb_Data.Name = "lb_Data";
			this.lb_Data.Size = new System.Drawing.Size(159, 108);
			this.lb_Data.TabIndex = 5;
			this.lb_Data.SelectedIndexChanged += new System.EventHandler(this.lb_Data_SelectedIndexChanged);
			// 
			// cb_DataDB
			// 
			this.cb_DataDB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cb_DataDB.FormattingEnabled = true;
			this.cb_DataDB.Items.AddRange(new object[] {
            "New"});
			this.cb_DataDB.Location = new System.Drawing.Point(11, 210);
			this.cb_DataDB.Name = "cb_DataDB";
			this.cb_DataDB.Size = new System.Drawing.Size(121, 21);
			this.cb_DataDB.TabIndex = 4;
			this.cb_DataDB.SelectedIndexChanged += new System.EventHandler(this.cb_DataDB_SelectedIndexChanged);
			// 
			// label_chooseData
			// 
			this.label_chooseData.AutoSize = true;
			this.label_chooseData.Location = new System.Drawing.Point(8, 194);
			this.label_chooseData.Name = "label_chooseData";
			this.label_chooseData.Size = new System.Drawing.Size(129, 13);
			this.label_chooseData.TabIndex = 3;
			this.label_chooseData.Text = "or choose a Data Source:";
			// 
			// tb_Data
			// 
			this.tb_Data.Location = new System.Drawing.Point(11, 56);
			this.tb_Data.Name = "tb_Data";
			this.tb_Data.Size = new System.Drawing.Size(159, 20);
			this.tb_Data.TabIndex = 1;
			this.tb_Data.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_Data_KeyDown);
			// 
			// label_DataLabel
			// 
			this.label_DataLabel.AutoSize = true;
			this.label_DataLabel.Location = new System.Drawing.Point(8, 29);
			this.label_DataLabel.Name = "label_DataLabel";
			this.label_DataLabel.Size = new System.Drawing.Size(105, 13);
			this.label_DataLabel.TabIndex = 0;
			this.label_DataLabel.Text = "Type your data here:";
			// 
			// tp_Axes
			// 
			this.tp_Axes.Controls.Add(this.gb_YAxis);
			this.tp_Axes.Controls.Add(this.gb_XAxis);
			this.tp_Axes.Location = new System.Drawing.Point(4, 22);
			this.tp_Axes.Name = "tp_Axes";
			this.tp_Axes.Padding = new System.Windows.Forms.Padding(3);
			this.tp_Axes.Size = new System.Drawing.Size(565, 422);
			this.tp_Axes.TabIndex = 2;
			this.tp_Axes.Text = "Axes";
			this.tp_Axes.UseVisualStyleBackColor = true;
			// 
			// gb_YAxis
			// 
			this.gb_YAxis.Controls.Add(this.clb_yLabelsFields);
			this.gb_YAxis.Controls.Add(this.button_YLabelsRemove);
			this.gb_YAxis.Controls.Add(this.button_YLabelsAdd);
			this.gb_YAxis.Controls.Add(this.button_YLabelsDown);
			this.gb_YAxis.Controls.Add(this.button_YLabelsUp);
			this.gb_YAxis.Controls.Add(this.label_YLabels);
			this.gb_YAxis.Controls.Add(this.label_YLabels1);
			this.gb_YAxis.Controls.Add(this.tb_YLabels);
			this.gb_YAxis.Controls.Add(this.lb_YLabels);
			this.gb_YAxis.Controls.Add(this.tb_YInterval);
			this.gb_YAxis.Controls.Add(this.label_YInterval);
			this.gb_YAxis.Controls.Add(this.tb_YMaxValue);
			this.gb_YAxis.Controls.Add(this.label_YMaxValue);
			this.gb_YAxis.Controls.Add(this.tb_YMinValue);
			this.gb_YAxis.Controls.Add(this.label_YMinValue);
			this.gb_YAxis.Controls.Add(this.cb_YLabelsType);
			this.gb_YAxis.Controls.Add(this.label6);
			this.gb_YAxis.Controls.Add(this.label7);
			this.gb_YAxis.Controls.Add(this.tb_YLabel);
			this.gb_YAxis.Location = new System.Drawing.Point(287, 18);
			this.gb_YAxis.Name = "gb_YAxis";
			this.gb_YAxis.Size = new System.Drawing.Size(254, 398);
			this.gb_YAxis.TabIndex = 21;
			this.gb_YAxis.TabStop = false;
			this.gb_YAxis.Text = "Y-axis";
			// 
			// clb_yLabelsFields
			// 
			this.clb_yLabelsFields.CheckOnClick = true;
			this.clb_yLabelsFields.Enabled = false;
			this.clb_yLabelsFields.FormattingEnabled = true;
			this.clb_yLabelsFields.Location = new System.Drawing.Point(13, 318);
			this.clb_yLabelsFields.Name = "clb_yLabelsFields";
			this.clb_yLabelsFields.Size = new System.Drawing.Size(142, 64);
			this.clb_yLabelsFields.TabIndex = 20;
			// 
			// button_YLabelsRemove
			// 
			this.button_YLabelsRemove.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
			this.button_YLabelsRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.button_YLabelsRemove.Enabled = false;
			this.button_YLabelsRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_YLabelsRemove.Location = new System.Drawing.Point(214, 244);
			this.button_YLabelsRemove.Name = "button_YLabelsRemove";
			this.button_YLabelsRemove.Size = new System.Drawing.Size(20, 20);
			this.button_YLabelsRemove.TabIndex = 18;
			this.button_YLabelsRemove.UseVisualStyleBackColor = true;
			this.button_YLabelsRemove.Click += new System.EventHandler(this.button_YLabelsRemove_Click);
			// 
			// button_YLabelsAdd
			// 
			this.button_YLabelsAdd.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
			this.button_YLabelsAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.button_YLabelsAdd.Enabled = false;
			this.button_YLabelsAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_YLabelsAdd.Location = new System.Drawing.Point(214, 221);
			this.button_YLabelsAdd.Name = "button_YLabelsAdd";
			this.button_YLabelsAdd.Size = new System.Drawing.Size(20, 20);
			this.button_YLabelsAdd.TabIndex = 17;
			this.button_YLabelsAdd.UseVisualStyleBackColor = true;
			this.button_YLabelsAdd.Click += new System.EventHandler(this.button_YLabelsAdd_Click);
			// 
			// button_YLabelsDown
			// 
			this.button_YLabelsDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
			this.button_YLabelsDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.button_YLabelsDown.Enabled = false;
			this.button_YLabelsDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_YLabelsDown.Location = new System.Drawing.Point(213, 267);
			this.button_YLabelsDown.Name = "button_YLabelsDown";
			this.button_YLabelsDown.Size = new System.Drawing.Size(20, 20);
			this.button_YLabelsDown.TabIndex = 16;
			this.button_YLabelsDown.UseVisualStyleBackColor = true;
			this.button_YLabelsDown.Click += new System.EventHandler(this.button_YLabelsDown_Click);
			// 
			// button_YLabelsUp
			// 
			this.button_YLabelsUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
			this.button_YLabelsUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.button_YLabelsUp.Enabled = false;
			this.button_YLabelsUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_YLabelsUp.Location = new System.Drawing.Point(214, 198);
			this.button_YLabelsUp.Name = "button_YLabelsUp";
			this.button_YLabelsUp.Size = new System.Drawing.Size(20, 20);
			this.button_YLabelsUp.TabIndex = 15;
			this.button_YLabelsUp.UseVisualStyleBackColor = true;
			this.button_YLabelsUp.Click += new System.EventHandler(this.button_YLabelsUp_Click);
			// 
			// label_YLabels
			// 
			this.label_YLabels.AutoSize = true;
			this.label_YLabels.Enabled = false;
			this.label_YLabels.Location = new System.Drawing.Point(10, 302);
			this.label_YLabels.Name = "label_YLabels";
			this.label_YLabels.Size = new System.Drawing.Size(180, 13);
			this.label_YLabels.TabIndex = 13;
			this.label_YLabels.Text = "Use the following database columns:";
			// 
			// label_YLabels1
			// 
			this.label_YLabels1.AutoSize = true;
			this.label_YLabels1.Enabled = false;
			this.label_YLabels1.Location = new System.Drawing.Point(8, 158);
			this.label_YLabels1.Name = "label_YLabels1";
			this.label_YLabels1.Size = new System.Drawing.Size(224, 13);
			this.label_YLabels1.TabIndex = 12;
			this.label_YLabels1.Text = "Type your labels, separate them with commas.";
			// 
			// tb_YLabels
			// 
			this.tb_YLabels.Enabled = false;
			this.tb_YLabels.Location = new System.Drawing.Point(11, 178);
			this.tb_YLabels.Name = "tb_YLabels";
			this.tb_YLabels.Size = new System.Drawing.Size(196, 20);
			this.tb_YLabels.TabIndex = 11;
			this.tb_YLabels.Text = "label1, label2, label3...";
			this.tb_YLabels.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_YLabels_KeyDown);
			// 
			// lb_YLabels
			// 
			this.lb_YLabels.Enabled = false;
			this.lb_YLabels.FormattingEnabled = true;
			this.lb_YLabels.Location = new System.Drawing.Point(11, 198);
			this.lb_YLabels.Name = "lb_YLabels";
			this.lb_YLabels.Size = new System.Drawing.Size(196, 95);
			this.lb_YLabels.TabIndex = 10;
			this.lb_YLabels.SelectedIndexChanged += new System.EventHandler(this.lb_YLabels_SelectedIndexChanged);
			// 
			// tb_YInterval
			// 
			this.tb_YInterval.Enabled = false;
			this.tb_YInterval.Location = new System.Drawing.Point(75, 125);
			this.tb_YInterval.Name = "tb_YInterval";
			this.tb_YInterval.Size = new System.Drawing.Size(49, 20);
			this.tb_YInterval.TabIndex = 9;
			this.tb_YInterval.Text = "NaN";
			// 
			// label_YInterval
			// 
			this.label_YInterval.AutoSize = true;
			this.label_YInterval.Enabled = false;
			this.label_YInterval.Location = new System.Drawing.Point(7, 128);
			this.label_YInterval.Name = "label_YInterval";
			this.label_YInterval.Size = new System.Drawing.Size(45, 13);
			this.label_YInterval.TabIndex = 8;
			this.label_YInterval.Text = "Interval:";
			// 
			// tb_YMaxValue
			// 
			this.tb_YMaxValue.Enabled = false;
			this.tb_YMaxValue.Location = new System.Drawing.Point(199, 92);
			this.tb_YMaxValue.Name = "tb_YMaxValue";
			this.tb_YMaxValue.Size = new System.Drawing.Size(49, 20);
			this.tb_YMaxValue.TabIndex = 7;
			this.tb_YMaxValue.Text = "NaN";
			// 
			// label_YMaxValue
			// 
			this.label_YMaxValue.AutoSize = true;
			this.label_YMaxValue.Enabled = false;
			this.label_YMaxValue.Location = new System.Drawing.Point(131, 96);
			this.label_YMaxValue.Name = "label_YMaxValue";
			this.label_YMaxValue.Size = new System.Drawing.Size(59, 13);
			this.label_YMaxValue.TabIndex = 6;
			this.label_YMaxValue.Text = "Max value:";
			// 
			// tb_YMinValue
			// 
			this.tb_YMinValue.Enabled = false;
			this.tb_YMinValue.Location = new System.Drawing.Point(73, 91);
			this.tb_YMinValue.Name = "tb_YMinValue";
			this.tb_YMinValue.Size = new System.Drawing.Size(49, 20);
			this.tb_YMinValue.TabIndex = 5;
			this.tb_YMinValue.Text = "NaN";
			// 
			// label_YMinValue
			// 
			this.label_YMinValue.AutoSize = true;
			this.label_YMinValue.Enabled = false;
			this.label_YMinValue.Location = new System.Drawing.Point(5, 95);
			this.label_YMinValue.Name = "label_YMinValue";
			this.label_YMinValue.Size = new System.Drawing.Size(57, 13);
			this.label_YMinValue.TabIndex = 4;
			this.label_YMinValue.Text = "Min Value:";
			// 
			// cb_YLabelsType
			// 
			this.cb_YLabelsType.FormattingEnabled = true;
			this.cb_YLabelsType.Items.AddRange(new object[] {
            "AutoScale",
            "ChartData",
            "CustomLabels",
            "Empty"});
			this.cb_YLabelsType.Location = new System.Drawing.Point(75, 50);
			this.cb_YLabelsType.Name = "cb_YLabelsType";
			this.cb_YLabelsType.Size = new System.Drawing.Size(129, 21);
			this.cb_YLabelsType.TabIndex = 3;
			this.cb_YLabelsType.SelectedIndexChanged += new System.EventHandler(this.cb_YAxisLabelsType_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(5, 54);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(64, 13);
			this.label6.TabIndex = 2;
			this.label6.Text = "Labels type:";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(5, 24);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(30, 13);
			this.label7.TabIndex = 1;
			this.label7.Text = "Title:";
			// 
			// tb_YLabel
			// 
			this.tb_YLabel.Location = new System.Drawing.Point(41, 21);
			this.tb_YLabel.Name = "tb_YLabel";
			this.tb_YLabel.Size = new System.Drawing.Size(163, 20);
			this.tb_YLabel.TabIndex = 0;
			// 
			// gb_XAxis
			// 
			this.gb_XAxis.Controls.Add(this.clb_xLabelsFields);
			this.gb_XAxis.Controls.Add(this.button_XLabelsRemove);
			this.gb_XAxis.Controls.Add(this.button_XLabelsAdd);
			this.gb_XAxis.Controls.Add(this.button_XLabelsDown);
			this.gb_XAxis.Controls.Add(this.button_XLabelsUp);
			this.gb_XAxis.Controls.Add(this.label_XLabels);
			this.gb_XAxis.Controls.Add(this.label_XLabels1);
			this.gb_XAxis.Controls.Add(this.tb_XLabels);
			this.gb_XAxis.Controls.Add(this.lb_XLabels);
			this.gb_XAxis.Controls.Add(this.tb_Interval);
			this.gb_XAxis.Controls.Add(this.label_Interval);
			this.gb_XAxis.Controls.Add(this.tb_XMaxValue);
			this.gb_XAxis.Controls.Add(this.label_XEndValue);
			this.gb_XAxis.Controls.Add(this.tb_XMinValue);
			this.gb_XAxis.Controls.Add(this.label_XStartValue);
			this.gb_XAxis.Controls.Add(this.cb_XLabelsType);
			this.gb_XAxis.Controls.Add(this.label_XLabelsType);
			this.gb_XAxis.Controls.Add(this.xAxisLabel);
			this.gb_XAxis.Controls.Add(this.tb_XLabel);
			this.gb_XAxis.Location = new System.Drawing.Point(8, 18);
			this.gb_XAxis.Name = "gb_XAxis";
			this.gb_XAxis.Size = new System.Drawing.Size(254, 398);
			this.gb_XAxis.TabIndex = 20;
			this.gb_XAxis.TabStop = false;
			this.gb_XAxis.Text = "X-axis";
			// 
			// clb_xLabelsFields
			// 
			this.clb_xLabelsFields.CheckOnClick = true;
			this.clb_xLabelsFields.Enabled = false;
			this.clb_xLabelsFields.FormattingEnabled = true;
			this.clb_xLabelsFields.Location = new System.Drawing.Point(13, 318);
			this.clb_xLabelsFields.Name = "clb_xLabelsFields";
			this.clb_xLabelsFields.Size = new System.Drawing.Size(142, 64);
			this.clb_xLabelsFields.TabIndex = 19;
			// 
			// button_XLabelsRemove
			// 
			this.button_XLabelsRemove.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
			this.button_XLabelsRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.button_XLabelsRemove.Enabled = false;
			this.button_XLabelsRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_XLabelsRemove.Location = new System.Drawing.Point(211, 244);
			this.button_XLabelsRemove.Name = "button_XLabelsRemove";
			this.button_XLabelsRemove.Size = new System.Drawing.Size(20, 20);
			this.button_XLabelsRemove.TabIndex = 18;
			this.button_XLabelsRemove.UseVisualStyleBackColor = true;
			this.button_XLabelsRemove.Click += new System.EventHandler(this.button_XLabelsRemove_Click);
			// 
			// button_XLabelsAdd
			// 
			this.button_XLabelsAdd.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
			this.button_XLabelsAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.button_XLabelsAdd.Enabled = false;
			this.button_XLabelsAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_XLabelsAdd.Location = new System.Drawing.Point(211, 221);
			this.button_XLabelsAdd.Name = "button_XLabelsAdd";
			this.button_XLabelsAdd.Size = new System.Drawing.Size(20, 20);
			this.button_XLabelsAdd.TabIndex = 17;
			this.button_XLabelsAdd.UseVisualStyleBackColor = true;
			this.button_XLabelsAdd.Click += new System.EventHandler(this.button_XLabelsAdd_Click);
			// 
			// button_XLabelsDown
			// 
			this.button_XLabelsDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
			this.button_XLabelsDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.button_XLabelsDown.Enabled = false;
			this.button_XLabelsDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_XLabelsDown.Location = new System.Drawing.Point(210, 267);
			this.button_XLabelsDown.Name = "button_XLabelsDown";
			this.button_XLabelsDown.Size = new System.Drawing.Size(20, 20);
			this.button_XLabelsDown.TabIndex = 16;
			this.button_XLabelsDown.UseVisualStyleBackColor = true;
			this.button_XLabelsDown.Click += new System.EventHandler(this.button_XLabelsDown_Click);
			// 
			// button_XLabelsUp
			// 
			this.button_XLabelsUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
			this.button_XLabelsUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.button_XLabelsUp.Enabled = false;
			this.button_XLabelsUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_XLabelsUp.Location = new System.Drawing.Point(211, 198);
			this.button_XLabelsUp.Name = "button_XLabelsUp";
			this.button_XLabelsUp.Size = new System.Drawing.Size(20, 20);
			this.button_XLabelsUp.TabIndex = 15;
			this.button_XLabelsUp.UseVisualStyleBackColor = true;
			this.button_XLabelsUp.Click += new System.EventHandler(this.button_XLabelsUp_Click);
			// 
			// label_XLabels
			// 
			this.label_XLabels.AutoSize = true;
			this.label_XLabels.Enabled = false;
			this.label_XLabels.Location = new System.Drawing.Point(10, 302);
			this.label_XLabels.Name = "label_XLabels";
			this.label_XLabels.Size = new System.Drawing.Size(180, 13);
			this.label_XLabels.TabIndex = 13;
			this.label_XLabels.Text = "Use the following database columns:";
			// 
			// label_XLabels1
			// 
			this.label_XLabels1.AutoSize = true;
			this.label_XLabels1.Enabled = false;
			this.label_XLabels1.Location = new System.Drawing.Point(5, 158);
			this.label_XLabels1.Name = "label_XLabels1";
			this.label_XLabels1.Size = new System.Drawing.Size(224, 13);
			this.label_XLabels1.TabIndex = 12;
			this.label_XLabels1.Text = "Type your labels, separate them with commas.";
			// 
			// tb_XLabels
			// 
			this.tb_XLabels.Enabled = false;
			this.tb_XLabels.Location = new System.Drawing.Point(8, 178);
			this.tb_XLabels.Name = "tb_XLabels";
			this.tb_XLabels.Size = new System.Drawing.Size(196, 20);
			this.tb_XLabels.TabIndex = 11;
			this.tb_XLabels.Text = "label1, label2, label3...";
			this.tb_XLabels.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_XLabels_KeyDown);
			// 
			// lb_XLabels
			// 
			this.lb_XLabels.Enabled = false;
			this.lb_XLabels.FormattingEnabled = true;
			this.lb_XLabels.Location = new System.Drawing.Point(8, 198);
			this.lb_XLabels.Name = "lb_XLabels";
			this.lb_XLabels.Size = new System.Drawing.Size(196, 95);
			this.lb_XLabels.TabIndex = 10;
			this.lb_XLabels.SelectedIndexChanged += new System.EventHandler(this.lb_XLabels_SelectedIndexChanged);
			// 
			// tb_Interval
			// 
			this.tb_Interval.Enabled = false;
			this.tb_Interval.Location = new System.Drawing.Point(73, 122);
			this.tb_Interval.Name = "tb_Interval";
			this.tb_Interval.Size = new System.Drawing.Size(49, 20);
			this.tb_Interval.TabIndex = 9;
			this.tb_Interval.Text = "NaN";
			// 
			// label_Interval
			// 
			this.label_Interval.AutoSize = true;
			this.label_Interval.Enabled = false;
			this.label_Interval.Location = new System.Drawing.Point(5, 125);
			this.label_Interval.Name = "label_Interval";
			this.label_Interval.Size = new System.Drawing.Size(45, 13);
			this.label_Interval.TabIndex = 8;
			this.label_Interval.Text = "Interval:";
			// 
			// tb_XMaxValue
			// 
			this.tb_XMaxValue.Enabled = false;
			this.tb_XMaxValue.Location = new System.Drawing.Point(199, 92);
			this.tb_XMaxValue.Name = "tb_XMaxValue";
			this.tb_XMaxValue.Size = new System.Drawing.Size(49, 20);
			this.tb_XMaxValue.TabIndex = 7;
			this.tb_XMaxValue.Text = "NaN";
			// 
			// label_XEndValue
			// 
			this.label_XEndValue.AutoSize = true;
			this.label_XEndValue.Enabled = false;
			this.label_XEndValue.Location = new System.Drawing.Point(131, 96);
			this.label_XEndValue.Name = "label_XEndValue";
			this.label_XEndValue.Size = new System.Drawing.Size(59, 13);
			this.label_XEndValue.TabIndex = 6;
			this.label_XEndValue.Text = "Max value:";
			// 
			// tb_XMinValue
			// 
			this.tb_XMinValue.Enabled = false;
			this.tb_XMinValue.Location = new System.Drawing.Point(73, 91);
			this.tb_XMinValue.Name = "tb_XMinValue";
			this.tb_XMinValue.Size = new System.Drawing.Size(49, 20);
			this.tb_XMinValue.TabIndex = 5;
			this.tb_XMinValue.Text = "NaN";
			// 
			// label_XStartValue
			// 
			this.label_XStartValue.AutoSize = true;
			this.label_XStartValue.Enabled = false;
			this.label_XStartValue.Location = new System.Drawing.Point(5, 95);
			this.label_XStartValue.Name = "label_XStartValue";
			this.label_XStartValue.Size = new System.Drawing.Size(57, 13);
			this.label_XStartValue.TabIndex = 4;
			this.label_XStartValue.Text = "Min Value:";
			// 
			// cb_XLabelsType
			// 
			this.cb_XLabelsType.FormattingEnabled = true;
			this.cb_XLabelsType.Items.AddRange(new object[] {
            "AutoScale",
            "ChartData",
            "CustomLabels",
            "Empty"});
			this.cb_XLabelsType.Location = new System.Drawing.Point(75, 50);
			this.cb_XLabelsType.Name = "cb_XLabelsType";
			this.cb_XLabelsType.Size = new System.Drawing.Size(129, 21);
			this.cb_XLabelsType.TabIndex = 3;
			this.cb_XLabelsType.SelectedIndexChanged += new System.EventHandler(this.cb_XLabelsType_SelectedIndexChanged);
			// 
			// label_XLabelsType
			// 
			this.label_XLabelsType.AutoSize = true;
			this.label_XLabelsType.Location = new System.Drawing.Point(5, 54);
			this.label_XLabelsType.Name = "label_XLabelsType";
			this.label_XLabelsType.Size = new System.Drawing.Size(64, 13);
			this.label_XLabelsType.TabIndex = 2;
			this.label_XLabelsType.Text = "Labels type:";
			// 
			// xAxisLabel
			// 
			this.xAxisLabel.AutoSize = true;
			this.xAxisLabel.Location = new System.Drawing.Point(5, 24);
			this.xAxisLabel.Name = "xAxisLabel";
			this.xAxisLabel.Size = new System.Drawing.Size(30, 13);
			this.xAxisLabel.TabIndex = 1;
			this.xAxisLabel.Text = "Title:";
			// 
			// tb_XLabel
			// 
			this.tb_XLabel.Location = new System.Drawing.Point(41, 21);
			this.tb_XLabel.Name = "tb_XLabel";
			this.tb_XLabel.Size = new System.Drawing.Size(163, 20);
			this.tb_XLabel.TabIndex = 0;
			// 
			// tp_Labels
			// 
			this.tp_Labels.Controls.Add(this.groupBox1);
			this.tp_Labels.Controls.Add(this.gb_InnerLabels);
			this.tp_Labels.Controls.Add(this.tb_ChartSubtitle);
			this.tp_Labels.Controls.Add(this.label_ChartSubtitle);
			this.tp_Labels.Controls.Add(this.tb_ChartTitle);
			this.tp_Labels.Controls.Add(this.label_ChartTitle);
			this.tp_Labels.Location = new System.Drawing.Point(4, 22);
			this.tp_Labels.Name = "tp_Labels";
			this.tp_Labels.Padding = new System.Windows.Forms.Padding(3);
			this.tp_Labels.Size = new System.Drawing.Size(565, 422);
			this.tp_Labels.TabIndex = 3;
			this.tp_Labels.Text = "Labels";
			this.tp_Labels.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.clb_topLabelsFields);
			this.groupBox1.Controls.Add(this.lbl_90);
			this.groupBox1.Controls.Add(this.lbl_iLabels0);
			this.groupBox1.Controls.Add(this.tb_topLabelRAngle);
			this.groupBox1.Controls.Add(this.lbl_tLabelsDB);
			this.groupBox1.Controls.Add(this.btn_tLabelsDown);
			this.groupBox1.Controls.Add(this.btn_tLabelsRemove);
			this.groupBox1.Controls.Add(this.btn_tLabelsAdd);
			this.groupBox1.Controls.Add(this.btn_tLabelsUp);
			this.groupBox1.Controls.Add(this.lb_topLabels);
			this.groupBox1.Controls.Add(this.tb_topLabels);
			this.groupBox1.Controls.Add(this.lbl_topLabels1);
			this.groupBox1.Controls.Add(this.cb_tLabelsType);
			this.groupBox1.Controls.Add(this.lbl_topLabels);
			this.groupBox1.Controls.Add(this.lb_topLabelsType);
			this.groupBox1.Location = new System.Drawing.Point(289, 57);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(255, 360);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Top labels";
			// 
			// clb_topLabelsFields
			// 
			this.clb_topLabelsFields.CheckOnClick = true;
			this.clb_topLabelsFields.FormattingEnabled = true;
			this.clb_topLabelsFields.Location = new System.Drawing.Point(15, 283);
			this.clb_topLabelsFields.Name = "clb_topLabelsFields";
			this.clb_topLabelsFields.Size = new System.Drawing.Size(158, 64);
			this.clb_topLabelsFields.TabIndex = 20;
			// 
			// lbl_90
			// 
			this.lbl_90.AutoSize = true;
			this.lbl_90.Enabled = false;
			this.lbl_90.Location = new System.Drawing.Point(190, 83);
			this.lbl_90.Name = "lbl_90";
			this.lbl_90.Size = new System.Drawing.Size(19, 13);
			this.lbl_90.TabIndex = 13;
			this.lbl_90.Text = "90";
			// 
			// lbl_iLabels0
			// 
			this.lbl_iLabels0.AutoSize = true;
			this.lbl_iLabels0.Enabled = false;
			this.lbl_iLabels0.Location = new System.Drawing.Point(90, 83);
			this.lbl_iLabels0.Name = "lbl_iLabels0";
			this.lbl_iLabels0.Size = new System.Drawing.Size(13, 13);
			this.lbl_iLabels0.TabIndex = 12;
			this.lbl_iLabels0.Text = "0";
			// 
			// tb_topLabelRAngle
			// 
			this.tb_topLabelRAngle.BackColor = System.Drawing.SystemColors.Control;
			this.tb_topLabelRAngle.Enabled = false;
			this.tb_topLabelRAngle.Location = new System.Drawing.Point(86, 60);
			this.tb_topLabelRAngle.Maximum = 90;
			this.tb_topLabelRAngle.Name = "tb_topLabelRAngle";
			this.tb_topLabelRAngle.Size = new System.Drawing.Size(123, 45);
			this.tb_topLabelRAngle.TabIndex = 11;
			this.tb_topLabelRAngle.Scroll += new System.EventHandler(this.tb_topLabelRAngle_Scroll);
			// 
			// lbl_tLabelsDB
			// 
			this.lbl_tLabelsDB.AutoSize = true;
			this.lbl_tLabelsDB.Enabled = false;
			this.lbl_tLabelsDB.Location = new System.Drawing.Point(11, 267);
			this.lbl_tLabelsDB.Name = "lbl_tLabelsDB";
			this.lbl_tLabelsDB.Size = new System.Drawing.Size(162, 13);
			this.lbl_tLabelsDB.TabIndex = 5;
			this.lbl_tLabelsDB.Text = "or choose them from a database:";
			// 
			// btn_tLabelsDown
			// 
			this.btn_tLabelsDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
			this.btn_tLabelsDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_tLabelsDown.Enabled = false;
			this.btn_tLabelsDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_tLabelsDown.Location = new System.Drawing.Point(180, 216);
			this.btn_tLabelsDown.Name = "btn_tLabelsDown";
			this.btn_tLabelsDown.Size = new System.Drawing.Size(20, 20);
			this.btn_tLabelsDown.TabIndex = 10;
			this.btn_tLabelsDown.UseVisualStyleBackColor = true;
			this.btn_tLabelsDown.Click += new System.EventHandler(this.btn_tLabelsDown_Click);
			// 
			// btn_tLabelsRemove
			// 
			this.btn_tLabelsRemove.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
			this.btn_tLabelsRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_tLabelsRemove.Enabled = false;
			this.btn_tLabelsRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_tLabelsRemove.Location = new System.Drawing.Point(180, 193);
			this.btn_tLabelsRemove.Name = "btn_tLabelsRemove";
			this.btn_tLabelsRemove.Size = new System.Drawing.Size(20, 20);
			this.btn_tLabelsRemove.TabIndex = 9;
			this.btn_tLabelsRemove.UseVisualStyleBackColor = true;
			this.btn_tLabelsRemove.Click += new System.EventHandler(this.btn_tLabelsRemove_Click);
			// 
			// btn_tLabelsAdd
			// 
			this.btn_tLabelsAdd.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
			this.btn_tLabelsAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_tLabelsAdd.Enabled = false;
			this.btn_tLabelsAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_tLabelsAdd.Location = new System.Drawing.Point(180, 170);
			this.btn_tLabelsAdd.Name = "btn_tLabelsAdd";
			this.btn_tLabelsAdd.Size = new System.Drawing.Size(20, 20);
			this.btn_tLabelsAdd.TabIndex = 8;
			this.btn_tLabelsAdd.UseVisualStyleBackColor = true;
			this.btn_tLabelsAdd.Click += new System.EventHandler(this.btn_tLabelsAdd_Click);
			// 
			// btn_tLabelsUp
			// 
			this.btn_tLabelsUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
			this.btn_tLabelsUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_tLabelsUp.Enabled = false;
			this.btn_tLabelsUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_tLabelsUp.Location = new System.Drawing.Point(180, 147);
			this.btn_tLabelsUp.Name = "btn_tLabelsUp";
			this.btn_tLabelsUp.Size = new System.Drawing.Size(20, 20);
			this.btn_tLabelsUp.TabIndex = 7;
			this.btn_tLabelsUp.UseVisualStyleBackColor = true;
			this.btn_tLabelsUp.Click += new System.EventHandler(this.btn_tLabelsUp_Click);
			// 
			// lb_topLabels
			// 
			this.lb_topLabels.Enabled = false;
			this.lb_topLabels.FormattingEnabled = true;
			this.lb_topLabels.Location = new System.Drawing.Point(15, 147);
			this.lb_topLabels.Name = "lb_topLabels";
			this.lb_topLabels.Size = new System.Drawing.Size(158, 95);
			this.lb_topLabels.TabIndex = 6;
			this.lb_topLabels.SelectedIndexChanged += new System.EventHandler(this.lb_topLabels_SelectedIndexChanged);
			// 
			// tb_topLabels
			// 
			this.tb_topLabels.Enabled = false;
			this.tb_topLabels.Location = new System.Drawing.Point(14, 127);
			this.tb_topLabels.Name = "tb_topLabels";
			this.tb_topLabels.Size = new System.Drawing.Size(159, 20);
			this.tb_topLabels.TabIndex = 5;
			this.tb_topLabels.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_topLabels_KeyDown);
			// 
			// lbl_topLabels1
			// 
			this.lbl_topLabels1.AutoSize = true;
			this.lbl_topLabels1.Enabled = false;
			this.lbl_topLabels1.Location = new System.Drawing.Point(11, 111);
			this.lbl_topLabels1.Name = "lbl_topLabels1";
			this.lbl_topLabels1.Size = new System.Drawing.Size(100, 13);
			this.lbl_topLabels1.TabIndex = 4;
			this.lbl_topLabels1.Text = "Type the top labels:";
			// 
			// cb_tLabelsType
			// 
			this.cb_tLabelsType.FormattingEnabled = true;
			this.cb_tLabelsType.Items.AddRange(new object[] {
            "Custom",
            "Data",
            "Empty",
            "Percents"});
			this.cb_tLabelsType.Location = new System.Drawing.Point(71, 33);
			this.cb_tLabelsType.Name = "cb_tLabelsType";
			this.cb_tLabelsType.Size = new System.Drawing.Size(129, 21);
			this.cb_tLabelsType.TabIndex = 2;
			this.cb_tLabelsType.SelectedIndexChanged += new System.EventHandler(this.cb_tLabelsType_SelectedIndexChanged);
			// 
			// lbl_topLabels
			// 
			this.lbl_topLabels.AutoSize = true;
			this.lbl_topLabels.Enabled = false;
			this.lbl_topLabels.Location = new System.Drawing.Point(11, 63);
			this.lbl_topLabels.Name = "lbl_topLabels";
			this.lbl_topLabels.Size = new System.Drawing.Size(79, 13);
			this.lbl_topLabels.TabIndex = 1;
			this.lbl_topLabels.Text = "Rotation angle:";
			// 
			// lb_topLabelsType
			// 
			this.lb_topLabelsType.AutoSize = true;
			this.lb_topLabelsType.Location = new System.Drawing.Point(11, 36);
			this.lb_topLabelsType.Name = "lb_topLabelsType";
			this.lb_topLabelsType.Size = new System.Drawing.Size(34, 13);
			this.lb_topLabelsType.TabIndex = 0;
			this.lb_topLabelsType.Text = "Type:";
			// 
			// gb_InnerLabels
			// 
			this.gb_InnerLabels.Controls.Add(this.clb_innerLabelsFields);
			this.gb_InnerLabels.Controls.Add(this.lbl_iLabelsDB);
			this.gb_InnerLabels.Controls.Add(this.btn_iLabelsDown);
			this.gb_InnerLabels.Controls.Add(this.btn_iLabelsRemove);
			this.gb_InnerLabels.Controls.Add(this.btn_iLabelsAdd);
			this.gb_InnerLabels.Controls.Add(this.btn_iLabelsUp);
			this.gb_InnerLabels.Controls.Add(this.lb_InnerLabels);
			this.gb_InnerLabels.Controls.Add(this.tb_InnerLabels);
			this.gb_InnerLabels.Controls.Add(this.label_InnerLabels);
			this.gb_InnerLabels.Controls.Add(this.cb_InnerLabelAlignment);
			this.gb_InnerLabels.Controls.Add(this.cb_InnerLabelType);
			this.gb_InnerLabels.Controls.Add(this.label_InnerLabelAlignment);
			this.gb_InnerLabels.Controls.Add(this.label_InnerLabelType);
			this.gb_InnerLabels.Location = new System.Drawing.Point(11, 56);
			this.gb_InnerLabels.Name = "gb_InnerLabels";
			this.gb_InnerLabels.Size = new System.Drawing.Size(255, 360);
			this.gb_InnerLabels.TabIndex = 4;
			this.gb_InnerLabels.TabStop = false;
			this.gb_InnerLabels.Text = "Inner labels";
			// 
			// clb_innerLabelsFields
			// 
			this.clb_innerLabelsFields.CheckOnClick = true;
			this.clb_innerLabelsFields.Enabled = false;
			this.clb_innerLabelsFields.FormattingEnabled = true;
			this.clb_innerLabelsFields.Location = new System.Drawing.Point(14, 283);
			this.clb_innerLabelsFields.Name = "clb_innerLabelsFields";
			this.clb_innerLabelsFields.Size = new System.Drawing.Size(152, 64);
			this.clb_innerLabelsFields.TabIndex = 20;
			// 
			// lbl_iLabelsDB
			// 
			this.lbl_iLabelsDB.AutoSize = true;
			this.lbl_iLabelsDB.Enabled = false;
			this.lbl_iLabelsDB.Location = new System.Drawing.Point(11, 267);
			this.lbl_iLabelsDB.Name = "lbl_iLabelsDB";
			this.lbl_iLabelsDB.Size = new System.Drawing.Size(162, 13);
			this.lbl_iLabelsDB.TabIndex = 5;
			this.lbl_iLabelsDB.Text = "or choose them from a database:";
			// 
			// btn_iLabelsDown
			// 
			this.btn_iLabelsDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
			this.btn_iLabelsDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_iLabelsDown.Enabled = false;
			this.btn_iLabelsDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_iLabelsDown.Location = new System.Drawing.Point(173, 216);
			this.btn_iLabelsDown.Name = "btn_iLabelsDown";
			this.btn_iLabelsDown.Size = new System.Drawing.Size(20, 20);
			this.btn_iLabelsDown.TabIndex = 10;
			this.btn_iLabelsDown.UseVisualStyleBackColor = true;
			this.btn_iLabelsDown.Click += new System.EventHandler(this.btn_iLabelsDown_Click);
			// 
			// btn_iLabelsRemove
			// 
			this.btn_iLabelsRemove.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
			this.btn_iLabelsRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_iLabelsRemove.Enabled = false;
			this.btn_iLabelsRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_iLabelsRemove.Location = new System.Drawing.Point(173, 193);
			this.btn_iLabelsRemove.Name = "btn_iLabelsRemove";
			this.btn_iLabelsRemove.Size = new System.Drawing.Size(20, 20);
			this.btn_iLabelsRemove.TabIndex = 9;
			this.btn_iLabelsRemove.UseVisualStyleBackColor = true;
			this.btn_iLabelsRemove.Click += new System.EventHandler(this.btn_iLabelsRemove_Click);
			// 
			// btn_iLabelsAdd
			// 
			this.btn_iLabelsAdd.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
			this.btn_iLabelsAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_iLabelsAdd.Enabled = false;
			this.btn_iLabelsAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_iLabelsAdd.Location = new System.Drawing.Point(173, 170);
			this.btn_iLabelsAdd.Name = "btn_iLabelsAdd";
			this.btn_iLabelsAdd.Size = new System.Drawing.Size(20, 20);
			this.btn_iLabelsAdd.TabIndex = 8;
			this.btn_iLabelsAdd.UseVisualStyleBackColor = true;
			this.btn_iLabelsAdd.Click += new System.EventHandler(this.btn_iLabelsAdd_Click);
			// 
			// btn_iLabelsUp
			// 
			this.btn_iLabelsUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
			this.btn_iLabelsUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_iLabelsUp.Enabled = false;
			this.btn_iLabelsUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_iLabelsUp.Location = new System.Drawing.Point(172, 147);
			this.btn_iLabelsUp.Name = "btn_iLabelsUp";
			this.btn_iLabelsUp.Size = new System.Drawing.Size(20, 20);
			this.btn_iLabelsUp.TabIndex = 7;
			this.btn_iLabelsUp.UseVisualStyleBackColor = true;
			this.btn_iLabelsUp.Click += new System.EventHandler(this.btn_iLabelsUp_Click);
			// 
			// lb_InnerLabels
			// 
			this.lb_InnerLabels.Enabled = false;
			this.lb_InnerLabels.FormattingEnabled = true;
			this.lb_InnerLabels.Location = new System.Drawing.Point(14, 147);
			this.lb_InnerLabels.Name = "lb_InnerLabels";
			this.lb_InnerLabels.Size = new System.Drawing.Size(152, 95);
			this.lb_InnerLabels.TabIndex = 6;
			this.lb_InnerLabels.SelectedIndexChanged += new System.EventHandler(this.lb_InnerLabels_SelectedIndexChanged);
			// 
			// tb_InnerLabels
			// 
			this.tb_InnerLabels.Enabled = false;
			this.tb_InnerLabels.Location = new System.Drawing.Point(14, 127);
			this.tb_InnerLabels.Name = "tb_InnerLabels";
			this.tb_InnerLabels.Size = new System.Drawing.Size(152, 20);
			this.tb_InnerLabels.TabIndex = 5;
			this.tb_InnerLabels.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_InnerLabels_KeyDown);
			// 
			// label_InnerLabels
			// 
			this.label_InnerLabels.AutoSize = true;
			this.label_InnerLabels.Enabled = false;
			this.label_InnerLabels.Location = new System.Drawing.Point(11, 111);
			this.label_InnerLabels.Name = "label_InnerLabels";
			this.label_InnerLabels.Size = new System.Drawing.Size(108, 13);
			this.label_InnerLabels.TabIndex = 4;
			this.label_InnerLabels.Text = "Type the inner labels:";
			// 
			// cb_InnerLabelAlignment
			// 
			this.cb_InnerLabelAlignment.Enabled = false;
			this.cb_InnerLabelAlignment.FormattingEnabled = true;
			this.cb_InnerLabelAlignment.Items.AddRange(new object[] {
            "Center",
            "Far",
            "Near"});
			this.cb_InnerLabelAlignment.Location = new System.Drawing.Point(71, 60);
			this.cb_InnerLabelAlignment.Name = "cb_InnerLabelAlignment";
			this.cb_InnerLabelAlignment.Size = new System.Drawing.Size(121, 21);
			this.cb_InnerLabelAlignment.TabIndex = 3;
			this.cb_InnerLabelAlignment.SelectedIndexChanged += new System.EventHandler(this.cb_InnerLabelAlignment_SelectedIndexChanged);
			// 
			// cb_InnerLabelType
			// 
			this.cb_InnerLabelType.FormattingEnabled = true;
			this.cb_InnerLabelType.Items.AddRange(new object[] {
            "Custom",
            "Data",
            "Empty",
            "Percents"});
			this.cb_InnerLabelType.Location = new System.Drawing.Point(71, 33);
			this.cb_InnerLabelType.Name = "cb_InnerLabelType";
			this.cb_InnerLabelType.Size = new System.Drawing.Size(121, 21);
			this.cb_InnerLabelType.TabIndex = 2;
			this.cb_InnerLabelType.SelectedIndexChanged += new System.EventHandler(this.cb_InnerLabelType_SelectedIndexChanged);
			// 
			// label_InnerLabelAlignment
			// 
			this.label_InnerLabelAlignment.AutoSize = true;
			this.label_InnerLabelAlignment.Location = new System.Drawing.Point(11, 63);
			this.label_InnerLabelAlignment.Name = "label_InnerLabelAlignment";
			this.label_InnerLabelAlignment.Size = new System.Drawing.Size(56, 13);
			this.label_InnerLabelAlignment.TabIndex = 1;
			this.label_InnerLabelAlignment.Text = "Alignment:";
			// 
			// label_InnerLabelType
			// 
			this.label_InnerLabelType.AutoSize = true;
			this.label_InnerLabelType.Location = new System.Drawing.Point(11, 36);
			this.label_InnerLabelType.Name = "label_InnerLabelType";
			this.label_InnerLabelType.Size = new System.Drawing.Size(34, 13);
			this.label_InnerLabelType.TabIndex = 0;
			this.label_InnerLabelType.Text = "Type:";
			// 
			// tb_ChartSubtitle
			// 
			this.tb_ChartSubtitle.Location = new System.Drawing.Point(259, 22);
			this.tb_ChartSubtitle.Name = "tb_ChartSubtitle";
			this.tb_ChartSubtitle.Size = new System.Drawing.Size(110, 20);
			this.tb_ChartSubtitle.TabIndex = 3;
			// 
			// label_ChartSubtitle
			// 
			this.label_ChartSubtitle.AutoSize = true;
			this.label_ChartSubtitle.Location = new System.Drawing.Point(208, 26);
			this.label_ChartSubtitle.Name = "label_ChartSubtitle";
			this.label_ChartSubtitle.Size = new System.Drawing.Size(45, 13);
			this.label_ChartSubtitle.TabIndex = 2;
			this.label_ChartSubtitle.Text = "Subtitle:";
			// 
			// tb_ChartTitle
			// 
			this.tb_ChartTitle.Location = new System.Drawing.Point(62, 22);
			this.tb_ChartTitle.Name = "tb_ChartTitle";
			this.tb_ChartTitle.Size = new System.Drawing.Size(110, 20);
			this.tb_ChartTitle.TabIndex = 1;
			// 
			// label_ChartTitle
			// 
			this.label_ChartTitle.AutoSize = true;
			this.label_ChartTitle.Location = new System.Drawing.Point(8, 25);
			this.label_ChartTitle.Name = "label_ChartTitle";
			this.label_ChartTitle.Size = new System.Drawing.Size(30, 13);
			this.label_ChartTitle.TabIndex = 0;
			this.label_ChartTitle.Text = "Title:";
			// 
			// tp_Legend
			// 
			this.tp_Legend.Controls.Add(this.cb_drawLegendBorder);
			this.tp_Legend.Controls.Add(this.cb_legendAlignment);
			this.tp_Legend.Controls.Add(this.cb_legendPos);
			this.tp_Legend.Controls.Add(this.lblLegendAlignment);
			this.tp_Legend.Controls.Add(this.lbl_legendPos);
			this.tp_Legend.Controls.Add(this.numeric_LegendCols);
			this.tp_Legend.Controls.Add(this.lbl_legendCols);
			this.tp_Legend.Controls.Add(this.tb_legendLabels);
			this.tp_Legend.Controls.Add(this.lblLegend);
			this.tp_Legend.Location = new System.Drawing.Point(4, 22);
			this.tp_Legend.Name = "tp_Legend";
			this.tp_Legend.Padding = new System.Windows.Forms.Padding(3);
			this.tp_Legend.Size = new System.Drawing.Size(565, 422);
			this.tp_Legend.TabIndex = 4;
			this.tp_Legend.Text = "Legend";
			this.tp_Legend.UseVisualStyleBackColor = true;
			// 
			// cb_drawLegendBorder
			// 
			this.cb_drawLegendBorder.AutoSize = true;
			this.cb_drawLegendBorder.Location = new System.Drawing.Point(432, 25);
			this.cb_drawLegendBorder.Name = "cb_drawLegendBorder";
			this.cb_drawLegendBorder.Size = new System.Drawing.Size(84, 17);
			this.cb_drawLegendBorder.TabIndex = 10;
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
			this.cb_legendAlignment.Location = new System.Drawing.Point(413, 61);
			this.cb_legendAlignment.Name = "cb_legendAlignment";
			this.cb_legendAlignment.Size = new System.Drawing.Size(103, 21);
			this.cb_legendAlignment.TabIndex = 9;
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
			this.cb_legendPos.Location = new System.Drawing.Point(227, 56);
			this.cb_legendPos.Name = "cb_legendPos";
			this.cb_legendPos.Size = new System.Drawing.Size(97, 21);
			this.cb_legendPos.TabIndex = 8;
			this.cb_legendPos.SelectedIndexChanged += new System.EventHandler(this.cb_legendPos_SelectedIndexChanged);
			// 
			// lblLegendAlignment
			// 
			this.lblLegendAlignment.AutoSize = true;
			this.lblLegendAlignment.Location = new System.Drawing.Point(351, 64);
			this.lblLegendAlignment.Name = "lblLegendAlignment";
			this.lblLegendAlignment.Size = new System.Drawing.Size(56, 13);
			this.lblLegendAlignment.TabIndex = 7;
			this.lblLegendAlignment.Text = "Alignment:";
			// 
			// lbl_legendPos
			// 
			this.lbl_legendPos.AutoSize = true;
			this.lbl_legendPos.Location = new System.Drawing.Point(174, 61);
			this.lbl_legendPos.Name = "lbl_legendPos";
			this.lbl_legendPos.Size = new System.Drawing.Size(47, 13);
			this.lbl_legendPos.TabIndex = 6;
			this.lbl_legendPos.Text = "Position:";
			// 
			// numeric_LegendCols
			// 
			this.numeric_LegendCols.Location = new System.Drawing.Point(106, 57);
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
			this.numeric_LegendCols.TabIndex = 5;
			this.numeric_LegendCols.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// lbl_legendCols
			// 
			this.lbl_legendCols.AutoSize = true;
			this.lbl_legendCols.Location = new System.Drawing.Point(8, 59);
			this.lbl_legendCols.Name = "lbl_legendCols";
			this.lbl_legendCols.Size = new System.Drawing.Size(92, 13);
			this.lbl_legendCols.TabIndex = 4;
			this.lbl_legendCols.Text = "Count of columns:";
			// 
			// tb_legendLabels
			// 
			this.tb_legendLabels.Location = new System.Drawing.Point(159, 22);
			this.tb_legendLabels.Name = "tb_legendLabels";
			this.tb_legendLabels.Size = new System.Drawing.Size(248, 20);
			this.tb_legendLabels.TabIndex = 1;
			// 
			// lblLegend
			// 
			this.lblLegend.AutoSize = true;
			this.lblLegend.Location = new System.Drawing.Point(8, 22);
			this.lblLegend.Name = "lblLegend";
			this.lblLegend.Size = new System.Drawing.Size(128, 13);
			this.lblLegend.TabIndex = 0;
			this.lblLegend.Text = "Type in the legend labels:";
			// 
			// tp_Theme
			// 
			this.tp_Theme.Controls.Add(this.lv_theme);
			this.tp_Theme.Location = new System.Drawing.Point(4, 22);
			this.tp_Theme.Name = "tp_Theme";
			this.tp_Theme.Padding = new System.Windows.Forms.Padding(3);
			this.tp_Theme.Size = new System.Drawing.Size(565, 422);
			this.tp_Theme.TabIndex = 5;
			this.tp_Theme.Text = "Theme";
			this.tp_Theme.UseVisualStyleBackColor = true;
			// 
			// lv_theme
			// 
			this.lv_theme.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem6,
            listViewItem7,
            listViewItem8});
			this.lv_theme.LargeImageList = this.il_barThemes;
			this.lv_theme.Location = new System.Drawing.Point(3, 6);
			this.lv_theme.Name = "lv_theme";
			this.lv_theme.Size = new System.Drawing.Size(566, 422);
			this.lv_theme.TabIndex = 0;
			this.lv_theme.UseCompatibleStateImageBehavior = false;
			this.lv_theme.SelectedIndexChanged += new System.EventHandler(this.lv_theme_SelectedIndexChanged);
			// 
			// il_barThemes
			// 
			this.il_barThemes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_barThemes.ImageStream")));
			this.il_barThemes.TransparentColor = System.Drawing.Color.Transparent;
			this.il_barThemes.Images.SetKeyName(0, "forest.png");
			this.il_barThemes.Images.SetKeyName(1, "gold.png");
			this.il_barThemes.Images.SetKeyName(2, "sky.png");
			// 
			// btn_Next
			// 
			this.btn_Next.Location = new System.Drawing.Point(330, 28);
			this.btn_Next.Name = "btn_Next";
			this.btn_Next.Size = new System.Drawing.Size(72, 23);
			this.btn_Next.TabIndex = 1;
			this.btn_Next.Text = "Next";
			this.btn_Next.UseVisualStyleBackColor = true;
			this.btn_Next.Click += new System.EventHandler(this.btn_Next_Click);
			// 
			// btn_Prev
			// 
			this.btn_Prev.Enabled = false;
			this.btn_Prev.Location = new System.Drawing.Point(249, 28);
			this.btn_Prev.Name = "btn_Prev";
			this.btn_Prev.Size = new System.Drawing.Size(75, 23);
			this.btn_Prev.TabIndex = 2;
			this.btn_Prev.Text = "Previous";
			this.btn_Prev.UseVisualStyleBackColor = true;
			this.btn_Prev.Click += new System.EventHandler(this.btn_Prev_Click);
			// 
			// label_guide
			// 
			this.label_guide.AutoSize = true;
			this.label_guide.Location = new System.Drawing.Point(4, 9);
			this.label_guide.Name = "label_guide";
			this.label_guide.Size = new System.Drawing.Size(35, 13);
			this.label_guide.TabIndex = 3;
			this.label_guide.Text = "label1";
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(408, 28);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(75, 23);
			this.btnApply.TabIndex = 4;
			this.btnApply.Text = "Apply";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// il_barTypesVert3D
			// 
			this.il_barTypesVert3D.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_barTypesVert3D.ImageStream")));
			this.il_barTypesVert3D.TransparentColor = System.Drawing.Color.Transparent;
			this.il_barTypesVert3D.Images.SetKeyName(0, "");
			this.il_barTypesVert3D.Images.SetKeyName(1, "");
			this.il_barTypesVert3D.Images.SetKeyName(2, "");
			this.il_barTypesVert3D.Images.SetKeyName(3, "");
			this.il_barTypesVert3D.Images.SetKeyName(4, "");
			// 
			// il_barTypesHor2D
			// 
			this.il_barTypesHor2D.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_barTypesHor2D.ImageStream")));
			this.il_barTypesHor2D.TransparentColor = System.Drawing.Color.Transparent;
			this.il_barTypesHor2D.Images.SetKeyName(0, "");
			this.il_barTypesHor2D.Images.SetKeyName(1, "");
			this.il_barTypesHor2D.Images.SetKeyName(2, "");
			this.il_barTypesHor2D.Images.SetKeyName(3, "");
			this.il_barTypesHor2D.Images.SetKeyName(4, "");
			// 
			// il_barTypesHor3D
			// 
			this.il_barTypesHor3D.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_barTypesHor3D.ImageStream")));
			this.il_barTypesHor3D.TransparentColor = System.Drawing.Color.Transparent;
			this.il_barTypesHor3D.Images.SetKeyName(0, "single3DHor.png");
			this.il_barTypesHor3D.Images.SetKeyName(1, "");
			this.il_barTypesHor3D.Images.SetKeyName(2, "");
			this.il_barTypesHor3D.Images.SetKeyName(3, "");
			this.il_barTypesHor3D.Images.SetKeyName(4, "");
			// 
			// btn_finish
			// 
			this.btn_finish.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btn_finish.Location = new System.Drawing.Point(489, 28);
			this.btn_finish.Name = "btn_finish";
			this.btn_finish.Size = new System.Drawing.Size(75, 23);
			this.btn_finish.TabIndex = 6;
			this.btn_finish.Text = "Finish";
			this.btn_finish.UseVisualStyleBackColor = true;
			this.btn_finish.Click += new System.EventHandler(this.btn_finish_Click);
			// 
			// BarChartWizardForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(576, 500);
			this.Controls.Add(this.btn_finish);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.label_guide);
			this.Controls.Add(this.btn_Prev);
			this.Controls.Add(this.btn_Next);
			this.Controls.Add(this.tc_BarChartWizard);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "BarChartWizardForm";
			this.Text = "BarChartWizard";
			this.tc_BarChartWizard.ResumeLayout(false);
			this.tp_BarType.ResumeLayout(false);
			this.tp_BarType.PerformLayout();
			this.gb_layout.ResumeLayout(false);
			this.gb_layout.PerformLayout();
			this.tp_Data.ResumeLayout(false);
			this.tp_Data.PerformLayout();
			this.tp_Axes.ResumeLayout(false);
			this.gb_YAxis.ResumeLayout(false);
			this.gb_YAxis.PerformLayout();
			this.gb_XAxis.ResumeLayout(false);
			this.gb_XAxis.PerformLayout();
			this.tp_Labels.ResumeLayout(false);
			this.tp_Labels.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tb_topLabelRAngle)).EndInit();
			this.gb_InnerLabels.ResumeLayout(false);
			this.gb_InnerLabels.PerformLayout();
			this.tp_Legend.ResumeLayout(false);
			this.tp_Legend.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numeric_LegendCols)).EndInit();
			this.tp_Theme.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TabControl tc_BarChartWizard;
		private System.Windows.Forms.TabPage tp_BarType;
		private System.Windows.Forms.TabPage tp_Data;
		private System.Windows.Forms.ListView lv_barType;
		private System.Windows.Forms.TabPage tp_Axes;
		private System.Windows.Forms.GroupBox gb_YAxis;
		private System.Windows.Forms.Button button_YLabelsRemove;
		private System.Windows.Forms.Button button_YLabelsAdd;
		private System.Windows.Forms.Button button_YLabelsDown;
		private System.Windows.Forms.Button button_YLabelsUp;
		private System.Windows.Forms.Label label_YLabels;
		private System.Windows.Forms.Label label_YLabels1;
		private System.Windows.Forms.TextBox tb_YLabels;
		private System.Windows.Forms.ListBox lb_YLabels;
		private System.Windows.Forms.TextBox tb_YInterval;
		private System.Windows.Forms.Label label_YInterval;
		private System.Windows.Forms.TextBox tb_YMaxValue;
		private System.Windows.Forms.Label label_YMaxValue;
		private System.Windows.Forms.TextBox tb_YMinValue;
		private System.Windows.Forms.Label label_YMinValue;
		private System.Windows.Forms.ComboBox cb_YLabelsType;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tb_YLabel;
		private System.Windows.Forms.GroupBox gb_XAxis;
		private System.Windows.Forms.Button button_XLabelsRemove;
		private System.Windows.Forms.Button button_XLabelsAdd;
		private System.Windows.Forms.Button button_XLabelsDown;
		private System.Windows.Forms.Button button_XLabelsUp;
		private System.Windows.Forms.Label label_XLabels;
		private System.Windows.Forms.Label label_XLabels1;
		private System.Windows.Forms.TextBox tb_XLabels;
		private System.Windows.Forms.ListBox lb_XLabels;
		private System.Windows.Forms.TextBox tb_Interval;
		private System.Windows.Forms.Label label_Interval;
		private System.Windows.Forms.TextBox tb_XMaxValue;
		private System.Windows.Forms.Label label_XEndValue;
		private System.Windows.Forms.TextBox tb_XMinValue;
		private System.Windows.Forms.Label label_XStartValue;
		private System.Windows.Forms.ComboBox cb_XLabelsType;
		private System.Windows.Forms.Label label_XLabelsType;
		private System.Windows.Forms.Label xAxisLabel;
		private System.Windows.Forms.TextBox tb_XLabel;
		private System.Windows.Forms.GroupBox gb_layout;
		private System.Windows.Forms.RadioButton rb_Horizontal;
		private System.Windows.Forms.RadioButton rb_Vertical;
		private System.Windows.Forms.CheckBox cb_3DChart;
		private System.Windows.Forms.Label label_DataLabel;
		private System.Windows.Forms.ComboBox cb_DataDB;
		private System.Windows.Forms.Label label_chooseData;
		private System.Windows.Forms.TextBox tb_Data;
		private System.Windows.Forms.ListBox lb_Data;
		private System.Windows.Forms.Button btn_DataRemove;
		private System.Windows.Forms.Button btn_DataDown;
		private System.Windows.Forms.Button btn_DataAdd;
		private System.Windows.Forms.Button btn_DataUp;
		private System.Windows.Forms.TabPage tp_Labels;
		private System.Windows.Forms.TextBox tb_ChartSubtitle;
		private System.Windows.Forms.Label label_ChartSubtitle;
		private System.Windows.Forms.TextBox tb_ChartTitle;
		private System.Windows.Forms.Label label_ChartTitle;
		private System.Windows.Forms.GroupBox gb_InnerLabels;
		private System.Windows.Forms.ComboBox cb_InnerLabelAlignment;
		private System.Windows.Forms.ComboBox cb_InnerLabelType;
		private System.Windows.Forms.Label label_InnerLabelAlignment;
		private System.Windows.Forms.Label label_InnerLabelType;
		private System.Windows.Forms.Button btn_iLabelsUp;
		private System.Windows.Forms.ListBox lb_InnerLabels;
		private System.Windows.Forms.TextBox tb_InnerLabels;
		private System.Windows.Forms.Label label_InnerLabels;
		private System.Windows.Forms.Button btn_iLabelsDown;
		private System.Windows.Forms.Button btn_iLabelsRemove;
		private System.Windows.Forms.Button btn_iLabelsAdd;
		private System.Windows.Forms.Label lbl_iLabelsDB;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lbl_tLabelsDB;
		private System.Windows.Forms.Button btn_tLabelsDown;
		private System.Windows.Forms.Button btn_tLabelsRemove;
		private System.Windows.Forms.Button btn_tLabelsAdd;
		private System.Windows.Forms.Button btn_tLabelsUp;
		private System.Windows.Forms.ListBox lb_topLabels;
		private System.Windows.Forms.TextBox tb_topLabels;
		private System.Windows.Forms.Label lbl_topLabels1;
		private System.Windows.Forms.ComboBox cb_tLabelsType;
		private System.Windows.Forms.Label lbl_topLabels;
		private System.Windows.Forms.Label lb_topLabelsType;
		private System.Windows.Forms.TrackBar tb_topLabelRAngle;
		private System.Windows.Forms.Label lbl_90;
		private System.Windows.Forms.Label lbl_iLabels0;
		private System.Windows.Forms.TabPage tp_Legend;
		private System.Windows.Forms.TextBox tb_legendLabels;
		private System.Windows.Forms.Label lblLegend;
		private System.Windows.Forms.NumericUpDown numeric_LegendCols;
		private System.Windows.Forms.Label lbl_legendCols;
		private System.Windows.Forms.ComboBox cb_legendAlignment;
		private System.Windows.Forms.ComboBox cb_legendPos;
		private System.Windows.Forms.Label lblLegendAlignment;
		private System.Windows.Forms.Label lbl_legendPos;
		private System.Windows.Forms.CheckBox cb_drawLegendBorder;
		private System.Windows.Forms.TabPage tp_Theme;
		private System.Windows.Forms.ListView lv_theme;
		private System.Windows.Forms.Button btn_Next;
		private System.Windows.Forms.Button btn_Prev;
		private System.Windows.Forms.Label label_guide;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Label lblDataMember;
		private System.Windows.Forms.ComboBox cb_dataMembers;
		private System.Windows.Forms.Label lbl_dataFields;
		private System.Windows.Forms.CheckedListBox clb_dataFields;
		private System.Windows.Forms.CheckedListBox clb_xLabelsFields;
		private System.Windows.Forms.CheckedListBox clb_yLabelsFields;
		private System.Windows.Forms.CheckedListBox clb_topLabelsFields;
		private System.Windows.Forms.CheckedListBox clb_innerLabelsFields;
		private System.Windows.Forms.ImageList il_barThemes;
		private System.Windows.Forms.ImageList il_barTypesVert2D;
		private System.Windows.Forms.ImageList il_barTypesVert3D;
		private System.Windows.Forms.ImageList il_barTypesHor2D;
		private System.Windows.Forms.ImageList il_barTypesHor3D;
		private System.Windows.Forms.Button btn_finish;
	}
}
