#pragma warning disable 1591

namespace Drarotro.Look.Domain
{
	using System;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel.DataAnnotations;
	
	
	/// <summary>
	/// Activity Code assigned to a Project, Activity or WBS element.
	/// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("LookT4", "1.1")]
    public class CodeAssignment
    {
        private ActivityCode _activitycode;
        /// <summary>
        /// The Activity Code identified by the ValueObjectId property
        /// </summary>
        public ActivityCode ActivityCode
        {
            get 
            {
                if(this._activitycode == null) 
                {
                    var eList = (from x in DomainRepository.DomainContext.ActivityCodes where x.ObjectId == this.ValueObjectId select x).Take(1);
                    if (eList.Count() == 0) return new ActivityCode();
                    this._activitycode = eList.First();
                }
                return this._activitycode; 
            }
            set { this._activitycode = value; }
        }
        public System.Nullable<System.Int32> TypeObjectId { get; set; }
        public System.Nullable<System.Int32> ValueObjectId { get; set; }
    }
}

#pragma warning restore 1591
