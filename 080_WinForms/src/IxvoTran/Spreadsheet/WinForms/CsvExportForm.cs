/*
 * Shows a modal dialog where the user picks the encoding, quote character and separator for
 * writing a worksheet to CSV, and keeps those choices in a CsvExporter built by the constructor.
 * The constructor builds the controls, tags the separator radio buttons with their characters and
 * then fills the controls from the starting options. Only when the dialog closes with OK does
 * OnClosing copy the control values into the exporter; any other close leaves the constructor
 * values in place. The Quote, Separator and Encoding properties read back from that exporter, and
 * Export writes to the stored path with it, so callers show the dialog before calling Export.
 * Owner-draw handlers render the combo box items.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet.WinForms
{
    /// <summary>
    /// Represents a form for setting options when exporting to CSV.
    /// </summary>
    public class CsvExportForm : Form
    {
        private readonly string filePath;

        /// <summary>
        /// Holds the options the dialog reports and exports with; OnClosing updates it on OK.
        /// </summary>
        private CsvExporter exporter;

        /// <summary>
        /// Starting quote character; PopulateControls uses it to preselect the quote combo box.
        /// </summary>
        private char quote;

        /// <summary>
        /// Starting separator; PopulateControls matches it against the radio button tags, or puts
        /// it in the custom text box.
        /// </summary>
        private char separator;

        private Encoding encoding;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox optionsGroupBox;

        private System.Windows.Forms.ComboBox quoteDelimiterComboBox;

        private System.Windows.Forms.Label label3;

        private System.Windows.Forms.GroupBox separatorGroupBox;

        private System.Windows.Forms.TextBox customSeparatorText;

        private System.Windows.Forms.RadioButton customSeparator;

        private System.Windows.Forms.RadioButton space;

        private System.Windows.Forms.RadioButton commaCharacter;

        private System.Windows.Forms.RadioButton semicolon;

        private System.Windows.Forms.RadioButton tabCharacter;

        private BufferedPanel buttonsPanel;

        private System.Windows.Forms.Button cancelButton;

        private System.Windows.Forms.Button okButton;

        private System.Windows.Forms.ComboBox encodingComboBox;

        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.Panel optionsPanel;

          /// <summary>
        /// Initializes a new instance of the <see cref="CsvExportForm" /> class.
        /// </summary>
        /// <param name="workbook">The <see cref="Workbook" /> that is exported.</param>
        /// <param name="filePath">The full path of the file to export to.</param>
        public CsvExportForm(Workbook workbook, string filePath)
            : this(workbook, filePath, '"', ',', Encoding.UTF8)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CsvExportForm" /> class.
        /// </summary>
        /// <param name="workbook">The <see cref="Workbook" /> that is exported.</param>
        /// <param name="filePath">The full path of the file to export to.</param>
        /// <param name="quoteDelimiter">The character that delimits quoted parts of the CSV content.</param>
        /// <param name="separator">The character used to separate cell values.</param>
        public CsvExportForm(Workbook workbook, string filePath, char quoteDelimiter, char separator)
            : this(workbook, filePath, quoteDelimiter, separator, Encoding.UTF8)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CsvExportForm" /> class.
        /// </summary>
        /// <param name="workbook">The <see cref="Workbook" /> that is exported.</param>
        /// <param name="filePath">The full path of the file to export to.</param>
        /// <param name="quoteDelimiter">The character that delimits quoted parts of the CSV content.</param>
        /// <param name="separator">The character used to separate cell values.</param>
        /// <param name="encoding">The character encoding to use when reading the CSV document.</param>
        public CsvExportForm(Workbook workbook, string filePath, char quoteDelimiter, char separator, Encoding encoding)
        {
            InitializeComponent();
            
            // Runs after InitializeComponent, because the controls must exist before they can be
            // localized.
            workbook.Localization.Localize(this);

            // These char tags replace the empty-string tags set in InitializeComponent, and they
            // must be set before PopulateControls. That method compares the separator with
            // char.Equals(object), which matches only a boxed char of the same value, so a string
            // tag would never match.
            this.tabCharacter.Tag = '\t';
            this.semicolon.Tag = ';';
            this.commaCharacter.Tag = ',';
            this.space.Tag = ' ';

            this.filePath = filePath;
            this.quote = quoteDelimiter;
            this.separator = separator;
            this.encoding = encoding;
            this.exporter = new CsvExporter()
            {
                Quote = this.quote,
                Separator = this.separator,
                Encoding = this.encoding
            };

            var fi = new FileInfo(filePath);
            // The title is formatted with the file name only when the target folder exists;
            // otherwise the form keeps the title it already had.
            if (fi.Directory.Exists)
            {
                this.Text = string.Format(workbook.Localization["csv.export.title"], fi.Name);
            }

            this.PopulateControls();
            this.customSeparator.CheckedChanged += CustomSeparatorCheckedChanged;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Escape, Cancel or the close box give a result other than OK, so the exporter keeps
            // its constructor values.
            if (this.DialogResult == DialogResult.OK)
            {
                this.exporter.Encoding = encodingComboBox.SelectedItem as Encoding;
                this.exporter.Quote = (char)this.quoteDelimiterComboBox.SelectedItem;
                if (this.customSeparator.Checked)
                {
                    if (!string.IsNullOrEmpty(this.customSeparatorText.Text))
                    {
                        // Only the first character of the custom text is used, so "||" gives '|'.
                        // Empty text leaves the separator as it was.
                        this.exporter.Separator = this.customSeparatorText.Text[0];
                    }
                }
                else
                {
                    // Takes the Tag of the first checked radio button in the separator group,
                    // which is one of the chars set in the constructor.
                    this.exporter.Separator = (char)this.separatorGroupBox.Controls
                        .Cast<Control>()
                        .Where(c => c is RadioButton && ((c) as RadioButton).Checked)
                        .Select(c => c.Tag)
                        .FirstOrDefault();
                }
            }

            // Runs after the exporter is updated, so handlers of the base closing event already
            // see the new options.
            base.OnClosing(e);
        }

        /// <summary>
        /// Exports the specified <see cref="Worksheet" /> to CSV.
        /// </summary>
        /// <param name="worksheet">The exported worksheet.</param>
        public void Export(Worksheet worksheet)
        {
            // Writes with whatever options the exporter holds at the time of the call, so call it
            // after the dialog has closed with OK.
            exporter.Export(worksheet, filePath);
        }

        /// <summary>
        /// Gets the character that delimits quoted parts of the CSV content.
        /// </summary>
        public char Quote 
        { 
            // Returns the exporter's value, which holds the constructor value until the dialog is
            // confirmed.
            get { return exporter.Quote; } 
        }

        /// <summary>
        /// Gets the character used to separate cell values.
        /// </summary>
        public char Separator 
        { 
            // Reads the exporter, so it returns the constructor value until the dialog is
            // confirmed.
            get { return exporter.Separator; } 
        }

        /// <summary>
        /// Gets the character encoding to use when reading the CSV document.
        /// </summary>
        public Encoding Encoding 
        {
            get { return exporter.Encoding; }
        }

        /// <summary>
        /// Makes the controls show the options given to the constructor. It must run after the
        /// radio button tags are set.
        /// </summary>
        private void PopulateControls()
        {
            // Lists every encoding the platform reports, turned into Encoding objects and sorted
            // by display name, for DrawEncodingItem to render.
            this.encodingComboBox.DataSource = Encoding.GetEncodings()
                .Select(e => e.GetEncoding())
                .OrderBy(e => e.EncodingName)
                .ToList();
            this.encodingComboBox.SelectedItem = encoding;

            // Only double and single quote are offered as quote delimiters.
            this.quoteDelimiterComboBox.DataSource = new char[] { '"', '\'' };
            this.quoteDelimiterComboBox.SelectedItem = quote;

            var found = false;
            // Visits the group's controls in the order they were added. The custom radio button
            // has no tag, so it never matches here.
            foreach (var rb in this.separatorGroupBox.Controls)
            {
                if (rb is RadioButton)
                {
                    var radioButton = rb as RadioButton;
                    // Radio buttons before the match are set to unchecked, and the loop stops at
                    // the first match. For ';', the semicolon button is checked.
                    radioButton.Checked = this.separator.Equals(radioButton.Tag);
                    found = radioButton.Checked;
                    if (found)
                    {
                        break;
                    }
                }
            }

            // A separator with no matching button, such as '|', selects Other and puts "|" in the
            // text box.
            if (!found)
            {
                this.customSeparator.Checked = true;
            }
            // The text box is editable only while Other is selected.
            this.customSeparatorText.Enabled = this.customSeparator.Checked;
            if (this.customSeparatorText.Enabled)
            {
                this.customSeparatorText.Text = this.separator.ToString();
            }
        }

        /// <summary>
        /// Keeps the text box enabled only while Other is checked, and moves focus to it so the
        /// user can type straight away.
        /// </summary>
        private void CustomSeparatorCheckedChanged(object sender, EventArgs e)
        {
            this.customSeparatorText.Enabled = this.customSeparator.Checked;
            if (this.customSeparatorText.Enabled)
            {
                this.customSeparatorText.Focus();
            }
        }

        /// <summary>
        /// Owner-draw handler that prints each item's CultureInfo display name, using colors chosen
        /// from the item's state.
        /// </summary>
        private void DrawCultureItem(object sender, DrawItemEventArgs e)
        {
            // An index of -1 means there is no item to draw, so returning here avoids indexing the
            // Items collection.
            if (e.Index == -1)
            {
                return;
            }

            var comboBox = sender as ComboBox;
            e.DrawBackground();
            e.DrawFocusRectangle();
            
            Brush bgBrush, itemBrush;
            // Disabled is checked before Selected, so a disabled item uses the control colors even
            // when it is selected.
            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                bgBrush = new SolidBrush(SystemColors.Control);
                itemBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                bgBrush = new SolidBrush(SystemColors.Highlight);
                itemBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                bgBrush = new SolidBrush(comboBox.BackColor);
                itemBrush = new SolidBrush(comboBox.ForeColor);
            }

            e.Graphics.FillRectangle(bgBrush, e.Bounds);

            var item = comboBox.Items[e.Index] as System.Globalization.CultureInfo;
            e.Graphics.DrawString(item.DisplayName, this.Font, itemBrush, e.Bounds);

            // Each call creates new brushes, so both are disposed here to release their GDI+
            // resources.
            itemBrush.Dispose();
            bgBrush.Dispose();
        }

        /// <summary>
        /// Same drawing steps as DrawCultureItem, but prints each Encoding's EncodingName instead
        /// of its type name.
        /// </summary>
        private void DrawEncodingItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1)
            {
                return;
            }

            var comboBox = sender as ComboBox;
            e.DrawBackground();
            e.DrawFocusRectangle();
            
            Brush bgBrush, itemBrush;
            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                bgBrush = new SolidBrush(SystemColors.Control);
                itemBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                bgBrush = new SolidBrush(SystemColors.Highlight);
                itemBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                bgBrush = new SolidBrush(comboBox.BackColor);
                itemBrush = new SolidBrush(comboBox.ForeColor);
            }

            e.Graphics.FillRectangle(bgBrush, e.Bounds);

            var item = comboBox.Items[e.Index] as Encoding;
            e.Graphics.DrawString(item.EncodingName, this.Font, itemBrush, e.Bounds);

            itemBrush.Dispose();
            bgBrush.Dispose();
        }

        /// <summary>
        /// Same drawing steps for plain items, printing each item's ToString text; the quote combo
        /// box uses it to show its characters.
        /// </summary>
        private void DrawCommonItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1)
            {
                return;
            }

            var comboBox = sender as ComboBox;
            e.DrawBackground();
            e.DrawFocusRectangle();

            Brush bgBrush, itemBrush;
            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                bgBrush = new SolidBrush(SystemColors.Control);
                itemBrush = new SolidBrush(SystemColors.ControlDark);
            }
            else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                bgBrush = new SolidBrush(SystemColors.Highlight);
                itemBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                bgBrush = new SolidBrush(comboBox.BackColor);
                itemBrush = new SolidBrush(comboBox.ForeColor);
            }

            e.Graphics.FillRectangle(bgBrush, e.Bounds);

            var item = comboBox.Items[e.Index].ToString();
            e.Graphics.DrawString(item, this.Font, itemBrush, e.Bounds);

            itemBrush.Dispose();
            bgBrush.Dispose();
        }

        
        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only when Dispose is called from code, not from the
            // finalizer.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree: an options panel docked at the top and a button panel docked at
        /// the bottom. The OK and Cancel buttons carry their DialogResult values and act as the
        /// Accept and Cancel buttons, which sets the result that OnClosing checks.
        /// </summary>
        private void InitializeComponent()
        {
            this.optionsGroupBox = new System.Windows.Forms.GroupBox();
            this.encodingComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.quoteDelimiterComboBox = new System.Windows.Forms.ComboBox();
            this.separatorGroupBox = new System.Windows.Forms.GroupBox();
            this.customSeparatorText = new System.Windows.Forms.TextBox();
            this.customSeparator = new System.Windows.Forms.RadioButton();
            this.space = new System.Windows.Forms.RadioButton();
            this.commaCharacter = new System.Windows.Forms.RadioButton();
            this.semicolon = new System.Windows.Forms.RadioButton();
            this.tabCharacter = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.optionsPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.buttonsPanel = new BufferedPanel();
            this.optionsGroupBox.SuspendLayout();
            this.separatorGroupBox.SuspendLayout();
            this.optionsPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // optionsGroupBox
            // 
            this.optionsGroupBox.Controls.Add(this.encodingComboBox);
            this.optionsGroupBox.Controls.Add(this.label1);
            this.optionsGroupBox.Controls.Add(this.quoteDelimiterComboBox);
            this.optionsGroupBox.Controls.Add(this.separatorGroupBox);
            this.optionsGroupBox.Controls.Add(this.label3);
            this.optionsGroupBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.optionsGroupBox.Location = new System.Drawing.Point(10, 10);
            this.optionsGroupBox.Name = "csv.export.title.options";
            this.optionsGroupBox.Size = new System.Drawing.Size(359, 120);
            this.optionsGroupBox.TabIndex = 0;
            this.optionsGroupBox.TabStop = false;
            this.optionsGroupBox.Text = "@common.options";
            // 
            // encodingComboBox
            // 
            this.encodingComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.encodingComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.encodingComboBox.DropDownWidth = 250;
            this.encodingComboBox.FormattingEnabled = true;
            this.encodingComboBox.Location = new System.Drawing.Point(71, 19);
            this.encodingComboBox.Name = "csv.export.title.encoding";
            this.encodingComboBox.Size = new System.Drawing.Size(117, 21);
            this.encodingComboBox.TabIndex = 3;
            this.encodingComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawEncodingItem);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 22);
            this.label1.Name = "csv.encoding";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "@common.encoding";
            // 
            // quoteDelimiterComboBox
            // 
            this.quoteDelimiterComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.quoteDelimiterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.quoteDelimiterComboBox.FormattingEnabled = true;
            this.quoteDelimiterComboBox.Location = new System.Drawing.Point(269, 19);
            this.quoteDelimiterComboBox.Name = "csv.export.title.quoteDelimiter";
            this.quoteDelimiterComboBox.Size = new System.Drawing.Size(77, 21);
            this.quoteDelimiterComboBox.TabIndex = 6;
            this.quoteDelimiterComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawCommonItem);
            // 
            // separatorGroupBox
            // 
            this.separatorGroupBox.Controls.Add(this.customSeparatorText);
            this.separatorGroupBox.Controls.Add(this.customSeparator);
            this.separatorGroupBox.Controls.Add(this.space);
            this.separatorGroupBox.Controls.Add(this.commaCharacter);
            this.separatorGroupBox.Controls.Add(this.semicolon);
            this.separatorGroupBox.Controls.Add(this.tabCharacter);
            this.separatorGroupBox.Location = new System.Drawing.Point(9, 46);
            this.separatorGroupBox.Name = "csv.export.title.separator";
            this.separatorGroupBox.Size = new System.Drawing.Size(344, 68);
            this.separatorGroupBox.TabIndex = 4;
            this.separatorGroupBox.TabStop = false;
            this.separatorGroupBox.Text = "@common.separator";
            // 
            // customSeparatorText
            // 
            this.customSeparatorText.Enabled = false;
            this.customSeparatorText.Location = new System.Drawing.Point(210, 20);
            this.customSeparatorText.Name = "csv.export.title.specifySeparator";
            this.customSeparatorText.Size = new System.Drawing.Size(127, 20);
            this.customSeparatorText.TabIndex = 5;
            // 
            // customSeparator
            // 
            this.customSeparator.AutoSize = true;
            this.customSeparator.Location = new System.Drawing.Point(153, 21);
            this.customSeparator.Name = "csv.export.title.chooseOther";
            this.customSeparator.Size = new System.Drawing.Size(51, 17);
            this.customSeparator.TabIndex = 4;
            this.customSeparator.TabStop = true;
            this.customSeparator.Text = "@common.other";
            this.customSeparator.UseVisualStyleBackColor = true;
            this.customSeparator.CheckedChanged += new System.EventHandler(this.CustomSeparatorCheckedChanged);
            // 
            // space
            // 
            this.space.AutoSize = true;
            this.space.Location = new System.Drawing.Point(87, 44);
            this.space.Name = "csv.export.title.space";
            this.space.Size = new System.Drawing.Size(56, 17);
            this.space.TabIndex = 3;
            this.space.TabStop = true;
            this.space.Tag = "";
            this.space.Text = "@common.space";
            this.space.UseVisualStyleBackColor = true;
            // 
            // commaCharacter
            // 
            this.commaCharacter.AutoSize = true;
            this.commaCharacter.Location = new System.Drawing.Point(87, 21);
            this.commaCharacter.Name = "csv.export.title.comma";
            this.commaCharacter.Size = new System.Drawing.Size(60, 17);
            this.commaCharacter.TabIndex = 2;
            this.commaCharacter.TabStop = true;
            this.commaCharacter.Tag = "";
            this.commaCharacter.Text = "@common.comma";
            this.commaCharacter.UseVisualStyleBackColor = true;
            // 
            // semicolon
            // 
            this.semicolon.AutoSize = true;
            this.semicolon.Location = new System.Drawing.Point(7, 44);
            this.semicolon.Name = "csv.export.title.semicolon";
            this.semicolon.Size = new System.Drawing.Size(74, 17);
            this.semicolon.TabIndex = 1;
            this.semicolon.TabStop = true;
            this.semicolon.Tag = "";
            this.semicolon.Text = "@common.semicolon";
            this.semicolon.UseVisualStyleBackColor = true;
            // 
            // tabCharacter
            // 
            this.tabCharacter.AutoSize = true;
            this.tabCharacter.Location = new System.Drawing.Point(7, 20);
            this.tabCharacter.Name = "csv.export.title.tab";
            this.tabCharacter.Size = new System.Drawing.Size(44, 17);
            this.tabCharacter.TabIndex = 0;
            this.tabCharacter.TabStop = true;
            this.tabCharacter.Tag = "";
            this.tabCharacter.Text = "@common.tab";
            this.tabCharacter.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(194, 22);
            this.label3.Name = "csv.export.title.quote_delimiter";
            this.label3.Size = new System.Drawing.Size(69, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "@common.delimiter";
            // 
            // optionsPanel
            // 
            this.optionsPanel.Controls.Add(this.optionsGroupBox);
            this.optionsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.optionsPanel.Location = new System.Drawing.Point(0, 0);
            this.optionsPanel.Name = "csv.export.title.panel";
            this.optionsPanel.Padding = new System.Windows.Forms.Padding(10);
            this.optionsPanel.Size = new System.Drawing.Size(378, 140);
            this.optionsPanel.TabIndex = 0;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(281, 10);
            this.cancelButton.Name = "csv.export.title.cancel";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "@common.cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(200, 10);
            this.okButton.Name = "csv.export.title.ok";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "@common.ok";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Controls.Add(this.okButton);
            this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonsPanel.Location = new System.Drawing.Point(0, 129);
            this.buttonsPanel.Name = "csv.export.title.buttonsPanel";
            this.buttonsPanel.Size = new System.Drawing.Size(378, 45);
            this.buttonsPanel.TabIndex = 2;
            // 
            // CsvExportForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(378, 174);
            this.Controls.Add(this.optionsPanel);
            this.Controls.Add(this.buttonsPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "csv.export.title";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "@csv.export.title";
            this.optionsGroupBox.ResumeLayout(false);
            this.optionsGroupBox.PerformLayout();
            this.separatorGroupBox.ResumeLayout(false);
            this.separatorGroupBox.PerformLayout();
            this.optionsPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
