/*
 * Constant item width and height values, 64 by 96.
 */
#region Using Directives



#endregion

internal static class SmallItemDefaults
{
	public const double SmallItemWidth = 64;

	public const double SmallItemHeight = 96;
}
