/*
 * Constant default button width and height, inlined into callers as consts.
 */
#region Using Directives


#endregion

internal static class ButtonDefaults
{
	public const double ButtonWidth = 55;

	public const double ButtonHeight = 35;
}
