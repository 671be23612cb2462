namespace Drarotro.Look.Domain
{
   using System;
   using System.CodeDom.Compiler;
   using Drarotro.Look.Infrastructure.Reflection;
   using Drarotro.Look.Constants.Database;
   using Drarotro.Look.Constants.PropertyNames;

   using Field = Drarotro.Look.Constants.Database.Project.Relationship;

   /// <summary>
   ///  Relationship Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.1")]
   public class Relationship
   { 
      
           

      public Double? Lag { get; set; }
      
           

      public Int32? ObjectId { get; set; }
      
           

      public Int32? PredecessorActivityObjectId { get; set; }
      
           

      public String PredecessorActivityType { get; set; }
      
           

      public Int32? PredecessorProjectObjectId { get; set; }

      public Int32? SuccessorActivityObjectId { get; set; }
      
           

      public String SuccessorActivityType { get; set; }
      
           

      public Int32? SuccessorProjectObjectId { get; set; }
      
           

      public String Type { get; set; }
      
           

      public Boolean? Driving { get; set; }
      
           

      public Boolean? Critical { get; set; }

      /// <summary>
      /// Constants that represent the Relationship table column names
      /// <remarks>Code gen properties, do not edit by hand</remarks>
      /// </summary>
      public static class RelationshipMetadata
      {
         /// <summary>
         /// Caption GUID constant
         /// </summary>
         public const String CaptionId = "50624";

         /// <summary>
         /// Caption GUID constant for plural
         /// </summary>
         public const String CaptionIdPlural = "50625";

         public const string Lag = "40233";
         public const string PredecessorProjectObjectId = "51310";
         public const string SuccessorProjectObjectId = "51309";
         public const string Type = "51311";
         public const string Driving = "51315";
         public const string Critical = "3138";

     }
   }
}
