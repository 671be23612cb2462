/*
 * Holds a single constant width value, inlined into callers as a const.
 */
#region Using Directives



#endregion

internal static class MediumDefaults
{
	public const double MediumWidth = 75;
}
