/*
 * Converts Thickness to and from a dictionary with left, top, right and bottom values. Serialize
 * writes the same four keys that Deserialize reads, so its output turns back into equal sides.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;

namespace App.DiagramWeb
{
	/// <summary>
	/// Converts Thickness instances to and from JSON.
	/// </summary>
	internal class ThicknessConverter : JavaScriptConverter
	{
		/// <inheritdoc />
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>{typeof(Thickness),
							typeof(IDictionary<string, object>)};
			}
		}

		/// <inheritdoc />
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// All four keys are required, and a missing one makes the indexer throw. String values
			// are parsed with the invariant culture, so "0.5" means one half on any server.
			return new Thickness
			{
				Left = Convert.ToSingle(dictionary["left"], CultureInfo.InvariantCulture),
				Top = Convert.ToSingle(dictionary["top"], CultureInfo.InvariantCulture),
				Right = Convert.ToSingle(dictionary["right"], CultureInfo.InvariantCulture),
				Bottom = Convert.ToSingle(dictionary["bottom"], CultureInfo.InvariantCulture)
			};
		}

		/// <inheritdoc />
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			var result = new Dictionary<string, object>();
			Thickness thickness = (Thickness)obj;
			result.Add("left", thickness.Left);
			result.Add("top", thickness.Top);
			result.Add("right", thickness.Right);
			result.Add("bottom", thickness.Bottom);
			return result;
		}
	}
}
