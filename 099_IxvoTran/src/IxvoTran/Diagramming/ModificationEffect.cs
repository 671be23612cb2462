namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/ModificationEffect.cs (other platform's copy).
	/// <summary>
	/// Specifies visual effects shown during modification.
	/// </summary>
	public enum ModificationEffect
	{
		/// <summary>
		/// None is 0, so default(ModificationEffect) equals None.
		/// </summary>
		None = 0,
		MoveShades = 1
	}
}
