using System;
using System.ComponentModel;

namespace IxvoTran.Mapping
{
   /// <summary>
   /// Base for drawable map layers; holds visibility, the palette and the selection and highlight
   /// flags, and raises change and loading events.
   /// </summary>
   public abstract class Layer<TColor, TPalette> : INotifyPropertyChanged
      where TPalette: IPalette<TColor>, new()
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="Layer{TColor, TPalette}"/> class.
      /// </summary>
      public Layer()
      {
         Palette = new TPalette();
         Visible = true;
         EnableHighlight = true;
         EnableSelection = true;
      }


      /// <summary>
      /// Draw the layer.
      /// </summary>
      public abstract void Draw(ICanvasWithPalette<TColor> canvas, Rect bounds);


      /// <summary>
      /// Draw the highlights.
      /// </summary>
      public abstract void DrawHighlights(ICanvasWithPalette<TColor> canvas, Rect bounds);


      /// <summary>
      /// Draw the labels.
      /// </summary>
      public abstract void DrawLabels(ICanvasWithPalette<TColor> canvas, Rect bounds);


      /// <summary>
      /// Draw an element.
      /// </summary>
      public void Draw(MapElement element, ICanvas canvas)
      {
         element.Draw(canvas);
      }


      /// <summary>
      /// Find the MapElement under the mouse.
      /// </summary>
      /// <param name="mousePosition">Mouse position</param>
      public abstract MapElement HitTest(Point mousePosition, ITransform transform);


      /// <summary>
      /// Highlight map element.
      /// </summary>
      public abstract bool Highlight(MapElement mapElement);


      /// <summary>
      /// Select map element.
      /// </summary>
      public abstract bool Select(MapElement mapElement);


      /// <summary>
      /// Select map elements inside given rectangle.
      /// </summary>
      public abstract bool Select(Rect bounds);


      /// <summary>
      /// Toggle map element selection.
      /// </summary>
      public abstract bool Toggle(MapElement mapElement);


      /// <summary>
      /// Clears the layer's cache.
      /// </summary>
      public virtual void ClearCache()
      {
      }


      /// <summary>
      /// Gets or sets whether layer is visible.
      /// </summary>
      public bool Visible
      {
         get 
         { 
            return visible; 
         }
         
         set 
         {
            // Raises PropertyChanged only on an actual change.
            if (visible != value)
            {
               visible = value;
               OnPropertyChanged("Visible");
            }
         }
      }


      /// <summary>
      /// Gets the layer bound box.
      /// </summary>
      public abstract Rect BoundingBox { get; }


      /// <summary>
      /// Gets of sets whether layer can be highlight.
      /// </summary>
      public bool EnableHighlight
      {
         get { return enableHighlight; }
         set { enableHighlight = value; }
      }


      /// <summary>
      /// Gets or sets whether laayer can be selected.
      /// </summary>
      public bool EnableSelection
      {
         get { return enableSelection; }
         set { enableSelection = value; }
      }

      
      /// <summary>
      /// Gets the colors used to display map elements.
      /// </summary>
      public TColor[] FillColors
      {
         get { return Palette.FillColors; }
         // The palette is copied to a local before assignment, so a struct TPalette would be
         // changed only in the copy and not in the layer.
         set { TPalette p = Palette; p.FillColors = value; }
      }


      /// <summary>
      /// Gets or sets the color used to draw borders.
      /// </summary>
      public TColor LineColor
      {
         get { return Palette.LineColor; }
         set { TPalette p = Palette; p.LineColor = value; }
      }


      /// <summary>
      /// Gets or sets the color used to draw highlights.
      /// </summary>
      public TColor HighlightColor
      {
         get { return Palette.HighlightColor; }
         set { TPalette p = Palette; p.HighlightColor = value; }
      }

      /// <summary>
      /// Gets the layer's palette.
      /// </summary>
      public TPalette Palette
      {
         get { return palette; }
         private set { palette = value; }
      }

      #region Implementation

      /// <summary>
      /// Invokes the AsyncLoadComplete event.
      /// </summary>
      protected virtual void OnAsyncLoadComplete()
      {
         if (AsyncLoadComplete != null)
            AsyncLoadComplete(this, new EventArgs());
      }


      /// <summary>
      ///  Invokes the AsyncDatabaseLoadComplete event.
      /// </summary>
      protected virtual void OnAsyncDatabaseLoadComplete()
      {
         if (AsyncDatabaseLoadComplete != null)
            AsyncDatabaseLoadComplete(this, new EventArgs());
      }
      


      /// <summary>
      /// Occurs when a property value changes.
      /// </summary>
      public event PropertyChangedEventHandler PropertyChanged;


      /// <summary>
      /// Occurs after the data for the shapes has finished loading.
      /// </summary>
      public event EventHandler AsyncLoadComplete;


      /// <summary>
      /// Occurs after the data for the map database has finished loading.
      /// </summary>
      public event EventHandler AsyncDatabaseLoadComplete;


      /// <summary>
      /// Invokes the PropertyChanged event.
      /// </summary>
      protected virtual void OnPropertyChanged(string propertyName)
      {
         // Copied to a local so that a handler removed between the null check and the call cannot
         // cause a null invocation.
         PropertyChangedEventHandler handler = PropertyChanged;
         if (handler != null)
         {
            var args = new PropertyChangedEventArgs(propertyName);
            handler(this, args);
         }
      }


      /// <summary>
      /// Occurs when async data is about to be loaded.
      /// </summary>
      public event EventHandler BeginLoad;

      
      /// <summary>
      /// Invokes the BeginLoadEvent.
      /// </summary>
      protected virtual void OnBeginLoad(object sender, EventArgs e)
      {
         if (BeginLoad != null)
            BeginLoad(this, e);
      }


      /// <summary>
      /// Occurs when async data loading completes.
      /// </summary>
      public event EventHandler EndLoad;


      /// <summary>
      /// Invokes the EndLoad event.
      /// </summary>
      protected virtual void OnEndLoad(object sender, EventArgs e)
      {
         if (EndLoad != null)
            EndLoad(this, e);
      }


      bool enableHighlight;
      bool enableSelection;
      bool visible = true;
      TPalette palette;

      #endregion Implementation
   }
}
