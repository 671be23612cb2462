using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.IO;
using IxvoTran.Excel;

/// <summary>
/// Describes one cell format record. Each optional value is written as an attribute only when it
/// has been set, so unset values are left out of the output.
/// </summary>
internal class CellFormat
{
	internal XElement ToXml(XElement xparent, SerializationContext context)
	{
		return ToXmlNamed(xparent, XmlNamespaces.Main + "xf", context);
	}
	internal XElement ToXmlNamed(XElement xparent, XName xname, SerializationContext context)
	{
		// Alignment and protection are added as children before any attributes. Each writer adds
		// to the element it receives.
		XElement xstyle = new XElement(xname);
		if( Alignment != null )
			Alignment.WriteXml(xstyle, context);
		if( ProtectionProperties != null )
			ProtectionProperties.ToXml(xstyle, context);
		if( NumberFormatId != null )
			xstyle.Add(new XAttribute("numFmtId", NumberFormatId.Value));
		if( FontId != null )
			xstyle.Add(new XAttribute("fontId", FontId.Value));
		if( FillId != null )
			xstyle.Add(new XAttribute("fillId", FillId.Value));
		if( BorderId != null )
			xstyle.Add(new XAttribute("borderId", BorderId.Value));
		if( FormatId != null )
			xstyle.Add(new XAttribute("xfId", FormatId.Value));
		if( QuotePrefix != null )
			xstyle.Add(new XAttribute("quotePrefix", QuotePrefix.Value));
		if( PivotButton != null )
			xstyle.Add(new XAttribute("pivotButton", PivotButton.Value));
		if( ApplyNumberFormat != null )
			xstyle.Add(new XAttribute("applyNumberFormat", ApplyNumberFormat.Value));
		if( ApplyFont != null )
			xstyle.Add(new XAttribute("applyFont", ApplyFont.Value));
		if( ApplyFill != null )
			xstyle.Add(new XAttribute("applyFill", ApplyFill.Value));
		if( ApplyBorder != null )
			xstyle.Add(new XAttribute("applyBorder", ApplyBorder.Value));
		if( ApplyAlignment != null )
			xstyle.Add(new XAttribute("applyAlignment", ApplyAlignment.Value));
		if( ApplyProtection != null )
			xstyle.Add(new XAttribute("applyProtection", ApplyProtection.Value));

		// The element is attached to the parent only after it is fully built. Callers also get it
		// back so they can add more to it.
		xparent.Add(xstyle);
		return xstyle;
	}

	public Alignment Alignment { get; set; }
	public ProtectionProperties ProtectionProperties { get; set; }
	public int? NumberFormatId { get; set; }
	public int? FontId { get; set; }
	public int? FillId { get; set; }
	public int? BorderId { get; set; }
	public int? FormatId { get; set; }
	public bool? QuotePrefix { get; set; }
	public bool? PivotButton { get; set; }
	public bool? ApplyNumberFormat { get; set; }
	public bool? ApplyFont { get; set; }
	public bool? ApplyFill { get; set; }
	public bool? ApplyBorder { get; set; }
	public bool? ApplyAlignment { get; set; }
	public bool? ApplyProtection { get; set; }
}

/// <summary>
/// Groups the full style objects themselves, not indexes into shared tables. Each part that is set
/// is written as a child element.
/// </summary>
internal class CellStyleFormat
{
	internal XElement ToXml(XElement xparent, SerializationContext context)
	{
		return ToXmlNamed(xparent, XmlNamespaces.Main + "dxf", context);
	}
	internal XElement ToXmlNamed(XElement xparent, XName xname, SerializationContext context)
	{
		XElement xformat = new XElement(xname);
		if( Font != null )
			Font.WriteFont(xformat, context);
		if( NumberFormat != null )
			NumberFormat.ToXml(xformat, context);
		if( Fill != null )
			Fill.WriteFill(xformat, context);
		if( Alignment != null )
			Alignment.WriteXml(xformat, context);
		if( Border != null )
			Border.WriteXml(xformat, context);
		if( ProtectionProperties != null )
			ProtectionProperties.ToXml(xformat, context);

		xparent.Add(xformat);
		return xformat;
	}

	public Font Font { get; set; }
	public NumberFormat NumberFormat { get; set; }
	public Fill Fill { get; set; }
	public Alignment Alignment { get; set; }
	public Border Border { get; set; }
	public ProtectionProperties ProtectionProperties { get; set; }
}

namespace IxvoTran.Excel
{
	/// <summary>
	/// Describes a linear or radial gradient fill.
	/// </summary>
	public class Gradient
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Gradient"/> class.
		/// </summary>
		public Gradient()
		{
			Stops = new List<GradientStop>();
		}

