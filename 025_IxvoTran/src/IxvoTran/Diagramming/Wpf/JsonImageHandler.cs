using System.Windows.Media;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Converts images to and from JSON values.
	/// </summary>
	public interface JsonImageHandler
	{
		/// <summary>
		/// Implementations supply both directions: ImageSource to JsonValue and JsonValue back to
		/// ImageSource.
		/// </summary>
		JsonValue FromImage(ImageSource source);

		ImageSource ToImage(JsonValue value);
	}
}
