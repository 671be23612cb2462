/*
 * Collects number formats, fonts, fills, borders and cell styles, and writes them as a spreadsheet
 * styles part. AddStyle and RemoveStyle keep a list of styles and a dictionary that maps each
 * style to its list position. BuildXml gives every distinct font, fill and border a position, with
 * the defaults first, then writes the element lists and one cellXfs entry per style that points
 * into them by position. Position 0 of cellXfs is DefaultStyle, so a style's cell index is its
 * list position plus one, which is what AddStyle returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.IO.Compression;
using IxvoTran.Excel.Wpf;

class StyleSheet
{
	public StyleSheet()
	{
		NumberFormats = new List<NumberFormat>();
		Fonts = new List<Font>();
		Fills = new List<Fill>();
		Borders = new List<Border>();
		DefaultFont = new Font() { FontName = "Calibri", FontSize = 10 };
		DefaultFill = new Fill() { PatternFill = new Pattern() { PatternType = PatternType.None } };
		DefaultFill2 = new Fill() { PatternFill = new Pattern() { PatternType = PatternType.Gray125 } };
		DefaultBorder = new Border();
		DefaultStyle = new Style();
		styles = new Dictionary<Style, int>();
		styleList = new List<Style>();
	}

	internal void Save(Stream stream, WriteContext sc)
	{
		XDocument doc = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"));
		BuildXml(doc, sc);
		DocumentSaver.Save(doc, stream);
	}

	internal void BuildXml(XDocument doc, WriteContext sc)
	{
		XElement root = new XElement(XmlNamespaces.Main + "styleSheet");
		// A fresh palette is made for each build; the Save calls below get it through sc, and the
		// colors element is written only if the palette is non-empty afterwards.
		sc.IndexedColors = new ColorPalette();

		Dictionary<NumberFormat, int> numFormats = new Dictionary<NumberFormat, int>();
		// Each distinct number format is kept once, in the order written; cells refer to a format
		// by its own Id, so id 0 stays General for a style without a format.
		foreach (NumberFormat nfmt in NumberFormats)
		{
			if (!numFormats.ContainsKey(nfmt))
				numFormats.Add(nfmt, numFormats.Count);
		}

		Dictionary<Font, int> fonts = new Dictionary<Font, int>();
		// The defaults take the fixed first positions (font 0, fills 0 and 1, border 0), which the
		// null branches below rely on; each default must be non-null, since a Dictionary rejects a
		// null key.
		fonts.Add(DefaultFont, 0);
		foreach (Font font in Fonts)
			if (!fonts.ContainsKey(font))
				fonts.Add(font, fonts.Count);

		Dictionary<Fill, int> fills = new Dictionary<Fill, int>();
		fills.Add(DefaultFill, 0);
		fills.Add(DefaultFill2, 1);
		foreach (Fill fill in Fills)
			if (!fills.ContainsKey(fill))
				fills.Add(fill, fills.Count);

		Dictionary<Border, int> borders = new Dictionary<Border, int>();
		borders.Add(DefaultBorder, 0);
		foreach (Border border in Borders)
			if (!borders.ContainsKey(border))
				borders.Add(border, borders.Count);

		// Components reached only through a style are added after the explicit lists, so a font
		// used by both keeps its earlier position; two entries count as one when they are equal as
		// dictionary keys.
		foreach (Style style in styleList)
		{
			if (style.NumberFormat != null && !numFormats.ContainsKey(style.NumberFormat))
				numFormats.Add(style.NumberFormat, numFormats.Count);
			if (style.Font != null && !fonts.ContainsKey(style.Font))
				fonts.Add(style.Font, fonts.Count);
			if (style.Fill != null && !fills.ContainsKey(style.Fill))
				fills.Add(style.Fill, fills.Count);
			if (style.Border != null && !borders.ContainsKey(style.Border))
				borders.Add(style.Border, borders.Count);
		}

		if (numFormats.Count > 0)
		{
			XElement numFmts = new XElement(XmlNamespaces.Main + "numFmts",
				new XAttribute("count", numFormats.Count));
			foreach (NumberFormat nfmt in numFormats.Keys)
				nfmt.Save(numFmts, sc);
			root.Add(numFmts);
		}

		if (fonts.Count > 0)
		{
			XElement xfonts = new XElement(XmlNamespaces.Main + "fonts",
				new XAttribute("count", fonts.Count));
			foreach (Font xfont in fonts.Keys)
				xfont.Save(xfonts, sc);
			root.Add(xfonts);
		}

		if (fills.Count > 0)
		{
			XElement xfills = new XElement(XmlNamespaces.Main + "fills",
				new XAttribute("count", fills.Count));
			foreach (Fill fill in fills.Keys)
				fill.Save(xfills, sc);
			root.Add(xfills);
		}

		if (borders.Count > 0)
		{
			XElement xborders = new XElement(XmlNamespaces.Main + "borders",
				new XAttribute("count", borders.Count));
			foreach (Border border in borders.Keys)
				border.Save(xborders, sc);
			root.Add(xborders);
		}

		XElement cellStyleXfs = new XElement(XmlNamespaces.Main + "cellStyleXfs",
			new XAttribute("count", 1));
		// The single cellStyleXfs entry uses every default, and each cellXfs entry below points to
		// it with FormatId 0.
		CellFormat defaultStyle = new CellFormat();
		defaultStyle.NumberFormatId = 0;
		defaultStyle.FontId = 0;
		defaultStyle.FillId = 0;
		defaultStyle.BorderId = 0;
		defaultStyle.Save(cellStyleXfs, sc);
		root.Add(cellStyleXfs);

		List<Style> allStyles = new List<Style>();
		// DefaultStyle goes first, so cellXfs position 1 holds styleList[0], matching the id + 1
		// returned by AddStyle.
		allStyles.Add(DefaultStyle);
		foreach (Style style in styleList)
			allStyles.Add(style);

		if (allStyles.Count > 0)
		{
			XElement xstyles = new XElement(XmlNamespaces.Main + "cellXfs",
				new XAttribute("count", allStyles.Count));
			foreach (Style s in allStyles)
			{
				CellFormat part = new CellFormat();

				if (s.Alignment != null)
				{
					part.ApplyAlignment = true;
					part.Alignment = s.Alignment;
				}

				if (s.Protection != null)
				{
					part.ApplyProtection = true;
					part.ProtectionProperties = s.Protection;
				}

				if (s.NumberFormat != null)
				{
					part.ApplyNumberFormat = true;
					part.NumberFormatId = s.NumberFormat.Id;
				}
				else
				{
					part.NumberFormatId = 0;
				}

				if (s.Font != null)
				{
					part.ApplyFont = true;
					// The lookup finds the font, because the loop above added every non-null style
					// font.
					part.FontId = fonts[s.Font];
				}
				else
				{
					part.FontId = 0;
				}

				if (s.Fill != null)
				{
					part.ApplyFill = true;
					part.FillId = fills[s.Fill];
				}
				else
				{
					part.FillId = 0;
				}

				if (s.Border != null)
				{
					part.ApplyBorder = true;
					part.BorderId = borders[s.Border];
				}
				else
				{
					part.BorderId = 0;
				}

				part.FormatId = 0;

				part.Save(xstyles, sc);
			}

			root.Add(xstyles);
		}

		if (sc.IndexedColors.Count > 0)
		{
			XElement xcolors = new XElement(XmlNamespaces.Main + "colors");
			sc.IndexedColors.WriteColors(xcolors, sc);
			root.Add(xcolors);
		}

		doc.Add(root);
	}

	public bool ContainsStyle(Style style)
	{
		return styles.ContainsKey(style);
	}

	public int AddStyle(Style style)
	{
		// Returns the style's cellXfs index: on an empty list a new style is placed at 0 and 1 is
		// returned, and adding an equal style again returns the same index without a second entry.
		int id = -1;
		if (styles.TryGetValue(style, out id))
			return id + 1;

		id = styleList.Count;				// implicit default style
		styleList.Insert(id, style);
		styles.Add(style, id);
		return id + 1;
	}

	public bool RemoveStyle(Style style)
	{
		int id = -1;
		if (!styles.TryGetValue(style, out id))
			return false;

		styles.Remove(style);
		styleList.RemoveAt(id);
		// Later styles move down one place and their stored ids are renumbered, so indexes
		// returned earlier for them drop by one; removing the first of three styles turns index 3
		// into 2.
		for (int i = id; i < styleList.Count; i++)
			styles[styleList[i]] = i;

		return true;
	}

	public List<NumberFormat> NumberFormats { get; private set; }

	public List<Font> Fonts { get; private set; }

	public List<Fill> Fills { get; private set; }

	public List<Border> Borders { get; private set; }

	public Font DefaultFont { get; set; }

	public Fill DefaultFill { get; set; }

	public Fill DefaultFill2 { get; set; }

	public Border DefaultBorder { get; set; }

	public Style DefaultStyle { get; set; }

	Dictionary<Style, int> styles;

	// Does not include default style
	List<Style> styleList;
}
