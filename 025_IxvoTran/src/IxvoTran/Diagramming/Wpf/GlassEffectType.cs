namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies glass effect types.
	/// </summary>
	public enum GlassEffectType
	{
		/// <summary>
		/// Type1 is 0, so each TypeN has the integer value N - 1.
		/// </summary>
		Type1 = 0,
		Type2 = 1,
		Type3 = 2,
		Type4 = 3
	}
}
