using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Linq;
using IxvoTran.Excel;

/// <summary>
/// Represents a stylesheet as a whole.
/// </summary>
internal class StyleSheet
{
	/// <summary>
	/// Initializes a new instance of the <see cref="StyleSheet"/> class.
	/// </summary>
	public StyleSheet()
	{
		DefaultFont = new Font()
		{
			FontName = "Calibri",
			FontSize = 10,
		};
		DefaultFill = new Fill()
		{
			PatternFill = new Pattern()
			{
				PatternType = PatternType.None,
			}
		};
		DefaultFill2 = new Fill()
		{
			PatternFill = new Pattern()
			{
				PatternType = PatternType.Gray125,
			}
		};
		DefaultBorder = new Border();
		DefaultStyle = new Style();

		NumberFormats = new List<NumberFormat>();
		Fonts = new List<Font>();
		Fills = new List<Fill>();
		Borders = new List<Border>();
		stylesIndices = new Dictionary<Style, int>();
		styles = new List<Style>();
	}

	/// <summary>
	/// Saves the <see cref="StyleSheet"/> to a xl\styles.xml part in an OpenXml package.
	/// </summary>
	/// <param name="stream">The destination <see cref="Stream"/>.</param>
	/// <param name="context">Data structures containing supplementary properties for saving the excel objects.</param>
	/// <remarks>
	/// <para>
	/// The <see cref="StyleSheet"/> class provides default values for cells styling and must be saved manually.
	/// </para>
	/// </remarks>
	internal void Save(Stream stream, SerializationContext context)
	{
		XDocument xdoc = new XDocument(
						new XDeclaration("1.0", "UTF-8", "yes"));
		WriteContent(xdoc, context);
		DocumentSaver.Save(xdoc, stream);
	}

