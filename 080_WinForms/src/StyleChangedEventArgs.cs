/// <summary>
/// A changed font setting of the font picker: the property name, the old value and the new one.
/// Handlers taking the base <see cref="PropertyChangedArgs"/> read the new value from Tag.
/// </summary>
internal class StyleChangedEventArgs : PropertyChangedArgs
{
	public StyleChangedEventArgs(string property, object oldValue, object newValue)
		: base(property, oldValue, newValue)
	{
	}

	public string Property
	{
		get { return PropertyName; }
	}

	public object OldValue
	{
		get { return Value; }
	}

	public object NewValue
	{
		get { return Tag; }
	}
}
