using System.Linq;

namespace Drarotro.Look.Domain
{
    #region Activity

    [System.CodeDom.Compiler.GeneratedCode("LookT4", "1.2")]
    public class Activity
    {
        #region Activity.Fields

        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? AccountingVariance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? AccountingVarianceLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DURATION)]
        public double? ActualDuration { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? ActualExpenseCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_END_DATE)]
        public System.DateTime? ActualFinishDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? ActualLaborCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? ActualLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? ActualMaterialCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? ActualNonLaborCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? ActualNonLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_START_DATE)]
        public System.DateTime? ActualStartDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? ActualThisPeriodLaborCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? ActualThisPeriodLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? ActualThisPeriodMaterialCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? ActualThisPeriodNonLaborCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? ActualThisPeriodNonLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? ActualTotalCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DURATION)]
        public double? AtCompletionDuration { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? AtCompletionExpenseCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? AtCompletionLaborCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? AtCompletionLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? AtCompletionLaborUnitsVariance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? AtCompletionMaterialCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? AtCompletionNonLaborCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? AtCompletionNonLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? AtCompletionTotalCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? AtCompletionVariance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_YESNO)]
        public bool? AutoComputeActuals { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DURATION)]
        public double? Baseline1Duration { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_END_DATE)]
        public System.DateTime? Baseline1FinishDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? Baseline1PlannedExpenseCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? Baseline1PlannedLaborCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? Baseline1PlannedLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? Baseline1PlannedMaterialCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? Baseline1PlannedNonLaborCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? Baseline1PlannedNonLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? Baseline1PlannedTotalCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_START_DATE)]
        public System.DateTime? Baseline1StartDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DURATION)]
        public double? BaselineDuration { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_END_DATE)]
        public System.DateTime? BaselineFinishDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? BaselinePlannedExpenseCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? BaselinePlannedLaborCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? BaselinePlannedLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? BaselinePlannedMaterialCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? BaselinePlannedNonLaborCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? BaselinePlannedNonLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? BaselinePlannedTotalCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_START_DATE)]
        public System.DateTime? BaselineStartDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? BudgetAtCompletion { get; set; }
        public System.String CalendarName { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_INT)]
        public int? CalendarObjectId { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_PERCENT)]
        public double? CostPercentComplete { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_FLOAT_2_DECIMALS)]
        public double? CostPerformanceIndex { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_FLOAT_2_DECIMALS)]
        public double? CostPerformanceIndexLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? CostVariance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_FLOAT_2_DECIMALS)]
        public double? CostVarianceIndex { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_FLOAT_2_DECIMALS)]
        public double? CostVarianceIndexLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? CostVarianceLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_START_DATE)]
        public System.DateTime? CreateDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_TEXT)]
        public System.String CreateUser { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DURATION)]
        public double? Duration1Variance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_PERCENT)]
        public double? DurationPercentComplete { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_STATICTYPE)]
        public DurationTypeEnum DurationType { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DURATION)]
        public double? DurationVariance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_END_DATE)]
        public System.DateTime? EarlyFinishDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_START_DATE)]
        public System.DateTime? EarlyStartDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? EarnedValueCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? EarnedValueLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? EstimateAtCompletionCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? EstimateAtCompletionLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? EstimateToComplete { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? EstimateToCompleteLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_FLOAT)]
        public double? EstimatedWeight { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_END_DATE)]
        public System.DateTime? ExpectedFinishDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? ExpenseCost1Variance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_PERCENT)]
        public double? ExpenseCostPercentComplete { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? ExpenseCostVariance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DATETIME)]
        public System.DateTime? ExternalEarlyStartDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DATETIME)]
        public System.DateTime? ExternalLateFinishDate { get; set; }
        public System.String Feedback { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_END_DATE)]
        public System.DateTime? FinishDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DURATION)]
        public double? FinishDate1Variance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DURATION)]
        public double? FinishDateVariance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_INT)]
        public int? FloatPath { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_INT)]
        public int? FloatPathOrder { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DURATION)]
        public double? FreeFloat { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_TEXT)]
        public System.String GUID { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_TEXT)]
        public System.String Id { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_YESNO)]
        public bool? IsCritical { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_YESNO)]
        public bool? IsLongestPath { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_YESNO)]
        public bool? IsNewFeedback { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? LaborCost1Variance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_PERCENT)]
        public double? LaborCostPercentComplete { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? LaborCostVariance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? LaborUnits1Variance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_PERCENT)]
        public double? LaborUnitsPercentComplete { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? LaborUnitsVariance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_START_DATE)]
        public System.DateTime? LastUpdateDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_TEXT)]
        public System.String LastUpdateUser { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_END_DATE)]
        public System.DateTime? LateFinishDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_START_DATE)]
        public System.DateTime? LateStartDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_STATICTYPE)]
        public LevelingPriorityEnum LevelingPriority { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? MaterialCost1Variance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_PERCENT)]
        public double? MaterialCostPercentComplete { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? MaterialCostVariance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_TEXT)]
        public System.String Name { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? NonLaborCost1Variance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_PERCENT)]
        public double? NonLaborCostPercentComplete { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? NonLaborCostVariance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? NonLaborUnits1Variance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_PERCENT)]
        public double? NonLaborUnitsPercentComplete { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? NonLaborUnitsVariance { get; set; }
        public System.String NotesToResources { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_INT)]
        public int? ObjectId { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_PERCENT)]
        public double? PercentComplete { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_STATICTYPE)]
        public PercentCompleteTypeEnum PercentCompleteType { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_PERCENT)]
        public double? PerformancePercentComplete { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_PERCENT)]
        public double? PhysicalPercentComplete { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DURATION)]
        public double? PlannedDuration { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? PlannedExpenseCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_END_DATE)]
        public System.DateTime? PlannedFinishDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? PlannedLaborCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? PlannedLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? PlannedMaterialCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? PlannedNonLaborCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? PlannedNonLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_START_DATE)]
        public System.DateTime? PlannedStartDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? PlannedTotalCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? PlannedValueCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? PlannedValueLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_START_DATE)]
        public System.DateTime? PrimaryConstraintDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_STATICTYPE)]
        public System.String PrimaryConstraintType { get; set; }
        public System.String PrimaryResourceId { get; set; }
        public System.String PrimaryResourceName { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_INT)]
        public int? PrimaryResourceObjectId { get; set; }
        public System.String ProjectId { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_STRING)]
        public System.String ProjectName { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_INT)]
        public int? ProjectObjectId { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DURATION)]
        public double? RemainingDuration { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_END_DATE)]
        public System.DateTime? RemainingEarlyFinishDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_START_DATE)]
        public System.DateTime? RemainingEarlyStartDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? RemainingExpenseCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DURATION)]
        public double? RemainingFloat { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? RemainingLaborCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? RemainingLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_END_DATE)]
        public System.DateTime? RemainingLateFinishDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_START_DATE)]
        public System.DateTime? RemainingLateStartDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? RemainingMaterialCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? RemainingNonLaborCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? RemainingNonLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? RemainingTotalCost { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_START_DATE)]
        public System.DateTime? ResumeDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_END_DATE)]
        public System.DateTime? ReviewFinishDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_STATICTYPE)]
        public ReviewStatusEnum ReviewStatus { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_PERCENT)]
        public double? SchedulePercentComplete { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_FLOAT_2_DECIMALS)]
        public double? SchedulePerformanceIndex { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_FLOAT_2_DECIMALS)]
        public double? SchedulePerformanceIndexLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? ScheduleVariance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_FLOAT_2_DECIMALS)]
        public double? ScheduleVarianceIndex { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_FLOAT_2_DECIMALS)]
        public double? ScheduleVarianceIndexLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_QTY)]
        public double? ScheduleVarianceLaborUnits { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_START_DATE)]
        public System.DateTime? SecondaryConstraintDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_STATICTYPE)]
        public System.String SecondaryConstraintType { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_START_DATE)]
        public System.DateTime? StartDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DURATION)]
        public double? StartDate1Variance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DURATION)]
        public double? StartDateVariance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_STATICTYPE)]
        public ActivityStatusEnum Status { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_END_DATE)]
        public System.DateTime? SuspendDate { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_FLOAT_2_DECIMALS)]
        public double? ToCompletePerformanceIndex { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? TotalCost1Variance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_MONEY)]
        public double? TotalCostVariance { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_DURATION)]
        public double? TotalFloat { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_STATICTYPE)]
        public ActivityTypeEnum Type { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_PERCENT)]
        public double? UnitsPercentComplete { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_STRING)]
        public System.String WBSPath { get; set; }
        public System.String WBSCode { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_STRING)]
        public System.String WBSName { get; set; }
        [FieldType(FieldType = FieldTypeEnum.FT_INT)]
        public int? WBSObjectId { get; set; }

        #endregion

        #region Activity.AdditionalFields

        [System.Xml.Serialization.XmlElement(ElementName = "CodeAssignment")]
        public System.Collections.Generic.List<CodeAssignment> CodeAssignment { get; set; }
        public ActivityCode this[int typeId]
        {
            get
            {
                var query = from x in this.CodeAssignment
                            where x.TypeObjectId == typeId
                            select x;

                if (query.Take(1).Count() == 0)
                    return new ActivityCode();
                else
                    return query.Take(1).First().ActivityCode;
            }
        }
        public bool IsMilestone
        {
            get { return this.Type == ActivityTypeEnum.TT_Mile || this.Type == ActivityTypeEnum.TT_FinMile; }
        }

        #endregion

        #region Activity.Metadata

        public static class ActivityMetadata
        {
            public const string CaptionId = "1090";
            public const string CaptionIdPlural = "1331";

            public const string AccountingVariance = "50295";
            public const string AccountingVarianceLaborUnits = "51663";
            public const string ActualDuration = "50733";
            public const string ActualExpenseCost = "50705";
            public const string ActualFinishDate = "50676";
            public const string ActualLaborCost = "50703";
            public const string ActualLaborUnits = "50693";
            public const string ActualMaterialCost = "57238";
            public const string ActualNonLaborCost = "50704";
            public const string ActualNonLaborUnits = "50694";
            public const string ActualStartDate = "50675";
            public const string ActualThisPeriodLaborCost = "57067";
            public const string ActualThisPeriodLaborUnits = "57064";
            public const string ActualThisPeriodMaterialCost = "57239";
            public const string ActualThisPeriodNonLaborCost = "57068";
            public const string ActualThisPeriodNonLaborUnits = "57065";
            public const string ActualTotalCost = "50706";
            public const string AtCompletionDuration = "50737";
            public const string AtCompletionExpenseCost = "50725";
            public const string AtCompletionLaborCost = "50724";
            public const string AtCompletionLaborUnits = "50699";
            public const string AtCompletionLaborUnitsVariance = "51666";
            public const string AtCompletionMaterialCost = "57240";
            public const string AtCompletionNonLaborCost = "50723";
            public const string AtCompletionNonLaborUnits = "50700";
            public const string AtCompletionTotalCost = "50726";
            public const string AtCompletionVariance = "50306";
            public const string AutoComputeActuals = "50802";
            public const string Baseline1Duration = "54007";
            public const string Baseline1FinishDate = "50684";
            public const string Baseline1PlannedExpenseCost = "54006";
            public const string Baseline1PlannedLaborCost = "54003";
            public const string Baseline1PlannedLaborUnits = "54001";
            public const string Baseline1PlannedMaterialCost = "54008";
            public const string Baseline1PlannedNonLaborCost = "54004";
            public const string Baseline1PlannedNonLaborUnits = "54002";
            public const string Baseline1PlannedTotalCost = "54005";
            public const string Baseline1StartDate = "50683";
            public const string BaselineDuration = "50688";
            public const string BaselineFinishDate = "57373";
            public const string BaselinePlannedExpenseCost = "50714";
            public const string BaselinePlannedLaborCost = "50712";
            public const string BaselinePlannedLaborUnits = "50697";
            public const string BaselinePlannedMaterialCost = "57237";
            public const string BaselinePlannedNonLaborCost = "50713";
            public const string BaselinePlannedNonLaborUnits = "50698";
            public const string BaselinePlannedTotalCost = "50711";
            public const string BaselineStartDate = "57372";
            public const string BudgetAtCompletion = "50298";
            public const string CalendarObjectId = "1104";
            public const string CostPercentComplete = "50718";
            public const string CostPerformanceIndex = "50304";
            public const string CostPerformanceIndexLaborUnits = "51659";
            public const string CostVariance = "50296";
            public const string CostVarianceIndex = "50307";
            public const string CostVarianceIndexLaborUnits = "51660";
            public const string CostVarianceLaborUnits = "51664";
            public const string CreateDate = "57375";
            public const string CreateUser = "20036";
            public const string Duration1Variance = "57440";
            public const string DurationPercentComplete = "50738";
            public const string DurationType = "1111";
            public const string DurationVariance = "51646";
            public const string EarlyFinishDate = "50680";
            public const string EarlyStartDate = "50679";
            public const string EarnedValueCost = "30688";
            public const string EarnedValueLaborUnits = "1760";
            public const string EstimateAtCompletionCost = "50769";
            public const string EstimateAtCompletionLaborUnits = "51658";
            public const string EstimateToComplete = "1247";
            public const string EstimateToCompleteLaborUnits = "1762";
            public const string EstimatedWeight = "50670";
            public const string ExpectedFinishDate = "50685";
            public const string ExpenseCost1Variance = "57437";
            public const string ExpenseCostPercentComplete = "50717";
            public const string ExpenseCostVariance = "51643";
            public const string ExternalEarlyStartDate = "57467";
            public const string ExternalLateFinishDate = "57468";
            public const string FinishDate = "40126";
            public const string FinishDate1Variance = "57439";
            public const string FinishDateVariance = "51645";
            public const string FloatPath = "57335";
            public const string FloatPathOrder = "57461";
            public const string FreeFloat = "1309";
            public const string GUID = "52274";
            public const string Id = "1303";
            public const string IsCritical = "3138";
            public const string IsLongestPath = "57083";
            public const string IsNewFeedback = "1370";
            public const string LaborCost1Variance = "57434";
            public const string LaborCostPercentComplete = "50715";
            public const string LaborCostVariance = "51640";
            public const string LaborUnits1Variance = "57432";
            public const string LaborUnitsPercentComplete = "50739";
            public const string LaborUnitsVariance = "51638";
            public const string LastUpdateDate = "57377";
            public const string LastUpdateUser = "57378";
            public const string LateFinishDate = "50682";
            public const string LateStartDate = "50681";
            public const string LevelingPriority = "3116";
            public const string MaterialCost1Variance = "57441";
            public const string MaterialCostPercentComplete = "57243";
            public const string MaterialCostVariance = "57242";
            public const string Name = "1158";
            public const string NonLaborCost1Variance = "57435";
            public const string NonLaborCostPercentComplete = "50716";
            public const string NonLaborCostVariance = "51641";
            public const string NonLaborUnits1Variance = "57433";
            public const string NonLaborUnitsPercentComplete = "50740";
            public const string NonLaborUnitsVariance = "51639";
            public const string ObjectId = "50658";
            public const string PercentComplete = "50742";
            public const string PercentCompleteType = "50665";
            public const string PerformancePercentComplete = "50761";
            public const string PhysicalPercentComplete = "50666";
            public const string PlannedDuration = "40007";
            public const string PlannedFinishDate = "1764";
            public const string PlannedStartDate = "1763";
            public const string PlannedValueCost = "30687";
            public const string PlannedValueLaborUnits = "1761";
            public const string PrimaryConstraintDate = "1195";
            public const string PrimaryConstraintType = "1196";
            public const string PrimaryResourceObjectId = "1138";
            public const string ProjectName = "10030";
            public const string ProjectObjectId = "10030";
            public const string RemainingDuration = "1305";
            public const string RemainingEarlyFinishDate = "50678";
            public const string RemainingEarlyStartDate = "50677";
            public const string RemainingExpenseCost = "50709";
            public const string RemainingFloat = "50692";
            public const string RemainingLaborCost = "50707";
            public const string RemainingLaborUnits = "50695";
            public const string RemainingLateFinishDate = "1759";
            public const string RemainingLateStartDate = "1758";
            public const string RemainingMaterialCost = "57241";
            public const string RemainingNonLaborCost = "50708";
            public const string RemainingNonLaborUnits = "50696";
            public const string RemainingTotalCost = "50710";
            public const string ResumeDate = "57314";
            public const string ReviewFinishDate = "50674";
            public const string ReviewStatus = "50673";
            public const string SchedulePercentComplete = "50311";
            public const string SchedulePerformanceIndex = "50308";
            public const string SchedulePerformanceIndexLaborUnits = "51661";
            public const string ScheduleVariance = "50299";
            public const string ScheduleVarianceIndex = "50305";
            public const string ScheduleVarianceIndexLaborUnits = "51662";
            public const string ScheduleVarianceLaborUnits = "51665";
            public const string SecondaryConstraintDate = "3769";
            public const string SecondaryConstraintType = "3770";
            public const string StartDate = "40125";
            public const string StartDate1Variance = "57438";
            public const string StartDateVariance = "51644";
            public const string Status = "1363";
            public const string SuspendDate = "57313";
            public const string ToCompletePerformanceIndex = "2832";
            public const string TotalCost1Variance = "57436";
            public const string TotalCostVariance = "51642";
            public const string TotalFloat = "1310";
            public const string Type = "1091";
            public const string UnitsPercentComplete = "50741";
            public const string WBSPath = "57152";
            public const string WBSCode = "1237";
            public const string WBSName = "30358";
            public const string WBSObjectId = "1237";
        }

        #endregion
    }

    #endregion
}
