using Drarotro.Look.BusinessProcesses.Interfaces;
using System.CodeDom.Compiler;
using System;

namespace Drarotro.Look.Domain
{
    /// <summary>
    /// Represents metadata related to the entity <see cref="ActivityExpense"/>.
    /// </summary>
    [GeneratedCode( "LookT4", "1.1" )]
    public class ActivityExpense
    {
        #region Properties

        /// <summary>Gets or sets the Accrual Type.</summary>
        public string AccrualType { get; set; }

        /// <summary>Gets or sets the Activity Id.</summary>
        public string ActivityId { get; set; }

        /// <summary>Gets or sets the Activity Name.</summary>
        public string ActivityName { get; set; }

        /// <summary>Gets or sets the Activity Object Id.</summary>
        public int? ActivityObjectId { get; set; }

        /// <summary>Gets or sets the Actual Cost.</summary>
        public double? ActualCost { get; set; }

        /// <summary>Gets or sets the Actual Units. This property is not editable.</summary>
        public double? ActualUnits { get; set; }

        /// <summary>Gets or sets the At Completion Cost. This property is not editable.</summary>
        public double? AtCompletionCost { get; set; }

        /// <summary>Gets or sets the Actual Expense At Completion Expense. This property is not editable.</summary>
        public double? AtCompletionUnits { get; set; }

        /// <summary>Gets or sets Auto Compute Actuals flag.</summary>
        public bool? AutoComputeActuals { get; set; }

        /// <summary>Gets or sets the Cost Account Id.</summary>
        public string CostAccountId { get; set; }

        /// <summary>Gets or sets the Cost Account Name.</summary>
        public string CostAccountName { get; set; }

        /// <summary>Gets or sets the Cost Account Id.</summary>
        public int? CostAccountObjectId { get; set; }

        /// <summary>Gets or sets the Document Number.</summary>
        public string DocumentNumber { get; set; }

        /// <summary>Gets or sets the Category Name.</summary>
        public string ExpenseCategoryName { get; set; }

        /// <summary>Gets or sets the Expense Category Object Id.</summary>
        public int? ExpenseCategoryObjectId { get; set; }

        /// <summary>Gets or sets the Expense Description.</summary>
        public string ExpenseDescription { get; set; }

        /// <summary>Gets or sets the Title.</summary>
        public string ExpenseItem { get; set; }

        /// <summary>Gets or sets the Object Id.</summary>
        public int? ObjectId { get; set; }

        /// <summary>Gets or sets the Over Budget flag.</summary>
        public bool? OverBudget { get; set; }

        /// <summary>Gets or sets the Original Cost.</summary>
        public double? PlannedCost { get; set; }

        /// <summary>Gets or sets the Original Units. This property is not editable.</summary>
        public double? PlannedUnits { get; set; }

        /// <summary>Gets or sets the Price Per Unit.</summary>
        public double? PricePerUnit { get; set; }

        /// <summary>Gets or sets the Project Id.</summary>
        public string ProjectId { get; set; }

        /// <summary>Gets or sets the Project Object Id.</summary>
        public int? ProjectObjectId { get; set; }

        /// <summary>Gets or sets the Remaining Cost.</summary>
        public double? RemainingCost { get; set; }

        /// <summary>Gets or sets the Remaining Units. This property is not editable.</summary>
        public double? RemainingUnits { get; set; }

        /// <summary>Gets or sets the Unit of Measure Title.</summary>
        public string UnitOfMeasure { get; set; }

        /// <summary>Gets or sets the Vendor Name.</summary>
        public string Vendor { get; set; }

        /// <summary>Gets or sets the WBS Object Id.</summary>
        public int? WBSObjectId { get; set; }

        #endregion
        #region Metadata

        public static class ActivityExpenseMetadata
        {
            public const string CaptionId = "50564";
            public const string CaptionIdPlural = "30440";
            public const string AccrualType = "50420";
            public const string ActivityObjectId = "1158";
            public const string ActualCost = "1074";
            public const string ActualUnits = "30260";
            public const string AtCompletionCost = "51000";
            public const string AtCompletionUnits = "51344";
            public const string AutoComputeActuals = "50802";
            public const string DocumentNumber = "50416";
            public const string ExpenseDescription = "50421";
            public const string ExpenseItem = "50057";
            public const string OverBudget = "50994";
            public const string PlannedCost = "50060";
            public const string PlannedUnits = "30399";
            public const string PricePerUnit = "50997";
            public const string ProjectObjectId = "10030";
            public const string RemainingCost = "50417";
            public const string RemainingUnits = "30422";
            public const string UnitOfMeasure = "4293";
            public const string Vendor = "50058";
        }
        #endregion
    }
}
