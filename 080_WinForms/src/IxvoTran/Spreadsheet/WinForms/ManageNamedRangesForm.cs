/*
 * Lets the user edit a workbook's named ranges on a working copy, then write them back. The
 * constructor copies each named range into copy and adds a list view row in the same order, so row
 * i always stands for copy[i]. The text box handlers, Define and Delete keep both lists in step.
 * The workbook changes only when the caller invokes Apply after the dialog closes. The suspend
 * flag mutes the TextChanged handlers while code fills the boxes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet.WinForms
{
    /// <summary>
    /// Represents the Manage Named Ranges dialog box.
    /// </summary>
    public class ManageNamedRangesForm : Form
    {
        /// <summary>
        /// Working list whose order matches namedRangeListView.Items, so SelectedIndices[0] indexes
        /// both.
        /// </summary>
        private List<NamedRange> copy;
        private CellRange selection;
        private Workbook workbook;
        /// <summary>
        /// While true, OnNameTextChanged and OnRangeTextChanged return at once, so loading a
        /// selection is not validated or written back.
        /// </summary>
        private bool suspend;

        private IContainer components;
        private ListView namedRangeListView;
        private ColumnHeader nameColumnHeader;
        private ColumnHeader rangeColumnHeader;
        private TextBox nameTextBox;
        private TextBox rangeTextBox;
        private Label rangeLabel;
        private Label nameLabel;
        private Button defineButton;
        private Button deleteButton;
        private GroupBox propertyPanel;
        private BufferedPanel buttonPanel;
        private Button cancelButton;
        private Button okButton;
        private ErrorProvider errorProvider;

        /// <summary>
        /// Initializes a new instance of the <see langword="ManageNamedRangesForm"/> class.
        /// </summary>
        public ManageNamedRangesForm(Workbook workbook, CellRange selection)
        {
            InitializeComponent();
            workbook.Localization.Localize(this);

            this.workbook = workbook;
            this.selection = selection;

            copy = new List<NamedRange>();

            foreach (NamedRange range in workbook.NamedRanges)
            {
                // Each entry is a new NamedRange built from the name and range, so edits here
                // leave the workbook's own objects as they are until Apply.
                copy.Add(new NamedRange(range.Name, range.CellRange));

                ListViewItem listViewItem = new ListViewItem(range.Name);
                listViewItem.SubItems.Add(range.CellRange);

                namedRangeListView.Items.Add(listViewItem);
            }

            // The edit panel is enabled only when there is at least one entry to edit.
            if (copy.Count > 0)
            {
                propertyPanel.Enabled = true;
                namedRangeListView.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Applies the list of named ranges to the current workbook.
        /// </summary>
        public void Apply(Workbook workbook)
        {
            // The workbook's list is replaced wholesale and then takes the copy's own instances,
            // so deletions and renames both carry over.
            workbook.NamedRanges.Clear();

            foreach (NamedRange range in copy)
                workbook.NamedRanges.Add(range);
        }

        private void OnNameTextChanged(object sender, EventArgs e)
        {
            if (suspend)
                return;

            // An invalid name sets the error and leaves copy unchanged; the box keeps the bad text
            // only until OnNameTextLeave restores the stored name.
            if (!NamedRange.IsValidName(nameTextBox.Text))
            {
                errorProvider.SetError(nameTextBox, this.workbook.Localization[ResourceStrings.GetString(16052)]);
            }
            else
            {
                // Relies on a selected row; the text boxes sit in propertyPanel, which is disabled
                // when nothing is selected.
                copy[namedRangeListView.SelectedIndices[0]].Name = nameTextBox.Text;
                namedRangeListView.SelectedItems[0].Text = nameTextBox.Text;
                errorProvider.SetError(nameTextBox, "");
            }
        }

        private void OnNameTextLeave(object sender, EventArgs e)
        {
            // On leaving the box, its text returns to the last accepted value, discarding any
            // invalid edit.
            if (namedRangeListView.SelectedItems.Count > 0)
            {
                nameTextBox.Text = copy[namedRangeListView.SelectedIndices[0]].Name;
            }
        }

        private void OnRangeTextChanged(object sender, EventArgs e)
        {
            if (suspend)
                return;

            CellRef cellRef = new CellRef(rangeTextBox.Text);
            // Empty text or a CellRef that reports itself invalid only shows the error; the stored
            // range is kept.
            if (string.IsNullOrEmpty(rangeTextBox.Text) == true || cellRef.IsValid == false)
            {
                errorProvider.SetError(rangeTextBox, this.workbook.Localization[ResourceStrings.GetString(16016)]);
            }
            else
            {
                string cellRefString = cellRef.ToString();
                // The stored text is the CellRef's own ToString form. If the resource pattern
                // finds a match in it, that form is stored as is. Otherwise it is formatted
                // together with the entry's current WorksheetName.
                string worksheetName = new Regex(ResourceStrings.GetString(16002)).Match(cellRefString).Value;
                copy[namedRangeListView.SelectedIndices[0]].CellRange = string.IsNullOrEmpty(worksheetName) == false ?
                    cellRefString : string.Format(ResourceStrings.GetString(16014),
                    copy[namedRangeListView.SelectedIndices[0]].WorksheetName, cellRefString);

                // The list row shows the plain ToString form, which can differ from the stored
                // range string.
                namedRangeListView.SelectedItems[0].SubItems[1].Text = cellRef.ToString();
                errorProvider.SetError(rangeTextBox, "");
            }
        }

        private void OnRangeTextLeave(object sender, EventArgs e)
        {
            if (namedRangeListView.SelectedItems.Count > 0)
            {
                rangeTextBox.Text = copy[namedRangeListView.SelectedIndices[0]].CellRange;
            }
        }

        private void OnNamedRangeSelectedIndexChanged(object sender, EventArgs e)
        {
            if (namedRangeListView.SelectedIndices.Count == 0)
            {
                deleteButton.Enabled = false;
                propertyPanel.Enabled = false;
                return;
            }

            deleteButton.Enabled = true;
            propertyPanel.Enabled = true;

            int index = namedRangeListView.SelectedIndices[0];

            // Guards the two assignments so that loading an entry does not re-enter the change
            // handlers.
            suspend = true;
            nameTextBox.Text = copy[index].Name;
            rangeTextBox.Text = copy[index].CellRange;
            suspend = false;
        }

        // Opens the define names dialog box
        private void OnDefineButtonClick(object sender, EventArgs e)
        {
            // The new range starts with an empty name, the current selection and the selection's
            // worksheet.
            using (DefineNamedRangeForm dlg = new DefineNamedRangeForm(this.workbook, selection.Worksheet, "", this.selection))
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // Even after OK, the dialog's NamedRange may be null, in which case nothing is
                // added.
                if (dlg.NamedRange != null)
                {
                    copy.Add(dlg.NamedRange);
                    ListViewItem item = new ListViewItem(dlg.NamedRange.Name);
                    item.SubItems.Add(dlg.NamedRange.CellRange);

                    namedRangeListView.Items.Add(item);
                    // Selecting the new last row loads it into the boxes through
                    // OnNamedRangeSelectedIndexChanged.
                    namedRangeListView.Items[namedRangeListView.Items.Count - 1].Selected = true;
                }
            }
        }

        // Removes the selected item from the lists
        private void OnDeleteButtonClick(object sender, EventArgs e)
        {
            if (namedRangeListView.SelectedItems.Count > 0)
            {
                int index = namedRangeListView.SelectedIndices[0];
                // Removing from both lists at the same index keeps row i matched to copy[i].
                copy.RemoveAt(index);
                namedRangeListView.Items.RemoveAt(index);

                if (namedRangeListView.Items.Count > 0)
                {
                    // After a delete, the last row is selected, not the neighbour of the removed
                    // one.
                    namedRangeListView.Items[namedRangeListView.Items.Count - 1].Selected = true;
                }
                else
                {
                    // With no rows left, the boxes are cleared under suspend so that empty text is
                    // not validated.
                    suspend = true;
                    nameTextBox.Text = "";
                    rangeTextBox.Text = "";
                    suspend = false;
                }
            }       
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the errorProvider created in InitializeComponent.
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and takes control names and captions from ResourceStrings. Delete and
        /// the edit panel start disabled. OK and Cancel set the DialogResult that ShowDialog
        /// returns to the caller.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ManageNamedRangesForm));
            namedRangeListView = new ListView();
            nameColumnHeader = new ColumnHeader();
            rangeColumnHeader = new ColumnHeader();
            nameTextBox = new TextBox();
            rangeTextBox = new TextBox();
            rangeLabel = new Label();
            nameLabel = new Label();
            defineButton = new Button();
            deleteButton = new Button();
            propertyPanel = new GroupBox();
            errorProvider = new ErrorProvider(components);
            okButton = new Button();
            cancelButton = new Button();
            buttonPanel = new BufferedPanel();
            propertyPanel.SuspendLayout();
            ((ISupportInitialize)errorProvider).BeginInit();
            buttonPanel.SuspendLayout();
            SuspendLayout();

            // namedRangeListView
            namedRangeListView.Columns.AddRange(new ColumnHeader[] { nameColumnHeader, rangeColumnHeader });
            namedRangeListView.FullRowSelect = true;
            namedRangeListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            namedRangeListView.HideSelection = false;
            namedRangeListView.Location = new Point(13, 13);
            namedRangeListView.MultiSelect = false;
            namedRangeListView.Name = ResourceStrings.GetString(16100);
            namedRangeListView.Size = new Size(409, 181);
            namedRangeListView.TabIndex = 0;
            namedRangeListView.UseCompatibleStateImageBehavior = false;
            namedRangeListView.View = View.Details;
            namedRangeListView.SelectedIndexChanged += new EventHandler(OnNamedRangeSelectedIndexChanged);

            // nameColumnHeader
            nameColumnHeader.Text = ResourceStrings.GetString(16089);
            nameColumnHeader.Width = 200;

            // rangeColumnHeader
            rangeColumnHeader.Text = ResourceStrings.GetString(16092);
            rangeColumnHeader.Width = 200;

            // nameTextBox
            nameTextBox.Location = new Point(74, 19);
            nameTextBox.Name = ResourceStrings.GetString(16066);
            nameTextBox.Size = new Size(227, 20);
            nameTextBox.TabIndex = 1;
            nameTextBox.TextChanged += new EventHandler(OnNameTextChanged);
            nameTextBox.Leave += new EventHandler(OnNameTextLeave);

            // rangeTextBox
            rangeTextBox.Location = new Point(74, 45);
            rangeTextBox.Name = ResourceStrings.GetString(16074);
            rangeTextBox.Size = new Size(227, 20);
            rangeTextBox.TabIndex = 3;
            rangeTextBox.TextChanged += new EventHandler(OnRangeTextChanged);
            rangeTextBox.Leave += new EventHandler(OnRangeTextLeave);

            // rangeLabel
            rangeLabel.AutoSize = true;
            rangeLabel.Location = new Point(6, 48);
            rangeLabel.Name = ResourceStrings.GetString(16185);
            rangeLabel.Size = new Size(54, 13);
            rangeLabel.TabIndex = 2;
            rangeLabel.Text = ResourceStrings.GetString(16190);

            // nameLabel
            nameLabel.AutoSize = true;
            nameLabel.Location = new Point(6, 22);
            nameLabel.Name = ResourceStrings.GetString(16170);
            nameLabel.Size = new Size(35, 13);
            nameLabel.TabIndex = 0;
            nameLabel.Text = ResourceStrings.GetString(16147);

            // defineButton
            defineButton.Location = new Point(347, 217);
            defineButton.Name = ResourceStrings.GetString(16153);
            defineButton.Size = new Size(75, 23);
            defineButton.TabIndex = 2;
            defineButton.Text = ResourceStrings.GetString(16158);
            defineButton.UseVisualStyleBackColor = true;
            defineButton.Click += new EventHandler(OnDefineButtonClick);

            // deleteButton
            deleteButton.Enabled = false;
            deleteButton.Location = new Point(347, 243);
            deleteButton.Name = ResourceStrings.GetString(16133);
            deleteButton.Size = new Size(75, 23);
            deleteButton.TabIndex = 3;
            deleteButton.Text = ResourceStrings.GetString(16249);
            deleteButton.UseVisualStyleBackColor = true;
            deleteButton.Click += new EventHandler(OnDeleteButtonClick);

            // propertyPanel
            propertyPanel.Controls.Add(nameLabel);
            propertyPanel.Controls.Add(nameTextBox);
            propertyPanel.Controls.Add(rangeTextBox);
            propertyPanel.Controls.Add(rangeLabel);
            propertyPanel.Enabled = false;
            propertyPanel.Location = new Point(13, 200);
            propertyPanel.Name = ResourceStrings.GetString(16230);
            propertyPanel.Size = new Size(328, 76);
            propertyPanel.TabIndex = 1;
            propertyPanel.TabStop = false;
            propertyPanel.Text = ResourceStrings.GetString(16238);

            // errorProvider
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errorProvider.ContainerControl = this;
            errorProvider.Icon = (Icon)resources.GetObject(ResourceStrings.GetString(16213));

            // okButton
            okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(266, 10);
            okButton.Name = ResourceStrings.GetString(16198);
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 0;
            okButton.Text = ResourceStrings.GetString(16204);
            okButton.UseVisualStyleBackColor = true;

            // cancelButton
            cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(347, 10);
            cancelButton.Name = ResourceStrings.GetString(16305);
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 1;
            cancelButton.Text = ResourceStrings.GetString(16315);
            cancelButton.UseVisualStyleBackColor = true;

            // buttonPanel
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Controls.Add(okButton);
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.Location = new Point(0, 279);
            buttonPanel.Name = ResourceStrings.GetString(16288);
            buttonPanel.Size = new Size(434, 45);
            buttonPanel.TabIndex = 4;

            // ManageNamedRangesForm
            AcceptButton = okButton;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(434, 324);
            Controls.Add(buttonPanel);
            Controls.Add(propertyPanel);
            Controls.Add(deleteButton);
            Controls.Add(defineButton);
            Controls.Add(namedRangeListView);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = ResourceStrings.GetString(16280);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = ResourceStrings.GetString(16366);
            propertyPanel.ResumeLayout(false);
            propertyPanel.PerformLayout();
            ((ISupportInitialize)errorProvider).EndInit();
            buttonPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
