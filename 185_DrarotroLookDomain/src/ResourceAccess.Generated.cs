namespace Drarotro.Look.Domain
{
   using System;
   using System.CodeDom.Compiler;
   using Drarotro.Look.Infrastructure.Reflection;
   using Drarotro.Look.Constants.Database;
   using Drarotro.Look.Constants.PropertyNames;

   using Field = Drarotro.Look.Constants.Database.Resource.ResourceAccess;

   /// <summary>
   ///  ResourceAccess Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.1")]
   public class ResourceAccess
   { 
      
           

      public String ResourceId { get; set; }

      public String ResourceName { get; set; }

      public Int32? ResourceObjectId { get; set; }
      
           

      public String UserName { get; set; }

      public Int32? UserObjectId { get; set; }

      /// <summary>
      /// Constants that represent the ResourceAccess table column names
      /// <remarks>Code gen properties, do not edit by hand</remarks>
      /// </summary>
      public static class ResourceAccessMetadata
      {
         public const string ResourceObjectId = "5888";
         public const string UserObjectId = "1080";

     }
   }
}
