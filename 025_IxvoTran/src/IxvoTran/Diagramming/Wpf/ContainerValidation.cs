namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies the result of validating a container operation.
	/// </summary>
	public enum ContainerValidation
	{
		/// <summary>
		/// Accept is 0, so a default or unassigned result equals Accept.
		/// </summary>
		Accept = 0,
		CancelDrag = 1,
		CancelContainmentChange = 2
	}
}
