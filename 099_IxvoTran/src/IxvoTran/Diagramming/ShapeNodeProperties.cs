/*
 * Extends DiagramNodeProperties with a single IsClosed flag; it holds data only.
 */
namespace IxvoTran.Diagramming
{
	internal class ShapeNodeProperties : DiagramNodeProperties
	{
		internal bool IsClosed;
	}
}
