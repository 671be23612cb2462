using Windows.Foundation;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Describes an attachment to a DiagramNode.
	/// </summary>
	internal class Attachment
	{
		DiagramNode node;

		/// <summary>
		/// Holds the node this attachment refers to; null until it is assigned.
		/// </summary>
		public DiagramNode DiagramNode
		{
			get { return node; }
			set { node = value; }
		}
	}
}
