using System;
using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
	/// <summary>
	/// Represents a Calendar object.
	/// </summary>
	[GeneratedCode("LookT4", "1.1")]
	public class Calendar
	{
		public int? BaseCalendarObjectId { get; set; }
		public double? HoursPerDay { get; set; }
		public double? HoursPerMonth { get; set; }
		public double? HoursPerWeek { get; set; }
		public double? HoursPerYear { get; set; }
		public bool? IsDefault { get; set; }
		public string Name { get; set; }
		public int? ObjectId { get; set; }
		public int? ProjectObjectId { get; set; }
		public string Type { get; set; }

		/// <summary>
		/// Static class that represents runtime localised and user defined resources of Calendar business object.
		/// </summary>
		public static class CalendarMetadata
		{
			public const string CaptionId = "1104";
			public const string CaptionIdPlural = "30516";
			public const string HoursPerDay = "50895";
			public const string HoursPerMonth = "50930";
			public const string HoursPerWeek = "50958";
			public const string HoursPerYear = "50972";
			public const string IsDefault = "20161";
			public const string Name = "50649";
			public const string Type = "50650";
		}
	}
}
