namespace IxvoTran.DataBinding
{
	/// <summary>
	/// Implemented by objects whose bindable properties are looked up by name at run time rather
	/// than declared as CLR properties.
	/// </summary>
	public interface IVirtualPropertyProvider
	{
		object GetValue(string propertyName);

		void SetValue(string propertyName, object value);
	}
}
