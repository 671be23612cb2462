/*
 * Renders a clickable web control as an outer anchor element that wraps an input, a text span or a
 * background-image span, with an optional icon image before or after it, and connects it to a
 * client-side script object through the page's ScriptManager. OnPreRender registers the scripts,
 * stylesheet, hidden state field and submit hook, and Render and RenderContents then emit the
 * markup and the script descriptor built from the current properties. On postback, LoadPostData
 * merges the JSON that the client wrote into the hidden field, and RaisePostBackEvent validates
 * and then raises Click followed by Command. Most properties are kept in ViewState and their
 * getters supply defaults, and SaveToXml/LoadFromXml persist them through XmlPersistContext with
 * BeginLoad and EndLoad raised around loading. OnPreRender must run before Render outside design
 * mode, because Render uses the ScriptManager that OnPreRender stores.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Drawing;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;
using IxvoTran.Common.WebForms;
using System.Collections.Specialized;
using IxvoTran.Licensing;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Represents a button control.
	/// </summary>
	[Designer(typeof(Design.ButtonDesigner)),
	DefaultEvent("Click"),
	SupportsEventValidation]
	public class Button : WebControl, IScriptControl, IPostBackDataHandler, IPostBackEventHandler, IStateManager, IButtonControl, IThemable
	{
		/// <summary>
		/// Key objects for the control's Events list. Command and Click store and look up their
		/// handlers under these instances, so each key must stay unique and static.
		/// </summary>
		private static readonly object EventCommand = new object();
		private static readonly object EventClick = new object();
	
		/// <summary>
		/// The default text is stored before view state tracking begins, so it is not saved as a
		/// change in view state.
		/// </summary>
		public Button()
		{
			this.Text = "Button";
		}

        /// <summary>
        /// Backing delegate for BeginLoad. It is updated without locks through the compare-exchange
        /// loops in the accessors.
        /// </summary>
        private EventHandler beginLoad;

        [
        Category("Misc"),
        Description("Raised when the component starts loading data from a file or memory stream.")
        ]
        public event EventHandler BeginLoad
        {
            add
            {
                // This reads the current delegate once, combines the new handler into it, and
                // publishes the result only if the field still holds that same delegate.
                EventHandler eventHandler = this.beginLoad;
                EventHandler previous;
                do
                {
                    previous = eventHandler;
                    EventHandler combined = (EventHandler)System.Delegate.Combine(previous, value);
                    // If another thread replaced the field in the meantime, CompareExchange
                    // returns the newer delegate, which differs from previous. The loop then
                    // retries against that value, so no concurrent subscription is lost.
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.beginLoad, combined, previous);
                }
                while (eventHandler != previous);
            }
            remove
            {
                EventHandler eventHandler = this.beginLoad;
                EventHandler previous;
                do
                {
                    previous = eventHandler;
                    // Delegate.Remove returns null when the last handler is removed, which leaves
                    // the field empty again.
                    EventHandler remaining = (EventHandler)System.Delegate.Remove(previous, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.beginLoad, remaining, previous);
                }
                while (eventHandler != previous);
            }
        }

        /// <summary>
        /// LoadFromXml raises this before any property is read from the document.
        /// </summary>
        protected virtual void OnBeginLoad(EventArgs e)
        {
            if (this.beginLoad != null)
            {
                this.beginLoad(this, e);
            }
        }

        /// <summary>
        /// Backing delegate for EndLoad, updated by the same lock-free pattern as beginLoad.
        /// </summary>
        private EventHandler endLoad;

        [
        Category("Misc"),
        Description("Raised when the component ends loading data from a file or memory stream.")
        ]
        public event EventHandler EndLoad
        {
            add
            {
                EventHandler eventHandler = this.endLoad;
                EventHandler previous;
                do
                {
                    previous = eventHandler;
                    EventHandler combined = (EventHandler)System.Delegate.Combine(previous, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.endLoad, combined, previous);
                }
                while (eventHandler != previous);
            }
            remove
            {
                EventHandler eventHandler = this.endLoad;
                EventHandler previous;
                do
                {
                    previous = eventHandler;
                    EventHandler remaining = (EventHandler)System.Delegate.Remove(previous, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.endLoad, remaining, previous);
                }
                while (eventHandler != previous);
            }
        }

        /// <summary>
        /// LoadFromXml raises this from its finally block, so it also fires when loading throws.
        /// </summary>
        protected virtual void OnEndLoad(EventArgs e)
        {
            if (this.endLoad != null)
            {
                this.endLoad(this, e);
            }
        }

		/// <summary>
		/// The ScriptManager found in OnPreRender. Render needs it to register descriptors, so it
		/// stays null if OnPreRender has not run.
		/// </summary>
		System.Web.UI.ScriptManager sm;

		protected override void OnPreRender(EventArgs e)
		{
			// Adds the library's shared client scripts to the page through ClientManager before
			// the ScriptManager lookup.
			bool temp = new ClientManager().AddScriptsToPage(this.Page);
			sm = System.Web.UI.ScriptManager.GetCurrent(this.Page as System.Web.UI.Page);

			// A page without a ScriptManager fails here, because the control's client object is
			// created only through ScriptManager registration.
			if (sm == null)
				throw new HttpException("An instance of System.Web.UI.ScriptManager is required on the page.");
			sm.RegisterScriptControl(this);

			AddCssResource();

			base.OnPreRender(e);

			// The hidden field starts empty. Client script writes the control's JSON state into
			// it, and LoadPostData reads it back under the same HiddenFieldName.
			Page.ClientScript.RegisterHiddenField(HiddenFieldName, "");
			// This makes the page call LoadPostData on every postback, even though no form field
			// is named after the control's UniqueID.
			Page.RegisterRequiresPostBack(this);
			// The ClientID is used as a global script variable name. The typeof guard skips the
			// OnSubmit call when that client object does not exist, so the form can still submit.
			string script = "if(typeof " + this.ClientID + " != 'undefined') " + this.ClientID + ".OnSubmit();";
			// The registration key combines this type with the ClientID plus a suffix, so each
			// button adds one submit statement and two buttons do not overwrite each other.
			Page.ClientScript.RegisterOnSubmitStatement(this.GetType(), this.ClientID + "_onsumbit", script);
		}

        /// <summary>
        /// Adds a link to the embedded Button.css in the server-side page head, at most once per
        /// resource URL. Nothing is added when the page has no head with runat="server".
        /// </summary>
        private void AddCssResource()
        {
            const string CSSPATH = "Button.css";
            string cssUrl = Page.ClientScript.GetWebResourceUrl(GetType(), "IxvoTran.UI.WebForms.Resources."+CSSPATH);
            HtmlLink cssLink = new HtmlLink();
            // Comparing Href against the existing links keeps a second button on the same page
            // from adding a duplicate stylesheet link.
            if (Page.Header != null && Page.Header.Controls.OfType<HtmlLink>().Where(h => h.Href == cssUrl).ToList().Count == 0)
            {
                cssLink.Href = cssUrl;
                cssLink.Attributes.Add("rel", "stylesheet");
                cssLink.Attributes.Add("type", "text/css");
                if (Page.Header != null)
                {
                    Page.Header.Controls.Add(cssLink);
                }
            }

        }

        /// <summary>
        /// Builds the postback options used for event validation. ClientSubmit becomes true only
        /// when UseSubmitBehavior is false. Validation is requested only when CausesValidation is
        /// set and the group actually has validators, so for example group "g" with zero validators
        /// gets no PerformValidation.
        /// </summary>
        protected virtual PostBackOptions GetPostBackOptions()
        {
            PostBackOptions options = new PostBackOptions(this, string.Empty);
            options.ClientSubmit = false;
            if (this.Page != null)
            {
                bool clientSubmit = !this.UseSubmitBehavior;
                if (this.CausesValidation &&
                    (this.Page.GetValidators(this.ValidationGroup).Count > 0))
                {
                    options.PerformValidation = true;
                    options.ValidationGroup = this.ValidationGroup;
                }
                if (!string.IsNullOrEmpty(this.PostBackUrl))
                {
                    // A PostBackUrl such as "~/Next.aspx" is first resolved relative to the client
                    // and then path-encoded before it becomes the form action.
                    options.ActionUrl = HttpUtility.UrlPathEncode(
                        this.ResolveClientUrl(this.PostBackUrl));
                }
                options.ClientSubmit = clientSubmit;
            }
            return options;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (this.Page != null)
            {
                // The returned reference is not written out. Calling this overload with true still
                // registers these options for event validation.
                string postBackReference = this.Page.ClientScript.GetPostBackEventReference(this.GetPostBackOptions(), true);
                this.Page.ClientScript.RegisterForEventValidation(this.GetPostBackOptions());
                // Registers the UniqueID alone and with the argument "_onclick", so postbacks
                // raised with either value pass event validation.
                this.Page.ClientScript.RegisterForEventValidation(this.UniqueID, "_onclick");
                this.Page.ClientScript.RegisterForEventValidation(this.UniqueID);
            }

            Style st = new Style();
            st.Font.MergeWith(this.Font);
           
            // In design mode sm is not used and the pointer cursor is skipped.
            if (!this.DesignMode)
            {
                sm.RegisterScriptDescriptors(this);
                // Attributes queued before base.Render land on the outer tag, which TagKey makes
                // an anchor.
                writer.AddStyleAttribute("cursor", "pointer");
            }

            // For every display type except ImageButton, a set ImageUrl is drawn as a separate img
            // icon. ImageButton instead uses the image as the background of its span.
            bool isIcon = this.DisplayType != ButtonDisplayType.ImageButton &&
                 !string.IsNullOrEmpty(this.ImageUrl);
            // With Theme Standard, DisplayType LinkButton and an ImageUrl, this gives "e-Standard
            // e-linkbutton e-is-icon". Without an image the third slot is empty and leaves a
            // trailing space.
            string cssClass = string.Format("e-{0} e-{1} {2}", Theme.ToString(),
                DisplayType.ToString().ToLower(), isIcon ? "e-is-icon" : "");

            writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);

            if (this.Width != Unit.Empty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());

            // Line-height equals Height (22px by default), so a single line of text takes the full
            // height of the control.
            writer.AddStyleAttribute("line-height", Height.ToString());


            // Only LinkButton gives the outer anchor an explicit height. The other types size
            // their inner element in RenderContents instead.
            if (DisplayType == ButtonDisplayType.LinkButton)
            {
                writer.AddStyleAttribute("height", Height.ToString());
            }

            if (DisplayType == ButtonDisplayType.LinkButton)
            {
                // An href of "#" turns the outer anchor into a link, which only the LinkButton
                // display type gets.
                writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
            }

            // base.Render writes the begin tag with the queued attributes, calls RenderContents
            // and then writes the end tag.
            base.Render(writer);
        }

        /// <summary>
        /// Writes the inner markup: an optional leading icon, then the element chosen by
        /// DisplayType, then an optional trailing icon. Attributes queued on the writer apply to
        /// the next RenderBeginTag, so each block queues its own attributes just before its tag.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            // OnPreRender and AddCssResource do not run on the design surface, so there the
            // stylesheet is written inline into the content.
            if (DesignMode && Page != null)
            {
                string cssUrl = Page.ClientScript.GetWebResourceUrl(GetType(), "IxvoTran.UI.WebForms.Resources.Button.css");
                writer.Write(@"<link rel='stylesheet' href='" + cssUrl + @"' />");
            }

            bool isIcon = this.DisplayType != ButtonDisplayType.ImageButton &&
                !string.IsNullOrEmpty(this.ImageUrl);

            // Left and Top icons come before the content. For Top, a line break follows so the
            // icon sits above the text.
            if (isIcon && (IconPosition == TabAlignment.Left || IconPosition == TabAlignment.Top))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "e-icon e-icon-image");
                writer.AddStyleAttribute("padding-right", "4px");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString());
                writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(this.ImageUrl));
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();

                if (IconPosition == TabAlignment.Top)
                {
                    writer.Write("<br />");
                }
            }

            // The control's font settings are copied into a fresh Style and applied to the inner
            // element rather than to the outer anchor.
            Style stButton = new Style();
            stButton.Font.MergeWith(this.Font);

            // Colors go on the inner element, which is the next tag to open, and only when they
            // have been set.
            if (!this.BackColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(this.BackColor));

            if (!this.ForeColor.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(ForeColor));
                       

            stButton.AddAttributesToRender(writer);

            // Non-link types size the inner element and mark it "e-content". For LinkButton the
            // outer anchor already carries the height.
            if (DisplayType != ButtonDisplayType.LinkButton)
            {
                if (this.Width != Unit.Empty)
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "e-content");
            }
            switch (DisplayType)
            {
                case ButtonDisplayType.Button:
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
                    // The input is a submit button only when UseSubmitBehavior is true and no
                    // PostBackUrl is set. For example, PostBackUrl "~/x.aspx" yields type
                    // "button".
                    if (UseSubmitBehavior && PostBackUrl == string.Empty)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Type, "submit");
                    }
                    else
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Type, "button");
                    }
                    writer.RenderBeginTag(HtmlTextWriterTag.Input);
                    writer.RenderEndTag();
                    break;
                case ButtonDisplayType.ImageButton:
                    // ImageButton shows ImageUrl as a CSS background behind the encoded text, with
                    // role "presentation" on the span.
                    writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, ResolveClientUrl(this.ImageUrl));
                    writer.AddStyleAttribute("height", Height.ToString());
                    writer.AddAttribute("role", "presentation");
                    writer.RenderBeginTag(HtmlTextWriterTag.Span);
                    // The text is HTML-encoded here. The Button case passes Text through the value
                    // attribute instead.
                    writer.WriteEncodedText(Text);
                    writer.RenderEndTag();
                    break;
                default:
                    writer.RenderBeginTag(HtmlTextWriterTag.Span);
                    writer.WriteEncodedText(Text);
                    writer.RenderEndTag();
                    break;
            }

            // Right and Bottom icons come after the content. For Bottom, the line break is written
            // before the icon so it sits below the text.
            if (isIcon && (IconPosition == TabAlignment.Right || IconPosition == TabAlignment.Bottom))
            {
                if (IconPosition == TabAlignment.Bottom)
                {
                    writer.Write("<br />");
                }
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "e-icon e-icon-image");
                writer.AddStyleAttribute("padding-right", "4px");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString());
                writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(this.ImageUrl));
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }            
        }

		/// <summary>
		/// Indicates whether a valid license is present
		/// </summary>
		internal bool IsLicensed
		{
			// Reads the ReleaseDateAttribute from the executing assembly and passes its date and
			// the key list to LicenseManager.CheckLicense. It returns true only for
			// KeyValidity.Valid. Indexing attributes[0] throws if the assembly lacks the
			// attribute.
			get
			{
                Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                object[] attributes = assembly.GetCustomAttributes(typeof(ReleaseDateAttribute), false);
                ReleaseDateAttribute releaseDate = (ReleaseDateAttribute)attributes[0];

                string[] publicKeys = new string[2];
                publicKeys[0] = "<RSAKeyValue><Modulus>xv79bcLqsBsDI0vVaIObgKxROk2xRSRZnBwtSHYG62kyl7lC79scm4f17F2RW1petECcOp8iB/mVB3gKiDdhTTEC7Ezpf+fI2qd5xg3nXHRm4uvQJJlB5VDn7hMYejzBurj/GCircOJBHR763ibDi1BV+Q93dlSHP6jkIcrU3Ks=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
                publicKeys[1] = "<RSAKeyValue><Modulus>xv79bcLqsBsDI0vVaIObgKxROk2xRSRZnBwtSHYG62kyl7lC79scm4f17F2RW1petECcOp8iB/mVB3gKiDdhTTEC7Ezpf+fI2qd5xg3nXHRm4uvQJJlB5VDn7hMYejzBurj/GCircOJBHR763ibDi1BV+Q93dlSHP6jkIcrU3Ks=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

                bool temp = IxvoTran.Licensing.LicenseManager.CheckLicense(releaseDate.ToDateTime(), publicKeys) == KeyValidity.Valid;
				return temp; 
			}
		}

		/// <summary>
		/// Name of the hidden field that holds the client state
		/// </summary>
		internal string HiddenFieldName
		{
			get
			{ 
				// For a ClientID of "Button1" this gives "__state__Button1__". OnPreRender
				// registers the field and LoadPostData reads it under this name.
				return "__state__" + this.ClientID + "__"; 
			}
		}

		#region IScriptControl Members

		/// <summary>
		/// Describes the client object to ScriptManager: the client type name, the element id
		/// (ClientID) and the property values the script reads. The event handlers are added only
		/// when their script names are set.
		/// </summary>
		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
		{
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.UI.Ajax.Button", this.ClientID);
			JavaScriptSerializer js = new JavaScriptSerializer();
			if (!string.IsNullOrEmpty(ClickScript))
				descriptor.AddEvent("onclick", ClickScript);
			if (!string.IsNullOrEmpty(ControlLoadedScript))
				descriptor.AddEvent("controlLoaded", ControlLoadedScript);

			descriptor.AddProperty("uniqueId", UniqueID);
			descriptor.AddProperty("Enabled", Enabled);
			descriptor.AddProperty("Text", Text);
			descriptor.AddProperty("DisplayType", DisplayType);
			// Image URLs and PostBackUrl are resolved for the client here, so app-relative paths
			// such as "~/img/a.png" reach the script in a usable form.
			descriptor.AddProperty("ImageUrl", ResolveClientUrl(ImageUrl));
			descriptor.AddProperty("ActiveImageUrl", ResolveClientUrl(ActiveImageUrl));
			descriptor.AddProperty("CausesValidation", CausesValidation);
			descriptor.AddProperty("ValidationGroup", ValidationGroup);
			descriptor.AddProperty("postBackUrl", ResolveClientUrl(PostBackUrl));
			descriptor.AddProperty("UseSubmitBehavior", UseSubmitBehavior);

			// A postback reference, with UniqueID as its argument, is produced only when
			// CommandName is set. Otherwise the client receives an empty script.
			string script = string.IsNullOrEmpty(CommandName) ? string.Empty :
				this.Page.ClientScript.GetPostBackEventReference(this, UniqueID);

			// When validation applies to a named group, the postback script is cleared. For
			// example, CommandName "Save" with group "g" sends an empty postback value.
			if(CausesValidation && ValidationGroup != "")
				script = string.Empty;

			descriptor.AddProperty("postback", script);

			return new ScriptDescriptor[] { descriptor };
		}

		/// <summary>
		/// ScriptManager emits these embedded resources from this assembly in list order, with
		/// Button.js last.
		/// </summary>
		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
		{
			return new List<ScriptReference> {
				new ScriptReference("IxvoTran.UI.WebForms.Resources.Common.js",  GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.Resources.IxvoTran.js", GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.Resources.Tracker.js",  GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.Resources.Buttons.js",  GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.Resources.ButtonSet.js",  GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.Resources.ToggleButton.js",  GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.UI.WebForms.Resources.Button.js",  GetType().Assembly.FullName)
			};
		}
		#endregion

		#region IPostbackDataHandler

		/// <summary>
		/// Restores the control state from the posted hidden field.
		/// </summary>
		/// <returns></returns>
		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection values)
		{
			// The state is looked up by HiddenFieldName, not by postDataKey, because the client
			// writes into the hidden field registered in OnPreRender.
			string json = values[HiddenFieldName];

			if (!string.IsNullOrEmpty(json))
			{
				JavaScriptSerializer js = new JavaScriptSerializer();
				Dictionary<string, object> postedState = js.Deserialize<Dictionary<string, object>>(json);

				// The merge rules differ by property. The client can only switch Enabled off (AND)
				// and CausesValidation on (OR), while Text and ValidationGroup are replaced
				// outright. For example, a server value of false with a posted true stays false. A
				// missing key throws KeyNotFoundException.
				this.Enabled = this.Enabled && (bool)postedState["Enabled"];
				this.Text = postedState["Text"].ToString();
				this.CausesValidation = this.CausesValidation || (bool)postedState["CausesValidation"];
				this.ValidationGroup = postedState["ValidationGroup"].ToString();
			
			}
			// Returning false means RaisePostDataChangedEvent is never requested for this control.
			return false;
		}

		/// <summary>
		/// Signals the control that posted data has been changed between posts.
		/// </summary>
		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
		}
		#endregion

		#region IPostbackEventHandler Members

		/// <summary>
		/// When implemented by a class, enables a server control to process an event raised
		/// when a form is posted to the server.
		/// </summary>
		/// <param name="eventArgument"></param>
		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			// Without submit behavior the postback comes from script, so it is checked against the
			// registrations made in Render. ValidateEvent throws for an unregistered postback.
			if (!UseSubmitBehavior)
			{
				if (this.Page != null)
				{
					this.Page.ClientScript.ValidateEvent(this.UniqueID, "");
				}
			}

			// Validation runs before the handlers, so they can read Page.IsValid. Click and
			// Command are raised whether or not validation passed.
			if (CausesValidation)
			{
				Page.Validate(ValidationGroup);
			}

			// Click is always raised before Command, and both are raised for every postback event.
			OnClick(new EventArgs());
			OnCommand(new CommandEventArgs(CommandName, CommandArgument));
		}
		#endregion


        [
        Category("Action"),
        Description("Fired when the control is clicked.")
        ]
        public event CommandEventHandler Command
        {
            // Handlers live in the control's Events list under the static key, rather than in a
            // field.
            add { Events.AddHandler(EventCommand, value); }
            remove { Events.RemoveHandler(EventCommand, value); }
        }

        [
        Category("Action"),
        Description("Fired when the control is clicked.")
        ]
        public new event EventHandler Click
        {
            add { Events.AddHandler(EventClick, value); }
            remove { Events.RemoveHandler(EventClick, value); }
        }

        /// <summary>
        /// Looks up the Click handlers under EventClick and invokes them if any are registered.
        /// </summary>
        protected virtual void OnClick(EventArgs e)
        {
            EventHandler handler = (EventHandler)Events[EventClick];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Invokes the Command handlers, then bubbles the same CommandEventArgs to parent controls,
        /// so containers that handle bubbled commands also receive it.
        /// </summary>
        protected virtual void OnCommand(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)Events[EventCommand];
            if (handler != null)
                handler(this, e);

            RaiseBubbleEvent(this, e);
        }

        /// <summary>
        /// Gets or sets the width of the control.
        /// </summary>
        [
        Category("Appearance"),
        Description("The width of the control."),
        DefaultValue(typeof(Unit), "")
        ]

        public override Unit Width
        {
            // Stored under its own ViewState key. Unset means Unit.Empty, which Render and
            // RenderContents treat as writing no width at all.
            get
            {
                if (ViewState["width"] == null)
                    return Unit.Empty;
                return (Unit)ViewState["width"];
            }
            set
            {
                ViewState["width"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the control.
        /// </summary>
        [
        Category("Appearance"),
        Description("The height of the control."),
        DefaultValue(typeof(Unit), "22px")
        ]

        public override Unit Height
        {
            // Unset means 22px. This default is mirrored by SaveProperties and LoadProperties,
            // which skip or fall back to Unit.Pixel(22).
            get
            {
                if (ViewState["height"] == null)
                    return new Unit(22, UnitType.Pixel);
                return (Unit)ViewState["height"];
            }
            set
            {
                ViewState["height"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the display type for the button
        /// </summary>
        [
        Category("Appearance"),
        Description("The display type of the control."),
        DefaultValue(ButtonDisplayType.Button)
        ]
        public ButtonDisplayType DisplayType
        {
            // Unset means Button. The value selects the inner element in RenderContents and the
            // class name in Render.
            get
            {
                if (ViewState["displayType"] == null)
                    return ButtonDisplayType.Button;
                return (ButtonDisplayType)ViewState["displayType"];
            }
            set { this.ViewState["displayType"] = value; }
        }

        #region IButtonControl Members

        /// <summary>
        /// Gets or sets the URL to post to when the button is clicked.
        /// </summary>
        [
        Category("Behavior"),
        Description("The URL to post to when the button is clicked."),
        DefaultValue(""),
        Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
        UrlProperty
        ]
        public string PostBackUrl
        {
            // Unset means empty. A non-empty value switches the input type to "button" and sets
            // the postback options' ActionUrl.
            get
            {
                if (ViewState["postBackUrl"] == null)
                    return string.Empty;
                return (string)ViewState["postBackUrl"];
            }
            set
            {
                ViewState["postBackUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the command name associated with the control.
        /// </summary>
        [
        Category("Behavior"),
        Description("The command name associated with the control."),
        DefaultValue("")
        ]
        public string CommandName
        {
            // A non-empty CommandName is what makes GetScriptDescriptors emit a postback script.
            get
            {
                if (ViewState["commandName"] == null)
                    return string.Empty;
                return (string)ViewState["commandName"];
            }
            set
            {
                ViewState["commandName"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the command argument associated with the control.
        /// </summary>
        [
        Category("Behavior"),
        Description("The URL to post to when the button is clicked."),
        DefaultValue("")
        ]
        public string CommandArgument
        {
            // Passed along with CommandName in the CommandEventArgs raised by RaisePostBackEvent.
            get
            {
                if (ViewState["commandArgument"] == null)
                    return string.Empty;
                return (string)ViewState["commandArgument"];
            }
            set
            {
                ViewState["commandArgument"] = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether validation is performed when the control is clicked.
        /// </summary>
        [
        Category("Behavior"),
        Description("A value indicating whether validation is performed when the control is clicked."),
        DefaultValue(true)
        ]
        public bool CausesValidation
        {
            // Unset means true. Postback data can turn this on but never off.
            get
            {
                if (ViewState["causesValidation"] == null)
                    return true;
                return (bool)ViewState["causesValidation"];
            }
            set
            {
                ViewState["causesValidation"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the group of controls for which the control causes validation.
        /// </summary>
        [
        Category("Behavior"),
        Description("The group of controls for which the control causes validation."),
        DefaultValue("")
        ]
        public string ValidationGroup
        {
            // Unset means empty. It is replaced outright by the posted client state in
            // LoadPostData.
            get
            {
                if (ViewState["validationGroup"] == null)
                    return string.Empty;
                return (string)ViewState["validationGroup"];
            }
            set
            {
                ViewState["validationGroup"] = value;
            }
        }
        #endregion


        /// <summary>
        /// Gets or sets the URL of the image to be displayed by the control.
        /// </summary>
        [
        Category("Appearance"),
        Description("The URL of the image to be displayed by the control."),
        DefaultValue(""),
        Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
        UrlProperty
        ]
        public string ImageUrl
        {
            // A non-empty value either adds an icon image or, for ImageButton, becomes the span's
            // background.
            get
            {
                if (ViewState["imageUrl"] == null)
                    return string.Empty;
                return (string)ViewState["imageUrl"];
            }
            set
            {
                this.ViewState["imageUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the URL of the image to be displayed by the control
        /// when it is hovered.
        /// </summary>
        [
        Category("Appearance"),
        Description("The URL of the image to be displayed by the control when it is hovered."),
        DefaultValue(""),
        Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
        UrlProperty
        ]
        public string ActiveImageUrl
        {
            // Only sent to the client script, resolved through ResolveClientUrl. Rendering does
            // not use it.
            get
            {
                if (ViewState["activeImageUrl"] == null)
                    return string.Empty;
                return (string)ViewState["activeImageUrl"];
            }
            set
            {
                ViewState["activeImageUrl"] = value;
            }
        }

        [
        Category("Appearance"),
        Description("The alignment of the icon."),
        DefaultValue(TabAlignment.Left)
        ]
        public TabAlignment IconPosition
        {
            // Unset means Left. Only Left/Top and Right/Bottom are handled in RenderContents, so
            // any other value renders no icon.
            get
            {
                if (ViewState["iconPosition"] == null)
                    return TabAlignment.Left;
                return (TabAlignment)ViewState["iconPosition"];
            }
            set
            {
                this.ViewState["iconPosition"] = value;
            }
        }

        [
       Category("Behavior"),
       Description("Indicating whether the control renders as a submit button."),
       DefaultValue(true)
       ]
        public bool UseSubmitBehavior
        {
            // Unset means true. It chooses the input type in RenderContents and whether
            // RaisePostBackEvent performs its own event validation.
            get
            {
                if (ViewState["useSubmitBehavior"] == null)
                    return true;
                return (bool)ViewState["useSubmitBehavior"];
            }
            set
            {
                ViewState["useSubmitBehavior"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the text of the control.
        /// </summary>
        [
        Category("Appearance"),
        Description("The text of the control."),
        DefaultValue("Button")
        ]
        public string Text
        {
            // Unset means "Button", which matches the constructor and the default that
            // SaveProperties compares against.
            get
            {
                if (ViewState["Text"] == null)
                    return "Button";
                return (string)ViewState["Text"];
            }
            set
            {
                ViewState["Text"] = value;
            }
        }

        /// <summary>
        /// Save/load control methods
        /// </summary>
        /// <param name="document">XML document</param>
        /// <param name="includeUnalteredProperties">Include or not properties not set by user</param>
        public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
        {
            // Appends a "Button" element under the existing document element if there is one, or
            // makes it the root otherwise. Its "format" attribute tells LoadFromXml which format
            // to read.
            int format = XmlPersistContext.LatestFormat;
            XmlElement root = document.CreateElement("Button");

            root.SetAttribute("format", format.ToString());
            if (document.DocumentElement != null)
            {
                XmlNode appended = document.DocumentElement.AppendChild(root);
            }
            else
            {
                document.AppendChild(root);
            }
            XmlPersistContext ctx = new XmlPersistContext(this, document, format);
            ctx.IncludeUnalteredProperties = includeUnalteredProperties;
            // All values go into a "Properties" child, which LoadProperties looks up by the same
            // name.
            SaveProperties("Properties", root, ctx);



        }

        internal void SaveProperties(string elementName, XmlElement parent, XmlPersistContext ctx)
        {
            XmlElement el = ctx.AddChildElement(elementName, parent, "");
            // When full is false, only values that differ from their defaults are written. For
            // example, Text "Save" with everything else default writes just Text and
            // UseSubmitBehavior.
            bool full = ctx.IncludeUnalteredProperties;

            if (full || Theme != ThemeType.Standard)
                ctx.WriteEnum(Theme, "Theme", el);
            if (full || Width != System.Web.UI.WebControls.Unit.Empty)
                ctx.WriteUnit(Width, "Width", el);
            if (full || Height != System.Web.UI.WebControls.Unit.Pixel(22))
                ctx.WriteUnit(Height, "Height", el);
            if (full || !string.IsNullOrEmpty(CssClass))
                ctx.WriteString(CssClass, "CssClass", el);
            if (full || !string.IsNullOrEmpty(ActiveImageUrl))
                ctx.WriteString(ActiveImageUrl, "ActiveImageUrl", el);
            if (full || !string.IsNullOrEmpty(ImageUrl))
                ctx.WriteString(ImageUrl, "ImageUrl", el);
            if (full || !string.IsNullOrEmpty(PostBackUrl))
                ctx.WriteString(PostBackUrl, "PostBackUrl", el);
            if (full || Text != "Button")
                ctx.WriteString(Text, "Text", el);
            if (full || !string.IsNullOrEmpty(ValidationGroup))
                ctx.WriteString(ValidationGroup, "ValidationGroup", el);
            if (full || !string.IsNullOrEmpty(CommandName))
                ctx.WriteString(CommandName, "CommandName", el);
            if (full || !string.IsNullOrEmpty(CommandArgument))
                ctx.WriteString(CommandArgument, "CommandArgument", el);
            if (full || !CausesValidation)
                ctx.WriteBool(CausesValidation, "CausesValidation", el);
            // UseSubmitBehavior is written unconditionally. On load, an absent value falls back to
            // false.
            ctx.WriteBool(UseSubmitBehavior, "UseSubmitBehavior", el);
            if (full || IconPosition != TabAlignment.Left)
                ctx.WriteEnum(IconPosition, "IconPosition", el);
            if (full || DisplayType != ButtonDisplayType.Button)
                ctx.WriteEnum(DisplayType, "DisplayType", el);
        }

        /// <summary>
        /// Save/load control methods
        /// </summary>
        /// <param name="fileName">XML filename</param>
        /// <param name="includeUnalteredProperties">Include or not properties not set by user</param>
        public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
        {
            // Builds a new document, so the Button element becomes its root, then writes it to the
            // file.
            XmlDocument document = new XmlDocument();
            this.SaveToXml(document, includeUnalteredProperties);
            document.Save(fileName);
        }

        /// <summary>
        /// Loads the control from an XML file.
        /// </summary>
        /// <param name="fileName">XML filename</param>
        /// <param name="loadProperties">Load properties</param>
        public void LoadFromXml(string fileName, bool loadProperties = true)
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while the file loads.
            document.XmlResolver = null;
            document.Load(fileName);
            this.LoadFromXml(document, loadProperties);
        }

        /// <summary>
        /// Accepts either placement that SaveToXml produces: a "Button" root, or a "Button" child
        /// of the root. If neither exists, el is null and reading the format attribute throws.
        /// </summary>
        public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
        {
            XmlElement el;
            if (document.DocumentElement.Name == "Button")
            {
                el = document["Button"];
            }
            else
            {
                el = document.DocumentElement["Button"];
            }
            // The stored format number is passed to the context so it can read documents saved in
            // that format.
            int format = App.About.ValueConverter.ParseInt32(el.GetAttribute("format"));
            XmlPersistContext ctx = new XmlPersistContext(this, document, format);
            // BeginLoad is raised inside the try, so EndLoad fires from finally even when a
            // BeginLoad handler or the property load throws.
            try
            {
                this.OnBeginLoad(EventArgs.Empty);

                if (loadProperties)
                    this.LoadProperties("Properties", el, ctx);
            }
            catch (System.Exception e) 
            {
                throw e;
            } 
            finally
            {
                this.OnEndLoad(EventArgs.Empty);
            }



        }

        /// <summary>
        /// Every listed property is assigned, and absent ones get their default. Loading therefore
        /// resets properties that the document omits rather than leaving them unchanged.
        /// </summary>
        internal void LoadProperties(string elementName, XmlElement parent, XmlPersistContext ctx)
        {
            XmlElement el = parent.SelectSingleNode(elementName) as XmlElement;
            // A missing child is reported as FileLoadException, regardless of whether the document
            // came from a file.
            if (el == null) throw new System.IO.FileLoadException("Structure node is missing.");

            Theme = (ThemeType)ctx.ReadEnum("Theme", el, ThemeType.Standard);
            Width = ctx.ReadUnit("Width", el, System.Web.UI.WebControls.Unit.Empty);
            Height = ctx.ReadUnit("Height", el, System.Web.UI.WebControls.Unit.Pixel(22));
            CssClass = ctx.ReadString("CssClass", el, "");
            ActiveImageUrl = ctx.ReadString("ActiveImageUrl", el, "");
            ImageUrl = ctx.ReadString("ImageUrl", el, "");
            PostBackUrl = ctx.ReadString("PostBackUrl", el, "");
            Text = ctx.ReadString("Text", el, "Button");
            ValidationGroup = ctx.ReadString("ValidationGroup", el, "");
            CommandName = ctx.ReadString("CommandName", el, "");
            CommandArgument = ctx.ReadString("CommandArgument", el, "");
            CausesValidation = ctx.ReadBool("CausesValidation", el, true);
            UseSubmitBehavior = ctx.ReadBool("UseSubmitBehavior", el, false);
            IconPosition = (TabAlignment)ctx.ReadEnum("IconPosition", el, TabAlignment.Left);
            DisplayType = (ButtonDisplayType)ctx.ReadEnum("DisplayType", el, ButtonDisplayType.Button);
        }

        #region IStateManager Members

        /// <summary>
        /// The IStateManager members all delegate to the control's ViewState bag.
        /// </summary>
        bool IStateManager.IsTrackingViewState
        {
            get { return ((IStateManager)ViewState).IsTrackingViewState; }
        }

        void IStateManager.LoadViewState(object savedState)
        {
            // A null saved state is ignored, leaving the current values in place.
            if (savedState != null)
                ((IStateManager)ViewState).LoadViewState(savedState);
        }

        object IStateManager.SaveViewState()
        {
            return ((IStateManager)ViewState).SaveViewState();
        }

        void IStateManager.TrackViewState()
        {
            ((IStateManager)ViewState).TrackViewState();
        }
        #endregion


        /// <summary>
        /// Not kept in ViewState, so each new control instance starts with false until Theme is
        /// assigned.
        /// </summary>
        bool themed = false;

        /// <summary>
        /// Gets or sets the theme applied to the control.
        /// </summary>
        [
        Category("Appearance"),
        Description("The theme applied to the control."),
        DefaultValue(ThemeType.Standard)
        ]
        public ThemeType Theme
        {
            get
            {
                if (ViewState["theme"] == null)
                    return ThemeType.Standard;
                return (ThemeType)ViewState["theme"];
            }
            // Assigning Inherit stores Standard and clears themed, so afterwards Theme reads
            // Standard while IsThemed is false. Any other value is stored as given and sets
            // themed.
            set
            {
                if (value == ThemeType.Inherit)
                {
                    ViewState["theme"] = ThemeType.Standard;
                    themed = false;
                }
                else
                {
                    ViewState["theme"] = value;
                    themed = true;
                }
            }
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public bool IsThemed
        {
            get
            {
                return themed;
            }
        }

        string licenseKey = "";

        /// <summary>
        /// Gets or sets the license key of the control.
        /// </summary>
        [
        Description("The license key of the control."),
        DefaultValue("")
        ]
        public string LicenseKey
        {
            get { return licenseKey; }
            set
            {
                // Assigning the same key again returns early, so AddLicense is called once per
                // distinct value on this instance. The key is a plain field, not view state.
                if (licenseKey == value)
                    return;

                licenseKey = value;
                IxvoTran.Licensing.LicenseManager.AddLicense(value);
            }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                // The outer element is an anchor for every display type. The attributes queued in
                // Render are applied to it.
                return HtmlTextWriterTag.A;
            }
        }

        public ClientScriptMode ClientScriptMode
        {
            get
            {
                // ClientManager is used here as a type, so this setting is shared by every control
                // that reads it and is not tracked per button.
                return ClientManager.ClientScriptMode;
            }
            set
            {
                ClientManager.ClientScriptMode = value;
            }
        }

        /// <summary>
        /// A plain field, not in ViewState, so it must be set on each request. It is sent as the
        /// client onclick handler name only when non-empty.
        /// </summary>
        string clickScript = "";
        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked
        /// when the button is clicked.
        /// </summary>
        [Category("Client events"),
        DefaultValue(""),
        Description("The name of a JavaScript function that should be invoked when the button is clicked.")
        ]
        public string ClickScript
        {
            get { return clickScript; }
            set
            {
                clickScript = value;
            }
        }

        /// <summary>
        /// Like clickScript, it is held only for the current request and is added as the
        /// controlLoaded handler only when non-empty.
        /// </summary>
        string controlLoadedScript = "";
        /// <summary>
        /// Gets or sets the name of a JavaScript function that should be invoked
        /// when the control is loaded.
        /// </summary>
        [
        Category("Client events"),
        DefaultValue(""),
        Description("The name of a JavaScript function that is invoked when the control is loaded.")
        ]
        public string ControlLoadedScript
        {
            get { return controlLoadedScript; }
            set
            {
                controlLoadedScript = value;
            }
        }
	}
}
