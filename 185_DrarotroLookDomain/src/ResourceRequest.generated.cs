namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Resource Request
    /// Defines the resource/role request information for a given resource request
    /// </summary>
    [GeneratedCode("LookT4", "1.0")]
    public class ResourceRequest
    {
        /// <summary>
        /// Finish Date
        /// Defines the Finish date for a given resource request
        /// </summary>
        public Nullable<System.DateTime> FinishDate { get; set; }
        
        /// <summary>
        /// Match All CriteriaMatch All Criteria
        /// Indicates if a selected resource matches all skills specified in the request and falls within available working resources
        /// </summary>
        public Nullable<bool> MatchAllCriteria { get; set; }
        
        /// <summary>
        /// Name
        /// Name of resource request found on the Drarotro Resource Manager version of the resource assignment
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Requested Unit
        /// Amount of time (in unit) for which the role is being requested on a Drarotro Resource Manager project - based on resource assignment
        /// </summary>
        public Nullable<double> RequestedUnits { get; set; }
        
        /// <summary>
        /// Sequence Number
        /// Prioritizes the resource request list so that the most important ones appear first and the least important ones appear last. The default is 1.
        /// </summary>
        public Nullable<int> SequenceNumber { get; set; }
        
        /// <summary>
        /// Show Only Labor Resources
        /// Show only labor resources by selecting Resources Only. Show all resources by selecting Resources and Positions. Positions represent roles
        /// </summary>
        public Nullable<bool> ShowOnlyLaborResources { get; set; }
        
        /// <summary>
        /// Show Oversubscribed Resources
        /// Indicates if resources that are subscribed are to be displayed as an option
        /// </summary>
        public Nullable<bool> ShowOverallocatedResources { get; set; }
        
        /// <summary>
        /// Sort Results By Availability
        /// Indicates if the available resources are to be displayed sorted by availability
        /// </summary>
        public Nullable<bool> SortResultsByAvailability { get; set; }
        
        /// <summary>
        /// Start Date
        /// Defines the Start date for a given resource request
        /// </summary>
        public Nullable<System.DateTime> StartDate { get; set; }
        
        /// <summary>
        /// Use Activity Dates
        /// Indicates if the resource request is based on a Drarotro Resource Manager resource assignment
        /// </summary>
        public Nullable<bool> UseActivityDates { get; set; }
    }
}
