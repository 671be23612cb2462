/*
 * A test run on an LEW node, with an extra typed argument.
 */
namespace A
{
    using System.Windows;

    internal delegate bool NodePredicate<T>(LEW node,
        T param);
}
