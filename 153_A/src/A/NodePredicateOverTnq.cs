using System.Windows;
using IxvoTran.Scripting;
using IxvoTran.Reporting;
using IxvoTran.Reporting.Wpf;
namespace A
{
	/// <summary>
	/// Test on a node with an extra argument chosen by the caller.
	/// </summary>
	internal delegate bool NodePredicate<TParam>(TNQ node, TParam param);
}
