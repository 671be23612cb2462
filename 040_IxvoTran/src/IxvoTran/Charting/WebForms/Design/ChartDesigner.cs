using System.Web.UI.Design;

namespace IxvoTran.Charting.WebForms.Design
{
    /// <summary>
    /// Provides design time support for chart web controls.
    /// </summary>
    public class ChartDesigner : ControlDesigner
    {
        /// <summary>
        /// Returns the design-time HTML to be displayed in the Visual Studio Designer when the control is initialized.
        /// </summary>
        /// <returns></returns>
        public override string GetDesignTimeHtml()
        {
            // The component reference is not used; the designer always shows a generic placeholder
            // instead of rendering the chart.
            System.ComponentModel.IComponent component = this.Component;
            return this.CreatePlaceHolderDesignTimeHtml();
        }
    }
}
