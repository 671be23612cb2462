namespace IxvoTran.Layout
{
	/// <summary> 
	/// Describes a branching block, which has a middle element and at least one branch from it. 
	/// </summary> 
	internal class CenteredBranchingDescriptor
	{
		/// <summary> 
		/// The middle element around which the left and right branches will be drawn. 
		/// </summary> 
		public FlowchartBlock MiddleBlock;
		/// <summary> 
		/// The left branch. 
		/// </summary> 
		public FlowchartBlock LeftBlock;
		/// <summary> 
		/// The right branch. 
		/// </summary> 
		public FlowchartBlock RightBlock;
	}
}
