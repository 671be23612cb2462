using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using IxvoTran.Barcodes.WebForms;
using Xunit;

// BarcodeLabel itself cannot be created here: its constructor reads the part's hidden
// ResourceStrings table, whose resource is absent. The handler it points at is tested alone.
public class ImageGenTests
{
	static HttpContext Request(string query, byte[] stored)
	{
		var context = new HttpContext(new SimpleWorkerRequest("/", Path.GetTempPath(), "ImageGen.ashx", query, new StringWriter()));
		var items = new SessionStateItemCollection();
		if (stored != null)
			items["qr"] = stored;
		SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s", items,
			new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, true));
		return context;
	}

	[Fact]
	public void Serves_the_stored_image_and_404_for_an_unknown_id()
	{
		HttpContext found = Request("id=qr", new byte[] { 0x89, 0x50, 0x4E, 0x47 });
		new ImageGen().ProcessRequest(found);
		Assert.Equal("image/png", found.Response.ContentType);
		Assert.Equal(200, found.Response.StatusCode);

		HttpContext missing = Request("id=other", null);
		new ImageGen().ProcessRequest(missing);
		Assert.Equal(404, missing.Response.StatusCode);
	}
}
