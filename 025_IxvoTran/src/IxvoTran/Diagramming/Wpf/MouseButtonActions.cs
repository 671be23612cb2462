using System;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies actions associated with mouse buttons.
	/// </summary>
	[Flags]
	public enum MouseButtonActions
	{
		None = 0,
		/// <summary>
		/// Flags: Pan | Select equals 5; None, which is 0, means no action.
		/// </summary>
		Pan = 1,
		Cancel = 2,
		Select = 4,
		Draw = 8,
		Magnify = 16,
		Zoom = 32
	}
}
