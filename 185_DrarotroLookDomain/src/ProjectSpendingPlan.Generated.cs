namespace Drarotro.Look.Domain
{
   using System;
   using System.CodeDom.Compiler;
   using Drarotro.Look.Infrastructure.Reflection;
   using Drarotro.Look.Constants.Database;
   using Drarotro.Look.Constants.PropertyNames;

   using Field = Drarotro.Look.Constants.Database.Project.ProjectSpendingPlan;

   /// <summary>
   ///  ProjectSpendingPlan Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.1")]
   public class ProjectSpendingPlan
   { 
      
           

      public DateTime? Date { get; set; }
      
           

      public String ProjectId { get; set; }
      
           

      public String WBSCode { get; set; }
      
           

      public String WBSName { get; set; }
      
           

      public Int32? ObjectId { get; set; }
      
           

      public Int32? ProjectObjectId { get; set; }
      
           

      public Int32? WBSObjectId { get; set; }
      
           

      public Double? BenefitPlan { get; set; }
      
           

      public Double? SpendingPlan { get; set; }

      /// <summary>
      /// Constants that represent the ProjectSpendingPlan table column names
      /// <remarks>Code gen properties, do not edit by hand</remarks>
      /// </summary>
      public static class ProjectSpendingPlanMetadata
      {
         /// <summary>
         /// Caption GUID constant
         /// </summary>
         public const String CaptionId = "51908";

         /// <summary>
         /// Caption GUID constant for plural
         /// </summary>
         public const String CaptionIdPlural = "51909";

         public const string BenefitPlan = "52150";
         public const string Date = "1086";
         public const string ProjectObjectId = "10030";
         public const string SpendingPlan = "2906";
         public const string WBSObjectId = "1237";

     }
   }
}
