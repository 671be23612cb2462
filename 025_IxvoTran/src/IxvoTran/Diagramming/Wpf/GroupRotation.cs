namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies how group children react to rotation of the master.
	/// </summary>
	public enum GroupRotation
	{
		/// <summary>
		/// IgnoreRotation is 0, so default(GroupRotation) equals IgnoreRotation.
		/// </summary>
		IgnoreRotation = 0,
		FerrisWheel = 1,
		RotateChildren = 2
	}
}
