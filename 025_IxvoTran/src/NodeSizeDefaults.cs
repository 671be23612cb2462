/*
 * Constant default node width and height, both set to 48.
 */
#region Using Directives



#endregion

internal static class NodeSizeDefaults
{
	public const double DefaultNodeWidth = 48;

	public const double DefaultNodeHeight = 48;
}
