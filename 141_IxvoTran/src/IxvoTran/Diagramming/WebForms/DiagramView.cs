using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using App.DiagramWeb;
using IxvoTran.Licensing;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// The WebForms diagram control: a page control that holds a <see cref="Diagram"/> and
	/// hands it to the browser in the format its <see cref="ClientSideMode"/> names.
	/// </summary>
	/// <remarks>
	/// Written from its callers in 141, 144, 044 and 163: the view renders, registers its scripts,
	/// keeps its state and reads the client's edits back through the adapter of its mode
	/// (<see cref="CurrentMode"/>: DiagramWebAdapter draws image tiles with an image map,
	/// DiagramCallbackHandler hands the whole diagram to the client script as JSON); the
	/// converters read its settings, and store in it the item references they can resolve only
	/// once all items are read (<see cref="ItemProperties"/>). Changes the client reports are
	/// raised as the diagram's events when the page raises the postback data events.
	/// </remarks>
	[ToolboxData("<{0}:DiagramView runat=server></{0}:DiagramView>")]
	public partial class DiagramView : WebControl, IPostBackDataHandler, IPostBackEventHandler
	{
		/// <summary>
		/// Initializes a new view with an empty diagram.
		/// </summary>
		public DiagramView()
			: base(HtmlTextWriterTag.Div)
		{
			diagram = new Diagram();
		}

		/// <summary>
		/// Gets or sets the diagram the view shows.
		/// </summary>
		[Browsable(false)]
		public Diagram Diagram
		{
			get { return diagram; }
			set { diagram = value; }
		}

		/// <summary>
		/// Gets or sets how the diagram runs in the browser.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(ClientSideMode), "Canvas")]
		public ClientSideMode ClientSideMode
		{
			get
			{
				object mode = ViewState["ClientSideMode"];
				return mode == null ? ClientSideMode.Canvas : (ClientSideMode)mode;
			}
			set { ViewState["ClientSideMode"] = value; }
		}

		/// <summary>
		/// Gets the adapter that renders the view and reads its postbacks in the current mode.
		/// </summary>
		internal DiagramViewAdapter CurrentMode
		{
			get
			{
				if (ClientSideMode == ClientSideMode.ImageMap)
					return DiagramWebAdapter.GetInstance();
				return DiagramCallbackHandler.GetInstance();
			}
		}

		#region Serializer limits

		/// <summary>
		/// Gets or sets the longest JSON text the diagram controls' serializers accept.
		/// </summary>
		public static int MaxJsonLength
		{
			get { return maxJsonLength; }
			set { maxJsonLength = value; }
		}

		/// <summary>
		/// Gets or sets how deeply nested the JSON the diagram controls' serializers read may be.
		/// </summary>
		public static int RecursionLimit
		{
			get { return recursionLimit; }
			set { recursionLimit = value; }
		}

		private static int maxJsonLength = int.MaxValue;
		private static int recursionLimit = 1024;

		#endregion

		#region Field ids

		/// <summary>
		/// Gets the id of the hidden field that holds the diagram's saved state.
		/// </summary>
		internal string DataFieldId
		{
			get { return ClientID + "_data"; }
		}

		/// <summary>
		/// Gets the id of the hidden field the client copies its state into before a postback.
		/// </summary>
		internal string PostDataFieldId
		{
			get { return ClientID + "_postdata"; }
		}

		/// <summary>
		/// Gets the id of the hidden field of the changes the client reports on autopostback.
		/// </summary>
		internal string AutoPostDataFieldId
		{
			get { return ClientID + "_autopost"; }
		}

		/// <summary>
		/// Gets the id of the hidden field that holds the clicked part of an image map.
		/// </summary>
		internal string ClickedItemFieldId
		{
			get { return ClientID + "_clicked"; }
		}

		/// <summary>
		/// Gets the id of the hidden field that holds the mouse button of an image map click.
		/// </summary>
		internal string ClickedButtonFieldId
		{
			get { return ClientID + "_button"; }
		}

		/// <summary>
		/// Gets the id of the hidden field that holds the horizontal scroll position.
		/// </summary>
		internal string ScrollLeftFieldId
		{
			get { return ClientID + "_scrollleft"; }
		}

		/// <summary>
		/// Gets the id of the hidden field that holds the vertical scroll position.
		/// </summary>
		internal string ScrollTopFieldId
		{
			get { return ClientID + "_scrolltop"; }
		}

		/// <summary>
		/// Gets the id of the hidden field of the action an image map client requests.
		/// </summary>
		internal string AjaxField
		{
			get { return ClientID + "_ajax"; }
		}

		/// <summary>
		/// Gets the id of the hidden field of the items an image map client sends as JSON.
		/// </summary>
		internal string JSField
		{
			get { return ClientID + "_json"; }
		}

		/// <summary>
		/// Gets the session key the image tiles' bytes are stored under.
		/// </summary>
		internal string ImageBytesId
		{
			get { return UniqueID + "_image"; }
		}

		/// <summary>
		/// Gets the name of the image map of the view's image.
		/// </summary>
		internal string ImageMapId
		{
			get { return ClientID + "_map"; }
		}

		#endregion

		#region Settings

		/// <summary>
		/// Gets or sets what the user draws with the mouse.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(Behavior), "LinkShapes")]
		public Behavior Behavior
		{
			get { return Get("Behavior", Behavior.LinkShapes); }
			set { ViewState["Behavior"] = value; }
		}

		/// <summary>
		/// Gets or sets the zoom factor, in percents.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(100f)]
		public float ZoomFactor
		{
			get { return Get("ZoomFactor", 100f); }
			set { ViewState["ZoomFactor"] = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal scroll position, in diagram units.
		/// </summary>
		[Browsable(false)]
		public float ScrollX
		{
			get { return Get("ScrollX", 0f); }
			set { ViewState["ScrollX"] = value; }
		}

		/// <summary>
		/// Gets or sets the vertical scroll position, in diagram units.
		/// </summary>
		[Browsable(false)]
		public float ScrollY
		{
			get { return Get("ScrollY", 0f); }
			set { ViewState["ScrollY"] = value; }
		}

		/// <summary>
		/// Gets or sets whether the user may edit texts in place.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool AllowInplaceEdit
		{
			get { return Get("AllowInplaceEdit", false); }
			set { ViewState["AllowInplaceEdit"] = value; }
		}

		/// <summary>
		/// Gets or sets what the Delete key deletes.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(DelKeyAction), "DeleteSelectedItems")]
		public DelKeyAction DelKeyAction
		{
			get { return Get("DelKeyAction", DelKeyAction.DeleteSelectedItems); }
			set { ViewState["DelKeyAction"] = value; }
		}

		/// <summary>
		/// Gets or sets whether the client's canvas covers only the visible part of the diagram.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool CanvasVirtualScroll
		{
			get { return Get("CanvasVirtualScroll", true); }
			set { ViewState["CanvasVirtualScroll"] = value; }
		}

		/// <summary>
		/// Gets or sets how the user starts modifying items.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(ModificationStart), "SelectedOnly")]
		public ModificationStart ModificationStart
		{
			get { return Get("ModificationStart", ModificationStart.SelectedOnly); }
			set { ViewState["ModificationStart"] = value; }
		}

		/// <summary>
		/// Gets or sets whether the view scrolls when the mouse is dragged near its edge.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool AutoScroll
		{
			get { return Get("AutoScroll", true); }
			set { ViewState["AutoScroll"] = value; }
		}

		/// <summary>
		/// Gets or sets how long, in milliseconds, the mouse rests over an item before its tooltip
		/// shows.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(1000)]
		public int TooltipDelay
		{
			get { return Get("TooltipDelay", 1000); }
			set { ViewState["TooltipDelay"] = value; }
		}

		/// <summary>
		/// Gets or sets the smallest font size, in points at the current zoom, whose text the
		/// client still draws.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(0f)]
		public float MinVisibleFontSize
		{
			get { return Get("MinVisibleFontSize", 0f); }
			set { ViewState["MinVisibleFontSize"] = value; }
		}

		/// <summary>
		/// Gets or sets whether the magnifier is shown.
		/// </summary>
		[Category("Magnifier")]
		[DefaultValue(false)]
		public bool MagnifierEnabled
		{
			get { return Get("MagnifierEnabled", false); }
			set { ViewState["MagnifierEnabled"] = value; }
		}

		/// <summary>
		/// Gets or sets the magnifier's zoom factor, in percents.
		/// </summary>
		[Category("Magnifier")]
		[DefaultValue(150f)]
		public float MagnifierFactor
		{
			get { return Get("MagnifierFactor", 150f); }
			set { ViewState["MagnifierFactor"] = value; }
		}

		/// <summary>
		/// Gets or sets the magnifier's width, in pixels.
		/// </summary>
		[Category("Magnifier")]
		[DefaultValue(160)]
		public int MagnifierWidth
		{
			get { return Get("MagnifierWidth", 160); }
			set { ViewState["MagnifierWidth"] = value; }
		}

		/// <summary>
		/// Gets or sets the magnifier's height, in pixels.
		/// </summary>
		[Category("Magnifier")]
		[DefaultValue(160)]
		public int MagnifierHeight
		{
			get { return Get("MagnifierHeight", 160); }
			set { ViewState["MagnifierHeight"] = value; }
		}

		/// <summary>
		/// Gets or sets the outline of the magnifier; an ellipse unless set.
		/// </summary>
		[Category("Magnifier")]
		public Shape MagnifierShape
		{
			get
			{
				string id = ViewState["MagnifierShape"] as string;
				return Shape.FromId(id ?? "Ellipse");
			}
			set { ViewState["MagnifierShape"] = value != null ? value.Id : null; }
		}

		/// <summary>
		/// Gets or sets the thickness of the magnifier's frame, in pixels.
		/// </summary>
		[Category("Magnifier")]
		[DefaultValue(3)]
		public int MagnifierFrameThickness
		{
			get { return Get("MagnifierFrameThickness", 3); }
			set { ViewState["MagnifierFrameThickness"] = value; }
		}

		/// <summary>
		/// Gets or sets the color of the magnifier's frame.
		/// </summary>
		[Category("Magnifier")]
		[DefaultValue(typeof(Color), "Black")]
		public Color MagnifierFrameColor
		{
			get { return Get("MagnifierFrameColor", Color.Black); }
			set { ViewState["MagnifierFrameColor"] = value; }
		}

		/// <summary>
		/// Gets or sets the color of the magnifier's inner frame.
		/// </summary>
		[Category("Magnifier")]
		[DefaultValue(typeof(Color), "DimGray")]
		public Color MagnifierSecondaryFrameColor
		{
			get { return Get("MagnifierSecondaryFrameColor", Color.DimGray); }
			set { ViewState["MagnifierSecondaryFrameColor"] = value; }
		}

		/// <summary>
		/// Gets or sets whether the magnifier is shaded towards its frame.
		/// </summary>
		[Category("Magnifier")]
		[DefaultValue(true)]
		public bool MagnifierShading
		{
			get { return Get("MagnifierShading", true); }
			set { ViewState["MagnifierShading"] = value; }
		}

		/// <summary>
		/// Gets or sets whether touch gestures are handled.
		/// </summary>
		[Category("Touch")]
		[DefaultValue(true)]
		public bool EnableMultiTouch
		{
			get { return Get("EnableMultiTouch", true); }
			set { ViewState["EnableMultiTouch"] = value; }
		}

		/// <summary>
		/// Gets or sets whether two-finger gestures zoom the view.
		/// </summary>
		[Category("Touch")]
		[DefaultValue(true)]
		public bool MultiTouchZoom
		{
			get { return Get("MultiTouchZoom", true); }
			set { ViewState["MultiTouchZoom"] = value; }
		}

		/// <summary>
		/// Gets or sets whether several items can be modified by several touches at once.
		/// </summary>
		[Category("Touch")]
		[DefaultValue(true)]
		public bool MultiTouchModify
		{
			get { return Get("MultiTouchModify", true); }
			set { ViewState["MultiTouchModify"] = value; }
		}

		/// <summary>
		/// Gets or sets whether several items can be drawn by several touches at once.
		/// </summary>
		[Category("Touch")]
		[DefaultValue(true)]
		public bool MultiTouchDraw
		{
			get { return Get("MultiTouchDraw", true); }
			set { ViewState["MultiTouchDraw"] = value; }
		}

		/// <summary>
		/// Gets or sets how far, in pixels, from a handle a touch still hits it.
		/// </summary>
		[Category("Touch")]
		[DefaultValue(5f)]
		public float HandleTouchHitDistance
		{
			get { return Get("HandleTouchHitDistance", 5f); }
			set { ViewState["HandleTouchHitDistance"] = value; }
		}

		/// <summary>
		/// Gets or sets what the mouse wheel does.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(MouseWheelAction), "Zoom")]
		public MouseWheelAction MouseWheelAction
		{
			get { return Get("MouseWheelAction", MouseWheelAction.Zoom); }
			set { ViewState["MouseWheelAction"] = value; }
		}

		/// <summary>
		/// Gets or sets the user control template of the control nodes the user draws.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue("")]
		public string DefaultControlTemplate
		{
			get { return Get("DefaultControlTemplate", ""); }
			set { ViewState["DefaultControlTemplate"] = value; }
		}

		/// <summary>
		/// Gets or sets the class of the nodes the user draws, registered with RegisterItemType;
		/// null draws the behavior's nodes.
		/// </summary>
		[Browsable(false)]
		public Type CustomNodeType { get; set; }

		/// <summary>
		/// Gets or sets the class of the links the user draws, registered with
		/// RegisterItemType; null draws DiagramLinks.
		/// </summary>
		[Browsable(false)]
		public Type CustomLinkType { get; set; }

		/// <summary>
		/// Gets or sets the URL of a shape library with the definitions of custom shapes.
		/// </summary>
		[Category("Client side mode")]
		[UrlProperty]
		[DefaultValue("")]
		public string ShapeLibraryLocation
		{
			get { return Get("ShapeLibraryLocation", ""); }
			set { ViewState["ShapeLibraryLocation"] = value; }
		}

		/// <summary>
		/// Gets or sets the URL of the IxvoTran.Diagramming.js client script.
		/// </summary>
		[Category("Client side mode")]
		[UrlProperty]
		[DefaultValue("IxvoTran.Diagramming.js")]
		public string JsLibraryLocation
		{
			get { return Get("JsLibraryLocation", "IxvoTran.Diagramming.js"); }
			set { ViewState["JsLibraryLocation"] = value; }
		}

		/// <summary>
		/// Gets or sets whether the view shows scroll bars.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		public bool ShowScrollbars
		{
			get { return Get("ShowScrollbars", true); }
			set { ViewState["ShowScrollbars"] = value; }
		}

		/// <summary>
		/// Gets or sets whether the client posts the page back when the user creates, modifies or
		/// deletes items, so that the server raises the diagram's events.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool AutoPostBack
		{
			get { return Get("AutoPostBack", false); }
			set { ViewState["AutoPostBack"] = value; }
		}

		/// <summary>
		/// Gets or sets whether the client copies and pastes items with the keyboard.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool EnableClipboard
		{
			get { return Get("EnableClipboard", false); }
			set { ViewState["EnableClipboard"] = value; }
		}

		/// <summary>
		/// Gets or sets whether the client gets the items' full JSON to build DOM elements from.
		/// </summary>
		[Category("Client side mode")]
		[DefaultValue(false)]
		public bool EnableItemsDOM
		{
			get { return Get("EnableItemsDOM", false); }
			set { ViewState["EnableItemsDOM"] = value; }
		}

		/// <summary>
		/// Gets or sets whether the view can get the keyboard focus.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool Focusable
		{
			get { return Get("Focusable", true); }
			set { ViewState["Focusable"] = value; }
		}

		/// <summary>
		/// Gets or sets whether the view had the focus when the page was posted back.
		/// </summary>
		[Browsable(false)]
		public bool ClientFocus
		{
			get { return Get("ClientFocus", false); }
			set { ViewState["ClientFocus"] = value; }
		}

		/// <summary>
		/// Gets or sets the window or frame the items' hyperlinks open in.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue("")]
		public string LinkTarget
		{
			get { return Get("LinkTarget", ""); }
			set { ViewState["LinkTarget"] = value; }
		}

		/// <summary>
		/// Gets or sets the MIME type of the images the image map mode generates.
		/// </summary>
		[Category("Client side mode")]
		[DefaultValue("image/png")]
		public string ImageFormat
		{
			get { return Get("ImageFormat", "image/png"); }
			set { ViewState["ImageFormat"] = value; }
		}

		/// <summary>
		/// Gets or sets the quality, from 1 to 100, of the generated images.
		/// </summary>
		[Category("Client side mode")]
		[DefaultValue(95)]
		public int ImageQuality
		{
			get { return Get("ImageQuality", 95); }
			set { ViewState["ImageQuality"] = value; }
		}

		/// <summary>
		/// Gets or sets the URL of the handler that serves the generated images.
		/// </summary>
		[Category("Client side mode")]
		[UrlProperty]
		[DefaultValue("ImageGen.ashx")]
		public string ImageGenLocation
		{
			get { return Get("ImageGenLocation", "ImageGen.ashx"); }
			set { ViewState["ImageGenLocation"] = value; }
		}

		/// <summary>
		/// Gets or sets further query arguments of the image handler's URL.
		/// </summary>
		[Category("Client side mode")]
		[DefaultValue("")]
		public string ImageGenArguments
		{
			get { return Get("ImageGenArguments", ""); }
			set { ViewState["ImageGenArguments"] = value; }
		}

		/// <summary>
		/// Gets or sets the largest size of an image tile, in pixels; empty draws one image.
		/// </summary>
		[Category("Client side mode")]
		public Size MaxImageSize
		{
			get { return Get("MaxImageSize", Size.Empty); }
			set { ViewState["MaxImageSize"] = value; }
		}

		private T Get<T>(string key, T defaultValue)
		{
			object value = ViewState[key];
			return value is T ? (T)value : defaultValue;
		}

		#endregion

		#region Licence

		/// <summary>
		/// Gets whether a valid licence key of the product is added to the licence manager;
		/// unlicensed, the client script shows the trial notice.
		/// </summary>
		internal bool IsLicensed
		{
			get
			{
				ReleaseDateAttribute releaseDate = (ReleaseDateAttribute)Attribute.GetCustomAttribute(
					typeof(DiagramView).Assembly, typeof(ReleaseDateAttribute));
				return IxvoTran.Licensing.LicenseManager.CheckLicense(releaseDate.ToDateTime(),
					"IxvoTran.Diagramming.WebForms", "IxvoTran.Pack.Diagramming") == KeyValidity.Valid;
			}
		}

		#endregion

		#region Coordinates

		private float PixelsPerUnit
		{
			get { return InternalUtils.ConvertUnits(1, diagram.MeasureUnit, MeasureUnit.Pixel) * ZoomFactor / 100; }
		}

		/// <summary>
		/// Converts a length from diagram units to pixels at the current zoom.
		/// </summary>
		public int DocToClient(float value)
		{
			return (int)Math.Round(value * PixelsPerUnit);
		}

		/// <summary>
		/// Converts a diagram rectangle to pixels of the view's image, whose origin is the top left
		/// of the diagram's bounds.
		/// </summary>
		public Rectangle DocToClient(RectangleF rect)
		{
			float scale = PixelsPerUnit;
			RectangleF bounds = diagram.Bounds;
			return Rectangle.Round(new RectangleF((rect.X - bounds.X) * scale, (rect.Y - bounds.Y) * scale,
				rect.Width * scale, rect.Height * scale));
		}

		/// <summary>
		/// Converts a length from pixels at the current zoom to diagram units.
		/// </summary>
		public float ClientToDoc(int value)
		{
			return value / PixelsPerUnit;
		}

		/// <summary>
		/// Converts a point of the view's image to diagram coordinates.
		/// </summary>
		public PointF ClientToDoc(PointF point)
		{
			float scale = PixelsPerUnit;
			RectangleF bounds = diagram.Bounds;
			return new PointF(bounds.X + point.X / scale, bounds.Y + point.Y / scale);
		}

		/// <summary>
		/// Converts a rectangle of the view's image to diagram coordinates.
		/// </summary>
		public RectangleF ClientToDoc(RectangleF rect)
		{
			float scale = PixelsPerUnit;
			PointF location = ClientToDoc(rect.Location);
			return new RectangleF(location.X, location.Y, rect.Width / scale, rect.Height / scale);
		}

		/// <summary>
		/// Converts a rectangle of the view's image to diagram coordinates.
		/// </summary>
		public RectangleF ClientToDoc(Rectangle rect)
		{
			return ClientToDoc((RectangleF)rect);
		}

		/// <summary>
		/// Converts a scroll position in diagram units to the client's scroll offset in pixels.
		/// </summary>
		public int ScrollToClient(float scroll)
		{
			return DocToClient(scroll - diagram.Bounds.X);
		}

		/// <summary>
		/// Converts the client's scroll offset in pixels to a scroll position in diagram units.
		/// </summary>
		public float ScrollFromClient(int scroll)
		{
			return diagram.Bounds.X + ClientToDoc(scroll);
		}

		/// <summary>
		/// Sets the zoom factor, in percents.
		/// </summary>
		public void SetZoomLevel(int zoomFactor)
		{
			ZoomFactor = zoomFactor;
		}

		#endregion

		#region Saving and loading

		/// <summary>
		/// Loads the diagram from a string SaveDiagramToStringOptions or Diagram.SaveToString
		/// returned.
		/// </summary>
		public void LoadFromString(string value)
		{
			diagram.LoadFromString(value);
		}

		/// <summary>
		/// Loads the diagram from a stream in the diagram's binary format.
		/// </summary>
		public void LoadFromStream(Stream stream)
		{
			diagram.LoadFromStream(stream);
		}

		/// <summary>
		/// Saves the diagram to a string in the specified format; <paramref name="clearDirty"/>
		/// clears the diagram's Modified flag, <paramref name="htmlEncode"/> encodes the string
		/// for an HTML attribute (a hidden field).
		/// </summary>
		public string SaveDiagramToStringOptions(SaveToStringFormat format, bool clearDirty, bool htmlEncode)
		{
			string value = diagram.SaveToString(format, clearDirty);
			return htmlEncode ? HttpUtility.HtmlAttributeEncode(value) : value;
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			if (Page != null)
			{
				Page.RegisterRequiresControlState(this);
				Page.RegisterRequiresPostBack(this);
			}
		}

		protected override object SaveControlState()
		{
			return CurrentMode.SaveControlState(this, base.SaveControlState());
		}

		protected override void LoadControlState(object savedState)
		{
			Pair pair = savedState as Pair;
			if (pair == null)
			{
				base.LoadControlState(savedState);
				return;
			}
			base.LoadControlState(pair.First);
			string diagramState = pair.Second as string;
			if (!string.IsNullOrEmpty(diagramState))
				diagram.LoadFromString(diagramState);
		}

		#endregion

		#region Rendering

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			CurrentMode.RegisterScripts(this);
		}

		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			// A mode that doesn't take the control's own tag writes its own root element.
			if (!CurrentMode.SupportsControlType(GetType()))
			{
				CurrentMode.RenderHeader(this, writer);
				return;
			}
			base.RenderBeginTag(writer);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			CurrentMode.Render(this, writer);
		}

		/// <summary>
		/// Returns the options the image map mode draws its images with.
		/// </summary>
		internal RenderOptions CreateRendererParams()
		{
			RenderOptions options = new RenderOptions();
			options.EnableImages = true;
			options.EnableShadows = true;
			return options;
		}

		/// <summary>
		/// Raised for each area element of the image map before it is written; handlers add
		/// attributes to the element.
		/// </summary>
		public event EventHandler<CreatingAreaElementEventArgs> CreatingAreaElement;

		/// <summary>
		/// Handles the HtmlBuilder's CreatingArea: raises CreatingAreaElement and writes the
		/// attributes its handlers added into the area element.
		/// </summary>
		internal void OnCreatingArea(object sender, AreaEventArgs e)
		{
			if (CreatingAreaElement == null)
				return;
			CreatingAreaElementEventArgs args = new CreatingAreaElementEventArgs();
			args.SetItem(e.Item);
			CreatingAreaElement(this, args);
			string tag = e.AreaTag;
			int end = tag.LastIndexOf("/>", StringComparison.Ordinal);
			if (end < 0 || args.Attributes.Count == 0)
				return;
			System.Text.StringBuilder attributes = new System.Text.StringBuilder();
			foreach (System.Collections.DictionaryEntry entry in args.Attributes)
				attributes.AppendFormat("{0}=\"{1}\" ", entry.Key, HttpUtility.HtmlAttributeEncode((string)entry.Value));
			e.AreaTag = tag.Insert(end, attributes.ToString());
		}

		#endregion

		#region Item types

		/// <summary>
		/// Registers a class of diagram items, so that its items are saved, loaded and sent to the
		/// client; <paramref name="clientClassId"/> is the class's name in the client script.
		/// </summary>
		public void RegisterItemType(Type itemClass, string classId, string clientClassId, int classVersion)
		{
			Diagram.RegisterItemClass(itemClass, classId, classVersion, clientClassId);
			ItemTypeResolver.GetResolver(Page).RegisterItemType(itemClass, clientClassId);
		}

		/// <summary>
		/// Registers a class of diagram items with the JSON template its client items are built
		/// from.
		/// </summary>
		public void RegisterItemType(Type itemClass, string classId, string clientClassId, int classVersion, string jsonTemplate)
		{
			Diagram.RegisterItemClass(itemClass, classId, classVersion, clientClassId);
			ItemTypeResolver.GetResolver(Page).RegisterItemType(itemClass, clientClassId, jsonTemplate);
		}

		/// <summary>
		/// Registers converters that serialize and deserialize custom items and their parts.
		/// </summary>
		public void RegisterConverters(JavaScriptConverter[] converters)
		{
			ItemTypeResolver.GetResolver(Page).RegisterConverters(converters);
		}

		#endregion

		private Diagram diagram;
	}
}
