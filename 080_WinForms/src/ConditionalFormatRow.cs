/*
 * A WinForms user control that edits one conditional-format rule of a workbook and previews its
 * style. The constructor fills two combo boxes with the enum values and loads the rule's fields
 * with the updating flag raised, so setup does not write back into the rule. After that, combo and
 * text-box edits write straight into the IConditionalFormat, and combo changes re-run UpdateLayout
 * to show and place the operand boxes. Clicking the header collapses the row, which resizes it and
 * raises Changed. The Format button opens FormatForm and repaints the preview panel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using IxvoTran.Spreadsheet;
using IxvoTran.Spreadsheet.WinForms;

[ToolboxItem(false)]
internal class ConditionalFormatRow : System.Windows.Forms.UserControl
{
	/// <summary>
	/// The rule being edited; the event handlers change it in place rather than building a copy.
	/// </summary>
	private IxvoTran.Spreadsheet.IConditionalFormat conditionalFormat;

	public ConditionalFormatRow(	IxvoTran.Spreadsheet.Workbook workbook,
				IConditionalFormat format,
				int index )
		: base()
	{
		InitializeComponent();

		workbook.Localization.Localize(this);

		this.index = index;
		this.workbook = workbook;
		this.conditionalFormat = format;

		// Setting DataSource and SelectedItem fires SelectedIndexChanged, which
		// InitializeComponent already wired; this flag makes those handlers return early.
		updating = true;
		Height = 30;
		titleLabel.Text = BuildTitle();
		typeLabel.Text = FormatHelpers.DescribeConditionalFormat(this.conditionalFormat);

		ruleComboBox.DataSource = Enum.GetValues(typeof(ConditionalFormatType));
		ruleComboBox.SelectedItem = format.Type;
		ruleComboBox.DrawItem += ruleComboBox_DrawItem;
		operatorComboBox.DataSource = Enum.GetValues(typeof(ComparisonOperator));
		operatorComboBox.SelectedItem = format.Operator;
		operatorComboBox.DrawItem += operatorComboBox_DrawItem;
		firstTextBox.Text = format.First;
		// The TextChanged handlers are attached only after the initial text is set, so loading the
		// values does not echo back into the rule.
		firstTextBox.TextChanged += firstTextBox_TextChanged;
		secondTextBox.Text = format.Second;
		secondTextBox.TextChanged += secondTextBox_TextChanged;
		updating = false;

		UpdateLayout();
	}

	/// <summary>
	/// Raised only from UpdateCollapsedState, so a container can re-layout when this row's height
	/// changes.
	/// </summary>
	public event EventHandler Changed;

	/// <summary>
	/// Setting this only swaps the reference; the controls, title and layout are not reloaded.
	/// </summary>
	public IxvoTran.Spreadsheet.IConditionalFormat ConditionalFormat
	{
		get { return this.conditionalFormat; }
		set { this.conditionalFormat = value; }
	}

	private int index;
	/// <summary>
	/// Setting the index also rebuilds the header title, which shows the number.
	/// </summary>
	public int Index
	{
		get { return index; }
		set
		{
			index = value;
			titleLabel.Text = BuildTitle();
		}
	}

	/// <summary>
	/// Formats a localized template from the resource table with the current index.
	/// </summary>
	public string BuildTitle()
	{
		return string.Format(workbook.Localization[ResourceStrings.GetString(12894)], this.index);
	}

	private bool updating;

	private Workbook workbook;

	private bool collapsed;
	public bool Collapsed
	{
		get { return collapsed; }
		set
		{
			// The equality guard skips the resize and the Changed event when the value is
			// unchanged.
			if ( collapsed == value )
				return;

			collapsed = value;
			UpdateCollapsedState();
		}
	}

	private void OnChanged(EventArgs e)
	{
		if ( Changed != null )
			Changed(this, e);
	}

	/// <summary>
	/// When collapsed, the header summary is cleared and the height becomes 103. When expanded, the
	/// summary is rebuilt from the rule and the height returns to 30.
	/// </summary>
	private void UpdateCollapsedState()
	{
		if ( Collapsed )
		{
			typeLabel.Text = "";
			Height = 103;
		}
		else
		{
			typeLabel.Text = FormatHelpers.DescribeConditionalFormat(this.conditionalFormat);
			Height = 30;
		}

		OnChanged(EventArgs.Empty);
	}

	private void formatButton_Click(object sender, EventArgs e)
	{
		Workbook book = workbook;

		IStyle style = this.conditionalFormat.Style;
		// A rule without a style seeds the dialog with the default style.
		if ( style == null )
			style = Style.DefaultStyle;

		FormatForm form = new FormatForm(book, style);
		if ( form.ShowDialog() == DialogResult.OK )
		{
			form.Apply(this.conditionalFormat.Style);
			stylePanel.Invalidate();
		}
	}

	private void stylePanel_Paint(object sender, PaintEventArgs e)
	{
		// With no style there is nothing to preview, and the panel keeps its transparent
		// background.
		if ( this.conditionalFormat.Style == null )
			return;

		Rectangle bounds = stylePanel.ClientRectangle;

		// Each style attribute that is missing falls back to Style.DefaultStyle: background, font
		// name, size, font style and text colour.
		using ( Brush b = this.conditionalFormat.Style.Background != null ?
				this.conditionalFormat.Style.Background.CreateGdiBrush(bounds) :
				Style.DefaultStyle.Background.CreateGdiBrush(bounds) )
			e.Graphics.FillRectangle(b, bounds);

		FontStyle fontStyle = FormatHelpers.CombineFontStyle(this.conditionalFormat.Style.FontBold, this.conditionalFormat.Style.FontItalic,
			this.conditionalFormat.Style.FontUnderline, this.conditionalFormat.Style.FontStrikeout,
			Style.DefaultStyle.FontStyle);

		using ( Font font = new Font(
				!string.IsNullOrEmpty(this.conditionalFormat.Style.FontName) ? this.conditionalFormat.Style.FontName : Style.DefaultStyle.FontName,
				this.conditionalFormat.Style.FontSize.HasValue ? (float)this.conditionalFormat.Style.FontSize.Value : (float)Style.DefaultStyle.FontSize.Value,
				fontStyle ) )
		{
			string text = workbook.Localization["Sample text"];
			Size textSize = TextRenderer.MeasureText(
				e.Graphics, text, font );

			// Centres the text in the panel. For a 200-wide panel and 80-wide text, left = 0 + 100
			// - 40 = 60.
			Rectangle textRect = new Rectangle(
				bounds.Left + bounds.Width / 2 - textSize.Width / 2,
				bounds.Top + bounds.Height / 2 - textSize.Height / 2,
				textSize.Width, textSize.Height );

			using ( Brush textBrush = new SolidBrush(this.conditionalFormat.Style.TextColor.HasValue ?
				this.conditionalFormat.Style.TextColor.Value : Style.DefaultStyle.TextColor.Value) )
				e.Graphics.DrawString(text, font, textBrush, textRect);
		}
	}

	/// <summary>
	/// A Formula rule shows only the first box, widened to span from 146 to 479 over the operator
	/// combo's place. Other types show the operator combo and place the first box at 273, width
	/// 100.
	/// </summary>
	private void UpdateLayout()
	{
		ConditionalFormatType type = ConditionalFormat.Type;
		ComparisonOperator op = ConditionalFormat.Operator;

		if ( type == ConditionalFormatType.Formula)
		{
			operatorComboBox.Visible = secondTextBox.Visible = false;
			firstTextBox.Visible = true;
			firstTextBox.Left = 146;
			firstTextBox.Width = 333;
			return;
		}

		operatorComboBox.Visible = secondTextBox.Visible = true;
		firstTextBox.Left = 273;
		firstTextBox.Width = 100;

		// An operator not listed here keeps the second box visible and leaves the first box's
		// visibility as it was.
		switch ( op )
		{
			case ComparisonOperator.Between:
			case ComparisonOperator.NotBetween:
				firstTextBox.Visible = true;
				secondTextBox.Visible = true;
				secondTextBox.Left = 379;
				break;

			case ComparisonOperator.EqualTo:
			case ComparisonOperator.NotEqualTo:
			case ComparisonOperator.GreaterThan:
			case ComparisonOperator.GreaterThanOrEqualTo:
			case ComparisonOperator.LessThan:
			case ComparisonOperator.LessThanOrEqualTo:
				firstTextBox.Visible = true;
				secondTextBox.Visible = false;
				break;

			// Top-10 operators take their single operand in the second box, moved to the first
			// box's position.
			case ComparisonOperator.Top10Items:
			case ComparisonOperator.Top10Percent:
				firstTextBox.Visible = false;
				secondTextBox.Visible = true;
				secondTextBox.Left = 273;
				break;
		}
	}

	private void ruleComboBox_SelectedIndexChanged(object sender, EventArgs e)
	{
		// SelectedIndex is -1 when the list has no selection, so the cast of SelectedItem below is
		// skipped.
		if ( updating || this.ruleComboBox.SelectedIndex == -1 )
			return;

		ConditionalFormat.Type = (ConditionalFormatType)this.ruleComboBox.SelectedItem;
		UpdateLayout();
	}

	private void operatorComboBox_SelectedIndexChanged(object sender, EventArgs e)
	{
		if ( updating || this.operatorComboBox.SelectedIndex == -1 )
			return;

		ConditionalFormat.Operator = (ComparisonOperator)this.operatorComboBox.SelectedItem;
		UpdateLayout();
	}

	private void header_MouseClick(object sender, MouseEventArgs e)
	{
		// A header click only collapses the row; clicking while it is collapsed does nothing here.
		if ( !Collapsed )
		{
			Collapsed = true;
		}
	}

	/// <summary>
	/// Disposes the designer container, then the base control.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if ( disposing )
		{
			if ( components != null )
				components.Dispose();
		}

		base.Dispose(disposing);
	}

	#region Class Designer generated code

	private System.ComponentModel.IContainer components = null;

	private void InitializeComponent()
	{
		this.bodyPanel = new BufferedPanel();
		this.formatButton = new System.Windows.Forms.Button();
		this.stylePanel = new BufferedPanel();
		this.ruleComboBox = new System.Windows.Forms.ComboBox();
		this.operatorComboBox = new System.Windows.Forms.ComboBox();
		this.secondTextBox = new System.Windows.Forms.TextBox();
		this.firstTextBox = new System.Windows.Forms.TextBox();
		this.headerPanel = new BufferedPanel();
		this.typeLabel = new System.Windows.Forms.Label();
		this.titleLabel = new System.Windows.Forms.Label();
		this.bodyPanel.SuspendLayout();
		this.headerPanel.SuspendLayout();
		this.SuspendLayout();
		// 
		// bodyPanel
		// 
		this.bodyPanel.BackColor = System.Drawing.Color.White;
		this.bodyPanel.Controls.Add(this.formatButton);
		this.bodyPanel.Controls.Add(this.stylePanel);
		this.bodyPanel.Controls.Add(this.ruleComboBox);
		this.bodyPanel.Controls.Add(this.operatorComboBox);
		this.bodyPanel.Controls.Add(this.secondTextBox);
		this.bodyPanel.Controls.Add(this.firstTextBox);
		this.bodyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.bodyPanel.Location = new System.Drawing.Point(0, 0x1e);
		this.bodyPanel.Name = "flsConditionalFormatItem";
		this.bodyPanel.Size = new System.Drawing.Size(490, 69);
		this.bodyPanel.TabIndex = 0x6;
		// 
		// formatButton
		// 
		this.formatButton.Location = new System.Drawing.Point(19, 0x25);
		this.formatButton.Name = ResourceStrings.GetString(13308);
		this.formatButton.Size = new System.Drawing.Size(121, 23);
		this.formatButton.TabIndex = 8;
		this.formatButton.Text = "Format...";
		this.formatButton.UseVisualStyleBackColor = true;
		this.formatButton.Click += new System.EventHandler(this.formatButton_Click);
		// 
		// stylePanel
		// 
		this.stylePanel.BackColor = System.Drawing.Color.Transparent;
		this.stylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.stylePanel.Location = new System.Drawing.Point(146, 0x1e);
		this.stylePanel.Name = "sepStyle";
		this.stylePanel.Size = new System.Drawing.Size(0x14d, 0x25);
		this.stylePanel.TabIndex = 7;
		this.stylePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.stylePanel_Paint);
		// 
		// ruleComboBox
		// 
		this.ruleComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
		this.ruleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.ruleComboBox.FormattingEnabled = true;
		this.ruleComboBox.Location = new System.Drawing.Point(19, 5);
		this.ruleComboBox.Name = "cmbRule";
		this.ruleComboBox.Size = new System.Drawing.Size(0x79, 21);
		this.ruleComboBox.TabIndex = 1;
		this.ruleComboBox.SelectedIndexChanged += new System.EventHandler(this.ruleComboBox_SelectedIndexChanged);
		// 
		// operatorComboBox
		// 
		this.operatorComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
		this.operatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.operatorComboBox.FormattingEnabled = true;
		this.operatorComboBox.Location = new System.Drawing.Point(146, 5);
		this.operatorComboBox.Name = "cmbOperation";
		this.operatorComboBox.Size = new System.Drawing.Size(0x79, 21);
		this.operatorComboBox.TabIndex = 2;
		this.operatorComboBox.SelectedIndexChanged += new System.EventHandler(this.operatorComboBox_SelectedIndexChanged);
		// 
		// secondTextBox
		// 
		this.secondTextBox.Location = new System.Drawing.Point(379, 5);
		this.secondTextBox.Name = "txtSecond";
		this.secondTextBox.Size = new System.Drawing.Size(100, 20);
		this.secondTextBox.TabIndex = 4;
		// 
		// firstTextBox
		// 
		this.firstTextBox.Location = new System.Drawing.Point(0x111, 5);
		this.firstTextBox.Name = "txtFirst";
		this.firstTextBox.Size = new System.Drawing.Size(100, 20);
		this.firstTextBox.TabIndex = 3;
		// 
		// headerPanel
		// 
		this.headerPanel.BackColor = System.Drawing.Color.White;
		this.headerPanel.Controls.Add(this.typeLabel);
		this.headerPanel.Controls.Add(this.titleLabel);
		this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
		this.headerPanel.Location = new System.Drawing.Point(0, 0);
		this.headerPanel.Name = "pnlHeader";
		this.headerPanel.Size = new System.Drawing.Size(490, 30);
		this.headerPanel.TabIndex = 5;
		this.headerPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.header_MouseClick);
		// 
		// typeLabel
		// 
		this.typeLabel.AutoEllipsis = true;
		this.typeLabel.Location = new System.Drawing.Point(146, 10);
		this.typeLabel.Name = "lblType";
		this.typeLabel.Size = new System.Drawing.Size(0x14d, 0xc);
		this.typeLabel.TabIndex = 1;
		this.typeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.typeLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.header_MouseClick);
		// 
		// titleLabel
		// 
		this.titleLabel.Location = new System.Drawing.Point(3, 10);
		this.titleLabel.Name = "lblTitle";
		this.titleLabel.Size = new System.Drawing.Size(137, 12);
		this.titleLabel.TabIndex = 0;
		this.titleLabel.Text = "Conditional Format:";
		this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.titleLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.header_MouseClick);
		// 
		// ConditionalFormatItem
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.Controls.Add(this.bodyPanel);
		this.Controls.Add(this.headerPanel);
		this.MinimumSize = new System.Drawing.Size(494, 30);
		this.Name = "ConditionalFormatItem";
		this.Size = new System.Drawing.Size(490, 0x63);
		this.bodyPanel.ResumeLayout(false);
		this.bodyPanel.PerformLayout();
		this.headerPanel.ResumeLayout(false);
		this.ResumeLayout(false);
	}

	#endregion

	private BufferedPanel bodyPanel;
	private BufferedPanel stylePanel;
	private BufferedPanel headerPanel;
	private System.Windows.Forms.Label typeLabel;
	private System.Windows.Forms.Label titleLabel;
	private System.Windows.Forms.ComboBox ruleComboBox;
	private System.Windows.Forms.ComboBox operatorComboBox;
	private System.Windows.Forms.TextBox firstTextBox;
	private System.Windows.Forms.Button formatButton;
	private System.Windows.Forms.TextBox secondTextBox;

	#region combos custom paint...

	/// <summary>
	/// Items are boxed enum values from the DataSource, and each is drawn with
	/// FormatHelpers.EnumToText rather than its enum name.
	/// </summary>
	private void ruleComboBox_DrawItem(object sender, DrawItemEventArgs e)
	{
		ConditionalFormatType type =
			(ConditionalFormatType)
			this.ruleComboBox.Items[e.Index];

		e.DrawBackground();

		using ( Brush textBrush = new SolidBrush(
			e.ForeColor) )
			e.Graphics.DrawString(
				FormatHelpers.EnumToText(type),
				e.Font, textBrush, e.Bounds.Location );

		e.DrawFocusRectangle();
	}

	/// <summary>
	/// Same owner-draw as the rule combo, applied to the comparison operators.
	/// </summary>
	private void operatorComboBox_DrawItem(object sender, DrawItemEventArgs e)
	{
		ComparisonOperator type =
			(ComparisonOperator)
			this.operatorComboBox.Items[e.Index];

		e.DrawBackground();

		using ( Brush textBrush = new SolidBrush(
			e.ForeColor) )
			e.Graphics.DrawString(
				FormatHelpers.EnumToText(type),
				e.Font, textBrush, e.Bounds.Location );

		e.DrawFocusRectangle();
	}

	#endregion

	/// <summary>
	/// Every keystroke copies the raw text into the rule, with no parsing or validation.
	/// </summary>
	private void firstTextBox_TextChanged(object sender, EventArgs e)
	{
		ConditionalFormat.First = this.firstTextBox.Text;
	}

	/// <summary>
	/// The second operand is stored the same way, even while its box is hidden.
	/// </summary>
	private void secondTextBox_TextChanged(object sender, EventArgs e)
	{
		ConditionalFormat.Second = this.secondTextBox.Text;
	}
}
