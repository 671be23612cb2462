// The text members of JsonContext that 064's MVC controls call (written from those callers): a
// control's state is read from and written to JSON text through its context.
#if WPF
namespace IxvoTran.Json.Wpf
#else
namespace IxvoTran.Json
#endif
{
	public partial class JsonContext
	{
		/// <summary>
		/// Parses JSON text whose value is an object.
		/// </summary>
		public JsonObject Parse(string json)
		{
			return (JsonObject)JsonValue.Parse(json);
		}

		/// <summary>
		/// Returns the JSON text of the value.
		/// </summary>
		public string Serialize(JsonValue value)
		{
			return value.ToString();
		}
	}
}
