using Drarotro.Look.BusinessProcesses.Interfaces;
using System.CodeDom.Compiler;
using System;

namespace Drarotro.Look.Domain
{
    /// <summary>
    /// Represents metadata related to the entity <see cref="ActivityStepTemplate"/>.
    /// </summary>
    [GeneratedCode( "LookT4", "1.1" )]
    public class ActivityStepTemplate
    {
        #region Properties

        /// <summary>Gets or sets the Name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the Object Id.</summary>
        public int? ObjectId { get; set; }

        /// <summary>Gets or sets the Sequence Number. This property is not editable.</summary>
        public int? SequenceNumber { get; set; }

        /// <summary>Gets or sets the Step Count</summary>
        public int? StepCount { get; set; }

        #endregion
        #region Metadata

        public static class ActivityStepTemplateMetadata 
        {
            public const string CaptionId = "57296";
            public const string CaptionIdPlural = "57297";
            public const string Name = "57301";
            public const string SequenceNumber = "57302";
            public const string StepCount = "57312";
        }
        #endregion
    }
}
