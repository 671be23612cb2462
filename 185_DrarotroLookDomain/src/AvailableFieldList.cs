#pragma warning disable 1591

namespace Drarotro.Look.Domain
{
	using System;
    using System.Collections.Generic;
	
	
	/// <summary>
	/// List of fields that can be exposed directly as a ProjectField
	/// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("LookT4", "1.2")]
    public static class AvailableFieldList
    {
        public static List<FieldInfo> ActivityFields = new List<FieldInfo>()
        {

new FieldInfo() { FieldName="ActualFinishDate", FieldType=FieldTypeEnum.FT_END_DATE, Caption="Actual Finish", CaptionId="50676", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="ActualStartDate", FieldType=FieldTypeEnum.FT_START_DATE, Caption="Actual Start", CaptionId="50675", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="DurationPercentComplete", FieldType=FieldTypeEnum.FT_PERCENT, Caption="Duration % Complete", CaptionId="50738", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="EarlyFinishDate", FieldType=FieldTypeEnum.FT_END_DATE, Caption="Early Finish", CaptionId="50680", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="EarlyStartDate", FieldType=FieldTypeEnum.FT_START_DATE, Caption="Early Start", CaptionId="50679", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="ExpectedFinishDate", FieldType=FieldTypeEnum.FT_END_DATE, Caption="Expected Finish", CaptionId="50685", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="FinishDate", FieldType=FieldTypeEnum.FT_END_DATE, Caption="Finish", CaptionId="40126", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="FloatPath", FieldType=FieldTypeEnum.FT_INT, Caption="Float Path", CaptionId="57335", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="FreeFloat", FieldType=FieldTypeEnum.FT_DURATION, Caption="Free Float", CaptionId="1309", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="Id", FieldType=FieldTypeEnum.FT_TEXT, Caption="Activity ID", CaptionId="1303", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="IsCritical", FieldType=FieldTypeEnum.FT_YESNO, Caption="Critical", CaptionId="3138", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="LaborUnitsPercentComplete", FieldType=FieldTypeEnum.FT_PERCENT, Caption="Labor Units % Complete", CaptionId="50739", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="LateFinishDate", FieldType=FieldTypeEnum.FT_END_DATE, Caption="Late Finish", CaptionId="50682", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="LateStartDate", FieldType=FieldTypeEnum.FT_START_DATE, Caption="Late Start", CaptionId="50681", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="LevelingPriority", FieldType=FieldTypeEnum.FT_STATICTYPE, Caption="Activity Leveling Priority", CaptionId="3116", CanSort=false, CanGroup=false, CanDisplay=false},
new FieldInfo() { FieldName="Name", FieldType=FieldTypeEnum.FT_TEXT, Caption="Activity Name", CaptionId="1158", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="NonLaborUnitsPercentComplete", FieldType=FieldTypeEnum.FT_PERCENT, Caption="Nonlabor Units % Complete", CaptionId="50740", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="ObjectId", FieldType=FieldTypeEnum.FT_INT, Caption="Task ID", CaptionId="50658", CanSort=false, CanGroup=false, CanDisplay=false},
new FieldInfo() { FieldName="PercentComplete", FieldType=FieldTypeEnum.FT_PERCENT, Caption="Activity % Complete", CaptionId="50742", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="PerformancePercentComplete", FieldType=FieldTypeEnum.FT_PERCENT, Caption="Performance % Complete", CaptionId="50761", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="PhysicalPercentComplete", FieldType=FieldTypeEnum.FT_PERCENT, Caption="Physical % Complete", CaptionId="50666", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="PlannedDuration", FieldType=FieldTypeEnum.FT_DURATION, Caption="Original Duration", CaptionId="40007", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="PlannedFinishDate", FieldType=FieldTypeEnum.FT_END_DATE, Caption="Planned Finish", CaptionId="1764", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="PlannedStartDate", FieldType=FieldTypeEnum.FT_START_DATE, Caption="Planned Start", CaptionId="1763", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="ProjectName", FieldType=FieldTypeEnum.FT_STRING, Caption="Project", CaptionId="10030", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="ProjectObjectId", FieldType=FieldTypeEnum.FT_INT, Caption="Project", CaptionId="10030", CanSort=false, CanGroup=false, CanDisplay=false},
new FieldInfo() { FieldName="RemainingDuration", FieldType=FieldTypeEnum.FT_DURATION, Caption="Remaining Duration", CaptionId="1305", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="RemainingEarlyFinishDate", FieldType=FieldTypeEnum.FT_END_DATE, Caption="Remaining Early Finish", CaptionId="50678", CanSort=false, CanGroup=false, CanDisplay=false},
new FieldInfo() { FieldName="RemainingEarlyStartDate", FieldType=FieldTypeEnum.FT_START_DATE, Caption="Remaining Early Start", CaptionId="50677", CanSort=false, CanGroup=false, CanDisplay=false},
new FieldInfo() { FieldName="RemainingFloat", FieldType=FieldTypeEnum.FT_DURATION, Caption="Remaining Float", CaptionId="50692", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="RemainingLateFinishDate", FieldType=FieldTypeEnum.FT_END_DATE, Caption="Remaining Late Finish", CaptionId="1759", CanSort=false, CanGroup=false, CanDisplay=false},
new FieldInfo() { FieldName="RemainingLateStartDate", FieldType=FieldTypeEnum.FT_START_DATE, Caption="Remaining Late Start", CaptionId="1758", CanSort=false, CanGroup=false, CanDisplay=false},
new FieldInfo() { FieldName="SchedulePercentComplete", FieldType=FieldTypeEnum.FT_PERCENT, Caption="Schedule % Complete", CaptionId="50311", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="StartDate", FieldType=FieldTypeEnum.FT_START_DATE, Caption="Start", CaptionId="40125", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="Status", FieldType=FieldTypeEnum.FT_STATICTYPE, Caption="Activity Status", CaptionId="1363", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="TotalFloat", FieldType=FieldTypeEnum.FT_DURATION, Caption="Total Float", CaptionId="1310", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="Type", FieldType=FieldTypeEnum.FT_STATICTYPE, Caption="Activity Type", CaptionId="1091", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="UnitsPercentComplete", FieldType=FieldTypeEnum.FT_PERCENT, Caption="Units % Complete", CaptionId="50741", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="WBSPath", FieldType=FieldTypeEnum.FT_STRING, Caption="WBS Path", CaptionId="57152", CanSort=true, CanGroup=true, CanDisplay=true},
new FieldInfo() { FieldName="WBSObjectId", FieldType=FieldTypeEnum.FT_INT, Caption="WBS", CaptionId="1237", CanSort=false, CanGroup=false, CanDisplay=false},
        };
    }
}
#pragma warning restore 1591
