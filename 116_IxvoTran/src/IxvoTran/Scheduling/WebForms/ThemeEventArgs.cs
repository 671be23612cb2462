using System;

namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// The data of the <see cref="Calendar.ThemeChanged"/> event.
	/// </summary>
	public class ThemeEventArgs : EventArgs
	{
	}
}
