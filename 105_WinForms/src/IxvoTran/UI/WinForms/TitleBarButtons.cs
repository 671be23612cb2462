/*
 * Builds three shared title bar buttons (close, pin, context menu) once in the static constructor
 * and wires each to its own paint handler and click handler. Each draw handler paints a glyph
 * inside the button bounds inset by 4 pixels per side. Each click handler branches on the parent
 * control: a DockWindow acts on itself or its selected item, while a DockForm acts on the windows
 * or items its DockControl reports for it. The fields are static, so every caller gets the same
 * three button instances.
 */
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// Provides access to the standard docking buttons.
	/// </summary>
	public class TitleBarButtons
	{
		/// <summary>
		/// Assigned only in the static constructor and exposed through getter-only properties, so
		/// the instances never change after type initialization.
		/// </summary>
		static TitleBarButton closeButton;
		static TitleBarButton autoHideButton;
		static TitleBarButton contextMenuButton;

		/// <summary>
		/// Represents the Close title bar button.
		/// </summary>
		public static TitleBarButton CloseButton
		{
			get
			{
				return closeButton;
			}
		}

		/// <summary>
		/// Represents the Auto Hide title bar button.
		/// </summary>
		public static TitleBarButton AutoHideButton
		{
			get
			{
				return autoHideButton;
			}
		}

		/// <summary>
		/// Represents the Show Context Menu title bar button.
		/// </summary>
		public static TitleBarButton ShowContextMenuButton
		{
			get
			{
				return contextMenuButton;
			}
		}

		/// <summary>
		/// Runs before the first property read, so none of the three properties can return an unset
		/// button.
		/// </summary>
		static TitleBarButtons()
		{
			closeButton = new TitleBarButton();
			closeButton.Draw += new DrawEventHandler(CloseButton_Draw);
			closeButton.OnClick += new System.EventHandler<TitleBarButtonEventArgs>((CloseButton_OnClick));

			autoHideButton = new TitleBarButton();
			// The pin glyph is built from single-pixel offsets, so its pen is narrowed to 1.
			autoHideButton.ButtonPen.Width = 1;
			autoHideButton.Draw += new DrawEventHandler(PinButton_Draw);
			autoHideButton.OnClick += new System.EventHandler<TitleBarButtonEventArgs>((PinButton_OnClick));

			contextMenuButton = new TitleBarButton();
			contextMenuButton.Draw += new DrawEventHandler(ContextButton_Draw);
			contextMenuButton.OnClick += new System.EventHandler<TitleBarButtonEventArgs>((ContextButton_OnClick));
		}

		static void ContextButton_OnClick(object sender, TitleBarButtonEventArgs args)
		{
			TitleBarButton button = sender as TitleBarButton;
			if (button == null)
				return;

			DockWindow window = args.ParentControl as DockWindow;
			if (window != null)
			{
				Rectangle bounds = args.ButtonBounds;
				// A tabbed document uses TabbedContextMenu and any other mode uses
				// MainContextMenu; the menu opens at the button's bottom-left corner.
				ContextMenuStrip menu = window.WindowMode == DockWindowMode.TabbedDocument ?
					window.TabbedContextMenu : window.MainContextMenu;
				window.ShowContextMenu(menu, new Point(bounds.Left, bounds.Bottom));
				return;
			}

			DockForm form = args.ParentControl as DockForm;
			if (form != null)
			{
				System.Collections.Generic.List<DockWindow> windows = new System.Collections.Generic.List<DockWindow>();
				form.DockControl.GetDockWindows(form, windows);

				DockWindow focused = null;
				foreach (DockWindow candidate in windows)
				{
					if (candidate.ContainsFocus)
					{
						focused = candidate;
						break;
					}
				}

				// Falls back to the first window reported for the form when none of them contains
				// focus.
				if (focused == null)
					focused = windows[0];

				// No menu is passed here, unlike the DockWindow branch. The Y position is the
				// button top plus its Height minus 25, so a Height of 16 places the menu 9 pixels
				// above the button top.
				focused.ShowContextMenu(null,
					new Point(args.ButtonBounds.X, args.ButtonBounds.Y + button.Height - 25));
			}
		}

		static void ContextButton_Draw(object sender, DrawEventArgs args)
		{
			TitleBarButton button = sender as TitleBarButton;
			if (button == null)
				return;

			// For 16x16 bounds at (0,0) this gives (4,4,8,8). The triangle's points are then
			// (4,8.5), (12,8.5) and (8,12.5), since Height / 2 is integer division.
			Rectangle rect = new Rectangle(args.Bounds.Left + 4, args.Bounds.Top + 4, args.Bounds.Width - 8, args.Bounds.Height - 8);

			// Draw the triangle.
			args.Graphics.FillPolygon(button.ButtonBrush, new PointF[3] {
				new PointF(rect.Left, rect.Top + rect.Height / 2  + 0.5f ),
				new PointF(rect.Right, rect.Top + rect.Height / 2  + 0.5f),
				new PointF(rect.Left + rect.Width / 2, rect.Bottom + 0.5f)});
		}

		static void PinButton_OnClick(object sender, TitleBarButtonEventArgs args)
		{
			if (!(sender is TitleBarButton))
				return;

			DockWindow window = args.ParentControl as DockWindow;
			if (window == null)
				return;

			// A floating window, or one hosted in an AutoHideForm, docks its selected item's
			// window. A docked window floats. Every other mode ignores the click.
			if (window.WindowMode == DockWindowMode.FloatingWindow
				|| window.Parent is AutoHideForm)
			{
				window.DockControl.Dock(window.Items[window.SelectedIndex].DockWindow, DockWindowMode.Docked);
			}
			else if (window.WindowMode == DockWindowMode.Docked)
			{
				window.DockControl.Dock(window, DockWindowMode.FloatingWindow);
			}
		}

		static void PinButton_Draw(object sender, DrawEventArgs args)
		{
			TitleBarButton button = sender as TitleBarButton;
			if (button == null)
				return;

			DockWindow window = args.ParentControl as DockWindow;
			if (window == null)
				return;

			// We don't want the auto hide button to be available when the window is tabbed.
			if (window.WindowMode == DockWindowMode.TabbedDocument)
				return;

			Rectangle rect = new Rectangle(args.Bounds.Left + 4, args.Bounds.Top + 4, args.Bounds.Width - 8, args.Bounds.Height - 8);
			// The glyph's centre is the pivot for the rotation below.
			Point center = new Point(rect.X + (rect.Width / 2), rect.Y + (rect.Height / 2));

			// In an auto hide form the pin is drawn turned 90 degrees about its centre.
			if (args.ParentControl != null && args.ParentControl.FindForm() is AutoHideForm)
				RotateCanvas(args.Graphics, center, 90);

			args.Graphics.DrawLine(button.ButtonPen,
				new Point(rect.Left + 2, rect.Top),
				new Point(rect.Left + 2, rect.Top + 6));

			args.Graphics.DrawLine(button.ButtonPen,
				new Point(rect.Left + 2, rect.Top),
				new Point(rect.Left + 5, rect.Top));

			args.Graphics.DrawLine(button.ButtonPen,
				new Point(rect.Left + 5, rect.Top),
				new Point(rect.Left + 5, rect.Top + 6));

			args.Graphics.DrawLine(button.ButtonPen,
				new Point(rect.Left + 6, rect.Top),
				new Point(rect.Left + 6, rect.Top + 6));

			// The head is drawn from Left+2 to Left+6, this crossbar spans the full width at
			// Top+6, and the next line adds the needle down to Top+9.
			args.Graphics.DrawLine(button.ButtonPen,
				new Point(rect.Left, rect.Top + 6),
				new Point(rect.Right, rect.Top + 6));

			args.Graphics.DrawLine(button.ButtonPen,
				new Point(rect.Left + 4, rect.Top + 6),
				new Point(rect.Left + 4, rect.Top + 9));

			// Transforms accumulate on the shared Graphics, so the earlier rotation is undone here
			// with the same condition.
			if (args.ParentControl != null && args.ParentControl.FindForm() is AutoHideForm)
				RotateCanvas(args.Graphics, center, -90);
		}

		static void CloseButton_OnClick(object sender, TitleBarButtonEventArgs args)
		{
			if (!(sender is TitleBarButton))
				return;

			DockWindow window = args.ParentControl as DockWindow;
			if (window != null)
			{
				// In a dock window only the selected item is closed, not every item the window
				// holds.
				window.DockControl.Close(window.Items[window.SelectedIndex].DockWindow, null);
				return;
			}

			DockForm form = args.ParentControl as DockForm;
			if (form != null)
			{
				System.Collections.Generic.List<DockItem> items = new System.Collections.Generic.List<DockItem>();
				form.DockControl.GetDockItems(form, items);

				// Every item must accept closing before any is removed; a refusal stops the loop,
				// and no item is deactivated.
				foreach (DockItem item in items)
				{
					if (!form.DockControl.OnItemClosing(item))
						return;
				}

				// Deactivation, removal and the closed event run as separate passes. Every item is
				// therefore already removed before any OnItemClosed is raised.
				foreach (DockItem item in items)
				{
					item.DockWindow.DeactivateItem(item);
				}

				foreach (DockItem item in items)
				{
					form.DockControl.Items.Remove(item);
				}

				foreach (DockItem item in items)
				{
					form.DockControl.OnItemClosed(new ItemEventArgs(item));
				}
			}
		}

		static void CloseButton_Draw(object sender, DrawEventArgs args)
		{
			TitleBarButton button = sender as TitleBarButton;
			if (button == null)
				return;

			Rectangle rect = new Rectangle(args.Bounds.Left + 4, args.Bounds.Top + 4, args.Bounds.Width - 8, args.Bounds.Height - 8);
			// Two diagonals of the inset rectangle form the X; for 16x16 bounds they run from
			// (4,4) to (12,12) and from (12,4) to (4,12).
			args.Graphics.DrawLine(button.ButtonPen, new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Bottom));
			args.Graphics.DrawLine(button.ButtonPen, new PointF(rect.Right, rect.Top), new PointF(rect.Left, rect.Bottom));
		}

		static void RotateCanvas(Graphics graphics, Point center, float angle)
		{
			// Moving the origin to the centre, rotating, then moving back makes the rotation pivot
			// on the centre rather than on the canvas origin.
			graphics.TranslateTransform(center.X, center.Y);
			graphics.RotateTransform(angle);
			graphics.TranslateTransform(-center.X, -center.Y);
		}
	}
}
