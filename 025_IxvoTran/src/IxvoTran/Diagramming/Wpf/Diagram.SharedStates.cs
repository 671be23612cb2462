/*
 * Keeps two static DiagramState slots that every Diagram instance shares.
 */
namespace IxvoTran.Diagramming.Wpf
{
    public partial class Diagram : DiagramBase, VisualContainer, IItemFactory
    {
        private static class SharedStates
        {
            /// <summary>
            /// Null until assigned.
            /// </summary>
            public static DiagramState Primary;
            public static DiagramState Secondary;
        }
    }
}
