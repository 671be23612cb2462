/*
 * Two shape types read from a binary reader. MultiPatchShape reads nothing from the reader: saving
 * and drawing it throw NotSupportedException, it never hits, and it has no center or box.
 * MultiPointShape reads a box, a count and that many points, validating the count before reading
 * the points, and SaveTo writes them back in the same order. Its drawing, highlighting and hit
 * testing go point by point, while the box serves labels, the center and a quick hit-test
 * rejection.
 */
namespace A {
	using System.IO;

	using Shape = IxvoTran.Mapping.Shape;

	internal class MultiPatchShape : Shape {
		public MultiPatchShape(int index, BinaryReader reader)
			: base(index)
		{}

		public override void SaveTo(BinaryWriter writer) {
			throw new System.NotSupportedException();
		}

		protected internal override void
			Draw(IxvoTran.Mapping.ICanvas canvas)
		{
			throw new System.NotSupportedException();
		}

		protected internal override bool HitTest(
			IxvoTran.Mapping.Point point,
			IxvoTran.Mapping.ITransform transform)
		{
			return false;
		}

		public override IxvoTran.Mapping.ShapeType Type =>
			IxvoTran.Mapping.ShapeType.MultiPatch;

		public override IxvoTran.Mapping.Point GetCenter() {
			return null;
		}

		public override IxvoTran.Mapping.Rect GetBoundingBox()
		{
			return null;
		}
	}

	internal class MultiPointShape : Shape {
		public IxvoTran.Mapping.Rect Box;
		public int NumPoints;
		public IxvoTran.Mapping.Point[] Points;

		public MultiPointShape(int index, BinaryReader reader)
			: base(index)
		{
			Box = new IxvoTran.Mapping.Rect(reader);
			NumPoints = reader.ReadInt32();
			// Checks the count before any point is read.
			CheckPointCount(NumPoints, reader);
			Points = BinaryArrayIO.V(NumPoints, reader);
		}

		private static void CheckPointCount(int count, BinaryReader reader) {
			// A negative count means the data is invalid.
			if (count < 0) {
				throw new InvalidDataException();
			}

			Stream stream = reader.BaseStream;
			// On seekable streams, a count larger than the bytes remaining fails early; for
			// example, with Length 1000 and Position 900, a count of 150 throws. Non-seekable
			// streams skip this check.
			if (stream.CanSeek && count > stream.Length - stream.Position) {
				throw new EndOfStreamException();
			}
		}

		public override void SaveTo(BinaryWriter writer) {
			Box.SaveTo(writer);
			// The write order must mirror the constructor: box, then count, then points.
			writer.Write(NumPoints);
			BinaryArrayIO.W(Points, writer);
		}

		protected internal override void
			Draw(IxvoTran.Mapping.ICanvas canvas)
		{
			foreach (IxvoTran.Mapping.Point p in Points) {
				p.Draw(canvas);
			}
		}
		protected internal override void
			DrawLabel(IxvoTran.Mapping.ICanvas canvas)
		{
			canvas.SetTextAlignment(IxvoTran.Mapping.TextAlignment.Center,
				IxvoTran.Mapping.TextAlignment.Center);
			canvas.DrawString(Label.Text, Box.GetLocation(),
				Box, Label.FontName,
				Label.FontSize);
		}
		protected internal override void
			Highlight(IxvoTran.Mapping.ICanvas canvas)
		{
			foreach (IxvoTran.Mapping.Point p in Points) {
				p.Highlight(canvas);
			}
		}
		protected internal override bool HitTest(
			IxvoTran.Mapping.Point point,
			IxvoTran.Mapping.ITransform transform)
		{
			// The box test, given Shape.HitTestDistance, rejects far-away points before testing
			// each point.
			if (!Box.ContainsPoint(point,
				IxvoTran.Mapping.Shape.HitTestDistance)) {
					return false;
			}

			foreach (IxvoTran.Mapping.Point p in Points) {
				if (p.HitTest(point, transform)) { return true; }
			}

			return false;
		}

		public override IxvoTran.Mapping.ShapeType Type =>
			IxvoTran.Mapping.ShapeType.MultiPoint;

		public override IxvoTran.Mapping.Point GetCenter() {
			return Box.GetCenter();
		}
		public override IxvoTran.Mapping.Rect GetBoundingBox()
		{
			return Box;
		}
	}
}
