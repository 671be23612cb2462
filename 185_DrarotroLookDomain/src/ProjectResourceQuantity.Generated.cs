namespace Drarotro.Look.Domain
{
   using System;
   using System.CodeDom.Compiler;
   using Drarotro.Look.Infrastructure.Reflection;
   using Drarotro.Look.Constants.Database;
   using Drarotro.Look.Constants.PropertyNames;

   using Field = Drarotro.Look.Constants.Database.Project.ProjectResourceQuantity;

   /// <summary>
   ///  ProjectResourceQuantity Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.1")]
   public class ProjectResourceQuantity
   { 
      
           

      public Boolean? CommittedFlag { get; set; }
      
           

      public Int32? FinancialPeriod1ObjectId { get; set; }
      
           

      public Double? FinancialPeriod1Quantity { get; set; }
      
           

      public Int32? FinancialPeriod2ObjectId { get; set; }
      
           

      public Double? FinancialPeriod2Quantity { get; set; }
      
           

      public DateTime? MonthStartDate { get; set; }
      
           

      public Int32? ProjectObjectId { get; set; }
      
           

      public Int32? ProjectResourceObjectId { get; set; }
      
           

      public Double? Quantity { get; set; }
      
           

      public Int32? ResourceObjectId { get; set; }
      
           

      public Int32? RoleObjectId { get; set; }
      
           

      public Int32? WBSObjectId { get; set; }
      
           

      public DateTime? WeekStartDate { get; set; }
      
   }
}
