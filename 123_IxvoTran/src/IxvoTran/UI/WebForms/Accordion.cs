using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;

using Pair = System.Web.UI.Pair;
using System.ComponentModel;
using System.Reflection;
using IxvoTran.Licensing;
using System.Xml;
using System.Web.UI.WebControls;
using System.Web;
using System.Text;
using System.Collections.Specialized;
using System.Web.Script.Serialization;
using System.Drawing.Design;
using System.Web.UI.HtmlControls;
using System.Linq;
using IxvoTran.UI.WebForms.Design;

namespace IxvoTran.UI.WebForms 
{
  /// <summary>
  /// Displays collapsible items, providing an interface similar to an outlook bar.
  /// </summary>
  [Designer(typeof(AccordionDesigner))]
  public class Accordion : WebControl, IScriptControl, IPostBackDataHandler, IHostControl, IThemable, INamingContainer
  {
    /// <summary>
    /// Occurs when the <see cref="SelectedIndex"/> property has changed.
    /// </summary>
    [Category("Misc")]
    [Description("Raised when the value of the SelectedIndex property has changed.")]
    public event EventHandler<EventArgs> SelectedIndexChanged;

    /// <summary>
    /// Raises the <see cref="SelectedIndexChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> object that contains the event data. </param>
    protected virtual void OnSelectedIndexChanged(EventArgs e)
    {
      if (SelectedIndexChanged != null)
        SelectedIndexChanged(this, e);
    }

    /// <summary>
    /// Occurs when the user selects a <see cref="AccordionItem"/> in the control.
    /// </summary>
    [Category("Misc")]            
    [Description("Raised when a item is selected.")]
    public event EventHandler<AccordionEventArgs> Selected;

    /// <summary>
    /// Raises the <see cref="Selected"/> event.
    /// </summary>
    /// <param name="e">An <see cref="AccordionEventArgs"/> object that contains the event data. </param>
    protected virtual void OnSelected(AccordionEventArgs e)
    {
      if (Selected != null)
        Selected(this, e);
    }

    /// <summary>
    /// Occurs when the user deselects a <see cref="AccordionItem"/> in the control.
    /// </summary>
    [Category("Misc")]            
    [Description("Raised when a item is deselected.")]
    public event EventHandler<AccordionEventArgs> Deselected;

    /// <summary>
    /// Raises the <see cref="Deselected"/> event.
    /// </summary>
    /// <param name="e">An <see cref="AccordionEventArgs"/> object that contains the event data. </param>
    protected virtual void OnDeselected(AccordionEventArgs e)
    {
      if (Deselected != null)
        Deselected(this, e);
    }

    /// <summary>
    /// Occurs when the component starts loading data from a file or memory stream.
    /// </summary>
    [Category("Misc")]            
    [Description("Raised when the component starts loading data from a file or memory stream.")]
    public event EventHandler BeginLoad;

    /// <summary>
    /// Raises the <see cref="BeginLoad"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> object that contains the event data. </param>
    protected virtual void OnBeginLoad(EventArgs e)
    {
      if (BeginLoad != null)
        BeginLoad(this, e);
    }
    
    /// <summary>
    /// Occurs when the component ends loading data from a file or memory stream.
    /// </summary>
    [Category("Misc")]            
    [Description("Raised when the component ends loading data from a file or memory stream.")]
    public event EventHandler EndLoad;

    /// <summary>
    /// Raises the <see cref="EndLoad"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> object that contains the event data. </param>
    protected virtual void OnEndLoad(EventArgs e)
    {
      if (EndLoad != null)
        EndLoad(this, e);
    }

    /// <summary>
    /// Occurs when a new <see cref="AccordionItem"/> is created in the control.
    /// </summary>
    [Category("Misc")]       
    [Description("Raised when an AccorionItem is created.")]
    public event EventHandler<AccordionItemEventArgs> AccordionItemCreated;

    /// <summary>
    /// Raises the <see cref="AccordionItemCreated"/> event.
    /// </summary>
    /// <param name="e">An <see cref="AccordionItemEventArgs"/> object that contains the event data.</param>
    protected virtual void OnAccordionItemCreated(AccordionItemEventArgs e)
    {
      if (AccordionItemCreated != null)
        AccordionItemCreated(this, e);
    }

