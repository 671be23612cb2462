using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using System.ComponentModel.Design;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.Services;
using App.About;

namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Represents a collection of SlideshowItem objects.
    /// </summary>
    public sealed class SlideshowItemCollection : StateCollection<SlideshowItem>
    {
        /// <summary>
        /// Creates a new SlideshowItemCollection instance.
        /// </summary>
		public SlideshowItemCollection()
		{
		}

		///<inheritdoc/>
		protected override object CreateKnownType(int index)
		{
			// Restoring page state creates each entry through this factory with default values,
			// then restores its fields from the saved state.
			return new SlideshowItem();
		}
	}

	/// <summary>
	/// Represents a single slideshow item.
	/// </summary>
	public class SlideshowItem : IItemStateManager, IStateManager
    {
        /// <summary>
        /// Holds the values only between SaveViewState and LoadViewState; the fields below are the
        /// values the rest of the class reads.
        /// </summary>
        System.Web.UI.StateBag viewState;

		object value;

		string imageUrl = string.Empty;
		string imageThumbnail = string.Empty;
		string navUrl = string.Empty;
		string text = string.Empty;
		string navTarget = string.Empty;
        
        /// <summary>
        /// Creates a new SlideshowItem instance.
        /// </summary>
		public SlideshowItem()
		{
			// The state bag exists from construction, so the state methods never need a null check
			// on it.
			viewState = new System.Web.UI.StateBag();
		}

		#region XML persistence

		/// <summary>
		/// Writes the object to an XML element.
		/// </summary>
		/// <param name="document">An XmlDocument instance.</param>
		/// <param name="element">XML element to initialize.</param>
		/// <param name="context">Xml serialization context.</param>
		protected internal void SaveToXml(XmlDocument document, XmlElement element, XmlPersistContext context)
		{
			// When unaltered properties are not requested, empty strings and a null Value are left
			// out of the element.
			bool includeAll = context.IncludeUnalteredProperties;

			if (includeAll || !string.IsNullOrEmpty(this.ImageUrl))
				context.WriteString(this.ImageUrl, "ImageUrl", element);

			if (includeAll || !string.IsNullOrEmpty(this.NavigateUrl))
				context.WriteString(this.NavigateUrl, "NavigateUrl", element);

			if (includeAll || !string.IsNullOrEmpty(this.ThumbnailUrl))
				context.WriteString(this.ThumbnailUrl, "ThumbnailUrl", element);

			if (includeAll || !string.IsNullOrEmpty(this.NavigateTarget))
				context.WriteString(this.NavigateTarget, "NavigateTarget", element);

			// The title is stored under the attribute name "Text", not "Title"; LoadFromXml and
			// the page state use the same key.
			if (includeAll || !string.IsNullOrEmpty(this.Title))
				context.WriteString(this.Title, "Text", element);

			if (includeAll || Value != null)
				context.WriteSerializedTag(this, Value, "Value", element);
		}

		/// <summary>
		/// Initializes the object from the attributes of an XML element.
		/// </summary>
		/// <param name="element">XML element to read from.</param>
		/// <param name="context">Xml serialization context.</param>
		protected internal SlideshowItem LoadFromXml(XmlElement element, XmlPersistContext context)
		{
			// A missing attribute reads back as an empty string, so an item saved without empty
			// values loads the same as one saved with all of them.
			ImageUrl = context.ReadString("ImageUrl", element, "");
			NavigateUrl = context.ReadString("NavigateUrl", element, "");
			ThumbnailUrl = context.ReadString("ThumbnailUrl", element, "");
			NavigateTarget = context.ReadString("NavigateTarget", element, "");
			Title = context.ReadString("Text", element, "");

			Value = context.ReadSerializedTag(this, "Value", element);

			return this;
		}
		#endregion XML persistence

		#region Design properties
        /// <summary>
        /// Gets or sets the URL of the image displayed by this item.
        /// </summary>
		[DefaultValue("")]
		[UrlProperty]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("The URL of the image displayed by this item.")]
        [Category("Appearance")]
		public string ImageUrl
		{
			get { return imageUrl; }
			set { imageUrl = value; }
		}

        /// <summary>
        /// Gets or sets the URL of the thumbnail displayed for this item.
        /// </summary>
        [DefaultValue("")]
        [UrlProperty]
        [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("The URL of the thumbnail displayed for this item.")]
        [Category("Appearance")]
        public string ThumbnailUrl
        {
            get { return imageThumbnail; }
            set { imageThumbnail = value; }
        }

        /// <summary>
        /// Gets or sets the URL of the page that item will link to.
        /// </summary>
		[DefaultValue("")]
		[UrlProperty]
		[Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("The URL of the page that item will link to.")]
        [Category("Behavior")]
		public string NavigateUrl
		{
			get { return navUrl; }
			set { navUrl = value; }
		}

        /// <summary>
        /// Gets or sets the target window or frame in which the linked page opens.
        /// </summary>
		[DefaultValue("")]
        [Description("The URL of the page that item will link to.")]
        [Category("Behavior")]
		public string NavigateTarget
		{
			get { return navTarget; }
			set { navTarget = value; }
		}

		/// <summary>
		/// Gets or sets the title text displayed by this item.
		/// </summary>
		[DefaultValue("")]
        [Description("The title text displayed by this item..")]
        [Category("Appearance")]
        public string Title
		{
			get { return text; }
			set { text = value; }
		}

		#endregion Design properties

        /// <summary>
        /// Gets or sets the envelope for client-side data
        /// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
        DefaultValue(null)]
		public object Value
		{
			get { return value; }
			set { this.value = value; }
		}

		#region Public interface

		#region JavaScriptSerialization

		/// <summary>
		/// Every key must be present in the dictionary, or the indexer throws; a value that is not
		/// a string makes the cast throw. The returned flag is always false.
		/// </summary>
		internal bool LoadFromDictionary(Dictionary<string, object> item,
			JavaScriptSerializer ser)
		{
			bool sorted = false;

			// The serializer is not used in the body below.
			if (ser == null)
				ser = new JavaScriptSerializer();

			this.Title = (string)item[PropertyNames.TitleName];
			this.ImageUrl = (string)item[PropertyNames.ImageUrlName];
			this.ThumbnailUrl = (string)item[PropertyNames.ThumbnailUrlName];
			this.NavigateUrl = (string)item[PropertyNames.NavigateUrlName];
			this.NavigateTarget = (string)item[PropertyNames.NavigateTargetName];
			this.Value = item[PropertyNames.ValueName];

			return sorted;
		}

		#endregion JavaScriptSerialization

		#region IStateManager methods

		/// <summary>
		/// With null state the bag keeps whatever it already holds, so the fields are read from the
		/// bag's current contents, which may be null.
		/// </summary>
		void IStateManager.LoadViewState(object state)
		{
            if (state != null)
                ((System.Web.UI.IStateManager)viewState).LoadViewState(state);

            // The keys here must match those written in SaveViewState; a key absent from the bag
            // sets its property to null, not to an empty string.
            this.ImageUrl = (string)viewState["ImageUrl"];
			this.ThumbnailUrl = (string)viewState["ThumbnailUrl"];
			this.NavigateUrl = (string)viewState["NavigateUrl"];
			this.NavigateTarget = (string)viewState["NavigateTarget"];
			this.Title = (string)viewState["Text"];

			this.Value = viewState["Value"];
		}

		/// <summary>
		/// Every value is written on each save, so the bag always carries all six keys; Value must
		/// be serializable by the page state formatter.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			viewState.Add("ImageUrl", this.ImageUrl);
			viewState.Add("ThumbnailUrl", this.ThumbnailUrl);
			viewState.Add("NavigateUrl", this.NavigateUrl);
			viewState.Add("NavigateTarget", this.NavigateTarget);
			viewState.Add("Text", this.Title);

			viewState.Add("Value", this.Value);

			return ((System.Web.UI.IStateManager)viewState).SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			((System.Web.UI.IStateManager)viewState).TrackViewState();
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return ((System.Web.UI.IStateManager)viewState).IsTrackingViewState; }
		}

		/// <summary>
		/// Marking the bag dirty makes all its entries count as changed, so the next save writes
		/// them out even if tracking began after they were set.
		/// </summary>
		void IItemStateManager.SetDirty()
		{
			viewState.SetDirty(true);
		}

		#endregion IStateManager methods

		#endregion Public interface
	}
} // namespace IxvoTran.UI.WebForms
