/*
 * Holds a single constant width value, inlined into callers as a const.
 */
#region Using Directives



#endregion

internal static class ExtraWideDefaults
{
	public const double ExtraWideWidth = 225;
}
