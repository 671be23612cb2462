namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A named setting of a style (see StyleProperty and PropertyTable). A setting that holds no
	/// value of its own reports HasValue false and reads as its default. Written from its callers
	/// (StyleProperty, PropertyTable, StylePropertyDescriptor, Styles).
	/// </summary>
	internal interface IProperty
	{
		/// <summary>
		/// Gets the name the setting was declared with.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets whether the setting holds a value of its own.
		/// </summary>
		bool HasValue { get; }

		object GetValue();

		void SetValue(object value);

		/// <summary>
		/// Drops the setting's own value, so it reads as its default again.
		/// </summary>
		void Unset();
	}
}
