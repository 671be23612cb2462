/*
 * Three relationship drawing choices numbered 0 to 2; All is the zero default.
 */
namespace Drarotro.Look.Constants
{
	public enum DrawRelationship
	{
		All=0,
		Driving=1,
		CriticalOnly=2
	}
}
