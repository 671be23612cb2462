using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Common.WinForms
{
    partial class DirListBox
    {
        private System.ComponentModel.IContainer? components = null;
        private TreeView tree;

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
            this.tree = new TreeView();
            this.SuspendLayout();
            //
            // tree
            //
            this.tree.Dock = DockStyle.Fill;
            this.tree.Location = new Point(0, 0);
            this.tree.Name = "tree";
            this.tree.ShowLines = false;
            this.tree.ShowPlusMinus = false;
            this.tree.ShowRootLines = false;
            this.tree.Size = new Size(256, 256);
            this.tree.TabIndex = 0;
            this.tree.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.OnDoubleClickNode);
            //
            // DirListBox
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tree);
            this.Name = "DirListBox";
            this.Size = new Size(256, 256);
            this.ResumeLayout(false);
        }
    }
}