		/// <summary>
		/// Gets hash code of the object.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 0;
			foreach (var stop in Stops)
				hash ^= stop.GetHashCode();

			return
				hash ^
				GradientType.GetHashCode() ^
				GradientAngle.GetHashCode() ^
				Left.GetHashCode() ^
				Top.GetHashCode() ^
				Right.GetHashCode() ^
				Bottom.GetHashCode();
		}

		/// <summary>
		/// Compares the current instance with another object of the same type.
		/// </summary>
		/// <param name="obj">An object to compare with this instance.</param>
		public override bool Equals(object obj)
		{
			Gradient other = obj as Gradient;
			if (other == null)
				return false;

			// Stops are compared by position in the list. Two gradients with the same stops in a
			// different order are not equal.
			if (Stops.Count != other.Stops.Count)
				return false;

			for (int i = 0; i < Stops.Count; ++i)
				if (!object.Equals(Stops[i], other.Stops[i]))
					return false;

			return
				GradientType == other.GradientType &&
				GradientAngle == other.GradientAngle &&
				Left == other.Left &&
				Top == other.Top &&
				Right == other.Right &&
				Bottom == other.Bottom;
		}

		/// <summary>
		/// Gets a list containing the stops of this gradient.
		/// </summary>
		public List<GradientStop> Stops { get; private set; }

		/// <summary>
		/// Gets or sets the type of this gradient.
		/// </summary>
		public GradientType? GradientType { get; set; }

		/// <summary>
		/// Gets or sets the angle of the gradient.
		/// </summary>
		public double? GradientAngle { get; set; }

		/// <summary>
		/// Specifies a relative offset from the left edge of the filled object.
		/// </summary>
		public double? Left { get; set; }

		/// <summary>
		/// Specifies a relative offset from the top edge of the filled object.
		/// </summary>
		public double? Top { get; set; }

		/// <summary>
		/// Specifies a relative offset from the right edge of the filled object.
		/// </summary>
		public double? Right { get; set; }

		/// <summary>
		/// Specifies a relative offset from the bottom edge of the filled object.
		/// </summary>
		public double? Bottom { get; set; }

		internal XElement ToXml(XElement xparent, SerializationContext context)
		{
			return ToXmlNamed(xparent, XmlNamespaces.Main + "gradientFill", context);
		}
		internal XElement ToXmlNamed(XElement xparent, XName xname, SerializationContext context)
		{
			XElement xgrad = new XElement(xname);
			if( GradientType != null )
				xgrad.Add(new XAttribute("type", ExcelHelpers.GetFieldAttributeName(typeof(GradientType), GradientType)));
			if( GradientAngle != null )
				xgrad.Add(new XAttribute("degree", GradientAngle.Value));
			if( Left != null )
				xgrad.Add(new XAttribute("left", Left.Value));
			if( Top != null )
				xgrad.Add(new XAttribute("top", Top.Value));
			if( Right != null )
				xgrad.Add(new XAttribute("right", Right.Value));
			if( Bottom != null )
				xgrad.Add(new XAttribute("bottom", Bottom.Value));

			// The stops are sorted by Position on a copy, so the Stops list itself keeps the order
			// the caller gave. List.Sort is not stable, so stops that share a position may be
			// written in either order.
			if( Stops.Count > 0 )
			{
				List<GradientStop> sorted = new List<GradientStop>(Stops);
				sorted.Sort((a, b) => { return a.Position.CompareTo(b.Position); });
				foreach( var stop in sorted )
					stop.ToXml(xgrad, context);
			}

			xparent.Add(xgrad);
			return xgrad;
		}
	}

	/// <summary>
	/// Describes a single gradient stop in a gradient fill.
	/// </summary>
	public class GradientStop
	{
		/// <summary>
		/// Initializes the default value of the <see cref="GradientStop"/> class.
		/// </summary>
		public GradientStop()
		{ }

		/// <summary>
		/// Gets hash code of the object.
		/// </summary>
		public override int GetHashCode()
		{
			if (Color == null)
				return Position.GetHashCode();

			return Position.GetHashCode() ^ Color.GetHashCode();
		}

		/// <summary>
		/// Compares the current instance with another object of the same type.
		/// </summary>
		/// <param name="obj">An object to compare with this instance.</param>
		public override bool Equals(object obj)
		{
			GradientStop other = obj as GradientStop;
			if (other == null)
				return false;

			return
				object.Equals(Color, other.Color) &&
				Position == other.Position;
		}

		internal XElement ToXml(XElement xparent, SerializationContext context)
		{
			return ToXmlNamed(xparent, XmlNamespaces.Main + "stop", context);
		}
		internal XElement ToXmlNamed(XElement xparent, XName xname, SerializationContext context)
		{
			XElement xstop = new XElement(xname);
			xstop.Add(new XAttribute("position", Position));

			// The position attribute is already on the new element when this throws. The element
			// is not yet attached, so the parent is left unchanged. Earlier stops of the same
			// gradient are already on the gradient element, but that element is also not yet
			// attached.
			if( Color == null )
				throw new Exception("gradient stop color is undefined");

			Color.WriteXml(xstop, context);
			xparent.Add(xstop);
			return xstop;
		}

		/// <summary>
		/// Gets the position of this stop in the gradient.
		/// </summary>
		public double Position { get; set; }

		/// <summary>
		/// Gets the color of this stop.
		/// </summary>
		public Color Color { get; set; }
	}
}

