using Drarotro.Look.BusinessProcesses.Interfaces;
using System.CodeDom.Compiler;
using System;

namespace Drarotro.Look.Domain
{
    /// <summary>
    /// Represents metadata related to the entity <see cref="ActivityNote"/>.
    /// </summary>
    [GeneratedCode( "LookT4", "1.1" )]
    public class ActivityNote
    {
        #region Properties

        /// <summary>Gets or sets the Activity Id.</summary>
        public string ActivityId { get; set; }

        /// <summary>Gets or sets the Activity Name.</summary>
        public string ActivityName { get; set; }

        /// <summary>Gets or sets the Activity Object Id.</summary>
        public int? ActivityObjectId { get; set; }

        /// <summary>Gets or sets the Note.</summary>
        public string Note { get; set; }

        /// <summary>Gets or sets the Notebook Topic Name.</summary>
        public string NotebookTopicName { get; set; }

        /// <summary>Gets or sets the Notebook Topic Object Id.</summary>
        public int? NotebookTopicObjectId { get; set; }

        /// <summary>Gets or sets the Object Id.</summary>
        public int? ObjectId { get; set; }

        /// <summary>Gets or sets the Project Id.</summary>
        public string ProjectId { get; set; }

        /// <summary>Gets or sets the Project Object Id.</summary>
        public int? ProjectObjectId { get; set; }

        /// <summary>Gets or sets the WBS Object Id.</summary>
        public int? WBSObjectId { get; set; }

        #endregion
        #region Metadata

        public static class ActivityNoteMetadata
        {
            public const string CaptionId = "51918";
            public const string CaptionIdPlural = "51918";
            public const string Note = "40107";
            public const string ProjectObjectId = "10030";
        }
        #endregion
    }
}
