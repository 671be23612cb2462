namespace Drarotro.Look.Domain
{
   using System;

using System.CodeDom.Compiler;

   /// <summary>
   ///  ProjectRoleSpread Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.0")]
   public class ProjectRoleSpread
   { 
      
           

      public Int32? ProjectObjectId { get; set; }
      
           

      public Int32? RoleObjectId { get; set; }
      
           

      public DateTime? StartDate { get; set; }
      
           

      public DateTime? EndDate { get; set; }
      
           

      public String PeriodType { get; set; }
      
   }
}
