using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	///  A vertex that stands for a database table: a column of attributes, each holding the links
	///  that attach to that row of the table.
	/// </summary>
	public class Table : Vertex
	{
		private List<Attribute> attributes = new List<Attribute>();

		/// <summary>
		///  The attributes of the table from top to bottom.
		/// </summary>
		public List<Attribute> Attributes
		{
			get { return attributes; }
		}
	}
}
