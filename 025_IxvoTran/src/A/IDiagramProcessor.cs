/*
 * Declares a contract for an operation that is run against an INotationDiagram through Apply.
 */
namespace A
{
    internal interface IDiagramProcessor
    {
        void Apply(INotationDiagram diagram);
    }
}
