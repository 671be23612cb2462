using System;
using System.Collections;
using System.Windows;
using System.Windows.Media;
using System.Xml;

namespace IxvoTran.Svg
{
	/// <summary>
	/// An element of an SVG document: its attributes, its resolved presentation properties, the
	/// pen and brush built from them, and its geometry.
	/// </summary>
	public class SvgElement
	{
		internal XmlElement xmlElement;

		private Svg parentSvg;
		private Hashtable attributes;
		private Hashtable cloneAttributes;
		private ArrayList markers;
		private bool visible = true;

		public SvgElement()
		{
			attributes = new Hashtable();
			PathDescriptor = new ArrayList();
			markers = new ArrayList();
			TransformCommands = new ArrayList();
		}

		public SvgElement(Svg parent)
			: this()
		{
			Parent = parent;
		}

		/// <summary>
		/// Returns Rect.Empty when there is no path. Otherwise the stroked bounds, markers
		/// included, in the outer coordinate space.
		/// </summary>
		public virtual Rect GetBounds()
		{
			if (Path == null)
				return Rect.Empty;

			// The flattened copy is measured so that Path keeps its curves.
			PathGeometry p = Path.GetFlattenedPathGeometry();
			if (Parent != null && !Parent.IsOutermost)
				p = WorldPathTransform(p);

			Rect bounds = p.Bounds;
			// Half the stroke width is added on each side only when the shape has some extent and
			// a pen exists.
			if (!bounds.IsEmpty && (bounds.Width != 0 || bounds.Height != 0) && Pen != null)
				bounds.Inflate(StrokeWidth / 2, StrokeWidth / 2);

			foreach (GdiMarker marker in Markers)
				bounds = Rect.Union(bounds, marker.GetBounds());

			return bounds;
		}

		private PathGeometry WorldPathTransform(PathGeometry p)
		{
			Matrix matrix = Matrix.Identity;
			Rect viewBox = Parent.ViewBox;

			// The view box is scaled uniformly by the smaller axis ratio and centred in the
			// viewport of the nested svg.
			if (!viewBox.IsEmpty && viewBox.Width > 0 && viewBox.Height > 0)
			{
				double scale = Math.Min(parentSvg.Width / viewBox.Width, parentSvg.Height / viewBox.Height);
				matrix.Translate(-viewBox.X, -viewBox.Y);
				matrix.Scale(scale, scale);
				matrix.Translate(parentSvg.Width / 2 - viewBox.Width * scale / 2, parentSvg.Height / 2 - viewBox.Height * scale / 2);
			}

			// The parent's transform and its X/Y offset follow the view box mapping.
			Matrix parentMatrix = SvgTransformHandler.ComputeMatrix(Parent, true, false);
			parentMatrix.Translate(Parent.X, Parent.Y);
			matrix.Append(parentMatrix);

			PathGeometry result = p.Clone();
			result.Transform = new MatrixTransform(matrix);
			return result.GetFlattenedPathGeometry();
		}

		/// <summary>
		/// Reads attributes, registers the element with its container and Parent, resolves styles,
		/// transforms and markers, and returns true.
		/// </summary>
		public virtual bool LoadFromXml(XmlElement xmlElement)
		{
			this.xmlElement = xmlElement;
			XmlNode parent = xmlElement.ParentNode;

			// Elements inside defs are only referenced, never drawn directly.
			if (parent.Name == "defs")
				Visible = false;

			for (int i = 0; i < xmlElement.Attributes.Count; i++)
				attributes[xmlElement.Attributes[i].Name] = xmlElement.Attributes[i].Value;

			if (parent.Name == "g" || parent.Name == "svg" || parent.Name == "marker" || parent.Name == "pattern")
			{
				// The enclosing group must already be registered with Parent.
				Container = (SvgContainer)Parent.GetElement((XmlElement)parent);
				if (Container != null)
					((SvgContainer)Container).Elements.Add(this);
			}

			// Invisibility is inherited from the container.
			if (Container != null && Container.Visible == false)
				Visible = false;

			new SvgAttributeParser(this).Parse(null, false);

			// InitPath keeps the geometry from before the transforms are applied.
			if (Path != null)
				InitPath = Path.Clone();

			SvgTransformHandler transforms = new SvgTransformHandler(this);
			// Styles from the clone source come first, the element's own second, so it can
			// override them.
			if (cloneAttributes != null)
			{
				transforms.ParseInheritedTransforms((string)cloneAttributes["style"], true);
				transforms.ParseInheritedTransforms((string)attributes["style"], false);
			}
			else if (parent.Name == "marker")
				transforms.ParseInheritedTransforms((string)attributes["style"], false);
			else
				transforms.ParseInheritedTransforms((string)attributes["style"], true);

			ApplyStyle();
			transforms.ApplyTransformCommands();

			// Marker definitions stay out of Elements; they are drawn through the elements that
			// reference them.
			if (Parent != null && xmlElement.Name != "marker")
				Parent.Elements.Add(this);

			// Only visible leaf shapes outside stops, masks and patterns are drawn directly.
			if (Parent != null && !(this is SvgContainer) && Visible
				&& xmlElement.Name != "stop" && xmlElement.Name != "mask"
				&& !BelongsToPattern((SvgContainer)Container))
			{
				Parent.VisibleElements.Add(this);
			}

			if (!(this is SvgPath || this is SvgLine || this is SvgPolyline || this is SvgPolygon))
				return true;

			markerStart = FindMarker("marker-start");
			markerMid = FindMarker("marker-mid");
			markerEnd = FindMarker("marker-end");
			marker = FindMarker("marker");
			return true;
		}

