/*
 * Event arguments that add a source object and an optional tag to the property name, new value and
 * old value passed to PropertyEventArgs.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	internal class CustomPropertyEventArgs : PropertyEventArgs
	{
		public CustomPropertyEventArgs(object source, string prop, object value, object oldValue)
			: base(prop, value, oldValue)
		{
			Source = source;
		}

		/// <summary>
		/// The four-argument constructor above leaves Tag at its default of null; only this
		/// overload sets it.
		/// </summary>
		public CustomPropertyEventArgs(object source, string prop, object value, object oldValue, object tag)
			: base(prop, value, oldValue)
		{
			Source = source;
			Tag = tag;
		}

		public object Source
		{
			get;
			private set;
		}

		public object Tag
		{
			get;
			private set;
		}
	}
}
