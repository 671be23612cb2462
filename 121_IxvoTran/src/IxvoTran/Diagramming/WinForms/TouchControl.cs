using System.Windows.Forms;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Base class of the controls that take pointer input (the mouse, and touch where the
	/// system turns it into mouse messages) and draw themselves double-buffered.
	/// </summary>
	/// <remarks>Written from its caller, DiagramView, which derives from it and turns the mouse
	/// messages into the pointers of its controllers.</remarks>
	public class TouchControl : Control
	{
		/// <summary>
		/// Initializes a new instance of the TouchControl class.
		/// </summary>
		public TouchControl()
		{
			DoubleBuffered = true;
		}
	}
}
