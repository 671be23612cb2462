namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Resource Role
    /// Resource role represents a defined proficiency between a resource and a role.
    /// </summary>
    [GeneratedCode("LookT4", "1.1")]
    public class ResourceRole
    {
        /// <summary>
        /// Proficiency Level
        /// Proficiency of the resource associated with a role
        /// </summary>
        public string Proficiency { get; set; }
        
        /// <summary>
        /// ID
        /// Unique identifier assigned to the resource
        /// </summary>
        public string ResourceId { get; set; }
        
        /// <summary>
        /// Name
        /// Resource's full name
        /// </summary>
        public string ResourceName { get; set; }
        
        /// <summary>
        /// Resource Object ID
        /// Unique identifier of the resource
        /// </summary>
        public Nullable<int> ResourceObjectId { get; set; }
        
        /// <summary>
        /// ID
        /// Unique identifier assigned by the user to the role
        /// </summary>
        public string RoleId { get; set; }
        
        /// <summary>
        /// Name
        /// Primary title or classification of the role
        /// </summary>
        public string RoleName { get; set; }
        
        /// <summary>
        /// Role Object ID
        /// Unique identifier of the role
        /// </summary>
        public Nullable<int> RoleObjectId { get; set; }
        
        /// <summary>
        /// Metadata for the attributes in class ResourceRole
        /// Provides information about roles associated with various resources.
        /// </summary>
        public static class ResourceRoleMetadata
        {
            public const string CaptionId = "50612";
            public const string CaptionIdPlural = "50613";
            public const string Proficiency = "51300";
        }
    }
}
