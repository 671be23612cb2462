using System;
using System.Collections;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using A;

namespace IxvoTran.Svg
{
	/// <summary>
	/// A text, tspan or textPath element. Its content is a list of text runs (TextRun) and nested
	/// text elements, laid out and drawn by TextLayoutRenderer.
	/// </summary>
	public class SvgText : SvgElement
	{
		static bool drawAsPath = true;

		private ArrayList spanElements;
		private double x;
		private double y;
		private double dx;
		private double dy;
		private double rotate;
		private double[] xValues = new double[0];
		private double[] yValues = new double[0];
		private double[] dxValues = new double[0];
		private double[] dyValues = new double[0];
		private double[] rotateValues = new double[0];
		private bool perCharacter;
		private int characterCount;

		public SvgText()
		{
		}

		public SvgText(Svg parent)
			: base(parent)
		{
			this.spanElements = new ArrayList();
		}

		public override bool LoadFromXml(XmlElement xmlElement)
		{
			// An element that is already loaded (a tspan reached twice) is not loaded again.
			if (Parent.GetElement(xmlElement) != null)
				return false;

			XLink = xmlElement.HasAttribute("xlink:href") ? xmlElement.GetAttribute("xlink:href") : xmlElement.GetAttribute("href");

			SvgHelper.GetNumberOrList(xmlElement.GetAttribute("x"), ref this.x, ref this.xValues);
			SvgHelper.GetNumberOrList(xmlElement.GetAttribute("y"), ref this.y, ref this.yValues);
			SvgHelper.GetNumberOrList(xmlElement.GetAttribute("dx"), ref this.dx, ref this.dxValues);
			SvgHelper.GetNumberOrList(xmlElement.GetAttribute("dy"), ref this.dy, ref this.dyValues);
			SvgHelper.GetNumberOrList(xmlElement.GetAttribute("rotate"), ref this.rotate, ref this.rotateValues);

			base.LoadFromXml(xmlElement);

			// Lists of positions or rotations place every character on its own.
			if (this.xValues.Length > 0 || this.yValues.Length > 0 || this.rotateValues.Length > 0 || Rotate != 0)
				this.perCharacter = true;

			string parentName = xmlElement.ParentNode.Name;
			if (parentName == "text" || parentName == "tspan" || parentName == "textPath")
			{
				TextContainer = Parent.GetElement((XmlElement)xmlElement.ParentNode) as SvgText;
				if (TextContainer != null)
					InheritFromContainer(xmlElement);
			}

			new SvgAttributeParser(this).Parse(TextContainer, true);
			this.ApplyStyle();
			TextAnchor = GetTextAnchor();

			if (xmlElement.Name == "textPath")
				Path = CopyPathFromXlink();

			if (TextDecoration != "normal")
			{
				SvgTextDecoration decoration = new SvgTextDecoration();
				decoration.Pen = Pen;
				decoration.Brush = Brush;
				decoration.TextDecoration = TextDecoration;
				Decoration = decoration;
			}

			foreach (XmlNode node in xmlElement.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.SignificantWhitespace || node.NodeType == XmlNodeType.Whitespace)
				{
					string text = IsWhitespacePreserved(xmlElement)
						? node.InnerText.Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ')
						: SvgHelper.CleanStyleValue(node.InnerText);
					if (text.Length == 0)
						continue;

					this.characterCount += text.Length;
					if (this.perCharacter)
						SplitCharacters(text);
					else
						SpanElements.Add(new TextRun(text));
				}
				else if (node.NodeType == XmlNodeType.Element && (node.Name == "tspan" || node.Name == "text" || node.Name == "textPath"))
				{
					SvgText element = new SvgText(Parent) { PreserveWhitespace = PreserveWhitespace };
					element.LoadFromXml((XmlElement)node);
					if (Path != null && node.Name != "textPath")
						element.Path = Path;
					SpanElements.Add(element);
				}
			}

			return xmlElement.Name == "textPath" ? true : CopyFromXLink();
		}

