using System.Xml.Linq;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Holds event data for row tag serialization events.
	/// </summary>
	public class SerializeRowTagEventArgs : RowEventArgs
	{
		#region Constructors

		/// <summary>
		/// Tag and Representation stay settable so a handler can substitute them. Handled starts
		/// false until a handler reports that it serialized the row's tag itself.
		/// </summary>
		internal SerializeRowTagEventArgs(Row row, object tag,
			XElement element, XmlContext context)
			: base(row)
		{
			this.Tag = tag;
			this.Representation = element;
			this.Context = context;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the serialized tag of the row.
		/// </summary>
		public object Tag { get; set; }

		/// <summary>
		/// XElement representation of the row's tag.
		/// </summary>
		public XElement Representation { get; set; }

		/// <summary>
		/// True if the row's tag was serialized by 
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
