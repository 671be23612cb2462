/*
 * Multi-part polyline record. The constructor reads the bounding box, the part and point counts,
 * the part start indices and the points, then splits the points into per-part lists. When runtime
 * caching is on, drawing and highlighting use parts thinned to the canvas pixel size, built once
 * and kept until ClearCache. Hit testing uses the full parts. Polygon and the M and Z variants
 * build on these fields.
 */
using System;

using System.Collections.Generic;

namespace IxvoTran.Mapping
{
	using System.IO;

	internal class PolyLine : Shape
	{
		public Rect BoundingBox;
		public int NumParts;
		public int NumPoints;
		/// <summary>
		/// Start index into Points of each part.
		/// </summary>
		public int[] Parts;
		public IxvoTran.Mapping.Point[] Points;

		/// <summary>
		/// Full-resolution points of each part; cachedPartPoints is the thinned copy used for
		/// drawing and stays null until first built.
		/// </summary>
		protected List<IList<IxvoTran.Mapping.Point>> partPoints;
		private List<IList<IxvoTran.Mapping.Point>> cachedPartPoints;

		public PolyLine(int id, BinaryReader reader) : base(id)
		{
			BoundingBox = new Rect(reader);
			NumParts = reader.ReadInt32();
			NumPoints = reader.ReadInt32();
			Parts = SerializationHelper.ReadIntArray(NumParts, reader);
			Points = SerializationHelper.ReadPointArray(NumPoints, reader);

			GetParts();
		}

		public override void SaveTo(BinaryWriter writer)
		{
			BoundingBox.SaveTo(writer);
			writer.Write(NumParts);
			writer.Write(NumPoints);
			SerializationHelper.WriteIntArray(Parts, writer);
			SerializationHelper.WritePointArray(Points, writer);
		}

		protected internal override void Draw(ICanvas canvas)
		{
			canvas.SetLineColor();
			var parts = GetCachedParts(canvas);
			for (int k = 0; k < NumParts; k++)
				canvas.DrawPolyline(parts[k]);
		}

		protected internal override void DrawLabel(ICanvas canvas)
		{
			canvas.SetTextAlignment(TextAlignment.Center, TextAlignment.Center);
			canvas.DrawString(Label, BoundingBox.GetLocation(), BoundingBox, FontName, FontSize);
		}

		protected internal override void Highlight(ICanvas canvas)
		{
			canvas.SetHighlightColor();

			var cached = GetCachedParts(canvas);
			for (int k = 0; k < NumParts; k++)
				canvas.DrawPolyline(cached[k]);
		}

		protected internal override bool HitTest(Mapping.Point point, ITransform transform)
		{
			// The box test is widened by HitTestDistance so points just outside the box still
			// reach the segment test.
			if (!BoundingBox.ContainsPoint(point, HitTestDistance))
				return false;

			foreach (var part in partPoints)
				if (Geometry.DistToPolyline(point, part) <= HitTestDistance)
					return true;
			return false;
		}

		public override Mapping.Point GetCenter()
		{
			return BoundingBox.GetCenter();
		}

		public override Rect GetBoundingBox()
		{
			return BoundingBox;
		}

		/// <summary>
		/// Part k runs from Points[Parts[k]] up to the next part's start, or to NumPoints for the
		/// last part. Parts {0, 4} with 7 points gives points 0–3 and 4–6. A single part uses the
		/// whole Points array. Out-of-range indices throw InvalidDataException.
		/// </summary>
		private void GetParts()
		{
			partPoints = new List<IList<Mapping.Point>>();
			if (NumParts == 1)
			{
				partPoints.Add(Points);
			}
			else for (int k = 0; k < NumParts; k++)
			{
				int left = Parts[k];
				int right = k == NumParts - 1 ? NumPoints : Parts[k + 1];
				if (left < 0 || right < left || right > NumPoints)
					throw new InvalidDataException("Invalid part index.");

				var pointList = new List<Mapping.Point>(Points);
				var part = pointList.GetRange(left, right - left);
				partPoints.Add(part);
			}
		}

		protected List<IList<IxvoTran.Mapping.Point>> GetCachedParts(ICanvas canvas)
		{
			// With caching off, the full-resolution parts are drawn every time.
			if (!RuntimePolicy.UseCaching)
				return partPoints;

			// The thinning depends on the pixel size when the cache is built, so after the scale
			// changes ClearCache must run for a rebuild.
			if (cachedPartPoints == null)
			{
				cachedPartPoints = new List<IList<IxvoTran.Mapping.Point>>();
				double pixelSize = canvas.GetPixelSize();
				for (int k = 0; k < NumParts; k++)
				{
					IList<IxvoTran.Mapping.Point> part = partPoints[k];
					var reduced = new List<IxvoTran.Mapping.Point>();
					// A point is kept only when it is more than one pixel from the last kept
					// point; with pixel size 0.5, points at x 0, 0.2 and 0.4 keep only the first.
					foreach (var pt in part)
					{
						// The first point of a part is always kept.
						if (reduced.Count == 0 || reduced[reduced.Count - 1].Distance(pt) > pixelSize)
							reduced.Add(pt);
					}

					// Parts left with one or two points are padded with copies of their first
					// point up to three, so the case above becomes three copies.
					while (reduced.Count > 0 && reduced.Count < 3)
						reduced.Add(reduced[0]);

					cachedPartPoints.Add(reduced);
				}
			}

			return cachedPartPoints;
		}

		protected internal override void ClearCache()
		{
			cachedPartPoints = null;
		}

		public override ShapeType Type
		{
			get { return ShapeType.PolyLine; }
		}
	}
}
