using App.DiagramWeb;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Server side list control that shows a collection of diagram nodes.
	/// </summary>
	[ToolboxData("<{0}:NodeListView runat=server style=\"background-color: white;\"></{0}:NodeListView>")]
	public class NodeListView : WebControl, IPostBackDataHandler
	{
		private DiagramNodeCollection itemNodeValue;
		private List<string> itemCaptions;
		private SizeF nodeSizeValue;
		private SizeF defaultNodeSize;
		private int paddingValue;
		private const string jsLibraryLocation = "IxvoTran.Diagramming.js";
		private string jsLibraryLocationValue;
		const string webResourceLocation = "";
		private string imageLocationValue;
		private string onControlLoadedValue;
		private RenderOptions renderOptions;
		private float minVisibleFontSize;

		/// <summary>
		/// Initializes a new instance of the <see cref="NodeListView"/> class.
		/// </summary>
		public NodeListView()
			: base(HtmlTextWriterTag.Div)
		{			
			jsLibraryLocationValue = jsLibraryLocation;
			imageLocationValue = "";
			itemNodeValue = new DiagramNodeCollection();
			itemCaptions = new List<string>();
			paddingValue = 5;
			nodeSizeValue = new SizeF(32, 32);
			defaultNodeSize = defaultShapeSize;
			onControlLoadedValue = "";
			minVisibleFontSize = 0f;
			renderOptions = new RenderOptions();
		}

		static readonly SizeF defaultShapeSize = new SizeF(20, 20);

		/// <summary>
		/// When implemented by a class, processes postback data for an ASP.NET server control.
		/// </summary>
		/// <param name="postDataKey">The key identifier for the control.</param>
		/// <param name="postCollection">The collection of all incoming name values.</param>
		/// <returns>true if the server control's state changes as a result of the postback; otherwise, false.</returns>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// Parsing the posted data is left to the active client-side mode.
			return CurrentMode.LoadPostData(this, postDataKey, postCollection);
		}
		/// <summary>
		/// Signals the server control to notify the ASP.NET application that the state of the control has changed.
		/// </summary>
		public void RaisePostDataChangedEvent()
		{
		}
		/// <summary>
		/// Raises the <see cref="Control.PreRender"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> instance that represents the event arguments.</param>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			CurrentMode.RegisterScripts(this);
			// Registering the control for postback makes ASP.NET call LoadPostData on every
			// postback, even when no form field matches the control's UniqueID.
			Page.RegisterRequiresPostBack(this);
		}
		/// <summary>
		/// Renders the HTML opening tag of the control to the specified writer.
		/// </summary>
		/// <param name="writer">The <see cref="HtmlTextWriter"/> instance that represents the writer that writes the output stream.</param>
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			// Control types that the current mode does not support get the mode's header instead
			// of the control's own div.
			if (!CurrentMode.SupportsControlType(GetType()))
				CurrentMode.RenderHeader(this, writer);			
			else
				base.RenderBeginTag(writer);
		}
		/// <summary>
		/// Renders the control to the specified HTML writer.
		/// </summary>
		/// <param name="output">The <see cref="HtmlTextWriter"/> that represents the output stream to render HTML content on the client.</param>
		protected override void Render(HtmlTextWriter output)
		{
            // The mode's footer is written before the control's own markup.
            CurrentMode.RenderFooter(this, output);
			base.Render(output);
		}		
		/// <summary>
		/// Renders the control's content.
		/// </summary>
		/// <param name="output">The <see cref="HtmlTextWriter"/> used to render output.</param>
		protected override void RenderContents(HtmlTextWriter output)
		{
			// Nothing is rendered at design time, because rendering needs the mode's scripts and
			// writes image files to disk.
			if (DesignMode)
				return;
            CurrentMode.Render(this, output);
		}

		/// <summary>
		/// Adds a new node to the <b>NodeListView</b>.
		/// </summary>
		/// <param name="node">Node to add.</param>
		public NodeListView AddNode(DiagramNode node)
		{
			return AddNode(node, null);
		}
		/// <summary>
		/// Adds a new node to the <b>NodeListView</b>.
		/// </summary>
		/// <param name="node">Node to add.</param>
		/// <param name="caption">New node's caption.</param>
		public NodeListView AddNode(DiagramNode node, string caption)
		{
			if (node != null)
			{
				// Caption text inside shape nodes is centered both ways so it sits in the middle
				// of the small icon.
				if (node is ShapeNode)
				{
					((ShapeNode)node).TextFormat.Alignment = StringAlignment.Center;
					((ShapeNode)node).TextFormat.LineAlignment = StringAlignment.Center;
				}

				Items.Add(node);
				// A null caption adds nothing to Captions, so it is not a placeholder. Any caption
				// added later lines up with an earlier item.
				if (caption != null)
					Captions.Add(caption);
			}
			return this;
		}

		/// <summary>
		/// Removes a node and the caption at the same index, if there is one. Null or unknown nodes
		/// are ignored. The control is returned so calls can be chained.
		/// </summary>
		public NodeListView RemoveNode(DiagramNode node)
		{
			if (node != null)
			{
				int index = Items.IndexOf(node);
				if (index >= 0)
				{
					Items.RemoveAt(index);
					// Captions can be shorter than Items, so the index is checked before removing.
					if (index < Captions.Count)
						Captions.RemoveAt(index);
				}
			}
			return this;
		}

        internal void RenderNodeImage(int i, HtmlTextWriter output,
            ImageCodecInfo info, EncoderParameters encParams)
        {
            // The cache file name joins the item index, the width, the height and the extension
            // with no separators. For example, item 3 at size 32x32 gives "3", "32", "32" and then
            // the extension. The file is rewritten on every render.
            string id = i.ToString() + nodeSizeValue.Width.ToString() + nodeSizeValue.Height.ToString() + getFormatString(info.MimeType);
            String path = AppropriateSlash(HttpContext.Current.Server.MapPath(ImageLocation)) + @"/" + id;

            // Create a picture

            RectangleF r = new RectangleF(paddingValue, paddingValue, nodeSizeValue.Width - 1, nodeSizeValue.Height - 1);
            // A clone is drawn so that changing Bounds to the icon rectangle never moves or
            // resizes the node stored in Items.
            DiagramNode node = (DiagramNode)Items[i].Clone(false);
            node.Bounds = r;

            // A font size value of 0 means no size was set, so 10 is used instead.
            double fontSize = Font.Size.Unit.Value == 0 ? 10 : Font.Size.Unit.Value;

            string str = String.Empty;
            // Captions are matched to items by position. Caption i belongs to item i only while
            // every earlier item was added with a caption.
            if (i < itemCaptions.Count)
                str = itemCaptions[i];

            // This is a rough width for the caption: one font size per character. An empty caption
            // reserves no width, so the bitmap is only as wide as the node plus padding.
            double labelSize = str.Length * fontSize;

            // Worked numbers: a 32x32 node, padding 5 and a 6-character caption at font size 10
            // give a bitmap of 32 + 2*5 + 60 = 102 by 32 + 2*5 = 42 pixels.
            Bitmap bm = new Bitmap((int)(nodeSizeValue.Width + 2 * paddingValue + labelSize),
                (int)(nodeSizeValue.Height + 2 * paddingValue));

            Graphics g = Graphics.FromImage(bm);

            IGraphics graphics = new IxvoTran.Drawing.GdiGraphics(g);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            using (System.Drawing.SolidBrush backBrush = new System.Drawing.SolidBrush(BackColor == Color.Empty ? Color.White : BackColor))
                graphics.FillRectangle(backBrush, graphics.ClipBounds);

            using (Font font = new Font(Font.Name, (float)fontSize))
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (System.Drawing.SolidBrush textBrush = new System.Drawing.SolidBrush(ForeColor == Color.Empty ? Color.Black : ForeColor))
            {
                // The caption box starts right after the node and its padding on both sides, and it is
                // as tall as the node. With NoWrap and centered line alignment the text stays on one
                // line beside the icon.
                RectangleF r1 = new RectangleF(nodeSizeValue.Width + 2 * paddingValue, paddingValue, (float)labelSize, nodeSizeValue.Height);
                format.LineAlignment = StringAlignment.Center;

                graphics.DrawString(str, font, textBrush, r1, format);
            }

            node.DrawShadow(graphics, renderOptions);
            node.Draw(graphics, renderOptions);

            // The drawing surfaces are disposed before Save so that everything drawn is in the
            // bitmap when it is written to disk.
            graphics.Dispose();
            g.Dispose();
            bm.Save(path, info, encParams);

            // Dispose recources

            bm.Dispose();
            node.Dispose();

            // Write tags

            output.RenderBeginTag(HtmlTextWriterTag.Tr);
            // Attributes added here apply to the next begin tag, the Td, not to the Tr that is
            // already open.
            output.AddAttribute(HtmlTextWriterAttribute.Valign, "top");
            output.AddStyleAttribute(HtmlTextWriterStyle.BorderWidth, "1px");
            output.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle, "solid");
            output.AddStyleAttribute(HtmlTextWriterStyle.BorderColor, "white");

            output.RenderBeginTag(HtmlTextWriterTag.Td);
            output.RenderBeginTag(HtmlTextWriterTag.Span);

            // This Type attribute and the ones that follow are queued for the Img tag opened
            // below.
            output.AddAttribute(HtmlTextWriterAttribute.Type, ImageFormat);

            // An empty ImageLocation leaves the bare file name, which resolves relative to the
            // control.
            string imgPath = ImageLocation == "" ? id : AppropriateSlash(ImageLocation) + @"/" + id;
            output.AddAttribute(HtmlTextWriterAttribute.Src, ResolveUrl(imgPath));
            output.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
            output.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_Node_Item_" + i);

            output.RenderBeginTag(HtmlTextWriterTag.Img);
            output.RenderEndTag();

            // These close the Span, the Td and the Tr, in that order.
            output.RenderEndTag();
            output.RenderEndTag();
            output.RenderEndTag();
        }

        string getFormatString(string f)
        {
            // The "image/" prefix is removed and anything after the first ';' is dropped. For
            // example, "image/png" gives "png".
            return f.Replace("image/", "").Split(new char[] { ';' })[0];
        }

        static string AppropriateSlash(string path)
        {
            // Only one trailing slash is removed, so a "/" can be appended without doubling it.
            // For example, "images/" becomes "images".
            if (path.EndsWith(@"/"))
            {
                return path.Remove(path.Length - 1, 1);
            }
            else
                return path;
        }

		#region properties
	
		/// <summary>
		/// NodeListView's items.
		/// </summary>
		public DiagramNodeCollection Items
		{
			get
			{
				// The collection is created on demand, so this getter never returns null.
				if (itemNodeValue == null)
				{
					itemNodeValue = new DiagramNodeCollection();
				}
				return itemNodeValue;
			}
		}

		/// <summary>
		/// NodeListView items captions.
		/// </summary>
		public List<string> Captions
		{
			get
			{
				if (itemCaptions == null)
				{
					itemCaptions = new List<string>();
				}
				return itemCaptions;
			}
		}		

		/// <summary>
		/// Canvas uses the web adapter. Every other ClientSideMode value falls back to the callback
		/// handler.
		/// </summary>
		internal DiagramViewAdapter CurrentMode
		{
			get
			{
				DiagramViewAdapter cm;

				switch (ClientSideMode)
				{
					case ClientSideMode.Canvas:
						cm = DiagramWebAdapter.GetInstance(); 
						break;
					default:
						cm = DiagramCallbackHandler.GetInstance();
						break;
				}

				return cm;
			}
		}

		/// <summary>
		/// Specifies the method used for handling user interaction and drawing on the client side.
		/// </summary>
		[
		DefaultValue(typeof(ClientSideMode), "Canvas"),
		Description("Specifies the method used for handling user interaction and drawing on the client side."),
		Category("Client side mode")
		]
		public ClientSideMode ClientSideMode
		{
			get
			{
				object m = ViewState["ClientSideMode"];
				return m == null ? ClientSideMode.Canvas : (ClientSideMode)m;
			}
			set
			{
				ViewState["ClientSideMode"] = value;
			}
		}		

		/// <summary>
		/// Gets or sets a value that specifies the size of the nodes displayed in the view.
		/// </summary>
		[
		Description("Specifies the size of the nodes displayed in the view."),
		DefaultValue(typeof(SizeF), "32,32"),
		Category("Layout")
		]
		public SizeF NodeSize
		{
			get
			{
				// The ViewState value wins, so a size set on an earlier request is restored after
				// a postback. The setter also updates the field.
				return ViewState["NodeSize"] != null ? (SizeF)ViewState["NodeSize"] : nodeSizeValue;
			}
			set
			{
				ViewState["NodeSize"] = value;
				nodeSizeValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the size of the newly created shape when dragging over a diagram.
		/// </summary>
		[
		Description("Specifies the size of the node that is created by dragging ListBox items"), 
		Category("Layout")
		]
		public SizeF DefaultNodeSize
		{
			get
			{
				// Same pattern as NodeSize. The value falls back to the 20x20 default when it is
				// not in ViewState.
				return ViewState["DefaultNodeSize"] != null ? (SizeF)ViewState["DefaultNodeSize"] : defaultNodeSize;
			}
			set
			{
				ViewState["DefaultNodeSize"] = value;
				defaultNodeSize = value;
			}
		}

		private bool ShouldSerializeDefaultShapeSize()
		{
			// Tells the designer to persist the size only when it differs from 20x20.
			return !defaultShapeSize.Equals(defaultNodeSize);
		}

		private void ResetDefaultShapeSize()
		{
			DefaultNodeSize = defaultShapeSize;
		}
		
		/// <summary>
		/// Gets or sets a value that specifies the margin around the nodes.
		/// </summary>
		[
		DefaultValue(5), 
		Category("Layout"),
		Description("Gets or sets the horizontal and vertical margins left around the shape icons.")
		]
		public int Padding
		{
			get
			{
				// Falls back to the field, which is 5 unless set, when ViewState has no value.
				return ViewState["Padding"] != null ? (int)ViewState["Padding"] : paddingValue;
			}
			set
			{
				ViewState["Padding"] = value;
				paddingValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the layout orientation of the control.
		/// </summary>
		[
		Description("Gets or sets the layout orientation of the control."), 
		DefaultValue(typeof(Orientation), "Vertical"), 
		Category("Layout")
		]
		public Orientation Orientation
		{
			get
			{
				object m = ViewState["Orientation"];
				return m == null ? Orientation.Vertical : (Orientation)m;
			}
			set
			{
				ViewState["Orientation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a name of the script that should be executed when the control is loaded.
		/// </summary>
		[
		Category("Client side events"),
		DefaultValue(""),
		Description("Raised when the control is loaded.")
		]
		public string ControlLoadedScript
		{
			// This value is kept only in a field, not in ViewState, so it must be set again on
			// each request.
			get
			{
				return onControlLoadedValue;
			}
			set
			{
				onControlLoadedValue = value;
			}
		}

		/// <summary>
		/// URL to the IxvoTran.Diagramming.js file, used in Canvas ClientSideMode.
		/// </summary>
		[
		Category("Client side mode"),
		DefaultValue(jsLibraryLocation),
		Description("URL to the IxvoTran.Diagramming.js file, used in Canvas ClientSideMode."),
		UrlProperty()
		]
		public string JsLibraryLocation
		{
			// Kept only in a field. It defaults to the library file name when not set on the
			// current request.
			get
			{
                return jsLibraryLocationValue;
			}
			set
			{
                jsLibraryLocationValue = value;
			}
		}

		/// <summary>
		/// The name of the cached images folder.
		/// </summary>
		[
		Category("Client side mode"),
		Description("The name of the cached images folder.")
		]
		public string ImageLocation
		{
			// Kept only in a field. This value is passed to Server.MapPath to find where image
			// files are written.
			get
			{
				return imageLocationValue;
			}
			set
			{
				imageLocationValue = value;
			}
		}

		/// <summary>
		/// The format of the generated images. It must be specified as a MIME type string.
		/// </summary>
		[
		Category("Client side mode"),
		DefaultValue("image/png"),
		Description("The format of the generated images. It must be specified as a MIME type string.")
		]
		public string ImageFormat
		{
			get
			{
				// Defaults to "image/png" when not set. The value is also written as the Img type
				// attribute.
				object imageFormatValue = ViewState["ImageFormat"];
				return imageFormatValue == null ? "image/png" : imageFormatValue.ToString();
			}
			set
			{
				ViewState["ImageFormat"] = value;
			}
		}

		/// <summary>
		/// The quality of compressed images. Accepted values are between 1 and 100. 
		/// A greater value yields an image of higher quality, but with lower compression.
		/// </summary>
		[
		Category("Client side mode"),
		DefaultValue(95),
		Description("The quality of compressed images. Accepted values are between 1 and 100. A greater value yields an image of higher quality, but with lower compression.")
		]
		public int ImageQuality
		{
			get
			{
				object imageQualityValue = ViewState["ImageQuality"];
				// Defaults to 95 when not set.
				return imageQualityValue == null ? 95 : (int)imageQualityValue;
			}
			set
			{
				ViewState["ImageQuality"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a threshold value that hides text if scaled font sizes become smaller.
		/// </summary>
		[
		Category("Behavior"),
		DefaultValue(0f),
		Description("Gets or sets a threshold value that hides text if scaled font sizes become smaller.")
		]
		public float MinVisibleFontSize
		{
			get { 
				return minVisibleFontSize; 
			}
			set { 
				minVisibleFontSize = value; 
			}
		}

		#region JavaScriptDeserializer extensibility

		/// <summary>
		/// Registers a type of diagram nodes. 
		/// The deserializer can restore shape and shape template nodes without this 
		/// because these node types are available by default.
		/// </summary>
		/// <param name="itemClass">Type object that identifies the node type.</param>
		/// <param name="classId">Unique id number of the C# node class.</param>
		/// <param name="clientClassId">Name of the node class in client html files.</param>
		/// <param name="classVersion">Integer value helping deserializers to detect incompatible versions.</param>
        public void RegisterItemType(Type itemClass, string classId, string clientClassId, int classVersion)
        {
            // Type registrations are stored in the page's resolver, so they are shared with other
            // controls on the same page. The classId and classVersion arguments are not passed on.
            ItemTypeResolver resolver = ItemTypeResolver.GetResolver(Page);
            resolver.RegisterItemType(itemClass, clientClassId);
        }

        /// <summary>
		/// Registers a type of diagram nodes. 
		/// The deserializer can restore shape and shape template nodes without this 
		/// because these node types are available by default.
		/// </summary>
		/// <param name="itemClass">Type object that identifies the node type.</param>
		/// <param name="classId">Unique id number of the C# node class.</param>
		/// <param name="clientClassId">Name of the node class in client html files.</param>
		/// <param name="classVersion">Integer value helping deserializers to detect incompatible versions.</param>
		/// <param name="jsonTemplate">JSON code describing the node type. This code
		/// is used in templates, symbols and schemas.</param>
        public void RegisterItemType(Type itemClass, string classId, string clientClassId, int classVersion, string jsonTemplate)
        {
            ItemTypeResolver resolver = ItemTypeResolver.GetResolver(Page);
            resolver.RegisterItemType(itemClass, clientClassId, jsonTemplate);
        }

		/// <summary>
		/// Gets the array of custom node types. 
		/// Classes are identified by <see cref="Type"/> objects.
		/// </summary>
		[Browsable(false)]
		public Dictionary<Type, string> ItemTypes
		{
			get
			{
                ItemTypeResolver resolver = ItemTypeResolver.GetResolver(Page);
                return resolver.ItemTypes;
            }
		}

		/// <summary>
		/// Gets the array of all dynamically defined node classes.
		/// </summary>
		[Browsable(false)]
		public Dictionary<string, string> AutoClasses
		{
			get
			{
                ItemTypeResolver resolver = ItemTypeResolver.GetResolver(Page);
                return resolver.AutoClasses;
            }
		}

		/// <summary>
		/// Registers custom JavaScriptConverters that handle serialization and 
		/// deserialization of nodes and their parts.		
		/// </summary>
		/// <param name="converters">The array of custom converters.</param>
        public void RegisterConverters(JavaScriptConverter[] converters)
        {
            ItemTypeResolver resolver = ItemTypeResolver.GetResolver(Page);
            resolver.RegisterConverters(converters);
        }

		/// <summary>
		/// Gets the array of custom <b>JavaScriptConverters</b>.
		/// Converters are used in cases when custom nodes require specialized
		/// serialization or subclasses of Handle and Adjustment must be restored.
		/// </summary>
		[Browsable(false)]
		public JavaScriptConverter[] Converters
		{
			get
			{
                ItemTypeResolver resolver = ItemTypeResolver.GetResolver(Page);
                return resolver.Converters;
            }
		}

		#endregion

		#region Hidden Properties

		/// <summary>
		/// Gets the client side measure unit system.
		/// </summary>
		internal MeasureUnit MeasureUnit
		{
			// The client side always measures in pixels.
			get { return Diagramming.MeasureUnit.Pixel; }
		}		

		internal string PostDataFieldId
		{
			// This is the id of the field that carries the control's data between client and
			// server.
			get { return ClientID + "_data"; }
		}
		internal string JSFieldId
		{
			get { return "__" + ClientID + "_script"; }
		}
		#endregion

		#endregion
	}
}
