namespace Drarotro.Look.Constants
{
	public enum TimescaleBoundary
	{
		/// <summary>
		/// Only tsbCustom implies a date supplied outside this enum; the others are computed.
		/// </summary>
		tsbProjectStart=0,
		tsbProjectFinish = 1,
		tsbDataDate = 2,
		tsbCurrentDate = 3,
		tsbCurrentWeek = 4,
		tsbCurrentMonth = 5,
		tsbCustom = 6
	}
}
