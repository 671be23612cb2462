namespace Drarotro.Look.Domain
{
   using System;
   using System.CodeDom.Compiler;
   using Drarotro.Look.Infrastructure.Reflection;
   using Drarotro.Look.Constants.Database;
   using Drarotro.Look.Constants.PropertyNames;

   using Field = Drarotro.Look.Constants.Database.Project.ProjectEstimate;

   /// <summary>
   ///  ProjectEstimate Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.1")]
   public class ProjectEstimate
   { 
      
           

      public Boolean? Applied { get; set; }
      
           

      public String ProjectId { get; set; }
      
           

      public String WBSCode { get; set; }
      
           

      public String WBSName { get; set; }
      
           

      public String ResourceId { get; set; }
      
           

      public String ResourceName { get; set; }
      
           

      public String ResourceType { get; set; }
      
           

      public String Name { get; set; }
      
           

      public Int32? ObjectId { get; set; }
      
           

      public Int32? ProjectObjectId { get; set; }
      
           

      public Int32? WBSObjectId { get; set; }
      
           

      public Int32? ResourceObjectId { get; set; }
      
           

      public Double? Units { get; set; }
      
           

      public Double? AdjustedUnits { get; set; }
      
           

      public String Method { get; set; }
      
           

      public Int32? AdjustmentFactor { get; set; }
      
           

      public Int32? TotalActivities { get; set; }
      
           

      public Int32? UnadjustedFunctionPointCount { get; set; }
      
           

      public Int32? TotalDegreeOfInfluence { get; set; }
      
           

      public Int32? FunctionPointCount { get; set; }
      
           

      public Double? AverageProductivity { get; set; }
      
           

      public DateTime? Date { get; set; }
      
           

      public String Notes { get; set; }

      /// <summary>
      /// Constants that represent the ProjectEstimate table column names
      /// <remarks>Code gen properties, do not edit by hand</remarks>
      /// </summary>
      public static class ProjectEstimateMetadata
      {
         /// <summary>
         /// Caption GUID constant
         /// </summary>
         public const String CaptionId = "50570";

         /// <summary>
         /// Caption GUID constant for plural
         /// </summary>
         public const String CaptionIdPlural = "50570";

         public const string AdjustedUnits = "30035";
         public const string AdjustmentFactor = "30040";
         public const string Applied = "1440";
         public const string AverageProductivity = "51087";
         public const string Date = "1086";
         public const string FunctionPointCount = "51085";
         public const string Method = "30028";
         public const string Name = "30026";
         public const string Notes = "51080";
         public const string ProjectObjectId = "10030";
         public const string ResourceObjectId = "1144";
         public const string ResourceType = "2757";
         public const string TotalActivities = "1426";
         public const string TotalDegreeOfInfluence = "51084";
         public const string UnadjustedFunctionPointCount = "30038";
         public const string Units = "30117";
         public const string WBSObjectId = "1237";

     }
   }
}
