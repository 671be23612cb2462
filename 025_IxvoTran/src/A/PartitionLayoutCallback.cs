/*
 * Declares the callback that lays out one partition's graph and items.
 */
using IxvoTran.Layout;

namespace A
{
	using System.Windows;
	using IxvoTran.Diagramming.Wpf;

	[RZ(IZ.O)]
	delegate bool PartitionLayoutCallback(MH graph, BL items);
}
