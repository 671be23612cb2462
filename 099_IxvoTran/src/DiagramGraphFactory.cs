/*
 * Builds a new graph over the stored diagram on each GetGraph call: ExtendedDiagramGraph when
 * extended is set, otherwise DiagramGraph.
 */
using IxvoTran.Diagramming;

internal class DiagramGraphFactory : IGraphHolder
{
	private Diagram diagram;
	private bool extended;

	public DiagramGraphFactory(Diagram diagram, bool extended)
	{
		this.diagram = diagram;
		this.extended = extended;
	}

	public IGraph GetGraph()
	{
		if (extended)
		{
			return new ExtendedDiagramGraph(diagram);
		}

		return new DiagramGraph(diagram);
	}
}
