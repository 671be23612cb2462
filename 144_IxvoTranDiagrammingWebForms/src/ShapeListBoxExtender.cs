/*
 * Prepares the client-side ShapeListBox. In Fast mode its descriptor lists the client IDs of every
 * DiagramView on the page, the item size, border color and load script; other targets or modes get
 * none. Unlike the node list extender, no items are serialized here.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Drawing;
using System.Collections;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.WebForms
{
  [TargetControlType(typeof(Control))]
  public class ShapeListBoxExtender : ExtenderControl
  {
    protected override IEnumerable<ScriptReference> GetScriptReferences()
    {
      ScriptReference listBoxScriptRef = new ScriptReference();
      listBoxScriptRef.Assembly = GetType().Assembly.FullName;
      listBoxScriptRef.Name = "Scripts.Diagramming.ShapeListBox.js";

      return new ScriptReference[] { listBoxScriptRef };
    }

    protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
    {
      ShapeListBox shapeListBox = targetControl as ShapeListBox;
      if (shapeListBox != null)
      {
        if (shapeListBox.ClientSideMode == ClientSideMode.Fast)
        {
          ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.Diagramming.ShapeListBox", targetControl.ClientID);

          ArrayList refCanvases = new ArrayList();
          // Every DiagramView in the page tree is collected, wherever it sits.
          getCanvasElements(Page.Controls, refCanvases);
          descriptor.AddProperty("ref_canvases", refCanvases);

          descriptor.AddProperty("item_width", shapeListBox.DefaultShapeSize.Width);
          descriptor.AddProperty("item_height", shapeListBox.DefaultShapeSize.Height);
          // Color.Empty means no color was set, and it falls back to gray as an HTML color string.
          descriptor.AddProperty("border_color", shapeListBox.BorderColor == Color.Empty ? ColorTranslator.ToHtml(Color.Gray) :
            ColorTranslator.ToHtml(shapeListBox.BorderColor));

          descriptor.AddProperty("control_loaded", shapeListBox.ControlLoadedScript);

          return new ScriptDescriptor[] { descriptor };
        }
      }
      // Targets that are not a ShapeListBox, and modes other than Fast, end here.
      return null;
    }

    ///<summary>
    /// Collects the client IDs of all diagram views in "Storage" array.
    ///</summary>
    private void getCanvasElements(ControlCollection col, ArrayList Storage)
    {
      // Recurses depth first into each control that has children, so nested views appear in page
      // order; a view that has child controls is both listed and searched.
      foreach (Control ctrl in col)
      {
        if (ctrl is DiagramView)
        {
          DiagramView view = ctrl as DiagramView;
          int s = Storage.Add(view.ClientID);
        }
        if (ctrl.HasControls())
        {
          getCanvasElements(ctrl.Controls, Storage);
        }
      }
    }
  }
}
