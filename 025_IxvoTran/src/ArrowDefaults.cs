/*
 * Holds constant arrow length, width and inset values for shared use.
 */
#region Using Directives



#endregion

internal static class ArrowDefaults
{
	public const double ArrowLength = 45;

	public const double ArrowWidth = 45;

	public const double ArrowInset = 6;
}
