using Drarotro.Look.BusinessProcesses.Interfaces;
using System.CodeDom.Compiler;
using System;

namespace Drarotro.Look.Domain
{
    /// <summary>
    /// Represents metadata related to the entity <see cref="ActivityCodeAssignment"/>.
    /// </summary>
    [GeneratedCode( "LookT4", "1.1" )]
    public class ActivityCodeAssignment
    {
        #region Properties

        /// <summary>Gets or sets the Code Value Description.</summary>
        public string ActivityCodeDescription { get; set; }

        /// <summary>Gets or sets the Code Value Object Id.</summary>
        public int? ActivityCodeObjectId { get; set; }

        /// <summary>Gets or sets the Code Type Name.</summary>
        public string ActivityCodeTypeName { get; set; }

        /// <summary>Gets or sets the Code Type Object Id.</summary>
        public int? ActivityCodeTypeObjectId { get; set; }

        /// <summary>Gets or sets the Code Type Scope.</summary>
        public string ActivityCodeTypeScope { get; set; }

        /// <summary>Gets or sets the Code Value.</summary>
        public string ActivityCodeValue { get; set; }

        /// <summary>Gets or sets the Activity Id.</summary>
        public string ActivityId { get; set; }

        /// <summary>Gets or sets the Activity Name.</summary>
        public string ActivityName { get; set; }

        /// <summary>Gets or sets the Activity Object Id.</summary>
        public int? ActivityObjectId { get; set; }

        /// <summary>Gets or sets the Project Id.</summary>
        public string ProjectId { get; set; }

        /// <summary>Gets or sets the Project Object Id.</summary>
        public int? ProjectObjectId { get; set; }

        /// <summary>Gets or sets the WBS Object Id.</summary>
        public int? WBSObjectId { get; set; }

        #endregion
        #region Metadata

        public static class ActivityCodeAssignmentMetadata
        {
            public const string CaptionId = "50616";
            public const string CaptionIdPlural = "50617";
            public const string ProjectObjectId = "10030";
        }
        #endregion
    }
}
