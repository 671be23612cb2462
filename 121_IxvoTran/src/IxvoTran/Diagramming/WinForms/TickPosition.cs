namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Indicate position of ticks on ruler.
	/// </summary>
	public enum TickPosition
	{
		/// <summary>On left side of the ruler.</summary>
		Left,
		/// <summary>On right side of the ruler.</summary>
		Right,
		/// <summary>On both sides of the ruler.</summary>
		Both,
		/// <summary>The ruler has no ticks.</summary>
		None
	}
}
