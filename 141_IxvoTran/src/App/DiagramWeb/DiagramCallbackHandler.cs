/*
 * Adapts a DiagramView to ASP.NET pages by registering its client scripts, rendering its markup
 * and reading its postback data. RegisterScripts places two hidden fields on the page. One, keyed
 * by PostDataFieldId, is read by the on-submit statement and later by LoadPostData. The other,
 * keyed by AutoPostDataFieldId, exists only with AutoPostBack and carries the JSON commands that
 * LoadPostData hands to ProcessCommand. RenderHeader opens the root div, and Render then writes
 * the diagram markup with the serialized diagram. All controls share one handler obtained through
 * GetInstance, so per-control data always comes from the DiagramView argument.
 */
namespace App.DiagramWeb
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;

	using System.Web;
	using System.Web.UI;
	using System.Web.Script.Serialization;

	using IxvoTran.Common;
	using IxvoTran.Common.WebForms;
	using IxvoTran.Diagramming.WebForms;

	/// <summary>
	/// Provides Html rendering and postback handling for DiagramView.
	/// </summary>
	internal partial class DiagramCallbackHandler : DiagramViewAdapter
	{
		/// <summary>
		/// Shared handler created lazily by GetInstance; every caller after the first receives this
		/// same object.
		/// </summary>
		private static DiagramCallbackHandler instance;

		private const string ScriptsMarker = "_mf:mfdscripts";

		/// <summary>
		/// Protected so that outside code obtains the handler through GetInstance rather than
		/// constructing its own.
		/// </summary>
		protected DiagramCallbackHandler()
		{
		}

		/// <summary>
		/// Creates the handler on the first call and returns that same instance on every later
		/// call.
		/// </summary>
		public static DiagramCallbackHandler GetInstance()
		{
			if(instance == null)
				instance = new DiagramCallbackHandler();
			return instance;
		}

		/// <summary>
		/// Reports false for every browser type, whatever is passed in.
		/// </summary>
		public override bool SupportsControlType(Type browserType)
		{
			return false;
		}

		public override void RegisterScripts(DiagramView control)
		{
			// define a hidden input to contain the Mfd's runtime state
			control.Page.ClientScript.RegisterHiddenField(control.PostDataFieldId, "");
			
			ClientManager scriptManager = new ClientManager();
			bool registered = scriptManager.AddScriptsToPage(control.Page);

			// ms scripts are always required - do not prematurely abort here,
			// because this would omit the load script of our library and cause
			// the Mfd on the client to fail
			
			// add a script block to include the client-side dhtml library
			// in the generated .aspx
			string s = ResourceStrings.GetString(99) + control.ResolveUrl(control.JsLibraryLocation) + ResourceStrings.GetString(172);
			
			// The key is the same for every diagram of this control type, so with several diagrams
			// on one page the library include is registered only once.
			if(!HasRegisteredStartupScript(control, ResourceStrings.GetString(195)))
				control.Page.ClientScript.RegisterStartupScript(
					control.GetType(),
					ResourceStrings.GetString(195),
					s);

			// define a load script block for this diagram

			System.Text.StringBuilder sb = new System.Text.StringBuilder(ResourceStrings.GetString(224));

			// The ClientManager load script opens the per-diagram block, and the autopostback
			// block at 107 repeats the same pattern.
			sb.Append(scriptManager.GetLoadScript());
			sb.Append(ResourceStrings.GetString(287));

			// ClientID is spliced in twice, so each diagram's block refers only to its own client
			// object.
			sb.Append(ResourceStrings.GetString(392) + control.ClientID + ResourceStrings.GetString(511));

			sb.Append(ResourceStrings.GetString(572) + control.ClientID + ResourceStrings.GetString(744));

            // Exactly one of the two fragments is appended, depending on IsLicensed.
            if (control.IsLicensed)
            {
                sb.Append(ResourceStrings.GetString(753));
            }
            else
            {
                sb.Append(ResourceStrings.GetString(864));
            }
            
			sb.Append(ResourceStrings.GetString(977));
			// Fragment 1125 also ends the autopostback block at 229, so both blocks close the same
			// way.
			sb.Append(ResourceStrings.GetString(1125));
			
			// The key is UniqueID plus a suffix, so each diagram gets its own block, and a second
			// call for the same control with the same type and key adds nothing.
			s = sb.ToString();
			
			// the script block is added only once to the Web form
			control.Page.ClientScript.RegisterStartupScript(
				control.GetType(),
				control.UniqueID + ResourceStrings.GetString(1144),
				s);

			// events are fired from the client only on autopostback

			if(control.AutoPostBack)
			{
				// if autopost-back is allowed, define an input
				// control to the store the ids of the elements
				// being created, deleted or modified on the client

				ScriptManager.RegisterHiddenField(control, control.AutoPostDataFieldId, "");

				// and now register handlers for each occuring event
				sb = new System.Text.StringBuilder(ResourceStrings.GetString(224));
				sb.Append(scriptManager.GetLoadScript());
				// Fragments 1173 and 1313 are format strings whose placeholders are filled with
				// ClientID.
				sb.AppendFormat(ResourceStrings.GetString(1173), control.ClientID);

				sb.AppendFormat(
					ResourceStrings.GetString(1313),
					control.ClientID);

				// NodeCreated
				if (string.IsNullOrEmpty(control.NodeCreatedScript))
				{
					// Runs only when NodeCreatedScript is empty, so a custom script replaces the
					// built-in handler. The built script is passed as the format argument, so
					// braces inside it are not parsed as format items; the same holds for every
					// event below.
					sb.AppendFormat(
						ResourceStrings.GetString(1471),
						BuildCreatedScript(
							ResourceStrings.GetString(1562),
							ResourceStrings.GetString(1585),
							control.ClientID,
							control.AutoPostDataFieldId));
				}

				// LinkCreated
				if (string.IsNullOrEmpty(control.LinkCreatedScript))
				{
					// Link events pass item fragment 1718, while node events pass 1585; otherwise
					// the calls mirror the node ones.
					sb.AppendFormat(
						ResourceStrings.GetString(1604),
						BuildCreatedScript(
							ResourceStrings.GetString(1695),
							ResourceStrings.GetString(1718),
							control.ClientID,
							control.AutoPostDataFieldId));
				}

				// NodeModified
				if (string.IsNullOrEmpty(control.NodeModifiedScript))
				{
					sb.AppendFormat(
						ResourceStrings.GetString(1737),
						BuildModifiedScript(
							ResourceStrings.GetString(1830),
							ResourceStrings.GetString(1585),
							control.ClientID,
							control.AutoPostDataFieldId));
				}

				// LinkModified
				if (string.IsNullOrEmpty(control.LinkModifiedScript))
				{
					sb.AppendFormat(
						ResourceStrings.GetString(1855),
						BuildModifiedScript(
							ResourceStrings.GetString(1948),
							ResourceStrings.GetString(1718),
							control.ClientID,
							control.AutoPostDataFieldId));
				}

				// NodeTextEdited
				if (String.IsNullOrEmpty(control.NodeTextEditedScript))
				{
					sb.AppendFormat(
						ResourceStrings.GetString(1973),
						BuildTextEditedScript(
							ResourceStrings.GetString(2070),
							ResourceStrings.GetString(1585),
							control.ClientID,
							control.AutoPostDataFieldId));
				}

				// LinkTextEdited
				if (String.IsNullOrEmpty(control.LinkTextEditedScript))
				{
					sb.AppendFormat(
						ResourceStrings.GetString(2099),
						BuildTextEditedScript(
							ResourceStrings.GetString(2196),
							ResourceStrings.GetString(1718),
							control.ClientID,
							control.AutoPostDataFieldId));
				}

				// CellTextEdited
				if (String.IsNullOrEmpty(control.CellTextEditedScript))
				{
					// Cell text edits are reported with the node item fragment 1585.
					sb.AppendFormat(
						ResourceStrings.GetString(2225),
						BuildCellTextEditedScript(
							ResourceStrings.GetString(2322),
							ResourceStrings.GetString(1585),
							control.ClientID,
							control.AutoPostDataFieldId));
				}

				// NodeDeleted
				if (String.IsNullOrEmpty(control.NodeDeletingScript))
				{
					// The default delete handler is added only when both the Deleting and the
					// Deleted scripts are empty.
					if (String.IsNullOrEmpty(control.NodeDeletedScript))
					{
						sb.AppendFormat(
							ResourceStrings.GetString(2351),
							BuildDeletedScript(
								ResourceStrings.GetString(2444),
								ResourceStrings.GetString(1585),
								control.ClientID,
								control.AutoPostDataFieldId));
					}
				}

				// LinkDeleted
				if (String.IsNullOrEmpty(control.LinkDeletingScript))
				{
					if (String.IsNullOrEmpty(control.LinkDeletedScript))
					{
						sb.AppendFormat(
							ResourceStrings.GetString(2469),
							BuildDeletedScript(
								ResourceStrings.GetString(2562),
								ResourceStrings.GetString(1718),
								control.ClientID,
								control.AutoPostDataFieldId));
					}
				}

				sb.Append(ResourceStrings.GetString(2587));
				sb.Append(ResourceStrings.GetString(1125));
				
				s = sb.ToString();

				// now attach the script block to the page
				control.Page.ClientScript.RegisterStartupScript(
					control.GetType(), 
					control.UniqueID + ResourceStrings.GetString(2594),
					s);
			}
			
			// The submit statement ties ClientID to PostDataFieldId, the field that LoadPostData
			// decodes on the next request.
			s = ResourceStrings.GetString(2621) + control.ClientID +
				ResourceStrings.GetString(2704) + control.PostDataFieldId +
				ResourceStrings.GetString(2767);
			
			control.Page.ClientScript.RegisterOnSubmitStatement(
				control.GetType(),
				control.UniqueID + ResourceStrings.GetString(2776),
				s);
			
			// ShowScrollbars selects between the two overflow values.
			control.Style.Add(
				HtmlTextWriterStyle.Overflow,
				control.ShowScrollbars ? ResourceStrings.GetString(2812) : ResourceStrings.GetString(2799));
		}
		
		/// <summary>
		/// Picks the handler fragment by whether itemName contains the 2821 marker, then joins
		/// fixed fragments around the handler, itemName, eventName, fieldId and clientId, in that
		/// order.
		/// </summary>
		private static string BuildCreatedScript(
			string eventName,
			string itemName,
			string clientId, 
			string fieldId)
		{
			string handler = itemName.Contains(ResourceStrings.GetString(2821)) ?
				ResourceStrings.GetString(2841) : ResourceStrings.GetString(2830);
			
			return
				ResourceStrings.GetString(2852) + handler +
				ResourceStrings.GetString(2951) + itemName +
				ResourceStrings.GetString(2970) + eventName +
				ResourceStrings.GetString(3027) + fieldId +
				ResourceStrings.GetString(3068) + clientId +
				ResourceStrings.GetString(3230);
		}

		/// <summary>
		/// Same handler choice as BuildCreatedScript, with a longer template that also uses
		/// itemName after the event name.
		/// </summary>
		private static string BuildModifiedScript(
			string eventName,
			string itemName,
			string clientId,
			string fieldId)
		{
			string handler = itemName.Contains(ResourceStrings.GetString(2821)) ?
				ResourceStrings.GetString(2841) : ResourceStrings.GetString(2830);

			return
				ResourceStrings.GetString(3241) + fieldId +
				ResourceStrings.GetString(3344) + itemName +
				ResourceStrings.GetString(3522) + handler +
				ResourceStrings.GetString(2951) + itemName +
				ResourceStrings.GetString(3553) + eventName +
				ResourceStrings.GetString(3604) + itemName +
				ResourceStrings.GetString(3788) + clientId +
				ResourceStrings.GetString(4194);
		}

		/// <summary>
		/// Identical to BuildModifiedScript except that fragment 4207 replaces 3604 after the event
		/// name.
		/// </summary>
		private static string BuildTextEditedScript(
			string eventName,
			string itemName,
			string clientId,
			string fieldId)
		{
			string handler = itemName.Contains(ResourceStrings.GetString(2821)) ?
				ResourceStrings.GetString(2841) : ResourceStrings.GetString(2830);

			return
				ResourceStrings.GetString(3241) + fieldId +
				ResourceStrings.GetString(3344) + itemName +
				ResourceStrings.GetString(3522) + handler +
				ResourceStrings.GetString(2951) + itemName +
				ResourceStrings.GetString(3553) + eventName +
				ResourceStrings.GetString(4207) + itemName +
				ResourceStrings.GetString(3788) + clientId +
				ResourceStrings.GetString(4194);
		}

		/// <summary>
		/// Uses the 2841 handler unconditionally instead of testing itemName, and uses fragment
		/// 4330 after the event name.
		/// </summary>
		private static string BuildCellTextEditedScript(
			string eventName,
			string itemName,
			string clientId,
			string fieldId)
		{
			string handler = ResourceStrings.GetString(2841);
			
			return
				ResourceStrings.GetString(3241) + fieldId +
				ResourceStrings.GetString(3344) + itemName +
				ResourceStrings.GetString(3522) + handler +
				ResourceStrings.GetString(2951) + itemName +
				ResourceStrings.GetString(3553) + eventName +
				ResourceStrings.GetString(4330) + itemName +
				ResourceStrings.GetString(3788) + clientId +
				ResourceStrings.GetString(4194);
		}

		/// <summary>
		/// Builds its script from fieldId, eventName and clientId only, with no handler fragment.
		/// </summary>
		private static string BuildDeletedScript(
			string eventName,
			string itemName,
			string clientId,
			string fieldId)
		{
			return
				ResourceStrings.GetString(4526) + fieldId +
				ResourceStrings.GetString(4672) + eventName +
				ResourceStrings.GetString(4725) + clientId +
				ResourceStrings.GetString(3230);
		}

		/// <summary>
		/// Overrides Html generation.
		/// </summary>
		public override void RenderHeader(
			DiagramView dv, 
			HtmlTextWriter output)
		{
			// The user can specify any html attributes that don't
			// represent style or layout properties, like 'class'
			// or 'id', and they will be added to the root div.
			
			string o_class = dv.Attributes[ResourceStrings.GetString(4905)];
			
			// Only the class attribute is copied to the root div, after two substrings are removed
			// from it.
			if (!String.IsNullOrEmpty(o_class))
			{
				// As there's no way to enumerate dv's
				// attributes (as for other control types)
				// we're checking only the 'class' attribute
				// (leaving also a dedicated Class property
				// in DiagramView would be an alternative solution).

				o_class = o_class.Replace(ResourceStrings.GetString(4916), "");
				o_class = o_class.Replace(ResourceStrings.GetString(4919), "");

				output.AddAttribute(ResourceStrings.GetString(4905), o_class);
			}
			
			// An unset Unit yields an empty string from ToString, so no width style is emitted;
			// for example, "300px" produces width:300px.
			string width = dv.Width.ToString();
			if (!string.IsNullOrEmpty(width))
			{
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, width);
			}
			
			string height = dv.Height.ToString();
			if (!string.IsNullOrEmpty(height))
			{
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, height);
			}

			// Queued attributes and styles attach to the next begin tag, so they must all be added
			// before this call.
			output.RenderBeginTag(HtmlTextWriterTag.Div);
		}

		/// <summary>
		/// Overrides the standard end tag rendering.
		/// </summary>
		public override void Render(
			DiagramView dv,
			HtmlTextWriter output)
		{
			// Width and Height are truncated to int, so 400.7px becomes 400. For a percentage
			// unit, the bare number is used, so 100% becomes 100.
			output.Write(ResourceStrings.GetString(4922),
				dv.ClientID,
				(int)dv.Width.Value,
				(int)dv.Height.Value,
				SerializeDiagram(dv));
		}

		public override bool LoadPostData(
			DiagramView instance,
			string postDataKey,
			NameValueCollection postCollection)
		{
			// The state field is HTML-decoded and loaded before any autopostback commands are
			// processed, so those commands act on the restored diagram.
			string flags = HttpUtility.HtmlDecode(postCollection[instance.PostDataFieldId]);
			
			LoadDiagram(instance, flags);
			
			// This field is registered only when AutoPostBack is on; otherwise it is empty and the
			// command step is skipped.
			string autopost = postCollection[instance.AutoPostDataFieldId];
			if(!String.IsNullOrEmpty(autopost))
			{
				JavaScriptSerializer ser = new JavaScriptSerializer();
				// The size and depth limits come from DiagramView, so an oversized payload makes
				// Deserialize throw.
				ser.MaxJsonLength = DiagramView.MaxJsonLength;
				ser.RecursionLimit = DiagramView.RecursionLimit;

				PointConverter pointConverter = new PointConverter();
				// The converter lets point-shaped values in the payload deserialize.
				ser.RegisterConverters(new JavaScriptConverter[] { pointConverter });

				if (autopost.StartsWith(ResourceStrings.GetString(5058)))
				{
					// A payload starting with the 5058 marker is wrapped between two fragments so
					// it can deserialize into a dictionary.
					autopost = ResourceStrings.GetString(5061) + autopost + ResourceStrings.GetString(5082);
				}

				Dictionary<string, object> jsObjects =
					ser.Deserialize<Dictionary<string, object>>(autopost);
				
				// When the batch key is present, its value is cast to ArrayList and each element
				// to a dictionary, each dispatched in order. Otherwise the whole object is treated
				// as one command, and a payload of another shape throws InvalidCastException.
				if (jsObjects.ContainsKey(ResourceStrings.GetString(5085)))
				{
					foreach (object auItem in (ArrayList)jsObjects[ResourceStrings.GetString(5085)])
					{
						ProcessCommand(
							instance,
							(Dictionary<string, object>) auItem,
							ser);
					}
				}
				else
				{
					ProcessCommand(instance, jsObjects, ser);
				}
			}

			// Returns true on every path that does not throw.
			return true;
		}
	}
}
