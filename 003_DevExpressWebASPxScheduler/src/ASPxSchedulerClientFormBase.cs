/*
 * A base for scheduler-related user controls that ties its client object to a scheduler control
 * found by the SchedulerId property. When the initial script is rendered, it looks that scheduler
 * up and, only if it is found and visible, emits a line pointing the client object at it.
 */
namespace DevExpress.Web.ASPxScheduler {
	public class ASPxSchedulerClientFormBase : ASPxSchedulerClientScriptSupportUserControlBase {
		string schedulerId;
		public string SchedulerId {
			get { return schedulerId; }
			set { schedulerId = value; }
		}
		protected override void RenderInitialScript(System.Text.StringBuilder sb, string instanceName) {
			ASPxScheduler scheduler = DevExpress.Web.Internal.FindControlHelper.LookupControl(this, SchedulerId, null) as ASPxScheduler;
			if(scheduler != null && scheduler.Visible) {
				// The client name falls back to ClientID when ClientInstanceName is empty: with
				// ClientInstanceName "" and ClientID "sch1", the line is "form.scheduler = sch1;".
				string js = string.IsNullOrEmpty(scheduler.ClientInstanceName) ? scheduler.ClientID : scheduler.ClientInstanceName;
				sb.AppendFormat("{0}.scheduler = {1};\n", instanceName, js);
			}
			// The base script is appended after the scheduler assignment.
			base.RenderInitialScript(sb, instanceName);
		}
		protected override void RegisterClientScript() {
			base.RegisterClientScript();
			RegisterIncludeScript(typeof(ASPxScheduler), "DevExpress.Web.ASPxScheduler.Scripts.RecurrenceControls.js");
		}
	}
}
