using System.Drawing.Design;

namespace Converters
{
	/// <summary>
	/// The Visual Studio property-grid editor named by the header style properties of the month,
	/// month range and week range settings. A design-time stand-in: it offers the default
	/// editing of the flags value.
	/// </summary>
	internal class HeaderStylesEditor : UITypeEditor
	{
	}
}
