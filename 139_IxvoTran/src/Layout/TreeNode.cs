using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents a single node in a hierarchy.
	/// </summary>
	[Access(AccessType.Internal)]
	class TreeNode : GraphNode
	{
		private int _level;
		private TreeNode _parent;
		private List<TreeNode> _children;
		private int _weight;
		private AssistantType _assistantType;
		private AssistantPosition _assistantPosition;
		private Object tag;


		/// <summary>
		/// Initializes a new instance of the TreeNode class.
		/// </summary>
		/// <param name="node">The node represented by this TreeNode.</param>
		/// <param name="parent">The parent of this TreeNode.</param>
		/// <param name="resetBounds">Whether to reset node's position.</param>
		public TreeNode(TreeNode parent, INode node, bool resetBounds)
			: base(node)
		{
			Rect b = Bounds;

			// Moves the node to (0, 0) with its size kept.
			if (resetBounds)
				b = Utilities.Offset(b, -b.Left, -b.Top);

			Bounds = b;
			_parent = parent;

			// Level is fixed at construction from the parent's current level. A later SetLevel on
			// the parent does not reach existing children.
			if (_parent == null)
				_level = 0;
			else
				_level = _parent.Level + 1;

			_children = new List<TreeNode>();

			_assistantType = AssistantType.None;

			if (Interop.Contains(node.Traits, TreeLayoutTraits.Assistant))
			{
				object o = node.Traits[TreeLayoutTraits.Assistant];

				// The Assistant trait may be a bool (true means Default), an int or an
				// AssistantType, and any other type leaves None. An int is cast without a range
				// check.
				if (o is bool)
					_assistantType = (bool)o ? AssistantType.Default : AssistantType.None;
				else if (o is int)
					_assistantType = (AssistantType)(int)o;
				else if (o is AssistantType)
					_assistantType = (AssistantType)o;
			}

			_assistantPosition = AssistantPosition.Unspecified;
		}


		/// <summary>
		/// Sets the level of the treenode.
		/// </summary>
		/// <param name="level">int, new level</param>
		public void SetLevel(int level)
		{
			_level = level;
		}


		/// <summary>
		/// Gets the level of the treenode.
		/// </summary>
		public int Level
		{
			get { return _level; }
		}


		/// <summary>
		/// Gets the parent of the treenode.
		/// </summary>
		public TreeNode Parent
		{
			get { return _parent; }
		}


		/// <summary>
		/// Gets the children of the treenode.
		/// </summary>
		public List<TreeNode> Children
		{
			get { return _children; }
		}


		/// <summary>
		/// Returns a list describing the links that end in this node. Null for TreeNode.
		/// </summary>
		public override List<GraphLink> InLinks
		{
			// Tree structure lives in Parent and Children, so callers walking InLinks or OutLinks
			// get null here.
			get { return null; }
		}


		/// <summary>
		/// Returns a list describing the links that start in this node. Null for TreeNode.
		/// </summary>
		public override List<GraphLink> OutLinks
		{
			get { return null; }
		}


		/// <summary>
		/// Gets the number of links that this node pertains to. 0 for TreeNode.
		/// </summary>
		public override int LinkCount
		{
			get { return 0; }
		}


		/// <summary>
		/// Gets or sets the position of the center of a node.
		/// </summary>
		public override Point Center
		{
			// Setting Center shifts Bounds and keeps the size. Bounds (0, 0, 40, 20) have center
			// (20, 10), and setting (100, 100) moves them to (80, 90, 40, 20).
			get { return new Point(Bounds.Left + Bounds.Width / 2, Bounds.Top + Bounds.Height / 2); }
			set
			{
				Point p = Center;
				Rect b = Bounds;
				b = Utilities.Offset(b, value.X - p.X, value.Y - p.Y);

				Bounds = b;
			}
		}


		/// <summary>
		/// Gets or sets the weight of this node. The weight is the amount of nodes that this node is involved with, excluding this node.
		/// </summary>
		public int Weight
		{
			get { return _weight; }
			set { _weight = value; }
		}


		/// <summary>
		/// Specifies if this node is the first in a list of assistant nodes.
		/// </summary>
		public AssistantType AssistantType
		{
			get { return _assistantType; }
		}


		/// <summary>
		/// Specifies if this node is the first in a list of assistant nodes and if it should be positioned before or after its parent node.
		/// </summary>
		public AssistantPosition AssistantPosition
		{
			get { return _assistantPosition; }
			set { _assistantPosition = value; }
		}


		/// <summary>
		/// Specifies if this node has assistant nodes.
		/// </summary>
		public bool HasAssistants
		{
			get
			{
				// Only the first child is checked, so assistant children must come first in
				// Children.
				if (_children.Count == 0)
					return false;
				else
					return _children[0].AssistantType != AssistantType.None;
			}
		}


		/// <summary>
		/// Gets or sets the element associated with the node.
		/// </summary>
		public Object Tag
		{
			get { return tag; }
			set { tag = value; }
		}
	}
}
