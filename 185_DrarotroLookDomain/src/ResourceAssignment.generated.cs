namespace Drarotro.Look.Domain
{
    using System;
    using System.Linq;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Resource Assignment
    /// Resource assignment between a resource and activity. This class is used for other resource types besides 'Labor'. Labor uses the ResourceAssignmentLabor class or PortfolioLabor. 
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class ResourceAssignment
    {
        /// <summary>
        /// Activity ID
        /// Short name of the activity associated with the resource/role
        /// </summary>
        public string ActivityId { get; set; }
        
        /// <summary>
        /// Activity Name
        /// Full name of the activity associated with the resource/role
        /// </summary>
        public string ActivityName { get; set; }
        
        /// <summary>
        /// Activity Object ID
        /// Unique identifier of the activity associated with the resource assignment
        /// </summary>
        public Nullable<int> ActivityObjectId { get; set; }
        
        /// <summary>
        /// Cost
        /// Actual cost incurred on the activity
        /// </summary>
        public Nullable<double> ActualCost { get; set; }
        
        /// <summary>
        /// Actual Curve
        /// Method used to spread actual value and cost across time periods: 1 - Uniform, 2 - Early, 3 - Late, 4 - Front Back Loaded, 5 - Front Bell, 6 - Back Bell
        /// </summary>
        public string ActualCurve { get; set; }
        
        /// <summary>
        /// Actual Duration
        /// Duration from actual start through to finish date
        /// </summary>
        public Nullable<double> ActualDuration { get; set; }
        
        /// <summary>
        /// Actual Finish
        /// Date the activity was completed
        /// </summary>
        public Nullable<System.DateTime> ActualFinishDate { get; set; }
        
        /// <summary>
        /// Actual Overtime Cost
        /// Cost incurred for work performed outside normal working times
        /// </summary>
        public Nullable<double> ActualOvertimeCost { get; set; }
        
        /// <summary>
        /// Actual Overtime Units
        /// Units incurred for work performed outside normal working times
        /// </summary>
        public Nullable<double> ActualOvertimeUnits { get; set; }
        
        /// <summary>
        /// Actual Regular Cost
        /// Cost incurred for work performed within normal working times
        /// </summary>
        public Nullable<double> ActualRegularCost { get; set; }
        
        /// <summary>
        /// Actual Regular Units
        /// Units incurred for work performed within normal working times
        /// </summary>
        public Nullable<double> ActualRegularUnits { get; set; }
        
        /// <summary>
        /// Actual Start
        /// Date the activity began
        /// </summary>
        public Nullable<System.DateTime> ActualStartDate { get; set; }
        
        /// <summary>
        /// Actual This Period
        /// Actual unit amount accrued during the current period
        /// </summary>
        public Nullable<double> ActualThisPeriodCost { get; set; }
        
        /// <summary>
        /// Actual This Period Units
        /// Actual cost amount accrued during the current period
        /// </summary>
        public Nullable<double> ActualThisPeriodUnits { get; set; }
        
        /// <summary>
        /// Unit
        /// A unit of measurement factor used to assign the amount of time it will take an individual to accomplish an activity 
        /// </summary>
        public Nullable<double> ActualUnits { get; set; }
        
        /// <summary>
        /// At Completion Cost
        /// Forecasted cost for completing the activity
        /// </summary>
        public Nullable<double> AtCompletionCost { get; set; }
        
        /// <summary>
        /// At Completion Duration
        /// Forecasted duration for completing the activity
        /// </summary>
        public Nullable<double> AtCompletionDuration { get; set; }
        
        /// <summary>
        /// At Completion Unit
        /// Forecasted amount of time required to complete the activity
        /// </summary>
        public Nullable<double> AtCompletionUnits { get; set; }
        
        /// <summary>
        /// Calculate current actuals from completed quantity
        /// Indicates whether link overwrite actual units & costs with completed quantity to get the most current actual values
        /// </summary>
        public Nullable<bool> AutoComputeActuals { get; set; }
        
        /// <summary>
        /// Calendar Object ID
        /// Unique identifier that represents a calendar where an activity is associated
        /// </summary>
        public Nullable<int> CalendarObjectId { get; set; }
        
        /// <summary>
        /// Account ID
        /// Unique identifier or number that is associated with a cost account
        /// </summary>
        public string CostAccountId { get; set; }
        
        /// <summary>
        /// Cost Account Name
        /// Description of the cost account
        /// </summary>
        public string CostAccountName { get; set; }
        
        /// <summary>
        /// Cost Account Object ID
        /// Unique identifier of the cost account
        /// </summary>
        public Nullable<int> CostAccountObjectId { get; set; }
        
        /// <summary>
        /// Created
        /// Date the object was created
        /// </summary>
        public Nullable<System.DateTime> CreateDate { get; set; }
        
        /// <summary>
        /// Created By
        /// User name of the individual who created the object
        /// </summary>
        public string CreateUser { get; set; }
        
        /// <summary>
        /// Driving
        /// Indicates whether this resource assignment's planned dates are driving the project's scheduled dates
        /// </summary>
        public Nullable<bool> DrivingActivityDatesFlag { get; set; }
        
        /// <summary>
        /// Global Unique Identifier
        /// Global Unique identifier
        /// </summary>
        public string GUID { get; set; }
        
        /// <summary>
        /// Active
        /// Indicates whether the object is active
        /// </summary>
        public Nullable<bool> IsActive { get; set; }
        
        /// <summary>
        /// Is Roadmap Link
        /// Indicates whether a resource or role assignment (also referred to as a link) has a valid activity object id
        /// </summary>
        public Nullable<bool> IsCostUnitsLinked { get; set; }
        
        /// <summary>
        /// Overtime Allowed
        /// Indicates whether reporting and planning for overtime is permitted
        /// </summary>
        public Nullable<bool> IsOvertimeAllowed { get; set; }
        
        /// <summary>
        /// ID
        /// Resource ID or Role ID for this resource or role assignment
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// Overtime Factor
        /// Factor cost is multiplied by to determine overtime cost
        /// </summary>
        public Nullable<double> OvertimeFactor { get; set; }
        
        /// <summary>
        /// Pending Actual Overtime Units
        /// Pending actual overtime unit amount reported to be incurred for work performed outside normal working times
        /// </summary>
        public Nullable<double> PendingActualOvertimeUnits { get; set; }
        
        /// <summary>
        /// Pending Actual Regular Unit
        /// Pending actual unit amount reported to be incurred for work performed within normal working times
        /// </summary>
        public Nullable<double> PendingActualRegularUnits { get; set; }
        
        /// <summary>
        /// Pending Physical %
        /// Percent of the activity's planned work that is complete for the pending timesheet period
        /// </summary>
        public Nullable<double> PendingPercentComplete { get; set; }
        
        /// <summary>
        /// Pending Remaining Unit
        /// Amount of time required to complete the activity in accordance with the pending timesheet period data date
        /// </summary>
        public Nullable<double> PendingRemainingUnits { get; set; }
        
        /// <summary>
        /// Planned Cost
        /// Planned cost of the activity
        /// </summary>
        public Nullable<double> PlannedCost { get; set; }
        
        /// <summary>
        /// Planned Curve
        /// Method used to spread planned values and costs across time periods: 1 - Uniform, 2 - Early, 3 - Late, 4 - Front Back Loaded, 5 - Front Bell, 6 - Back Bell
        /// </summary>
        public string PlannedCurve { get; set; }
        
        /// <summary>
        /// Planned Finish
        /// Planned date the activity is to be finished
        /// </summary>
        public Nullable<System.DateTime> PlannedFinishDate { get; set; }
        
        /// <summary>
        /// Planned Lag
        /// Amount of time the activity is to be delayed
        /// </summary>
        public Nullable<double> PlannedLag { get; set; }
        
        /// <summary>
        /// Planned Start
        /// Planned date the activity is to begin
        /// </summary>
        public Nullable<System.DateTime> PlannedStartDate { get; set; }
        
        /// <summary>
        /// Planned Unit
        /// Planned amount of time anticipated to be needed to complete the activity
        /// </summary>
        public Nullable<double> PlannedUnits { get; set; }
        
        /// <summary>
        /// Unit/Time
        /// Average planned amount of units that the resource will complete, e.g., 8 hours per day or 40 hours per week.
        /// </summary>
        public Nullable<double> PlannedUnitsPerTime { get; set; }
        
        /// <summary>
        /// Price
        /// Amount an organization charges or is charged for each unit of the resource's measurement
        /// </summary>
        public Nullable<double> PricePerUnit { get; set; }
        
        /// <summary>
        /// Prior Actual Overtime Units
        /// Total previously approved and reported actual overtime unit amounts for work performed outside normal working times
        /// </summary>
        public Nullable<double> PriorActualOvertimeUnits { get; set; }
        
        /// <summary>
        /// Prior Actual Regular Units
        /// Total previously approved and reported actual unit amounts for work performed within normal working times
        /// </summary>
        public Nullable<double> PriorActualRegularUnits { get; set; }
        
        /// <summary>
        /// Proficiency Level
        /// Indicates the skill level of a resource on an assignment. The proficiency level is indicative of cost and other planning decisions made associated to the assignment
        /// </summary>
        public string Proficiency { get; set; }
        
        /// <summary>
        /// Project ID
        /// Unique identifier or number that is associated with a project this resource assignment belongs to
        /// </summary>
        public string ProjectId { get; set; }
        
        /// <summary>
        /// Project Object ID
        /// Unique identifier of the project this resource assignment belongs to
        /// </summary>
        public Nullable<int> ProjectObjectId { get; set; }
        
        /// <summary>
        /// Rate Source
        /// Indicates whether the price per unit for the resource assignment was specified at the resource or role level e.g., rate at resource level etc.
        /// </summary>
        public string RateSource { get; set; }
        
        /// <summary>
        /// Rate Type
        /// Identifies the rate associated with the resource assignment: 1 - Price/Unit, 2 - Price/Unit2, 3 - Price/Unit3, 4 - Price/Unit4, 5 - Price/Unit5, 6 - Cost per Qty
        /// </summary>
        public string RateType { get; set; }
        
        /// <summary>
        /// Remaining Cost
        /// Forecasted cost to complete the activity
        /// </summary>
        public Nullable<double> RemainingCost { get; set; }
        
        /// <summary>
        /// Remaining Curve
        /// Method used to spread remaining value and cost across time periods: 1 - Uniform, 2 - Early, 3 - Late, 4 - Front Back Loaded, 5 - Front Bell, 6 - Back Bell
        /// </summary>
        public string RemainingCurve { get; set; }
        
        /// <summary>
        /// Remaining Duration
        /// Duration from data date through to finish date
        /// </summary>
        public Nullable<double> RemainingDuration { get; set; }
        
        /// <summary>
        /// Remaining Finish
        /// Date the remaining activity work is forecasted to finish
        /// </summary>
        public Nullable<System.DateTime> RemainingFinishDate { get; set; }
        
        /// <summary>
        /// Remaining Lag
        /// Amount of time the remaining work is to be delayed
        /// </summary>
        public Nullable<double> RemainingLag { get; set; }
        
        /// <summary>
        /// Remaining Late Finish
        /// Latest point in time the remaining activity work can be completed without delaying the project
        /// </summary>
        public Nullable<System.DateTime> RemainingLateFinishDate { get; set; }
        
        /// <summary>
        /// Remaining Late Start
        /// Latest point in time the remaining activity work must begin to complete the project on schedule
        /// </summary>
        public Nullable<System.DateTime> RemainingLateStartDate { get; set; }
        
        /// <summary>
        /// Remaining Start
        /// Date the remaining activity work is forecasted to begin
        /// </summary>
        public Nullable<System.DateTime> RemainingStartDate { get; set; }
        
        /// <summary>
        /// Remaining Unit
        /// Not used.
        /// </summary>
        public Nullable<double> RemainingUnits { get; set; }
        
        /// <summary>
        /// Remaining Unit/Time
        /// Average estimated number of units that the resource will complete, e.g., 8 hours per day or 40 hours per week.
        /// </summary>
        public Nullable<double> RemainingUnitsPerTime { get; set; }
        
        /// <summary>
        /// Resource Curve Name
        /// Name of the resource curve
        /// </summary>
        public string ResourceCurveName { get; set; }
        
        /// <summary>
        /// Resource Curve Object ID
        /// Unique identifier of the resource curve associated with the resource assignment
        /// </summary>
        public Nullable<int> ResourceCurveObjectId { get; set; }
        
        /// <summary>
        /// ID
        /// Unique identifier asigned to the resource
        /// </summary>
        public string ResourceId { get; set; }
        
        /// <summary>
        /// Name
        /// Resource's full name
        /// </summary>
        public string ResourceName { get; set; }
        
        /// <summary>
        /// Resource Object ID
        /// Unique identifier of the resource assigned to the resource/role
        /// </summary>
        public Nullable<int> ResourceObjectId { get; set; }
        
        /// <summary>
        /// Resource Type
        /// Defines the type of Drarotro resource such as Labor, Nonlabor, and Material.
        /// </summary>
        public string ResourceType { get; set; }
        
        /// <summary>
        /// ID
        /// Unique identifier assigned by the user to the role
        /// </summary>
        public string RoleId { get; set; }
        
        /// <summary>
        /// Name
        /// Primary title or classification of the role
        /// </summary>
        public string RoleName { get; set; }
        
        /// <summary>
        /// Role Object ID
        /// Unique identifier of the role assigned to the resource/role
        /// </summary>
        public Nullable<int> RoleObjectId { get; set; }
        
        /// <summary>
        /// Staffed Remaining Cost
        /// Cost that can be completed by resources
        /// </summary>
        public Nullable<double> StaffedRemainingCost { get; set; }
        
        /// <summary>
        /// Staffed Remaining Unit
        /// Amount that can be completed by resources
        /// </summary>
        public Nullable<double> StaffedRemainingUnits { get; set; }
        
        /// <summary>
        /// Unstaffed Remaining Cost
        /// Cost that cannot be completed because there are no matching resources available
        /// </summary>
        public Nullable<double> UnstaffedRemainingCost { get; set; }
        
        /// <summary>
        /// Unstaffed Remaining Unit
        /// Amount that cannot be completed because there are no matching resources available
        /// </summary>
        public Nullable<double> UnstaffedRemainingUnits { get; set; }
        
        /// <summary>
        /// WBS Object ID
        /// Unique identifier of the WBS element to which the log belongs
        /// </summary>
        public Nullable<int> WBSObjectId { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class ResourceAssignment
        /// Provides resource assignment information.
        /// </summary>
        public static class ResourceAssignmentMetadata
        {
            public const string CaptionId = "50630";
            public const string CaptionIdPlural = "50631";
            public const string ActivityObjectId = "1158";
            public const string ActualCost = "1074";
            public const string ActualCurve = "57516";
            public const string ActualDuration = "50733";
            public const string ActualFinishDate = "50676";
            public const string ActualOvertimeCost = "51353";
            public const string ActualOvertimeUnits = "51271";
            public const string ActualRegularCost = "51352";
            public const string ActualRegularUnits = "51270";
            public const string ActualStartDate = "50675";
            public const string ActualThisPeriodCost = "57062";
            public const string ActualThisPeriodUnits = "57063";
            public const string ActualUnits = "30260";
            public const string AtCompletionCost = "51000";
            public const string AtCompletionDuration = "50737";
            public const string AtCompletionUnits = "51344";
            public const string CostAccountObjectId = "1238";
            public const string CreateDate = "57523";
            public const string CreateUser = "57522";
            public const string DrivingActivityDatesFlag = "57235";
            public const string GUID = "52274";
            public const string IsCostUnitsLinked = "51623";
            public const string OvertimeFactor = "51247";
            public const string PendingActualOvertimeUnits = "51346";
            public const string PendingActualRegularUnits = "51345";
            public const string PendingPercentComplete = "51369";
            public const string PendingRemainingUnits = "51347";
            public const string PlannedCost = "50060";
            public const string PlannedCurve = "57513";
            public const string PlannedFinishDate = "1764";
            public const string PlannedStartDate = "1763";
            public const string PlannedUnits = "30399";
            public const string PricePerUnit = "50997";
            public const string Proficiency = "51300";
            public const string ProjectObjectId = "10030";
            public const string RateSource = "57454";
            public const string RateType = "1134";
            public const string RemainingCost = "50998";
            public const string RemainingCurve = "57514";
            public const string RemainingDuration = "1305";
            public const string RemainingFinishDate = "50678";
            public const string RemainingLag = "51337";
            public const string RemainingLateFinishDate = "1759";
            public const string RemainingLateStartDate = "1758";
            public const string RemainingStartDate = "50677";
            public const string RemainingUnits = "51273";
            public const string RemainingUnitsPerTime = "51367";
            public const string ResourceCurveObjectId = "57187";
            public const string ResourceObjectId = "51257";
            public const string ResourceType = "2757";
            public const string RoleObjectId = "1147";
            public const string StaffedRemainingCost = "1792";
            public const string StaffedRemainingUnits = "1798";
            public const string UnstaffedRemainingCost = "1793";
            public const string UnstaffedRemainingUnits = "1799";
        }
    }
}
