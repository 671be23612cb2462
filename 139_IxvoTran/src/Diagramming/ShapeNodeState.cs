using System.Windows;
using System.Windows.Media.Effects;

#if !SILVERLIGHT
#endif
#if WPF
using System.Windows.Shapes;
#endif
#if SILVERLIGHT
using System.Windows.Shapes;
#else
using IxvoTran.Diagramming.Wpf;
#endif

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Describes the state of a ShapeNode object.
    /// </summary>
    public class ShapeNodeState : DiagramNodeState
    {
        internal ImageAlign ImageAlign;
        internal string ImageResourceLocation;
        internal string ImageWebLocation;

        internal Shape Shape;
        internal StringFormat TextFormat;

        /// <summary>
        /// Creates a new instance of the ShapeNodeState class.
        /// </summary>
        public ShapeNodeState()
        {
        }
    }
}
