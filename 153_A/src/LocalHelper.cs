/// <summary>
/// Reads the strings of the layout engine (expression names and messages) by name from the
/// assembly's resources (Properties/Resources.resx).
/// </summary>
internal static class LocalHelper
{
	public static string GetString(string name)
	{
		return IxvoTran.Reporting.Wpf.Properties.Resources.ResourceManager.GetString(
			name, IxvoTran.Reporting.Wpf.Properties.Resources.Culture);
	}
}
