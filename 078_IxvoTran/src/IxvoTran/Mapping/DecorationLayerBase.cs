/*
 * Map layer holding point decorations, each of which draws, labels and hit-tests itself. The layer
 * keeps three pieces of interaction state: the Decorations collection, a Selection list and one
 * highlighted element. It raises PropertyChanged with "Highlighted", "Selected" or "Toggled" when
 * they change, so a host can redraw. Drawing applies the layer palette to the canvas first, then
 * draws highlights when RuntimePolicy allows.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IxvoTran.Mapping
{
   public class DecorationLayerBase<TColor, TPalette> : Layer<TColor, TPalette>
      where TPalette: IPalette<TColor>, new()
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="DecorationLayerBase{TColor, TPalette}"/> class.
      /// </summary>
      public DecorationLayerBase(Rect boundingBox)
      {
         Decorations = new ObservableCollection<Decoration>();
         Selection = new List<Decoration>();

         // Fixed at construction; adding decorations does not update it.
         this.boundingBox = boundingBox;
      }


      public override Rect BoundingBox
      {
         get { return boundingBox; }
      }
      

      /// <summary>
      /// Draw the layer.
      /// </summary>
      public override void Draw(ICanvasWithPalette<TColor> canvas, Rect bounds)
      {
         canvas.Palette = Palette;

         foreach (var deco in Decorations)
            deco.Draw(canvas);

         // Highlights come after every decoration so they are drawn on top.
         if (RuntimePolicy.DrawHighlights)
            DrawHighlights(canvas, bounds);
      }


      /// <summary>
      /// Draw all decorations' highlights.
      /// </summary>
      public override void DrawHighlights(ICanvasWithPalette<TColor> canvas, Rect bounds)
      {
         foreach (var d in Selection)
            d.Highlight(canvas);

         // The hovered element is drawn after the selection, so it appears over a selected one.
         if (highlighted != null)
            highlighted.Highlight(canvas);
      }


      /// <summary>
      /// Draw the layer's labels.
      /// </summary>
      public override void DrawLabels(ICanvasWithPalette<TColor> canvas, Rect bounds)
      {
         canvas.Palette = Palette;

         foreach (var deco in Decorations)
         {
            // Labels are limited to decorations whose position lies inside bounds, while Draw
            // draws every decoration.
            if (bounds.ContainsPoint(new Point(deco.Longitude, deco.Latitude)))
               deco.DrawLabel(canvas);
         }
      }


      /// <summary>
      /// Find the MapElement under the mouse.
      /// </summary>
      /// <param name="mousePosition">Mouse position</param>
      public override MapElement HitTest(Point mousePosition, ITransform transform)
      {
         // Returns the first match in collection order, which is the one drawn earliest, so among
         // overlapping decorations it is the lowest one that wins.
         foreach (Decoration d in Decorations)
            if (d.HitTest(mousePosition, transform))
               return d;

         return null;
      }


      /// <summary>
      /// Highlight map element.
      /// </summary>
      public override bool Highlight(MapElement mapElement)
      {
         // A null or non-decoration argument clears the highlight; the result is true only when
         // the highlighted element actually changed.
         Decoration deco = mapElement as Decoration;
         if (deco != highlighted)
         {
            highlighted = deco;
            OnPropertyChanged("Highlighted");
            return true;
         }

         return false;
      }


      /// <summary>
      /// Select map element.
      /// </summary>
      public override bool Select(MapElement mapElement)
      {
         Decoration sel = mapElement as Decoration;
         // Computed before clearing: reselecting the single selected item, or passing null with an
         // empty selection, gives false, yet the event is still raised.
         bool changed = sel != null ? Selection.Count != 1 || Selection[0] != sel : Selection.Count > 0;

         Selection.Clear();

         if (sel != null)
            Selection.Add(sel);

         OnPropertyChanged("Selected");

         return changed;
      }


      /// <summary>
      /// Select map element inside given rectangle.
      /// </summary>
      public override bool Select(Rect bounds)
      {
         // Rectangle selection replaces the previous selection and always reports a change.
         Selection.Clear();

         foreach (Decoration deco in Decorations)
         {
            if (bounds.ContainsPoint(deco.GetLocation()))
               Selection.Add(deco);
         }

         OnPropertyChanged("Selected");
         return true;
      }


      /// <summary>
      /// Toggle map element selection.
      /// </summary>
      public override bool Toggle(MapElement mapElement)
      {
         Decoration deco = mapElement as Decoration;
         if (deco == null)
            return false;

         // Removes the element if it is already selected, otherwise adds it; only non-decorations
         // return false.
         int index = Selection.IndexOf(deco);
         if (index > -1)
            Selection.RemoveAt(index);
         else
            Selection.Add(deco);

         OnPropertyChanged("Toggled");

         return true;
      }


      /// <summary>
      /// Gets a list with decorations.
      /// </summary>
      public ObservableCollection<Decoration> Decorations
      {
         get { return decorations; }
         internal set { decorations = value; }
      }


      /// <summary>
      /// Gets a list with selected decorations.
      /// </summary>
      public List<Decoration> Selection
      {
         get { return selection; }
         internal set { selection = value; }
      }


      private ObservableCollection<Decoration> decorations;
      private List<Decoration> selection;
      private Decoration highlighted;
      private Rect boundingBox;
   }
}
