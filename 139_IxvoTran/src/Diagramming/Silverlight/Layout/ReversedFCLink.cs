/*
 * Swaps the endpoints that FCLink reports, so layout code sees each link running from its
 * destination to its origin.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
	internal class ReversedFCLink : FCLink
	{
		public ReversedFCLink() 
		{
		}

		public override IxvoTran.Layout.INode Origin 
		{
			get 
			{
				return base.Destination;
			}
		}
		public override IxvoTran.Layout.INode Destination 
		{
			get 
			{
				return base.Origin;
			}
		}
	}
}
