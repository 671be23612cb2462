using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
    /// <summary>
    /// A milestone of a WBS node, as the P6 XML file gives it.
    /// </summary>
    [GeneratedCode( "LookT4", "1.1" )]
    public class WBSMilestone
    {
        #region Properties

        /// <summary>Gets or sets is completed flag</summary>
        public bool? IsCompleted { get; set; }

        /// <summary>Gets or sets name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the Object Id.</summary>
        public int? ObjectId { get; set; }

        /// <summary>Gets or sets the Project Object Id.</summary>
        public int? ProjectObjectId { get; set; }

        /// <summary>Gets or sets the WBS Object Id.</summary>
        public int? WBSObjectId { get; set; }

        #endregion
    }
}
