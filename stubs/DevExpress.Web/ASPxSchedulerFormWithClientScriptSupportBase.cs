// Stand-in for the third-party web suite (not served here): the base of the scheduler's forms.
// Before rendering, it registers the form's client scripts and a start-up script that the form
// fills through RenderInitialScript for its client instance.
using System;
using System.Text;
using System.Web.UI;

namespace DevExpress.Web.ASPxScheduler
{
	public abstract class ASPxSchedulerFormWithClientScriptSupportBase : UserControl
	{
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			RegisterClientScript();
			StringBuilder sb = new StringBuilder();
			RenderInitialScript(sb, ClientID);
			if (sb.Length > 0)
				Page.ClientScript.RegisterStartupScript(GetType(), ClientID, sb.ToString(), true);
		}

		protected virtual void RegisterClientScript()
		{
		}

		protected virtual void RenderInitialScript(StringBuilder sb, string instanceName)
		{
		}

		/// <summary>
		/// Includes a script embedded in the assembly of <paramref name="type"/> once per page.
		/// </summary>
		protected void RegisterIncludeScript(Type type, string resourceName)
		{
			ClientScriptManager scripts = Page.ClientScript;
			scripts.RegisterClientScriptInclude(type, resourceName, scripts.GetWebResourceUrl(type, resourceName));
		}
	}
}
