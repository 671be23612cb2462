/*
 * Holds the mutable cursor shared by every XM call during pagination: the offset and content size
 * that define the current page area, the instance parent that new clones attach to, and the root
 * instance. After pagination, YP indexes both trees by item so that page queries can find where an
 * item is.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reporting.Wpf;

namespace A
{
	internal class PaginationState
	{
		private VIP renderContext;

		private Point offset;

		private Size pageContentSize;

		private EIP currentParent;

		private EIP designRoot;

		private EIP root;

		private Dictionary<DependencyObject,EIP> designNodes;

		private Dictionary<DependencyObject,EIP> instanceNodes;

		public PaginationState(EIP designRoot)
		{
			this.designRoot=designRoot;
			offset=default(Point);
			pageContentSize=default(Size);
		}

		/// <summary>
		/// Requires Root to be set; when two nodes share an item, the one visited later overwrites
		/// the earlier entry.
		/// </summary>
		public void YP()
		{
			designNodes=new Dictionary<DependencyObject,EIP>();
			designRoot.QM(new FIP<object>(RegisterDesignNode),null,true);
			instanceNodes=new Dictionary<DependencyObject,EIP>();
			root.QM(new FIP<object>(RegisterInstanceNode),null,true);
		}

		/// <summary>
		/// Climbs to the root, keeping the index of the root's child that contains the item, so an
		/// item on the third page returns 2; returns -1 when the item is not indexed or its node is
		/// the root or a direct child of it.
		/// </summary>
		public int PP(ReportItem item)
		{
			if (instanceNodes==null)
			{
				return -1;
			}
			EIP node;
			if (!instanceNodes.TryGetValue(item,out node))
			{
				return -1;
			}
			if (node!=null)
			{
				int index=-1;
				EIP child=null;
				EIP ancestor=node.ParentNode;
				while (ancestor!=null)
				{
					child=ancestor;
					ancestor=ancestor.ParentNode;
					if (ancestor!=null)
					{
						index=ancestor.Nodes.IndexOf(child);
					}
				}
				return index;
			}
			return -1;
		}

		/// <summary>
		/// Index of the item's design parent within its grandparent, or -1 when the item is not
		/// indexed or the chain is shorter than that.
		/// </summary>
		public int MP(ReportItem item)
		{
			if (designNodes==null)
			{
				return -1;
			}
			if (!designNodes.ContainsKey(item))
			{
				return -1;
			}
			EIP node=designNodes[item];
			if (node!=null)
			{
				EIP page=node.ParentNode;
				if (page!=null)
				{
					EIP report=page.ParentNode;
					if (report!=null)
					{
						return report.Nodes.IndexOf(page);
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Child count of the item's design grandparent, or -1 under the same conditions as MP.
		/// </summary>
		public int XP(ReportItem item)
		{
			if (designNodes==null)
			{
				return -1;
			}
			if (!designNodes.ContainsKey(item))
			{
				return -1;
			}
			EIP node=designNodes[item];
			if (node!=null)
			{
				EIP page=node.ParentNode;
				if (page!=null)
				{
					EIP report=page.ParentNode;
					if (report!=null)
					{
						return report.Nodes.Count;
					}
				}
			}
			return -1;
		}

		public Point Offset
		{
			get
			{
				return offset;
			}
			set
			{
				offset=value;
			}
		}

		public Size PageContentSize
		{
			get
			{
				return pageContentSize;
			}
			set
			{
				pageContentSize=value;
			}
		}

		/// <summary>
		/// Page area in absolute coordinates, with its top-left corner at the current offset.
		/// </summary>
		public Rect AbsoluteContentBounds=> new Rect(offset.X,offset.Y,pageContentSize.Width,pageContentSize.Height);

		public EIP CurrentParent
		{
			get
			{
				return currentParent;
			}
			set
			{
				currentParent=value;
			}
		}

		public EIP Root
		{
			get
			{
				return root;
			}
			set
			{
				root=value;
			}
		}

		/// <summary>
		/// Number of page instances under the root instance.
		/// </summary>
		public int PageCount
		{
			get
			{
				if (root==null)
				{
					return 0;
				}
				return root.Nodes.Count;
			}
		}

		public VIP Context
		{
			get
			{
				return renderContext;
			}
			set
			{
				renderContext=value;
			}
		}

		private bool RegisterDesignNode(EIP node,object state)
		{
			designNodes[node.Item]=node;
			return true;
		}

		private bool RegisterInstanceNode(EIP node,object state)
		{
			instanceNodes[node.Item]=node;
			return true;
		}
	}
}
