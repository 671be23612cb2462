/*
 * Holds a single constant height value of 96.
 */
#region Using Directives



#endregion

internal static class TallDefaults
{
	public const double TallHeight = 96;
}
