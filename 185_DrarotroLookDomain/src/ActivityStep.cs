using Drarotro.Look.BusinessProcesses.Interfaces;
using System.CodeDom.Compiler;
using System;

namespace Drarotro.Look.Domain
{
    /// <summary>
    /// Represents metadata related to the table <see cref="ActivityStep"/>.
    /// </summary>
    [GeneratedCode( "LookT4", "1.1" )]
    public class ActivityStep
    {
        #region Properties

        /// <summary>Gets or sets the Activity Id.</summary>
        public string ActivityId { get; set; }

        /// <summary>Gets or sets the Activity Name.</summary>
        public string ActivityName { get; set; }

        /// <summary>Gets or sets the Activity Object Id.</summary>
        public int? ActivityObjectId { get; set; }

        /// <summary>Gets or sets description</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets is completed flag</summary>
        public bool? IsCompleted { get; set; }

        /// <summary>Gets or sets name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the Object Id.</summary>
        public int? ObjectId { get; set; }

        /// <summary>Gets or sets percent complete</summary>
        public double? PercentComplete { get; set; }

        /// <summary>Gets or sets project id</summary>
        public string ProjectId { get; set; }

        /// <summary>Gets or sets the Project Object Id.</summary>
        public int? ProjectObjectId { get; set; }

        /// <summary>Gets or sets sequence number</summary>
        public int? SequenceNumber { get; set; }

        /// <summary>Gets or sets the WBS Object Id.</summary>
        public int? WBSObjectId { get; set; }

        /// <summary>Gets or sets weight</summary>
        public double? Weight { get; set; }

        /// <summary>Gets or sets weight percent</summary>
        public double? WeightPercent { get; set; }

        #endregion
        #region Metadata

        public static class ActivityStepMetadata
        {
            public const string CaptionId = "1231";
            public const string CaptionIdPlural = "50627";
            public const string Description = "40106";
            public const string IsCompleted = "1018";
            public const string Name = "51323";
            public const string PercentComplete = "57069";
            public const string ProjectObjectId = "10030";
            public const string SequenceNumber = "51324";
            public const string Weight = "51602";
            public const string WeightPercent = "1832";
        }
        #endregion
    }
}
