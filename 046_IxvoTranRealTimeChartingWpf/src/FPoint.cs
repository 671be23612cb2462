namespace IxvoTran.RealTimeCharting.Wpf
{
	/// <summary>
	/// Represents a pair of float precision floating point values.
	/// </summary>
	public class FPoint
	{
		/// <summary>
		/// The first value of the pair.
		/// </summary>
		public float X;
		
		/// <summary>
		/// The second value of the pair.
		/// </summary>
		public float Y;

		/// <summary>
		/// Defines a point with coordinates X = 0, Y = 0.
		/// </summary>
		public FPoint()
		{
			// Float fields already default to 0, so these assignments only restate the origin.
			X = 0;
			Y = 0;
		}

		/// <summary>
		/// Defines a point with the specified coordinates.
		/// </summary>
		public FPoint(float x, float y)
		{
			// Values are stored as given, with no range check, so NaN and infinity pass through
			// unchanged.
			X = x;
			Y = y;
		}
	}
}
