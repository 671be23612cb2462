using System;
using System.Drawing;
using IxvoTran.Pdf;

namespace A
{
	internal class ZUY : YUY
	{
		public ZUY(YUY owner, string url) : base(PdfObjectTypeEnum.Hyperlink, owner.Page)
		{
			this.linkedObject = owner;
			this.url = url;
			// Only YFY and JUY owners have bounds to use. Any other owner type is rejected.
			if (owner is YFY)
			{
				this.objectBounds = (owner as YFY).KD;
			}
			else
			{
				if (!(owner is JUY))
				{
					throw new ArgumentException(string.Format("Link PdfAction cannot be applied to type {0}", owner.GetType().ToString()));
				}
				this.objectBounds = (owner as JUY).PathBounds;
			}
			PointF[] array = new PointF[]
			{
				new PointF(this.objectBounds.Left, this.objectBounds.Top),
				new PointF(this.objectBounds.Right, this.objectBounds.Bottom)
			};
			// The top-left and bottom-right corners go through the graphics transform first and
			// then MLY.MQ. The rectangle is then built from the two mapped points.
			MLY.QN.Transform.TransformPoints(array);
			MLY.MQ.TransformPoints(array);
			this.linkRect = RectangleF.FromLTRB(array[0].X, array[0].Y, array[1].X, array[1].Y);
		}

		public override byte[] RD()
		{
			byte[] result;
			// The annotation text is built on the first call and kept, so later calls write the
			// same text.
			if (string.IsNullOrEmpty(this.annotation))
			{
				this.annotation = ((this.url.StartsWith("page://") ? string.Format(MLY.YN, MLY.LQ, new object[]
				{
					this.linkRect.Left,
					this.linkRect.Top,
					this.linkRect.Right,
					this.linkRect.Bottom,
					this.PY.V[this.GetPageIndex(this.url)].ID
				}) : string.Format(MLY.YN, MLY.GQ, new object[]
				{
					this.linkRect.Left,
					this.linkRect.Top,
					this.linkRect.Right,
					this.linkRect.Bottom,
					this.url,
					0
				})));
			}
			result = CFY.DQ(new object[]
			{
				this.annotation
			});
			return CFY.DQ(new object[]
			{
				result
			});
		}

		private int GetPageIndex(string link)
		{
			string s = link.Remove(0, 7);
			int result;
			if (int.TryParse(s, out result))
			{
				result = Math.Max(0, Math.Min(result, this.PY.V.Count - 1));
				return result;
			}
			return 0;
		}

		private const string PagePrefix = "page://";

		private readonly YUY linkedObject;

		private string annotation = "";

		private readonly string url = "";

		private readonly RectangleF objectBounds = RectangleF.Empty;

		private readonly RectangleF linkRect = RectangleF.Empty;
	}
}
