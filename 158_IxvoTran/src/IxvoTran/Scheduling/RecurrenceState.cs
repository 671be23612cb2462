using System;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Defines values describing the state of the Recurrence Pattern.
	/// </summary>
	public enum RecurrenceState
	{
		/// <summary>
		/// The image is not part of a recurrence.
		/// </summary>
		None,

		/// <summary>
		/// The image is an instance of a recurrence series.
		/// </summary>
		Occurrence,

		/// <summary>
		/// The image is an exception to the recurrence series.
		/// </summary>
		Exception,

		/// <summary>
		/// The image is the master image of the recurrence series.
		/// </summary>
		Master
	}
}
