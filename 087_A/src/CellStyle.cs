/*
 * Builds one style XML element from up to six optional parts (font, number format, fill,
 * alignment, border, protection), appends it to a parent element and returns it; WriteStyle uses a
 * fixed element name while WriteStyleNamed takes the caller's.
 */
using System.Text;
using System.Xml.Linq;

using IxvoTran.Excel.Wpf;

internal class CellStyle
{
	private Font font;
	private NumberFormat numberFormat;
	private Fill fill;
	private Alignment alignment;
	private Border border;
	private ProtectionProperties protectionProperties;

	internal XElement WriteStyle(XElement a, WriteContext b )
	{
		return WriteStyleNamed(a, XmlNamespaces.Main + Strings.GetString(23020), b);
	}

	internal XElement WriteStyleNamed(XElement a, XName b, WriteContext y )
	{
		// Each part in turn receives this element and the shared write context, so their output
		// follows a fixed order from font to protection.
		XElement element = new XElement(b);

		// Null parts are skipped, so a style with no parts still yields an empty element.
		if (Font != null)
			Font.er(element, y);

		if (NumberFormat != null)
			NumberFormat.gx(element, y);
		
		if (Fill != null)
			Fill.ea(element, y);
		
		if (Alignment != null)
			Alignment.bg(element, y);
		
		if (Border != null)
			Border.bs(element, y);
		
		if (ProtectionProperties != null)
			ProtectionProperties.AppendXml(element, y);
		
		a.Add(element);
		return element;
	}

	public Font Font
	{
		get
		{
			return font;
		}
		set
		{
			font = value;
		}
	}
	public NumberFormat NumberFormat
	{
		get
		{
			return numberFormat;
		}
		set
		{
			numberFormat = value;
		}
	}
	public Fill Fill
	{
		get
		{
			return fill;
		}
		set
		{
			fill = value;
		}
	}
	public Alignment Alignment
	{
		get
		{
			return alignment;
		}
		set
		{
			alignment = value;
		}
	}
	public Border Border
	{
		get
		{
			return border;
		}
		set
		{
			border = value;
		}
	}
	public ProtectionProperties ProtectionProperties
	{
		get
		{
			return protectionProperties;
		}
		set
		{
			protectionProperties = value;
		}
	}

}
