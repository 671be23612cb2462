namespace Drarotro.Look.Constants
{
	public enum TimescaleBoundary
	{
		/// <summary>
		/// Only Custom implies a date supplied outside this enum; the others are computed.
		/// </summary>
		ProjectStart=0,
		ProjectFinish = 1,
		DataDate = 2,
		CurrentDay = 3,
		CurrentWeek = 4,
		CurrentMonth = 5,
		Custom = 6,
		ByActivity = 7,
		ByActivityPlannedFinish = 8,
		NotSelected = 9
	}
}
