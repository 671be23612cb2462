/*
 * A server control for one DropDown entry, rendered as an li element. It contains either its child
 * controls, when the owner has an ItemTemplate, or an optional image followed by HTML-encoded
 * text. Text, Value, ToolTip and ImageUrl live in the control's ViewState, and Value falls back to
 * Text when unset. Index and Owner are plain fields that DropDownItemCollection sets after
 * insertion. ItemKey starts as a new Guid string per instance. The item can be saved and restored
 * through XmlPersistContext or through its explicit IStateManager members, which work on the same
 * StateBag as the properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.Design;
using System.Xml;

namespace IxvoTran.UI.WebForms
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [ToolboxItem(false)]
    public class DropDownItem : Control, IDataItemContainer, INamingContainer, IItemStateManager, IStateManager
    {
        private object _dataItem;
        private int _dataItemIndex;
        private int _displayIndex;

        /// <summary>
        /// Caches base.ViewState so the explicit IStateManager members operate on the same bag the
        /// properties read and write.
        /// </summary>
        private StateBag viewState;

        /// <summary>
        /// Per-instance key, distinct from the control ID. It is written as "ID" by SaveToXml and
        /// as "id" by the JSON converter.
        /// </summary>
        private string __id;
        private int __index;
        private DropDown owner;

        public DropDownItem()
        {
            viewState = base.ViewState;
            __id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Owner must be set before rendering because its ItemTemplate is read. The title attribute
        /// is always written, even when it is empty.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Title, ToolTip.ToString());
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "IxvoTran-DropDown-Item");
            writer.RenderBeginTag(HtmlTextWriterTag.Li);

            if (owner.ItemTemplate != null)
                RenderChildren(writer);
            else
            {
                if (!String.IsNullOrEmpty(this.ImageUrl))
                {
                    // Attributes added before RenderBeginTag attach to that tag, so class and src
                    // land on the img element.
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, "IxvoTran-DropDown-Img");
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(this.ImageUrl));
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer.RenderEndTag();
                }

                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                writer.WriteEncodedText(Text);
                writer.RenderEndTag();
            }

            writer.RenderEndTag();
        }

        [Description("The data item bound to the control.")]
        [DefaultValue(null)]
        public object DataItem
        {
            get
            {
                return _dataItem;
            }
            internal set
            {
                _dataItem = value;
            }
        }

        [Description("The index of the data item bound to the control.")]
        [DefaultValue(0)]
        public int DataItemIndex
        {
            get
            {
                return _dataItemIndex;
            }
            internal set
            {
                _dataItemIndex = value;
            }
        }

        [Description("The index of the data item bound to the control.")]
        [DefaultValue(0)]
        public int DisplayIndex
        {
            get
            {
                return _displayIndex;
            }
            internal set
            {
                _displayIndex = value;
            }
        }

        /// <summary>
        /// ItemKey and the three indexes are always written. Each string property is skipped when
        /// empty unless IncludeUnalteredProperties is set. Because Value falls back to Text, a
        /// non-empty Text also causes Value to be written even if Value was never assigned.
        /// </summary>
        protected internal void SaveToXml(XmlDocument document, XmlElement element, XmlPersistContext context)
        {
            bool includeUnaltered = context.IncludeUnalteredProperties;

            context.WriteString(this.ItemKey, "ID", element);

            XmlElement indexElement = context.WriteInt(this.Index, "Index", element);
            XmlElement dataItemIndexElement = context.WriteInt(this.DataItemIndex, "DataItemIndex", element);
            XmlElement displayIndexElement = context.WriteInt(this.DisplayIndex, "DisplayIndex", element);
            XmlElement imageUrlElement = (!includeUnaltered &&
                string.IsNullOrEmpty(this.ImageUrl)) ? null :
                context.WriteString(this.ImageUrl, "ImageUrl", element);

            XmlElement toolTipElement = (!includeUnaltered &&
                string.IsNullOrEmpty(this.ToolTip)) ? null :
                context.WriteString(this.ToolTip, "ToolTip", element);

            XmlElement valueElement = (!includeUnaltered &&
                string.IsNullOrEmpty(this.Value)) ? null :
                context.WriteString(this.Value, "Value", element);

            XmlElement textElement = (includeUnaltered ||
                !string.IsNullOrEmpty(this.Text)) ? context.WriteString(this.Text, "Text", element) : null;
        }

        /// <summary>
        /// Missing elements default to "" or 0, and the method returns this for chaining. Assigning
        /// "" stores a non-null Value, so after loading, Value no longer falls back to Text.
        /// </summary>
        protected internal DropDownItem LoadFromXml(XmlElement element, XmlPersistContext context)
        {
            this.ItemKey = context.ReadString("ID", element, "");
            this.Index = context.ReadInt("Index", element, 0);
            this.DataItemIndex = context.ReadInt("DataItemIndex", element, 0);
            this.DisplayIndex = context.ReadInt("DisplayIndex", element, 0);
            this.ImageUrl = context.ReadString("ImageUrl", element, "");
            this.ToolTip = context.ReadString("ToolTip", element, "");
            this.Value = context.ReadString("Value", element, "");
            this.Text = context.ReadString("Text", element, "");

            return this;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DropDown Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Index
        {
            get { return __index; }
            set { __index = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Name
        {
            // Returns the type name, not the control's ID.
            get { return GetType().Name; }
        }

        internal string ItemKey
        {
            get { return __id; }
            set { __id = value; }
        }

        [DefaultValue("")]
        public string Value
        {
            get
            {
                // Example: with Text "Red" and Value never set, Value returns "Red".
                if (this.ViewState["Value"] == null)
                    return this.Text;

                return this.ViewState["Value"].ToString();
            }
            set
            {
                this.ViewState["Value"] = value;
            }
        }

        [DefaultValue("")]
        public string Text
        {
            get
            {
                if (this.ViewState["Text"] == null)
                    return string.Empty;

                return this.ViewState["Text"].ToString();
            }
            set
            {
                this.ViewState["Text"] = value;
            }
        }

        [Description("The tooltip text displayed by this item.")]
        [DefaultValue("")]
        public string ToolTip
        {
            get
            {
                if (this.ViewState["ToolTip"] == null)
                    return string.Empty;

                return this.ViewState["ToolTip"].ToString();
            }
            set
            {
                this.ViewState["ToolTip"] = value;
            }
        }

        [DefaultValue("")]
        [Category("Appearance")]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [UrlProperty]
        [Description("The URL of the image displayed by this item.")]
        public string ImageUrl
        {
            get
            {
                if (this.ViewState["ImageUrl"] == null)
                    return string.Empty;

                return this.ViewState["ImageUrl"].ToString();
            }
            set
            {
                this.ViewState["ImageUrl"] = value;
            }
        }

        #region MVC

        internal bool TryInitializeSerializer(System.Collections.Generic.Dictionary<string, object> dictionary, JavaScriptSerializer serializer)
        {
            bool ret = false;

            if (serializer == null)
                serializer = new JavaScriptSerializer();

            return ret;
        }

        #endregion MVC

        #region IStateManager

        bool System.Web.UI.IStateManager.IsTrackingViewState
        {
            get { return ((IStateManager)viewState).IsTrackingViewState; }
        }

        /// <summary>
        /// After the bag is restored, the ID and the three strings are copied back out of it. The
        /// ID comes from the "ID" entry that SaveViewState writes.
        /// </summary>
        void System.Web.UI.IStateManager.LoadViewState(object savedState)
        {
            if (savedState != null)
                ((IStateManager)viewState).LoadViewState(savedState);

            Object val = viewState["ID"];
            if (val != null)
                this.ID = val.ToString();

            val = viewState["Text"];
            if (val != null)
                this.Text = val.ToString();

            val = viewState["ToolTip"];
            if (val != null)
                this.ToolTip = val.ToString();

            val = viewState["Value"];
            if (val != null)
                this.Value = val.ToString();
        }

        object System.Web.UI.IStateManager.SaveViewState()
        {
            // Current values are pushed into the bag before saving. An unset Value is therefore
            // saved as the current Text.
            viewState["ID"] = this.ID;
            viewState["Text"] = this.Text;
            viewState["ToolTip"] = this.ToolTip;
            viewState["Value"] = this.Value;

            return ((IStateManager)viewState).SaveViewState();
        }

        void System.Web.UI.IStateManager.TrackViewState()
        {
            ((IStateManager)viewState).TrackViewState();
        }

        /// <summary>
        /// SetDirty(true) marks every entry in the bag as dirty, so all of them are included in the
        /// next SaveViewState.
        /// </summary>
        void IItemStateManager.SetDirty()
        {
            viewState.SetDirty(true);
        }

        #endregion
    }
}
