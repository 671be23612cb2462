using System.Web.UI;
using System.Web.UI.WebControls;

namespace IxvoTran.Scheduling
{
	internal sealed class CustomWebStyle : System.Web.UI.WebControls.Style
	{
		/// <summary>
		/// MergeWith only copies properties not already set here, so a new instance takes every set
		/// property of cloneFrom.
		/// </summary>
		public CustomWebStyle(System.Web.UI.WebControls.Style cloneFrom)
		{
			this.MergeWith(cloneFrom);
		}

		/// <summary>
		/// Exposes the <see cref="Style.ViewState"/> protected property.
		/// </summary>
		public StateBag GetViewState
		{
			get { return ViewState; }
		}
	}
}
