namespace IxvoTran.Charting.WinForms.ChartWizard
{
	partial class LineChartWizardForm
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.ListView listBox1;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.GroupBox groupBoxYAxis;
		private System.Windows.Forms.Button btnRemoveYAxisLabel;
		private System.Windows.Forms.Button btnAddYAxisLabel;
		private System.Windows.Forms.Button btnDown;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Label lblYLabelFields;
		private System.Windows.Forms.Label lblYLabels;
		private System.Windows.Forms.TextBox tbxYLabel;
		private System.Windows.Forms.ListBox listBox4;
		private System.Windows.Forms.TextBox tbxYDelta;
		private System.Windows.Forms.Label lblYAxisDelta;
		private System.Windows.Forms.TextBox tbxYAxisMax;
		private System.Windows.Forms.Label lblMaxValue;
		private System.Windows.Forms.TextBox tbxYAxisMin;
		private System.Windows.Forms.Label lblMinValue;
		private System.Windows.Forms.ComboBox cmblYAxisLabelType;
		private System.Windows.Forms.Label lblYAxisLabelType;
		private System.Windows.Forms.Label lblYAxisTitle;
		private System.Windows.Forms.TextBox tbxYAxisLabel;
		private System.Windows.Forms.GroupBox groupBoxXAxis;
		private System.Windows.Forms.Button remButton;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button triangleBackButton;
		private System.Windows.Forms.Button triangleForwardButton;
		private System.Windows.Forms.Label lblXLabelFields;
		private System.Windows.Forms.Label lblCategoryNames;
		private System.Windows.Forms.TextBox tbxCategory;
		private System.Windows.Forms.ListBox listBox2;
		private System.Windows.Forms.TextBox tbxXAxisDelta;
		private System.Windows.Forms.Label lblXAxisDelta;
		private System.Windows.Forms.TextBox tbxXAxisMax;
		private System.Windows.Forms.Label lblXAxisMax;
		private System.Windows.Forms.TextBox tbxXAxisMin;
		private System.Windows.Forms.Label lblXAxisMin;
		private System.Windows.Forms.ComboBox cmbLabelType;
		private System.Windows.Forms.Label lblLabelType;
		private System.Windows.Forms.Label lblXAxisTitle;
		private System.Windows.Forms.TextBox tbxXAxisLabel;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.Label lblXValues;
		private System.Windows.Forms.ComboBox cmbDataSource;
		private System.Windows.Forms.Label lblDataSource;
		private System.Windows.Forms.TextBox tbxXValue;
		private System.Windows.Forms.ListBox listBoxXValues;
		private System.Windows.Forms.Button btnXValueRemove;
		private System.Windows.Forms.Button btnXValueDown;
		private System.Windows.Forms.Button btnXValueAdd;
		private System.Windows.Forms.Button btnXValueUp;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.TextBox tbxSubTitle;
		private System.Windows.Forms.Label lblSubTitle;
		private System.Windows.Forms.TextBox tbxTitle;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.ComboBox cmbLabelAlignment;
		private System.Windows.Forms.ComboBox cmbChartLabelType;
		private System.Windows.Forms.Label lblLabelAlignment;
		private System.Windows.Forms.Label lblChartLabelType;
		private System.Windows.Forms.Button btnLabelUp;
		private System.Windows.Forms.ListBox listBoxLabels;
		private System.Windows.Forms.TextBox tbxLabel;
		private System.Windows.Forms.Label lblLabels;
		private System.Windows.Forms.Button btnLabelDown;
		private System.Windows.Forms.Button btnLabelRemove;
		private System.Windows.Forms.Button btnLabelAdd;
		private System.Windows.Forms.Label lblLabelFields;
		private System.Windows.Forms.TabPage tabPage6;
		private System.Windows.Forms.TextBox tbxLegendLabels;
		private System.Windows.Forms.Label lblLegendLabels;
		private System.Windows.Forms.NumericUpDown nudLegendColumns;
		private System.Windows.Forms.Label lblLegendColumns;
		private System.Windows.Forms.ComboBox cmbLegendAlignment;
		private System.Windows.Forms.ComboBox cmbLegendPosition;
		private System.Windows.Forms.Label lblLegendAlignment;
		private System.Windows.Forms.Label lblLegendPosition;
		private System.Windows.Forms.CheckBox checkBoxLegendBorder;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Label lblStep;
		private System.Windows.Forms.Button btnFinish;
		private System.Windows.Forms.Label lblDataMember;
		private System.Windows.Forms.ComboBox cmbDataMember;
		private System.Windows.Forms.Label lblXDataFields;
		private System.Windows.Forms.CheckedListBox checkListBoxXDataFields;
		private System.Windows.Forms.CheckedListBox categoryCheckBoxList;
		private System.Windows.Forms.CheckedListBox categoryCheckBoxList2;
		private System.Windows.Forms.CheckedListBox checkListBoxLabelFields;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.GroupBox groupBoxXData;
		private System.Windows.Forms.GroupBox groupBoxYData;
		private System.Windows.Forms.Label lblYValues;
		private System.Windows.Forms.CheckedListBox checkListBoxYAxisFields;
		private System.Windows.Forms.TextBox tbxYValue;
		private System.Windows.Forms.Label lblYDataFields;
		private System.Windows.Forms.ListBox listBoxYValues;
		private System.Windows.Forms.Button btnYValueRemove;
		private System.Windows.Forms.Button btnYValueUp;
		private System.Windows.Forms.Button btnYValueDown;
		private System.Windows.Forms.Button btnYValueAdd;
		private System.Windows.Forms.Label lblXBinding;
		private System.Windows.Forms.Label lblYBinding;
		private System.Windows.Forms.ImageList imageList3;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ImageList imageList2;
		private System.Windows.Forms.Button btnCloseButton;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Solid", 0);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Dashed", 1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("DashedSolid", 2);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Cubic", 3);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Smooth", 4);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LineChartWizardForm));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.listBox1 = new System.Windows.Forms.ListView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBoxYData = new System.Windows.Forms.GroupBox();
			this.lblYBinding = new System.Windows.Forms.Label();
			this.lblYValues = new System.Windows.Forms.Label();
			this.checkListBoxYAxisFields = new System.Windows.Forms.CheckedListBox();
			this.tbxYValue = new System.Windows.Forms.TextBox();
			this.lblYDataFields = new System.Windows.Forms.Label();
			this.listBoxYValues = new System.Windows.Forms.ListBox();
			this.btnYValueRemove = new System.Windows.Forms.Button();
			this.btnYValueUp = new System.Windows.Forms.Button();
			this.btnYValueDown = new System.Windows.Forms.Button();
			this.btnYValueAdd = new System.Windows.Forms.Button();
			this.groupBoxXData = new System.Windows.Forms.GroupBox();
			this.lblXBinding = new System.Windows.Forms.Label();
			this.lblXValues = new System.Windows.Forms.Label();
			this.checkListBoxXDataFields = new System.Windows.Forms.CheckedListBox();
			this.tbxXValue = new System.Windows.Forms.TextBox();
			this.lblXDataFields = new System.Windows.Forms.Label();
			this.lblDataSource = new System.Windows.Forms.Label();
			this.cmbDataMember = new System.Windows.Forms.ComboBox();
			this.cmbDataSource = new System.Windows.Forms.ComboBox();
			this.lblDataMember = new System.Windows.Forms.Label();
			this.listBoxXValues = new System.Windows.Forms.ListBox();
			this.btnXValueRemove = new System.Windows.Forms.Button();
			this.btnXValueUp = new System.Windows.Forms.Button();
			this.btnXValueDown = new System.Windows.Forms.Button();
			this.btnXValueAdd = new System.Windows.Forms.Button();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.groupBoxYAxis = new System.Windows.Forms.GroupBox();
			this.categoryCheckBoxList2 = new System.Windows.Forms.CheckedListBox();
			this.btnRemoveYAxisLabel = new System.Windows.Forms.Button();
			this.btnAddYAxisLabel = new System.Windows.Forms.Button();
			this.btnDown = new System.Windows.Forms.Button();
			this.btnUp = new System.Windows.Forms.Button();
			this.lblYLabelFields = new System.Windows.Forms.Label();
			this.lblYLabels = new System.Windows.Forms.Label();
			this.tbxYLabel = new System.Windows.Forms.TextBox();
			this.listBox4 = new System.Windows.Forms.ListBox();
			this.tbxYDelta = new System.Windows.Forms.TextBox();
			this.lblYAxisDelta = new System.Windows.Forms.Label();
			this.tbxYAxisMax = new System.Windows.Forms.TextBox();
			this.lblMaxValue = new System.Windows.Forms.Label();
			this.tbxYAxisMin = new System.Windows.Forms.TextBox();
			this.lblMinValue = new System.Windows.Forms.Label();
			this.cmblYAxisLabelType = new System.Windows.Forms.ComboBox();
			this.lblYAxisLabelType = new System.Windows.Forms.Label();
			this.lblYAxisTitle = new System.Windows.Forms.Label();
			this.tbxYAxisLabel = new System.Windows.Forms.TextBox();
			this.groupBoxXAxis = new System.Windows.Forms.GroupBox();
			this.categoryCheckBoxList = new System.Windows.Forms.CheckedListBox();
			this.remButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.triangleBackButton = new System.Windows.Forms.Button();
			this.triangleForwardButton = new System.Windows.Forms.Button();
			this.lblXLabelFields = new System.Windows.Forms.Label();
			this.lblCategoryNames = new System.Windows.Forms.Label();
			this.tbxCategory = new System.Windows.Forms.TextBox();
			this.listBox2 = new System.Windows.Forms.ListBox();
			this.tbxXAxisDelta = new System.Windows.Forms.TextBox();
			this.lblXAxisDelta = new System.Windows.Forms.Label();
			this.tbxXAxisMax = new System.Windows.Forms.TextBox();
			this.lblXAxisMax = new System.Windows.Forms.Label();
			this.tbxXAxisMin = new System.Windows.Forms.TextBox();
			this.lblXAxisMin = new System.Windows.Forms.Label();
			this.cmbLabelType = new System.Windows.Forms.ComboBox();
			this.lblLabelType = new System.Windows.Forms.Label();
			this.lblXAxisTitle = new System.Windows.Forms.Label();
			this.tbxXAxisLabel = new System.Windows.Forms.TextBox();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.checkListBoxLabelFields = new System.Windows.Forms.CheckedListBox();
			this.lblLabelFields = new System.Windows.Forms.Label();
			this.btnLabelDown = new System.Windows.Forms.Button();
			this.btnLabelRemove = new System.Windows.Forms.Button();
			this.btnLabelAdd = new System.Windows.Forms.Button();
			this.btnLabelUp = new System.Windows.Forms.Button();
			this.listBoxLabels = new System.Windows.Forms.ListBox();
			this.tbxLabel = new System.Windows.Forms.TextBox();
			this.lblLabels = new System.Windows.Forms.Label();
			this.cmbLabelAlignment = new System.Windows.Forms.ComboBox();
			this.cmbChartLabelType = new System.Windows.Forms.ComboBox();
			this.lblLabelAlignment = new System.Windows.Forms.Label();
			this.lblChartLabelType = new System.Windows.Forms.Label();
			this.tbxSubTitle = new System.Windows.Forms.TextBox();
			this.lblSubTitle = new System.Windows.Forms.Label();
			this.tbxTitle = new System.Windows.Forms.TextBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.tabPage6 = new System.Windows.Forms.TabPage();
			this.checkBoxLegendBorder = new System.Windows.Forms.CheckBox();
			this.cmbLegendAlignment = new System.Windows.Forms.ComboBox();
			this.cmbLegendPosition = new System.Windows.Forms.ComboBox();
			this.lblLegendAlignment = new System.Windows.Forms.Label();
			this.lblLegendPosition = new System.Windows.Forms.Label();
			this.nudLegendColumns = new System.Windows.Forms.NumericUpDown();
			this.lblLegendColumns = new System.Windows.Forms.Label();
			this.tbxLegendLabels = new System.Windows.Forms.TextBox();
			this.lblLegendLabels = new System.Windows.Forms.Label();
			this.imageList3 = new System.Windows.Forms.ImageList(this.components);
			this.btnNext = new System.Windows.Forms.Button();
			this.btnBack = new System.Windows.Forms.Button();
			this.lblStep = new System.Windows.Forms.Label();
			this.btnFinish = new System.Windows.Forms.Button();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.btnCloseButton = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBoxYData.SuspendLayout();
			this.groupBoxXData.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.groupBoxYAxis.SuspendLayout();
			this.groupBoxXAxis.SuspendLayout();
			this.tabPage5.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.tabPage6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLegendColumns)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage5);
			this.tabControl1.Controls.Add(this.tabPage6);
			this.tabControl1.Location = new System.Drawing.Point(7, 57);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(573, 448);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.checkBox2);
			this.tabPage1.Controls.Add(this.checkBox1);
			this.tabPage1.Controls.Add(this.listBox1);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(565, 422);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "LineType";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// checkBox2
			// 
			this.checkBox2.AutoSize = true;
			this.checkBox2.Location = new System.Drawing.Point(79, 380);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new System.Drawing.Size(60, 17);
			this.checkBox2.TabIndex = 5;
			this.checkBox2.Text = "Checked";
			this.checkBox2.UseVisualStyleBackColor = true;
			// 
			// checkBox1
			// 
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new System.Drawing.Point(21, 380);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(40, 17);
			this.checkBox1.TabIndex = 4;
			this.checkBox1.Text = "Fill";
			this.checkBox1.UseVisualStyleBackColor = true;
			this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			// 
			// listBox1
			// 
			this.listBox1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5});
			this.listBox1.LargeImageList = this.imageList1;
			this.listBox1.Location = new System.Drawing.Point(0, 6);
			this.listBox1.MultiSelect = false;
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(559, 348);
			this.listBox1.TabIndex = 0;
			this.listBox1.UseCompatibleStateImageBehavior = false;
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.groupBoxYData);
			this.tabPage2.Controls.Add(this.groupBoxXData);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(565, 422);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Data";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// groupBoxYData
			// 
			this.groupBoxYData.Controls.Add(this.lblYBinding);
			this.groupBoxYData.Controls.Add(this.lblYValues);
			this.groupBoxYData.Controls.Add(this.checkListBoxYAxisFields);
			this.groupBoxYData.Controls.Add(this.tbxYValue);
			this.groupBoxYData.Controls.Add(this.lblYDataFields);
			this.groupBoxYData.Controls.Add(this.listBoxYValues);
			this.groupBoxYData.Controls.Add(this.btnYValueRemove);
			this.groupBoxYData.Controls.Add(this.btnYValueUp);
			this.groupBoxYData.Controls.Add(this.btnYValueDown);
			this.groupBoxYData.Controls.Add(this.btnYValueAdd);
			this.groupBoxYData.Location = new System.Drawing.Point(284, 13);
			this.groupBoxYData.Name = "groupBoxYData";
			this.groupBoxYData.Size = new System.Drawing.Size(271, 403);
			this.groupBoxYData.TabIndex = 16;
			this.groupBoxYData.TabStop = false;
			this.groupBoxYData.Text = "Y Data";
			// 
			// lblYBinding
			// 
			this.lblYBinding.AutoSize = true;
			this.lblYBinding.Location = new System.Drawing.Point(20, 176);
			this.lblYBinding.Name = "lblYBinding";
			this.lblYBinding.Size = new System.Drawing.Size(144, 13);
			this.lblYBinding.TabIndex = 16;
			this.lblYBinding.Text = "Or bind to data source fields:";
			// 
			// lblYValues
			// 
			this.lblYValues.AutoSize = true;
			this.lblYValues.Location = new System.Drawing.Point(20, 29);
			this.lblYValues.Name = "lblYValues";
			this.lblYValues.Size = new System.Drawing.Size(93, 13);
			this.lblYValues.TabIndex = 0;
			this.lblYValues.Text = "Values:";
			// 
			// checkListBoxYAxisFields
			// 
			this.checkListBoxYAxisFields.CheckOnClick = true;
			this.checkListBoxYAxisFields.FormattingEnabled = true;
			this.checkListBoxYAxisFields.Location = new System.Drawing.Point(19, 215);
			this.checkListBoxYAxisFields.Name = "checkListBoxYAxisFields";
			this.checkListBoxYAxisFields.Size = new System.Drawing.Size(161, 94);
			this.checkListBoxYAxisFields.TabIndex = 14;
			// 
			// tbxYValue
			// 
			this.tbxYValue.Location = new System.Drawing.Point(21, 45);
			this.tbxYValue.Name = "tbxYValue";
			this.tbxYValue.Size = new System.Drawing.Size(159, 20);
			this.tbxYValue.TabIndex = 1;
			this.tbxYValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxYValue_KeyDown);
			// 
			// lblYDataFields
			// 
			this.lblYDataFields.AutoSize = true;
			this.lblYDataFields.Location = new System.Drawing.Point(18, 199);
			this.lblYDataFields.Name = "lblYDataFields";
			this.lblYDataFields.Size = new System.Drawing.Size(67, 13);
			this.lblYDataFields.TabIndex = 12;
			this.lblYDataFields.Text = "YData fields:";
			// 
			// listBoxYValues
			// 
			this.listBoxYValues.FormattingEnabled = true;
			this.listBoxYValues.Location = new System.Drawing.Point(21, 65);
			this.listBoxYValues.Name = "listBoxYValues";
			this.listBoxYValues.Size = new System.Drawing.Size(159, 95);
			this.listBoxYValues.TabIndex = 5;
			this.listBoxYValues.SelectedIndexChanged += new System.EventHandler(this.listBoxYValues_SelectedIndexChanged);
			// 
			// btnYValueRemove
			// 
			this.btnYValueRemove.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
			this.btnYValueRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnYValueRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnYValueRemove.Location = new System.Drawing.Point(185, 117);
			this.btnYValueRemove.Name = "btnYValueRemove";
			this.btnYValueRemove.Size = new System.Drawing.Size(20, 20);
			this.btnYValueRemove.TabIndex = 9;
			this.btnYValueRemove.UseVisualStyleBackColor = true;
			this.btnYValueRemove.Click += new System.EventHandler(this.btnYValueRemove_Click);
			// 
			// btnYValueUp
			// 
			this.btnYValueUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
			this.btnYValueUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnYValueUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnYValueUp.Location = new System.Drawing.Point(185, 71);
			this.btnYValueUp.Name = "btnYValueUp";
			this.btnYValueUp.Size = new System.Drawing.Size(20, 20);
			this.btnYValueUp.TabIndex = 6;
			this.btnYValueUp.UseVisualStyleBackColor = true;
			this.btnYValueUp.Click += new System.EventHandler(this.btnYValueUp_Click);
			// 
			// btnYValueDown
			// 
			this.btnYValueDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
			this.btnYValueDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnYValueDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnYValueDown.Location = new System.Drawing.Point(185, 140);
			this.btnYValueDown.Name = "btnYValueDown";
			this.btnYValueDown.Size = new System.Drawing.Size(20, 20);
			this.btnYValueDown.TabIndex = 8;
			this.btnYValueDown.UseVisualStyleBackColor = true;
			this.btnYValueDown.Click += new System.EventHandler(this.btnYValueDown_Click);
			// 
			// btnYValueAdd
			// 
			this.btnYValueAdd.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
			this.btnYValueAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnYValueAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnYValueAdd.Location = new System.Drawing.Point(185, 94);
			this.btnYValueAdd.Name = "btnYValueAdd";
			this.btnYValueAdd.Size = new System.Drawing.Size(20, 20);
			this.btnYValueAdd.TabIndex = 7;
			this.btnYValueAdd.UseVisualStyleBackColor = true;
			this.btnYValueAdd.Click += new System.EventHandler(this.btnYValueAdd_Click);
			// 
			// groupBoxXData
			// 
			this.groupBoxXData.Controls.Add(this.lblXBinding);
			this.groupBoxXData.Controls.Add(this.lblXValues);
			this.groupBoxXData.Controls.Add(this.checkListBoxXDataFields);
			this.groupBoxXData.Controls.Add(this.tbxXValue);
			this.groupBoxXData.Controls.Add(this.lblXDataFields);
			this.groupBoxXData.Controls.Add(this.lblDataSource);
			this.groupBoxXData.Controls.Add(this.cmbDataMember);
			this.groupBoxXData.Controls.Add(this.cmbDataSource);
			this.groupBoxXData.Controls.Add(this.lblDataMember);
			this.groupBoxXData.Controls.Add(this.listBoxXValues);
			this.groupBoxXData.Controls.Add(this.btnXValueRemove);
			this.groupBoxXData.Controls.Add(this.btnXValueUp);
			this.groupBoxXData.Controls.Add(this.btnXValueDown);
			this.groupBoxXData.Controls.Add(this.btnXValueAdd);
			this.groupBoxXData.Location = new System.Drawing.Point(6, 13);
			this.groupBoxXData.Name = "groupBoxXData";
			this.groupBoxXData.Size = new System.Drawing.Size(261, 403);
			this.groupBoxXData.TabIndex = 15;
			this.groupBoxXData.TabStop = false;
			this.groupBoxXData.Text = "X Data";
			// 
			// lblXBinding
			// 
			this.lblXBinding.AutoSize = true;
			this.lblXBinding.Location = new System.Drawing.Point(20, 176);
			this.lblXBinding.Name = "lblXBinding";
			this.lblXBinding.Size = new System.Drawing.Size(144, 13);
			this.lblXBinding.TabIndex = 15;
			this.lblXBinding.Text = "Or bind to data source fields:";
			// 
			// lblXValues
			// 
			this.lblXValues.AutoSize = true;
			this.lblXValues.Location = new System.Drawing.Point(20, 29);
			this.lblXValues.Name = "lblXValues";
			this.lblXValues.Size = new System.Drawing.Size(93, 13);
			this.lblXValues.TabIndex = 0;
			this.lblXValues.Text = "Values:";
			// 
			// checkListBoxXDataFields
			// 
			this.checkListBoxXDataFields.CheckOnClick = true;
			this.checkListBoxXDataFields.FormattingEnabled = true;
			this.checkListBoxXDataFields.Location = new System.Drawing.Point(20, 319);
			this.checkListBoxXDataFields.Name = "checkListBoxXDataFields";
			this.checkListBoxXDataFields.Size = new System.Drawing.Size(159, 79);
			this.checkListBoxXDataFields.TabIndex = 14;
			// 
			// tbxXValue
			// 
			this.tbxXValue.Location = new System.Drawing.Point(21, 45);
			this.tbxXValue.Name = "tbxXValue";
			this.tbxXValue.Size = new System.Drawing.Size(159, 20);
			this.tbxXValue.TabIndex = 1;
			this.tbxXValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxXValue_KeyDown);
			// 
			// lblXDataFields
			// 
			this.lblXDataFields.AutoSize = true;
			this.lblXDataFields.Location = new System.Drawing.Point(19, 303);
			this.lblXDataFields.Name = "lblXDataFields";
			this.lblXDataFields.Size = new System.Drawing.Size(67, 13);
			this.lblXDataFields.TabIndex = 12;
			this.lblXDataFields.Text = "XData fields:";
			// 
			// lblDataSource
			// 
			this.lblDataSource.AutoSize = true;
			this.lblDataSource.Location = new System.Drawing.Point(17, 199);
			this.lblDataSource.Name = "lblDataSource";
			this.lblDataSource.Size = new System.Drawing.Size(70, 13);
			this.lblDataSource.TabIndex = 3;
			this.lblDataSource.Text = "Data Source:";
			// 
			// cmbDataMember
			// 
			this.cmbDataMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDataMember.FormattingEnabled = true;
			this.cmbDataMember.Location = new System.Drawing.Point(22, 264);
			this.cmbDataMember.Name = "cmbDataMember";
			this.cmbDataMember.Size = new System.Drawing.Size(157, 21);
			this.cmbDataMember.TabIndex = 11;
			this.cmbDataMember.SelectedIndexChanged += new System.EventHandler(this.cmbDataMember_SelectedIndexChanged);
			// 
			// cmbDataSource
			// 
			this.cmbDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDataSource.FormattingEnabled = true;
			this.cmbDataSource.Items.AddRange(new object[] {
            "Add new data source..."});
			this.cmbDataSource.Location = new System.Drawing.Point(20, 215);
			this.cmbDataSource.Name = "cmbDataSource";
			this.cmbDataSource.Size = new System.Drawing.Size(159, 21);
			this.cmbDataSource.TabIndex = 4;
			this.cmbDataSource.SelectedIndexChanged += new System.EventHandler(this.cmbDataSource_SelectedIndexChanged);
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
			// listBoxXValues
			// 
			this.listBoxXValues.FormattingEnabled = true;
			this.listBoxXValues.Location = new System.Drawing.Point(20, 65);
			this.listBoxXValues.Name = "listBoxXValues";
			this.listBoxXValues.Size = new System.Drawing.Size(159, 95);
			this.listBoxXValues.TabIndex = 5;
			this.listBoxXValues.SelectedIndexChanged += new System.EventHandler(this.listBoxXValues_SelectedIndexChanged);
			// 
			// btnXValueRemove
			// 
			this.btnXValueRemove.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
			this.btnXValueRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnXValueRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnXValueRemove.Location = new System.Drawing.Point(186, 117);
			this.btnXValueRemove.Name = "btnXValueRemove";
			this.btnXValueRemove.Size = new System.Drawing.Size(20, 20);
			this.btnXValueRemove.TabIndex = 9;
			this.btnXValueRemove.UseVisualStyleBackColor = true;
			this.btnXValueRemove.Click += new System.EventHandler(this.btnXValueRemove_Click);
			// 
			// btnXValueUp
			// 
			this.btnXValueUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
			this.btnXValueUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnXValueUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnXValueUp.Location = new System.Drawing.Point(186, 71);
			this.btnXValueUp.Name = "btnXValueUp";
			this.btnXValueUp.Size = new System.Drawing.Size(20, 20);
			this.btnXValueUp.TabIndex = 6;
			this.btnXValueUp.UseVisualStyleBackColor = true;
			this.btnXValueUp.Click += new System.EventHandler(this.btnXValueUp_Click);
			// 
			// btnXValueDown
			// 
			this.btnXValueDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
			this.btnXValueDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnXValueDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnXValueDown.Location = new System.Drawing.Point(186, 140);
			this.btnXValueDown.Name = "btnXValueDown";
			this.btnXValueDown.Size = new System.Drawing.Size(20, 20);
			this.btnXValueDown.TabIndex = 8;
			this.btnXValueDown.UseVisualStyleBackColor = true;
			this.btnXValueDown.Click += new System.EventHandler(this.btnXValueDown_Click);
			// 
			// btnXValueAdd
			// 
			this.btnXValueAdd.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
			this.btnXValueAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnXValueAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnXValueAdd.Location = new System.Drawing.Point(186, 94);
			this.btnXValueAdd.Name = "btnXValueAdd";
			this.btnXValueAdd.Size = new System.Drawing.Size(20, 20);
			this.btnXValueAdd.TabIndex = 7;
			this.btnXValueAdd.UseVisualStyleBackColor = true;
			this.btnXValueAdd.Click += new System.EventHandler(this.btnXValueAdd_Click);
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.groupBoxYAxis);
			this.tabPage3.Controls.Add(this.groupBoxXAxis);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage3.Size = new System.Drawing.Size(565, 422);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Axes Settings";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// groupBoxYAxis
			// 
			this.groupBoxYAxis.Controls.Add(this.categoryCheckBoxList2);
			this.groupBoxYAxis.Controls.Add(this.btnRemoveYAxisLabel);
			this.groupBoxYAxis.Controls.Add(this.btnAddYAxisLabel);
			this.groupBoxYAxis.Controls.Add(this.btnDown);
			this.groupBoxYAxis.Controls.Add(this.btnUp);
			this.groupBoxYAxis.Controls.Add(this.lblYLabelFields);
			this.groupBoxYAxis.Controls.Add(this.lblYLabels);
			this.groupBoxYAxis.Controls.Add(this.tbxYLabel);
			this.groupBoxYAxis.Controls.Add(this.listBox4);
			this.groupBoxYAxis.Controls.Add(this.tbxYDelta);
			this.groupBoxYAxis.Controls.Add(this.lblYAxisDelta);
			this.groupBoxYAxis.Controls.Add(this.tbxYAxisMax);
			this.groupBoxYAxis.Controls.Add(this.lblMaxValue);
			this.groupBoxYAxis.Controls.Add(this.tbxYAxisMin);
			this.groupBoxYAxis.Controls.Add(this.lblMinValue);
			this.groupBoxYAxis.Controls.Add(this.cmblYAxisLabelType);
			this.groupBoxYAxis.Controls.Add(this.lblYAxisLabelType);
			this.groupBoxYAxis.Controls.Add(this.lblYAxisTitle);
			this.groupBoxYAxis.Controls.Add(this.tbxYAxisLabel);
			this.groupBoxYAxis.Location = new System.Drawing.Point(287, 18);
			this.groupBoxYAxis.Name = "groupBoxYAxis";
			this.groupBoxYAxis.Size = new System.Drawing.Size(254, 398);
			this.groupBoxYAxis.TabIndex = 21;
			this.groupBoxYAxis.TabStop = false;
			this.groupBoxYAxis.Text = "Y Axis";
			// 
			// categoryCheckBoxList2
			// 
			this.categoryCheckBoxList2.CheckOnClick = true;
			this.categoryCheckBoxList2.Enabled = false;
			this.categoryCheckBoxList2.FormattingEnabled = true;
			this.categoryCheckBoxList2.Location = new System.Drawing.Point(13, 318);
			this.categoryCheckBoxList2.Name = "categoryCheckBoxList2";
			this.categoryCheckBoxList2.Size = new System.Drawing.Size(142, 64);
			this.categoryCheckBoxList2.TabIndex = 20;
			// 
			// btnRemoveYAxisLabel
			// 
			this.btnRemoveYAxisLabel.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
			this.btnRemoveYAxisLabel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnRemoveYAxisLabel.Enabled = false;
			this.btnRemoveYAxisLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnRemoveYAxisLabel.Location = new System.Drawing.Point(214, 244);
			this.btnRemoveYAxisLabel.Name = "btnRemoveYAxisLabel";
			this.btnRemoveYAxisLabel.Size = new System.Drawing.Size(20, 20);
			this.btnRemoveYAxisLabel.TabIndex = 18;
			this.btnRemoveYAxisLabel.UseVisualStyleBackColor = true;
			this.btnRemoveYAxisLabel.Click += new System.EventHandler(this.btnRemoveYAxisLabel_Click);
			// 
			// btnAddYAxisLabel
			// 
			this.btnAddYAxisLabel.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
			this.btnAddYAxisLabel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnAddYAxisLabel.Enabled = false;
			this.btnAddYAxisLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAddYAxisLabel.Location = new System.Drawing.Point(214, 221);
			this.btnAddYAxisLabel.Name = "btnAddYAxisLabel";
			this.btnAddYAxisLabel.Size = new System.Drawing.Size(20, 20);
			this.btnAddYAxisLabel.TabIndex = 17;
			this.btnAddYAxisLabel.UseVisualStyleBackColor = true;
			this.btnAddYAxisLabel.Click += new System.EventHandler(this.btnAddYAxisLabel_Click);
			// 
			// btnDown
			// 
			this.btnDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
			this.btnDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnDown.Enabled = false;
			this.btnDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDown.Location = new System.Drawing.Point(213, 267);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(20, 20);
			this.btnDown.TabIndex = 16;
			this.btnDown.UseVisualStyleBackColor = true;
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// btnUp
			// 
			this.btnUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
			this.btnUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnUp.Enabled = false;
			this.btnUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnUp.Location = new System.Drawing.Point(214, 198);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(20, 20);
			this.btnUp.TabIndex = 15;
			this.btnUp.UseVisualStyleBackColor = true;
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// lblYLabelFields
			// 
			this.lblYLabelFields.AutoSize = true;
			this.lblYLabelFields.Enabled = false;
			this.lblYLabelFields.Location = new System.Drawing.Point(10, 302);
			this.lblYLabelFields.Name = "lblYLabelFields";
			this.lblYLabelFields.Size = new System.Drawing.Size(190, 13);
			this.lblYLabelFields.TabIndex = 13;
			this.lblYLabelFields.Text = "Selected fields for the labels:";
			// 
			// lblYLabels
			// 
			this.lblYLabels.AutoSize = true;
			this.lblYLabels.Enabled = false;
			this.lblYLabels.Location = new System.Drawing.Point(8, 158);
			this.lblYLabels.Name = "lblYLabels";
			this.lblYLabels.Size = new System.Drawing.Size(224, 13);
			this.lblYLabels.TabIndex = 12;
			this.lblYLabels.Text = "Manual labels:";
			// 
			// tbxYLabel
			// 
			this.tbxYLabel.Enabled = false;
			this.tbxYLabel.Location = new System.Drawing.Point(11, 178);
			this.tbxYLabel.Name = "tbxYLabel";
			this.tbxYLabel.Size = new System.Drawing.Size(196, 20);
			this.tbxYLabel.TabIndex = 11;
			this.tbxYLabel.Text = "new Country";
			this.tbxYLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxYLabel_KeyDown);
			// 
			// listBox4
			// 
			this.listBox4.Enabled = false;
			this.listBox4.FormattingEnabled = true;
			this.listBox4.Location = new System.Drawing.Point(11, 198);
			this.listBox4.Name = "listBox4";
			this.listBox4.Size = new System.Drawing.Size(196, 95);
			this.listBox4.TabIndex = 10;
			this.listBox4.SelectedIndexChanged += new System.EventHandler(this.listBox4_SelectedIndexChanged);
			// 
			// tbxYDelta
			// 
			this.tbxYDelta.Enabled = false;
			this.tbxYDelta.Location = new System.Drawing.Point(75, 125);
			this.tbxYDelta.Name = "tbxYDelta";
			this.tbxYDelta.Size = new System.Drawing.Size(49, 20);
			this.tbxYDelta.TabIndex = 9;
			this.tbxYDelta.Text = "0";
			// 
			// lblYAxisDelta
			// 
			this.lblYAxisDelta.AutoSize = true;
			this.lblYAxisDelta.Enabled = false;
			this.lblYAxisDelta.Location = new System.Drawing.Point(7, 128);
			this.lblYAxisDelta.Name = "lblYAxisDelta";
			this.lblYAxisDelta.Size = new System.Drawing.Size(45, 13);
			this.lblYAxisDelta.TabIndex = 8;
			this.lblYAxisDelta.Text = "Delta:";
			// 
			// tbxYAxisMax
			// 
			this.tbxYAxisMax.Enabled = false;
			this.tbxYAxisMax.Location = new System.Drawing.Point(199, 92);
			this.tbxYAxisMax.Name = "tbxYAxisMax";
			this.tbxYAxisMax.Size = new System.Drawing.Size(49, 20);
			this.tbxYAxisMax.TabIndex = 7;
			this.tbxYAxisMax.Text = "0";
			// 
			// lblMaxValue
			// 
			this.lblMaxValue.AutoSize = true;
			this.lblMaxValue.Enabled = false;
			this.lblMaxValue.Location = new System.Drawing.Point(131, 96);
			this.lblMaxValue.Name = "lblMaxValue";
			this.lblMaxValue.Size = new System.Drawing.Size(59, 13);
			this.lblMaxValue.TabIndex = 6;
			this.lblMaxValue.Text = "Max Value";
			// 
			// tbxYAxisMin
			// 
			this.tbxYAxisMin.Enabled = false;
			this.tbxYAxisMin.Location = new System.Drawing.Point(73, 91);
			this.tbxYAxisMin.Name = "tbxYAxisMin";
			this.tbxYAxisMin.Size = new System.Drawing.Size(49, 20);
			this.tbxYAxisMin.TabIndex = 5;
			this.tbxYAxisMin.Text = "0";
			// 
			// lblMinValue
			// 
			this.lblMinValue.AutoSize = true;
			this.lblMinValue.Enabled = false;
			this.lblMinValue.Location = new System.Drawing.Point(5, 95);
			this.lblMinValue.Name = "lblMinValue";
			this.lblMinValue.Size = new System.Drawing.Size(57, 13);
			this.lblMinValue.TabIndex = 4;
			this.lblMinValue.Text = "Min Value";
			// 
			// cmblYAxisLabelType
			// 
			this.cmblYAxisLabelType.FormattingEnabled = true;
			this.cmblYAxisLabelType.Items.AddRange(new object[] {
            "Automatic",
            "Fixed",
            "Manual",
            "Scrolling"});
			this.cmblYAxisLabelType.Location = new System.Drawing.Point(75, 50);
			this.cmblYAxisLabelType.Name = "cmblYAxisLabelType";
			this.cmblYAxisLabelType.Size = new System.Drawing.Size(129, 21);
			this.cmblYAxisLabelType.TabIndex = 3;
			this.cmblYAxisLabelType.SelectedIndexChanged += new System.EventHandler(this.cmblYAxisLabelType_SelectedIndexChanged_1);
			// 
			// lblYAxisLabelType
			// 
			this.lblYAxisLabelType.AutoSize = true;
			this.lblYAxisLabelType.Location = new System.Drawing.Point(5, 54);
			this.lblYAxisLabelType.Name = "lblYAxisLabelType";
			this.lblYAxisLabelType.Size = new System.Drawing.Size(64, 13);
			this.lblYAxisLabelType.TabIndex = 2;
			this.lblYAxisLabelType.Text = "Label Type:";
			// 
			// lblYAxisTitle
			// 
			this.lblYAxisTitle.AutoSize = true;
			this.lblYAxisTitle.Location = new System.Drawing.Point(5, 24);
			this.lblYAxisTitle.Name = "lblYAxisTitle";
			this.lblYAxisTitle.Size = new System.Drawing.Size(30, 13);
			this.lblYAxisTitle.TabIndex = 1;
			this.lblYAxisTitle.Text = "Title:";
			// 
			// tbxYAxisLabel
			// 
			this.tbxYAxisLabel.Location = new System.Drawing.Point(41, 21);
			this.tbxYAxisLabel.Name = "tbxYAxisLabel";
			this.tbxYAxisLabel.Size = new System.Drawing.Size(163, 20);
			this.tbxYAxisLabel.TabIndex = 0;
			// 
			// groupBoxXAxis
			// 
			this.groupBoxXAxis.Controls.Add(this.categoryCheckBoxList);
			this.groupBoxXAxis.Controls.Add(this.remButton);
			this.groupBoxXAxis.Controls.Add(this.addButton);
			this.groupBoxXAxis.Controls.Add(this.triangleBackButton);
			this.groupBoxXAxis.Controls.Add(this.triangleForwardButton);
			this.groupBoxXAxis.Controls.Add(this.lblXLabelFields);
			this.groupBoxXAxis.Controls.Add(this.lblCategoryNames);
			this.groupBoxXAxis.Controls.Add(this.tbxCategory);
			this.groupBoxXAxis.Controls.Add(this.listBox2);
			this.groupBoxXAxis.Controls.Add(this.tbxXAxisDelta);
			this.groupBoxXAxis.Controls.Add(this.lblXAxisDelta);
			this.groupBoxXAxis.Controls.Add(this.tbxXAxisMax);
			this.groupBoxXAxis.Controls.Add(this.lblXAxisMax);
			this.groupBoxXAxis.Controls.Add(this.tbxXAxisMin);
			this.groupBoxXAxis.Controls.Add(this.lblXAxisMin);
			this.groupBoxXAxis.Controls.Add(this.cmbLabelType);
			this.groupBoxXAxis.Controls.Add(this.lblLabelType);
			this.groupBoxXAxis.Controls.Add(this.lblXAxisTitle);
			this.groupBoxXAxis.Controls.Add(this.tbxXAxisLabel);
			this.groupBoxXAxis.Location = new System.Drawing.Point(8, 18);
			this.groupBoxXAxis.Name = "groupBoxXAxis";
			this.groupBoxXAxis.Size = new System.Drawing.Size(254, 398);
			this.groupBoxXAxis.TabIndex = 20;
			this.groupBoxXAxis.TabStop = false;
			this.groupBoxXAxis.Text = "X Axis";
			// 
			// categoryCheckBoxList
			// 
			this.categoryCheckBoxList.CheckOnClick = true;
			this.categoryCheckBoxList.Enabled = false;
			this.categoryCheckBoxList.FormattingEnabled = true;
			this.categoryCheckBoxList.Location = new System.Drawing.Point(13, 318);
			this.categoryCheckBoxList.Name = "categoryCheckBoxList";
			this.categoryCheckBoxList.Size = new System.Drawing.Size(142, 64);
			this.categoryCheckBoxList.TabIndex = 19;
			// 
			// remButton
			// 
			this.remButton.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
			this.remButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.remButton.Enabled = false;
			this.remButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.remButton.Location = new System.Drawing.Point(211, 244);
			this.remButton.Name = "remButton";
			this.remButton.Size = new System.Drawing.Size(20, 20);
			this.remButton.TabIndex = 18;
			this.remButton.UseVisualStyleBackColor = true;
			this.remButton.Click += new System.EventHandler(this.remButton_Click);
			// 
			// addButton
			// 
			this.addButton.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
			this.addButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.addButton.Enabled = false;
			this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.addButton.Location = new System.Drawing.Point(211, 221);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(20, 20);
			this.addButton.TabIndex = 17;
			this.addButton.UseVisualStyleBackColor = true;
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// triangleBackButton
			// 
			this.triangleBackButton.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
			this.triangleBackButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.triangleBackButton.Enabled = false;
			this.triangleBackButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.triangleBackButton.Location = new System.Drawing.Point(210, 267);
			this.triangleBackButton.Name = "triangleBackButton";
			this.triangleBackButton.Size = new System.Drawing.Size(20, 20);
			this.triangleBackButton.TabIndex = 16;
			this.triangleBackButton.UseVisualStyleBackColor = true;
			this.triangleBackButton.Click += new System.EventHandler(this.triangleBackButton_Click);
			// 
			// triangleForwardButton
			// 
			this.triangleForwardButton.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
			this.triangleForwardButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.triangleForwardButton.Enabled = false;
			this.triangleForwardButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.triangleForwardButton.Location = new System.Drawing.Point(211, 198);
			this.triangleForwardButton.Name = "triangleForwardButton";
			this.triangleForwardButton.Size = new System.Drawing.Size(20, 20);
			this.triangleForwardButton.TabIndex = 15;
			this.triangleForwardButton.UseVisualStyleBackColor = true;
			this.triangleForwardButton.Click += new System.EventHandler(this.triangleForwardButton_Click);
			// 
			// lblXLabelFields
			// 
			this.lblXLabelFields.AutoSize = true;
			this.lblXLabelFields.Enabled = false;
			this.lblXLabelFields.Location = new System.Drawing.Point(10, 302);
			this.lblXLabelFields.Name = "lblXLabelFields";
			this.lblXLabelFields.Size = new System.Drawing.Size(190, 13);
			this.lblXLabelFields.TabIndex = 13;
			this.lblXLabelFields.Text = "Selected fields for the labels:";
			// 
			// lblCategoryNames
			// 
			this.lblCategoryNames.AutoSize = true;
			this.lblCategoryNames.Enabled = false;
			this.lblCategoryNames.Location = new System.Drawing.Point(5, 158);
			this.lblCategoryNames.Name = "lblCategoryNames";
			this.lblCategoryNames.Size = new System.Drawing.Size(224, 13);
			this.lblCategoryNames.TabIndex = 12;
			this.lblCategoryNames.Text = "Manual labels:";
			// 
			// tbxCategory
			// 
			this.tbxCategory.Enabled = false;
			this.tbxCategory.Location = new System.Drawing.Point(8, 178);
			this.tbxCategory.Name = "tbxCategory";
			this.tbxCategory.Size = new System.Drawing.Size(196, 20);
			this.tbxCategory.TabIndex = 11;
			this.tbxCategory.Text = "new Country";
			this.tbxCategory.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxCategory_KeyDown);
			// 
			// listBox2
			// 
			this.listBox2.Enabled = false;
			this.listBox2.FormattingEnabled = true;
			this.listBox2.Location = new System.Drawing.Point(8, 198);
			this.listBox2.Name = "listBox2";
			this.listBox2.Size = new System.Drawing.Size(196, 95);
			this.listBox2.TabIndex = 10;
			this.listBox2.SelectedIndexChanged += new System.EventHandler(this.listBox2_SelectedIndexChanged);
			// 
			// tbxXAxisDelta
			// 
			this.tbxXAxisDelta.Enabled = false;
			this.tbxXAxisDelta.Location = new System.Drawing.Point(73, 122);
			this.tbxXAxisDelta.Name = "tbxXAxisDelta";
			this.tbxXAxisDelta.Size = new System.Drawing.Size(49, 20);
			this.tbxXAxisDelta.TabIndex = 9;
			this.tbxXAxisDelta.Text = "0";
			// 
			// lblXAxisDelta
			// 
			this.lblXAxisDelta.AutoSize = true;
			this.lblXAxisDelta.Enabled = false;
			this.lblXAxisDelta.Location = new System.Drawing.Point(5, 125);
			this.lblXAxisDelta.Name = "lblXAxisDelta";
			this.lblXAxisDelta.Size = new System.Drawing.Size(45, 13);
			this.lblXAxisDelta.TabIndex = 8;
			this.lblXAxisDelta.Text = "Delta:";
			// 
			// tbxXAxisMax
			// 
			this.tbxXAxisMax.Enabled = false;
			this.tbxXAxisMax.Location = new System.Drawing.Point(199, 92);
			this.tbxXAxisMax.Name = "tbxXAxisMax";
			this.tbxXAxisMax.Size = new System.Drawing.Size(49, 20);
			this.tbxXAxisMax.TabIndex = 7;
			this.tbxXAxisMax.Text = "0";
			// 
			// lblXAxisMax
			// 
			this.lblXAxisMax.AutoSize = true;
			this.lblXAxisMax.Enabled = false;
			this.lblXAxisMax.Location = new System.Drawing.Point(131, 96);
			this.lblXAxisMax.Name = "lblXAxisMax";
			this.lblXAxisMax.Size = new System.Drawing.Size(59, 13);
			this.lblXAxisMax.TabIndex = 6;
			this.lblXAxisMax.Text = "Max Value";
			// 
			// tbxXAxisMin
			// 
			this.tbxXAxisMin.Enabled = false;
			this.tbxXAxisMin.Location = new System.Drawing.Point(73, 91);
			this.tbxXAxisMin.Name = "tbxXAxisMin";
			this.tbxXAxisMin.Size = new System.Drawing.Size(49, 20);
			this.tbxXAxisMin.TabIndex = 5;
			this.tbxXAxisMin.Text = "0";
			// 
			// lblXAxisMin
			// 
			this.lblXAxisMin.AutoSize = true;
			this.lblXAxisMin.Enabled = false;
			this.lblXAxisMin.Location = new System.Drawing.Point(5, 95);
			this.lblXAxisMin.Name = "lblXAxisMin";
			this.lblXAxisMin.Size = new System.Drawing.Size(57, 13);
			this.lblXAxisMin.TabIndex = 4;
			this.lblXAxisMin.Text = "Min Value";
			// 
			// cmbLabelType
			// 
			this.cmbLabelType.FormattingEnabled = true;
			this.cmbLabelType.Items.AddRange(new object[] {
            "Automatic",
            "Fixed",
            "Manual",
            "Scrolling"});
			this.cmbLabelType.Location = new System.Drawing.Point(75, 50);
			this.cmbLabelType.Name = "cmbLabelType";
			this.cmbLabelType.Size = new System.Drawing.Size(129, 21);
			this.cmbLabelType.TabIndex = 3;
			this.cmbLabelType.SelectedIndexChanged += new System.EventHandler(this.cmbLabelType_SelectedIndexChanged);
			// 
			// lblLabelType
			// 
			this.lblLabelType.AutoSize = true;
			this.lblLabelType.Location = new System.Drawing.Point(5, 54);
			this.lblLabelType.Name = "lblLabelType";
			this.lblLabelType.Size = new System.Drawing.Size(64, 13);
			this.lblLabelType.TabIndex = 2;
			this.lblLabelType.Text = "Label Type:";
			// 
			// lblXAxisTitle
			// 
			this.lblXAxisTitle.AutoSize = true;
			this.lblXAxisTitle.Location = new System.Drawing.Point(5, 24);
			this.lblXAxisTitle.Name = "lblXAxisTitle";
			this.lblXAxisTitle.Size = new System.Drawing.Size(30, 13);
			this.lblXAxisTitle.TabIndex = 1;
			this.lblXAxisTitle.Text = "Title:";
			// 
			// tbxXAxisLabel
			// 
			this.tbxXAxisLabel.Location = new System.Drawing.Point(41, 21);
			this.tbxXAxisLabel.Name = "tbxXAxisLabel";
			this.tbxXAxisLabel.Size = new System.Drawing.Size(163, 20);
			this.tbxXAxisLabel.TabIndex = 0;
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.Add(this.groupBox4);
			this.tabPage5.Controls.Add(this.tbxSubTitle);
			this.tabPage5.Controls.Add(this.lblSubTitle);
			this.tabPage5.Controls.Add(this.tbxTitle);
			this.tabPage5.Controls.Add(this.lblTitle);
			this.tabPage5.Location = new System.Drawing.Point(4, 22);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage5.Size = new System.Drawing.Size(565, 422);
			this.tabPage5.TabIndex = 3;
			this.tabPage5.Text = "ChartLabels";
			this.tabPage5.UseVisualStyleBackColor = true;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.checkListBoxLabelFields);
			this.groupBox4.Controls.Add(this.lblLabelFields);
			this.groupBox4.Controls.Add(this.btnLabelDown);
			this.groupBox4.Controls.Add(this.btnLabelRemove);
			this.groupBox4.Controls.Add(this.btnLabelAdd);
			this.groupBox4.Controls.Add(this.btnLabelUp);
			this.groupBox4.Controls.Add(this.listBoxLabels);
			this.groupBox4.Controls.Add(this.tbxLabel);
			this.groupBox4.Controls.Add(this.lblLabels);
			this.groupBox4.Controls.Add(this.cmbLabelAlignment);
			this.groupBox4.Controls.Add(this.cmbChartLabelType);
			this.groupBox4.Controls.Add(this.lblLabelAlignment);
			this.groupBox4.Controls.Add(this.lblChartLabelType);
			this.groupBox4.Location = new System.Drawing.Point(11, 60);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(218, 356);
			this.groupBox4.TabIndex = 4;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Labels";
			// 
			// checkListBoxLabelFields
			// 
			this.checkListBoxLabelFields.CheckOnClick = true;
			this.checkListBoxLabelFields.Enabled = false;
			this.checkListBoxLabelFields.FormattingEnabled = true;
			this.checkListBoxLabelFields.Location = new System.Drawing.Point(14, 283);
			this.checkListBoxLabelFields.Name = "checkListBoxLabelFields";
			this.checkListBoxLabelFields.Size = new System.Drawing.Size(142, 64);
			this.checkListBoxLabelFields.TabIndex = 20;
			// 
			// lblLabelFields
			// 
			this.lblLabelFields.AutoSize = true;
			this.lblLabelFields.Enabled = false;
			this.lblLabelFields.Location = new System.Drawing.Point(11, 267);
			this.lblLabelFields.Name = "lblLabelFields";
			this.lblLabelFields.Size = new System.Drawing.Size(162, 13);
			this.lblLabelFields.TabIndex = 5;
			this.lblLabelFields.Text = "Selected fields for the labels:";
			// 
			// btnLabelDown
			// 
			this.btnLabelDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
			this.btnLabelDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnLabelDown.Enabled = false;
			this.btnLabelDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnLabelDown.Location = new System.Drawing.Point(173, 216);
			this.btnLabelDown.Name = "btnLabelDown";
			this.btnLabelDown.Size = new System.Drawing.Size(20, 20);
			this.btnLabelDown.TabIndex = 10;
			this.btnLabelDown.UseVisualStyleBackColor = true;
			this.btnLabelDown.Click += new System.EventHandler(this.btnLabelDown_Click);
			// 
			// btnLabelRemove
			// 
			this.btnLabelRemove.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
			this.btnLabelRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnLabelRemove.Enabled = false;
			this.btnLabelRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnLabelRemove.Location = new System.Drawing.Point(173, 193);
			this.btnLabelRemove.Name = "btnLabelRemove";
			this.btnLabelRemove.Size = new System.Drawing.Size(20, 20);
			this.btnLabelRemove.TabIndex = 9;
			this.btnLabelRemove.UseVisualStyleBackColor = true;
			this.btnLabelRemove.Click += new System.EventHandler(this.btnLabelRemove_Click);
			// 
			// btnLabelAdd
			// 
			this.btnLabelAdd.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
			this.btnLabelAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnLabelAdd.Enabled = false;
			this.btnLabelAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnLabelAdd.Location = new System.Drawing.Point(173, 170);
			this.btnLabelAdd.Name = "btnLabelAdd";
			this.btnLabelAdd.Size = new System.Drawing.Size(20, 20);
			this.btnLabelAdd.TabIndex = 8;
			this.btnLabelAdd.UseVisualStyleBackColor = true;
			this.btnLabelAdd.Click += new System.EventHandler(this.btnLabelAdd_Click);
			// 
			// btnLabelUp
			// 
			this.btnLabelUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
			this.btnLabelUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnLabelUp.Enabled = false;
			this.btnLabelUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnLabelUp.Location = new System.Drawing.Point(172, 147);
			this.btnLabelUp.Name = "btnLabelUp";
			this.btnLabelUp.Size = new System.Drawing.Size(20, 20);
			this.btnLabelUp.TabIndex = 7;
			this.btnLabelUp.UseVisualStyleBackColor = true;
			this.btnLabelUp.Click += new System.EventHandler(this.btnLabelUp_Click);
			// 
			// listBoxLabels
			// 
			this.listBoxLabels.Enabled = false;
			this.listBoxLabels.FormattingEnabled = true;
			this.listBoxLabels.Location = new System.Drawing.Point(14, 147);
			this.listBoxLabels.Name = "listBoxLabels";
			this.listBoxLabels.Size = new System.Drawing.Size(147, 95);
			this.listBoxLabels.TabIndex = 6;
			this.listBoxLabels.SelectedIndexChanged += new System.EventHandler(this.listBoxLabels_SelectedIndexChanged);
			// 
			// tbxLabel
			// 
			this.tbxLabel.Enabled = false;
			this.tbxLabel.Location = new System.Drawing.Point(14, 127);
			this.tbxLabel.Name = "tbxLabel";
			this.tbxLabel.Size = new System.Drawing.Size(147, 20);
			this.tbxLabel.TabIndex = 5;
			this.tbxLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxLabel_KeyDown);
			// 
			// lblLabels
			// 
			this.lblLabels.AutoSize = true;
			this.lblLabels.Enabled = false;
			this.lblLabels.Location = new System.Drawing.Point(11, 111);
			this.lblLabels.Name = "lblLabels";
			this.lblLabels.Size = new System.Drawing.Size(112, 13);
			this.lblLabels.TabIndex = 4;
			this.lblLabels.Text = "Manual labels:";
			// 
			// cmbLabelAlignment
			// 
			this.cmbLabelAlignment.FormattingEnabled = true;
			this.cmbLabelAlignment.Items.AddRange(new object[] {
            "Center",
            "Far",
            "Near"});
			this.cmbLabelAlignment.Location = new System.Drawing.Point(71, 60);
			this.cmbLabelAlignment.Name = "cmbLabelAlignment";
			this.cmbLabelAlignment.Size = new System.Drawing.Size(121, 21);
			this.cmbLabelAlignment.TabIndex = 3;
			this.cmbLabelAlignment.SelectedIndexChanged += new System.EventHandler(this.cmbLabelAlignment_SelectedIndexChanged);
			// 
			// cmbChartLabelType
			// 
			this.cmbChartLabelType.FormattingEnabled = true;
			this.cmbChartLabelType.Items.AddRange(new object[] {
            "Custom",
            "Data",
            "Scrolling"});
			this.cmbChartLabelType.Location = new System.Drawing.Point(71, 33);
			this.cmbChartLabelType.Name = "cmbChartLabelType";
			this.cmbChartLabelType.Size = new System.Drawing.Size(121, 21);
			this.cmbChartLabelType.TabIndex = 2;
			this.cmbChartLabelType.SelectedIndexChanged += new System.EventHandler(this.cmbChartLabelType_SelectedIndexChanged);
			// 
			// lblLabelAlignment
			// 
			this.lblLabelAlignment.AutoSize = true;
			this.lblLabelAlignment.Location = new System.Drawing.Point(11, 63);
			this.lblLabelAlignment.Name = "lblLabelAlignment";
			this.lblLabelAlignment.Size = new System.Drawing.Size(56, 13);
			this.lblLabelAlignment.TabIndex = 1;
			this.lblLabelAlignment.Text = "Alignment";
			// 
			// lblChartLabelType
			// 
			this.lblChartLabelType.AutoSize = true;
			this.lblChartLabelType.Location = new System.Drawing.Point(11, 36);
			this.lblChartLabelType.Name = "lblChartLabelType";
			this.lblChartLabelType.Size = new System.Drawing.Size(34, 13);
			this.lblChartLabelType.TabIndex = 0;
			this.lblChartLabelType.Text = "Type:";
			// 
			// tbxSubTitle
			// 
			this.tbxSubTitle.Location = new System.Drawing.Point(259, 22);
			this.tbxSubTitle.Name = "tbxSubTitle";
			this.tbxSubTitle.Size = new System.Drawing.Size(110, 20);
			this.tbxSubTitle.TabIndex = 3;
			// 
			// lblSubTitle
			// 
			this.lblSubTitle.AutoSize = true;
			this.lblSubTitle.Location = new System.Drawing.Point(208, 26);
			this.lblSubTitle.Name = "lblSubTitle";
			this.lblSubTitle.Size = new System.Drawing.Size(45, 13);
			this.lblSubTitle.TabIndex = 2;
			this.lblSubTitle.Text = "Subtitle:";
			// 
			// tbxTitle
			// 
			this.tbxTitle.Location = new System.Drawing.Point(62, 22);
			this.tbxTitle.Name = "tbxTitle";
			this.tbxTitle.Size = new System.Drawing.Size(110, 20);
			this.tbxTitle.TabIndex = 1;
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.Location = new System.Drawing.Point(8, 25);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(30, 13);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Title:";
			// 
			// tabPage6
			// 
			this.tabPage6.Controls.Add(this.checkBoxLegendBorder);
			this.tabPage6.Controls.Add(this.cmbLegendAlignment);
			this.tabPage6.Controls.Add(this.cmbLegendPosition);
			this.tabPage6.Controls.Add(this.lblLegendAlignment);
			this.tabPage6.Controls.Add(this.lblLegendPosition);
			this.tabPage6.Controls.Add(this.nudLegendColumns);
			this.tabPage6.Controls.Add(this.lblLegendColumns);
			this.tabPage6.Controls.Add(this.tbxLegendLabels);
			this.tabPage6.Controls.Add(this.lblLegendLabels);
			this.tabPage6.Location = new System.Drawing.Point(4, 22);
			this.tabPage6.Name = "tabPage6";
			this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage6.Size = new System.Drawing.Size(565, 422);
			this.tabPage6.TabIndex = 4;
			this.tabPage6.Text = "Legend";
			this.tabPage6.UseVisualStyleBackColor = true;
			// 
			// checkBoxLegendBorder
			// 
			this.checkBoxLegendBorder.AutoSize = true;
			this.checkBoxLegendBorder.Location = new System.Drawing.Point(432, 25);
			this.checkBoxLegendBorder.Name = "checkBoxLegendBorder";
			this.checkBoxLegendBorder.Size = new System.Drawing.Size(84, 17);
			this.checkBoxLegendBorder.TabIndex = 10;
			this.checkBoxLegendBorder.Text = "Bordered";
			this.checkBoxLegendBorder.UseVisualStyleBackColor = true;
			// 
			// cmbLegendAlignment
			// 
			this.cmbLegendAlignment.FormattingEnabled = true;
			this.cmbLegendAlignment.Items.AddRange(new object[] {
            "Near",
            "Center",
            "Far"});
			this.cmbLegendAlignment.Location = new System.Drawing.Point(413, 61);
			this.cmbLegendAlignment.Name = "cmbLegendAlignment";
			this.cmbLegendAlignment.Size = new System.Drawing.Size(103, 21);
			this.cmbLegendAlignment.TabIndex = 9;
			this.cmbLegendAlignment.SelectedIndexChanged += new System.EventHandler(this.cmbLegendAlignment_SelectedIndexChanged);
			// 
			// cmbLegendPosition
			// 
			this.cmbLegendPosition.FormattingEnabled = true;
			this.cmbLegendPosition.Items.AddRange(new object[] {
            "Top",
            "Bottom",
            "Left",
            "Right"});
			this.cmbLegendPosition.Location = new System.Drawing.Point(227, 56);
			this.cmbLegendPosition.Name = "cmbLegendPosition";
			this.cmbLegendPosition.Size = new System.Drawing.Size(97, 21);
			this.cmbLegendPosition.TabIndex = 8;
			this.cmbLegendPosition.SelectedIndexChanged += new System.EventHandler(this.cmbLegendPosition_SelectedIndexChanged);
			// 
			// lblLegendAlignment
			// 
			this.lblLegendAlignment.AutoSize = true;
			this.lblLegendAlignment.Location = new System.Drawing.Point(351, 64);
			this.lblLegendAlignment.Name = "lblLegendAlignment";
			this.lblLegendAlignment.Size = new System.Drawing.Size(56, 13);
			this.lblLegendAlignment.TabIndex = 7;
			this.lblLegendAlignment.Text = "Alignment";
			// 
			// lblLegendPosition
			// 
			this.lblLegendPosition.AutoSize = true;
			this.lblLegendPosition.Location = new System.Drawing.Point(174, 61);
			this.lblLegendPosition.Name = "lblLegendPosition";
			this.lblLegendPosition.Size = new System.Drawing.Size(47, 13);
			this.lblLegendPosition.TabIndex = 6;
			this.lblLegendPosition.Text = "Position:";
			// 
			// nudLegendColumns
			// 
			this.nudLegendColumns.Location = new System.Drawing.Point(106, 57);
			this.nudLegendColumns.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudLegendColumns.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudLegendColumns.Name = "nudLegendColumns";
			this.nudLegendColumns.Size = new System.Drawing.Size(40, 20);
			this.nudLegendColumns.TabIndex = 5;
			this.nudLegendColumns.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// lblLegendColumns
			// 
			this.lblLegendColumns.AutoSize = true;
			this.lblLegendColumns.Location = new System.Drawing.Point(8, 59);
			this.lblLegendColumns.Name = "lblLegendColumns";
			this.lblLegendColumns.Size = new System.Drawing.Size(92, 13);
			this.lblLegendColumns.TabIndex = 4;
			this.lblLegendColumns.Text = "Legend Columns:";
			// 
			// tbxLegendLabels
			// 
			this.tbxLegendLabels.Location = new System.Drawing.Point(159, 22);
			this.tbxLegendLabels.Name = "tbxLegendLabels";
			this.tbxLegendLabels.Size = new System.Drawing.Size(248, 20);
			this.tbxLegendLabels.TabIndex = 1;
			// 
			// lblLegendLabels
			// 
			this.lblLegendLabels.AutoSize = true;
			this.lblLegendLabels.Location = new System.Drawing.Point(8, 22);
			this.lblLegendLabels.Name = "lblLegendLabels";
			this.lblLegendLabels.Size = new System.Drawing.Size(128, 13);
			this.lblLegendLabels.TabIndex = 0;
			this.lblLegendLabels.Text = "LegendLabels";
			// 
			// imageList3
			// 
			this.imageList3.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList3.ImageStream")));
			this.imageList3.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList3.Images.SetKeyName(0, "");
			this.imageList3.Images.SetKeyName(1, "");
			this.imageList3.Images.SetKeyName(2, "");
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(332, 28);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(72, 23);
			this.btnNext.TabIndex = 1;
			this.btnNext.Text = "Next >";
			this.btnNext.UseVisualStyleBackColor = true;
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnBack
			// 
			this.btnBack.Enabled = false;
			this.btnBack.Location = new System.Drawing.Point(251, 28);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(75, 23);
			this.btnBack.TabIndex = 2;
			this.btnBack.Text = "< Back";
			this.btnBack.UseVisualStyleBackColor = true;
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// lblStep
			// 
			this.lblStep.AutoSize = true;
			this.lblStep.Location = new System.Drawing.Point(4, 9);
			this.lblStep.Name = "lblStep";
			this.lblStep.Size = new System.Drawing.Size(35, 13);
			this.lblStep.TabIndex = 3;
			this.lblStep.Text = "Step";
			// 
			// btnFinish
			// 
			this.btnFinish.Location = new System.Drawing.Point(410, 28);
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.Size = new System.Drawing.Size(75, 23);
			this.btnFinish.TabIndex = 4;
			this.btnFinish.Text = "Assign Data";
			this.btnFinish.UseVisualStyleBackColor = true;
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// imageList2
			// 
			this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList2.Images.SetKeyName(0, "");
			this.imageList2.Images.SetKeyName(1, "");
			this.imageList2.Images.SetKeyName(2, "");
			this.imageList2.Images.SetKeyName(3, "");
			this.imageList2.Images.SetKeyName(4, "");
			// 
			// btnCloseButton
			// 
			this.btnCloseButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnCloseButton.Location = new System.Drawing.Point(491, 28);
			this.btnCloseButton.Name = "btnCloseButton";
			this.btnCloseButton.Size = new System.Drawing.Size(75, 23);
			this.btnCloseButton.TabIndex = 7;
			this.btnCloseButton.Text = "Close";
			this.btnCloseButton.UseVisualStyleBackColor = true;
			this.btnCloseButton.Click += new System.EventHandler(this.btnCloseButton_Click);
			// 
			// LineChartWizardForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(576, 500);
			this.Controls.Add(this.btnCloseButton);
			this.Controls.Add(this.btnFinish);
			this.Controls.Add(this.lblStep);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.tabControl1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "LineChartWizardForm";
			this.Text = "Line Chart Wizard";
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.groupBoxYData.ResumeLayout(false);
			this.groupBoxYData.PerformLayout();
			this.groupBoxXData.ResumeLayout(false);
			this.groupBoxXData.PerformLayout();
			this.tabPage3.ResumeLayout(false);
			this.groupBoxYAxis.ResumeLayout(false);
			this.groupBoxYAxis.PerformLayout();
			this.groupBoxXAxis.ResumeLayout(false);
			this.groupBoxXAxis.PerformLayout();
			this.tabPage5.ResumeLayout(false);
			this.tabPage5.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.tabPage6.ResumeLayout(false);
			this.tabPage6.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLegendColumns)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
