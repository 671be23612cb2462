using System.Xml.Linq;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Holds event data for column tag serialization events.
	/// </summary>
	public class SerializeColumnTagEventArgs : ColumnEventArgs
	{
		#region Constructors

		/// <summary>
		/// Tag and Representation stay settable so a handler can substitute them. Handled starts
		/// false until a handler reports that it serialized the column's tag itself.
		/// </summary>
		internal SerializeColumnTagEventArgs(Column column, object tag,
			XElement element, XmlContext context)
			: base(column)
		{
			this.Tag = tag;
			this.Representation = element;
			this.Context = context;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the serialized tag of the column.
		/// </summary>
		public object Tag { get; set; }

		/// <summary>
		/// XElement representation of the column's tag.
		/// </summary>
		public XElement Representation { get; set; }

		/// <summary>
		/// True if the column's tag was serialized by 
		/// the event handler; otherwise false.
		/// </summary>
		public bool Handled { get; set; }

		/// <summary>
		/// Context that can be used for serialization/deserialization.
		/// </summary>
		public XmlContext Context { get; private set; }

		#endregion
	}
}
