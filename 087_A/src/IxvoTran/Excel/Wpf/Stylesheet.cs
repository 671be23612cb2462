using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.IO;
using IxvoTran.Excel.Wpf;


/// <summary>
/// Describes one cell format record. Each optional value is written as an attribute only when it
/// has been set, so unset values are left out of the output.
/// </summary>
internal class CellFormat
{
	internal XElement Save(XElement xparent, WriteContext context)
	{
		return ToXmlNamed(xparent, XmlNamespaces.Main + "xf", context);
	}
	internal XElement ToXmlNamed(XElement xparent, XName xname, WriteContext context)
	{
		// Alignment and protection are added as children before any attributes. Each writer adds
		// to the element it receives.
		XElement xstyle = new XElement(xname);
		if( Alignment != null )
			Alignment.WriteXml(xstyle, context);
		if( ProtectionProperties != null )
			ProtectionProperties.AppendXml(xstyle, context);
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

namespace IxvoTran.Excel.Wpf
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

		internal XElement ToXml(XElement xparent, WriteContext context)
		{
			return ToXmlNamed(xparent, XmlNamespaces.Main + "gradientFill", context);
		}
		internal XElement ToXmlNamed(XElement xparent, XName xname, WriteContext context)
		{
			XElement xgrad = new XElement(xname);
			if( GradientType != null )
				xgrad.Add(new XAttribute("type", EnumConverter.GetElementName(typeof(GradientType), GradientType)));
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

		internal XElement ToXml(XElement xparent, WriteContext context)
		{
			return ToXmlNamed(xparent, XmlNamespaces.Main + "stop", context);
		}
		internal XElement ToXmlNamed(XElement xparent, XName xname, WriteContext context)
		{
			XElement xstop = new XElement(xname);
			xstop.Add(new XAttribute("position", Position));

			// The position attribute is already on the new element when this throws. The element
			// is not yet attached, so the parent is left unchanged. Earlier stops of the same
			// gradient are already on the gradient element, but that element is also not yet
			// attached.
			if( Color == null )
				throw new Exception("gradient stop color is undefined");

			Color.ToXml(xstop, context);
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

namespace IxvoTran.Excel.Wpf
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

		internal XElement Save(XElement xparent, WriteContext context)
		{
			// The element and attribute names come from the string resources rather than literals.
			return ToXmlNamed(xparent, XmlNamespaces.Main + StringResources.Lookup(18449), context);
		}
		internal XElement ToXmlNamed(XElement xparent, XName xname, WriteContext context)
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

		internal XElement ToXml(XElement xparent, WriteContext context)
		{
			return ToXmlNamed(xparent, XmlNamespaces.Main + "pageMargins", context);
		}
		internal XElement ToXmlNamed(XElement xparent, XName xname, WriteContext context)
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

		internal XElement ToXml(XElement xparent, WriteContext context)
		{
			return ToXmlNamed(xparent, XmlNamespaces.Main + "pageSetup", context);
		}
		internal XElement ToXmlNamed(XElement xparent, XName xname, WriteContext context)
		{
			XElement xpage = new XElement(xname);
			if( PaperSize != null )
				xpage.Add(new XAttribute("paperSize", (int)PaperSize));
			if( Orientation != null )
				xpage.Add(new XAttribute("orientation", EnumConverter.GetElementName(typeof(PageOrientation), Orientation.Value)));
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
