/*
 * Modal dialog for editing the four sides of a Border. The style list, color box, width box and
 * alignment radios hold one set of pen settings, and a side takes them when its toggle button or
 * its edge of the preview control is clicked. Both paths write straight into the shared border
 * object, repaint the preview and rebuild that side's tooltip. The Border setter loads the toggles
 * while the initializing flag is raised, so their CheckedChanged handlers do not write control
 * values back. A Custom dash style hides a side rather than drawing it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTran.Reporting;

class BorderEditorForm : Form
{
	/// <summary>
	/// Border being edited; the Commit handlers change it in place, and the Border getter returns
	/// this same object.
	/// </summary>
	private Border border;
	/// <summary>
	/// Raised while code sets a toggle's Checked state, so CommitTop, CommitBottom, CommitLeft and
	/// CommitRight return at once instead of overwriting that side from the controls.
	/// </summary>
	private bool initializing;

	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.GroupBox gbAlignment;
	private DashStyleListBox cmbStyle;
	private System.Windows.Forms.Label lblBorder;
	private System.Windows.Forms.Label lblPreview;
	private ColorComboBox bpColor;
	private System.Windows.Forms.NumericUpDown nudWidth;
	private System.Windows.Forms.Label lblColor;
	private System.Windows.Forms.Label lblWidth;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.Button btnOK;
	private System.Windows.Forms.Button btnCancel;
	private BorderClickControl borderPreview;
	private CheckBox cbLeft;
	private CheckBox cbBottom;
	private CheckBox cbRight;
	private CheckBox cbTop;
	private Label label3;
	private Label label4;
	private Label label5;
	private RadioButton rbInside;
	private RadioButton rbMiddle;
	private RadioButton rbOutside;
	private ToolTip toolTips;

	public BorderEditorForm()
	{
		InitializeComponent();

		initializing = false;

		cmbStyle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

		// Gives the form a border before any handler can run, so later handlers do not meet a null
		// border; the setter also loads the toggles and tooltips.
		Border = new IxvoTran.Reporting.Border();
	}

	/// <summary>
	/// Runs when the left edge of the preview is clicked. If any of the five left-side values
	/// differs from what the controls give, the side takes the control values; if all already
	/// match, the side is hidden, so a second click with unchanged settings turns it off.
	/// </summary>
	private void CommitLeftControls(Object sender, EventArgs e)
	{
		float width = (float)nudWidth.Value;
		Color color = bpColor.SelectedColor;
		DashStyle style = (DashStyle)cmbStyle.SelectedItem;
		PenAlignment palignment = SelectedAlignment;
		// Custom is treated as no line: set becomes false and Solid is stored in its place.
		// Example: Custom with width 2 writes LeftWidth 2, LeftDashStyle Solid and LeftVisible
		// false.
		bool set = (style!=DashStyle.Custom);
		if (style==DashStyle.Custom)
			style = DashStyle.Solid;

		// Compared against the mapped style and flag, so with Custom selected a side already
		// hidden and solid with the same width, color and alignment counts as matching and falls
		// to the else branch.
		if (border.LeftWidth!=width ||
			border.LeftColor!=color ||
			border.LeftDashStyle!=style ||
			border.LeftAlignment!=palignment ||
			border.LeftVisible!=set)
		{
			border.LeftWidth = width;
			border.LeftColor = color;
			border.LeftDashStyle = style;
			border.LeftAlignment = palignment;
			border.LeftVisible = set;
		}
		else
			border.LeftVisible = false;

		// Syncs the toggle with the outcome; the flag stops its CheckedChanged from running
		// CommitLeft and rewriting the side just set.
		initializing = true;
		this.cbLeft.Checked = border.LeftVisible;
		initializing = false;
		// Repaints the preview, which the Border setter pointed at this same border object.
		borderPreview.Invalidate();

		SetToolTipLeftControl();
	}

	/// <summary>
	/// Same steps as CommitLeftControls, for the top edge of the preview and the top toggle.
	/// </summary>
	private void CommitTopControls(Object sender, EventArgs e)
	{
		float width = (float)nudWidth.Value;
		Color color = bpColor.SelectedColor;
		DashStyle style = (DashStyle)cmbStyle.SelectedItem;
		PenAlignment palignment = SelectedAlignment;
		bool set = (style!=DashStyle.Custom);
		if (style==DashStyle.Custom)
			style = DashStyle.Solid;

		if (border.TopWidth!=width ||
			border.TopColor!=color ||
			border.TopDashStyle!=style ||
			border.TopAlignment!=palignment ||
			border.TopVisible!=set)
		{
			border.TopWidth = width;
			border.TopColor = color;
			border.TopDashStyle = style;
			border.TopAlignment = palignment;
			border.TopVisible = set;
		}
		else
			border.TopVisible = false;

		initializing = true;
		this.cbTop.Checked = border.TopVisible;
		initializing = false;
		borderPreview.Invalidate();

		SetToolTipTopControl();
	}

	/// <summary>
	/// Same steps as CommitLeftControls, for the right edge and the right toggle.
	/// </summary>
	private void CommitRightControls(Object sender, EventArgs e)
	{
		float width = (float)nudWidth.Value;
		Color color = bpColor.SelectedColor;
		DashStyle style = (DashStyle)cmbStyle.SelectedItem;
		PenAlignment palignment = SelectedAlignment;
		bool set = (style!=DashStyle.Custom);
		if (style==DashStyle.Custom)
			style = DashStyle.Solid;

		if (border.RightWidth!=width ||
			border.RightColor!=color ||
			border.RightDashStyle!=style ||
			border.RightAlignment!=palignment ||
			border.RightVisible!=set)
		{
			border.RightWidth = width;
			border.RightColor = color;
			border.RightDashStyle = style;
			border.RightAlignment = palignment;
			border.RightVisible = set;
		}
		else
			border.RightVisible = false;

		initializing = true;
		this.cbRight.Checked = border.RightVisible;
		initializing = false;
		borderPreview.Invalidate();

		SetToolTipRightControl();
	}

	/// <summary>
	/// Same steps as CommitLeftControls, for the bottom edge and the bottom toggle.
	/// </summary>
	private void CommitBottomControls(Object sender, EventArgs e)
	{
		float width = (float)nudWidth.Value;
		Color color = bpColor.SelectedColor;
		DashStyle style = (DashStyle)cmbStyle.SelectedItem;
		PenAlignment palignment = SelectedAlignment;
		bool set = (style!=DashStyle.Custom);
		if (style==DashStyle.Custom)
			style = DashStyle.Solid;

		if (border.BottomWidth!=width ||
			border.BottomColor!=color ||
			border.BottomDashStyle!=style ||
			border.BottomAlignment!=palignment ||
			border.BottomVisible!=set)
		{
			border.BottomWidth = width;
			border.BottomColor = color;
			border.BottomDashStyle = style;
			border.BottomAlignment = palignment;
			border.BottomVisible = set;
		}
		else
			border.BottomVisible = false;

		initializing = true;
		this.cbBottom.Checked = border.BottomVisible;
		initializing = false;
		borderPreview.Invalidate();

		SetToolTipBottomControl();
	}

	/// <summary>
	/// CheckedChanged handler of the top toggle: a checked toggle gives the top side the control
	/// values (still hidden if Custom is selected), an unchecked one hides it. Unlike the
	/// preview-click path, it does not compare with the current values first.
	/// </summary>
	private void CommitTop(Object sender, EventArgs e)
	{
		// Skips changes made by code while loading or syncing toggles.
		if (initializing)
			return;

		float width = (float)nudWidth.Value;
		Color color = bpColor.SelectedColor;
		DashStyle style = (DashStyle)cmbStyle.SelectedItem;
		PenAlignment palignment = SelectedAlignment;
		bool set = (style!=DashStyle.Custom);
		if (style==DashStyle.Custom)
			style = DashStyle.Solid;

		if (cbTop.Checked)
		{
			border.TopWidth = width;
			border.TopColor = color;
			border.TopDashStyle = style;
			border.TopAlignment = palignment;
			border.TopVisible = set;
		}
		else
			border.TopVisible = false;

		borderPreview.Invalidate();

		SetToolTipTopControl();
	}

	/// <summary>
	/// Same steps as CommitTop, for the bottom toggle and side.
	/// </summary>
	private void CommitBottom(Object sender, EventArgs e)
	{
		if (initializing)
			return;

		float width = (float)nudWidth.Value;
		Color color = bpColor.SelectedColor;
		DashStyle style = (DashStyle)cmbStyle.SelectedItem;
		PenAlignment palignment = SelectedAlignment;
		bool set = (style!=DashStyle.Custom);
		if (style==DashStyle.Custom)
			style = DashStyle.Solid;

		if (cbBottom.Checked)
		{
			border.BottomWidth = width;
			border.BottomColor = color;
			border.BottomDashStyle = style;
			border.BottomAlignment = palignment;
			border.BottomVisible = set;
		}
		else
			border.BottomVisible = false;

		borderPreview.Invalidate();

		SetToolTipBottomControl();
	}

	/// <summary>
	/// Same steps as CommitTop, for the right toggle and side.
	/// </summary>
	private void CommitRight(Object sender, EventArgs e)
	{
		if (initializing)
			return;

		float width = (float)nudWidth.Value;
		Color color = bpColor.SelectedColor;
		DashStyle style = (DashStyle)cmbStyle.SelectedItem;
		PenAlignment palignment = SelectedAlignment;
		bool set = (style!=DashStyle.Custom);
		if (style==DashStyle.Custom)
			style = DashStyle.Solid;

		if (cbRight.Checked)
		{
			border.RightWidth = width;
			border.RightColor = color;
			border.RightDashStyle = style;
			border.RightAlignment = palignment;
			border.RightVisible = set;
		}
		else
			border.RightVisible = false;

		borderPreview.Invalidate();

		SetToolTipRightControl();
	}

	/// <summary>
	/// Same steps as CommitTop, for the left toggle and side.
	/// </summary>
	private void CommitLeft(Object sender, EventArgs e)
	{
		if (initializing)
			return;

		float width = (float)nudWidth.Value;
		Color color = bpColor.SelectedColor;
		DashStyle style = (DashStyle)cmbStyle.SelectedItem;
		PenAlignment palignment = SelectedAlignment;
		bool set = (style!=DashStyle.Custom);

		if (style==DashStyle.Custom)
			style = DashStyle.Solid;

		if (cbLeft.Checked)
		{
			border.LeftWidth = width;
			border.LeftColor = color;
			border.LeftDashStyle = style;
			border.LeftAlignment = palignment;
			border.LeftVisible = set;
		}
		else
			border.LeftVisible = false;

		borderPreview.Invalidate();

		SetToolTipLeftControl();
	}

	/// <summary>
	/// Builds the right toggle's tooltip from the stored right side, not from the controls, passing
	/// dash style, width, color text and alignment to the resource format string in that order.
	/// </summary>
	private void SetToolTipRightControl()
	{
		string toolTip = string.Format(ResourceStrings.GetString("SetToolTipRightControl"),
										 border.RightDashStyle,
										 border.RightWidth,
										 IxvoTran.Convert.FromColor(border.RightColor),
										 border.RightAlignment);
		toolTips.SetToolTip(cbRight, toolTip);
	}

	/// <summary>
	/// Same as SetToolTipRightControl, for the top side and toggle.
	/// </summary>
	private void SetToolTipTopControl()
	{
		string toolTip = string.Format(ResourceStrings.GetString("SetToolTipTopControl"),
										 border.TopDashStyle,
										 border.TopWidth,
										 IxvoTran.Convert.FromColor(border.TopColor),
										 border.TopAlignment);
		toolTips.SetToolTip(cbTop, toolTip);
	}

	/// <summary>
	/// Same as SetToolTipRightControl, for the left side and toggle.
	/// </summary>
	private void SetToolTipLeftControl()
	{
		string toolTip = string.Format(ResourceStrings.GetString("SetToolTipLeftControl"),
										 border.LeftDashStyle,
										 border.LeftWidth,
										 IxvoTran.Convert.FromColor(border.LeftColor),
										 border.LeftAlignment);
		toolTips.SetToolTip(cbLeft, toolTip);
	}

	/// <summary>
	/// Same as SetToolTipRightControl, for the bottom side and toggle.
	/// </summary>
	private void SetToolTipBottomControl()
	{
		string toolTip = string.Format(ResourceStrings.GetString("SetToolTipBottomControl"),
										 border.BottomDashStyle,
										 border.BottomWidth,
										 IxvoTran.Convert.FromColor(border.BottomColor),
										 border.BottomAlignment);
		toolTips.SetToolTip(cbBottom, toolTip);
	}

	/// <summary>
	/// Setting a border points the preview at it, loads the four toggles under the initializing
	/// flag and rebuilds all tooltips; null or the object already held is ignored and changes
	/// nothing.
	/// </summary>
	public Border Border
	{
		set
		{
			if (value == null)
			{
				return;
			}

			if (border == value)
			{
				return;
			}

			border = value;
			if (border != null)
			{
				borderPreview.Border = border;
				borderPreview.Invalidate();
			}

			initializing = true;
			this.cbLeft.Checked = border.LeftVisible;
			this.cbTop.Checked = border.TopVisible;
			this.cbRight.Checked = border.RightVisible;
			this.cbBottom.Checked = border.BottomVisible;
			initializing = false;

			SetToolTipLeftControl();
			SetToolTipTopControl();
			SetToolTipRightControl();
			SetToolTipBottomControl();
		}
		get
		{
			return border;
		}
	}

	/// <summary>
	/// Alignment read from the radio buttons, checked in the order shown; if none is checked the
	/// result is Center.
	/// </summary>
	private PenAlignment SelectedAlignment
	{
		get
		{
			if (this.rbOutside.Checked)
				return PenAlignment.Center;

			if (this.rbMiddle.Checked)
				return PenAlignment.Inset;

			if (this.rbInside.Checked)
				return PenAlignment.Outset;

			return PenAlignment.Center;
		}
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing) 
	{
		// Only an explicit dispose releases the components container, which owns the tooltip
		// component.
		if (disposing) 
		{
			if ( components != null ) 
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	/// <summary>
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.gbAlignment = new System.Windows.Forms.GroupBox();
		this.rbInside = new System.Windows.Forms.RadioButton();
		this.rbMiddle = new System.Windows.Forms.RadioButton();
		this.rbOutside = new System.Windows.Forms.RadioButton();
		this.nudWidth = new System.Windows.Forms.NumericUpDown();
		this.bpColor = new ColorComboBox();
		this.label3 = new System.Windows.Forms.Label();
		this.label4 = new System.Windows.Forms.Label();
		this.lblColor = new System.Windows.Forms.Label();
		this.lblWidth = new System.Windows.Forms.Label();
		this.cmbStyle = new DashStyleListBox();
		this.lblBorder = new System.Windows.Forms.Label();
		this.label1 = new System.Windows.Forms.Label();
		this.lblPreview = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.btnOK = new System.Windows.Forms.Button();
		this.btnCancel = new System.Windows.Forms.Button();
		this.cbTop = new System.Windows.Forms.CheckBox();
		this.cbBottom = new System.Windows.Forms.CheckBox();
		this.cbRight = new System.Windows.Forms.CheckBox();
		this.cbLeft = new System.Windows.Forms.CheckBox();
		this.label5 = new System.Windows.Forms.Label();
		this.borderPreview = new BorderClickControl();
		this.toolTips = new System.Windows.Forms.ToolTip(this.components);
		this.gbAlignment.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.nudWidth)).BeginInit();
		this.SuspendLayout();
		// 
		// gbAlignment
		// 
		this.gbAlignment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Right)));
		this.gbAlignment.Controls.Add(this.rbInside);
		this.gbAlignment.Controls.Add(this.rbMiddle);
		this.gbAlignment.Controls.Add(this.rbOutside);
		this.gbAlignment.Controls.Add(this.nudWidth);
		this.gbAlignment.Controls.Add(this.bpColor);
		this.gbAlignment.Controls.Add(this.label3);
		this.gbAlignment.Controls.Add(this.label4);
		this.gbAlignment.Controls.Add(this.lblColor);
		this.gbAlignment.Controls.Add(this.lblWidth);
		this.gbAlignment.Controls.Add(this.cmbStyle);
		this.gbAlignment.Location = new System.Drawing.Point(260, 12);
		this.gbAlignment.Name = "gbAlignment";
		this.gbAlignment.Size = new System.Drawing.Size(130, 333);
		this.gbAlignment.TabIndex = 8;
		this.gbAlignment.TabStop = false;
		this.gbAlignment.Text = "Border options";
		// 
		// rbInside
		// 
		this.rbInside.AutoSize = true;
		this.rbInside.Location = new System.Drawing.Point(20, 299);
		this.rbInside.Name = "rbInside";
		this.rbInside.Size = new System.Drawing.Size(56, 17);
		this.rbInside.TabIndex = 6;
		this.rbInside.Text = "Inside";
		this.rbInside.UseVisualStyleBackColor = true;
		// 
		// rbMiddle
		// 
		this.rbMiddle.AutoSize = true;
		this.rbMiddle.Location = new System.Drawing.Point(20, 279);
		this.rbMiddle.Name = "rbMiddle";
		this.rbMiddle.Size = new System.Drawing.Size(48, 17);
		this.rbMiddle.TabIndex = 6;
		this.rbMiddle.Text = "Middle";
		this.rbMiddle.UseVisualStyleBackColor = true;
		// 
		// rbOutside
		// 
		this.rbOutside.AutoSize = true;
		this.rbOutside.Checked = true;
		this.rbOutside.Location = new System.Drawing.Point(20, 259);
		this.rbOutside.Name = "rbOutside";
		this.rbOutside.Size = new System.Drawing.Size(56, 17);
		this.rbOutside.TabIndex = 6;
		this.rbOutside.TabStop = true;
		this.rbOutside.Text = "Outside";
		this.rbOutside.UseVisualStyleBackColor = true;
		// 
		// nudWidth
		// 
		this.nudWidth.DecimalPlaces = 1;
		this.nudWidth.Increment = new decimal(new int[] {
        1,
        0,
        0,
        65536});
		this.nudWidth.Location = new System.Drawing.Point(6, 211);
		this.nudWidth.Maximum = new decimal(new int[] {
        10,
        0,
        0,
        0});
		this.nudWidth.Name = "nudWidth";
		this.nudWidth.Size = new System.Drawing.Size(118, 20);
		this.nudWidth.TabIndex = 5;
		// 
		// bpColor
		// 
		this.bpColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
		this.bpColor.FormattingEnabled = true;
		this.bpColor.ItemHeight = 16;
		this.bpColor.Location = new System.Drawing.Point(6, 164);
		this.bpColor.Name = "bpColor";
		this.bpColor.SelectedColor = System.Drawing.Color.Black;
		this.bpColor.Size = new System.Drawing.Size(118, 22);
		this.bpColor.TabIndex = 3;
		// 
		// label3
		// 
		this.label3.AutoSize = true;
		this.label3.Location = new System.Drawing.Point(3, 243);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(56, 13);
		this.label3.TabIndex = 4;
		this.label3.Text = "Alignment";
		// 
		// label4
		// 
		this.label4.AutoSize = true;
		this.label4.Location = new System.Drawing.Point(3, 195);
		this.label4.Name = "label4";
		this.label4.Size = new System.Drawing.Size(38, 13);
		this.label4.TabIndex = 4;
		this.label4.Text = "Width";
		// 
		// lblColor
		// 
		this.lblColor.AutoSize = true;
		this.lblColor.Location = new System.Drawing.Point(3, 148);
		this.lblColor.Name = "lblColor";
		this.lblColor.Size = new System.Drawing.Size(34, 13);
		this.lblColor.TabIndex = 2;
		this.lblColor.Text = "Color";
		// 
		// lblWidth
		// 
		this.lblWidth.AutoSize = true;
		this.lblWidth.Location = new System.Drawing.Point(6, 22);
		this.lblWidth.Name = "lblWidth";
		this.lblWidth.Size = new System.Drawing.Size(33, 13);
		this.lblWidth.TabIndex = 0;
		this.lblWidth.Text = "Type";
		// 
		// cmbStyle
		// 
		this.cmbStyle.BorderStyle = System.Windows.Forms.BorderStyle.None;
		this.cmbStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
		this.cmbStyle.IntegralHeight = false;
		this.cmbStyle.ItemHeight = 16;
		this.cmbStyle.Location = new System.Drawing.Point(6, 38);
		this.cmbStyle.Name = "cmbStyle";
		this.cmbStyle.Size = new System.Drawing.Size(118, 99);
		this.cmbStyle.TabIndex = 1;
		// 
		// lblBorder
		// 
		this.lblBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.lblBorder.BackColor = System.Drawing.SystemColors.ControlDark;
		this.lblBorder.Location = new System.Drawing.Point(60, 17);
		this.lblBorder.Name = "lblBorder";
		this.lblBorder.Size = new System.Drawing.Size(186, 1);
		this.lblBorder.TabIndex = 1;
		// 
		// label1
		// 
		this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.label1.BackColor = System.Drawing.SystemColors.ControlLightLight;
		this.label1.Location = new System.Drawing.Point(60, 18);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(186, 1);
		this.label1.TabIndex = 2;
		// 
		// lblPreview
		// 
		this.lblPreview.AutoSize = true;
		this.lblPreview.Location = new System.Drawing.Point(12, 12);
		this.lblPreview.Name = "lblPreview";
		this.lblPreview.Size = new System.Drawing.Size(45, 13);
		this.lblPreview.TabIndex = 0;
		this.lblPreview.Text = "Preview";
		// 
		// label2
		// 
		this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
		this.label2.BackColor = System.Drawing.SystemColors.ControlLightLight;
		this.label2.Location = new System.Drawing.Point(12, 344);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(234, 1);
		this.label2.TabIndex = 10;
		// 
		// btnOK
		// 
		this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btnOK.Location = new System.Drawing.Point(315, 372);
		this.btnOK.Name = "btnOK";
		this.btnOK.Size = new System.Drawing.Size(75, 23);
		this.btnOK.TabIndex = 12;
		this.btnOK.Text = "&Cancel";
		this.btnOK.UseVisualStyleBackColor = true;
		// 
		// btnCancel
		// 
		this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.btnCancel.Location = new System.Drawing.Point(234, 372);
		this.btnCancel.Name = "btnCancel";
		this.btnCancel.Size = new System.Drawing.Size(75, 23);
		this.btnCancel.TabIndex = 11;
		this.btnCancel.Text = "OK";
		this.btnCancel.UseVisualStyleBackColor = true;
		// 
		// cbTop
		// 
		this.cbTop.Appearance = System.Windows.Forms.Appearance.Button;
		this.cbTop.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
		this.cbTop.Image = global::IxvoTran.Reporting.Design.Resources.TopBorder;
		this.cbTop.Location = new System.Drawing.Point(37, 35);
		this.cbTop.Name = "cbTop";
		this.cbTop.Size = new System.Drawing.Size(24, 24);
		this.cbTop.TabIndex = 4;
		this.toolTips.SetToolTip(this.cbTop, "Click to toggle top border");
		this.cbTop.UseVisualStyleBackColor = true;
		this.cbTop.CheckedChanged += new System.EventHandler(this.CommitTop);
		// 
		// cbBottom
		// 
		this.cbBottom.Appearance = System.Windows.Forms.Appearance.Button;
		this.cbBottom.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
		this.cbBottom.Image = global::IxvoTran.Reporting.Design.Resources.BottomBorder;
		this.cbBottom.Location = new System.Drawing.Point(37, 121);
		this.cbBottom.Name = "cbBottom";
		this.cbBottom.Size = new System.Drawing.Size(24, 24);
		this.cbBottom.TabIndex = 5;
		this.toolTips.SetToolTip(this.cbBottom, "Click to toggle top border");
		this.cbBottom.UseVisualStyleBackColor = true;
		this.cbBottom.CheckedChanged += new System.EventHandler(this.CommitBottom);
		// 
		// cbRight
		// 
		this.cbRight.Appearance = System.Windows.Forms.Appearance.Button;
		this.cbRight.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
		this.cbRight.Image = global::IxvoTran.Reporting.Design.Resources.RightBorder;
		this.cbRight.Location = new System.Drawing.Point(199, 151);
		this.cbRight.Name = "cbRight";
		this.cbRight.Size = new System.Drawing.Size(24, 24);
		this.cbRight.TabIndex = 7;
		this.toolTips.SetToolTip(this.cbRight, "Click to toggle top border");
		this.cbRight.UseVisualStyleBackColor = true;
		this.cbRight.CheckedChanged += new System.EventHandler(this.CommitRight);
		// 
		// cbLeft
		// 
		this.cbLeft.Appearance = System.Windows.Forms.Appearance.Button;
		this.cbLeft.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
		this.cbLeft.Image = global::IxvoTran.Reporting.Design.Resources.LeftBorder;
		this.cbLeft.Location = new System.Drawing.Point(67, 151);
		this.cbLeft.Name = "cbLeft";
		this.cbLeft.Size = new System.Drawing.Size(24, 24);
		this.cbLeft.TabIndex = 6;
		this.toolTips.SetToolTip(this.cbLeft, "Click to toggle top border");
		this.cbLeft.UseVisualStyleBackColor = true;
		this.cbLeft.CheckedChanged += new System.EventHandler(this.CommitLeft);
		// 
		// label5
		// 
		this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
		this.label5.BackColor = System.Drawing.SystemColors.ControlDark;
		this.label5.Location = new System.Drawing.Point(12, 343);
		this.label5.Name = "label5";
		this.label5.Size = new System.Drawing.Size(234, 1);
		this.label5.TabIndex = 9;
		// 
		// borderPreview
		// 
		this.borderPreview.Location = new System.Drawing.Point(67, 35);
		this.borderPreview.Name = "borderPreview";
		this.borderPreview.Size = new System.Drawing.Size(156, 110);
		this.borderPreview.TabIndex = 3;
		this.borderPreview.TopClicked += new System.EventHandler(this.CommitTopControls);
		this.borderPreview.RightClicked += new System.EventHandler(this.CommitRightControls);
		this.borderPreview.LeftClicked += new System.EventHandler(this.CommitLeftControls);
		this.borderPreview.BottomClicked += new System.EventHandler(this.CommitBottomControls);
		// 
		// BorderEditorForm
		// 
		this.AcceptButton = this.btnCancel;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.btnOK;
		this.ClientSize = new System.Drawing.Size(402, 407);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.label5);
		this.Controls.Add(this.cbRight);
		this.Controls.Add(this.cbLeft);
		this.Controls.Add(this.cbBottom);
		this.Controls.Add(this.cbTop);
		this.Controls.Add(this.borderPreview);
		this.Controls.Add(this.btnCancel);
		this.Controls.Add(this.btnOK);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.lblBorder);
		this.Controls.Add(this.lblPreview);
		this.Controls.Add(this.gbAlignment);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "BorderEditorDialog";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Border Style";
		this.gbAlignment.ResumeLayout(false);
		this.gbAlignment.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.nudWidth)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion
}
