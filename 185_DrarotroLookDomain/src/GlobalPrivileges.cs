using System;

namespace Drarotro.Look.Domain
{   
    [System.CodeDom.Compiler.GeneratedCode("LookT4", "1.0")]
    public class GlobalPrivileges
    {
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> AddAndDeleteSecureCodes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> AddEditGlobalActivityLayoutsAndFilters { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> AddEditGlobalProjectAndWBSLayouts { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> AddGlobalActivityCodes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> AddGlobalIssueCodes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> AddProjectCodes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> AddResourceCodes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> AddResources { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> AdministerGlobalExternalApplications { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> AdministerJobServices { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> ApproveResourceTimesheets { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> AssignSecureCodes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> CreateProjectRequestsAndProcesses { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> DeleteGlobalActivityCodes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> DeleteGlobalIssueCodes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> DeleteProjectCodes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> DeleteResourceCodes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> DeleteResources { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditActivityStepTemplates { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditAdminPreferencesAndCategories { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditCostAccounts { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditFinancialPeriodDates { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditFundingSources { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditGlobalActivityCodes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditGlobalCalendars { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditGlobalChangeDefinitions { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditGlobalDashboards { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditGlobalIssueCodes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditGlobalPortfolios { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditGlobalReports { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditGlobalResourceAndRoleTeams { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditGlobalScenarios { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditGlobalTrackingLayouts { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditIssueForms { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditMSPTemplates { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditOBS { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditPersonalResourceCalendar { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditProjectCodes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditProjectRequestsAndProcesses { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditProjectsFromScorecards { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditResourceCalendars { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditResourceCodes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditResourceCurves { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditResources { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditRoles { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditSecureCodes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditSecurityProfiles { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditTimesheetDates { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditUserDefinedFields { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditUserInterfaceViews { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> EditUsers { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> ImportProjectManagementData { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> ImportXML { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> ImportXLS { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> RunProjectArchitect { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> ViewAllGlobalOrProjectDataViaSDK { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> ViewResourceAndRoleCosts { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> ViewResourceRoleProficiency { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> ViewSecureCodes { get; set; }
    }
}
