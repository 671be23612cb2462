/*
 * Adds the changed object and an optional tag to the property name and the old and new values that
 * go to the base.
 */
namespace IxvoTran.Spreadsheet
{
	internal class ObjectChangedEventArgs : PropertyEventArgs
	{
		/// <summary>
		/// This four-argument form leaves Tag null.
		/// </summary>
		public ObjectChangedEventArgs(object source, string propertyName, object oldValue, object newValue)
			: base(propertyName, oldValue, newValue)
		{
			this.Source = source;
		}

		public ObjectChangedEventArgs(object source, string propertyName, object oldValue, object newValue, object tag)
			: base(propertyName, oldValue, newValue)
		{
			this.Source = source;
			this.Tag = tag;
		}

		public object Source { get; private set; }

		public object Tag { get; private set; }
	}
}
