namespace IxvoTran.Charting
{
	/// <summary>
	/// Determines the type of the glass effect.
	/// </summary>
	public enum GlassEffectType
	/// <exclude/>
	{
		/// <summary>
		/// Herizontal glass effect good for Pie series.
		/// </summary>
		Type1,
		
		/// <summary>
		/// Vertical glass effect.
		/// </summary>
		Type2,
		
		/// <summary>
		/// Best suited for 2D bars.
		/// </summary>
		Type3,

		/// <summary>
		/// A glass effect good for Line series.
		/// </summary>
		Type4
	}
}
