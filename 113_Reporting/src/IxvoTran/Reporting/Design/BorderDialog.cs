/*
 * A border-formatting dialog that edits the four sides of a shared Border object. Each side takes
 * its pen settings from the dash-style list, color combo, width spinner and alignment radio
 * buttons. A side can be toggled from two places: a click on that edge of the BorderView preview,
 * or its image checkbox. Both paths write into the same border and then repaint the preview and
 * refresh that side's tooltip. The updating flag mutes the checkbox handlers while code sets
 * Checked, so syncing a checkbox never re-applies the pen settings. Assigning the Border property
 * swaps in the edited object and re-syncs the preview, checkboxes and tooltips.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using IxvoTran.Scripting;
using IxvoTran.Reporting;
using IxvoTran.Charting;
using Conv = IxvoTran.Convert;
	
namespace IxvoTran.Reporting.Design
{
	internal class BorderDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Container that owns the tooltip, so it is released in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox grpLine;
		private System.Windows.Forms.Label lbColor;
		private System.Windows.Forms.Label lbStyle;
		private System.Windows.Forms.NumericUpDown txWidth;
		private System.Windows.Forms.Label lbWidth;
		private System.Windows.Forms.Label lbPreview;
		private System.Windows.Forms.Label line1;
		private System.Windows.Forms.Label line2;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private BorderView borderView;
		private System.Windows.Forms.CheckBox cbTop;
		private System.Windows.Forms.CheckBox cbBottom;
		private System.Windows.Forms.CheckBox cbLeft;
		private System.Windows.Forms.CheckBox cbRight;
		private System.Windows.Forms.Label line4;
		private System.Windows.Forms.Label line3;
		
		/// <summary>
		/// The Border being edited. Every handler mutates it in place, and borderView is given the
		/// same instance, so Invalidate on the preview shows each edit.
		/// </summary>
		Border border;
		private System.Windows.Forms.Label lbAlignment;
		private IxvoTran.Reporting.Design.ColorCombo cbColor;
		private System.Windows.Forms.RadioButton rbOutset;
		private System.Windows.Forms.RadioButton rbInset;
		private System.Windows.Forms.RadioButton rbCenter;
		private System.Windows.Forms.ToolTip toolTip;

		/// <summary>
		/// Its SelectedItem is cast to DashStyle, and the Custom entry is treated as "no line":
		/// sides set while it is selected become invisible.
		/// </summary>
		private DashStyleListBox lstDash;
		/// <summary>
		/// True while code sets a checkbox's Checked, so the matching CheckedChanged handler
		/// returns early instead of overwriting the side.
		/// </summary>
		private bool updating;

		#region Windows Form Designer generated code
		
		/// <summary>
		/// Disposing components also disposes the tooltip created with it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Designer layout. Besides placing controls, it wires the four preview click events and
		/// the four checkbox CheckedChanged events to the handlers below.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.grpLine = new System.Windows.Forms.GroupBox();
			this.rbOutset = new System.Windows.Forms.RadioButton();
			this.rbInset = new System.Windows.Forms.RadioButton();
			this.rbCenter = new System.Windows.Forms.RadioButton();
			this.txWidth = new System.Windows.Forms.NumericUpDown();
			this.cbColor = new IxvoTran.Reporting.Design.ColorCombo();
			this.lbAlignment = new System.Windows.Forms.Label();
			this.lbWidth = new System.Windows.Forms.Label();
			this.lbColor = new System.Windows.Forms.Label();
			this.lbStyle = new System.Windows.Forms.Label();
			this.lstDash = new IxvoTran.Reporting.Design.DashStyleListBox();
			this.lbPreview = new System.Windows.Forms.Label();
			this.line1 = new System.Windows.Forms.Label();
			this.line2 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.cbTop = new System.Windows.Forms.CheckBox();
			this.cbBottom = new System.Windows.Forms.CheckBox();
			this.cbRight = new System.Windows.Forms.CheckBox();
			this.cbLeft = new System.Windows.Forms.CheckBox();
			this.line4 = new System.Windows.Forms.Label();
			this.line3 = new System.Windows.Forms.Label();
			this.borderView = new IxvoTran.Reporting.Design.BorderView();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.grpLine.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txWidth)).BeginInit();
			this.SuspendLayout();
			// 
			// grpLine
			// 
			this.grpLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpLine.Controls.Add(this.rbOutset);
			this.grpLine.Controls.Add(this.rbInset);
			this.grpLine.Controls.Add(this.rbCenter);
			this.grpLine.Controls.Add(this.txWidth);
			this.grpLine.Controls.Add(this.cbColor);
			this.grpLine.Controls.Add(this.lbAlignment);
			this.grpLine.Controls.Add(this.lbWidth);
			this.grpLine.Controls.Add(this.lbColor);
			this.grpLine.Controls.Add(this.lbStyle);
			this.grpLine.Controls.Add(this.lstDash);
			this.grpLine.Location = new System.Drawing.Point(260, 12);
			this.grpLine.Name = "grpLine";
			this.grpLine.Size = new System.Drawing.Size(130, 333);
			this.grpLine.TabIndex = 8;
			this.grpLine.TabStop = false;
			this.grpLine.Text = "Line";
			// 
			// rbOutset
			// 
			this.rbOutset.AutoSize = true;
			this.rbOutset.Location = new System.Drawing.Point(20, 299);
			this.rbOutset.Name = "rbOutset";
			this.rbOutset.Size = new System.Drawing.Size(56, 17);
			this.rbOutset.TabIndex = 6;
			this.rbOutset.Text = "Outset";
			this.rbOutset.UseVisualStyleBackColor = true;
			// 
			// rbInset
			// 
			this.rbInset.AutoSize = true;
			this.rbInset.Location = new System.Drawing.Point(20, 279);
			this.rbInset.Name = "rbInset";
			this.rbInset.Size = new System.Drawing.Size(48, 17);
			this.rbInset.TabIndex = 6;
			this.rbInset.Text = "Inset";
			this.rbInset.UseVisualStyleBackColor = true;
			// 
			// rbCenter
			// 
			this.rbCenter.AutoSize = true;
			this.rbCenter.Checked = true;
			this.rbCenter.Location = new System.Drawing.Point(20, 259);
			this.rbCenter.Name = "rbCenter";
			this.rbCenter.Size = new System.Drawing.Size(56, 17);
			this.rbCenter.TabIndex = 6;
			this.rbCenter.TabStop = true;
			this.rbCenter.Text = "Center";
			this.rbCenter.UseVisualStyleBackColor = true;
			// 
			// txWidth
			// 
			this.txWidth.DecimalPlaces = 1;
			this.txWidth.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.txWidth.Location = new System.Drawing.Point(6, 211);
			this.txWidth.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.txWidth.Name = "txWidth";
			this.txWidth.Size = new System.Drawing.Size(118, 20);
			this.txWidth.TabIndex = 5;
			// 
			// cbColor
			// 
			this.cbColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbColor.FormattingEnabled = true;
			this.cbColor.ItemHeight = 16;
			this.cbColor.Location = new System.Drawing.Point(6, 164);
			this.cbColor.Name = "cbColor";
			this.cbColor.SelectedColor = System.Drawing.Color.Black;
			this.cbColor.Size = new System.Drawing.Size(118, 22);
			this.cbColor.TabIndex = 3;
			// 
			// lbAlignment
			// 
			this.lbAlignment.AutoSize = true;
			this.lbAlignment.Location = new System.Drawing.Point(3, 243);
			this.lbAlignment.Name = "lbAlignment";
			this.lbAlignment.Size = new System.Drawing.Size(56, 13);
			this.lbAlignment.TabIndex = 4;
			this.lbAlignment.Text = "&Alignment:";
			// 
			// lbWidth
			// 
			this.lbWidth.AutoSize = true;
			this.lbWidth.Location = new System.Drawing.Point(3, 195);
			this.lbWidth.Name = "lbWidth";
			this.lbWidth.Size = new System.Drawing.Size(38, 13);
			this.lbWidth.TabIndex = 4;
			this.lbWidth.Text = "&Width:";
			// 
			// lbColor
			// 
			this.lbColor.AutoSize = true;
			this.lbColor.Location = new System.Drawing.Point(3, 148);
			this.lbColor.Name = "lbColor";
			this.lbColor.Size = new System.Drawing.Size(34, 13);
			this.lbColor.TabIndex = 2;
			this.lbColor.Text = "&Color:";
			// 
			// lbStyle
			// 
			this.lbStyle.AutoSize = true;
			this.lbStyle.Location = new System.Drawing.Point(6, 22);
			this.lbStyle.Name = "lbStyle";
			this.lbStyle.Size = new System.Drawing.Size(33, 13);
			this.lbStyle.TabIndex = 0;
			this.lbStyle.Text = "&Style:";
			// 
			// lstDash
			// 
			this.lstDash.BorderStyle = BorderStyle.None;
			this.lstDash.DrawMode = DrawMode.OwnerDrawFixed;
			this.lstDash.IntegralHeight = false;
			this.lstDash.ItemHeight = 16;
			this.lstDash.Location = new System.Drawing.Point(6, 38);
			this.lstDash.Name = "lstDash";
			this.lstDash.Size = new System.Drawing.Size(118, 99);
			this.lstDash.TabIndex = 1;
			// 
			// lbPreview
			// 
			this.lbPreview.AutoSize = true;
			this.lbPreview.Location = new System.Drawing.Point(12, 12);
			this.lbPreview.Name = "lbPreview";
			this.lbPreview.Size = new System.Drawing.Size(45, 13);
			this.lbPreview.TabIndex = 0;
			this.lbPreview.Text = "Preview";
			// 
			// line1
			// 
			this.line1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.line1.BackColor = SystemColors.ControlDark;
			this.line1.Location = new System.Drawing.Point(60, 17);
			this.line1.Name = "line1";
			this.line1.Size = new System.Drawing.Size(186, 1);
			this.line1.TabIndex = 1;
			// 
			// line2
			// 
			this.line2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.line2.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.line2.Location = new System.Drawing.Point(60, 18);
			this.line2.Name = "line2";
			this.line2.Size = new System.Drawing.Size(186, 1);
			this.line2.TabIndex = 2;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(315, 372);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(234, 372);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 11;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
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
			this.toolTip.SetToolTip(this.cbTop, "tooltip");
			this.cbTop.UseVisualStyleBackColor = true;
			this.cbTop.CheckedChanged += new System.EventHandler(this.cbTop_CheckedChanged);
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
			this.toolTip.SetToolTip(this.cbBottom, "tooltip");
			this.cbBottom.UseVisualStyleBackColor = true;
			this.cbBottom.CheckedChanged += new System.EventHandler(this.cbBottom_CheckedChanged);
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
			this.toolTip.SetToolTip(this.cbRight, "tooltip");
			this.cbRight.UseVisualStyleBackColor = true;
			this.cbRight.CheckedChanged += new System.EventHandler(this.cbRight_CheckedChanged);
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
			this.toolTip.SetToolTip(this.cbLeft, "tooltip");
			this.cbLeft.UseVisualStyleBackColor = true;
			this.cbLeft.CheckedChanged += new System.EventHandler(this.cbLeft_CheckedChanged);
			// 
			// line4
			// 
			this.line4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.line4.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.line4.Location = new System.Drawing.Point(12, 344);
			this.line4.Name = "line4";
			this.line4.Size = new System.Drawing.Size(234, 1);
			this.line4.TabIndex = 10;
			// 
			// line3
			// 
			this.line3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.line3.BackColor = System.Drawing.SystemColors.ControlDark;
			this.line3.Location = new System.Drawing.Point(12, 343);
			this.line3.Name = "line3";
			this.line3.Size = new System.Drawing.Size(234, 1);
			this.line3.TabIndex = 9;
			// 
			// borderView
			// 
			this.borderView.Location = new System.Drawing.Point(67, 35);
			this.borderView.Name = "borderView";
			this.borderView.Size = new System.Drawing.Size(156, 110);
			this.borderView.TabIndex = 3;
			this.borderView.TopClicked += new System.EventHandler(this.borderView_TopClicked);
			this.borderView.RightClicked += new System.EventHandler(this.borderView_RightClicked);
			this.borderView.LeftClicked += new System.EventHandler(this.borderView_LeftClicked);
			this.borderView.BottomClicked += new System.EventHandler(this.borderView_BottomClicked);
			// 
			// BorderDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(402, 407);
			this.Controls.Add(this.line4);
			this.Controls.Add(this.line3);
			this.Controls.Add(this.cbRight);
			this.Controls.Add(this.cbLeft);
			this.Controls.Add(this.cbBottom);
			this.Controls.Add(this.cbTop);
			this.Controls.Add(this.borderView);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.line2);
			this.Controls.Add(this.line1);
			this.Controls.Add(this.lbPreview);
			this.Controls.Add(this.grpLine);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BorderDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Format Border";
			this.grpLine.ResumeLayout(false);
			this.grpLine.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.txWidth)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion					

		
		public BorderDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Cleared before the Border assignment below, whose checkbox sync depends on this flag
			// being toggled correctly.
			updating = false;

			// Replaces the None border style the designer gives the list.
			lstDash.BorderStyle = BorderStyle.Fixed3D;
			// Goes through the property setter rather than the field, so the preview, checkboxes
			// and tooltips are initialised; border is still null, so the same-instance check does
			// not short-circuit.
			Border = new Border();
		}


		/// <summary>
		/// Toggles the left side using the current pen settings. If any setting differs from the
		/// side's current values, they are applied; if all match, the side is hidden. Example: the
		/// side is 1.0 black Solid Center and visible, and the controls show the same values, so a
		/// click hides it. A second click sees visible false versus true, so the values are applied
		/// again and the side reappears.
		/// </summary>
		private void borderView_LeftClicked(object sender, EventArgs e)
		{
			float width = (float)txWidth.Value;
			Color color = cbColor.SelectedColor;
			DashStyle dashStyle = (DashStyle)lstDash.SelectedItem;
			PenAlignment alignment = SelectedAlignment;
			// Custom in the list means "no line", so the side is stored as invisible with a Solid
			// style.
			bool visible = (dashStyle != DashStyle.Custom);
			if (dashStyle == DashStyle.Custom)
				dashStyle = DashStyle.Solid;

			// Compares every property, including visibility, so a hidden side with otherwise
			// identical settings still counts as changed and is shown again.
			bool changed =
				border.LeftWidth != width ||
				border.LeftColor != color ||
				border.LeftDashStyle != dashStyle ||
				border.LeftAlignment != alignment ||
				border.LeftVisible != visible;
			
			if (changed)
			{
				border.LeftWidth = width;
				border.LeftColor = color;
				border.LeftDashStyle = dashStyle;
				border.LeftAlignment = alignment;
				border.LeftVisible = visible;
			}
			else
				border.LeftVisible = false;

			// Without the guard, setting Checked would run cbLeft_CheckedChanged, which re-applies
			// the pen settings over the value just chosen.
			updating = true;
			cbLeft.Checked = border.LeftVisible;
			updating = false;
			
			// Repaints the preview, which draws from the same border instance.
			borderView.Invalidate();
			UpdateLeftTooltip();
		}


		/// <summary>
		/// Same toggle rule as the left edge, applied to the top side.
		/// </summary>
		private void borderView_TopClicked(object sender, EventArgs e)
		{
			float width = (float)txWidth.Value;
			Color color = cbColor.SelectedColor;
			DashStyle dashStyle = (DashStyle)lstDash.SelectedItem;
			PenAlignment alignment = SelectedAlignment;
			bool visible = (dashStyle != DashStyle.Custom);
			if (dashStyle == DashStyle.Custom)
				dashStyle = DashStyle.Solid;

			bool changed =
				border.TopWidth != width ||
				border.TopColor != color ||
				border.TopDashStyle != dashStyle ||
				border.TopAlignment != alignment ||
				border.TopVisible != visible;
			
			if (changed)
			{
				border.TopWidth = width;
				border.TopColor = color;
				border.TopDashStyle = dashStyle;
				border.TopAlignment = alignment;
				border.TopVisible = visible;
			}
			else
				border.TopVisible = false;

			updating = true;
			cbTop.Checked = border.TopVisible;
			updating = false;

			borderView.Invalidate();
			UpdateTopTooltip();
		}


		/// <summary>
		/// Same toggle rule as the left edge, applied to the right side.
		/// </summary>
		private void borderView_RightClicked(object sender, EventArgs e)
		{
			float width = (float)txWidth.Value;
			Color color = cbColor.SelectedColor;
			DashStyle dashStyle = (DashStyle)lstDash.SelectedItem;
			PenAlignment alignment = SelectedAlignment;
			bool visible = (dashStyle != DashStyle.Custom);
			if (dashStyle == DashStyle.Custom)
				dashStyle = DashStyle.Solid;

			bool changed =
				border.RightWidth != width ||
				border.RightColor != color ||
				border.RightDashStyle != dashStyle ||
				border.RightAlignment != alignment ||
				border.RightVisible != visible;
			
			if (changed)
			{
				border.RightWidth = width;
				border.RightColor = color;
				border.RightDashStyle = dashStyle;
				border.RightAlignment = alignment;
				border.RightVisible = visible;
			}
			else
				border.RightVisible = false;

			updating = true;
			cbRight.Checked = border.RightVisible;
			updating = false;

			borderView.Invalidate();
			UpdateRightTooltip();
		}


		/// <summary>
		/// Same toggle rule as the left edge, applied to the bottom side.
		/// </summary>
		private void borderView_BottomClicked(object sender, EventArgs e)
		{
			float width = (float)txWidth.Value;
			Color color = cbColor.SelectedColor;
			DashStyle dashStyle = (DashStyle)lstDash.SelectedItem;
			PenAlignment alignment = SelectedAlignment;
			bool visible = (dashStyle != DashStyle.Custom);
			if (dashStyle == DashStyle.Custom)
				dashStyle = DashStyle.Solid;

			bool changed =
				border.BottomWidth != width ||
				border.BottomColor != color ||
				border.BottomDashStyle != dashStyle ||
				border.BottomAlignment != alignment ||
				border.BottomVisible != visible;

			if (changed)
			{
				border.BottomWidth = width;
				border.BottomColor = color;
				border.BottomDashStyle = dashStyle;
				border.BottomAlignment = alignment;
				border.BottomVisible = visible;
			}
			else
				border.BottomVisible = false;

			updating = true;
			cbBottom.Checked = border.BottomVisible;
			updating = false;

			borderView.Invalidate();
			UpdateBottomTooltip();
		}


		/// <summary>
		/// Checking the box applies the current pen settings to the top side, and unchecking hides
		/// it. Unlike a preview click, there is no comparison with the existing values.
		/// </summary>
		private void cbTop_CheckedChanged(object sender, System.EventArgs e)
		{
			// Skips changes made by code, for example in the Border setter or a preview click
			// handler.
			if (updating)
				return;
			
			float width = (float)txWidth.Value;
			Color color = cbColor.SelectedColor;
			DashStyle dashStyle = (DashStyle)lstDash.SelectedItem;
			PenAlignment alignment = SelectedAlignment;
			bool visible = (dashStyle != DashStyle.Custom);
			if (dashStyle == DashStyle.Custom)
				dashStyle = DashStyle.Solid;

			if (cbTop.Checked)
			{
				border.TopWidth = width;
				border.TopColor = color;
				border.TopDashStyle = dashStyle;
				border.TopAlignment = alignment;
				border.TopVisible = visible;
			}
			else
				border.TopVisible = false;

			borderView.Invalidate();
			UpdateTopTooltip();
		}


		/// <summary>
		/// Bottom-side counterpart of cbTop_CheckedChanged.
		/// </summary>
		private void cbBottom_CheckedChanged(object sender, System.EventArgs e)
		{
			if (updating)
				return;
			
			float width = (float)txWidth.Value;
			Color color = cbColor.SelectedColor;
			DashStyle dashStyle = (DashStyle)lstDash.SelectedItem;
			PenAlignment alignment = SelectedAlignment;
			bool visible = (dashStyle != DashStyle.Custom);
			if (dashStyle == DashStyle.Custom)
				dashStyle = DashStyle.Solid;

			if (cbBottom.Checked)
			{
				border.BottomWidth = width;
				border.BottomColor = color;
				border.BottomDashStyle = dashStyle;
				border.BottomAlignment = alignment;
				border.BottomVisible = visible;
			}
			else
				border.BottomVisible = false;

			borderView.Invalidate();
			UpdateBottomTooltip();
		}


		/// <summary>
		/// Left-side counterpart of cbTop_CheckedChanged.
		/// </summary>
		private void cbLeft_CheckedChanged(object sender, System.EventArgs e)
		{
			if (updating)
				return;
			
			float width = (float)txWidth.Value;
			Color color = cbColor.SelectedColor;
			DashStyle dashStyle = (DashStyle)lstDash.SelectedItem;
			PenAlignment alignment = SelectedAlignment;
			bool visible = (dashStyle != DashStyle.Custom);
			if (dashStyle == DashStyle.Custom)
				dashStyle = DashStyle.Solid;

			if (cbLeft.Checked)
			{
				border.LeftWidth = width;
				border.LeftColor = color;
				border.LeftDashStyle = dashStyle;
				border.LeftAlignment = alignment;
				border.LeftVisible = visible;
			}
			else
				border.LeftVisible = false;

			borderView.Invalidate();
			UpdateLeftTooltip();
		}


		/// <summary>
		/// Right-side counterpart of cbTop_CheckedChanged.
		/// </summary>
		private void cbRight_CheckedChanged(object sender, System.EventArgs e)
		{
			if (updating)
				return;
			
			float width = (float)txWidth.Value;
			Color color = cbColor.SelectedColor;
			DashStyle dashStyle = (DashStyle)lstDash.SelectedItem;
			PenAlignment alignment = SelectedAlignment;
			bool visible = (dashStyle != DashStyle.Custom);
			if (dashStyle == DashStyle.Custom)
				dashStyle = DashStyle.Solid;

			if (cbRight.Checked)
			{
				border.RightWidth = width;
				border.RightColor = color;
				border.RightDashStyle = dashStyle;
				border.RightAlignment = alignment;
				border.RightVisible = visible;
			}
			else
				border.RightVisible = false;

			borderView.Invalidate();
			UpdateRightTooltip();
		}


		/// <summary>
		/// Tooltip reads "Left:" followed by dash style, width, the color as formatted by
		/// Conv.FromColor, and alignment. It is shown even when the side is hidden.
		/// </summary>
		private void UpdateLeftTooltip()
		{
			toolTip.SetToolTip(cbLeft, string.Format("Left: {0} {1} {2} {3}",
				border.LeftDashStyle, border.LeftWidth,
				Conv.FromColor(border.LeftColor), border.LeftAlignment));
		}


		private void UpdateTopTooltip()
		{
			toolTip.SetToolTip(cbTop, string.Format("Top: {0} {1} {2} {3}",
				border.TopDashStyle, border.TopWidth,
				Conv.FromColor(border.TopColor), border.TopAlignment));
		}


		private void UpdateRightTooltip()
		{
			toolTip.SetToolTip(cbRight, string.Format("Right: {0} {1} {2} {3}",
				border.RightDashStyle, border.RightWidth,
				Conv.FromColor(border.RightColor), border.RightAlignment));
		}


		private void UpdateBottomTooltip()
		{
			toolTip.SetToolTip(cbBottom, string.Format("Bottom: {0} {1} {2} {3}",
				border.BottomDashStyle, border.BottomWidth,
				Conv.FromColor(border.BottomColor), border.BottomAlignment));
		}


		/// <summary>
		/// The border being edited. The setter rebinds the preview and re-syncs all four checkboxes
		/// and tooltips to the new object.
		/// </summary>
		public Border Border
		{
			get
			{
				return border;
			}
			set
			{
				// A null assignment is ignored and the previous border stays in place.
				if (value == null)
					return;

				// Reference comparison: re-assigning the same instance skips the resync, even if
				// its values were changed outside the dialog.
				if (border == value)
					return;
				border = value;

				if (border != null)
				{
					borderView.Border = border;
					borderView.Invalidate();
				}

				// Guards the four Checked assignments so their handlers do not overwrite the
				// incoming border's sides with the dialog's current pen settings.
				updating = true;
				cbLeft.Checked = border.LeftVisible;
				cbTop.Checked = border.TopVisible;
				cbRight.Checked = border.RightVisible;
				cbBottom.Checked = border.BottomVisible;
				updating = false;

				UpdateLeftTooltip();
				UpdateTopTooltip();
				UpdateRightTooltip();
				UpdateBottomTooltip();
			}
		}

		/// <summary>
		/// Maps the alignment radio buttons to a PenAlignment, falling back to Center if none is
		/// checked.
		/// </summary>
		PenAlignment SelectedAlignment
		{
			get
			{
				if (rbCenter.Checked) return PenAlignment.Center;
				if (rbInset.Checked) return PenAlignment.Inset;
				if (rbOutset.Checked) return PenAlignment.Outset;
				return PenAlignment.Center;
			}
		}
	}
}
