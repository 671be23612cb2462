/*
 * Four title placements with implicit values 0 to 3; First is the default.
 */
namespace Drarotro.Look.Constants
{
	public enum TitlePositions {First, Last, All, None}
}
