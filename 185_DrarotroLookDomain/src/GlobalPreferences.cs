using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
    [GeneratedCode("LookT4", "1.1")]
    public class GlobalPreferences
    {
        public int? BaseCurrencyObjectId { get; set; }
    
        public string CustomLabel1 { get; set; }
    
        public string CustomLabel2 { get; set; }
    
        public string CustomLabel3 { get; set; }
    
        public string DayAbbreviation { get; set; }
    
        public double? DefaultDuration { get; set; }
    
        public int? DefaultTimesheetApprovalManager { get; set; }
    
        public double? EVEstimateToCompleteFactor { get; set; }
    
        public string EVEstimateToCompleteTechnique { get; set; }
    
        public double? EVPerformancePctCompleteCustomPct { get; set; }
    
        public string EVPerformancePctCompleteTechnique { get; set; }
    
        public string FooterLabel1 { get; set; }
    
        public string FooterLabel2 { get; set; }
    
        public string FooterLabel3 { get; set; }
    
        public string HeaderLabel1 { get; set; }
    
        public string HeaderLabel2 { get; set; }
    
        public string HeaderLabel3 { get; set; }
    
        public string HourAbbreviation { get; set; }
    
        public double? HoursPerDay { get; set; }
    
        public double? HoursPerMonth { get; set; }
    
        public double? HoursPerWeek { get; set; }
    
        public double? HoursPerYear { get; set; }
    
        public int? InitiationAdministrator { get; set; }
    
        public bool? LogHoursAfterActualFinish { get; set; }
    
        public bool? LogHoursBeforeActualStart { get; set; }
    
        public bool? LogHoursCompletedActivities { get; set; }
    
        public bool? LogHoursInFuture { get; set; }
    
        public bool? LogHoursNotStartedActivities { get; set; }
    
        public int? MaxActivityCodeTreeLevels { get; set; }
    
        public int? MaxActivityCodesPerProject { get; set; }
    
        public int? MaxActivityIdLength { get; set; }
    
        public int? MaxBaselinesPerProject { get; set; }
    
        public int? MaxCostAccountLength { get; set; }
    
        public int? MaxCostAccountTreeLevels { get; set; }
    
        public int? MaxEPSTreeLevels { get; set; }
    
        public int? MaxOBSTreeLevels { get; set; }
    
        public int? MaxProjectCodeTreeLevels { get; set; }
    
        public int? MaxProjectIdLength { get; set; }
    
        public int? MaxResourceCodeTreeLevels { get; set; }
    
        public int? MaxResourceIdLength { get; set; }
    
        public int? MaxResourceTreeLevels { get; set; }
    
        public int? MaxRoleIdLength { get; set; }
    
        public int? MaxRoleTreeLevels { get; set; }
    
        public int? MaxWBSCodeLength { get; set; }
    
        public int? MaxWBSTreeLevels { get; set; }
    
        public string MinuteAbbreviation { get; set; }
    
        public string MonthAbbreviation { get; set; }
    
        public int? NumberOfAccessibleFutureTimesheets { get; set; }
    
        public int? NumberOfAccessiblePastTimesheets { get; set; }
    
        public bool? ResourcesCanAssignThemselvesToActivities { get; set; }
    
        public int? StartDayOfWeek { get; set; }
    
        public string SummaryResourceSpreadInterval { get; set; }
    
        public string SummaryWBSSpreadInterval { get; set; }
    
        public int? TimeWindowCompletedActivities { get; set; }
    
        public int? TimeWindowNotStartedActivities { get; set; }
    
        public int? TimesheetApprovalLevel { get; set; }
    
        public int? TimesheetDecimalDigits { get; set; }
    
        public bool? TimesheetInterval { get; set; }
    
        public bool? UseCalendarTimePeriodsFlag { get; set; }
    
        public bool? UseProjectArchitect { get; set; }
    
        public string UseProjectManagerApproval { get; set; }
    
        public bool? UseTimesheets { get; set; }
    
        public string WBSCategoryLabel { get; set; }
    
        public string WBSCodeSeparator { get; set; }
    
        public string WeekAbbreviation { get; set; }
    
        public string YearAbbreviation { get; set; }
      
        public static class GlobalPreferencesMetadata
        {
            public const string CaptionId = "30517";
            public const string CaptionIdPlural = "30517";
               
            public const string BaseCurrencyObjectId = "55000";    
            public const string CustomLabel1 = "50946";    
            public const string CustomLabel2 = "50947";    
            public const string CustomLabel3 = "50948";    
            public const string DayAbbreviation = "50894";    
            public const string DefaultDuration = "50897";    
            public const string DefaultTimesheetApprovalManager = "50954";    
            public const string EVEstimateToCompleteFactor = "50913";    
            public const string EVEstimateToCompleteTechnique = "50912";    
            public const string EVPerformancePctCompleteCustomPct = "50915";    
            public const string EVPerformancePctCompleteTechnique = "50911";    
            public const string FooterLabel1 = "50940";    
            public const string FooterLabel2 = "50941";    
            public const string FooterLabel3 = "50942";    
            public const string HeaderLabel1 = "50943";    
            public const string HeaderLabel2 = "50944";    
            public const string HeaderLabel3 = "50945";    
            public const string HourAbbreviation = "50918";    
            public const string HoursPerDay = "50895";    
            public const string HoursPerMonth = "50930";    
            public const string HoursPerWeek = "50958";    
            public const string HoursPerYear = "50972";    
            public const string InitiationAdministrator = "57285";    
            public const string LogHoursAfterActualFinish = "50934";    
            public const string LogHoursBeforeActualStart = "50935";    
            public const string LogHoursCompletedActivities = "50891";    
            public const string LogHoursInFuture = "50917";    
            public const string LogHoursNotStartedActivities = "50932";    
            public const string MaxActivityCodeTreeLevels = "52396";    
            public const string MaxActivityCodesPerProject = "50924";    
            public const string MaxActivityIdLength = "50952";    
            public const string MaxBaselinesPerProject = "50921";    
            public const string MaxCostAccountLength = "51537";    
            public const string MaxCostAccountTreeLevels = "50920";    
            public const string MaxEPSTreeLevels = "52356";    
            public const string MaxOBSTreeLevels = "50922";    
            public const string MaxProjectCodeTreeLevels = "52365";    
            public const string MaxProjectIdLength = "50938";    
            public const string MaxResourceCodeTreeLevels = "52364";    
            public const string MaxResourceIdLength = "50951";    
            public const string MaxResourceTreeLevels = "50923";    
            public const string MaxRoleIdLength = "50939";    
            public const string MaxRoleTreeLevels = "51697";    
            public const string MaxWBSCodeLength = "50956";    
            public const string MaxWBSTreeLevels = "50925";    
            public const string MinuteAbbreviation = "51136";    
            public const string MonthAbbreviation = "50929";    
            public const string NumberOfAccessibleFutureTimesheets = "50916";    
            public const string NumberOfAccessiblePastTimesheets = "57226";    
            public const string ResourcesCanAssignThemselvesToActivities = "57527";    
            public const string StartDayOfWeek = "50959";    
            public const string SummaryResourceSpreadInterval = "52347";    
            public const string SummaryWBSSpreadInterval = "52327";    
            public const string TimeWindowCompletedActivities = "50960";    
            public const string TimeWindowNotStartedActivities = "50970";    
            public const string TimesheetApprovalLevel = "50953";    
            public const string TimesheetDecimalDigits = "50919";    
            public const string TimesheetInterval = "50955";    
            public const string UseCalendarTimePeriodsFlag = "57466";    
            public const string UseProjectArchitect = "50974";    
            public const string UseProjectManagerApproval = "50975";    
            public const string UseTimesheets = "50896";    
            public const string WBSCategoryLabel = "50933";    
            public const string WBSCodeSeparator = "50931";    
            public const string WeekAbbreviation = "50957";    
            public const string YearAbbreviation = "50971";
        }
    }
}
