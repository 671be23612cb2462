/*
 * Converts tree-view nodes to and from the dictionaries that JavaScriptSerializer reads and
 * writes, choosing the format by the view's client-side mode. With no view or in Canvas mode the
 * whole node is written, its item tree flattened into a parent-first list where each entry names
 * its parent by list position, and Deserialize rebuilds the tree from that list. In ASCXStateless
 * mode only a few values pass each way, and incoming item values are applied to items the node
 * already holds, found by row index. CollectItems produces the flat list that the full-mode item
 * loop consumes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;
using App.DiagramWeb;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Converts <see cref="TreeViewNode"/> objects to and from JSON dictionaries.
	/// </summary>
	public class TreeViewNodeConverter : DiagramNodeConverter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TreeViewNodeConverter"/> class.
		/// </summary>
		public TreeViewNodeConverter(DiagramView view) : base(view)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeViewNodeConverter"/> class.
		/// </summary>
		public TreeViewNodeConverter(DiagramView view, bool addInstanceId) : base(view, addInstanceId)
		{
		}

		/// <summary>
		/// Gets an array of supported types.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			// Only TreeViewNode is listed, so the serializer routes just that type to this
			// converter.
			get
			{
				return new List<Type>(new[] { typeof(TreeViewNode) });
			}
		}

		/// <summary>
		/// Creates an instance of the specified parameter type from the specified dictionary object.
		/// </summary>
		/// <param name="dictionary">The dictionary object to use to create the new type instance.</param>
		/// <param name="type">Variable of type <see cref="Type"/></param>
		/// <param name="serializer">The instance of <see cref="JavaScriptSerializer"/> to use during conversion.</param>
		/// <returns>A new instance of the specified object type.</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// The base converter may return a node it created or found, and a fresh node is made
			// only when it returns null.
			TreeViewNode result = (TreeViewNode)base.Deserialize(dictionary, type, serializer);
			if (result == null)
				result = new TreeViewNode();

			// deserialize standard properties inherited from DiagramItem
			SerializationUtils.DeserializeDiagramNode(result, dictionary, serializer, view);

			// A missing view is handled like Canvas mode, so conversion without a view always uses
			// the full format.
			if (view == null || (view != null && view.ClientSideMode == ClientSideMode.Canvas))
			{
				// deserialize properties for full state synchronization
				if (dictionary.ContainsKey("caption"))
				{
					if (dictionary["caption"] != null)
						result.Caption = dictionary["caption"].ToString();
				}
				if (dictionary.ContainsKey("captionHeight"))
				{
					if (dictionary["captionHeight"] != null)
						result.CaptionHeight = Convert.ToSingle(dictionary["captionHeight"], CultureInfo.InvariantCulture);
				}
				if (dictionary.ContainsKey("scrollPosition"))
				{
					if (dictionary["scrollPosition"] != null)
						result.ScrollPosition = Convert.ToSingle(dictionary["scrollPosition"], CultureInfo.InvariantCulture);
				}
				if (dictionary.ContainsKey("connectionStyle"))
				{
					if (dictionary["connectionStyle"] != null)
						result.ConnectionStyle = (TreeViewConnectionStyle)dictionary["connectionStyle"];
				}
				if (dictionary.ContainsKey("style"))
				{
					if (dictionary["style"] != null)
						result.Style = (TreeViewNodeStyle)serializer.Deserialize(serializer.Serialize(dictionary["style"]), typeof(TreeViewNodeStyle));
				}
				if (dictionary.ContainsKey("enableStyledText"))
				{
					if (dictionary["enableStyledText"] != null)
						result.EnableStyledText = (bool)dictionary["enableStyledText"];
				}
				if (dictionary.ContainsKey("shape"))
				{
					if (dictionary["shape"] != null)
						result.Shape = (SimpleShape)dictionary["shape"];
				}
				if (dictionary.ContainsKey("showLines"))
				{
					if (dictionary["showLines"] != null)
						result.ShowLines = (bool)dictionary["showLines"];
				}

				// Holds items in list order so that a parent-index value can be resolved to an
				// item made in an earlier pass of the loop.
				List<TreeViewItem> items = new List<TreeViewItem>();
				if (dictionary.ContainsKey("items") && dictionary["items"] != null)
				{
					foreach (Dictionary<string, object> attr1 in (ArrayList)dictionary["items"])
					{
						// The round trip creates the item from the keys that match its members;
						// the hyphenated keys below are then read by hand.
						TreeViewItem item = (TreeViewItem)serializer.Deserialize(serializer.Serialize(attr1), typeof(TreeViewItem));
						items.Add(item);

						if (attr1.ContainsKey("parent-index"))
						{
							if (attr1["parent-index"] != null)
							{
								int parentIndex = Convert.ToInt32(attr1["parent-index"], CultureInfo.InvariantCulture);
								// Index -1 marks a root item. Any other value must point to an
								// earlier entry, which the parent-first order from CollectItems
								// guarantees; for example, entries A(-1), B(0), C(1) make A a
								// root, B a child of A and C a child of B.
								if (parentIndex == -1)
									((TreeViewNode)result).RootItems.Add(item);
								else
									result.GetAllItems().Find(delegate(TreeViewItem parent) { return parent == items[parentIndex]; }).Children.Add(item);
							}
						}
						if (attr1.ContainsKey("label"))
						{
							if (attr1["label"] != null)
								item.Text = attr1["label"].ToString();
						}
						if (attr1.ContainsKey("image-url"))
						{
							if (attr1["image-url"] != null)
								item.ImageUrl = attr1["image-url"].ToString();
						}
						if (attr1.ContainsKey("height"))
						{
							if (attr1["height"] != null)
								item.Height = Convert.ToSingle(attr1["height"], CultureInfo.InvariantCulture);
						}
						if (attr1.ContainsKey("expanded"))
						{
							if (attr1["expanded"] != null)
								item.Expanded = (bool)attr1["expanded"];
						}
						// An image-index entry takes precedence over an embedded image, and it is
						// applied only through the view, so without a view it is ignored.
						if (attr1.ContainsKey("image-index") && attr1["image-index"] != null)
						{
							if (view != null)
								view.SetObjectProperty(result, item, (int)attr1["image-index"]);
						}
						else if (attr1.ContainsKey("image"))
						{
							if (attr1["image"] != null)
								item.Icon = ConverterUtils.Base64ToImage(attr1["image"].ToString());
						}
						if (attr1.ContainsKey("tag"))
						{
							if (attr1["tag"] != null)
								item.Tag = attr1["tag"];
						}
						if (attr1.ContainsKey("label-font"))
						{
							if (attr1["label-font"] != null)
								item.Font = (Font)serializer.Deserialize(serializer.Serialize(attr1["label-font"]), typeof(Font));
						}
						if (attr1.ContainsKey("label-brush"))
						{
							if (attr1["label-brush"] != null)
								item.TextBrush = new IxvoTran.Drawing.SolidBrush(ConverterUtils.StringToColor(attr1["label-brush"].ToString()));
						}
						if (attr1.ContainsKey("brush"))
						{
							if (attr1["brush"] != null)
								item.Brush = SerializationUtils.DeserializeBrush(serializer, attr1["brush"]);
						}

						// Row indices are recalculated after each item is attached, so they stay
						// current while the tree grows.
						result.SetRowIndices();
					}
				}

				if (view != null)
				{
					if (dictionary.ContainsKey("image-index"))
						view.SetObjectProperty(result, "image-index", (int)dictionary["image-index"]);
					if (dictionary.ContainsKey("selected-image-index"))
						view.SetObjectProperty(result, "selected-image-index", (int)dictionary["selected-image-index"]);
				}
			}
			else if (view.ClientSideMode == ClientSideMode.ASCXStateless)
			{
				// deserialize properties for state synchronization
				result.Caption = dictionary["caption"].ToString();
				result.CaptionHeight = Convert.ToSingle(dictionary["captionHeight"], CultureInfo.InvariantCulture);
				result.ScrollPosition = Convert.ToSingle(dictionary["scrollPosition"], CultureInfo.InvariantCulture);

				// deserialize items for state synchronization
				if (dictionary.ContainsKey("items"))
				{
					ArrayList itemsList = (ArrayList)dictionary["items"];
					// Items are not rebuilt here; incoming values update the node's existing
					// items, so the tree already held must match the client's.
					IList<TreeViewItem> flatList = result.GetAllItems();
					for (int i = 0; i < itemsList.Count; i++)
					{
						Dictionary<string, object> dict = serializer.Deserialize<Dictionary<string, object>>(serializer.Serialize(itemsList[i]));

						// row-index selects the item in the flat list returned by GetAllItems, so
						// it must fall inside that list's range.
						TreeViewItem item = flatList[(int)dict["row-index"]];

						item.Tag = dict["tag"];
						item.Text = dict["label"].ToString();
						// Here the label brush is read as a serialized Brush object, not as the
						// HTML color string used in full mode.
						item.TextBrush = (IxvoTran.Drawing.Brush)serializer.Deserialize(serializer.Serialize(dict["label-brush"]), typeof(IxvoTran.Drawing.Brush));
						item.Height = Convert.ToSingle(dict["height"], CultureInfo.InvariantCulture);
						item.Expanded = (bool)dict["expanded"];
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Converts the specified object to a dictionary.
		/// </summary>
		/// <param name="obj">The object to convert.</param>
		/// <param name="serializer">The instance of <see cref="JavaScriptSerializer"/> to use during conversion.</param>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			IDictionary<string, object> result = base.Serialize(obj, serializer);
			TreeViewNode node = (TreeViewNode)obj;

			if (view == null || (view != null && view.ClientSideMode == ClientSideMode.Canvas))
			{
				// serialize properties for full state synchronization
				node.SetRowIndices();

				// The type name is added only without a view.
				if (view == null)
					result.Add("type", ((object)node).GetType().ToString());

				result.Add("caption", node.Caption);
				result.Add("captionHeight", node.CaptionHeight);
				result.Add("scrollPosition", node.ScrollPosition);
				result.Add("connectionStyle", node.ConnectionStyle);
				result.Add("enableStyledText", node.EnableStyledText);
				result.Add("shape", node.Shape);
				result.Add("showLines", node.ShowLines);
				result.Add("hasItems", true);

				ArrayList itemsList = new ArrayList();
				CollectItems(node.RootItems, itemsList);
				// Items go out as one flat array in which each parent comes before its children.
				result.Add("items", itemsList.ToArray());
			}
			else if (view.ClientSideMode == ClientSideMode.ASCXStateless)
			{
				// serialize properties for state synchronization
				serializer.RegisterConverters((new[] { new TreeViewItemConverter(node) as JavaScriptConverter }));

				// standard DiagramItem properties
				result.Add("id", ((DiagramItem)node).Id);

				// standard properties
				result.Add("scrollPosition", node.ScrollPosition);

				// serialize items for state synchronization
				ArrayList itemsList = new ArrayList();
				// Only root items are added here; how their children are written is left to the
				// registered item converter.
				for (int i = 0; i < node.RootItems.Count; i++)
				{
					itemsList.Add(node.RootItems[i]);
				}
				result.Add("items", itemsList.ToArray());
			}

			return result;
		}

		/// <summary>
		/// Adds one dictionary per item in depth-first order, each parent before its children, so
		/// parent-index always points to an earlier entry.
		/// </summary>
		internal void CollectItems(IList<TreeViewItem> items, ArrayList serializedItems)
		{
			// Read once on entry: for the top-level call on an empty list it is -1, and for a
			// child call it is the position of the parent dictionary just added. Siblings share
			// the value even after deeper items are appended.
			int parentIndex = serializedItems.Count - 1;

			for (int i = 0, n = items.Count; i < n; i++)
			{
				TreeViewItem item = items[i];

				Dictionary<string, object> dict = new Dictionary<string, object>();
				dict.Add("parent-index", parentIndex);
				dict.Add("tag", item.Tag);
				dict.Add("label", item.Text);
				dict.Add("height", item.Height);
				dict.Add("expanded", item.Expanded);
				dict.Add("image-url", item.ImageUrl);
				dict.Add("brush", item.Brush);
				dict.Add("label-brush", ConverterUtils.ColorToHTML(item.TextBrush));
				dict.Add("label-font", item.Font);

				if (item.Icon != null)
				{
					// An icon found in the view's image list is sent by index; otherwise it is
					// embedded as a Base64 string.
					int imageIndex = (view != null && view.Images != null) ? view.Images.IndexOf(item.Icon) : -1;
					if (imageIndex >= 0)
						dict.Add("image-index", imageIndex);
					else
						dict.Add("image", ConverterUtils.ImageToBase64(item.Icon));
				}
				serializedItems.Add(dict);
				// Recursing right after adding the parent makes the parent the last entry, which
				// is the index its children record.
				CollectItems(item.Children, serializedItems);
			}
		}
	}
}
