using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using IxvoTran.Diagramming.Mvc;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Maui.Graphics;
using Xunit;

namespace IxvoTran.Diagramming.Mvc.Tests
{
	/// <summary>
	/// The example's diagram page (examples/AspNetCore, /). The DiagramView, the Palette and the
	/// NodeListView make a Diagram (or register their node class with it), which stops at the
	/// core's hidden string table; the page names that stop.
	/// </summary>
	public class DiagramPageTests
	{
		[Fact]
		public async Task PageServesTheControlsMarkupAndTheDiagramsStop()
		{
			using var factory = new WebApplicationFactory<Program>();
			string html = WebUtility.HtmlDecode(await factory.CreateClient().GetStringAsync("/"));

			// The ruler, overview and zoom control: their element, the hidden field their client
			// posts back in, and their settings as JSON, tied to the diagram view.
			foreach (string id in new[] { "ruler", "overview", "zoomer" })
			{
				Assert.Contains("id='" + id + "'", html);
				Assert.Contains("name='" + id + "_PostData'", html);
			}
			Assert.Contains("\"diagramView\":\"diagram\"", html);

			Assert.Contains("DiagramView: System.TypeInitializationException", html);
			Assert.Contains("StringDecoder.StringTable", html);
		}

		[Fact]
		public async Task PostBackIsReadByFromRequest()
		{
			using var factory = new WebApplicationFactory<Program>();
			var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "diagram_PostData", "{\"version\":2}" } });
			HttpResponseMessage response = await factory.CreateClient().PostAsync("/", form);
			string html = WebUtility.HtmlDecode(await response.Content.ReadAsStringAsync());

			// The posted field is read (FromJson), and the view it makes stops as GET's does.
			Assert.Contains("DiagramView.FromJson(String id, String json)", html);
			Assert.Contains("DiagramView.FromRequest(String id, HttpRequest request)", html);
		}

		[Fact]
		public void RulerSettingsComeBackFromTheirJson()
		{
			var ruler = new Ruler("ruler", "diagram") { BackColor = Colors.Red };

			Ruler restored = Ruler.FromJson("ruler", ruler.SaveToJson());

			Assert.Equal("diagram", restored.DiagramView);
			Assert.Equal(Colors.Red.ToArgbHex(), restored.BackColor.ToArgbHex());
		}
	}
}
