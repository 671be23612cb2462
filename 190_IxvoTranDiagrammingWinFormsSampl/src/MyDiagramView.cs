/*
 * Creates a VisioNode when a DraggedShape is dropped and its Id matches a master in Stencil,
 * placing it at the drop point (snapped to grid if enabled) with the shape's size; other drops go
 * to the base view.
 */
using System.Windows.Forms;
using System.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;

namespace IxvoTran.Diagramming.WinForms.Samples.CS.VisioStencils
{
  public class MyDiagramView : DiagramView
  {
    protected override void OnDragDrop(DragEventArgs  e)
    {
      if (e.Data.GetDataPresent(typeof(DraggedShape)))
      {
        DraggedShape shape = (DraggedShape)e.Data.GetData(typeof(DraggedShape));
        VisioNode node;

        // Only the first matching master is used; with no match, the drop adds nothing. Stencil
        // must be set, or this throws.
        foreach (var entry in Stencil.Masters)
        {         
          if (entry.Id == shape.Id)
          {
            // The event gives screen coordinates, so they become client and then document
            // coordinates.
            PointF position = ClientToDoc(PointToClient(new Point(e.X, e.Y)));
            if (Diagram.AlignToGrid)
              position = Diagram.AlignPointToGrid(position);

            node = new VisioNode(Diagram);
            node.Bounds = new RectangleF(position, shape.Size);
            Diagram.Nodes.Add(node);
            node.Content = VisioContent.Create(Stencil, entry.UniversalName);
            Diagram.RaiseCreated(node);
            break;
          }
        }
      }
      else
      {
        base.OnDragDrop(e);
      }
    }

    public VisioStencil Stencil { get; set; }
  }
}
