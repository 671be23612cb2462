/*
 * Gives a web chart control a design-time view that is a placeholder rather than the rendered
 * chart.
 */
using System.Web.UI.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection.Emit;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IxvoTran.Charting.WebForms.Design
{
	public class ChartDesigner: System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			System.ComponentModel.IComponent control = this.Component;

			// Base-class helper builds the placeholder markup from the designed component.
			return CreatePlaceHolderDesignTimeHtml();
		}
	}
}
