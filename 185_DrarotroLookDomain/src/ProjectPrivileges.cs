namespace Drarotro.Look.Domain
{
   using System;

using System.CodeDom.Compiler;

   /// <summary>
   ///  ProjectPrivileges Properties
   /// </summary>
   [GeneratedCode("LookT4", "1.0")]
   public class ProjectPrivileges
   { 
      
           

      public Boolean? AddEPSActivityCodes { get; set; }
      
           

      public Boolean? AddOrEditProjectActivitiesExceptRelationships { get; set; }
      
           

      public Boolean? AddOrEditProjectLevelLayouts { get; set; }
      
           

      public Boolean? AddOrEditProjectTemplateDocuments { get; set; }
      
           

      public Boolean? AddProjectActivityCodes { get; set; }
      
           

      public Boolean? AdministerProjectExternalApplications { get; set; }
      
           

      public Boolean? ApplyActuals { get; set; }
      
           

      public Boolean? ApproveTimesheetsAsProjectManager { get; set; }
      
           

      public Boolean? AssignIssueForms { get; set; }
      
           

      public Boolean? AssignProjectBaseline { get; set; }
      
           

      public Boolean? CheckInOrCheckOutProject { get; set; }
      
           

      public Boolean? CreateProjectWithinEPS { get; set; }
      
           

      public Boolean? CreateWorkgroups { get; set; }
      
           

      public Boolean? DeleteEPSActivityCodes { get; set; }
      
           

      public Boolean? DeleteProjectActivities { get; set; }
      
           

      public Boolean? DeleteProjectActivityCodes { get; set; }
      
           

      public Boolean? DeleteProjectDataWithTimesheetActuals { get; set; }
      
           

      public Boolean? DeleteProjectWithinEPS { get; set; }
      
           

      public Boolean? DeleteWorkgroups { get; set; }
      
           

      public Boolean? EditActivityId { get; set; }
      
           

      public Boolean? EditCommittedFlagForResourcePlanning { get; set; }
      
           

      public Boolean? EditEPSActivityCodes { get; set; }
      
           

      public Boolean? EditEPSExceptFinancials { get; set; }
      
           

      public Boolean? EditEPSFinancials { get; set; }
      
           

      public Boolean? EditFuturePeriods { get; set; }
      
           

      public Boolean? EditPeriodPerformance { get; set; }
      
           

      public Boolean? EditProjectActivityCodes { get; set; }
      
           

      public Boolean? EditProjectActivityRelationships { get; set; }
      
           

      public Boolean? EditProjectCalendars { get; set; }
      
           

      public Boolean? EditContractManagerProjectLink { get; set; }
      
           

      public Boolean? EditProjectDetailsExceptFinancials { get; set; }
      
           

      public Boolean? EditProjectExpenses { get; set; }
      
           

      public Boolean? EditProjectReports { get; set; }
      
           

      public Boolean? EditProjectThresholdsIssuesAndRisks { get; set; }
      
           

      public Boolean? EditProjectWBSExceptFinancials { get; set; }
      
           

      public Boolean? EditProjectWBSFinancials { get; set; }
      
           

      public Boolean? EditProjectWorkProductsAndDocuments { get; set; }
      
           

      public Boolean? EditResourceAssignmentsForResourcePlanning { get; set; }
      
           

      public Boolean? EditRoleAssignmentsForResourcePlanning { get; set; }
      
           

      public Boolean? ImportOrViewContractManagerData { get; set; }
      
           

      public Boolean? LevelResources { get; set; }
      
           

      public Boolean? MaintainProjectBaselines { get; set; }
      
           

      public Boolean? ModifyProjectWorkspaceAndWorkgroupPreferences { get; set; }
      
           

      public Boolean? MonitorProjectThresholds { get; set; }
      
           

      public Boolean? PerformActivityResourceRequests { get; set; }
      
           

      public Boolean? ProjectTopDownEstimation { get; set; }
      
           

      public Boolean? PublishProjectWebsite { get; set; }
      
           

      public Boolean? RunBaselineUpdate { get; set; }
      
           

      public Boolean? RunGlobalChange { get; set; }
      
           

      public Boolean? ScheduleProject { get; set; }
      
           

      public Boolean? StorePeriodPerformance { get; set; }
      
           

      public Boolean? SummarizeProject { get; set; }
      
           

      public Boolean? ViewProjectCostsOrFinancials { get; set; }
      
           

      public Boolean? ViewTimesheetsInReports { get; set; }
      
   }
}
