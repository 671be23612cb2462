/*
 * Registered with a JavaScriptSerializer, these converters map TimeSpan, DateTime, HeaderItem and
 * RecurrenceException values to key/value dictionaries that the serializer writes as JSON objects.
 * Each class lists its type in SupportedTypes so the serializer sends those values to it. They
 * keep no state: every Serialize call builds a new dictionary. Only the TimeSpan and DateTime
 * converters rebuild values when reading; the other two return null from Deserialize.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Drawing.Design;
using System.Xml.Serialization;
using IxvoTran.Scheduling;

namespace Converters
{
	/// <summary>
	/// Writes a duration as one millisecond count and reads it back from that count or from
	/// separate parts.
	/// </summary>
	class TimeSpanJsonConverter : JavaScriptConverter
	{
		public TimeSpanJsonConverter()
		{
		}

		public override IEnumerable<Type> SupportedTypes
		{
			get { return new List<Type>(new Type[] { typeof(TimeSpan) }); }
		}

		public override object Deserialize(
			IDictionary<string, object> dictionary,
			Type type,
			JavaScriptSerializer serializer)
		{
			TimeSpan val = new TimeSpan();
			// Accepts "totalms", or days, hours, minutes, seconds and ms, which are summed; for
			// example 1 day and 30 minutes gives 88,200,000 ms. Each value may be boxed as any
			// numeric type.
			if (dictionary.ContainsKey("totalms"))
				val = TimeSpan.FromMilliseconds(Convert.ToDouble(dictionary["totalms"]));
			else
				val = TimeSpan.FromDays(Convert.ToDouble(dictionary["days"]))
					+ TimeSpan.FromHours(Convert.ToDouble(dictionary["hours"]))
					+ TimeSpan.FromMinutes(Convert.ToDouble(dictionary["minutes"]))
					+ TimeSpan.FromSeconds(Convert.ToDouble(dictionary["seconds"]))
					+ TimeSpan.FromMilliseconds(Convert.ToDouble(dictionary["ms"]));
			return val;
		}

		public override IDictionary<string, object> Serialize(
			object obj, JavaScriptSerializer serializer)
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			TimeSpan ts = (TimeSpan)obj;
			// Only "totalms" is written, so values this class wrote back are read by the first
			// branch of Deserialize and the five part keys are not needed.
			dict.Add("totalms", ts.TotalMilliseconds);
			return dict;
		}
	}

	class DateTimeJsonConverter : JavaScriptConverter
	{
		public DateTimeJsonConverter()
		{
		}

		public override IEnumerable<Type> SupportedTypes
		{
			get{
				return new List<Type>{typeof(DateTime),
					typeof(DateTime?)};
			}
		}

		/// <summary>
		/// Counts milliseconds from 1970-01-01 without changing the value's Kind, so the count
		/// follows the value's own clock.
		/// </summary>
		double ToUnixTime(DateTime dateTime)
		{
			DateTime startDate = new DateTime(1970, 1, 1);

			return dateTime.Subtract(startDate).TotalMilliseconds;
		}

		DateTime FromUnixTime(double ms)
		{
			DateTime startDate = new DateTime(1970, 1, 1);

			// The start date has an unspecified Kind, which ToLocalTime treats as UTC; for example
			// 86,400,000 ms gives midnight 1970-01-02 UTC shown as local time.
			return startDate.AddMilliseconds(ms).ToLocalTime();
		}

		public override IDictionary<string, object> Serialize(
			object obj, JavaScriptSerializer serializer)
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			// Values of any other type give an empty dictionary.
			if (obj.GetType() == typeof(DateTime))
			{
				DateTime dt = (DateTime)obj;
				dict["unixTime"] = ToUnixTime(dt);
			}
			return dict;
		}

		public override object Deserialize(
			IDictionary<string, object> dictionary,
			Type type, JavaScriptSerializer serializer)
		{
			// The stored value is turned into text and parsed again, so any numeric type boxed in
			// the dictionary is accepted.
			return FromUnixTime(double.Parse(dictionary["unixTime"].ToString()));
		}

	}

	class CellJsonConverter : System.Web.Script.Serialization.JavaScriptConverter
	{
		public CellJsonConverter()
		{
		}

		public override IEnumerable<Type> SupportedTypes
		{
			get { return new List<Type>{typeof(HeaderItem)}; }
		}

		public override IDictionary<string, object> Serialize(
			object obj,
			JavaScriptSerializer serializer)
		{
			HeaderItem part = obj as HeaderItem;
			if (part != null)
			{
				Dictionary<string, object> result =
					new Dictionary<string, object>();
				result.Add("id", part.Id);
				// Partial items also carry their arrows, cast to int.
				if (part.IsPartial)
				{
					result.Add("partial", true);
					result.Add("arrows", (int)part.Arrows);
				}
				result.Add("colIndex", part.ColumnIndex);
				result.Add("cellIndex", part.CellIndex);
				result.Add("cellsLength", part.CellsLength);
				result.Add("item", part.Item);
				if (part.Parts.Count > 0)
				{
					result.Add("subParts", part.Parts);
					// Dictionary.Add throws on a duplicate key, so "partial" is added here only
					// when the IsPartial branch above has not already added it.
					if (!part.IsPartial)
						result.Add("partial", true);
				}
				return result;
			}
			return null;
		}

		public override object Deserialize(
			IDictionary<string, object> dictionary, Type type,
			JavaScriptSerializer serializer)
		{
			return null;
		}
	}

	class RecurrenceExceptionJsonConverter : System.Web.Script.Serialization.JavaScriptConverter
	{

		public RecurrenceExceptionJsonConverter()
		{
		}

		public override IEnumerable<Type> SupportedTypes
		{
			get { return new List<Type> { typeof(RecurrenceException) }; }
		}

		public override object Deserialize(
			IDictionary<string, object> dictionary, Type type,
			JavaScriptSerializer serializer)
		{
			return null;
		}

		public override IDictionary<string, object> Serialize(
			object obj, JavaScriptSerializer serializer)
		{
			IxvoTran.Scheduling.RecurrenceException exception = 
				obj as RecurrenceException;
			if (exception != null)
			{
				Dictionary<string, object> result =
					new Dictionary<string, object>();
				// Only deleted exceptions produce output, an object with just their index; any
				// other exception yields null, not an empty dictionary.
				if (exception.IsDeleted)
					result.Add("index", exception.Index);
				if (result.Count > 0)
					return result;
			}
			return null;
		}
	}

}
