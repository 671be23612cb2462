using Drarotro.Look.BusinessProcesses.Interfaces;
using System.CodeDom.Compiler;
using System;

namespace Drarotro.Look.Domain
{
    /// <summary>
    /// Represents metadata related to the table <see cref="ActivityCodeType"/>.
    /// </summary>
    [GeneratedCode( "LookT4", "1.1" )]
    public class ActivityCodeType
    {
        #region Properties

        /// <summary>Gets or sets the EPS Object Id.</summary>
        public int? EPSObjectId { get; set; }

        /// <summary>Gets or sets the Is Secure Code flag.</summary>
        public bool? IsSecureCode { get; set; }

        /// <summary>Gets or sets the Length.</summary>
        public int? Length { get; set; }

        /// <summary>Gets or sets the Short Name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the Object Identifier.</summary>
        public int? ObjectId { get; set; }

        /// <summary>Gets or sets the Object Id of the Project this entity is assigned to.</summary>
        public int? ProjectObjectId { get; set; }

        /// <summary>Gets or sets the Scope.</summary>
        public string Scope { get; set; }

        /// <summary>Gets or sets the Sequence Number. This property is not editable.</summary>
        public int? SequenceNumber { get; set; }

        #endregion
        #region Metadata

        public static class ActivityCodeTypeMetadata
        {
            public const string CaptionId = "50530";
            public const string CaptionIdPlural = "1666";
            public const string EPSObjectId = "57386";
            public const string IsSecureCode = "57273";
            public const string Length = "20379";
            public const string Name = "50530";
            public const string ProjectObjectId = "57386";
            public const string Scope = "57365";
            public const string SequenceNumber = "20380";
        }
        #endregion
    }
}
