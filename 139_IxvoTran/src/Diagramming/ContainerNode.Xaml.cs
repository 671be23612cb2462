using IxvoTran.UI;

#if SILVERLIGHT
using ContextMenu = IxvoTran.UI.ContextMenu;
using MenuContainer = IxvoTran.UI.MenuContainer;
#endif

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Describes the state of a ContainerNode object.
    /// </summary>
    public class ContainerNodeState : ShapeNodeState
    {
        internal bool allowAddChildren;
        internal bool allowRemoveChildren;
        internal DiagramNode[] Children;

        /// <summary>
        /// Creates a new instance of the <b>ContainerNodeState</b> class.
        /// </summary>
        public ContainerNodeState()
        {
        }
    }
}
