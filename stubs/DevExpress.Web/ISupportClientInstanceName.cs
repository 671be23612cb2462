// Stand-in for the third-party web suite (not served here): marks a control that has a
// client-side instance name.
namespace DevExpress.Web
{
	public interface ISupportClientInstanceName
	{
	}
}
