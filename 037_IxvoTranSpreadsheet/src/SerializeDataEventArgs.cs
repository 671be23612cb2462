using System.Xml.Linq;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Holds event data for cell data serialization events.
	/// </summary>
	public class SerializeDataEventArgs : CellEventArgs
	{
		/// <summary>
		/// Data and Representation can be replaced by a handler. Handled starts false until a
		/// handler reports that it wrote the cell itself.
		/// </summary>
		internal SerializeDataEventArgs(Cell cell, object data, 
			XElement element, XmlContext context)
			: base(cell)
		{
			this.Data = data;
			this.Representation = element;
			this.Context = context;
		}

		/// <summary>
		/// Gets or sets the serialized data of the cell.
		/// </summary>
		public object Data { get; set; }

		/// <summary>
		/// XElement representation of the cell.
		/// </summary>
		public XElement Representation { get; set; }

		/// <summary>
		/// True if the cell's data was serialized by 
		/// the event handler; otherwise false.
		/// </summary>
		public bool Handled { get; set; }

		/// <summary>
		/// Context that can be used for serialization/deserialization.
		/// </summary>
		public XmlContext Context { get; private set; }
	}
}
