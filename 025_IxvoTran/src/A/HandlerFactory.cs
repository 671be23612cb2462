/*
 * Chooses one of four handler types from two facts: whether the diagram is a DataBoundDiagram, and
 * the useAlternate flag given at construction.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal class HandlerFactory : OD
    {
        private Diagram diagram;
        private bool useAlternate;

        public HandlerFactory(Diagram diagram, bool useAlternate)
        {
            this.diagram = diagram;
            this.useAlternate = useAlternate;
        }

        /// <summary>
        /// Each call returns a new handler instance.
        /// </summary>
        public JB J()
        {
            if (diagram is DataBoundDiagram dataBoundDiagram)
            {
                return useAlternate ? new AlternateDataBoundHandler(dataBoundDiagram) : new WCQ(dataBoundDiagram);
            }

            return useAlternate ? new BCQ(diagram) : new CCQ(diagram);
        }

    }
}
