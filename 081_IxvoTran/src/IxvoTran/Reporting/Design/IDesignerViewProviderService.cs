using System.Windows.Forms;
using System.ComponentModel;

namespace IxvoTran.Reporting.Design
{
	/// <summary>
	/// Defines a simple service that provides access to the report designer control.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public interface IDesignerViewProviderService
	{
		/// <summary>
		/// Provides access to the report designer control.
		/// </summary>
		Control GetDesignerView();
	}
}
