using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using IxvoTran.Zip;
using Xunit;

namespace IxvoTran.Diagramming.Wpf.Export.Tests
{
    /// <summary>
    /// The PowerPoint and Excel exporters unpack template packages from their own assembly and
    /// edit named parts of them; the exporters themselves need WPF, so these tests open the
    /// packages as the exporters do (IxvoTran.Zip's Archive) and look up what they edit.
    /// </summary>
    public class ExportTemplateTests
    {
        static readonly XNamespace Presentation = "http://schemas.openxmlformats.org/presentationml/2006/main";
        static readonly XNamespace P14 = "http://schemas.microsoft.com/office/powerpoint/2010/main";

        static string Unpack(string resourceName)
        {
            // Loaded by name: the exporter types themselves need WPF.
            Assembly assembly = Assembly.Load("IxvoTran.Diagramming.Wpf.Export");
            string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                Assert.NotNull(stream);
                Archive archive = Archive.Open(stream);
                archive.ExtractAll(directory);
                archive.Close();
            }
            return directory;
        }

        [Fact]
        public void PowerPointTemplatesHoldTheSlideSizeAndShapeTrees()
        {
            string pptx = Unpack("IxvoTran.Diagramming.Wpf.PowerPointExport.PowerPointTemplate.zip");
            string slide = Unpack("IxvoTran.Diagramming.Wpf.PowerPointExport.PowerPointDrawingTemplateSlide.zip");
            string slides = Unpack("IxvoTran.Diagramming.Wpf.PowerPointExport.PowerPointDrawingTemplateSlides.zip");
            try
            {
                Assert.NotNull(XDocument.Load(Path.Combine(pptx, "ppt/presentation.xml")).Descendants(Presentation + "sldSz").Single().Attribute("type"));
                foreach (string drawing in new[] { Path.Combine(pptx, "ppt/slides/slide2.xml"), Path.Combine(slide, "ppt/slides/drawingsheet.xml"), Path.Combine(slides, "ppt/slides/slide1.xml") })
                {
                    XElement tree = XDocument.Load(drawing).Descendants(Presentation + "spTree").Single();
                    Assert.NotNull(tree.Element(Presentation + "grpSpPr"));
                }
                Assert.True(File.Exists(Path.Combine(slide, "ppt/slides/_rels/drawingsheet.xml.rels")));
                Assert.True(File.Exists(Path.Combine(slides, "ppt/slides/_rels/slide1.xml.rels")));
                // The multi-page export copies the drawing slide to slide1..n, which must not exist.
                Assert.False(File.Exists(Path.Combine(pptx, "ppt/slides/slide1.xml")));
            }
            finally
            {
                foreach (string directory in new[] { pptx, slide, slides })
                    Directory.Delete(directory, true);
            }
        }

        [Fact]
        public void ExcelTemplatesHoldThePartsTheExporterRewrites()
        {
            string single = Unpack("IxvoTran.Diagramming.Wpf.Export.Templates.SingleDrawing.zip");
            string multiple = Unpack("IxvoTran.Diagramming.Wpf.Export.MultipleDrawing.zip");
            string newTab = Unpack("IxvoTran.Diagramming.Wpf.Export.NewTab.zip");
            try
            {
                Assert.NotNull(XDocument.Load(Path.Combine(single, "xl/worksheets/sheet1.xml")).Element(P14 + "PData"));
                Assert.NotNull(XDocument.Load(Path.Combine(multiple, "xl/worksheets/sheetA.xml")).Element(P14 + "PData"));
                Assert.NotNull(XDocument.Load(Path.Combine(newTab, "xl/drawings/cellanchor.xml")).Element(P14 + "PData"));
                Assert.True(File.Exists(Path.Combine(newTab, "xl/worksheets/sheet.xml")));
                Assert.True(File.Exists(Path.Combine(newTab, "xl/media/image1.png")));
                // The multi-page export replaces these texts by the lists of its pages.
                Assert.Contains("<!--placeholder-->", File.ReadAllText(Path.Combine(multiple, "xl/drawings/drawingA.xml")));
                Assert.Contains("drawing1.xml", File.ReadAllText(Path.Combine(multiple, "xl/worksheets/_rels/sheet1.xml.rels")));
                Assert.Contains(@"<Relationship Id=""rId1"" Type=""http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet"" Target=""worksheets/sheet1.xml""/>", File.ReadAllText(Path.Combine(multiple, "xl/_rels/workbook.xml.rels")));
                Assert.Contains(@"<sheet name=""Sheet1"" sheetId=""1"" r:id=""rId1""/>", File.ReadAllText(Path.Combine(multiple, "xl/workbook.xml")));
                string contentTypes = File.ReadAllText(Path.Combine(multiple, "[Content_Types].xml"));
                Assert.Contains(@"<Override PartName=""/xl/worksheets/sheet1.xml"" ContentType=""application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml""/>", contentTypes);
                Assert.Contains(@"<Override PartName=""/xl/drawings/drawing1.xml"" ContentType=""application/vnd.openxmlformats-officedocument.drawing+xml""/>", contentTypes);
            }
            finally
            {
                foreach (string directory in new[] { single, multiple, newTab })
                    Directory.Delete(directory, true);
            }
        }
    }
}
