namespace Drarotro.Look.Domain
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Role Team
    /// A Role Team is a collection of roles that can be dispatched to a project
    /// </summary>
    [GeneratedCode("LookT4", "1.0")]
    public class RoleTeam
    {
        /// <summary>
        /// Created
        /// Date the object was created
        /// </summary>
        public Nullable<System.DateTime> CreateDate { get; set; }
        
        /// <summary>
        /// Created By
        /// User name of the individual who created the object
        /// </summary>
        public string CreateUser { get; set; }
        
        /// <summary>
        /// Name
        /// Typically is the same as the User Name.
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// Last Updated
        /// The most recent date the object was updated
        /// </summary>
        public Nullable<System.DateTime> LastUpdateDate { get; set; }
        
        /// <summary>
        /// Updated By
        /// User name of the individual who last updated the object
        /// </summary>
        public string LastUpdateUser { get; set; }
        
        /// <summary>
        /// User Name
        /// Unique identifier of the user that the team is associcated with
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Object ID
        /// Unique identifier of the role team
        /// </summary>
        public Nullable<int> ObjectId { get; set; }
        
        /// <summary>
        /// User Name
        /// The account user name of the user used to logon to the enterprise database
        /// </summary>
        public string UserName { get; set; }
        
        /// <summary>
        /// User Object ID
        /// Unique identifier of the user associated with this team
        /// </summary>
        public Nullable<int> UserObjectId { get; set; }
        
        /// <summary>
        /// Portfolio >> Roles
        /// Collection that holds all roles in the database
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "MemberRole")]
        public System.Collections.Generic.List<PortfolioTeamMember> MemberRole { get; set; }
    }
}
