// IxvoTran.Json stands in no part; written from its callers (110's Scheduling serialization,
// 099's diagram persistence): a JSON value that wraps a .NET value (null, bool, number, string,
// DateTime, an ArrayList for an array) and converts to and from the CLR types the callers cast to.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

#if WPF
namespace IxvoTran.Json.Wpf
#else
namespace IxvoTran.Json
#endif
{
	/// <summary>
	/// Represents a JSON value: null, a boolean, a number, a string, a date, an array or (as
	/// <see cref="JsonObject"/>) an object.
	/// </summary>
	public class JsonValue
	{
		/// <summary>
		/// Initializes a new value that wraps the specified .NET value. A JsonValue is unwrapped;
		/// an IList other than a string becomes an array.
		/// </summary>
		public JsonValue(object value)
		{
			// A plain JsonValue is unwrapped; an object is kept as the wrapped value.
			JsonValue json = value as JsonValue;
			this.value = json != null && !(json is JsonObject) ? json.value : value;
		}

		/// <summary>
		/// Initializes a new value for a subclass that keeps its own contents.
		/// </summary>
		protected JsonValue()
		{
		}

		/// <summary>
		/// Gets the wrapped .NET value: null, bool, a number, string, DateTime or ArrayList.
		/// </summary>
		public object Value
		{
			get { return value; }
		}

		/// <summary>
		/// Returns the elements of an array value as JsonValue (or JsonObject) instances. A null
		/// value gives an empty list.
		/// </summary>
		public ArrayList ToArrayList()
		{
			ArrayList result = new ArrayList();
			IList list = value as IList;
			if (list == null)
				return result;

			foreach (object element in list)
				result.Add(Wrap(element));
			return result;
		}

		internal static JsonValue Wrap(object element)
		{
			if (element == null)
				return null;
			JsonValue json = element as JsonValue;
			return json ?? new JsonValue(element);
		}

		/// <summary>
		/// Parses the JSON text into a value; an object gives a <see cref="JsonObject"/>.
		/// </summary>
		public static JsonValue Parse(string text)
		{
			return new Parser(text).ParseDocument();
		}

		/// <summary>
		/// Returns the JSON text of this value.
		/// </summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			Write(builder);
			return builder.ToString();
		}

		internal virtual void Write(StringBuilder builder)
		{
			WriteValue(builder, value);
		}

		internal static void WriteValue(StringBuilder builder, object value)
		{
			if (value == null)
			{
				builder.Append("null");
			}
			else if (value is JsonValue)
			{
				((JsonValue)value).Write(builder);
			}
			else if (value is bool)
			{
				builder.Append((bool)value ? "true" : "false");
			}
			else if (value is string || value is char)
			{
				WriteString(builder, value.ToString());
			}
			else if (value is DateTime)
			{
				// Dates are written as ISO 8601 text in UTC, which the reader turns back into a
				// DateTime; a date of unspecified kind counts as local time.
				DateTime date = (DateTime)value;
				if (date.Kind != DateTimeKind.Utc)
					date = date.ToUniversalTime();
				WriteString(builder, date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffffff'Z'", CultureInfo.InvariantCulture));
			}
			else if (value is float)
			{
				builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is double)
			{
				builder.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is Enum)
			{
				builder.Append(System.Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
			}
			else if (value is IConvertible && !(value is string))
			{
				builder.Append(((IConvertible)value).ToString(CultureInfo.InvariantCulture));
			}
			else if (value is IList)
			{
				builder.Append('[');
				bool first = true;
				foreach (object element in (IList)value)
				{
					if (!first)
						builder.Append(',');
					first = false;
					WriteValue(builder, element);
				}
				builder.Append(']');
			}
			else
			{
				WriteString(builder, value.ToString());
			}
		}

		internal static void WriteString(StringBuilder builder, string text)
		{
			builder.Append('"');
			foreach (char c in text)
			{
				switch (c)
				{
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					case '\b': builder.Append("\\b"); break;
					case '\f': builder.Append("\\f"); break;
					default:
						if (c < ' ')
							builder.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
						else
							builder.Append(c);
						break;
				}
			}
			builder.Append('"');
		}

		private static IConvertible Number(JsonValue json)
		{
			if (json == null || json.value == null)
				throw new InvalidCastException("A JSON null has no numeric value.");
			if (json.value is string)
				return double.Parse((string)json.value, CultureInfo.InvariantCulture);
			IConvertible convertible = json.value as IConvertible;
			if (convertible == null)
				throw new InvalidCastException("The JSON value is not a number.");
			return convertible;
		}

		public static implicit operator JsonValue(string value) { return new JsonValue(value); }
		public static implicit operator JsonValue(bool value) { return new JsonValue(value); }
		public static implicit operator JsonValue(int value) { return new JsonValue(value); }
		public static implicit operator JsonValue(long value) { return new JsonValue(value); }
		public static implicit operator JsonValue(float value) { return new JsonValue(value); }
		public static implicit operator JsonValue(double value) { return new JsonValue(value); }
		public static implicit operator JsonValue(DateTime value) { return new JsonValue(value); }

		public static explicit operator string(JsonValue json)
		{
			if (json == null || json.value == null)
				return null;
			if (json.value is DateTime)
				return ((DateTime)json.value).ToString("o", CultureInfo.InvariantCulture);
			if (json.value is IConvertible)
				return ((IConvertible)json.value).ToString(CultureInfo.InvariantCulture);
			return json.ToString();
		}

		public static explicit operator bool(JsonValue json)
		{
			if (json != null && json.value is string)
				return bool.Parse((string)json.value);
			return Number(json).ToBoolean(CultureInfo.InvariantCulture);
		}

		public static implicit operator int(JsonValue json) { return Number(json).ToInt32(CultureInfo.InvariantCulture); }
		public static explicit operator long(JsonValue json) { return Number(json).ToInt64(CultureInfo.InvariantCulture); }
		public static implicit operator float(JsonValue json) { return Number(json).ToSingle(CultureInfo.InvariantCulture); }
		public static explicit operator double(JsonValue json) { return Number(json).ToDouble(CultureInfo.InvariantCulture); }

		/// <summary>
		/// Converts a date value, or ISO 8601 text, to a DateTime; null gives null.
		/// </summary>
		public static explicit operator DateTime?(JsonValue json)
		{
			if (json == null || json.value == null)
				return null;
			if (json.value is DateTime)
				return (DateTime)json.value;
			if (json.value is string)
				return DateTime.Parse((string)json.value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			throw new InvalidCastException("The JSON value is not a date.");
		}

		private object value;
	}
}
