/*
 * Converts LinkLabel objects to and from the name/value dictionaries that JavaScriptSerializer
 * uses for JSON. Serialize writes each label property under a key from the nested
 * ReflectionStrings holder. Deserialize reads those same keys back into a fresh LinkLabel, so the
 * two methods must agree on both key names and value shapes. Plain values are cast or converted
 * directly, Font and Margin go through a second serializer round trip, the text brush travels as a
 * color string, and the fill brush is handed to SerializationUtils.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WebForms;
using System.Drawing;
using System.Globalization;

namespace App.DiagramWeb
{
	/// <summary>
	/// Holds no state; once registered with a JavaScriptSerializer, it is called for the types
	/// named in SupportedTypes.
	/// </summary>
	internal class LinkLabelConverter : System.Web.Script.Serialization.JavaScriptConverter
	{
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(LinkLabel), typeof(IDictionary<string, object>) });
			}
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Starts from a default LinkLabel and overwrites only the properties whose key is
			// present with a non-null value. A partial dictionary such as { "Text": "a" }
			// therefore yields a label with default settings and the text "a".
			LinkLabel label = new LinkLabel();

			if (dictionary.ContainsKey(ReflectionStrings.AutoArrange))
			{
				if (dictionary[ReflectionStrings.AutoArrange] != null)
				{
					// The (bool) cast unboxes, so the value must already be a boolean; a JSON
					// string such as "true" throws InvalidCastException.
					label.AutoArrange = (bool)dictionary[ReflectionStrings.AutoArrange];
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.EnableWrap))
			{
				if (dictionary[ReflectionStrings.EnableWrap] != null)
				{
					label.EnableWrap = (bool)dictionary[ReflectionStrings.EnableWrap];
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.Font))
			{
				if (dictionary[ReflectionStrings.Font] != null)
				{
					// Font arrives as a nested dictionary. Serializing it back to JSON and
					// deserializing it as Font lets the same serializer, with whatever converters
					// are registered on it, build the typed object.
					label.Font = serializer.Deserialize<Font>(serializer.Serialize(dictionary[ReflectionStrings.Font]));
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.HorizontalAlign))
			{
				if (dictionary[ReflectionStrings.HorizontalAlign] != null)
				{
					// Unboxing to StringAlignment works for a boxed StringAlignment or its
					// underlying int, which is how the serializer reads a JSON integer such as 1.
					label.HorizontalAlign = (StringAlignment)dictionary[ReflectionStrings.HorizontalAlign];
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.HorizontalOffset))
			{
				if (dictionary[ReflectionStrings.HorizontalOffset] != null)
				{
					// Convert.ToSingle accepts any boxed number (int, decimal, double) or a
					// numeric string, and the invariant culture makes "2.5" parse as 2.5 whatever
					// the server locale.
					label.HorizontalOffset = Convert.ToSingle(dictionary[ReflectionStrings.HorizontalOffset], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.Index))
			{
				if (dictionary[ReflectionStrings.Index] != null)
				{
					// Unlike the offsets, Index is unboxed directly, so only a value the
					// serializer read as int is accepted; a fractional or string value throws.
					label.Index = (int)dictionary[ReflectionStrings.Index];
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.Margin))
			{
				if (dictionary[ReflectionStrings.Margin] != null)
				{
					label.Margin = serializer.Deserialize<Thickness>(serializer.Serialize(dictionary[ReflectionStrings.Margin]));
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.MaxWidth))
			{
				if (dictionary[ReflectionStrings.MaxWidth] != null)
				{
					label.MaxWidth = Convert.ToSingle(dictionary[ReflectionStrings.MaxWidth], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.RelativeToFullName))
			{
				if (dictionary[ReflectionStrings.RelativeToFullName] != null)
				{
					label.RelativeTo = (RelativeToLink)dictionary[ReflectionStrings.RelativeToFullName];
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.Text))
			{
				if (dictionary[ReflectionStrings.Text] != null)
				{
                    label.Text = dictionary[ReflectionStrings.Text].ToString();
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.TextBrush))
			{
				if (dictionary[ReflectionStrings.TextBrush] != null)
				{
					// The text brush is rebuilt as a SolidBrush from the color string that
					// Serialize wrote, so only its color survives a round trip.
					label.TextBrush = new IxvoTran.Drawing.SolidBrush(ConverterUtils.StringToColor(dictionary[ReflectionStrings.TextBrush].ToString()));
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.VerticalAlign))
			{
				if (dictionary[ReflectionStrings.VerticalAlign] != null)
				{
					label.VerticalAlign = (StringAlignment)dictionary[ReflectionStrings.VerticalAlign];
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.VerticalOffset))
			{
				if (dictionary[ReflectionStrings.VerticalOffset] != null)
				{
					label.VerticalOffset = Convert.ToSingle(dictionary[ReflectionStrings.VerticalOffset], CultureInfo.InvariantCulture);
				}
			}
			if (dictionary.ContainsKey(ReflectionStrings.Brush))
			{
				if (dictionary[ReflectionStrings.Brush] != null)
				{
					// The raw value is passed with the serializer to
					// SerializationUtils.DeserializeBrush, rather than being reduced to a color as
					// TextBrush is.
					label.Brush = SerializationUtils.DeserializeBrush(serializer, dictionary[ReflectionStrings.Brush]);
				}
			}
			if(dictionary.ContainsKey(ReflectionStrings.EnableStyledText))
			{
				if(dictionary[ReflectionStrings. EnableStyledText] != null)
				{
					label.EnableStyledText = (bool)dictionary[ReflectionStrings. EnableStyledText];
				}
			}
			if (dictionary.ContainsKey(ReflectionStrings.LengthFactorPropertyName))
			{
				if (dictionary[ReflectionStrings.LengthFactorPropertyName] != null)
				{
					label.LengthFactor = Convert.ToSingle(dictionary[ReflectionStrings.LengthFactorPropertyName], CultureInfo.InvariantCulture);
				}
			}
			return label;
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			IDictionary<string, object> dict = new Dictionary<string, object>();

			//cast the object to the type which you are serializing
			LinkLabel linkLabel = (LinkLabel)obj;

			// Every key except Brush is written unconditionally, so Deserialize normally finds
			// them all. Dictionary.Add would throw on a repeated key, which the distinct
			// ReflectionStrings names avoid.
			dict.Add(ReflectionStrings.AutoArrange, linkLabel.AutoArrange);
			dict.Add(ReflectionStrings.EnableWrap, linkLabel.EnableWrap);
			dict.Add(ReflectionStrings.Font, linkLabel.Font);
			dict.Add(ReflectionStrings.HorizontalAlign, linkLabel.HorizontalAlign);
			dict.Add(ReflectionStrings.HorizontalOffset, linkLabel.HorizontalOffset);
			dict.Add(ReflectionStrings.Index, linkLabel.Index);
			dict.Add(ReflectionStrings.Margin, linkLabel.Margin);
			dict.Add(ReflectionStrings.MaxWidth, linkLabel.MaxWidth);
			dict.Add(ReflectionStrings.RelativeToFullName, linkLabel.RelativeTo);
			dict.Add(ReflectionStrings.Text, linkLabel.Text);
			// Only the brush's color is stored, as a string; this pairs with the SolidBrush
			// rebuilt in Deserialize.
			dict.Add(ReflectionStrings.TextBrush, ConverterUtils.ColorToString(linkLabel.TextBrush));
			dict.Add(ReflectionStrings.VerticalAlign, linkLabel.VerticalAlign);
			dict.Add(ReflectionStrings.VerticalOffset, linkLabel.VerticalOffset);

			// A null Brush is left out rather than written as null; on reading, the missing key
			// leaves Brush as a new LinkLabel has it.
			if (linkLabel.Brush != null)
			{
				dict.Add(ReflectionStrings.Brush, linkLabel.Brush);
			}

			dict.Add(ReflectionStrings.EnableStyledText, linkLabel.EnableStyledText);
			dict.Add(ReflectionStrings.LengthFactorPropertyName, linkLabel.LengthFactor);
			return dict;
		}

		#region holder
		/// <summary>
		/// Key names shared by Serialize and Deserialize. Renaming one changes the JSON both sides
		/// expect, so data stored under the old name is skipped on read and that property keeps its
		/// default.
		/// </summary>
		private static class ReflectionStrings
		{
			public static readonly string AutoArrange = "AutoArrange";
			public static readonly string EnableWrap = "EnableWrap";
			public static readonly string Font = "Font";
			public static readonly string HorizontalAlign = "HorizontalAlign";
			public static readonly string HorizontalOffset = "HorizontalOffset";
			public static readonly string Index = "Index";
			public static readonly string Margin = "Margin";
			public static readonly string MaxWidth = "MaxWidth";
			/// <summary>
			/// The field name differs from its value: the JSON key is RelativeTo.
			/// </summary>
			public static readonly string RelativeToFullName = "RelativeTo";
			public static readonly string Text = "Text";
			public static readonly string TextBrush = "TextBrush";
			public static readonly string VerticalAlign = "VerticalAlign";
			public static readonly string VerticalOffset = "VerticalOffset";
			public static readonly string Brush = "Brush";
			public static readonly string EnableStyledText = "EnableStyledText";
			public static readonly string LengthFactorPropertyName = "LengthFactor";
		}
		#endregion
	}
}
