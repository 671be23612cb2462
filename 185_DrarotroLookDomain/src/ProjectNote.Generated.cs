namespace Drarotro.Look.Domain
{
   using System;
   using System.CodeDom.Compiler;
   using Drarotro.Look.Infrastructure.Reflection;
   using Drarotro.Look.Constants.Database;
   using Drarotro.Look.Constants.PropertyNames;

   using Field = Drarotro.Look.Constants.Database.Project.ProjectNote;

   /// <summary>
   ///  ProjectNote Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.1")]
   public class ProjectNote
   { 
      
           

      public Boolean? AvailableForActivity { get; set; }
      
           

      public Boolean? AvailableForEPS { get; set; }
      
           

      public Boolean? AvailableForProject { get; set; }
      
           

      public Boolean? AvailableForWBS { get; set; }
      
           

      public String ProjectId { get; set; }
      
           

      public String WBSCode { get; set; }
      
           

      public String WBSName { get; set; }
      
           

      public String Note { get; set; }
      
           

      public Int32? ObjectId { get; set; }
      
           

      public Int32? ProjectObjectId { get; set; }
      
           

      public Int32? WBSObjectId { get; set; }
      
           

      public Int32? NotebookTopicObjectId { get; set; }

      public String NotebookTopicName { get; set; }

      /// <summary>
      /// Constants that represent the ProjectNote table column names
      /// <remarks>Code gen properties, do not edit by hand</remarks>
      /// </summary>
      public static class ProjectNoteMetadata
      {
         /// <summary>
         /// Caption GUID constant
         /// </summary>
         public const String CaptionId = "51920";

         /// <summary>
         /// Caption GUID constant for plural
         /// </summary>
         public const String CaptionIdPlural = "51920";

         public const string Note = "40107";
         public const string ProjectObjectId = "10030";

     }
   }
}
