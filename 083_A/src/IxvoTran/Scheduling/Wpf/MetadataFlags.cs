using System;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// What a change of a settings property affects; carried by its CalendarPropertyMetadata so
	/// that the calendar refreshes only the parts that depend on it.
	/// </summary>
	[Flags]
	internal enum MetadataFlags
	{
		None = 0,
		Local = 1,
		AffectsRender = 2,
		AffectsBackground = 4,
		AffectsLayout = 8,
		AffectsInteraction = 16,
		Grid = 32,
		ItemPositions = 64,
		Timelines = 128
	}
}
