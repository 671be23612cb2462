using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Supplies the controls a <see cref="Repeater"/> shows one below another.
	/// </summary>
	/// <remarks>Written from its callers: PagedDiagramView implements it for its pages.</remarks>
	public interface RepeaterSource
	{
		/// <summary>
		/// Gets the number of controls.
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Gets the size of all controls together, in pixels.
		/// </summary>
		Size ScrollRange { get; }

		/// <summary>
		/// Returns the size of the control at the specified index, in pixels.
		/// </summary>
		Size MeasureControl(int i);

		/// <summary>
		/// Creates the control at the specified index.
		/// </summary>
		Control CreateControl(int i);

		/// <summary>
		/// Called when the control at the specified index is no longer shown.
		/// </summary>
		void DisposeControl(Control c, int i);

		/// <summary>
		/// Raised when <see cref="ScrollRange"/> changes.
		/// </summary>
		event EventHandler ScrollRangeChanged;
	}
}
