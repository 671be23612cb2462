namespace IxvoTran.Charting.WinForms.ChartWizard
{
    partial class RadarChartWizardForm
    {
        System.Windows.Forms.Label m_label;
        System.Windows.Forms.Button m_ok;
        System.Windows.Forms.Button m_previous;
        System.Windows.Forms.Button m_next;
        System.Windows.Forms.TabControl m_tabControl;
        System.Windows.Forms.TabPage m_radarType;
        System.Windows.Forms.TabPage m_dataSource;
        System.Windows.Forms.ListView m_radarTypes;
        System.Windows.Forms.CheckBox m_spiderWeb;
        System.Windows.Forms.Label m_groupSectorsLabel;
        System.Windows.Forms.TextBox m_groupSectors;
        System.Windows.Forms.ListBox m_radarSectors;
        System.Windows.Forms.Label m_categoriesLabel;
        System.Windows.Forms.Button m_addSector;
        System.Windows.Forms.Button m_removeSector;
        System.Windows.Forms.Button m_moveSectorDown;
        System.Windows.Forms.Button m_moveSectorUp;
        System.Windows.Forms.Button m_addCategory;
        System.Windows.Forms.Button m_removeCategory;
        System.Windows.Forms.Button m_moveCategoryDown;
        System.Windows.Forms.Button m_moveCategoryUp;
        System.Windows.Forms.ListBox m_radarCategories;
        System.Windows.Forms.TextBox m_editCategory;
        System.Windows.Forms.Label m_dataBindingLabel;
        System.Windows.Forms.Label m_dataSourceTypeLabel;
        System.Windows.Forms.ComboBox m_dataSourceType;
        System.Windows.Forms.Label m_dataMemberLabel;
        System.Windows.Forms.ComboBox m_dataMember;
        System.Windows.Forms.CheckedListBox m_dataFields;
        System.Windows.Forms.Label m_dataFieldsLabel;
        System.Windows.Forms.GroupBox m_groupSectorsListBox;
        System.Windows.Forms.GroupBox m_groupCategoriesListBox;
        System.Windows.Forms.TabPage m_innerLabelsTab;
        System.Windows.Forms.ComboBox m_innerLabelsType;
        System.Windows.Forms.Label m_innerLabelsLabel;
        System.Windows.Forms.ComboBox m_innerLabelsPosition;
        System.Windows.Forms.Label m_innerPositionLabel;
        System.Windows.Forms.GroupBox m_normalInnerLabels;
        System.Windows.Forms.Label m_innerLabelsMinLabel;
        System.Windows.Forms.TextBox m_innerLabelsMax;
        System.Windows.Forms.Label m_innerLabelsMaxLabel;
        System.Windows.Forms.TextBox m_innerLabelsMin;
        System.Windows.Forms.TextBox m_innerLabelsSpan;
        System.Windows.Forms.Label m_innerLabelsSpanLabel;
        System.Windows.Forms.GroupBox m_groupInnerLabelsGroup;
        System.Windows.Forms.TextBox m_groupInnerLabels;
        System.Windows.Forms.Label m_groupInnerLabelsLabel;
        System.Windows.Forms.Label m_innerGroupLabelsFieldLabel;
        System.Windows.Forms.CheckedListBox m_innerGroupLabelsField;
        System.Windows.Forms.TabPage m_outerLabelsTab;
        System.Windows.Forms.GroupBox m_outerAxisLabelsGroup;
        System.Windows.Forms.ComboBox m_outerLabelsType;
        System.Windows.Forms.Label m_outerLabelsTypeLabel;
        System.Windows.Forms.Label m_outerGroupLabelsTitle;
        System.Windows.Forms.CheckedListBox m_outerGroupLabelsField;
        System.Windows.Forms.Label m_outerGroupLabelsFieldLabel;
        System.Windows.Forms.TextBox m_outerGroupLabels;
        System.Windows.Forms.GroupBox m_outerLabelsGroup;
        System.Windows.Forms.Label m_outerGroupLabelsLabel;
        System.Windows.Forms.CheckedListBox m_outerLabelsField;
        System.Windows.Forms.Label m_outerLabelsFieldLabel;
        System.Windows.Forms.TextBox m_outerLabels;
        System.Windows.Forms.Label m_outerLabelsLabel;
        System.Windows.Forms.TabPage m_dataOptions;
        System.Windows.Forms.Label m_extraGridLinesLabel;
        System.Windows.Forms.TrackBar m_radiusLengthBar;
        System.Windows.Forms.Label m_radiusLengthLabel;
        System.Windows.Forms.TextBox m_subtitleText;
        System.Windows.Forms.Label m_subtitleLabel;
        System.Windows.Forms.TextBox m_title;
        System.Windows.Forms.Label m_titleTextLabel;
        System.Windows.Forms.NumericUpDown m_extraGridLines;
        System.Windows.Forms.CheckBox m_showAltAxes;
        System.Windows.Forms.GroupBox m_sectorSegmentBrushes;
        System.Windows.Forms.RadioButton m_sectorBrushes;
        System.Windows.Forms.RadioButton m_segmentBrushes;
        System.Windows.Forms.TabPage m_legendOptions;
        System.Windows.Forms.CheckBox m_legendBorder;
        System.Windows.Forms.ComboBox m_boxAlignment;
        System.Windows.Forms.ComboBox m_boxPosition;
        System.Windows.Forms.Label m_boxAlignmentLabel;
        System.Windows.Forms.Label m_boxPositionLabel;
        System.Windows.Forms.NumericUpDown m_legendColumns;
        System.Windows.Forms.Label m_columnsLabel;
        System.Windows.Forms.TextBox m_legendEntries;
        System.Windows.Forms.Label m_entriesLabel;
        System.Windows.Forms.ImageList m_typeList;
        System.Windows.Forms.ImageList m_typeImageList;
        System.Windows.Forms.ImageList m_imageList;
        private System.Windows.Forms.Button button1;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Radial", 0);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Point", 1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Both", 2);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Polar Gradient", 3);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Point Gradient", 4);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RadarChartWizardForm));
            this.m_label = new System.Windows.Forms.Label();
            this.m_ok = new System.Windows.Forms.Button();
            this.m_next = new System.Windows.Forms.Button();
            this.m_tabControl = new System.Windows.Forms.TabControl();
            this.m_radarType = new System.Windows.Forms.TabPage();
            this.m_spiderWeb = new System.Windows.Forms.CheckBox();
            this.m_radarTypes = new System.Windows.Forms.ListView();
            this.m_typeImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_dataSource = new System.Windows.Forms.TabPage();
            this.m_groupCategoriesListBox = new System.Windows.Forms.GroupBox();
            this.m_categoriesLabel = new System.Windows.Forms.Label();
            this.m_editCategory = new System.Windows.Forms.TextBox();
            this.m_addCategory = new System.Windows.Forms.Button();
            this.m_radarCategories = new System.Windows.Forms.ListBox();
            this.m_removeCategory = new System.Windows.Forms.Button();
            this.m_moveCategoryUp = new System.Windows.Forms.Button();
            this.m_moveCategoryDown = new System.Windows.Forms.Button();
            this.m_groupSectorsListBox = new System.Windows.Forms.GroupBox();
            this.m_groupSectorsLabel = new System.Windows.Forms.Label();
            this.m_dataFields = new System.Windows.Forms.CheckedListBox();
            this.m_groupSectors = new System.Windows.Forms.TextBox();
            this.m_dataFieldsLabel = new System.Windows.Forms.Label();
            this.m_radarSectors = new System.Windows.Forms.ListBox();
            this.m_dataMemberLabel = new System.Windows.Forms.Label();
            this.m_moveSectorUp = new System.Windows.Forms.Button();
            this.m_dataMember = new System.Windows.Forms.ComboBox();
            this.m_moveSectorDown = new System.Windows.Forms.Button();
            this.m_dataSourceTypeLabel = new System.Windows.Forms.Label();
            this.m_removeSector = new System.Windows.Forms.Button();
            this.m_dataSourceType = new System.Windows.Forms.ComboBox();
            this.m_addSector = new System.Windows.Forms.Button();
            this.m_dataBindingLabel = new System.Windows.Forms.Label();
            this.m_innerLabelsTab = new System.Windows.Forms.TabPage();
            this.m_groupInnerLabelsGroup = new System.Windows.Forms.GroupBox();
            this.m_innerGroupLabelsField = new System.Windows.Forms.CheckedListBox();
            this.m_innerGroupLabelsFieldLabel = new System.Windows.Forms.Label();
            this.m_groupInnerLabelsLabel = new System.Windows.Forms.Label();
            this.m_groupInnerLabels = new System.Windows.Forms.TextBox();
            this.m_normalInnerLabels = new System.Windows.Forms.GroupBox();
            this.m_innerLabelsSpan = new System.Windows.Forms.TextBox();
            this.m_innerLabelsSpanLabel = new System.Windows.Forms.Label();
            this.m_innerLabelsMax = new System.Windows.Forms.TextBox();
            this.m_innerLabelsMaxLabel = new System.Windows.Forms.Label();
            this.m_innerLabelsMin = new System.Windows.Forms.TextBox();
            this.m_innerLabelsMinLabel = new System.Windows.Forms.Label();
            this.m_innerLabelsPosition = new System.Windows.Forms.ComboBox();
            this.m_innerPositionLabel = new System.Windows.Forms.Label();
            this.m_innerLabelsType = new System.Windows.Forms.ComboBox();
            this.m_innerLabelsLabel = new System.Windows.Forms.Label();
            this.m_outerLabelsTab = new System.Windows.Forms.TabPage();
            this.m_outerLabelsGroup = new System.Windows.Forms.GroupBox();
            this.m_outerLabelsField = new System.Windows.Forms.CheckedListBox();
            this.m_outerLabelsFieldLabel = new System.Windows.Forms.Label();
            this.m_outerLabels = new System.Windows.Forms.TextBox();
            this.m_outerLabelsLabel = new System.Windows.Forms.Label();
            this.m_outerAxisLabelsGroup = new System.Windows.Forms.GroupBox();
            this.m_outerGroupLabelsLabel = new System.Windows.Forms.Label();
            this.m_outerGroupLabelsField = new System.Windows.Forms.CheckedListBox();
            this.m_outerGroupLabelsFieldLabel = new System.Windows.Forms.Label();
            this.m_outerGroupLabels = new System.Windows.Forms.TextBox();
            this.m_outerGroupLabelsTitle = new System.Windows.Forms.Label();
            this.m_outerLabelsType = new System.Windows.Forms.ComboBox();
            this.m_outerLabelsTypeLabel = new System.Windows.Forms.Label();
            this.m_dataOptions = new System.Windows.Forms.TabPage();
            this.m_showAltAxes = new System.Windows.Forms.CheckBox();
            this.m_sectorSegmentBrushes = new System.Windows.Forms.GroupBox();
            this.m_sectorBrushes = new System.Windows.Forms.RadioButton();
            this.m_segmentBrushes = new System.Windows.Forms.RadioButton();
            this.m_extraGridLines = new System.Windows.Forms.NumericUpDown();
            this.m_extraGridLinesLabel = new System.Windows.Forms.Label();
            this.m_radiusLengthBar = new System.Windows.Forms.TrackBar();
            this.m_radiusLengthLabel = new System.Windows.Forms.Label();
            this.m_subtitleText = new System.Windows.Forms.TextBox();
            this.m_subtitleLabel = new System.Windows.Forms.Label();
            this.m_title = new System.Windows.Forms.TextBox();
            this.m_titleTextLabel = new System.Windows.Forms.Label();
            this.m_legendOptions = new System.Windows.Forms.TabPage();
            this.m_legendBorder = new System.Windows.Forms.CheckBox();
            this.m_boxAlignment = new System.Windows.Forms.ComboBox();
            this.m_boxPosition = new System.Windows.Forms.ComboBox();
            this.m_boxAlignmentLabel = new System.Windows.Forms.Label();
            this.m_boxPositionLabel = new System.Windows.Forms.Label();
            this.m_legendColumns = new System.Windows.Forms.NumericUpDown();
            this.m_columnsLabel = new System.Windows.Forms.Label();
            this.m_legendEntries = new System.Windows.Forms.TextBox();
            this.m_entriesLabel = new System.Windows.Forms.Label();
            this.m_typeList = new System.Windows.Forms.ImageList(this.components);
            this.m_imageList = new System.Windows.Forms.ImageList(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.m_previous = new System.Windows.Forms.Button();
            this.m_tabControl.SuspendLayout();
            this.m_radarType.SuspendLayout();
            this.m_dataSource.SuspendLayout();
            this.m_groupCategoriesListBox.SuspendLayout();
            this.m_groupSectorsListBox.SuspendLayout();
            this.m_innerLabelsTab.SuspendLayout();
            this.m_groupInnerLabelsGroup.SuspendLayout();
            this.m_normalInnerLabels.SuspendLayout();
            this.m_outerLabelsTab.SuspendLayout();
            this.m_outerLabelsGroup.SuspendLayout();
            this.m_outerAxisLabelsGroup.SuspendLayout();
            this.m_dataOptions.SuspendLayout();
            this.m_sectorSegmentBrushes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_extraGridLines)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_radiusLengthBar)).BeginInit();
            this.m_legendOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_legendColumns)).BeginInit();
            this.SuspendLayout();
            // 
            // m_label
            // 
            this.m_label.AutoSize = true;
            this.m_label.Location = new System.Drawing.Point(4, 9);
            this.m_label.Name = "m_label";
            this.m_label.Size = new System.Drawing.Size(64, 13);
            this.m_label.TabIndex = 0;
            this.m_label.Text = "Radar chart";
            // 
            // m_ok
            // 
            this.m_ok.Location = new System.Drawing.Point(408, 28);
            this.m_ok.Name = "m_ok";
            this.m_ok.Size = new System.Drawing.Size(75, 23);
            this.m_ok.TabIndex = 1;
            this.m_ok.Text = "Apply";
            this.m_ok.UseVisualStyleBackColor = true;
            this.m_ok.Click += new System.EventHandler(this.OnOk);
            // 
            // m_next
            // 
            this.m_next.Location = new System.Drawing.Point(327, 28);
            this.m_next.Name = "m_next";
            this.m_next.Size = new System.Drawing.Size(75, 23);
            this.m_next.TabIndex = 3;
            this.m_next.Text = "Next >";
            this.m_next.UseVisualStyleBackColor = true;
            this.m_next.Click += new System.EventHandler(this.OnNext);
            // 
            // m_tabControl
            // 
            this.m_tabControl.Controls.Add(this.m_radarType);
            this.m_tabControl.Controls.Add(this.m_dataSource);
            this.m_tabControl.Controls.Add(this.m_innerLabelsTab);
            this.m_tabControl.Controls.Add(this.m_outerLabelsTab);
            this.m_tabControl.Controls.Add(this.m_dataOptions);
            this.m_tabControl.Controls.Add(this.m_legendOptions);
            this.m_tabControl.Location = new System.Drawing.Point(7, 57);
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.SelectedIndex = 0;
            this.m_tabControl.Size = new System.Drawing.Size(573, 442);
            this.m_tabControl.TabIndex = 4;
            this.m_tabControl.SelectedIndexChanged += new System.EventHandler(this.OnTabIndexChanged);
            // 
            // m_radarType
            // 
            this.m_radarType.Controls.Add(this.m_spiderWeb);
            this.m_radarType.Controls.Add(this.m_radarTypes);
            this.m_radarType.Location = new System.Drawing.Point(4, 22);
            this.m_radarType.Name = "m_radarType";
            this.m_radarType.Padding = new System.Windows.Forms.Padding(3);
            this.m_radarType.Size = new System.Drawing.Size(565, 416);
            this.m_radarType.TabIndex = 0;
            this.m_radarType.Text = "Radar Type";
            this.m_radarType.UseVisualStyleBackColor = true;
            // 
            // m_spiderWeb
            // 
            this.m_spiderWeb.AutoSize = true;
            this.m_spiderWeb.Location = new System.Drawing.Point(10, 385);
            this.m_spiderWeb.Name = "m_spiderWeb";
            this.m_spiderWeb.Size = new System.Drawing.Size(40, 17);
            this.m_spiderWeb.TabIndex = 1;
            this.m_spiderWeb.Text = "Web";
            this.m_spiderWeb.UseVisualStyleBackColor = true;
            this.m_spiderWeb.CheckedChanged += new System.EventHandler(this.OnSpiderWebCheckChanged);
            // 
            // m_radarTypes
            // 
            this.m_radarTypes.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                listViewItem1,
                listViewItem2,
                listViewItem3,
                listViewItem4,
                listViewItem5});
            this.m_radarTypes.LargeImageList = this.m_typeImageList;
            this.m_radarTypes.Location = new System.Drawing.Point(3, 17);
            this.m_radarTypes.MultiSelect = false;
            this.m_radarTypes.Name = "m_radarTypes";
            this.m_radarTypes.Size = new System.Drawing.Size(554, 352);
            this.m_radarTypes.TabIndex = 0;
            this.m_radarTypes.UseCompatibleStateImageBehavior = false;
            this.m_radarTypes.SelectedIndexChanged += new System.EventHandler(this.OnSelectedRadarType);
            // 
            // m_typeImageList
            // 
            this.m_typeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_typeImageList.ImageStream")));
            this.m_typeImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_typeImageList.Images.SetKeyName(0, "radial.png");
            this.m_typeImageList.Images.SetKeyName(1, "point.png");
            this.m_typeImageList.Images.SetKeyName(2, "both.png");
            this.m_typeImageList.Images.SetKeyName(3, "radialGradient.png");
            this.m_typeImageList.Images.SetKeyName(4, "pointGradient.png");
            // 
            // m_dataSource
            // 
            this.m_dataSource.Controls.Add(this.m_groupCategoriesListBox);
            this.m_dataSource.Controls.Add(this.m_groupSectorsListBox);
            this.m_dataSource.Location = new System.Drawing.Point(4, 22);
            this.m_dataSource.Name = "m_dataSource";
            this.m_dataSource.Padding = new System.Windows.Forms.Padding(3);
            this.m_dataSource.Size = new System.Drawing.Size(565, 416);
            this.m_dataSource.TabIndex = 1;
            this.m_dataSource.Text = "Data Source";
            this.m_dataSource.UseVisualStyleBackColor = true;
            // 
            // m_groupCategoriesListBox
            // 
            this.m_groupCategoriesListBox.Controls.Add(this.m_categoriesLabel);
            this.m_groupCategoriesListBox.Controls.Add(this.m_editCategory);
            this.m_groupCategoriesListBox.Controls.Add(this.m_addCategory);
            this.m_groupCategoriesListBox.Controls.Add(this.m_radarCategories);
            this.m_groupCategoriesListBox.Controls.Add(this.m_removeCategory);
            this.m_groupCategoriesListBox.Controls.Add(this.m_moveCategoryUp);
            this.m_groupCategoriesListBox.Controls.Add(this.m_moveCategoryDown);
            this.m_groupCategoriesListBox.Location = new System.Drawing.Point(277, 13);
            this.m_groupCategoriesListBox.Name = "m_groupCategoriesListBox";
            this.m_groupCategoriesListBox.Size = new System.Drawing.Size(276, 396);
            this.m_groupCategoriesListBox.TabIndex = 22;
            this.m_groupCategoriesListBox.TabStop = false;
            this.m_groupCategoriesListBox.Text = "Categories";
            // 
            // m_categoriesLabel
            // 
            this.m_categoriesLabel.AutoSize = true;
            this.m_categoriesLabel.Location = new System.Drawing.Point(13, 22);
            this.m_categoriesLabel.Name = "m_categoriesLabel";
            this.m_categoriesLabel.Size = new System.Drawing.Size(203, 13);
            this.m_categoriesLabel.TabIndex = 3;
            this.m_categoriesLabel.Text = "Type a category and press Enter:";
            // 
            // m_editCategory
            // 
            this.m_editCategory.Location = new System.Drawing.Point(16, 38);
            this.m_editCategory.Name = "m_editCategory";
            this.m_editCategory.Size = new System.Drawing.Size(188, 20);
            this.m_editCategory.TabIndex = 8;
            this.m_editCategory.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnEditCategory);
            // 
            // m_addCategory
            // 
            this.m_addCategory.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
            this.m_addCategory.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_addCategory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_addCategory.Location = new System.Drawing.Point(210, 81);
            this.m_addCategory.Name = "m_addCategory";
            this.m_addCategory.Size = new System.Drawing.Size(20, 20);
            this.m_addCategory.TabIndex = 13;
            this.m_addCategory.UseVisualStyleBackColor = true;
            this.m_addCategory.Click += new System.EventHandler(this.OnAddCategory);
            // 
            // m_radarCategories
            // 
            this.m_radarCategories.FormattingEnabled = true;
            this.m_radarCategories.Location = new System.Drawing.Point(16, 58);
            this.m_radarCategories.Name = "m_radarCategories";
            this.m_radarCategories.Size = new System.Drawing.Size(188, 95);
            this.m_radarCategories.TabIndex = 9;
            this.m_radarCategories.SelectedIndexChanged += new System.EventHandler(this.OnCategoryChanged);
            // 
            // m_removeCategory
            // 
            this.m_removeCategory.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
            this.m_removeCategory.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_removeCategory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_removeCategory.Location = new System.Drawing.Point(210, 104);
            this.m_removeCategory.Name = "m_removeCategory";
            this.m_removeCategory.Size = new System.Drawing.Size(20, 20);
            this.m_removeCategory.TabIndex = 12;
            this.m_removeCategory.UseVisualStyleBackColor = true;
            this.m_removeCategory.Click += new System.EventHandler(this.OnRemoveCategory);
            // 
            // m_moveCategoryUp
            // 
            this.m_moveCategoryUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
            this.m_moveCategoryUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_moveCategoryUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_moveCategoryUp.Location = new System.Drawing.Point(210, 58);
            this.m_moveCategoryUp.Name = "m_moveCategoryUp";
            this.m_moveCategoryUp.Size = new System.Drawing.Size(20, 20);
            this.m_moveCategoryUp.TabIndex = 10;
            this.m_moveCategoryUp.UseVisualStyleBackColor = true;
            this.m_moveCategoryUp.Click += new System.EventHandler(this.OnMoveCategoryUp);
            // 
            // m_moveCategoryDown
            // 
            this.m_moveCategoryDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
            this.m_moveCategoryDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_moveCategoryDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_moveCategoryDown.Location = new System.Drawing.Point(210, 127);
            this.m_moveCategoryDown.Name = "m_moveCategoryDown";
            this.m_moveCategoryDown.Size = new System.Drawing.Size(20, 20);
            this.m_moveCategoryDown.TabIndex = 11;
            this.m_moveCategoryDown.UseVisualStyleBackColor = true;
            this.m_moveCategoryDown.Click += new System.EventHandler(this.OnMoveCategoryDown);
            // 
            // m_groupSectorsListBox
            // 
            this.m_groupSectorsListBox.Controls.Add(this.m_groupSectorsLabel);
            this.m_groupSectorsListBox.Controls.Add(this.m_dataFields);
            this.m_groupSectorsListBox.Controls.Add(this.m_groupSectors);
            this.m_groupSectorsListBox.Controls.Add(this.m_dataFieldsLabel);
            this.m_groupSectorsListBox.Controls.Add(this.m_radarSectors);
            this.m_groupSectorsListBox.Controls.Add(this.m_dataMemberLabel);
            this.m_groupSectorsListBox.Controls.Add(this.m_moveSectorUp);
            this.m_groupSectorsListBox.Controls.Add(this.m_dataMember);
            this.m_groupSectorsListBox.Controls.Add(this.m_moveSectorDown);
            this.m_groupSectorsListBox.Controls.Add(this.m_dataSourceTypeLabel);
            this.m_groupSectorsListBox.Controls.Add(this.m_removeSector);
            this.m_groupSectorsListBox.Controls.Add(this.m_dataSourceType);
            this.m_groupSectorsListBox.Controls.Add(this.m_addSector);
            this.m_groupSectorsListBox.Controls.Add(this.m_dataBindingLabel);
            this.m_groupSectorsListBox.Location = new System.Drawing.Point(6, 13);
            this.m_groupSectorsListBox.Name = "m_groupSectorsListBox";
            this.m_groupSectorsListBox.Size = new System.Drawing.Size(241, 397);
            this.m_groupSectorsListBox.TabIndex = 21;
            this.m_groupSectorsListBox.TabStop = false;
            this.m_groupSectorsListBox.Text = "Sectors";
            // 
            // m_groupSectorsLabel
            // 
            this.m_groupSectorsLabel.AutoSize = true;
            this.m_groupSectorsLabel.Location = new System.Drawing.Point(6, 23);
            this.m_groupSectorsLabel.Name = "m_groupSectorsLabel";
            this.m_groupSectorsLabel.Size = new System.Drawing.Size(212, 13);
            this.m_groupSectorsLabel.TabIndex = 0;
            this.m_groupSectorsLabel.Text = "Type a sector and press Enter:";
            // 
            // m_dataFields
            // 
            this.m_dataFields.CheckOnClick = true;
            this.m_dataFields.FormattingEnabled = true;
            this.m_dataFields.Location = new System.Drawing.Point(9, 310);
            this.m_dataFields.Name = "m_dataFields";
            this.m_dataFields.Size = new System.Drawing.Size(120, 79);
            this.m_dataFields.TabIndex = 20;
            // 
            // m_groupSectors
            // 
            this.m_groupSectors.Location = new System.Drawing.Point(9, 39);
            this.m_groupSectors.Name = "m_groupSectors";
            this.m_groupSectors.Size = new System.Drawing.Size(188, 20);
            this.m_groupSectors.TabIndex = 1;
            this.m_groupSectors.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnEditSector);
            // 
            // m_dataFieldsLabel
            // 
            this.m_dataFieldsLabel.AutoSize = true;
            this.m_dataFieldsLabel.Location = new System.Drawing.Point(6, 294);
            this.m_dataFieldsLabel.Name = "m_dataFieldsLabel";
            this.m_dataFieldsLabel.Size = new System.Drawing.Size(60, 13);
            this.m_dataFieldsLabel.TabIndex = 19;
            this.m_dataFieldsLabel.Text = "Data fields:";
            // 
            // m_radarSectors
            // 
            this.m_radarSectors.FormattingEnabled = true;
            this.m_radarSectors.Location = new System.Drawing.Point(9, 59);
            this.m_radarSectors.Name = "m_radarSectors";
            this.m_radarSectors.Size = new System.Drawing.Size(188, 95);
            this.m_radarSectors.TabIndex = 2;
            this.m_radarSectors.SelectedIndexChanged += new System.EventHandler(this.OnSectorChanged);
            // 
            // m_dataMemberLabel
            // 
            this.m_dataMemberLabel.AutoSize = true;
            this.m_dataMemberLabel.Location = new System.Drawing.Point(6, 240);
            this.m_dataMemberLabel.Name = "m_dataMemberLabel";
            this.m_dataMemberLabel.Size = new System.Drawing.Size(73, 13);
            this.m_dataMemberLabel.TabIndex = 18;
            this.m_dataMemberLabel.Text = "Data member:";
            // 
            // m_moveSectorUp
            // 
            this.m_moveSectorUp.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.up;
            this.m_moveSectorUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_moveSectorUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_moveSectorUp.Location = new System.Drawing.Point(203, 59);
            this.m_moveSectorUp.Name = "m_moveSectorUp";
            this.m_moveSectorUp.Size = new System.Drawing.Size(20, 20);
            this.m_moveSectorUp.TabIndex = 4;
            this.m_moveSectorUp.UseVisualStyleBackColor = true;
            this.m_moveSectorUp.Click += new System.EventHandler(this.OnMoveSectorUp);
            // 
            // m_dataMember
            // 
            this.m_dataMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_dataMember.FormattingEnabled = true;
            this.m_dataMember.Location = new System.Drawing.Point(6, 256);
            this.m_dataMember.Name = "m_dataMember";
            this.m_dataMember.Size = new System.Drawing.Size(121, 21);
            this.m_dataMember.TabIndex = 17;
            this.m_dataMember.SelectedIndexChanged += new System.EventHandler(this.OnDataMemberChanged);
            // 
            // m_moveSectorDown
            // 
            this.m_moveSectorDown.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.down;
            this.m_moveSectorDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_moveSectorDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_moveSectorDown.Location = new System.Drawing.Point(203, 128);
            this.m_moveSectorDown.Name = "m_moveSectorDown";
            this.m_moveSectorDown.Size = new System.Drawing.Size(20, 20);
            this.m_moveSectorDown.TabIndex = 5;
            this.m_moveSectorDown.UseVisualStyleBackColor = true;
            this.m_moveSectorDown.Click += new System.EventHandler(this.OnMoveSectorDown);
            // 
            // m_dataSourceTypeLabel
            // 
            this.m_dataSourceTypeLabel.AutoSize = true;
            this.m_dataSourceTypeLabel.Location = new System.Drawing.Point(6, 190);
            this.m_dataSourceTypeLabel.Name = "m_dataSourceTypeLabel";
            this.m_dataSourceTypeLabel.Size = new System.Drawing.Size(68, 13);
            this.m_dataSourceTypeLabel.TabIndex = 16;
            this.m_dataSourceTypeLabel.Text = "Data source:";
            // 
            // m_removeSector
            // 
            this.m_removeSector.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.remove;
            this.m_removeSector.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_removeSector.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_removeSector.Location = new System.Drawing.Point(203, 105);
            this.m_removeSector.Name = "m_removeSector";
            this.m_removeSector.Size = new System.Drawing.Size(20, 20);
            this.m_removeSector.TabIndex = 6;
            this.m_removeSector.UseVisualStyleBackColor = true;
            this.m_removeSector.Click += new System.EventHandler(this.OnRemoveSector);
            // 
            // m_dataSourceType
            // 
            this.m_dataSourceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_dataSourceType.FormattingEnabled = true;
            this.m_dataSourceType.Items.AddRange(new object[] {
                "Define Data Source..."});
            this.m_dataSourceType.Location = new System.Drawing.Point(6, 206);
            this.m_dataSourceType.Name = "m_dataSourceType";
            this.m_dataSourceType.Size = new System.Drawing.Size(121, 21);
            this.m_dataSourceType.TabIndex = 15;
            this.m_dataSourceType.SelectedIndexChanged += new System.EventHandler(this.OnDataSourceTypeChanged);
            // 
            // m_addSector
            // 
            this.m_addSector.BackgroundImage = global::IxvoTran.Charting.WinForms.Properties.Resources.add;
            this.m_addSector.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_addSector.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_addSector.Location = new System.Drawing.Point(203, 82);
            this.m_addSector.Name = "m_addSector";
            this.m_addSector.Size = new System.Drawing.Size(20, 20);
            this.m_addSector.TabIndex = 7;
            this.m_addSector.UseVisualStyleBackColor = true;
            this.m_addSector.Click += new System.EventHandler(this.OnAddSector);
            // 
            // m_dataBindingLabel
            // 
            this.m_dataBindingLabel.AutoSize = true;
            this.m_dataBindingLabel.Location = new System.Drawing.Point(6, 168);
            this.m_dataBindingLabel.Name = "m_dataBindingLabel";
            this.m_dataBindingLabel.Size = new System.Drawing.Size(162, 13);
            this.m_dataBindingLabel.TabIndex = 14;
            this.m_dataBindingLabel.Text = "Bind the sectors to a data source";
            // 
            // m_innerLabelsTab
            // 
            this.m_innerLabelsTab.Controls.Add(this.m_groupInnerLabelsGroup);
            this.m_innerLabelsTab.Controls.Add(this.m_normalInnerLabels);
            this.m_innerLabelsTab.Controls.Add(this.m_innerLabelsPosition);
            this.m_innerLabelsTab.Controls.Add(this.m_innerPositionLabel);
            this.m_innerLabelsTab.Controls.Add(this.m_innerLabelsType);
            this.m_innerLabelsTab.Controls.Add(this.m_innerLabelsLabel);
            this.m_innerLabelsTab.Location = new System.Drawing.Point(4, 22);
            this.m_innerLabelsTab.Name = "m_innerLabelsTab";
            this.m_innerLabelsTab.Padding = new System.Windows.Forms.Padding(3);
            this.m_innerLabelsTab.Size = new System.Drawing.Size(565, 416);
            this.m_innerLabelsTab.TabIndex = 2;
            this.m_innerLabelsTab.Text = "Inner Labels";
            this.m_innerLabelsTab.UseVisualStyleBackColor = true;
            // 
            // m_groupInnerLabelsGroup
            // 
            this.m_groupInnerLabelsGroup.Controls.Add(this.m_innerGroupLabelsField);
            this.m_groupInnerLabelsGroup.Controls.Add(this.m_innerGroupLabelsFieldLabel);
            this.m_groupInnerLabelsGroup.Controls.Add(this.m_groupInnerLabelsLabel);
            this.m_groupInnerLabelsGroup.Controls.Add(this.m_groupInnerLabels);
            this.m_groupInnerLabelsGroup.Enabled = false;
            this.m_groupInnerLabelsGroup.Location = new System.Drawing.Point(9, 126);
            this.m_groupInnerLabelsGroup.Name = "m_groupInnerLabelsGroup";
            this.m_groupInnerLabelsGroup.Size = new System.Drawing.Size(256, 284);
            this.m_groupInnerLabelsGroup.TabIndex = 5;
            this.m_groupInnerLabelsGroup.TabStop = false;
            this.m_groupInnerLabelsGroup.Text = "Group labels";
            // 
            // m_innerGroupLabelsField
            // 
            this.m_innerGroupLabelsField.CheckOnClick = true;
            this.m_innerGroupLabelsField.FormattingEnabled = true;
            this.m_innerGroupLabelsField.Location = new System.Drawing.Point(7, 102);
            this.m_innerGroupLabelsField.Name = "m_innerGroupLabelsField";
            this.m_innerGroupLabelsField.Size = new System.Drawing.Size(159, 79);
            this.m_innerGroupLabelsField.TabIndex = 4;
            // 
            // m_innerGroupLabelsFieldLabel
            // 
            this.m_innerGroupLabelsFieldLabel.AutoSize = true;
            this.m_innerGroupLabelsFieldLabel.Location = new System.Drawing.Point(4, 86);
            this.m_innerGroupLabelsFieldLabel.Name = "m_innerGroupLabelsFieldLabel";
            this.m_innerGroupLabelsFieldLabel.Size = new System.Drawing.Size(162, 13);
            this.m_innerGroupLabelsFieldLabel.TabIndex = 3;
            this.m_innerGroupLabelsFieldLabel.Text = "Or take the labels from a field:";
            // 
            // m_groupInnerLabelsLabel
            // 
            this.m_groupInnerLabelsLabel.AutoSize = true;
            this.m_groupInnerLabelsLabel.Location = new System.Drawing.Point(6, 28);
            this.m_groupInnerLabelsLabel.Name = "m_groupInnerLabelsLabel";
            this.m_groupInnerLabelsLabel.Size = new System.Drawing.Size(230, 13);
            this.m_groupInnerLabelsLabel.TabIndex = 2;
            this.m_groupInnerLabelsLabel.Text = "Labels, separated by commas:";
            // 
            // m_groupInnerLabels
            // 
            this.m_groupInnerLabels.Location = new System.Drawing.Point(7, 44);
            this.m_groupInnerLabels.Name = "m_groupInnerLabels";
            this.m_groupInnerLabels.Size = new System.Drawing.Size(238, 20);
            this.m_groupInnerLabels.TabIndex = 1;
            // 
            // m_normalInnerLabels
            // 
            this.m_normalInnerLabels.Controls.Add(this.m_innerLabelsSpan);
            this.m_normalInnerLabels.Controls.Add(this.m_innerLabelsSpanLabel);
            this.m_normalInnerLabels.Controls.Add(this.m_innerLabelsMax);
            this.m_normalInnerLabels.Controls.Add(this.m_innerLabelsMaxLabel);
            this.m_normalInnerLabels.Controls.Add(this.m_innerLabelsMin);
            this.m_normalInnerLabels.Controls.Add(this.m_innerLabelsMinLabel);
            this.m_normalInnerLabels.Enabled = false;
            this.m_normalInnerLabels.Location = new System.Drawing.Point(9, 55);
            this.m_normalInnerLabels.Name = "m_normalInnerLabels";
            this.m_normalInnerLabels.Size = new System.Drawing.Size(447, 65);
            this.m_normalInnerLabels.TabIndex = 4;
            this.m_normalInnerLabels.TabStop = false;
            this.m_normalInnerLabels.Text = "Normal labels";
            // 
            // m_innerLabelsSpan
            // 
            this.m_innerLabelsSpan.Location = new System.Drawing.Point(359, 20);
            this.m_innerLabelsSpan.Name = "m_innerLabelsSpan";
            this.m_innerLabelsSpan.Size = new System.Drawing.Size(73, 20);
            this.m_innerLabelsSpan.TabIndex = 10;
            // 
            // m_innerLabelsSpanLabel
            // 
            this.m_innerLabelsSpanLabel.AutoSize = true;
            this.m_innerLabelsSpanLabel.Location = new System.Drawing.Point(308, 24);
            this.m_innerLabelsSpanLabel.Name = "m_innerLabelsSpanLabel";
            this.m_innerLabelsSpanLabel.Size = new System.Drawing.Size(45, 13);
            this.m_innerLabelsSpanLabel.TabIndex = 9;
            this.m_innerLabelsSpanLabel.Text = "Span:";
            // 
            // m_innerLabelsMax
            // 
            this.m_innerLabelsMax.Location = new System.Drawing.Point(222, 20);
            this.m_innerLabelsMax.Name = "m_innerLabelsMax";
            this.m_innerLabelsMax.Size = new System.Drawing.Size(63, 20);
            this.m_innerLabelsMax.TabIndex = 8;
            // 
            // m_innerLabelsMaxLabel
            // 
            this.m_innerLabelsMaxLabel.AutoSize = true;
            this.m_innerLabelsMaxLabel.Location = new System.Drawing.Point(156, 24);
            this.m_innerLabelsMaxLabel.Name = "m_innerLabelsMaxLabel";
            this.m_innerLabelsMaxLabel.Size = new System.Drawing.Size(60, 13);
            this.m_innerLabelsMaxLabel.TabIndex = 7;
            this.m_innerLabelsMaxLabel.Text = "Maximum:";
            // 
            // m_innerLabelsMin
            // 
            this.m_innerLabelsMin.Location = new System.Drawing.Point(69, 20);
            this.m_innerLabelsMin.Name = "m_innerLabelsMin";
            this.m_innerLabelsMin.Size = new System.Drawing.Size(68, 20);
            this.m_innerLabelsMin.TabIndex = 6;
            // 
            // m_innerLabelsMinLabel
            // 
            this.m_innerLabelsMinLabel.AutoSize = true;
            this.m_innerLabelsMinLabel.Location = new System.Drawing.Point(6, 24);
            this.m_innerLabelsMinLabel.Name = "m_innerLabelsMinLabel";
            this.m_innerLabelsMinLabel.Size = new System.Drawing.Size(57, 13);
            this.m_innerLabelsMinLabel.TabIndex = 5;
            this.m_innerLabelsMinLabel.Text = "Minimum:";
            // 
            // m_innerLabelsPosition
            // 
            this.m_innerLabelsPosition.FormattingEnabled = true;
            this.m_innerLabelsPosition.Items.AddRange(new object[] {
                "Left",
                "Right",
                "Top",
                "Bottom"});
            this.m_innerLabelsPosition.Location = new System.Drawing.Point(335, 15);
            this.m_innerLabelsPosition.Name = "m_innerLabelsPosition";
            this.m_innerLabelsPosition.Size = new System.Drawing.Size(121, 21);
            this.m_innerLabelsPosition.TabIndex = 3;
            this.m_innerLabelsPosition.SelectedIndexChanged += new System.EventHandler(this.OnInnerLabelsPositionChanged);
            // 
            // m_innerPositionLabel
            // 
            this.m_innerPositionLabel.AutoSize = true;
            this.m_innerPositionLabel.Location = new System.Drawing.Point(260, 18);
            this.m_innerPositionLabel.Name = "m_innerPositionLabel";
            this.m_innerPositionLabel.Size = new System.Drawing.Size(69, 13);
            this.m_innerPositionLabel.TabIndex = 2;
            this.m_innerPositionLabel.Text = "Axis position:";
            // 
            // m_innerLabelsType
            // 
            this.m_innerLabelsType.FormattingEnabled = true;
            this.m_innerLabelsType.Items.AddRange(new object[] {
                "Normal",
                "Group",
                "Percentage"});
            this.m_innerLabelsType.Location = new System.Drawing.Point(71, 15);
            this.m_innerLabelsType.Name = "m_innerLabelsType";
            this.m_innerLabelsType.Size = new System.Drawing.Size(121, 21);
            this.m_innerLabelsType.TabIndex = 1;
            this.m_innerLabelsType.SelectedIndexChanged += new System.EventHandler(this.OnInnerLabelsTypeChanged);
            // 
            // m_innerLabelsLabel
            // 
            this.m_innerLabelsLabel.AutoSize = true;
            this.m_innerLabelsLabel.Location = new System.Drawing.Point(6, 18);
            this.m_innerLabelsLabel.Name = "m_innerLabelsLabel";
            this.m_innerLabelsLabel.Size = new System.Drawing.Size(59, 13);
            this.m_innerLabelsLabel.TabIndex = 0;
            this.m_innerLabelsLabel.Text = "Label type:";
            // 
            // m_outerLabelsTab
            // 
            this.m_outerLabelsTab.Controls.Add(this.m_outerLabelsGroup);
            this.m_outerLabelsTab.Controls.Add(this.m_outerAxisLabelsGroup);
            this.m_outerLabelsTab.Location = new System.Drawing.Point(4, 22);
            this.m_outerLabelsTab.Name = "m_outerLabelsTab";
            this.m_outerLabelsTab.Padding = new System.Windows.Forms.Padding(3);
            this.m_outerLabelsTab.Size = new System.Drawing.Size(565, 416);
            this.m_outerLabelsTab.TabIndex = 3;
            this.m_outerLabelsTab.Text = "Outer Labels";
            this.m_outerLabelsTab.UseVisualStyleBackColor = true;
            // 
            // m_outerLabelsGroup
            // 
            this.m_outerLabelsGroup.Controls.Add(this.m_outerLabelsField);
            this.m_outerLabelsGroup.Controls.Add(this.m_outerLabelsFieldLabel);
            this.m_outerLabelsGroup.Controls.Add(this.m_outerLabels);
            this.m_outerLabelsGroup.Controls.Add(this.m_outerLabelsLabel);
            this.m_outerLabelsGroup.Location = new System.Drawing.Point(278, 15);
            this.m_outerLabelsGroup.Name = "m_outerLabelsGroup";
            this.m_outerLabelsGroup.Size = new System.Drawing.Size(275, 394);
            this.m_outerLabelsGroup.TabIndex = 1;
            this.m_outerLabelsGroup.TabStop = false;
            this.m_outerLabelsGroup.Text = "Outer labels";
            // 
            // m_outerLabelsField
            // 
            this.m_outerLabelsField.CheckOnClick = true;
            this.m_outerLabelsField.FormattingEnabled = true;
            this.m_outerLabelsField.Location = new System.Drawing.Point(9, 94);
            this.m_outerLabelsField.Name = "m_outerLabelsField";
            this.m_outerLabelsField.Size = new System.Drawing.Size(159, 94);
            this.m_outerLabelsField.TabIndex = 25;
            // 
            // m_outerLabelsFieldLabel
            // 
            this.m_outerLabelsFieldLabel.AutoSize = true;
            this.m_outerLabelsFieldLabel.Location = new System.Drawing.Point(6, 78);
            this.m_outerLabelsFieldLabel.Name = "m_outerLabelsFieldLabel";
            this.m_outerLabelsFieldLabel.Size = new System.Drawing.Size(162, 13);
            this.m_outerLabelsFieldLabel.TabIndex = 24;
            this.m_outerLabelsFieldLabel.Text = "Or take the labels from a field:";
            // 
            // m_outerLabels
            // 
            this.m_outerLabels.Location = new System.Drawing.Point(9, 46);
            this.m_outerLabels.Name = "m_outerLabels";
            this.m_outerLabels.Size = new System.Drawing.Size(202, 20);
            this.m_outerLabels.TabIndex = 23;
            // 
            // m_outerLabelsLabel
            // 
            this.m_outerLabelsLabel.AutoSize = true;
            this.m_outerLabelsLabel.Location = new System.Drawing.Point(6, 25);
            this.m_outerLabelsLabel.Name = "m_outerLabelsLabel";
            this.m_outerLabelsLabel.Size = new System.Drawing.Size(239, 13);
            this.m_outerLabelsLabel.TabIndex = 21;
            this.m_outerLabelsLabel.Text = "Outer labels, separated by commas:";
            // 
            // m_outerAxisLabelsGroup
            // 
            this.m_outerAxisLabelsGroup.Controls.Add(this.m_outerGroupLabelsLabel);
            this.m_outerAxisLabelsGroup.Controls.Add(this.m_outerGroupLabelsField);
            this.m_outerAxisLabelsGroup.Controls.Add(this.m_outerGroupLabelsFieldLabel);
            this.m_outerAxisLabelsGroup.Controls.Add(this.m_outerGroupLabels);
            this.m_outerAxisLabelsGroup.Controls.Add(this.m_outerGroupLabelsTitle);
            this.m_outerAxisLabelsGroup.Controls.Add(this.m_outerLabelsType);
            this.m_outerAxisLabelsGroup.Controls.Add(this.m_outerLabelsTypeLabel);
            this.m_outerAxisLabelsGroup.Location = new System.Drawing.Point(6, 15);
            this.m_outerAxisLabelsGroup.Name = "m_outerAxisLabelsGroup";
            this.m_outerAxisLabelsGroup.Size = new System.Drawing.Size(256, 394);
            this.m_outerAxisLabelsGroup.TabIndex = 0;
            this.m_outerAxisLabelsGroup.TabStop = false;
            this.m_outerAxisLabelsGroup.Text = "Outer axis labels";
            // 
            // m_outerGroupLabelsLabel
            // 
            this.m_outerGroupLabelsLabel.AutoSize = true;
            this.m_outerGroupLabelsLabel.Enabled = false;
            this.m_outerGroupLabelsLabel.Location = new System.Drawing.Point(4, 128);
            this.m_outerGroupLabelsLabel.Name = "m_outerGroupLabelsLabel";
            this.m_outerGroupLabelsLabel.Size = new System.Drawing.Size(141, 13);
            this.m_outerGroupLabelsLabel.TabIndex = 20;
            this.m_outerGroupLabelsLabel.Text = "Labels, separated by commas:";
            // 
            // m_outerGroupLabelsField
            // 
            this.m_outerGroupLabelsField.CheckOnClick = true;
            this.m_outerGroupLabelsField.Enabled = false;
            this.m_outerGroupLabelsField.FormattingEnabled = true;
            this.m_outerGroupLabelsField.Location = new System.Drawing.Point(9, 193);
            this.m_outerGroupLabelsField.Name = "m_outerGroupLabelsField";
            this.m_outerGroupLabelsField.Size = new System.Drawing.Size(159, 94);
            this.m_outerGroupLabelsField.TabIndex = 15;
            // 
            // m_outerGroupLabelsFieldLabel
            // 
            this.m_outerGroupLabelsFieldLabel.AutoSize = true;
            this.m_outerGroupLabelsFieldLabel.Enabled = false;
            this.m_outerGroupLabelsFieldLabel.Location = new System.Drawing.Point(6, 177);
            this.m_outerGroupLabelsFieldLabel.Name = "m_outerGroupLabelsFieldLabel";
            this.m_outerGroupLabelsFieldLabel.Size = new System.Drawing.Size(162, 13);
            this.m_outerGroupLabelsFieldLabel.TabIndex = 14;
            this.m_outerGroupLabelsFieldLabel.Text = "Or take the labels from a field:";
            // 
            // m_outerGroupLabels
            // 
            this.m_outerGroupLabels.Enabled = false;
            this.m_outerGroupLabels.Location = new System.Drawing.Point(7, 144);
            this.m_outerGroupLabels.Name = "m_outerGroupLabels";
            this.m_outerGroupLabels.Size = new System.Drawing.Size(202, 20);
            this.m_outerGroupLabels.TabIndex = 13;
            // 
            // m_outerGroupLabelsTitle
            // 
            this.m_outerGroupLabelsTitle.AutoSize = true;
            this.m_outerGroupLabelsTitle.Enabled = false;
            this.m_outerGroupLabelsTitle.Location = new System.Drawing.Point(4, 112);
            this.m_outerGroupLabelsTitle.Name = "m_outerGroupLabelsTitle";
            this.m_outerGroupLabelsTitle.Size = new System.Drawing.Size(193, 13);
            this.m_outerGroupLabelsTitle.TabIndex = 1;
            this.m_outerGroupLabelsTitle.Text = "Group labels";
            // 
            // m_outerLabelsType
            // 
            this.m_outerLabelsType.FormattingEnabled = true;
            this.m_outerLabelsType.Items.AddRange(new object[] {
                "Normal",
                "Group",
                "Percentage"});
            this.m_outerLabelsType.Location = new System.Drawing.Point(81, 43);
            this.m_outerLabelsType.Name = "m_outerLabelsType";
            this.m_outerLabelsType.Size = new System.Drawing.Size(121, 21);
            this.m_outerLabelsType.TabIndex = 1;
            this.m_outerLabelsType.SelectedIndexChanged += new System.EventHandler(this.OnOuterLabelsTypeChanged);
            // 
            // m_outerLabelsTypeLabel
            // 
            this.m_outerLabelsTypeLabel.AutoSize = true;
            this.m_outerLabelsTypeLabel.Location = new System.Drawing.Point(10, 46);
            this.m_outerLabelsTypeLabel.Name = "m_outerLabelsTypeLabel";
            this.m_outerLabelsTypeLabel.Size = new System.Drawing.Size(68, 13);
            this.m_outerLabelsTypeLabel.TabIndex = 1;
            this.m_outerLabelsTypeLabel.Text = "Label type:";
            // 
            // m_dataOptions
            // 
            this.m_dataOptions.Controls.Add(this.m_showAltAxes);
            this.m_dataOptions.Controls.Add(this.m_sectorSegmentBrushes);
            this.m_dataOptions.Controls.Add(this.m_extraGridLines);
            this.m_dataOptions.Controls.Add(this.m_extraGridLinesLabel);
            this.m_dataOptions.Controls.Add(this.m_radiusLengthBar);
            this.m_dataOptions.Controls.Add(this.m_radiusLengthLabel);
            this.m_dataOptions.Controls.Add(this.m_subtitleText);
            this.m_dataOptions.Controls.Add(this.m_subtitleLabel);
            this.m_dataOptions.Controls.Add(this.m_title);
            this.m_dataOptions.Controls.Add(this.m_titleTextLabel);
            this.m_dataOptions.Location = new System.Drawing.Point(4, 22);
            this.m_dataOptions.Name = "m_dataOptions";
            this.m_dataOptions.Padding = new System.Windows.Forms.Padding(3);
            this.m_dataOptions.Size = new System.Drawing.Size(565, 416);
            this.m_dataOptions.TabIndex = 4;
            this.m_dataOptions.Text = "Options";
            this.m_dataOptions.UseVisualStyleBackColor = true;
            // 
            // m_showAltAxes
            // 
            this.m_showAltAxes.AutoSize = true;
            this.m_showAltAxes.Location = new System.Drawing.Point(15, 159);
            this.m_showAltAxes.Name = "m_showAltAxes";
            this.m_showAltAxes.Size = new System.Drawing.Size(79, 17);
            this.m_showAltAxes.TabIndex = 15;
            this.m_showAltAxes.Text = "Spider web";
            this.m_showAltAxes.UseVisualStyleBackColor = true;
            // 
            // m_sectorSegmentBrushes
            // 
            this.m_sectorSegmentBrushes.Controls.Add(this.m_sectorBrushes);
            this.m_sectorSegmentBrushes.Controls.Add(this.m_segmentBrushes);
            this.m_sectorSegmentBrushes.Location = new System.Drawing.Point(18, 202);
            this.m_sectorSegmentBrushes.Name = "m_sectorSegmentBrushes";
            this.m_sectorSegmentBrushes.Size = new System.Drawing.Size(200, 63);
            this.m_sectorSegmentBrushes.TabIndex = 14;
            this.m_sectorSegmentBrushes.TabStop = false;
            this.m_sectorSegmentBrushes.Text = "Background brushes";
            // 
            // m_sectorBrushes
            // 
            this.m_sectorBrushes.AutoSize = true;
            this.m_sectorBrushes.Location = new System.Drawing.Point(16, 29);
            this.m_sectorBrushes.Name = "m_sectorBrushes";
            this.m_sectorBrushes.Size = new System.Drawing.Size(66, 17);
            this.m_sectorBrushes.TabIndex = 12;
            this.m_sectorBrushes.TabStop = true;
            this.m_sectorBrushes.Text = "Sections";
            this.m_sectorBrushes.UseVisualStyleBackColor = true;
            // 
            // m_segmentBrushes
            // 
            this.m_segmentBrushes.AutoSize = true;
            this.m_segmentBrushes.Location = new System.Drawing.Point(100, 29);
            this.m_segmentBrushes.Name = "m_segmentBrushes";
            this.m_segmentBrushes.Size = new System.Drawing.Size(72, 17);
            this.m_segmentBrushes.TabIndex = 13;
            this.m_segmentBrushes.TabStop = true;
            this.m_segmentBrushes.Text = "Segments";
            this.m_segmentBrushes.UseVisualStyleBackColor = true;
            // 
            // m_extraGridLines
            // 
            this.m_extraGridLines.Location = new System.Drawing.Point(100, 114);
            this.m_extraGridLines.Maximum = new decimal(new int[] {
                10,
                0,
                0,
                0});
            this.m_extraGridLines.Minimum = new decimal(new int[] {
                1,
                0,
                0,
                -2147483648});
            this.m_extraGridLines.Name = "m_extraGridLines";
            this.m_extraGridLines.Size = new System.Drawing.Size(43, 20);
            this.m_extraGridLines.TabIndex = 11;
            this.m_extraGridLines.Value = new decimal(new int[] {
                1,
                0,
                0,
                -2147483648});
            // 
            // m_extraGridLinesLabel
            // 
            this.m_extraGridLinesLabel.AutoSize = true;
            this.m_extraGridLinesLabel.Location = new System.Drawing.Point(15, 116);
            this.m_extraGridLinesLabel.Name = "m_extraGridLinesLabel";
            this.m_extraGridLinesLabel.Size = new System.Drawing.Size(77, 13);
            this.m_extraGridLinesLabel.TabIndex = 10;
            this.m_extraGridLinesLabel.Text = "Extra grid lines:";
            // 
            // m_radiusLengthBar
            // 
            this.m_radiusLengthBar.BackColor = System.Drawing.SystemColors.Control;
            this.m_radiusLengthBar.LargeChange = 20;
            this.m_radiusLengthBar.Location = new System.Drawing.Point(100, 57);
            this.m_radiusLengthBar.Maximum = 300;
            this.m_radiusLengthBar.Minimum = 100;
            this.m_radiusLengthBar.Name = "m_radiusLengthBar";
            this.m_radiusLengthBar.Size = new System.Drawing.Size(215, 45);
            this.m_radiusLengthBar.SmallChange = 10;
            this.m_radiusLengthBar.TabIndex = 9;
            this.m_radiusLengthBar.TickFrequency = 5;
            this.m_radiusLengthBar.Value = 100;
            this.m_radiusLengthBar.Scroll += new System.EventHandler(this.OnRadiusTrackBarChange);
            // 
            // m_radiusLengthLabel
            // 
            this.m_radiusLengthLabel.AutoSize = true;
            this.m_radiusLengthLabel.Location = new System.Drawing.Point(15, 66);
            this.m_radiusLengthLabel.Name = "m_radiusLengthLabel";
            this.m_radiusLengthLabel.Size = new System.Drawing.Size(79, 13);
            this.m_radiusLengthLabel.TabIndex = 8;
            this.m_radiusLengthLabel.Text = "Radius length:";
            // 
            // m_subtitleText
            // 
            this.m_subtitleText.Location = new System.Drawing.Point(226, 16);
            this.m_subtitleText.Name = "m_subtitleText";
            this.m_subtitleText.Size = new System.Drawing.Size(110, 20);
            this.m_subtitleText.TabIndex = 7;
            // 
            // m_subtitleLabel
            // 
            this.m_subtitleLabel.AutoSize = true;
            this.m_subtitleLabel.Location = new System.Drawing.Point(175, 20);
            this.m_subtitleLabel.Name = "m_subtitleLabel";
            this.m_subtitleLabel.Size = new System.Drawing.Size(45, 13);
            this.m_subtitleLabel.TabIndex = 6;
            this.m_subtitleLabel.Text = "Subtitle:";
            // 
            // m_title
            // 
            this.m_title.Location = new System.Drawing.Point(51, 13);
            this.m_title.Name = "m_title";
            this.m_title.Size = new System.Drawing.Size(110, 20);
            this.m_title.TabIndex = 5;
            // 
            // m_titleTextLabel
            // 
            this.m_titleTextLabel.AutoSize = true;
            this.m_titleTextLabel.Location = new System.Drawing.Point(15, 19);
            this.m_titleTextLabel.Name = "m_titleTextLabel";
            this.m_titleTextLabel.Size = new System.Drawing.Size(30, 13);
            this.m_titleTextLabel.TabIndex = 4;
            this.m_titleTextLabel.Text = "Title:";
            // 
            // m_legendOptions
            // 
            this.m_legendOptions.Controls.Add(this.m_legendBorder);
            this.m_legendOptions.Controls.Add(this.m_boxAlignment);
            this.m_legendOptions.Controls.Add(this.m_boxPosition);
            this.m_legendOptions.Controls.Add(this.m_boxAlignmentLabel);
            this.m_legendOptions.Controls.Add(this.m_boxPositionLabel);
            this.m_legendOptions.Controls.Add(this.m_legendColumns);
            this.m_legendOptions.Controls.Add(this.m_columnsLabel);
            this.m_legendOptions.Controls.Add(this.m_legendEntries);
            this.m_legendOptions.Controls.Add(this.m_entriesLabel);
            this.m_legendOptions.Location = new System.Drawing.Point(4, 22);
            this.m_legendOptions.Name = "m_legendOptions";
            this.m_legendOptions.Padding = new System.Windows.Forms.Padding(3);
            this.m_legendOptions.Size = new System.Drawing.Size(565, 416);
            this.m_legendOptions.TabIndex = 6;
            this.m_legendOptions.Text = "Legend";
            this.m_legendOptions.UseVisualStyleBackColor = true;
            // 
            // m_legendBorder
            // 
            this.m_legendBorder.AutoSize = true;
            this.m_legendBorder.Location = new System.Drawing.Point(439, 17);
            this.m_legendBorder.Name = "m_legendBorder";
            this.m_legendBorder.Size = new System.Drawing.Size(84, 17);
            this.m_legendBorder.TabIndex = 19;
            this.m_legendBorder.Text = "Show border";
            this.m_legendBorder.UseVisualStyleBackColor = true;
            // 
            // m_boxAlignment
            // 
            this.m_boxAlignment.FormattingEnabled = true;
            this.m_boxAlignment.Items.AddRange(new object[] {
                "Top",
                "Center",
                "Bottom"});
            this.m_boxAlignment.Location = new System.Drawing.Point(420, 53);
            this.m_boxAlignment.Name = "m_boxAlignment";
            this.m_boxAlignment.Size = new System.Drawing.Size(103, 21);
            this.m_boxAlignment.TabIndex = 18;
            this.m_boxAlignment.SelectedIndexChanged += new System.EventHandler(this.OnLegendAlignmentChanged);
            // 
            // m_boxPosition
            // 
            this.m_boxPosition.FormattingEnabled = true;
            this.m_boxPosition.Items.AddRange(new object[] {
                "Left",
                "Right",
                "Top",
                "Bottom"});
            this.m_boxPosition.Location = new System.Drawing.Point(234, 48);
            this.m_boxPosition.Name = "m_boxPosition";
            this.m_boxPosition.Size = new System.Drawing.Size(97, 21);
            this.m_boxPosition.TabIndex = 17;
            this.m_boxPosition.SelectedIndexChanged += new System.EventHandler(this.OnLegendPositionChanged);
            // 
            // m_boxAlignmentLabel
            // 
            this.m_boxAlignmentLabel.AutoSize = true;
            this.m_boxAlignmentLabel.Location = new System.Drawing.Point(358, 56);
            this.m_boxAlignmentLabel.Name = "m_boxAlignmentLabel";
            this.m_boxAlignmentLabel.Size = new System.Drawing.Size(56, 13);
            this.m_boxAlignmentLabel.TabIndex = 16;
            this.m_boxAlignmentLabel.Text = "Alignment:";
            // 
            // m_boxPositionLabel
            // 
            this.m_boxPositionLabel.AutoSize = true;
            this.m_boxPositionLabel.Location = new System.Drawing.Point(181, 53);
            this.m_boxPositionLabel.Name = "m_boxPositionLabel";
            this.m_boxPositionLabel.Size = new System.Drawing.Size(47, 13);
            this.m_boxPositionLabel.TabIndex = 15;
            this.m_boxPositionLabel.Text = "Position:";
            // 
            // m_legendColumns
            // 
            this.m_legendColumns.Location = new System.Drawing.Point(113, 49);
            this.m_legendColumns.Maximum = new decimal(new int[] {
                10,
                0,
                0,
                0});
            this.m_legendColumns.Minimum = new decimal(new int[] {
                1,
                0,
                0,
                0});
            this.m_legendColumns.Name = "m_legendColumns";
            this.m_legendColumns.Size = new System.Drawing.Size(40, 20);
            this.m_legendColumns.TabIndex = 14;
            this.m_legendColumns.Value = new decimal(new int[] {
                1,
                0,
                0,
                0});
            // 
            // m_columnsLabel
            // 
            this.m_columnsLabel.AutoSize = true;
            this.m_columnsLabel.Location = new System.Drawing.Point(15, 51);
            this.m_columnsLabel.Name = "m_columnsLabel";
            this.m_columnsLabel.Size = new System.Drawing.Size(92, 13);
            this.m_columnsLabel.TabIndex = 13;
            this.m_columnsLabel.Text = "Legend columns:";
            // 
            // m_legendEntries
            // 
            this.m_legendEntries.Location = new System.Drawing.Point(166, 14);
            this.m_legendEntries.Name = "m_legendEntries";
            this.m_legendEntries.Size = new System.Drawing.Size(248, 20);
            this.m_legendEntries.TabIndex = 12;
            // 
            // m_entriesLabel
            // 
            this.m_entriesLabel.AutoSize = true;
            this.m_entriesLabel.Location = new System.Drawing.Point(15, 14);
            this.m_entriesLabel.Name = "m_entriesLabel";
            this.m_entriesLabel.Size = new System.Drawing.Size(128, 13);
            this.m_entriesLabel.TabIndex = 11;
            this.m_entriesLabel.Text = "Legend entries (comma separated):";
            // 
            // m_typeList
            // 
            this.m_typeList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_typeList.ImageStream")));
            this.m_typeList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_typeList.Images.SetKeyName(0, "normal.png");
            this.m_typeList.Images.SetKeyName(1, "group.png");
            this.m_typeList.Images.SetKeyName(2, "percent.png");
            // 
            // m_imageList
            // 
            this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
            this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_imageList.Images.SetKeyName(0, "webRadial.png");
            this.m_imageList.Images.SetKeyName(1, "webPoint.png");
            this.m_imageList.Images.SetKeyName(2, "webBoth.png");
            this.m_imageList.Images.SetKeyName(3, "webRadialGradient.png");
            this.m_imageList.Images.SetKeyName(4, "webPointGradient.png");
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(489, 28);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 5;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.OnClose);
            // 
            // m_previous
            // 
            this.m_previous.Enabled = false;
            this.m_previous.Location = new System.Drawing.Point(243, 28);
            this.m_previous.Name = "m_previous";
            this.m_previous.Size = new System.Drawing.Size(75, 23);
            this.m_previous.TabIndex = 2;
            this.m_previous.Text = "< Previous";
            this.m_previous.UseVisualStyleBackColor = true;
            this.m_previous.Click += new System.EventHandler(this.OnPrevious);
            // 
            // RadarChartWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(576, 500);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.m_tabControl);
            this.Controls.Add(this.m_next);
            this.Controls.Add(this.m_previous);
            this.Controls.Add(this.m_ok);
            this.Controls.Add(this.m_label);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RadarChartWizardForm";
            this.Text = "RadarChartWizardForm";
            this.m_tabControl.ResumeLayout(false);
            this.m_radarType.ResumeLayout(false);
            this.m_radarType.PerformLayout();
            this.m_dataSource.ResumeLayout(false);
            this.m_groupCategoriesListBox.ResumeLayout(false);
            this.m_groupCategoriesListBox.PerformLayout();
            this.m_groupSectorsListBox.ResumeLayout(false);
            this.m_groupSectorsListBox.PerformLayout();
            this.m_innerLabelsTab.ResumeLayout(false);
            this.m_innerLabelsTab.PerformLayout();
            this.m_groupInnerLabelsGroup.ResumeLayout(false);
            this.m_groupInnerLabelsGroup.PerformLayout();
            this.m_normalInnerLabels.ResumeLayout(false);
            this.m_normalInnerLabels.PerformLayout();
            this.m_outerLabelsTab.ResumeLayout(false);
            this.m_outerLabelsGroup.ResumeLayout(false);
            this.m_outerLabelsGroup.PerformLayout();
            this.m_outerAxisLabelsGroup.ResumeLayout(false);
            this.m_outerAxisLabelsGroup.PerformLayout();
            this.m_dataOptions.ResumeLayout(false);
            this.m_dataOptions.PerformLayout();
            this.m_sectorSegmentBrushes.ResumeLayout(false);
            this.m_sectorSegmentBrushes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_extraGridLines)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_radiusLengthBar)).EndInit();
            this.m_legendOptions.ResumeLayout(false);
            this.m_legendOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_legendColumns)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
