using System;

namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// The data of the <see cref="Calendar.CultureChanged"/> event.
	/// </summary>
	public class CultureEventArgs : EventArgs
	{
	}
}
