namespace Drarotro.Look.Domain
{
   using System;
   using System.CodeDom.Compiler;
   using Drarotro.Look.Infrastructure.Reflection;
   using Drarotro.Look.Constants.Database;
   using Drarotro.Look.Constants.PropertyNames;

   using Field = Drarotro.Look.Constants.Database.Project.ProjectIssue;

   /// <summary>
   ///  ProjectIssue Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.1")]
   public class ProjectIssue
   { 
      
           

      public DateTime? ResolutionDate { get; set; }
      
           

      public String Priority { get; set; }
      
           

      public String ProjectId { get; set; }

      public String ProjectName { get; set; }

      public String ActivityId { get; set; }

      public String ActivityName { get; set; }

      public String WBSCode { get; set; }

      public String WBSName { get; set; }

      public String ResourceId { get; set; }

      public String ResourceName { get; set; }

      public String OBSName { get; set; }

      public Int32? ObjectId { get; set; }
      
           

      public Int32? ProjectObjectId { get; set; }
      
           

      public Int32? ActivityObjectId { get; set; }
      
           

      public Int32? WBSObjectId { get; set; }
      
           

      public Int32? ResourceObjectId { get; set; }
      
           

      public Int32? OBSObjectId { get; set; }
      
           

      public Int32? ProjectThresholdObjectId { get; set; }
      
           

      public Int32? ThresholdParameterObjectId { get; set; }
      
           

      public DateTime? DateIdentified { get; set; }
      
           

      public Double? LowerThreshold { get; set; }
      
           

      public Double? UpperThreshold { get; set; }
      
           

      public Double? ActualValue { get; set; }
      
           

      public String Status { get; set; }
      
           

      public String Name { get; set; }
      
           

      public String IdentifiedBy { get; set; }
      
           

      public String Notes { get; set; }

      /// <summary>
      /// Constants that represent the ProjectIssue table column names
      /// <remarks>Code gen properties, do not edit by hand</remarks>
      /// </summary>
      public static class ProjectIssueMetadata
      {
         /// <summary>
         /// Caption GUID constant
         /// </summary>
         public const String CaptionId = "30582";

         /// <summary>
         /// Caption GUID constant for plural
         /// </summary>
         public const String CaptionIdPlural = "50579";

         public const string ActualValue = "30588";
         public const string DateIdentified = "30693";
         public const string IdentifiedBy = "51103";
         public const string LowerThreshold = "30586";
         public const string Name = "30582";
         public const string Notes = "51108";
         public const string OBSObjectId = "30575";
         public const string Priority = "1139";
         public const string ProjectObjectId = "10030";
         public const string ProjectThresholdObjectId = "50588";
         public const string ResolutionDate = "30694";
         public const string Status = "1152";
         public const string UpperThreshold = "30587";
         public const string WBSObjectId = "1237";

     }
   }
}
