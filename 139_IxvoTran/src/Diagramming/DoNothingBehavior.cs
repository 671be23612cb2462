using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// This class does nothing in drag and mouse events. It is used for 
	/// check whether a certain item exists under the mouse pointer.
	/// </summary>
	public class DoNothingBehavior : BehaviorBase
	{
		#region Constructor

		protected internal DoNothingBehavior(Diagram diagram)
			: base(diagram)
		{
		}
		#endregion

		#region Drag interface

		public override InteractionState StartDraw(Point point)
		{
			// A null state means no drawing interaction starts.
			return null;
		}

		protected internal override bool OnMouseDown(MouseButtonEventArgs e)
		{
			// Mouse-down is reported as unhandled.
			return false;
		}

		protected internal override void OnMouseMove(MouseEventArgs e)
		{
		}

		protected internal override void OnMouseUp(MouseButtonEventArgs e)
		{
		}
		#endregion

		#region Mouse cursor

		/// <summary>
		/// Returns the default cursor. Never starts an interaction.
		/// </summary>
		public override System.Windows.Input.Cursor SetMouseCursor(
			Point point, out bool startInteraction)
		{
			// An interaction is never started, whatever lies under the point.
			startInteraction = false;
			return Interop.GetDefaultCursor();
		}
		#endregion
	}
}
