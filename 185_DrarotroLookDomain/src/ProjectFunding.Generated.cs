namespace Drarotro.Look.Domain
{
   using System;
   using System.CodeDom.Compiler;
   using Drarotro.Look.Infrastructure.Reflection;
   using Drarotro.Look.Constants.Database;
   using Drarotro.Look.Constants.PropertyNames;

   using Field = Drarotro.Look.Constants.Database.Project.ProjectFunding;

   /// <summary>
   ///  ProjectFunding Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.1")]
   public class ProjectFunding
   { 
      
           

      public String ProjectId { get; set; }
      
           

      public Int32? ObjectId { get; set; }
      
           

      public Int32? ProjectObjectId { get; set; }
      
           

      public Int32? FundingSourceObjectId { get; set; }
      
           

      public Double? Amount { get; set; }
      
           

      public Double? FundShare { get; set; }

      /// <summary>
      /// Constants that represent the ProjectFunding table column names
      /// <remarks>Code gen properties, do not edit by hand</remarks>
      /// </summary>
      public static class ProjectFundingMetadata
      {
         /// <summary>
         /// Caption GUID constant
         /// </summary>
         public const String CaptionId = "51898";

         /// <summary>
         /// Caption GUID constant for plural
         /// </summary>
         public const String CaptionIdPlural = "51899";

         public const string Amount = "51943";
         public const string FundShare = "52060";
         public const string ProjectObjectId = "10030";

     }
   }
}
