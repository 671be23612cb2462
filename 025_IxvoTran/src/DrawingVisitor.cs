/*
 * Walks a WPF visual tree down to its drawings and passes each drawing group and geometry drawing
 * to virtual ShouldVisit hooks, along with the accumulated transform. It recurses into child
 * visuals only when a visual has no drawing of its own. Subclasses override the hooks, and a false
 * result from a leaf ends the rest of its group.
 */
using System;
using System.Windows;
using System.Windows.Media;

internal class DrawingVisitor
{
 public virtual bool ShouldVisit(Visual visual, TransformGroup transform)
 {
  return true;
 }

 public void VisitVisualTree(Visual visual)
 {
  var drawing = VisualTreeHelper.GetDrawing(visual);
  if (drawing == null)
  {
   for (int index = 0, count = VisualTreeHelper.GetChildrenCount(visual); index < count; index++)
    if (VisualTreeHelper.GetChild(visual, index) is Visual child)
     VisitVisualTree(child);
  }
  else
  {
   // Starts from an empty transform, so the visual's own offset or transform is not applied.
   var transform = new TransformGroup();
   VisitDrawingGroup(drawing, transform);
  }
 }

 public virtual bool ShouldVisit(GeometryDrawing drawing, TransformGroup transform)
 {
  return true;
 }

 public virtual bool ShouldVisit(DrawingGroup group, TransformGroup transform)
 {
  return true;
 }

 public bool VisitDrawingGroup(DrawingGroup group, TransformGroup transform)
 {
  IxvoTran.Utilities.Push(transform, IxvoTran.Utilities.GetMatrix(group.Transform));
  ShouldVisit(group, transform);
  foreach (Drawing child in group.Children)
   if (!VisitDrawing(child, transform))
    return IxvoTran.Utilities.Pop(transform, false);
  return IxvoTran.Utilities.Pop(transform, true);
 }

 public bool VisitGeometryDrawing(GeometryDrawing drawing, TransformGroup transform)
 {
  return ShouldVisit(drawing, transform);
 }

 internal bool VisitDrawing(Drawing drawing, TransformGroup transform)
 {
  if (drawing is GeometryDrawing geometryDrawing)
   return VisitGeometryDrawing(geometryDrawing, transform);
  if (drawing is DrawingGroup drawingGroup)
   return VisitDrawingGroup(drawingGroup, transform);
  // Text and image drawings return false, which makes the enclosing VisitDrawingGroup skip its
  // remaining children.
  if (drawing is GlyphRunDrawing)
   return false;
  if (drawing is ImageDrawing)
   return false;
  throw new NotSupportedException(ResourceStrings.GetString(39014) + drawing.GetType());
 }
}
