using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	///  A row of a <see cref="Table"/>: the edges of the graph that attach to this row rather
	///  than to the table as a whole.
	/// </summary>
	public class Attribute
	{
		private List<Edge> edges = new List<Edge>();

		/// <summary>
		///  The edges attached to the attribute.
		/// </summary>
		public List<Edge> Edges
		{
			get { return edges; }
		}
	}
}
