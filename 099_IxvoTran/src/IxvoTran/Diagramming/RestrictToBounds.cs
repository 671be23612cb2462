namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/RestrictToBounds.cs (other platform's copy).
	/// <summary>
	/// Specifies how items are restricted to the document bounds.
	/// </summary>
	public enum RestrictToBounds
	{
		/// <summary>
		/// NoRestriction is 0, so default(RestrictToBounds) equals NoRestriction.
		/// </summary>
		NoRestriction = 0,
		Intersection = 1,
		InsideOnly = 2
	}
}
