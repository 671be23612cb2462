/*
 * Declares a layout-node visitor callback and a lookup contract for named values.
 */
namespace IxvoTran.Reporting
{
    internal delegate bool NodeVisitor<TParam>(LayoutNode node, TParam param);

    internal interface IValueProvider
    {
        bool Contains(string name);
        object GetValue(string name);
    }
}
