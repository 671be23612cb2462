/*
 * Loads one SVG XML element into a drawable GDI+ object and computes its bounds. LoadFromXml
 * copies the XML attributes, links the element to its enclosing container and its Svg parent, and
 * runs ElementStyler and TransformHelper to fill the style properties. ApplyStyle then turns those
 * properties into a Pen and a Brush; gradient or pattern brushes replace the solid brush once the
 * element has a parent and non-empty bounds. The Pen, Brush, Path and marker state set during
 * loading are what later drawing and GetBounds read, so loading has to finish before those are
 * used.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

namespace IxvoTran.Svg
{
	public class SvgElement
	{
		/// <summary>
		/// The XML node this element was loaded from; LoadFromXml sets it.
		/// </summary>
		internal		XmlElement		xmlElement; 

		private			string			id;
						Svg				parentSvg;
						ArrayList		transformCommands;
						string			transformString;
		private			bool			inPattern;

		private			Hashtable		attributes;
						/// <summary>
						/// Attributes of an element this one is cloned from; when set, LoadFromXml
						/// extracts its style before the element's own style.
						/// </summary>
						Hashtable		cloneAttributes;
						GraphicsPath	path;
						ArrayList		pathDescriptor;
						/// <summary>
						/// Copy of Path taken during LoadFromXml, right after ElementStyler runs
						/// and before any style or transform is applied.
						/// </summary>
						GraphicsPath	initPath;
						
						PointF[]		points;
						/// <summary>
						/// Enclosing g, svg, marker or pattern element; LoadFromXml resolves it
						/// from the XML parent node.
						/// </summary>
						SvgElement		container;

		private			bool			visible = true;
		private			string			display;
		private			string			visibility;

		private			float			opacity;

		private			Pen				pen;
		private			Brush			brush;

		private			object			fill;
		private			string			fillRule;
		private			float			fillOpacity;

		private			object			stroke;
		private			float			strokeWidth;
		private			string			strokeLineCap;
		private			string			strokeLineJoin;
		private			float			strokeMiterLimit;
		private			string			strokeDashArray;
		private			float			strokeDashOffset;
		private			float			strokeOpacity;
		private			bool			nonScalingStroke;

		//FOR TEXT
		private			FontFamily		fontFamily;
		private			float			fontSize;
		private			string			fontSizeUnit;
		private			string			fontWeight;
		private			string			fontStyle;

		private			Font			font;
		private			FontStyle		fontStyleGDI;

		private			string			textDecoration;

		private			SvgMarker		markerStart;
		private			SvgMarker		markerMid;
		private			SvgMarker		markerEnd;
		private			SvgMarker		marker;

		/// <summary>
		/// Marker instances whose bounds GetBounds adds; only the constructor that takes a parent
		/// creates this list.
		/// </summary>
		private			ArrayList		markers;

		public SvgElement()
		{
			attributes = new Hashtable();
			PathDescriptor = new ArrayList();
		}

		public SvgElement(Svg parent)
		{
			Parent = parent;
			attributes = new Hashtable();
			PathDescriptor = new ArrayList();
			markers = new ArrayList();
		}

		/// <summary>
		/// Returns the flattened path's box, widened by half the stroke when a pen exists and the
		/// box is not zero-sized, and then joined with every marker's box. For example, a line from
		/// (0,0) to (10,0) with stroke width 2 gives width 10 and height 0, so it is widened to
		/// (-1,-1,12,2). Returns an empty rectangle when there is no path.
		/// </summary>
		public virtual RectangleF GetBounds()
		{
			if (Path == null)
				return new RectangleF();
			// Works on a clone so that flattening and the world transform leave the stored Path
			// unchanged; the clone is disposed below.
			GraphicsPath p = (GraphicsPath)Path.Clone();
			p.Flatten();

			// Paths inside a nested svg are mapped into the outer coordinate space so their bounds
			// line up with those of outer elements.
			if (!Parent.IsOutermost)
				p = WorldPathTransform(p);

			RectangleF pBounds;
			pBounds = p.GetBounds();

			if (pBounds.Width != 0 || pBounds.Height != 0)
				if(Pen != null)
					pBounds.Inflate(strokeWidth/2, strokeWidth/2);

			p.Dispose();

			if (Markers.Count > 0)
				foreach (GdiMarker m in Markers)
				{
					RectangleF mBounds = m.GetBounds();
					pBounds = RectangleF.Union(pBounds, mBounds);
				}

			return pBounds;
		}

		/// <summary>
		/// Maps a path from a nested svg's user space into its parent's space. It scales uniformly
		/// by the smaller viewport/viewBox ratio and centres the result. GDI+ prepends each matrix
		/// call, so points are translated by the viewBox origin first, then scaled, then centred.
		/// For example, a 200x100 viewport with a 0 0 100 100 viewBox gives scale min(2,1)=1 and a
		/// centring offset of (50,0). The parent's own transform and its X/Y offset are applied
		/// afterwards.
		/// </summary>
		private GraphicsPath WorldPathTransform(GraphicsPath p)
		{
			RectangleF viewBox = Parent.ViewBox;

			if (!viewBox.IsEmpty)
			{
				Matrix viewMatrix = new Matrix();
				RectangleF viewport = new RectangleF(parentSvg.X, parentSvg.Y, parentSvg.Width, parentSvg.Height);

				float scaleX = viewport.Width / viewBox.Width;
				float scaleY = viewport.Height / viewBox.Height;
				float scale = Math.Min(scaleX, scaleY);
				float scaledWidth = viewBox.Width * scale;
				float scaledHeight = viewBox.Height * scale;

				viewMatrix.Translate(viewport.Width / 2 - scaledWidth / 2, viewport.Height / 2 - scaledHeight / 2);
				viewMatrix.Scale(scale, scale);
				viewMatrix.Translate(-viewBox.X, -viewBox.Y);
				p.Transform(viewMatrix);
				viewMatrix.Dispose();
			}

			Matrix parentMatrix = TransformHelper.GetTransform(Parent, true, false);
			parentMatrix.Translate(Parent.X, Parent.Y);
			p.Transform(parentMatrix);
			parentMatrix.Dispose();

			return p;
		}

		/// <summary>
		/// Builds the element's state from XML in a fixed order: attributes, container link,
		/// styling, InitPath snapshot, style extraction, pen and brush, text setup, registration
		/// with the parent, then marker lookup. It returns true on every path through the method.
		/// Because attributes are added with Hashtable.Add, a second call on the same instance
		/// throws on the repeated keys.
		/// </summary>
		public virtual bool LoadFromXml(XmlElement xmlElement) 
		{
			this.xmlElement = xmlElement;

			XmlNode parent = xmlElement.ParentNode;

			// Anything directly inside defs is a definition, not drawn content, so it starts
			// hidden.
			if (parent.Name == "defs")
				Visible = false;

			//handle atributes

			for (int i = 0; i < xmlElement.Attributes.Count; i++)
				attributes.Add(xmlElement.Attributes[i].Name, xmlElement.Attributes[i].Value);

			//check parent node
			if (parent.Name == "g" || parent.Name == "svg" || parent.Name == "marker" || parent.Name == "pattern")
			{
				// The container must already be loaded, because it is looked up through the
				// parent; the element then adds itself to that container's child list.
				Container = (SvgContainer)Parent.GetElement((XmlElement)parent);

				if (Container != null)
                    ((SvgContainer)Container).Elements.Add(this);
            }

			// Visibility is inherited: a child of a hidden container is hidden too.
			if (Container != null && Container.Visible == false)
				Visible = false;


			ElementStyler helper = new ElementStyler(this);
			helper.ApplyStyles(null, false);

			if (Path != null)
				InitPath = (GraphicsPath)Path.Clone();

			//handle styling
			TransformHelper graphicsUtil = new TransformHelper(this);

			// A cloned element extracts the source's style first and its own style second. Marker
			// children and other elements each use their own style with a different flag.
			if (cloneAttributes != null)
			{
				graphicsUtil.ExtractFromStyle((string)cloneAttributes["style"], true);
				graphicsUtil.ExtractFromStyle((string)attributes["style"], false);
			}
			else if(parent.Name == "marker")
				graphicsUtil.ExtractFromStyle((string)attributes["style"], false);
			else
				graphicsUtil.ExtractFromStyle((string)attributes["style"], true);

			// Needs the style properties just extracted, so it runs after ExtractFromStyle.
			ApplyStyle();

			graphicsUtil.SetTextMechanics();

			// Marker elements are not added to the parent's element list; every other element is.
			if (Parent != null && xmlElement.Name != "marker")
			{
				Parent.Elements.Add(this);
			}

			// Only visible leaf elements are queued for drawing. Containers, gradient stops, masks
			// and anything nested in a pattern are left out.
			if (Parent != null && (this is SvgContainer) == false && Visible == true 
				&& xmlElement.Name != "stop" && xmlElement.Name != "mask"
				&& !BelongsToPattern((SvgContainer)Container))
			{
				Parent.VisibleElements.Add(this);
			}
			
			// Make markers for elements supporting them
			if (!((this is SvgPath) || (this is SvgLine) || (this is SvgPolyline) || (this is SvgPolygon)))
				return true;

			if (Attributes["marker-start"] != null)
			{
				string url = Attributes["marker-start"].ToString();
				
				if(url != "" && url != "none")
				{
					// Strips the reference wrapper to get the id. For example, "url(#m1)" has
					// length 8, and Substring(5, 2) yields "m1". The lookup result is cast to
					// SvgMarker.
					url = url.Substring(5,url.Length-6);
	
					SvgElement marker = Parent.GetElementById(url);
					
					if(marker != null)
						markerStart = (SvgMarker)marker;
					
				}
			}

			if (Attributes["marker-mid"] != null)
			{
				string url = Attributes["marker-mid"].ToString();
				
				if(url != "" && url != "none")
				{
					url = url.Substring(5,url.Length-6);
	
					SvgElement marker = Parent.GetElementById(url);
					
					if(marker != null)
						markerMid = (SvgMarker)marker;
					
				}
			}

			if (Attributes["marker-end"] != null)
			{
				string url = Attributes["marker-end"].ToString();
				
				if(url != "" && url != "none")
				{
					url = url.Substring(5,url.Length-6);
	
					SvgElement marker = Parent.GetElementById(url);
					
					if(marker != null)
						markerEnd = (SvgMarker)marker;
					
				}
			}

			if (Attributes["marker"] != null)
			{
				string url = Attributes["marker"].ToString();
				
				if(url != "" && url != "none")
				{
					url = url.Substring(5,url.Length-6);
	
					SvgElement marker = Parent.GetElementById(url);
					
					if(marker != null)
						this.marker = (SvgMarker)marker;
					
				}
			}
			
			return true;
		}

		// Recreate Pen and Brush
		internal void ApplyStyle()
		{
			Pen = CreatePen(); 
			Brush = CreateBrush();
			TransformHelper.AdjustPen(this, Pen);

			// Gradient and pattern brushes depend on the element's bounds, so they are only built
			// when a parent exists and the bounds are non-empty. The solid brush is disposed only
			// when it has been replaced.
			if (Parent != null && GetBounds() != RectangleF.Empty)
			{
				SvgRenderer gradient = new SvgRenderer(parentSvg);
				Brush solid = Brush;
				if(Fill is SvgLinearGradient)
					Brush = gradient.CreateLinearGradientBrush(this,(SvgLinearGradient)Fill) ;
				if(Fill is SvgRadialGradient)
					Brush = gradient.CreateRadialGradientBrush(this,(SvgRadialGradient)Fill);
				if(Fill is SvgPattern)
					Brush = gradient.CreatePatternBrush(this,(SvgPattern)Fill);
				if (Brush != solid)
					solid.Dispose();
			}

			// Text elements also get a pixel-sized GDI+ font; bold and italic are combined into
			// the style flags.
			if(this is SvgText)
			{
				SvgText text = this as SvgText;

				FontStyle fs = 0;

				if (text.FontWeight == "bold") 
					fs = fs | FontStyle.Bold;
				if (text.FontStyleSvg == "italic")
					fs = fs | FontStyle.Italic;

				text.Font = new Font(text.FontFamily, text.FontSize, fs, GraphicsUnit.Pixel);
				text.FontStyleGDI = fs;
			}
		}

		/// <summary>
		/// The base version returns null; element types that can be cloned or copied override
		/// these.
		/// </summary>
		public virtual SvgElement Clone(Hashtable attributes)
		{
			return null;
		}

		public virtual SvgElement Copy()
		{
			return null;
		}

		/// <summary>
		/// Builds the stroke pen. Line join and line cap values are compared with resource strings,
		/// and any unmatched value leaves the GDI+ default. A stroke that is not a color or a
		/// gradient gives a transparent pen.
		/// </summary>
		private Pen CreatePen()
		{
			Pen result = new Pen(Color.Transparent);

			if (StrokeLineJoin == Strings.GetString(40166))
				result.LineJoin = LineJoin.Miter;
			if (StrokeLineJoin == Strings.GetString(40155))
				result.LineJoin = LineJoin.Round;
			if (StrokeLineJoin == Strings.GetString(40142))
				result.LineJoin = LineJoin.Bevel;

			if (StrokeLineCap == Strings.GetString(40130))
			{
				result.StartCap = LineCap.Flat;
				result.EndCap = LineCap.Flat;
			}
			if (StrokeLineCap == Strings.GetString(40155))
			{
				result.StartCap = LineCap.Round;
				result.EndCap = LineCap.Round;
			}
			if (StrokeLineCap == Strings.GetString(40120))
			{
				result.StartCap = LineCap.Square;
				result.EndCap = LineCap.Square;
			}

			result.MiterLimit = StrokeMiterLimit;

			float[] dashes = SvgHelper.ParseFloatList(StrokeDashArray);
			if (dashes != null && dashes.Length != 0)
			{
				// an odd count of values is repeated to make it even
				if (dashes.Length % 2 != 0)
				{
					// The array is doubled and a second parsed copy is written into the upper
					// half. For example, "5,3,2" becomes 5,3,2,5,3,2.
					float[] original = SvgHelper.ParseFloatList(StrokeDashArray);
					Array.Resize<float>(ref dashes, dashes.Length * 2);
					original.CopyTo(dashes, original.Length);
				}

				result.DashStyle = DashStyle.Custom;
				result.DashPattern = dashes;
			}
			result.DashOffset = StrokeDashOffset;

			if (StrokeLineCap == Strings.GetString(40155))
			{
				result.StartCap = LineCap.Round;
				result.EndCap = LineCap.Round;
			}

			if (Stroke is Color)
			{
				// The effective alpha is the smaller of StrokeOpacity and Opacity, and 0 for a
				// transparent stroke. For example, 0.5 and 0.8 give floor(0.5*255)=127.
				float alpha = 0;
				if ((Color)Stroke != Color.Transparent)
					alpha = StrokeOpacity > Opacity ? Opacity : StrokeOpacity;

				result.Color = Color.FromArgb((int)Math.Floor(alpha * 255), (Color)Stroke);
				result.Width = StrokeWidth;
				return result;
			}

			if (Stroke is SvgLinearGradient || Stroke is SvgRadialGradient)
				return CreateGradientPen(this, result);

			return result;
		}

		/// <summary>
		/// A solid fill multiplies the smaller of FillOpacity and Opacity by the color's own alpha.
		/// For example, opacity 0.5 with an opaque color gives alpha 127. Non-color fills return a
		/// transparent brush here, and ApplyStyle replaces it.
		/// </summary>
		private Brush CreateBrush()
		{
			Brush result = new SolidBrush(Color.Transparent);

			if (Fill is Color)
			{
				float alpha = 0;
				if ((Color)Fill != Color.Transparent)
					alpha = FillOpacity > Opacity ? Opacity : FillOpacity;

				float colorAlpha = ((Color)Fill).A / 255f;
				result = new SolidBrush(Color.FromArgb((int)Math.Floor(alpha * colorAlpha * 255), (Color)Fill));
				return result;
			}

			return result;
		}

		/// <summary>
		/// Clones the configured base pen, disposes the original, and swaps in a linear or radial
		/// gradient brush built from the element's stroke.
		/// </summary>
		private Pen CreateGradientPen(SvgElement element, Pen basePen)
		{
			Pen result = (Pen)basePen.Clone();
			basePen.Dispose();

			SvgRenderer renderer = new SvgRenderer(parentSvg);

			if (element.Stroke is SvgLinearGradient)
			{
				LinearGradientBrush linearBrush = renderer.CreateLinearGradientBrush(element, (SvgLinearGradient)element.Stroke);
				result.Brush = linearBrush;
				result.Width = element.StrokeWidth;
			}

			if (element.Stroke is SvgRadialGradient)
			{
				PathGradientBrush radialBrush = renderer.CreateRadialGradientBrush(element, (SvgRadialGradient)element.Stroke);
				result.Brush = radialBrush;
				result.Width = element.StrokeWidth;
			}

			return result;
		}
		
		/// <summary>
		/// Offsets the stored Path in place; InitPath is left as it was.
		/// </summary>
		internal void Translate(float X, float Y)
		{
			Path.Transform(new Matrix(1,0,0,1, X, Y));
		}

		//HELPER METHODS
		private bool BelongsToPattern(SvgContainer container)
		{
			while (container != null)
			{
				if (container is SvgPattern) return true;
				return BelongsToPattern((SvgContainer)container.Container);
			}
			return false;
		}
		
		public GraphicsPath Path
		{
			get
			{
				return this.path;
			}
			set
			{
				this.path = value;
			}
		}

		

		public ArrayList PathDescriptor
		{
			get
			{
				return this.pathDescriptor;
			}
			set
			{
				this.pathDescriptor = value;
			}
		}

		public GraphicsPath InitPath
		{
			get
			{
				return this.initPath;
			}
			set
			{
				this.initPath = value;
			}
		}

		public PointF[] Points
		{
			get
			{
				return this.points;
			}
			set
			{
				this.points = value;
			}
		}

		public SvgElement Container
		{
			get
			{
				return this.container;
			}
			set
			{
				this.container = value;
			}
		}

		public Hashtable Attributes
		{
			get
			{
				return this.attributes;
			}
			set 
			{
				// The null check runs before the assignment, so the stored value is whatever is
				// passed in.
				if(attributes == null)
					attributes = new Hashtable();

				this.attributes = value;
			}
		}

		public Hashtable CloneAttributes
		{
			get
			{
				return this.cloneAttributes;
			}
			set
			{
				if (this.cloneAttributes == null)
					this.cloneAttributes = new Hashtable();

				this.cloneAttributes = value;
			}

		}


		//QUIRKS MEMBERS
		/// <summary>
		/// Gets or sets the Id of the element.
		/// </summary>
		public string Id
		{
			get			{return id;}
			set			{id = value;}
		}

		public Svg Parent
		{
			get			{return parentSvg;}
			set			{parentSvg = value;}
		}

		public ArrayList TransformCommands
		{
			get			{return transformCommands;}
			set			{transformCommands = value;}
		}

		public string TransformString
		{
			get			{return transformString;}
			set			{transformString = value;}
		}

		public bool InPattern
		{
			get			{return inPattern;}
			set			{inPattern = value;}
		}

		public Pen Pen
		{
			get { return pen; }
			set { pen = value; }
		}

		public Brush Brush
		{
			get { return brush; }
			set { brush = value; }
		}

		public object Fill
		{	get { return fill; }
			set { fill = value; }
		}

		public string FillRule
		{
			get { return fillRule; }
			set { fillRule = value; }
		}

		public float FillOpacity
		{	get { return fillOpacity; }
			set { fillOpacity = value; }
		}

		public object Stroke
		{	get { return stroke; }
			set { stroke = value; }
		}

		public float StrokeWidth
		{
			get { return strokeWidth; }
			set { strokeWidth = value; }
		}

		public string StrokeLineCap
		{
			get { return strokeLineCap; }
			set { strokeLineCap = value; }
		}

		public string StrokeLineJoin
		{
			get { return strokeLineJoin; }
			set { strokeLineJoin = value; }
		}
		public float StrokeMiterLimit
		{
			get { return strokeMiterLimit; }
			set { strokeMiterLimit = value; }
		}

		public string StrokeDashArray
		{
			get { return strokeDashArray; }
			set { strokeDashArray = value; }
		}

		public float StrokeDashOffset
		{
			get { return strokeDashOffset; }
			set { strokeDashOffset = value; }
		}

		public float StrokeOpacity
		{
			get { return strokeOpacity; }
			set { strokeOpacity = value; }
		}
		public bool NonScalingStroke
		{
			get { return nonScalingStroke; }
			set { nonScalingStroke = value; }
		}

		public float Opacity
		{
			get { return opacity; }
			set { opacity = value; }
		}

		public string Display {
			get { return display; }
			set { display = value; }
		}

		public string Visibility {
			get { return visibility; }
			set { visibility = value; }
		}

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}


		//For text
		public FontFamily FontFamily {
			get { return fontFamily; }
			set { fontFamily = value; }
		}

		public float FontSize {
			get { return fontSize; }
			set { fontSize = value; }
		}

		public string FontSizeUnit {
			get { return fontSizeUnit; }
			set { fontSizeUnit = value; }
		}

		public string FontWeight {
			get { return fontWeight; }
			set { fontWeight = value; }
		}

		public string FontStyleSvg {
			get { return fontStyle; }
			set { fontStyle = value; }
		}
		
		public Font Font {
			get { return font; }
			set { font = value; }
		}

		public FontStyle FontStyleGDI {
			get { return fontStyleGDI; }
			set { fontStyleGDI = value; }
		}

		public string TextDecoration	{
			get { return textDecoration; }
			set { textDecoration = value; }
		}



		public SvgMarker MarkerStart
		{
			get { return markerStart; }
			set { markerStart = value; }
		}

		public SvgMarker MarkerMid
		{
			get { return markerMid; }
			set { markerMid = value; }
		}

		public SvgMarker MarkerEnd
		{
			get { return markerEnd; }
			set { markerEnd = value; }
		}

		public SvgMarker Marker
		{
			get { return marker; }
			set { marker = value; }
		}

		/// <summary>
		/// Marker instances read by GetBounds; every entry is cast to GdiMarker there.
		/// </summary>
		public ArrayList Markers
		{
			get { return markers; }
			set { markers = value; }
		}
	}
}
