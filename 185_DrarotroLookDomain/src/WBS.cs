using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
    /// <summary>
    /// A node of a project's work breakdown structure, as the P6 XML file gives it.
    /// </summary>
    [GeneratedCode( "LookT4", "1.1" )]
    public class WBS
    {
        #region Properties

        /// <summary>Gets or sets the code.</summary>
        public string Code { get; set; }

        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the Object Id.</summary>
        public int? ObjectId { get; set; }

        /// <summary>Gets or sets the Object Id of the parent WBS node.</summary>
        public int? ParentObjectId { get; set; }

        /// <summary>Gets or sets the Project Object Id.</summary>
        public int? ProjectObjectId { get; set; }

        /// <summary>Gets or sets sequence number</summary>
        public int? SequenceNumber { get; set; }

        #endregion
    }
}
