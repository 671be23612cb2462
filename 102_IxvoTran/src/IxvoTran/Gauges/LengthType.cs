namespace IxvoTran.Gauges
{
	/// <summary>
	/// Denotes whether a length is expressed in absolute units,
	/// or it is dependent on the current size of the gauge face.
	/// </summary>
	public enum LengthType
	{
		/// <summary>
		/// Absolute lengths are in fixed units; relative lengths scale with the gauge face size.
		/// </summary>
		Absolute,
		Relative,

		/// <summary>
		/// The name the chart gauge renderers use for <see cref="Absolute"/>: a length in pixels.
		/// </summary>
		Pixel = Absolute,

		/// <summary>
		/// The name the chart gauge renderers use for <see cref="Relative"/>: a percentage of the
		/// gauge face size.
		/// </summary>
		Percent = Relative
	}
}
