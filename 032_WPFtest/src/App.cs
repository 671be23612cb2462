/*
 * Reads source.svg from the Svgs folder beside the executable, places its parsed content as a node
 * on a new diagram, and writes that diagram back out as result.svg in the same folder. All of this
 * runs inside the App constructor.
 */
using System;
using System.IO;
using System.Windows;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Export;
using IxvoTran.Svg;

namespace WPFtest
{
    
    public partial class App : Application
    {

        private readonly Diagram diagram;

        public App()
        {
            diagram = new Diagram();
            SvgContent svgContent = new SvgContent();
            string svgPath = GetFilePath("source.svg");
            svgContent.Parse( svgPath );
            SvgNode svg = diagram.Factory.CreateSvgNode(50, 50, 300, 300, svgContent);

            diagram.Nodes.Add( svg );

            SaveSvg();
        }

        private void SaveSvg()
        {
            SvgExporter exporter = new SvgExporter();
            // FileMode.Create replaces any earlier result.svg, and the using block closes the
            // stream once export returns.
            using (FileStream stream = new FileStream(GetFilePath("result.svg"), FileMode.Create))
            {
                exporter.Export(diagram, stream);
            }
        }

        private string GetFilePath(string fileName)
        {
            return Path.Combine(AppContext.BaseDirectory, "Svgs", fileName);
        }
    }
}
