/*
 * Declares a delegate that tests a QK together with an EK.
 */
using IxvoTran.Graphs;

namespace A
{
	[MR(CR.V)]
	internal delegate bool GraphItemsPredicate(QK graph, EK items);
}
