// The members that the GDI+, MAUI and WPF builds of JsonContext share: enums and general objects.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

#if WPF
namespace IxvoTran.Json.Wpf
#else
namespace IxvoTran.Json
#endif
{
	public partial class JsonContext
	{
		/// <summary>
		/// Writes an enum value as an object with its type and its name; a number is written
		/// as it is.
		/// </summary>
		public virtual JsonValue WriteEnum(object value)
		{
			if (value == null)
				return new JsonValue(null);

			Type type = value.GetType();
			// Callers also pass an enum already cast to its number; that stays a number.
			if (!type.IsEnum)
				return new JsonValue(value);
			JsonObject obj = new JsonObject();
			obj.Add("type", type.AssemblyQualifiedName);
			obj.Add("value", value.ToString());
			return obj;
		}

		/// <summary>
		/// Reads an enum value written by WriteEnum. A bare number is returned boxed as it is.
		/// </summary>
		public virtual object ReadEnum(JsonValue value)
		{
			if (value == null)
				return null;

			JsonObject obj = value as JsonObject;
			if (obj == null)
				return value.Value is long ? (object)(int)(long)value.Value : value.Value;

			Type type = Type.GetType((string)obj["type"], true);
			return Enum.Parse(type, (string)obj["value"]);
		}

		/// <summary>
		/// Writes an object: null, strings, booleans, numbers and dates as themselves, enums
		/// through WriteEnum, colors through WriteColor, and other serializable objects as
		/// base-64 binary data with their type.
		/// </summary>
		public virtual JsonValue WriteObject(object value)
		{
			if (value == null)
				return new JsonValue(null);
			if (value is JsonValue)
				return (JsonValue)value;
			if (value is Enum)
				return WriteEnum(value);
			if (value is string || value is bool || value is DateTime)
				return new JsonValue(value);
			if (value is int || value is long || value is short || value is byte)
				return new JsonValue(System.Convert.ToInt64(value));
			if (value is float || value is double || value is decimal)
				return new JsonValue(System.Convert.ToDouble(value));

			JsonObject obj = new JsonObject();
			obj.Add("type", value.GetType().AssemblyQualifiedName);
			using (MemoryStream stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(stream, value);
				obj.Add("data", System.Convert.ToBase64String(stream.ToArray()));
			}
			return obj;
		}

		/// <summary>
		/// Reads an object written by WriteObject.
		/// </summary>
		public virtual object ReadObject(JsonValue value)
		{
			if (value == null)
				return null;

			JsonObject obj = value as JsonObject;
			if (obj == null)
				return value.Value;

			if (obj.GetValue("data") == null)
				return ReadEnum(obj);

			using (MemoryStream stream = new MemoryStream(System.Convert.FromBase64String((string)obj["data"])))
				return new BinaryFormatter().Deserialize(stream);
		}
	}
}
