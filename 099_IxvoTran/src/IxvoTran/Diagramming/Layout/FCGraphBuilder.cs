using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
    /// <summary>
    /// Component that builds an FCGraph object from a given collection of diagram nodes and links.
    /// </summary>
    internal class FCGraphBuilder : IGraphBuilder
    {
        private Diagram m_diagram;
        private bool m_reversedFCGraph;

        /// <summary>
        /// Constructs an FCGraphBuilder instance.
        /// </summary>
        /// <param name="diagram">The diagram that contains the nodes and links.</param>
        /// <param name="reversedFCGraph">Determines whether the graph will be reversed.</param>
        public FCGraphBuilder(Diagram diagram, bool reversedFCGraph)
        {
            m_diagram = diagram;
            m_reversedFCGraph = reversedFCGraph;
        }
        
        /// <summary>
        /// Constructs an FCGraph instance.
        /// </summary>
        /// <returns>An FCGraph instance.</returns>
        public IGraph CreateGraph()
        {
            // A virtualizing diagram must get a virtual graph so nodes come from its own
            // collections; the reversal flag chooses the subclass in both branches.
            var virDiagram = m_diagram as VirtualizingDiagram;
            if (virDiagram != null)
            {
                // Reversed and plain virtual graphs are built only from the diagram, with the base
                // defaults for the other options.
                return (m_reversedFCGraph) ? new ReversedVirtualFCGraph(virDiagram) : new VirtualFCGraph(virDiagram);
            }
            else
            {
                return (m_reversedFCGraph) ? new ReversedFCGraph(m_diagram) : new FCGraph(m_diagram);
            }
        }

    }
}
