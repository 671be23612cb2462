/*
 * Defines a true/false test of an EWE node with one extra typed argument.
 */
using IxvoTran.Scripting;
using System.Windows;
using System.Windows.Controls;

namespace A
{
	internal delegate bool NodePredicate<TParam>(EWE node, TParam param);
}
