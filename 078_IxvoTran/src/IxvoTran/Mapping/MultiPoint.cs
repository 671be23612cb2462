/*
 * Holds a set of points read as one record: a bounding box, a point count and the points, which
 * SaveTo writes back in the same order. Drawing, highlighting and hit testing are passed on to
 * each point. The label is centred on the bounding box.
 */
namespace IxvoTran.Mapping
{
	using System.IO;

	internal class MultiPoint : Shape
	{
		public Rect BoundingBox;
		public int NumPoints;
		public Point[] Points;

		public MultiPoint(int id, BinaryReader reader) : base(id)
		{
			BoundingBox = new Rect(reader);
			NumPoints = reader.ReadInt32();
			Points = SerializationHelper.ReadPointArray(NumPoints, reader);
		}

		public override void SaveTo(BinaryWriter writer)
		{
			BoundingBox.SaveTo(writer);
			writer.Write(NumPoints);
			SerializationHelper.WritePointArray(Points, writer);
		}

		protected internal override void Draw(ICanvas canvas)
		{
			foreach (var point in Points)
				point.Draw(canvas);
		}

		protected internal override void DrawLabel(ICanvas canvas)
		{
			canvas.SetTextAlignment(TextAlignment.Center, TextAlignment.Center);
			canvas.DrawString(Label, BoundingBox.GetLocation(), BoundingBox, FontName, FontSize);
		}

		protected internal override void Highlight(ICanvas canvas)
		{
			foreach (var point in Points)
				point.Highlight(canvas);
		}

		protected internal override bool HitTest(Point point, ITransform transform)
		{
			// The box test, widened by HitTestDistance, rejects distant clicks before any point is
			// tested one by one.
			if (!BoundingBox.ContainsPoint(point, HitTestDistance))
				return false;

			foreach (var p in Points)
				if (p.HitTest(point, transform))
					return true;

			return false;
		}

		public override Point GetCenter()
		{
			return BoundingBox.GetCenter();
		}

		public override Rect GetBoundingBox()
		{
			return BoundingBox;
		}

		public override ShapeType Type
		{
			get { return ShapeType.MultiPoint; }
		}
	}
}
