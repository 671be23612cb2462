using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using Xunit;

namespace IxvoTran.Charting.WebForms.Tests
{
	public class ChartPageTests : IClassFixture<WebFormsHost>
	{
		readonly WebFormsHost host;

		public ChartPageTests(WebFormsHost host)
		{
			this.host = host;
		}

		/// <summary>
		/// Every object in the JSON tree, depth first.
		/// </summary>
		static IEnumerable<Dictionary<string, object>> Objects(object value)
		{
			Dictionary<string, object> dictionary = value as Dictionary<string, object>;
			IEnumerable children = dictionary != null ? dictionary.Values : value as ArrayList;
			if (dictionary != null)
				yield return dictionary;
			if (children != null)
				foreach (object child in children)
					foreach (Dictionary<string, object> o in Objects(child))
						yield return o;
		}

		[Fact]
		public void PageRendersTheChartModelWithThePagesSeries()
		{
			// Chart.aspx: a 400 x 300 LineChart with a line series and, on its plot, a bar series.
			string page = host.Get("Chart.aspx");
			Assert.Contains("<span class=\"chart_Dashboard\" id=\"chart\" style=\"display:inline-block;height:300px;width:400px;\">", page);
			Assert.Contains("<script src=\"/Scripts/IxvoTran.Charting.js\"></script>", page);

			// The chart model goes to the client script as JSON in a hidden field.
			string value = Regex.Match(page, "<input type=hidden name=\"chart\" value=\"([^\"]*)\" />").Groups[1].Value;
			Dictionary<string, object> chart = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(WebUtility.HtmlDecode(value));
			Assert.Equal("LineChart", chart["__type"]);
			Assert.Equal("Sales and units", chart["Title"]);
			// The client script looks the chart's data source up by this key.
			Assert.Contains("\"DataSource\":", WebUtility.HtmlDecode(value));
			// Unlicensed: the trial token for the client script.
			Assert.NotNull(chart["LicenseToken"]);

			List<Dictionary<string, object>> objects = Objects(chart["Plot"]).ToList();
			Assert.Equal(new[] { "LineRenderer", "BarRenderer" },
				objects.Select(o => o["__type"]).Where(t => (string)t == "LineRenderer" || (string)t == "BarRenderer"));
			Dictionary<string, object> line = objects.Single(o => (string)o["__type"] == "Series2D");
			Assert.Equal("Sales", line["Title"]);
			Assert.Equal(new object[] { 3, 5, 4, 7 }, ((ArrayList)line["YData"]).ToArray());
			Dictionary<string, object> bar = objects.Single(o => (string)o["__type"] == "BarSeries");
			Assert.Equal("Units", bar["title"]);
			Assert.Equal(new object[] { 2, 4, 1, 6 }, ((ArrayList)bar["data"]).ToArray());
		}

		[Fact]
		public void BarChartMadeWithALayoutSerializesItsLayout()
		{
			Assert.Contains("\"BarLayout\":1", new BarChart3D(BarLayout.Stack).ToJson());
			Assert.Contains("\"BarLayout\":1", new BarChart(BarLayout.Stack).ToJson());
		}

		[Fact]
		public void ZAxisSharedByTwoPlotsIsWrittenOnceThenByReference()
		{
			var dashboard = new Dashboard();
			var axis = new Axis();
			dashboard.LayoutPanel.Children.Add(new Plot3D { ZAxis = axis });
			dashboard.LayoutPanel.Children.Add(new Plot3D { ZAxis = axis });

			var json = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(dashboard.ToJson());
			List<object> zAxes = Objects(json).Where(o => o.ContainsKey("zAxis")).Select(o => o["zAxis"]).ToList();
			Assert.Equal(2, zAxes.Count);
			Assert.Equal(((Dictionary<string, object>)zAxes[0])["hashCode"], zAxes[1]);
		}
	}
}
