/*
 * Adds a helper to the partial DiagramCallbackHandler that reports whether a startup script key is
 * registered under any of several diagram control types or the page type, and declares a
 * JavaScriptSerializer converter for DiagramItem.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;

namespace App.DiagramWeb
{
	partial class DiagramCallbackHandler : DiagramViewAdapter
	{
		/// <summary>
		/// ClientScriptManager keys startup scripts by type plus key, so the same key under another
		/// type is a separate entry; each type is therefore checked in turn.
		/// </summary>
		private bool HasRegisteredStartupScript(System.Web.UI.WebControls.WebControl control, string key)
		{	
			System.Web.UI.ClientScriptManager clientScript = control.Page.ClientScript;
			bool registered;
			registered = clientScript.IsStartupScriptRegistered(typeof (IxvoTran.Diagramming.WebForms.DiagramView), key);
			// The || short-circuits, so once a type matches, the remaining lookups are skipped.
			registered = registered || clientScript.IsStartupScriptRegistered(typeof(IxvoTran.Diagramming.WebForms.NodeListView), key);
			registered = registered || clientScript.IsStartupScriptRegistered(typeof(IxvoTran.Diagramming.WebForms.ShapeListBox), key);
			registered = registered || clientScript.IsStartupScriptRegistered(typeof(IxvoTran.Diagramming.WebForms.Overview), key);
			registered = registered || clientScript.IsStartupScriptRegistered(typeof(IxvoTran.Diagramming.WebForms.Ruler), key);
			registered = registered || clientScript.IsStartupScriptRegistered(typeof(Page), key);
			return registered;
		}
	}

	class DiagramItemConverter : JavaScriptConverter
	{
		public DiagramItemConverter()
		{}

		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				// Returns a new list on every get, with DiagramItem as the only supported type.
				Type[] types = {
					typeof(DiagramItem)
				};
				return new List<Type>(types);
			}
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			return null;
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			return null;
		}
	}
}
