/*
 * Converts NodeLabel objects to and from the name/value dictionaries of JavaScriptSerializer.
 * Serialize writes each label property under a key from the nested ReflectionStrings holder, and
 * Deserialize reads the same keys into a new NodeLabel, so the two methods must stay in step.
 * Numbers go through Convert.ToSingle or direct unboxing, Font and Margin through a second
 * serializer round trip, the text brush as a color string, and the fill brush through
 * SerializationUtils. Missing or null keys keep the defaults of a fresh NodeLabel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WebForms;
using System.Globalization;
using System.Drawing;

namespace App.DiagramWeb
{
	/// <summary>
	/// Holds no state; the serializer uses it for NodeLabel values, the only type it lists.
	/// </summary>
	internal class NodeLabelConverter : JavaScriptConverter
	{
		/// <summary>
		/// Gets the types supported by this converter.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				// A new list is built on every call, so callers may modify it.
				return new List<Type>(new Type[] { typeof(NodeLabel) });
			}
		}

		/// <summary>
		/// Deserializes an object.
		/// </summary>
		/// <param name="dictionary">Dictionary to read data from.</param>
		/// <param name="type">Type of the object that is being deserialized.</param>
		/// <param name="serializer">The serializer instance that is performing the deserialization.</param>
		/// <returns>Created object.</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Only keys that are present with a non-null value overwrite the defaults. For
			// example, { "Index": 2 } gives a default label whose Index is 2.
			NodeLabel label = new NodeLabel();

			if (dictionary.ContainsKey(ReflectionStrings.EnableWrap))
			{
				if (dictionary[ReflectionStrings.EnableWrap] != null)
				{
					// The (bool) cast unboxes, so a JSON string such as "false" throws
					// InvalidCastException instead of converting.
					label.EnableWrap = (bool)dictionary[ReflectionStrings.EnableWrap];
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.Font))
			{
				if (dictionary[ReflectionStrings.Font] != null)
				{
					// The nested Font dictionary is turned back into JSON and deserialized as
					// Font, so the same serializer and its registered converters build the typed
					// value.
					label.Font = serializer.Deserialize<Font>(serializer.Serialize(dictionary[ReflectionStrings.Font]));
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.HorizontalAlign))
			{
				if (dictionary[ReflectionStrings.HorizontalAlign] != null)
				{
					// Unboxing to StringAlignment accepts the boxed int the serializer produces
					// for a JSON integer, matching the numeric form Serialize writes.
					label.HorizontalAlign = (StringAlignment)dictionary[ReflectionStrings.HorizontalAlign];
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.HorizontalOffset))
			{
				if (dictionary[ReflectionStrings.HorizontalOffset] != null)
				{
					// Convert.ToSingle accepts an int, decimal, double or numeric string, and the
					// invariant culture keeps "0.5" meaning one half on any server locale.
					label.HorizontalOffset = Convert.ToSingle(dictionary[ReflectionStrings.HorizontalOffset], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.Index))
			{
				if (dictionary[ReflectionStrings.Index] != null)
				{
					// Index is unboxed directly, so only a value read as int is accepted; a
					// fractional or string value throws.
					label.Index = (int)dictionary[ReflectionStrings.Index];
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.Margin))
			{
				if (dictionary[ReflectionStrings.Margin] != null)
				{
					// Margin goes through the same JSON round trip as Font, this time producing a
					// Thickness.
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
					label.RelativeTo = (RelativeToNode)dictionary[ReflectionStrings.RelativeToFullName];
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.Text))
			{
				if (dictionary[ReflectionStrings.Text] != null)
				{
					// ToString accepts any non-null value, so a number such as 5 becomes the text
					// "5".
					label.Text = dictionary[ReflectionStrings.Text].ToString();
				}
			}

			if (dictionary.ContainsKey(ReflectionStrings.TextBrush))
			{
				if (dictionary[ReflectionStrings.TextBrush] != null)
				{
					// Only the color from the string is kept; whatever brush type was serialized,
					// the label gets a SolidBrush back.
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
					// Unlike TextBrush, the fill brush is passed as a raw value, together with the
					// serializer, to SerializationUtils.DeserializeBrush.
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
			return label;
		}

		/// <summary>
		/// Serializes an object.
		/// </summary>
		/// <param name="obj">Object to be serialized</param>
		/// <param name="serializer">JavaScriptSerializer to serialize the object.</param>
		/// <returns>Serialized dictionary.</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			IDictionary<string, object> dict = new Dictionary<string, object>();

			//cast the object to the type which you are serializing
			NodeLabel nodeLabel = (NodeLabel)obj;

			// All keys except Brush are always written. Dictionary.Add would throw on a repeated
			// key, which the distinct key names rule out.
			dict.Add(ReflectionStrings.EnableWrap, nodeLabel.EnableWrap);
			dict.Add(ReflectionStrings.Font, nodeLabel.Font);
			dict.Add(ReflectionStrings.HorizontalAlign, nodeLabel.HorizontalAlign);
			dict.Add(ReflectionStrings.HorizontalOffset, nodeLabel.HorizontalOffset);
			dict.Add(ReflectionStrings.Index, nodeLabel.Index);
			dict.Add(ReflectionStrings.Margin, nodeLabel.Margin);
			dict.Add(ReflectionStrings.MaxWidth, nodeLabel.MaxWidth);
			dict.Add(ReflectionStrings.RelativeToFullName, nodeLabel.RelativeTo);
			dict.Add(ReflectionStrings.Text, nodeLabel.Text);
			// Stores only the text brush's color as a string, which Deserialize turns back into a
			// SolidBrush.
			dict.Add(ReflectionStrings.TextBrush, ConverterUtils.ColorToString(nodeLabel.TextBrush));
			dict.Add(ReflectionStrings.VerticalAlign, nodeLabel.VerticalAlign);
			dict.Add(ReflectionStrings.VerticalOffset, nodeLabel.VerticalOffset);

			// A null Brush is omitted, not written as null, so on reading the key is absent and
			// the new label's own Brush is kept.
			if (nodeLabel.Brush != null)
			{
				dict.Add(ReflectionStrings.Brush, nodeLabel.Brush);
			}

			dict.Add(ReflectionStrings.EnableStyledText, nodeLabel.EnableStyledText);
			return dict;
		}
		#region
		/// <summary>
		/// Key names shared by both directions. Changing one means data written under the old key
		/// is skipped on read and that property stays at its default.
		/// </summary>
		private static class ReflectionStrings
		{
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
        }
        #endregion
    }
}
