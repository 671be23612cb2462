namespace IxvoTran.Gauges
{
	/// <summary>
	/// The outlines of the quarter and half circle gauge styles, as path data in the unit square.
	/// Each outline is the part of a circle around the center the style gives its scales.
	/// </summary>
	internal static class Resources
	{
		/// <summary>A quarter circle around the bottom-left corner.</summary>
		internal const string GUAGE_QUADRATIC_N_E = "M 0,1 L 0,0 C 0.5523,0 1,0.4477 1,1 Z";

		/// <summary>A quarter circle around the bottom-right corner.</summary>
		internal const string GUAGE_QUADRATIC_N_W = "M 1,1 L 0,1 C 0,0.4477 0.4477,0 1,0 Z";

		/// <summary>A quarter circle around the top-left corner.</summary>
		internal const string GUAGE_QUADRATIC_S_E = "M 0,0 L 1,0 C 1,0.5523 0.5523,1 0,1 Z";

		/// <summary>A quarter circle around the top-right corner.</summary>
		internal const string GUAGE_QUADRATIC_S_W = "M 1,0 L 1,1 C 0.4477,1 0,0.5523 0,0 Z";

		/// <summary>The upper half of a circle around (0.5, 0.75), on a base.</summary>
		internal const string GUAGE_SEMICIRCULAR_N = "M 0,0.75 C 0,0.4739 0.2239,0.25 0.5,0.25 C 0.7761,0.25 1,0.4739 1,0.75 L 1,1 0,1 Z";

		/// <summary>The right half of a circle around (0.25, 0.5), on a base.</summary>
		internal const string GUAGE_SEMICIRCULAR_E = "M 0.25,0 C 0.5261,0 0.75,0.2239 0.75,0.5 C 0.75,0.7761 0.5261,1 0.25,1 L 0,1 0,0 Z";

		/// <summary>The lower half of a circle around (0.5, 0.25), on a base.</summary>
		internal const string GUAGE_SEMICIRCULAR_S = "M 1,0.25 C 1,0.5261 0.7761,0.75 0.5,0.75 C 0.2239,0.75 0,0.5261 0,0.25 L 0,0 1,0 Z";

		/// <summary>The left half of a circle around (0.75, 0.5), on a base.</summary>
		internal const string GUAGE_SEMICIRCULAR_W = "M 0.75,1 C 0.4739,1 0.25,0.7761 0.25,0.5 C 0.25,0.2239 0.4739,0 0.75,0 L 1,0 1,1 Z";
	}
}
