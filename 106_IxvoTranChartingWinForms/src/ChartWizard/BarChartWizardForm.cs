/*
 * Implements a tabbed design-time wizard that edits a BarChart through five pages: bar type and
 * orientation, data, axes, labels and legend. Most control events write the user's picks into a
 * private ChartLabels instance, m_labels, and enable or disable the controls that depend on those
 * picks. Other values stay in the controls themselves: list boxes, text boxes, the angle track bar
 * and the checked field lists. updateObject reads both m_labels and the controls and copies them
 * onto the chart. The designer is then notified so it records the change. This copy happens when
 * the dialog returns OK and whenever Apply is pressed. Data-source choices come from the hosting
 * component site's container, and the field names come from the form's BindingContext.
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
using IxvoTran.Charting;
using IxvoTran.Charting.WinForms;

namespace IxvoTran.Charting.WinForms.ChartWizard
{
	/// <summary>
	/// Modal wizard form for a BarChart. The controls are not filled from the chart here, so every
	/// page starts from the values set in InitializeComponent. A chart property is only overwritten
	/// where updateObject finds a selection or some text, or where it copies a control value
	/// unconditionally.
	/// </summary>
	public class BarChartWizardForm : Form
	{
		private IContainer components;
		private TabControl tbcWizard;
		private TabPage tbpType;
		private TabPage tbpData;
		private ListView lstType;
		private TabPage tbpAxes;
		private GroupBox gbxYAxis;
		private Button btnYLabelRemove;
		private Button btnYLabelAdd;
		private Button btnYLabelDown;
		private Button btnYLabelUp;
		private Label lblYLabelFields;
		private Label lblYLabelValue;
		private TextBox txtYLabelValue;
		private ListBox lstYLabels;
		private TextBox txtYDelta;
		private Label lblYDelta;
		private TextBox txtYMax;
		private Label lblYMax;
		private TextBox txtYMin;
		private Label lblYMin;
		private ComboBox cmbYLabelType;
		private Label lblYLabelType;
		private Label lblYTitle;
		private TextBox txtYTitle;
		private GroupBox gbxXAxis;
		private Button btnXLabelRemove;
		private Button btnXLabelAdd;
		private Button btnXLabelDown;
		private Button btnXLabelUp;
		private Label lblXLabelFields;
		private Label lblXLabelValue;
		private TextBox txtXLabelValue;
		private ListBox lstXLabels;
		private TextBox txtXDelta;
		private Label lblXDelta;
		private TextBox txtXMax;
		private Label lblXMax;
		private TextBox txtXMin;
		private Label lblXMin;
		private ComboBox cmbXLabelType;
		private Label lblXLabelType;
		private Label lblXTitle;
		private TextBox txtXTitle;
		private GroupBox gbxOrientation;
		private RadioButton rbnHorizontal;
		private RadioButton rbnVertical;
		private CheckBox chkStacked;
		private Label lblDataValue;
		private ComboBox cmbDataSource;
		private Label lblDataSource;
		private TextBox txtDataValue;
		private ListBox lstData;
		private Button btnDataRemove;
		private Button btnDataDown;
		private Button btnDataAdd;
		private Button btnDataUp;
		private TabPage tbpLabels;
		private TextBox txtSubtitle;
		private Label lblSubtitle;
		private TextBox txtTitle;
		private Label lblTitle;
		private GroupBox gbxInnerLabels;
		private ComboBox cmbInnerLabelAlignment;
		private ComboBox cmbInnerLabelType;
		private Label lblInnerLabelAlignment;
		private Label lblInnerLabelType;
		private Button btnInnerLabelUp;
		private ListBox lstInnerLabels;
		private TextBox txtInnerLabelValue;
		private Label lblInnerLabelValue;
		private Button btnInnerLabelDown;
		private Button btnInnerLabelRemove;
		private Button btnInnerLabelAdd;
		private Label lblInnerLabelFields;
		private GroupBox gbxTopLabels;
		private Label lblTopLabelFields;
		private Button btnTopLabelDown;
		private Button btnTopLabelRemove;
		private Button btnTopLabelAdd;
		private Button btnTopLabelUp;
		private ListBox lstTopLabels;
		private TextBox txtTopLabelValue;
		private Label lblTopLabelValue;
		private ComboBox cmbTopLabelType;
		private Label lblAngle;
		private Label lblTopLabelType;
		private TrackBar trkAngle;
		private Label lblAngleMax;
		private Label lblAngleMin;
		private TabPage tbpLegend;
		private TextBox txtLegendLabels;
		private Label lblLegendLabels;
		private NumericUpDown numLegendColumns;
		private Label lblLegendColumns;
		private ComboBox cmbLegendAlignment;
		private ComboBox cmbLegendPosition;
		private Label lblLegendAlignment;
		private Label lblLegendPosition;
		private CheckBox chkLegendBorder;
		private Button btnNext;
		private Button btnPrevious;
		private Label lblStatus;
		private Button btnApply;
		private Label lblDataMember;
		private ComboBox cmbDataMember;
		private Label lblDataFields;
		private CheckedListBox clbDataFields;
		private CheckedListBox clbXLabelFields;
		private CheckedListBox clbYLabelFields;
		private CheckedListBox clbTopLabelFields;
		private CheckedListBox clbInnerLabelFields;
		private ImageList ilLabels;
		private ImageList ilVertical;
		private ImageList ilVerticalStacked;
		private ImageList ilHorizontal;
		private ImageList ilHorizontalStacked;
		private Button btnClose;
		/// <summary>
		/// Status-bar help texts, indexed by tab position; onSelChanged shows entry N when tab N is
		/// selected.
		/// </summary>
		private List<string> m_helpStrings;
		/// <summary>
		/// Chart being edited; set by ShowWizard before the dialog opens and written only by
		/// updateObject.
		/// </summary>
		private BarChart m_chart;
		/// <summary>
		/// Staging area for enum-valued choices (bar type, axis label types, label types,
		/// alignments, legend position), filled by the combo and list handlers and read back by
		/// updateObject.
		/// </summary>
		private ChartLabels m_labels;
		/// <summary>
		/// Site of the component that opened the wizard; it supplies the designer services and the
		/// container whose components are offered as data sources. May be null, in which case no
		/// data sources are listed and adding one does nothing.
		/// </summary>
		private ISite m_componentSite;
		/// <summary>
		/// Tooltip that shows the track bar's numeric value while it is dragged; created on
		/// components so it is disposed with the form.
		/// </summary>
		private ToolTip m_helptip;

		/// <summary>
		/// InitializeComponent must run first because every later step touches controls.
		/// setupDataBindings then fills the data-source combo with its leading placeholder entry.
		/// The tooltip starts with the track bar's initial value. The status label shows the help
		/// text for the first tab, which is selected by default.
		/// </summary>
		public BarChartWizardForm(ISite cSite)
		{
			this.InitializeComponent();
			this.m_componentSite = cSite;
			this.m_labels = new ChartLabels();
			this.setupDataBindings();
			this.m_helptip = new ToolTip(this.components);
			this.m_helptip.SetToolTip(this.trkAngle, this.trkAngle.Value.ToString());
			this.initHelpStrings();
			if (this.m_helpStrings.Count > 0)
			{
				this.lblStatus.Text = this.m_helpStrings[0];
			}
		}

		/// <summary>
		/// Standard WinForms disposal; components owns the image lists and the tooltip, so
		/// disposing it releases them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-generated construction of all controls, image lists and event wiring. Notable
		/// initial states: the axis min/max/delta boxes and all label-list controls start disabled
		/// until a label type is chosen, the track bar runs 0 to 90, the legend column spinner is
		/// limited to 1 through 10, Previous starts disabled, and the Close button carries
		/// DialogResult.OK so ShowDialog returns OK through it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ListViewItem item1 = new ListViewItem(Strings.Get(7655), 0);
			ListViewItem item2 = new ListViewItem(Strings.Get(7668), 1);
			ListViewItem item3 = new ListViewItem(Strings.Get(7691), 2);
			ListViewItem item4 = new ListViewItem(Strings.Get(7720), 3);
			ListViewItem item5 = new ListViewItem(Strings.Get(7747), 4);
			ComponentResourceManager resourceManager = new ComponentResourceManager(typeof(BarChartWizardForm));
			this.tbcWizard = new TabControl();
			this.tbpType = new TabPage();
			this.chkStacked = new CheckBox();
			this.gbxOrientation = new GroupBox();
			this.rbnHorizontal = new RadioButton();
			this.rbnVertical = new RadioButton();
			this.lstType = new ListView();
			this.ilVertical = new ImageList(this.components);
			this.tbpData = new TabPage();
			this.clbDataFields = new CheckedListBox();
			this.lblDataFields = new Label();
			this.cmbDataMember = new ComboBox();
			this.lblDataMember = new Label();
			this.btnDataRemove = new Button();
			this.btnDataDown = new Button();
			this.btnDataAdd = new Button();
			this.btnDataUp = new Button();
			this.lstData = new ListBox();
			this.cmbDataSource = new ComboBox();
			this.lblDataSource = new Label();
			this.txtDataValue = new TextBox();
			this.lblDataValue = new Label();
			this.tbpAxes = new TabPage();
			this.gbxYAxis = new GroupBox();
			this.clbYLabelFields = new CheckedListBox();
			this.btnYLabelRemove = new Button();
			this.btnYLabelAdd = new Button();
			this.btnYLabelDown = new Button();
			this.btnYLabelUp = new Button();
			this.lblYLabelFields = new Label();
			this.lblYLabelValue = new Label();
			this.txtYLabelValue = new TextBox();
			this.lstYLabels = new ListBox();
			this.txtYDelta = new TextBox();
			this.lblYDelta = new Label();
			this.txtYMax = new TextBox();
			this.lblYMax = new Label();
			this.txtYMin = new TextBox();
			this.lblYMin = new Label();
			this.cmbYLabelType = new ComboBox();
			this.lblYLabelType = new Label();
			this.lblYTitle = new Label();
			this.txtYTitle = new TextBox();
			this.gbxXAxis = new GroupBox();
			this.clbXLabelFields = new CheckedListBox();
			this.btnXLabelRemove = new Button();
			this.btnXLabelAdd = new Button();
			this.btnXLabelDown = new Button();
			this.btnXLabelUp = new Button();
			this.lblXLabelFields = new Label();
			this.lblXLabelValue = new Label();
			this.txtXLabelValue = new TextBox();
			this.lstXLabels = new ListBox();
			this.txtXDelta = new TextBox();
			this.lblXDelta = new Label();
			this.txtXMax = new TextBox();
			this.lblXMax = new Label();
			this.txtXMin = new TextBox();
			this.lblXMin = new Label();
			this.cmbXLabelType = new ComboBox();
			this.lblXLabelType = new Label();
			this.lblXTitle = new Label();
			this.txtXTitle = new TextBox();
			this.tbpLabels = new TabPage();
			this.gbxTopLabels = new GroupBox();
			this.clbTopLabelFields = new CheckedListBox();
			this.lblAngleMax = new Label();
			this.lblAngleMin = new Label();
			this.trkAngle = new TrackBar();
			this.lblTopLabelFields = new Label();
			this.btnTopLabelDown = new Button();
			this.btnTopLabelRemove = new Button();
			this.btnTopLabelAdd = new Button();
			this.btnTopLabelUp = new Button();
			this.lstTopLabels = new ListBox();
			this.txtTopLabelValue = new TextBox();
			this.lblTopLabelValue = new Label();
			this.cmbTopLabelType = new ComboBox();
			this.lblAngle = new Label();
			this.lblTopLabelType = new Label();
			this.gbxInnerLabels = new GroupBox();
			this.clbInnerLabelFields = new CheckedListBox();
			this.lblInnerLabelFields = new Label();
			this.btnInnerLabelDown = new Button();
			this.btnInnerLabelRemove = new Button();
			this.btnInnerLabelAdd = new Button();
			this.btnInnerLabelUp = new Button();
			this.lstInnerLabels = new ListBox();
			this.txtInnerLabelValue = new TextBox();
			this.lblInnerLabelValue = new Label();
			this.cmbInnerLabelAlignment = new ComboBox();
			this.cmbInnerLabelType = new ComboBox();
			this.lblInnerLabelAlignment = new Label();
			this.lblInnerLabelType = new Label();
			this.txtSubtitle = new TextBox();
			this.lblSubtitle = new Label();
			this.txtTitle = new TextBox();
			this.lblTitle = new Label();
			this.tbpLegend = new TabPage();
			this.chkLegendBorder = new CheckBox();
			this.cmbLegendAlignment = new ComboBox();
			this.cmbLegendPosition = new ComboBox();
			this.lblLegendAlignment = new Label();
			this.lblLegendPosition = new Label();
			this.numLegendColumns = new NumericUpDown();
			this.lblLegendColumns = new Label();
			this.txtLegendLabels = new TextBox();
			this.lblLegendLabels = new Label();
			this.ilLabels = new ImageList(this.components);
			this.btnNext = new Button();
			this.btnPrevious = new Button();
			this.lblStatus = new Label();
			this.btnApply = new Button();
			this.ilVerticalStacked = new ImageList(this.components);
			this.ilHorizontal = new ImageList(this.components);
			this.ilHorizontalStacked = new ImageList(this.components);
			this.btnClose = new Button();
			this.tbcWizard.SuspendLayout();
			this.tbpType.SuspendLayout();
			this.gbxOrientation.SuspendLayout();
			this.tbpData.SuspendLayout();
			this.tbpAxes.SuspendLayout();
			this.gbxYAxis.SuspendLayout();
			this.gbxXAxis.SuspendLayout();
			this.tbpLabels.SuspendLayout();
			this.gbxTopLabels.SuspendLayout();
			((ISupportInitialize)this.trkAngle).BeginInit();
			this.gbxInnerLabels.SuspendLayout();
			this.tbpLegend.SuspendLayout();
			((ISupportInitialize)this.numLegendColumns).BeginInit();
			base.SuspendLayout();
			this.tbcWizard.Controls.Add(this.tbpType);
			this.tbcWizard.Controls.Add(this.tbpData);
			this.tbcWizard.Controls.Add(this.tbpAxes);
			this.tbcWizard.Controls.Add(this.tbpLabels);
			this.tbcWizard.Controls.Add(this.tbpLegend);
			this.tbcWizard.Location = new Point(7, 57);
			this.tbcWizard.Name = Strings.Get(7780);
			this.tbcWizard.SelectedIndex = 0;
			this.tbcWizard.Size = new Size(573, 448);
			this.tbcWizard.TabIndex = 0;
			this.tbcWizard.SelectedIndexChanged += new EventHandler(this.onSelChanged);
			this.tbpType.Controls.Add(this.chkStacked);
			this.tbpType.Controls.Add(this.gbxOrientation);
			this.tbpType.Controls.Add(this.lstType);
			this.tbpType.Location = new Point(4, 22);
			this.tbpType.Name = Strings.Get(7815);
			this.tbpType.Padding = new Padding(3);
			this.tbpType.Size = new Size(565, 422);
			this.tbpType.TabIndex = 0;
			this.tbpType.Text = Strings.Get(7836);
			this.tbpType.UseVisualStyleBackColor = true;
			this.chkStacked.AutoSize = true;
			this.chkStacked.Location = new Point(270, 389);
			this.chkStacked.Name = Strings.Get(7853);
			this.chkStacked.Size = new Size(40, 17);
			this.chkStacked.TabIndex = 4;
			this.chkStacked.Text = Strings.Get(5206);
			this.chkStacked.UseVisualStyleBackColor = true;
			this.chkStacked.CheckedChanged += new EventHandler(this.onStackedChanged);
			this.gbxOrientation.Controls.Add(this.rbnHorizontal);
			this.gbxOrientation.Controls.Add(this.rbnVertical);
			this.gbxOrientation.Location = new Point(17, 370);
			this.gbxOrientation.Name = Strings.Get(7874);
			this.gbxOrientation.Size = new Size(211, 45);
			this.gbxOrientation.TabIndex = 3;
			this.gbxOrientation.TabStop = false;
			this.gbxOrientation.Text = Strings.Get(7893);
			this.rbnHorizontal.AutoSize = true;
			this.rbnHorizontal.Location = new Point(26, 19);
			this.rbnHorizontal.Name = Strings.Get(7916);
			this.rbnHorizontal.Size = new Size(72, 17);
			this.rbnHorizontal.TabIndex = 1;
			this.rbnHorizontal.Text = Strings.Get(7943);
			this.rbnHorizontal.UseVisualStyleBackColor = true;
			this.rbnHorizontal.CheckedChanged += new EventHandler(this.onChngHorz);
			this.rbnVertical.AutoSize = true;
			this.rbnVertical.Checked = true;
			this.rbnVertical.Location = new Point(122, 19);
			this.rbnVertical.Name = Strings.Get(7964);
			this.rbnVertical.Size = new Size(60, 17);
			this.rbnVertical.TabIndex = 2;
			this.rbnVertical.TabStop = true;
			this.rbnVertical.Text = Strings.Get(7987);
			this.rbnVertical.UseVisualStyleBackColor = true;
			this.rbnVertical.CheckedChanged += new EventHandler(this.onChngVert);
			this.lstType.Items.AddRange(new ListViewItem[]
			{
				item1,
				item2,
				item3,
				item4,
				item5
			});
			this.lstType.LargeImageList = this.ilVertical;
			this.lstType.Location = new Point(0, 6);
			this.lstType.MultiSelect = false;
			this.lstType.Name = Strings.Get(8004);
			this.lstType.Size = new Size(559, 348);
			this.lstType.TabIndex = 0;
			this.lstType.UseCompatibleStateImageBehavior = false;
			this.lstType.SelectedIndexChanged += new EventHandler(this.onSelChangeBarType);
			this.ilVertical.ImageStream = (ImageListStreamer)resourceManager.GetObject(Strings.Get(8025));
			this.ilVertical.TransparentColor = Color.Transparent;
			this.ilVertical.Images.SetKeyName(0, Strings.Get(8084));
			this.ilVertical.Images.SetKeyName(1, Strings.Get(8109));
			this.ilVertical.Images.SetKeyName(2, Strings.Get(8134));
			this.ilVertical.Images.SetKeyName(3, Strings.Get(8169));
			this.ilVertical.Images.SetKeyName(4, Strings.Get(8200));
			this.tbpData.Controls.Add(this.clbDataFields);
			this.tbpData.Controls.Add(this.lblDataFields);
			this.tbpData.Controls.Add(this.cmbDataMember);
			this.tbpData.Controls.Add(this.lblDataMember);
			this.tbpData.Controls.Add(this.btnDataRemove);
			this.tbpData.Controls.Add(this.btnDataDown);
			this.tbpData.Controls.Add(this.btnDataAdd);
			this.tbpData.Controls.Add(this.btnDataUp);
			this.tbpData.Controls.Add(this.lstData);
			this.tbpData.Controls.Add(this.cmbDataSource);
			this.tbpData.Controls.Add(this.lblDataSource);
			this.tbpData.Controls.Add(this.txtDataValue);
			this.tbpData.Controls.Add(this.lblDataValue);
			this.tbpData.Location = new Point(4, 22);
			this.tbpData.Name = Strings.Get(8241);
			this.tbpData.Padding = new Padding(3);
			this.tbpData.Size = new Size(565, 422);
			this.tbpData.TabIndex = 1;
			this.tbpData.Text = Strings.Get(461);
			this.tbpData.UseVisualStyleBackColor = true;
			this.clbDataFields.CheckOnClick = true;
			this.clbDataFields.FormattingEnabled = true;
			this.clbDataFields.Location = new Point(11, 314);
			this.clbDataFields.Name = Strings.Get(5731);
			this.clbDataFields.Size = new Size(120, 79);
			this.clbDataFields.TabIndex = 14;
			this.lblDataFields.AutoSize = true;
			this.lblDataFields.Location = new Point(10, 298);
			this.lblDataFields.Name = Strings.Get(8256);
			this.lblDataFields.Size = new Size(63, 13);
			this.lblDataFields.TabIndex = 12;
			this.lblDataFields.Text = Strings.Get(8285);
			this.cmbDataMember.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbDataMember.FormattingEnabled = true;
			this.cmbDataMember.Location = new Point(13, 259);
			this.cmbDataMember.Name = Strings.Get(8310);
			this.cmbDataMember.Size = new Size(121, 21);
			this.cmbDataMember.TabIndex = 11;
			this.cmbDataMember.SelectedIndexChanged += new EventHandler(this.onChangeDataMember);
			this.lblDataMember.AutoSize = true;
			this.lblDataMember.Location = new Point(8, 243);
			this.lblDataMember.Name = Strings.Get(8339);
			this.lblDataMember.Size = new Size(74, 13);
			this.lblDataMember.TabIndex = 10;
			this.lblDataMember.Text = Strings.Get(8366);
			this.btnDataRemove.BackgroundImage = Properties.Resources.remove;
			this.btnDataRemove.BackgroundImageLayout = ImageLayout.Center;
			this.btnDataRemove.FlatStyle = FlatStyle.Flat;
			this.btnDataRemove.Location = new Point(175, 139);
			this.btnDataRemove.Name = Strings.Get(8391);
			this.btnDataRemove.Size = new Size(20, 20);
			this.btnDataRemove.TabIndex = 9;
			this.btnDataRemove.UseVisualStyleBackColor = true;
			this.btnDataRemove.Click += new EventHandler(this.onRemoveValue);
			this.btnDataDown.BackgroundImage = Properties.Resources.down;
			this.btnDataDown.BackgroundImageLayout = ImageLayout.Center;
			this.btnDataDown.FlatStyle = FlatStyle.Flat;
			this.btnDataDown.Location = new Point(176, 162);
			this.btnDataDown.Name = Strings.Get(8420);
			this.btnDataDown.Size = new Size(20, 20);
			this.btnDataDown.TabIndex = 8;
			this.btnDataDown.UseVisualStyleBackColor = true;
			this.btnDataDown.Click += new EventHandler(this.onDownValue);
			this.btnDataAdd.BackgroundImage = Properties.Resources.add;
			this.btnDataAdd.BackgroundImageLayout = ImageLayout.Center;
			this.btnDataAdd.FlatStyle = FlatStyle.Flat;
			this.btnDataAdd.Location = new Point(176, 116);
			this.btnDataAdd.Name = Strings.Get(8445);
			this.btnDataAdd.Size = new Size(20, 20);
			this.btnDataAdd.TabIndex = 7;
			this.btnDataAdd.UseVisualStyleBackColor = true;
			this.btnDataAdd.Click += new EventHandler(this.onAddValue);
			this.btnDataUp.BackgroundImage = Properties.Resources.up;
			this.btnDataUp.BackgroundImageLayout = ImageLayout.Center;
			this.btnDataUp.FlatStyle = FlatStyle.Flat;
			this.btnDataUp.Location = new Point(176, 93);
			this.btnDataUp.Name = Strings.Get(8468);
			this.btnDataUp.Size = new Size(20, 20);
			this.btnDataUp.TabIndex = 6;
			this.btnDataUp.UseVisualStyleBackColor = true;
			this.btnDataUp.Click += new EventHandler(this.onUpValue);
			this.lstData.FormattingEnabled = true;
			this.lstData.Location = new Point(11, 82);
			this.lstData.Name = Strings.Get(5785);
			this.lstData.Size = new Size(159, 108);
			this.lstData.TabIndex = 5;
			this.lstData.SelectedIndexChanged += new EventHandler(this.onSelDataValue);
			this.cmbDataSource.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbDataSource.FormattingEnabled = true;
			this.cmbDataSource.Items.AddRange(new object[]
			{
				Strings.Get(8489)
			});
			this.cmbDataSource.Location = new Point(11, 210);
			this.cmbDataSource.Name = Strings.Get(8496);
			this.cmbDataSource.Size = new Size(121, 21);
			this.cmbDataSource.TabIndex = 4;
			this.cmbDataSource.SelectedIndexChanged += new EventHandler(this.onChngIndex);
			this.lblDataSource.AutoSize = true;
			this.lblDataSource.Location = new Point(8, 194);
			this.lblDataSource.Name = Strings.Get(8515);
			this.lblDataSource.Size = new Size(129, 13);
			this.lblDataSource.TabIndex = 3;
			this.lblDataSource.Text = Strings.Get(8548);
			this.txtDataValue.Location = new Point(11, 56);
			this.txtDataValue.Name = Strings.Get(665);
			this.txtDataValue.Size = new Size(159, 20);
			this.txtDataValue.TabIndex = 1;
			this.txtDataValue.KeyDown += new KeyEventHandler(this.onDataKeyDown);
			this.lblDataValue.AutoSize = true;
			this.lblDataValue.Location = new Point(8, 29);
			this.lblDataValue.Name = Strings.Get(8597);
			this.lblDataValue.Size = new Size(105, 13);
			this.lblDataValue.TabIndex = 0;
			this.lblDataValue.Text = Strings.Get(8628);
			this.tbpAxes.Controls.Add(this.gbxYAxis);
			this.tbpAxes.Controls.Add(this.gbxXAxis);
			this.tbpAxes.Location = new Point(4, 22);
			this.tbpAxes.Name = Strings.Get(8669);
			this.tbpAxes.Padding = new Padding(3);
			this.tbpAxes.Size = new Size(565, 422);
			this.tbpAxes.TabIndex = 2;
			this.tbpAxes.Text = Strings.Get(8684);
			this.tbpAxes.UseVisualStyleBackColor = true;
			this.gbxYAxis.Controls.Add(this.clbYLabelFields);
			this.gbxYAxis.Controls.Add(this.btnYLabelRemove);
			this.gbxYAxis.Controls.Add(this.btnYLabelAdd);
			this.gbxYAxis.Controls.Add(this.btnYLabelDown);
			this.gbxYAxis.Controls.Add(this.btnYLabelUp);
			this.gbxYAxis.Controls.Add(this.lblYLabelFields);
			this.gbxYAxis.Controls.Add(this.lblYLabelValue);
			this.gbxYAxis.Controls.Add(this.txtYLabelValue);
			this.gbxYAxis.Controls.Add(this.lstYLabels);
			this.gbxYAxis.Controls.Add(this.txtYDelta);
			this.gbxYAxis.Controls.Add(this.lblYDelta);
			this.gbxYAxis.Controls.Add(this.txtYMax);
			this.gbxYAxis.Controls.Add(this.lblYMax);
			this.gbxYAxis.Controls.Add(this.txtYMin);
			this.gbxYAxis.Controls.Add(this.lblYMin);
			this.gbxYAxis.Controls.Add(this.cmbYLabelType);
			this.gbxYAxis.Controls.Add(this.lblYLabelType);
			this.gbxYAxis.Controls.Add(this.lblYTitle);
			this.gbxYAxis.Controls.Add(this.txtYTitle);
			this.gbxYAxis.Location = new Point(287, 18);
			this.gbxYAxis.Name = Strings.Get(8693);
			this.gbxYAxis.Size = new Size(254, 398);
			this.gbxYAxis.TabIndex = 21;
			this.gbxYAxis.TabStop = false;
			this.gbxYAxis.Text = Strings.Get(8710);
			this.clbYLabelFields.CheckOnClick = true;
			this.clbYLabelFields.Enabled = false;
			this.clbYLabelFields.FormattingEnabled = true;
			this.clbYLabelFields.Location = new Point(13, 318);
			this.clbYLabelFields.Name = Strings.Get(8723);
			this.clbYLabelFields.Size = new Size(142, 64);
			this.clbYLabelFields.TabIndex = 20;
			this.btnYLabelRemove.BackgroundImage = Properties.Resources.remove;
			this.btnYLabelRemove.BackgroundImageLayout = ImageLayout.Center;
			this.btnYLabelRemove.Enabled = false;
			this.btnYLabelRemove.FlatStyle = FlatStyle.Flat;
			this.btnYLabelRemove.Location = new Point(214, 244);
			this.btnYLabelRemove.Name = Strings.Get(8758);
			this.btnYLabelRemove.Size = new Size(20, 20);
			this.btnYLabelRemove.TabIndex = 18;
			this.btnYLabelRemove.UseVisualStyleBackColor = true;
			this.btnYLabelRemove.Click += new EventHandler(this.onYLabelRemove);
			this.btnYLabelAdd.BackgroundImage = Properties.Resources.add;
			this.btnYLabelAdd.BackgroundImageLayout = ImageLayout.Center;
			this.btnYLabelAdd.Enabled = false;
			this.btnYLabelAdd.FlatStyle = FlatStyle.Flat;
			this.btnYLabelAdd.Location = new Point(214, 221);
			this.btnYLabelAdd.Name = Strings.Get(8799);
			this.btnYLabelAdd.Size = new Size(20, 20);
			this.btnYLabelAdd.TabIndex = 17;
			this.btnYLabelAdd.UseVisualStyleBackColor = true;
			this.btnYLabelAdd.Click += new EventHandler(this.onYLabelAdd);
			this.btnYLabelDown.BackgroundImage = Properties.Resources.down;
			this.btnYLabelDown.BackgroundImageLayout = ImageLayout.Center;
			this.btnYLabelDown.Enabled = false;
			this.btnYLabelDown.FlatStyle = FlatStyle.Flat;
			this.btnYLabelDown.Location = new Point(213, 267);
			this.btnYLabelDown.Name = Strings.Get(8834);
			this.btnYLabelDown.Size = new Size(20, 20);
			this.btnYLabelDown.TabIndex = 16;
			this.btnYLabelDown.UseVisualStyleBackColor = true;
			this.btnYLabelDown.Click += new EventHandler(this.onYLabelDown);
			this.btnYLabelUp.BackgroundImage = Properties.Resources.up;
			this.btnYLabelUp.BackgroundImageLayout = ImageLayout.Center;
			this.btnYLabelUp.Enabled = false;
			this.btnYLabelUp.FlatStyle = FlatStyle.Flat;
			this.btnYLabelUp.Location = new Point(214, 198);
			this.btnYLabelUp.Name = Strings.Get(8871);
			this.btnYLabelUp.Size = new Size(20, 20);
			this.btnYLabelUp.TabIndex = 15;
			this.btnYLabelUp.UseVisualStyleBackColor = true;
			this.btnYLabelUp.Click += new EventHandler(this.onYLabelUp);
			this.lblYLabelFields.AutoSize = true;
			this.lblYLabelFields.Enabled = false;
			this.lblYLabelFields.Location = new Point(10, 302);
			this.lblYLabelFields.Name = Strings.Get(8904);
			this.lblYLabelFields.Size = new Size(180, 13);
			this.lblYLabelFields.TabIndex = 13;
			this.lblYLabelFields.Text = Strings.Get(8931);
			this.lblYLabelValue.AutoSize = true;
			this.lblYLabelValue.Enabled = false;
			this.lblYLabelValue.Location = new Point(8, 158);
			this.lblYLabelValue.Name = Strings.Get(9002);
			this.lblYLabelValue.Size = new Size(224, 13);
			this.lblYLabelValue.TabIndex = 12;
			this.lblYLabelValue.Text = Strings.Get(9031);
			this.txtYLabelValue.Enabled = false;
			this.txtYLabelValue.Location = new Point(11, 178);
			this.txtYLabelValue.Name = Strings.Get(9120);
			this.txtYLabelValue.Size = new Size(196, 20);
			this.txtYLabelValue.TabIndex = 11;
			this.txtYLabelValue.Text = Strings.Get(9141);
			this.txtYLabelValue.KeyDown += new KeyEventHandler(this.onYLabelKeyDown);
			this.lstYLabels.Enabled = false;
			this.lstYLabels.FormattingEnabled = true;
			this.lstYLabels.Location = new Point(11, 198);
			this.lstYLabels.Name = Strings.Get(9192);
			this.lstYLabels.Size = new Size(196, 95);
			this.lstYLabels.TabIndex = 10;
			this.lstYLabels.SelectedIndexChanged += new EventHandler(this.onSelYLabel);
			this.txtYDelta.Enabled = false;
			this.txtYDelta.Location = new Point(75, 125);
			this.txtYDelta.Name = Strings.Get(9213);
			this.txtYDelta.Size = new Size(49, 20);
			this.txtYDelta.TabIndex = 9;
			this.txtYDelta.Text = Strings.Get(9238);
			this.lblYDelta.AutoSize = true;
			this.lblYDelta.Enabled = false;
			this.lblYDelta.Location = new Point(7, 128);
			this.lblYDelta.Name = Strings.Get(9245);
			this.lblYDelta.Size = new Size(45, 13);
			this.lblYDelta.TabIndex = 8;
			this.lblYDelta.Text = Strings.Get(6312);
			this.txtYMax.Enabled = false;
			this.txtYMax.Location = new Point(199, 92);
			this.txtYMax.Name = Strings.Get(9276);
			this.txtYMax.Size = new Size(49, 20);
			this.txtYMax.TabIndex = 7;
			this.txtYMax.Text = Strings.Get(9238);
			this.lblYMax.AutoSize = true;
			this.lblYMax.Enabled = false;
			this.lblYMax.Location = new Point(131, 96);
			this.lblYMax.Name = Strings.Get(9301);
			this.lblYMax.Size = new Size(59, 13);
			this.lblYMax.TabIndex = 6;
			this.lblYMax.Text = Strings.Get(9332);
			this.txtYMin.Enabled = false;
			this.txtYMin.Location = new Point(73, 91);
			this.txtYMin.Name = Strings.Get(9353);
			this.txtYMin.Size = new Size(49, 20);
			this.txtYMin.TabIndex = 5;
			this.txtYMin.Text = Strings.Get(9238);
			this.lblYMin.AutoSize = true;
			this.lblYMin.Enabled = false;
			this.lblYMin.Location = new Point(5, 95);
			this.lblYMin.Name = Strings.Get(9378);
			this.lblYMin.Size = new Size(57, 13);
			this.lblYMin.TabIndex = 4;
			this.lblYMin.Text = Strings.Get(6424);
			this.cmbYLabelType.FormattingEnabled = true;
			this.cmbYLabelType.Items.AddRange(new object[]
			{
				Strings.Get(6520),
				Strings.Get(9409),
				Strings.Get(9428),
				Strings.Get(1216)
			});
			this.cmbYLabelType.Location = new Point(75, 50);
			this.cmbYLabelType.Name = Strings.Get(9453);
			this.cmbYLabelType.Size = new Size(129, 21);
			this.cmbYLabelType.TabIndex = 3;
			this.cmbYLabelType.SelectedIndexChanged += new EventHandler(this.onChngYAxis);
			this.lblYLabelType.AutoSize = true;
			this.lblYLabelType.Location = new Point(5, 54);
			this.lblYLabelType.Name = Strings.Get(6582);
			this.lblYLabelType.Size = new Size(64, 13);
			this.lblYLabelType.TabIndex = 2;
			this.lblYLabelType.Text = Strings.Get(9482);
			this.lblYTitle.AutoSize = true;
			this.lblYTitle.Location = new Point(5, 24);
			this.lblYTitle.Name = Strings.Get(6478);
			this.lblYTitle.Size = new Size(30, 13);
			this.lblYTitle.TabIndex = 1;
			this.lblYTitle.Text = Strings.Get(2309);
			this.txtYTitle.Location = new Point(41, 21);
			this.txtYTitle.Name = Strings.Get(9507);
			this.txtYTitle.Size = new Size(163, 20);
			this.txtYTitle.TabIndex = 0;
			this.gbxXAxis.Controls.Add(this.clbXLabelFields);
			this.gbxXAxis.Controls.Add(this.btnXLabelRemove);
			this.gbxXAxis.Controls.Add(this.btnXLabelAdd);
			this.gbxXAxis.Controls.Add(this.btnXLabelDown);
			this.gbxXAxis.Controls.Add(this.btnXLabelUp);
			this.gbxXAxis.Controls.Add(this.lblXLabelFields);
			this.gbxXAxis.Controls.Add(this.lblXLabelValue);
			this.gbxXAxis.Controls.Add(this.txtXLabelValue);
			this.gbxXAxis.Controls.Add(this.lstXLabels);
			this.gbxXAxis.Controls.Add(this.txtXDelta);
			this.gbxXAxis.Controls.Add(this.lblXDelta);
			this.gbxXAxis.Controls.Add(this.txtXMax);
			this.gbxXAxis.Controls.Add(this.lblXMax);
			this.gbxXAxis.Controls.Add(this.txtXMin);
			this.gbxXAxis.Controls.Add(this.lblXMin);
			this.gbxXAxis.Controls.Add(this.cmbXLabelType);
			this.gbxXAxis.Controls.Add(this.lblXLabelType);
			this.gbxXAxis.Controls.Add(this.lblXTitle);
			this.gbxXAxis.Controls.Add(this.txtXTitle);
			this.gbxXAxis.Location = new Point(8, 18);
			this.gbxXAxis.Name = Strings.Get(9526);
			this.gbxXAxis.Size = new Size(254, 398);
			this.gbxXAxis.TabIndex = 20;
			this.gbxXAxis.TabStop = false;
			this.gbxXAxis.Text = Strings.Get(9543);
			this.clbXLabelFields.CheckOnClick = true;
			this.clbXLabelFields.Enabled = false;
			this.clbXLabelFields.FormattingEnabled = true;
			this.clbXLabelFields.Location = new Point(13, 318);
			this.clbXLabelFields.Name = Strings.Get(9556);
			this.clbXLabelFields.Size = new Size(142, 64);
			this.clbXLabelFields.TabIndex = 19;
			this.btnXLabelRemove.BackgroundImage = Properties.Resources.remove;
			this.btnXLabelRemove.BackgroundImageLayout = ImageLayout.Center;
			this.btnXLabelRemove.Enabled = false;
			this.btnXLabelRemove.FlatStyle = FlatStyle.Flat;
			this.btnXLabelRemove.Location = new Point(211, 244);
			this.btnXLabelRemove.Name = Strings.Get(9591);
			this.btnXLabelRemove.Size = new Size(20, 20);
			this.btnXLabelRemove.TabIndex = 18;
			this.btnXLabelRemove.UseVisualStyleBackColor = true;
			this.btnXLabelRemove.Click += new EventHandler(this.onXLabelRemove);
			this.btnXLabelAdd.BackgroundImage = Properties.Resources.add;
			this.btnXLabelAdd.BackgroundImageLayout = ImageLayout.Center;
			this.btnXLabelAdd.Enabled = false;
			this.btnXLabelAdd.FlatStyle = FlatStyle.Flat;
			this.btnXLabelAdd.Location = new Point(211, 221);
			this.btnXLabelAdd.Name = Strings.Get(9632);
			this.btnXLabelAdd.Size = new Size(20, 20);
			this.btnXLabelAdd.TabIndex = 17;
			this.btnXLabelAdd.UseVisualStyleBackColor = true;
			this.btnXLabelAdd.Click += new EventHandler(this.onXLabelAdd);
			this.btnXLabelDown.BackgroundImage = Properties.Resources.down;
			this.btnXLabelDown.BackgroundImageLayout = ImageLayout.Center;
			this.btnXLabelDown.Enabled = false;
			this.btnXLabelDown.FlatStyle = FlatStyle.Flat;
			this.btnXLabelDown.Location = new Point(210, 267);
			this.btnXLabelDown.Name = Strings.Get(9667);
			this.btnXLabelDown.Size = new Size(20, 20);
			this.btnXLabelDown.TabIndex = 16;
			this.btnXLabelDown.UseVisualStyleBackColor = true;
			this.btnXLabelDown.Click += new EventHandler(this.onXLabelDown);
			this.btnXLabelUp.BackgroundImage = Properties.Resources.up;
			this.btnXLabelUp.BackgroundImageLayout = ImageLayout.Center;
			this.btnXLabelUp.Enabled = false;
			this.btnXLabelUp.FlatStyle = FlatStyle.Flat;
			this.btnXLabelUp.Location = new Point(211, 198);
			this.btnXLabelUp.Name = Strings.Get(9704);
			this.btnXLabelUp.Size = new Size(20, 20);
			this.btnXLabelUp.TabIndex = 15;
			this.btnXLabelUp.UseVisualStyleBackColor = true;
			this.btnXLabelUp.Click += new EventHandler(this.onXLabelUp);
			this.lblXLabelFields.AutoSize = true;
			this.lblXLabelFields.Enabled = false;
			this.lblXLabelFields.Location = new Point(10, 302);
			this.lblXLabelFields.Name = Strings.Get(9737);
			this.lblXLabelFields.Size = new Size(180, 13);
			this.lblXLabelFields.TabIndex = 13;
			this.lblXLabelFields.Text = Strings.Get(8931);
			this.lblXLabelValue.AutoSize = true;
			this.lblXLabelValue.Enabled = false;
			this.lblXLabelValue.Location = new Point(5, 158);
			this.lblXLabelValue.Name = Strings.Get(9764);
			this.lblXLabelValue.Size = new Size(224, 13);
			this.lblXLabelValue.TabIndex = 12;
			this.lblXLabelValue.Text = Strings.Get(9031);
			this.txtXLabelValue.Enabled = false;
			this.txtXLabelValue.Location = new Point(8, 178);
			this.txtXLabelValue.Name = Strings.Get(9793);
			this.txtXLabelValue.Size = new Size(196, 20);
			this.txtXLabelValue.TabIndex = 11;
			this.txtXLabelValue.Text = Strings.Get(9141);
			this.txtXLabelValue.KeyDown += new KeyEventHandler(this.onXLabelKeyDown);
			this.lstXLabels.Enabled = false;
			this.lstXLabels.FormattingEnabled = true;
			this.lstXLabels.Location = new Point(8, 198);
			this.lstXLabels.Name = Strings.Get(9814);
			this.lstXLabels.Size = new Size(196, 95);
			this.lstXLabels.TabIndex = 10;
			this.lstXLabels.SelectedIndexChanged += new EventHandler(this.onSelXLabel);
			this.txtXDelta.Enabled = false;
			this.txtXDelta.Location = new Point(73, 122);
			this.txtXDelta.Name = Strings.Get(6274);
			this.txtXDelta.Size = new Size(49, 20);
			this.txtXDelta.TabIndex = 9;
			this.txtXDelta.Text = Strings.Get(9238);
			this.lblXDelta.AutoSize = true;
			this.lblXDelta.Enabled = false;
			this.lblXDelta.Location = new Point(5, 125);
			this.lblXDelta.Name = Strings.Get(9835);
			this.lblXDelta.Size = new Size(45, 13);
			this.lblXDelta.TabIndex = 8;
			this.lblXDelta.Text = Strings.Get(6312);
			this.txtXMax.Enabled = false;
			this.txtXMax.Location = new Point(199, 92);
			this.txtXMax.Name = Strings.Get(9864);
			this.txtXMax.Size = new Size(49, 20);
			this.txtXMax.TabIndex = 7;
			this.txtXMax.Text = Strings.Get(9238);
			this.lblXMax.AutoSize = true;
			this.lblXMax.Enabled = false;
			this.lblXMax.Location = new Point(131, 96);
			this.lblXMax.Name = Strings.Get(9889);
			this.lblXMax.Size = new Size(59, 13);
			this.lblXMax.TabIndex = 6;
			this.lblXMax.Text = Strings.Get(9332);
			this.txtXMin.Enabled = false;
			this.txtXMin.Location = new Point(73, 91);
			this.txtXMin.Name = Strings.Get(9920);
			this.txtXMin.Size = new Size(49, 20);
			this.txtXMin.TabIndex = 5;
			this.txtXMin.Text = Strings.Get(9238);
			this.lblXMin.AutoSize = true;
			this.lblXMin.Enabled = false;
			this.lblXMin.Location = new Point(5, 95);
			this.lblXMin.Name = Strings.Get(9945);
			this.lblXMin.Size = new Size(57, 13);
			this.lblXMin.TabIndex = 4;
			this.lblXMin.Text = Strings.Get(6424);
			this.cmbXLabelType.FormattingEnabled = true;
			this.cmbXLabelType.Items.AddRange(new object[]
			{
				Strings.Get(6520),
				Strings.Get(9409),
				Strings.Get(9428),
				Strings.Get(1216)
			});
			this.cmbXLabelType.Location = new Point(75, 50);
			this.cmbXLabelType.Name = Strings.Get(9980);
			this.cmbXLabelType.Size = new Size(129, 21);
			this.cmbXLabelType.TabIndex = 3;
			this.cmbXLabelType.SelectedIndexChanged += new EventHandler(this.onChngXType);
			this.lblXLabelType.AutoSize = true;
			this.lblXLabelType.Location = new Point(5, 54);
			this.lblXLabelType.Name = Strings.Get(10009);
			this.lblXLabelType.Size = new Size(64, 13);
			this.lblXLabelType.TabIndex = 2;
			this.lblXLabelType.Text = Strings.Get(9482);
			this.lblXTitle.AutoSize = true;
			this.lblXTitle.Location = new Point(5, 24);
			this.lblXTitle.Name = Strings.Get(10044);
			this.lblXTitle.Size = new Size(30, 13);
			this.lblXTitle.TabIndex = 1;
			this.lblXTitle.Text = Strings.Get(2309);
			this.txtXTitle.Location = new Point(41, 21);
			this.txtXTitle.Name = Strings.Get(10065);
			this.txtXTitle.Size = new Size(163, 20);
			this.txtXTitle.TabIndex = 0;
			this.tbpLabels.Controls.Add(this.gbxTopLabels);
			this.tbpLabels.Controls.Add(this.gbxInnerLabels);
			this.tbpLabels.Controls.Add(this.txtSubtitle);
			this.tbpLabels.Controls.Add(this.lblSubtitle);
			this.tbpLabels.Controls.Add(this.txtTitle);
			this.tbpLabels.Controls.Add(this.lblTitle);
			this.tbpLabels.Location = new Point(4, 22);
			this.tbpLabels.Name = Strings.Get(10084);
			this.tbpLabels.Padding = new Padding(3);
			this.tbpLabels.Size = new Size(565, 422);
			this.tbpLabels.TabIndex = 3;
			this.tbpLabels.Text = Strings.Get(880);
			this.tbpLabels.UseVisualStyleBackColor = true;
			this.gbxTopLabels.Controls.Add(this.clbTopLabelFields);
			this.gbxTopLabels.Controls.Add(this.lblAngleMax);
			this.gbxTopLabels.Controls.Add(this.lblAngleMin);
			this.gbxTopLabels.Controls.Add(this.trkAngle);
			this.gbxTopLabels.Controls.Add(this.lblTopLabelFields);
			this.gbxTopLabels.Controls.Add(this.btnTopLabelDown);
			this.gbxTopLabels.Controls.Add(this.btnTopLabelRemove);
			this.gbxTopLabels.Controls.Add(this.btnTopLabelAdd);
			this.gbxTopLabels.Controls.Add(this.btnTopLabelUp);
			this.gbxTopLabels.Controls.Add(this.lstTopLabels);
			this.gbxTopLabels.Controls.Add(this.txtTopLabelValue);
			this.gbxTopLabels.Controls.Add(this.lblTopLabelValue);
			this.gbxTopLabels.Controls.Add(this.cmbTopLabelType);
			this.gbxTopLabels.Controls.Add(this.lblAngle);
			this.gbxTopLabels.Controls.Add(this.lblTopLabelType);
			this.gbxTopLabels.Location = new Point(289, 57);
			this.gbxTopLabels.Name = Strings.Get(5689);
			this.gbxTopLabels.Size = new Size(255, 360);
			this.gbxTopLabels.TabIndex = 5;
			this.gbxTopLabels.TabStop = false;
			this.gbxTopLabels.Text = Strings.Get(10103);
			this.clbTopLabelFields.CheckOnClick = true;
			this.clbTopLabelFields.FormattingEnabled = true;
			this.clbTopLabelFields.Location = new Point(15, 283);
			this.clbTopLabelFields.Name = Strings.Get(10124);
			this.clbTopLabelFields.Size = new Size(158, 64);
			this.clbTopLabelFields.TabIndex = 20;
			this.lblAngleMax.AutoSize = true;
			this.lblAngleMax.Enabled = false;
			this.lblAngleMax.Location = new Point(190, 83);
			this.lblAngleMax.Name = Strings.Get(10163);
			this.lblAngleMax.Size = new Size(19, 13);
			this.lblAngleMax.TabIndex = 13;
			this.lblAngleMax.Text = Strings.Get(10176);
			this.lblAngleMin.AutoSize = true;
			this.lblAngleMin.Enabled = false;
			this.lblAngleMin.Location = new Point(90, 83);
			this.lblAngleMin.Name = Strings.Get(10181);
			this.lblAngleMin.Size = new Size(13, 13);
			this.lblAngleMin.TabIndex = 12;
			this.lblAngleMin.Text = Strings.Get(10206);
			this.trkAngle.BackColor = SystemColors.Control;
			this.trkAngle.Enabled = false;
			this.trkAngle.Location = new Point(86, 60);
			this.trkAngle.Maximum = 90;
			this.trkAngle.Name = Strings.Get(10209);
			this.trkAngle.Size = new Size(123, 45);
			this.trkAngle.TabIndex = 11;
			this.trkAngle.Scroll += new EventHandler(this.trkAngleScroll);
			this.lblTopLabelFields.AutoSize = true;
			this.lblTopLabelFields.Enabled = false;
			this.lblTopLabelFields.Location = new Point(11, 267);
			this.lblTopLabelFields.Name = Strings.Get(10244);
			this.lblTopLabelFields.Size = new Size(162, 13);
			this.lblTopLabelFields.TabIndex = 5;
			this.lblTopLabelFields.Text = Strings.Get(1019);
			this.btnTopLabelDown.BackgroundImage = Properties.Resources.down;
			this.btnTopLabelDown.BackgroundImageLayout = ImageLayout.Center;
			this.btnTopLabelDown.Enabled = false;
			this.btnTopLabelDown.FlatStyle = FlatStyle.Flat;
			this.btnTopLabelDown.Location = new Point(180, 216);
			this.btnTopLabelDown.Name = Strings.Get(10271);
			this.btnTopLabelDown.Size = new Size(20, 20);
			this.btnTopLabelDown.TabIndex = 10;
			this.btnTopLabelDown.UseVisualStyleBackColor = true;
			this.btnTopLabelDown.Click += new EventHandler(this.onTopLabelDown);
			this.btnTopLabelRemove.BackgroundImage = Properties.Resources.remove;
			this.btnTopLabelRemove.BackgroundImageLayout = ImageLayout.Center;
			this.btnTopLabelRemove.Enabled = false;
			this.btnTopLabelRemove.FlatStyle = FlatStyle.Flat;
			this.btnTopLabelRemove.Location = new Point(180, 193);
			this.btnTopLabelRemove.Name = Strings.Get(10302);
			this.btnTopLabelRemove.Size = new Size(20, 20);
			this.btnTopLabelRemove.TabIndex = 9;
			this.btnTopLabelRemove.UseVisualStyleBackColor = true;
			this.btnTopLabelRemove.Click += new EventHandler(this.onTopLabelRemove);
			this.btnTopLabelAdd.BackgroundImage = Properties.Resources.add;
			this.btnTopLabelAdd.BackgroundImageLayout = ImageLayout.Center;
			this.btnTopLabelAdd.Enabled = false;
			this.btnTopLabelAdd.FlatStyle = FlatStyle.Flat;
			this.btnTopLabelAdd.Location = new Point(180, 170);
			this.btnTopLabelAdd.Name = Strings.Get(10337);
			this.btnTopLabelAdd.Size = new Size(20, 20);
			this.btnTopLabelAdd.TabIndex = 8;
			this.btnTopLabelAdd.UseVisualStyleBackColor = true;
			this.btnTopLabelAdd.Click += new EventHandler(this.onTopLabelAdd);
			this.btnTopLabelUp.BackgroundImage = Properties.Resources.up;
			this.btnTopLabelUp.BackgroundImageLayout = ImageLayout.Center;
			this.btnTopLabelUp.Enabled = false;
			this.btnTopLabelUp.FlatStyle = FlatStyle.Flat;
			this.btnTopLabelUp.Location = new Point(180, 147);
			this.btnTopLabelUp.Name = Strings.Get(10366);
			this.btnTopLabelUp.Size = new Size(20, 20);
			this.btnTopLabelUp.TabIndex = 7;
			this.btnTopLabelUp.UseVisualStyleBackColor = true;
			this.btnTopLabelUp.Click += new EventHandler(this.onTopLabelUp);
			this.lstTopLabels.Enabled = false;
			this.lstTopLabels.FormattingEnabled = true;
			this.lstTopLabels.Location = new Point(15, 147);
			this.lstTopLabels.Name = Strings.Get(10393);
			this.lstTopLabels.Size = new Size(158, 95);
			this.lstTopLabels.TabIndex = 6;
			this.lstTopLabels.SelectedIndexChanged += new EventHandler(this.onTopLabelSelChanged);
			this.txtTopLabelValue.Enabled = false;
			this.txtTopLabelValue.Location = new Point(14, 127);
			this.txtTopLabelValue.Name = Strings.Get(10418);
			this.txtTopLabelValue.Size = new Size(159, 20);
			this.txtTopLabelValue.TabIndex = 5;
			this.txtTopLabelValue.KeyDown += new KeyEventHandler(this.onTopLabelKeyDown);
			this.lblTopLabelValue.AutoSize = true;
			this.lblTopLabelValue.Enabled = false;
			this.lblTopLabelValue.Location = new Point(11, 111);
			this.lblTopLabelValue.Name = Strings.Get(10443);
			this.lblTopLabelValue.Size = new Size(100, 13);
			this.lblTopLabelValue.TabIndex = 4;
			this.lblTopLabelValue.Text = Strings.Get(10472);
			this.cmbTopLabelType.FormattingEnabled = true;
			this.cmbTopLabelType.Items.AddRange(new object[]
			{
				Strings.Get(10513),
				Strings.Get(461),
				Strings.Get(1216),
				Strings.Get(1227)
			});
			this.cmbTopLabelType.Location = new Point(71, 33);
			this.cmbTopLabelType.Name = Strings.Get(10526);
			this.cmbTopLabelType.Size = new Size(129, 21);
			this.cmbTopLabelType.TabIndex = 2;
			this.cmbTopLabelType.SelectedIndexChanged += new EventHandler(this.onChngTopLabel);
			this.lblAngle.AutoSize = true;
			this.lblAngle.Enabled = false;
			this.lblAngle.Location = new Point(11, 63);
			this.lblAngle.Name = Strings.Get(10555);
			this.lblAngle.Size = new Size(79, 13);
			this.lblAngle.TabIndex = 1;
			this.lblAngle.Text = Strings.Get(10582);
			this.lblTopLabelType.AutoSize = true;
			this.lblTopLabelType.Location = new Point(11, 36);
			this.lblTopLabelType.Name = Strings.Get(10613);
			this.lblTopLabelType.Size = new Size(34, 13);
			this.lblTopLabelType.TabIndex = 0;
			this.lblTopLabelType.Text = Strings.Get(10646);
			this.gbxInnerLabels.Controls.Add(this.clbInnerLabelFields);
			this.gbxInnerLabels.Controls.Add(this.lblInnerLabelFields);
			this.gbxInnerLabels.Controls.Add(this.btnInnerLabelDown);
			this.gbxInnerLabels.Controls.Add(this.btnInnerLabelRemove);
			this.gbxInnerLabels.Controls.Add(this.btnInnerLabelAdd);
			this.gbxInnerLabels.Controls.Add(this.btnInnerLabelUp);
			this.gbxInnerLabels.Controls.Add(this.lstInnerLabels);
			this.gbxInnerLabels.Controls.Add(this.txtInnerLabelValue);
			this.gbxInnerLabels.Controls.Add(this.lblInnerLabelValue);
			this.gbxInnerLabels.Controls.Add(this.cmbInnerLabelAlignment);
			this.gbxInnerLabels.Controls.Add(this.cmbInnerLabelType);
			this.gbxInnerLabels.Controls.Add(this.lblInnerLabelAlignment);
			this.gbxInnerLabels.Controls.Add(this.lblInnerLabelType);
			this.gbxInnerLabels.Location = new Point(11, 56);
			this.gbxInnerLabels.Name = Strings.Get(10657);
			this.gbxInnerLabels.Size = new Size(255, 360);
			this.gbxInnerLabels.TabIndex = 4;
			this.gbxInnerLabels.TabStop = false;
			this.gbxInnerLabels.Text = Strings.Get(10686);
			this.clbInnerLabelFields.CheckOnClick = true;
			this.clbInnerLabelFields.Enabled = false;
			this.clbInnerLabelFields.FormattingEnabled = true;
			this.clbInnerLabelFields.Location = new Point(14, 283);
			this.clbInnerLabelFields.Name = Strings.Get(10711);
			this.clbInnerLabelFields.Size = new Size(152, 64);
			this.clbInnerLabelFields.TabIndex = 20;
			this.lblInnerLabelFields.AutoSize = true;
			this.lblInnerLabelFields.Enabled = false;
			this.lblInnerLabelFields.Location = new Point(11, 267);
			this.lblInnerLabelFields.Name = Strings.Get(10754);
			this.lblInnerLabelFields.Size = new Size(162, 13);
			this.lblInnerLabelFields.TabIndex = 5;
			this.lblInnerLabelFields.Text = Strings.Get(1019);
			this.btnInnerLabelDown.BackgroundImage = Properties.Resources.down;
			this.btnInnerLabelDown.BackgroundImageLayout = ImageLayout.Center;
			this.btnInnerLabelDown.Enabled = false;
			this.btnInnerLabelDown.FlatStyle = FlatStyle.Flat;
			this.btnInnerLabelDown.Location = new Point(173, 216);
			this.btnInnerLabelDown.Name = Strings.Get(10781);
			this.btnInnerLabelDown.Size = new Size(20, 20);
			this.btnInnerLabelDown.TabIndex = 10;
			this.btnInnerLabelDown.UseVisualStyleBackColor = true;
			this.btnInnerLabelDown.Click += new EventHandler(this.onInnerLabelDown);
			this.btnInnerLabelRemove.BackgroundImage = Properties.Resources.remove;
			this.btnInnerLabelRemove.BackgroundImageLayout = ImageLayout.Center;
			this.btnInnerLabelRemove.Enabled = false;
			this.btnInnerLabelRemove.FlatStyle = FlatStyle.Flat;
			this.btnInnerLabelRemove.Location = new Point(173, 193);
			this.btnInnerLabelRemove.Name = Strings.Get(10812);
			this.btnInnerLabelRemove.Size = new Size(20, 20);
			this.btnInnerLabelRemove.TabIndex = 9;
			this.btnInnerLabelRemove.UseVisualStyleBackColor = true;
			this.btnInnerLabelRemove.Click += new EventHandler(this.onInnerLabelRemove);
			this.btnInnerLabelAdd.BackgroundImage = Properties.Resources.add;
			this.btnInnerLabelAdd.BackgroundImageLayout = ImageLayout.Center;
			this.btnInnerLabelAdd.Enabled = false;
			this.btnInnerLabelAdd.FlatStyle = FlatStyle.Flat;
			this.btnInnerLabelAdd.Location = new Point(173, 170);
			this.btnInnerLabelAdd.Name = Strings.Get(10847);
			this.btnInnerLabelAdd.Size = new Size(20, 20);
			this.btnInnerLabelAdd.TabIndex = 8;
			this.btnInnerLabelAdd.UseVisualStyleBackColor = true;
			this.btnInnerLabelAdd.Click += new EventHandler(this.onInnerLabelAdd);
			this.btnInnerLabelUp.BackgroundImage = Properties.Resources.up;
			this.btnInnerLabelUp.BackgroundImageLayout = ImageLayout.Center;
			this.btnInnerLabelUp.Enabled = false;
			this.btnInnerLabelUp.FlatStyle = FlatStyle.Flat;
			this.btnInnerLabelUp.Location = new Point(172, 147);
			this.btnInnerLabelUp.Name = Strings.Get(10876);
			this.btnInnerLabelUp.Size = new Size(20, 20);
			this.btnInnerLabelUp.TabIndex = 7;
			this.btnInnerLabelUp.UseVisualStyleBackColor = true;
			this.btnInnerLabelUp.Click += new EventHandler(this.onInnerLabelUp);
			this.lstInnerLabels.Enabled = false;
			this.lstInnerLabels.FormattingEnabled = true;
			this.lstInnerLabels.Location = new Point(14, 147);
			this.lstInnerLabels.Name = Strings.Get(10903);
			this.lstInnerLabels.Size = new Size(152, 95);
			this.lstInnerLabels.TabIndex = 6;
			this.lstInnerLabels.SelectedIndexChanged += new EventHandler(this.onSelInnerLabel);
			this.txtInnerLabelValue.Enabled = false;
			this.txtInnerLabelValue.Location = new Point(14, 127);
			this.txtInnerLabelValue.Name = Strings.Get(10932);
			this.txtInnerLabelValue.Size = new Size(152, 20);
			this.txtInnerLabelValue.TabIndex = 5;
			this.txtInnerLabelValue.KeyDown += new KeyEventHandler(this.onInnerLabelKeyDown);
			this.lblInnerLabelValue.AutoSize = true;
			this.lblInnerLabelValue.Enabled = false;
			this.lblInnerLabelValue.Location = new Point(11, 111);
			this.lblInnerLabelValue.Name = Strings.Get(10961);
			this.lblInnerLabelValue.Size = new Size(108, 13);
			this.lblInnerLabelValue.TabIndex = 4;
			this.lblInnerLabelValue.Text = Strings.Get(10996);
			this.cmbInnerLabelAlignment.Enabled = false;
			this.cmbInnerLabelAlignment.FormattingEnabled = true;
			this.cmbInnerLabelAlignment.Items.AddRange(new object[]
			{
				Strings.Get(2427),
				Strings.Get(11041),
				Strings.Get(11048)
			});
			this.cmbInnerLabelAlignment.Location = new Point(71, 60);
			this.cmbInnerLabelAlignment.Name = Strings.Get(11057);
			this.cmbInnerLabelAlignment.Size = new Size(121, 21);
			this.cmbInnerLabelAlignment.TabIndex = 3;
			this.cmbInnerLabelAlignment.SelectedIndexChanged += new EventHandler(this.onChngLabelAlignment);
			this.cmbInnerLabelType.FormattingEnabled = true;
			this.cmbInnerLabelType.Items.AddRange(new object[]
			{
				Strings.Get(10513),
				Strings.Get(461),
				Strings.Get(1216),
				Strings.Get(1227)
			});
			this.cmbInnerLabelType.Location = new Point(71, 33);
			this.cmbInnerLabelType.Name = Strings.Get(11102);
			this.cmbInnerLabelType.Size = new Size(121, 21);
			this.cmbInnerLabelType.TabIndex = 2;
			this.cmbInnerLabelType.SelectedIndexChanged += new EventHandler(this.onChngType);
			this.lblInnerLabelAlignment.AutoSize = true;
			this.lblInnerLabelAlignment.Location = new Point(11, 63);
			this.lblInnerLabelAlignment.Name = Strings.Get(11137);
			this.lblInnerLabelAlignment.Size = new Size(56, 13);
			this.lblInnerLabelAlignment.TabIndex = 1;
			this.lblInnerLabelAlignment.Text = Strings.Get(2586);
			this.lblInnerLabelType.AutoSize = true;
			this.lblInnerLabelType.Location = new Point(11, 36);
			this.lblInnerLabelType.Name = Strings.Get(11188);
			this.lblInnerLabelType.Size = new Size(34, 13);
			this.lblInnerLabelType.TabIndex = 0;
			this.lblInnerLabelType.Text = Strings.Get(10646);
			this.txtSubtitle.Location = new Point(259, 22);
			this.txtSubtitle.Name = Strings.Get(2158);
			this.txtSubtitle.Size = new Size(110, 20);
			this.txtSubtitle.TabIndex = 3;
			this.lblSubtitle.AutoSize = true;
			this.lblSubtitle.Location = new Point(208, 26);
			this.lblSubtitle.Name = Strings.Get(2191);
			this.lblSubtitle.Size = new Size(45, 13);
			this.lblSubtitle.TabIndex = 2;
			this.lblSubtitle.Text = Strings.Get(2230);
			this.txtTitle.Location = new Point(62, 22);
			this.txtTitle.Name = Strings.Get(2249);
			this.txtTitle.Size = new Size(110, 20);
			this.txtTitle.TabIndex = 1;
			this.lblTitle.AutoSize = true;
			this.lblTitle.Location = new Point(8, 25);
			this.lblTitle.Name = Strings.Get(2276);
			this.lblTitle.Size = new Size(30, 13);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = Strings.Get(2309);
			this.tbpLegend.Controls.Add(this.chkLegendBorder);
			this.tbpLegend.Controls.Add(this.cmbLegendAlignment);
			this.tbpLegend.Controls.Add(this.cmbLegendPosition);
			this.tbpLegend.Controls.Add(this.lblLegendAlignment);
			this.tbpLegend.Controls.Add(this.lblLegendPosition);
			this.tbpLegend.Controls.Add(this.numLegendColumns);
			this.tbpLegend.Controls.Add(this.lblLegendColumns);
			this.tbpLegend.Controls.Add(this.txtLegendLabels);
			this.tbpLegend.Controls.Add(this.lblLegendLabels);
			this.tbpLegend.Location = new Point(4, 22);
			this.tbpLegend.Name = Strings.Get(11229);
			this.tbpLegend.Padding = new Padding(3);
			this.tbpLegend.Size = new Size(565, 422);
			this.tbpLegend.TabIndex = 4;
			this.tbpLegend.Text = Strings.Get(2341);
			this.tbpLegend.UseVisualStyleBackColor = true;
			this.chkLegendBorder.AutoSize = true;
			this.chkLegendBorder.Location = new Point(432, 25);
			this.chkLegendBorder.Name = Strings.Get(2354);
			this.chkLegendBorder.Size = new Size(84, 17);
			this.chkLegendBorder.TabIndex = 10;
			this.chkLegendBorder.Text = Strings.Get(2393);
			this.chkLegendBorder.UseVisualStyleBackColor = true;
			this.cmbLegendAlignment.FormattingEnabled = true;
			this.cmbLegendAlignment.Items.AddRange(new object[]
			{
				Strings.Get(2416),
				Strings.Get(2427),
				Strings.Get(2440)
			});
			this.cmbLegendAlignment.Location = new Point(413, 61);
			this.cmbLegendAlignment.Name = Strings.Get(2447);
			this.cmbLegendAlignment.Size = new Size(103, 21);
			this.cmbLegendAlignment.TabIndex = 9;
			this.cmbLegendAlignment.SelectedIndexChanged += new EventHandler(this.onChngAlignment);
			this.cmbLegendPosition.FormattingEnabled = true;
			this.cmbLegendPosition.Items.AddRange(new object[]
			{
				Strings.Get(2484),
				Strings.Get(2497),
				Strings.Get(2506),
				Strings.Get(2517)
			});
			this.cmbLegendPosition.Location = new Point(227, 56);
			this.cmbLegendPosition.Name = Strings.Get(2524);
			this.cmbLegendPosition.Size = new Size(97, 21);
			this.cmbLegendPosition.TabIndex = 8;
			this.cmbLegendPosition.SelectedIndexChanged += new EventHandler(this.onChngPosition);
			this.lblLegendAlignment.AutoSize = true;
			this.lblLegendAlignment.Location = new Point(351, 64);
			this.lblLegendAlignment.Name = Strings.Get(2549);
			this.lblLegendAlignment.Size = new Size(56, 13);
			this.lblLegendAlignment.TabIndex = 7;
			this.lblLegendAlignment.Text = Strings.Get(2586);
			this.lblLegendPosition.AutoSize = true;
			this.lblLegendPosition.Location = new Point(174, 61);
			this.lblLegendPosition.Name = Strings.Get(2607);
			this.lblLegendPosition.Size = new Size(47, 13);
			this.lblLegendPosition.TabIndex = 6;
			this.lblLegendPosition.Text = Strings.Get(2634);
			this.numLegendColumns.Location = new Point(106, 57);
			this.numLegendColumns.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
			this.numLegendColumns.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numLegendColumns.Name = Strings.Get(2653);
			this.numLegendColumns.Size = new Size(40, 20);
			this.numLegendColumns.TabIndex = 5;
			this.numLegendColumns.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.lblLegendColumns.AutoSize = true;
			this.lblLegendColumns.Location = new Point(8, 59);
			this.lblLegendColumns.Name = Strings.Get(2690);
			this.lblLegendColumns.Size = new Size(92, 13);
			this.lblLegendColumns.TabIndex = 4;
			this.lblLegendColumns.Text = Strings.Get(2719);
			this.txtLegendLabels.Location = new Point(159, 22);
			this.txtLegendLabels.Name = Strings.Get(2754);
			this.txtLegendLabels.Size = new Size(248, 20);
			this.txtLegendLabels.TabIndex = 1;
			this.lblLegendLabels.AutoSize = true;
			this.lblLegendLabels.Location = new Point(8, 22);
			this.lblLegendLabels.Name = Strings.Get(2785);
			this.lblLegendLabels.Size = new Size(128, 13);
			this.lblLegendLabels.TabIndex = 0;
			this.lblLegendLabels.Text = Strings.Get(2804);
			this.ilLabels.ImageStream = (ImageListStreamer)resourceManager.GetObject(Strings.Get(11248));
			this.ilLabels.TransparentColor = Color.Transparent;
			this.ilLabels.Images.SetKeyName(0, Strings.Get(2900));
			this.ilLabels.Images.SetKeyName(1, Strings.Get(2921));
			this.ilLabels.Images.SetKeyName(2, Strings.Get(2938));
			this.btnNext.Location = new Point(330, 28);
			this.btnNext.Name = Strings.Get(175);
			this.btnNext.Size = new Size(72, 23);
			this.btnNext.TabIndex = 1;
			this.btnNext.Text = Strings.Get(192);
			this.btnNext.UseVisualStyleBackColor = true;
			this.btnNext.Click += new EventHandler(this.onNext);
			this.btnPrevious.Enabled = false;
			this.btnPrevious.Location = new Point(249, 28);
			this.btnPrevious.Name = Strings.Get(141);
			this.btnPrevious.Size = new Size(75, 23);
			this.btnPrevious.TabIndex = 2;
			this.btnPrevious.Text = Strings.Get(158);
			this.btnPrevious.UseVisualStyleBackColor = true;
			this.btnPrevious.Click += new EventHandler(this.onPrevious);
			this.lblStatus.AutoSize = true;
			this.lblStatus.Location = new Point(4, 9);
			this.lblStatus.Name = Strings.Get(11297);
			this.lblStatus.Size = new Size(35, 13);
			this.lblStatus.TabIndex = 3;
			this.lblStatus.Text = Strings.Get(544);
			this.btnApply.Location = new Point(408, 28);
			this.btnApply.Name = Strings.Get(11320);
			this.btnApply.Size = new Size(75, 23);
			this.btnApply.TabIndex = 4;
			this.btnApply.Text = Strings.Get(130);
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new EventHandler(this.visualStyle);
			this.ilVerticalStacked.ImageStream = (ImageListStreamer)resourceManager.GetObject(Strings.Get(11337));
			this.ilVerticalStacked.TransparentColor = Color.Transparent;
			this.ilVerticalStacked.Images.SetKeyName(0, "");
			this.ilVerticalStacked.Images.SetKeyName(1, "");
			this.ilVerticalStacked.Images.SetKeyName(2, "");
			this.ilVerticalStacked.Images.SetKeyName(3, "");
			this.ilVerticalStacked.Images.SetKeyName(4, "");
			this.ilHorizontal.ImageStream = (ImageListStreamer)resourceManager.GetObject(Strings.Get(11396));
			this.ilHorizontal.TransparentColor = Color.Transparent;
			this.ilHorizontal.Images.SetKeyName(0, "");
			this.ilHorizontal.Images.SetKeyName(1, "");
			this.ilHorizontal.Images.SetKeyName(2, "");
			this.ilHorizontal.Images.SetKeyName(3, "");
			this.ilHorizontal.Images.SetKeyName(4, "");
			this.ilHorizontalStacked.ImageStream = (ImageListStreamer)resourceManager.GetObject(Strings.Get(11453));
			this.ilHorizontalStacked.TransparentColor = Color.Transparent;
			this.ilHorizontalStacked.Images.SetKeyName(0, Strings.Get(11510));
			this.ilHorizontalStacked.Images.SetKeyName(1, "");
			this.ilHorizontalStacked.Images.SetKeyName(2, "");
			this.ilHorizontalStacked.Images.SetKeyName(3, "");
			this.ilHorizontalStacked.Images.SetKeyName(4, "");
			this.btnClose.DialogResult = DialogResult.OK;
			this.btnClose.Location = new Point(489, 28);
			this.btnClose.Name = Strings.Get(2953);
			this.btnClose.Size = new Size(75, 23);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = Strings.Get(2974);
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new EventHandler(this.onClose);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(576, 500);
			base.Controls.Add(this.btnClose);
			base.Controls.Add(this.btnApply);
			base.Controls.Add(this.lblStatus);
			base.Controls.Add(this.btnPrevious);
			base.Controls.Add(this.btnNext);
			base.Controls.Add(this.tbcWizard);
			this.Icon = (Icon)resourceManager.GetObject(Strings.Get(2987));
			base.Name = Strings.Get(11541);
			this.Text = Strings.Get(11578);
			this.tbcWizard.ResumeLayout(false);
			this.tbpType.ResumeLayout(false);
			this.tbpType.PerformLayout();
			this.gbxOrientation.ResumeLayout(false);
			this.gbxOrientation.PerformLayout();
			this.tbpData.ResumeLayout(false);
			this.tbpData.PerformLayout();
			this.tbpAxes.ResumeLayout(false);
			this.gbxYAxis.ResumeLayout(false);
			this.gbxYAxis.PerformLayout();
			this.gbxXAxis.ResumeLayout(false);
			this.gbxXAxis.PerformLayout();
			this.tbpLabels.ResumeLayout(false);
			this.tbpLabels.PerformLayout();
			this.gbxTopLabels.ResumeLayout(false);
			this.gbxTopLabels.PerformLayout();
			((ISupportInitialize)this.trkAngle).EndInit();
			this.gbxInnerLabels.ResumeLayout(false);
			this.gbxInnerLabels.PerformLayout();
			this.tbpLegend.ResumeLayout(false);
			this.tbpLegend.PerformLayout();
			((ISupportInitialize)this.numLegendColumns).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// Runs the wizard modally against chart. Closing with the Close button returns OK, and
		/// only then are the choices pushed to the chart and the designer notified; closing any
		/// other way leaves the chart as it was after the last Apply.
		/// </summary>
		public void ShowWizard(BarChart chart)
		{
			this.m_chart = chart;
			if (this.ShowDialog() == DialogResult.OK)
			{
				this.updateObject();
				this.UpdateDesigner();
			}
		}

		/// <summary>
		/// Raises ComponentChanged for the whole chart (null member, old and new values) so the
		/// designer treats it as modified. Does nothing when the chart is not sited or the site
		/// offers no IComponentChangeService.
		/// </summary>
		private void UpdateDesigner()
		{
			if (this.m_chart != null && this.m_chart.Site != null)
			{
				IComponentChangeService changeService = this.m_chart.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				if (changeService != null)
				{
					changeService.OnComponentChanged(this.m_chart, null, null, null);
				}
			}
		}

		/// <summary>
		/// Six entries; the list order must match tab order because onSelChanged indexes it by the
		/// selected tab position.
		/// </summary>
		private void initHelpStrings()
		{
			this.m_helpStrings = new List<string>();
			this.m_helpStrings.Add(Strings.Get(11607));
			this.m_helpStrings.Add(Strings.Get(11672));
			this.m_helpStrings.Add(Strings.Get(11799));
			this.m_helpStrings.Add(Strings.Get(11999));
			this.m_helpStrings.Add(Strings.Get(12201));
			this.m_helpStrings.Add(Strings.Get(12326));
		}

		/// <summary>
		/// Maps the X label-type combo index to AxisLabelType: 0 AutoScale, 1 ChartData, 2
		/// CustomText, 3 None. The first change of any kind enables min/max/delta, and nothing
		/// disables them again.
		/// </summary>
		private void onChngXType(object sender, EventArgs e)
		{
			// The min box stands in for the whole min/max/delta group, since onChngXMinMaxDelta
			// toggles all six controls together.
			if (!this.txtXMin.Enabled)
			{
				this.onChngXMinMaxDelta(true);
			}
			switch (this.cmbXLabelType.SelectedIndex)
			{
			case 0:
				this.m_labels.XAxisLabelType = AxisLabelType.AutoScale;
				// clbXLabelFields.Enabled serves as the state flag for the whole custom-label
				// group; checking it first avoids toggling controls that are already in the wanted
				// state.
				if (this.clbXLabelFields.Enabled)
				{
					this.onChngXLabelsValue(false);
				}
				break;
			case 1:
				this.m_labels.XAxisLabelType = AxisLabelType.ChartData;
				if (this.clbXLabelFields.Enabled)
				{
					this.onChngXLabelsValue(false);
				}
				break;
			case 2:
				this.m_labels.XAxisLabelType = AxisLabelType.CustomText;
				// Only CustomText opens the custom label list, its buttons and the field picker.
				if (!this.clbXLabelFields.Enabled)
				{
					this.onChngXLabelsValue(true);
				}
				break;
			case 3:
				this.m_labels.XAxisLabelType = AxisLabelType.None;
				if (this.clbXLabelFields.Enabled)
				{
					this.onChngXLabelsValue(false);
				}
				break;
			}
		}

		/// <summary>
		/// Sets Enabled on every control of the X custom-label group at once, so they never get out
		/// of step with each other.
		/// </summary>
		private void onChngXLabelsValue(bool flag)
		{
			this.lblXLabelValue.Enabled = flag;
			this.txtXLabelValue.Enabled = flag;
			this.lstXLabels.Enabled = flag;
			this.btnXLabelUp.Enabled = flag;
			this.btnXLabelAdd.Enabled = flag;
			this.btnXLabelRemove.Enabled = flag;
			this.btnXLabelDown.Enabled = flag;
			this.lblXLabelFields.Enabled = flag;
			this.clbXLabelFields.Enabled = flag;
		}

		private void onChngXMinMaxDelta(bool flag)
		{
			this.lblXMin.Enabled = flag;
			this.txtXMin.Enabled = flag;
			this.lblXMax.Enabled = flag;
			this.txtXMax.Enabled = flag;
			this.lblXDelta.Enabled = flag;
			this.txtXDelta.Enabled = flag;
		}

		/// <summary>
		/// Enter commits the text box. With no list selection it appends a new entry. With a
		/// selection it replaces that entry and then clears the selection, so the next Enter
		/// appends again. The box is emptied afterwards in both cases.
		/// </summary>
		private void onXLabelKeyDown(object sender, KeyEventArgs kea)
		{
			if (kea.KeyData == Keys.Return)
			{
				TextBox textBox = sender as TextBox;
				if (this.lstXLabels.SelectedIndex < 0)
				{
					this.lstXLabels.Items.Add(textBox.Text);
				}
				else
				{
					this.lstXLabels.Items[this.lstXLabels.SelectedIndex] = this.txtXLabelValue.Text;
					// Deselecting before the text is cleared is harmless, because onSelXLabel
					// ignores index -1 and so does not refill the box.
					this.lstXLabels.SelectedIndex = -1;
				}
				textBox.Text = "";
			}
		}

		/// <summary>
		/// Copies the selected label into the edit box so that Enter edits it in place.
		/// </summary>
		private void onSelXLabel(object sender, EventArgs e)
		{
			int selectedIndex = this.lstXLabels.SelectedIndex;
			if (selectedIndex > -1)
			{
				this.txtXLabelValue.Text = this.lstXLabels.SelectedItem.ToString();
			}
		}

		/// <summary>
		/// Moves the selected entry one place up by removing it and reinserting it. Index 0 is
		/// already at the top, so it is excluded. Selection then follows the moved item.
		/// </summary>
		private void onXLabelUp(object sender, EventArgs e)
		{
			int selectedIndex = this.lstXLabels.SelectedIndex;
			if (selectedIndex > 0)
			{
				object selectedItem = this.lstXLabels.SelectedItem;
				this.lstXLabels.Items.RemoveAt(selectedIndex);
				this.lstXLabels.Items.Insert(selectedIndex - 1, selectedItem);
				this.lstXLabels.SelectedItem = selectedItem;
			}
		}

		/// <summary>
		/// Mirror of onXLabelUp; the last entry (index Count-1) cannot move down.
		/// </summary>
		private void onXLabelDown(object sender, EventArgs e)
		{
			int selectedIndex = this.lstXLabels.SelectedIndex;
			if (selectedIndex > -1 && selectedIndex < this.lstXLabels.Items.Count - 1)
			{
				object selectedItem = this.lstXLabels.SelectedItem;
				this.lstXLabels.Items.RemoveAt(selectedIndex);
				this.lstXLabels.Items.Insert(selectedIndex + 1, selectedItem);
				this.lstXLabels.SelectedItem = selectedItem;
			}
		}

		/// <summary>
		/// An empty edit box still adds an entry, using a default text from Strings. Clearing the
		/// selection afterwards makes the next Enter append rather than overwrite.
		/// </summary>
		private void onXLabelAdd(object sender, EventArgs e)
		{
			if (this.txtXLabelValue.Text.Length > 0)
			{
				this.lstXLabels.Items.Add(this.txtXLabelValue.Text);
				this.txtXLabelValue.Text = "";
			}
			else
			{
				this.lstXLabels.Items.Add(Strings.Get(12375));
			}
			this.lstXLabels.SelectedIndex = -1;
		}

		/// <summary>
		/// After removal the selection stays on a neighbour. With [a,b,c]: removing index 1 selects
		/// index 1 (now c), and removing index 2 selects index 1 (b). Removing the only item (index
		/// 0, count now 0) reaches the second test with 0 == 0 and sets the index to -1, which
		/// leaves nothing selected.
		/// </summary>
		private void onXLabelRemove(object sender, EventArgs e)
		{
			int selectedIndex = this.lstXLabels.SelectedIndex;
			if (selectedIndex > -1 && selectedIndex < this.lstXLabels.Items.Count)
			{
				this.lstXLabels.Items.RemoveAt(selectedIndex);
				this.txtXLabelValue.Text = "";
				if (selectedIndex == 0 && this.lstXLabels.Items.Count > 0)
				{
					this.lstXLabels.SelectedIndex = 0;
					return;
				}
				if (selectedIndex == this.lstXLabels.Items.Count)
				{
					this.lstXLabels.SelectedIndex = selectedIndex - 1;
					return;
				}
				this.lstXLabels.SelectedIndex = selectedIndex;
			}
		}

		/// <summary>
		/// Maps the type list (five items) plus the Stacked box to BarType and BarSeriesLayout.
		/// Items 1 and 2 are flat bars, overlapped or side by side; items 3 and 4 are the 3D
		/// equivalents. Item 0 is a single bar and leaves the layout as it was. An empty selection,
		/// which also occurs in the middle of a selection change, is ignored.
		/// </summary>
		private void onSelChangeBarType(object sender, EventArgs e)
		{
			if (this.lstType.SelectedIndices.Count < 1)
			{
				return;
			}
			switch (this.lstType.SelectedIndices[0])
			{
			case 0:
				if (this.chkStacked.Checked)
				{
					this.m_labels.BarType = BarType.SingleBarStacked;
					return;
				}
				this.m_labels.BarType = BarType.SingleBar;
				return;
			case 1:
				if (this.chkStacked.Checked)
				{
					this.m_labels.BarType = BarType.BarStacked;
				}
				else
				{
					this.m_labels.BarType = BarType.Bar;
				}
				this.m_labels.BarSeriesLayout = BarSeriesLayout.Overlapped;
				return;
			case 2:
				if (this.chkStacked.Checked)
				{
					this.m_labels.BarType = BarType.BarStacked;
				}
				else
				{
					this.m_labels.BarType = BarType.Bar;
				}
				this.m_labels.BarSeriesLayout = BarSeriesLayout.SideBySide;
				return;
			case 3:
				if (this.chkStacked.Checked)
				{
					this.m_labels.BarType = BarType.Bar3DStacked;
				}
				else
				{
					this.m_labels.BarType = BarType.Bar3D;
				}
				this.m_labels.BarSeriesLayout = BarSeriesLayout.Overlapped;
				return;
			case 4:
				if (this.chkStacked.Checked)
				{
					this.m_labels.BarType = BarType.Bar3DStacked;
				}
				else
				{
					this.m_labels.BarType = BarType.Bar3D;
				}
				this.m_labels.BarSeriesLayout = BarSeriesLayout.SideBySide;
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Both radio buttons raise CheckedChanged on every toggle; each handler acts only when its
		/// own button became checked, so the image list is swapped once. The choice of image list
		/// combines orientation with the Stacked box.
		/// </summary>
		private void onChngHorz(object sender, EventArgs e)
		{
			if (this.rbnHorizontal.Checked)
			{
				if (this.chkStacked.Checked)
				{
					this.lstType.LargeImageList = this.ilHorizontalStacked;
					return;
				}
				this.lstType.LargeImageList = this.ilHorizontal;
			}
		}

		private void onChngVert(object sender, EventArgs e)
		{
			if (this.rbnVertical.Checked)
			{
				if (this.chkStacked.Checked)
				{
					this.lstType.LargeImageList = this.ilVerticalStacked;
					return;
				}
				this.lstType.LargeImageList = this.ilVertical;
			}
		}

		/// <summary>
		/// Keeps m_labels.BarType matching the checkbox when a type was chosen earlier. It also
		/// swaps the type list's icons to the stacked or plain set for the current orientation.
		/// </summary>
		private void onStackedChanged(object sender, EventArgs e)
		{
			if (this.chkStacked.Checked)
			{
				this.setStacked(true);
				if (this.rbnHorizontal.Checked)
				{
					this.lstType.LargeImageList = this.ilHorizontalStacked;
					return;
				}
				this.lstType.LargeImageList = this.ilVerticalStacked;
				return;
			}
			this.setStacked(false);
			if (this.rbnHorizontal.Checked)
			{
				this.lstType.LargeImageList = this.ilHorizontal;
				return;
			}
			this.lstType.LargeImageList = this.ilVertical;
		}

		/// <summary>
		/// Converts the staged BarType to its stacked or plain counterpart, for example Bar3D
		/// becomes Bar3DStacked when stacked is true. Values that are already in the requested form
		/// are left unchanged.
		/// </summary>
		private void setStacked(bool stacked)
		{
			if (stacked)
			{
				if (this.m_labels.BarType == BarType.Bar3D)
				{
					this.m_labels.BarType = BarType.Bar3DStacked;
				}
				else if (this.m_labels.BarType == BarType.Bar)
				{
					this.m_labels.BarType = BarType.BarStacked;
				}
				else if (this.m_labels.BarType == BarType.SingleBar)
				{
					this.m_labels.BarType = BarType.SingleBarStacked;
				}
			}
			else
			{
				if (this.m_labels.BarType == BarType.Bar3DStacked)
				{
					this.m_labels.BarType = BarType.Bar3D;
				}
				else if (this.m_labels.BarType == BarType.BarStacked)
				{
					this.m_labels.BarType = BarType.Bar;
				}
				else if (this.m_labels.BarType == BarType.SingleBarStacked)
				{
					this.m_labels.BarType = BarType.SingleBar;
				}
			}
		}

		/// <summary>
		/// Y-axis counterpart of onChngXType with the same index mapping: 0 AutoScale, 1 ChartData,
		/// 2 CustomText, 3 None. Only CustomText enables the custom-label group.
		/// </summary>
		private void onChngYAxis(object sender, EventArgs e)
		{
			if (!this.txtYMin.Enabled)
			{
				this.onChngYMinMaxDelta(true);
			}
			switch (this.cmbYLabelType.SelectedIndex)
			{
			case 0:
				this.m_labels.YAxisLabelType = AxisLabelType.AutoScale;
				if (this.clbYLabelFields.Enabled)
				{
					this.onChngYAxisLabelsValue(false);
				}
				break;
			case 1:
				this.m_labels.YAxisLabelType = AxisLabelType.ChartData;
				if (this.clbYLabelFields.Enabled)
				{
					this.onChngYAxisLabelsValue(false);
				}
				break;
			case 2:
				this.m_labels.YAxisLabelType = AxisLabelType.CustomText;
				if (!this.clbYLabelFields.Enabled)
				{
					this.onChngYAxisLabelsValue(true);
				}
				break;
			case 3:
				this.m_labels.YAxisLabelType = AxisLabelType.None;
				if (this.clbYLabelFields.Enabled)
				{
					this.onChngYAxisLabelsValue(false);
				}
				break;
			}
		}

		/// <summary>
		/// Toggles every control of the Y custom-label group together.
		/// </summary>
		private void onChngYAxisLabelsValue(bool flag)
		{
			this.lblYLabelValue.Enabled = flag;
			this.txtYLabelValue.Enabled = flag;
			this.lstYLabels.Enabled = flag;
			this.btnYLabelUp.Enabled = flag;
			this.btnYLabelAdd.Enabled = flag;
			this.btnYLabelRemove.Enabled = flag;
			this.btnYLabelDown.Enabled = flag;
			this.lblYLabelFields.Enabled = flag;
			this.clbYLabelFields.Enabled = flag;
		}

		/// <summary>
		/// Toggles the Y min/max/delta labels and boxes together.
		/// </summary>
		private void onChngYMinMaxDelta(bool flag)
		{
			this.lblYMin.Enabled = flag;
			this.txtYMin.Enabled = flag;
			this.lblYMax.Enabled = flag;
			this.txtYMax.Enabled = flag;
			this.lblYDelta.Enabled = flag;
			this.txtYDelta.Enabled = flag;
		}

		/// <summary>
		/// Enter either replaces the selected data value and clears the selection, or appends a new
		/// value. The box is then emptied. The text is not checked here; conversion to numbers
		/// happens only in updateObject.
		/// </summary>
		private void onDataKeyDown(object sender, KeyEventArgs kea)
		{
			if (kea.KeyData != Keys.Return)
			{
				return;
			}
			if (this.lstData.SelectedIndex > -1)
			{
				this.lstData.Items[this.lstData.SelectedIndex] = this.txtDataValue.Text;
				this.lstData.SelectedIndex = -1;
			}
			else
			{
				this.lstData.Items.Add(this.txtDataValue.Text);
			}
			this.txtDataValue.Text = "";
		}

		private void onSelDataValue(object sender, EventArgs e)
		{
			if (this.lstData.SelectedIndex > -1)
			{
				this.txtDataValue.Text = this.lstData.SelectedItem.ToString();
			}
		}

		/// <summary>
		/// Moves the selected data value down one place and selects it at its new index; the last
		/// item cannot move.
		/// </summary>
		private void onDownValue(object sender, EventArgs e)
		{
			int selectedIndex = this.lstData.SelectedIndex;
			if (selectedIndex > -1 && selectedIndex < this.lstData.Items.Count - 1)
			{
				object selectedItem = this.lstData.SelectedItem;
				this.lstData.Items.RemoveAt(selectedIndex);
				this.lstData.Items.Insert(selectedIndex + 1, selectedItem);
				this.lstData.SelectedIndex = selectedIndex + 1;
			}
		}

		/// <summary>
		/// Moves the selected data value up one place; index 0 cannot move.
		/// </summary>
		private void onUpValue(object sender, EventArgs e)
		{
			int selectedIndex = this.lstData.SelectedIndex;
			if (selectedIndex > 0)
			{
				object selectedItem = this.lstData.SelectedItem;
				this.lstData.Items.RemoveAt(selectedIndex);
				this.lstData.Items.Insert(selectedIndex - 1, selectedItem);
				this.lstData.SelectedIndex = selectedIndex - 1;
			}
		}

		/// <summary>
		/// With an empty box, a default text from Strings is appended instead.
		/// </summary>
		private void onAddValue(object sender, EventArgs e)
		{
			if (this.txtDataValue.Text.Length > 0)
			{
				this.lstData.Items.Add(this.txtDataValue.Text);
				this.txtDataValue.Text = "";
				return;
			}
			this.lstData.Items.Add(Strings.Get(12420));
		}

		/// <summary>
		/// Keeps a selection after removal. With [a,b,c], removing index 2 leaves count 2, so the
		/// first test (2 &lt; 2) fails and index 1 is selected. Emptying the list leaves no
		/// selection.
		/// </summary>
		private void onRemoveValue(object sender, EventArgs e)
		{
			int selectedIndex = this.lstData.SelectedIndex;
			if (selectedIndex > -1 && selectedIndex < this.lstData.Items.Count)
			{
				this.lstData.Items.RemoveAt(selectedIndex);
				this.txtDataValue.Text = "";
				if (selectedIndex < this.lstData.Items.Count)
				{
					this.lstData.SelectedIndex = selectedIndex;
					return;
				}
				if (this.lstData.Items.Count > 0)
				{
					this.lstData.SelectedIndex = this.lstData.Items.Count - 1;
				}
			}
		}

		/// <summary>
		/// Inner label type by index: 0 CustomText (alignment and custom list enabled), 1 ChartData
		/// and 3 Percents (alignment only), 2 None (both disabled). The Enabled checks skip toggles
		/// that would change nothing.
		/// </summary>
		private void onChngType(object sender, EventArgs e)
		{
			switch (this.cmbInnerLabelType.SelectedIndex)
			{
			case 0:
				this.m_labels.InnerLabelType = LabelType.CustomText;
				if (!this.cmbInnerLabelAlignment.Enabled)
				{
					this.onChngLabelAlignmentEnabled(true);
				}
				if (!this.lstInnerLabels.Enabled)
				{
					this.onChngInnerLabelsValue(true);
				}
				return;
			case 1:
				this.m_labels.InnerLabelType = LabelType.ChartData;
				if (!this.cmbInnerLabelAlignment.Enabled)
				{
					this.onChngLabelAlignmentEnabled(true);
				}
				if (this.lstInnerLabels.Enabled)
				{
					this.onChngInnerLabelsValue(false);
				}
				return;
			case 2:
				this.m_labels.InnerLabelType = LabelType.None;
				if (this.cmbInnerLabelAlignment.Enabled)
				{
					this.onChngLabelAlignmentEnabled(false);
				}
				if (this.lstInnerLabels.Enabled)
				{
					this.onChngInnerLabelsValue(false);
				}
				return;
			case 3:
				this.m_labels.InnerLabelType = LabelType.Percents;
				if (!this.cmbInnerLabelAlignment.Enabled)
				{
					this.onChngLabelAlignmentEnabled(true);
				}
				if (this.lstInnerLabels.Enabled)
				{
					this.onChngInnerLabelsValue(false);
				}
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Toggles every control of the inner custom-label group together.
		/// </summary>
		private void onChngInnerLabelsValue(bool flag)
		{
			this.lblInnerLabelValue.Enabled = flag;
			this.txtInnerLabelValue.Enabled = flag;
			this.lstInnerLabels.Enabled = flag;
			this.btnInnerLabelUp.Enabled = flag;
			this.btnInnerLabelAdd.Enabled = flag;
			this.btnInnerLabelRemove.Enabled = flag;
			this.btnInnerLabelDown.Enabled = flag;
			this.lblInnerLabelFields.Enabled = flag;
			this.clbInnerLabelFields.Enabled = flag;
		}

		private void onChngLabelAlignmentEnabled(bool flag)
		{
			this.lblInnerLabelAlignment.Enabled = flag;
			this.cmbInnerLabelAlignment.Enabled = flag;
		}

		/// <summary>
		/// Alignment combo index to StringAlignment: 0 Center, 1 Far, 2 Near.
		/// </summary>
		private void onChngLabelAlignment(object sender, EventArgs e)
		{
			switch (this.cmbInnerLabelAlignment.SelectedIndex)
			{
			case 0:
				this.m_labels.InnerLabelAlignment = StringAlignment.Center;
				return;
			case 1:
				this.m_labels.InnerLabelAlignment = StringAlignment.Far;
				return;
			case 2:
				this.m_labels.InnerLabelAlignment = StringAlignment.Near;
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Same commit rule as the other lists: append when nothing is selected, otherwise replace
		/// the selected entry and deselect.
		/// </summary>
		private void onInnerLabelKeyDown(object sender, KeyEventArgs kea)
		{
			if (kea.KeyData == Keys.Return)
			{
				if (this.lstInnerLabels.SelectedIndex < 0)
				{
					this.lstInnerLabels.Items.Add(this.txtInnerLabelValue.Text);
				}
				else
				{
					this.lstInnerLabels.Items[this.lstInnerLabels.SelectedIndex] = this.txtInnerLabelValue.Text;
					this.lstInnerLabels.SelectedIndex = -1;
				}
				this.txtInnerLabelValue.Text = "";
			}
		}

		private void onSelInnerLabel(object sender, EventArgs e)
		{
			if (this.lstInnerLabels.SelectedIndex > -1)
			{
				this.txtInnerLabelValue.Text = this.lstInnerLabels.SelectedItem.ToString();
			}
		}

		private void onInnerLabelUp(object sender, EventArgs e)
		{
			int selectedIndex = this.lstInnerLabels.SelectedIndex;
			if (selectedIndex > 0)
			{
				object selectedItem = this.lstInnerLabels.SelectedItem;
				this.lstInnerLabels.Items.RemoveAt(selectedIndex);
				this.lstInnerLabels.Items.Insert(selectedIndex - 1, selectedItem);
				this.lstInnerLabels.SelectedIndex = selectedIndex - 1;
			}
		}

		private void onInnerLabelDown(object sender, EventArgs e)
		{
			int selectedIndex = this.lstInnerLabels.SelectedIndex;
			if (selectedIndex > -1 && selectedIndex < this.lstInnerLabels.Items.Count - 1)
			{
				object selectedItem = this.lstInnerLabels.SelectedItem;
				this.lstInnerLabels.Items.RemoveAt(selectedIndex);
				this.lstInnerLabels.Items.Insert(selectedIndex + 1, selectedItem);
				this.lstInnerLabels.SelectedIndex = selectedIndex + 1;
			}
		}

		/// <summary>
		/// Empty input adds a default text; the top-label add handler uses the same one.
		/// </summary>
		private void onInnerLabelAdd(object sender, EventArgs e)
		{
			if (this.txtInnerLabelValue.Text.Length > 0)
			{
				this.lstInnerLabels.Items.Add(this.txtInnerLabelValue.Text);
				this.txtInnerLabelValue.Text = "";
			}
			else
			{
				this.lstInnerLabels.Items.Add(Strings.Get(12437));
			}
			this.lstInnerLabels.SelectedIndex = -1;
		}

		/// <summary>
		/// Same neighbour-selection rule as onRemoveValue. The final emptiness check also clears
		/// the edit box when the list was empty or nothing was selected.
		/// </summary>
		private void onInnerLabelRemove(object sender, EventArgs e)
		{
			int selectedIndex = this.lstInnerLabels.SelectedIndex;
			if (selectedIndex > -1 && selectedIndex < this.lstInnerLabels.Items.Count)
			{
				this.lstInnerLabels.Items.RemoveAt(selectedIndex);
				this.txtInnerLabelValue.Text = "";
				if (selectedIndex < this.lstInnerLabels.Items.Count)
				{
					this.lstInnerLabels.SelectedIndex = selectedIndex;
				}
				else if (this.lstInnerLabels.Items.Count > 0)
				{
					this.lstInnerLabels.SelectedIndex = this.lstInnerLabels.Items.Count - 1;
				}
			}
			if (this.lstInnerLabels.Items.Count == 0)
			{
				this.txtInnerLabelValue.Text = "";
			}
		}

		/// <summary>
		/// Enter appends or replaces a top label, then clears the selection and the box.
		/// </summary>
		private void onTopLabelKeyDown(object sender, KeyEventArgs kea)
		{
			if (kea.KeyData == Keys.Return)
			{
				int selectedIndex = this.lstTopLabels.SelectedIndex;
				if (selectedIndex < 0)
				{
					this.lstTopLabels.Items.Add(this.txtTopLabelValue.Text);
				}
				else
				{
					this.lstTopLabels.Items[this.lstTopLabels.SelectedIndex] = this.txtTopLabelValue.Text;
					this.lstTopLabels.SelectedIndex = -1;
				}
				this.txtTopLabelValue.Text = "";
			}
		}

		private void onTopLabelSelChanged(object sender, EventArgs e)
		{
			if (this.lstTopLabels.SelectedIndex > -1)
			{
				this.txtTopLabelValue.Text = this.lstTopLabels.SelectedItem.ToString();
			}
		}

		/// <summary>
		/// Swaps the selected top label with the one above it; the first item is excluded.
		/// </summary>
		private void onTopLabelUp(object sender, EventArgs e)
		{
			int selectedIndex = this.lstTopLabels.SelectedIndex;
			if (selectedIndex > 0)
			{
				object selectedItem = this.lstTopLabels.SelectedItem;
				this.lstTopLabels.Items.RemoveAt(selectedIndex);
				this.lstTopLabels.Items.Insert(selectedIndex - 1, selectedItem);
				this.lstTopLabels.SelectedIndex = selectedIndex - 1;
			}
		}

		private void onTopLabelAdd(object sender, EventArgs e)
		{
			if (this.txtTopLabelValue.Text.Length > 0)
			{
				this.lstTopLabels.Items.Add(this.txtTopLabelValue.Text);
				this.txtTopLabelValue.Text = "";
			}
			else
			{
				this.lstTopLabels.Items.Add(Strings.Get(12437));
			}
			this.lstTopLabels.SelectedIndex = -1;
		}

		/// <summary>
		/// After removal the same index is selected, or the new last index when the removed item
		/// was last.
		/// </summary>
		private void onTopLabelRemove(object sender, EventArgs e)
		{
			int selectedIndex = this.lstTopLabels.SelectedIndex;
			if (selectedIndex > -1 && selectedIndex < this.lstTopLabels.Items.Count)
			{
				this.lstTopLabels.Items.RemoveAt(selectedIndex);
				this.txtTopLabelValue.Text = "";
				if (selectedIndex < this.lstTopLabels.Items.Count)
				{
					this.lstTopLabels.SelectedIndex = selectedIndex;
				}
				else if (this.lstTopLabels.Items.Count > 0)
				{
					this.lstTopLabels.SelectedIndex = this.lstTopLabels.Items.Count - 1;
				}
			}
			if (this.lstTopLabels.Items.Count == 0)
			{
				this.txtTopLabelValue.Text = "";
			}
		}

		/// <summary>
		/// Swaps the selected top label with the one below it; the last item is excluded.
		/// </summary>
		private void onTopLabelDown(object sender, EventArgs e)
		{
			int selectedIndex = this.lstTopLabels.SelectedIndex;
			if (selectedIndex > -1 && selectedIndex < this.lstTopLabels.Items.Count - 1)
			{
				object selectedItem = this.lstTopLabels.SelectedItem;
				this.lstTopLabels.Items.RemoveAt(selectedIndex);
				this.lstTopLabels.Items.Insert(selectedIndex + 1, selectedItem);
				this.lstTopLabels.SelectedIndex = selectedIndex + 1;
			}
		}

		/// <summary>
		/// Shows the live angle (0 to 90) beside the track bar while it moves. The value itself
		/// reaches the chart only in updateObject.
		/// </summary>
		private void trkAngleScroll(object sender, EventArgs e)
		{
			this.m_helptip.Show(this.trkAngle.Value.ToString(), this.trkAngle);
		}

		/// <summary>
		/// Top label type by index: 0 CustomText enables the angle and custom list, 1 ChartData and
		/// 3 Percents enable only the angle, 2 None disables both.
		/// </summary>
		private void onChngTopLabel(object sender, EventArgs e)
		{
			switch (this.cmbTopLabelType.SelectedIndex)
			{
			case 0:
				this.m_labels.TopLabelType = LabelType.CustomText;
				if (!this.trkAngle.Enabled)
				{
					this.onChngLabelsAngle(true);
				}
				if (!this.lstTopLabels.Enabled)
				{
					this.onChngTopLabelsValue(true);
				}
				return;
			case 1:
				this.m_labels.TopLabelType = LabelType.ChartData;
				if (!this.trkAngle.Enabled)
				{
					this.onChngLabelsAngle(true);
				}
				if (this.lstTopLabels.Enabled)
				{
					this.onChngTopLabelsValue(false);
				}
				return;
			case 2:
				this.m_labels.TopLabelType = LabelType.None;
				if (this.trkAngle.Enabled)
				{
					this.onChngLabelsAngle(false);
				}
				if (this.lstTopLabels.Enabled)
				{
					this.onChngTopLabelsValue(false);
				}
				return;
			case 3:
				this.m_labels.TopLabelType = LabelType.Percents;
				if (!this.trkAngle.Enabled)
				{
					this.onChngLabelsAngle(true);
				}
				if (this.lstTopLabels.Enabled)
				{
					this.onChngTopLabelsValue(false);
				}
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Enables or disables the angle track bar along with its caption and end labels.
		/// </summary>
		private void onChngLabelsAngle(bool flag)
		{
			this.lblAngle.Enabled = flag;
			this.trkAngle.Enabled = flag;
			this.lblAngleMin.Enabled = flag;
			this.lblAngleMax.Enabled = flag;
		}

		/// <summary>
		/// Toggles every control of the top custom-label group together.
		/// </summary>
		private void onChngTopLabelsValue(bool flag)
		{
			this.lblTopLabelValue.Enabled = flag;
			this.txtTopLabelValue.Enabled = flag;
			this.lstTopLabels.Enabled = flag;
			this.btnTopLabelUp.Enabled = flag;
			this.btnTopLabelDown.Enabled = flag;
			this.btnTopLabelAdd.Enabled = flag;
			this.btnTopLabelRemove.Enabled = flag;
			this.lblTopLabelFields.Enabled = flag;
			this.clbTopLabelFields.Enabled = flag;
		}

		/// <summary>
		/// Legend position combo index to Position: 0 Top, 1 Right, 2 Bottom, 3 Left.
		/// </summary>
		private void onChngPosition(object sender, EventArgs e)
		{
			switch (this.cmbLegendPosition.SelectedIndex)
			{
			case 0:
				this.m_labels.LegendPosition = Position.Top;
				return;
			case 1:
				this.m_labels.LegendPosition = Position.Right;
				return;
			case 2:
				this.m_labels.LegendPosition = Position.Bottom;
				return;
			case 3:
				this.m_labels.LegendPosition = Position.Left;
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Legend alignment combo index to Alignment: 0 Center, 1 Start, 2 End.
		/// </summary>
		private void onChngAlignment(object sender, EventArgs e)
		{
			switch (this.cmbLegendAlignment.SelectedIndex)
			{
			case 0:
				this.m_labels.LegendAlignment = Alignment.Center;
				return;
			case 1:
				this.m_labels.LegendAlignment = Alignment.Start;
				return;
			case 2:
				this.m_labels.LegendAlignment = Alignment.End;
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Advances one tab and stops at the last; button states are set by onSelChanged, which
		/// this change raises.
		/// </summary>
		private void onNext(object sender, EventArgs e)
		{
			int selectedIndex = this.tbcWizard.SelectedIndex;
			if (selectedIndex < this.tbcWizard.TabCount - 1)
			{
				this.tbcWizard.SelectedIndex = selectedIndex + 1;
			}
		}

		private void onPrevious(object sender, EventArgs e)
		{
			int selectedIndex = this.tbcWizard.SelectedIndex;
			if (selectedIndex > 0)
			{
				this.tbcWizard.SelectedIndex = selectedIndex - 1;
			}
		}

		/// <summary>
		/// Runs for Next, Previous and direct clicks on tab headers. It shows the matching help
		/// text and disables Next on the last tab and Previous on the first. If the index has no
		/// help entry, the previous text stays.
		/// </summary>
		private void onSelChanged(object sender, EventArgs e)
		{
			TabControl tabControl = sender as TabControl;
			int selectedIndex = tabControl.SelectedIndex;
			if (selectedIndex < this.m_helpStrings.Count)
			{
				this.lblStatus.Text = this.m_helpStrings[selectedIndex];
			}
			if (selectedIndex == tabControl.TabCount - 1)
			{
				this.btnNext.Enabled = false;
				this.btnPrevious.Enabled = true;
				return;
			}
			if (selectedIndex == 0)
			{
				this.btnNext.Enabled = true;
				this.btnPrevious.Enabled = false;
				return;
			}
			this.btnNext.Enabled = true;
			this.btnPrevious.Enabled = true;
		}

		/// <summary>
		/// Copies the wizard state onto m_chart. Most properties are written only when the user
		/// picked or typed something, so untouched settings keep the chart's existing values.
		/// Orientation, top-label angle, legend labels, legend columns and legend border are always
		/// written. Enum choices come from m_labels; lists, texts and numbers are read straight
		/// from the controls.
		/// </summary>
		private void updateObject()
		{
			if (this.lstType.SelectedIndices.Count > 0)
			{
				int selectedIndex = this.lstType.SelectedIndices[0];
				if (selectedIndex > -1)
				{
					this.m_chart.BarType = this.m_labels.BarType;
				}
			}
			// Always written, so the chart becomes vertical unless Horizontal is checked.
			this.m_chart.Horizontal = this.rbnHorizontal.Checked;
			if (this.lstData.Items.Count > 0)
			{
				this.m_chart.Data = ChartUtils.ToDoubleCollection(this.lstData.Items);
			}
			// Index 0 is the add-data-source placeholder, so only a real component is assigned.
			if (this.cmbDataSource.SelectedIndex > 0)
			{
				this.m_chart.DataSource = this.cmbDataSource.SelectedItem;
			}
			if (this.cmbDataMember.SelectedIndex > -1)
			{
				this.m_chart.DataMember = this.cmbDataMember.SelectedItem.ToString();
			}
			// Checked field names are joined with commas and no spaces, e.g. checked Name and
			// Price give "Name,Price".
			if (this.clbDataFields.CheckedItems.Count > 0)
			{
				StringBuilder stringBuilder = new StringBuilder();
				for (int i = 0; i < this.clbDataFields.CheckedItems.Count; i++)
				{
					stringBuilder.Append(this.clbDataFields.CheckedItems[i]);
					if (i < this.clbDataFields.CheckedItems.Count - 1)
					{
						stringBuilder.Append(',');
					}
				}
				this.m_chart.DataFields = stringBuilder.ToString();
			}
			if (this.txtXTitle.Text.Length > 0)
			{
				this.m_chart.XAxisSettings.TitleLabel = this.txtXTitle.Text;
			}
			if (this.cmbXLabelType.SelectedIndex > -1)
			{
				this.m_chart.XAxisSettings.LabelType = this.m_labels.XAxisLabelType;
			}
			// double.Parse uses the current culture; any parse failure is swallowed, leaving the
			// chart's previous minimum unchanged. Max and delta below follow the same rule.
			if (this.txtXMin.Text.Length > 0)
			{
				try
				{
					double minValue = double.Parse(this.txtXMin.Text);
					this.m_chart.XAxisSettings.MinValue = minValue;
				}
				catch (Exception)
				{
				}
			}
			if (this.txtXMax.Text.Length > 0)
			{
				try
				{
					double maxValue = double.Parse(this.txtXMax.Text);
					this.m_chart.XAxisSettings.MaxValue = maxValue;
				}
				catch (Exception)
				{
				}
			}
			if (this.txtXDelta.Text.Length > 0)
			{
				try
				{
					double axisDelta = double.Parse(this.txtXDelta.Text);
					this.m_chart.XAxisSettings.AxisDelta = axisDelta;
				}
				catch (Exception)
				{
				}
			}
			if (this.lstXLabels.Items.Count > 0)
			{
				this.m_chart.XLabels = ChartUtils.ToStringCollection(this.lstXLabels.Items);
			}
			if (this.clbXLabelFields.CheckedItems.Count > 0)
			{
				StringBuilder stringBuilder2 = new StringBuilder();
				for (int j = 0; j < this.clbXLabelFields.CheckedItems.Count; j++)
				{
					stringBuilder2.Append(this.clbXLabelFields.CheckedItems[j]);
					if (j < this.clbXLabelFields.CheckedItems.Count - 1)
					{
						stringBuilder2.Append(',');
					}
				}
				this.m_chart.XLabelsFields = stringBuilder2.ToString();
			}
			if (this.txtYTitle.Text.Length > 0)
			{
				this.m_chart.YAxisSettings.TitleLabel = this.txtYTitle.Text;
			}
			if (this.cmbYLabelType.SelectedIndex > -1)
			{
				this.m_chart.YAxisSettings.LabelType = this.m_labels.YAxisLabelType;
			}
			if (this.txtYMin.Text.Length > 0)
			{
				try
				{
					double minValue = double.Parse(this.txtYMin.Text);
					this.m_chart.YAxisSettings.MinValue = minValue;
				}
				catch (Exception)
				{
				}
			}
			if (this.txtYMax.Text.Length > 0)
			{
				try
				{
					double maxValue = double.Parse(this.txtYMax.Text);
					this.m_chart.YAxisSettings.MaxValue = maxValue;
				}
				catch (Exception)
				{
				}
			}
			if (this.txtYDelta.Text.Length > 0)
			{
				try
				{
					double axisDelta = double.Parse(this.txtYDelta.Text);
					this.m_chart.YAxisSettings.AxisDelta = axisDelta;
				}
				catch (Exception)
				{
				}
			}
			if (this.lstYLabels.Items.Count > 0)
			{
				this.m_chart.YLabels = ChartUtils.ToStringCollection(this.lstYLabels.Items);
			}
			if (this.clbYLabelFields.CheckedItems.Count > 0)
			{
				StringBuilder stringBuilder3 = new StringBuilder();
				for (int k = 0; k < this.clbYLabelFields.CheckedItems.Count; k++)
				{
					stringBuilder3.Append(this.clbYLabelFields.CheckedItems[k]);
					if (k < this.clbYLabelFields.CheckedItems.Count - 1)
					{
						stringBuilder3.Append(',');
					}
				}
				this.m_chart.YLabelsFields = stringBuilder3.ToString();
			}
			if (this.txtTitle.Text.Length > 0)
			{
				this.m_chart.TitleText = this.txtTitle.Text;
			}
			if (this.txtSubtitle.Text.Length > 0)
			{
				this.m_chart.SubTitleText = this.txtSubtitle.Text;
			}
			if (this.cmbInnerLabelType.SelectedIndex > -1)
			{
				this.m_chart.InnerLabelType = this.m_labels.InnerLabelType;
			}
			if (this.cmbInnerLabelAlignment.SelectedIndex > -1)
			{
				this.m_chart.InnerLabelAlignment = this.m_labels.InnerLabelAlignment;
			}
			if (this.lstInnerLabels.Items.Count > 0)
			{
				this.m_chart.InnerLabels = ChartUtils.ToStringCollection(this.lstInnerLabels.Items);
			}
			if (this.clbInnerLabelFields.CheckedItems.Count > 0)
			{
				StringBuilder stringBuilder4 = new StringBuilder();
				for (int l = 0; l < this.clbInnerLabelFields.CheckedItems.Count; l++)
				{
					stringBuilder4.Append(this.clbInnerLabelFields.CheckedItems[l]);
					if (l < this.clbInnerLabelFields.CheckedItems.Count - 1)
					{
						stringBuilder4.Append(',');
					}
				}
				this.m_chart.InnerLabelsFields = stringBuilder4.ToString();
			}
			if (this.cmbTopLabelType.SelectedIndex > -1)
			{
				this.m_chart.TopLabelType = this.m_labels.TopLabelType;
			}
			// The track bar value, 0 to 90, is always written, even when top labels are disabled.
			this.m_chart.TopLabelRotAngle = this.trkAngle.Value;
			if (this.lstTopLabels.Items.Count > 0)
			{
				this.m_chart.TopLabels = ChartUtils.ToStringCollection(this.lstTopLabels.Items);
			}
			if (this.clbTopLabelFields.CheckedItems.Count > 0)
			{
				StringBuilder stringBuilder5 = new StringBuilder();
				for (int m = 0; m < this.clbTopLabelFields.CheckedItems.Count; m++)
				{
					stringBuilder5.Append(this.clbTopLabelFields.CheckedItems[m]);
					if (m < this.clbTopLabelFields.CheckedItems.Count - 1)
					{
						stringBuilder5.Append(',');
					}
				}
				this.m_chart.TopLabelsFields = stringBuilder5.ToString();
			}
			// An empty legend text replaces the chart's legend labels with an empty collection
			// rather than keeping the old ones.
			if (this.txtLegendLabels.Text.Length > 0)
			{
				this.m_chart.LegendLabels = ChartUtils.SplitToCollection(this.txtLegendLabels.Text);
			}
			else
			{
				this.m_chart.LegendLabels = new StringCollection();
			}
			this.m_chart.LegendColumns = (int)this.numLegendColumns.Value;
			if (this.cmbLegendPosition.SelectedIndex > -1)
			{
				this.m_chart.LegendPosition = this.m_labels.LegendPosition;
			}
			if (this.cmbLegendAlignment.SelectedIndex > -1)
			{
				this.m_chart.LegendAlignment = this.m_labels.LegendAlignment;
			}
			// The checkbox selects Inset; unchecked always writes Solid.
			if (this.chkLegendBorder.Checked)
			{
				this.m_chart.LegendBorder = Border.Inset;
				return;
			}
			this.m_chart.LegendBorder = Border.Solid;
		}

		/// <summary>
		/// Apply button handler: pushes the current choices to the chart and notifies the designer
		/// without closing the dialog.
		/// </summary>
		private void visualStyle(object sender, EventArgs e)
		{
			this.updateObject();
			this.UpdateDesigner();
		}

		/// <summary>
		/// Index 0 is the placeholder entry that opens the add-data-source flow. Any other entry
		/// lists the source's item properties as data members. All five field lists are then
		/// cleared, because their contents depend on the member chosen next.
		/// </summary>
		private void onChngIndex(object sender, EventArgs e)
		{
			if (this.cmbDataSource.SelectedIndex == 0)
			{
				this.AddDataSource();
				return;
			}
			if (this.cmbDataSource.SelectedIndex > -1)
			{
				object selectedItem = this.cmbDataSource.SelectedItem;
				if (selectedItem != null)
				{
					// An empty member string makes collateFields use the source itself rather than
					// a sub-list.
					string[] array = this.collateFields(this.BindingContext, this.cmbDataSource.SelectedItem, "");
					this.cmbDataMember.BeginUpdate();
					this.cmbDataMember.Text = "";
					this.cmbDataMember.Items.Clear();
					this.cmbDataMember.SelectedItem = null;
					this.cmbDataMember.Items.AddRange(array);
					this.cmbDataMember.EndUpdate();
					this.clbDataFields.BeginUpdate();
					this.clbDataFields.Items.Clear();
					this.clbDataFields.EndUpdate();
					this.clbTopLabelFields.BeginUpdate();
					this.clbTopLabelFields.Items.Clear();
					this.clbTopLabelFields.EndUpdate();
					this.clbInnerLabelFields.BeginUpdate();
					this.clbInnerLabelFields.Items.Clear();
					this.clbInnerLabelFields.EndUpdate();
					this.clbXLabelFields.BeginUpdate();
					this.clbXLabelFields.Items.Clear();
					this.clbXLabelFields.EndUpdate();
					this.clbYLabelFields.BeginUpdate();
					this.clbYLabelFields.Items.Clear();
					this.clbYLabelFields.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Opens the designer's add-data-source dialog and instantiates the first data source
		/// returned. When that instance is a DataSet, a BindingSource is created for each table,
		/// added to the site's container and announced to the provider service. The source combo is
		/// then rebuilt so the new components appear.
		/// </summary>
		private void AddDataSource()
		{
			ISite componentSite = this.m_componentSite;
			if (componentSite != null)
			{
				IDesignerHost designerHost = this.m_componentSite.GetService(typeof(IDesignerHost)) as IDesignerHost;
				DataSourceProviderService dataSourceProviderService = this.m_componentSite.GetService(typeof(DataSourceProviderService)) as DataSourceProviderService;
				DataSourceGroup dataSourceGroup = dataSourceProviderService.InvokeAddNewDataSource(this, FormStartPosition.CenterScreen);
				if (dataSourceGroup != null && dataSourceGroup.DataSources.Count > 0)
				{
					object obj = dataSourceProviderService.AddDataSourceInstance(designerHost, dataSourceGroup.DataSources[0]);
					DataSet dataSet = obj as DataSet;
					if (dataSet != null)
					{
						foreach (DataTable dataTable in dataSet.Tables)
						{
							BindingSource bindingSource = new BindingSource(dataSet, dataTable.TableName);
							this.m_componentSite.Container.Add(bindingSource);
							dataSourceProviderService.NotifyDataSourceComponentAdded(bindingSource);
						}
					}
					this.setupDataBindings();
				}
			}
		}

		/// <summary>
		/// Rebuilds the source list with the placeholder at index 0, followed by each container
		/// component that is an IListSource or IEnumerable. The fixed placeholder position is what
		/// onChngIndex and updateObject rely on.
		/// </summary>
		private void setupDataBindings()
		{
			this.cmbDataSource.Items.Clear();
			this.cmbDataSource.Items.Add(Strings.Get(745));
			if (this.m_componentSite != null)
			{
				foreach (object obj in this.m_componentSite.Container.Components)
				{
					IComponent component = (IComponent)obj;
					if (component is IListSource || component is IEnumerable)
					{
						this.cmbDataSource.Items.Add(component);
					}
				}
			}
		}

		/// <summary>
		/// Asks the BindingContext for the binding manager of source d, or of member dm within d.
		/// It returns the names of the properties of that manager's items in descriptor order.
		/// </summary>
		private string[] collateFields(BindingContext m, object d, string dm)
		{
			List<string> list = new List<string>();
			PropertyDescriptorCollection propertyDescriptorCollection = (dm == "") ? m[d].GetItemProperties() : m[d, dm].GetItemProperties();
			for (int i = 0; i < propertyDescriptorCollection.Count; i++)
			{
				list.Add(propertyDescriptorCollection[i].Name);
			}
			return list.ToArray();
		}

		/// <summary>
		/// Loads the chosen member's field names into all five checked lists at once, so every
		/// earlier check mark is lost. Nothing happens while no member is selected or no source is
		/// selected.
		/// </summary>
		private void onChangeDataMember(object sender, EventArgs e)
		{
			if (this.cmbDataMember.SelectedItem == null)
			{
				return;
			}
			string selectedItem = this.cmbDataMember.SelectedItem.ToString();
			object selectedItem2 = this.cmbDataSource.SelectedItem;
			if (selectedItem2 != null)
			{
				string[] array = this.collateFields(this.BindingContext, selectedItem2, selectedItem);
				this.clbDataFields.BeginUpdate();
				this.clbDataFields.Text = "";
				this.clbDataFields.Items.Clear();
				this.clbDataFields.Items.AddRange(array);
				this.clbDataFields.EndUpdate();
				this.clbTopLabelFields.BeginUpdate();
				this.clbTopLabelFields.Text = "";
				this.clbTopLabelFields.Items.Clear();
				this.clbTopLabelFields.Items.AddRange(array);
				this.clbTopLabelFields.EndUpdate();
				this.clbInnerLabelFields.BeginUpdate();
				this.clbInnerLabelFields.Text = "";
				this.clbInnerLabelFields.Items.Clear();
				this.clbInnerLabelFields.Items.AddRange(array);
				this.clbInnerLabelFields.EndUpdate();
				this.clbXLabelFields.BeginUpdate();
				this.clbXLabelFields.Text = "";
				this.clbXLabelFields.Items.Clear();
				this.clbXLabelFields.Items.AddRange(array);
				this.clbXLabelFields.EndUpdate();
				this.clbYLabelFields.BeginUpdate();
				this.clbYLabelFields.Text = "";
				this.clbYLabelFields.Items.Clear();
				this.clbYLabelFields.Items.AddRange(array);
				this.clbYLabelFields.EndUpdate();
			}
		}

		/// <summary>
		/// Moves the selected Y label up and reselects it by value.
		/// </summary>
		private void onYLabelUp(object sender, EventArgs e)
		{
			int selectedIndex = this.lstYLabels.SelectedIndex;
			if (selectedIndex > 0)
			{
				object selectedItem = this.lstYLabels.SelectedItem;
				this.lstYLabels.Items.RemoveAt(selectedIndex);
				this.lstYLabels.Items.Insert(selectedIndex - 1, selectedItem);
				this.lstYLabels.SelectedItem = selectedItem;
			}
		}

		/// <summary>
		/// Empty input appends the same default text used for X labels.
		/// </summary>
		private void onYLabelAdd(object sender, EventArgs e)
		{
			if (this.txtYLabelValue.Text.Length > 0)
			{
				this.lstYLabels.Items.Add(this.txtYLabelValue.Text);
				this.txtYLabelValue.Text = "";
			}
			else
			{
				this.lstYLabels.Items.Add(Strings.Get(12375));
			}
			this.lstYLabels.SelectedIndex = -1;
		}

		/// <summary>
		/// Same neighbour-selection rule as onXLabelRemove; removing the only entry ends with index
		/// -1, which clears the selection.
		/// </summary>
		private void onYLabelRemove(object sender, EventArgs e)
		{
			int selectedIndex = this.lstYLabels.SelectedIndex;
			if (selectedIndex > -1 && selectedIndex < this.lstYLabels.Items.Count)
			{
				this.lstYLabels.Items.RemoveAt(selectedIndex);
				this.txtYLabelValue.Text = "";
				if (selectedIndex == 0 && this.lstYLabels.Items.Count > 0)
				{
					this.lstYLabels.SelectedIndex = 0;
					return;
				}
				if (selectedIndex == this.lstYLabels.Items.Count)
				{
					this.lstYLabels.SelectedIndex = selectedIndex - 1;
					return;
				}
				this.lstYLabels.SelectedIndex = selectedIndex;
			}
		}

		/// <summary>
		/// Moves the selected Y label down unless it is last.
		/// </summary>
		private void onYLabelDown(object sender, EventArgs e)
		{
			int selectedIndex = this.lstYLabels.SelectedIndex;
			if (selectedIndex < this.lstYLabels.Items.Count - 1 && selectedIndex > -1)
			{
				object selectedItem = this.lstYLabels.SelectedItem;
				this.lstYLabels.Items.RemoveAt(selectedIndex);
				this.lstYLabels.Items.Insert(selectedIndex + 1, selectedItem);
				this.lstYLabels.SelectedItem = selectedItem;
			}
		}

		private void onSelYLabel(object sender, EventArgs e)
		{
			if (this.lstYLabels.SelectedIndex > -1)
			{
				this.txtYLabelValue.Text = this.lstYLabels.SelectedItem.ToString();
			}
		}

		/// <summary>
		/// Enter appends a Y label when none is selected, otherwise replaces the selected one and
		/// deselects it.
		/// </summary>
		private void onYLabelKeyDown(object sender, KeyEventArgs kea)
		{
			if (kea.KeyData == Keys.Return)
			{
				TextBox textBox = sender as TextBox;
				if (this.lstYLabels.SelectedIndex < 0)
				{
					this.lstYLabels.Items.Add(textBox.Text);
				}
				else
				{
					this.lstYLabels.Items[this.lstYLabels.SelectedIndex] = this.txtYLabelValue.Text;
					this.lstYLabels.SelectedIndex = -1;
				}
				textBox.Text = "";
			}
		}

		/// <summary>
		/// Closing from the Close button keeps its DialogResult.OK, so ShowWizard applies the
		/// changes.
		/// </summary>
		private void onClose(object sender, EventArgs e)
		{
			this.Close();
		}
	}
}
