namespace A
{
	using IxvoTran.Spreadsheet.Wpf;

	/// <summary>Contains information about the cell property update events.</summary>
	internal class CellPropertyEventArgs : PropertyEventArgs
	{
		/// <summary>The event source.</summary>
		private object source;

		/// <summary>Optional argument.</summary>
		private object tag;

		/// <summary>Gets the object which raised the event.</summary>
		public object Source
		{
			get
			{
				return source;
			}
			private set
			{
				source = value;
			}
		}

		/// <summary>Gets an additional custom object.</summary>
		public object Tag
		{
			get
			{
				return tag;
			}
			private set
			{
				tag = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:A.CellPropertyEventArgs" /> class for this event raiser.
		/// </summary>
		public CellPropertyEventArgs(object source, string propertyName, object oldValue, object newValue)
			: base(propertyName, oldValue, newValue)
		{
			// Tag stays null with this overload. Handlers must allow for that.
			Source = source;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:A.CellPropertyEventArgs" /> class for this event raiser.
		/// </summary>
		public CellPropertyEventArgs(object source, string propertyName, object oldValue, object newValue, object tag)
			: base(propertyName, oldValue, newValue)
		{
			// Tag is an arbitrary extra object. Its meaning depends on whichever code raised the
			// event.
			Source = source;
			Tag = tag;
		}
	}
}
