using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Xml;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Represents an item in a rating control.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
    public class RatingItem : IItemStateManager, IStateManager
	{
        private bool hasState = false;
        private StateBag viewState;
        private int index;
		private Rating owner;

		/// <summary>
		/// Initializes a new RatingItem instance.
		/// </summary>
		public RatingItem()
            : base()
		{
            __UniqueId = Guid.NewGuid().ToString();
		}

		#region persistence

		/// <summary>
		/// Saves the current state of the ratng item.
		/// </summary>
		/// <param name="element">An XmlNode to which the state of the rating
		/// item should be saved.</param>
		/// <param name="context">The persistence context.</param>
		protected internal void SaveToXml(XmlDocument document, XmlElement element,
			XmlPersistContext context)
		{
			bool alter = context.IncludeUnalteredProperties;

			context.WriteString(this.__UniqueId, "UniqueId", element);
			context.WriteInt(this.Index, "Index", element);
            context.WriteFloat(this.Value, "Value", element);

            if (alter || !string.IsNullOrEmpty(this.ImageUrl))
                context.WriteString(this.ImageUrl, "ImageUrl", element);

            if (alter || !string.IsNullOrEmpty(this.ActiveImageUrl))
                context.WriteString(this.ActiveImageUrl, "ActiveImageUrl", element);

            if (alter || !string.IsNullOrEmpty(this.SelectedImageUrl))
                context.WriteString(this.SelectedImageUrl, "SelectedImageUrl", element);

            if (alter || !string.IsNullOrEmpty(this.ActiveSelectedImageUrl))
                context.WriteString(this.ActiveSelectedImageUrl, "ActiveSelectedImageUrl", element);

            if (alter || !string.IsNullOrEmpty(this.ToolTip))
                context.WriteString(this.ToolTip, "ToolTip", element);
		}

		/// <summary>
		/// Loads the rating item state.
		/// </summary>
		protected internal RatingItem LoadFromXml(XmlElement element,
			XmlPersistContext context)
		{
			this.__UniqueId = context.ReadString("UniqueId", element, "");
			this.Index = context.ReadInt("Index", element, 0);
            this.Value = context.ReadFloat("Value", element, 0f);
            this.ImageUrl = context.ReadString("ImageUrl", element, "");
            this.ActiveImageUrl = context.ReadString("ActiveImageUrl", element, "");
            this.SelectedImageUrl = context.ReadString("SelectedImageUrl", element, "");
            this.ActiveSelectedImageUrl = context.ReadString("ActiveSelectedImageUrl", element, "");
            this.ToolTip = context.ReadString("ToolTip", element, "");

			return this;
		}

		#endregion
		
		/// <summary>
		/// Gets this item's owner list.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rating Owner
		{
			get { return owner; }
			set { owner = value; }
		}

		/// <summary>
		/// Gets the item's index in its owner list.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Index
		{
			get { return index; }
			set { index = value; }
		}

		/// <summary>
		/// Gets the name of the property of this object that represents
		/// the item text.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Name
		{
			get { return "Value"; }
		}

        string __UniqueId;
        internal string Id
        {
            get { return __UniqueId; }
            set { __UniqueId = value; }
        }

		/// <summary>
		/// Value represented by the rating item.
		/// </summary>
		[DefaultValue("")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float Value
		{
			get 
            {
                if (ViewState["Value"] == null)
                    return index + 1;
                else
                    return (float)ViewState["Value"]; 
            }
			set { ViewState["Value"] = value; }
		}

        /// <summary>
        /// Text displayed when mouse hovers the item.
        /// </summary>
        [Description("The tooltip text displayed by this item.")]
        [DefaultValue("")]
        public string ToolTip
        {
            get { return (ViewState["ToolTip"] == null) ? String.Empty : (string)ViewState["ToolTip"]; }
            set { ViewState["ToolTip"] = value; }
        }

        /// <summary>
        /// Gets or sets the URL for the item's basic image.
        /// </summary>
        [DefaultValue("")]
        [Category("Appearance")]
        [UrlProperty()]
        [Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, " +
            "Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        [Description("The URL of the basic image.")]
        public string ImageUrl
        {
            get { return (ViewState["ImageUrl"] == null) ? String.Empty : (string)ViewState["ImageUrl"]; }
            set { ViewState["ImageUrl"] = value; }
        }

        /// <summary>
        /// Gets or sets the URL for the item's active image.
        /// </summary>
        [Description("The URL of the active image.")]
        [DefaultValue("")]
        [Category("Appearance")]
        [UrlProperty()]
        [Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, " +
            "Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public string ActiveImageUrl
        {
            get { return (ViewState["ActiveImageUrl"] == null) ? String.Empty : (string)ViewState["ActiveImageUrl"]; }
            set { ViewState["ActiveImageUrl"] = value; }
        }

        /// <summary>
        /// Gets or sets the URL for the item's selected image.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        [Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, " +
            "Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        [UrlProperty()]
        [Description("The URL of the selected image.")]
        public string SelectedImageUrl
        {
            get { return (ViewState["SelectedImageUrl"] == null) ? String.Empty : (string)ViewState["SelectedImageUrl"]; }
            set { ViewState["SelectedImageUrl"] = value; }
        }

        /// <summary>
        /// Gets or sets the URL for the item's active and selected image.
        /// </summary>
        [DefaultValue("")]
        [Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, " +
            "Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        [Category("Appearance")]
        [UrlProperty()]
        [Description("The URL of the active and selected image.")]
        public string ActiveSelectedImageUrl
        {
            get { return (ViewState["ActiveSelectedImageUrl"] == null) ? String.Empty : (string)ViewState["ActiveSelectedImageUrl"]; }
            set { ViewState["ActiveSelectedImageUrl"] = value; }
        }

        internal bool TryDeserialize(System.Collections.Generic.Dictionary<string, object> d, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            bool result = false;

            if (serializer == null)
                serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

            return result;
        }

        StateBag ViewState
        {
            get
            {
                if (viewState == null)
                {
                    viewState = new StateBag();
                    if (hasState)
                        ((IStateManager)viewState).TrackViewState();
                }
                return viewState;
            }
        }

		#region IStateManager Members

		void IStateManager.LoadViewState(object savedState)
		{
			object[] states = (object[])savedState;
			if (states != null)
            {
				if (states[0] != null)
                    ((IStateManager)ViewState).LoadViewState(states[0]);
                if (states[1] != null)
                    this.Id = states[1].ToString();
            }
        }

		object IStateManager.SaveViewState()
		{
			object[] states = new object[2];
			if (viewState != null)
                states[0] = ((IStateManager)viewState).SaveViewState();
            states[1] = this.Id;
            if (states[0] == null && states[1] == null)
				return null;
			else
				return states;
		}

		void IStateManager.TrackViewState()
		{
            hasState = true;
            if (viewState != null)
                ((IStateManager)viewState).TrackViewState();
		}

		#endregion

        /// <summary>
        /// Marks the state of the item as dirty.
        /// </summary>
        public void SetDirty()
        {
            ViewState.SetDirty(true);
        }

        /// <summary>
        /// Checks whether the state of this rating item is being tracked.
        /// </summary>
        [Browsable(false)]
        public bool IsTrackingViewState
        {
            get
            {
                if (viewState == null)
                    return hasState;
                return ((IStateManager)viewState).IsTrackingViewState;
            }
        }
	}
}

namespace App.About
{
    using System.Collections.Generic;
    using IxvoTran.UI.WebForms;
    using System.Web.Script.Serialization;

    class RatingItemJsonConverter : JavaScriptConverter
    {
        public RatingItemJsonConverter()
            : base()
        {
        }

        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new System.Collections.Generic.List<Type>(new Type[] {
                typeof(RatingItem)
                });
            }
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            RatingItem item = obj as RatingItem;
            if (item != null)
            {
                IDictionary<string, object> d = new System.Collections.Generic.Dictionary<string, object>();
                d.Add("uniqueId", item.Id);
                d.Add("value", item.Value);
                d.Add("toolTip", item.ToolTip);
                d.Add("index", item.Index);
                d.Add("imageUrl", item.ImageUrl);
                d.Add("selectedImageUrl", item.SelectedImageUrl);
                d.Add("activeImageUrl", item.ActiveImageUrl);
                d.Add("activeSelectedImageUrl", item.ActiveSelectedImageUrl);
                
                if (d.Count > 0)
                    return d;
            }
            return null;
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            RatingItem item = new RatingItem() { Value = float.Parse(dictionary["value"].ToString()), ToolTip = dictionary["toolTip"].ToString() };
            object v;
            if (dictionary.TryGetValue("uniqueId", out v) && v != null)
                item.Id = v.ToString();
            if (dictionary.TryGetValue("index", out v) && v != null)
                item.Index = Convert.ToInt32(v);
            if (dictionary.TryGetValue("imageUrl", out v) && v != null)
                item.ImageUrl = v.ToString();
            if (dictionary.TryGetValue("selectedImageUrl", out v) && v != null)
                item.SelectedImageUrl = v.ToString();
            if (dictionary.TryGetValue("activeImageUrl", out v) && v != null)
                item.ActiveImageUrl = v.ToString();
            if (dictionary.TryGetValue("activeSelectedImageUrl", out v) && v != null)
                item.ActiveSelectedImageUrl = v.ToString();
            return item;
        }
    }
}
