using System;

namespace IxvoTran.Pdf
{
	/// <summary>
	/// Graphics state dictionary giving a path its opacity: the fill alpha (ca) of a filled path,
	/// or the stroke alpha (CA) of an outline. Ported from the global copy's GraphicsStateObject.
	/// </summary>
	internal class PdfGraphicsState : PdfObject
	{
		private readonly PdfPath path;

		public PdfGraphicsState(PdfPath path)
			: base(PdfObjectTypeEnum.GraphicsState, path.Page)
		{
			this.path = path;
			Parent = path;
		}

		public override byte[] GetContent()
		{
			string alpha = path.IsFill ?
				string.Format(Globals.Helper.NumberFi, "/ca {0:F2}\r\n", path.BrushColor.A / 255f) :
				string.Format(Globals.Helper.NumberFi, "/CA {0:F2}\r\n", path.PenColor.A / 255f);

			return Tools.ComposeBytes(string.Format(Globals.GStatePattern, alpha));
		}
	}
}
