using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Drarotro.Look.Domain {
    /// <summary>
    /// Represents a project summary with its activities, resources, and data dates.
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("LookT4", "1.1")]
	public class Project {
		public string ActivityDefaultActivityType { get; set; }
		public int? ActivityDefaultCalendarObjectId { get; set; }
		public int? ActivityDefaultCostAccountObjectId { get; set; }
		public string ActivityDefaultDurationType { get; set; }
		public string ActivityDefaultPercentCompleteType { get; set; }
		public double? ActivityDefaultPricePerUnit { get; set; }
		public bool? ActivityIdBasedOnSelectedActivity { get; set; }
		public int? ActivityIdIncrement { get; set; }
		public string ActivityIdPrefix { get; set; }
		public int? ActivityIdSuffix { get; set; }
		public bool? ActivityPercentCompleteBasedOnActivitySteps { get; set; }
		public bool? AddActualToRemaining { get; set; }
		public string AddedBy { get; set; }
		public bool? AllowNegativeActualUnitsFlag { get; set; }
		public double? AnnualDiscountRate { get; set; }
		public DateTime? AnticipatedFinishDate { get; set; }
		public DateTime? AnticipatedStartDate { get; set; }
		public bool? AssignmentDefaultDrivingFlag { get; set; }
		public string AssignmentDefaultRateType { get; set; }
		public DateTime? CheckOutDate { get; set; }
		public bool? CheckOutStatus { get; set; }
		public int? CheckOutUserObjectId { get; set; }
		public bool? ContainsSummaryData { get; set; }
		public bool? ContainsSummaryDataOnly { get; set; }
		public bool? CostQuantityRecalculateFlag { get; set; }
		public double? CriticalActivityFloatLimit { get; set; }
		public string CriticalActivityPathType { get; set; }
		public int? CurrentBaselineProjectObjectId { get; set; }
		public double? CurrentBudget { get; set; }
		public double? CurrentVariance { get; set; }
		public DateTime? DataDate { get; set; }
		public DateTime? DateAdded { get; set; }
		public string DefaultPriceTimeUnits { get; set; }
		public string DiscountApplicationPeriod { get; set; }
		public double? DistributedCurrentBudget { get; set; }
		public string EarnedValueComputeType { get; set; }
		public string EarnedValueETCComputeType { get; set; }
		public double? EarnedValueETCUserValue { get; set; }
		public double? EarnedValueUserPercent { get; set; }
		public bool? EnableSummarization { get; set; }
		public double? EstimatedWeight { get; set; }
		public DateTime? FinishDate { get; set; }
		public int? FiscalYearStartMonth { get; set; }
		public DateTime? ForecastFinishDate { get; set; }
		public DateTime? ForecastStartDate { get; set; }
		public string GUID { get; set; }
		public string Id { get; set; }
		public double? IndependentETCLaborUnits { get; set; }
		public double? IndependentETCTotalCost { get; set; }
		public string IntegratedType { get; set; }
		public DateTime? LastApplyActualsDate { get; set; }
		public int? LastFinancialPeriodObjectId { get; set; }
		public DateTime? LastSummarizedDate { get; set; }
		public int? LevelingPriority { get; set; }
		public bool? LinkActualToActualThisPeriod { get; set; }
		public bool? LinkPercentCompleteWithActual { get; set; }
		public bool? LinkPlannedAndAtCompletionFlag { get; set; }
		public bool? MSProjectManagedFlag { get; set; }
		public DateTime? MustFinishByDate { get; set; }
		public string Name { get; set; }
		public string OBSName { get; set; }
		public int? OBSObjectId { get; set; }
		public int? ObjectId { get; set; }
		public double? OriginalBudget { get; set; }
		public int? OwnerResourceObjectId { get; set; }
		public int? ParentEPSObjectId { get; set; }
		public DateTime? PlannedStartDate { get; set; }
		public bool? PrimaryResourcesCanMarkActivitiesAsCompleted { get; set; }
		public DateTime? ProjectForecastStartDate { get; set; }
		public double? ProposedBudget { get; set; }
		public bool? ResetPlannedToRemainingFlag { get; set; }
		public bool? ResourceCanBeAssignedToSameActivityMoreThanOnce { get; set; }
		public bool? ResourcesCanAssignThemselvesToActivities { get; set; }
		public bool? ResourcesCanEditAssignmentPercentComplete { get; set; }
		public bool? ResourcesCanMarkAssignmentAsCompleted { get; set; }
		public bool? ResourcesCanViewInactiveActivities { get; set; }
		public DateTime? ScheduledFinishDate { get; set; }
		public int? SourceProjectObjectId { get; set; }
		public DateTime? StartDate { get; set; }
		public string Status { get; set; }
		public int? StrategicPriority { get; set; }
		public int? SummarizeToWBSLevel { get; set; }
		public DateTime? SummarizedDataDate { get; set; }
		public double? SummaryAccountingVarianceByCost { get; set; }
		public double? SummaryAccountingVarianceByLaborUnits { get; set; }
		public int? SummaryActivityCount { get; set; }
		public double? SummaryActualDuration { get; set; }
		public double? SummaryActualExpenseCost { get; set; }
		public DateTime? SummaryActualFinishDate { get; set; }
		public double? SummaryActualLaborCost { get; set; }
		public double? SummaryActualLaborUnits { get; set; }
		public double? SummaryActualMaterialCost { get; set; }
		public double? SummaryActualNonLaborCost { get; set; }
		public double? SummaryActualNonLaborUnits { get; set; }
		public DateTime? SummaryActualStartDate { get; set; }
		public double? SummaryActualThisPeriodLaborCost { get; set; }
		public double? SummaryActualThisPeriodLaborUnits { get; set; }
		public double? SummaryActualThisPeriodMaterialCost { get; set; }
		public double? SummaryActualThisPeriodNonLaborCost { get; set; }
		public double? SummaryActualThisPeriodNonLaborUnits { get; set; }
		public double? SummaryActualTotalCost { get; set; }
		public double? SummaryActualValueByCost { get; set; }
		public double? SummaryActualValueByLaborUnits { get; set; }
		public double? SummaryAtCompletionDuration { get; set; }
		public double? SummaryAtCompletionExpenseCost { get; set; }
		public double? SummaryAtCompletionLaborCost { get; set; }
		public double? SummaryAtCompletionLaborUnits { get; set; }
		public double? SummaryAtCompletionMaterialCost { get; set; }
		public double? SummaryAtCompletionNonLaborCost { get; set; }
		public double? SummaryAtCompletionNonLaborUnits { get; set; }
		public double? SummaryAtCompletionTotalCost { get; set; }
		public int? SummaryBaselineCompletedActivityCount { get; set; }
		public double? SummaryBaselineDuration { get; set; }
		public double? SummaryBaselineExpenseCost { get; set; }
		public DateTime? SummaryBaselineFinishDate { get; set; }
		public int? SummaryBaselineInProgressActivityCount { get; set; }
		public double? SummaryBaselineLaborCost { get; set; }
		public double? SummaryBaselineLaborUnits { get; set; }
		public double? SummaryBaselineMaterialCost { get; set; }
		public double? SummaryBaselineNonLaborCost { get; set; }
		public double? SummaryBaselineNonLaborUnits { get; set; }
		public int? SummaryBaselineNotStartedActivityCount { get; set; }
		public DateTime? SummaryBaselineStartDate { get; set; }
		public double? SummaryBudgetAtCompletionByCost { get; set; }
		public double? SummaryBudgetAtCompletionByLaborUnits { get; set; }
		public int? SummaryCompletedActivityCount { get; set; }
		public double? SummaryCostPercentComplete { get; set; }
		public double? SummaryCostPerformanceIndexByCost { get; set; }
		public double? SummaryCostPerformanceIndexByLaborUnits { get; set; }
		public double? SummaryCostVarianceByCost { get; set; }
		public double? SummaryCostVarianceByLaborUnits { get; set; }
		public double? SummaryCostVarianceIndex { get; set; }
		public double? SummaryCostVarianceIndexByLaborUnits { get; set; }
		public double? SummaryDurationVariance { get; set; }
		public double? SummaryEarnedValueByCost { get; set; }
		public double? SummaryEarnedValueByLaborUnits { get; set; }
		public double? SummaryEstimateAtCompletionByCost { get; set; }
		public double? SummaryEstimateAtCompletionByLaborUnits { get; set; }
		public double? SummaryEstimateToCompleteByCost { get; set; }
		public double? SummaryEstimateToCompleteByLaborUnits { get; set; }
		public double? SummaryExpenseCostPercentComplete { get; set; }
		public int? SummaryInProgressActivityCount { get; set; }
		public double? SummaryLaborCostPercentComplete { get; set; }
		public double? SummaryLaborUnitsPercentComplete { get; set; }
		public string SummaryLevel { get; set; }
		public double? SummaryMaterialCostPercentComplete { get; set; }
		public double? SummaryNonLaborCostPercentComplete { get; set; }
		public double? SummaryNonLaborUnitsPercentComplete { get; set; }
		public int? SummaryNotStartedActivityCount { get; set; }
		public double? SummaryPerformancePercentCompleteByCost { get; set; }
		public double? SummaryPlannedValueByCost { get; set; }
		public double? SummaryPlannedValueByLaborUnits { get; set; }
		public double? SummaryRemainingDuration { get; set; }
		public double? SummaryRemainingExpenseCost { get; set; }
		public DateTime? SummaryRemainingFinishDate { get; set; }
		public double? SummaryRemainingLaborCost { get; set; }
		public double? SummaryRemainingLaborUnits { get; set; }
		public double? SummaryRemainingMaterialCost { get; set; }
		public double? SummaryRemainingNonLaborCost { get; set; }
		public double? SummaryRemainingNonLaborUnits { get; set; }
		public DateTime? SummaryRemainingStartDate { get; set; }
		public double? SummaryRemainingTotalCost { get; set; }
		public double? SummarySchedulePercentComplete { get; set; }
		public double? SummarySchedulePerformanceIndexByCost { get; set; }
		public double? SummarySchedulePerformanceIndexByLaborUnits { get; set; }
		public double? SummaryScheduleVarianceByCost { get; set; }
		public double? SummaryScheduleVarianceByLaborUnits { get; set; }
		public double? SummaryScheduleVarianceIndex { get; set; }
		public double? SummaryScheduleVarianceIndexByLaborUnits { get; set; }
		public double? SummaryToCompletePerformanceIndexByCost { get; set; }
		public double? SummaryTotalFloat { get; set; }
		public double? SummaryUnitsPercentComplete { get; set; }
		public double? SummaryVarianceAtCompletionByLaborUnits { get; set; }
		public double? TotalBenefitPlan { get; set; }
		public double? TotalBenefitPlanTally { get; set; }
		public double? TotalSpendingPlan { get; set; }
		public double? TotalSpendingPlanTally { get; set; }
		public double? UnallocatedBudget { get; set; }
		public double? UndistributedCurrentVariance { get; set; }
		public bool? UseProjectBaselineForEarnedValue { get; set; }
		public string WBSCodeSeparator { get; set; }
		public int? WBSObjectId { get; set; }
		public string WebSiteRootDirectory { get; set; }
		public string WebSiteURL { get; set; }
		[XmlElement(ElementName="Calendar")]
		public List<Calendar> Calendar { get; set; }
		[XmlElement(ElementName="WBS")]
		public List<WBS> WBS { get; set; }
		[XmlElement(ElementName="ProjectResource")]
		public List<ProjectResource> ProjectResource { get; set; }
		[XmlElement(ElementName="ProjectBudgetChangeLog")]
		public List<ProjectBudgetChangeLog> ProjectBudgetChangeLog { get; set; }
		[XmlElement(ElementName="ProjectRisk")]
		public List<ProjectRisk> ProjectRisk { get; set; }
		[XmlElement(ElementName="WBSMilestone")]
		public List<WBSMilestone> WBSMilestone { get; set; }
		[XmlElement(ElementName="ProjectNote")]
		public List<ProjectNote> ProjectNote { get; set; }
		[XmlElement(ElementName="ProjectThreshold")]
		public List<ProjectThreshold> ProjectThreshold { get; set; }
		[XmlElement(ElementName="ProjectSpendingPlan")]
		public List<ProjectSpendingPlan> ProjectSpendingPlan { get; set; }
		[XmlElement(ElementName="ProjectFunding")]
		public List<ProjectFunding> ProjectFunding { get; set; }
		[XmlElement(ElementName="ProjectEstimate")]
		public List<ProjectEstimate> ProjectEstimate { get; set; }
		[XmlElement(ElementName="ActivityCodeType")]
		public List<ActivityCodeType> ActivityCodeType { get; set; }
		[XmlElement(ElementName="ActivityCode")]
		public List<ActivityCode> ActivityCode { get; set; }
		[XmlElement(ElementName="Activity")]
		public List<Activity> Activity { get; set; }
		[XmlElement(ElementName="ResourceAssignment")]
		public List<ResourceAssignment> ResourceAssignment { get; set; }
		[XmlElement(ElementName="ActivityExpense")]
		public List<ActivityExpense> ActivityExpense { get; set; }
		[XmlElement(ElementName="ActivityNote")]
		public List<ActivityNote> ActivityNote { get; set; }
		[XmlElement(ElementName="ActivityStep")]
		public List<ActivityStep> ActivityStep { get; set; }
		[XmlElement(ElementName="Relationship")]
		public List<Relationship> Relationship { get; set; }
		[XmlElement(ElementName="ActivityPeriodActual")]
		public List<ActivityPeriodActual> ActivityPeriodActual { get; set; }
		[XmlElement(ElementName="ProjectIssue")]
		public List<ProjectIssue> ProjectIssue { get; set; }
		[XmlElement(ElementName="ResourceAssignmentPeriodActual")]
		public List<ResourceAssignmentPeriodActual> ResourceAssignmentPeriodActual { get; set; }
		[XmlElement(ElementName="Document")]
		public List<Document> Document { get; set; }
		[XmlElement(ElementName="ProjectDocument")]
		public List<ProjectDocument> ProjectDocument { get; set; }
		public static class ProjectMetadata {
			public const string CaptionId = "1237";
			public const string CaptionIdPlural = "1237";
			public const string AnticipatedFinishDate = "1788";
			public const string AnticipatedStartDate = "1787";
			public const string ContainsSummaryData = "1772";
			public const string CurrentBudget = "1773";
			public const string CurrentVariance = "1779";
			public const string DataDate = "30584";
			public const string DistributedCurrentBudget = "1785";
			public const string EarnedValueComputeType = "50911";
			public const string EarnedValueETCComputeType = "50912";
			public const string EarnedValueETCUserValue = "50913";
			public const string EarnedValueUserPercent = "50915";
			public const string EstimatedWeight = "50670";
			public const string FinishDate = "40126";
			public const string ForecastFinishDate = "1790";
			public const string ForecastStartDate = "1789";
			public const string GUID = "52274";
			public const string IndependentETCLaborUnits = "1784";
			public const string IndependentETCTotalCost = "1783";
			public const string Name = "30358";
			public const string OBSObjectId = "30575";
			public const string ObjectId = "10030";
			public const string OriginalBudget = "1782";
			public const string ProposedBudget = "1774";
			public const string StartDate = "40125";
			public const string Status = "10029";
			public const string SummaryAccountingVarianceByCost = "50295";
			public const string SummaryActivityCount = "1426";
			public const string SummaryActualTotalCost = "50706";
			public const string SummaryActualValueByCost = "1074";
			public const string SummaryAtCompletionExpenseCost = "50725";
			public const string SummaryAtCompletionLaborCost = "50724";
			public const string SummaryAtCompletionLaborUnits = "50699";
			public const string SummaryAtCompletionMaterialCost = "57240";
			public const string SummaryAtCompletionNonLaborCost = "50723";
			public const string SummaryAtCompletionNonLaborUnits = "50700";
			public const string SummaryAtCompletionTotalCost = "50726";
			public const string SummaryBudgetAtCompletionByCost = "50298";
			public const string SummaryCostPercentComplete = "50718";
			public const string SummaryCostPerformanceIndexByCost = "50304";
			public const string SummaryCostPerformanceIndexByLaborUnits = "51659";
			public const string SummaryCostVarianceByCost = "50296";
			public const string SummaryCostVarianceIndex = "50307";
			public const string SummaryCostVarianceIndexByLaborUnits = "51660";
			public const string SummaryEstimateAtCompletionByCost = "50769";
			public const string SummaryEstimateAtCompletionByLaborUnits = "51658";
			public const string SummaryExpenseCostPercentComplete = "50717";
			public const string SummaryLaborCostPercentComplete = "50715";
			public const string SummaryLaborUnitsPercentComplete = "50739";
			public const string SummaryMaterialCostPercentComplete = "57243";
			public const string SummaryNonLaborCostPercentComplete = "50716";
			public const string SummaryNonLaborUnitsPercentComplete = "50740";
			public const string SummaryPerformancePercentCompleteByCost = "50761";
			public const string SummaryRemainingTotalCost = "50710";
			public const string SummarySchedulePercentComplete = "50311";
			public const string SummarySchedulePerformanceIndexByCost = "50308";
			public const string SummarySchedulePerformanceIndexByLaborUnits = "51661";
			public const string SummaryScheduleVarianceIndex = "50305";
			public const string SummaryScheduleVarianceIndexByLaborUnits = "51662";
			public const string SummaryToCompletePerformanceIndexByCost = "2832";
			public const string SummaryUnitsPercentComplete = "50741";
			public const string SummaryVarianceAtCompletionByLaborUnits = "51666";
			public const string TotalBenefitPlan = "1776";
			public const string TotalBenefitPlanTally = "1778";
			public const string TotalSpendingPlan = "1775";
			public const string TotalSpendingPlanTally = "1777";
			public const string UnallocatedBudget = "1781";
			public const string UndistributedCurrentVariance = "1780";
		}
	}
}
