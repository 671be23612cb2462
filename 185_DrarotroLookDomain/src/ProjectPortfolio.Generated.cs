namespace Drarotro.Look.Domain
{
   using System;
   using System.CodeDom.Compiler;
   using System.ComponentModel;
   using Drarotro.Look.Infrastructure.Reflection;
   using Drarotro.Look.Constants.Database;
   using Drarotro.Look.Constants.PropertyNames;

   using Field = Drarotro.Look.Constants.Database.Project.ProjectPortfolio;

   /// <summary>
   ///  ProjectPortfolio Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.1")]
   public class ProjectPortfolio
   { 
      
           

      public Boolean? IncludeClosedProjects { get; set; }
      
           

      public Boolean? IncludeWhatIfProjects { get; set; }
      
           

      public String Name { get; set; }
      
           

      public Int32? ObjectId { get; set; }
      
           

      public Int32? UserObjectId { get; set; }

      public String UserName { get; set; }

      public String Type { get; set; }
      
           

      public String Description { get; set; }

      /// <summary>
      /// Constants that represent the ProjectPortfolio table column names
      /// <remarks>Code gen properties, do not edit by hand</remarks>
      /// </summary>
      public static class ProjectPortfolioMetadata
      {
         /// <summary>
         /// Caption GUID constant
         /// </summary>
         public const String CaptionId = "10006";

         /// <summary>
         /// Caption GUID constant for plural
         /// </summary>
         public const String CaptionIdPlural = "10028";

         public const string Description = "51995";
         public const string IncludeClosedProjects = "51993";
         public const string IncludeWhatIfProjects = "51994";
         public const string Name = "10014";
         public const string Type = "51992";
         public const string UserObjectId = "1485";

     }
   }
}
