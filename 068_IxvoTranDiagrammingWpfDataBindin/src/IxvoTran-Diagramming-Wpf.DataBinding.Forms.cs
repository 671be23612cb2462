/*
 * Maps records from bound data collections onto diagram nodes and links, and keeps them in step as
 * the data changes. DataBind copies the BoundProperty pairs into the NodeProperties and
 * LinkProperties tables, then hands the Diagram and the NodeData and LinkData sources to two
 * helper ItemsControls. Setting a helper's DataContext rebuilds its diagram items and hooks
 * collection and item change events. NodeBinding creates a DiagramNode per record and registers it
 * in Nodes under its id field's text, and LinkBinding joins two of those registered nodes by the
 * origin and destination id fields and registers the link in Links. Later adds, removes and
 * property edits flow through ExternalBinding into ContentChangedAction, which updates the id
 * tables and the diagram, and then NodeDataChanged or LinkDataChanged is raised.
 */
namespace IxvoTran.Diagramming.Wpf.DataBinding
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;

	public partial class DataBinder : ContentControl
	{
		/// <summary>
		/// Maps a source property name on each node record to the name of the DiagramNode property
		/// that receives its value; DataBind fills it.
		/// </summary>
		private Hashtable nodeProperties;

		/// <summary>
		/// Same mapping for link records, with DiagramLink property names as values.
		/// </summary>
		private Hashtable linkProperties;

		/// <summary>
		/// Maps the id text of each bound node record to the DiagramNode built for it. LinkBinding
		/// resolves link ends through this table, so it must hold the nodes before any links are
		/// built.
		/// </summary>
		private Hashtable nodes;

		/// <summary>
		/// Maps the id text of each link record to its DiagramLink, so the link can be found again
		/// on edit or removal.
		/// </summary>
		private Hashtable links;

		/// <summary>
		/// Both helpers are created once in the constructor; DataBind only changes their Diagram
		/// and DataContext.
		/// </summary>
		private NodeBinding nodeBinding;

		private LinkBinding linkBinding;

		private string nodeClass;

		private string nodeIdField;

		private string linkIdField;

		private string linkOriginIdField;

		private string linkDestionationIdField;

		/// <summary>
		/// Registered without metadata, so changing Diagram runs no callback; the helpers see a new
		/// diagram only on the next DataBind.
		/// </summary>
		public static readonly DependencyProperty DiagramProperty = DependencyProperty.Register("Diagram", typeof(Diagram), typeof(DataBinder), null);

		public static readonly DependencyProperty NodeDataDictionaryProperty = DependencyProperty.Register("NodeDataDictionary", typeof(List<UIElement>), typeof(DataBinder), null);

		public static readonly DependencyProperty LinkDataDictionaryProperty = DependencyProperty.Register("LinkDataDictionary", typeof(List<UIElement>), typeof(DataBinder), null);

		public static readonly DependencyProperty NodeDataProperty = DependencyProperty.Register("NodeData", typeof(object), typeof(DataBinder), null);

		public static readonly DependencyProperty LinkDataProperty = DependencyProperty.Register("LinkData", typeof(object), typeof(DataBinder), null);

		public DataBinder()
		{
			this.nodeProperties = new Hashtable();
			this.linkProperties = new Hashtable();
			this.nodes = new Hashtable();
			this.links = new Hashtable();
			// Each binder gets its own empty lists, so DataBind finds non-null dictionaries unless
			// a caller later sets one to null.
			this.SetValue(DataBinder.NodeDataDictionaryProperty, new List<UIElement>());
			this.SetValue(DataBinder.LinkDataDictionaryProperty, new List<UIElement>());
			// Each helper reads parent.NodeData or LinkData in its constructor, and those are
			// still unset here. The DataContextChanged handler is attached after that first
			// assignment, so no rebuild runs during construction.
			this.nodeBinding = new NodeBinding(this);
			this.linkBinding = new LinkBinding(this);
		}

		/// <summary>
		/// Order matters here. The property tables are filled first because setting a helper's
		/// DataContext rebuilds items using them. The node helper is bound before the link helper
		/// because links resolve their ends through Nodes. A source name already in a table is
		/// skipped, so the first pair wins and a repeated call never replaces an earlier mapping.
		/// </summary>
		public void DataBind()
		{
			if (this.NodeDataDictionary != null)
			{
				foreach (BoundProperty item in this.NodeDataDictionary)
				{
					if (!this.nodeProperties.Contains(item.Source))
					{
						this.nodeProperties.Add(item.Source, item.Destination);
					}
				}
			}
			else
			{
				throw new Exception("NodeDataDictionary");
			}
			if (this.LinkDataDictionary != null)
			{
				foreach (BoundProperty item in this.LinkDataDictionary)
				{
					if (!this.linkProperties.Contains(item.Source))
					{
						this.linkProperties.Add(item.Source, item.Destination);
					}
				}
			}
			else
			{
				throw new Exception("LinkDataDictionary");
			}
			if (this.NodeData != null)
			{
				this.nodeBinding.Diagram = this.Diagram;
				// A rebuild happens only when this value differs from the current DataContext; WPF
				// raises no DataContextChanged for an equal value, so reassigning the same source
				// does not rebuild.
				this.nodeBinding.DataContext = this.NodeData;
			}
			else
			{
				// The link helper may still be bound after this, but LinkBinding.AddNode throws
				// for any record whose ends are not in Nodes.
				MessageBox.Show("Nodes cannot be built");
			}
			if (this.LinkData != null)
			{
				this.linkBinding.Diagram = this.Diagram;
				this.linkBinding.DataContext = this.LinkData;
			}
			// Raised after both DataContext assignments, so handlers see the diagram in its
			// rebound state.
			this.RaiseDataBound();
		}

		[Category("Data")]
		public Diagram Diagram
		{
			get
			{
				return (Diagram)base.GetValue(DataBinder.DiagramProperty);
			}
			set
			{
				base.SetValue(DataBinder.DiagramProperty, value);
			}
		}

		/// <summary>
		/// Replacing the table changes what later DataBind calls add to and what the node helper
		/// reads on its next operation.
		/// </summary>
		[Category("Data")]
		public Hashtable NodeProperties
		{
			get
			{
				return this.nodeProperties;
			}
			set
			{
				this.nodeProperties = value;
			}
		}

		[Category("Data")]
		public Hashtable LinkProperties
		{
			get
			{
				return this.linkProperties;
			}
			set
			{
				this.linkProperties = value;
			}
		}

		/// <summary>
		/// The live id table that both helpers and ContentChangedAction read and write;
		/// Browsable(false) keeps it out of property grids.
		/// </summary>
		[Category("Data")]
		[Browsable(false)]
		public Hashtable Nodes
		{
			get
			{
				return this.nodes;
			}
			set
			{
				this.nodes = value;
			}
		}

		[Category("Data")]
		[Browsable(false)]
		public Hashtable Links
		{
			get
			{
				return this.links;
			}
			set
			{
				this.links = value;
			}
		}

		[Category("Data")]
		public List<UIElement> NodeDataDictionary
		{
			get
			{
				return (List<UIElement>)base.GetValue(DataBinder.NodeDataDictionaryProperty);
			}
			set
			{
				base.SetValue(DataBinder.NodeDataDictionaryProperty, value);
				// Content is replaced too, so the control displays whichever of the two
				// dictionaries was assigned last.
				base.Content = value;
			}
		}

		[Category("Data")]
		public List<UIElement> LinkDataDictionary
		{
			get
			{
				return (List<UIElement>)base.GetValue(DataBinder.LinkDataDictionaryProperty);
			}
			set
			{
				base.SetValue(DataBinder.LinkDataDictionaryProperty, value);
				base.Content = value;
			}
		}

		[Category("Data")]
		public object NodeData
		{
			get
			{
				return base.GetValue(DataBinder.NodeDataProperty);
			}
			set
			{
				base.SetValue(DataBinder.NodeDataProperty, value);
			}
		}

		[Category("Data")]
		public object LinkData
		{
			get
			{
				return base.GetValue(DataBinder.LinkDataProperty);
			}
			set
			{
				base.SetValue(DataBinder.LinkDataProperty, value);
			}
		}

		/// <summary>
		/// Used as a key into the diagram's ClsidTable; NodeBinding.AddNode throws if it has no
		/// entry.
		/// </summary>
		[Category("Data")]
		public string NodeClass
		{
			get
			{
				return this.nodeClass;
			}
			set
			{
				this.nodeClass = value;
			}
		}

		/// <summary>
		/// Names the record property whose value, turned to text with ToString, keys Nodes; two
		/// records with the same text make AddNode throw.
		/// </summary>
		[Category("Data")]
		public string NodeIdField
		{
			get
			{
				return this.nodeIdField;
			}
			set
			{
				this.nodeIdField = value;
			}
		}

		[Category("Data")]
		public string LinkIdField
		{
			get
			{
				return this.linkIdField;
			}
			set
			{
				this.linkIdField = value;
			}
		}

		/// <summary>
		/// Names the record property whose text must match a key already in Nodes for the link to
		/// be created.
		/// </summary>
		[Category("Data")]
		public string LinkOriginIdField
		{
			get
			{
				return this.linkOriginIdField;
			}
			set
			{
				this.linkOriginIdField = value;
			}
		}

		[Category("Data")]
		public string LinkDestionationIdField
		{
			get
			{
				return this.linkDestionationIdField;
			}
			set
			{
				this.linkDestionationIdField = value;
			}
		}

		public event EventHandler DataBound;

		/// <summary>
		/// The delegate is copied to a local so that a handler removed between the null check and
		/// the call cannot leave it null.
		/// </summary>
		protected virtual void OnDataBound(EventArgs e)
		{
			EventHandler eventHandler = this.DataBound;
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}

		private void RaiseDataBound()
		{
			this.OnDataBound(EventArgs.Empty);
		}

		public event EventHandler LinkDataChanged;

		protected virtual void OnLinkDataChanged(EventArgs e)
		{
			EventHandler eventHandler = this.LinkDataChanged;
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}

		private void RaiseLinkDataChanged()
		{
			this.OnLinkDataChanged(EventArgs.Empty);
		}

		public event EventHandler NodeDataChanged;

		protected virtual void OnNodeDataChanged(EventArgs e)
		{
			EventHandler eventHandler = this.NodeDataChanged;
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}

		private void RaiseNodeDataChanged()
		{
			this.OnNodeDataChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Keeps NodeData records and DiagramNode instances in step. Its overrides read the
		/// parent's NodeClass, NodeIdField and NodeProperties on each call, so changing those
		/// affects only later operations.
		/// </summary>
		internal class NodeBinding : DataBinder.ExternalBinding
		{
			public NodeBinding(DataBinder parent)
			{
				base.parent = parent;
				base.DataContext = parent.NodeData;
				base.DataContextChanged += this.DataContextChangedHandler;
			}

			/// <summary>
			/// Builds a node of NodeClass through an XmlPersistContext, copies each mapped field
			/// onto it, then registers it under its id before adding it to the diagram. A mapping
			/// whose source name the record lacks is skipped, but one whose destination the node
			/// type lacks throws. Example: a mapping from Title to a node property named Label,
			/// with a record {Id=7, Title="A"}, sets Label to "A" and stores the node under "7".
			/// </summary>
			protected override void AddNode(object data)
			{
				if (((IItemFactory)base.diagram).ClsidTable[this.parent.NodeClass] == null)
				{
					throw new Exception("Can not find the class specified in NodeClass.");
				}
				XmlPersistContext xmlPersistContext = new XmlPersistContext(base.diagram, null, XmlPersistContext.LatestFormat);
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(data);
				DiagramNode diagramNode = (DiagramNode)xmlPersistContext.InstantiateItem(this.parent.NodeClass);
				// Destination names are resolved by reflection on the runtime type, so properties
				// declared on the NodeClass type are reachable, not just those of DiagramNode.
				Type type = diagramNode.GetType();
				Hashtable nodeProperties = this.parent.NodeProperties;
				foreach (DictionaryEntry dictionaryEntry in nodeProperties)
				{
					object key = dictionaryEntry.Key;
					object value = dictionaryEntry.Value;
					if (properties[(string)key] != null)
					{
						object fieldValue = properties[(string)key].GetValue(data);
						PropertyInfo property = type.GetProperty((string)value);
						if (property != null)
						{
							PropertyValueSetter.SetValue(diagramNode, property, fieldValue);
							continue;
						}
						throw new Exception((string)value + " is not a valid property name");
					}
				}
				// The duplicate check comes before the diagram add, so a rejected record leaves
				// both Nodes and the diagram unchanged.
				string text = properties[this.parent.NodeIdField].GetValue(data).ToString();
				if (!this.parent.Nodes.ContainsKey(text))
				{
					this.parent.Nodes.Add(text, diagramNode);
				}
				else
				{
					throw new Exception(text + " is already a child of the current context");
				}
				base.diagram.Nodes.Add(diagramNode);
			}

			/// <summary>
			/// With a null id, the id is read from the record; an id not in Nodes is ignored. The
			/// table entry and the diagram node are removed together so the two stay matched.
			/// </summary>
			protected override void RemoveNode(object data, string id)
			{
				if (id == null)
				{
					id = TypeDescriptor.GetProperties(data)[this.parent.NodeIdField].GetValue(data).ToString();
				}
				DiagramNode diagramNode = (DiagramNode)this.parent.Nodes[id];
				if (diagramNode != null)
				{
					this.parent.Nodes.Remove(id);
					base.Diagram.Nodes.Remove(diagramNode);
				}
			}

			/// <summary>
			/// Full rebuild. With no default view nothing changes; otherwise the diagram's nodes
			/// and the id table are both cleared and each record in the view is added. An exception
			/// from any record leaves only the earlier records added.
			/// </summary>
			protected override void AddNodes()
			{
				CollectionView collectionView = (CollectionView)CollectionViewSource.GetDefaultView(base.DataContext);
				if (collectionView == null)
				{
					return;
				}
				// This clears the diagram's whole Nodes collection, including nodes that were not
				// created by this binder.
				base.diagram.Nodes.Clear();
				this.parent.Nodes.Clear();
				foreach (object current in collectionView)
				{
					this.AddNode(current);
				}
			}

			/// <summary>
			/// Handles three kinds of call. An item property edit (a named item and null args)
			/// pushes that one mapped value to the node. A ListChangedEventArgs, whose sender is
			/// the IBindingList, handles deletes and adds. A NotifyCollectionChangedEventArgs
			/// handles removed and added items. The collection handlers pass an empty item, so the
			/// first branch runs only for item edits.
			/// </summary>
			protected override void ContentChangedAction(object sender, string item, EventArgs e)
			{
				CollectionView collectionView = (CollectionView)CollectionViewSource.GetDefaultView(base.DataContext);
				if (collectionView == null)
				{
					return;
				}
				Hashtable nodeProperties = this.parent.NodeProperties;
				if (!string.IsNullOrEmpty(item) && nodeProperties.ContainsKey(item))
				{
					PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(sender);
					string id = properties[this.parent.NodeIdField].GetValue(sender).ToString();
					// The node is found by the record's current id text, and the destination is
					// resolved on the node's runtime type, as in AddNode.
					object node = (DiagramNode)this.parent.Nodes[id];
					Type type = node.GetType();
					PropertyInfo property = type.GetProperty((string)nodeProperties[item]);
					object value = properties[item].GetValue(sender);
					PropertyValueSetter.SetValue(node, property, value);
				}
				if (e is ListChangedEventArgs)
				{
					ListChangedEventArgs listChangedEventArgs = (ListChangedEventArgs)e;
					// ListChanged does not carry the deleted record, so the id is found by
					// difference: the ids still in the list are collected, and the first tracked
					// key found missing is removed. Example: Nodes holds 1, 2 and 3 and the list
					// now holds 1 and 3; 2 is absent, so RemoveNode(null, "2") runs. At most one
					// node is removed per event.
					if (listChangedEventArgs.ListChangedType == ListChangedType.ItemDeleted)
					{
						IBindingList bindingList = (IBindingList)sender;
						Hashtable hashtable = new Hashtable();
						object removedId = null;
						for (int i = 0; i < bindingList.Count; i++)
						{
							sender = bindingList[i];
							PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(sender);
							// Hashtable.Add throws if two remaining records share an id text.
							hashtable.Add(properties[this.parent.NodeIdField].GetValue(sender).ToString(), sender);
						}
						foreach (DictionaryEntry current in this.parent.Nodes)
						{
							if (!hashtable.ContainsKey(current.Key))
							{
								removedId = current.Key;
								break;
							}
						}
						if (removedId != null)
						{
							this.RemoveNode(null, removedId.ToString());
						}
					}
					if (listChangedEventArgs.ListChangedType == ListChangedType.ItemAdded)
					{
						IBindingList bindingList = (IBindingList)sender;
						// NewIndex is the position of the added record in the list.
						sender = bindingList[listChangedEventArgs.NewIndex];
						this.AddNode(sender);
					}
				}
				if (e is NotifyCollectionChangedEventArgs)
				{
					NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs = (NotifyCollectionChangedEventArgs)e;
					// The removed records are passed whole, so RemoveNode reads each one's id
					// itself; added records go through AddNode one by one.
					if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
					{
						IList oldItems = notifyCollectionChangedEventArgs.OldItems;
						for (int j = 0; j < oldItems.Count; j++)
						{
							sender = oldItems[j];
							this.RemoveNode(sender, null);
						}
					}
					if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Add)
					{
						IList newItems = notifyCollectionChangedEventArgs.NewItems;
						for (int k = 0; k < newItems.Count; k++)
						{
							sender = newItems[k];
							this.AddNode(sender);
						}
					}
				}
			}

			protected override void DataContextChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
			{
				base.DataContextChangedHandler(sender, e);
			}

			/// <summary>
			/// The base handler runs first, so the diagram is already updated when NodeDataChanged
			/// listeners run.
			/// </summary>
			protected override void BoundCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
			{
				base.BoundCollectionChanged(sender, e);
				this.parent.RaiseNodeDataChanged();
			}

			protected override void ListCollectionChanged(object sender, ListChangedEventArgs e)
			{
				base.ListCollectionChanged(sender, e);
				this.parent.RaiseNodeDataChanged();
			}
		}

		/// <summary>
		/// Mirrors NodeBinding for LinkData. It builds DiagramLink objects between nodes already
		/// registered in Nodes and tracks them in Links.
		/// </summary>
		internal class LinkBinding : DataBinder.ExternalBinding
		{
			public LinkBinding(DataBinder parent)
			{
				base.parent = parent;
				base.DataContext = parent.LinkData;
				base.DataContextChanged += this.DataContextChangedHandler;
			}

			/// <summary>
			/// Both end ids are resolved in Nodes before anything is built, and a missing end
			/// throws, so node records must be bound first. Destination names are resolved on
			/// DiagramLink itself rather than on a runtime subtype.
			/// </summary>
			protected override void AddNode(object data)
			{
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(data);
				string originId = properties[this.parent.LinkOriginIdField].GetValue(data).ToString();
				string destinationId = properties[this.parent.LinkDestionationIdField].GetValue(data).ToString();
				DiagramNode origin = (DiagramNode)this.parent.Nodes[originId];
				DiagramNode destination = (DiagramNode)this.parent.Nodes[destinationId];
				if (origin == null || destination == null)
				{
					throw new Exception("Missing nodes in current context");
				}
				DiagramLink diagramLink = new DiagramLink(base.diagram, origin, destination);
				Hashtable linkProperties = this.parent.LinkProperties;
				foreach (DictionaryEntry dictionaryEntry in linkProperties)
				{
					object key = dictionaryEntry.Key;
					object value = dictionaryEntry.Value;
					object fieldValue = properties[(string)key].GetValue(data);
					PropertyInfo property = typeof(DiagramLink).GetProperty((string)value);
					if (property != null)
					{
						PropertyValueSetter.SetValue(diagramLink, property, fieldValue);
						continue;
					}
					throw new Exception((string)value + " is not a valid property name");
				}
				// As with nodes, the id check comes before the diagram add.
				string linkId = properties[this.parent.LinkIdField].GetValue(data).ToString();
				if (!this.parent.Links.ContainsKey(linkId))
				{
					this.parent.Links.Add(linkId, diagramLink);
				}
				else
				{
					throw new Exception(linkId + " is already a child of the current context");
				}
				base.diagram.Links.Add(diagramLink);
			}

			/// <summary>
			/// Same contract as NodeBinding.RemoveNode, but it works on Links and on the diagram's
			/// Links collection.
			/// </summary>
			protected override void RemoveNode(object data, string id)
			{
				if (id == null)
				{
					id = TypeDescriptor.GetProperties(data)[this.parent.LinkIdField].GetValue(data).ToString();
				}
				DiagramLink diagramLink = (DiagramLink)this.parent.Links[id];
				if (diagramLink != null)
				{
					this.parent.Links.Remove(id);
					base.Diagram.Links.Remove(diagramLink);
				}
			}

			protected override void AddNodes()
			{
				CollectionView collectionView = (CollectionView)CollectionViewSource.GetDefaultView(base.DataContext);
				if (collectionView == null)
				{
					return;
				}
				// Only links are cleared here; nodes and Nodes are untouched, so links can be
				// rebuilt without rebuilding nodes.
				base.diagram.Links.Clear();
				this.parent.Links.Clear();
				foreach (object current in collectionView)
				{
					this.AddNode(current);
				}
			}

			/// <summary>
			/// Same dispatch as NodeBinding.ContentChangedAction, keyed by LinkIdField. An edit
			/// updates only the mapped DiagramLink property; the link's ends stay as they were
			/// created.
			/// </summary>
			protected override void ContentChangedAction(object sender, string item, EventArgs e)
			{
				CollectionView collectionView = (CollectionView)CollectionViewSource.GetDefaultView(base.DataContext);
				if (collectionView == null)
				{
					return;
				}
				Hashtable linkProperties = this.parent.LinkProperties;
				if (!string.IsNullOrEmpty(item) && linkProperties.ContainsKey(item))
				{
					PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(sender);
					string id = properties[this.parent.LinkIdField].GetValue(sender).ToString();
					DiagramLink link = (DiagramLink)this.parent.Links[id];
					PropertyInfo property = typeof(DiagramLink).GetProperty((string)linkProperties[item]);
					object value = properties[item].GetValue(sender);
					PropertyValueSetter.SetValue(link, property, value);
				}
				if (e is ListChangedEventArgs)
				{
					ListChangedEventArgs listChangedEventArgs = (ListChangedEventArgs)e;
					if (listChangedEventArgs.ListChangedType == ListChangedType.ItemDeleted)
					{
						IBindingList bindingList = (IBindingList)sender;
						Hashtable hashtable = new Hashtable();
						object removedId = null;
						for (int i = 0; i < bindingList.Count; i++)
						{
							sender = bindingList[i];
							PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(sender);
							hashtable.Add(properties[this.parent.LinkIdField].GetValue(sender).ToString(), sender);
						}
						foreach (DictionaryEntry current in this.parent.Links)
						{
							if (!hashtable.ContainsKey(current.Key))
							{
								removedId = current.Key;
								break;
							}
						}
						if (removedId != null)
						{
							this.RemoveNode(null, removedId.ToString());
						}
					}
					if (listChangedEventArgs.ListChangedType == ListChangedType.ItemAdded)
					{
						IBindingList bindingList = (IBindingList)sender;
						sender = bindingList[listChangedEventArgs.NewIndex];
						this.AddNode(sender);
					}
				}
				if (e is NotifyCollectionChangedEventArgs)
				{
					NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs = (NotifyCollectionChangedEventArgs)e;
					if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
					{
						IList oldItems = notifyCollectionChangedEventArgs.OldItems;
						for (int j = 0; j < oldItems.Count; j++)
						{
							sender = oldItems[j];
							this.RemoveNode(sender, null);
						}
					}
					if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Add)
					{
						IList newItems = notifyCollectionChangedEventArgs.NewItems;
						for (int k = 0; k < newItems.Count; k++)
						{
							sender = newItems[k];
							this.AddNode(sender);
						}
					}
				}
			}

			protected override void DataContextChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
			{
				base.DataContextChangedHandler(sender, e);
			}

			protected override void BoundCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
			{
				base.BoundCollectionChanged(sender, e);
				// Raises LinkDataChanged after the base handler has updated the diagram.
				this.parent.RaiseLinkDataChanged();
			}

			protected override void ListCollectionChanged(object sender, ListChangedEventArgs e)
			{
				base.ListCollectionChanged(sender, e);
				this.parent.RaiseLinkDataChanged();
			}
		}

		/// <summary>
		/// Copies a data value onto a diagram property. A null newValue is assigned directly.
		/// </summary>
		internal class PropertyValueSetter
		{
			/// <summary>
			/// When the exact types differ, the value goes through the property type's
			/// TypeConverter; if that converter cannot convert from the value's type, the property
			/// is left unchanged. Example: the string "12" for a double property is converted by
			/// DoubleConverter to 12.0. A value of exactly the property type is assigned as is.
			/// </summary>
			public static void SetValue(object obj, PropertyInfo info, object newValue)
			{
				if (newValue != null && info.PropertyType != newValue.GetType())
				{
					TypeConverter converter = TypeDescriptor.GetConverter(info.PropertyType);
					if (converter.CanConvertFrom(newValue.GetType()))
					{
						info.SetValue(obj, converter.ConvertFrom(newValue), null);
					}
				}
				else
				{
					info.SetValue(obj, newValue, null);
				}
			}
		}

		/// <summary>
		/// Base for the two helpers. It owns the subscriptions to the bound collection and to each
		/// record's PropertyChanged, and it funnels every change into the subclass's AddNodes and
		/// ContentChangedAction. It derives from ItemsControl to get DataContext and
		/// DataContextChanged.
		/// </summary>
		internal abstract class ExternalBinding : ItemsControl
		{
			/// <summary>
			/// The binder whose tables and field names the subclasses read and update.
			/// </summary>
			protected DataBinder parent;

			protected Diagram diagram;

			protected abstract void AddNode(object data);

			protected abstract void RemoveNode(object data, string id);

			protected abstract void AddNodes();

			protected abstract void ContentChangedAction(object sender, string prop, EventArgs e);

			/// <summary>
			/// Steps run in this order: unhook the old source's events, detach the old records'
			/// handlers, hook the new source, rebuild everything, then attach handlers to the new
			/// records. A source that implements both interfaces gets both subscriptions.
			/// </summary>
			protected virtual void DataContextChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
			{
				if (e.OldValue is INotifyCollectionChanged)
				{
					((INotifyCollectionChanged)e.OldValue).CollectionChanged -= this.BoundCollectionChanged;
				}
				if (e.OldValue is IBindingList)
				{
					((IBindingList)e.OldValue).ListChanged -= this.ListCollectionChanged;
				}
				this.DetachItems(e.OldValue as IEnumerable);
				if (base.DataContext is INotifyCollectionChanged)
				{
					((INotifyCollectionChanged)base.DataContext).CollectionChanged += this.BoundCollectionChanged;
				}
				if (base.DataContext is IBindingList)
				{
					((IBindingList)base.DataContext).ListChanged += this.ListCollectionChanged;
				}
				this.AddNodes();
				this.ListItemChanged();
			}

			/// <summary>
			/// Runs on CollectionChanged. The removed items stop being watched, and the current
			/// items are attached again.
			/// </summary>
			protected virtual void BoundCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
			{
				this.ContentChangedAction(sender, "", e);
				this.DetachItems(e.OldItems);
				this.ListItemChanged();
			}

			/// <summary>
			/// ListChanged carries no removed items, so nothing is detached here; ListItemChanged
			/// only refreshes the subscriptions of records still present.
			/// </summary>
			protected virtual void ListCollectionChanged(object sender, ListChangedEventArgs e)
			{
				this.ContentChangedAction(sender, "", e);
				this.ListItemChanged();
			}

			private void DetachItems(IEnumerable items)
			{
				if (items == null)
				{
					return;
				}
				foreach (object current in items)
				{
					if (current is INotifyPropertyChanged)
					{
						((INotifyPropertyChanged)current).PropertyChanged -= this.ItemPropertyChanged;
					}
				}
			}

			/// <summary>
			/// Removing a handler before adding it keeps one subscription per record however often
			/// this runs, because removing a handler that is not attached does nothing.
			/// </summary>
			protected virtual void ListItemChanged()
			{
				CollectionView collectionView = (CollectionView)CollectionViewSource.GetDefaultView(base.DataContext);
				if (collectionView == null)
				{
					return;
				}
				foreach (object current in collectionView)
				{
					if (current is INotifyPropertyChanged)
					{
						((INotifyPropertyChanged)current).PropertyChanged -= this.ItemPropertyChanged;
						((INotifyPropertyChanged)current).PropertyChanged += this.ItemPropertyChanged;
					}
				}
			}

			/// <summary>
			/// Passes null event args, so ContentChangedAction runs only its property branch.
			/// </summary>
			protected virtual void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				this.ContentChangedAction(sender, e.PropertyName, null);
			}

			/// <summary>
			/// A plain field, not a dependency property; DataBind sets it before assigning the
			/// DataContext.
			/// </summary>
			public Diagram Diagram
			{
				get
				{
					return diagram;
				}
				set
				{
					diagram = value;
				}
			}
		}
	}
}