		/// <summary>
		/// A tspan takes the position, offsets, rotation and decoration of its text where it sets
		/// none; em and ex offsets are scaled by the container's font size.
		/// </summary>
		private void InheritFromContainer(XmlElement xmlElement)
		{
			SvgText container = TextContainer;
			if (String.IsNullOrEmpty(xmlElement.GetAttribute("x")))
				this.x = container.x;
			if (String.IsNullOrEmpty(xmlElement.GetAttribute("y")))
				this.y = container.y;

			if (String.IsNullOrEmpty(xmlElement.GetAttribute("dx")))
				this.dx = container.dx;
			else if (xmlElement.GetAttribute("dx").Contains("em") || xmlElement.GetAttribute("dx").Contains("ex"))
				this.dx = container.FontSize * this.dx;

			if (String.IsNullOrEmpty(xmlElement.GetAttribute("dy")))
				this.dy = container.dy;
			else if (xmlElement.GetAttribute("dy").Contains("em") || xmlElement.GetAttribute("dy").Contains("ex"))
				this.dy = container.FontSize * this.dy;

			if (String.IsNullOrEmpty(xmlElement.GetAttribute("rotate")))
			{
				if (container.rotateValues.Length == 0)
				{
					Rotate = container.Rotate;
				}
				else
				{
					// The rotations left after the container's own characters go on.
					int count = container.rotateValues.Length - container.characterCount;
					if (count > 0)
					{
						this.rotateValues = new double[count];
						Array.Copy(container.rotateValues, container.characterCount, this.rotateValues, 0, count);
					}
					else
					{
						this.rotateValues = new double[] { container.rotateValues[container.rotateValues.Length - 1] };
					}
				}
			}

			if (container.perCharacter)
				this.perCharacter = true;
			if (container.Decoration != null)
				Decoration = container.Decoration;
		}

		/// <summary>
		/// The nearest xml:space attribute decides; without one, PreserveWhitespace does.
		/// </summary>
		private bool IsWhitespacePreserved(XmlElement xmlElement)
		{
			for (XmlNode node = xmlElement; node != null && node.Attributes != null; node = node.ParentNode)
			{
				XmlAttribute space = node.Attributes["xml:space"];
				if (space != null)
					return space.Value == "preserve";
			}
			return PreserveWhitespace;
		}

		private AnchorKind GetTextAnchor()
		{
			string anchor = Attributes["text-anchor"] as string;
			if (anchor == "middle")
				return AnchorKind.Middle;
			if (anchor == "end")
				return AnchorKind.End;
			if (anchor == null && TextContainer != null)
				return TextContainer.TextAnchor;
			return AnchorKind.Start;
		}

		/// <summary>
		/// A text that refers to another (xlink:href) gets a styled copy of it as its last span.
		/// </summary>
		public bool CopyFromXLink()
		{
			if (string.IsNullOrEmpty(XLink))
				return true;

			SvgElement element = Parent.GetElementById(XLink.Remove(0, 1));
			if (element == null)
				return false;

			SvgText copy = (SvgText)element.Copy();
			copy.SpanElements = ((SvgText)element).SpanElements;
			new SvgAttributeParser(copy).Parse(this, true);
			copy.ApplyStyle();
			copy.TextContainer = this;
			SpanElements.Add(copy);
			return true;
		}

		/// <summary>
		/// The path of the element a textPath refers to, or an empty path.
		/// </summary>
		public PathGeometry CopyPathFromXlink()
		{
			if (!string.IsNullOrEmpty(XLink))
			{
				SvgElement element = Parent.GetElementById(XLink.Remove(0, 1));
				if (element != null)
					return element.Path;
			}
			return new PathGeometry();
		}

