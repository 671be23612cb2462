/*
 * Holds constant extent, step, height and scroll limits plus a 0.25 scale ratio.
 */
#region Using Directives



#endregion

internal static class RoutingDefaults
{
	public const double MaxExtent = 40000.0;

	public const double MinStep = 3000.0;

	public const double ScaleRatio = 0.25;

	public const double MaxHeightLimit = 20000.0;

	public const double MaxScrollExtent = 120000.0;

	public const double ScrollThreshold = 15000.0;
}
