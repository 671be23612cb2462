namespace Converters
{
	/// <summary>
	/// What a settings change of the calendar comes from; passed on with
	/// <see cref="IxvoTran.Scheduling.WebForms.ViewSettings.ViewChanged"/>.
	/// </summary>
	internal enum ChangeSources
	{
		Settings,
		Layout,
		LayoutChanged,
		Display,
		ListView,
		View,
		Navigation,
		Rebuild
	}
}
