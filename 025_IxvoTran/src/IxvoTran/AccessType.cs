namespace IxvoTran
{
	// Stands in no WPF file of 025 (AccessAttribute.cs names it); 139 declares the same enum in
	// IxvoTran.Diagramming.Silverlight.cs, a file of Silverlight declarations that does not
	// compile for WPF.
	/// <summary>
	/// The visibility an AccessAttribute gives a class or member.
	/// </summary>
	internal enum AccessType
	{
		/// <summary>Public.</summary>
		Public,
		/// <summary>Private.</summary>
		Private,
		/// <summary>Internal.</summary>
		Internal,
#if UWP
		// The values 099's UWP layout engine also tags its classes with.
		Default,
		Package,
		DtInternal,
		Friend
#endif
	}
}
