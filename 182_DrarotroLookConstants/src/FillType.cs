/*
 * Three bar fill choices numbered 0 to 2; EntireBar is the zero default.
 */
namespace Drarotro.Look.Constants
{
	public enum FillType
	{
		EntireBar = 0,
		CenterOfBar = 1,
		NoFill = 2
	}
}
