/*
 * Holds one constant width value, 150, inlined into callers as a const.
 */
#region Using Directives



#endregion

internal static class WideDefaults
{
	public const double WideWidth = 150;
}
