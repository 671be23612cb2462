/*
 * Declares YBO, a callback that receives one diagram item and returns nothing.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
	internal delegate void YBO(DiagramItem item);
}
