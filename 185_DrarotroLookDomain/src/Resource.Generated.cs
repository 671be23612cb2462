namespace Drarotro.Look.Domain
{
   using System;
   using System.CodeDom.Compiler;
   using Drarotro.Look.Infrastructure.Reflection;
   using Drarotro.Look.Constants.Database;
   using Drarotro.Look.Constants.PropertyNames;

   using Field = Drarotro.Look.Constants.Database.Resource.Resource;

   /// <summary>
   ///  Resource Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.1")]
   public class Resource
   { 
      
           

      public Boolean? AutoComputeActuals { get; set; }
      
           

      public Boolean? CalculateCostFromUnits { get; set; }
      
           

      public String CalendarName { get; set; }

      public Int32? CalendarObjectId { get; set; }
      
           

      public String CurrencyId { get; set; }

      public String CurrencyName { get; set; }

      public Int32? CurrencyObjectId { get; set; }
      
           

      public Double? DefaultUnitsPerTime { get; set; }
      
           

      public String EmailAddress { get; set; }
      
           

      public String EmployeeId { get; set; }
      
           

      public String GUID { get; set; }
      
           

      public String Id { get; set; }
      
           

      public Boolean? IsActive { get; set; }
      
           

      public Boolean? IsOverTimeAllowed { get; set; }
      
           

      public Double? MaxUnitsPerTime { get; set; }
      
           

      public String Name { get; set; }
      
           

      public Int32? ObjectId { get; set; }
      
           

      public String OfficePhone { get; set; }
      
           

      public String OtherPhone { get; set; }
      
           

      public Double? OvertimeFactor { get; set; }
      
           

      public Int32? ParentObjectId { get; set; }
      
           

      public Double? PricePerUnit { get; set; }
      
           

      public String PrimaryRoleId { get; set; }

      public String PrimaryRoleName { get; set; }

      public Int32? PrimaryRoleObjectId { get; set; }
      
           

      public String ResourceNotes { get; set; }
      
           

      public String ResourceType { get; set; }
      
           

      public Int32? SequenceNumber { get; set; }
      
           

      public Int32? ShiftObjectId { get; set; }
      
           

      public Int32? TimesheetApprovalManagerObjectId { get; set; }
      
           

      public String Title { get; set; }
      
           

      public Int32? UnitOfMeasureObjectId { get; set; }
      
           

      public Boolean? UseTimesheets { get; set; }
      
           

      public Int32? UserObjectId { get; set; }

      public String UserName { get; set; }

      /// <summary>
      /// Constants that represent the Resource table column names
      /// <remarks>Code gen properties, do not edit by hand</remarks>
      /// </summary>
      public static class ResourceMetadata
      {
         /// <summary>
         /// Caption GUID constant
         /// </summary>
         public const String CaptionId = "1144";

         /// <summary>
         /// Caption GUID constant for plural
         /// </summary>
         public const String CaptionIdPlural = "1032";

         public const string AutoComputeActuals = "50802";
         public const string CalculateCostFromUnits = "51623";
         public const string CalendarObjectId = "1104";
         public const string CurrencyObjectId = "51949";
         public const string DefaultUnitsPerTime = "51619";
         public const string EmailAddress = "30014";
         public const string EmployeeId = "50264";
         public const string GUID = "52274";
         public const string Id = "30249";
         public const string IsActive = "1329";
         public const string IsOverTimeAllowed = "51251";
         public const string MaxUnitsPerTime = "1813";
         public const string Name = "1145";
         public const string OfficePhone = "1187";
         public const string OtherPhone = "30011";
         public const string OvertimeFactor = "51247";
         public const string PricePerUnit = "50997";
         public const string PrimaryRoleObjectId = "51608";
         public const string ResourceNotes = "51255";
         public const string ResourceType = "2757";
         public const string SequenceNumber = "51233";
         public const string ShiftObjectId = "2708";
         public const string TimesheetApprovalManagerObjectId = "51262";
         public const string Title = "1164";
         public const string UseTimesheets = "30013";
         public const string UserObjectId = "51603";

     }
   }
}
