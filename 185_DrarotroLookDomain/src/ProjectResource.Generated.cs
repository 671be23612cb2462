namespace Drarotro.Look.Domain
{
   using System;
   using System.CodeDom.Compiler;
   using Drarotro.Look.Infrastructure.Reflection;
   using Drarotro.Look.Constants.Database;
   using Drarotro.Look.Constants.PropertyNames;

   using Field = Drarotro.Look.Constants.Database.Project.ProjectResource;

   /// <summary>
   ///  ProjectResource Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.1")]
   public class ProjectResource
   { 
      
           

      public Boolean? CommittedFlag { get; set; }
      
           

      public String ProjectId { get; set; }
      
           

      public DateTime? FinishDate { get; set; }
      
           

      public String WBSCode { get; set; }
      
           

      public Boolean? LifeOfProjectFlag { get; set; }
      
           

      public String ProjectResourceCategoryName { get; set; }
      
           

      public String ResourceName { get; set; }
      
           

      public String RoleName { get; set; }
      
           

      public Int32? ObjectId { get; set; }
      
           

      public Int32? ProjectObjectId { get; set; }
      
           

      public Int32? ProjectResourceCategoryObjectId { get; set; }
      
           

      public Int32? WBSObjectId { get; set; }
      
           

      public Int32? ResourceObjectId { get; set; }
      
           

      public Int32? RoleObjectId { get; set; }
      
           

      public DateTime? StartDate { get; set; }
      
           

      public String Status { get; set; }

      /// <summary>
      /// Constants that represent the ProjectResource table column names
      /// <remarks>Code gen properties, do not edit by hand</remarks>
      /// </summary>
      public static class ProjectResourceMetadata
      {
         /// <summary>
         /// Caption GUID constant
         /// </summary>
         public const String CaptionId = "57316";

         /// <summary>
         /// Caption GUID constant for plural
         /// </summary>
         public const String CaptionIdPlural = "57317";

         public const string CommittedFlag = "57318";
         public const string FinishDate = "40126";
         public const string LifeOfProjectFlag = "57471";
         public const string ProjectResourceCategoryObjectId = "20390";
         public const string RoleObjectId = "1147";
         public const string StartDate = "40125";

     }
   }
}
