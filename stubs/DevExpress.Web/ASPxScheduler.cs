// Stand-in for the third-party web suite (not served here): the scheduler control, as far as
// 003's client form reads it (its client-side instance name).
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxScheduler
{
	public class ASPxScheduler : WebControl
	{
		public string ClientInstanceName { get; set; }
	}
}
