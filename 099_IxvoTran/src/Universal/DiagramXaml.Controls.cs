#if UWP

// The document plane of a diagram in the UWP flavour, written from its callers: 137's NodeListView
// places a node dropped on the diagram at the pointer's position in it, so its coordinates are meant
// as the diagram's document coordinates. Nothing of this flavour puts it in the diagram's visual tree
// yet (the XAML Diagram has no template), so until something does, positions read in it are not.
namespace IxvoTran.Diagramming
{
	public partial class Diagram
	{
		private TranslateLayer documentPlane;

		/// <summary>
		/// Gets the canvas that holds the diagram's items; positions in it are document coordinates
		/// once it stands in the diagram's visual tree.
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
