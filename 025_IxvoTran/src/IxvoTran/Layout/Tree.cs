using System;
using System.Collections.Generic;

namespace IxvoTran.Layout
{
	// Stands in no WPF file (HvTreeLayout, SolarTreeLayout, A/TreeLayoutHelper's
	// CascadingTreeLayout and the root TreeArranger build on it); ported from 099's UWP Tree (LayeredLayoutUtils.cs) onto this
	// part's TreeNode, MethodCallVisitor and TreeLayoutBalance, under the member names its callers
	// here use.
	/// <summary>
	/// The spanning tree that the tree layouts arrange: built from a root node along the links
	/// pointing away from it (every link in a graph that ignores link direction), its children
	/// ordered by the balance and grouped into levels.
	/// </summary>
	[Access(AccessType.Internal)]
	internal class Tree
	{
		private const int MaxLevelKey = 0;
		private const int LevelsKey = 1;

		public Tree(TreeLayoutBalance balance, Comparison<INode> comparison)
		{
			this.balance = balance;
			this.comparison = comparison;
		}

		public TreeNode Root
		{
			get { return root; }
		}

		/// <summary>
		/// The tree nodes of each level, the root's level first.
		/// </summary>
		public List<List<TreeNode>> TreeLevels
		{
			get { return levels; }
		}

		/// <summary>
		/// Preorder walk. Before a child's subtree it visits the link that joins the child to its
		/// parent.
		/// </summary>
		public void WalkTree(TreeNode node, ITreeNodeVisitor visitor)
		{
			visitor.Visit(node);

			foreach (TreeNode child in node.Children)
			{
				ILink link;
				if (parentLinks.TryGetValue(child, out link))
					visitor.Visit(link);
				WalkTree(child, visitor);
			}
		}

		/// <summary>
		/// Builds the tree with its nodes moved to the origin.
		/// </summary>
		public bool Build(INode rootNode)
		{
			return Build(rootNode, false, false, true);
		}

		/// <summary>
		/// Builds the tree; with groupAssistants the assistant children are placed on levels of
		/// their own beside their parent (primitive: each side counted alone).
		/// </summary>
		public bool Build(INode rootNode, bool groupAssistants, bool primitive, bool resetBounds)
		{
			if (rootNode == null)
				return false;

			root = new TreeNode(null, rootNode, resetBounds);
			visitedNodes = new HashSet<INode>();
			parentLinks = new Dictionary<TreeNode, ILink>();
			// The root is seeded as visited so it never becomes a child of one of its neighbours.
			visitedNodes.Add(rootNode);

			BuildTree(root, resetBounds);

			// GroupBranch overwrites levels with SetLevel; AssignLevels buckets nodes by Level.
			if (groupAssistants)
			{
				ReverseDistribution(root);
				GroupBranch(root, primitive);
			}

			SortTree();
			AssignLevels();

			return true;
		}

		/// <summary>
		/// Three Normal assistants get Left, Right, Left; Left and Right ones keep their side.
		/// </summary>
		private void ReverseDistribution(TreeNode node)
		{
			AssistantPosition lastPosition = AssistantPosition.Right;

			foreach (TreeNode child in node.Children)
			{
				switch (child.AssistantType)
				{
					case AssistantType.Left:
						child.AssistantPosition = AssistantPosition.Left;
						break;
					case AssistantType.Right:
						child.AssistantPosition = AssistantPosition.Right;
						break;
					case AssistantType.Normal:
						child.AssistantPosition = lastPosition == AssistantPosition.Left ?
							AssistantPosition.Right : AssistantPosition.Left;
						break;
				}
				lastPosition = child.AssistantPosition;

				ReverseDistribution(child);
			}
		}

		/// <summary>
		/// Gives the assistants levels below their parent, each side after the ones before it, and
		/// the other children one level past the deepest assistant; returns the deepest level used.
		/// </summary>
		private int GroupBranch(TreeNode node, bool primitive)
		{
			int left = node.Level;
			int right = node.Level;
			int lastRight = node.Level;
			int normalLevel = -1;

			foreach (TreeNode child in node.Children)
			{
				if (child.AssistantType == AssistantType.None)
				{
					if (normalLevel == -1)
						normalLevel = Math.Max(left, right) + 1;
					child.SetLevel(normalLevel);
				}
				else if (child.AssistantPosition == AssistantPosition.Left)
				{
					child.SetLevel(primitive ? left + 1 : Math.Max(left, right) + 1);
				}
				else if (child.AssistantPosition == AssistantPosition.Right)
				{
					child.SetLevel(primitive ? right + 1 : lastRight + 1);
				}

				int deepest = GroupBranch(child, primitive);

				if (child.AssistantType != AssistantType.None)
				{
					if (child.AssistantPosition == AssistantPosition.Left)
					{
						left = Math.Max(left, deepest);
						continue;
					}
					right = Math.Max(right, deepest);
					lastRight = Math.Max(left, right);
					continue;
				}

				lastRight = Math.Max(lastRight, deepest);
			}

			return Math.Max(lastRight, left);
		}

