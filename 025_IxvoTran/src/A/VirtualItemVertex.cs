/*
 * Vertex for an abstract XT node. Position and size come from the node's Bounds, while link lists,
 * traits and runtime data are held by the vertex itself. It keeps separate in- and out-lists plus
 * allLinks, their union, and its add and remove methods keep all three in step. When direction is
 * ignored, InLinks and OutLinks both return allLinks.
 */
extern alias common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Diagramming.Wpf;
using common::IxvoTran.Animations;

namespace A {

	internal class VirtualItemVertex : NEF 
	{

		private XT node;
		private bool keepGroups;
		private bool ignoreLinkDirection;
		private bool ignoreReflexiveLinks;
		private bool containersAsSingleNodes;
		private bool ignoreRepeatingLinks;
		private BI inLinks;
		private BI outLinks;
		private BI allLinks;
		private IDictionary traits;
		private IDictionary runtimeData;
		private double weight;

		public VirtualItemVertex()
		{
			inLinks = new BI();
			outLinks = new BI();
			allLinks = new BI();
			traits = new Dictionary<object, object>();
			runtimeData = new Dictionary<object, object>();
			weight = 1;
		}

		public void WWV(XT node, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, MEF factory)
		{
			this.node = node;
			this.keepGroups = keepGroups;
			this.ignoreLinkDirection = ignoreLinkDirection;
			this.ignoreReflexiveLinks = ignoreReflexiveLinks;
			this.containersAsSingleNodes = containersAsSingleNodes;
			this.ignoreRepeatingLinks = ignoreRepeatingLinks;
		}


		/// <summary>
		/// Appends to the existing in- and out-lists without clearing them or checking for
		/// duplicates, and rebuilds only allLinks. A self-link therefore counts as both an in- and
		/// an out-link and appears twice in allLinks.
		/// </summary>
		public override void OXF(MEF factory)
		{
			foreach (UI i in factory.Links)
			{
				if (i.Origin == this)
				{
					outLinks.Add(i);
				}
				if (i.Destination == this)
				{
					inLinks.Add(i);
				}
			}

			allLinks = new BI();
			allLinks.AddRange(inLinks);
			allLinks.AddRange(outLinks);
		}

		/// <summary>
		/// MWV and YWV add a link to the in- or out-list only once, and a repeat add is ignored.
		/// ZWV and BWV remove it only if it is present. Each of the four also updates allLinks.
		/// </summary>
		public void MWV(UI link)
		{
			if (inLinks == null || inLinks.Contains(link))
			{
				return;
			}
			inLinks.Add(link);
			allLinks.Add(link);
		}

		public void ZWV(UI link)
		{
			if (inLinks == null || !inLinks.Contains(link))
			{
				return;
			}
			inLinks.Remove(link);
			allLinks.Remove(link);
		}

		public void YWV(UI link)
		{
			if (outLinks == null || outLinks.Contains(link))
			{
				return;
			}
			outLinks.Add(link);
			allLinks.Add(link);
		}

		public void BWV(UI link)
		{
			if (outLinks == null || !outLinks.Contains(link))
			{
				return;
			}
			bool b = outLinks.Remove(link);
			allLinks.Remove(link);
		}


		public override Rect Bounds
		{
			get
			{
				return node.Bounds;
			}
			set
			{
				node.Bounds = value;
			}
		}

		public override BI OutLinks
		{
			get
			{
				if (ignoreLinkDirection)
				{
					return allLinks;
				}
				return outLinks;
			}
		}

		public override BI InLinks
		{
			get
			{
				if (ignoreLinkDirection)
				{
					return allLinks;
				}
				return inLinks;
			}
		}

		/// <summary>
		/// Master and Subordinates return null rather than empty values, so callers must check for
		/// null.
		/// </summary>
		public override WI Master
		{
			get
			{
				return null;
			}
		}

		public override YI Subordinates
		{
			get
			{
				return null;
			}
		}


		/// <summary>
		/// Setting Center moves the node without resizing it. With Bounds (0, 0, 20, 10) the center
		/// is (10, 5), and setting it to (50, 50) gives Bounds (40, 45, 20, 10).
		/// </summary>
		public override Point Center
		{
			get
			{
				return new Point(Bounds.X + Bounds.Width / 2.0, Bounds.Y + Bounds.Height / 2.0);
			}
			set
			{ 
				Bounds = new Rect(value.X - Bounds.Width / 2.0, 
					value.Y - Bounds.Height / 2.0, 
					Bounds.Width, Bounds.Height);
			}
		}

		public override IDictionary Traits
		{
			get
			{
				return traits;
			}
		}

		public override IDictionary RuntimeData
		{
			get
			{
				return runtimeData;
			}
		}


		public override double Weight
		{
			get
			{
				return weight;
			}
		}

		public override object Owner
		{
			get
			{
				return node;
			}
		}

		public override bool IsFrozen
		{
			get
			{
				return false;
			}
		}

		public override bool IgnoreLayout
		{
			get
			{
				return false;
			}
		}


		/// <summary>
		/// Orders by the item's DataItem when both sides implement IComparable, otherwise by hash
		/// code. Missing items compare as equal. Throws InvalidCastException if other is not a VirtualItemVertex.
		/// </summary>
		public override int CompareTo(WI other)
		{
			VirtualItemVertex eef = (VirtualItemVertex)other;

			if (node == null || eef.node == null)
			{
				return 0;
			}

			IComparable first = (node.DataItem as IComparable);
			IComparable comparable2 = (eef.node.DataItem as IComparable);

			if (first != null && comparable2 != null)
			{
				return first.CompareTo(comparable2);
			}
			return node.GetHashCode().CompareTo(eef.node.GetHashCode());
		}

	}

}
