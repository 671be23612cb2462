/*
 * Turns a tree view item into a JSON-ready dictionary for JavaScriptSerializer, measuring its
 * bounds with the TreeViewNode given to the constructor. Child items go into the result as
 * unconverted objects, so the serializer processes each one in turn.
 */
namespace App.DiagramWeb
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Resources;
	using System.Drawing.Drawing2D;
	using System.Web.Script.Serialization;

	internal class TreeViewItemConverter:JavaScriptConverter
	{
		/// <summary>
		/// Supplies the bounds for the "rect" entry and is shared by every item this converter
		/// serializes.
		/// </summary>
		IxvoTran.Diagramming.TreeViewNode item;

		public TreeViewItemConverter(IxvoTran.Diagramming.TreeViewNode item)
		{
			this.item = item;
		}

		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				// Only TreeViewItem is listed, so the serializer calls Serialize for that type
				// alone.
				return new List<Type>(new Type[] { typeof(IxvoTran.Diagramming.TreeViewItem) });
			}
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
		{
			return null;
		}

		public override IDictionary<string, object> Serialize(object obj, System.Web.Script.Serialization.JavaScriptSerializer serializer)
		{
			IDictionary<string, object> res = new Dictionary<string, object>();
			IxvoTran.Diagramming.TreeViewItem value = (IxvoTran.Diagramming.TreeViewItem)obj;

			res.Add("tag", value.Tag);
			res.Add("rect", item.GetItemBounds(value));
			res.Add("label", value.Text);
			res.Add("labelColor", value.TextBrush);
			res.Add("height", value.Height);
			res.Add("expanded", value.Expanded);

			ArrayList al = new ArrayList();
			for (int i = 0; i < value.Children.Count; i++)
				al.Add(value.Children[i]);

			res.Add("children", al.ToArray());

			return res;
		}
	}
}