/// <summary>
/// Keeps an ordered list of colors and a map from each color to its index in that list. Every
/// public method keeps the two in step: palette[c] is always the index of c in colors.
/// </summary>
internal class ColorTable
{
	public ColorTable()
	{
		palette = new Dictionary<uint, int>();
		colors = new List<uint>();

		// Add the default palette
		AddColor(0);
		AddColor(0x00ffffff);
		AddColor(0x00ff0000);
		AddColor(0x0000ff00);
		AddColor(0x000000ff);
		AddColor(0x00ffff00);
		AddColor(0x00ff00ff);
		AddColor(0x0000ffff);
	}

	internal XElement ToXml(XElement xparent, SerializationContext context)
	{
		return ToXmlNamed(xparent, XmlNamespaces.Main + "colors", context);
	}
	internal XElement ToXmlNamed(XElement xparent, XName xname, SerializationContext context)
	{
		XElement xcolors = new XElement(xname);
		foreach (var color in colors)
		{
		    xcolors.Add(
                new XElement(XmlNamespaces.Main + "rgbColor",
                new XAttribute("rgb", ExcelHelpers.ToHexColor(color))));

		}
		xparent.Add(xcolors);
		return xcolors;
	}

	public bool ContainsColor(uint color)
	{
		return palette.ContainsKey(color);
	}

	/// <summary>
	/// Adding a color that is already present adds nothing and returns its existing index. Each
	/// color appears only once.
	/// </summary>
	public int AddColor(uint color)
	{
		int index = -1;
		if (!palette.TryGetValue(color, out index))
		{
			// Add a new color in the palette
			index = colors.Count;
			colors.Insert(index, color);
			palette.Add(color, index);
		}
		return index;
	}

	public bool RemoveColor(uint color)
	{
		int index = -1;
		if (!palette.TryGetValue(color, out index))
			return false;

		// Removing a color moves every later color down one place. The map is updated to match.
		// For example, removing index 2 turns an entry at index 5 into 4. Indexes handed out
		// earlier for later colors no longer hold.
		palette.Remove(color);
		colors.RemoveAt(index);
		// Keys are copied with ToList first, because changing dictionary values while going over
		// Keys directly would throw.
		foreach (var key in palette.Keys.ToList())
			if (palette[key] > index)
				palette[key]--;
		return true;
	}

	public int Count
	{
		get { return colors.Count; }
	}

	private Dictionary<uint, int> palette;
	private List<uint> colors;
}

internal static class DocumentSaver
{
	public static void Save(XDocument document, Stream stream)
	{
		StreamWriter writer = new StreamWriter(stream);
		document.Save(writer);
		writer.Flush();
	}
}

internal class CellRegion
{
	/// <summary>
	/// Shifts bind tighter than ^. For Column=1, Row=2, Width=3, Height=4 the hash is 0x01020304.
	/// Values above 255 spill into the neighbouring field, which only adds collisions.
	/// </summary>
	public override int GetHashCode()
	{
		return Column << 24 ^ Row << 16 ^ Width << 8 ^ Height;
	}

	public override bool Equals(object obj)
	{
		if (!(obj is CellRegion))
			return false;

		CellRegion other = (CellRegion)obj;
		return
			Column == other.Column &&
			Row == other.Row &&
			Width == other.Width &&
			Height == other.Height;
	}

	public static bool operator !=(CellRegion a, CellRegion b)
	{
		return !(a == b);
	}

	/// <summary>
	/// object.Equals is used instead of ==, so this does not call itself. Two nulls compare equal,
	/// and a null compared with an instance does not.
	/// </summary>
	public static bool operator ==(CellRegion a, CellRegion b)
	{
		return object.Equals(a, b);
	}

	/// <summary>
	/// The comparisons use &lt;=, so regions that only touch count as intersecting. For example,
	/// Column=0, Width=2 and Column=2, Width=1 intersect.
	/// </summary>
	public bool Intersects(CellRegion other)
	{
		return
			other.Column <= Column + Width &&
			Column <= other.Column + other.Width &&
			other.Row <= Row + Height &&
			Row <= other.Row + other.Height;
	}

