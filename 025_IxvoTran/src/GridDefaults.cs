/*
 * Grid constants: spacing, offset, and whether snapping is on by default.
 */
#region Using Directives



#endregion

internal static class GridDefaults
{
	public const double DefaultGridSpacing = 96;

	public const double GridOffset = 0;

	public const bool SnapToGrid = true;
}
