using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Implements a structure that represents the window
	/// for displaying the docking sides indicator.
	/// </summary>
	[TemplatePart(Name = "PART_DockSideLeft", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockSideTop", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockSideRight", Type = typeof(Border))]
	[TemplatePart(Name = "PART_DockSideBottom", Type = typeof(Border))]
	internal class SideHandlersPopup : ContentControl
	{
		private DockControl _dockControl;
		private Border _panelSideLeft;
		private Border _panelSideTop;
		private Border _panelSideRight;
		private Border _panelSideBottom;
        private bool _templateApplied;

        /// <summary>
        /// Initializes a new instance of the <see cref="SideHandlersPopup"/> class.
        /// </summary>
        /// <param name="owner">Reference to the owner of the popup.</param>
        /// <param name="owningWindow">The window that owns the popup.</param>
		public SideHandlersPopup(DockControl owner, Window owningWindow)
		{
			DockControl = owner;

			VerticalAlignment = VerticalAlignment.Stretch;
			HorizontalAlignment = HorizontalAlignment.Stretch;

			// Reads the field set through DockControl above, so the owner must be assigned first;
			// a null owner fails here.
			Style = _dockControl.SideHandlersStyle;
		}

		/// <summary>
		/// When overridden in a derived class, is invoked 
		/// whenever application code or internal processes (such as a rebuilding layout pass) call
		/// <see cref="System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means
		/// the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The "as" casts leave a field null when the template lacks a part or it is not a
			// Border.
			_panelSideLeft = GetTemplateChild("PART_DockSideLeft") as Border;
			_panelSideTop = GetTemplateChild("PART_DockSideTop") as Border;
			_panelSideRight = GetTemplateChild("PART_DockSideRight") as Border;
			_panelSideBottom = GetTemplateChild("PART_DockSideBottom") as Border;
			// Set even when some parts are missing, so GetHoveredSideName can still reach a null
			// part.
			_templateApplied = true;
		}

		internal string GetHoveredSideName()
		{
			// Before the template is applied the parts are not resolved, so no side can be
			// reported.
			if (_templateApplied)
			{
				// Sides are tested in a fixed order; where markers overlap, the first one hit
				// wins.
				if (CheckIfTheMouseIsOverElement(_panelSideLeft))
				{
					return "Left";
				}

				else if (CheckIfTheMouseIsOverElement(_panelSideTop))
				{
					return "Top";
				}
				else if (CheckIfTheMouseIsOverElement(_panelSideRight))
				{
					return "Right";
				}
				else if (CheckIfTheMouseIsOverElement(_panelSideBottom))
				{
					return "Bottom";
				}
			}
			// The empty string means no side is hovered or the template is not applied yet.
			return "";
		}

		private bool CheckIfTheMouseIsOverElement(FrameworkElement element)
		{
			// Position is relative to the element, so the marker's own top-left corner is 0,0.
			var mousePos = Mouse.GetPosition(element);
			// Uses the explicit Width and Height, not the rendered size; an unset size is NaN,
			// every comparison with NaN is false, and such a marker never counts as hovered.
			if (mousePos.X >= 0 && mousePos.X <= element.Width && mousePos.Y >= 0 && mousePos.Y <= element.Height)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		internal void HideDockSides()
		{
			// Only the left part is checked; the other three are assumed present whenever it is.
			if (_panelSideLeft != null)
			{
				// Hidden keeps the markers' layout space, so the popup does not resize while they
				// are off.
				_panelSideLeft.Visibility = Visibility.Hidden;
				_panelSideTop.Visibility = Visibility.Hidden;
				_panelSideRight.Visibility = Visibility.Hidden;
				_panelSideBottom.Visibility = Visibility.Hidden;
			}
		}

		internal void ShowDockSides()
		{
			if (_panelSideLeft != null)
			{
				_panelSideLeft.Visibility = Visibility.Visible;
				_panelSideTop.Visibility = Visibility.Visible;
				_panelSideRight.Visibility = Visibility.Visible;
				_panelSideBottom.Visibility = Visibility.Visible;
			}
		}

		internal DockControl DockControl
		{
			get
			{
				return _dockControl;
			}
			set
			{
				_dockControl = value;
			}
		}
	}
}
