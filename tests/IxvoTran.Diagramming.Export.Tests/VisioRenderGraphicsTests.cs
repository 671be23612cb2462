using System.Linq;
using System.Xml;
using IxvoTran.Drawing;
using Microsoft.Maui.Graphics;
using Xunit;
using Brush = IxvoTran.Drawing.Brush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using Pen = IxvoTran.Drawing.Pen;
using SolidBrush = IxvoTran.Drawing.SolidBrush;

namespace IxvoTran.Diagramming.Export.Tests
{
	public class VisioRenderGraphicsTests
	{
		const string Visio = "http://schemas.microsoft.com/office/visio/2012/main";

		/// <summary>
		/// The Visio writer draws a node that is not a ShapeNode through RenderGraphics, which records
		/// each fill and stroke, then writes the recorded shapes under the master shape's Shapes
		/// section, in drawing order, through the exporter's callback for each kind.
		/// </summary>
		[Fact]
		public void RecordsADrawnSceneAndWritesItAsVisioShapes()
		{
			var document = new XmlDocument();
			XmlElement master = (XmlElement)document.AppendChild(document.CreateElement("Shape", Visio));
			// Set by the exporter for each page before its shapes are written.
			var namespaces = new XmlNamespaceManager(document.NameTable);
			namespaces.AddNamespace("v", Visio);
			RenderGraphics.NamespaceManager = namespaces;

			RenderGraphics graphics = RenderGraphics.Create(new Rect(0, 0, 100, 100));
			graphics.TranslateTransform(5, 5);
			graphics.FillRect(new SolidBrush(Colors.Red), new Rect(10, 10, 30, 20));
			graphics.DrawLine(new Pen(Colors.Blue, 1), 0, 0, 50, 50);
			graphics.FillEllipse(new LinearGradientBrush(Colors.White, Colors.Black), new Rect(0, 0, 20, 20));

			System.Func<XmlElement, Rect, int, ExportShape, string> fill = (root, bounds, page, shape) =>
			{
				Rect rect = shape.Bounds.TransformRect(shape.Transform);
				return string.Format(System.Globalization.CultureInfo.InvariantCulture,
					"<Shape xmlns=\"{0}\" ID=\"{1}\" X=\"{2}\">{3}</Shape>", Visio, shape.Id, rect.X, shape.ToXml());
			};
			System.Func<XmlElement, Rect, int, ExportShape, string> stroke = (root, bounds, page, shape) =>
				"<Shape xmlns=\"" + Visio + "\" ID=\"" + shape.Id + "\" LineColor=\"" + shape.Pen.Color.ToHex() + "\" />";
			graphics.RenderContents(master, new Rect(0, 0, 100, 100), 1, stroke, fill, null, null);

			XmlNodeList shapes = master.SelectNodes("v:Shapes/v:Shape", namespaces);
			Assert.Equal(3, shapes.Count);
			// The solid fill, moved by the transform, with its colour as the Visio fill cells.
			Assert.Equal("15", shapes[0].Attributes["X"].Value);
			Assert.Equal("#FF0000", shapes[0].SelectSingleNode("v:Cell[@N='FillForegnd']/@V", namespaces).Value);
			Assert.Equal("#0000FF", shapes[1].Attributes["LineColor"].Value);
			// The gradient as a FillGradient section with a stop for each colour.
			Assert.Equal(2, shapes[2].SelectNodes("v:Section[@N='FillGradient']/v:Row", namespaces).Count);
			Assert.Equal(new[] { "1", "2", "3" }, new[] { shapes[0], shapes[1], shapes[2] }
				.Select(s => s.Attributes["ID"].Value));
		}
	}
}
