using System;

namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// Carries the time range added to or removed from a <see cref="Selection"/>.
	/// </summary>
	internal class SelectionEventArgs : EventArgs
	{
		internal SelectionEventArgs(DateTime start, DateTime end)
		{
			Start = start;
			End = end;
		}

		internal DateTime Start { get; private set; }

		internal DateTime End { get; private set; }
	}
}
