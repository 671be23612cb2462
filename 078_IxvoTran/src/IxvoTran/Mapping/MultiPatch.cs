/*
 * Placeholder for multipatch records: the constructor reads nothing from the reader, saving and
 * drawing throw NotSupportedException, hit tests always miss, and the center and bounding box are
 * null, which callers must handle.
 */
using System;
using System.IO;

namespace IxvoTran.Mapping
{
	internal class MultiPatch : Shape
	{
		public MultiPatch(int id, BinaryReader reader) : base(id)
		{
			// not supported yet
		}

		public override void SaveTo(BinaryWriter writer)
		{
			throw new NotSupportedException();
		}

		protected internal override void Draw(ICanvas canvas)
		{
			throw new NotSupportedException();
		}

		protected internal override bool HitTest(Point point, ITransform transform)
		{
			return false;
		}

		public override Point GetCenter()
		{
			return null;
		}

		public override Rect GetBoundingBox()
		{
			return null;
		}

		public override ShapeType Type
		{
			get { return ShapeType.MultiPatch; }
		}
	}
}
