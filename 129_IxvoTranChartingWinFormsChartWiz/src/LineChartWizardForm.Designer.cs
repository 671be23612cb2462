namespace IxvoTran.Charting.WinForms.ChartWizard {
    partial class LineChartWizardForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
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
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Line", 0);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Scatter", 1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Line with Scatter", 2);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Area", 3);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Bubble", 4);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LineChartWizardForm));
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Forest", 0);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Gold", 1);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("Sky", 2);
            this.tc_LineChartWizard = new System.Windows.Forms.TabControl();
            this.tp_LineType = new System.Windows.Forms.TabPage();
            this.cb_Curved = new System.Windows.Forms.CheckBox();
            this.cb_3DChart = new System.Windows.Forms.CheckBox();
            this.lv_lineType = new System.Windows.Forms.ListView();
            this.il_lineTypes2D = new System.Windows.Forms.ImageList(this.components);
            this.tp_Data = new System.Windows.Forms.TabPage();
            this.gb_yData = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.clb_yDataFields = new System.Windows.Forms.CheckedListBox();
            this.tb_yData = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lb_yData = new System.Windows.Forms.ListBox();
            this.btn_yDataRemove = new System.Windows.Forms.Button();
            this.btn_yDataUp = new System.Windows.Forms.Button();
            this.btn_yDataDown = new System.Windows.Forms.Button();
            this.btn_yDataAdd = new System.Windows.Forms.Button();
            this.gb_xData = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label_DataLabel = new System.Windows.Forms.Label();
            this.clb_xDataFields = new System.Windows.Forms.CheckedListBox();
            this.tb_xData = new System.Windows.Forms.TextBox();
            this.lbl_dataFields = new System.Windows.Forms.Label();
            this.label_chooseData = new System.Windows.Forms.Label();
            this.cb_dataMembers = new System.Windows.Forms.ComboBox();
            this.cb_DataDB = new System.Windows.Forms.ComboBox();
            this.lblDataMember = new System.Windows.Forms.Label();
            this.lb_xData = new System.Windows.Forms.ListBox();
            this.btn_DataRemove = new System.Windows.Forms.Button();
            this.btn_xDataUp = new System.Windows.Forms.Button();
            this.btn_DataDown = new System.Windows.Forms.Button();
            this.btn_DataAdd = new System.Windows.Forms.Button();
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
            this.gb_InnerLabels = new System.Windows.Forms.GroupBox();
            this.clb_labelsFields = new System.Windows.Forms.CheckedListBox();
            this.lbl_labelsDB = new System.Windows.Forms.Label();
            this.btn_labelsDown = new System.Windows.Forms.Button();
            this.btn_labelsRemove = new System.Windows.Forms.Button();
            this.btn_labelsAdd = new System.Windows.Forms.Button();
            this.btn_labelsUp = new System.Windows.Forms.Button();
            this.lb_labels = new System.Windows.Forms.ListBox();
            this.tb_labels = new System.Windows.Forms.TextBox();
            this.label_Labels = new System.Windows.Forms.Label();
            this.cb_labelAlignment = new System.Windows.Forms.ComboBox();
            this.cb_labelType = new System.Windows.Forms.ComboBox();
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
            this.il_themes = new System.Windows.Forms.ImageList(this.components);
            this.btn_Next = new System.Windows.Forms.Button();
            this.btn_Prev = new System.Windows.Forms.Button();
            this.label_guide = new System.Windows.Forms.Label();
            this.btn_Apply = new System.Windows.Forms.Button();
            this.il_lineTypes3D = new System.Windows.Forms.ImageList(this.components);
            this.btn_finish = new System.Windows.Forms.Button();
            this.tc_LineChartWizard.SuspendLayout();
            this.tp_LineType.SuspendLayout();
            this.tp_Data.SuspendLayout();
            this.gb_yData.SuspendLayout();
            this.gb_xData.SuspendLayout();
            this.tp_Axes.SuspendLayout();
            this.gb_YAxis.SuspendLayout();
            this.gb_XAxis.SuspendLayout();
            this.tp_Labels.SuspendLayout();
            this.gb_InnerLabels.SuspendLayout();
            this.tp_Legend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_LegendCols)).BeginInit();
            this.tp_Theme.SuspendLayout();
            this.SuspendLayout();
            // 
            // tc_LineChartWizard
            // 
            this.tc_LineChartWizard.Controls.Add(this.tp_LineType);
            this.tc_LineChartWizard.Controls.Add(this.tp_Data);
            this.tc_LineChartWizard.Controls.Add(this.tp_Axes);
            this.tc_LineChartWizard.Controls.Add(this.tp_Labels);
            this.tc_LineChartWizard.Controls.Add(this.tp_Legend);
            this.tc_LineChartWizard.Controls.Add(this.tp_Theme);
            this.tc_LineChartWizard.Location = new System.Drawing.Point(7, 57);
            this.tc_LineChartWizard.Name = "tc_LineChartWizard";
            this.tc_LineChartWizard.SelectedIndex = 0;
            this.tc_LineChartWizard.Size = new System.Drawing.Size(573, 448);
            this.tc_LineChartWizard.TabIndex = 0;
            this.tc_LineChartWizard.SelectedIndexChanged += new System.EventHandler(this.tc_BarChartWizard_SelectedIndexChanged);
            // 
            // tp_LineType
            // 
            this.tp_LineType.Controls.Add(this.cb_Curved);
            this.tp_LineType.Controls.Add(this.cb_3DChart);
            this.tp_LineType.Controls.Add(this.lv_lineType);
            this.tp_LineType.Location = new System.Drawing.Point(4, 22);
            this.tp_LineType.Name = "tp_LineType";
            this.tp_LineType.Padding = new System.Windows.Forms.Padding(3);
            this.tp_LineType.Size = new System.Drawing.Size(565, 422);
            this.tp_LineType.TabIndex = 0;
            this.tp_LineType.Text = "Line Type";
            this.tp_LineType.UseVisualStyleBackColor = true;
            // 
            // cb_Curved
            // 
            this.cb_Curved.AutoSize = true;
            this.cb_Curved.Location = new System.Drawing.Point(79, 380);
            this.cb_Curved.Name = "cb_Curved";
            this.cb_Curved.Size = new System.Drawing.Size(60, 17);
            this.cb_Curved.TabIndex = 5;
            this.cb_Curved.Text = "Curved";
            this.cb_Curved.UseVisualStyleBackColor = true;
            // 
            // cb_3DChart
            // 
            this.cb_3DChart.AutoSize = true;
            this.cb_3DChart.Location = new System.Drawing.Point(21, 380);
            this.cb_3DChart.Name = "cb_3DChart";
            this.cb_3DChart.Size = new System.Drawing.Size(40, 17);
            this.cb_3DChart.TabIndex = 4;
            this.cb_3DChart.Text = "3D";
            this.cb_3DChart.UseVisualStyleBackColor = true;
            this.cb_3DChart.CheckedChanged += new System.EventHandler(this.cb_3DChart_CheckedChanged);
            // 
            // lv_lineType
            // 
            this.lv_lineType.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5});
            this.lv_lineType.LargeImageList = this.il_lineTypes2D;
            this.lv_lineType.Location = new System.Drawing.Point(0, 6);
            this.lv_lineType.MultiSelect = false;
            this.lv_lineType.Name = "lv_lineType";
            this.lv_lineType.Size = new System.Drawing.Size(559, 348);
            this.lv_lineType.TabIndex = 0;
            this.lv_lineType.UseCompatibleStateImageBehavior = false;
            this.lv_lineType.SelectedIndexChanged += new System.EventHandler(this.lv_lineType_SelectedIndexChanged);
            // 
            // il_lineTypes2D
            // 
            this.il_lineTypes2D.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_lineTypes2D.ImageStream")));
            this.il_lineTypes2D.TransparentColor = System.Drawing.Color.Transparent;
            this.il_lineTypes2D.Images.SetKeyName(0, "");
            this.il_lineTypes2D.Images.SetKeyName(1, "");
            this.il_lineTypes2D.Images.SetKeyName(2, "");
            this.il_lineTypes2D.Images.SetKeyName(3, "");
            this.il_lineTypes2D.Images.SetKeyName(4, "");
            // 
            // tp_Data
            // 
            this.tp_Data.Controls.Add(this.gb_yData);
            this.tp_Data.Controls.Add(this.gb_xData);
            this.tp_Data.Location = new System.Drawing.Point(4, 22);
            this.tp_Data.Name = "tp_Data";
            this.tp_Data.Padding = new System.Windows.Forms.Padding(3);
            this.tp_Data.Size = new System.Drawing.Size(565, 422);
            this.tp_Data.TabIndex = 1;
            this.tp_Data.Text = "Data";
            this.tp_Data.UseVisualStyleBackColor = true;
            // 
            // gb_yData
            // 
            this.gb_yData.Controls.Add(this.label4);
            this.gb_yData.Controls.Add(this.label1);
            this.gb_yData.Controls.Add(this.clb_yDataFields);
            this.gb_yData.Controls.Add(this.tb_yData);
            this.gb_yData.Controls.Add(this.label2);
            this.gb_yData.Controls.Add(this.lb_yData);
            this.gb_yData.Controls.Add(this.btn_yDataRemove);
            this.gb_yData.Controls.Add(this.btn_yDataUp);
            this.gb_yData.Controls.Add(this.btn_yDataDown);
            this.gb_yData.Controls.Add(this.btn_yDataAdd);
            this.gb_yData.Location = new System.Drawing.Point(284, 13);
            this.gb_yData.Name = "gb_yData";
            this.gb_yData.Size = new System.Drawing.Size(271, 403);
            this.gb_yData.TabIndex = 16;
            this.gb_yData.TabStop = false;
            this.gb_yData.Text = "YData";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 176);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(144, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "or choose it from a database:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Type in data here:";
            // 
            // clb_yDataFields
            // 
            this.clb_yDataFields.CheckOnClick = true;
            this.clb_yDataFields.FormattingEnabled = true;
            this.clb_yDataFields.Location = new System.Drawing.Point(19, 215);
            this.clb_yDataFields.Name = "clb_yDataFields";
            this.clb_yDataFields.Size = new System.Drawing.Size(161, 94);
            this.clb_yDataFields.TabIndex = 14;
            // 
            // tb_yData
            // 
            this.tb_yData.Location = new System.Drawing.Point(21, 45);
            this.tb_yData.Name = "tb_yData";
            this.tb_yData.Size = new System.Drawing.Size(159, 20);
            this.tb_yData.TabIndex = 1;
            this.tb_yData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_yData_KeyDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 199);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "YDataFields:";
            // 
            // lb_yData
            // 
            this.lb_yData.FormattingEnabled = true;
            this.lb_yData.Location = new System.Drawing.Point(21, 65);
            this.lb_yData.Name = "lb_yData";
            this.lb_yData.Size = new System.Drawing.Size(159, 95);
            this.lb_yData.TabIndex = 5;
            this.lb_yData.SelectedIndexChanged += new System.EventHandler(this.lb_yData_SelectedIndexChanged);
            // 
            // btn_yDataRemove
            // 
            this.btn_yDataRemove.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
            this.btn_yDataRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn_yDataRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_yDataRemove.Location = new System.Drawing.Point(185, 117);
            this.btn_yDataRemove.Name = "btn_yDataRemove";
            this.btn_yDataRemove.Size = new System.Drawing.Size(20, 20);
            this.btn_yDataRemove.TabIndex = 9;
            this.btn_yDataRemove.UseVisualStyleBackColor = true;
            this.btn_yDataRemove.Click += new System.EventHandler(this.btn_yDataRemove_Click);
            // 
            // btn_yDataUp
            // 
            this.btn_yDataUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
            this.btn_yDataUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn_yDataUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_yDataUp.Location = new System.Drawing.Point(185, 71);
            this.btn_yDataUp.Name = "btn_yDataUp";
            this.btn_yDataUp.Size = new System.Drawing.Size(20, 20);
            this.btn_yDataUp.TabIndex = 6;
            this.btn_yDataUp.UseVisualStyleBackColor = true;
            this.btn_yDataUp.Click += new System.EventHandler(this.btn_yDataUp_Click);
            // 
            // btn_yDataDown
            // 
            this.btn_yDataDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
            this.btn_yDataDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn_yDataDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_yDataDown.Location = new System.Drawing.Point(185, 140);
            this.btn_yDataDown.Name = "btn_yDataDown";
            this.btn_yDataDown.Size = new System.Drawing.Size(20, 20);
            this.btn_yDataDown.TabIndex = 8;
            this.btn_yDataDown.UseVisualStyleBackColor = true;
            this.btn_yDataDown.Click += new System.EventHandler(this.btn_yDataDown_Click);
            // 
            // btn_yDataAdd
            // 
            this.btn_yDataAdd.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
            this.btn_yDataAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn_yDataAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_yDataAdd.Location = new System.Drawing.Point(185, 94);
            this.btn_yDataAdd.Name = "btn_yDataAdd";
            this.btn_yDataAdd.Size = new System.Drawing.Size(20, 20);
            this.btn_yDataAdd.TabIndex = 7;
            this.btn_yDataAdd.UseVisualStyleBackColor = true;
            this.btn_yDataAdd.Click += new System.EventHandler(this.btn_yDataAdd_Click);
            // 
            // gb_xData
            // 
            this.gb_xData.Controls.Add(this.label3);
            this.gb_xData.Controls.Add(this.label_DataLabel);
            this.gb_xData.Controls.Add(this.clb_xDataFields);
            this.gb_xData.Controls.Add(this.tb_xData);
            this.gb_xData.Controls.Add(this.lbl_dataFields);
            this.gb_xData.Controls.Add(this.label_chooseData);
            this.gb_xData.Controls.Add(this.cb_dataMembers);
            this.gb_xData.Controls.Add(this.cb_DataDB);
            this.gb_xData.Controls.Add(this.lblDataMember);
            this.gb_xData.Controls.Add(this.lb_xData);
            this.gb_xData.Controls.Add(this.btn_DataRemove);
            this.gb_xData.Controls.Add(this.btn_xDataUp);
            this.gb_xData.Controls.Add(this.btn_DataDown);
            this.gb_xData.Controls.Add(this.btn_DataAdd);
            this.gb_xData.Location = new System.Drawing.Point(6, 13);
            this.gb_xData.Name = "gb_xData";
            this.gb_xData.Size = new System.Drawing.Size(261, 403);
            this.gb_xData.TabIndex = 15;
            this.gb_xData.TabStop = false;
            this.gb_xData.Text = "XData";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 176);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(144, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "or choose it from a database:";
            // 
            // label_DataLabel
            // 
            this.label_DataLabel.AutoSize = true;
            this.label_DataLabel.Location = new System.Drawing.Point(20, 29);
            this.label_DataLabel.Name = "label_DataLabel";
            this.label_DataLabel.Size = new System.Drawing.Size(93, 13);
            this.label_DataLabel.TabIndex = 0;
            this.label_DataLabel.Text = "Type in data here:";
            // 
            // clb_xDataFields
            // 
            this.clb_xDataFields.CheckOnClick = true;
            this.clb_xDataFields.FormattingEnabled = true;
            this.clb_xDataFields.Location = new System.Drawing.Point(20, 319);
            this.clb_xDataFields.Name = "clb_xDataFields";
            this.clb_xDataFields.Size = new System.Drawing.Size(159, 79);
            this.clb_xDataFields.TabIndex = 14;
            // 
            // tb_xData
            // 
            this.tb_xData.Location = new System.Drawing.Point(21, 45);
            this.tb_xData.Name = "tb_xData";
            this.tb_xData.Size = new System.Drawing.Size(159, 20);
            this.tb_xData.TabIndex = 1;
            this.tb_xData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_xData_KeyDown);
            // 
            // lbl_dataFields
            // 
            this.lbl_dataFields.AutoSize = true;
            this.lbl_dataFields.Location = new System.Drawing.Point(19, 303);
            this.lbl_dataFields.Name = "lbl_dataFields";
            this.lbl_dataFields.Size = new System.Drawing.Size(67, 13);
            this.lbl_dataFields.TabIndex = 12;
            this.lbl_dataFields.Text = "XDataFields:";
            // 
            // label_chooseData
            // 
            this.label_chooseData.AutoSize = true;
            this.label_chooseData.Location = new System.Drawing.Point(17, 199);
            this.label_chooseData.Name = "label_chooseData";
            this.label_chooseData.Size = new System.Drawing.Size(70, 13);
            this.label_chooseData.TabIndex = 3;
            this.label_chooseData.Text = "Data Source:";
            // 
            // cb_dataMembers
            // 
            this.cb_dataMembers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_dataMembers.FormattingEnabled = true;
            this.cb_dataMembers.Location = new System.Drawing.Point(22, 264);
            this.cb_dataMembers.Name = "cb_dataMembers";
            this.cb_dataMembers.Size = new System.Drawing.Size(157, 21);
            this.cb_dataMembers.TabIndex = 11;
            this.cb_dataMembers.SelectedIndexChanged += new System.EventHandler(this.cb_dataMembers_SelectedIndexChanged);
            // 
            // cb_DataDB
            // 
            this.cb_DataDB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_DataDB.FormattingEnabled = true;
            this.cb_DataDB.Items.AddRange(new object[] {
            "New"});
            this.cb_DataDB.Location = new System.Drawing.Point(20, 215);
            this.cb_DataDB.Name = "cb_DataDB";
            this.cb_DataDB.Size = new System.Drawing.Size(159, 21);
            this.cb_DataDB.TabIndex = 4;
            this.cb_DataDB.SelectedIndexChanged += new System.EventHandler(this.cb_DataDB_SelectedIndexChanged);
            // 
            // lblDataMember
            // 
            this.lblDataMember.AutoSize = true;
            this.lblDataMember.Location = new System.Drawing.Point(17, 248);
            this.lblDataMember.Name = "lblDataMember";
            this.lblDataMember.Size = new System.Drawing.Size(74, 13);
            this.lblDataMember.TabIndex = 10;
            this.lblDataMember.Text = "Data Member:";
            // 
            // lb_xData
            // 
            this.lb_xData.FormattingEnabled = true;
            this.lb_xData.Location = new System.Drawing.Point(20, 65);
            this.lb_xData.Name = "lb_xData";
            this.lb_xData.Size = new System.Drawing.Size(159, 95);
            this.lb_xData.TabIndex = 5;
            this.lb_xData.SelectedIndexChanged += new System.EventHandler(this.lb_xData_SelectedIndexChanged);
            // 
            // btn_DataRemove
            // 
            this.btn_DataRemove.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
            this.btn_DataRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn_DataRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_DataRemove.Location = new System.Drawing.Point(186, 117);
            this.btn_DataRemove.Name = "btn_DataRemove";
            this.btn_DataRemove.Size = new System.Drawing.Size(20, 20);
            this.btn_DataRemove.TabIndex = 9;
            this.btn_DataRemove.UseVisualStyleBackColor = true;
            this.btn_DataRemove.Click += new System.EventHandler(this.btn_xDataRemove_Click);
            // 
            // btn_xDataUp
            // 
            this.btn_xDataUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
            this.btn_xDataUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn_xDataUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_xDataUp.Location = new System.Drawing.Point(186, 71);
            this.btn_xDataUp.Name = "btn_xDataUp";
            this.btn_xDataUp.Size = new System.Drawing.Size(20, 20);
            this.btn_xDataUp.TabIndex = 6;
            this.btn_xDataUp.UseVisualStyleBackColor = true;
            this.btn_xDataUp.Click += new System.EventHandler(this.btn_xDataUp_Click);
            // 
            // btn_DataDown
            // 
            this.btn_DataDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
            this.btn_DataDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn_DataDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_DataDown.Location = new System.Drawing.Point(186, 140);
            this.btn_DataDown.Name = "btn_DataDown";
            this.btn_DataDown.Size = new System.Drawing.Size(20, 20);
            this.btn_DataDown.TabIndex = 8;
            this.btn_DataDown.UseVisualStyleBackColor = true;
            this.btn_DataDown.Click += new System.EventHandler(this.btn_xDataDown_Click);
            // 
            // btn_DataAdd
            // 
            this.btn_DataAdd.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
            this.btn_DataAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn_DataAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_DataAdd.Location = new System.Drawing.Point(186, 94);
            this.btn_DataAdd.Name = "btn_DataAdd";
            this.btn_DataAdd.Size = new System.Drawing.Size(20, 20);
            this.btn_DataAdd.TabIndex = 7;
            this.btn_DataAdd.UseVisualStyleBackColor = true;
            this.btn_DataAdd.Click += new System.EventHandler(this.btn_xDataAdd_Click);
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
            this.label_YLabels.Size = new System.Drawing.Size(190, 13);
            this.label_YLabels.TabIndex = 13;
            this.label_YLabels.Text = "or use the following database columns:";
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
            this.label_XLabels.Size = new System.Drawing.Size(190, 13);
            this.label_XLabels.TabIndex = 13;
            this.label_XLabels.Text = "or use the following database columns:";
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
            // gb_InnerLabels
            // 
            this.gb_InnerLabels.Controls.Add(this.clb_labelsFields);
            this.gb_InnerLabels.Controls.Add(this.lbl_labelsDB);
            this.gb_InnerLabels.Controls.Add(this.btn_labelsDown);
            this.gb_InnerLabels.Controls.Add(this.btn_labelsRemove);
            this.gb_InnerLabels.Controls.Add(this.btn_labelsAdd);
            this.gb_InnerLabels.Controls.Add(this.btn_labelsUp);
            this.gb_InnerLabels.Controls.Add(this.lb_labels);
            this.gb_InnerLabels.Controls.Add(this.tb_labels);
            this.gb_InnerLabels.Controls.Add(this.label_Labels);
            this.gb_InnerLabels.Controls.Add(this.cb_labelAlignment);
            this.gb_InnerLabels.Controls.Add(this.cb_labelType);
            this.gb_InnerLabels.Controls.Add(this.label_InnerLabelAlignment);
            this.gb_InnerLabels.Controls.Add(this.label_InnerLabelType);
            this.gb_InnerLabels.Location = new System.Drawing.Point(11, 60);
            this.gb_InnerLabels.Name = "gb_InnerLabels";
            this.gb_InnerLabels.Size = new System.Drawing.Size(218, 356);
            this.gb_InnerLabels.TabIndex = 4;
            this.gb_InnerLabels.TabStop = false;
            this.gb_InnerLabels.Text = "Data Point Labels";
            // 
            // clb_labelsFields
            // 
            this.clb_labelsFields.CheckOnClick = true;
            this.clb_labelsFields.Enabled = false;
            this.clb_labelsFields.FormattingEnabled = true;
            this.clb_labelsFields.Location = new System.Drawing.Point(14, 283);
            this.clb_labelsFields.Name = "clb_labelsFields";
            this.clb_labelsFields.Size = new System.Drawing.Size(142, 64);
            this.clb_labelsFields.TabIndex = 20;
            // 
            // lbl_labelsDB
            // 
            this.lbl_labelsDB.AutoSize = true;
            this.lbl_labelsDB.Enabled = false;
            this.lbl_labelsDB.Location = new System.Drawing.Point(11, 267);
            this.lbl_labelsDB.Name = "lbl_labelsDB";
            this.lbl_labelsDB.Size = new System.Drawing.Size(162, 13);
            this.lbl_labelsDB.TabIndex = 5;
            this.lbl_labelsDB.Text = "or choose them from a database:";
            // 
            // btn_labelsDown
            // 
            this.btn_labelsDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
            this.btn_labelsDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn_labelsDown.Enabled = false;
            this.btn_labelsDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_labelsDown.Location = new System.Drawing.Point(173, 216);
            this.btn_labelsDown.Name = "btn_labelsDown";
            this.btn_labelsDown.Size = new System.Drawing.Size(20, 20);
            this.btn_labelsDown.TabIndex = 10;
            this.btn_labelsDown.UseVisualStyleBackColor = true;
            this.btn_labelsDown.Click += new System.EventHandler(this.btn_labelsDown_Click);
            // 
            // btn_labelsRemove
            // 
            this.btn_labelsRemove.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
            this.btn_labelsRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn_labelsRemove.Enabled = false;
            this.btn_labelsRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_labelsRemove.Location = new System.Drawing.Point(173, 193);
            this.btn_labelsRemove.Name = "btn_labelsRemove";
            this.btn_labelsRemove.Size = new System.Drawing.Size(20, 20);
            this.btn_labelsRemove.TabIndex = 9;
            this.btn_labelsRemove.UseVisualStyleBackColor = true;
            this.btn_labelsRemove.Click += new System.EventHandler(this.btn_labelsRemove_Click);
            // 
            // btn_labelsAdd
            // 
            this.btn_labelsAdd.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
            this.btn_labelsAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn_labelsAdd.Enabled = false;
            this.btn_labelsAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_labelsAdd.Location = new System.Drawing.Point(173, 170);
            this.btn_labelsAdd.Name = "btn_labelsAdd";
            this.btn_labelsAdd.Size = new System.Drawing.Size(20, 20);
            this.btn_labelsAdd.TabIndex = 8;
            this.btn_labelsAdd.UseVisualStyleBackColor = true;
            this.btn_labelsAdd.Click += new System.EventHandler(this.btn_labelsAdd_Click);
            // 
            // btn_labelsUp
            // 
            this.btn_labelsUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
            this.btn_labelsUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn_labelsUp.Enabled = false;
            this.btn_labelsUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_labelsUp.Location = new System.Drawing.Point(172, 147);
            this.btn_labelsUp.Name = "btn_labelsUp";
            this.btn_labelsUp.Size = new System.Drawing.Size(20, 20);
            this.btn_labelsUp.TabIndex = 7;
            this.btn_labelsUp.UseVisualStyleBackColor = true;
            this.btn_labelsUp.Click += new System.EventHandler(this.btn_labelsUp_Click);
            // 
            // lb_labels
            // 
            this.lb_labels.Enabled = false;
            this.lb_labels.FormattingEnabled = true;
            this.lb_labels.Location = new System.Drawing.Point(14, 147);
            this.lb_labels.Name = "lb_labels";
            this.lb_labels.Size = new System.Drawing.Size(147, 95);
            this.lb_labels.TabIndex = 6;
            this.lb_labels.SelectedIndexChanged += new System.EventHandler(this.lb_labels_SelectedIndexChanged);
            // 
            // tb_labels
            // 
            this.tb_labels.Enabled = false;
            this.tb_labels.Location = new System.Drawing.Point(14, 127);
            this.tb_labels.Name = "tb_labels";
            this.tb_labels.Size = new System.Drawing.Size(147, 20);
            this.tb_labels.TabIndex = 5;
            this.tb_labels.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_labels_KeyDown);
            // 
            // label_Labels
            // 
            this.label_Labels.AutoSize = true;
            this.label_Labels.Enabled = false;
            this.label_Labels.Location = new System.Drawing.Point(11, 111);
            this.label_Labels.Name = "label_Labels";
            this.label_Labels.Size = new System.Drawing.Size(112, 13);
            this.label_Labels.TabIndex = 4;
            this.label_Labels.Text = "Type in custom labels:";
            // 
            // cb_labelAlignment
            // 
            this.cb_labelAlignment.FormattingEnabled = true;
            this.cb_labelAlignment.Items.AddRange(new object[] {
            "Center",
            "Far",
            "Near"});
            this.cb_labelAlignment.Location = new System.Drawing.Point(71, 60);
            this.cb_labelAlignment.Name = "cb_labelAlignment";
            this.cb_labelAlignment.Size = new System.Drawing.Size(121, 21);
            this.cb_labelAlignment.TabIndex = 3;
            this.cb_labelAlignment.SelectedIndexChanged += new System.EventHandler(this.cb_labelAlignment_SelectedIndexChanged);
            // 
            // cb_labelType
            // 
            this.cb_labelType.FormattingEnabled = true;
            this.cb_labelType.Items.AddRange(new object[] {
            "Custom",
            "Data",
            "Empty"});
            this.cb_labelType.Location = new System.Drawing.Point(71, 33);
            this.cb_labelType.Name = "cb_labelType";
            this.cb_labelType.Size = new System.Drawing.Size(121, 21);
            this.cb_labelType.TabIndex = 2;
            this.cb_labelType.SelectedIndexChanged += new System.EventHandler(this.cb_labelType_SelectedIndexChanged);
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
            this.lv_theme.LargeImageList = this.il_themes;
            this.lv_theme.Location = new System.Drawing.Point(3, 6);
            this.lv_theme.Name = "lv_theme";
            this.lv_theme.Size = new System.Drawing.Size(566, 422);
            this.lv_theme.TabIndex = 0;
            this.lv_theme.UseCompatibleStateImageBehavior = false;
            this.lv_theme.SelectedIndexChanged += new System.EventHandler(this.lv_theme_SelectedIndexChanged);
            // 
            // il_themes
            // 
            this.il_themes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_themes.ImageStream")));
            this.il_themes.TransparentColor = System.Drawing.Color.Transparent;
            this.il_themes.Images.SetKeyName(0, "");
            this.il_themes.Images.SetKeyName(1, "");
            this.il_themes.Images.SetKeyName(2, "");
            // 
            // btn_Next
            // 
            this.btn_Next.Location = new System.Drawing.Point(332, 28);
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
            this.btn_Prev.Location = new System.Drawing.Point(251, 28);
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
            // btn_Apply
            // 
            this.btn_Apply.Location = new System.Drawing.Point(410, 28);
            this.btn_Apply.Name = "btn_Apply";
            this.btn_Apply.Size = new System.Drawing.Size(75, 23);
            this.btn_Apply.TabIndex = 4;
            this.btn_Apply.Text = "Apply";
            this.btn_Apply.UseVisualStyleBackColor = true;
            this.btn_Apply.Click += new System.EventHandler(this.btn_Apply_Click);
            // 
            // il_lineTypes3D
            // 
            this.il_lineTypes3D.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il_lineTypes3D.ImageStream")));
            this.il_lineTypes3D.TransparentColor = System.Drawing.Color.Transparent;
            this.il_lineTypes3D.Images.SetKeyName(0, "");
            this.il_lineTypes3D.Images.SetKeyName(1, "");
            this.il_lineTypes3D.Images.SetKeyName(2, "");
            this.il_lineTypes3D.Images.SetKeyName(3, "");
            this.il_lineTypes3D.Images.SetKeyName(4, "");
            // 
            // btn_finish
            // 
            this.btn_finish.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_finish.Location = new System.Drawing.Point(491, 28);
            this.btn_finish.Name = "btn_finish";
            this.btn_finish.Size = new System.Drawing.Size(75, 23);
            this.btn_finish.TabIndex = 7;
            this.btn_finish.Text = "Finish";
            this.btn_finish.UseVisualStyleBackColor = true;
            this.btn_finish.Click += new System.EventHandler(this.btn_finish_Click);
            // 
            // LineChartWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(576, 500);
            this.Controls.Add(this.btn_finish);
            this.Controls.Add(this.btn_Apply);
            this.Controls.Add(this.label_guide);
            this.Controls.Add(this.btn_Prev);
            this.Controls.Add(this.btn_Next);
            this.Controls.Add(this.tc_LineChartWizard);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LineChartWizardForm";
            this.Text = "LineChartWizard";
            this.tc_LineChartWizard.ResumeLayout(false);
            this.tp_LineType.ResumeLayout(false);
            this.tp_LineType.PerformLayout();
            this.tp_Data.ResumeLayout(false);
            this.gb_yData.ResumeLayout(false);
            this.gb_yData.PerformLayout();
            this.gb_xData.ResumeLayout(false);
            this.gb_xData.PerformLayout();
            this.tp_Axes.ResumeLayout(false);
            this.gb_YAxis.ResumeLayout(false);
            this.gb_YAxis.PerformLayout();
            this.gb_XAxis.ResumeLayout(false);
            this.gb_XAxis.PerformLayout();
            this.tp_Labels.ResumeLayout(false);
            this.tp_Labels.PerformLayout();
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

        private System.Windows.Forms.TabControl tc_LineChartWizard;
        private System.Windows.Forms.TabPage tp_LineType;
        private System.Windows.Forms.TabPage tp_Data;
        private System.Windows.Forms.ListView lv_lineType;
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
        private System.Windows.Forms.CheckBox cb_3DChart;
        private System.Windows.Forms.Label label_DataLabel;
        private System.Windows.Forms.ComboBox cb_DataDB;
        private System.Windows.Forms.Label label_chooseData;
        private System.Windows.Forms.TextBox tb_xData;
        private System.Windows.Forms.ListBox lb_xData;
        private System.Windows.Forms.Button btn_DataRemove;
        private System.Windows.Forms.Button btn_DataDown;
        private System.Windows.Forms.Button btn_DataAdd;
        private System.Windows.Forms.Button btn_xDataUp;
        private System.Windows.Forms.TabPage tp_Labels;
        private System.Windows.Forms.TextBox tb_ChartSubtitle;
        private System.Windows.Forms.Label label_ChartSubtitle;
        private System.Windows.Forms.TextBox tb_ChartTitle;
        private System.Windows.Forms.Label label_ChartTitle;
        private System.Windows.Forms.GroupBox gb_InnerLabels;
        private System.Windows.Forms.ComboBox cb_labelAlignment;
        private System.Windows.Forms.ComboBox cb_labelType;
        private System.Windows.Forms.Label label_InnerLabelAlignment;
        private System.Windows.Forms.Label label_InnerLabelType;
        private System.Windows.Forms.Button btn_labelsUp;
        private System.Windows.Forms.ListBox lb_labels;
        private System.Windows.Forms.TextBox tb_labels;
        private System.Windows.Forms.Label label_Labels;
        private System.Windows.Forms.Button btn_labelsDown;
        private System.Windows.Forms.Button btn_labelsRemove;
        private System.Windows.Forms.Button btn_labelsAdd;
        private System.Windows.Forms.Label lbl_labelsDB;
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
        private System.Windows.Forms.Button btn_Apply;
        private System.Windows.Forms.Label lblDataMember;
        private System.Windows.Forms.ComboBox cb_dataMembers;
        private System.Windows.Forms.Label lbl_dataFields;
        private System.Windows.Forms.CheckedListBox clb_xDataFields;
        private System.Windows.Forms.CheckedListBox clb_xLabelsFields;
        private System.Windows.Forms.CheckedListBox clb_yLabelsFields;
        private System.Windows.Forms.CheckedListBox clb_labelsFields;
        private System.Windows.Forms.CheckBox cb_Curved;
        private System.Windows.Forms.GroupBox gb_xData;
        private System.Windows.Forms.GroupBox gb_yData;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckedListBox clb_yDataFields;
        private System.Windows.Forms.TextBox tb_yData;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox lb_yData;
        private System.Windows.Forms.Button btn_yDataRemove;
        private System.Windows.Forms.Button btn_yDataUp;
        private System.Windows.Forms.Button btn_yDataDown;
        private System.Windows.Forms.Button btn_yDataAdd;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ImageList il_themes;
        private System.Windows.Forms.ImageList il_lineTypes2D;
        private System.Windows.Forms.ImageList il_lineTypes3D;
        private System.Windows.Forms.Button btn_finish;


    }
}
