/*
 * Adapts a diagram node, or a single control point of a diagram link, into a node for the layout
 * engine. Init chooses the item to represent, which may be the last node reached by following
 * cyv() when grouping applies. __n41f1205f05fa29770b205afe then gathers the layout links that
 * cross that item's group, gets parent and child layout nodes from the factory, and computes
 * bounds. The engine reads and moves the private bounds copy through hda and hdd, and
 * __nf5f5dfa21fe4b9119a22ef64 writes the result back to the diagram. The Add and Remove methods
 * keep the incoming, outgoing and combined link lists in step.
 */
using System.Collections.Generic;
using TNode = IxvoTran.Layout.INode;
using TDiagramItem = IxvoTran.Layout.INode;
using TLink = IxvoTran.Layout.ILink;
using TNodeCollection = IxvoTran.Layout.NodeCollection;
using TLinkCollection = IxvoTran.Layout.LinkCollection;
using IxvoTran.Layout;
using System;
using Windows.Foundation;

namespace IxvoTran.Diagramming
{
	namespace Layout
	{
		internal class FCNode : AbstractFCNode
		{
			/// <summary>
			/// The diagram item this layout node stands for. Init may replace it with the end of
			/// its cyv() chain, and InitLinkPoint does not set it.
			/// </summary>
			DiagramNode node;
			/// <summary>
			/// Working copy of the bounds that the engine reads and moves. It reaches the diagram
			/// only through __nf5f5dfa21fe4b9119a22ef64.
			/// </summary>
			Rect bounds;
			/// <summary>
			/// Non-null only for a node built by InitLinkPoint. Such a node stands for control
			/// point pointIndex of this link, and __n41f1205f05fa29770b205afe throws for it.
			/// </summary>
			private DiagramLink link;
			private int pointIndex;
			private bool keepGroups;
			private bool undirected;
			private bool ignoreSelfLoops;
			private bool expandContainers;
			private bool extraFlag;
			/// <summary>
			/// These lists stay null until __n41f1205f05fa29770b205afe or InitLinkPoint fills them.
			/// allLinks holds the incoming entries first, then the outgoing ones.
			/// </summary>
			private TLinkCollection incomingLinks;
			private TLinkCollection outgoingLinks;
			TLinkCollection allLinks;
			INode parentNode;
			NodeCollection childNodes;
			public FCNode()
			{
			}

