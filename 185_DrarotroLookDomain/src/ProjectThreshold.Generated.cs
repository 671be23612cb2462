namespace Drarotro.Look.Domain
{
   using System;
   using System.CodeDom.Compiler;
   using Drarotro.Look.Infrastructure.Reflection;
   using Drarotro.Look.Constants.Database;
   using Drarotro.Look.Constants.PropertyNames;

   using Field = Drarotro.Look.Constants.Database.Project.ProjectThreshold;

   /// <summary>
   ///  ProjectThreshold Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.1")]
   public class ProjectThreshold
   { 
      
           

      public String ProjectId { get; set; }
      
           

      public String WBSCode { get; set; }
      
           

      public String WBSName { get; set; }
      
           

      public String DetailToMonitor { get; set; }
      
           

      public Int32? ObjectId { get; set; }
      
           

      public Int32? ProjectObjectId { get; set; }
      
           

      public Int32? WBSObjectId { get; set; }

      public Int32? OBSObjectId { get; set; }
      
           

      public Int32? ThresholdParameterObjectId { get; set; }
      
           

      public DateTime? FromDate { get; set; }
      
           

      public String FromDateExpression { get; set; }
      
           

      public DateTime? ToDate { get; set; }
      
           

      public String ToDateExpression { get; set; }
      
           

      public Double? LowerThreshold { get; set; }
      
           

      public Double? UpperThreshold { get; set; }
      
           

      public String IssuePriority { get; set; }
      
           

      public String Status { get; set; }

      /// <summary>
      /// Constants that represent the ProjectThreshold table column names
      /// <remarks>Code gen properties, do not edit by hand</remarks>
      /// </summary>
      public static class ProjectThresholdMetadata
      {
         /// <summary>
         /// Caption GUID constant
         /// </summary>
         public const String CaptionId = "50588";

         /// <summary>
         /// Caption GUID constant for plural
         /// </summary>
         public const String CaptionIdPlural = "50589";

         public const string DetailToMonitor = "51184";
         public const string FromDate = "1272";
         public const string FromDateExpression = "1272";
         public const string IssuePriority = "1139";
         public const string LowerThreshold = "30586";
         public const string OBSObjectId = "30575";
         public const string ProjectObjectId = "10030";
         public const string Status = "1152";
         public const string ThresholdParameterObjectId = "50634";
         public const string ToDate = "1271";
         public const string ToDateExpression = "1271";
         public const string UpperThreshold = "30587";
         public const string WBSObjectId = "1237";

     }
   }
}
