/*
 * Provides a variant of FCGraph whose only override is CreateFactory, which returns
 * ReversedFactory. Every constructor forwards its arguments unchanged to the matching FCGraph
 * constructor, so all other graph behaviour is inherited.
 */
using System.Collections;

namespace IxvoTran.Diagramming.Layout
{
    /// <summary>
    ///  Represents a reversed version of the FCGraph class.
    /// </summary>
    internal class ReversedFCGraph : FCGraph
    {
        /// <summary>
        /// The constructors cover the same argument combinations as FCGraph, from the diagram alone
        /// up to the considerCap flag, and pass the reversed argument through as given.
        /// </summary>
        public ReversedFCGraph(Diagram diagram)
            : base(diagram)
        {
        }

        public ReversedFCGraph(
            Diagram diagram, 
            IEnumerable al, bool reversed)
            : base(diagram, al, reversed)
        {
        }

        public ReversedFCGraph(
            Diagram diagram,
            IEnumerable al, bool reversed, bool addNodes)
            : base(diagram, al, reversed, addNodes)
        {
        }

        public ReversedFCGraph(
            Diagram diagram, 
            IEnumerable al, bool reversed, bool addNodes, bool addlinks)
            : base(diagram, al, reversed, addNodes, addlinks)
        {
        }

        public ReversedFCGraph(
            Diagram diagram, 
            IEnumerable al, bool reversed,
            bool addNodes, bool addlinks, bool shortestPath)
            : base(diagram, al, reversed, addNodes, addlinks, shortestPath)
        {
        }

        public ReversedFCGraph(
            Diagram diagram, 
            IEnumerable al, bool reversed, 
            bool addNodes, bool addlinks, bool shortestPath, bool directed)
            : base(diagram, al, reversed, addNodes, addlinks, shortestPath, directed)
        {
        }

        public ReversedFCGraph(
            Diagram diagram, 
            IEnumerable al, bool reversed, bool addNodes, bool addlinks, 
            bool shortestPath, bool directed, bool considerCap)
            : base(diagram, al, reversed, addNodes, addlinks, shortestPath, directed, considerCap)
        {
        }

        /// <summary>
        /// FCGraphBuilder.CreateGraph picks this class for a non-virtual Diagram when a reversed
        /// graph is requested, and this factory is what sets it apart from FCGraph.
        /// </summary>
        protected override IFactory CreateFactory(IEnumerable collection)
        {
            return new ReversedFactory(collection);
        }
    }
}
