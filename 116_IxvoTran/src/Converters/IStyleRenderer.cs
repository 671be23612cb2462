using System.Web.UI;

namespace Converters
{
	/// <summary>
	/// A style that writes its attributes, and those queued on it, onto the next tag of an
	/// HtmlTextWriter (<see cref="IxvoTran.Scheduling.WebForms.ButtonsStyle"/>).
	/// </summary>
	internal interface IStyleRenderer
	{
		void AddAllAttributesToRender(HtmlTextWriter output);

		void AddStyleAttributesToRender(HtmlTextWriter output);

		void AddTagAttributesToRender(HtmlTextWriter output);
	}
}
