/*
 * Overlays a stretched content area whose template supplies one border region per dock side, and
 * reports which of them the mouse pointer is over. OnApplyTemplate has to run first. Until then
 * ValidateDockSide returns an empty string and the show and hide methods do nothing.
 * SetDockIndicators and RemoveDockIndicators show or hide the four borders together.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Input;

using IxvoTran.UI.Wpf;

namespace A
{
	[TemplatePart(Name = "PART_DockSideBottom", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockSideLeft", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockSideTop", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockSideRight", Type = typeof(Border))]
	internal class SideDocker : ContentControl
	{
		/// <summary>
		/// The style comes from the DockControl's SideHandlersStyle, so its template is expected to
		/// define the four PART_DockSide borders.
		/// </summary>
		public SideDocker(DockControl dockControl, Window parentWindow)
		{
			DockControl = dockControl;
			VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
			HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;

			Style = DockControl.SideHandlersStyle;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			partDockSideBottom = base.GetTemplateChild("PART_DockSideBottom") as Border;
			partDockSideLeft = base.GetTemplateChild("PART_DockSideLeft") as Border;
			partDockSideTop = base.GetTemplateChild("PART_DockSideTop") as Border;
			partDockSideRight = base.GetTemplateChild("PART_DockSideRight") as Border;
			// After this the part fields have been looked up, but any of them is null if the
			// template lacks that part or the part is not a Border.
			isTemplated = true;
		}

		internal string ValidateDockSide()
		{
			// Sides are tested bottom, left, top, right, so where regions overlap the earlier one
			// wins. The empty string means no side contains the pointer or no template is applied.
			if (isTemplated)
			{
				if (IsContainedByControl(partDockSideBottom))
				{
					return OUY.O(4818);
				}
				else if (IsContainedByControl(partDockSideLeft))
				{
					return OUY.O(4849);
				}
				else if (IsContainedByControl(partDockSideTop))
				{
					return OUY.O(4878);
				}
				else if (IsContainedByControl(partDockSideRight))
				{
					return OUY.O(4911);
				}
			}

			return "";
		}

		private bool IsContainedByControl(FrameworkElement dockSide)
		{
			// GetPosition is relative to the border's top-left corner, so the pointer is inside
			// when both coordinates lie between 0 and the size, edges included. Width and Height
			// are the set sizes, so a border without explicit sizes holds NaN there, and NaN
			// comparisons are false.
			Point position = Mouse.GetPosition(dockSide);
			return position.X >= 0 && position.X <= dockSide.Width && position.Y >= 0 && position.Y <= dockSide.Height;
		}

		internal void RemoveDockIndicators()
		{
			if (partDockSideBottom != null)
			{
				// Hidden, unlike Collapsed, keeps the borders' layout space, so toggling them does
				// not change the layout.
				partDockSideBottom.Visibility = Visibility.Hidden;
				partDockSideLeft.Visibility = Visibility.Hidden;
				partDockSideTop.Visibility = Visibility.Hidden;
				partDockSideRight.Visibility = Visibility.Hidden;
			}
		}

		internal void SetDockIndicators()
		{
			if (partDockSideBottom != null)
			{
				partDockSideBottom.Visibility = Visibility.Visible;
				partDockSideLeft.Visibility = Visibility.Visible;
				partDockSideTop.Visibility = Visibility.Visible;
				partDockSideRight.Visibility = Visibility.Visible;
			}
		}

		private Border partDockSideBottom;
		private Border partDockSideLeft;
		private Border partDockSideTop;
		private Border partDockSideRight;

		private bool isTemplated = false;

		private DockControl dockControl;
		internal DockControl DockControl
		{
			get { return dockControl; }
			set { dockControl = value; }
		}
	}
}
