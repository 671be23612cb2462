using System.Xml.Linq;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Holds event data for worksheet tag serialization events.
	/// </summary>
	public class SerializeTagEventArgs : WorksheetEventArgs
	{
		/// <summary>
		/// Tag and Representation can be replaced by a handler. Handled starts false until a
		/// handler reports that it serialized the worksheet's tag itself.
		/// </summary>
		internal SerializeTagEventArgs(Worksheet worksheet, object tag,
			XElement element, XmlContext context)
			: base(worksheet)
		{
			this.Tag = tag;
			this.Representation = element;
			this.Context = context;
		}

		/// <summary>
		/// Gets or sets the serialized tag of the worksheet.
		/// </summary>
		public object Tag { get; set; }

		/// <summary>
		/// XElement representation of the worksheet's tag.
		/// </summary>
		public XElement Representation { get; set; }

		/// <summary>
		/// True if the worksheet's tag was serialized by 
		/// the event handler; otherwise false.
		/// </summary>
		public bool Handled { get; set; }

		/// <summary>
		/// Context that can be used for serialization/deserialization.
		/// </summary>
		public XmlContext Context { get; private set; }
	}
}