		/// <summary>
		/// A marker reference has the form url(#id); an unknown id or "none" gives null.
		/// </summary>
		private SvgMarker FindMarker(string attribute)
		{
			string url = Attributes[attribute] as string;
			if (string.IsNullOrEmpty(url) || url == "none")
				return null;

			url = url.Substring(5, url.Length - 6);
			return Parent.GetElementById(url) as SvgMarker;
		}

		/// <summary>
		/// Rebuilds the pen and brush from the current style properties; call it again after
		/// changing any of them.
		/// </summary>
		internal void ApplyStyle()
		{
			Pen = CreatePen();
			Brush = CreateBrush();
			SvgTransformHandler.ResolvePen(this, Pen);

			// Gradient and pattern brushes are built from the element's bounds, so they replace
			// the solid brush only when the bounds are not empty.
			if (Parent != null && !GetBounds().IsEmpty)
			{
				SvgRenderer renderer = new SvgRenderer(parentSvg);
				if (Fill is SvgLinearGradient)
					Brush = renderer.CreateLinearGradientBrush(this, (SvgLinearGradient)Fill);
				if (Fill is SvgRadialGradient)
					Brush = renderer.CreateRadialGradientBrush(this, (SvgRadialGradient)Fill);
				if (Fill is SvgPattern)
					Brush = renderer.CreatePatternBrush(this, (SvgPattern)Fill);
			}

			// The font is rebuilt on every style pass so that weight and style changes apply.
			SvgText text = this as SvgText;
			if (text != null)
			{
				text.Font = new Font(text.FontFamily, text.FontSize,
					text.FontWeight == "bold" ? FontWeights.Bold : FontWeights.Normal,
					text.FontStyleSvg == "italic" ? FontStyles.Italic : FontStyles.Normal);
			}
		}

		public virtual SvgElement Clone(Hashtable attributes)
		{
			return null;
		}

		public virtual SvgElement Copy()
		{
			return null;
		}

		/// <summary>
		/// A clone of a referenced element (use) keeps the transform that CloneElement put on its
		/// path in the geometry itself, so a later transform of the path adds to it.
		/// </summary>
		internal void CloneElementTransform()
		{
			if (Path != null)
				Path = Path.GetFlattenedPathGeometry();
		}

		private Pen CreatePen()
		{
			// The pen starts transparent, so an unset or unknown stroke draws nothing.
			Pen result = new Pen(Brushes.Transparent, 0);

			if (StrokeLineJoin == global::Strings.GetString(40166))
				result.LineJoin = PenLineJoin.Miter;
			if (StrokeLineJoin == global::Strings.GetString(40155))
				result.LineJoin = PenLineJoin.Round;
			if (StrokeLineJoin == global::Strings.GetString(40142))
				result.LineJoin = PenLineJoin.Bevel;

			if (StrokeLineJoin == global::Strings.GetString(40130))
				result.StartLineCap = result.EndLineCap = PenLineCap.Flat;
			if (StrokeLineJoin == global::Strings.GetString(40155))
				result.StartLineCap = result.EndLineCap = PenLineCap.Round;
			if (StrokeLineJoin == global::Strings.GetString(40120))
				result.StartLineCap = result.EndLineCap = PenLineCap.Square;

			result.MiterLimit = StrokeMiterLimit;

			double[] dashes = SvgHelper.GetNumberList(StrokeDashArray);
			if (dashes != null && dashes.Length != 0)
			{
				// An odd count of values is repeated to make it even.
				if (dashes.Length % 2 != 0)
				{
					double[] doubled = new double[dashes.Length * 2];
					dashes.CopyTo(doubled, 0);
					dashes.CopyTo(doubled, dashes.Length);
					dashes = doubled;
				}
				result.DashStyle = new DashStyle(dashes, StrokeDashOffset);
			}

			if (StrokeLineCap == global::Strings.GetString(40155))
				result.StartLineCap = result.EndLineCap = PenLineCap.Round;

			if (Stroke is Color)
			{
				Color color = (Color)Stroke;
				// A transparent stroke stays at alpha 0; otherwise the lower of stroke-opacity and
				// opacity is used.
				double alpha = 0;
				if (color != Colors.Transparent)
					alpha = StrokeOpacity > Opacity ? Opacity : StrokeOpacity;

				result.Brush = new SolidColorBrush(Color.FromArgb((byte)Math.Floor(alpha * 255), color.R, color.G, color.B));
				result.Thickness = StrokeWidth;
				return result;
			}

			// Gradient strokes get a brush-backed pen; other strokes keep the transparent pen.
			if (Stroke is SvgLinearGradient || Stroke is SvgRadialGradient)
				return CreateGradientPen(result);

			return result;
		}

