namespace IxvoTran.Gauges.WebForms
{
	/// <summary>
	/// Provides the data of the gauges' ValueChanged event: the pointer that the user moved on the
	/// client side, with its old and new value.
	/// </summary>
	public class PointerValueChangedEventArgs : ValueChangedEventArgs<float>
	{
		/// <summary>
		/// Initializes a new instance of the PointerValueChangedEventArgs class.
		/// </summary>
		public PointerValueChangedEventArgs(Pointer pointer, float oldValue, float newValue)
			: base(oldValue, newValue)
		{
			this.pointer = pointer;
		}

		/// <summary>
		/// Gets the pointer whose value has changed.
		/// </summary>
		public Pointer Pointer
		{
			get { return pointer; }
		}

		Pointer pointer;
	}
}
