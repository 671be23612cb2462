namespace IxvoTran.Diagramming
{
	public partial class Diagram
	{
		// The constructor and the diagram field of the comparer Diagram.WorkersAndEnumerators.cs declares (it reads
		// diagram.Layers); callers create it with the diagram it orders items for.
		private partial class DiagramItemComparer
		{
			private readonly Diagram diagram;

			public DiagramItemComparer(Diagram diagram)
			{
				this.diagram = diagram;
			}
		}
	}
}
