using System.CodeDom.Compiler;
using System;

namespace Drarotro.Look.Domain
{
    /// <summary>
    /// Represents an activity spread.
    /// </summary>
    [GeneratedCode( "LookT4", "1.0" )]
    public class ActivitySpread
    {
        #region Properties

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or sets the period type.
        /// </summary>
        public string PeriodType { get; set; }
        #endregion
	}
}
