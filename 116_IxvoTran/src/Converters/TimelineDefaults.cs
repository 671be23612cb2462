namespace Converters
{
	/// <summary>
	/// Which timeline of the resource view a <see cref="IxvoTran.Scheduling.WebForms.TimelineSettings"/>
	/// object is made for, which sets its default unit.
	/// </summary>
	internal enum TimelineDefaults
	{
		Top,
		Middle,
		Bottom,
		Month,
		Year
	}
}
