/*
 * Converts SizeF to and from a dictionary holding width and height, and reads the numbers without
 * regard to culture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;

namespace App.DiagramWeb
{
	/// <summary>
	/// Converts SizeF instances to and from JSON.
	/// </summary>
	internal class SizeFConverter : JavaScriptConverter
	{
		/// <inheritdoc />
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>{typeof(SizeF),
							typeof(IDictionary<string, object>)};
			}
		}

		/// <inheritdoc />
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Both keys must be present. Convert.ToSingle with the invariant culture accepts
			// numbers or strings such as "2.5" on a server of any culture.
			return new SizeF
			{
				Width = Convert.ToSingle(dictionary["width"], CultureInfo.InvariantCulture),
				Height = Convert.ToSingle(dictionary["height"], CultureInfo.InvariantCulture)
			};
		}

		/// <inheritdoc />
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			var result = new Dictionary<string, object>();
			SizeF size = (SizeF)obj;
			// isEmpty is written for the client only; Deserialize never reads it back.
			result.Add("isEmpty", size.IsEmpty);
			result.Add("width", size.Width);
			result.Add("height", size.Height);
			return result;
		}
	}
}
