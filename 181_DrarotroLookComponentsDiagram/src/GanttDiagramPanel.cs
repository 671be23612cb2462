using System.Collections;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Drarotro.Look.Components;
using SizeF = System.Drawing.SizeF;

namespace Drarotro.Look.Components.Diagram
{
    /// <summary>
    /// The chart's main panel: a diagram whose lanes hold the date axes, the header and the bars
    /// that the artifacts add as nodes, with the links of the relationships between them. It
    /// prints, previews and saves itself as an image.
    /// </summary>
    public class GanttDiagramPanel : IxvoTran.Diagramming.Wpf.Diagram, IGanttMainPanel
    {
        public static readonly DependencyProperty PrintableSizeProperty = DependencyProperty.Register("PrintableSize", typeof(SizeF), typeof(GanttDiagramPanel));

        public static readonly DependencyProperty AdjustPageBreaksProperty = DependencyProperty.Register("AdjustPageBreaks", typeof(bool), typeof(GanttDiagramPanel));

        public GanttDiagramPanel()
        {
            EnableLanes = true;
            BarNodesAsObstacle = true;
            BarNodeWeight = 1;
            LabelNodeWeight = 1;
            EnableAutoRoute = true;
        }

        public SizeF PrintableSize
        {
            get { return (SizeF)GetValue(PrintableSizeProperty); }
            set { SetValue(PrintableSizeProperty, value); }
        }

        public bool AdjustPageBreaks
        {
            get { return (bool)GetValue(AdjustPageBreaksProperty); }
            set { SetValue(AdjustPageBreaksProperty, value); }
        }

        public bool BarNodesAsObstacle { get; set; }

        public double BarNodeWeight { get; set; }

        public bool LabelNodesAsObstacle { get; set; }

        public double LabelNodeWeight { get; set; }

        public bool DrawCrossings { get; set; }

        public bool EnableAutoRoute { get; set; }

        public GanttBase ParentGantt { get; set; }

        public IList Artifacts
        {
            get { return ParentGantt == null ? null : (IList)ParentGantt.Artifacts; }
        }

        /// <summary>
        /// Clears the nodes, links and lanes before the artifacts draw again.
        /// </summary>
        public void Refresh()
        {
            ClearAll();
            LaneGrid.RowHeaders.Clear();
        }

        public void Print(string title, bool doShow)
        {
            var dialog = new PrintDialog();
            if (doShow && dialog.ShowDialog() != true)
                return;
            dialog.PrintVisual(this, title);
        }

        /// <summary>
        /// Saves the chart as a JPEG image when the file name says so, else as PNG.
        /// </summary>
        public void Save(string filename)
        {
            string extension = Path.GetExtension(filename).ToLowerInvariant();
            BitmapEncoder encoder = extension == ".jpeg" || extension == ".jpg" ? (BitmapEncoder)new JpegBitmapEncoder() : new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(CreateImage()));
            using (FileStream stream = File.Create(filename))
            {
                encoder.Save(stream);
            }
        }

        /// <summary>
        /// Shows the chart's image in a window (doShow), and writes it as PNG to the stream if one
        /// is given.
        /// </summary>
        public void PrintPreview(string title, bool doShow, Stream stream)
        {
            BitmapSource image = CreateImage();
            if (stream != null)
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(image));
                encoder.Save(stream);
            }
            if (doShow)
            {
                var preview = new Window
                {
                    Title = title,
                    Content = new ScrollViewer
                    {
                        HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                        Content = new Image { Source = image, Stretch = System.Windows.Media.Stretch.None }
                    },
                    Owner = Window.GetWindow(this)
                };
                preview.ShowDialog();
            }
        }
    }
}