		/// <summary>
		/// One styled copy per character, each with its own position, offsets and rotation; the
		/// last listed value holds for the characters beyond the list.
		/// </summary>
		private void SplitCharacters(string text)
		{
			for (int i = 0; i < text.Length; i++)
			{
				SvgText copy = (SvgText)Copy();
				copy.SpanElements.Add(new TextRun(text[i].ToString()));

				if (i < xValues.Length)
				{
					copy.X = xValues[i];
				}
				else
				{
					copy.X = xValues.Length != 0 ? xValues[xValues.Length - 1] : x;
					copy.Attributes["x"] = null;
				}

				if (i < yValues.Length)
				{
					copy.Y = yValues[i];
				}
				else
				{
					copy.Y = yValues.Length != 0 ? yValues[yValues.Length - 1] : y;
					copy.Attributes["y"] = null;
				}

				if (i < dxValues.Length)
					copy.DX = dxValues[i];
				if (i < dyValues.Length)
					copy.DY = dyValues[i];

				if (i < rotateValues.Length)
					copy.Rotate = rotateValues[i];
				else
					copy.Rotate = rotateValues.Length != 0 ? rotateValues[rotateValues.Length - 1] : Rotate;

				spanElements.Add(copy);
				if (i > 0)
					copy.Multiplied = true;

				new SvgAttributeParser(copy).Parse(this, true);
				copy.ApplyStyle();
				copy.TextContainer = this;
			}
		}

		/// <summary>
		/// Copies every property, with its own attribute table, no spans and no transform
		/// commands.
		/// </summary>
		public override SvgElement Copy()
		{
			SvgText copy = new SvgText();
			foreach (PropertyInfo info in this.GetType().GetProperties())
			{
				if (info.CanWrite)
					info.SetValue(copy, info.GetValue(this, null), null);
			}
			copy.Attributes = (Hashtable)Attributes.Clone();
			copy.SpanElements = new ArrayList();
			copy.TransformCommands = new ArrayList();
			copy.xmlElement = this.xmlElement;
			return copy;
		}

		/// <summary>
		/// The union of the laid-out bounds of the runs and nested texts.
		/// </summary>
		public override Rect GetBounds()
		{
			Rect bounds = Rect.Empty;
			foreach (object item in SpanElements)
			{
				if (item is TextRun)
					bounds = Rect.Union(bounds, ((TextRun)item).Bounds);
				else
					bounds = Rect.Union(bounds, ((SvgText)item).GetBounds());
			}
			return bounds;
		}

		/// <summary>
		/// The texts of the runs and nested texts, separated by spaces.
		/// </summary>
		public string GetText()
		{
			string result = "";
			foreach (object item in SpanElements)
			{
				if (item is TextRun)
					result += ((TextRun)item).Text;
				else if (item is SvgText)
					result += ((SvgText)item).GetText();
				result += " ";
			}
			return result.TrimEnd();
		}

		public Typeface GetTypeFace()
		{
			return new Typeface(FontFamily,
				FontStyleSvg == "italic" ? FontStyles.Italic : FontStyles.Normal,
				FontWeight == "bold" ? FontWeights.Bold : FontWeights.Normal,
				FontStretches.Normal);
		}

		public ArrayList SpanElements
		{
			get { return this.spanElements; }
			set { this.spanElements = value; }
		}

		public SvgText TextContainer { get; set; }

		public SvgTextDecoration Decoration { get; set; }

		public Font Font { get; set; }

		public double X
		{
			get { return this.x; }
			set { this.x = value; }
		}

		public double Y
		{
			get { return this.y; }
			set { this.y = value; }
		}

		public double DX
		{
			get { return this.dx; }
			set { this.dx = value; }
		}

		public double DY
		{
			get { return this.dy; }
			set { this.dy = value; }
		}

		public double Rotate
		{
			get { return this.rotate; }
			set { this.rotate = value; }
		}

		public string XLink { get; set; }

		/// <summary>
		/// True for the per-character copies after the first.
		/// </summary>
		public bool Multiplied { get; set; }

		internal AnchorKind TextAnchor { get; set; }

		/// <summary>
		/// If true, whitespace in the text is kept (line breaks and tabs become spaces); otherwise
		/// it is collapsed. An xml:space attribute on the element or an ancestor decides first.
		/// </summary>
		public bool PreserveWhitespace { get; set; }

		/// <summary>
		/// Whether text is drawn as outlines (true) or as glyph runs.
		/// </summary>
		public static bool DrawAsPath
		{
			get { return drawAsPath; }
			set { drawAsPath = value; }
		}
	}
}
