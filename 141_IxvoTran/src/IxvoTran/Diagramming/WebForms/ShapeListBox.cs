using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.Compilation;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using App.DiagramWeb;

using SysColors = System.Drawing.Color;
using Image = System.Drawing.Image;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	///  The ShapeListBox ASP.Net component implements client and server-side functionality, it aggregates 
	///  the IxvoTran Shapes Collection allowing users to select shapes from different categories below.
	///  The Shapes are dragged from the ShapeListBox to the ASP.NET Diagram Chart.
	/// </summary>
	[ParseChildren(true, "ShapeFilter")]
	[Designer(typeof(IxvoTran.Diagramming.WebForms.Design.ShapeListBoxDesigner))]
	[ToolboxData("<{0}:ShapeListBox runat=server style=\"background-color: white\"></{0}:ShapeListBox>")]
	public class ShapeListBox : WebControl
	{
		string imageLocation;

		string jsLibraryLocation;

		bool allowRename;

		bool allowRemove;

		static readonly SizeF defaultShapeSizeDefault = new SizeF(20, 20);

		SizeF defaultShapeSize;

		Size iconMargin;

		Size iconSize;

		SysColors fillColor;

		const string JsLibrarFile = "IxvoTran.Diagramming.js";


		StringCollection shapeFilter;


		string controlLoadedScript;

		RenderOptions renderOptionsInfo;

		/// <summary>
		/// Initializes a new instance of the ShapeListBox class.
		/// </summary>
		public ShapeListBox()
			: base(HtmlTextWriterTag.Div)
		{
			this.imageLocation = "";
			this.jsLibraryLocation = JsLibrarFile;
			this.allowRename = false;
			this.allowRemove = false;
			ShowLabels = true;
			this.defaultShapeSize = defaultShapeSizeDefault;
			this.iconMargin = new Size(5, 5);
			this.iconSize = new Size(32, 32);
			this.fillColor = SysColors.Cyan;
			this.controlLoadedScript = "";
			this.renderOptionsInfo = new RenderOptions();

			// Touching ShapeFilter here creates the collection, so the field is not null after
			// construction.
			this.ShapeFilter.Clear();
		}


		protected override object SaveViewState()
		{
			// View state is a two-element array: base state first, then the shape filter state;
			// LoadViewState reads the same layout.
			object[] baseState = new object[2];
			baseState[0] = base.SaveViewState();
			if (shapeFilter != null)
				baseState[1] = ((IStateManager)shapeFilter).SaveViewState();
			return baseState;
		}

		protected override void LoadViewState(object savedState)
		{
			// Nothing was saved, so base and filter state keep their current values.
			if (savedState == null) return;
			object[] baseState = (object[])savedState;
			base.LoadViewState(baseState[0]);
			if (baseState[1] != null)
				((IStateManager)shapeFilter).LoadViewState(baseState[1]);
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			if (shapeFilter != null)
				((IStateManager)shapeFilter).TrackViewState();
		}

		protected override void OnPreRender(EventArgs e)
		{
			// When the current mode does not use an adapter for this control, it registers its own
			// scripts and the base pre-render step is skipped.
			if (!CurrentMode.ShouldUseAdapter(this.GetType()))
			{
				CurrentMode.RegisterScripts(this);
				return;
			}
			base.OnPreRender(e);
		}

		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			// When the mode does not support this control type, it writes its own header instead
			// of the div begin tag.
			if (!CurrentMode.SupportsControlType(this.GetType()))
			{
				CurrentMode.RenderHeader(this, writer);
				return;
			}
			base.RenderBeginTag(writer); // begins with AddAttributesToRender()
		}

		protected override void Render(HtmlTextWriter output)
		{
			// The mode footer only adds style attributes, which the writer puts on the next begin
			// tag, so it runs before the base rendering of the div and its contents.
			CurrentMode.RenderFooter(this, output);
			base.Render(output);
		}

		protected override void RenderContents(HtmlTextWriter output)
		{
			CurrentMode.Render(this, output);
		}

		private string StripAttributes(string format)
		{
			// Turns a codec MIME type such as "image/png" into its suffix "png"; anything after a
			// ';' is dropped.
			return format.Replace("image/", "").Split(new char[] { ';' })[0];
		}

		private static string RemoveEndSlashes(string imageLocation)
		{
			// Only one trailing slash is removed.
			if (imageLocation.EndsWith("/"))
				return imageLocation.Remove(imageLocation.Length - 1, 1);
			return imageLocation;
		}

		internal void RenderShapeItem(Shape shape, HtmlTextWriter output,
			System.Drawing.Imaging.ImageCodecInfo info,
			System.Drawing.Imaging.EncoderParameters enc)
		{
			// The cached file name joins shape id, fill colour hash, icon width and height, label
			// flag and extension, so a change to any of these yields a new file instead of reusing
			// a stale one. Example: id "Rectangle", 32x32, labels on, png gives "Rectangle" + hash
			// + "32321png". Font, back colour and margins are not part of the name, so changing
			// them keeps serving old images until the folder is cleared.
			string[] names = { shape.Id, this.ShapeFillColor.GetHashCode().ToString(), 
					this.IconSize.Width.ToString(), this.IconSize.Height.ToString(), 
					(this.ShowLabels ? "1" : "0"), StripAttributes(info.MimeType) };

			string nameImage = String.Concat(names);

			// An empty filter means every shape is listed; otherwise only shapes whose id is in
			// the filter are rendered, and the rest produce no row at all.
			if (this.shapeFilter.Count == 0 || this.shapeFilter.Contains(shape.Id))
			{
				string filePath = RemoveEndSlashes(HttpContext.Current.Server.MapPath(this.ImageLocation))
					+ "/" + nameImage;

				// Images are drawn only when no file with this name exists yet; later requests
				// reuse the file on disk.
				if (!System.IO.File.Exists(filePath))
				{
					// The shape is drawn inside the margin and one pixel smaller than the icon
					// size so its outline stays within the icon area.
					RectangleF bounds = new RectangleF(this.iconMargin.Width, this.iconMargin.Height,
						this.iconSize.Width - 1, this.iconSize.Height - 1);

					ShapeNode shapeNode = new ShapeNode();
					shapeNode.Shape = shape;
					shapeNode.Bounds = bounds;
					shapeNode.Brush = new IxvoTran.Drawing.SolidBrush(this.ShapeFillColor);

					// A font size of zero units is treated as unset and falls back to 10.
					double fontSize = (this.Font.Size.Unit.Value == 0 ? 10d : this.Font.Size.Unit.Value);
					// Label width is estimated as one font size per character, e.g. 9 characters
					// at 10 gives 90 pixels; with labels hidden no width is reserved.
					double textWidth = ShowLabels ? shape.DisplayName.Length * fontSize : 0;

					// Bitmap width is icon plus both margins plus label width, e.g. 32 + 2*5 + 90
					// = 132; height is icon plus both margins, e.g. 42.
					Bitmap shapeImage = new Bitmap(
						this.IconSize.Width + 2 * this.iconMargin.Width + (int)textWidth,
						this.iconSize.Height + 2 * this.iconMargin.Height);

					System.Drawing.Graphics g = null;
					IxvoTran.Drawing.IGraphics graphics = null;
					try
					{
						g = System.Drawing.Graphics.FromImage(shapeImage);

						graphics = new IxvoTran.Drawing.GdiGraphics(g);
						graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

						// The whole bitmap is filled first so unset areas are not transparent; an
						// empty BackColor falls back to white.
						using (System.Drawing.SolidBrush backBrush =
							new System.Drawing.SolidBrush(this.BackColor == SysColors.Empty ? SysColors.White : this.BackColor))
							graphics.FillRectangle(backBrush, graphics.ClipBounds);

						if (ShowLabels)
						{
							using (System.Drawing.Font font = new System.Drawing.Font(this.Font.Name, (float)fontSize))
							using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
							using (System.Drawing.SolidBrush textBrush = new System.Drawing.SolidBrush(this.ForeColor == SysColors.Empty ? SysColors.Black : this.ForeColor))
							{
								// The label starts right after the icon and its two margins and is
								// vertically centred against the icon height.
								RectangleF textBounds = new RectangleF(this.iconSize.Width + 2 * this.iconMargin.Width, this.iconMargin.Height, (float)textWidth, this.iconSize.Height);
								format.LineAlignment = StringAlignment.Center;

								graphics.DrawString(shape.DisplayName, font, textBrush, textBounds, format);
							}
						}

						// The shadow is drawn before the shape so the shape covers it.
						shapeNode.DrawShadow(graphics, this.renderOptionsInfo);
						shapeNode.Draw(graphics, this.renderOptionsInfo);
						// The file is saved before the markup is written, so the img tag below points
						// to an image that exists.
						shapeImage.Save(filePath, info, enc);
					}
					finally
					{
						shapeImage.Dispose();
						shapeNode.Dispose();
						if (graphics != null) ((IDisposable)graphics).Dispose();
						if (g != null) g.Dispose();
					}
				}

				output.RenderBeginTag(HtmlTextWriterTag.Tr);
				output.AddAttribute(HtmlTextWriterAttribute.Valign, "top");
				output.AddStyleAttribute(HtmlTextWriterStyle.BorderWidth, "0");
				output.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle, "none");
				output.AddStyleAttribute(HtmlTextWriterStyle.BorderColor, "hidden");
				output.RenderBeginTag(HtmlTextWriterTag.Td);

				output.RenderBeginTag(HtmlTextWriterTag.Span);

				output.AddAttribute(HtmlTextWriterAttribute.Type, ImageFormat);
				output.AddAttribute(HtmlTextWriterAttribute.Title, shape.Id);
				// With no ImageLocation the bare file name is used, relative to the page;
				// otherwise a trailing slash is trimmed before joining.
				string src = (ImageLocation == "" ? nameImage : RemoveEndSlashes(ImageLocation) + "/" + nameImage);
				output.AddAttribute(HtmlTextWriterAttribute.Src, this.ResolveUrl(src));
				output.AddAttribute(HtmlTextWriterAttribute.Align, "top");
				output.RenderBeginTag(HtmlTextWriterTag.Img);
				output.RenderEndTag(); // img

				output.RenderEndTag(); // span

				output.RenderEndTag(); // td
				output.RenderEndTag();

			}
		}

		/// <summary>
		/// Finds the ImageCodec object for the specified mime type.
		/// </summary>
		/// <param name="mimeType">The MIME type of the codec.</param>
		/// <returns>An ImageCodec object.</returns>
		internal static System.Drawing.Imaging.ImageCodecInfo FindImageEncoder(string mimeType)
		{
			// Get image codecs for all image formats
			System.Drawing.Imaging.ImageCodecInfo[] arrCodecs =
				System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();

			// The first encoder whose MIME type matches exactly is returned; null when none
			// matches.
			for (int i = 0; i < arrCodecs.Length; i++)
			{
				if (arrCodecs[i].MimeType == mimeType)
					return (arrCodecs[i]);
			}
			return null;
		}


		#region Properties

		/// <summary>
		/// Gets a colection of Stencil ids, selecting a category (empty this means all cateogires).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Bindable(true)]
		[Category("Client side mode")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		[Editor(typeof(CollectionEditor), typeof(UITypeEditor))]
		public StringCollection ShapeFilter
		{
			get
			{
				if (shapeFilter == null)
				{
					shapeFilter = new StringCollection();
				}
				// The filter is put into tracking whenever it is fetched while the control tracks
				// view state, so changes made after that point are saved.
				if (IsTrackingViewState)
				{
					((IStateManager)shapeFilter).TrackViewState();
				}
				return shapeFilter;
			}
		}

		/// <summary>
		/// Gets or sets a writeable string that specifies the client script (if any) for the ControlLoaded event.
		/// </summary>
		[DefaultValue("")]
		[Category("Client side events")]
		[Description("Raised when the control is loaded.")]
		public string ControlLoadedScript
		{
			get { return controlLoadedScript; }
			set { controlLoadedScript = value; }
		}

		/// <summary>
		/// Gets or sets a writeable string that specifies the name of the cached images folder.
		/// </summary>
		[Category("Client side mode")]
		[Description("The name of the cached images folder. ")]
		public string ImageLocation
		{
			get { return imageLocation; }
			set { imageLocation = value; }
		}


		/// <summary>
		/// Gets or sets a string that specifies the URL to the IxvoTran.Diagramming.js script file.
		/// </summary>
		[DefaultValue(JsLibrarFile)]
		[Category("Client side mode")]
		[UrlProperty]
		[Description("URL to the IxvoTran.Diagramming.js file, used in Canvas ClientSideMode.")]
		public string JsLibraryLocation
		{
			get { return jsLibraryLocation; }
			set { jsLibraryLocation = value; }
		}


		/// <summary>
		/// Gets or sets a string that specifies the location to a library file 
		/// containing custom shape definition.
		/// </summary>
		[Category("Client side mode")]
		[UrlProperty]
		[Description("The locarion of a shape library file containing custom shape definitions.")]
		[DefaultValue("")]
		public string ShapeLibraryLocation
		{
			get
			{
				object savedLocation = this.ViewState["apliblocation"];
				if (savedLocation == null) return String.Empty;
				return (string)savedLocation;
			}
			set
			{
				this.ViewState["apliblocation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client side mode, this can be using a Canvas or an ASP.Net ImageMap 
		/// that lives inside ListItems.
		/// </summary>
		[Description("Specifies the method used for handling user interaction and drawing on the client side.")]
		[DefaultValue(typeof(ClientSideMode), "Canvas")]
		[Category("Client side mode")]
		public ClientSideMode ClientSideMode
		{
			get
			{
				// A missing view state entry means Canvas mode.
				object imageFormat = this.ViewState[nameof(ClientSideMode)];
				if (imageFormat == null) return ClientSideMode.Canvas;
				return (ClientSideMode)imageFormat;
			}
			set
			{
				this.ViewState[nameof(ClientSideMode)] = value;
			}
		}

		/// <summary>
		/// Gets or sets the format of the generated images. 
		/// It must be specified as a MIME type string.
		/// </summary>
		[DefaultValue("image/png")]
		[Description("The format of the generated images. It must be specified as a MIME type string.")]
		[Category("Client side mode")]
		public string ImageFormat
		{
			get
			{
				object imageFormat = this.ViewState["imgformat"];
				// PNG is used when no format was set.
				if (imageFormat == null) return "image/png";
				return imageFormat.ToString();
			}
			set
			{
				this.ViewState["imgformat"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the quality level of the stencil image thumbnails. 
		/// </summary>
		[Category("Client side mode")]
		[DefaultValue(95)]
		[Description("The quality of compressed images. Accepted values are between 1 and 100. A greater value yields an image of higher quality, but with lower compression."
			)]
		public int ImageQuality
		{
			get
			{
				object imageQuality = this.ViewState["imgquality"];
				// Quality defaults to 95 when unset.
				if (imageQuality == null) return 95;
				return (int)imageQuality;
			}
			set
			{
				this.ViewState["imgquality"] = value;
			}
		}
		/// <summary>
		/// Gets or sets a boolean value that permits the user to rename list items inline.
		/// </summary>
		[DefaultValue(false)]
		[Description("Allow inline renaming of listbox items. Currently listbox displays shape ids as names.")]
		[Category("Behaviour")]
		public bool AllowRename
		{
			get
			{
				return this.allowRename;
			}
			set
			{
				this.allowRename = value;
			}
		}

		/// <summary>
		/// Gets or sets a boolean value that allows the user to select a Shape, and remove it from listbox.
		/// </summary>
		[DefaultValue(false)]
		[Category("Behaviour")]
		[Description("Allow removing of listbox items by pressing Del. Only listbox items are removed, while the shape definitions remain intact.")]
		public bool AllowRemove
		{
			get
			{
				return this.allowRemove;
			}
			set
			{
				this.allowRemove = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether text labels are shown along with the icons.
		/// </summary>
		[Description("Show text labels along with icons in list items")]
		[Category("Appearance")]
		[DefaultValue(true)]
		public bool ShowLabels
		{
			get
			{
				object val = this.ViewState["aplshowlabels"];
				if (val == null) return true;
				return (bool)val;
			}
			set
			{
				this.ViewState["aplshowlabels"] = value;
			}
		}

		#region Serialization

		/// <summary>
		/// Gets or sets the default size of the shapes created by dragging ShapeListBox items.
		/// </summary>
		[Description("Specifies the size of the shape that is created by dragging ListBox items")]
		[Category("Layout")]
		public SizeF DefaultShapeSize
		{
			get
			{
				// A value in view state takes precedence over the field; the setter writes both so
				// they agree.
				if (this.ViewState["DefaultShapeSize"] != null)
					return (SizeF)this.ViewState["DefaultShapeSize"];

				return this.defaultShapeSize;
			}
			set
			{
				this.ViewState["DefaultShapeSize"] = value;
				this.defaultShapeSize = value;
			}
		}

		bool ShouldSerializeDefaultShapeSize()
		{
			// Only a size differing from 20x20 is persisted by the designer.
			return !defaultShapeSizeDefault.Equals(this.defaultShapeSize);
		}

		void ResetDefaultShapeSize()
		{
			this.DefaultShapeSize = defaultShapeSizeDefault;
		}

		/// <summary>
		/// Gets or sets the horizontal and vertical margins of the shape icon inside
		/// the ShapeListBox.
		/// </summary>
		[Description("Gets or sets the horizontal and vertical margins left around the shape icons.")]
		[Category("Layout")]
		[DefaultValue(typeof(Size), "5,5")]
		public Size IconMargin
		{
			get
			{
				if (this.ViewState["IconMargin"] != null)
					return (Size)this.ViewState["IconMargin"];

				return this.iconMargin;
			}
			set
			{
				this.ViewState["IconMargin"] = value;
				this.iconMargin = value;
			}
		}


		/// <summary>
		/// Gets or sets the size of the shape icons.
		/// </summary>
		[Category("Layout")]
		[Description("Gets or sets the size of the shape icons in the list box.")]
		[DefaultValue(typeof(Size), "32,32")]
		public Size IconSize
		{
			get
			{
				if (this.ViewState["IconSize"] != null)
					return (Size)this.ViewState["IconSize"];

				return this.iconSize;
			}
			set
			{
				this.ViewState["IconSize"] = value;
				this.iconSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the fill color of the shapes in the ShapeList.
		/// </summary>
		[DefaultValue(typeof(Color), "Cyan")]
		[Category("Appearance")]
		[Description("Specifies the fill color of the shapes in the list box.")]
		public Color ShapeFillColor
		{
			get
			{
				return this.fillColor;
			}
			set
			{
				this.fillColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the the client script (if any) for the ShapeSelected event.
		/// </summary>
		[DefaultValue("")]
		[Category("Client side events")]
		[Description("Raised when the user selects a Shape in the ShapeListBox.")]
		public string ShapeSelectedScript
		{
			get
			{
				if (this.ViewState["ShapeSelectedScript"] != null) return (string)this.ViewState["ShapeSelectedScript"];
				return "";
			}
			set
			{
				this.ViewState["ShapeSelectedScript"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client script that executes when the user renames a shape in the ShapeListBox.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		[Description("Raised when the user renames a Shape in the ShapeListBox.")]
		public string ShapeRenamedScript
		{
			get
			{
				if (this.ViewState["ShapeRenamedScript"] != null) return (string)this.ViewState["ShapeRenamedScript"];
				return "";
			}
			set
			{
				this.ViewState["ShapeRenamedScript"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client script that executes when the user deletes a shape from the ShapeListBox.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		[Description("Raised when the user removes a Shape from the ShapeListBox.")]
		public string ShapeRemovedScript
		{
			get
			{
				if (this.ViewState["ShapeRemovedScript"] != null) return (string)this.ViewState["ShapeRemovedScript"];
				return "";
			}
			set
			{
				this.ViewState["ShapeRemovedScript"] = value;
			}
		}

		#endregion Serialization

		internal MeasureUnit MeasureUnit
		{
			get { return MeasureUnit.Pixel; }
		}
		#endregion Properties

		#region Exporting modes

		// the control delegates rendering to an adapter chosen by its client side mode (Canvas, Image Map)
		internal DiagramViewAdapter CurrentMode
		{
			get
			{
				// Any value other than ImageMap or Canvas yields null, and the rendering methods
				// above would then fail on it.
				switch (this.ClientSideMode)
				{
					case ClientSideMode.ImageMap: return DiagramWebAdapter.GetInstance();
					case ClientSideMode.Canvas: return DiagramCallbackHandler.GetInstance();
					default: return null;
				}
			}
		}
		#endregion
	}


	/// <summary>
	/// Contains commonly used routines for finding child controls.
	/// </summary>
	public class ControlHelper
	{
		/// <summary>
		/// Finds a control of the given ID.
		/// </summary>
		/// <param name="root">control from where the search starts</param>
		/// <param name="id">control ID being sought</param>
		public static Control FindControlRecursive(Control root, string id)
		{
			// The direct lookup is tried first; children are searched depth-first only when it
			// fails, and the first match wins.
			Control ctl = root.FindControl(id);
			if (ctl != null) return ctl;

			foreach (Control childControl in root.Controls)
			{
				ctl = FindControlRecursive(childControl, id);
				if (ctl != null) return ctl;
			}

			// Null when no control in the tree has the id.
			return null;
		}
	}

	/// <summary>
	/// Converts ShapeList values to and from strings.
	/// </summary>
	public class ShapeListConverter : TypeConverter
	{
		public ShapeListConverter()
		{
		}

		public override bool CanConvertFrom(
			ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;

			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(
			ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
				return true;

			// InstanceDescriptor support lets the designer emit code that rebuilds the list
			// through ShapeList.FromString.
			if (destinationType ==
				typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context,
			CultureInfo culture, object value)
		{
			String str = value as String;
			// Non-string input goes to the base converter.
			if (str == null)
				return base.ConvertFrom(context, culture, value);

			return ShapeList.FromString(str);
		}

		public override object ConvertTo(ITypeDescriptorContext context,
			CultureInfo culture, object value, Type destinationType)
		{
			ShapeList sz = value as ShapeList;

			if (destinationType == typeof(string))
			{
				// A null list with a string target falls through to the base conversion.
				if (sz != null)
					return ShapeList.ToString(sz);
			}
			if (destinationType ==
				typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && sz != null)
			{
				MethodInfo mi = typeof(ShapeList).GetMethod("FromString");
				object[] args = new object[] { ShapeList.ToString(sz) };
				return new InstanceDescriptor(mi, args, true);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
