namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Resource Team
    /// A Resource Team is a collection of resources that can be dispatched to a project
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class ResourceTeam
    {
        /// <summary>
        /// User Name
        /// Unique identifier of the user that represents a team
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// Name
        /// Typically is the same as the User Name
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the resource team
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// User Name
        /// The account user name of the user used to logon to the enterprise database
        /// </summary>
        public string UserName { get; set; }
        
        /// <summary>
        /// User Object ID
        /// Unique identifier of the user associated with this user
        /// </summary>
        public Nullable<int> UserObjectId { get; set; }
    }
}
