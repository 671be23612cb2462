/*
 * Converts a TreeViewNode to and from the dictionary form used by JavaScriptSerializer. Serialize
 * stores the shared node fields through the base converter, then flattens the item tree
 * depth-first into a "nodeItems" array in which each entry names its parent by position in that
 * array, with -1 for roots. Deserialize walks the same array in order and reattaches each item to
 * the root list or to an earlier entry. When a view is supplied, it maps item images to image-list
 * indexes and applies containerIndex and zIndex by reflection.
 */
namespace IxvoTran.Diagramming.Mvc
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Web.Script.Serialization;
	using IxvoTran.Common;
	using IxvoTran.Diagramming;
	using IxvoTran.Drawing;

	/// <summary>
	/// Provides methods for converting <see cref="TreeViewNode"/> instances
	/// from and to JSON.
	/// </summary>
	public class TreeViewNodeConverter : DiagramNodeConverter
	{
		/// <summary>
		/// May be null. In that case item images are written as base64 text, and imageIndex,
		/// containerIndex and zIndex are not applied on load.
		/// </summary>
		private DiagramView view;

		/// <summary>
		/// Creates a new instance of the <see cref="TreeViewNodeConverter"/>
		/// class.
		/// </summary>
		/// <param name="view">The current view.</param>
		public TreeViewNodeConverter(DiagramView view)
			: base(view)
		{
			this.view = view;
		}

		/// <summary>
		/// Computes and returns data types that can be
		/// serialized by the current <see cref="TreeViewNodeConverter"/>
		/// object.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(TreeViewNode) });
			}
		}

		/// <summary>
		/// Deserializes the given object to an instance of given type using the
		/// specified serializer.
		/// </summary>
		/// <param name="dictionary">The dictionary containing the data that
		/// needs to be deserialized.</param>
		/// <param name="type">The type to deserialize the dictionary to.</param>
		/// <param name="serializer">The serializer that is performing the deserialization.</param>
		/// <returns>The deserialized object.</returns>
		public override object Deserialize(
			IDictionary<string, object> dictionary,
			Type type, JavaScriptSerializer serializer)
		{
			var node = (TreeViewNode)Activator.CreateInstance(type);

			// Shared node fields are restored first. Each tree-specific key below is applied only
			// when it is present and not null, so a missing key leaves the value the new instance
			// was created with.
			ConverterUtil.DeserializeNode(node, dictionary, serializer, this.view);

			if (dictionary.ContainsKey("caption") && dictionary["caption"] != null)
			{
				node.Caption = dictionary["caption"].ToString();
			}

			if (dictionary.ContainsKey("captionHeight") && dictionary["captionHeight"] != null)
			{
				// Convert.ToSingle with the invariant culture accepts whichever numeric type the
				// serializer produced, so both 20 and 20.5 are read as floats.
				node.CaptionHeight = Convert.ToSingle(dictionary["captionHeight"], System.Globalization.CultureInfo.InvariantCulture);
			}

			if (dictionary.ContainsKey("scroll") && dictionary["scroll"] != null)
			{
				node.ScrollPosition = Convert.ToSingle(dictionary["scroll"], System.Globalization.CultureInfo.InvariantCulture);
			}

			if (dictionary.ContainsKey("connectionStyle") && dictionary["connectionStyle"] != null)
			{
				node.ConnectionStyle = (TreeViewConnectionStyle)dictionary["connectionStyle"];
			}

			if (dictionary.ContainsKey("captionStyle") && dictionary["captionStyle"] != null)
			{
				// The raw dictionary is turned back into JSON text and deserialized again, so the
				// serializer builds a typed TreeViewNodeStyle from it.
				node.Style = (TreeViewNodeStyle)serializer.Deserialize<TreeViewNodeStyle>(serializer.Serialize(dictionary["captionStyle"]));
			}

			if (dictionary.ContainsKey("styledText") && dictionary["styledText"] != null)
			{
				node.EnableStyledText = (bool)dictionary["styledText"];
			}

			if (dictionary.ContainsKey("shape") && dictionary["shape"] != null)
			{
				node.Shape = (SimpleShape)dictionary["shape"];
			}

			if (dictionary.ContainsKey("showLines") && dictionary["showLines"] != null)
			{
				node.ShowLines = (bool)dictionary["showLines"];
			}

			// Holds the items in the same order as the "nodeItems" entries, so list[k] is the item
			// built from entry k, which is the position that parentIndex refers to.
			var list = new List<TreeViewItem>();

			if (dictionary.ContainsKey("nodeItems") && dictionary["nodeItems"] != null)
			{
				foreach (var item in (System.Collections.ArrayList)dictionary["nodeItems"])
				{
					// The whole entry is deserialized into an item first. The keys read below are
					// then set on it explicitly.
					var itemObj = serializer.Deserialize<TreeViewItem>(serializer.Serialize(item));
					list.Add(itemObj);

					var treeItem = item as Dictionary<string, object>;
					if (treeItem.ContainsKey("parentIndex") && treeItem["parentIndex"] != null)
					{
						int parentIndex = Convert.ToInt32(treeItem["parentIndex"], System.Globalization.CultureInfo.InvariantCulture);
						// -1 marks a root item. Any other value must point to an earlier entry;
						// for example, entries A(-1), B(0), C(1) make B a child of A and C a child
						// of B. Find matches the parent by reference in the node's flat item list,
						// so the parent must already be attached.
						if (parentIndex == -1)
						{
							node.RootItems.Add(itemObj);
						}
						else
						{
							node.GetFlatItemList().Find(i => i == list[parentIndex]).Children.Add(itemObj);
						}
					}

					if (treeItem.ContainsKey("label") && treeItem["label"] != null)
					{
						itemObj.Label = treeItem["label"].ToString();
					}

					if (treeItem.ContainsKey("imageUrl") && treeItem["imageUrl"] != null)
					{
						itemObj.ImageUrl = treeItem["imageUrl"].ToString();
					}

					if (treeItem.ContainsKey("height") && treeItem["height"] != null)
					{
						itemObj.Height = Convert.ToSingle(treeItem["height"], System.Globalization.CultureInfo.InvariantCulture);
					}

					if (treeItem.ContainsKey("expanded") && treeItem["expanded"] != null)
					{
						itemObj.Expanded = (bool)treeItem["expanded"];
					}

					// When both keys are present, imageIndex wins and backgroundImage is ignored.
					// If imageIndex is present but there is no view, no image is set.
					if (treeItem.ContainsKey("imageIndex") && treeItem["imageIndex"] != null)
					{
						if (view != null)
						{
							view.SetPropReflected(node, itemObj, (int)treeItem["imageIndex"]);
						}
					}
					else if (treeItem.ContainsKey("backgroundImage") && treeItem["backgroundImage"] != null)
					{
						itemObj.Image = Util.Base64ToImage(treeItem["backgroundImage"].ToString());
					}

					if (treeItem.ContainsKey("tag") && treeItem["tag"] != null)
					{
						itemObj.Tag = treeItem["tag"];
					}

					if (treeItem.ContainsKey("labelFont") && treeItem["labelFont"] != null)
					{
						itemObj.LabelFont = serializer.Deserialize<System.Drawing.Font>(serializer.Serialize(treeItem["labelFont"]));
					}

					if (treeItem.ContainsKey("labelBrush") && treeItem["labelBrush"] != null)
					{
						itemObj.LabelBrush = new IxvoTran.Drawing.SolidBrush(Util.HtmlToColor(treeItem["labelBrush"].ToString()));
					}

					if (treeItem.ContainsKey("captionStyle") && treeItem["captionStyle"] != null)
					{
						itemObj.Brush = ConverterUtil.DeserializeBrush(serializer, treeItem["captionStyle"]);
					}
				}

				// Row indices are recomputed once, after every item has been attached to the tree.
				node.SetRowIndices();
			}

			if (view != null)
			{
				if (dictionary.ContainsKey("containerIndex"))
					view.SetPropReflected(node, "containerIndex", (int)dictionary["containerIndex"]);
				if (dictionary.ContainsKey("zIndex"))
					view.SetPropReflected(node, "zIndex", (int)dictionary["zIndex"]);
			}

			return node;
		}

		/// <summary>
		/// Serializes the supported data types for the
		/// <see cref="JavaScriptSerializer"/> instance.
		/// </summary>
		/// <param name="obj">The object that should be serialized.</param>
		/// <param name="serializer">The <see cref="JavaScriptSerializer"/>
		/// instance used to perform the serialization.</param>
		/// <returns>
		/// A dictionary object representing the serialized data.
		/// </returns>
		public override IDictionary<string, object> Serialize(
			object obj,
			JavaScriptSerializer serializer)
		{
			var dict = base.Serialize(obj, serializer);
			var node = (TreeViewNode)obj;

			// Refreshes the row indices on the node before its data is written out.
			node.SetRowIndices();

			dict.Add("caption", node.Caption);
			dict.Add("captionHeight", node.CaptionHeight);
			dict.Add("scroll", node.ScrollPosition);
			dict.Add("connectionStyle", node.ConnectionStyle);
			dict.Add("styledText", node.EnableStyledText);
			dict.Add("shape", node.Shape);
			dict.Add("showLines", node.ShowLines);

			dict.Add("hasAjaxItem", true);

			var items = new ArrayList();
			GetTreeItemsAsList(node.RootItems, items);

			dict.Add("nodeItems", items.ToArray());

			return dict;
		}

		/// <summary>
		/// Appends items depth-first in pre-order. currentItemIndex is captured before the loop as
		/// the last index already in the list, which is the parent whose children are being
		/// written, or -1 for the roots when the list starts empty. For roots A and C where A has
		/// child B, the entries are A(-1), B(0), C(-1). C still gets -1 because the captured value
		/// does not change after the recursion for A.
		/// </summary>
		internal void GetTreeItemsAsList(IList<TreeViewItem> items, ArrayList flatList)
		{
			int currentItemIndex = flatList.Count - 1;

			for (int i = 0; i < items.Count; i++)
			{
				var item = items[i];
				var itemMap = new Dictionary<string, object>();

				itemMap.Add("parentIndex", currentItemIndex);
				itemMap.Add("tag", item.Tag);
				itemMap.Add("label", item.Label);
				itemMap.Add("height", item.Height);
				itemMap.Add("expanded", item.Expanded);
				itemMap.Add("imageUrl", item.ImageUrl);
				itemMap.Add("captionStyle", item.Brush);
				itemMap.Add("labelBrush", Util.ColorToHtml(item.LabelBrush));
				itemMap.Add("labelFont", item.LabelFont);

				if (item.Image != null)
				{
					// With a view image list, only the image's index in that list is sent; without
					// one, the image itself is embedded as base64.
					if (view != null && view.imageList != null)
						itemMap.Add("imageIndex", view.imageList.IndexOf(item.Image));
					else
						itemMap.Add("backgroundImage", Util.ImageToBase64(item.Image));
				}

				flatList.Add(itemMap);
				// Recurses after this item is appended, so the child call sees this item as the
				// last entry and uses its position as their parentIndex.
				GetTreeItemsAsList(item.Children, flatList);
			}
		}
	}
}