	/// <summary>
	/// Saves the cell style formatting to the xl\styles.xml part of an OpenXml package.
	/// </summary>
	/// <param name="xdoc">A part containing the styles.</param>
	/// <param name="context">Data structures containing supplementary properties for saving the excel objects.</param>
	/// <remarks>
	/// <para>
	/// The method must be called after the <paramref name="context"/> is filled with all worksheets
	/// in the responding workbook.
	/// </para>
	/// </remarks>
	internal void WriteContent(XDocument xdoc, SerializationContext context)
	{
		XNamespace ns = XmlNamespaces.Main;

		XElement xstylesheet = new XElement(ns + "styleSheet");
		context.IndexedColors = new ColorTable();

		#region DictionaryInitialization

		// Number formats are kept once each in first-seen order; cells refer to a format by its own
		// Id, so id 0, which unstyled cells and the cell style format below use, stays General.
		var nfIndices = new Dictionary<NumberFormat, int>();

		foreach (var nf in NumberFormats) 
		{
			if (nfIndices.ContainsKey(nf))
				continue;

			nfIndices.Add(nf, nfIndices.Count);
		}

		var fIndices = new Dictionary<Font, int>();
		// Fonts, fills and borders reserve their defaults at the front, so id 0 always means the
		// default and stays valid for styles with no font, fill or border. Duplicates are skipped,
		// so each distinct value gets one id and the dictionary count is the next free id.
		fIndices.Add(DefaultFont, 0);

		foreach (var f in Fonts)
		{
			if (fIndices.ContainsKey(f))
				continue;

			fIndices.Add(f, fIndices.Count);
		}

		var fiIndices = new Dictionary<Fill, int>();
		// Fill ids 0 and 1 are both reserved: the patternless fill and the gray125 fill. The first
		// user fill therefore gets id 2.
		fiIndices.Add(DefaultFill, 0);
		fiIndices.Add(DefaultFill2, 1);

		foreach (var fi in Fills)
		{
			if (fiIndices.ContainsKey(fi))
				continue;

			fiIndices.Add(fi, fiIndices.Count);
		}

		var bIndices = new Dictionary<Border, int>();
		bIndices.Add(DefaultBorder, 0);

		foreach (var b in Borders) 
		{
			if (bIndices.ContainsKey(b))
				continue;

			bIndices.Add(b, bIndices.Count);
		}

		// Styles can bring values that were never added to the lists, so they are indexed here as
		// well. This must happen before anything is written, because the counts and ids are used
		// further down.
		foreach (var s in styles)
		{
			if (s.NumberFormat != null && !nfIndices.ContainsKey(s.NumberFormat))
				nfIndices.Add(s.NumberFormat, nfIndices.Count);

			if (s.Font != null && !fIndices.ContainsKey(s.Font))
				fIndices.Add(s.Font, fIndices.Count);

			if (s.Fill != null && !fiIndices.ContainsKey(s.Fill))
				fiIndices.Add(s.Fill, fiIndices.Count);

			if (s.Border != null && !bIndices.ContainsKey(s.Border))
				bIndices.Add(s.Border, bIndices.Count);
		}
		#endregion

		// Save the formats.
		if (nfIndices.Count > 0) 
		{
			XElement xnumFmts = new XElement(ns + "numFmts",
				new XAttribute("count", nfIndices.Count));

			// Elements come out in dictionary key order, which is the order the ids were assigned,
			// so a value's position in the written list matches its id. This depends on nothing
			// ever being removed from these dictionaries.
			foreach (var nf in nfIndices.Keys)
			{
				nf.ToXml(xnumFmts, context);
			}

			xstylesheet.Add(xnumFmts);
		}

		// Save the fonts.
		if (fIndices.Count > 0)
		{
			XElement xfonts = new XElement(ns + "fonts",
				new XAttribute("count", fIndices.Count));

			foreach (var f in fIndices.Keys)
			{
				f.WriteFont(xfonts, context);
			}

			xstylesheet.Add(xfonts);
		}

		// Save the fills.
		if (fiIndices.Count > 0)
		{
			XElement xfills = new XElement(ns + "fills",
				new XAttribute("count", fiIndices.Count));

			foreach (var fi in fiIndices.Keys)
			{
				fi.WriteFill(xfills, context);
			}

			xstylesheet.Add(xfills);
		}

		// Save the borders.
		if (bIndices.Count > 0)
		{
			XElement xborders = new XElement(ns + "borders",
				new XAttribute("count", bIndices.Count));

			foreach (var b in bIndices.Keys)
			{
				b.WriteXml(xborders, context);
			}

			xstylesheet.Add(xborders);
		}

		// Save the single default cell style format.
		XElement xcellStyleXfs = new XElement(ns + "cellStyleXfs",
			new XAttribute("count", 1));
		// A single master cell style format points at the defaults. Every cell format below refers
		// to it through FormatId 0.
		new CellFormat()
		{
			NumberFormatId = 0,
			FontId = 0,
			FillId = 0,
			BorderId = 0,
		}.ToXml(xcellStyleXfs, context);
		xstylesheet.Add(xcellStyleXfs);

		// Save the cellXfs. Every cell must have a cell format so a default style is generated.
		var cellStyles = new List<Style>();
		// The default style takes cellXfs position 0, and registered styles follow from 1. That is
		// why AddStyle returns its internal index plus one. For example, the first added style has
		// internal index 0 and is written at position 1.
		cellStyles.Add(DefaultStyle);
		foreach (var s in styles)
			cellStyles.Add(s);

		if (cellStyles.Count > 0)
		{
			XElement xcellXfs = new XElement(ns + "cellXfs",
				new XAttribute("count", cellStyles.Count));

			foreach (var s in cellStyles)
			{
				CellFormat f = new CellFormat();

				if (s.Alignment != null)
				{
					f.ApplyAlignment = true;
					f.Alignment = s.Alignment;
				}

				if (s.Protection != null)
				{
					f.ApplyProtection = true;
					f.ProtectionProperties = s.Protection;
				}

				if (s.NumberFormat != null)
				{
					f.ApplyNumberFormat = true;
					f.NumberFormatId = s.NumberFormat.Id;
				}
				else
				{
					f.NumberFormatId = 0;
				}

				if (s.Font != null)
				{
					f.ApplyFont = true;
					f.FontId = fIndices[s.Font];
				}
				else
				{
					f.FontId = 0;
				}

				if (s.Fill != null)
				{
					f.ApplyFill = true;
					f.FillId = fiIndices[s.Fill];
				}
				else
				{
					f.FillId = 0;
				}

				if (s.Border != null)
				{
					f.ApplyBorder = true;
					f.BorderId = bIndices[s.Border];
				}
				else
				{
					f.BorderId = 0;
				}

				f.FormatId = 0;
				f.ToXml(xcellXfs, context);
			}

			xstylesheet.Add(xcellXfs);
		}

		// Writing the formats above may fill the color table, so this check only runs after them.
		// The table was reset at the start of this method.
		if (context.IndexedColors.Count > 0)
		{
			var xindexedColors = new XElement(ns + "indexedColors");
			context.IndexedColors.ToXml(xindexedColors, context);
			xstylesheet.Add(xindexedColors);
		}

		xdoc.Add(xstylesheet);
	}

	#region Styles