	public int Column { get; set; }
	public int Row { get; set; }
	public int Width { get; set; }
	public int Height { get; set; }
}

namespace IxvoTran.Excel
{
	/// <summary>
	/// Describes a number format applied to cell values.
	/// </summary>
	public class NumberFormat
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NumberFormat"/> class.
		/// </summary>
		public NumberFormat()
		{ }

		/// <summary>
		/// Gets hash code of the object.
		/// </summary>
		public override int GetHashCode()
		{
			// A null FormatCode and an empty one give the same hash, Id, but Equals still tells
			// them apart.
			if (string.IsNullOrEmpty(FormatCode))
				return Id;

			return Id ^ FormatCode.GetHashCode();
		}

		/// <summary>
		/// Compares the current instance with another object of the same type.
		/// </summary>
		/// <param name="obj">An object to compare with this instance.</param>
		public override bool Equals(object obj)
		{
			NumberFormat other = obj as NumberFormat;
			if (other == null)
				return false;

			return Id == other.Id && FormatCode == other.FormatCode;
		}

		internal XElement ToXml(XElement xparent, SerializationContext context)
		{
			// The element and attribute names come from the string resources rather than literals.
			return ToXmlNamed(xparent, XmlNamespaces.Main + StringResources.Lookup(18449), context);
		}
		internal XElement ToXmlNamed(XElement xparent, XName xname, SerializationContext context)
		{
			XElement xformat = new XElement(xname,
				new XAttribute(StringResources.Lookup(18440), Id),
				new XAttribute(StringResources.Lookup(18433), FormatCode));
			xparent.Add(xformat);
			return xformat;
		}

		/// <summary>
		/// Gets or sets the identifier of the format.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets the format code.
		/// </summary>
		public string FormatCode { get; set; }
	}

	/// <summary>
	/// Describes the page margins setup during printing.
	/// </summary>
	public class PageMargins
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PageMargins"/> class.
		/// </summary>
		public PageMargins()
		{ }

		internal XElement ToXml(XElement xparent, SerializationContext context)
		{
			return ToXmlNamed(xparent, XmlNamespaces.Main + "pageMargins", context);
		}
		internal XElement ToXmlNamed(XElement xparent, XName xname, SerializationContext context)
		{
			// All six margins are always written, including zeros, because they are not nullable.
			XElement xmargins = new XElement(xname);
			xmargins.Add(new XAttribute("left", Left));
			xmargins.Add(new XAttribute("right", Right));
			xmargins.Add(new XAttribute("top", Top));
			xmargins.Add(new XAttribute("bottom", Bottom));
			xmargins.Add(new XAttribute("header", Header));
			xmargins.Add(new XAttribute("footer", Footer));

			xparent.Add(xmargins);
			return xmargins;
		}

		/// <summary>
		/// Specifies the left page margin.
		/// </summary>
		public double Left { get; set; }

		/// <summary>
		/// Specifies the right page margin.
		/// </summary>
		public double Right { get; set; }

		/// <summary>
		/// Specifies the top page margin.
		/// </summary>
		public double Top { get; set; }

		/// <summary>
		/// Specifies the bottom page margin.
		/// </summary>
		public double Bottom { get; set; }

		/// <summary>
		/// Specifies the page header margin.
		/// </summary>
		public double Header { get; set; }

		/// <summary>
		/// Specifies the page footer margin.
		/// </summary>
		public double Footer { get; set; }
	}

	/// <summary>
	/// Describes the conditions present in worksheet print setup.
	/// </summary>
	public class PageSetupSettings
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PageSetupSettings"/> class.
		/// </summary>
		public PageSetupSettings()
		{ }

		internal XElement ToXml(XElement xparent, SerializationContext context)
		{
			return ToXmlNamed(xparent, XmlNamespaces.Main + "pageSetup", context);
		}
		internal XElement ToXmlNamed(XElement xparent, XName xname, SerializationContext context)
		{
			XElement xpage = new XElement(xname);
			if( PaperSize != null )
				xpage.Add(new XAttribute("paperSize", (int)PaperSize));
			if( Orientation != null )
				xpage.Add(new XAttribute("orientation", ExcelHelpers.GetFieldAttributeName(typeof(PageOrientation), Orientation.Value)));
			xparent.Add(xpage);
			return xpage;
		}

		/// <summary>
		/// Gets or sets the print orientation of the worksheet.
		/// </summary>
		public PageOrientation? Orientation { get; set; }

		/// <summary>
		/// Gets or sets the paper size of the worksheet.
		/// </summary>
		public PaperSize? PaperSize { get; set; }
	}
}
