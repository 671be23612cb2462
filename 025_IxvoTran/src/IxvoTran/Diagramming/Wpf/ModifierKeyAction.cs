namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies actions associated with modifier keys.
	/// </summary>
	public enum ModifierKeyAction
	{
		/// <summary>
		/// Values run 0 to 7 without [Flags], so they are exclusive, not combinable.
		/// </summary>
		None = 0,
		Pan = 1,
		Select = 2,
		OverrideBehavior = 3,
		Magnify = 4,
		ToggleSelection = 5,
		ExtendSelection = 6,
		Zoom = 7
	}
}
