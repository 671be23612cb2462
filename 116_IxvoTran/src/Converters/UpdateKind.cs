namespace Converters
{
	/// <summary>
	/// What a settings change of the calendar requires to be rendered again; passed on with
	/// <see cref="IxvoTran.Scheduling.WebForms.ViewSettings.ViewChanged"/>.
	/// </summary>
	internal enum UpdateKind
	{
		Default,
		Any,
		All,
		Full,
		Initialize,
		Layout,
		Render,
		Refresh,
		Property,
		Style,
		StyleCreated,
		StyleChanged,
		Appearance,
		Background,
		Common,
		Cell,
		Items,
		TimelineUnit,
		TimelineUnitCount
	}
}
