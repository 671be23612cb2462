/*
 * Three row placement methods numbered 0 to 2; EndToEnd is the zero default.
 */
namespace Drarotro.Look.Constants
{
	public enum PlacementMethod
	{
		EndToEnd = 0,
		Standard = 1,
		OneActivityPerRow = 2
	}
}
