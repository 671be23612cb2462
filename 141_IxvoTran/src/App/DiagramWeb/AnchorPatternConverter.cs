/*
 * Converts AnchorPattern objects to and from the name/value dictionaries used by
 * JavaScriptSerializer, and registers AnchorPointConverter on the same serializer. A pattern with
 * an id is written as that id alone and is read back by looking it up with AnchorPattern.FromId. A
 * pattern without an id is written with its Points list. When an id is not known but Points are
 * present, a new pattern with that id is built from the listed points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WebForms;


namespace App.DiagramWeb
{
	internal class AnchorPatternConverter : JavaScriptConverter
	{
		public AnchorPatternConverter()
		{
		}

		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(AnchorPattern), typeof(IDictionary<string, object>) });
			}
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Registered on the shared serializer so that any AnchorPoint it meets in this call is
			// handled by AnchorPointConverter.
			serializer.RegisterConverters(new JavaScriptConverter[] { new AnchorPointConverter() });
			

			string id = null;
			if (dictionary.ContainsKey("Id"))
			{
				id = dictionary["Id"].ToString();
			}

			// A known id wins: the registered pattern is returned and any Points entry is ignored.
			if (id != null)
			{
				AnchorPattern pattern = AnchorPattern.FromId(id);
				if (pattern != null)
				{
					return pattern;
				}
			}

			// Reached when there is no id or FromId found none; without Points the result is null.
			if (dictionary.ContainsKey("Points"))        
			{
				AnchorPattern pattern;

				if (id != null)
					pattern = new AnchorPattern(id);
				else
					pattern = new AnchorPattern();

				ArrayList al = ((ArrayList)dictionary["Points"]);
				object[] arr = al.ToArray();
				for (int i = 0, cnt = arr.Length; i < cnt; ++i)
				{
					// Each point entry is serialized back to JSON and read as a Hashtable so its
					// fields can be looked up by name; every key read below must be present.
					string serPoint = serializer.Serialize(arr[i]);
					Hashtable hashTable = serializer.Deserialize<Hashtable>(serPoint);

					AnchorPoint point = new AnchorPoint(0, 0);
					// InvariantCulture fixes the decimal separator, so a value given as text such
					// as "1.5" reads as 1.5 whatever the server culture.
					point.X = Convert.ToSingle(hashTable["X"], CultureInfo.InvariantCulture);
					point.Y = Convert.ToSingle(hashTable["Y"], CultureInfo.InvariantCulture);
					point.AllowIncoming = Boolean.Parse(hashTable["AllowIncoming"].ToString());
					point.AllowOutgoing = Boolean.Parse(hashTable["AllowOutgoing"].ToString());
					point.MarkStyle = (MarkStyle)hashTable["MarkStyle"];
					point.Color = ConverterUtils.StringToColor(hashTable["Color"].ToString());
					point.Column = (Int32)hashTable["Column"];
					point.Tag = hashTable["Tag"];

					pattern.Points.Add(point);
				}

				return pattern;
			}

			return null;
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			serializer.RegisterConverters(new JavaScriptConverter[] { new AnchorPointConverter() });
		
			IDictionary<string, object> result = new Dictionary<string, object>();
			
			AnchorPattern AnchorPattern = (AnchorPattern)obj;

			// Id and Points are written exclusively: a named pattern carries only its id, which
			// Deserialize resolves through FromId.
			if (!string.IsNullOrEmpty(AnchorPattern.Id))
			{
				result.Add("Id", AnchorPattern.Id);
			}
			else
			{
				result.Add("Points", AnchorPattern.Points);
			}

			return result;
		}
	}
}
