/*
 * Base for operations applied to diagram items one at a time.
 */
using Windows.Foundation;

namespace IxvoTran.Diagramming
{
	internal abstract class ItemVisitor
	{
		public abstract void Visit(DiagramItem item);
	}
}
