using System;
using System.ComponentModel;
using System.Xml;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Collections;
using System.Security;
using System.Drawing;
using System.Reflection;
using System.IO;
using IxvoTran.Common.WebForms;
using IxvoTran.Licensing;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Represents an input control for text.
	/// </summary>
	[ValidationProperty("Value")]
	[Designer(typeof(Design.BaseDesigner))]
	public class TextBox : DataBoundControl, IScriptControl, IPostBackDataHandler, IStateManager, IThemable
	{
		string valueChangingScript = string.Empty;
		string valueChangedScript = string.Empty;
		string controlLoadedScript = string.Empty;
		string validateScript = string.Empty;
		string valueInvalidScript = string.Empty;
		string validationStateChangedScript = string.Empty;
		object dataItem;
		string oldValue;

		EventHandler<ValueChangedEventArgs<string>> valueChanged;
		EventHandler beginLoad;
		EventHandler endLoad;

		bool themed;

		/// <summary>
		/// Constructs a TextBox instance.
		/// </summary>
		public TextBox()
		{
		}

		ScriptManager manager;

		/// <summary>
		/// Initailizes the client component when page is rendered.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			new ClientManager().AddScriptsToPage(Page);

			manager = ScriptManager.GetCurrent(Page);
			if (manager == null)
				throw new HttpException(nameof(TextBox) + " requires ASP.NET AJAX.");

			manager.RegisterScriptControl(this);
			
			CombineClientStyles();

			base.OnPreRender(e);

			Page.ClientScript.RegisterHiddenField(this.StateFieldName, "");

			Page.RegisterRequiresPostBack(this);

			string script = "$get(\"" + this.ClientID + "\").control.saveClientState();";
			Page.ClientScript.RegisterOnSubmitStatement(
				this.GetType(), this.ClientID + "OnSubmitClientStateScript", script);
		}

		private void CombineClientStyles()
		{
			var defaultItems = new
			{
				StyleSheet = Page.ClientScript.GetWebResourceUrl(this.GetType(), nameof(TextBox) + ".css")
			};

			var link = new HtmlLink();

			if (Page.Header == null)
				return;

			var styleSheets = Page.Header.Controls.OfType<HtmlLink>()
				.Where(l => l.Href == defaultItems.StyleSheet).ToList();

			if (styleSheets.Count == 0)
			{
				link.Href = defaultItems.StyleSheet;
				link.Attributes.Add("rel", "stylesheet");
				link.Attributes.Add("type", "text/css");
				Page.Header.Controls.Add(link);
			}
		}

		/// <summary>
		/// Writes custom HTML, compatible with ASP.NET AJAX.
		/// </summary>
		/// <param name="writer"></param>
		protected override void Render(HtmlTextWriter writer)
		{
			string className = $"{nameof(TextBox)} {Theme}";

			Style defStyle = new Style();
			defStyle.Font.MergeWith(Font);

			if (!string.IsNullOrEmpty(Label))
			{
				if (LabelPosition != TabAlignment.None)
				{
					defStyle.AddAttributesToRender(writer);

					writer.AddAttribute(HtmlTextWriterAttribute.Class, className);
					writer.AddStyleAttribute("font-size", "1em");
					writer.RenderBeginTag(HtmlTextWriterTag.Span);
				}
			}

			if (!string.IsNullOrEmpty(Label))
			{
				if (LabelPosition == TabAlignment.Left ||
					LabelPosition == TabAlignment.Top)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
					writer.RenderBeginTag(HtmlTextWriterTag.Label);

					writer.Write(Label);

					writer.RenderEndTag();

					if (LabelPosition == TabAlignment.Top)
						writer.Write("<br />");
				}
			}

			if (!DesignMode)
			{
				manager.RegisterScriptDescriptors(this);		
				writer.AddStyleAttribute("display", "none");
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Class, className);

			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());

			if (Rows == 1)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());

			writer.AddStyleAttribute("font-size", "0px");

			if (!string.IsNullOrEmpty(Label))
			{
				if (LabelPosition == TabAlignment.Left)
				{
					writer.AddStyleAttribute("vertical-align", "middle");
				}
			}

			if (!string.IsNullOrEmpty(Label) && LabelPosition == TabAlignment.Right)
			{
				writer.AddStyleAttribute("vertical-align", "middle");
			}

			writer.AddAttribute("onkeydown", "return IxvoTran.UI.WebForms.TextBox.DoEnterPostBack(this, event);");

			base.Render(writer);

			if (!string.IsNullOrEmpty(Label))
			{
				if (LabelPosition == TabAlignment.Right ||
					LabelPosition == TabAlignment.Bottom)
				{
					if (LabelPosition == TabAlignment.Bottom)
						writer.Write("<br />");

					writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
					writer.RenderBeginTag(HtmlTextWriterTag.Label);

					writer.Write(Label);

					writer.RenderEndTag();
				}
			}

			if (!string.IsNullOrEmpty(Label))
			{
				if (LabelPosition != TabAlignment.None)
					writer.RenderEndTag();
			}
		}

		/// <summary>
		/// Writes the control's input element HTML. This method
		/// is called by the <see cref="Render"/> method.
		/// </summary>
		/// <param name="writer"></param>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (DesignMode && Page != null)
			{
				string defaultCssLink = Page.ClientScript.GetWebResourceUrl(this.GetType(), nameof(TextBox) + ".css");
				writer.Write("<link href=\"" + defaultCssLink + "\" type=\"text/css\" rel=\"Stylesheet\" class=\"Telerik_stylesheet\"></link>");
			}

			Style defStyle = new Style();
			defStyle.Font.MergeWith(Font);

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "display");
			writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, TextAlignment.ToString().ToLowerInvariant());
			if (!BackColor.IsEmpty)
				writer.AddStyleAttribute(
					HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(BackColor));

			if (!ForeColor.IsEmpty)
				writer.AddStyleAttribute(
					HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(ForeColor));

			if (Rows == 1)
			{
				writer.AddStyleAttribute("min-height", Height.ToString());

				writer.AddStyleAttribute("height", Height.ToString());
			}
			else
				writer.AddStyleAttribute("overflow-y", "auto");

			defStyle.AddAttributesToRender(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Span);

			if (string.IsNullOrEmpty(Value))
				writer.Write(EmptyText);
			else writer.Write(HttpUtility.HtmlEncode(Value));
			writer.RenderEndTag();

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "input");
			writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, TextAlignment.ToString().ToLowerInvariant());
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");

			if (!BackColor.IsEmpty)
				writer.AddStyleAttribute(
					HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(BackColor));

			if (!ForeColor.IsEmpty)
				writer.AddStyleAttribute(
					HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(ForeColor));

			if (MaxLength != 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Maxlength, MaxLength.ToString());

			defStyle.AddAttributesToRender(writer);

			if (!DesignMode)
				writer.AddAttribute(HtmlTextWriterAttribute.Value, Value);

			if (Rows == 1)
				writer.RenderBeginTag(HtmlTextWriterTag.Input); // Start tag
			else
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Rows, Rows.ToString());
				writer.AddStyleAttribute("overflow-y", "auto");
				writer.RenderBeginTag(HtmlTextWriterTag.Textarea); // Start tag
			}

			writer.RenderEndTag();
		}

		/// <summary>
		/// Gets or sets the field from the data source to bind to the Text property of the control.
		/// </summary>
		[Description("The field from the data source to bind to the Text property of the control."),
		DefaultValue("")]
		public string DataValueField
		{
			get
			{
				if (ViewState["DataValueField"] == null)
					return string.Empty;

				return (string)ViewState["DataValueField"];
			}
			set
			{
				ViewState["DataValueField"] = value;

				if (Initialized)
					OnDataPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the data item bound to the control.
		/// </summary>
		[Description("The data item bound to the control.")]
		[DefaultValue(null)]
		public object DataItem
		{
			get
			{
				return dataItem;
			}
			internal set
			{
				dataItem = value;
			}
		}

		/// <summary>
		/// Retrieves the data from the associated data source and binds it to the control.
		/// </summary>
		protected override void PerformSelect()
		{
			if (!IsBoundUsingDataSourceID)
				OnDataBinding(EventArgs.Empty);

			GetData().Select(CreateDataSourceSelectArguments(), delegate (IEnumerable data)
			{
				if (IsBoundUsingDataSourceID)
					OnDataBinding(EventArgs.Empty);

				PerformDataBinding(data);
			});

			RequiresDataBinding = false;
			MarkAsDataBound();
			OnDataBound(EventArgs.Empty);
		}

		/// <summary>
		/// Performs the actual custom data binding.
		/// </summary>
		/// <param name="retrievedData"></param>
		protected override void PerformDataBinding(IEnumerable retrievedData)
		{
			base.PerformDataBinding(retrievedData);

			if (retrievedData != null)
			{
				IEnumerator enumerator = retrievedData.GetEnumerator();
				if (!enumerator.MoveNext())
					return;

				string textValue = null;
				DataItem = enumerator.Current;

				if (DesignMode)
					textValue = "DataSource.Text";
				else if (!string.IsNullOrEmpty(DataValueField))
					textValue =
					   DataBinder.GetPropertyValue(enumerator.Current, DataValueField, null);
				else
				{
					PropertyDescriptorCollection propDescs = TypeDescriptor.GetProperties(enumerator.Current);
					if (propDescs.Count >= 1)
					{
						if (propDescs[0].GetValue(enumerator.Current) != null)
							textValue = propDescs[0].GetValue(enumerator.Current).ToString();
					}
				}

				Value = textValue;
			}
		}

		/// <summary>
		/// Returns an enumeration of the <see cref="T:System.Web.UI.ScriptDescriptor"></see> objects that represent the ECMAScript (JavaScript) client component that is mapped to the server control.
		/// </summary>
		/// <returns>An enumeration of <see cref="T:System.Web.UI.ScriptDescriptor" /> objects.</returns>
		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
		{
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.UI.WebForms.TextBox", this.ClientID);

			JavaScriptSerializer serializer = new JavaScriptSerializer();

			if (!string.IsNullOrEmpty(validateScript))
				descriptor.AddEvent("validate", validateScript);

			if (!string.IsNullOrEmpty(valueInvalidScript))
				descriptor.AddEvent("invalidValue", valueInvalidScript);

			if (!string.IsNullOrEmpty(validationStateChangedScript))
				descriptor.AddEvent("validationStateChanged", validationStateChangedScript);

			if (!string.IsNullOrEmpty(valueChangingScript))
				descriptor.AddEvent("valueChanging", valueChangingScript);

			if (!string.IsNullOrEmpty(valueChangedScript))
				descriptor.AddEvent("valueChanged", valueChangedScript);

			if (!string.IsNullOrEmpty(controlLoadedScript))
				descriptor.AddEvent("load", controlLoadedScript);

			descriptor.AddProperty("enabled", Enabled);
			descriptor.AddProperty("autoPostBack", AutoPostBack);

			descriptor.AddProperty("allowEmptyInput", AllowEmptyInput);
			descriptor.AddProperty("submitOnEnter", SubmitOnEnter);
			descriptor.AddProperty("value", Value);
			descriptor.AddProperty("emptyText", EmptyText);

			return new ScriptDescriptor[] { descriptor };
		}

		/// <summary>
		/// Returns an enumeration of <see cref="T:System.Web.UI.ScriptReference"></see> objects that define script resources that the control requires.
		/// </summary>
		/// <returns>An enumeration of <see cref="T:System.Web.UI.ScriptReference" /> objects.</returns>
		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
		{
			return new List<ScriptReference>
			{
				new ScriptReference("IxvoTran.Common.WebForms.ClientUtilities.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.Common.WebForms.DomUtility.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.Common.WebForms.ScriptHelpers.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.Common.WebForms.PropertySaver.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.Common.WebForms.EventHandlerList.js", this.GetType().Assembly.FullName),
				new ScriptReference("IxvoTran.Common.WebForms.Structures.js", this.GetType().Assembly.FullName),
				new ScriptReference("TextBox.js", this.GetType().Assembly.FullName)
			};
		}


		/// <summary>
		/// When implemented by a class, processes postback data for an ASP.NET server control.
		/// </summary>
		/// <param name="postDataKey">The key identifier for the control.</param>
		/// <param name="postCollection">The collection of all incoming name values.</param>
		/// <returns>
		/// true if the server control's state changes as a result of the postback; otherwise, false.
		/// </returns>
		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			bool changed = false;

			string state = postCollection[StateFieldName];
			if (!string.IsNullOrEmpty(state) && Enabled)
			{
				JavaScriptSerializer jss = new JavaScriptSerializer();

				var states = jss.Deserialize<Dictionary<string, object>>(state);
				Enabled = (bool)states["enabled"];
				AutoPostBack = (bool)states["autoPostBack"];
				AllowEmptyInput = (bool)states["allowEmptyInput"];
				SubmitOnEnter = (bool)states["submitOnEnter"];
				oldValue = Value;

				if (states["value"] == null)
					Value = "";
				else Value = states["value"].ToString();

				if (oldValue != Value)
				{
					changed = true;
				}
			}

			return changed;
		}

		/// <summary>
		/// Invokes operations when the content of an input control has been updated by a post back.
		/// </summary>
		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			OnValueChanged(new ValueChangedEventArgs<string>(oldValue, Value));
		}

		#region IStateManager Interface

		/// <summary>
		/// norefdoc
		/// </summary>
		bool IStateManager.IsTrackingViewState
		{
			get { return ((IStateManager)ViewState).IsTrackingViewState; }
		}

		/// <summary>
		/// norefdoc
		/// </summary>
		void IStateManager.LoadViewState(object state)
		{
			if (state != null)
				((IStateManager)ViewState).LoadViewState(state);
		}

		/// <summary>
		/// norefdoc
		/// </summary>
		object IStateManager.SaveViewState()
		{
			return ((IStateManager)ViewState).SaveViewState();
		}

		/// <summary>
		/// norefdoc
		/// </summary>
		void IStateManager.TrackViewState()
		{
			((IStateManager)ViewState).TrackViewState();
		}

		#endregion

		#region Persistence

		/// <summary>
		/// Serializes the object state to a file.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="includeUnalteredProperties">if set to <c>true</c> will include unaltered properties in the file.</param>
		/// <remarks>
		/// If the <b>includeUnalteredProperties</b> flag is set to true, all properties are serialized. Otherwise,
		/// only the properties whose values are different from the default ones are saved, thus decreasing the generated file size.
		/// </remarks>
		public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
		{
			XmlDocument document = new XmlDocument();
			SaveToXml(document, includeUnalteredProperties);
			document.Save(fileName);
		}

		/// <summary>
		/// Serializes the object state to an XML document.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <param name="includeUnalteredProperties">if set to <c>true</c> will include unaltered properties in the file.</param>
		/// <remarks>
		/// If the <b>includeUnalteredProperties</b> flag is set to true, all properties are serialized in the document. Otherwise,
		/// only the properties whose values are different from the default ones are saved, thus decreasing the generated document size.
		/// </remarks>
		public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
		{
			int currentFormat = XmlPersistContext.LatestFormat;

			XmlElement root = document.CreateElement(XmlTags.Root);
			root.SetAttribute(XmlTags.Format, currentFormat.ToString());
			if (document.DocumentElement != null)
				document.DocumentElement.AppendChild(root);
			else document.AppendChild(root);

			XmlPersistContext ctx = new XmlPersistContext(this, document, currentFormat);
			ctx.IncludeUnalteredProperties = includeUnalteredProperties;

			WriteObject(XmlTags.TextBox, root, ctx);
		}

		/// <summary>
		/// Deserializes the object state from a file.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="loadProperties">if set to <c>true</c> will restore the settings loaded from the file; otherwise, they will be discarded.</param>
		/// <remarks>
		/// Use the <b>loadProperties</b> flag to load and discard the properties. This can be useful for re-initializing 
		/// the objects with their properties after the document was sucessfully loaded.
		/// </remarks>
		public void LoadFromXml(string fileName, bool loadProperties = true)
		{
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.Load(fileName);
			LoadFromXml(document, loadProperties);
		}

		/// <summary>
		/// Deserializes the object state from an XML document.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <param name="loadProperties">if set to <c>true</c> will restore the settings loaded from the document; otherwise, they will be discarded.</param>
		/// <remarks>
		/// Use the <b>loadProperties</b> flag to load and discard the properties. This can be useful for re-initializing 
		/// the objects with their properties after the document was sucessfully loaded.
		/// </remarks>
		public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
		{
			XmlElement root;
			if (document.DocumentElement.Name == XmlTags.Root)
				root = document[XmlTags.Root];
			else root = document.DocumentElement[XmlTags.Root];

			int currentFormat = int.Parse(root.GetAttribute(XmlTags.Format));
			XmlPersistContext ctx = new XmlPersistContext(this, document, currentFormat);

			try
			{
				OnBeginLoad(EventArgs.Empty);

				if (loadProperties)
					ReadObject(XmlTags.TextBox, root, ctx);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				OnEndLoad(EventArgs.Empty);
			}
		}

		internal void WriteObject(string objectName, XmlElement parent, XmlPersistContext ctx)
		{
			var root = ctx.AddChildElement(objectName, parent);

			bool save = ctx.IncludeUnalteredProperties;

			if (save || Theme != ThemeType.Standard)
				ctx.WriteEnum(Theme, XmlTags.Theme, root);

			if (save || Width != Unit.Pixel(154))
				ctx.WriteUnit(this.Width, XmlTags.Width, root);

			if (save || Height != Unit.Pixel(22))
				ctx.WriteUnit(this.Height, XmlTags.Height, root);

			if (save || !string.IsNullOrEmpty(this.CssClass))
				ctx.WriteString(this.CssClass, XmlTags.CssClass, root);

			if (save || AutoPostBack)
				ctx.WriteBool(AutoPostBack, XmlTags.AutoPostBack, root);

			if (save || !AllowEmptyInput)
				ctx.WriteBool(AllowEmptyInput, XmlTags.AllowEmptyInput, root);

			if (save|| !string.IsNullOrEmpty(DataValueField))
				ctx.WriteString(DataValueField, XmlTags.DataValueField, root);

			if (save || !string.IsNullOrEmpty(Label))
				ctx.WriteString(Label, XmlTags.Label, root);

			if (save || LabelPosition != TabAlignment.Left)
				ctx.WriteEnum(LabelPosition, XmlTags.LabelPosition, root);

			if (save || !SubmitOnEnter)
				ctx.WriteBool(SubmitOnEnter, XmlTags.SubmitOnEnter, root);

			if (save || TextAlignment != TextAlignment.Left)
				ctx.WriteEnum(TextAlignment, XmlTags.TextAlignment, root);

			if (save || !string.IsNullOrEmpty(EmptyText))
				ctx.WriteString(EmptyText, XmlTags.EmptyText, root);

			if (save || MaxLength != 0)
				ctx.WriteInt(MaxLength, XmlTags.MaxLength, root);

			if (save || Rows != 1)
				ctx.WriteInt(Rows, XmlTags.Rows, root);

			if (save || !string.IsNullOrEmpty(Value))
				ctx.WriteString(Value, XmlTags.Value, root);
		}

		internal void ReadObject(string objectName, XmlElement parent, XmlPersistContext ctx)
		{
			XmlElement root = parent.SelectSingleNode(objectName) as XmlElement;
			if (root == null)
				throw new FileLoadException("Missing root node in persistence file");

			Theme = (ThemeType)ctx.ReadEnum(XmlTags.Theme, root, ThemeType.Standard);
			Width = ctx.ReadUnit(XmlTags.Width, root, Unit.Pixel(154));
			Height = ctx.ReadUnit(XmlTags.Height, root, Unit.Pixel(22));
			CssClass = ctx.ReadString(XmlTags.CssClass, root, "");
			AutoPostBack = ctx.ReadBool(XmlTags.AutoPostBack, root, false);
			AllowEmptyInput = ctx.ReadBool(XmlTags.AllowEmptyInput, root, true);
			DataValueField = ctx.ReadString(XmlTags.DataValueField, root, "");
			Label = ctx.ReadString(XmlTags.Label, root, "");
			LabelPosition = (TabAlignment)ctx.ReadEnum(XmlTags.LabelPosition, root, TabAlignment.Left);
			SubmitOnEnter = ctx.ReadBool(XmlTags.SubmitOnEnter, root, true);
			TextAlignment = (TextAlignment)ctx.ReadEnum(XmlTags.TextAlignment, root, TextAlignment.Left);
			EmptyText = ctx.ReadString(XmlTags.EmptyText, root, "");
			MaxLength = ctx.ReadInt(XmlTags.MaxLength, root, 0);
			Rows = ctx.ReadInt(XmlTags.Rows, root, 1);
			Value = ctx.ReadString(XmlTags.Value, root, "");
		}

		#region public Properties

		/// <summary>
		/// Gets or sets a value indicating whether the value gets posted back
		/// to the server automatically after a change.
		/// </summary>
		[Description("indicating whether the control will post back to the " +
			"server when the value has changed."), DefaultValue(false)]
		[Category("Behavior")]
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
		/// Gets or sets the width of the control.
		/// </summary>
		/// <value></value>
		/// <returns>A <see cref="T:System.Web.UI.WebControls.Unit"></see> that represents the width of the control. The default is 154 pixels.</returns>
		[DefaultValue(typeof(Unit), "154px"), Description("The width of the control.")]
		public override Unit Width
		{
			get
			{
				if (ViewState["Width"] == null)
					return new Unit("154px");

				return (Unit)ViewState["Width"];
			}
			set
			{
				ViewState["Width"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the control.
		/// </summary>
		/// <value></value>
		/// <returns>A <see cref="T:System.Web.UI.WebControls.Unit"></see> that represents the height of the control. The default is 22 pixels.</returns>
		[DefaultValue(typeof(Unit), "22px"), Description("The height of the control.")]
		public override Unit Height
		{
			get
			{
				if (ViewState["Height"] == null)
					return new Unit("22px");

				return (Unit)ViewState["Height"];
			}
			set
			{
				ViewState["Height"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the text of the control.
		/// </summary>
		/// <value></value>
		/// <returns>The text of the control. The default is <see cref="F:System.String.Empty"></see>.</returns>
		[DefaultValue(""), Description("The text of the control.")]
		public string Text
		{
			get
			{
				return this.Value;
			}
			set
			{
				this.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the text of the control.
		/// </summary>
		/// <value></value>
		/// <returns>The text of the control. The default is <see cref="F:System.String.Empty"></see>.</returns>
		[DefaultValue(""), Description("The text of the control.")]
		public string Value
		{
			get
			{
				if (ViewState["Value"] == null)
					return string.Empty;

				return (string)ViewState["Value"];
			}
			set
			{
				ViewState["Value"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates a message to display when
		/// this TextBox is empty. This property can be used to set the
		/// initial prompt.
		/// </summary>
		/// 
		[DefaultValue(""), Description("The text to be displayed when the control's value is not set.")]
		public string EmptyText
		{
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
		/// Gets or sets a value that indicates the caption of this TextBox.
		/// </summary>
		/// 
		[DefaultValue(""), Category("Appearance"), Description("The caption of the control.")]
		public string Label
		{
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
		/// Gets or sets the caption justification.
		/// </summary>
		/// 
		[DefaultValue(TabAlignment.Left), Category("Appearance"), Description("The caption alignment.")]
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
		/// Gets or sets value that indicates the maximum number of
		/// characters that this TextBox is permitted to contain. By
		/// default, this property is not set.
		/// </summary>
		/// 
		[Category("Behavior"), DefaultValue(0),
		Description("The maximum number of characters that can be entered.")]
		public int MaxLength
		{
			get
			{
				if (ViewState["MaxLength"] == null)
					return 0;

				return (int)ViewState["MaxLength"];
			}
			set
			{
				ViewState["MaxLength"] = value;
			}
		}

		/// <summary>
		/// Gets or sets value that indicates the number of rows
		/// that this TextBox currently displays.
		/// </summary>
		/// 
		[DefaultValue(1), Category("Appearance"), Description("The number of rows.")]
		public int Rows
		{
			get
			{
				if (ViewState["Rows"] == null)
					return 1;

				return (int)ViewState["Rows"];
			}
			set
			{
				ViewState["Rows"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the theme applied to the control.
		/// </summary>
		[Category("Appearance"), DefaultValue(ThemeType.Standard),
		 Description("The theme applied to the control.")]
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
				if (value == ThemeType.Inherit)
				{
					ViewState["Theme"] = ThemeType.Standard;
					themed = false;
				}
				else
				{
					ViewState["Theme"] = value;
					themed = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the text
		/// that is displayed in the TextBox
		/// control
		/// </summary>
		[DefaultValue(TextAlignment.Left),
		Category("Appearance"),
		Description("The alignment of the text inside the control.")]
		public TextAlignment TextAlignment
		{
			get
			{
				if (ViewState["TextAlignment"] == null)
					return TextAlignment.Left;

				return (TextAlignment)ViewState["TextAlignment"];
			}
			set
			{
				ViewState["TextAlignment"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether SubmitOnEnter will submit
		/// the form on pressing the Enter key.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if SubmitOnEnter is enabled when Enter key is pressed; otherwise, <c>false</c>.
		/// </value>
		[DefaultValue(true),
		Category("Behavior"),
		Description("Indicating whether the control will " +
					 "submit the form on pressing the Enter key.")]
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
		/// Gets or sets a value indicating whether empty input is considered valid.
		/// </summary>
		/// <value>
		///		<c>true</c> if empty input is considered valid; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>When true, the control does not validate empty input,
		/// just like the controls of .NET WebForms.</remarks>
		[Category("Behavior"),
		Description("true if empty input will be considered valid, otherwise false."),
		DefaultValue(true)]
		public bool AllowEmptyInput
		{
			get
			{
				if (ViewState["AllowEmptyInput"] == null)
					return true;

				return (bool)ViewState["AllowEmptyInput"];
			}
			set
			{
				ViewState["AllowEmptyInput"] = value;
			}
		}

		/// <summary>
		///Gets a value indicating whether the input is themed.
		/// </summary>
		/// <value><c>true</c> if the input is themed; otherwise, <c>false</c>.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsThemed
		{
			get { return themed; }
		}

		#region protected Properties

		string licenseKey = "";

		/// <summary>
		/// Gets or sets the license key of the control.
		/// </summary>
		[DefaultValue(""), Description("The license key of the control.")]
		public string LicenseKey
		{
			get { return licenseKey; }
			set
			{
				if (licenseKey == value)
					return;

				licenseKey = value;

				IxvoTran.Licensing.LicenseManager.AddLicense(value);
			}
		}

		internal bool HasValidLicense
		{
			get
			{
				ReleaseDateAttribute rd = (ReleaseDateAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(
					typeof(ReleaseDateAttribute), false)[0];

				return IxvoTran.Licensing.LicenseManager.CheckLicense(
					rd.ToDateTime(),
					new string[] { "LICENSE_PRODUCT_ID_1", "LICENSE_PRODUCT_ID_2" }) == KeyValidity.Valid;
			}
		}

		#endregion

		internal string StateFieldName
		{
			get
			{
				return ClientID + "_state";
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// When overridden in a derived class, gets the
		/// <see cref="T:System.Web.UI.HtmlTextWriterTag"></see> value that corresponds to this Web server control. This property is used primarily by control developers.
		/// </summary>
		/// <value></value>
		/// <returns>One of the <see cref="T:System.Web.UI.HtmlTextWriterTag"></see> enumeration values.</returns>
		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Div; }
		}

		/// <summary>
		/// Controls the ClientScriptManager instance, that
		/// manages the JavaScript code injected in the client
		/// code of the page.
		/// </summary>
		public ClientScriptMode ClientScriptMode
		{
			get
			{
				return ClientManager.ClientScriptMode;
			}
			set
			{
				ClientManager.ClientScriptMode = value;
			}
		}


		/// <summary>
		/// Gets or sets the name of a JavaScript function that should be
		/// invoked when the value is about to be changed.
		/// </summary>
		/// 
		[DefaultValue(""), Category("Client events"),
		Description("The name of a JavaScript function that should be invoked " +
		 "when the value is about to be changed.")]
		public string ValueChangingScript
		{
			get { return valueChangingScript; }
			set { valueChangingScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that should be
		/// invoked when the value changes.
		/// </summary>
		/// 
		[DefaultValue(""), Category("Client events"),
		Description("The name of a JavaScript function that should be " +
			 "invoked when the value changes.")]
		public string ValueChangedScript
		{
			get { return valueChangedScript; }
			set { valueChangedScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is
		/// invoked when the control is loaded.
		/// </summary>
		/// 
		[DefaultValue(""), Category("Client events"),
		Description("The name of a JavaScript function that is invoked " +
		 "when the control is loaded.")]
		public string ControlLoadedScript
		{
			get { return controlLoadedScript; }
			set { controlLoadedScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that should be
		/// invoked when the control's value is validating.
		/// </summary>
		/// 
		[DefaultValue(""), Category("Client events"),
		Description("The name of a JavaScript function that should be invoked " +
		  "when the control's value is validating.")]
		public string ValidateScript
		{
			get { return validateScript; }
			set { validateScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that should be
		/// invoked when the control's value is invalid.
		/// </summary>
		/// 
		[DefaultValue(""), Category("Client events"),
		Description("The name of a JavaScript function that should be " +
			 "invoked when the control's value is invalid.")]
		public string ValueInvalidScript
		{
			get { return valueInvalidScript; }
			set { valueInvalidScript = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that should be
		/// invoked when the validation state of the control changes.
		/// </summary>
		/// 
		[DefaultValue(""), Category("Client events"),
		Description("The name of a JavaScript function that should be " +
			 "invoked when the validation state of the control changes.")]
		public string ValidationStateChangedScript
		{
			get { return validationStateChangedScript; }
			set { validationStateChangedScript = value; }
		}

		/// <summary>
		/// Occurs when the value is changed.
		/// </summary>
		/// 
		[Category("Misc"),
		Description("Raised when the value changes.")]
		public event EventHandler<ValueChangedEventArgs<string>> ValueChanged
		{
			add { valueChanged += value; }
			remove { valueChanged -= value; }
		}

		/// <summary>
		/// Raises the ValueChanged event.
		/// </summary>
		///
		protected virtual void OnValueChanged(ValueChangedEventArgs<string> e)
		{
			if (valueChanged != null)
				valueChanged(this, e);
		}

		/// <summary>
		/// Occurs when the component has began loading its state.
		/// </summary>
		[Category("Misc"),
		Description("Raised when the component starts loading data from a file or memory stream.")]
		public event EventHandler BeginLoad
		{
			add { beginLoad += value; }
			remove { beginLoad -= value; }
		}

		/// <summary>
		/// Raises the <see cref="BeginLoad"/> event.
		/// </summary>
		protected virtual void OnBeginLoad(EventArgs e)
		{
			if (beginLoad != null)
				beginLoad(this, e);
		}

		/// <summary>
		/// Occurs when the component has completed loading its state.
		/// </summary>
		[Category("Misc"),
		Description("Raised when the component ends loading data from a file or memory stream.")]
		public event EventHandler EndLoad
		{
			add { endLoad += value; }
			remove { endLoad -= value; }
		}

		/// <summary>
		/// Raises the <see cref="EndLoad"/> event.
		/// </summary>
		protected virtual void OnEndLoad(EventArgs e)
		{
			if (endLoad != null)
				endLoad(this, e);
		}
	}
}
