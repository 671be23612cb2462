namespace IxvoTran.RealTimeCharting.Wpf
{
	/// <summary>
	/// Describes where the signal lies relative to the trigger range; ABOVE_AND_BELOW means the
	/// signal is wider than the range on both sides, so it is not the same as either ABOVE or BELOW
	/// alone.
	/// </summary>
	public enum SignalLocationEnum
	{
		SIGNAL_LOCATION_IN_RANGE = 0, //!< Signal is within trigger range (or no trigger applied).
		SIGNAL_LOCATION_ABOVE = 1, //!< Signal is above trigger range.
		SIGNAL_LOCATION_BELOW = 2, //!< Signal is below trigger range.
		SIGNAL_LOCATION_ABOVE_AND_BELOW = 3   //!< Signal is above and below trigger range (wider than range).

	};

}
