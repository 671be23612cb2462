/*
 * Adds nothing to LinkState beyond a public parameterless constructor.
 */
using IxvoTran.Layout;
using IxvoTran.Layout.Layout3D;

internal class PlainLayoutSettings : LinkState
{
	public PlainLayoutSettings()
	{
	}
}
