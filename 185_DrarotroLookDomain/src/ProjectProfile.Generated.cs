namespace Drarotro.Look.Domain
{
   using System;
   using System.CodeDom.Compiler;
   using Drarotro.Look.Infrastructure.Reflection;
   using Drarotro.Look.Constants.Database;
   using Drarotro.Look.Constants.PropertyNames;

   using Field = Drarotro.Look.Constants.Database.Project.ProjectProfile;

   /// <summary>
   ///  ProjectProfile Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.1")]
   public class ProjectProfile
   { 
      
           

      public Boolean? IsDefault { get; set; }
      
           

      public Boolean? IsSuperUser { get; set; }
      
           

      public String Name { get; set; }
      
           

      public Int32? ObjectId { get; set; }

      /// <summary>
      /// Constants that represent the ProjectProfile table column names
      /// <remarks>Code gen properties, do not edit by hand</remarks>
      /// </summary>
      public static class ProjectProfileMetadata
      {
         /// <summary>
         /// Caption GUID constant
         /// </summary>
         public const String CaptionId = "50558";

         /// <summary>
         /// Caption GUID constant for plural
         /// </summary>
         public const String CaptionIdPlural = "50559";

         public const string IsDefault = "20161";
         public const string IsSuperUser = "50984";
         public const string Name = "50143";

     }
   }
}
