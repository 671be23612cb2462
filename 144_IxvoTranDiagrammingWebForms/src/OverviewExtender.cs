/*
 * Links a client-side Overview control to a DiagramView. The view is found by the overview's
 * DiagramViewID anywhere on the page, and only when it exists and runs in Fast mode is a
 * descriptor emitted carrying the view's client ID and the load script.
 */
using System.Collections.Generic;
using System.Web.UI;

namespace IxvoTran.Diagramming.WebForms
{
  /// <summary>
  /// Extender that provides availability for target controls to get
  /// the zoom state of DiagramView control.
  /// </summary>
  [TargetControlType(typeof(Control))]
  public class OverviewExtender : ExtenderControl
  {
    protected override IEnumerable<ScriptReference> GetScriptReferences()
    {
      ScriptReference reference = new ScriptReference();
      reference.Assembly = GetType().Assembly.FullName;
      reference.Name = "Scripts.Diagramming.View.Overview.js";
      return new ScriptReference[] { reference };
    }

    protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
    {
      Overview overview = targetControl as Overview;

      // find the associated diagram view
      DiagramView diagramView = ControlHelper.FindControlRecursive(Page, overview.DiagramViewID) as DiagramView;
      // When no control matches the ID or it is not a DiagramView, no descriptor is produced,
      // while the Overview script is still referenced.
      if (diagramView != null)
      {
        if (diagramView.ClientSideMode == ClientSideMode.Fast)
        {
          ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.Diagramming.Overview", targetControl.ClientID);

          if (diagramView != null)
          {
            // The rendered client ID is passed, not the server-side DiagramViewID.
            descriptor.AddProperty("view_id",
              diagramView.ClientID);
          }

          descriptor.AddProperty("control_loaded",
              overview.ControlLoadedScript);

          return new ScriptDescriptor[] { descriptor };
        }
      }
      return null;
    }
  }
}
