using System.Collections.Generic;
using System.Web.UI;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Web;
using System.Drawing;

namespace IxvoTran.Charting.WebForms
{
    /// <summary>
    /// The target control for the AxesChartExtender should be the AxesChart.
    /// The extender creates client side behavior for the chart.
    /// </summary>
    [TargetControlType(typeof(Control))]
    public class AxesChartExtender : ExtenderControl
    {
        /// <summary>
        /// Gets the client script descriptors for creating properties in the 
        /// client arround the AxesChart targetControl.
        /// </summary>
        /// <param name="targetControl">The AxesChart targetControl.</param>
        protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
        {
            // The client type name must match the type registered by the embedded AxesChart.js
            // script, or the behaviour is never created.
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor("WebForms.AxesChart", targetControl.ClientID);

            AxesChart chart = targetControl as AxesChart;

            // For a target that is not an AxesChart only the descriptor is emitted, with no
            // properties.
            if (chart != null)
            {
                descriptor.AddProperty("horizontal", chart.Horizontal);

                // Both rectangles are sent so the client script can map mouse positions on the
                // image to chart coordinates.
                RectangleF chartRect = chart.CalcChartImageRect();

                System.Drawing.Rectangle metaRect = Chart.CalcRect(chart.chart);

                descriptor.AddProperty("chartRect", chartRect);
                descriptor.AddProperty("metaRect", metaRect);
                // Behavior decides on the client whether zooming and panning are enabled.
                descriptor.AddProperty("behavior", chart.Behavior);
            }

            return new ScriptDescriptor[] { descriptor };
        }
        
        /// <summary>
        /// Gets a collection of script reference files used to describe the 
        /// extender behavior.
        /// </summary>
        /// <returns>A collection of script reference files.</returns>
        protected override IEnumerable<ScriptReference> GetScriptReferences()
        {
            ScriptReference reference = new ScriptReference();
            // The script is loaded as an embedded resource, so this assembly and resource name
            // must match the compiled resource exactly.
            reference.Assembly = "IxvoTran.Charting.WebForms";
            reference.Name = "IxvoTran.Charting.WebForms.AxesChart.js";
            
            return new ScriptReference[] { reference};
        }
    }
}
