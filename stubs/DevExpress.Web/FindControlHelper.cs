// Stand-in for the third-party web suite (not served here): finds a control by its ID from the
// naming container of another control outwards, up to the page.
using System.Web.UI;

namespace DevExpress.Web.Internal
{
	public static class FindControlHelper
	{
		public static Control LookupControl(Control control, string id, Control stopAt)
		{
			if (string.IsNullOrEmpty(id))
				return null;
			for (Control container = control; container != null && container != stopAt; container = container.NamingContainer)
			{
				Control found = container.FindControl(id);
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
