using Drarotro.Look.BusinessProcesses.Interfaces;
using System.CodeDom.Compiler;
using System;

namespace Drarotro.Look.Domain
{
    /// <summary>
    /// Represents metadata related to the entity <see cref="ActivityOwner"/>.
    /// </summary>
    [GeneratedCode( "LookT4", "1.1" )]
    public class ActivityOwner
    {
        #region Properties

        /// <summary>Gets or sets the Activity Object Id.</summary>
        public int? ActivityObjectId { get; set; }

        /// <summary>Gets or sets the Project Object Id.</summary>
        public int? ProjectObjectId { get; set; }

        /// <summary>Gets or sets the User Object Id.</summary>
        public int? UserObjectId { get; set; }

        #endregion
        #region Metadata

        public static class ActivityOwnerMetadata 
        {
            public const string CaptionId = "57555";
            public const string CaptionIdPlural = "57556";
            public const string ActivityObjectId = "1158";
            public const string UserObjectId = "1485";
        }
        #endregion
    }
}
