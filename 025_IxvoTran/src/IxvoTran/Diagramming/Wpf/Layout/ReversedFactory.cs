/*
 * Factory with the same creation rules as StraightFactory that produces reversed node and link
 * classes through the overridden protected methods.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	internal class ReversedFactory : StraightFactory
	{
		public ReversedFactory(IEnumerable items) : base(items)
		{
		}

		protected override FCNode CreateNode()
		{
			return new ReversedFCNode();
		}

		protected override FCLink CreateLink()
		{
			return new ReversedFCLink();
		}
	}
}
