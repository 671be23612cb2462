/*
 * Swaps the link lists that FCNode reports, so incoming links read as outgoing and outgoing links
 * as incoming.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
    internal class ReversedFCNode : FCNode
	{
		public ReversedFCNode() 
		{
		}

		public override IxvoTran.Layout.LinkCollection OutLinks 
		{
			get 
			{
				return base.InLinks;
			}
		}
		public override IxvoTran.Layout.LinkCollection InLinks 
		{
			get 
			{
				return base.OutLinks;
			}
		}
	}
}
