using Drarotro.Look.BusinessProcesses.Interfaces;
using System.CodeDom.Compiler;
using System;

namespace Drarotro.Look.Domain
{
    /// <summary>
    /// Represents metadata related to the entity <see cref="ActivityPeriodActual" />.
    /// </summary>
    [GeneratedCode( "LookT4", "1.1" )]
    public class ActivityPeriodActual
    {
        #region Properties

        /// <summary>Gets or sets the Activity Object Id.</summary>
        public int? ActivityObjectId { get; set; }

        /// <summary>Gets or sets the Actual Expense Cost.</summary>
        public double? ActualExpenseCost { get; set; }

        /// <summary>Gets or sets the Actual Labor Cost.</summary>
        public double? ActualLaborCost { get; set; }

        /// <summary>Gets or sets the Actual Labor Units.</summary>
        public double? ActualLaborUnits { get; set; }

        /// <summary>Gets or sets the Actual Material Cost.</summary>
        public double? ActualMaterialCost { get; set; }

        /// <summary>Gets or sets the Actual Non-Labor Cost.</summary>
        public double? ActualNonLaborCost { get; set; }

        /// <summary>Gets or sets the Actual Non-Labor Units.</summary>
        public double? ActualNonLaborUnits { get; set; }

        /// <summary>Gets or sets the Eearned Value Cost.</summary>
        public double? EarnedValueCost { get; set; }

        /// <summary>Gets or sets the Eearned Value Labor Units.</summary>
        public double? EarnedValueLaborUnits { get; set; }

        /// <summary>Gets or sets the Finacial Period Object Id.</summary>
        public int? FinancialPeriodObjectId { get; set; }

        /// <summary>Gets or sets the Planned Value Cost.</summary>
        public double? PlannedValueCost { get; set; }

        /// <summary>Gets or sets the Planned Value Labor Units.</summary>
        public double? PlannedValueLaborUnits { get; set; }

        /// <summary>Gets or sets the Project Object Id.</summary>
        public int? ProjectObjectId { get; set; }

        /// <summary>Gets or sets the WBS Object Id.</summary>
        public int? WBSObjectId { get; set; }

        #endregion
        #region Metadata

        /// <summary>
        /// Represents metadata related to the table <see cref="ActivityPeriodActual" />.
        /// </summary>
        public static class ActivityPeriodActualMetadata
        {
            public const string CaptionId = "57345";
            public const string CaptionIdPlural = "57345";
            public const string ActivityObjectId = "1158";
            public const string ActualExpenseCost = "50705";
            public const string ActualLaborCost = "50703";
            public const string ActualLaborUnits = "50693";
            public const string ActualMaterialCost = "57238";
            public const string ActualNonLaborCost = "50704";
            public const string ActualNonLaborUnits = "50694";
            public const string EarnedValueCost = "30688";
            public const string EarnedValueLaborUnits = "1760";
            public const string FinancialPeriodObjectId = "30872";
            public const string PlannedValueCost = "30687";
            public const string PlannedValueLaborUnits = "1761";
            public const string ProjectObjectId = "10030";
        }
        #endregion
    }
}
