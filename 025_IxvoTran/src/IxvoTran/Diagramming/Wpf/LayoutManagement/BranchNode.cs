/*
 * Abstract base for the tree layout's wrappers. compress fills mySize and myBreadth, then assign
 * places nodes and sets done. AssignChild links children back through BackWrapper, and lms
 * classifies links as tree or back edges.
 */
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.LayoutManagement
{
	/// <summary>
	/// Base class for objects that can calculate their own dimensions 
	/// and can assign their own coordinates according to those dimensions.
	/// </summary>
	abstract class BranchNode
	{
		protected double myBreadth, mySize;
		protected int loopDepth;
		internal int Depth;
		protected bool done;
		protected TreeLayoutManager lms;

		private LayoutLink incomingLink;
		internal LayoutLink OutLink;
		/// <summary>
		/// Set by AssignChild to the adopting wrapper. TreeLayoutManager.returnParent walks this
		/// chain upward to find an enclosing OrientedPairNodeWrapper.
		/// </summary>
		internal BranchNode BackWrapper;

		protected BranchNode(TreeLayoutManager theLMS)
		{
			lms = theLMS;
		}

		internal abstract double compress(double myDistance, double myPadding, OrientationMode myMode);
		internal abstract double assign(double mySaturation, double topLeft, double distance, OrientationMode myMode);

		internal virtual void AssignChild(BranchNode child)
		{
			child.BackWrapper = this;
		}

		/// <summary>
		/// Keeps self-loops and links to DFS ancestors. The manager's dfs pass must already have
		/// numbered both ends of each link.
		/// </summary>
		protected List<LayoutLink> FilterBackEdges(List<LayoutLink> allLinks)
		{
			List<LayoutLink> result = new List<LayoutLink>();
			foreach (LayoutLink nl in allLinks)
				if (lms.isBackEdge(nl))
					result.Add(nl);
			return result;
		}
	
		/// <summary>
		/// A null result means arrangeTreeRec has no trailing nodes to lay out for this branch.
		/// </summary>
		internal virtual List<LayoutNode> getLastNodes()
		{
			return null;
		}

		internal virtual bool Equals(BranchNode other)
		{
			return true;
		}

		internal double ContentBreadth
		{
			get { return myBreadth; }
		}

		internal double FullBreadth
		{
			get { return mySize; }
		}

		internal int LoopDepth
		{
			get { return loopDepth; }
			set { loopDepth = value; }
		}

		internal bool Arranged
		{
			get { return done; }
		}

		internal LayoutLink IncomingLink
		{
			get { return incomingLink; }
			set { incomingLink = value; }
		}

		internal abstract List<LayoutLink> getInEdges();
		internal abstract List<LayoutLink> getOutEdges();
	}
}
