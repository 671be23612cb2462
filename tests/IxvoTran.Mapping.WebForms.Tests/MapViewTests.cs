using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using IxvoTran.Mapping.Tests;
using IxvoTran.Mapping.WebForms;
using Xunit;

namespace IxvoTran.Mapping.WebForms.Tests
{
	public class MapViewTests : IClassFixture<WebFormsHost>, IDisposable
	{
		readonly WebFormsHost host;
		readonly string folder = Path.Combine(Path.GetTempPath(), "ixvotran-webforms-map-" + Guid.NewGuid().ToString("N"));

		public MapViewTests(WebFormsHost host)
		{
			this.host = host;
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		static Bitmap Image(byte[] data)
		{
			return new Bitmap(new MemoryStream(data));
		}

		static bool HasRed(Bitmap bitmap)
		{
			for (int y = 0; y < bitmap.Height; y++)
				for (int x = 0; x < bitmap.Width; x++)
				{
					Color c = bitmap.GetPixel(x, y);
					if (c.A > 128 && c.R > 160 && c.G < 90 && c.B < 90)
						return true;
				}
			return false;
		}

		[Fact]
		public void PageServesTheMapViewAndItsTileImages()
		{
			// Map.aspx loads examples/WebForms/App_Data/{regions,rivers,towns} into a 400 x 260
			// view with tiles of 200 x 130 and draws the tiles into the site's images/.
			string page = host.Get("Map.aspx");
			Assert.Contains("id=\"map\" style=\"display:inline-block;background-color:White;height:260px;width:400px;\"", page);
			string[] urls = Regex.Matches(page, "/images/(regions_zoom_100_layer_0|rivers_zoom_100_layer_1)/[^&\"]+")
				.Cast<Match>().Select(m => m.Value).ToArray();
			Assert.Equal(8, urls.Length);

			using (WebClient client = new WebClient())
			using (Bitmap regions = Image(client.DownloadData(WebFormsHost.BaseUrl + urls[3].TrimStart('/'))))
			{
				// The bottom right tile: Eastmark in the second palette color, Southcape in the third.
				Assert.Equal(new Size(200, 130), regions.Size);
				Assert.Equal(Color.LightSkyBlue.ToArgb(), regions.GetPixel(20, 20).ToArgb());
				Assert.Equal(Color.FromArgb(249, 227, 104).ToArgb(), regions.GetPixel(185, 110).ToArgb());
			}
		}

		[Fact]
		public void GenerateCacheWritesTheTilesOfEachZoomFactor()
		{
			// A 20 x 10 area west and south of (0, 0), as a lon/lat map can be.
			string shp = Path.Combine(folder, "area.shp");
			ShapefileWriter.WriteShp(shp, new double[] { -20, -10, 0, 0 },
				ShapefileWriter.PolyRecord(5, new double[] { -20, -10, -20, 0, 0, 0, 0, -10, -20, -10 }));
			string output = Path.Combine(folder, "cache");
			Directory.CreateDirectory(output);

			MapView.GenerateCache(shp, output, new Size(200, 100), new Size(100, 50), 100, 200, 100, "image/png", 90, 0);

			// At zoom 200 the 200 x 100 view is drawn twice as large, in four times the tiles.
			Assert.Equal(new[] { "area_zoom_100_layer_0", "area_zoom_200_layer_0" },
				Directory.GetDirectories(output).Select(Path.GetFileName).OrderBy(n => n));
			string[] fitted = Directory.GetFiles(Path.Combine(output, "area_zoom_100_layer_0"));
			Assert.Equal(4, fitted.Length);
			using (Bitmap image = new Bitmap(fitted.Single(f => f.EndsWith("x1x1png"))))
				Assert.Equal(Color.LightGreen.ToArgb(), image.GetPixel(50, 25).ToArgb());
			string[] tiles = Directory.GetFiles(Path.Combine(output, "area_zoom_200_layer_0"));
			Assert.Equal(16, tiles.Length);
			foreach (string tile in tiles)
				using (Bitmap image = new Bitmap(tile))
				{
					Assert.Equal(new Size(100, 50), image.Size);
					// Without a licence the first tile carries the red trial notice.
					Assert.Equal(tile.EndsWith("x0x0png"), HasRed(image));
				}
		}

		[Fact]
		public void PostedLayerFileStaysInsideTheApplicationFolder()
		{
			// The page loads its layers from the application folder (Map.aspx from App_Data), and
			// the client posts their names back; a posted name outside that folder is refused.
			string inside = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "posted-" + Guid.NewGuid().ToString("N") + ".shp");
			string outside = Path.Combine(folder, "area.shp");
			foreach (string shp in new[] { inside, outside })
				ShapefileWriter.WriteShp(shp, new double[] { 0, 0, 10, 10 },
					ShapefileWriter.PolyRecord(5, new double[] { 0, 0, 0, 10, 10, 10, 10, 0, 0, 0 }));
			try
			{
				MapView map = new MapView { ID = "map" };
				map.LoadPostData("map", Posted(inside));
				Assert.Single(((MapLayer)map.Layers.Single()).Map.Shapes);
				Assert.Throws<ArgumentException>(() => new MapView { ID = "map" }.LoadPostData("map", Posted(outside)));
			}
			finally
			{
				File.Delete(inside);
			}
		}

		[Fact]
		public void PostedImageFolderStaysInsideTheApplicationFolder()
		{
			// GenerateImages writes the tiles into ImageLocation; a posted folder outside the
			// application folder leaves the server's own one in place.
			MapView map = new MapView { ID = "map", ImageLocation = "tiles" };
			map.LoadPostData("map", new System.Collections.Specialized.NameValueCollection { { "map_cursorStorage",
				"{\"ImageLocation\":\"" + folder.Replace("\\", "\\\\") + "\"}" } });
			Assert.Equal("tiles", map.ImageLocation);
			map.LoadPostData("map", new System.Collections.Specialized.NameValueCollection { { "map_cursorStorage", "{\"ImageLocation\":\"images\"}" } });
			Assert.Equal("images", map.ImageLocation);
		}

		static System.Collections.Specialized.NameValueCollection Posted(string fileName)
		{
			return new System.Collections.Specialized.NameValueCollection { { "map_cursorStorage",
				"{\"Layers\":[{\"type\":\"IxvoTran.Mapping.WebForms.MapLayer\",\"visible\":true,\"fileName\":\"" +
				fileName.Replace("\\", "\\\\") + "\",\"loadDatabase\":false,\"labelField\":null}]}" } };
		}
	}
}
