/*
 * Defines a processor that receives a whole graph through a single adapter argument.
 */
namespace A
{
    internal interface IGraphProcessor
    {
        void Process(IGraphAdapter graph);
    }
}
