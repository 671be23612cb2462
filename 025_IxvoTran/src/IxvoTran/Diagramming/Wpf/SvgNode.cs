#if WPF
using System.Windows;
using System.Windows.Media;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents an SVG node with customizable content.
	/// </summary>
	public class SvgNode : ShapeNode
    {
        bool contentAutoBounds;
        IxvoTran.Svg.SvgContent content;
        ImageAlign contentAlign = ImageAlign.Fit;
        string svgUrl = "";

        #region RTinit

        /// <summary>
        /// Initializes a new instance of the <see cref="SvgNode"/> class.
        /// </summary>
        public SvgNode()
               : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SvgNode"/> class.
        /// </summary>
        /// <param name="parent">SvgNode's parent diagram.</param>
        public SvgNode(Diagram parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Clones the specified prototype.
        /// </summary>
        /// <param name="prototype">SvgNode to clone.</param>
        public SvgNode(SvgNode prototype)
            : base(prototype)
        {
            content = prototype.content;
            contentAlign = prototype.contentAlign;
            svgUrl = prototype.svgUrl;
            contentAutoBounds = prototype.contentAutoBounds;
        }

        #endregion // RTinit
		
        internal override void DrawContent(DrawingContext e)
        {
            if (content == null)
                return;

            Rect rect = ClientRect();
            Rect bounds = ContentAutoBounds ? content.GetBounds() : content.GetViewbox();

            Rect cdest = Utilities.ImageRect(contentAlign, rect, bounds.Size);

            // Draw the content
            content.Draw(e, cdest, bounds);
        }

        internal override bool HasCustomContent()
        {
            return content != null || base.HasCustomContent();
        }
		
        /// <summary>
        /// Create a properties object for the item
        /// </summary>
        /// <returns>A DiagramItemProperties object holding the item state.</returns>
        protected internal override DiagramItemProperties CreateProperties()
        {
            return new SvgNodeProperties();
        }

        /// <summary>
        /// Save properties of the item.
        /// </summary>
        /// <param name="props">DiagramShapeProperties to save properties to.</param>
        protected internal override void SaveProperties(DiagramItemProperties props)
        {
            base.SaveProperties(props);
            var sip = (SvgNodeProperties)props;

            sip.svgContent = content;
            sip.contentAlign = contentAlign;
            sip.svgUrl = svgUrl;
            sip.contentAutoBounds = contentAutoBounds;
        }

        /// <summary>
        /// Restores the properties of the item.
        /// </summary>
        /// <param name="props">Item's earlier properties.</param>
        protected internal override void RestoreProperties(DiagramItemProperties props)
        {
            var sip = (SvgNodeProperties)props;
            content = sip.svgContent;
            contentAlign = sip.contentAlign;
            svgUrl = sip.svgUrl;
            contentAutoBounds = sip.contentAutoBounds;

            base.RestoreProperties(props);
        }

        /// <summary>
        /// Saves the item to an XmlElement node.
        /// </summary>
        /// <param name="xmlElement">Xml element in the document.</param>
        /// <param name="context">XmlPersistContext object.</param>
        protected internal override void SaveToXml(System.Xml.XmlElement xmlElement, XmlPersistContext context)
        {
            base.SaveToXml(xmlElement, context);

            // Write the properties
            context.WriteEnum(contentAlign, "ContentAlign", xmlElement);
            context.WriteSvg(content, "Content", xmlElement);
            context.WriteString(svgUrl, "SvgUrl", xmlElement);
            context.WriteBool(ContentAutoBounds, "AutoBounds", xmlElement);
        }
		
        /// <summary>
        /// Loads the item from an XmlElement node.
        /// </summary>
		/// <param name="xmlElement">Xml element in the document.</param>
		/// <param name="context">XmlPersistContext object.</param>
        protected internal override void LoadFromXml(System.Xml.XmlElement xmlElement, XmlPersistContext context)
        {
            base.LoadFromXml(xmlElement, context);

            // Read the properties
            contentAlign = (ImageAlign)context.ReadEnum("ContentAlign", xmlElement);
            Content = context.ReadSvg("Content", xmlElement);
            svgUrl = context.ReadString("SvgUrl", xmlElement);
            ContentAutoBounds = context.ReadBool("AutoBounds", xmlElement);
        }

        protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
        {
            base.SaveToJson(obj, context);

            obj.Add("svgUrl", svgUrl);
            if (content != null && content.SvgElement != null)
                obj.Add(context.InplaceImages ? "inplaceSvg" : "svg", context.WriteSvg(content));

            obj.Add("autoBounds", ContentAutoBounds);
        }

        protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
        {
            base.LoadFromJson(obj, context);

            if (obj.GetValue("svgUrl") != null)
                SvgUrl = obj["svgUrl"].ToString();
            if (obj.GetValue("svg") != null)
                Content = context.ReadSvg(obj["svg"]);
            if (obj.GetValue("inplaceSvg") != null)
                Content = context.ReadSvg(obj["inplaceSvg"]);
            if (obj.GetValue("itemSvg") != null)
                Content = context.ReadSvg(obj["itemSvg"]);
            if (obj.GetValue("elementStyle") != null)
                Style = context.ReadStyle(obj["elementStyle"], typeof(SvgNode));
            if (obj.GetValue("autoBounds") != null)
                ContentAutoBounds = (bool)obj["autoBounds"];
        }

        #region Properties

        /// <summary>
        /// Gets or sets the SVG content of the node.
        /// </summary>
		/// <remarks>
		/// Please refer to the <b>Introduction to SVG nodes</b> help topic for more information.
		/// </remarks>
        /// <seealso cref="ContentAutoBounds"/>
        public IxvoTran.Svg.SvgContent Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
            }
        }

        /// <summary>
        /// Gets or sets the alignment of node's SVG content.
        /// </summary>
		/// <remarks>
		/// Please refer to the <b>Introduction to SVG nodes</b> help topic for more information.
		/// </remarks>
        public ImageAlign ContentAlign
        {
            get
            {
                return contentAlign;
            } 
            set 
            {
                if (contentAlign == value)
                    return;

                contentAlign = value;
                SetDiagramDirty();
                Repaint();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the bounding box of
        /// the node's SVG content, instead of the viewbox it defines.
        /// </summary>
		/// <remarks>
		/// Please refer to the <b>Introduction to SVG nodes</b> help topic for more information.
		/// </remarks>
        /// <seealso cref="Content"/>
        public bool ContentAutoBounds
        {
            get
            {
                return contentAutoBounds;
            }
            set
            {
                contentAutoBounds = value;
            }
        }

        /// <summary>
        /// Gets or sets the optional URL of the nodes SVG content.
        /// </summary>
		/// <remarks>
		/// Please refer to the <b>Introduction to SVG nodes</b> help topic for more information.
		/// </remarks> 
        public string SvgUrl
        {
            get
            {
                return svgUrl;
            }
            set
            {
                if (svgUrl == value)
                    return;

                svgUrl = value;
                if (!string.IsNullOrEmpty(svgUrl))
                    content = LoadSvgFromUrl(svgUrl);

                SetDiagramDirty();
                Repaint();
            }
        }

        static IxvoTran.Svg.SvgContent LoadSvgFromUrl(string url)
        {
            try
            {
                IxvoTran.Svg.SvgContent result = new IxvoTran.Svg.SvgContent();
                result.Parse(url);
                return result;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        #endregion // Properties
	}
	
	/// <summary>
	/// Saves the properties of SvgNode.
	/// </summary>
	public class SvgNodeProperties : ShapeNodeProperties
	{
		internal IxvoTran.Svg.SvgContent svgContent;
		internal ImageAlign contentAlign;
		internal string svgUrl;
		internal bool contentAutoBounds;
		
        /// <summary>
        /// Initializes a new instance of the <see cref="SvgNodeProperties"/> class.
        /// </summary>
        public SvgNodeProperties()
		{
		}
	}
}
#endif
