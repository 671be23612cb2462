using System;
using System.Drawing;
namespace IxvoTran.Pdf
{
	/// <summary>
	/// Implements a presentation of PDF hyperlink
	/// </summary>
	internal class PdfHref: PdfObject
	{
		#region Fields
		private const string PagePrefix = "page://";
		readonly PdfObject parent;
		private string textcontent = "";
		readonly string uri = "";
		readonly RectangleF parentrect = RectangleF.Empty;
		readonly RectangleF linkrect = RectangleF.Empty;
		#endregion Fields

		#region Constructor
		// Creates new instance of PdfHref class
		public PdfHref(PdfObject parent, string URI) : base(PdfObjectTypeEnum.Hyperlink, parent.Page)
		{
			this.parent = parent;
			this.uri	= URI;

			// Only text and path parents supply a rectangle; any other type throws.
			if(parent is PdfText)
				parentrect = (parent as PdfText).layoutRect;

			else if(parent is PdfPath)
				parentrect = (parent as PdfPath).PathBounds;

			else
				throw new System.ArgumentException(
								string.Format("Can't attach hypelink to '{0}'", parent.GetType().ToString()));

			PointF[] coords = {
								new PointF(parentrect.Left, parentrect.Top), 
								new PointF(parentrect.Right,  parentrect.Bottom)};

			// The corners pass first through the current graphics transform, then through the
			// default transform.
			using (System.Drawing.Drawing2D.Matrix graphicsTransform = Globals.Graphics.Transform)
				graphicsTransform.TransformPoints(coords);
			Globals.DefaultTransform2.TransformPoints(coords); 
							
			linkrect = RectangleF.FromLTRB(coords[0].X, coords[0].Y, coords[1].X, coords[1].Y);			
		}
		#endregion
		
		#region Methods
		public override byte[] GetContent()
		{
			// The content is composed once and cached in textcontent.
			if(string.IsNullOrEmpty(textcontent))
				textcontent = (uri.StartsWith(PagePrefix)) ? 
					string.Format(Globals.Helper, Globals.PageLinkPattern, linkrect.Left, linkrect.Top, linkrect.Right, linkrect.Bottom, Document._pages[GetPageIndex(uri)].ID) : 
					string.Format(Globals.Helper, Globals.HyperlinkPattern, linkrect.Left, linkrect.Top, linkrect.Right, linkrect.Bottom, uri, 0) ;

			byte[] res = null;

			res = Tools.ComposeBytes(this.textcontent);

			return Tools.ComposeBytes(res);
		}

		private int GetPageIndex(string pageUri)
		{
			int res;
			if (int.TryParse(pageUri.Remove(0, PagePrefix.Length), out res))
			{
				res = Math.Max(0, Math.Min(res, (Document._pages.Count - 1)));
				return res;
			}
			return 0;
		}
		#endregion
	}
}
