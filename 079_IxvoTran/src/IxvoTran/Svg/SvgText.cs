/*
 * Loads SVG text, tspan and textPath elements into a tree of SvgText objects, then lays that tree
 * out and paints it. Each SvgText keeps an ordered SpanElements list whose entries are either
 * TextSpan runs of text or nested SvgText children. When an element has per-character positions or
 * rotation, its text is split into one SvgText copy per character. TextLayoutRenderer.Layout walks
 * the tree in list order, measures each run and stores its position, flattened glyph paths and
 * decoration rectangles on the TextSpan. Draw must come after Layout, because it only paints what
 * Layout stored. The static DrawAsPath flag is shared by every instance and decides whether plain
 * strings may be drawn directly.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Svg;

namespace IxvoTran.Svg
{
	/// <summary>
	/// Represents a svg text element.
	/// </summary>
	public class SvgText : SvgElement
	{
		#region Fields
		/// <summary>
		/// While this is true, which is its initial value, TryDrawString declines every span and
		/// all text is painted from the glyph paths built by Layout.
		/// </summary>
		static bool drawAsPath=true;

		XmlElement textElement;
		/// <summary>
		/// Ordered children, each a TextSpan or a nested SvgText; Layout, Draw, GetBounds and
		/// GetText all walk it in this order.
		/// </summary>
		ArrayList spanElements;
		/// <summary>
		/// The enclosing text, tspan or textPath element, or for per-character and linked copies
		/// the element they were made from; null for a root element.
		/// </summary>
		SvgText textContainer;
		SvgTextDecoration decoration;
		float x;
		float y;
		float dx;
		float dy;
		float rotate;
		float textLength;
		string lengthAdjust;
		/// <summary>
		/// Filled together with the matching scalars by ParseLengthOrList; SplitCharacters indexes
		/// these lists by character position.
		/// </summary>
		float[] xValues;
		float[] yValues;
		float[] dxValues;
		float[] dyValues;
		float[] rotateValues;
		string xLink;
		/// <summary>
		/// Set on every per-character copy except the first; Layout then shifts those copies left
		/// by their indent.
		/// </summary>
		bool multiplied;
		/// <summary>
		/// When true, text nodes are split into one SvgText per character instead of one TextSpan.
		/// </summary>
		bool perCharacter;
		/// <summary>
		/// Running count of characters in this element's direct text nodes. A child is loaded when
		/// the loop reaches it, so it sees only the characters that come before it.
		/// </summary>
		int characterCount;
		/// <summary>
		/// GetBounds unions into this field and never clears it, so results accumulate across
		/// calls.
		/// </summary>
		RectangleF bounds;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="IxvoTran.Svg.SvgText"/> class.
		/// </summary>
		public SvgText()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IxvoTran.Svg.SvgText"/> class.
		/// </summary>
		/// <param name="parent">The svg document that owns the element.</param>
		public SvgText(Svg parent)
			: base(parent)
		{
			// Only this constructor creates the list; the parameterless one leaves it null until a
			// caller such as Copy assigns one.
			this.spanElements = new ArrayList();
		}
		#endregion
		#region Methods

		/// <summary>
		/// Loads the Svg element from Xml element.
		/// </summary>
		/// <param name="xmlElement">Text element from which to load the data.</param>
		/// <returns><b>True</b> if the element is loaded, otherwise <b>false</b>.</returns>
		public override bool LoadFromXml(XmlElement xmlElement)
		{
			// An XML element that already maps to a document element is not loaded again.
			if (Parent.GetElement(xmlElement) != null)
				return false;

			this.textElement = xmlElement;

			// The xlink:href attribute is preferred over plain href; XmlElement.GetAttribute
			// returns an empty string when neither exists.
			if (xmlElement.HasAttribute("xlink:href"))
				XLink = xmlElement.GetAttribute("xlink:href");
			else
				XLink = xmlElement.GetAttribute("href");

			SvgHelper.ParseLengthOrList(xmlElement.GetAttribute("x"), ref this.x, ref this.xValues);
			SvgHelper.ParseLengthOrList(xmlElement.GetAttribute("y"), ref this.y, ref this.yValues);
			SvgHelper.ParseLengthOrList(xmlElement.GetAttribute("dx"), ref this.dx, ref this.dxValues);
			SvgHelper.ParseLengthOrList(xmlElement.GetAttribute("dy"), ref this.dy, ref this.dyValues);
			SvgHelper.ParseLengthOrList(xmlElement.GetAttribute("rotate"), ref this.rotate, ref this.rotateValues);

			TextLength = SvgHelper.ParseLength(xmlElement.GetAttribute("textLength"));
			LengthAdjust = xmlElement.GetAttribute("lengthAdjust");

			if (LengthAdjust == string.Empty)
				LengthAdjust = "spacing";

			base.LoadFromXml(xmlElement);

			// Only x, y or rotate lists, or a nonzero single rotate, switch on per-character
			// splitting; dx and dy lists alone do not.
			if (this.xValues.Length > 0 || this.yValues.Length > 0 || this.rotateValues.Length > 0 || Rotate != 0)
				this.perCharacter = true;

			// Only children of text, tspan or textPath inherit values. The container lookup may
			// return null, and then nothing is inherited.
			if (xmlElement.ParentNode.Name == "text" || xmlElement.ParentNode.Name == "tspan" || xmlElement.ParentNode.Name == "textPath")
			{
				TextContainer = (SvgText)Parent.GetElement((XmlElement)xmlElement.ParentNode);
				if (TextContainer != null)
				{
					TextContainer = TextContainer;
					// Missing x, y, dx and dy come from the container. An em or ex offset is
					// scaled by the container's FontSize, so a parsed 2 with FontSize 12 becomes
					// 24.
					if (String.IsNullOrEmpty(xmlElement.GetAttribute("x")))
						this.x = TextContainer.x;
					if (String.IsNullOrEmpty(xmlElement.GetAttribute("y")))
						this.y = TextContainer.y;
					if (String.IsNullOrEmpty(xmlElement.GetAttribute("dx")))
						this.dx = TextContainer.dx;
					else if (xmlElement.GetAttribute("dx").Contains("em") || xmlElement.GetAttribute("dx").Contains("ex"))
						this.dx = TextContainer.FontSize * this.dx;
					if (String.IsNullOrEmpty(xmlElement.GetAttribute("dy")))
						this.dy = TextContainer.dy;
					else if (xmlElement.GetAttribute("dy").Contains("em") || xmlElement.GetAttribute("dy").Contains("ex"))
						this.dy = TextContainer.FontSize * this.dy;
					if (String.IsNullOrEmpty(xmlElement.GetAttribute("rotate")))
					{
						if (TextContainer.rotateValues.Length == 0)
						{
							Rotate = TextContainer.Rotate;
						}
						else
						{
							// A child with no rotate attribute takes the container's rotate values
							// that follow the characters already counted. With 5 values and 2
							// characters counted, count is 5 - 2 = 3, so indices 2, 3 and 4 are
							// copied.
							int count = TextContainer.rotateValues.Length - TextContainer.characterCount;
							if (count > 0)
							{
								this.rotateValues = new float[count];
								for (int i = 0; i < this.rotateValues.Length; i++)
									this.rotateValues[i] = TextContainer.rotateValues[i + TextContainer.characterCount];
							}
							else
							{
								// When the container's rotate values are used up, the last one
								// repeats; with 3 values and 4 characters counted, the single
								// entry is index 2.
								this.rotateValues = new float[1];
								this.rotateValues[0] = TextContainer.rotateValues[TextContainer.rotateValues.Length - 1];
							}
						}
					}
					// Per-character mode and an existing decoration carry down from the container.
					if (TextContainer.perCharacter)
						this.perCharacter = true;
					if (TextContainer.Decoration != null)
						Decoration = TextContainer.Decoration;
				}
			}

			// Container styles are applied, then this element's own, so Pen, Brush and
			// TextDecoration are ready for the decoration built below.
			ElementStyler styler = new ElementStyler(this);
			styler.ApplyStyles(TextContainer, true);
			this.ApplyStyle();

			// A textPath takes the Path of the element its link names; tspan and text children
			// below receive this Path too.
			if (xmlElement.Name == "textPath")
				Path = CopyPathFromXlink();

			// This element's own pen and brush form a new decoration, which replaces any inherited
			// one.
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
				if (node.NodeType == XmlNodeType.Text)
				{
					// Characters are counted after CleanStyleValue has run, so the count matches
					// the text actually stored.
					string text = SvgHelper.CleanStyleValue(node.InnerText);
					this.characterCount += text.Length;
					if (this.perCharacter)
						SplitCharacters(text);
					else
						SpanElements.Add(new TextSpan(text));
				}
				else if (node.NodeType == XmlNodeType.Element && node.Name == "tspan" ||
						 node.NodeType == XmlNodeType.Element && node.Name == "text")
				{
					// Nested tspan and text children load recursively before later siblings are
					// counted, which keeps characterCount right for rotate inheritance.
					SvgText element = new SvgText(Parent);
					element.LoadFromXml((XmlElement)node);
					if (Path != null)
						element.Path = Path;
					SpanElements.Add(element);
				}
				else if (node.NodeType == XmlNodeType.Element && node.Name == "textPath")
				{
					// A nested textPath keeps its own path instead of inheriting this one.
					SvgText element = new SvgText(Parent);
					element.LoadFromXml((XmlElement)node);
					SpanElements.Add(element);
				}
			}

			// A textPath has already used its link for the path; other elements copy the linked
			// text content.
			if (xmlElement.Name == "textPath")
				return true;
			else
				return CopyFromXLink();
		}

		/// <summary>
		/// Copies the element from xlink.
		/// </summary>
		/// <returns><b>True</b> if the element is copied successfully, otherwise <b>false</b>.</returns>
		public bool CopyFromXLink()
		{
			// Remove(0, 1) drops the first character, so "#t1" looks up id "t1". Returns false
			// only when that id is not found.
			if (XLink != "")
			{
				string id = XLink.Remove(0, 1);
				SvgElement element = Parent.GetElementById(id);
				if (element == null)
					return false;

				// The cast throws InvalidCastException if the linked element is not an SvgText.
				// The copy reuses the linked element's span list itself, takes this element's
				// styles and becomes a child of it.
				SvgText copy = (SvgText)element.Copy();
				copy.SpanElements = ((SvgText)element).SpanElements;
				ElementStyler styler = new ElementStyler(copy);
				styler.ApplyStyles(this, true);

				copy.ApplyStyle();
				copy.TextContainer = this;
				SpanElements.Add(copy);

				return true;
			}

			return true;
		}

		/// <summary>
		/// Copies the path from xlink.
		/// </summary>
		/// <returns>A GraphicsPath object.</returns>
		public GraphicsPath CopyPathFromXlink()
		{
			// With no link or no match, a new empty path is returned. Its PointCount is 0, so
			// Layout gives such spans neither the path branch nor the plain branch.
			GraphicsPath path = new GraphicsPath();

			if (XLink != "")
			{
				string id = XLink.Remove(0, 1);
				SvgElement element = Parent.GetElementById(id);
				if (element != null)
				{
					return element.Path;
				}
			}

			return path;
		}
		#endregion
		#region Multiple characters

		/// <summary>
		/// For text "abc" with x="10 20", the copies get x 10, 20 and 20, because past the list's
		/// end the last value repeats and the x attribute entry is cleared. The y and rotate lists
		/// work the same way, and rotate falls back to the scalar Rotate when its list is empty.
		/// </summary>
		private void SplitCharacters(string text)
		{
			for (int i = 0; i < text.Length; i++)
			{
				SvgText copy = (SvgText)Copy();

				copy.SpanElements.Add(new TextSpan(text[i].ToString()));

				if (i < xValues.Length)
				{
					copy.X = xValues[i];
				}
				else
				{
					if (xValues.Length != 0)
						copy.X = xValues[xValues.Length - 1];
					else
						copy.X = x;

					copy.Attributes["x"] = null;
				}

				if (i < yValues.Length)
				{
					copy.Y = yValues[i];
				}
				else
				{
					if (yValues.Length != 0)
						copy.Y = yValues[yValues.Length - 1];
					else
						copy.Y = y;

					copy.Attributes["y"] = null;
				}

				// Past the end of the dx or dy list, a copy keeps the dx or dy it got from Copy.
				if (i < dxValues.Length)
					copy.DX = dxValues[i];

				if (i < dyValues.Length)
					copy.DY = dyValues[i];

				if (i < rotateValues.Length)
					copy.Rotate = rotateValues[i];
				else
				{
					if (rotateValues.Length != 0)
						copy.Rotate = rotateValues[rotateValues.Length - 1];
					else
						copy.Rotate = Rotate;
				}

				// Copies join this element's own span list, styled from it and with it as their
				// container.
				spanElements.Add(copy);
				if (i > 0)
					copy.Multiplied = true;

				ElementStyler styler = new ElementStyler(copy);
				styler.ApplyStyles(this, true);
				copy.ApplyStyle();

				copy.TextContainer = this;
			}
		}

		#endregion
		#region Setters/Getters

		/// <inheritdoc cref="IxvoTran.Svg.SvgElement.Copy" />
		public override SvgElement Copy()
		{
			// Every public property value is assigned to the new instance by reflection, so
			// references they hold are shared with the original. Attributes then get a shallow
			// Hashtable clone, and fresh SpanElements and TransformCommands lists replace the
			// shared ones so that adding spans to a copy leaves the original's lists untouched.
			SvgText copy = new SvgText();
			PropertyInfo[] propertyInfo = this.GetType().GetProperties();
			foreach (PropertyInfo pi in propertyInfo)
				pi.SetValue(copy, pi.GetValue(this, null), null);

			copy.Attributes = (Hashtable)Attributes.Clone();
			copy.SpanElements = new ArrayList();
			copy.TransformCommands = new ArrayList();
			copy.xmlElement = this.xmlElement;

			return copy;
		}

		/// <summary>
		/// An array of span elements.
		/// </summary>
		public ArrayList SpanElements
		{
			get { return this.spanElements; }
			set { this.spanElements = value; }
		}

		/// <summary>
		/// A container of text element.
		/// </summary>
		public SvgText TextContainer
		{
			get { return this.textContainer; }
			set { this.textContainer = value; }
		}

		/// <summary>
		/// Svg text decoration element to decorate the text with.
		/// </summary>
		public SvgTextDecoration Decoration
		{
			get { return this.decoration; }
			set { this.decoration = value; }
		}

		/// <summary>
		/// The x coordinate of the text element.
		/// </summary>
		public float X
		{
			get { return this.x; }
			set { this.x = value; }
		}

		/// <summary>
		/// The y coordinate of the text element.
		/// </summary>
		public float Y
		{
			get { return this.y; }
			set { this.y = value; }
		}

		/// <summary>
		/// The offset along the x axis.
		/// </summary>
		public float DX
		{
			get { return this.dx; }
			set { this.dx = value; }
		}

		/// <summary>
		/// The offset along the y axis.
		/// </summary>
		public float DY
		{
			get { return this.dy; }
			set { this.dy = value; }
		}

		/// <summary>
		/// The rotation of the text element.
		/// </summary>
		public float Rotate
		{
			get { return this.rotate; }
			set { this.rotate = value; }
		}

		/// <summary>
		/// Length of the text.
		/// </summary>
		public float TextLength
		{
			get { return this.textLength; }
			set { this.textLength = value; }
		}

		/// <summary>
		/// Space and glyphs or spacing adjustments (resize the spacing).
		/// </summary>
		public string LengthAdjust
		{
			get { return this.lengthAdjust; }
			set { this.lengthAdjust = value; }
		}

		/// <summary>
		/// XLink to copy attributes from.
		/// </summary>
		public string XLink
		{
			get { return this.xLink; }
			set { this.xLink = value; }
		}

		/// <summary>
		/// True if a svg element is created from other similar element through mutliple-character feature.
		/// </summary>
		public bool Multiplied
		{
			get { return this.multiplied; }
			set { this.multiplied = value; }
		}

		/// <summary>
		/// Draw the text as a svg path.
		/// </summary>
		public static bool DrawAsPath
		{
			get { return SvgText.drawAsPath; }
			set { SvgText.drawAsPath = value; }
		}
		#endregion
		#region Other functions

		/// <inheritdoc />
		public override RectangleF GetBounds()
		{
			// Unions TextSpan.Bounds, which Layout sets, with nested elements' bounds found by
			// recursion; before Layout has run, spans contribute empty rectangles.
			RectangleF rect = RectangleF.Empty;
			foreach (object obj in SpanElements)
			{
				if (obj is TextSpan)
					rect = ((TextSpan)obj).Bounds;
				else
					rect = ((SvgText)obj).GetBounds();

				if (bounds.IsEmpty)
					bounds = rect;
				else
					bounds = RectangleF.Union(bounds, rect);
			}

			return bounds;
		}

		/// <summary>
		/// Gets the text.
		/// </summary>
		/// <returns>The text.</returns>
		public string GetText()
		{
			// Parts are joined with single spaces and trailing space is trimmed, so per-character
			// copies of "abc" give "a b c".
			string s = "";
			foreach (object obj in SpanElements)
			{
				if (obj is TextSpan)
					s += ((TextSpan)obj).Text;
				else if (obj is SvgText)
					s += ((SvgText)obj).GetText();

				s += " ";
			}

			return s.TrimEnd();
		}
		#endregion
	}
}

#region Text span class

/// <summary>
/// A run of text plus its layout results. The IsSet flags let Layout compute Position, Size and
/// Indent only on the first pass and keep them afterwards.
/// </summary>
internal class TextSpan
{
	string text;
	PointF position;
	SizeF size;
	float indent;
	/// <summary>
	/// Flattened glyph outlines; each Layout pass through the plain branch adds one more.
	/// </summary>
	ArrayList paths;
	/// <summary>
	/// The overline rectangle, painted before the glyphs.
	/// </summary>
	GraphicsPath decorBack;
	/// <summary>
	/// The underline rectangle, painted after the glyphs.
	/// </summary>
	GraphicsPath decorFront;
	RectangleF bounds;
	bool positionIsSet;
	bool sizeIsSet;
	bool indentIsSet;

	public TextSpan()
	{

	}

	/// <summary>
	/// Only this constructor creates Paths; the parameterless one leaves it null.
	/// </summary>
	public TextSpan(string text)
	{
		Text = text;
		PositionIsSet = false;
		SizeIsSet = false;
		IndentIsSet = false;
		Paths = new ArrayList();
	}

	public string Text
	{
		get { return this.text; }
		set { this.text = value; }
	}

	public PointF Position
	{
		get { return this.position; }
		set { this.position = value; PositionIsSet = true; }
	}

	public SizeF Size
	{
		get { return this.size; }
		set { this.size = value; SizeIsSet = true; }
	}

	public float Indent
	{
		get { return this.indent; }
		set { this.indent = value; IndentIsSet = true; }
	}

	public ArrayList Paths
	{
		get { return this.paths; }
		set { this.paths = value; }
	}

	public GraphicsPath DecorBack
	{
		get { return this.decorBack; }
		set { this.decorBack = value; }
	}

	public GraphicsPath DecorFront
	{
		get { return this.decorFront; }
		set { this.decorFront = value; }
	}

	public RectangleF Bounds
	{
		get { return this.bounds; }
		set { this.bounds = value; }
	}

	public bool PositionIsSet
	{
		get { return this.positionIsSet; }
		set { this.positionIsSet = value; }
	}

	public bool SizeIsSet
	{
		get { return this.sizeIsSet; }
		set { this.sizeIsSet = value; }
	}

	public bool IndentIsSet
	{
		get { return this.indentIsSet; }
		set { this.indentIsSet = value; }
	}
}
#endregion

namespace IxvoTran.Svg
{
	#region Svg text decoration class
	/// <summary>
	/// Represetns a svg text decoration element.
	/// </summary>
	public class SvgTextDecoration : SvgElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="IxvoTran.Svg.SvgTextDecoration"/> class.
		/// </summary>
		public SvgTextDecoration()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IxvoTran.Svg.SvgTextDecoration"/> class.
		/// </summary>
		/// <param name="parent">The svg document that owns the element.</param>
		public SvgTextDecoration(Svg parent)
			: base(parent)
		{
		}
	}
	#endregion
}

/// <summary>
/// Holds running layout state shared by the recursive Layout calls on one text tree, and keeps it
/// for the renderer's lifetime.
/// </summary>
class TextLayoutRenderer
{
	#region Fields

	/// <summary>
	/// Where the next label starts along a text path; seeded from the path's first point and then
	/// advanced by DrawPathLabel.
	/// </summary>
	PointF pathPosition;
	PointF position;
	/// <summary>
	/// Sum of the DX or DY of every element laid out so far, never reset; a root dx of 5 and a
	/// tspan dx of 3 place the tspan's spans at offset 8.
	/// </summary>
	float offsetX;
	float offsetY;
	float lineOffset;
	/// <summary>
	/// Elements laid out by this renderer; each SvgText is laid out at most once.
	/// </summary>
	ArrayList processed;
	/// <summary>
	/// The last non-identity combined transform. An element whose own transform is identity keeps
	/// the previous one.
	/// </summary>
	Matrix transform;

	#endregion
	#region Constructors

	public TextLayoutRenderer(Svg svg)
	{
		this.processed = new ArrayList();

		pathPosition = PointF.Empty;
		position = PointF.Empty;
		transform = new Matrix();
		offsetX = 0;
		offsetY = 0;
	}
	#endregion
	#region Methods

	internal void Layout(IGraphics graphics, SvgElement element)
	{
		SvgText sText = element as SvgText;

		if (this.processed.Contains(sText))
			return;

		if (sText.SpanElements.Count == 0)
			return;

		offsetX += sText.DX;
		offsetY += sText.DY;

		// A root moves up a full Font.Height. A child moves by the container's height minus its
		// own, which is 0 when the fonts match.
		if (sText.TextContainer == null)
		{
			lineOffset = sText.Font.Height;
		}
		else
		{
			lineOffset = sText.TextContainer.Font.Height - sText.Font.Height;
		}

		// Only with a baseline attribute are X and Y read, placed one font size above Y; otherwise
		// the position continues from the previous span, moved up by lineOffset.
		if (sText.Attributes["dominant-baseline"] != null ||
			sText.Attributes["alignment-baseline"] != null)
		{
			position = new PointF(sText.X, sText.Y - sText.Font.Size);
		}
		else
		{
			position = new PointF(position.X, position.Y - lineOffset);
		}

		if (sText.Path != null && sText.Path.PointCount > 0 && pathPosition.IsEmpty)
			pathPosition = sText.Path.PathPoints[0];

		Matrix matrix = TransformHelper.GetCombinedTransform(element, true, false);
		if (!matrix.IsIdentity)
			transform = matrix;

		this.processed.Add(sText);

		foreach (object obj in sText.SpanElements)
		{
			if (obj is TextSpan)
			{
				TextSpan textSpan = (TextSpan)obj;

				string text = textSpan.Text;
				// MeasureString sizes the layout box for MeasureCharacterRanges. The measured size
				// includes the region's offset, so a region at X 2 and width 40 gives width 42.
				SizeF size = graphics.MeasureString(text, sText.Font);
				StringFormat format = new StringFormat(StringFormat.GenericDefault);
				CharacterRange[] charRange = { new CharacterRange(0, text.Length) };
				format.SetMeasurableCharacterRanges(charRange);
				RectangleF layoutRect = new RectangleF(0, 0, size.Width, size.Height);
				RectangleF[] regions = graphics.MeasureCharacterRanges(text, sText.Font, layoutRect, format);

				SizeF measuredSize = new SizeF(0, 0);
				if (regions.Length != 0)
				{
					measuredSize = new SizeF(regions[0].Width + regions[0].X,
						regions[0].Height + regions[0].Y);
				}

				if (!textSpan.SizeIsSet)
					textSpan.Size = measuredSize;

				GraphicsPath gp = new GraphicsPath();

				float indent = 0;
				bool posXFlag = false;
				bool negXFlag = false;
				// Measuring only the first character gives its X offset, which is used as the
				// run's indent.
				CharacterRange[] charRangeIndent = { new CharacterRange(0, 1) };
				format.SetMeasurableCharacterRanges(charRangeIndent);
				RectangleF layoutRectIndent = new RectangleF(0, 0, size.Width, size.Height);
				indent = graphics.MeasureCharacterRanges(text, sText.Font, layoutRectIndent, format)[0].X;

				if (!textSpan.IndentIsSet)
					textSpan.Indent = indent;

				PointF realPosition = position;
				SvgText parentText = SvgHelper.GetRootTextContainer(sText);

				// Later per-character copies, a baseline element's first span and first children
				// of their container or of the root text shift left by the indent; all others
				// shift right.
				if (sText.Multiplied ||
					(sText.Attributes["dominant-baseline"] != null && obj == sText.SpanElements[0]) ||
					(sText.TextContainer != null && sText.TextContainer.SpanElements[0] == sText) ||
					(parentText != sText && parentText.SpanElements[0] == sText))
				{
					negXFlag = true;
				}
				else
				{
					posXFlag = true;
				}

				// A single space never shifts left; since posXFlag stays false, it is not shifted
				// at all.
				if (text == " ")
					negXFlag = false;

				if (negXFlag)
					realPosition = new PointF(position.X - indent, position.Y);

				if (posXFlag)
					realPosition = new PointF(position.X + indent, position.Y);

				if (sText.Path != null && sText.Path.PointCount > 0)
				{
					// Once pathPosition has moved off the path's first point, the text gets a
					// fixed marker prefix before DrawPathLabel receives it. The returned point is
					// where the next run continues.
					if (pathPosition != sText.Path.PathPoints[0])
						text = "@#*#@" + text;

					pathPosition = SvgHelper.DrawPathLabel(graphics, text, textSpan, sText.Font, sText.Pen, sText.Brush, sText.Rotate, sText.Path, pathPosition, offsetX, offsetY - lineOffset);
				}
				else if (sText.Path == null)
				{
					// Position is recorded only on the first layout and reused on later passes.
					if (!textSpan.PositionIsSet)
						textSpan.Position = new PointF(realPosition.X, realPosition.Y);

					SvgTextDecoration decoration = null;
					PointF PointFrontPosition = PointF.Empty;
					PointF pointBackPosition = PointF.Empty;

					if (sText.Decoration != null)
					{
						decoration = sText.Decoration;
						// The overline rectangle starts at Position.Y, the top of the span. The
						// underline rectangle starts one font size below it.
						PointFrontPosition = new PointF(textSpan.Position.X + offsetX + textSpan.Indent, textSpan.Position.Y + sText.Font.Size + offsetY);
						pointBackPosition = new PointF(textSpan.Position.X + offsetX + textSpan.Indent, textSpan.Position.Y + offsetY);
					}

					// The rectangle is 5% of the font size thick, so size 20 gives 1 unit, and it
					// spans the run's width plus its indent.
					if (decoration != null && decoration.TextDecoration == "overline")
					{
						GraphicsPath path = new GraphicsPath();
						path.AddRectangle(new RectangleF(pointBackPosition, new SizeF(textSpan.Size.Width + textSpan.Indent, sText.Font.Size * 0.05f)));
						textSpan.DecorBack = (GraphicsPath)path.Clone();
						path.Dispose();
					}

					// The outline is moved by the element transform, rotated about a point one
					// font size below Position, then flattened to line segments.
					gp.AddString(text, sText.FontFamily, (int)sText.FontStyleGDI, sText.Font.Size, new PointF(textSpan.Position.X + offsetX, textSpan.Position.Y + offsetY), format);
					gp.Transform(transform);

					Matrix m = new Matrix();
					m.RotateAt(sText.Rotate, new PointF(textSpan.Position.X, textSpan.Position.Y + sText.Font.Size));
					gp.Transform(m);
					m.Dispose();

					gp.Flatten();

					RectangleF rectBounds = gp.GetBounds();

					if (textSpan.Bounds.IsEmpty)
						textSpan.Bounds = rectBounds;
					else
						textSpan.Bounds = RectangleF.Union(textSpan.Bounds, rectBounds);

					// A clone is stored so the working path can be disposed.
					textSpan.Paths.Add(gp.Clone());
					gp.Dispose();

					// The next run starts right after this one, measured from the shifted
					// position.
					position = new PointF(realPosition.X + measuredSize.Width, realPosition.Y);

					// The underline sits one font size below Position and uses this pass's
					// measured width rather than the stored Size.
					if (decoration != null && decoration.TextDecoration == "underline")
					{
						GraphicsPath path = new GraphicsPath();
						path.AddRectangle(new RectangleF(PointFrontPosition, new SizeF(measuredSize.Width + textSpan.Indent, sText.Font.Size * 0.05f)));
						textSpan.DecorFront = (GraphicsPath)path.Clone();
						path.Dispose();
					}
				}

				format.Dispose();
			}

			// Nested elements are laid out in list order and share the running position and
			// offsets; each one's style is applied again afterwards.
			if (obj is SvgText)
			{
				Layout(graphics, (SvgElement)obj);
				((SvgText)obj).ApplyStyle();
			}

		}
	}

	/// <summary>
	/// Paints only what Layout stored. Empty paths are skipped, and for plain text the overline is
	/// painted, then the glyphs, then the underline on top.
	/// </summary>
	internal void Draw(IGraphics graphics, SvgElement element)
	{
		SvgText sText = element as SvgText;
		foreach (object obj in sText.SpanElements)
		{
			if (obj is TextSpan)
			{
				TextSpan textSpan = (TextSpan)obj;

				if (!TryDrawString(graphics, sText, textSpan))
				{
					if (sText.Path != null)
					{
						foreach (GraphicsPath path in textSpan.Paths)
						{
							if (path.PathData.Points.Length == 0)
								continue;
							graphics.DrawPath(sText.Pen, path);
							graphics.FillPath(sText.Brush, path);
						}
					}
					else
					{
						if (sText.Decoration != null && textSpan.DecorBack != null)
						{
							graphics.DrawPath(sText.Decoration.Pen, textSpan.DecorBack);
							graphics.FillPath(sText.Decoration.Brush, textSpan.DecorBack);
						}

						foreach (GraphicsPath path in textSpan.Paths)
						{
							if (path.PathData.Points.Length == 0)
								continue;
							graphics.DrawPath(sText.Pen, path);
							graphics.FillPath(sText.Brush, path);
						}

						if (sText.Decoration != null && textSpan.DecorFront != null)
						{
							graphics.DrawPath(sText.Decoration.Pen, textSpan.DecorFront);
							graphics.FillPath(sText.Decoration.Brush, textSpan.DecorFront);
						}
					}
				}
			}

			if (obj is SvgText)
				Draw(graphics, (SvgElement)obj);
		}
	}

	/// <summary>
	/// Draws unrotated SolidBrush text directly as a string instead of as a path.
	/// </summary>
	/// <param name="graphics">The graphics surface to draw on.</param>
	/// <param name="sText">The text element that owns the span.</param>
	/// <param name="textSpan">The span to draw.</param>
	/// <returns><b>True</b> if the span was drawn, otherwise <b>false</b>.</returns>
	bool TryDrawString(IGraphics graphics, SvgText sText, TextSpan textSpan)
	{
		// With the default DrawAsPath value this always returns false. It also declines textPath
		// elements, brushes that are not a SolidBrush and any nonzero rotation.
		if (SvgText.DrawAsPath == true)
			return false;

		if (sText.xmlElement.Name == "textPath")
			return false;

		if (sText.Brush is SolidBrush)
		{
			if (sText.Rotate == 0)
			{
				GraphicsState state = graphics.Save();

				// The element's transform is appended to the surface's current transform. The
				// state is saved first and restored after drawing so later drawing is unaffected.
				Matrix originalMatrix = TransformHelper.GetCombinedTransform(sText, true, false);
				originalMatrix.Multiply(graphics.Transform, MatrixOrder.Append);

				graphics.Transform = originalMatrix;

				graphics.DrawString(textSpan.Text, sText.Font, sText.Brush, textSpan.Position);

				graphics.Restore(state);
				return true;
			}
		}

		return false;
	}
	#endregion
}
