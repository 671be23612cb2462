/*
 * Maps RectangleF to and from JavaScriptSerializer dictionaries, using the same four StringPool
 * keys in both directions so that serialized output reads back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web;
using System.Web.Script.Serialization;

namespace App.About
{
	class RectangleFConverter : JavaScriptConverter
	{
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[]{typeof(RectangleF),typeof(IDictionary<string,object>)});
			}
		}

		/// <summary>
		/// Each value is turned to text and parsed with float.Parse under the current culture, so a
		/// missing key or an unparseable value throws.
		/// </summary>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			return new System.Drawing.RectangleF()
			{
				X = float.Parse(dictionary[StringPool.ReadString(9515)].ToString()),
				Y = float.Parse(dictionary[StringPool.ReadString(9518)].ToString()),
				Width = float.Parse(dictionary[StringPool.ReadString(712)].ToString()),
				Height = float.Parse(dictionary[StringPool.ReadString(723)].ToString())
			};
		}
		
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			var result = new Dictionary<string, object>();
			// The unboxing cast throws if obj is not a RectangleF.
			System.Drawing.RectangleF rect = (System.Drawing.RectangleF)obj;
			result.Add(StringPool.ReadString(9515), rect.X);
			result.Add(StringPool.ReadString(9518), rect.Y);
			result.Add(StringPool.ReadString(712), rect.Width);
			result.Add(StringPool.ReadString(723), rect.Height);
			// Values are stored as boxed floats, not strings.
			return result;
		}
	}
}
