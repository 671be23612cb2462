/*
 * Holds one constant width, 55, inlined into callers as a const.
 */
#region Using Directives



#endregion

internal static class ShortDefaults
{
	public const double ShortWidth = 55;
}
