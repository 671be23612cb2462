/*
 * Variant of VirtualFactory whose protected factory methods return the reversed virtual node and
 * link classes, with the rest of the creation logic inherited unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	internal class ReversedVirtualFactory : VirtualFactory
	{
		public ReversedVirtualFactory(IEnumerable items) : base(items)
		{
		}

		protected override VirtualFCNode CreateNode()
		{
			return new ReversedVirtualFCNode();
		}

		protected override VirtualFCLink CreateLink()
		{
			return new ReversedVirtualFCLink();
		}
	}
}
