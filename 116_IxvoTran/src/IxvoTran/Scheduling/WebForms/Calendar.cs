/*
 * Builds the one client-side script descriptor that ASP.NET AJAX turns into the calendar's client
 * component when the page renders. It wires every non-empty client handler name to its client
 * event. It then serializes contacts, locations, tasks, resources, item settings, culture formats
 * and localization text to JSON with one serializer that carries custom converters. It adds most
 * option properties only when they differ from the value tested against, so those values are never
 * written to the page. The fields, collections and scheduleEngine it reads belong to the rest of
 * this partial class and must hold their final values before rendering asks for descriptors.
 */
using System.Collections;
using System.Drawing.Design;
using System.Reflection.Emit;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace IxvoTran.Scheduling.WebForms
{
	public partial class Calendar : WebControl, IScriptControl, IPostBackDataHandler, IPostBackEventHandler
	{
		/// <summary>
		/// Returns a collection of script descriptors that represent ECMAScript (JavaScript) client components 
		/// that encapsulate the client representation of the ASP.NET AJAX server control.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Collections.Generic.IEnumerable<T>" /> of <see cref="T:System.Web.UI.ScriptDescriptor" />
		/// objects that represent ECMAScript (JavaScript) client components. The collection is empty if no descriptors
		/// have been defined.
		/// </returns>
		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
		{
		    // The first argument is the client type name the descriptor creates, and ClientID ties
		    // that component to this control's rendered element.
		    var descriptor = new ScriptControlDescriptor("IxvoTran.Scheduling.WebForms.Calendar", ClientID);
            // Each of the forty-six handler fields maps to exactly one client event name, and a
            // null or empty field registers nothing, so a blank handler and an unset one behave
            // the same.
            if (!string.IsNullOrEmpty(clientEventHandler01))
            {
                descriptor.AddEvent("onclientperiodchanged", clientEventHandler01);
            }
            if (!string.IsNullOrEmpty(clientEventHandler02))
            {
                descriptor.AddEvent("onclientitemclick", clientEventHandler02);
            }
            if (!string.IsNullOrEmpty(clientEventHandler03))
            {
                descriptor.AddEvent("onclientitemdoubleclick", clientEventHandler03);
            }
            if (!string.IsNullOrEmpty(clientEventHandler04))
            {
                descriptor.AddEvent("onclientitemstartediting", clientEventHandler04);
            }
            if (!string.IsNullOrEmpty(clientEventHandler05))
            {
                descriptor.AddEvent("onclientitemfinishediting", clientEventHandler05);
            }
            if (!string.IsNullOrEmpty(clientEventHandler06))
            {
                descriptor.AddEvent("onclientitemdelete", clientEventHandler06);
            }
            if (!string.IsNullOrEmpty(clientEventHandler07))
            {
                descriptor.AddEvent("onclientbeforeitemdelete", clientEventHandler07);
            }
            if (!string.IsNullOrEmpty(clientEventHandler08))
            {
                descriptor.AddEvent("onclientitemmove", clientEventHandler08);
            }
            if (!string.IsNullOrEmpty(clientEventHandler09))
            {
                descriptor.AddEvent("onclientitemstartresize", clientEventHandler09);
            }
            if (!string.IsNullOrEmpty(clientEventHandler10))
            {
                descriptor.AddEvent("onclientitemfinishresize", clientEventHandler10);
            }
            if (!string.IsNullOrEmpty(clientEventHandler11))
            {
                descriptor.AddEvent("onclientitemcollapse", clientEventHandler11);
            }
            if (!string.IsNullOrEmpty(clientEventHandler12))
            {
                descriptor.AddEvent("onclientitemexpand", clientEventHandler12);
            }
            if (!string.IsNullOrEmpty(clientEventHandler13))
            {
                descriptor.AddEvent("onclientitemgoto", clientEventHandler13);
            }
            if (!string.IsNullOrEmpty(clientEventHandler14))
            {
                descriptor.AddEvent("onclientitemnew", clientEventHandler14);
            }
            if (!string.IsNullOrEmpty(clientEventHandler15))
            {
                descriptor.AddEvent("onclientitemspliting", clientEventHandler15);
            }
            if (!string.IsNullOrEmpty(clientEventHandler16))
            {
                descriptor.AddEvent("onclientitemnext", clientEventHandler16);
            }
            if (!string.IsNullOrEmpty(clientEventHandler17))
            {
                descriptor.AddEvent("onclientitemprev", clientEventHandler17);
            }
            if (!string.IsNullOrEmpty(clientEventHandler18))
            {
                descriptor.AddEvent("onclientbeforeitemcreate", clientEventHandler18);
            }
            if (!string.IsNullOrEmpty(clientEventHandler19))
            {
                descriptor.AddEvent("onclientselectionchanged", clientEventHandler19);
            }
            if (!string.IsNullOrEmpty(clientEventHandler20))
            {
                descriptor.AddEvent("onclientcustomcelltext", clientEventHandler20);
            }
            if (!string.IsNullOrEmpty(clientEventHandler21))
            {
                descriptor.AddEvent("onclientcustomitemtext", clientEventHandler21);
            }
            if (!string.IsNullOrEmpty(clientEventHandler22))
            {
                descriptor.AddEvent("onclientbeforeitemload", clientEventHandler22);
            }
            if (!string.IsNullOrEmpty(clientEventHandler23))
            {
                descriptor.AddEvent("onclientbeforemessagepost", clientEventHandler23);
            }
            if (!string.IsNullOrEmpty(clientEventHandler24))
            {
                descriptor.AddEvent("onclientafterloadcallback", clientEventHandler24);
            }
            if (!string.IsNullOrEmpty(clientEventHandler25))
            {
                descriptor.AddEvent("onclientaftermessagepost", clientEventHandler25);
            }
            if (!string.IsNullOrEmpty(clientEventHandler26))
            {
                descriptor.AddEvent("onclientitempointerentered", clientEventHandler26);
            }
            if (!string.IsNullOrEmpty(clientEventHandler27))
            {
                descriptor.AddEvent("onclientitempointerexited", clientEventHandler27);
            }
            if (!string.IsNullOrEmpty(clientEventHandler28))
            {
                descriptor.AddEvent("onclientresourceloaderror", clientEventHandler28);
            }
            if (!string.IsNullOrEmpty(clientEventHandler29))
            {
                descriptor.AddEvent("onclientbeforeitemreceived", clientEventHandler29);
            }
            if (!string.IsNullOrEmpty(clientEventHandler30))
            {
                descriptor.AddEvent("onclientbeforeitemsent", clientEventHandler30);
            }
            if (!string.IsNullOrEmpty(clientEventHandler31))
            {
                descriptor.AddEvent("onclientbeforesave", clientEventHandler31);
            }
            if (!string.IsNullOrEmpty(clientEventHandler32))
            {
                descriptor.AddEvent("onclientbeforesend", clientEventHandler32);
            }
            if (!string.IsNullOrEmpty(clientEventHandler33))
            {
                descriptor.AddEvent("onclientaftersend", clientEventHandler33);
            }
            if (!string.IsNullOrEmpty(clientEventHandler34))
            {
                descriptor.AddEvent("onclientaftersave", clientEventHandler34);
            }
            if (!string.IsNullOrEmpty(clientEventHandler35))
            {
                descriptor.AddEvent("onclientbeforeitemsaved", clientEventHandler35);
            }
            if (!string.IsNullOrEmpty(clientEventHandler36))
            {
                descriptor.AddEvent("onclientafteritemsaved", clientEventHandler36);
            }
            if (!string.IsNullOrEmpty(clientEventHandler37))
            {
                descriptor.AddEvent("onclientafterresourceloaded", clientEventHandler37);
            }
            if (!string.IsNullOrEmpty(clientEventHandler38))
            {
                descriptor.AddEvent("onclientcustomerror", clientEventHandler38);
            }
            if (!string.IsNullOrEmpty(clientEventHandler39))
            {
                descriptor.AddEvent("onclientdurationmenuclick", clientEventHandler39);
            }
            if (!string.IsNullOrEmpty(clientEventHandler40))
            {
                descriptor.AddEvent("onclientagendamodechanged", clientEventHandler40);
            }
            if (!string.IsNullOrEmpty(clientEventHandler41))
            {
                descriptor.AddEvent("onclientbeforedatenavigation", clientEventHandler41);
            }
            if (!string.IsNullOrEmpty(clientEventHandler42))
            {
                descriptor.AddEvent("onclientbeforeviewnavigation", clientEventHandler42);
            }
            if (!string.IsNullOrEmpty(clientEventHandler43))
            {
                descriptor.AddEvent("onclientbeforeagendanavigation", clientEventHandler43);
            }
            if (!string.IsNullOrEmpty(clientEventHandler44))
            {
                descriptor.AddEvent("onclientinplaceeditoropening", clientEventHandler44);
            }
            if (!string.IsNullOrEmpty(clientEventHandler45))
            {
                descriptor.AddEvent("onclientpopupverbadded", clientEventHandler45);
            }
            if (!string.IsNullOrEmpty(clientEventHandler46))
            {
                descriptor.AddEvent("onclientmenushowing", clientEventHandler46);
            }

			// One serializer is shared by every JSON value below, and its converters must be
			// registered before the first Serialize call so that dates, time spans, styles, item
			// settings and resources use the custom formats and not the default ones.
			var serializer = new JavaScriptSerializer();
	        
            serializer.RegisterConverters(new JavaScriptConverter[] { 
			new Converters.DateTimeJsonConverter(), 
			new Converters.TimeSpanJsonConverter(), 
			new Converters.StyleConverter2(), 
			new Converters.ItemSettingsConverter(), 
			new ResourceConverter() });

		    // ClientID is sent twice, once as the element binding above and again as an ordinary
		    // "id" property.
		    descriptor.AddProperty("id", ClientID);
		    // The callback reference string gives the client component the script it calls to
		    // reach this control over a callback.
		    descriptor.AddProperty("callback", getCallbackReferenceString());

	        // Each collection is sent only when it has at least one entry, and each entry becomes
	        // its own JSON string, so the client gets an array of JSON strings rather than nested
	        // objects; because Select is deferred, the strings are produced when the descriptor is
	        // later written out, not here.
	        if (Contacts.Count > 0)
		    {
			    IEnumerable<string> jsonContacts = Contacts.Select(c => serializer.Serialize(c));
			    descriptor.AddProperty("contacts", jsonContacts);
		    }

		    if (Locations.Count > 0)
		    {
			    IEnumerable<string> jsonLocations = Locations.Select(c => serializer.Serialize(c));
			    descriptor.AddProperty("locations", jsonLocations);
		    }

		    if (Tasks.Count > 0)
		    {
			    IEnumerable<string> jsonTasks = Tasks.Select(t => serializer.Serialize(t));
			    descriptor.AddProperty("tasks", jsonTasks);
		    }

		    if (Resources.Count > 0)
		    {
			    IEnumerable<string> jsonResources = Resources.Select(r => serializer.Serialize(r));
			    descriptor.AddProperty("resources", jsonResources);
		    }

		    // scriptOpts is reused for three option strings from the engine and from this control,
		    // and each is added only when it is neither null nor empty.
		    string scriptOpts;
		    scriptOpts = scheduleEngine.GetHeaderOptions();
		    if (!string.IsNullOrEmpty(scriptOpts))
		    {
			    descriptor.AddProperty("showheader", scriptOpts);
		    }

		    scriptOpts = scheduleEngine.GetTimeOptions();
		    if (!string.IsNullOrEmpty(scriptOpts))
		    {
			    descriptor.AddProperty("showtimes", scriptOpts);
		    }

		    scriptOpts = GetDayHeaderOptions();
		    if (!string.IsNullOrEmpty(scriptOpts))
		    {
			    descriptor.AddProperty("showdayheaders", scriptOpts);
		    }


		    // Enabled is sent only when false and AutoPostBack only when true, so the other state
		    // of each flag never reaches the descriptor.
		    if (!Enabled)
		    {
			    descriptor.AddProperty("enabled", Enabled);
		    }

		    if (AutoPostBack)
		    {
			    descriptor.AddProperty("autopostback", AutoPostBack);
		    }

		    // The view is omitted for SingleMonth and the theme for Default; any other enum value
		    // is passed as is.
		    if (CurrentView != CalendarView.SingleMonth)
		    {
			    descriptor.AddProperty("view", CurrentView);
		    }

		    if (Theme != ThemeType.Default)
		    {
			    descriptor.AddProperty("theme", Theme);
		    }

			// Both flags are sent only when false, so true values never appear in the descriptor.
			if (!AllowInplaceEdit)
			{
				descriptor.AddProperty("inplaceedit", AllowInplaceEdit);
			}

	        if (!UseForms)
	        {
		        descriptor.AddProperty("useforms", UseForms);
	        }

            // The tooltip format is nested under the tooltip check, so a format set while
            // ShowToolTips is false is dropped.
            if (ShowToolTips)
            {
                descriptor.AddProperty("tooltips", ShowToolTips);
                if (!string.IsNullOrEmpty(ItemTooltipFormat))
                {
                    descriptor.AddProperty("tooltipformat", ItemTooltipFormat);
                }
            }
		    
			// ItemSettings goes through the registered ItemSettingsConverter, and a result equal
			// to the literal empty object "{}" is treated as nothing to send.
			scriptOpts = serializer.Serialize(ItemSettings);
		    if (scriptOpts != "{}")
		    {
			    descriptor.AddProperty("itemsettings", scriptOpts);
		    }

		    // The property is added when either the real group type or the real filter type is not
		    // None, but the value sent is the GroupType property; for example a filter type of
		    // Resource with no real grouping still sends GroupType.
		    if (RealGroupType != GroupType.None || RealFilterType != GroupType.None)
		    {
			    descriptor.AddProperty("grouptype", GroupType);
		    }

            // Keys.Shift is the one clone key left out; any other key, including None, is sent.
            if (ItemCloneKey != Keys.Shift)
            {
                descriptor.AddProperty("itemclonekey", ItemCloneKey);
            }

            // resourceFilterIndex is sent under the key "marqueesensetivity" and timeScaleIndex
            // under "itemscroll", each only when non-zero.
            if (resourceFilterIndex != 0)
            {
                descriptor.AddProperty("marqueesensetivity", resourceFilterIndex);
            }

            if (timeScaleIndex != 0)
            {
                descriptor.AddProperty("itemscroll", timeScaleIndex);
            }

            // itemChangeResourceKey is sent under the key "itemrotation" whenever it is any value
            // but Keys.None.
            if (itemChangeResourceKey != Keys.None)
            {
                descriptor.AddProperty("itemrotation", itemChangeResourceKey);
            }

            // Unlike the options above, both permission flags are always sent and are asked of the
            // engine again on every call.
            descriptor.AddProperty("canmodify", scheduleEngine.CanModify());

            descriptor.AddProperty("canmove", scheduleEngine.CanMove());

		    // The culture list is positional: index 0 holds the culture name, index 1 the date
		    // format JSON and index 2 the number format JSON; dtf and nbf receive those indices, 1
		    // and 2.
		    var cultureSettings = new ArrayList();
			cultureSettings.Add(Culture.TextInfo.CultureName);

			#pragma warning disable 219
			// CreateDateFormat supplies the date format object, and it passes through the same
			// serializer, so the registered converters apply to it.
			int dtf = cultureSettings.Add(serializer.Serialize(CreateDateFormat()));
			int nbf = cultureSettings.Add(serializer.Serialize(Culture.NumberFormat));
			#pragma warning restore 219

			// When Culture is non-null the property is the three-element array built above;
			// otherwise null is passed.
			descriptor.AddProperty("culture", Culture != null ? cultureSettings.ToArray() : null);

		    // Date is always sent, converted by jsFromDateTime and not by the registered
		    // DateTimeJsonConverter.
		    descriptor.AddProperty("date", jsFromDateTime(Date));
		    // LocalizationInfo is serialized to a single JSON string and sent even when it holds
		    // no entries.
		    var localizationInfo = serializer.Serialize(LocalizationInfo);

			descriptor.AddProperty("localize", localizationInfo);

		    // The control always describes itself with exactly one descriptor.
		    return new[] { descriptor };
		}
	}
}
