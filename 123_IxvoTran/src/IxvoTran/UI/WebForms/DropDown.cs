/*
 * Implements a templated, data-bound Ajax drop-down list for ASP.NET Web Forms. Items live in a
 * DropDownItemCollection, which is filled from markup, by data binding or from XML.
 * CreateChildControls then makes each item a child control, so that rendering and the client
 * script descriptor can both use it. OnPreRender must run before Render: it stores the
 * ScriptManager that Render uses, registers a hidden field and a submit script that copies client
 * state into that field. On postback, LoadPostData reads that JSON back into the flags and
 * SelectedIndex. Most properties live in ViewState with getter defaults, and the XML save and load
 * code repeats the same defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Collections.Specialized;
using System.Reflection;
using IxvoTran.Common.WebForms;
using System.ComponentModel;
using System.Web;
using System.Xml;
using System.IO;
using IxvoTran.Licensing;
using IxvoTran.UI.WebForms.Design;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Xml.Serialization;
using App.About;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Represents a data bound drop down selector list.
	/// </summary>
	[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
	[ValidationProperty("SelectedIndex")]
	[ParseChildren(true, "Items")]
	[PersistChildren(false)]
	[Designer(typeof(DropDownDesigner))]
	public class DropDown : 
		DataBoundControl, IScriptControl, IPostBackDataHandler, IHostControl, IThemable
	{
		#region IHostControl
		bool IHostControl.HasChildren
		{
			get
			{
				// True only when the collection holds at least one item.
				return Items != null ? Items.Count > 0 : false;
			}
		}

		/// <summary>
		/// Gets or sets the license key of the control.
		/// </summary>
		[DefaultValue("")]
		[Description("The license key of the control.")]
		public string LicenseKey
		{
			get { return licenseKey; }
			// Assigning the key it already holds returns early, so the same key is not added to
			// the license manager again.
			set 
			{ 
				if (licenseKey == value)
					return;

				licenseKey = value; 
				IxvoTran.Licensing.LicenseManager.AddLicense(value);
			}
		}

		internal bool IsLicenseValid
		{
			get
			{
				// Takes element [0] of the ReleaseDateAttribute array on the executing assembly,
				// so it throws if that attribute is absent. Any validity result other than
				// KeyValidity.Valid gives false.
				return IxvoTran.Licensing.LicenseManager.CheckLicense(
					((ReleaseDateAttribute)System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(
					typeof(ReleaseDateAttribute), false)[0]).ToDateTime(),
					new string[] { "IxvoTran.UI.WebForms", "Standard" }) == KeyValidity.Valid;
			}
		}
		#endregion
		
		internal string HiddenFieldName
		{
			get
			{
				// Built from ClientID, so a control with ClientID "dd1" posts under
				// "DropDown_Value_dd1". OnPreRender, the submit script and LoadPostData all use
				// this name and must agree on it.
				return "DropDown_Value_" + ClientID;
			}
		}
		#region Rendering

		protected override void CreateChildControls()
		{
			// Clearing first lets this run again after data binding or an XML load without adding
			// each item twice.
			Controls.Clear();

			if (HeaderTemplate != null)
			{
				// Header and Footer are kept outside Controls. RenderDropDown renders them
				// explicitly around the list.
				Header = new WebControl(HtmlTextWriterTag.Div);
				HeaderTemplate.InstantiateIn(Header);
			}

			foreach (DropDownItem item in Items)
			{
				// Adding the items as child controls is what lets RenderChildren output them and
				// GetScriptDescriptors serialize them through Controls.
				Controls.Add(item);
				if (ItemTemplate != null)
				{
					// Removes the controls an earlier call instantiated, so repeated calls do not
					// stack several copies of the template inside one item.
					item.Controls.Clear();
					ItemTemplate.InstantiateIn(item);
				}
				// Evaluates binding expressions inside the item, with the item as the naming
				// container that the ItemTemplate declares.
				item.DataBind();
			}
			if (FooterTemplate != null)
			{
				Footer = new WebControl(HtmlTextWriterTag.Div);
				FooterTemplate.InstantiateIn(Footer);
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			ClientManager manager = new IxvoTran.Common.WebForms.ClientManager();
			// Adds the shared client scripts first. The ScriptManager check below then throws an
			// HttpException when the page has none.
			manager.AddScriptsToPage(Page);

			// Stored in a field because Render calls RegisterScriptDescriptors on it. Rendering
			// without this prerender step would fail outside design mode.
			sm = ScriptManager.GetCurrent(Page);
			if (sm == null)
				throw new HttpException("A ScriptManager is required on the page to use Ajax controls.");

			sm.RegisterScriptControl<DropDown>(this);

			AddStyleSheets();

			base.OnPreRender(e);

			// Registered empty. The submit statement below fills it just before the form posts.
			Page.ClientScript.RegisterHiddenField(HiddenFieldName, "");
			// The hidden field's name differs from UniqueID, so this registration is what makes
			// ASP.NET call LoadPostData for this control.
			Page.RegisterRequiresPostBack(this);
			
			// On submit, if the control's element exists, this copies the value of the client
			// component's own state field, found with $find, into the hidden field registered
			// above.
			string script = "if(document.getElementById('" + ClientID + "') != null)" + 
										"document.getElementById('" + HiddenFieldName + "').value = " +
										"$find('" + ClientID + "').get_field('" + HiddenFieldName + "').value;";
			
			// The key is suffixed with ClientID, so every DropDown instance registers its own
			// statement instead of sharing one.
			Page.ClientScript.RegisterOnSubmitStatement(
				GetType(), ClientID + "_OnLoad", script);
		}

		private void AddStyleSheets()
		{
			string stylePath = Page.ClientScript.GetWebResourceUrl(GetType(),
					"IxvoTran.UI.WebForms.Resources.Styles.DropDown.css");

			HtmlLink style = new HtmlLink();
			// Adds the link only when the page has a server-side head and no HtmlLink there
			// already has this href. Several DropDowns on one page therefore share one stylesheet
			// link.
			if (Page.Header != null && Page.Header.Controls.OfType<HtmlLink>().Where(l => (l as HtmlLink).Href == stylePath).ToList().Count == 0)
			{
				style.Href = stylePath;
				style.Attributes.Add("type", "text/css");
				style.Attributes.Add("rel", "stylesheet");

				if (Page.Header != null) Page.Header.Controls.Add(style);
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// For the Standard theme this gives "Standard ui", and both the label wrapper and the
			// outer div use it.
			string cssClass = String.Format("{0} ui", Theme);

			Style style = new Style();
			style.Font.MergeWith(Font);

			if (!String.IsNullOrEmpty(Label))
			{
				// The wrapping span opens only when there is a label and LabelPosition is not
				// None. The closing tag near the end of Render checks the same condition.
				if (LabelPosition != TabAlignment.None)
				{
					style.AddAttributesToRender(writer);
					writer.AddStyleAttribute("line-height", "normal");
					writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
					writer.RenderBeginTag(HtmlTextWriterTag.Span);
				}
			}
			if (!String.IsNullOrEmpty(Label))
			{
				// Left and Top labels come before the control. Top adds a line break so the
				// control sits under the label.
				if (LabelPosition == TabAlignment.Left || LabelPosition == TabAlignment.Top)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
					writer.RenderBeginTag(HtmlTextWriterTag.Label);
					writer.Write(Label);
					writer.RenderEndTag();

					if (LabelPosition == TabAlignment.Top)
						writer.Write("<br />");
				}
			}

			// In the designer an extra inline-block span wraps the control. It is closed at the
			// very end of Render.
			if (DesignMode)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
			}

			writer.AddStyleAttribute("zoom", "normal");

			if (!DesignMode)
			{
				// Needs the ScriptManager field set in OnPreRender. The designer does not run that
				// path, so this call is skipped there.
				sm.RegisterScriptDescriptors(this);
			}

			// These pending attributes go onto the outer div that base.Render opens through
			// TagKey. The width and height come out as, for example, "154px" and "22px", and the
			// text alignment as "left".
			writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, TextAlignment.ToString().ToLowerInvariant());
			writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");

			if (!String.IsNullOrEmpty(Label))
			{
				// A Left or Right label needs the control div set to inline-block so the label
				// stays on the same line. Top and Bottom labels keep the block layout.
				if (LabelPosition == TabAlignment.Left)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
				}
			}

			if (!String.IsNullOrEmpty(Label) && LabelPosition == TabAlignment.Right)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
			}

			writer.AddAttribute("hideFocus", "true");

			// Opens the div with the attributes queued above, calls RenderContents, then closes
			// the div.
			base.Render(writer);

			if (!String.IsNullOrEmpty(Label))
			{
				// Right and Bottom labels are written after the control. Bottom writes a line
				// break first.
				if (LabelPosition == TabAlignment.Right || LabelPosition == TabAlignment.Bottom)
				{
					if (LabelPosition == TabAlignment.Bottom)
						writer.Write("<br />");

					writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
					writer.RenderBeginTag(HtmlTextWriterTag.Label);
					writer.Write(Label);
					writer.RenderEndTag();
				}
			}

			if (!String.IsNullOrEmpty(Label) && LabelPosition != TabAlignment.None)
			{
				// Closes the span opened under the same condition at the start of Render.
				writer.RenderEndTag();
			}

			if (DesignMode)
			{
				writer.RenderEndTag();
			}
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			// In the designer no page header is available to hold the stylesheet, so the link is
			// written inline into the markup instead.
			if (DesignMode)
			{
				if (Page != null)
				{
					string resPath = Page.ClientScript.GetWebResourceUrl(GetType(),
										 "IxvoTran.UI.WebForms.Resources.Styles.DropDown.css");

					writer.Write("<link type=\"text/css\" rel=\"stylesheet\" href=\"" + resPath + "\"/>");
				}
			}

			Style style = new Style();
			style.Font.MergeWith(Font);

			// A span that shows the current selection as text: the HTML-encoded SelectedValue, or
			// EmptyText when nothing is selected.
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "infGhost");

			if (!BackColor.IsEmpty)
				writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(BackColor));

			if (!ForeColor.IsEmpty)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Color, System.Drawing.ColorTranslator.ToHtml(ForeColor));

			// Setting both max-height and line-height to Height, for example 22px, keeps the text
			// on one line centered in the control's height.
			writer.AddStyleAttribute("max-height", Height.ToString());
			writer.AddStyleAttribute("line-height", Height.ToString());

			style.AddAttributesToRender(writer);

			writer.RenderBeginTag(HtmlTextWriterTag.Span);

				if (SelectedValue == null)
					writer.Write(EmptyText);
				else
					writer.Write(HttpUtility.HtmlEncode(SelectedValue));

			writer.RenderEndTag();

			// The text input comes next and gets the same colors and font as the span. It is
			// emitted without a value.
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "infInput");
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");

			if (!BackColor.IsEmpty)
				writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(BackColor));

			if (!ForeColor.IsEmpty)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Color, System.Drawing.ColorTranslator.ToHtml(ForeColor));

			style.AddAttributesToRender(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "infButton");
			writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");

			if (DesignMode)
			{
				// In the designer the button gets a theme-specific embedded image, for example
				// "IxvoTran.UI.WebForms.Resources.Images.Standard.DropDown.png" for the Standard
				// theme.
				string resPath = String.Format("IxvoTran.UI.WebForms.Resources.Images.{0}.DropDown.png", Theme.ToString());

				writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage,
							 this.Page.ClientScript.GetWebResourceUrl(GetType(), resPath));
			}

			writer.AddAttribute("hideFocus", "true");
			writer.RenderBeginTag(HtmlTextWriterTag.A);
			writer.RenderEndTag();
						
			// The options panel is rendered inside the same outer div, after the span, the input
			// and the button.
			RenderDropDown(writer);
		}

		private void RenderDropDown(HtmlTextWriter output)
		{
			output.AddStyleAttribute("line-height", "normal");
			// Produces a div classed "infOptions" plus the theme name. It holds the optional
			// header, a scrolling div with the item list, and the optional footer.
			output.AddAttribute(HtmlTextWriterAttribute.Class, "infOptions " + Theme.ToString());
			output.RenderBeginTag(HtmlTextWriterTag.Div);

			if (Header != null)
			{
				// This class is still pending on the writer, so it lands on the opening tag of the
				// header's div when the header renders.
				output.AddAttribute(HtmlTextWriterAttribute.Class, "infCaption");
				Header.RenderControl(output);
			}

			output.AddAttribute(HtmlTextWriterAttribute.Class, "infScroll");
			output.RenderBeginTag(HtmlTextWriterTag.Div);

			output.AddAttribute(HtmlTextWriterAttribute.Class, "infList");
			output.RenderBeginTag(HtmlTextWriterTag.Ul);

			// Each child DropDownItem added by CreateChildControls renders inside the list here.
			RenderChildren(output);

			// Closes the list and then the scroll div, in the reverse of the order they were
			// opened.
			output.RenderEndTag();
			output.RenderEndTag();

			if (Footer != null)
			{
				output.AddAttribute(HtmlTextWriterAttribute.Class, "infFooter");
				Footer.RenderControl(output);
			}

			output.RenderEndTag();
		}

		#endregion

		#region DataBinding

		/// <summary>
		/// Gets or sets the field from the data source to bind to the Value property of the control's items.
		/// </summary>
		[DefaultValue("")]
		[Description("The field from the data source to bind to the Value property of the control's items.")]
		public string DataValueField
		{
			// Returns an empty string when unset. An empty value makes PerformDataBinding fall
			// back to the first property of each data item.
			get
			{
				if (ViewState["DataValueField"] == null)
				{
					return String.Empty;
				}

				return (string)ViewState["DataValueField"];
			}
			set
			{
				ViewState["DataValueField"] = value;
				// Once the control is initialized, a change marks it as needing to bind again, so
				// the new field is used next time.
				if (Initialized)
					OnDataPropertyChanged();
			}
		}
		
		/// <summary>
		/// Gets or sets the field from the data source to bind to the Text property of the control's items.
		/// </summary>
		[DefaultValue("")]
		[Description("The field from the data source to bind to the Text property of the control's items.")]
		public string DataTextField
		{
			// Same storage and fallback rules as DataValueField, applied to each item's Text.
			get
			{
				if (ViewState["DataTextField"] == null)
				{
					return String.Empty;
				}

				return (string)ViewState["DataTextField"];
			}
			set
			{
				ViewState["DataTextField"] = value;
				if (Initialized)
					OnDataPropertyChanged();
			}
		}

		/// <summary>
		/// Performs the actual data bind
		/// </summary>
		protected override void PerformSelect()
		{
			// With a DataSource object, OnDataBinding is raised before selecting. With a
			// DataSourceID it is raised inside the callback, once the data has arrived. This
			// matches the standard DataBoundControl order.
			if (!IsBoundUsingDataSourceID)
			{
				OnDataBinding(EventArgs.Empty);
			}
			GetData().Select(CreateDataSourceSelectArguments(),
							 delegate(IEnumerable data)
							 {
								 if (IsBoundUsingDataSourceID)
								 {
									 OnDataBinding(EventArgs.Empty);
								 }
								 PerformDataBinding(data);
							 });
			// Clearing the flag and marking the control as bound stops it from binding again later
			// in the same request.
			RequiresDataBinding = false;
			MarkAsDataBound();
			OnDataBound(EventArgs.Empty);
		}

		/// <summary>
		/// Performs the actual data binding from the retrieved data
		/// </summary>
		/// <param name="retrievedData">The retrieved data.</param>
		protected override void PerformDataBinding(IEnumerable retrievedData)
		{
			base.PerformDataBinding(retrievedData);

			// The designer gets only the base behavior, so the item collection is not rebuilt
			// there.
			if (DesignMode)
				return;

			// Null data leaves the current items untouched. Any other sequence, including an empty
			// one, replaces them.
			if (retrievedData != null)
			{
				Items.Clear();

				int dataItemIndex = 0;
				foreach (object item in retrievedData)
				{
					string text = null;
					string id = null;
					PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(item);
					DropDownItem value = new DropDownItem();

					value.DataItem = item;
					// Both indexes follow the position in the data sequence, starting at 0.
					value.DataItemIndex = value.DisplayIndex = dataItemIndex;

					if (!String.IsNullOrEmpty(DataTextField))
						text = DataBinder.GetPropertyValue(item, DataTextField, null);
					else
					{
						if (properties.Count >= 1)
						{
							if (properties[0].GetValue(item) != null)
								text = properties[0].GetValue(item).ToString();
						}
						else
							text = item.ToString();
					}

					// Value follows the same rules as Text. When neither field is set, Text and
					// Value therefore come from the same first property.
					if (!String.IsNullOrEmpty(DataValueField))
						id = DataBinder.GetPropertyValue(item, DataValueField, null);
					else
					{
						if (properties.Count >= 1)
						{
							if (properties[0].GetValue(item) != null)
								id = properties[0].GetValue(item).ToString();
						}
						else
							id = item.ToString();						
					}

					value.Text = text;
					value.Value = id;

					int r = Items.Add(value);
					dataItemIndex++;
				}

				// Rebuilds the child controls so that rendering and the script descriptor see the
				// new items.
				CreateChildControls();

				// Applies a value that the SelectedValue setter could not match earlier. For
				// example, setting "B" before binding leaves SelectedIndex at -1; after binding
				// items A, B and C, SelectedIndex becomes 1.
				if (!String.IsNullOrEmpty(selectedValue))
					SelectedValue = selectedValue;
			}
		}
		
		#endregion

		#region IScriptControl

		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
		{
			// Binds the client type "IxvoTran.DropDown" to the element with this ClientID.
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.DropDown", ClientID);
			JavaScriptSerializer serializer = new JavaScriptSerializer();

			// The DropDownItem converter controls how each child item becomes JSON.
			serializer.RegisterConverters(new JavaScriptConverter[] {
				new DropDownItemConverter()
			});

			// A client event handler is attached only when its script name is non-empty.
			if (!String.IsNullOrEmpty(SelectedIndexChangingScript))
			{
				descriptor.AddEvent("selectedIndexChanging", SelectedIndexChangingScript);
			}
			if (!String.IsNullOrEmpty(SelectedIndexChangedScript))
			{
				descriptor.AddEvent("selectedIndexChanged", SelectedIndexChangedScript);
			}
			if (!String.IsNullOrEmpty(ControlLoadedScript))
			{
				descriptor.AddEvent("onLoaded", ControlLoadedScript);
			}

			descriptor.AddProperty("enabled", Enabled);
			descriptor.AddProperty("autoPostBack", AutoPostBack);
			descriptor.AddProperty("autoComplete", AutoComplete);
			descriptor.AddProperty("submitOnEnter", SubmitOnEnter);
			descriptor.AddProperty("emptyText", EmptyText);
			// Serializes Controls rather than Items, so the client receives only the items
			// CreateChildControls has added. The list is passed as one JSON string.
			descriptor.AddProperty("items", serializer.Serialize(Controls));
			descriptor.AddProperty("selectedIndex", SelectedIndex);
			
			return new ScriptDescriptor[] { descriptor };
		}

		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
		{
			// Seven embedded script resources from this assembly, which the ScriptManager loads in
			// the listed order.
			return new List<ScriptReference> {
					new ScriptReference("IxvoTran.UI.WebForms.Resources.Scripts.DropDown.js", GetType().Assembly.FullName),
					new ScriptReference("IxvoTran.UI.WebForms.Resources.Scripts.Base.js", GetType().Assembly.FullName),
					new ScriptReference("IxvoTran.UI.WebForms.Resources.Scripts.Selector.js", GetType().Assembly.FullName),
					new ScriptReference("IxvoTran.UI.WebForms.Resources.Scripts.Dropdown.js", GetType().Assembly.FullName),
					new ScriptReference("IxvoTran.UI.WebForms.Resources.Scripts.Listview.js", GetType().Assembly.FullName),
					new ScriptReference("IxvoTran.UI.WebForms.Resources.Scripts.Notifier.js", GetType().Assembly.FullName),
					new ScriptReference("IxvoTran.UI.WebForms.Resources.Scripts.External.js", GetType().Assembly.FullName)
				};
		}
		#endregion

		#region IPostBackDataHandler

		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection values)
		{
			bool recreate = false;
			// The hidden field holds the JSON that the submit statement registered in OnPreRender
			// copied from the client.
			string clientValue = values[HiddenFieldName];

			// A disabled control ignores the posted state and never reports a change.
			if (!IsEnabled)
				return false;

			if (!string.IsNullOrEmpty(clientValue))
			{
				JavaScriptSerializer serializer = new JavaScriptSerializer();

				Dictionary<string, object> clientState = serializer.Deserialize<Dictionary<string, object>>(clientValue);

				// Every key must be present and hold the right type. A missing key throws, and the
				// casts expect the serializer's bool and int values.
				this.Enabled = (bool) clientState["enabled"];
				this.AutoPostBack = (bool)clientState["autoPostBack"];
				this.AutoComplete = (bool)clientState["autoComplete"];
				this.SubmitOnEnter = (bool)clientState["submitOnEnter"];
				int val = (int)clientState["selectedIndex"];
				
				// Valid indexes run from -1 to Items.Count - 1. An out-of-range value leaves the
				// selection as it was, although the flags above have already been applied.
				if (val < -1 || val >= Items.Count)
					return recreate;

				// True only when the selection really changes, for example from 0 to 2 with three
				// items. Only then does ASP.NET call RaisePostDataChangedEvent.
				if (SelectedIndex != val)
				{
					SelectedIndex = val;
					recreate = true;
				}
			}

			return recreate;
		}

		public void RaisePostDataChangedEvent()
		{
			// Called by the page after LoadPostData returns true.
			OnSelectedIndexChanged(new EventArgs());
		}
		#endregion

		#region StateManagement

		protected override object SaveViewState()
		{
			// The layout is a two-element array: base state first, then item state. LoadViewState
			// reads the same layout back, so the two must change together.
			object[] states = new object[2];
			states[0] = base.SaveViewState();
			states[1] = (Items != null) ? ((IStateManager)Items).SaveViewState() : null;

			return states;
		}

		protected override void LoadViewState(object savedState)
		{
			if (null != savedState)
			{
				object[] states = (object[])savedState;
				// Restores item state through the Items getter, which creates the collection when
				// needed.
				base.LoadViewState(states[0]);
				((IStateManager)Items).LoadViewState(states[1]);
			}
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			// Starts tracking on an existing collection. The Items getter covers a collection
			// created after this point.
			if (Items != null)
				((IStateManager)Items).TrackViewState();
		}
		#endregion

		#region XmlPersist

		/// <summary>
		/// Saves the control to an XML file.
		/// </summary>
		/// <param name="fileName">The path to the file, where control data will be stored.</param>
		/// <param name="includeUnalteredProperties">Indicates whether properties that have their values set to default should be saved to the file.</param>
		public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
		{
			// Builds a fresh document and writes it to fileName.
			XmlDocument doc = new XmlDocument();
			SaveToXml(doc, includeUnalteredProperties);

			doc.Save(fileName);
		}

		/// <summary>
		/// Saves the control to an XML document.
		/// </summary>
		/// <param name="document">The XML document, to which control data will be saved.</param>
		/// <param name="includeUnalteredProperties">Indicates whether properties that have their values set to default should be saved to the file.</param>
		public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
		{
			// Write current format version
			int format = XmlPersistContext.LatestFormat;

			// The Format attribute records XmlPersistContext.LatestFormat, which LoadFromXml reads
			// back to build its context.
			XmlElement root = document.CreateElement("IxvoTran.DropDown");
			root.SetAttribute("Format", format.ToString());

			// Adds the control under an existing document element, or makes it the document
			// element. LoadFromXml looks in both places.
			if (document.DocumentElement != null)
				document.DocumentElement.AppendChild(root);
			else
				document.AppendChild(root);

			XmlPersistContext context = new XmlPersistContext(this, document, format);
			context.IncludeUnalteredProperties = includeUnalteredProperties;

			XmlElement itemsObj = context.AddChildElement("Items", root, "");
			foreach (DropDownItem item in Items)
			{
				// Each item element is attached under "Items" before the item fills it.
				XmlElement itemObj = document.CreateElement("Item");
				XmlNode tempNode = itemsObj.AppendChild(itemObj);
				item.SaveToXml(document, itemObj, context);
			}

			// The control's own properties go into a "Ctrl" child, which LoadOwnProperties
			// requires.
			SaveOwnProperties("Ctrl", root, context);
		}

		/// <summary>
		/// Loads the control's properties from an XML file.
		/// </summary>
		/// <param name="fileName">The path to the file, from which to read control data.</param>
		/// <param name="loadProperties">Indicates whether control's properties should be loaded from the file too. If not, only items will be loaded.</param>
		public void LoadFromXml(string fileName, bool loadProperties = true)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, external resources that the file refers to are not fetched while
			// it loads.
			doc.XmlResolver = null;
			doc.Load(fileName);

			LoadFromXml(doc, loadProperties);
		}

		/// <summary>
		/// Loads the control from an XML Document.
		/// </summary>
		/// <param name="document">The XML document from which to read control data.</param>
		/// <param name="loadProperties">Indicates whether control's properties should be loaded from the file too. If not, only items will be loaded.</param>
		public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
		{
			XmlElement root;
			// Accepts the element either as the document element or as a direct child of it, the
			// two layouts SaveToXml produces.
			if (document.DocumentElement.Name == "IxvoTran.DropDown")
				root = document["IxvoTran.DropDown"];
			else
				root = document.DocumentElement["IxvoTran.DropDown"];

			int format = ValueConverter.ParseInt32(root.GetAttribute("Format"));
			XmlPersistContext context = new XmlPersistContext(this, document, format);

			try
			{
				// BeginLoad is raised before anything changes. EndLoad runs in the finally block,
				// so it is raised even when loading fails.
				OnBeginLoad(EventArgs.Empty);

				// Existing items are always replaced, even when loadProperties is false and only
				// items are read.
				this.Items.Clear();

				if (loadProperties)
				{
					LoadOwnProperties("Ctrl", root, context);
				}

				XmlNodeList items = root.SelectNodes("Items/Item");
				foreach (XmlElement node in items)
				{
					DropDownItem item = new DropDownItem();
					item.LoadFromXml(node, context);

					int itemIndex = this.Items.Add(item);
				}

				// Rebuilds the child controls from the loaded items.
				CreateChildControls();
			}
			catch (Exception e)
			{
				// On any failure the partly loaded items are removed before the exception
				// propagates.
				this.Items.Clear();
				throw e;
			}
			finally
			{
				OnEndLoad(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Saves the control to XML shell.
		/// </summary>
		/// <param name="shellName">The name of the shell element.</param>
		/// <param name="node">The parent document node of the shell.</param>
		/// <param name="context">The persist context to be used while saving data.</param>
		internal void SaveOwnProperties(string shellName, XmlElement node, XmlPersistContext context)
		{
			XmlElement shell = context.AddChildElement(shellName, node, "");

			// With all false, a property is written only when it differs from its default. Those
			// defaults match the getters and LoadOwnProperties, so an omitted element reads back
			// as the same value; for example, a width of 154px is omitted and then restored as
			// Unit.Pixel(154).
			bool all = context.IncludeUnalteredProperties;
			if (all || Theme != ThemeType.Standard)
			{
				XmlElement theme = context.WriteEnum(this.Theme, "Theme", shell);
			}
			if (all || !Width.Equals(Unit.Pixel(154)))
			{
				XmlElement width = context.WriteUnit(this.Width, "Width", shell);
			}
			if (all || !Height.Equals(Unit.Pixel(22)))
			{
				XmlElement height = context.WriteUnit(this.Height, "Height", shell);
			}
			if (all || !String.IsNullOrEmpty(CssClass))
			{
				XmlElement cssClass = context.WriteString(this.CssClass, "CssClass", shell);
			}
			if (all || AutoPostBack)
			{
				XmlElement autoPostBack = context.WriteBool(this.AutoPostBack, "AutoPostBack", shell);
			}
			if (all || SubmitOnEnter != true)
			{
				XmlElement submitOnEnter = context.WriteBool(this.SubmitOnEnter, "SubmitOnEnter", shell);
			}
			if (all || AutoComplete != true)
			{
				XmlElement autoComplete = context.WriteBool(this.AutoComplete, "AutoComplete", shell);
			}

			if (all || SelectedIndex != -1)
			{
				XmlElement selectedIndex = context.WriteInt(this.SelectedIndex, "SelectedIndex", shell);
			}
			if (all || !String.IsNullOrEmpty(EmptyText))
			{
				XmlElement emptyText = context.WriteString(this.EmptyText, "EmptyText", shell);
			}
			if (all || !String.IsNullOrEmpty(Label))
			{
				XmlElement label = context.WriteString(this.Label, "Label", shell);
			}
			if (all || LabelPosition != TabAlignment.Left)
			{
				XmlElement labelPosition = context.WriteEnum(this.LabelPosition, "LabelPosition", shell);
			}
			if (all || this.TextAlignment != IxvoTran.UI.WebForms.TextAlignment.Left)
			{
				XmlElement textAlignment = context.WriteEnum(this.TextAlignment, "TextAlignment", shell);
			}
			if (all || !String.IsNullOrEmpty(DataValueField))
			{
				XmlElement dataValueField = context.WriteString(this.DataValueField, "DataValueField", shell);
			}
			if (all || !String.IsNullOrEmpty(DataTextField))
			{
				XmlElement dataTextField = context.WriteString(this.DataTextField, "DataTextField", shell);
			}
		}

		/// <summary>
		/// Loads the control from XML shell.
		/// </summary>
		/// <param name="shellName">The name of the shell element.</param>
		/// <param name="node">The parent document node of the shell.</param>
		/// <param name="context">The persist context to be used while loading data.</param>
		internal void LoadOwnProperties(string shellName, XmlElement node, XmlPersistContext context)
		{
			// The shell must exist; without it a FileLoadException is thrown. Individual missing
			// elements fall back to the defaults passed below.
			XmlElement shell = node.SelectSingleNode(shellName) as XmlElement;
			if (shell == null)
				throw new FileLoadException("Required XML element is missing");

			// Setting Theme to anything but Inherit marks the control as themed. The Theme getter
			// never returns Inherit, so a saved file normally sets IsThemed to true.
			this.Theme = (ThemeType)context.ReadEnum("Theme", shell, ThemeType.Standard);
			this.Width = context.ReadUnit("Width", shell, Unit.Pixel(154));
			this.Height = context.ReadUnit("Height", shell, Unit.Pixel(22));
			this.CssClass = context.ReadString("CssClass", shell, "");
			this.AutoPostBack = context.ReadBool("AutoPostBack", shell, false);
			this.SubmitOnEnter = context.ReadBool("SubmitOnEnter", shell, true);
			this.AutoComplete = context.ReadBool("AutoComplete", shell, true);

			// Stored as-is, with no range check against the items, which are loaded only after
			// this method returns.
			this.SelectedIndex = context.ReadInt("SelectedIndex", shell, -1);
			this.EmptyText = context.ReadString("EmptyText", shell, "");
			this.Label = context.ReadString("Label", shell, "");
			this.LabelPosition = (TabAlignment)context.ReadEnum("LabelPosition", shell, TabAlignment.Left);
			this.TextAlignment = (TextAlignment)context.ReadEnum("TextAlignment", shell, IxvoTran.UI.WebForms.TextAlignment.Left);
			// Setting these after initialization marks the control for rebinding through the
			// property setters.
			this.DataValueField = context.ReadString("DataValueField", shell, "");
			this.DataTextField = context.ReadString("DataTextField", shell, "");
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the child controls collection.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[Description("The collection of items, associated with this control.")]
		[EditorAttribute("IxvoTran.UI.WebForms.Design.DropDownItemsEditor",
			 typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		public DropDownItemCollection Items
		{
			get
			{
				// Created lazily, so callers never get null. If the control already tracks view
				// state, the new collection starts tracking at once, so later changes are saved.
				if (items == null)
				{
					items = new DropDownItemCollection(this);
					if (IsTrackingViewState)
						((IStateManager)items).TrackViewState();
				}
				return items;
			}
		}

		/// <summary>
		/// Gets the ListItem's template.
		/// </summary>
		[Description("The template used to display items.")]
		[TemplateContainer(typeof(DropDownItem))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Bindable(false)]
		[Browsable(false)]
		public ITemplate ItemTemplate { get; set; }
		/// <summary>
		/// Gets the header template.
		/// </summary>
		[Description("The template used to display the control's header.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Bindable(false)]
		[Browsable(false)]
		public ITemplate HeaderTemplate { get; set; }
		/// <summary>
		/// Gets the footer template.
		/// </summary>
		[Description("The template used to display the control's footer.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Bindable(false)]
		[Browsable(false)]
		public ITemplate FooterTemplate { get; set; }

		internal WebControl Header { get; set; }
		internal WebControl Footer { get; set; }

		/// <summary>
		/// Gets or sets the index of the selected DropDownItem.
		/// </summary>
		[DefaultValue(-1)]
		[Description("The index of the currently selected DropDownItem.")]
		public int SelectedIndex
		{
			// -1 means no selection. The setter stores any value without a range check.
			get
			{
				if (ViewState["SelectedIndex"] == null)
					return -1;
				return (int)ViewState["SelectedIndex"];
			}
			set
			{
				ViewState["SelectedIndex"] = value;
				
			}
		}

		/// <summary>
		/// The selected value.
		/// </summary>
		[Browsable(false)]
		[Description("The currently selected value.")]
		public string SelectedValue
		{
			get
			{
				// Returns null when nothing is selected or there are no items. A non-negative
				// index is used directly, so it must be within range.
				if (SelectedIndex == -1 || Items.Count == 0)
					return null;

				return Items[SelectedIndex].Value; 
			}
			set 
			{
				// Selects the first item whose Value matches; with duplicate values, the lowest
				// index wins. An unmatched value is kept in selectedValue for PerformDataBinding
				// and clears the selection. Null or empty clears the selection without touching
				// the kept value.
				if (!String.IsNullOrEmpty(value))
				{
					foreach (DropDownItem item in Items)
					{
						if (item.Value == value)
						{
							SelectedIndex = Items.IndexOf(item);
							return;
						}
					}

					selectedValue = value;
				}

				SelectedIndex = -1;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the DropDown will automatically postback.
		/// </summary>
		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Indicates whether the control will post back to the server when the selected index has changed.")]
		public bool AutoPostBack
		{
			get
			{
				if (ViewState["AutoPostBack"] == null)
					return false;
				return (bool)ViewState["AutoPostBack"];
			}
			set
			{
				ViewState["AutoPostBack"] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the width unit of the DropDown.
		/// </summary>
		[DefaultValue(typeof(Unit), "154px")]
		[Description("The width of the control.")]
		public override Unit Width
		{
			// 154 pixels when unset, the same default used by the XML save and load code.
			get
			{
				if (ViewState["Width"] == null)
					return new Unit(154, UnitType.Pixel);
				return (Unit)ViewState["Width"];
			}
			set
			{
				ViewState["Width"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the height unit of the control.
		/// </summary>
		[DefaultValue(typeof(Unit), "22px")]
		[Description("The height of the control.")]
		public override Unit Height
		{
			// 22 pixels when unset. RenderContents also uses it as the text line height.
			get
			{
				if (ViewState["Height"] == null)
					return new Unit(22, UnitType.Pixel);
				return (Unit)ViewState["Height"];
			}
			set
			{
				ViewState["Height"] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the empty text.
		/// </summary>
		[DefaultValue("")]
		[Description("The text to be displayed when the control's selected item is not set.")]
		public string EmptyText
		{
			// Shown in the selection span when nothing is selected.
			get
			{
				if (ViewState["EmptyText"] == null)
					return "";
				return (string)ViewState["EmptyText"];
			}
			set
			{
				ViewState["EmptyText"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the DropDown's caption.
		/// </summary>
		[Description("The caption of the control.")]
		[DefaultValue("")]
		public string Label
		{
			// An empty label turns off all label markup in Render, whatever LabelPosition holds.
			get
			{
				if (ViewState["Label"] == null)
					return "";
				return (string)ViewState["Label"];
			}
			set
			{
				ViewState["Label"] = value;
			}
		}

		/// <summary>
		/// Left when unset. None suppresses the label and its wrapping span.
		/// </summary>
		[DefaultValue(TabAlignment.Left)]
		[Category("Appearance")]
		[Description("The caption alignment.")]
		public TabAlignment LabelPosition
		{
			get
			{
				if (ViewState["LabelPosition"] == null)
					return TabAlignment.Left;
				return (TabAlignment)ViewState["LabelPosition"];
			}
			set
			{
				ViewState["LabelPosition"] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the theme applied to the DropDown.
		/// </summary>
		[DefaultValue(ThemeType.Standard)]
		[Category("Appearance")]
		[Description("The theme applied to the control.")]
		public ThemeType Theme
		{
			get
			{
				if (ViewState["Theme"] == null)
					return ThemeType.Standard;
				return (ThemeType)ViewState["Theme"];
			}
			set 
			{ 
				// Inherit is never stored. It is saved as Standard and clears hasTheme, so
				// IsThemed can tell an inherited theme from an explicit Standard.
				if (value == ThemeType.Inherit)
				{
					ViewState["Theme"] = ThemeType.Standard;
					hasTheme = false;
				}
				else
				{

					ViewState["Theme"] = value;
					hasTheme = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the text alignment.
		/// </summary>
		[DefaultValue(IxvoTran.UI.WebForms.TextAlignment.Left)]
		[Description("The alignment of the text inside the control.")]
		[Category("Appearance")]
		public TextAlignment TextAlignment
		{
			get
			{
				if (ViewState["TextAlignment"] == null)
					return IxvoTran.UI.WebForms.TextAlignment.Left;
				return (TextAlignment)ViewState["TextAlignment"];
			}
			set
			{
				ViewState["TextAlignment"] = value;
			}
		}

		/// <summary>
		/// Gets or sets automatic submit behavior
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		[Description("Indicating whether the control will submit the form on pressing the Enter key.")]
		public bool SubmitOnEnter
		{
			get
			{
				if (ViewState["SubmitOnEnter"] == null)
					return true;
				return (bool)ViewState["SubmitOnEnter"];
			}
			set 
			{
				ViewState["SubmitOnEnter"] = value; 
			}
		}

		/// <summary>
		/// Gets or sets automatic complete behavior
		/// </summary>
		[Category("Behavior")]
		[Description("true if automatic completion is enabled, otherwise false.")]
		[DefaultValue(true)]
		public bool AutoComplete
		{
			// True when unset. LoadPostData can change it from the client's state.
			get
			{
				if (ViewState["AutoComplete"] == null)
					return true;
				return (bool)ViewState["AutoComplete"];
			}
			set
			{
				ViewState["AutoComplete"] = value;
			}
		}
		#endregion

		#region Events

		/// <summary>
		/// Raised when the value of the SelectedIndex property has changed.
		/// </summary>
		[Description("Raised when the value of the SelectedIndex property has changed.")]
		[Category("Misc")]
		public event EventHandler<EventArgs> SelectedIndexChanged;
		/// <summary>
		/// Raises the SelectedIndexChanged event.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			// Raised from RaisePostDataChangedEvent after a postback changes the selection.
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this, e);
		}

		/// <summary>
		/// Raised when the component starts loading data from a file or memory stream.
		/// </summary>
		[Description("Raised when the component starts loading data from a file or memory stream.")]
		[Category("Misc")]
		public event EventHandler BeginLoad;
		/// <summary>
		/// Raises the BeginLoad event.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected virtual void OnBeginLoad(EventArgs e)
		{
			// LoadFromXml raises this before it clears the items.
			if (BeginLoad != null)
				BeginLoad(this, e);
		}

		/// <summary>
		/// Raised when the component ends loading data from a file or memory stream.
		/// </summary>
		[Description("Raised when the component ends loading data from a file or memory stream.")]
		[Category("Misc")]
		public event EventHandler EndLoad;
		/// <summary>
		/// Raises the EndLoad event.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected virtual void OnEndLoad(EventArgs e)
		{
			// LoadFromXml raises this from its finally block, after success or failure.
			if (EndLoad != null)
				EndLoad(this, e);
		}
		#endregion

		#region IThemable

		/// <summary>
		/// Returns current value of the IsThemed property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsThemed
		{
			get
			{
				// False until Theme is set to a value other than Inherit, even though the Theme
				// getter reports Standard by default.
				return hasTheme;
			}
		}
		#endregion

		/// <summary>
		/// Gets an HtmlTextWriterTag value that corresponds to this Web server control.
		/// </summary>
		/// <value>One of the <see cref="System.Web.UI.HtmlTextWriterTag"/> enumeration values.</value>
		protected override HtmlTextWriterTag TagKey
		{
			// base.Render uses this tag as the outer element, which gets the attributes Render
			// queues.
			get { return HtmlTextWriterTag.Div; }
		}

		public ClientScriptMode ClientScriptMode
		{
			// Forwards to the static ClientManager.ClientScriptMode and keeps nothing in this
			// control's view state.
			get { return ClientManager.ClientScriptMode; }
			set { ClientManager.ClientScriptMode = value; }
		}

		[DefaultValue("")]
		[Description("The name of a JavaScript function that should be invoked when the control's selected index is about to be changed.")]
		[Category("Client events")]
		public string SelectedIndexChangingScript
		{
			// Held in a plain field, not in view state. GetScriptDescriptors attaches the function
			// only when the name is non-empty.
			get { return selectedIndexChangingScript; }
			set { selectedIndexChangingScript = value; }
		}

		[Category("Client events")]
		[Description("The name of a JavaScript function that should be invoked when the control's selected index changes.")]
		[DefaultValue("")]
		public string SelectedIndexChangedScript
		{
			// Same rule as the changing script. The client raises it as "selectedIndexChanged".
			get { return selectedIndexChangedScript; }
			set { selectedIndexChangedScript = value; }
		}

		[Description("The name of a JavaScript function that is invoked when the control is loaded.")]
		[DefaultValue("")]
		[Category("Client events")]
		public string ControlLoadedScript
		{
			// Passed to the client as the "onLoaded" event when non-empty.
			get { return controlLoadedScript; }
			set { controlLoadedScript = value; }
		}

		#region Private members

		string licenseKey = String.Empty;
		/// <summary>
		/// Always reached through the Items getter, which creates it and starts tracking it.
		/// </summary>
		private DropDownItemCollection items;

		private string selectedIndexChangingScript = String.Empty;
		private string selectedIndexChangedScript = String.Empty;
		private string controlLoadedScript = String.Empty;

	
		/// <summary>
		/// A SelectedValue that matched no item when it was set. PerformDataBinding applies it
		/// again after loading new items.
		/// </summary>
		private string selectedValue;

		/// <summary>
		/// Set in OnPreRender and read in Render.
		/// </summary>
		private ScriptManager sm;
		/// <summary>
		/// Set only by the Theme setter and reported by IsThemed.
		/// </summary>
		private bool hasTheme;

		#endregion
	}
}