	private List<NumberFormat> numberFormats;
	/// <summary>
	/// Gets or sets the number formats contained in the stylesheet (for cell (number) formatting).
	/// </summary>
	public List<NumberFormat> NumberFormats { get { return numberFormats; } private set { numberFormats = value; } }

	private List<Font> fonts;
	/// <summary>
	/// Gets or sets the fonts contained in the stylesheet (for cell contents formatting).
	/// </summary>
	public List<Font> Fonts { get { return fonts; } private set { fonts = value; } }

	private List<Fill> fills;
	/// <summary>
	/// Gets or sets the cell fills contained in the stylesheet (background / shading of the cell).
	/// </summary>
	public List<Fill> Fills { get { return fills; } private set { fills = value; } }

	private List<Border> borders;
	/// <summary>
	/// Gets or sets the borders contained in the stylesheet.
	/// </summary>
	public List<Border> Borders { get { return borders; } private set { borders = value; } }


	private Font defaultFont;
	/// <summary>
	/// Gets or sets the default <see cref="Font"/>.
	/// </summary>
	public Font DefaultFont { get { return defaultFont; } set { defaultFont = value; } }

	private Fill defaultFill;
	/// <summary>
	/// Gets or sets the default <see cref="Fill"/> (which is patternless)
	/// </summary>
	public Fill DefaultFill { get { return defaultFill; } set { defaultFill = value; } }

	private Fill defaultFill2;
	/// <summary>
	/// Gets or sets the default <see cref="Fill"/> (which is gray125).
	/// </summary>
	public Fill DefaultFill2 { get { return defaultFill2; } set { defaultFill2 = value; } }

	private Border defaultBorder;
	/// <summary>
	/// Gets or sets the default <see cref="Border"/>.
	/// </summary>
	public Border DefaultBorder { get { return defaultBorder; } set { defaultBorder = value; } }

	private Style defaultStyle;
	/// <summary>
	/// Gets or sets the default <see cref="Style"/>.
	/// </summary>
	public Style DefaultStyle { get { return defaultStyle; } set { defaultStyle = value; } }

	private Dictionary<Style, int> stylesIndices;
	private List<Style> styles;

	/// <summary>
	/// Determines whether the specified style is registered in the stylesheet.
	/// </summary>
	/// <param name="s">A style to look for.</param>
	/// <returns>Value indicating whether the style is registered.</returns>
	public bool ContainsStyle(Style s)
	{
		return stylesIndices.ContainsKey(s);
	}

	/// <summary>
	/// Registers the specified style in the stylesheet. If it already exists the method just returns it's ID.
	/// </summary>
	/// <param name="s">A style to register.</param>
	/// <returns>The registered style ID in the stylesheet.</returns>
	public int AddStyle(Style s)
	{
		int result = -1;
		// A style that is already registered returns its existing id, so adding the same style
		// twice never writes a duplicate format.
		if (stylesIndices.TryGetValue(s, out result)) 
		{
			return result + 1;
		}

		result = styles.Count;
		// Appending keeps a style's list position equal to its stored index, which WriteContent
		// relies on when it writes the styles in order.
		styles.Insert(result, s);
		stylesIndices.Add(s, result);
		
		// External users will start their indices from 1.
		return result + 1; 
	}

	/// <summary>
	/// Removes the specified style from the stylesheet.
	/// </summary>
	/// <param name="s">Style to be removed.</param>
	/// <returns>Value indicating whether the style was removed.</returns>
	/// <remarks>
	/// <para>
	/// An instance of <see cref="Style"/> differs from an instance of <see cref="CellFormat"/> in
	/// that the <see cref="Style"/> class defines all the properties that a worksheet cell can have
	/// while the <see cref="CellFormat"/> class defines which of these properties a worksheet cell has in particular.
	/// This means that e.g. when a cell uses a style that defines the font to be bold you
	/// <em>can't directly remove this formatting from the cell</em>, but instead the stylesheet must
	/// be modified in order to modify a cell's style.
	/// </para>
	/// </remarks>
	public bool RemoveStyle(Style s)
	{
		int index = -1;
		if (!stylesIndices.TryGetValue(s, out index)) 
		{
			return false;
		}

		stylesIndices.Remove(s);
		// Removing a style shifts the list down, so any cell id handed out earlier for a later
		// style now points one position lower.
		styles.RemoveAt(index);

		// Keep the indices of the following styles in line with their list positions.
		foreach (var key in new List<Style>(stylesIndices.Keys))
		{
			if (stylesIndices[key] > index)
				stylesIndices[key] = stylesIndices[key] - 1;
		}

		return true;
	}

	#endregion
}
