/*
 * Base class for a pointer interaction on a workbook view: a mouse press captures the mouse and
 * marks the interaction active, while a mouse release, key release or cancel clears the flag,
 * releases capture and stops auto-scrolling. Subclasses override the virtual hooks; the base
 * mouse-move handler does nothing and the cursor hint leaves the cursor unchanged.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Automation.Peers;
using System.Runtime.CompilerServices;
using IxvoTran.Common.Wpf;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class Interaction
    {
		protected internal Interaction(WorkbookView view, WorksheetView worksheetView)
		{
			View = view;
			WorksheetView = worksheetView;
		}

		#region Mouse input

		protected internal virtual void OnMouseDown(Point mouse, MouseButton button)
		{
			BeginInteraction();
		}

		protected internal virtual void OnMouseMove(Point mouse)
		{
		}

		protected internal virtual void OnMouseUp(Point mouse, MouseButton button)
		{
			EndInteraction();
		}

		/// <summary>
		/// Auto-scroll counts as supported if either axis allows it. Both axes default to true, so
		/// a subclass must override both to turn it off.
		/// </summary>
		internal bool SupportsAutoScroll()
		{
			return SupportsHorizontalAutoScroll() || SupportsVerticalAutoScroll();
		}

		internal virtual bool SupportsHorizontalAutoScroll()
		{
			return true;
		}

		internal virtual bool SupportsVerticalAutoScroll()
		{
			return true;
		}

		#endregion

		#region Keyboard input

		protected internal virtual void KeyUp()
		{
			EndInteraction();
		}

		/// <summary>
		/// Cancelling (Escape, lost capture) only ends the interaction.
		/// </summary>
		protected internal virtual void OnCancel()
		{
			EndInteraction();
		}

		#endregion

		#region Mouse cursor

		protected internal virtual CursorHint GetCursorHint(Point mouse)
		{
			return CursorHint.DontChange;
		}

		#endregion

		#region Auxiliary

		protected void BeginInteraction()
		{
			View.CaptureMouse();
			IsInteracting = true;
		}

		protected void EndInteraction()
		{
			IsInteracting = false;
			View.ReleaseMouseCapture();
			View.StopAutoScroll();
		}

		protected WorkbookView View { get; private set; }
		protected WorksheetView WorksheetView { get; private set; }
		/// <summary>
		/// This is read from the view on every access rather than stored.
		/// </summary>
		protected Worksheet Worksheet => View.ActiveWorksheet;

		public bool IsInteracting { get; protected set; }

		#endregion
	}
}
