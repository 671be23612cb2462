namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// An item that is looked up by its name in a <see cref="NamedCollection{T}"/>.
	/// </summary>
	public interface IHasName
	{
		/// <summary>
		/// Gets or sets the name of the item.
		/// </summary>
		string Name { get; set; }
	}
}
