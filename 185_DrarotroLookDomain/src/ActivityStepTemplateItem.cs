using Drarotro.Look.BusinessProcesses.Interfaces;
using System.CodeDom.Compiler;
using System;

namespace Drarotro.Look.Domain
{
    /// <summary>
    /// Represents metadata related to the table <see cref="ActivityStepTemplateItem"/>.
    /// </summary>
    [GeneratedCode( "LookT4", "1.1" )]
    public class ActivityStepTemplateItem
    {
        #region Properties

        /// <summary>Gets or sets the Activity Step Template Object Id.</summary>
        public int? ActivityStepTemplateObjectId { get; set; }

        /// <summary>Gets or sets the Description.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets the Name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the Object Id.</summary>
        public int? ObjectId { get; set; }

        /// <summary>Gets or sets the Sequence Number. This property is not editable.</summary>
        public int? SequenceNumber { get; set; }

        /// <summary>Gets or sets the Weight</summary>
        public double? Weight { get; set; }

        #endregion
        #region Metadata

        public static class ActivityStepTemplateItemMetadata 
        {
            public const string CaptionId = "57298";
            public const string CaptionIdPlural = "57299";
            public const string Description = "40106";
            public const string Name = "51323";
            public const string SequenceNumber = "51324";
            public const string Weight = "51602";
        }
        #endregion
    }
}
