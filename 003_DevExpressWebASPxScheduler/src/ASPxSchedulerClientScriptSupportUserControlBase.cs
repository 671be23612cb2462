/*
 * Registers the embedded scheduler client script resources for controls with client-side scripting
 * support, all taken from the assembly of ASPxScheduler and registered one after another in the
 * order listed. The localization script is the only conditional entry.
 */
namespace DevExpress.Web.ASPxScheduler {
	public abstract class ASPxSchedulerClientScriptSupportUserControlBase : ASPxSchedulerFormWithClientScriptSupportBase, ISupportClientInstanceName {
		protected override void RegisterClientScript() {
			// The common script is registered first, ahead of the API and scheduler scripts; the
			// order here is the order of registration.
			RegisterIncludeScript(typeof(ASPxScheduler), "DevExpress.Web.ASPxScheduler.Scripts.Common.js");
			RegisterIncludeScript(typeof(ASPxScheduler), "DevExpress.Web.ASPxScheduler.Scripts.API.Enums.js");
			RegisterIncludeScript(typeof(ASPxScheduler), "DevExpress.Web.ASPxScheduler.Scripts.API.Utils.js");
			RegisterIncludeScript(typeof(ASPxScheduler), "DevExpress.Web.ASPxScheduler.Scripts.API.Appointment.js");
			RegisterIncludeScript(typeof(ASPxScheduler), "DevExpress.Web.ASPxScheduler.Scripts.ClientAppointment.js");
			RegisterIncludeScript(typeof(ASPxScheduler), "DevExpress.Web.ASPxScheduler.Scripts.Scheduler.js");
			RegisterIncludeScript(typeof(ASPxScheduler), "DevExpress.Web.ASPxScheduler.Scripts.GlobalFunctions.js");
			RegisterIncludeScript(typeof(ASPxScheduler), "DevExpress.Web.ASPxScheduler.Scripts.ViewInfos.js");
			RegisterIncludeScript(typeof(ASPxScheduler), "DevExpress.Web.ASPxScheduler.Scripts.API.SchedulerAPI.js");
			RegisterIncludeScript(typeof(ASPxScheduler), "DevExpress.Web.ASPxScheduler.Scripts.RecurrenceControls.js");
			// The localization script is added as an include only when localization resources are
			// not rendered as script blocks, so only one of those two routes is used.
			if(!DevExpress.Web.Internal.RenderUtils.RegisterLocalizationResourcesAsScriptBlocks) {
				RegisterIncludeScript(typeof(ASPxScheduler), "DevExpress.Web.ASPxScheduler.Scripts.Localization.js");
			}
		}
	}
}
