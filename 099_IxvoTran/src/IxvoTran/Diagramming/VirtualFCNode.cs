/*
 * Provides a layout node for a VirtualNode that has no diagram item behind it. The link lists and
 * the traits and data dictionaries are created in the constructor, so Add and Remove work even
 * before __n41f1205f05fa29770b205afe fills the lists from the factory's links. Bounds are read and
 * written straight through to the VirtualNode. The node reports no parent, no children, a weight
 * of 1.0 and false for hdl and hdm, and the undirected flag makes hdb and hdc return the combined
 * list.
 */
using System.Collections.Generic;
using IxvoTran.Layout;
using TLink = IxvoTran.Layout.ILink;
using TNodeCollection = IxvoTran.Layout.NodeCollection;
using TLinkCollection = IxvoTran.Layout.LinkCollection;
using System;
using Windows.Foundation;

namespace IxvoTran.Diagramming
{
	namespace Layout
	{
		internal class VirtualFCNode : AbstractFCNode
		{
			/// <summary>
			/// Holds the bounds that hda reads and writes; Init sets it.
			/// </summary>
			VirtualNode node;
			private bool keepGroups;
			private bool undirected;
			private bool ignoreSelfLoops;
			private bool expandContainers;
			private bool extraFlag;
			TLinkCollection incomingLinks;
			TLinkCollection outgoingLinks;
			TLinkCollection allLinks;
			IDictionary<object, object> layoutTraits;
			IDictionary<object, object> layoutData;
			double weight;
			public VirtualFCNode()
			{
				incomingLinks = new TLinkCollection();
				outgoingLinks = new TLinkCollection();
				allLinks = new TLinkCollection();
				layoutTraits = new Dictionary<object, object>();
				layoutData = new Dictionary<object, object>();
				// The weight starts at 1.0, and nothing here changes it.
				weight = 1.0;
			}
			/// <summary>
			/// Only stores the node and the flags. No group is resolved, and links are gathered
			/// later by __n41f1205f05fa29770b205afe.
			/// </summary>
			public void Init(VirtualNode virtualNode, bool keepGroups, bool undirected, bool ignoreSelfLoops, bool expandContainers, bool extraFlag, IFactory factory)
			{
				node = virtualNode;
				this.keepGroups = keepGroups;
				this.undirected = undirected;
				this.ignoreSelfLoops = ignoreSelfLoops;
				this.expandContainers = expandContainers;
				this.extraFlag = extraFlag;
			}
			/// <summary>
			/// Sorts every factory link that ends at this node into the outgoing list (its Origin) or the
			/// incoming list (its Destination). Links that touch neither end are ignored. The collections are
			/// not cleared first, so calling this twice adds the links again.
			/// </summary>
			public override void __n41f1205f05fa29770b205afe(IFactory factory)
			{
				foreach (TLink layoutLink in factory.hcm)
				{
					// A self-loop matches Origin first and is listed only as outgoing.
					if (layoutLink.Origin == this)
					{
						outgoingLinks.Add(layoutLink);
					}
					else
					{
						if (layoutLink.Destination == this)
						{
							incomingLinks.Add(layoutLink);
						}
						else
						{
							continue;
						}
					}
				}

				// allLinks is rebuilt from the two lists, incoming first, so it matches them
				// again.
				allLinks = new TLinkCollection();
				allLinks.AddRange(incomingLinks);
				allLinks.AddRange(outgoingLinks);
			}
			/// <summary>
			/// Skips links already listed. The lists exist from construction, so the null check
			/// does not stop the add here.
			/// </summary>
			public void AddIncomingLink(TLink layoutLink)
			{
				TLinkCollection links = incomingLinks;
				if (links == null || incomingLinks.Contains(layoutLink))
				{
					return;
				}

				incomingLinks.Add(layoutLink);
				allLinks.Add(layoutLink);
			}
			public void RemoveIncomingLink(TLink layoutLink)
			{
				TLinkCollection links = incomingLinks;
				if (links == null || !incomingLinks.Contains(layoutLink))
				{
					return;
				}

				incomingLinks.Remove(layoutLink);
				allLinks.Remove(layoutLink);
			}
			public void AddOutgoingLink(TLink layoutLink)
			{
				TLinkCollection links = outgoingLinks;
				if (links == null || outgoingLinks.Contains(layoutLink))
				{
					return;
				}

				outgoingLinks.Add(layoutLink);
				allLinks.Add(layoutLink);
			}
			public void RemoveOutgoingLink(TLink layoutLink)
			{
				TLinkCollection links = outgoingLinks;
				if (links == null || !outgoingLinks.Contains(layoutLink))
				{
					return;
				}

				outgoingLinks.Remove(layoutLink);
				allLinks.Remove(layoutLink);
			}
			/// <summary>
			/// Unlike FCNode there is no working copy, so each write moves the VirtualNode at once.
			/// </summary>
			public override Rect hda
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
			public override TLinkCollection hdb
			{
				get
				{
					if (undirected)
					{
						return allLinks;
					}

					return outgoingLinks;
				}
			}
			public override TLinkCollection hdc
			{
				get
				{
					if (undirected)
					{
						return allLinks;
					}

					return incomingLinks;
				}
			}
			/// <summary>
			/// A virtual node has no parent and no children.
			/// </summary>
			public override INode hde
			{
				get
				{
					return null;
				}
			}
			public override NodeCollection hdf
			{
				get
				{
					return null;
				}
			}
			/// <summary>
			/// The setter keeps the size, so a 10x4 box set to centre (20,20) becomes (15,18,10,4).
			/// </summary>
			public override Point hdd
			{
				get
				{
					return new Point(hda.X + hda.Width / 2, hda.Y + hda.Height / 2);
				}

				set
				{
					hda = new Rect(value.X - hda.Width / 2, value.Y - hda.Height / 2, hda.Width, hda.Height);
				}
			}
			/// <summary>
			/// Both dictionaries start empty and are handed out directly, so changes made by
			/// callers stay on this node.
			/// </summary>
			public override IDictionary<object, object> hdg
			{
				get
				{
					return layoutTraits;
				}
			}
			public override IDictionary<object, object> hdi
			{
				get
				{
					return layoutData;
				}
			}
			public override double hdh
			{
				get
				{
					return weight;
				}
			}
			public override object hdk
			{
				get
				{
					return node;
				}
			}
			/// <summary>
			/// hdl and hdm are always false for a virtual node.
			/// </summary>
			public override bool hdl
			{
				get
				{
					return false;
				}
			}
			public override bool hdm
			{
				get
				{
					return false;
				}
			}
		}
	}
}
