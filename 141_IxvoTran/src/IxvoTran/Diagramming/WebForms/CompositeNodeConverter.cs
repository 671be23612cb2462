/*
 * Converts CompositeNode objects to and from the dictionaries JavaScriptSerializer works with, and
 * the view's ClientSideMode decides which fields are used. Deserialize gets a node and copies each
 * AutoJson-marked property by its JSON name. It then passes the shared node fields to
 * SerializationUtils.DeserializeDiagramNode, and finally reads ClipToOutline and, for a Canvas
 * view, the UI identifiers. Serialize mirrors this: with no view or in Canvas mode it writes the
 * base fields, the AutoJson properties and ClipToOutline, and in MVC mode it writes the base
 * fields, the id and ClipToOutline.
 */
using IxvoTran.Diagramming;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System;
using System.Reflection;


namespace IxvoTran.Diagramming.WebForms
{
	public class CompositeNodeConverter : DiagramNodeConverter
	{
		public CompositeNodeConverter (DiagramView view)
		    : base(view)
		{
		}
		
		public CompositeNodeConverter (DiagramView view, bool addInstanceId)
			: base(view, addInstanceId)
		{
		}
		
		public override IEnumerable<Type> SupportedTypes {
			get {
				return new List<Type>(new Type[] {typeof(CompositeNode)});
			}
		}
		
		public override object Deserialize (IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			CompositeNode newNode;
			
			// With no view or in Canvas mode the node starts blank from the requested type, so a
			// subclass keeps its type; other modes take the base converter's result and fall back
			// to a plain CompositeNode when it returns null.
			if ((this.view == null) || (this.view != null && this.view.ClientSideMode == ClientSideMode.Canvas))
				newNode = (CompositeNode)Activator.CreateInstance(type);
			else
			{
				newNode = (CompositeNode)base.Deserialize (dictionary, type, serializer);
				
				if (newNode == null)
					newNode = new CompositeNode ();
			}
			
			PropertyInfo[] newNodeInfo = newNode.GetType().GetProperties();
			foreach (PropertyInfo info in newNodeInfo)
			{
				if (Attribute.IsDefined(info, typeof(AutoJson)))
				{
					string propertyName = ConverterUtils.GetJsonPropertyName(info.Name);
					// A missing or null entry leaves the property at its current value; a present
					// value is assigned as the serializer produced it, without conversion, so its
					// runtime type must match the property's.
					if (dictionary.ContainsKey(propertyName))
					{
						if (dictionary[propertyName] != null)
							info.SetValue(newNode, dictionary[propertyName], null);
					}
				}
			}
			
			SerializationUtils.DeserializeDiagramNode(newNode, dictionary, serializer, this.view);
				
			if (dictionary.ContainsKey("ClipToOutline"))
			{
				if (dictionary["ClipToOutline"] != null)
					newNode.ClipToOutline = (bool)dictionary["ClipToOutline"];
			}
			
			if (this.view != null && this.view.ClientSideMode == ClientSideMode.Canvas)
			{	
				// The unboxing casts need boxed ints, which JavaScriptSerializer yields for whole
				// numbers in int range.
				if (dictionary.ContainsKey("UIIdentifier"))
					view.SetPropertyValue (newNode, "UIIdentifier", (int)dictionary["UIIdentifier"]);
					
				if (dictionary.ContainsKey("CurrentIdentifier"))
					view.SetPropertyValue (newNode, "CurrentIdentifier", (int)dictionary["CurrentIdentifier"]);
			}
			
			return newNode;
		}
		
		public override IDictionary<string, object> Serialize (object obj, JavaScriptSerializer serializer)
		{
			// Stays empty and is returned as is when a view exists in a mode other than Canvas or
			// MVC.
			IDictionary<string, object> result = new Dictionary<string, object> ();
			if ((this.view == null) || (this.view != null && this.view.ClientSideMode == ClientSideMode.Canvas))
			{
				result = base.Serialize (obj, serializer);
				
				CompositeNode node = (CompositeNode)obj;
						
				if (this.view == null)
					result.Add ("type", node.GetType().ToString());
			
				PropertyInfo[] nodeInfo = node.GetType().GetProperties();
				foreach (PropertyInfo info in nodeInfo)
				{
					if (Attribute.IsDefined(info, typeof(AutoJson)))
					{
						// Add needs the key to be absent, so an AutoJson property whose JSON name
						// the base result already holds would raise.
						result.Add (ConverterUtils.GetJsonPropertyName(info.Name), info.GetValue(node, null));
					}
				}
	
				result.Add ("ClipToOutline", node.ClipToOutline);
			}
			else if (this.view.ClientSideMode == ClientSideMode.MVC)
			{
				result = base.Serialize (obj, serializer);
				
				CompositeNode node = (CompositeNode)obj;
				result.Add ("id", node.Id);
				result.Add ("ClipToOutline", node.ClipToOutline);
			}
			
			return result;
		}
	}
}
