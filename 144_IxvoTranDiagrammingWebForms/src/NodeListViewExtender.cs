/*
 * Prepares the client-side NodeListView. In Fast mode its single descriptor carries the client IDs
 * of every DiagramView on the page, its items and captions serialized to JSON, the item size,
 * border color and load script; other targets or modes get no descriptor. The Core and
 * NodeListView scripts are referenced for every target, Core first.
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
  public class NodeListViewExtender : ExtenderControl
  {
    protected override IEnumerable<ScriptReference> GetScriptReferences()
    {
      return new List<ScriptReference>()
      {
        new ScriptReference("Scripts.Diagramming.View.Core.js", GetType().Assembly.FullName),
        new ScriptReference("Scripts.Diagramming.NodeListView.js", GetType().Assembly.FullName)
      };
    }

    protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
    {
      NodeListView nodeListView = targetControl as NodeListView;
      if (nodeListView != null)
      {
        if (nodeListView.ClientSideMode == ClientSideMode.Fast)
        {
          ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.Diagramming.NodeListView", targetControl.ClientID);

          ArrayList refCanvases = new ArrayList();
          // The whole page tree is searched, so every DiagramView is listed, not only one tied to
          // this control.
          getCanvasElements(Page.Controls, refCanvases);
          descriptor.AddProperty("ref_canvases", refCanvases);

          // A fresh, unattached DiagramView serves only as the context the node converters are
          // built with, carrying the list's ClientSideMode.
          DiagramView diagramView = new DiagramView();
          diagramView.ClientSideMode = nodeListView.ClientSideMode;

          // Create resolver to serialize shapes correctly
          ItemTypeResolver resolver = ItemTypeResolver.GetResolver(diagramView.Page);
          JavaScriptSerializer json = new JavaScriptSerializer(resolver);
          json.MaxJsonLength = DiagramView.MaxJsonLength;
          json.RecursionLimit = DiagramView.RecursionLimit;
          // Only bounds, brush and node converters are registered, without the extra argument used
          // by the interactivity extender; resolver converters, when present, come after them.
          json.RegisterConverters(new JavaScriptConverter[] {
            new BoundsConverter(),
            new BrushConverter(),
            new ShapeNodeConverter(diagramView),
            new TableNodeConverter(diagramView),
            new ContainerNodeConverter(diagramView),
            new SvgNodeConverter(diagramView),
            new FreeFormNodeConverter(diagramView),
            new CompositeNodeConverter(diagramView),
            new ControlNodeConverter(diagramView),
            new VideoNodeConverter(diagramView)
          });
          if (resolver.Converters != null)
          {
            json.RegisterConverters(resolver.Converters);
          }

          // Items and captions are serialized separately, each into its own JSON string.
          descriptor.AddProperty("items", json.Serialize(nodeListView.Items));
          descriptor.AddProperty("captions", json.Serialize(nodeListView.Captions));

          descriptor.AddProperty("item_width", nodeListView.DefaultNodeSize.Width);
          descriptor.AddProperty("item_height", nodeListView.DefaultNodeSize.Height);
          // An unset border color, Color.Empty, falls back to gray written as an HTML color
          // string.
          descriptor.AddProperty("border_color", nodeListView.BorderColor == Color.Empty ? ColorTranslator.ToHtml(Color.Gray) : 
            ColorTranslator.ToHtml(nodeListView.BorderColor));

          descriptor.AddProperty("control_loaded", nodeListView.ControlLoadedScript);

          return new ScriptDescriptor[] { descriptor };
        }
      }
      return null;
    }

    ///<summary>
    /// Collects the client IDs of all diagram views in "Storage" array.
    ///</summary>
    private void getCanvasElements(ControlCollection col, ArrayList Storage)
    {
      // Walks the tree depth first, checking each control before its children, so a DiagramView
      // nested in panels, or even inside another DiagramView, is still found in page order; an
      // empty collection adds nothing.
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
