using System;
using System.Web;
using System.Web.SessionState;

namespace IxvoTran.Barcodes.WebForms
{
	/// <summary>
	/// The handler behind ImageGen.ashx: serves the PNG that a BarcodeLabel stored in session state
	/// under its ClientID while rendering. The label's image URL carries that id as its query value
	/// (the parameter's name comes from the label's string table), so the first query value is
	/// taken as the id.
	/// </summary>
	public class ImageGen : IHttpHandler, IReadOnlySessionState
	{
		public bool IsReusable
		{
			get { return true; }
		}

		public void ProcessRequest(HttpContext context)
		{
			string id = context.Request.QueryString.Count > 0 ? context.Request.QueryString[0] : null;
			byte[] image = (id != null && context.Session != null) ? context.Session[id] as byte[] : null;

			if (image == null)
			{
				context.Response.StatusCode = 404;
				return;
			}

			context.Response.ContentType = "image/png";
			context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
			context.Response.OutputStream.Write(image, 0, image.Length);
		}
	}
}
