/*
 * Converts System.Drawing fonts to and from the dictionaries that JavaScriptSerializer reads and
 * writes, using the keys family, size, bold, italic and underline. In both directions the size
 * goes through ConverterUtils with the MeasureUnit given to the constructor, so each instance
 * works in one unit. Deserialize rebuilds the style flags and always creates the font in points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WebForms;

namespace App.DiagramWeb
{
	/// <summary>
	/// Converts Font instances to and from JSON.
	/// </summary>
	internal class FontConverter : JavaScriptConverter
	{
		/// <summary>
		/// Initializes a new instance of the FontConverter class.
		/// </summary>
		/// <param name="unit">The current MeasureUnit.</param>
		public FontConverter(MeasureUnit unit)
		{
			this.unit = unit;
		}

		/// <inheritdoc />
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>{typeof(Font),
							typeof(IDictionary<string, object>)};
			}
		}

		/// <inheritdoc />
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// The style starts with no flags. Each of bold, italic and underline may be missing,
			// which leaves that flag off; if present, it must hold a boolean or the cast throws.
			// For example, bold true with italic true gives Bold | Italic.
			FontStyle style = FontStyle.Regular;

			if (dictionary.ContainsKey("bold"))
			{
				if ((bool)dictionary["bold"])
					style |= FontStyle.Bold;
			}

			if (dictionary.ContainsKey("italic"))
			{
				if ((bool)dictionary["italic"])
					style |= FontStyle.Italic;
			}

			if (dictionary.ContainsKey("underline"))
			{
				if ((bool)dictionary["underline"])
					style |= FontStyle.Underline;
			}

			// The family key must exist because it is read through the indexer; only a null value
			// falls back to Arial.
			return new Font(
				dictionary["family"] != null ? dictionary["family"].ToString() : "Arial",
				ConverterUtils.SingleFromUnit(dictionary["size"], unit),
				style,
				GraphicsUnit.Point);
		}

		/// <inheritdoc />
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			var result = new Dictionary<string, object>();
			Font font = (Font)obj;
			result.Add("family", font.FontFamily.Name);
			result.Add("size", ConverterUtils.FloatUnitFromFloat(font, unit));
			result.Add("bold", font.Bold);
			result.Add("italic", font.Italic);
			result.Add("underline", font.Underline);

			return result;
		}

		/// <summary>
		/// Set once in the constructor and used by both Deserialize and Serialize for the size
		/// conversion.
		/// </summary>
		private MeasureUnit unit;
	}
}
