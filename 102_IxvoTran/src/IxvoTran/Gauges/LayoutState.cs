namespace IxvoTran.Gauges
{
	/// <summary>
	/// The layout stage a visual element has reached. The values are ordered: an element whose
	/// state is past a stage has done that stage and need not do it again.
	/// </summary>
	internal enum LayoutState
	{
		/// <summary>
		/// The element has to be measured and arranged.
		/// </summary>
		Invalid,

		/// <summary>
		/// The element is measured and has to be arranged.
		/// </summary>
		Measured,

		/// <summary>
		/// The element is measured and arranged and only has to be painted.
		/// </summary>
		Arranged
	}
}
