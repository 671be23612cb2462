#pragma warning disable 1591

namespace Drarotro.Look.Domain
{
	using System;
	using System.Linq.Expressions;
	using System.ComponentModel.DataAnnotations;
	
	
	/// <summary>
	/// Summary of current User Preferences settings, similar to those found in Drarotro P6 UI
	/// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("LookT4", "1.2")]
    public class UserPreferences
    {
        public System.Nullable<System.Boolean> UseMonthNames { get; set; }
        public System.Nullable<System.Boolean> UseLeadingZeroes { get; set; }
        public System.Nullable<System.Boolean> FourDigitYear { get; set; }
        public System.String DateSeparator { get; set; }
        public DateOrderEnum DateOrder { get; set; }
        public TimeFormatEnum TimeFormat { get; set; }
        public System.Nullable<System.Boolean> ShowMinutes { get; set; }
        public System.String UserDateFormat { get; set; }
        public System.String UserTimeFormat { get; set; }
        public System.Nullable<System.Boolean> ShowTimeUnits { get; set; }
        public DurationQuantityTypeEnum TimeUnitQuantityType { get; set; }
        public System.Nullable<System.Boolean> ShowTimeSubUnits { get; set; }
        public System.Nullable<System.Int32> TimeUnitsDecimalCount { get; set; }
        public System.Nullable<System.Boolean> ShowDuration { get; set; }
        public DurationQuantityTypeEnum DurationQuantityType { get; set; }
        public System.Nullable<System.Boolean> ShowDurationSubUnits { get; set; }
        public System.Nullable<System.Int32> DurationDecimalCount { get; set; }
        public System.Nullable<System.Int32> HoursPerDay { get; set; }
        public System.Nullable<System.Int32> HoursPerWeek { get; set; }
        public System.Nullable<System.Int32> HoursPerMonth { get; set; }
        public System.Nullable<System.Int32> HoursPerYear { get; set; }
    }
}

#pragma warning restore 1591
