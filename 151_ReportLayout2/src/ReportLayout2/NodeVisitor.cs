/*
 * Declares a callback that takes a layout node and a typed argument and returns a bool.
 */
namespace ReportLayout2
{
	internal delegate bool NodeVisitor<T>(LayoutNode node, T param);
}
