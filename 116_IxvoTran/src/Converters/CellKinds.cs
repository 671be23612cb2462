namespace Converters
{
	/// <summary>
	/// The cells a <see cref="IxvoTran.Scheduling.WebForms.CellSettings"/> object is made for.
	/// </summary>
	internal enum CellKinds
	{
		Normal,
		Common,
		Day,
		ListViewCells
	}
}