    /// <summary>
    /// Occurs when an <see cref="AccordionItem"/> is removed from the control.
    /// </summary>
    [Category("Misc")]       
    [Description("Raised when an AccorionItem is deleted.")]
    public event EventHandler<AccordionItemEventArgs> AccordionItemDeleted;



    /// <summary>
    /// Raises the <see cref="AccordionItemDeleted"/> event.
    /// </summary>
    /// <param name="e">An <see cref="AccordionItemEventArgs"/> object that contains the event data.</param>
    protected virtual void OnAccordionItemDeleted(AccordionItemEventArgs e)
    {
      if (AccordionItemDeleted != null)
        AccordionItemDeleted(this, e);
    }

    public Accordion()
      : base(System.Web.UI.HtmlTextWriterTag.Div)
    {
      Width = new Unit(400, UnitType.Pixel);
      Height = new Unit(300, UnitType.Pixel);
      SelectedIndex = -1;
      AutoPostBack = false;
      itemsAdded = new List<AccordionItem>();
      itemsRemoved = new List<AccordionItem>();
    }

    private string GetStringItems()
    {
      StringBuilder sb = new StringBuilder("[");

      foreach (AccordionItem item in this.Items)
      {
        sb.AppendFormat("{{id: '{0}'}},",
          item.ClientID);

        sb.Append("");
      }
      if (sb.Length > 1)
        sb.Remove(sb.Length - 1, 1);
      sb.Append("]");
      return sb.ToString();
    }

    private AccordionItem FindItemBase(string itemID)
    {
      foreach (AccordionItem item in Controls)
        if (item.ClientID == itemID || this.ClientID + ":" + item.ClientID == itemID || item.ID == itemID)
          return item;
      return null;
    }

    protected override void CreateChildControls()
    {
      Controls.Clear();
      foreach (AccordionItem item in Items)
      {
        item.ParentHost = this;
        Controls.Add(item);
      }
    }
    public override void DataBind()
    {
      CreateChildControls();
      this.ChildControlsCreated = true;
      base.DataBind();
    }
    public override ControlCollection Controls
    {
      get
      {
        EnsureChildControls();
        return base.Controls;
      }
    }
    protected override void OnPreRender(EventArgs e)
    {
      bool added = new IxvoTran.Common.WebForms.ClientManager().AddScriptsToPage(this.Page);

      sm = ScriptManager.GetCurrent(Page);
      if (sm == null)
        throw new HttpException("A ScriptManager control must exist on the current page.");

      sm.RegisterScriptControl(this);

      AddStyles();

      base.OnPreRender(e);

      Page.ClientScript.RegisterHiddenField(StateFieldName, "");
      Page.RegisterRequiresPostBack(this);
    }

    private void AddStyles()
    {
      var location = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "IxvoTran.UI.WebForms.UI.WebForms.Resources.Styles.accordion.css");
      var link = new System.Web.UI.HtmlControls.HtmlLink();
      if (Page.Header != null && Page.Header.Controls.OfType<HtmlLink>().Where(c => c.Href == location).ToList().Count == 0)
      {
        link.Href = location;
        link.Attributes.Add("data-links", "jQueryStyles");
        link.Attributes.Add("rel", "stylesheet");

        if (Page.Header != null)
          Page.Header.Controls.Add(link);
      }
    }

    protected override void Render(HtmlTextWriter writer)
    {
      if (!DesignMode)
        sm.RegisterScriptDescriptors(this);

      string cssClass = "mf_accordion mf_" + Theme.ToString();

      if (!string.IsNullOrEmpty(CssClass))
        cssClass += " " + CssClass;

      writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);

      writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
      writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());

      base.Render(writer);

      if (!DesignMode)
      {
        StringBuilder startup = new StringBuilder();

        startup.Append("  {\n");
        startup.Append(string.Format("  var mf_Accordion = new IxvoTran.UI.WebForms.UI.WebForms.Components.Controls.Accordion();\n", this.ClientID));
        startup.Append("  mf_Accordion.placeholderInstance('" + this.ClientID + "', '" + this.ClientID + "'); \n");
        startup.Append("   };\n");

        ScriptManager.RegisterStartupScript(this, this.GetType(), "cntrl_" + this.ClientID, startup.ToString(), true);
      }
    }
    protected override void RenderContents(HtmlTextWriter output)
    {
      output.AddAttribute(HtmlTextWriterAttribute.Class, "mf_accordion_placeholder");

      output.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
      output.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
      output.RenderBeginTag(HtmlTextWriterTag.Div);
      output.RenderEndTag();
      base.RenderContents(output);
    }

    protected override object SaveViewState()
    {
      object[] saveState = new object[2];
      saveState[0] = base.SaveViewState();
      saveState[1] = Items == null ? null : ((IStateManager)Items).SaveViewState();

      return saveState;
    }

    protected override void LoadViewState(object savedState)
    {
      if (savedState != null)
      {
        object[] state = (object[])savedState;
        base.LoadViewState(state[0]);
        ((IStateManager)(Items)).LoadViewState(state[1]);
      }
    }


    protected override void TrackViewState()
    {
      base.TrackViewState();
      if (Items != null)
        ((IStateManager)Items).TrackViewState();
    }

    #region IScriptControl Members
    IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
    {
      ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.UI.WebForms.UI.WebForms.Components.Controls.Accordion", this.ClientID);

      JavaScriptSerializer serializer = new JavaScriptSerializer();

      if (!string.IsNullOrEmpty(ActiveItemChangingScript))
        descriptor.AddEvent("itemChanging", ActiveItemChangingScript);

      if (!string.IsNullOrEmpty(ActiveItemChangedScript))
        descriptor.AddEvent("itemChanged", ActiveItemChangedScript);

      if (!string.IsNullOrEmpty(ControlLoadedScript))
        descriptor.AddEvent("controlLoaded", ControlLoadedScript);

      descriptor.AddProperty("width", Width.ToString());
      descriptor.AddProperty("height", Height.ToString());
      descriptor.AddProperty("items", serializer.Deserialize<Object>(GetStringItems().ToString()));
      descriptor.AddProperty("selectedIndex", this.SelectedIndex);
      descriptor.AddProperty("autoPostBack", AutoPostBack);
      descriptor.AddProperty("enabled", Enabled);
      return new ScriptDescriptor[] { descriptor };
    }

    IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
    {
      return new List<ScriptReference>()
        {
            new ScriptReference("Scripts.accordion.js", this.GetType().Assembly.FullName),
            new ScriptReference("Framework.Components.base.js", this.GetType().Assembly.FullName),
            new ScriptReference("Framework.Util.uiUtils.js", this.GetType().Assembly.FullName),
            new ScriptReference("Framework.Components.Controls.placeholder.js", this.GetType().Assembly.FullName),
            new ScriptReference("Framework.Components.Controls.inheritor.js", this.GetType().Assembly.FullName),
            new ScriptReference("Framework.Components.widget.js", this.GetType().Assembly.FullName),
            new ScriptReference("Framework.Components.UIComponents.overlay.js", this.GetType().Assembly.FullName),
            new ScriptReference("Framework.Components.Controls.control.js", this.GetType().Assembly.FullName)
        };
    }
    #endregion

    #region IPostBackDataHandler Members
    public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
    {
      EnsureChildControls();

      bool dataChanged = false;

      // a control disabled on the server keeps its server-side state
      if (!IsEnabled)
        return false;

      string data = postCollection[StateFieldName];

      if (!String.IsNullOrEmpty(data))
      {
        JavaScriptSerializer serializer = new JavaScriptSerializer();

        Dictionary<string, object> properties = serializer.Deserialize<Dictionary<string, object>>(data);

        this.Enabled = (bool)properties["enabled"];

        ArrayList items = (ArrayList)properties["items"];

        for (int i = 0, count = items.Count; i < count; i++)
        {
          IDictionary<string, object> item = items[i] as IDictionary<string, object>;

          if (item.Keys.Contains("added"))
          {
            AccordionItem newItem = new AccordionItem();
            bool resultNew = newItem.LoadFromDictionary((Dictionary<string, object>)item["added"], serializer);
            newItem.ID = ((Dictionary<string, object>)item["added"])["id"].ToString();
            int index = this.Items.Add(newItem);
            this.DataBind();
            dataChanged = true;
          }
          if (item.Keys.Contains("removed"))
          {
            var removedItem = FindItemBase(((Dictionary<string, object>)item["removed"])["id"].ToString());
            if (removedItem != null)
            {
              this.Items.Remove(removedItem);
              this.DataBind();
              dataChanged = true;
            }
          }
        }

        Dictionary<string, object> postedItem = (Dictionary<string, object>)properties["items"];

        foreach (string key in postedItem.Keys)
        {
          AccordionItem item = FindItemBase(key);

          if (item != null)
          {
            item.LoadFromDictionary((Dictionary<string, object>)postedItem[key], serializer);
          }
        }

        for (int i = 0, count = items.Count; i < count; i++)
        {
          IDictionary<string, object> item = items[i] as IDictionary<string, object>;
          if (item.Keys.Contains("moved"))
          {
            var moveTo = int.Parse(((IDictionary<string, object>)item["moved"])["moveTo"].ToString());
            var moveFrom = int.Parse(((IDictionary<string, object>)item["moved"])["moveFrom"].ToString());
            if (moveTo < this.Items.Count)
              if (moveFrom < this.Items.Count)
              {
                itemChanged = new Pair(moveTo, moveFrom);
                dataChanged = true;
              }
          }
        }

        SelectedIndex = (int)properties["selectedIndex"];
        AutoPostBack = (bool)properties["autoPostBack"];
        Width = Unit.Parse(properties["width"].ToString());
        Height = Unit.Parse(properties["height"].ToString());
        Enabled = (bool)properties["enabled"];
      }

      return dataChanged;
    }

    public void RaisePostDataChangedEvent()
    {
      if (this.itemChanged != null)
      {
        int fromIndex = (int)itemChanged.First;
        AccordionItem fromItem = ((fromIndex > -1) && (fromIndex < Items.Count)) ? Items[fromIndex] : null;
        int toIndex = (int)itemChanged.Second;
        AccordionItem toItem = ((toIndex > -1) && (toIndex < Items.Count)) ? Items[toIndex] : null;
        OnDeselected(new AccordionEventArgs(TabControlAction.Deselected, fromItem, fromIndex));
        OnSelected(new AccordionEventArgs(TabControlAction.Selected, toItem, toIndex));
        OnSelectedIndexChanged(new EventArgs());
      }
      foreach (AccordionItem item in itemsAdded)
      {
        OnAccordionItemCreated(new AccordionItemEventArgs(item));
      }
      foreach (AccordionItem item in itemsRemoved)
      {
        OnAccordionItemDeleted(new AccordionItemEventArgs(item));
      }
    }

    #endregion

    #region XML load/save
    /// <summary>
    /// Saves the component to the specified XML file.
    /// </summary>
    /// <param name="fileName">The name of the file where the component will be stored.</param>
    /// <param name="includeUnalteredProperties">Whether to save the properties that have the same value as their default value. This makes the file larger in size.</param>
    public void SaveToXml(string fileName, bool includeUnalteredProperties = true)
    {
      XmlDocument document = new XmlDocument();
      SaveToXml(document, includeUnalteredProperties);
      document.Save(fileName);
    }

    /// <summary>
    /// Saves the component to the specified XmlDocument object.
    /// </summary>
    /// <param name="document">The XmlDocument object where the component will be stored.</param>
    /// <param name="includeUnalteredProperties">Whether to save the properties that have the same value as their default value. This makes the file larger in size.</param>
    public virtual void SaveToXml(XmlDocument document, bool includeUnalteredProperties = true)
    {
      int finalFormat = XmlPersistContext.LatestFormat;

      XmlElement componentElement = document.CreateElement("Accordion");
      componentElement.SetAttribute("Format", finalFormat.ToString());

      if (document.DocumentElement != null)
        document.DocumentElement.AppendChild(componentElement);
      else
        document.AppendChild(componentElement);

      XmlPersistContext context = new XmlPersistContext(this, document, finalFormat);
      context.IncludeUnalteredProperties = includeUnalteredProperties;

      XmlElement itemsElement = context.AddChildElement(XmlGen.ITEMS, componentElement, "");

      foreach (AccordionItem item in this.Items)
      {
        XmlElement element = document.CreateElement("Item");
        itemsElement.AppendChild(element);
        item.SaveToXml(element, context);
      }

      SaveProperties(XmlGen.PROPERTIES, componentElement, context);
    }

    /// <summary>
    /// Loads the component state from the specified XML file.
    /// </summary>
    /// <param name="fileName">The name of the file where the component will be loaded from.</param>
    /// <param name="loadProperties">Read the component properties from the file or keep the current values of the component.</param>
    public void LoadFromXml(string fileName, bool loadProperties = true)
    {
      XmlDocument document = new XmlDocument();
      document.Load(fileName);
      LoadFromXml(document, loadProperties);
    }

    /// <summary>
    /// Loads the component state from the specified XmlDocument object.
    /// </summary>
    /// <param name="document">The XmlDocument object where the component will be loaded from.</param>
    /// <param name="loadProperties">Read the component properties from the file or keep the current values of the component.</param>
    public virtual void LoadFromXml(XmlDocument document, bool loadProperties = true)
    {
      XmlElement componentElement;

      if (document.DocumentElement.Name == "Accordion")
        componentElement = document["Accordion"];
      else
        componentElement = document.DocumentElement["Accordion"];

      int format = int.Parse(componentElement.GetAttribute("Format"));

      XmlPersistContext context = new XmlPersistContext(this, document, format);

      try
      {
        OnBeginLoad(EventArgs.Empty);

        Items.Clear();

        if (loadProperties)
          LoadProperties(XmlGen.PROPERTIES, componentElement, context);

        // Load the items
        foreach (XmlElement element in componentElement.SelectNodes(XmlGen.ITEMS + "/Item"))
        {
          AccordionItem item = new AccordionItem();
          AccordionItem newItem = item.LoadFromXml(element, context);
          int index = this.Items.Add(item);
        }
        CreateChildControls();

      }
      catch (Exception ex)
      {
        Items.Clear();
        throw ex;
      }
      finally
      {
        OnEndLoad(EventArgs.Empty);
      }
    }
    #endregion

    
    internal void SaveProperties(string componentName, XmlElement componentElement, XmlPersistContext context)
    {
      XmlElement propElement = context.AddChildElement(componentName, componentElement, "");
      bool inc = context.IncludeUnalteredProperties;

      if (inc || Theme != ThemeType.Standard)
        context.WriteEnum(Theme, "Theme", propElement);

      if (inc || !Width.Equals(Unit.Pixel(400)))
        context.WriteUnit(Width, XmlGen.WIDTH, propElement);

      if (inc || !Height.Equals(Unit.Pixel(300)))
        context.WriteUnit(Height, XmlGen.HEIGHT, propElement);

      if (inc || SelectedIndex != -1)
        context.WriteInt(SelectedIndex, "SelectedIndex", propElement);

      if (inc || AutoPostBack != false)
        context.WriteBool(AutoPostBack, "AutoPostBack", propElement);

      if (inc || !string.IsNullOrEmpty(CssClass))
        context.WriteString(CssClass, XmlGen.CSS_CLASS, propElement);

      if (inc || !string.IsNullOrEmpty(ItemCssClass))
        context.WriteString(ItemCssClass, "ItemCssClass", propElement);

      if (inc || !string.IsNullOrEmpty(ItemHeaderCssClass))
        context.WriteString(ItemHeaderCssClass, "ItemHeaderCssClass", propElement);

      if (inc || !string.IsNullOrEmpty(ItemContentCssClass))
        context.WriteString(ItemContentCssClass, "ItemContentCssClass", propElement);
    }

    internal void LoadProperties(string componentName, XmlElement componentElement, XmlPersistContext context)
    {
      var propElement = componentElement.SelectSingleNode(componentName) as XmlElement;

      if (propElement == null)
        throw new System.IO.FileLoadException("Expected XML element has not been found in input stream.");

      Theme = (ThemeType)context.ReadEnum("Theme", propElement, ThemeType.Standard);
      Width = context.ReadUnit(XmlGen.WIDTH, propElement, Unit.Pixel(400));
      Height = context.ReadUnit(XmlGen.HEIGHT, propElement, Unit.Pixel(300));
      SelectedIndex = context.ReadInt("SelectedIndex", propElement, -1);
      AutoPostBack = context.ReadBool("AutoPostBack", propElement, false);
      CssClass = context.ReadString(XmlGen.CSS_CLASS, propElement, string.Empty);
      ItemCssClass = context.ReadString("ItemCssClass", propElement, string.Empty);
      ItemHeaderCssClass = context.ReadString("ItemHeaderCssClass", propElement, string.Empty);
      ItemContentCssClass = context.ReadString("ItemContentCssClass", propElement, string.Empty);
    }

    #region Properties
    /// <summary>
    /// Gets an <see cref="AccordionItemCollection"/> object 
    /// that contains the items in the Accordion.
    /// </summary>
    [PersistenceMode(PersistenceMode.InnerProperty)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Editor(" IxvoTran.UI.WebForms.Design.AccordionItemsEditor", typeof(UITypeEditor)), Description("The collection of AccordionItems for this control.")]
    public AccordionItemCollection Items
    {
      get
      {
        if (items == null)
        {
          items = new AccordionItemCollection();
        }
        return items;
      }
    }

    private bool ShouldSerializeItems()
    {
      return Items.Count > 0;
    }
    /// <summary>
    /// Gets or sets the width of this control.
    /// </summary>
    [DefaultValue(typeof(Unit), "400px")]
    public override Unit Width
    {
      get { return base.Width; }
      set { base.Width = value; }
    }
    /// <summary>
    /// Gets or sets the height of this control.
    /// </summary>
    [DefaultValue(typeof(Unit), "300px")]
    public override Unit Height
    {
      get { return base.Height; }
      set { base.Height = value; }
    }
    
    /// <summary>
    /// Gets or sets the theme of the control.
    /// </summary>
    [DefaultValue(ThemeType.Standard)]
    [Category("Appearance")]
    public ThemeType Theme
    {
      get
      {
        return (ViewState["Theme"] == null) ? ThemeType.Standard : (ThemeType)ViewState["Theme"];
      }
      set
      {
        if (value == ThemeType.Inherit)
        {
          this.ViewState["Theme"] = ThemeType.Standard;
          themeApplied = false;
        }
        else
        {
          this.ViewState["Theme"] = value;
          themeApplied = true;
        }
      }
    }

    /// <summary>
    /// Gets or sets the index of the currently selected accordion item.
    /// </summary>
    [DefaultValue(-1), Description("The index of the currently selected AccordionItem.")]
    public int SelectedIndex
    {
      get { return (ViewState["SelectedIndex"] == null) ? -1 : (int)ViewState["SelectedIndex"]; }
      set
      {
        ViewState["SelectedIndex"] = value;
      }
    }

    /// <summary>
    /// Gets or sets a value of whether to post back to the server when selected item is changed.
    /// </summary>
    [Category("Behavior"), Description("Automatically posts back to the server.")]
    [NotifyParentProperty(true)]
    [DefaultValue(false)]
    public bool AutoPostBack
    {
      get { return (ViewState["AutoPostBack"] == null) ? false : (bool)ViewState["AutoPostBack"]; }
      set
      {
        ViewState["AutoPostBack"] = value;
      }
    }

    /// <summary>
    /// Gets or sets the CSS class of the \Items.
    /// </summary>
    [Category("Appearance"), Description("The CSS class, defining the common style of child items."), DefaultValue("")]
    [CssClassProperty]
    public string ItemCssClass
    {
      get { return (ViewState["ItemCssClass"] == null) ? string.Empty : ViewState["ItemCssClass"].ToString(); }
      set { ViewState["ItemCssClass"] = value; }
    }

    /// <summary>
    /// Gets or sets the CSS class of the \Item's header.
    /// </summary>
    [Category("Appearance"), Description("The CSS class, defining the common style of child items' header."), DefaultValue("")]
    [CssClassProperty]
    public string ItemHeaderCssClass
    {
      get { return (ViewState["ItemHeaderCssClass"] == null) ? string.Empty : ViewState["ItemHeaderCssClass"].ToString(); }
      set { ViewState["ItemHeaderCssClass"] = value; }
    }

    /// <summary>
    /// Gets or sets the CSS class of the \Item's content.
    /// </summary>
    [Category("Appearance"), Description("The CSS class, defining the common style of child items' content."), DefaultValue("")]
    [CssClassProperty]
    public string ItemContentCssClass
    {
      get { return (ViewState["ItemContentCssClass"] == null) ? string.Empty : ViewState["ItemContentCssClass"].ToString(); }
      set { ViewState["ItemContentCssClass"] = value; }
    }
    #endregion

    #region Observalbes


    bool IHostControl.HasChildren
    {
      get
      {
        return this.Items.Count > 0;
      }
    }

    /// <summary>
    /// Gets whether the widget 's theme is applied.
    /// </summary>
    [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsThemed
    {
      get { return themeApplied; }
    }

    #endregion

    #region license support

    [Description("The license key of the control."), DefaultValue("")]
    public string LicenseKey
    {
      get { return licenseKey; }
      set
      {
        if (licenseKey != value)
        {
          licenseKey = value;
          IxvoTran.Licensing.LicenseManager.AddLicense(value);
        }
      }
    }

    internal bool IsLicenseValid
    {
      get
      {
        ReleaseDateAttribute[] attrs = (ReleaseDateAttribute[])Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(ReleaseDateAttribute), false);
        ReleaseDateAttribute releaseDate = attrs[0];

        return IxvoTran.Licensing.LicenseManager.CheckLicense(
          releaseDate.ToDateTime(),
          new string[2] { "WebForms", "AccordionControl" }) == KeyValidity.Valid;
      }
    }

    #endregion

    #region Client scripts support

    internal string StateFieldName
    {
      get { return "IxvoTranDetails " + this.ClientID; }
    }

    /// <summary>
    /// Controls how the script files are included in the page.
    /// </summary>
    public IxvoTran.Common.WebForms.ClientScriptMode ClientScriptMode
    {
      get { return IxvoTran.Common.WebForms.ClientManager.ClientScriptMode; }
      set { IxvoTran.Common.WebForms.ClientManager.ClientScriptMode = value; }
    }

    /// <summary>
    /// A javascript function that is called before new item is selected.
    /// </summary>
    [Category("Client events"), Description("The name of a JavaScript function that is invoked right before the active item is changed."), DefaultValue("")]
    public string ActiveItemChangingScript
    {
      get { return activeItemChangingScript; }
      set { activeItemChangingScript = value; }
    }


    /// <summary>
    /// A javascript function that is called when new item is selected.
    /// </summary>
    [Category("Client events"), Description("The name of a JavaScript function that is invoked when the active item is changed."), DefaultValue("")]
    public string ActiveItemChangedScript
    {
      get { return activeItemChangedScript; }
      set { activeItemChangedScript = value; }
    }


    /// <summary>
    /// A javascript function that is called when control is loaded.
    /// </summary>
    [Category("Client events"), Description("The name of a JavaScript function that is invoked when the control is loaded."), DefaultValue("")]
    public string ControlLoadedScript
    {
      get { return controlLoadedScript; }
      set { controlLoadedScript = value; }
    }

    #endregion

    #region Private members

    private ScriptManager sm;
    private AccordionItemCollection items;

    private Pair itemChanged;
    private IList<AccordionItem> itemsAdded;
    private IList<AccordionItem> itemsRemoved;
    
    private bool themeApplied = false;
    private string activeItemChangingScript = string.Empty;
    private string activeItemChangedScript = string.Empty;
    private string controlLoadedScript = string.Empty;
    private string licenseKey = string.Empty;
    #endregion
  }
}
