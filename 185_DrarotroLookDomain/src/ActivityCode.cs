using Drarotro.Look.BusinessProcesses.Interfaces;
using System.CodeDom.Compiler;
using System;

namespace Drarotro.Look.Domain
{
    /// <summary>
    /// Represents metadata related to the entity <see cref="ActivityCode"/>.
    /// </summary>
    [GeneratedCode( "LookT4", "1.1" )]
    public class ActivityCode
    {
        #region Properties

        /// <summary>Gets or sets the Code Type Name.</summary>
        public string CodeTypeName { get; set; }

        /// <summary>Gets or sets the Code Type Object Id.</summary>
        public int? CodeTypeObjectId { get; set; }

        /// <summary>Gets or sets the Code Type Scope.</summary>
        public string CodeTypeScope { get; set; }

        /// <summary>Gets or sets the Code Value.</summary>
        public string CodeValue { get; set; }

        /// <summary>Gets or sets the Description.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets the Object Id.</summary>
        public int? ObjectId { get; set; }

        /// <summary>Gets or sets the ParentActivity Code Object Id.</summary>
        public int? ParentObjectId { get; set; }

        /// <summary>Gets or sets the Project Object Id.</summary>
        public int? ProjectObjectId { get; set; }

        /// <summary>Gets or sets the Color.</summary>
        public string Color { get; set; }

        /// <summary>Gets or sets the Sequence Number.</summary>
        public int? SequenceNumber { get; set; }

        #endregion
        #region Metadata

        public static class ActivityCodeMetadata
        {
            public const string CaptionId = "50528";
            public const string CaptionIdPlural = "50529";
            public const string CodeValue = "50528";
            public const string Description = "1073";
            public const string Color = "1073";
            public const string SequenceNumber = "20382";
        }
        #endregion
    }
}
