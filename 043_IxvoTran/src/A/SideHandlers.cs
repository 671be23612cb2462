/*
 * Provides a stretched overlay with four edge borders used as dock targets. After OnApplyTemplate
 * finds the borders and enables detection, Dectect returns a string for the first border under the
 * mouse, and an empty string otherwise. HideBorders and ShowBorders collapse or show all four
 * borders together. The style comes from the DockControl given to the constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace A
{
	[TemplatePart(Name = "PART_DockSideRight", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockSideLeft", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockSideBottom", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockSideTop", Type = typeof(Border))]
	internal class SideHandlers : System.Windows.Controls.ContentControl
	{
		#region Fields and properties

		Border borderLeft;
		Border borderTop;
		Border borderRight;
		Border borderBottom;

		bool isActivated;
		#endregion


		/// <summary>
		/// Creates a new instance of the SideHandlers class.
		/// </summary>
		/// <param name="dockControl">The DockControl using the handlers.</param>
		public SideHandlers(IxvoTran.UI.Wpf.DockControl dockControl, System.Windows.Window dockWindow)
		{
			this.DockControl = dockControl;

			// Stretches to fill its container, unlike the top-left aligned inner handlers.
			this.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
			this.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;

			// The DockControl must be assigned first, because the style is read from it.
			this.Style = this.DockControl.SideHandlersStyle;
		}

		#region Methods

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// A missing or non-Border part leaves its field null.
			this.borderLeft = this.GetTemplateChild(KLV.K(5605)) as Border;
			this.borderTop = this.GetTemplateChild(KLV.K(5640)) as Border;
			this.borderRight = this.GetTemplateChild(KLV.K(5673)) as Border;
			this.borderBottom = this.GetTemplateChild(KLV.K(5710)) as Border;

			this.isActivated = true;
		}

		/// <summary>
		/// Detects the dock target in this layer.
		/// </summary>
		/// <returns>The docking target.</returns>
		internal String Dectect()
		{
			if (this.isActivated)
			{
				#region Docking

				// Checked in the order left, top, right, bottom; the first hit returns.
				if (this.IsMouseOverControlArea(borderLeft))
				{
					return KLV.K(4007);
				}

				if (this.IsMouseOverControlArea(borderTop))
				{
					return KLV.K(4038);
				}

				if (this.IsMouseOverControlArea(borderRight))
				{
					return KLV.K(4067);
				}

				if (this.IsMouseOverControlArea(borderBottom))
				{
					return KLV.K(4100);
				}

				#endregion
			}

			// Empty until the template is applied, or when no border contains the pointer.
			return String.Empty;
		}

		internal void HideBorders()
		{
			// Before the template supplies the left border this does nothing; otherwise all four
			// borders collapse together.
			if (this.borderLeft != null)
			{
				this.borderLeft.Visibility = Visibility.Collapsed;
				this.borderTop.Visibility = Visibility.Collapsed;
				this.borderRight.Visibility = Visibility.Collapsed;
				this.borderBottom.Visibility = Visibility.Collapsed;
			}
		}

		internal void ShowBorders()
		{
			// Mirrors HideBorders, making all four borders visible again.
			if (this.borderLeft != null)
			{
				this.borderLeft.Visibility = Visibility.Visible;
				this.borderTop.Visibility = Visibility.Visible;
				this.borderRight.Visibility = Visibility.Visible;
				this.borderBottom.Visibility = Visibility.Visible;
			}
		}

		bool IsMouseOverControlArea(System.Windows.FrameworkElement control)
		{
			System.Windows.Point mouseObjectPoint = Mouse.GetPosition(control);
			// Checks only the inclusive bounds from Width and Height and never reads Visibility,
			// so borders collapsed by HideBorders are not excluded by this test.
			if ((((((mouseObjectPoint.X >= 0) && mouseObjectPoint.X <= control.Width))
				&& (mouseObjectPoint.Y >= 0)) && mouseObjectPoint.Y <= control.Height))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the handler's DockControl.
		/// </summary>
		internal IxvoTran.UI.Wpf.DockControl DockControl
		{
			get;
			set;
		}

		#endregion
	}
}
