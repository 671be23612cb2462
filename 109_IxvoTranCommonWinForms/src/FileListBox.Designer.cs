using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Common.WinForms
{
    partial class FileListBox
    {
        private System.ComponentModel.IContainer? components = null;
        private ListView listBox;
        private ColumnHeader columnHeader;

        ///<inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listBox = new ListView();
            this.columnHeader = new ColumnHeader();
            this.SuspendLayout();
            //
            // listBox
            //
            this.listBox.Columns.AddRange(new ColumnHeader[] { this.columnHeader });
            this.listBox.Dock = DockStyle.Fill;
            this.listBox.FullRowSelect = true;
            this.listBox.HeaderStyle = ColumnHeaderStyle.None;
            this.listBox.LabelWrap = false;
            this.listBox.Location = new Point(0, 0);
            this.listBox.MultiSelect = false;
            this.listBox.Name = "listBox";
            this.listBox.Size = new Size(256, 256);
            this.listBox.TabIndex = 0;
            this.listBox.UseCompatibleStateImageBehavior = false;
            this.listBox.View = View.Details;
            this.listBox.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            this.listBox.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            //
            // columnHeader
            //
            this.columnHeader.Text = "";
            //
            // FileListBox
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.listBox);
            this.Name = "FileListBox";
            this.Size = new Size(256, 256);
            this.ResumeLayout(false);
        }
    }
}
