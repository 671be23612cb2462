/*
 * Sets up the client-side interactive layer of a DiagramView through the ASP.NET AJAX extender
 * model. When the target view runs in Fast client-side mode, GetScriptReferences gives the
 * ScriptManager the embedded interactivity scripts. GetScriptDescriptors then gives it a single
 * descriptor for the client type IxvoTran.Diagramming.View, carrying image URLs, behavior flags,
 * sizes, the zoom factor, event script settings and the view serialized to JSON. In any other
 * mode, or when the target is not a DiagramView, no scripts and no descriptor are produced.
 * OnPreRender also hands the page to a ClientManager so that its scripts are added.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using IxvoTran.Diagramming;
using System.Web.Script.Serialization;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using IxvoTran.Common.WebForms;

namespace IxvoTran.Diagramming.WebForms
{
  /// <summary>
  /// Extender that provides additional interactive functionality for DiagramView.
  /// </summary>
  [TargetControlType(typeof(Control))]
  public class InteractivityExtender : ExtenderControl
  {
    /// <summary>
    /// Returns references to client-side scripts for interactive functionality.
    /// </summary>
  	protected override IEnumerable<ScriptReference> GetScriptReferences()
  	{
  	  // Stays empty, and is returned as is, unless the target resolves to a DiagramView in Fast
  	  // mode.
  	  List<ScriptReference> refs = new List<ScriptReference>();

      // reference to scripts for interactivity behavior 
      DiagramView diagramView = ControlHelper.FindControlRecursive(Page, TargetControlID) as DiagramView;
      if (diagramView != null)
      {
        if (diagramView.ClientSideMode == ClientSideMode.Fast)
        {
          // Each name refers to a script embedded in this extender's own assembly; the
          // ScriptManager emits them in list order, with Core first.
          refs.Add(new ScriptReference("Scripts.Diagramming.View.Core.js", GetType().Assembly.FullName));
          refs.Add(new ScriptReference("Scripts.Diagramming.View.Interactivity.js", GetType().Assembly.FullName));
          refs.Add(new ScriptReference("Scripts.Diagramming.View.Placeholder.js", GetType().Assembly.FullName));
          refs.Add(new ScriptReference("Scripts.Diagramming.View.ShadowPlaceholder.js", GetType().Assembly.FullName));
          refs.Add(new ScriptReference("Scripts.Diagramming.View.CircularPlaceholder.js", GetType().Assembly.FullName));
          refs.Add(new ScriptReference("Scripts.Diagramming.View.ActiveTool.js", GetType().Assembly.FullName));
          refs.Add(new ScriptReference("Scripts.Diagramming.View.BaseTools.js", GetType().Assembly.FullName));
          refs.Add(new ScriptReference("Scripts.Diagramming.View.LinkChangeTools.js", GetType().Assembly.FullName));
          refs.Add(new ScriptReference("Scripts.Diagramming.View.CreationTools.js", GetType().Assembly.FullName));
          refs.Add(new ScriptReference("Scripts.Diagramming.View.ModifyingTools.js", GetType().Assembly.FullName));
          refs.Add(new ScriptReference("Scripts.Diagramming.View.EditControlTools.js", GetType().Assembly.FullName));
          refs.Add(new ScriptReference("Scripts.Diagramming.View.NavigationTools.js", GetType().Assembly.FullName));
          refs.Add(new ScriptReference("Scripts.Diagramming.View.ClipboardTools.js", GetType().Assembly.FullName));
        }
      }
      return refs;
  	}

    /// <summary>
    /// Applies behavior to the specified control.
    /// </summary>
    protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
  	{
  		// The descriptor names the client type "IxvoTran.Diagramming.View", which the referenced
  		// scripts have to define.
  		ScriptControlDescriptor descriptor = new ScriptControlDescriptor("IxvoTran.Diagramming.View", targetControl.ClientID);

      // Unlike GetScriptReferences, this method works on the control it is handed; any target that
      // is not a DiagramView falls through to the null return.
      DiagramView diagramView = targetControl as DiagramView;
      if (diagramView != null)
      {
        if(diagramView.ClientSideMode==ClientSideMode.Fast)
        {
          Diagram diagram = diagramView.Diagram;

          // Resolving the resource URLs needs the page's ClientScriptManager, so without a page
          // the image properties are simply left out while every property after this block is
          // still added.
          if (Page != null)
          {
            ClientScriptManager scriptManager = Page.ClientScript;

            // Each URL is resolved through GetWebResourceUrl against resources embedded with this
            // extender type, so the browser fetches the images from the web resource handler
            // rather than from a file path.
            descriptor.AddProperty("placeholder_url",
              scriptManager.GetWebResourceUrl(
                GetType(),
                "IxvoTran.Diagramming.WebForms.Images.selected_placeholder.gif"));
            descriptor.AddProperty("placeholder_hot_url",
              scriptManager.GetWebResourceUrl(
                GetType(),
                "IxvoTran.Diagramming.WebForms.Images.selected_placeholder_hot.gif"));
            descriptor.AddProperty("shadow_url",
              scriptManager.GetWebResourceUrl(
                GetType(),
                "IxvoTran.Diagramming.WebForms.Images.shadow.gif"));
            descriptor.AddProperty("rotate_url",
              scriptManager.GetWebResourceUrl(
                GetType(),
                "IxvoTran.Diagramming.WebForms.Images.cur1.cur"));
            descriptor.AddProperty("cross_url",
              scriptManager.GetWebResourceUrl(
                GetType(),
                "IxvoTran.Diagramming.WebForms.Images.delete.gif"));
            descriptor.AddProperty("plus_url", 
              scriptManager.GetWebResourceUrl(
                GetType(),
                "IxvoTran.Diagramming.WebForms.Images.plus.gif"));
            descriptor.AddProperty("minus_url",
              scriptManager.GetWebResourceUrl(
                GetType(),
                "IxvoTran.Diagramming.WebForms.Images.minus.gif"));
            descriptor.AddProperty("lock_url",
              scriptManager.GetWebResourceUrl(
                GetType(),
                "IxvoTran.Diagramming.WebForms.Images.lock16.png"));
          }

          // Flags are derived from view and diagram settings: moving items is allowed for every
          // Behavior except FixedLayout, and deleting only when DelKeyAction is AllowDelete.
          descriptor.AddProperty("client_focus", diagramView.ClientFocus);
          descriptor.AddProperty("focusable", diagramView.Focusable);
          descriptor.AddProperty("allow_move_items", diagramView.Behavior != IxvoTran.Diagramming.Behavior.FixedLayout);
          descriptor.AddProperty("allow_multiple_select", diagramView.Diagram.Selection.AllowMultipleSelection);
          descriptor.AddProperty("allow_delete_items", diagramView.DelKeyAction==DelKeyAction.AllowDelete);
          descriptor.AddProperty("monitor_clipboard", diagramView.EnableClipboard);
          descriptor.AddProperty("serialize_shapes_dom", diagramView.EnableItemsDOM);

          // The raw Behavior value is sent as well, besides the move flag derived from it above.
          descriptor.AddProperty("behavior", diagramView.Behavior);

          // Handle size and caption heights are diagram measures passed through DocToClient before
          // they reach the client.
          descriptor.AddProperty("adj_handle_size", diagramView.DocToClient(diagram.AdjustmentHandlesSize));
          descriptor.AddProperty("caption_height", diagramView.DocToClient(diagram.ContainerCaptionHeight));
          descriptor.AddProperty("table_caption_height", diagramView.DocToClient(diagram.TableCaptionHeight));
          // ZoomFactor is divided by 100 to turn the percentage into a fraction, then by the value
          // Constants.GetPixel returns for the diagram's measure unit, so one number carries both
          // zoom and unit scaling.
          descriptor.AddProperty("zoom_factor", diagramView.ZoomFactor / 100 / Constants.GetPixel(diagram.MeasureUnit));
          descriptor.AddProperty("allow_inplace_edit", diagramView.AllowInplaceEdit);
          descriptor.AddProperty("multiple_resize", diagramView.Diagram.AllowMultipleResize);

          // Create resolver to deserialize shapes correctly
          diagram.UpdateRuntimeIndices();
          // UpdateRuntimeIndices runs just before this, so it always precedes the Serialize call
          // that fills initial_shapes; the page's type resolver is handed to the serializer.
          ItemTypeResolver resolver = ItemTypeResolver.GetResolver(diagramView.Page);
          JavaScriptSerializer json = new JavaScriptSerializer(resolver);
          // Length and depth limits come from shared DiagramView constants rather than the
          // serializer's defaults.
          json.MaxJsonLength = DiagramView.MaxJsonLength;
          json.RecursionLimit = DiagramView.RecursionLimit;
          // Converters for the view, nodes, links, bounds, points, brushes and pens are registered
          // in every Fast-mode call; the node and link converters receive the view and true.
          json.RegisterConverters(new JavaScriptConverter[] {
            new DiagramViewConverter()
          });
          json.RegisterConverters(new JavaScriptConverter[] {
            new DiagramNodeConverter(diagramView, true)
          });
          json.RegisterConverters(new JavaScriptConverter[] {
            new DiagramLinkConverter(diagramView, true)
          });
          json.RegisterConverters(new JavaScriptConverter[] {
            new BoundsConverter(),
          });
          json.RegisterConverters(new JavaScriptConverter[] {
            new PointConverter(),
          });
          json.RegisterConverters(new JavaScriptConverter[] {
            new BrushConverter(),
          });
          json.RegisterConverters(new JavaScriptConverter[] {
            new PenConverter(),
          });

          // Serialize items if required
          if (diagramView.EnableItemsDOM)
          {
            // Per-node-type converters are added only when EnableItemsDOM is set, the same flag
            // sent above as serialize_shapes_dom, so node types are handled by their own
            // converters only when the view enables it.
            json.RegisterConverters(new JavaScriptConverter[] {
              new ShapeNodeConverter(diagramView, true)
            });
            json.RegisterConverters(new JavaScriptConverter[] {
              new TableNodeConverter(diagramView, true)
            });
            json.RegisterConverters(new JavaScriptConverter[] {
              new ContainerNodeConverter(diagramView, true)
            });
            json.RegisterConverters(new JavaScriptConverter[] {
              new TreeViewNodeConverter(diagramView, true)
            });
            json.RegisterConverters(new JavaScriptConverter[] {
              new SvgNodeConverter(diagramView, true)
            });
            json.RegisterConverters(new JavaScriptConverter[] {
              new FreeFormNodeConverter(diagramView, true)
            });
            json.RegisterConverters(new JavaScriptConverter[] {
              new CompositeNodeConverter(diagramView, true)
            });
            json.RegisterConverters(new JavaScriptConverter[] {
              new ControlNodeConverter(diagramView, true)
            });
            json.RegisterConverters(new JavaScriptConverter[] {
              new VideoNodeConverter(diagramView, true)
            });
            json.RegisterConverters(new JavaScriptConverter[] {
              new DiagramLinkConverter(diagramView, true)
            });
          }
          // Converters supplied by the resolver are optional and are registered after all built-in
          // ones; a null collection is skipped.
          if(resolver.Converters!=null)
          {
            json.RegisterConverters(resolver.Converters);
          }
          // The whole view is serialized into a single JSON string property rather than a nested
          // object.
          descriptor.AddProperty("initial_shapes", json.Serialize(diagramView));

          // The event script settings are copied unchanged, so the client receives whatever the
          // view has configured, including empty values.
          descriptor.AddProperty("node_creating", diagramView.NodeCreatingScript);
          descriptor.AddProperty("node_deleting", diagramView.NodeDeletingScript);
          descriptor.AddProperty("node_modifying", diagramView.NodeModifyingScript);

          descriptor.AddProperty("link_creating", diagramView.LinkCreatingScript);
          descriptor.AddProperty("link_deleting", diagramView.LinkDeletingScript);
          descriptor.AddProperty("link_modifying", diagramView.LinkModifyingScript);

          descriptor.AddProperty("selection_moving", diagramView.SelectionMovingScript);

          descriptor.AddProperty("control_loaded", diagramView.ControlLoadedScript);
          descriptor.AddProperty("create_edit_control", diagramView.CreateEditControlScript);

          return new ScriptDescriptor[] { descriptor };
        }
      }
      // Reached for targets that are not a DiagramView and for any ClientSideMode other than Fast.
      return null;
    }

    /// <summary>
    /// The base pre-render must run first because it registers the extender with the page's
    /// ScriptManager; only then is the ClientManager asked to add its scripts to the same page.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
    	base.OnPreRender(e);

      ClientManager manager = new ClientManager();
      manager.AddScriptsToPage(Page);
    }
  }
}
