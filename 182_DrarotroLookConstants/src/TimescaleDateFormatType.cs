/*
 * Four timescale date formats numbered 0 to 3; Calendar is the zero default.
 */
namespace Drarotro.Look.Constants
{
	public enum TimescaleDateFormatType
	{
		Calendar = 0,
		Ordinal = 1,
		DateShortText = 2,
		DateNumeric = 3
	}
}
