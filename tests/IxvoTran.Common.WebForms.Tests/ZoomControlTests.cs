using System.Collections.Specialized;
using System.Web.UI;
using IxvoTran.Common.WebForms;
using Xunit;

public class ZoomControlTests : IClassFixture<WebFormsHost>
{
    readonly WebFormsHost host;

    public ZoomControlTests(WebFormsHost host)
    {
        this.host = host;
    }

    [Fact]
    public void PageRendersTheZoomControlAndReadsItsPostBack()
    {
        string page = host.Get("ZoomControl.aspx");
        Assert.Contains("<canvas id=\"zoomer_canvas\" data-json=\"{&quot;targetId&quot;:&quot;target&quot;", page);
        Assert.Contains("&quot;zoomFactor&quot;:130,", page);
        Assert.Contains("window.IxvoTranClientScriptMode = \"MsAjax\";(function(){", page);

        // The client posts its settings as JSON; the bound setter brings the zoom factor into range.
        string back = host.PostBack("ZoomControl.aspx", page, new NameValueCollection
        {
            { "zoomer_PostData", "{\"zoomFactor\":20,\"minZoomFactor\":50}" }
        });
        Assert.Contains("Zoom factor on the server: 50<", back);
    }

    [Fact]
    public void ClientManagerRegistersTheLibraryOncePerPage()
    {
        ClientScriptMode mode = ClientManager.ClientScriptMode;
        try
        {
            ClientManager.ClientScriptMode = ClientScriptMode.JQuery;
            ClientManager.JQueryLocation = "/js/jquery.js";
            Page page = new Page();
            Assert.True(new ClientManager().AddScriptsToPage(page));
            Assert.False(new ClientManager().AddScriptsToPage(page));
            Assert.True(page.ClientScript.IsClientScriptIncludeRegistered(typeof(ClientManager), "IxvoTran.ClientManager.JQuery.library"));
        }
        finally
        {
            ClientManager.ClientScriptMode = mode;
            ClientManager.JQueryLocation = "";
        }
    }
}
