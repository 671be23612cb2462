/*
 * Converts ControlNode objects to and from JavaScriptSerializer dictionaries, with the fields
 * chosen by the view's ClientSideMode. Deserialize creates a blank node (with no view or in Canvas
 * mode) or takes the base converter's result. It lets SerializationUtils.DeserializeDiagramNode
 * fill the shared fields, then reads Template and text, plus the UI identifiers when a Canvas view
 * exists. Serialize writes the base fields, text and a non-empty Template, and adds the type name
 * when there is no view or the id in MVC mode.
 */
using IxvoTran.Diagramming;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System;
using System.Drawing.Drawing2D;

namespace IxvoTran.Diagramming.WebForms
{
	public class ControlNodeConverter : DiagramNodeConverter
	{
		public ControlNodeConverter (DiagramView view)
		    : base(view)
		{
		}
		
		public ControlNodeConverter (DiagramView view, bool addInstanceId)
			: base(view, addInstanceId)
		{
		}
		
		public override IEnumerable<Type> SupportedTypes {
			get {
				return new List<Type>(new Type[] {typeof(ControlNode)});
			}
		}
		
		public override object Deserialize (IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			ControlNode newNode;
			// Activator keeps the requested subtype; in other modes a null base result is replaced
			// by a plain ControlNode.
			if ((this.view == null) || (this.view != null && this.view.ClientSideMode == ClientSideMode.Canvas))
				newNode = (ControlNode)Activator.CreateInstance(type);
			else
			{
				newNode = (ControlNode)base.Deserialize (dictionary, type, serializer);
				if (newNode == null)
					newNode = new ControlNode ();
			}
			
			SerializationUtils.DeserializeDiagramNode(newNode, dictionary, serializer, this.view);

			if (dictionary.ContainsKey("Template"))
			{
				if (dictionary["Template"] != null)
					newNode.Template = dictionary["Template"].ToString();
			}
			
			// text is read the same way in both branches; only the Canvas branch with a view also
			// restores UIIdentifier and CurrentIdentifier, which must be boxed ints for the casts
			// to succeed.
			if ((view == null) || (this.view != null && this.view.ClientSideMode == ClientSideMode.Canvas))
			{		
				if (dictionary.ContainsKey("text"))
				{
					if (dictionary["text"] != null)
						newNode.Text = dictionary["text"].ToString ();
				}
				
				if (this.view != null)
				{
					if (dictionary.ContainsKey("UIIdentifier"))
						view.SetPropertyValue (newNode, "UIIdentifier", (int)dictionary["UIIdentifier"]);
						
					if (dictionary.ContainsKey("CurrentIdentifier"))
						view.SetPropertyValue (newNode, "CurrentIdentifier", (int)dictionary["CurrentIdentifier"]);
				}
			}
			else if (this.view.ClientSideMode == ClientSideMode.MVC)
			{	
				if (dictionary.ContainsKey("text"))
				{
					if (dictionary["text"] != null)
						newNode.Text = dictionary["text"].ToString ();
				}
			}
			
			return newNode;
		}
		
		public override IDictionary<string, object> Serialize (object obj, JavaScriptSerializer serializer)
		{
			// Returned empty when a view exists in a mode other than Canvas or MVC.
			IDictionary<string, object> result =  new Dictionary<string, object> ();
			if ((this.view == null) || (this.view != null && this.view.ClientSideMode == ClientSideMode.Canvas))
			{
				result = base.Serialize (obj, serializer);
				ControlNode node = (ControlNode)obj;
				
				if (this.view == null)
					result.Add ("type", node.GetType().ToString());
				
				// An empty Template is left out, and on the way back in a missing Template key
				// leaves the node's own Template unchanged.
				if (!String.IsNullOrEmpty(node.Template))
					result.Add ("Template", node.Template);
				
				result.Add ("text", node.Text);
			}
			else if (this.view.ClientSideMode == ClientSideMode.MVC)
			{
				result = base.Serialize (obj, serializer);
				ControlNode node = (ControlNode)obj;
				
				result.Add ("id", node.Id);
				result.Add ("text", node.Text);
				
				if (!String.IsNullOrEmpty(node.Template))
					result.Add ("Template", node.Template);
			}
			return result;
		}
	}
}
