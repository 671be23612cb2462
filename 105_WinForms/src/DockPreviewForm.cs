using System;
using System.Windows.Forms;
using System.Drawing;
using IxvoTran.UI.WinForms;

/// <summary>
/// Borderless, half-transparent overlay showing where a dragged panel would dock.
/// </summary>
internal class DockPreviewForm : Form
{
	private System.ComponentModel.IContainer components = null;

	IxvoTran.UI.WinForms.DockControl m_dockCtrl;
	/// <summary>
	/// Initializes a new instance of the DockPreviewForm class.
	/// </summary>
	/// <param name="dockCtrl"></param>
	public DockPreviewForm(IxvoTran.UI.WinForms.DockControl dockCtrl)
	{
		// Designer setup runs first, so the dock control's preview color replaces its
		// MenuHighlight default.
		InitializeComponent();		
		m_dockCtrl = dockCtrl;		
		this.BackColor = m_dockCtrl.DockPreviewColor;
		this.Opacity = 0.5;				
	}

	protected override void OnSizeChanged(EventArgs e)
	{
		base.OnSizeChanged(e);
		// Repaints the whole form after a resize, not only the newly exposed area.
		Invalidate();
	}

	protected override void OnPaint(PaintEventArgs e)
	{		
		base.OnPaint(e);
	}

	/// <summary>
	/// Clean up any resources being used. Clean the components from the container.
	/// </summary>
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

	#region Windows Form Designer generated code
	/// <summary>
	/// This method is required for Windows Forms designer support. Initialize the preview form.  
	/// </summary>
	void InitializeComponent()
	{
		this.SuspendLayout();
		// 
		// DockControlPreview
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.SystemColors.MenuHighlight;
		this.ClientSize = new System.Drawing.Size(284, 262);
		this.DoubleBuffered = true;
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.Name = "DockControlPreview";
		this.Opacity = 0.5;
		this.ShowInTaskbar = false;
		this.Text = "DockControlPreview";
		this.TransparencyKey = System.Drawing.Color.Transparent;
		this.ResumeLayout(false);

	}
		#endregion

}
