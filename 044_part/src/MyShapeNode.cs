/*
 * A shape node gains a ShapeType string, and its converter carries that string through JSON:
 * Serialize adds a "ShapeType" entry to the base dictionary, and Deserialize reads the same key
 * back after the base builds the node.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WebForms;

public class MyShapeNode : ShapeNode
{
	public MyShapeNode()
	{
		// New nodes start as "type1".
		ShapeType = "type1";
	}

	public string ShapeType { get; set; }
}

public class MyShapeNodeConverter : ShapeNodeConverter
{
	public MyShapeNodeConverter(DiagramView view)
		: base(view)
	{ }

	public override IEnumerable<Type> SupportedTypes
	{
		get
		{
			return new List<Type> {
				typeof(MyShapeNode)
			};
		}
	}

	public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
	{
		MyShapeNode node = (MyShapeNode)base.Deserialize(dictionary, type, serializer);
		// Throws if the "ShapeType" key is missing or its value is null.
		node.ShapeType = dictionary["ShapeType"].ToString();
		return node;
	}

	public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
	{
		MyShapeNode node = obj as MyShapeNode;

		if (node != null)
		{
			IDictionary<string, object> dictionary = base.Serialize(obj, serializer);

			if (dictionary != null)
			{
				dictionary.Add("ShapeType", node.ShapeType);
				return dictionary;
			}
		}

		return null;
	}
}
