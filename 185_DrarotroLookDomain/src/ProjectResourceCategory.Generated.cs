namespace Drarotro.Look.Domain
{
   using System;
   using System.CodeDom.Compiler;
   using Drarotro.Look.Infrastructure.Reflection;
   using Drarotro.Look.Constants.Database;
   using Drarotro.Look.Constants.PropertyNames;

   using Field = Drarotro.Look.Constants.Database.Project.ProjectResourceCategory;

   /// <summary>
   ///  ProjectResourceCategory Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.1")]
   public class ProjectResourceCategory
   { 
      
           

      public String Name { get; set; }
      
           

      public Int32? ObjectId { get; set; }

      /// <summary>
      /// Constants that represent the ProjectResourceCategory table column names
      /// <remarks>Code gen properties, do not edit by hand</remarks>
      /// </summary>
      public static class ProjectResourceCategoryMetadata
      {
         public const string Name = "20390";

     }
   }
}
