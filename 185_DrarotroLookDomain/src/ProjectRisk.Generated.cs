namespace Drarotro.Look.Domain
{
   using System;
   using System.CodeDom.Compiler;
   using System.ComponentModel;
   using Drarotro.Look.Infrastructure.Reflection;
   using Drarotro.Look.Constants.Database;
   using Drarotro.Look.Constants.PropertyNames;

   using Field = Drarotro.Look.Constants.Database.Project.ProjectRisk;

   /// <summary>
   ///  ProjectRisk Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.1")]
   public class ProjectRisk
   { 
      
           

      public String ResourceId { get; set; }

      public String ResourceName { get; set; }

      public DateTime? DateIdentified { get; set; }
      
           

      public String Description { get; set; }
      
           

      public Double? ExposureLaborUnits { get; set; }
      
           

      public Double? ExposureMaterialUnits { get; set; }
      
           

      public Double? ExposureNonLaborUnits { get; set; }
      
           

      public DateTime? ImpactDate { get; set; }
      
           

      public Double? ImpactExpenses { get; set; }
      
           

      public Double? ImpactLaborUnits { get; set; }
      
           

      public Double? ImpactMaterialUnits { get; set; }
      
           

      public Double? ImpactNonLaborUnits { get; set; }
      
           

      public Int32? ImpactProbability { get; set; }
      
           

      public String Name { get; set; }

      public String OBSName { get; set; }

      public Int32? ObjectId { get; set; }
      
           

      public String Priority { get; set; }
      
           

      public String ProjectId { get; set; }

      public String ProjectName { get; set; }

      public String WBSCode { get; set; }

      public String WBSName { get; set; }
      
           

      public Int32? ProjectObjectId { get; set; }
      
           

      public Int32? WBSObjectId { get; set; }
      
           

      public Int32? ResourceObjectId { get; set; }
      
           

      public Int32? RiskTypeObjectId { get; set; }
      
           

      public Int32? OBSObjectId { get; set; }
      
           

      public String RiskControlPlan { get; set; }
      
           

      public String Status { get; set; }
      
           

      public String Type { get; set; }

      /// <summary>
      /// Constants that represent the ProjectRisk table column names
      /// <remarks>Code gen properties, do not edit by hand</remarks>
      /// </summary>
      public static class ProjectRiskMetadata
      {
         /// <summary>
         /// Caption GUID constant
         /// </summary>
         public const String CaptionId = "1146";

         /// <summary>
         /// Caption GUID constant for plural
         /// </summary>
         public const String CaptionIdPlural = "20299";

         public const string DateIdentified = "30693";
         public const string Description = "51143";
         public const string ExposureLaborUnits = "51120";
         public const string ExposureMaterialUnits = "57249";
         public const string ExposureNonLaborUnits = "51121";
         public const string ImpactDate = "1326";
         public const string ImpactExpenses = "51132";
         public const string ImpactLaborUnits = "51139";
         public const string ImpactMaterialUnits = "57252";
         public const string ImpactNonLaborUnits = "51131";
         public const string ImpactProbability = "1140";
         public const string Name = "1146";
         public const string OBSObjectId = "30575";
         public const string Priority = "1139";
         public const string ProjectObjectId = "10030";
         public const string RiskTypeObjectId = "50594";
         public const string Status = "1152";
         public const string WBSObjectId = "1237";

     }
   }
}
