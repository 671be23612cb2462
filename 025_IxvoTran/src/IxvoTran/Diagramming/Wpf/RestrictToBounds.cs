namespace IxvoTran.Diagramming.Wpf
{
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
