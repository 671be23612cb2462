namespace IxvoTran.Charting.WinForms.ChartWizard
{
	partial class RadarChartWizardForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Line", 0);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Scatter", 1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Line with Scatter", 2);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Area", 3);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Arcs", 4);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RadarChartWizardForm));
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Forest", 0);
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Gold", 1);
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("Sky", 2);
			this.lbl_Guide = new System.Windows.Forms.Label();
			this.btn_Apply = new System.Windows.Forms.Button();
			this.btn_Next = new System.Windows.Forms.Button();
			this.tc_RadarChartWizard = new System.Windows.Forms.TabControl();
			this.tp_radarType = new System.Windows.Forms.TabPage();
			this.cb_3D = new System.Windows.Forms.CheckBox();
			this.lv_radarType = new System.Windows.Forms.ListView();
			this.il_radarTypes2D = new System.Windows.Forms.ImageList(this.components);
			this.tp_data = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tb_Angles = new System.Windows.Forms.TextBox();
			this.btn_anglesAdd = new System.Windows.Forms.Button();
			this.lb_Angles = new System.Windows.Forms.ListBox();
			this.btn_anglesRemove = new System.Windows.Forms.Button();
			this.btn_anglesUp = new System.Windows.Forms.Button();
			this.btn_anglesDown = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.clb_dataFields = new System.Windows.Forms.CheckedListBox();
			this.tb_Data = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.lb_Data = new System.Windows.Forms.ListBox();
			this.label4 = new System.Windows.Forms.Label();
			this.btn_dataUp = new System.Windows.Forms.Button();
			this.cb_dataMember = new System.Windows.Forms.ComboBox();
			this.btn_dataDown = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.btn_dataRemove = new System.Windows.Forms.Button();
			this.cb_dataSource = new System.Windows.Forms.ComboBox();
			this.btn_dataAdd = new System.Windows.Forms.Button();
			this.label = new System.Windows.Forms.Label();
			this.tp_innerAxis = new System.Windows.Forms.TabPage();
			this.gb_iAxisCustomText = new System.Windows.Forms.GroupBox();
			this.clb_innerAxisLabelsDB = new System.Windows.Forms.CheckedListBox();
			this.label12 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.tb_innerAxisLabels = new System.Windows.Forms.TextBox();
			this.gb_iAxisAutoScale = new System.Windows.Forms.GroupBox();
			this.tb_Interval = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.tb_maxValue = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.tb_minValue = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.cb_iAxisPosition = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.cb_innerAxisLabelType = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.tp_outerAxis = new System.Windows.Forms.TabPage();
			this.gb_outerLabels = new System.Windows.Forms.GroupBox();
			this.clb_oLabelsDB = new System.Windows.Forms.CheckedListBox();
			this.label18 = new System.Windows.Forms.Label();
			this.tb_oLabels = new System.Windows.Forms.TextBox();
			this.label19 = new System.Windows.Forms.Label();
			this.gb_outerAxisLabels = new System.Windows.Forms.GroupBox();
			this.lbl_oAxisLabels2 = new System.Windows.Forms.Label();
			this.clb_oAxisLabelsDB = new System.Windows.Forms.CheckedListBox();
			this.lbl_oAxisLabelsDB = new System.Windows.Forms.Label();
			this.tb_oAxisLabels = new System.Windows.Forms.TextBox();
			this.lbl_oAxisLabels1 = new System.Windows.Forms.Label();
			this.cb_oAxisLabelType = new System.Windows.Forms.ComboBox();
			this.label13 = new System.Windows.Forms.Label();
			this.tp_appearance = new System.Windows.Forms.TabPage();
			this.cb_spiderWeb = new System.Windows.Forms.CheckBox();
			this.gb_Background = new System.Windows.Forms.GroupBox();
			this.rb_sections = new System.Windows.Forms.RadioButton();
			this.rb_segments = new System.Windows.Forms.RadioButton();
			this.num_altAxesCount = new System.Windows.Forms.NumericUpDown();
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
			this.il_radarTypes3D = new System.Windows.Forms.ImageList(this.components);
			this.btn_finish = new System.Windows.Forms.Button();
			this.btn_Prev = new System.Windows.Forms.Button();
			this.tc_RadarChartWizard.SuspendLayout();
			this.tp_radarType.SuspendLayout();
			this.tp_data.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tp_innerAxis.SuspendLayout();
			this.gb_iAxisCustomText.SuspendLayout();
			this.gb_iAxisAutoScale.SuspendLayout();
			this.tp_outerAxis.SuspendLayout();
			this.gb_outerLabels.SuspendLayout();
			this.gb_outerAxisLabels.SuspendLayout();
			this.tp_appearance.SuspendLayout();
			this.gb_Background.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.num_altAxesCount)).BeginInit();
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
			this.btn_Apply.Location = new System.Drawing.Point(408, 28);
			this.btn_Apply.Name = "btn_Apply";
			this.btn_Apply.Size = new System.Drawing.Size(75, 23);
			this.btn_Apply.TabIndex = 1;
			this.btn_Apply.Text = "Apply";
			this.btn_Apply.UseVisualStyleBackColor = true;
			this.btn_Apply.Click += new System.EventHandler(this.btn_Apply_Click);
			// 
			// btn_Next
			// 
			this.btn_Next.Location = new System.Drawing.Point(327, 28);
			this.btn_Next.Name = "btn_Next";
			this.btn_Next.Size = new System.Drawing.Size(75, 23);
			this.btn_Next.TabIndex = 3;
			this.btn_Next.Text = "Next";
			this.btn_Next.UseVisualStyleBackColor = true;
			this.btn_Next.Click += new System.EventHandler(this.btn_Next_Click);
			// 
			// tc_RadarChartWizard
			// 
			this.tc_RadarChartWizard.Controls.Add(this.tp_radarType);
			this.tc_RadarChartWizard.Controls.Add(this.tp_data);
			this.tc_RadarChartWizard.Controls.Add(this.tp_innerAxis);
			this.tc_RadarChartWizard.Controls.Add(this.tp_outerAxis);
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
			// tp_radarType
			// 
			this.tp_radarType.Controls.Add(this.cb_3D);
			this.tp_radarType.Controls.Add(this.lv_radarType);
			this.tp_radarType.Location = new System.Drawing.Point(4, 22);
			this.tp_radarType.Name = "tp_radarType";
			this.tp_radarType.Padding = new System.Windows.Forms.Padding(3);
			this.tp_radarType.Size = new System.Drawing.Size(565, 416);
			this.tp_radarType.TabIndex = 0;
			this.tp_radarType.Text = "Radar Type";
			this.tp_radarType.UseVisualStyleBackColor = true;
			// 
			// cb_3D
			// 
			this.cb_3D.AutoSize = true;
			this.cb_3D.Location = new System.Drawing.Point(10, 385);
			this.cb_3D.Name = "cb_3D";
			this.cb_3D.Size = new System.Drawing.Size(40, 17);
			this.cb_3D.TabIndex = 1;
			this.cb_3D.Text = "3D";
			this.cb_3D.UseVisualStyleBackColor = true;
			this.cb_3D.CheckedChanged += new System.EventHandler(this.cb_3D_CheckedChanged);
			// 
			// lv_radarType
			// 
			this.lv_radarType.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
			listViewItem1,
			listViewItem2,
			listViewItem3,
			listViewItem4,
			listViewItem5});
			this.lv_radarType.LargeImageList = this.il_radarTypes2D;
			this.lv_radarType.Location = new System.Drawing.Point(3, 17);
			this.lv_radarType.MultiSelect = false;
			this.lv_radarType.Name = "lv_radarType";
			this.lv_radarType.Size = new System.Drawing.Size(554, 352);
			this.lv_radarType.TabIndex = 0;
			this.lv_radarType.UseCompatibleStateImageBehavior = false;
			this.lv_radarType.SelectedIndexChanged += new System.EventHandler(this.lv_radarType_SelectedIndexChanged);
			// 
			// il_radarTypes2D
			// 
			this.il_radarTypes2D.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_radarTypes2D.ImageStream")));
			this.il_radarTypes2D.TransparentColor = System.Drawing.Color.Transparent;
			this.il_radarTypes2D.Images.SetKeyName(0, "line2D.png");
			this.il_radarTypes2D.Images.SetKeyName(1, "scatter2D.png");
			this.il_radarTypes2D.Images.SetKeyName(2, "lineScatter2D.png");
			this.il_radarTypes2D.Images.SetKeyName(3, "area2D.png");
			this.il_radarTypes2D.Images.SetKeyName(4, "arcs2D.png");
			// 
			// tp_data
			// 
			this.tp_data.Controls.Add(this.groupBox2);
			this.tp_data.Controls.Add(this.groupBox1);
			this.tp_data.Location = new System.Drawing.Point(4, 22);
			this.tp_data.Name = "tp_data";
			this.tp_data.Padding = new System.Windows.Forms.Padding(3);
			this.tp_data.Size = new System.Drawing.Size(565, 416);
			this.tp_data.TabIndex = 1;
			this.tp_data.Text = "Data";
			this.tp_data.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.tb_Angles);
			this.groupBox2.Controls.Add(this.btn_anglesAdd);
			this.groupBox2.Controls.Add(this.lb_Angles);
			this.groupBox2.Controls.Add(this.btn_anglesRemove);
			this.groupBox2.Controls.Add(this.btn_anglesUp);
			this.groupBox2.Controls.Add(this.btn_anglesDown);
			this.groupBox2.Location = new System.Drawing.Point(277, 13);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(276, 396);
			this.groupBox2.TabIndex = 22;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Polar chart";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(13, 22);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(203, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Type in the angles separated by commas:";
			// 
			// tb_Angles
			// 
			this.tb_Angles.Location = new System.Drawing.Point(16, 38);
			this.tb_Angles.Name = "tb_Angles";
			this.tb_Angles.Size = new System.Drawing.Size(188, 20);
			this.tb_Angles.TabIndex = 8;
			this.tb_Angles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_Angles_KeyDown);
			// 
			// btn_anglesAdd
			// 
			this.btn_anglesAdd.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
			this.btn_anglesAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_anglesAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_anglesAdd.Location = new System.Drawing.Point(210, 81);
			this.btn_anglesAdd.Name = "btn_anglesAdd";
			this.btn_anglesAdd.Size = new System.Drawing.Size(20, 20);
			this.btn_anglesAdd.TabIndex = 13;
			this.btn_anglesAdd.UseVisualStyleBackColor = true;
			this.btn_anglesAdd.Click += new System.EventHandler(this.btn_anglesAdd_Click);
			// 
			// lb_Angles
			// 
			this.lb_Angles.FormattingEnabled = true;
			this.lb_Angles.Location = new System.Drawing.Point(16, 58);
			this.lb_Angles.Name = "lb_Angles";
			this.lb_Angles.Size = new System.Drawing.Size(188, 95);
			this.lb_Angles.TabIndex = 9;
			this.lb_Angles.SelectedIndexChanged += new System.EventHandler(this.lb_Angles_SelectedIndexChanged);
			// 
			// btn_anglesRemove
			// 
			this.btn_anglesRemove.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
			this.btn_anglesRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_anglesRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_anglesRemove.Location = new System.Drawing.Point(210, 104);
			this.btn_anglesRemove.Name = "btn_anglesRemove";
			this.btn_anglesRemove.Size = new System.Drawing.Size(20, 20);
			this.btn_anglesRemove.TabIndex = 12;
			this.btn_anglesRemove.UseVisualStyleBackColor = true;
			this.btn_anglesRemove.Click += new System.EventHandler(this.btn_anglesRemove_Click);
			// 
			// btn_anglesUp
			// 
			this.btn_anglesUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
			this.btn_anglesUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_anglesUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_anglesUp.Location = new System.Drawing.Point(210, 58);
			this.btn_anglesUp.Name = "btn_anglesUp";
			this.btn_anglesUp.Size = new System.Drawing.Size(20, 20);
			this.btn_anglesUp.TabIndex = 10;
			this.btn_anglesUp.UseVisualStyleBackColor = true;
			this.btn_anglesUp.Click += new System.EventHandler(this.btn_anglesUp_Click);
			// 
			// btn_anglesDown
			// 
			this.btn_anglesDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
			this.btn_anglesDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_anglesDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_anglesDown.Location = new System.Drawing.Point(210, 127);
			this.btn_anglesDown.Name = "btn_anglesDown";
			this.btn_anglesDown.Size = new System.Drawing.Size(20, 20);
			this.btn_anglesDown.TabIndex = 11;
			this.btn_anglesDown.UseVisualStyleBackColor = true;
			this.btn_anglesDown.Click += new System.EventHandler(this.btn_anglesDown_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.clb_dataFields);
			this.groupBox1.Controls.Add(this.tb_Data);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.lb_Data);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.btn_dataUp);
			this.groupBox1.Controls.Add(this.cb_dataMember);
			this.groupBox1.Controls.Add(this.btn_dataDown);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.btn_dataRemove);
			this.groupBox1.Controls.Add(this.cb_dataSource);
			this.groupBox1.Controls.Add(this.btn_dataAdd);
			this.groupBox1.Controls.Add(this.label);
			this.groupBox1.Location = new System.Drawing.Point(6, 13);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(241, 397);
			this.groupBox1.TabIndex = 21;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Radar chart";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(212, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Type in the numbers separated by commas:";
			// 
			// clb_dataFields
			// 
			this.clb_dataFields.CheckOnClick = true;
			this.clb_dataFields.FormattingEnabled = true;
			this.clb_dataFields.Location = new System.Drawing.Point(9, 310);
			this.clb_dataFields.Name = "clb_dataFields";
			this.clb_dataFields.Size = new System.Drawing.Size(120, 79);
			this.clb_dataFields.TabIndex = 20;
			// 
			// tb_Data
			// 
			this.tb_Data.Location = new System.Drawing.Point(9, 39);
			this.tb_Data.Name = "tb_Data";
			this.tb_Data.Size = new System.Drawing.Size(188, 20);
			this.tb_Data.TabIndex = 1;
			this.tb_Data.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_Data_KeyDown);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 294);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(60, 13);
			this.label5.TabIndex = 19;
			this.label5.Text = "Data fields:";
			// 
			// lb_Data
			// 
			this.lb_Data.FormattingEnabled = true;
			this.lb_Data.Location = new System.Drawing.Point(9, 59);
			this.lb_Data.Name = "lb_Data";
			this.lb_Data.Size = new System.Drawing.Size(188, 95);
			this.lb_Data.TabIndex = 2;
			this.lb_Data.SelectedIndexChanged += new System.EventHandler(this.lb_Data_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 240);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(73, 13);
			this.label4.TabIndex = 18;
			this.label4.Text = "Data member:";
			// 
			// btn_dataUp
			// 
			this.btn_dataUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
			this.btn_dataUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_dataUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_dataUp.Location = new System.Drawing.Point(203, 59);
			this.btn_dataUp.Name = "btn_dataUp";
			this.btn_dataUp.Size = new System.Drawing.Size(20, 20);
			this.btn_dataUp.TabIndex = 4;
			this.btn_dataUp.UseVisualStyleBackColor = true;
			this.btn_dataUp.Click += new System.EventHandler(this.btn_dataUp_Click);
			// 
			// cb_dataMember
			// 
			this.cb_dataMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cb_dataMember.FormattingEnabled = true;
			this.cb_dataMember.Location = new System.Drawing.Point(6, 256);
			this.cb_dataMember.Name = "cb_dataMember";
			this.cb_dataMember.Size = new System.Drawing.Size(121, 21);
			this.cb_dataMember.TabIndex = 17;
			this.cb_dataMember.SelectedIndexChanged += new System.EventHandler(this.cb_dataMember_SelectedIndexChanged);
			// 
			// btn_dataDown
			// 
			this.btn_dataDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
			this.btn_dataDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_dataDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_dataDown.Location = new System.Drawing.Point(203, 128);
			this.btn_dataDown.Name = "btn_dataDown";
			this.btn_dataDown.Size = new System.Drawing.Size(20, 20);
			this.btn_dataDown.TabIndex = 5;
			this.btn_dataDown.UseVisualStyleBackColor = true;
			this.btn_dataDown.Click += new System.EventHandler(this.btn_dataDown_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 190);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(68, 13);
			this.label3.TabIndex = 16;
			this.label3.Text = "Data source:";
			// 
			// btn_dataRemove
			// 
			this.btn_dataRemove.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
			this.btn_dataRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_dataRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_dataRemove.Location = new System.Drawing.Point(203, 105);
			this.btn_dataRemove.Name = "btn_dataRemove";
			this.btn_dataRemove.Size = new System.Drawing.Size(20, 20);
			this.btn_dataRemove.TabIndex = 6;
			this.btn_dataRemove.UseVisualStyleBackColor = true;
			this.btn_dataRemove.Click += new System.EventHandler(this.btn_dataRemove_Click);
			// 
			// cb_dataSource
			// 
			this.cb_dataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cb_dataSource.FormattingEnabled = true;
			this.cb_dataSource.Items.AddRange(new object[] {
			"<New>"});
			this.cb_dataSource.Location = new System.Drawing.Point(6, 206);
			this.cb_dataSource.Name = "cb_dataSource";
			this.cb_dataSource.Size = new System.Drawing.Size(121, 21);
			this.cb_dataSource.TabIndex = 15;
			this.cb_dataSource.SelectedIndexChanged += new System.EventHandler(this.cb_dataSource_SelectedIndexChanged);
			// 
			// btn_dataAdd
			// 
			this.btn_dataAdd.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
			this.btn_dataAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btn_dataAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_dataAdd.Location = new System.Drawing.Point(203, 82);
			this.btn_dataAdd.Name = "btn_dataAdd";
			this.btn_dataAdd.Size = new System.Drawing.Size(20, 20);
			this.btn_dataAdd.TabIndex = 7;
			this.btn_dataAdd.UseVisualStyleBackColor = true;
			this.btn_dataAdd.Click += new System.EventHandler(this.btn_dataAdd_Click);
			// 
			// label
			// 
			this.label.AutoSize = true;
			this.label.Location = new System.Drawing.Point(6, 168);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(162, 13);
			this.label.TabIndex = 14;
			this.label.Text = "or choose them from a database.";
			// 
			// tp_innerAxis
			// 
			this.tp_innerAxis.Controls.Add(this.gb_iAxisCustomText);
			this.tp_innerAxis.Controls.Add(this.gb_iAxisAutoScale);
			this.tp_innerAxis.Controls.Add(this.cb_iAxisPosition);
			this.tp_innerAxis.Controls.Add(this.label7);
			this.tp_innerAxis.Controls.Add(this.cb_innerAxisLabelType);
			this.tp_innerAxis.Controls.Add(this.label6);
			this.tp_innerAxis.Location = new System.Drawing.Point(4, 22);
			this.tp_innerAxis.Name = "tp_innerAxis";
			this.tp_innerAxis.Padding = new System.Windows.Forms.Padding(3);
			this.tp_innerAxis.Size = new System.Drawing.Size(565, 416);
			this.tp_innerAxis.TabIndex = 2;
			this.tp_innerAxis.Text = "Inner Axis";
			this.tp_innerAxis.UseVisualStyleBackColor = true;
			// 
			// gb_iAxisCustomText
			// 
			this.gb_iAxisCustomText.Controls.Add(this.clb_innerAxisLabelsDB);
			this.gb_iAxisCustomText.Controls.Add(this.label12);
			this.gb_iAxisCustomText.Controls.Add(this.label11);
			this.gb_iAxisCustomText.Controls.Add(this.tb_innerAxisLabels);
			this.gb_iAxisCustomText.Enabled = false;
			this.gb_iAxisCustomText.Location = new System.Drawing.Point(9, 126);
			this.gb_iAxisCustomText.Name = "gb_iAxisCustomText";
			this.gb_iAxisCustomText.Size = new System.Drawing.Size(256, 284);
			this.gb_iAxisCustomText.TabIndex = 5;
			this.gb_iAxisCustomText.TabStop = false;
			this.gb_iAxisCustomText.Text = "Custom Text";
			// 
			// clb_innerAxisLabelsDB
			// 
			this.clb_innerAxisLabelsDB.CheckOnClick = true;
			this.clb_innerAxisLabelsDB.FormattingEnabled = true;
			this.clb_innerAxisLabelsDB.Location = new System.Drawing.Point(7, 102);
			this.clb_innerAxisLabelsDB.Name = "clb_innerAxisLabelsDB";
			this.clb_innerAxisLabelsDB.Size = new System.Drawing.Size(159, 79);
			this.clb_innerAxisLabelsDB.TabIndex = 4;
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(4, 86);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(162, 13);
			this.label12.TabIndex = 3;
			this.label12.Text = "or choose them from a database:";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(6, 28);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(230, 13);
			this.label11.TabIndex = 2;
			this.label11.Text = "Type in the labels, separate them with commas:";
			// 
			// tb_innerAxisLabels
			// 
			this.tb_innerAxisLabels.Location = new System.Drawing.Point(7, 44);
			this.tb_innerAxisLabels.Name = "tb_innerAxisLabels";
			this.tb_innerAxisLabels.Size = new System.Drawing.Size(238, 20);
			this.tb_innerAxisLabels.TabIndex = 1;
			// 
			// gb_iAxisAutoScale
			// 
			this.gb_iAxisAutoScale.Controls.Add(this.tb_Interval);
			this.gb_iAxisAutoScale.Controls.Add(this.label10);
			this.gb_iAxisAutoScale.Controls.Add(this.tb_maxValue);
			this.gb_iAxisAutoScale.Controls.Add(this.label9);
			this.gb_iAxisAutoScale.Controls.Add(this.tb_minValue);
			this.gb_iAxisAutoScale.Controls.Add(this.label8);
			this.gb_iAxisAutoScale.Enabled = false;
			this.gb_iAxisAutoScale.Location = new System.Drawing.Point(9, 55);
			this.gb_iAxisAutoScale.Name = "gb_iAxisAutoScale";
			this.gb_iAxisAutoScale.Size = new System.Drawing.Size(447, 65);
			this.gb_iAxisAutoScale.TabIndex = 4;
			this.gb_iAxisAutoScale.TabStop = false;
			this.gb_iAxisAutoScale.Text = "Auto Scale";
			// 
			// tb_Interval
			// 
			this.tb_Interval.Location = new System.Drawing.Point(359, 20);
			this.tb_Interval.Name = "tb_Interval";
			this.tb_Interval.Size = new System.Drawing.Size(73, 20);
			this.tb_Interval.TabIndex = 10;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(308, 24);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(45, 13);
			this.label10.TabIndex = 9;
			this.label10.Text = "Interval:";
			// 
			// tb_maxValue
			// 
			this.tb_maxValue.Location = new System.Drawing.Point(222, 20);
			this.tb_maxValue.Name = "tb_maxValue";
			this.tb_maxValue.Size = new System.Drawing.Size(63, 20);
			this.tb_maxValue.TabIndex = 8;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(156, 24);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(60, 13);
			this.label9.TabIndex = 7;
			this.label9.Text = "Max Value:";
			// 
			// tb_minValue
			// 
			this.tb_minValue.Location = new System.Drawing.Point(69, 20);
			this.tb_minValue.Name = "tb_minValue";
			this.tb_minValue.Size = new System.Drawing.Size(68, 20);
			this.tb_minValue.TabIndex = 6;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(6, 24);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(57, 13);
			this.label8.TabIndex = 5;
			this.label8.Text = "Min Value:";
			// 
			// cb_iAxisPosition
			// 
			this.cb_iAxisPosition.FormattingEnabled = true;
			this.cb_iAxisPosition.Items.AddRange(new object[] {
			"Bottom",
			"Left",
			"Right",
			"Top"});
			this.cb_iAxisPosition.Location = new System.Drawing.Point(335, 15);
			this.cb_iAxisPosition.Name = "cb_iAxisPosition";
			this.cb_iAxisPosition.Size = new System.Drawing.Size(121, 21);
			this.cb_iAxisPosition.TabIndex = 3;
			this.cb_iAxisPosition.SelectedIndexChanged += new System.EventHandler(this.cb_iAxisPosition_SelectedIndexChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(260, 18);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(69, 13);
			this.label7.TabIndex = 2;
			this.label7.Text = "Axis Position:";
			// 
			// cb_innerAxisLabelType
			// 
			this.cb_innerAxisLabelType.FormattingEnabled = true;
			this.cb_innerAxisLabelType.Items.AddRange(new object[] {
			"AutoScale",
			"CustomText",
			"Empty"});
			this.cb_innerAxisLabelType.Location = new System.Drawing.Point(71, 15);
			this.cb_innerAxisLabelType.Name = "cb_innerAxisLabelType";
			this.cb_innerAxisLabelType.Size = new System.Drawing.Size(121, 21);
			this.cb_innerAxisLabelType.TabIndex = 1;
			this.cb_innerAxisLabelType.SelectedIndexChanged += new System.EventHandler(this.cb_innerAxisLabelType_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 18);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(59, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Label type:";
			// 
			// tp_outerAxis
			// 
			this.tp_outerAxis.Controls.Add(this.gb_outerLabels);
			this.tp_outerAxis.Controls.Add(this.gb_outerAxisLabels);
			this.tp_outerAxis.Location = new System.Drawing.Point(4, 22);
			this.tp_outerAxis.Name = "tp_outerAxis";
			this.tp_outerAxis.Padding = new System.Windows.Forms.Padding(3);
			this.tp_outerAxis.Size = new System.Drawing.Size(565, 416);
			this.tp_outerAxis.TabIndex = 3;
			this.tp_outerAxis.Text = "Outer Axis";
			this.tp_outerAxis.UseVisualStyleBackColor = true;
			// 
			// gb_outerLabels
			// 
			this.gb_outerLabels.Controls.Add(this.clb_oLabelsDB);
			this.gb_outerLabels.Controls.Add(this.label18);
			this.gb_outerLabels.Controls.Add(this.tb_oLabels);
			this.gb_outerLabels.Controls.Add(this.label19);
			this.gb_outerLabels.Location = new System.Drawing.Point(278, 15);
			this.gb_outerLabels.Name = "gb_outerLabels";
			this.gb_outerLabels.Size = new System.Drawing.Size(275, 394);
			this.gb_outerLabels.TabIndex = 1;
			this.gb_outerLabels.TabStop = false;
			this.gb_outerLabels.Text = "Outer Labels";
			// 
			// clb_oLabelsDB
			// 
			this.clb_oLabelsDB.CheckOnClick = true;
			this.clb_oLabelsDB.FormattingEnabled = true;
			this.clb_oLabelsDB.Location = new System.Drawing.Point(9, 94);
			this.clb_oLabelsDB.Name = "clb_oLabelsDB";
			this.clb_oLabelsDB.Size = new System.Drawing.Size(159, 94);
			this.clb_oLabelsDB.TabIndex = 25;
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(6, 78);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(162, 13);
			this.label18.TabIndex = 24;
			this.label18.Text = "or choose them from a database:";
			// 
			// tb_oLabels
			// 
			this.tb_oLabels.Location = new System.Drawing.Point(9, 46);
			this.tb_oLabels.Name = "tb_oLabels";
			this.tb_oLabels.Size = new System.Drawing.Size(202, 20);
			this.tb_oLabels.TabIndex = 23;
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(6, 25);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(239, 13);
			this.label19.TabIndex = 21;
			this.label19.Text = "Type in outer labels, separate them with commas:";
			// 
			// gb_outerAxisLabels
			// 
			this.gb_outerAxisLabels.Controls.Add(this.lbl_oAxisLabels2);
			this.gb_outerAxisLabels.Controls.Add(this.clb_oAxisLabelsDB);
			this.gb_outerAxisLabels.Controls.Add(this.lbl_oAxisLabelsDB);
			this.gb_outerAxisLabels.Controls.Add(this.tb_oAxisLabels);
			this.gb_outerAxisLabels.Controls.Add(this.lbl_oAxisLabels1);
			this.gb_outerAxisLabels.Controls.Add(this.cb_oAxisLabelType);
			this.gb_outerAxisLabels.Controls.Add(this.label13);
			this.gb_outerAxisLabels.Location = new System.Drawing.Point(6, 15);
			this.gb_outerAxisLabels.Name = "gb_outerAxisLabels";
			this.gb_outerAxisLabels.Size = new System.Drawing.Size(256, 394);
			this.gb_outerAxisLabels.TabIndex = 0;
			this.gb_outerAxisLabels.TabStop = false;
			this.gb_outerAxisLabels.Text = "Outer Axis Labels";
			// 
			// lbl_oAxisLabels2
			// 
			this.lbl_oAxisLabels2.AutoSize = true;
			this.lbl_oAxisLabels2.Enabled = false;
			this.lbl_oAxisLabels2.Location = new System.Drawing.Point(4, 128);
			this.lbl_oAxisLabels2.Name = "lbl_oAxisLabels2";
			this.lbl_oAxisLabels2.Size = new System.Drawing.Size(141, 13);
			this.lbl_oAxisLabels2.TabIndex = 20;
			this.lbl_oAxisLabels2.Text = "separate them with commas:";
			// 
			// clb_oAxisLabelsDB
			// 
			this.clb_oAxisLabelsDB.CheckOnClick = true;
			this.clb_oAxisLabelsDB.Enabled = false;
			this.clb_oAxisLabelsDB.FormattingEnabled = true;
			this.clb_oAxisLabelsDB.Location = new System.Drawing.Point(9, 193);
			this.clb_oAxisLabelsDB.Name = "clb_oAxisLabelsDB";
			this.clb_oAxisLabelsDB.Size = new System.Drawing.Size(159, 94);
			this.clb_oAxisLabelsDB.TabIndex = 15;
			// 
			// lbl_oAxisLabelsDB
			// 
			this.lbl_oAxisLabelsDB.AutoSize = true;
			this.lbl_oAxisLabelsDB.Enabled = false;
			this.lbl_oAxisLabelsDB.Location = new System.Drawing.Point(6, 177);
			this.lbl_oAxisLabelsDB.Name = "lbl_oAxisLabelsDB";
			this.lbl_oAxisLabelsDB.Size = new System.Drawing.Size(162, 13);
			this.lbl_oAxisLabelsDB.TabIndex = 14;
			this.lbl_oAxisLabelsDB.Text = "or choose them from a database:";
			// 
			// tb_oAxisLabels
			// 
			this.tb_oAxisLabels.Enabled = false;
			this.tb_oAxisLabels.Location = new System.Drawing.Point(7, 144);
			this.tb_oAxisLabels.Name = "tb_oAxisLabels";
			this.tb_oAxisLabels.Size = new System.Drawing.Size(202, 20);
			this.tb_oAxisLabels.TabIndex = 13;
			// 
			// lbl_oAxisLabels1
			// 
			this.lbl_oAxisLabels1.AutoSize = true;
			this.lbl_oAxisLabels1.Enabled = false;
			this.lbl_oAxisLabels1.Location = new System.Drawing.Point(4, 112);
			this.lbl_oAxisLabels1.Name = "lbl_oAxisLabels1";
			this.lbl_oAxisLabels1.Size = new System.Drawing.Size(193, 13);
			this.lbl_oAxisLabels1.TabIndex = 1;
			this.lbl_oAxisLabels1.Text = "Type in custom labels for the outer axis,";
			// 
			// cb_oAxisLabelType
			// 
			this.cb_oAxisLabelType.FormattingEnabled = true;
			this.cb_oAxisLabelType.Items.AddRange(new object[] {
			"AutoScale",
			"CustomText",
			"Empty"});
			this.cb_oAxisLabelType.Location = new System.Drawing.Point(81, 43);
			this.cb_oAxisLabelType.Name = "cb_oAxisLabelType";
			this.cb_oAxisLabelType.Size = new System.Drawing.Size(121, 21);
			this.cb_oAxisLabelType.TabIndex = 1;
			this.cb_oAxisLabelType.SelectedIndexChanged += new System.EventHandler(this.cb_oAxisLabelType_SelectedIndexChanged);
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(10, 46);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(68, 13);
			this.label13.TabIndex = 1;
			this.label13.Text = "Labels Type:";
			// 
			// tp_appearance
			// 
			this.tp_appearance.Controls.Add(this.cb_spiderWeb);
			this.tp_appearance.Controls.Add(this.gb_Background);
			this.tp_appearance.Controls.Add(this.num_altAxesCount);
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
			// cb_spiderWeb
			// 
			this.cb_spiderWeb.AutoSize = true;
			this.cb_spiderWeb.Location = new System.Drawing.Point(15, 159);
			this.cb_spiderWeb.Name = "cb_spiderWeb";
			this.cb_spiderWeb.Size = new System.Drawing.Size(79, 17);
			this.cb_spiderWeb.TabIndex = 15;
			this.cb_spiderWeb.Text = "Spider web";
			this.cb_spiderWeb.UseVisualStyleBackColor = true;
			// 
			// gb_Background
			// 
			this.gb_Background.Controls.Add(this.rb_sections);
			this.gb_Background.Controls.Add(this.rb_segments);
			this.gb_Background.Location = new System.Drawing.Point(18, 202);
			this.gb_Background.Name = "gb_Background";
			this.gb_Background.Size = new System.Drawing.Size(200, 63);
			this.gb_Background.TabIndex = 14;
			this.gb_Background.TabStop = false;
			this.gb_Background.Text = "Background";
			// 
			// rb_sections
			// 
			this.rb_sections.AutoSize = true;
			this.rb_sections.Location = new System.Drawing.Point(16, 29);
			this.rb_sections.Name = "rb_sections";
			this.rb_sections.Size = new System.Drawing.Size(66, 17);
			this.rb_sections.TabIndex = 12;
			this.rb_sections.TabStop = true;
			this.rb_sections.Text = "Sections";
			this.rb_sections.UseVisualStyleBackColor = true;
			// 
			// rb_segments
			// 
			this.rb_segments.AutoSize = true;
			this.rb_segments.Location = new System.Drawing.Point(100, 29);
			this.rb_segments.Name = "rb_segments";
			this.rb_segments.Size = new System.Drawing.Size(72, 17);
			this.rb_segments.TabIndex = 13;
			this.rb_segments.TabStop = true;
			this.rb_segments.Text = "Segments";
			this.rb_segments.UseVisualStyleBackColor = true;
			// 
			// num_altAxesCount
			// 
			this.num_altAxesCount.Location = new System.Drawing.Point(100, 114);
			this.num_altAxesCount.Maximum = new decimal(new int[] {
			10,
			0,
			0,
			0});
			this.num_altAxesCount.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			-2147483648});
			this.num_altAxesCount.Name = "num_altAxesCount";
			this.num_altAxesCount.Size = new System.Drawing.Size(43, 20);
			this.num_altAxesCount.TabIndex = 11;
			this.num_altAxesCount.Value = new decimal(new int[] {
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
			this.label20.Size = new System.Drawing.Size(77, 13);
			this.label20.TabIndex = 10;
			this.label20.Text = "Alt axes count:";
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
			this.tb_radiusLength.SmallChange = 10;
			this.tb_radiusLength.TabIndex = 9;
			this.tb_radiusLength.TickFrequency = 5;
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
			listViewItem6,
			listViewItem7,
			listViewItem8});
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
			// il_radarTypes3D
			// 
			this.il_radarTypes3D.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_radarTypes3D.ImageStream")));
			this.il_radarTypes3D.TransparentColor = System.Drawing.Color.Transparent;
			this.il_radarTypes3D.Images.SetKeyName(0, "line3D.png");
			this.il_radarTypes3D.Images.SetKeyName(1, "scatter3D.png");
			this.il_radarTypes3D.Images.SetKeyName(2, "lineScatter3D.png");
			this.il_radarTypes3D.Images.SetKeyName(3, "area3D.png");
			this.il_radarTypes3D.Images.SetKeyName(4, "arcs3D.png");
			// 
			// btn_finish
			// 
			this.btn_finish.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btn_finish.Location = new System.Drawing.Point(489, 28);
			this.btn_finish.Name = "btn_finish";
			this.btn_finish.Size = new System.Drawing.Size(75, 23);
			this.btn_finish.TabIndex = 5;
			this.btn_finish.Text = "Finish";
			this.btn_finish.UseVisualStyleBackColor = true;
			this.btn_finish.Click += new System.EventHandler(this.btn_finish_Click);
			// 
			// btn_Prev
			// 
			this.btn_Prev.Enabled = false;
			this.btn_Prev.Location = new System.Drawing.Point(243, 28);
			this.btn_Prev.Name = "btn_Prev";
			this.btn_Prev.Size = new System.Drawing.Size(75, 23);
			this.btn_Prev.TabIndex = 2;
			this.btn_Prev.Text = "Previous";
			this.btn_Prev.UseVisualStyleBackColor = true;
			this.btn_Prev.Click += new System.EventHandler(this.btn_Prev_Click);
			// 
			// RadarChartWizardForm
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
			this.Name = "RadarChartWizardForm";
			this.Text = "RadarChartWizardForm";
			this.tc_RadarChartWizard.ResumeLayout(false);
			this.tp_radarType.ResumeLayout(false);
			this.tp_radarType.PerformLayout();
			this.tp_data.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tp_innerAxis.ResumeLayout(false);
			this.tp_innerAxis.PerformLayout();
			this.gb_iAxisCustomText.ResumeLayout(false);
			this.gb_iAxisCustomText.PerformLayout();
			this.gb_iAxisAutoScale.ResumeLayout(false);
			this.gb_iAxisAutoScale.PerformLayout();
			this.tp_outerAxis.ResumeLayout(false);
			this.gb_outerLabels.ResumeLayout(false);
			this.gb_outerLabels.PerformLayout();
			this.gb_outerAxisLabels.ResumeLayout(false);
			this.gb_outerAxisLabels.PerformLayout();
			this.tp_appearance.ResumeLayout(false);
			this.tp_appearance.PerformLayout();
			this.gb_Background.ResumeLayout(false);
			this.gb_Background.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.num_altAxesCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tb_radiusLength)).EndInit();
			this.tp_legend.ResumeLayout(false);
			this.tp_legend.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numeric_LegendCols)).EndInit();
			this.tp_theme.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label lbl_Guide;
		private System.Windows.Forms.Button btn_Apply;
		private System.Windows.Forms.Button btn_Prev;
		private System.Windows.Forms.Button btn_Next;
		private System.Windows.Forms.TabControl tc_RadarChartWizard;
		private System.Windows.Forms.TabPage tp_radarType;
		private System.Windows.Forms.TabPage tp_data;
		private System.Windows.Forms.ListView lv_radarType;
		private System.Windows.Forms.CheckBox cb_3D;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tb_Data;
		private System.Windows.Forms.ListBox lb_Data;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btn_dataAdd;
		private System.Windows.Forms.Button btn_dataRemove;
		private System.Windows.Forms.Button btn_dataDown;
		private System.Windows.Forms.Button btn_dataUp;
		private System.Windows.Forms.Button btn_anglesAdd;
		private System.Windows.Forms.Button btn_anglesRemove;
		private System.Windows.Forms.Button btn_anglesDown;
		private System.Windows.Forms.Button btn_anglesUp;
		private System.Windows.Forms.ListBox lb_Angles;
		private System.Windows.Forms.TextBox tb_Angles;
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cb_dataSource;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cb_dataMember;
		private System.Windows.Forms.CheckedListBox clb_dataFields;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TabPage tp_innerAxis;
		private System.Windows.Forms.ComboBox cb_innerAxisLabelType;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox cb_iAxisPosition;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.GroupBox gb_iAxisAutoScale;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox tb_maxValue;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox tb_minValue;
		private System.Windows.Forms.TextBox tb_Interval;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.GroupBox gb_iAxisCustomText;
		private System.Windows.Forms.TextBox tb_innerAxisLabels;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.CheckedListBox clb_innerAxisLabelsDB;
		private System.Windows.Forms.TabPage tp_outerAxis;
		private System.Windows.Forms.GroupBox gb_outerAxisLabels;
		private System.Windows.Forms.ComboBox cb_oAxisLabelType;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label lbl_oAxisLabels1;
		private System.Windows.Forms.CheckedListBox clb_oAxisLabelsDB;
		private System.Windows.Forms.Label lbl_oAxisLabelsDB;
		private System.Windows.Forms.TextBox tb_oAxisLabels;
		private System.Windows.Forms.GroupBox gb_outerLabels;
		private System.Windows.Forms.Label lbl_oAxisLabels2;
		private System.Windows.Forms.CheckedListBox clb_oLabelsDB;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.TextBox tb_oLabels;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TabPage tp_appearance;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.TrackBar tb_radiusLength;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.TextBox tb_ChartSubtitle;
		private System.Windows.Forms.Label label_ChartSubtitle;
		private System.Windows.Forms.TextBox tb_ChartTitle;
		private System.Windows.Forms.Label label_ChartTitle;
		private System.Windows.Forms.NumericUpDown num_altAxesCount;
		private System.Windows.Forms.CheckBox cb_spiderWeb;
		private System.Windows.Forms.GroupBox gb_Background;
		private System.Windows.Forms.RadioButton rb_sections;
		private System.Windows.Forms.RadioButton rb_segments;
		private System.Windows.Forms.TabPage tp_theme;
		private System.Windows.Forms.ListView lv_theme;
		private System.Windows.Forms.TabPage tp_legend;
		private System.Windows.Forms.CheckBox cb_drawLegendBorder;
		private System.Windows.Forms.ComboBox cb_legendAlignment;
		private System.Windows.Forms.ComboBox cb_legendPos;
		private System.Windows.Forms.Label lblLegendAlignment;
		private System.Windows.Forms.Label lbl_legendPos;
		private System.Windows.Forms.NumericUpDown numeric_LegendCols;
		private System.Windows.Forms.Label lbl_legendCols;
		private System.Windows.Forms.TextBox tb_legendLabels;
		private System.Windows.Forms.Label lblLegend;
		private System.Windows.Forms.ImageList il_themes;
		private System.Windows.Forms.ImageList il_radarTypes2D;
		private System.Windows.Forms.ImageList il_radarTypes3D;
		private System.Windows.Forms.Button btn_finish;
	}
}
