/*
 * Two placement bases numbered 0 and 1; DrivingRelationship is the zero default.
 */
namespace Drarotro.Look.Constants
{
	public enum Placeby
	{
		DrivingRelationship = 0,
		AllAvailableActivityCodes = 1
	}
}