		private Brush CreateBrush()
		{
			// Fills that are not a colour get a transparent brush here; gradients and patterns
			// are filled in by ApplyStyle.
			if (!(Fill is Color))
				return new SolidColorBrush(Colors.Transparent);

			Color color = (Color)Fill;
			double alpha = 0;
			if (color != Colors.Transparent)
				alpha = FillOpacity > Opacity ? Opacity : FillOpacity;

			// The colour's own alpha is multiplied in.
			return new SolidColorBrush(Color.FromArgb((byte)Math.Floor(alpha * color.A), color.R, color.G, color.B));
		}

		private Pen CreateGradientPen(Pen basePen)
		{
			// The base pen is cloned so that its join, cap, miter and dash settings carry over.
			Pen result = basePen.Clone();
			SvgRenderer renderer = new SvgRenderer(parentSvg);

			if (Stroke is SvgLinearGradient)
				result.Brush = renderer.CreateLinearGradientBrush(this, (SvgLinearGradient)Stroke);
			if (Stroke is SvgRadialGradient)
				result.Brush = renderer.CreateRadialGradientBrush(this, (SvgRadialGradient)Stroke);

			result.Thickness = StrokeWidth;
			return result;
		}

		internal void Translate(double x, double y)
		{
			Path.Transform = new MatrixTransform(Matrix.Multiply(Path.Transform.Value, new Matrix(1, 0, 0, 1, x, y)));
		}

		private bool BelongsToPattern(SvgContainer container)
		{
			for (; container != null; container = (SvgContainer)container.Container)
			{
				if (container is SvgPattern)
					return true;
			}
			return false;
		}

		public PathGeometry Path { get; set; }

		public ArrayList PathDescriptor { get; set; }

		public PathGeometry InitPath { get; set; }

		public SvgElement Container { get; set; }

		/// <summary>
		/// The XML element the element was read from.
		/// </summary>
		public XmlElement RootDocument
		{
			get { return xmlElement; }
			set { xmlElement = value; }
		}

		public Hashtable Attributes
		{
			get { return attributes; }
			set { attributes = value; }
		}

		/// <summary>
		/// The attributes of the use element this element is a clone for.
		/// </summary>
		public Hashtable CloneAttributes
		{
			get { return cloneAttributes; }
			set { cloneAttributes = value; }
		}

		public string Id { get; set; }

		public Svg Parent
		{
			get { return parentSvg; }
			set { parentSvg = value; }
		}

		public ArrayList TransformCommands { get; set; }

		public Pen Pen { get; set; }

		public Brush Brush { get; set; }

		public object Fill { get; set; }

		public string FillRule { get; set; }

		public double FillOpacity { get; set; }

		public object Stroke { get; set; }

		public double StrokeWidth { get; set; }

		public string StrokeLineCap { get; set; }

		public string StrokeLineJoin { get; set; }

		public double StrokeMiterLimit { get; set; }

		public string StrokeDashArray { get; set; }

		public double StrokeDashOffset { get; set; }

		public double StrokeOpacity { get; set; }

		public bool NonScalingStroke { get; set; }

		public double Opacity { get; set; }

		public string Display { get; set; }

		public string Visibility { get; set; }

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		public FontFamily FontFamily { get; set; }

		public double FontSize { get; set; }

		public string FontSizeUnit { get; set; }

		public string FontWeight { get; set; }

		public string FontStyleSvg { get; set; }

		public string TextDecoration { get; set; }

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
		/// The markers placed on the element's path (GdiMarker).
		/// </summary>
		public ArrayList Markers
		{
			get { return markers; }
			set { markers = value; }
		}

		private SvgMarker markerStart;
		private SvgMarker markerMid;
		private SvgMarker markerEnd;
		private SvgMarker marker;
	}
}
