/*
 * Draws a map and its labels on a palette-aware canvas, and tracks one highlighted shape and a
 * list of selected shapes. Setting Map moves the PropertyChanged, BeginLoad and EndLoad handlers
 * from the old map to the new one. A change to the map's shapes is then re-raised as a
 * DrawingObjects change, and a load start clears cached drawing. Most operations do nothing and
 * return early while no map is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace IxvoTran.Mapping
{
	public class MapLayerBase<TColor, TPalette> : Layer<TColor, TPalette>
		where TPalette : IPalette<TColor>, new()
	{
		private Map map;
		private Shape highlightDe;
		private List<Shape> selectionDe;

        public MapLayerBase()
		{
			Selection = new List<Shape>();
		}

		public override void Draw(ICanvasWithPalette<TColor> canvas, Rect bounds)
		{
			if (Map == null)
				return;

			// The palette is assigned before Map.Draw so the map renders with this layer's colors.
			canvas.Palette = Palette;
            Map.Draw(canvas, bounds);

            if (RuntimePolicy.DrawHighlights)
				DrawHighlights(canvas, bounds);
		}

		public void DrawStreetMap(ICanvas canvas, Rect bounds)
		{
			if (Map == null)
				return;
			Map.DrawStreetMap(canvas, bounds);
		}
		public override void DrawHighlights(ICanvasWithPalette<TColor> canvas, Rect bounds)
		{
			foreach (Shape shape in Selection)
				shape.Highlight(canvas);
			if (highlightDe != null)
				highlightDe.Highlight(canvas);
		}

		public override void DrawLabels(ICanvasWithPalette<TColor> canvas, Rect bounds)
		{
			if (Map == null)
				return;

			canvas.Palette = Palette;
			foreach (Shape shape in Map.ShapeList)
			{
				// Shapes with no label, or whose bounding box misses the visible bounds, are
				// skipped.
				if (shape.Label != null &&
					bounds.Intersects(shape.GetBoundingBox()))
				{
					shape.DrawLabel(canvas);
				}
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			if (Map != null)
				Map.ClearCache();
		}

		public Map Map
		{
			get { return map; }
			set
			{
				// Handlers come off the old map first, so a replaced map no longer drives this
				// layer.
				if (map != null)
				{
					map.PropertyChanged -= Map_PropertyChanged;
					map.BeginLoad -= OnBeginLoad;
					map.EndLoad -= OnEndLoad;
                }

				map = value;

                if (map != null)
				{
                    map.PropertyChanged += Map_PropertyChanged;
                    map.BeginLoad += OnBeginLoad;
                    map.EndLoad += OnEndLoad;
                }
                OnPropertyChanged("Map");
			}
		}

		private void Map_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Shapes")
				OnPropertyChanged("DrawingObjects");
		}

		public override Rect BoundingBox
		{
			get
			{
				// With no map, a fixed rectangle is reported in place of map bounds.
				if (Map == null)
					return new Rect(-180, -90, 180, 90);

				return Map.Bounds;
			}
		}

		public override MapElement HitTest(Point mousePosition, ITransform transform)
		{
			if (Map == null)
				return null;
			return Map.HitTest(mousePosition, transform);
		}

		public override bool Highlight(MapElement mapElement)
		{
			Shape shape = mapElement as Shape;

			// Returns true only when the highlighted shape changes; a non-Shape element clears the
			// highlight.
			if (shape != highlightDe)
			{
				highlightDe = shape;

				OnPropertyChanged(nameof(highlightDe));

				return true;
			}

			return false;
		}

		public override bool Select(MapElement mapElement)
		{
			if (Map == null)
				return false;
			Shape shape = mapElement as Shape;

			// Example: with only shape S selected, selecting S again reports no change. Selecting
			// a non-Shape element reports a change only if something was selected.
			bool selectionChanged = shape != null ?
				Selection.Count != 1 || Selection[0] != shape :
				Selection.Count > 0;

			Selection.Clear();
			if (shape != null)
				Selection.Add(shape);

			OnPropertyChanged(nameof(selectionDe));

			return selectionChanged;
		}

		public override bool Select(Rect bounds)
		{
			if (Map == null)
				return false;

			Selection.Clear();
			foreach (Shape shape in Map.Shapes)
			{
				if (shape.GetBoundingBox().Intersects(bounds))
					Selection.Add(shape);
			}

            OnPropertyChanged(nameof(selectionDe));

			return true;
		}

		public override bool Toggle(MapElement mapElement)
		{
			if (Map == null)
				return false;

			Shape shape = mapElement as Shape;
			if (shape == null)
				return false;

			// A shape already in the selection is removed; otherwise it is appended.
			int index = Selection.IndexOf(shape);

			if (index > -1)
				Selection.RemoveAt(index);
			else
				Selection.Add(shape);

            OnPropertyChanged(nameof(selectionDe));

			return true;
		}

		public List<Shape> Selection
		{
			get
			{
				return selectionDe;
			}
			internal set
			{
				this.selectionDe = value;
			}
		}

		protected override void OnBeginLoad(object sender, EventArgs e)
		{
			// Cached drawing is dropped before the base handler runs when the map starts loading.
			ClearCache();

            base.OnBeginLoad(sender, e);
		}
	}
}
