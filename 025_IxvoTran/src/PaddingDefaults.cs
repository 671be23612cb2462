/*
 * Constant top, left and right padding values, each set to 96.
 */
#region Using Directives



#endregion

internal static class PaddingDefaults
{
	public const double PaddingTop = 96;

	public const double PaddingLeft = 96;

	public const double PaddingRight = 96;
}
