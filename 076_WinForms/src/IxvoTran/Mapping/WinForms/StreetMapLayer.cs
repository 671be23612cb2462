/*
 * A map layer that draws street map shapes and lays out their labels, styled from shared pen and
 * brush tables keyed by MapFeature, each key a tag key plus an optional tag value. The constructor
 * replaces both tables in StreetMapFeatures with fresh dictionaries, so every new layer resets the
 * styles that all instances and the static GetPen and GetBrush read. DrawLabels measures every
 * non-empty label on each call, and only on its first call after construction or ClearCache runs a
 * pass that hides overlapping labels before the base class draws. GetPen and GetBrush hand out
 * clones taken under the same locks that AddPen and AddBrush use, so the stored objects are never
 * changed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Common.WinForms;
using IxvoTran.Mapping;
using System.Linq;

namespace IxvoTran.Mapping.WinForms
{
	/// <summary>
	/// Drawing goes through DrawStreetMap. Label visibility persists on each Shape's Label between
	/// frames and is recomputed only when the initialized flag is set.
	/// </summary>
	public class StreetMapLayer : MapLayerBase<Color, GdiPalette>
	{
		public StreetMapLayer()
		{
			// Both tables are rebuilt here, before any drawing, so GetPen and GetBrush see the
			// full set as soon as a layer exists.
			BuildStreetMapFeaturePens();
			BuildStreetMapFeatureBrushes();
		}

		/// <summary>
		/// True means the overlap pass is still owed. It starts true and goes back to true in
		/// ClearCache.
		/// </summary>
		bool initialized = true;

		public override void DrawLabels(ICanvasWithPalette<Color> canvas, Rect bounds)
		{
			if (Map == null)
				return;

			// STORE LABEL SIZES
			foreach (Shape s in Map.Shapes.Where(s => !string.IsNullOrEmpty(s.Label.Text)))
			{
				// Runs on every call and before the overlap pass, so that pass tests the bounding
				// boxes the canvas has just stored.
				canvas.UpdateLabel(s);
			}

			// INIT LABELS
			if (initialized)
			{
				// Clearing the flag right after the pass keeps later frames from re-hiding or
				// re-showing labels. Only ClearCache brings the pass back.
				MinimaizeLabelIntersectionsInStreetMaps(canvas);
				initialized = false;
			}


			base.DrawLabels(canvas, bounds);
		}

		public override void Draw(ICanvasWithPalette<Color> canvas, Rect bounds)
		{
			if (Map == null)
				return;
			
			DrawStreetMap(canvas, bounds);
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// The next DrawLabels call measures the labels again and reruns the overlap pass.
			initialized = true;
		}

		/// <summary>
		/// Shifts the stored label boxes in place instead of laying them out again. Only visible
		/// labels that have a box are moved; hidden ones keep their old position.
		/// </summary>
		internal void OffsetLabels(double dx, double dy)
		{
			if (Map != null)
			{
				foreach (Shape s in Map.Shapes.Where(s => s.Label.BoundingBox != null && s.Label.Visible))
				{
					s.Label.BoundingBox.Offset(dx, dy);
				}
			}
		}

		/// <summary>
		/// A greedy, order-dependent pass. Shapes with ZIndex 0 or 2 are taken in Map.Shapes order,
		/// and a label stays visible only if its box misses every box kept so far. For example,
		/// with A, then B overlapping A, then C overlapping only B: A is kept, B is hidden, and C
		/// is kept because B's box was never added. ZIndex 1 labels come afterwards, so they can
		/// never displace the others. Shapes with any other ZIndex, or with no box, keep whatever
		/// Visible value they had.
		/// </summary>
		void MinimaizeLabelIntersectionsInStreetMaps(ICanvas canvas)
		{
			IEnumerable<Shape> shapes = Map.Shapes.Where(s => (s.ZIndex == 0 || s.ZIndex == 2)
				&& s.Label.BoundingBox != null);

			List<Rect> labelBounds = new List<Rect>();

			foreach (Shape shape in shapes)
			{
				// Reset first, because an earlier pass may have hidden this label.
				shape.Label.Visible = true;

				foreach (Rect rect in labelBounds)
				{
					if (shape.Label.BoundingBox.Intersects(rect))
					{
						shape.Label.Visible = false;
						// One hit is enough to hide the label, so the rest of the list is skipped.
						break;
					}
				}

				// Only kept labels become obstacles for the labels after them.
				if (shape.Label.Visible)
				{
					labelBounds.Add(shape.Label.BoundingBox);
				}
			}

			foreach (Shape shape in Map.Shapes.Where(s => s.ZIndex == 1
				&& s.Label.BoundingBox != null))
			{
				shape.Label.Visible = true;
				// ArrangeLabel is given every box kept so far. A false result hides the label, and
				// its area is then not reserved.
				if (!canvas.ArrangeLabel(shape, labelBounds))
					shape.Label.Visible = false;
				else
				{
					// The stored obstacle is the rotated extent of a copy of the label's box.
					// Later labels are therefore tested against the area the rotated text covers.
					Rect rect = shape.Label.BoundingBox.Clone();
					rect = canvas.GetRotatedBounds(rect,
						(float)shape.Label.RotationAngle);
					labelBounds.Add(rect);
				}
			}

		}
		/// <summary>
		/// Keeps at most one selected shape. A non-Shape or null argument clears the selection. The
		/// return value reports a change: selecting the sole selected shape again returns false,
		/// and clearing an already empty selection returns false. The property-changed notification
		/// is raised in every case, even when nothing changed.
		/// </summary>
		public override bool Select(MapElement mapElement)
		{
			if (Map == null)
				return false;

			Shape s = mapElement as Shape;
			bool changed = s != null ? !(Selection.Count == 1 && Selection[0] == s)
				: Selection.Count > 0;

			Selection.Clear();
			if (s != null)
				Selection.Add(s);
			OnPropertyChanged(StringResources.Lookup(18343));

			return changed;
		}

		/// <summary>
		/// Looks up only an entry whose key equals the given feature. The stored pen is cloned, so
		/// the shared one, which may be a read-only system pen such as Pens.Black, is never
		/// modified. A selected solid pen is darkened to 80% per channel and widened by 2. For
		/// example, (240,240,216) becomes (192,192,172), since 216 × 0.8 = 172.8 truncates to 172,
		/// and width 0 becomes 2. Dashed and dotted pens look the same whether selected or not.
		/// </summary>
		internal static Pen GetPen(MapFeature feature, bool selected)
		{
			Pen pen = null;

			if (!StreetMapFeatures.KeyIsNull(feature))
			{
				// Shares the lock with AddPen, so a lookup never runs during an insert into the
				// same dictionary.
				lock (StreetMapFeatures.StreetMapPens)
				{
					if (StreetMapFeatures.StreetMapPens.ContainsKey(feature))
					{
						pen = (Pen)((Pen)StreetMapFeatures.StreetMapPens[feature]).Clone();
						pen.StartCap = LineCap.Round;
						pen.EndCap = LineCap.Round;
						pen.LineJoin = LineJoin.Round;

						if (selected && pen.DashStyle == DashStyle.Solid)
						{
							pen.Color = Color.FromArgb(255,
							(int)(pen.Color.R * 0.8f), (int)(pen.Color.G * 0.8f), (int)(pen.Color.B * 0.8f));
							pen.Width += 2;
						}
					}
				}
			}

			// A null or unknown key gets a transparent pen.
			return pen ?? new Pen(Color.Transparent);
		}

		/// <summary>
		/// Works the same way as GetPen but has no selection styling. The result is a fresh clone
		/// or a fresh transparent brush, never the stored instance.
		/// </summary>
		internal static SolidBrush GetBrush(MapFeature feature)
		{
			SolidBrush brush = null;

			if (!StreetMapFeatures.KeyIsNull(feature))
			{
				lock (StreetMapFeatures.StreetMapBrushes)
				{
					if (StreetMapFeatures.StreetMapBrushes.ContainsKey(feature))
					{
						brush = (SolidBrush)((Brush)StreetMapFeatures.StreetMapBrushes[feature]).Clone();
					}
				}
			}

			// A null or unknown key gets a transparent brush.
			return brush ?? new SolidBrush(Color.Transparent);
		}
		/// <summary>
		/// The indexer assignment replaces any entry with an equal key, so a later call overrides
		/// an earlier one. The pen is stored as given, with no copy.
		/// </summary>
		public void AddPen(string tagKey, string tagValue, Pen pen)
		{			
			lock (StreetMapFeatures.StreetMapPens)
				StreetMapFeatures.StreetMapPens[new MapFeature(tagKey, tagValue)] = pen;
		}


		public void AddBrush(string tagKey, string tagValue, SolidBrush brush)
		{
			lock (StreetMapFeatures.StreetMapBrushes)
				StreetMapFeatures.StreetMapBrushes[new MapFeature(tagKey, tagValue)] = brush;
		}

		/// <summary>
		/// Builds a new dictionary instead of clearing the old one. Entries with a null tag value
		/// are stored under their own key, next to the entries for specific values.
		/// </summary>
		void BuildStreetMapFeaturePens()
		{
			StreetMapFeatures.StreetMapPens = new Dictionary<MapFeature, object>();
        
			AddPen(StringResources.Lookup(18268), null, Pens.Black);

			AddPen(StringResources.Lookup(18261), null, new Pen(Color.Fuchsia, 15));
            
			AddPen(StringResources.Lookup(18255), null, new Pen(Color.Fuchsia, 15)); 

			// A width of 0 makes GDI+ draw a line one pixel wide, whatever the scale.
			AddPen(StringResources.Lookup(18247), StringResources.Lookup(18239), new Pen(Color.FromArgb(255, 240, 240, 216), (float)0.0));
			AddPen(StringResources.Lookup(18247), StringResources.Lookup(18200), new Pen(Color.FromArgb(255, 247, 239, 182), (float)0.0));
			AddPen(StringResources.Lookup(18247), null, new Pen(Color.FromArgb(255, 240, 240, 216), (float)0.0));

			AddPen(StringResources.Lookup(18171), null, Pens.Transparent);

			AddPen(StringResources.Lookup(18163), null, Pens.Transparent);

			AddPen(StringResources.Lookup(18154), null, new Pen(Color.FromArgb(255, 188, 169, 169), (float)1)); 

			AddPen(StringResources.Lookup(18141), null, new Pen(Color.Fuchsia, 15));
			AddPen(StringResources.Lookup(18139), null, Pens.Transparent);
			AddPen(StringResources.Lookup(18125), null, new Pen(Color.Fuchsia, 15));

			AddPen(StringResources.Lookup(18118), StringResources.Lookup(18110), new Pen(Color.FromArgb(255, 136, 163, 204), (float)18));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(18097), new Pen(Color.FromArgb(255, 148, 212, 148), (float)18));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(18095), new Pen(Color.FromArgb(255, 222, 157, 157), (float)18));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(18087), new Pen(Color.FromArgb(255, 253, 214, 164), (float)16));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(18073), new Pen(Color.FromArgb(255, 248, 248, 186), (float)16));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(18064), new Pen(Color.White, (float)10));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(18055), new Pen(Color.White, (float)10));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(18043), new Pen(Color.White, (float)2));

			AddPen(StringResources.Lookup(18118), StringResources.Lookup(18035), new Pen(Color.FromArgb(255, 136, 163, 204), 18));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(18017), new Pen(Color.FromArgb(255, 248, 248, 186), 16));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(18010), new Pen(Color.FromArgb(255, 222, 157, 157), 18));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17993), new Pen(Color.FromArgb(255, 253, 214, 164), (float)16));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17982), new Pen(Color.FromArgb(255, 248, 248, 186), (float)16));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17964), new Pen(Color.Gray, (float)4));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17954), new Pen(Color.FromArgb(255, 236, 236, 236), (float)4));
			// The pen variable is reused, but a new Pen is created before each style change.
			// Changing an object that was already stored would also change the earlier entry.
			Pen pen = new Pen(Color.Maroon, (float)1);
			pen.DashStyle= DashStyle.Dot;
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17943), pen);
			pen = new Pen(Color.Blue, (float)2);
			pen.DashStyle = DashStyle.Dash;
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17933), pen);

			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17920), new Pen(Color.Pink, (float)4));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17912), new Pen(Color.Gray, (float)4));
			pen = new Pen(Color.FromArgb(255, 248, 193, 185), 2);
			pen.DashStyle = DashStyle.Dash;
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17911), pen);
			pen = new Pen(Color.Green, 2);
			pen.DashStyle = DashStyle.Dash;
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17903), pen);
			pen = new Pen(Color.FromArgb(255, 250, 119, 104), (float)5);
			pen.DashStyle = DashStyle.Dot;
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17889), pen);
			pen = new Pen(Color.DarkGray, (float)1);
			pen.DashStyle = DashStyle.Dash;
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17887), pen);
			pen = new Pen(Color.Blue, (float)1);
			pen.DashStyle = DashStyle.Dot;
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17882), pen);
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17869), new Pen(Color.FromArgb(255, 236, 162, 163), (float)18));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17860), new Pen(Color.White, (float)10));

			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17845), new Pen(Color.LightBlue, (float)1));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17829), new Pen(Color.LightBlue, (float)1));
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17820), System.Drawing.Pens.Transparent);
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17815), System.Drawing.Pens.Transparent);
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17806), System.Drawing.Pens.Transparent);
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17783), System.Drawing.Pens.Transparent);
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17772), System.Drawing.Pens.Transparent);
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17767), System.Drawing.Pens.Transparent);
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17757), System.Drawing.Pens.Transparent);
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17744), System.Drawing.Pens.Transparent);
			AddPen(StringResources.Lookup(18118), StringResources.Lookup(17732), System.Drawing.Pens.Transparent);
			AddPen(StringResources.Lookup(18118), null, System.Drawing.Pens.Transparent);


			AddPen(StringResources.Lookup(17731), null, new Pen(Color.Brown, (float)2));

			AddPen(StringResources.Lookup(17722), StringResources.Lookup(17714), new Pen(Color.FromArgb(255, 182, 182, 144), (float)1));
			AddPen(StringResources.Lookup(17722), null, System.Drawing.Pens.Transparent);
			

			AddPen(StringResources.Lookup(17697), StringResources.Lookup(17689), new Pen(Color.FromArgb(255, 192, 246, 176), (float)1));
			AddPen(StringResources.Lookup(17697), null, new Pen(Color.FromArgb(255, 192, 246, 176), (float)1));
            

			AddPen(StringResources.Lookup(17684), null, new Pen(Color.LightBlue, (float)2));

			AddPen(StringResources.Lookup(17679), null, new Pen(Color.Fuchsia, (float)15));

			AddPen(StringResources.Lookup(17670), null, System.Drawing.Pens.Transparent);
			AddPen(StringResources.Lookup(17662), null, System.Drawing.Pens.Transparent);
			AddPen(StringResources.Lookup(17655), null, new Pen(Color.Fuchsia, (float)15));

			AddPen(StringResources.Lookup(17644), null, System.Drawing.Pens.Transparent);

			AddPen(StringResources.Lookup(17642), StringResources.Lookup(17621), new Pen(Color.Blue, (float)2));
			AddPen(StringResources.Lookup(17642), StringResources.Lookup(17612), new Pen(Color.Blue, (float)2));
			AddPen(StringResources.Lookup(17642), null, System.Drawing.Pens.Transparent);

			pen = new Pen(Color.DarkGray, (float)2);
			pen.DashStyle = DashStyle.Dash;
			AddPen(StringResources.Lookup(17602), null, pen);
			AddPen(StringResources.Lookup(17602), StringResources.Lookup(17594), Pens.DarkBlue);
			AddPen(StringResources.Lookup(17602), StringResources.Lookup(17586), Pens.DarkBlue);

			AddPen(StringResources.Lookup(17572), null, new Pen(Color.Blue, (float)15));

			AddPen(StringResources.Lookup(17570), null, new Pen(Color.FromArgb(255, 188, 169, 169), (float)1));

			AddPen(StringResources.Lookup(17561), null, System.Drawing.Pens.Transparent);

			AddPen(StringResources.Lookup(17559), StringResources.Lookup(17551), new Pen(Color.LightBlue, (float)2));
			AddPen(StringResources.Lookup(17559), null, new Pen(Color.FromArgb(255, 188, 169, 169), (float)0));

			AddPen(StringResources.Lookup(17541), null, new Pen(Color.FromArgb(255, 180, 208, 209), (float)15));
		}

		/// <summary>
		/// Also replaces the shared dictionary. Every AddBrush call below stores a distinct
		/// SolidBrush instance.
		/// </summary>
		void BuildStreetMapFeatureBrushes()
		{
			StreetMapFeatures.StreetMapBrushes = new Dictionary<MapFeature, object>();

			AddBrush(StringResources.Lookup(17532), StringResources.Lookup(17524), new SolidBrush(Color.FromArgb(255, 240, 240, 216)));
			AddBrush(StringResources.Lookup(17532), StringResources.Lookup(17517), new SolidBrush(Color.FromArgb(255, 240, 240, 216)));
			AddBrush(StringResources.Lookup(17532), StringResources.Lookup(17510), new SolidBrush(Color.FromArgb(255, 188, 169, 169)));
			AddBrush(StringResources.Lookup(17532), StringResources.Lookup(17497), new SolidBrush(Color.FromArgb(255, 247, 239, 182)));		

			AddBrush(StringResources.Lookup(17489), null, new SolidBrush(Color.FromArgb(255, 188, 169, 169)));
			AddBrush(StringResources.Lookup(17489), StringResources.Lookup(17480), new SolidBrush(Color.FromArgb(255, 188, 169, 169)));
			AddBrush(StringResources.Lookup(17473), null, new SolidBrush(Color.LimeGreen));
			AddBrush(StringResources.Lookup(17467), null, new SolidBrush(Color.LimeGreen));
			AddBrush(StringResources.Lookup(17532), null, new SolidBrush(Color.LightBlue));

			AddBrush(StringResources.Lookup(17459), null, new SolidBrush(Color.LimeGreen));
			AddBrush(StringResources.Lookup(17451), null, new SolidBrush(Color.LimeGreen));
			AddBrush(StringResources.Lookup(17442), null, new SolidBrush(Color.LimeGreen));
			AddBrush(StringResources.Lookup(17432), null, new SolidBrush(Color.LimeGreen));
			AddBrush(StringResources.Lookup(17426), null, new SolidBrush(Color.LimeGreen));

			AddBrush(StringResources.Lookup(17415), StringResources.Lookup(17407), new SolidBrush(Color.Transparent));
			AddBrush(StringResources.Lookup(17415), StringResources.Lookup(17399), new SolidBrush(Color.FromArgb(255, 236, 236, 236)));
			AddBrush(StringResources.Lookup(17415), null, new SolidBrush(Color.LimeGreen));

			AddBrush(StringResources.Lookup(17384), StringResources.Lookup(17379), new SolidBrush(Color.FromArgb(255, 116, 75, 8)));
			AddBrush(StringResources.Lookup(17384), null, new SolidBrush(Color.LimeGreen));

			AddBrush(StringResources.Lookup(17370), StringResources.Lookup(17362), new SolidBrush(Color.FromArgb(255, 182, 182, 144)));
			AddBrush(StringResources.Lookup(17370), StringResources.Lookup(17345), new SolidBrush(Color.FromArgb(255, 240, 217, 217)));
			AddBrush(StringResources.Lookup(17370), StringResources.Lookup(17342), new SolidBrush(Color.FromArgb(255, 181, 227, 181)));
			AddBrush(StringResources.Lookup(17370), null, new SolidBrush(Color.Transparent));

			AddBrush(StringResources.Lookup(17335), null, new SolidBrush(Color.Transparent));
			AddBrush(StringResources.Lookup(17335), StringResources.Lookup(17327), new SolidBrush(Color.FromArgb(255, 192, 246, 176)));
			AddBrush(StringResources.Lookup(17335), StringResources.Lookup(17322), new SolidBrush(Color.FromArgb(255, 138, 211, 175)));
			AddBrush(StringResources.Lookup(17335), StringResources.Lookup(17312), new SolidBrush(Color.FromArgb(255, 207, 236, 168))); 

			AddBrush(StringResources.Lookup(17305), null, new SolidBrush(Color.LimeGreen));

			AddBrush(StringResources.Lookup(17296), null, new SolidBrush(Color.LimeGreen));

			AddBrush(StringResources.Lookup(17291), StringResources.Lookup(17283), new SolidBrush(Color.FromArgb(255,180, 208, 209)));
			// Same key pair as the line above, so this assignment simply replaces that entry with
			// an equal colour.
			AddBrush(StringResources.Lookup(17291), StringResources.Lookup(17283), new SolidBrush(Color.FromArgb(255, 180, 208, 209)));

			AddBrush(StringResources.Lookup(17291), null, new SolidBrush(Color.LimeGreen));

			AddBrush(StringResources.Lookup(17273), null, new SolidBrush(Color.LimeGreen));

			AddBrush(StringResources.Lookup(17270), null, new SolidBrush(Color.LimeGreen));

			AddBrush(StringResources.Lookup(17263), null, new SolidBrush(Color.LimeGreen));

			AddBrush(StringResources.Lookup(17253), null, new SolidBrush(Color.LimeGreen));

			AddBrush(StringResources.Lookup(17236), null, new SolidBrush(Color.LimeGreen));

			AddBrush(StringResources.Lookup(17228), null, new SolidBrush(Color.LimeGreen));

			AddBrush(StringResources.Lookup(17226), null, new SolidBrush(Color.Transparent));

			AddBrush(StringResources.Lookup(17217), null, new SolidBrush(Color.LimeGreen));

			AddBrush(StringResources.Lookup(17215), StringResources.Lookup(17207), new SolidBrush(Color.FromArgb(255, 242, 202, 234)));
			AddBrush(StringResources.Lookup(17215), null, new SolidBrush(Color.LimeGreen));

			AddBrush(StringResources.Lookup(17192), null, new SolidBrush(Color.LimeGreen));


		}
	}
}