		/// <summary>
		/// Adds the unvisited neighbours of the node as its children, assistants first, the
		/// others in the order of the node's links.
		/// </summary>
		private void BuildTree(TreeNode treeNode, bool resetBounds)
		{
			INode node = treeNode.Node;

			List<INode> nodes = new List<INode>();
			Dictionary<INode, ILink> links = new Dictionary<INode, ILink>();
			foreach (ILink link in node.OutLinks)
			{
				INode adjNode = link.GetOppositeNode(node);
				if (adjNode == null || visitedNodes.Contains(adjNode) || links.ContainsKey(adjNode))
					continue;
				nodes.Add(adjNode);
				links[adjNode] = link;
			}

			List<INode> assistants = nodes.FindAll(n => GetAssistantType(n) != AssistantType.None);
			nodes.RemoveAll(n => GetAssistantType(n) != AssistantType.None);
			assistants.AddRange(nodes);

			foreach (INode child in assistants)
			{
				TreeNode newTreeNode = new TreeNode(treeNode, child, resetBounds);
				treeNode.Children.Add(newTreeNode);
				parentLinks[newTreeNode] = links[child];

				// Marked before the recursion, so its descendants don't reach back to it.
				visitedNodes.Add(child);
			}
			foreach (TreeNode child in treeNode.Children)
				BuildTree(child, resetBounds);
		}

		/// <summary>
		/// The Assistant trait as TreeNode reads it: a bool, an int or an AssistantType.
		/// </summary>
		private static AssistantType GetAssistantType(INode node)
		{
			if (!node.Traits.Contains(TreeLayoutTraits.Assistant))
				return AssistantType.None;

			object value = node.Traits[TreeLayoutTraits.Assistant];
			if (value is bool)
				return (bool)value ? AssistantType.Normal : AssistantType.None;
			if (value is int)
				return (AssistantType)(int)value;
			if (value is AssistantType)
				return (AssistantType)value;
			return AssistantType.None;
		}

		/// <summary>
		/// Levels gets one list per level up to the deepest; a level nobody uses stays empty.
		/// </summary>
		private void AssignLevels()
		{
			MethodCallVisitor v = new MethodCallVisitor(
				delegate(TreeNode node, MethodCallVisitor visitor)
				{
					visitor.SetData(MaxLevelKey, Math.Max(node.Level, (int)visitor.GetData(MaxLevelKey)));
				});
			v.SetData(MaxLevelKey, 0);
			WalkTree(root, v);
			int levelCount = (int)v.GetData(MaxLevelKey) + 1;

			levels = new List<List<TreeNode>>();
			for (int i = 0; i < levelCount; i++)
				levels.Add(new List<TreeNode>());

			v = new MethodCallVisitor(
				delegate(TreeNode node, MethodCallVisitor visitor)
				{
					((List<List<TreeNode>>)visitor.GetData(LevelsKey))[node.Level].Add(node);
				});
			v.SetData(LevelsKey, levels);

			// The preorder walk fills each level in parent-then-child sibling order.
			WalkTree(root, v);
		}

		/// <summary>
		/// Orders each node's children by the balance: Original keeps the order of the links,
		/// Reversed reverses it, LeftHeavy and RightHeavy put the larger subtrees first or last,
		/// Custom follows the balance function.
		/// </summary>
		private void SortTree()
		{
			switch (balance)
			{
				case TreeLayoutBalance.Original:
					return;
				case TreeLayoutBalance.Reversed:
					AssignWeights(root);
					break;
				case TreeLayoutBalance.LeftHeavy:
				case TreeLayoutBalance.RightHeavy:
					AssignSubtreeWeights(root);
					break;
				default:
					if (comparison == null)
						return;
					AssignCustomSortWeights(root);
					break;
			}

			WalkTree(root, new MethodCallVisitor(
				delegate(TreeNode node, MethodCallVisitor visitor)
				{
					StableSort(node.Children, new WeightComparer(balance));
				}));
		}

		private static void StableSort(List<TreeNode> list, IComparer<TreeNode> comparer)
		{
			List<TreeNode> sorted = new List<TreeNode>(list);
			sorted.Sort((a, b) =>
			{
				int result = comparer.Compare(a, b);
				return result != 0 ? result : list.IndexOf(a).CompareTo(list.IndexOf(b));
			});
			list.Clear();
			list.AddRange(sorted);
		}

		/// <summary>
		/// The first child gets the highest weight, so the ascending sort reverses the siblings.
		/// </summary>
		private void AssignWeights(TreeNode node)
		{
			for (int i = 0; i < node.Children.Count; i++)
			{
				TreeNode child = node.Children[i];
				child.Weight = node.Children.Count - i;
				AssignWeights(child);
			}
		}

		/// <summary>
		/// Weights 1..n in the order of the balance function; Children keeps its order here.
		/// </summary>
		private void AssignCustomSortWeights(TreeNode node)
		{
			List<TreeNode> children = new List<TreeNode>(node.Children);
			children.Sort((x, y) => comparison(x.Node, y.Node));

			for (int i = 0; i < children.Count; ++i)
			{
				children[i].Weight = i + 1;
				AssignCustomSortWeights(children[i]);
			}
		}

		/// <summary>
		/// The weight is the node count of the subtree: a leaf has 1, a node with two leaves 3.
		/// </summary>
		private void AssignSubtreeWeights(TreeNode node)
		{
			int weight = 1;
			foreach (TreeNode child in node.Children)
			{
				AssignSubtreeWeights(child);
				weight += child.Weight;
			}
			node.Weight = weight;
		}

		private TreeNode root;
		private List<List<TreeNode>> levels;
		private HashSet<INode> visitedNodes;
		private Dictionary<TreeNode, ILink> parentLinks;
		private TreeLayoutBalance balance;
		private Comparison<INode> comparison;
	}
}
