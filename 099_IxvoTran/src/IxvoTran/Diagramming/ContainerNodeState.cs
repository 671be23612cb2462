/*
 * Extends the shape node state with a container's child nodes, its size and position flags, and
 * its cell padding.
 */
namespace IxvoTran.Diagramming
{
    public class ContainerNodeState : ShapeNodeState
	{
		internal DiagramNode[] children;
		internal bool isFixedSize; 
		internal bool fixedPosition; 
		internal bool keepInsideHorz; 
		internal bool keepInsideVert; 
		internal double cellPadding; 
		/// <summary>
		/// Internal use.
		/// </summary>
		public ContainerNodeState()
		{
		}
	}
}
