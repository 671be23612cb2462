namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/GlassEffectType.cs (other platform's
	// copy), for GlassEffect.Type.
	/// <summary>
	/// Specifies the glass looks GlassEffect draws.
	/// </summary>
	public enum GlassEffectType
	{
		Type1 = 0,
		Type2 = 1,
		Type3 = 2,
		Type4 = 3
	}
}
