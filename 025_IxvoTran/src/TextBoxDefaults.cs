/*
 * Constant text box width and height, 75 by 92.
 */
#region Using Directives



#endregion

internal static class TextBoxDefaults
{
	public const double TextBoxWidth = 75;

	public const double TextBoxHeight = 92;
}
