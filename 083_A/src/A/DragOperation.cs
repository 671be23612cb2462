using System.Windows.Input;

using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace A
{
	/// <summary>
	/// Represents a dragging operation in a calendar control.
	/// </summary>
	internal class DragOperation
	{
		/// <summary>
		/// Advances the operation to its next state.
		/// </summary>
		/// <param name="e">Current state of the pointing device and mouse buttons.</param>
		public virtual void Advance(MouseEventArgs e, HitTestRecord arg)
		{
		}

		/// <summary>
		/// Asserts the dragging operation.
		/// </summary>
		public virtual void Complete()
		{
		}

		/// <summary>
		/// Cancels the dragging operation.
		/// </summary>
		public virtual void Cancel()
		{
		}
	}
}
