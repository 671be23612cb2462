/*
 * Holds registered cell styles and writes them, together with number formats, fonts, fills and
 * borders, as a stylesheet XML document. Register and Remove keep a list and an index dictionary
 * in step, and Register returns 1-based positions because the default style is written first, at
 * position 0. Save gives each component an id in order of first appearance, default entries first,
 * then writes each style as a record that points at those ids. The context's indexed color table
 * is reset at the start of Save and filled while components are written, and it is emitted last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;
using System.IO;
using IxvoTran.Excel.Wpf;

namespace A
{
	class StyleTable
	{
		/// <summary>
		/// Maps each registered style to its position in styles; key lookup depends on Style's
		/// equality.
		/// </summary>
		Dictionary<Style, int> styleIndices = new Dictionary<Style, int>();

		List<Style> styles = new List<Style>();

		/// <summary>
		/// The two default fills become fill ids 0 and 1 in Save, and the default font and border
		/// become id 0.
		/// </summary>
		public StyleTable()
		{
			DefaultFont = new Font();
			DefaultFont.FontName = KHY.I(5196);
			DefaultFont.FontSize = 10;

			DefaultFill = new Fill();
			DefaultFill.PatternFill = new Pattern() { PatternType = PatternType.None };

			DefaultFill2 = new Fill();
			DefaultFill2.PatternFill = new Pattern() { PatternType = PatternType.Gray125 };

			DefaultBorder = new Border();
			DefaultStyle = new Style();

			NumberFormats = new List<NumberFormat>();
			Fonts = new List<Font>();
			Fills = new List<Fill>();
			Borders = new List<Border>();
		}

		/// <summary>
		/// Builds a new document with an XML declaration, fills it through the overload below, then
		/// hands it to OVY.P to write to the stream.
		/// </summary>
		internal void Save(Stream stream, VHY context)
		{
			// Create the document
			XDocument	document = new XDocument(
				new XDeclaration(KHY.I(2123), KHY.I(2130), KHY.I(2141)));

			// Fill the document
			Save(document, context);

			OVY.P(document, stream);
		}

		internal void Save(XDocument document, VHY context)
		{
            XElement	root = new XElement(Namespaces.Main + KHY.I(5059));

			// The color table must be reset before any component is written, because the writers
			// receive the context and may add colors to it.
			context.IndexedColors = new RVY();

			// Ids follow first appearance and duplicates keep their first id, so a list [A, B, A]
			// gives A = 0 and B = 1.
			Dictionary<NumberFormat, int> numberFormatIds = new Dictionary<NumberFormat, int>();
			foreach (NumberFormat numberFormat in this.NumberFormats)
			{
				if (!numberFormatIds.ContainsKey(numberFormat))
					numberFormatIds.Add(numberFormat, numberFormatIds.Count);
			}

			Dictionary<Font, int> fontIds = new Dictionary<Font, int>();
			// The default font takes id 0, the id used by styles that have no font.
			fontIds.Add(this.DefaultFont, 0);
			foreach (Font font in this.Fonts)
			{
				if (!fontIds.ContainsKey(font))
					fontIds.Add(font, fontIds.Count);
			}

			Dictionary<Fill, int> fillIds = new Dictionary<Fill, int>();
			// The two default fills take ids 0 and 1, so user fills start at id 2.
			fillIds.Add(this.DefaultFill, 0);
			fillIds.Add(this.DefaultFill2, 1);
			foreach (Fill fill in this.Fills)
			{
				if (!fillIds.ContainsKey(fill))
					fillIds.Add(fill, fillIds.Count);
			}
			
			Dictionary<Border, int> borderIds = new Dictionary<Border, int>();
			borderIds.Add(this.DefaultBorder, 0);
			foreach (Border border in this.Borders)
			{
				if (!borderIds.ContainsKey(border))
					borderIds.Add(border, borderIds.Count);
			}

			// Components found only on registered styles are added after those in the public
			// lists, so they receive higher ids.
			foreach (Style style in this.styles)
			{
				if (style.NumberFormat!=null)
				{
					if (!numberFormatIds.ContainsKey(style.NumberFormat))
						numberFormatIds.Add(style.NumberFormat, numberFormatIds.Count);
				}

				if (style.Font != null)
				{
					if (!fontIds.ContainsKey(style.Font))
						fontIds.Add(style.Font, fontIds.Count);
				}

				if(style.Fill!=null)
				{
					if (!fillIds.ContainsKey(style.Fill))
						fillIds.Add(style.Fill, fillIds.Count);
				}

				if (style.Border!=null)
				{
					if (!borderIds.ContainsKey(style.Border))
						borderIds.Add(style.Border, borderIds.Count);
				}
			}

            // Create number formats
			if (numberFormatIds.Count > 0)
			{
                // Each element's position in the written list is what the ids refer to, so the
                // elements must be written in id order; the count attribute equals the number of
                // distinct entries.
                XElement	numberFormatsElement = new XElement(
                    Namespaces.Main + KHY.I(5080),
                    new XAttribute(KHY.I(5095), numberFormatIds.Count));
					foreach (NumberFormat numberFormat in numberFormatIds.Keys)
					{
						numberFormat.V(numberFormatsElement, context);
                    }

				root.Add(numberFormatsElement);
			}

			// Create fonts
			if (fontIds.Count > 0)
			{
                XElement	fontsElement = new XElement(
                    Namespaces.Main + KHY.I(5106),
                    new XAttribute(KHY.I(5095), fontIds.Count));
					foreach (Font font in fontIds.Keys)
					{
						font.BY(fontsElement, context);
                    }

				root.Add(fontsElement);
			}

			// Create fills
			if (fillIds.Count > 0)
			{
                XElement	fillsElement = new XElement(
                    Namespaces.Main + KHY.I(5117),
                    new XAttribute(KHY.I(5095), fillIds.Count));
					foreach (Fill fill in fillIds.Keys)
					{
						fill.V(fillsElement, context);
                    }

				root.Add(fillsElement);
			}

			// Create borders
			if (borderIds.Count > 0)
			{
                XElement	bordersElement = new XElement(
                    Namespaces.Main + KHY.I(5128),
                    new XAttribute(KHY.I(5095), borderIds.Count));
					foreach (Border border in borderIds.Keys)
					{
						border.QY(bordersElement, context);
                    }

				root.Add(bordersElement);
			}

			// Create style basis
            XElement	styleBasisElement = new XElement(
                Namespaces.Main + KHY.I(5143), 
                new XAttribute(KHY.I(5095), 1));

                // A single base format with all ids at zero; every style record points at it
                // through FormatId 0.
                SVY	basisFormat = new SVY();
				basisFormat.NumberFormatId = 0;
				basisFormat.FontId = 0;
				basisFormat.FillId = 0;
				basisFormat.BorderId = 0;
				SVY	baseFormat = basisFormat;

				baseFormat.BY(styleBasisElement, context);

			root.Add(styleBasisElement);

			// Create styles
			List<Style>	allStyles = new List<Style>();
			// The default style takes position 0, so the style at list index i is written at
			// position i + 1, matching the value Register returns.
			allStyles.Add(this.DefaultStyle);
			foreach (Style style in this.styles)
			{
				allStyles.Add(style);
			}

                if (allStyles.Count > 0)
                {
                    XElement stylesElement = new XElement(
                        Namespaces.Main + KHY.I(5168),
                        new XAttribute(KHY.I(5095), allStyles.Count));

                    foreach (Style style in allStyles)
                    {
                        // A present component sets its Apply flag and its id; an absent one leaves
                        // id 0, the default entry. The lookups cannot miss, because the loop above
                        // added every non-null component.
                        SVY format = new SVY();

                        if (style.Alignment != null)
                        {
                            format.ApplyAlignment = true;
                            format.Alignment = style.Alignment;
                        }

                        if (style.Protection != null)
                        {
                            format.ApplyProtection = true;
                            format.ProtectionProperties = style.Protection;
                        }

                        if (style.NumberFormat != null)
                        {
                            format.ApplyNumberFormat = true;
                            format.NumberFormatId = numberFormatIds[style.NumberFormat];
                        }
                        else
                            format.NumberFormatId = 0;

                        if (style.Font != null)
                        {
                            format.ApplyFont = true;
                            format.FontId = fontIds[style.Font];
                        }
                        else
                            format.FontId = 0;

                        if (style.Fill != null)
                        {
                            format.ApplyFill = true;
                            format.FillId = fillIds[style.Fill];
                        }
                        else
                            format.FillId = 0;

                        if (style.Border != null)
                        {
                            format.ApplyBorder = true;
                            format.BorderId = borderIds[style.Border];
                        }
                        else
                            format.BorderId = 0;

                        format.FormatId = 0;

                        format.BY(stylesElement, context);
                    }

                    root.Add(stylesElement);
                }

			// Create colors
			if (context.IndexedColors.Count > 0)
			{
                XElement colorsElement = new XElement(Namespaces.Main + KHY.I(5183));
                context.IndexedColors.V(colorsElement, context);
                root.Add(colorsElement);
			}

			document.Add(root);
		}

		public bool Contains(Style style)
		{
			return this.styleIndices.ContainsKey(style);
		}

		/// <summary>
		/// Returns the style's 1-based position; registering the same style again returns the same
		/// value, so a first style gives 1 and a second gives 2.
		/// </summary>
		public int Register(Style style)
		{
			int	index = -1;
			if (this.styleIndices.TryGetValue(style, out index))
			{
				return index + 1;
			}
			else
			{
				index = this.styles.Count;
				// Inserting at Count appends, so the list index stays equal to the stored value.
				this.styles.Insert(index, style);
                this.styleIndices.Add(style, index);
				return index + 1;
			}
		}

		/// <summary>
		/// Removes the style and renumbers the later ones. For [A, B, C], removing B moves C from
		/// index 2 to 1, so Register(C) then returns 2 instead of 3.
		/// </summary>
		public bool Remove(Style style)
		{
			int	index = -1;
			if (!this.styleIndices.TryGetValue(style, out index))
			{
				return false;
			}
			else
			{
				this.styleIndices.Remove(style);
				this.styles.RemoveAt(index);
				for (int i = index; i < this.styles.Count; i++)
					this.styleIndices[this.styles[i]] = i;
				return true;
			}
		}

		/// <summary>
		/// Entries in these lists receive ids ahead of components that appear only on registered
		/// styles.
		/// </summary>
		public List<NumberFormat> NumberFormats { get; private set; }


		public List<Font> Fonts { get; private set; }


		public List<Fill> Fills { get; private set; }


		public List<Border> Borders { get; private set; }


		public Font DefaultFont { get; set; }

		public Fill DefaultFill { get; set; }

		public Fill DefaultFill2 { get; set; }

		public Border DefaultBorder { get; set; }

		public Style DefaultStyle { get; set; }
	}
}
