/*
 * Plain holder of three public block references, with no behavior of its own.
 */
using Windows.Foundation;


namespace IxvoTran.Layout
{
	internal class CenteredBranchingDescriptor
	{
		public FlowchartBlock mSink;
		public FlowchartBlock mSeparator;
		public FlowchartBlock mSelf;
	}
}
