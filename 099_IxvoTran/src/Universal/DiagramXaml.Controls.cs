#if UWP

// The document plane of a diagram in the UWP flavour, written from its callers: 137's NodeListView
// places a node dropped on the diagram at the pointer's position in it, so its coordinates are the
// diagram's document coordinates.
namespace IxvoTran.Diagramming
{
	public partial class Diagram
	{
		private TranslateLayer documentPlane;

		/// <summary>
		/// Gets the canvas that holds the diagram's items; positions in it are document coordinates.
		/// </summary>
		public TranslateLayer DocumentPlane
		{
			get
			{
				if (documentPlane == null)
					documentPlane = new TranslateLayer { Diagram = this };
				return documentPlane;
			}
		}
	}
}
#endif