			/// <summary>
			/// Follows cyv() from start until it returns null, or, when activeItems is given, until
			/// the next node is not contained in it, and returns the last node reached. If the
			/// chain loops, it throws when any visited node has gxn set and otherwise returns
			/// start. Example: A.cyv() is B, B.cyv() is C and C.cyv() is null gives C; if C is not
			/// in activeItems, the result is B.
			/// </summary>
			static DiagramNode GetTopmostParent(DiagramNode start, IDictionary<object, object> activeItems)
			{

				DiagramNode current = start;
				List<object> visited = new List<object>();
				visited.Add(current);
				while (current.cyv() != null)
				{
					DiagramNode parent = current.cyv();
					if ((activeItems != null) && (!Utilities.Contains<object, object>(activeItems, parent)))
					{
						break;
					}

					current = parent;
					if (visited.Contains(current))
					{
						bool ignored = false;
						foreach (object item in visited)
						{
							if (((DiagramNode)item).gxn)
							{
								ignored = true;
								break;
							}
						}

						if (ignored)
						{
							throw new InvalidOperationException("Å}ÅZÉôÇØèâóòÉýÅO");
						}

						return start;
					}

					visited.Add(current);
				}

				return current;
			}
			/// <summary>
			/// Returns the GetTopmostParent result when it differs from start. Otherwise it walks
			/// the same cyv() chain again and returns the first node that is a key of mappedNodes.
			/// Failing that, it stops at the chain's end, at a node outside activeItems or on a
			/// repeat, and returns the last node reached, which is start when no step was taken.
			/// </summary>
			public static DiagramNode FindMappedParent(DiagramNode start, IDictionary<object, object> activeItems, Dictionary<DiagramNode, TNode> mappedNodes)
			{

				DiagramNode current = GetTopmostParent(start, activeItems);
				List<object> visited = new List<object>();
				visited.Add(current);
				if (current != start)
				{
					return current;
				}

				while (current.cyv() != null)
				{
					DiagramNode parent = current.cyv();
					if ((activeItems != null) && (!Utilities.Contains<object, object>(activeItems, parent)))
					{
						break;
					}

					current = parent;
					if (mappedNodes.ContainsKey(current))
					{
						return current;
					}


					if (visited.Contains(current))
					{
						break;
					}


					visited.Add(current);
				}

				return current;
			}
			/// <summary>
			/// Stores the flags and the node. When keepGroups is set, or the end of the cyv() chain
			/// is a ContainerNode and expandContainers is set, the node is swapped for that chain
			/// end so that one layout node covers the whole group. This must run before
			/// __n41f1205f05fa29770b205afe, which reads node.
			/// </summary>
			public void Init(DiagramNode diagramNode, bool keepGroups, bool undirected, bool ignoreSelfLoops, bool expandContainers, bool extraFlag, IFactory factory)
			{
				node = diagramNode;
				this.keepGroups = keepGroups;
				this.undirected = undirected;
				this.ignoreSelfLoops = ignoreSelfLoops;
				this.expandContainers = expandContainers;
				this.extraFlag = extraFlag;
				DiagramNode topmost = GetTopmostParent(diagramNode, factory.hcn);
				if (this.keepGroups || (topmost is ContainerNode & expandContainers))
				{
					if (topmost != null)
					{
						node = topmost;
					}
				}
			}
			/// <summary>
			/// Makes this node stand for one control point of diagramLink. The link lists start
			/// empty and the bounds become a 1x1 box around that point.
			/// </summary>
			public void InitLinkPoint(DiagramLink diagramLink, int index)
			{
				link = diagramLink;
				pointIndex = index;
				incomingLinks = new TLinkCollection();
				outgoingLinks = new TLinkCollection();
				allLinks = new TLinkCollection();
				__n2ea3194cddcc1440ce9a69e7();
			}
			/// <summary>
			/// Collects incoming links, then outgoing ones. Only when neither keepGroups nor
			/// expandContainers is set does it ask the factory for a parent (Container first, else
			/// MasterNode) and for children (the Children of a non-empty ContainerNode, or the
			/// AttachedNodes of any other node), skipping null results. Bounds are recomputed last.
			/// </summary>
			public override void __n41f1205f05fa29770b205afe(IFactory factory)
			{

				if (link != null)
				{
					throw new InvalidOperationException();
				}

				incomingLinks = CollectIncomingLinks(factory);
				outgoingLinks = CollectOutgoingLinks(factory);
				allLinks = new TLinkCollection();
				allLinks.AddRange(incomingLinks);
				allLinks.AddRange(outgoingLinks);
				if (!keepGroups && !expandContainers)
				{
					if (node.Container != null)
					{
						parentNode = factory.__n2cc80beabc2f430b2bac018e(node.Container, keepGroups, undirected, ignoreSelfLoops, expandContainers, extraFlag);
					}
					else if (node.MasterNode != null)
					{
						if (node.MasterNode != null)
						{
							parentNode = factory.__n2cc80beabc2f430b2bac018e(node.MasterNode, keepGroups, undirected, ignoreSelfLoops, expandContainers, extraFlag);
						}
					}

					if (node is ContainerNode)
					{
						ContainerNode container = (ContainerNode)node;
						if (container.Children.Count > 0)
						{

							childNodes = new TNodeCollection();
							foreach (DiagramNode child in container.Children)
							{
								TNode childNode = factory.__n2cc80beabc2f430b2bac018e(child, keepGroups, undirected, ignoreSelfLoops, expandContainers, extraFlag);
								if (childNode != null)
								{
									childNodes.Add(childNode);
								}
							}
						}
					}
					else
					{
						if (node.AttachedNodes != null)
						{
							foreach (DiagramNode attached in node.AttachedNodes)
							{
								if (childNodes == null)
								{
									childNodes = new TNodeCollection();
								}

								TNode attachedNode = factory.__n2cc80beabc2f430b2bac018e(attached, keepGroups, undirected, ignoreSelfLoops, expandContainers, extraFlag);
								if (attachedNode != null)
								{
									childNodes.Add(attachedNode);
								}
							}
						}
					}
				}

				__n2ea3194cddcc1440ce9a69e7();
			}
			/// <summary>
			/// Unions the node's bounds with those of every nested child, recursively. Example: a
			/// container at (0,0,10,10) holding a child at (20,5,5,5) gives (0,0,25,10).
			/// </summary>
			Rect GetTotalBounds(DiagramNode diagramNode)
			{

				Rect result = diagramNode.Bounds;
				ContainerNode container = diagramNode as ContainerNode;
				if (container == null)
				{
					return result;
				}

				foreach (DiagramNode child in container.Children)
				{
					result.Union(GetTotalBounds(child));
				}

				return result;
			}
			public override Rect hda
			{
				get
				{
					return bounds;
				}

				set
				{
					bounds = value;
				}
			}
			/// <summary>
			/// Writes the computed bounds back to the diagram. A link point receives the centre of
			/// its 1x1 box, which is the original point, because the box is centred on it. A
			/// node is either resized to the bounds or moved by the offset between the new and old
			/// top-left corners.
			/// </summary>
			public override void __nf5f5dfa21fe4b9119a22ef64(bool resize)
			{
				if (link != null)
				{
					List<Point> points = link.ControlPoints;
					int index = pointIndex;
					points[index] = Utilities.Center(bounds);
					link.UpdateFromPoints();
				}
				else
				{
					Rect oldBounds = node.Bounds;
					if (resize)
					{
						node.cyp(bounds);
					}
					else
					{
						// Example: new bounds with left 30 and top 40 over old ones at 10, 10 move
						// the node by (20, 30) and keep its size.
						node.cyo(bounds.Left - oldBounds.Left, bounds.Top - oldBounds.Top);
					}
				}
			}
			/// <summary>
			/// For a link point the bounds are a 1x1 box centred on the control point, so a point
			/// at (10,20) gives (9.5,19.5,1,1). For a node they are the union over all nested
			/// children when keepGroups is set, or when it is a ContainerNode and expandContainers
			/// is set, and node.Bounds in every other case.
			/// </summary>
			public override void __n2ea3194cddcc1440ce9a69e7()
			{
				if (link != null)
				{
					Point controlPoint = link.ControlPoints[pointIndex];
					{
						Point point = controlPoint;
						bounds = new Rect(point.X - 0.5, point.Y - 0.5, 1, 1);
						return;
					}
				}
				{
					bounds = node.Bounds;
					Rect nodeBounds = node.Bounds;

					if (keepGroups)
					{
						bounds = GetTotalBounds(node);
					}
					else if (node is ContainerNode)
					{
						if (expandContainers)
						{
							bounds = GetTotalBounds(node);
						}
					}
					else
					{
						bounds = nodeBounds;
					}
				}
			}
			/// <summary>
			/// Builds the set of items this layout node covers: the node alone, or, with keepGroups
			/// or an expanded ContainerNode, the node plus all nested children, added breadth-first
			/// without repeats. Each connected link from these items that is not IgnoreLayout
			/// becomes a factory layout link, unless its source item or its far end has gxn set.
			/// Links whose destination lies inside the set are dropped, except self-loops when
			/// ignoreSelfLoops is false.
			/// </summary>
			TLinkCollection CollectOutgoingLinks(IFactory factory)
			{

				TLinkCollection result = new TLinkCollection();
				DiagramItemCollection items = new DiagramItemCollection();
				items.Add(node);
				if (keepGroups)
				{
					int index = 0;
					while (index < items.Count)
					{
						ContainerNode container = items[index] as ContainerNode;
						if (container != null)
						{
							foreach (DiagramNode child in container.Children)
							{
								if ((child != null) && (!items.Contains(child)))
								{
									items.Add(child);
								}
							}
						}

						index++;
					}
				}
				else
				{
					if (node is ContainerNode)
					{
						if (expandContainers)
						{
							int index = 0;
							while (index < items.Count)
							{
								ContainerNode container = items[index] as ContainerNode;
								if (container != null)
								{
									foreach (DiagramNode child in container.Children)
									{
										if ((child != null) && (!items.Contains(child)))
										{
											items.Add(child);
										}
									}
								}

								index++;
							}
						}
					}
				}

				foreach (DiagramNode item in items)
				{
					if (!item.gxn)
					{
						foreach (DiagramLink outgoing in item.OutgoingLinks)
						{
							if (!outgoing.IgnoreLayout)
							{
								if (outgoing.IsConnected)
								{
									// With grouping in effect, the gxn test applies to the end of
									// the destination's cyv() chain, falling back to the
									// destination itself. Otherwise it applies to the destination
									// alone.
									DiagramNode target = GetTopmostParent(outgoing.Destination, factory.hcn);
									if ((keepGroups) || ((target is ContainerNode) && expandContainers))
									{
										if (target == null)
										{
											target = outgoing.Destination;
										}

										if (target.gxn)
										{
											continue;
										}
									}
									else
									{
										if (outgoing.Destination.gxn)
										{
											continue;
										}
									}

									// Example: with keepGroups, a link from child X to a sibling Y
									// in the same group is skipped, while a link from X to X is
									// kept unless ignoreSelfLoops is set.
									if ((!items.Contains(outgoing.Destination)) || ((!ignoreSelfLoops) && (outgoing.Origin == outgoing.Destination)))
									{
										TLink layoutLink = factory.__nbb951a866d9b4ec4e9b24c7b(outgoing, keepGroups, undirected, ignoreSelfLoops, expandContainers, extraFlag);
										if (layoutLink != null)
										{
											result.Add(layoutLink);
										}
									}
								}
							}
						}

						// Links that start at a table's rows go through the same tests and are
						// credited to the table's layout node.
						if (item is TableNode)
						{
							foreach (Row row in (item as TableNode).Rows)
							{
								foreach (DiagramLink rowLink in row.OutgoingLinks)
								{
									if (!rowLink.IgnoreLayout)
									{
										if (rowLink.IsConnected)
										{
											DiagramNode rowTarget = GetTopmostParent(rowLink.Destination, factory.hcn);
											if ((keepGroups) || ((rowTarget is ContainerNode) && expandContainers))
											{
												if (rowTarget == null)
												{
													rowTarget = rowLink.Destination;
												}

												if (rowTarget.gxn)
												{
													continue;
												}
											}
											else
											{
												if (rowLink.Destination.gxn)
												{
													continue;
												}
											}

											if ((!items.Contains(rowLink.Destination)) || ((!ignoreSelfLoops) && (rowLink.Origin == rowLink.Destination)))
											{
												TLink rowLayoutLink = factory.__nbb951a866d9b4ec4e9b24c7b(rowLink, keepGroups, undirected, ignoreSelfLoops, expandContainers, extraFlag);
												if (rowLayoutLink != null)
												{
													result.Add(rowLayoutLink);
												}
											}
										}
									}
								}
							}
						}
					}
				}

				return result;
			}
			/// <summary>
			/// Mirrors CollectOutgoingLinks over IncomingLinks and the rows' incoming links,
			/// applying every test to each link's Origin instead of its Destination.
			/// </summary>
			TLinkCollection CollectIncomingLinks(IFactory factory)
			{

				TLinkCollection result = new TLinkCollection();
				DiagramItemCollection items = new DiagramItemCollection();
				items.Add(node);
				if (keepGroups)
				{
					int index = 0;
					while (index < items.Count)
					{
						ContainerNode container = items[index] as ContainerNode;
						if (container != null)
						{
							foreach (DiagramNode child in container.Children)
							{
								if ((child != null) && (!items.Contains(child)))
								{
									items.Add(child);
								}
							}
						}

						index++;
					}
				}
				else
				{
					if (node is ContainerNode)
					{
						if (expandContainers)
						{
							int index = 0;
							while (index < items.Count)
							{
								ContainerNode container = items[index] as ContainerNode;
								if (container != null)
								{
									foreach (DiagramNode child in container.Children)
									{
										if ((child != null) && (!items.Contains(child)))
										{
											items.Add(child);
										}
									}
								}

								index++;
							}
						}
					}
				}

				foreach (DiagramNode item in items)
				{
					if (!item.gxn)
					{
						foreach (DiagramLink incoming in item.IncomingLinks)
						{
							if (!incoming.IgnoreLayout)
							{
								if (incoming.IsConnected)
								{
									DiagramNode source = GetTopmostParent(incoming.Origin, factory.hcn);
									if ((keepGroups) || ((source is ContainerNode) && expandContainers))
									{
										if (source == null)
										{
											source = incoming.Origin;
										}

										if (source.gxn)
										{
											continue;
										}
									}
									else
									{
										if (incoming.Origin.gxn)
										{
											continue;
										}
									}

									if ((!items.Contains(incoming.Origin)) || ((!ignoreSelfLoops) && (incoming.Origin == incoming.Destination)))
									{
										TLink layoutLink = factory.__nbb951a866d9b4ec4e9b24c7b(incoming, keepGroups, undirected, ignoreSelfLoops, expandContainers, extraFlag);
										if (layoutLink != null)
										{
											result.Add(layoutLink);
										}
									}
								}
							}
						}

						if (item is TableNode)
						{
							foreach (Row row in (item as TableNode).Rows)
							{
								foreach (DiagramLink rowLink in row.IncomingLinks)
								{
									if (!rowLink.IgnoreLayout)
									{
										if (rowLink.IsConnected)
										{
											DiagramNode rowSource = GetTopmostParent(rowLink.Origin, factory.hcn);
											if ((keepGroups) || ((rowSource is ContainerNode) && expandContainers))
											{
												if (rowSource == null)
												{
													rowSource = rowLink.Origin;
												}

												if (rowSource.gxn)
												{
													continue;
												}
											}
											else
											{
												if (rowLink.Origin.gxn)
												{
													continue;
												}
											}

											if ((!items.Contains(rowLink.Origin)) || ((!ignoreSelfLoops) && (rowLink.Origin == rowLink.Destination)))
											{
												TLink rowLayoutLink = factory.__nbb951a866d9b4ec4e9b24c7b(rowLink, keepGroups, undirected, ignoreSelfLoops, expandContainers, extraFlag);
												if (rowLayoutLink != null)
												{
													result.Add(rowLayoutLink);
												}
											}
										}
									}
								}
							}
						}
					}
				}

				return result;
			}
			/// <summary>
			/// Does nothing before the lists exist or when the link is already listed. allLinks is
			/// updated together with incomingLinks.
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
			/// <summary>
			/// Removes the link from incomingLinks and allLinks. Links that are not listed, and
			/// lists that do not exist yet, are ignored.
			/// </summary>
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
			/// <summary>
			/// Same rules as AddIncomingLink, applied to outgoingLinks.
			/// </summary>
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
			/// <summary>
			/// Same rules as RemoveIncomingLink, applied to outgoingLinks.
			/// </summary>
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
			/// In undirected mode both link properties return the combined list, so the engine sees
			/// each link from either end.
			/// </summary>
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
			/// A link point reads the traits of its link, and a node reads its own.
			/// </summary>
			public override IDictionary<object, object> hdg
			{
				get
				{
					if (link != null)
					{
						return link.LayoutTraits;
					}

					return node.LayoutTraits;
				}
			}
			/// <summary>
			/// A link point weighs 0.0, and a node reports its Weight.
			/// </summary>
			public override double hdh
			{
				get
				{
					if (link != null)
					{
						return 0.0;
					}

					return node.Weight;
				}
			}
			public override object hdk
			{
				get
				{
					return node;
				}
			}
			public override bool hdl
			{
				get
				{
					return node.gxn;
				}
			}
			/// <summary>
			/// The node's IgnoreLayout is used whenever node is set, so the link's flag is read
			/// only when node is null.
			/// </summary>
			public override bool hdm
			{
				get
				{
					DiagramNode current = node;
					if (current != null)
					{
						return node.IgnoreLayout;
					}

					if (link != null)
					{
						return link.IgnoreLayout;
					}

					return false;
				}
			}
			public DiagramNode Node
			{
				get
				{
					return node;
				}
			}
			/// <summary>
			/// Layout data is kept on the diagram item under RuntimeDataKey.LayoutData. A stored
			/// Hashtable is reused; anything else is replaced by a new Hashtable stored through
			/// coz, so later reads on the same item return that table.
			/// </summary>
			public override IDictionary<object, object> hdi
			{
				get
				{
					DiagramItem item = node;
					if (link != null)
					{
						item = link;
					}

					IDictionary<object, object> data = item.cpa(RuntimeDataKey.LayoutData) as IDictionary<object, object>;
					if (data is Hashtable)
					{
						return data;
					}

					data = new Hashtable();
					item.coz(RuntimeDataKey.LayoutData, data);
					return data;
				}
			}
			/// <summary>
			/// The setter keeps the size and centres the box on the value: bounds (0,0,10,4) set to
			/// (20,20) become (15,18,10,4).
			/// </summary>
			public override Point hdd
			{
				get
				{
					return Utilities.Center(bounds);
				}

				set
				{
					bounds = new Rect(value.X - hda.Width / 2, value.Y - hda.Height / 2, hda.Width, hda.Height);
				}
			}
			/// <summary>
			/// Set only by __n41f1205f05fa29770b205afe when neither keepGroups nor expandContainers
			/// is set; otherwise null.
			/// </summary>
			public override INode hde
			{
				get
				{
					return parentNode;
				}
			}
			/// <summary>
			/// Null when the node has no child or attached nodes, or when keepGroups or
			/// expandContainers is set.
			/// </summary>
			public override NodeCollection hdf
			{
				get
				{
					return childNodes;
				}
			}
		}
	}
}
