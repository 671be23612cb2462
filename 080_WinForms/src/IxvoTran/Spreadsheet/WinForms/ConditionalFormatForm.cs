/*
 * Lets the user edit a working copy of a style's conditional formats, one ConditionalFormatRow per
 * format, without touching the original until Apply runs. The constructor deep-copies the style
 * into result, and Build wraps each copied format in a numbered row. The New and Remove buttons
 * change both the row list and result's formats, then RefreshButtons re-lays out the single-column
 * panel. At most one row at a time is left with Collapsed set, and that row is the one Remove acts
 * on. The withholdDisplay flag stops Changed handlers and panel refreshes from running while
 * several rows are being updated in a batch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet.WinForms
{
    /// <summary>
    /// Displays a form with a list of conditional formats applied to a sheet.
    /// </summary>
    public class ConditionalFormatForm : Form
    {
        private Workbook workbook;
        /// <summary>
        /// Working copy that the form edits. Apply copies its formats out, and Rebuild replaces it
        /// with a fresh copy.
        /// </summary>
        private Style result;
        /// <summary>
        /// Target of the Apply button. This may be null, in which case the form edits a copy of
        /// Style.DefaultStyle and the Apply button writes nothing.
        /// </summary>
        private IStyle currentStyle;

        private List<ConditionalFormatRow> items;
        /// <summary>
        /// While true, RefreshButtons and ButtonAdd_Click return at once, so batch changes to
        /// Collapsed cause a single refresh at the end.
        /// </summary>
        private bool withholdDisplay = false;

        private IContainer components = null;
        private Button buttonNew;
        private BufferedTableLayoutPanel itemsPanel;
        private Button buttonRemove;
        private Panel borderPanel;
        private Label label1;
        private BufferedPanel bottomPanel;
        private Button buttonApply;
        private Button buttonCancel;
        private Button buttonOK;

        /// <summary>
        /// Creates new instance of the ConditionalFormatForm class.
        /// </summary>
        /// <param name="workbook">The currently edited workbook.</param>
        /// <param name="style">The style whose conditional formats are edited.</param>
        public ConditionalFormatForm(Workbook workbook, IStyle style)
        {
            InitializeComponent();

            workbook.Localization.Localize(this);

            this.itemsPanel.HorizontalScroll.Enabled =
                this.itemsPanel.HorizontalScroll.Visible = false;
            this.itemsPanel.Padding = new Padding(0, 0,
                SystemInformation.VerticalScrollBarWidth, 0);
            this.label1.Visible = true;

            this.workbook = workbook;
            currentStyle = style;

            this.result = CopyStyle(style ?? Style.DefaultStyle);
            this.Build();
        }

        /// <summary>
        /// Each format is re-added and its style copied, so the copy's formats are separate objects
        /// from the source's and can be edited or removed without changing the source.
        /// </summary>
        private Style CopyStyle(IStyle s)
        {
            var copy = new Style(s.Worksheet, s);

            copy.ConditionalFormats.Clear();
            foreach (var cf in s.ConditionalFormats)
            {
                var newCF = copy.ConditionalFormats.Add(cf.Type, cf.Operator, cf.First, cf.Second);
                FormatHelpers.CopyStyleTo(cf.Style, newCF.Style);
            }

            return copy;
        }

        /// <summary>
        /// Applies the current set of conditional formats to the target style.
        /// Overrides all current conditional formats.
        /// </summary>
        /// <param name="target">The target style.</param>
        public void Apply(IStyle target)
        {
            // Clearing first makes the target end up with exactly result's formats, in the same
            // order, rather than a merge.
            target.ConditionalFormats.Clear();

            foreach (var cf in result.ConditionalFormats)
            {
                var newCF = target.ConditionalFormats.Add(cf.Type, cf.Operator, cf.First, cf.Second);
                FormatHelpers.CopyStyleTo(cf.Style, newCF.Style);
            }
        }

        private void Build()
        {
            int countEntry = 0;
            if (this.result.ConditionalFormats.Count() > 0)
            {
                this.label1.Visible = false;

                // The pre-increment numbers the rows from 1, so three formats give indexes 1, 2
                // and 3.
                this.items = this.result.ConditionalFormats.Cast<IConditionalFormat>()
                    .Select(cf => new ConditionalFormatRow(this.workbook, cf, ++countEntry))
                    .ToList();
                // The last row starts as the selected one, so Remove works straight away.
                this.items[this.items.Count - 1].Collapsed = true;
                foreach (var item in this.items)
                    item.Changed += ButtonAdd_Click;
            }
            else
            {
                this.items = new List<ConditionalFormatRow>();
            }

            RefreshButtons();
        }

        private void Rebuild()
        {
            // Copies from currentStyle again, so after Apply the rows show what the target now
            // holds.
            this.result = CopyStyle(this.currentStyle ?? Style.DefaultStyle);
            this.Build();
            this.label1.Visible = (this.items.Count == 0);
        }

        private ConditionalFormatRow GetEntry()
        {
            // Returns the first row with Collapsed set, or null when there is none.
            return this.items.Where(i => i.Collapsed).FirstOrDefault();
        }

        private void RefreshButtons()
        {
            if (this.withholdDisplay)
                return;

            // Scrolling is turned off while the panel's rows are torn down and re-added, then
            // turned back on once layout has resumed.
            this.itemsPanel.AutoScroll = false;
            this.itemsPanel.SuspendLayout(); 
            this.itemsPanel.Controls.Clear();
            this.itemsPanel.RowCount = this.items.Count;
            // Each Add raises ControlAdded, which places the row at its index in items.
            this.items.ForEach(i => this.itemsPanel.Controls.Add(i));
            this.itemsPanel.ResumeLayout(true);
            this.itemsPanel.AutoScroll = true;
        }

        private void ConditionalFormat_Add(ConditionalFormatRow cf)
        {
            this.withholdDisplay = true;
            cf.Changed += ButtonAdd_Click;
                this.label1.Visible = false;

            // Clears Collapsed on every other row so that the new row is the only one selected.
            this.items.ForEach(i => { if (i != cf) i.Collapsed = false; });

            this.withholdDisplay = false;

            RefreshButtons();

            this.itemsPanel.ScrollControlIntoView(cf);
        }

        private void ConditionalFormat_Remove(ConditionalFormatRow cf)
        {
            this.withholdDisplay = true;

            cf.Changed -= ButtonAdd_Click;
            // After a removal, the last remaining row becomes the selected one. If no rows are
            // left, the empty-list label is shown.
            if (items.Count > 0)
                items[items.Count - 1].Collapsed = true;
            else
                this.label1.Visible = true;

            // Renumbers the rows from 1 so there are no gaps. For example, removing row 2 of 3
            // leaves rows 1 and 2.
            for (int i = 0; i < this.items.Count; ++i)
                this.items[i].Index = i + 1;

            this.withholdDisplay = false;
            RefreshButtons();
        }

        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            if (this.withholdDisplay)
                return;

            var cond = sender as ConditionalFormatRow;
            // Only a row that has just become collapsed clears the others. A row that was cleared
            // causes no further work.
            if (cond.Collapsed)
            {
                this.withholdDisplay = true;
                this.items.ForEach(f => { if (f != cond) f.Collapsed = false; });
                this.withholdDisplay = false;
                RefreshButtons();
            }
        }

        private void ButtonNew_Click(object sender, EventArgs e)
        {
            // A new format starts as Simple and NotBetween with two empty operands, and is
            // numbered one past the current count.
            var newItem = new ConditionalFormatRow(this.workbook,
                this.result.ConditionalFormats.Add(ConditionalFormatType.Simple,
                    ComparisonOperator.NotBetween, "", ""), this.items.Count + 1);
            newItem.Collapsed = true;
            this.items.Add(newItem);
            ConditionalFormat_Add(newItem);
        }

        private void ButtonRemove_Click(object sender, EventArgs e)
        {
            var cond = GetEntry();
            if (cond != null)
            {
                this.items.Remove(cond);
                // The row and its format are removed together, so items and result stay in step.
                this.result.ConditionalFormats.Remove(cond.ConditionalFormat);
                ConditionalFormat_Remove(cond);
            }
        }

        private void ItemsPanel_ControlAdded(object sender, ControlEventArgs e)
        {
            var entry = e.Control as ConditionalFormatRow;
            int i = this.items.IndexOf(entry);
            this.itemsPanel.SetRow(e.Control, i);
        }

        /// <summary>
        /// OK and Cancel have no click handlers; they only close the form with a DialogResult. This
        /// handler and the public Apply are what write the edits to a style.
        /// </summary>
        private void BbtonApply_Click(object sender, EventArgs e)
        {
            if (this.currentStyle != null)
                Apply(this.currentStyle);
            Rebuild();
        }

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

        /// <summary>
        /// The black borderPanel sits one pixel outside itemsPanel on every side (11 against 12,
        /// and 521 by 432 against 519 by 430), so it draws a 1-pixel frame. Because it is added
        /// last, it lies behind the other controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonNew = new Button();
            this.buttonRemove = new Button();
            this.borderPanel = new Panel();
            this.label1 = new Label();
            this.itemsPanel = new BufferedTableLayoutPanel();
            this.bottomPanel = new BufferedPanel();
            this.buttonApply = new Button();
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new Point(11, 448);
            this.buttonNew.Name = ResourceStrings.GetString(12902);
            this.buttonNew.Size = new Size(75, 23);
            this.buttonNew.TabIndex = 1;
            this.buttonNew.Text = ResourceStrings.GetString(12306);
            this.buttonNew.UseVisualStyleBackColor = true;
            this.buttonNew.Click += new EventHandler(this.ButtonNew_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Location = new Point(92, 448);
            this.buttonRemove.Name = ResourceStrings.GetString(12288);
            this.buttonRemove.Size = new Size(75, 23);
            this.buttonRemove.TabIndex = 2;
            this.buttonRemove.Text = ResourceStrings.GetString(12387);
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new EventHandler(this.ButtonRemove_Click);
            // 
            // borderPanel
            // 
            this.borderPanel.BackColor = Color.Black;
            this.borderPanel.Location = new Point(11, 11);
            this.borderPanel.Name = ResourceStrings.GetString(12395);
            this.borderPanel.Size = new Size(521, 432);
            this.borderPanel.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(30, 30);
            this.label1.Name = ResourceStrings.GetString(13989);
            this.label1.Size = new Size(212, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = ResourceStrings.GetString(13958);
            // 
            // itemsPanel
            // 
            this.itemsPanel.AutoScroll = true;
            this.itemsPanel.ColumnCount = 1;
            this.itemsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.itemsPanel.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            this.itemsPanel.Location = new Point(12, 12);
            this.itemsPanel.Name = ResourceStrings.GetString(14034);
            this.itemsPanel.RowCount = 1;
            this.itemsPanel.RowStyles.Add(new RowStyle());
            this.itemsPanel.Size = new Size(519, 430);
            this.itemsPanel.TabIndex = 0;
            this.itemsPanel.ControlAdded += new ControlEventHandler(this.ItemsPanel_ControlAdded);
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.buttonApply);
            this.bottomPanel.Controls.Add(this.buttonCancel);
            this.bottomPanel.Controls.Add(this.buttonOK);
            this.bottomPanel.Dock = DockStyle.Bottom;
            this.bottomPanel.Location = new Point(0, 478);
            this.bottomPanel.Name = ResourceStrings.GetString(14017);
            this.bottomPanel.Size = new Size(543, 45);
            this.bottomPanel.TabIndex = 4;
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonApply.Location = new Point(457, 10);
            this.buttonApply.Name = ResourceStrings.GetString(14026);
            this.buttonApply.Size = new Size(75, 23);
            this.buttonApply.TabIndex = 5;
            this.buttonApply.Text = ResourceStrings.GetString(14133);
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new EventHandler(this.BbtonApply_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(376, 10);
            this.buttonCancel.Name = ResourceStrings.GetString(14138);
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = ResourceStrings.GetString(14116);
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(295, 10);
            this.buttonOK.Name = ResourceStrings.GetString(14125);
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = ResourceStrings.GetString(14099);
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // ConditionalFormatForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(543, 523);
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.itemsPanel);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonNew);
            this.Controls.Add(this.borderPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ResourceStrings.GetString(14100);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = ResourceStrings.GetString(14090);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
