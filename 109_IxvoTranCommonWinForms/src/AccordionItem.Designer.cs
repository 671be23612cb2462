using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Common.WinForms
{
    partial class AccordionItem
    {
        private System.ComponentModel.IContainer? components = null;
        private Panel header;
        private Panel content;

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
            this.header = new Panel();
            this.content = new Panel();
            this.SuspendLayout();
            //
            // header
            //
            this.header.BackColor = SystemColors.ControlLight;
            this.header.Dock = DockStyle.Top;
            this.header.Location = new Point(0, 0);
            this.header.Name = "header";
            this.header.Size = new Size(150, 30);
            this.header.TabIndex = 1;
            //
            // content
            //
            this.content.Dock = DockStyle.Fill;
            this.content.Location = new Point(0, 30);
            this.content.Name = "content";
            this.content.Size = new Size(150, 120);
            this.content.TabIndex = 0;
            //
            // AccordionItem
            //
            this.Controls.Add(this.content);
            this.Controls.Add(this.header);
            this.Name = "AccordionItem";
            this.Size = new Size(150, 150);
            this.ResumeLayout(false);
        }
    }
}
