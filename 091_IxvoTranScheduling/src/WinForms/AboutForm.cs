using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxvoTran.Scheduling.WinForms
{
	internal class AboutForm : Form
	{
		private Panel      _panel;
		private Label      _lblCopyright;
		private Label      _lblTitle;
		private LinkLabel  _linkMain;
		private LinkLabel  _linkControl;
		private PictureBox _frame;
		private PictureBox _line1;
		private PictureBox _line2;
        private Label _lblVersion;
        private System.ComponentModel.Container components;
        private PictureBox _icon;


		public AboutForm()
		{
			InitializeComponent();

            // GetExecutingAssembly returns the assembly that holds this form, so the version shown
            // is that library's and not the host application's.
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            System.Version version = executingAssembly.GetName().Version;
            _lblVersion.Text = "Version " + version.ToString();
		}


		private void _linkControl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("http://ixvotran.example/planner.html");
		}


		private void _linkMain_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("http://ixvotran.example/");
		}


		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
            this._panel = new System.Windows.Forms.Panel();
            this._lblVersion = new System.Windows.Forms.Label();
            this._line2 = new System.Windows.Forms.PictureBox();
            this._linkMain = new System.Windows.Forms.LinkLabel();
            this._line1 = new System.Windows.Forms.PictureBox();
            this._lblCopyright = new System.Windows.Forms.Label();
            this._lblTitle = new System.Windows.Forms.Label();
            this._icon = new System.Windows.Forms.PictureBox();
            this._linkControl = new System.Windows.Forms.LinkLabel();
            this._frame = new System.Windows.Forms.PictureBox();
            this._panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._line2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._line1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._icon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._frame)).BeginInit();
            this.SuspendLayout();
            // 
            // _panel
            // 
            this._panel.BackColor = System.Drawing.Color.Lavender;
            this._panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._panel.Controls.Add(this._lblVersion);
            this._panel.Controls.Add(this._line2);
            this._panel.Controls.Add(this._linkMain);
            this._panel.Controls.Add(this._line1);
            this._panel.Controls.Add(this._lblCopyright);
            this._panel.Controls.Add(this._lblTitle);
            this._panel.Controls.Add(this._icon);
            this._panel.Controls.Add(this._linkControl);
            this._panel.Controls.Add(this._frame);
            this._panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panel.Location = new System.Drawing.Point(0, 0);
            this._panel.Name = "_panel";
            this._panel.Padding = new System.Windows.Forms.Padding(1);
            this._panel.Size = new System.Drawing.Size(457, 266);
            this._panel.TabIndex = 0;
            // 
            // _lblVersion
            // 
            this._lblVersion.AutoSize = true;
            this._lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this._lblVersion.Location = new System.Drawing.Point(64, 44);
            this._lblVersion.Name = "_lblVersion";
            this._lblVersion.Size = new System.Drawing.Size(0, 13);
            this._lblVersion.TabIndex = 8;
            // 
            // _line2
            // 
            this._line2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._line2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._line2.Location = new System.Drawing.Point(11, 239);
            this._line2.Name = "_line2";
            this._line2.Size = new System.Drawing.Size(433, 1);
            this._line2.TabIndex = 7;
            this._line2.TabStop = false;
            // 
            // _linkMain
            // 
            this._linkMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._linkMain.AutoSize = true;
            this._linkMain.LinkArea = new System.Windows.Forms.LinkArea(63, 21);
            this._linkMain.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this._linkMain.Location = new System.Drawing.Point(11, 109);
            this._linkMain.Name = "_linkMain";
            this._linkMain.Size = new System.Drawing.Size(420, 17);
            this._linkMain.TabIndex = 5;
            this._linkMain.TabStop = true;
            this._linkMain.Text = "For information about IxvoTran, please visit our website at: http://ixvotran." +
                "example/.";
            this._linkMain.UseCompatibleTextRendering = true;
            this._linkMain.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._linkMain_LinkClicked);
            // 
            // _line1
            // 
            this._line1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._line1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._line1.Location = new System.Drawing.Point(11, 64);
            this._line1.Name = "_line1";
            this._line1.Size = new System.Drawing.Size(433, 1);
            this._line1.TabIndex = 3;
            this._line1.TabStop = false;
            // 
            // _lblCopyright
            // 
            this._lblCopyright.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._lblCopyright.AutoSize = true;
            this._lblCopyright.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this._lblCopyright.Location = new System.Drawing.Point(244, 243);
            this._lblCopyright.Name = "_lblCopyright";
            this._lblCopyright.Size = new System.Drawing.Size(200, 13);
            this._lblCopyright.TabIndex = 2;
            this._lblCopyright.Text = "Copyright © 2005-2016, IxvoTran LLC.";
            this._lblCopyright.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _lblTitle
            // 
            this._lblTitle.AutoSize = true;
            this._lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblTitle.Location = new System.Drawing.Point(64, 24);
            this._lblTitle.Name = "_lblTitle";
            this._lblTitle.Size = new System.Drawing.Size(232, 17);
            this._lblTitle.TabIndex = 1;
            this._lblTitle.Text = "IxvoTran.Scheduling Control";
            // 
            // _icon
            // 
            this._icon.Image = global::IxvoTran.Scheduling.Cache.Resources.IxvoTranScheduling;
            this._icon.Location = new System.Drawing.Point(21, 19);
            this._icon.Name = "_icon";
            this._icon.Size = new System.Drawing.Size(38, 38);
            this._icon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._icon.TabIndex = 0;
            this._icon.TabStop = false;
            // 
            // _linkControl
            // 
            this._linkControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._linkControl.AutoSize = true;
            this._linkControl.LinkArea = new System.Windows.Forms.LinkArea(54, 33);
            this._linkControl.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this._linkControl.Location = new System.Drawing.Point(11, 87);
            this._linkControl.Name = "_linkControl";
            this._linkControl.Size = new System.Drawing.Size(433, 17);
            this._linkControl.TabIndex = 5;
            this._linkControl.TabStop = true;
            this._linkControl.Text = "For more information about the control, please visit: http://ixvotran.example/planne" +
                "r.html.";
            this._linkControl.UseCompatibleTextRendering = true;
            this._linkControl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._linkControl_LinkClicked);
            // 
            // _frame
            // 
            this._frame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._frame.Dock = System.Windows.Forms.DockStyle.Fill;
            this._frame.Location = new System.Drawing.Point(1, 1);
            this._frame.Name = "_frame";
            this._frame.Size = new System.Drawing.Size(453, 262);
            this._frame.TabIndex = 6;
            this._frame.TabStop = false;
            // 
            // AboutForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(457, 266);
            this.Controls.Add(this._panel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About IxvoTran.Scheduling";
            this._panel.ResumeLayout(false);
            this._panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._line2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._line1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._icon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._frame)).EndInit();
            this.ResumeLayout(false);

		}
	}
}
