// IxvoTran.Json stands in no part; written from its callers (110's Scheduling serialization,
// 099's diagram persistence): a JSON object, a set of named values kept in insertion order.
using System;
using System.Collections.Generic;
using System.Text;

#if WPF
namespace IxvoTran.Json.Wpf
#else
namespace IxvoTran.Json
#endif
{
	/// <summary>
	/// Represents a JSON object.
	/// </summary>
	public class JsonObject : JsonValue
	{
		/// <summary>
		/// Initializes a new, empty JSON object.
		/// </summary>
		public JsonObject()
		{
		}

		/// <summary>
		/// Creates an object holding the entries of the dictionary, named by their keys.
		/// </summary>
		public static JsonObject FromDictionary<TKey, TValue>(IDictionary<TKey, TValue> dictionary)
		{
			JsonObject result = new JsonObject();
			foreach (KeyValuePair<TKey, TValue> entry in dictionary)
				result.Add(entry.Key.ToString(), entry.Value);
			return result;
		}

		/// <summary>
		/// Adds a named value; a .NET value is wrapped in a JsonValue. A name already present
		/// gets the new value.
		/// </summary>
		public void Add(string name, object value)
		{
			if (!values.ContainsKey(name))
				names.Add(name);
			values[name] = Wrap(value);
		}

		/// <summary>
		/// Gets the value with the specified name; a missing name throws
		/// KeyNotFoundException. A JSON null is returned as null.
		/// </summary>
		public JsonValue this[string name]
		{
			get { return values[name]; }
			set { Add(name, value); }
		}

		/// <summary>
		/// Gives the named values of the object as a dictionary.
		/// </summary>
		public static explicit operator Dictionary<string, JsonValue>(JsonObject obj)
		{
			return obj.values;
		}

		/// <summary>
		/// Gets the value with the specified name, or null when it is missing or a JSON null.
		/// </summary>
		public JsonValue GetValue(string name)
		{
			JsonValue value;
			values.TryGetValue(name, out value);
			return value;
		}

		/// <summary>
		/// Determines whether the object has a value with the specified name.
		/// </summary>
		public bool ContainsKey(string name)
		{
			return values.ContainsKey(name);
		}

		/// <summary>
		/// Removes the value with the specified name.
		/// </summary>
		public bool Remove(string name)
		{
			names.Remove(name);
			return values.Remove(name);
		}

		/// <summary>
		/// Gets the names of the values, in the order they were added.
		/// </summary>
		public ICollection<string> Keys
		{
			get { return names.AsReadOnly(); }
		}

		/// <summary>
		/// Gets the number of values.
		/// </summary>
		public int Count
		{
			get { return names.Count; }
		}

		internal override void Write(StringBuilder builder)
		{
			builder.Append('{');
			bool first = true;
			foreach (string name in names)
			{
				if (!first)
					builder.Append(',');
				first = false;
				WriteString(builder, name);
				builder.Append(':');
				WriteValue(builder, values[name]);
			}
			builder.Append('}');
		}

		private List<string> names = new List<string>();
		private Dictionary<string, JsonValue> values = new Dictionary<string, JsonValue>();
	}
}
