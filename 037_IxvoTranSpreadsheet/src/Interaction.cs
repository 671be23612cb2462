/*
 * Base for mouse-driven grid interactions. A mouse down begins an interaction by trying to capture
 * the mouse and setting IsInteracting. A mouse up or a cancel ends it by clearing the flag,
 * releasing capture and stopping auto-scroll. Subclasses override the adapter methods to add move
 * handling, cursor hints and extra drawing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	internal class Interaction
	{
		protected internal Interaction(GridView view)
		{
			View = view;
		}

		#region Adapter only methods

		protected internal virtual void OnMouseDown(Point p, MouseButtons buttons)
		{
			BeginInteraction();
		}

		protected internal virtual void OnMouseMove(Point p)
		{
		}

		protected internal virtual void OnMouseUp(Point p, MouseButtons buttons)
		{
			EndInteraction();
		}

		internal bool SupportsAutoScroll()
		{
			// True if either direction allows auto-scroll, and both allow it by default.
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

		protected internal virtual void CancelInteraction()
		{
			// By default, cancelling ends the interaction the same way a mouse up does.
			EndInteraction();
		}

		protected internal virtual CursorHint DecideCursor(Point p)
		{
			return CursorHint.DontChange;
		}

		protected internal virtual void DrawExtraGraphics(Graphics g, Rectangle clipRect)
		{
		}

		#endregion

		#region Common methods

		protected void BeginInteraction()
		{
			View.TryCapture();
			IsInteracting = true;
		}

		protected void EndInteraction()
		{
			IsInteracting = false;
			View.Capture = false;
			View.StopAutoScroll();
		}


		#endregion

		#region Properties

		protected GridView View { get; private set; }
		protected Worksheet Worksheet { get =>  View.Worksheet; }

		public bool IsInteracting { get; protected set; }

		#endregion
	}
}
