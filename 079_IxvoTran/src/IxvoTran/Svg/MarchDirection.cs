namespace IxvoTran.Svg
{
	/// <summary>
	/// The step that the marching-squares walk of <see cref="Concave"/> takes from a grid corner.
	/// </summary>
	internal enum MarchDirection
	{
		/// <summary>The corner is not on a border; the walk stops.</summary>
		none,
		north,
		east,
		south,
		west
	}
}
