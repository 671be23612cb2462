/*
 * Four label corners with implicit values 0 to 3; TopLeft is the default.
 */
namespace Drarotro.Look.Constants
{
	public enum LabelPositions {TopLeft, TopRight, BottomLeft, BottomRight} 
}
