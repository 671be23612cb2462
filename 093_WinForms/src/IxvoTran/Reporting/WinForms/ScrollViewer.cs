/*
 * Hosts one child control docked to fill the viewer, with a horizontal bar docked at the bottom
 * and a vertical bar on the right. When the child is a ScrollablePanel, the bars' ranges follow
 * its ScrollRange, and bar drags, the mouse wheel and SetScrollPosition all move its
 * ScrollPosition. The shared link is the scrollable field. It stays null for any other kind of
 * child, and then the bars change nothing.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Security.Permissions;

namespace IxvoTran.Reporting.WinForms
{
	/// <summary>
	/// Provides UI for scrolling an arbitrary control.
	/// </summary>
	[ToolboxItem(false)]
	public class ScrollViewer : UserControl
	{       
		private Control scrollableControl;		
		/// <summary>
		/// Holds the same object as scrollableControl when that control is a ScrollablePanel, and
		/// null otherwise.
		/// </summary>
		private ScrollablePanel scrollable;				

		public ScrollViewer()
		{            
			InitializeComponent();
			scrollableControl = null;
			scrollable = null;

			MouseWheel += OnMouseWheel;
		}

		/// <summary>
		/// Each wheel event moves the view by one LargeChange, whatever the size of Delta. The
		/// result is clamped to Minimum through Maximum - LargeChange, the highest Value a user can
		/// reach on a scroll bar. For example, with Maximum 100, LargeChange 10 and Value 85,
		/// scrolling down gives 95, which is clamped to 90.
		/// </summary>
		private void OnMouseWheel(object sender, MouseEventArgs e)
		{
			if (vScrollBar == null || !vScrollBar.Visible)
				return;

			int value = vScrollBar.Value;
			if (e.Delta > 0)
				value -= vScrollBar.LargeChange;
			else
				value += vScrollBar.LargeChange;

			if (value < vScrollBar.Minimum)
				value = vScrollBar.Minimum;
			else if (value > vScrollBar.Maximum - vScrollBar.LargeChange)
				value = vScrollBar.Maximum - vScrollBar.LargeChange;

			// When Maximum - LargeChange is below Minimum (the content is shorter than one page),
			// the clamp above gives a value under Minimum, and this check pulls it back up.
			if (value < vScrollBar.Minimum)
				value = vScrollBar.Minimum;

			vScrollBar.Value = value;
			if (scrollable != null)
                scrollable.ScrollPosition = new Point(
					scrollable.ScrollPosition.X, vScrollBar.Value);
		}

		/// <summary>
		/// Gets or selects the scrollable control managed by the viewer.
		/// </summary>
		public Control ScrollableControl
		{
			get
			{
				return scrollableControl;
			}
			set
			{
				// Unsubscribes from the old panel first, so it no longer drives these bars after
				// the swap.
				if (scrollable != null)
				{
					scrollable.ScrollRangeChanged -= OnScrollRangeChanged;
				}

				if (scrollableControl != null)
				{
					Controls.Remove(scrollableControl);
				}

				scrollableControl = value;

				if (scrollableControl != null)
				{
					Controls.Add(scrollableControl);
					scrollableControl.Dock = DockStyle.Fill;
				}

				// Any other control is still hosted, but scrollable becomes null, so the bars no
				// longer move it.
				scrollable = scrollableControl as ScrollablePanel;
				if (scrollable != null)
				{
					scrollable.ScrollRangeChanged += OnScrollRangeChanged;
				}
			}
		}

		/// <summary>
		/// Derived from Control.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			if (scrollable != null)
				UpdateScrollBars();
		}

		private void OnScrollRangeChanged(object sender, EventArgs e)
		{
			UpdateScrollBars();
		}

		/// <summary>
		/// Expects scrollable to be set. A negative range becomes 0. Value is clamped and the panel
		/// is moved before Maximum is lowered, so the panel position matches the bar. For example,
		/// if the width range drops from 200 to 50 while Value is 120, Value and the panel's X both
		/// become 50.
		/// </summary>
		private void UpdateScrollBars()
		{
			int hScrollMax = Math.Max(0, scrollable.ScrollRange.Width);
			hScrollBar.Minimum = 0;
			if (hScrollBar.Value > hScrollMax)
			{
				hScrollBar.Value = hScrollMax;
				if (scrollable != null)
                    scrollable.ScrollPosition = new Point(
						hScrollBar.Value, scrollable.ScrollPosition.Y);
			}
			hScrollBar.Maximum = hScrollMax;

			int vScrollMax = Math.Max(0, scrollable.ScrollRange.Height);
			vScrollBar.Minimum = 0;
			if (vScrollBar.Value > vScrollMax)
			{
				vScrollBar.Value = vScrollMax;
				if (scrollable != null)
                    scrollable.ScrollPosition = new Point(
						scrollable.ScrollPosition.X, vScrollBar.Value);
			}
			vScrollBar.Maximum = vScrollMax;
		}

		private void OnHScroll(object sender, ScrollEventArgs e)
		{
			if (scrollable != null)
                scrollable.ScrollPosition = new Point(
					e.NewValue, scrollable.ScrollPosition.Y);
		}

		private void OnVScroll(object sender, ScrollEventArgs e)
		{
			if (scrollable != null)
                scrollable.ScrollPosition = new Point(
					scrollable.ScrollPosition.X, e.NewValue);
		}

		/// <summary>
		/// Expects a ScrollablePanel to be set. The panel gets x and y unclamped, but the bars get
		/// them clamped to 0 through their Maximum. For example, x = -5 and y = 300 with a vertical
		/// Maximum of 200 set the bars to 0 and 200.
		/// </summary>
		internal void SetScrollPosition(int x, int y)
		{
            scrollable.ScrollPosition = new Point(x, y);

			// fix scrollbars if scrolling passed their maximum
			if (hScrollBar.Maximum < x)
				x = hScrollBar.Maximum;
			if (vScrollBar.Maximum < y)
				y = vScrollBar.Maximum;

			// fix scroll if below zero
			x = (x < 0) ? 0 : x;
			y = (y < 0) ? 0 : y;

			hScrollBar.Value = x;
			vScrollBar.Value = y;
		}

		internal HScrollBar HorizontalScrollBar
		{
			get { return hScrollBar; }
		}

		internal VScrollBar VerticalScrollBar
		{
			get { return vScrollBar; }
		}

		
		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer's container is freed only on an explicit dispose, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.HScrollBar hScrollBar;
		private System.Windows.Forms.VScrollBar vScrollBar;

		private void InitializeComponent()
		{
			hScrollBar = new System.Windows.Forms.HScrollBar();
			vScrollBar = new System.Windows.Forms.VScrollBar();
			SuspendLayout();
			// 
			// hScrollBar
			// 
			hScrollBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			hScrollBar.Location = new System.Drawing.Point(0, 413);
			hScrollBar.Name = StringResources.GetString(11928);
			hScrollBar.Size = new System.Drawing.Size(445, 15);
			hScrollBar.TabIndex = 0;
			hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(OnHScroll);
			// 
			// vScrollBar
			// 
			vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
			vScrollBar.Location = new System.Drawing.Point(430, 0);
			vScrollBar.Name = StringResources.GetString(12008);
			vScrollBar.Size = new System.Drawing.Size(15, 413);
			vScrollBar.TabIndex = 1;
			vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(OnVScroll);
			// 
			// ScrollViewer
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			Controls.Add(vScrollBar);
			Controls.Add(hScrollBar);
			Name = StringResources.GetString(12005);
			Size = new System.Drawing.Size(445, 428);
			ResumeLayout(false);
		}

		#endregion
	}
}
