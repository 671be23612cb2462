using System;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Specifies what a mouse button does in a diagram view.
	/// </summary>
	[Flags]
	public enum MouseButtonActions
	{
		/// <summary>
		/// The button does nothing.
		/// </summary>
		None = 0,

		/// <summary>
		/// The button draws and selects items as the behavior of the view says.
		/// </summary>
		Select = 1,

		/// <summary>
		/// The button scrolls the view.
		/// </summary>
		Scroll = 2,

		/// <summary>
		/// The button draws a selection lasso.
		/// </summary>
		LassoSelect = 4,

		/// <summary>
		/// The button cancels the current interaction.
		/// </summary>
		Cancel = 8
	}
}
