using System;
using System.Windows;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Windows.Media;

namespace IxvoTran.Svg
{
	[MarkupExtensionReturnType(typeof(System.Windows.Media.ImageSource))]
    /// <summary>
    /// Markup extension that loads an SVG drawing for use in XAML.
    /// </summary>
	public class SvgDrawingExtension : MarkupExtension
	{
        private string source;
        /// <summary>
        /// Gets or sets the path of the SVG file.
        /// </summary>
        public string Source 
        {
            get { return source; }
            set { source = value; }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SvgDrawingExtension"/>.
        /// </summary>
        public SvgDrawingExtension()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SvgDrawingExtension"/>
        /// with the specified source file.
        /// </summary>
        /// <param name="source">Path of the SVG file.</param>
        public SvgDrawingExtension(string source)
        {
            this.Source = source;
        }

        /// <summary>
        /// Returns an object that is used as a markup extension.
        /// </summary>
        /// <param name="serviceProvider">Object that can provide services for the markup extension.</param>
        /// <returns>A DrawingImage object.</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            string path = null;
            // A null or empty source produces no image.
            if (String.IsNullOrEmpty(Source))
                return null;

            SvgContent content = null;

            // Any failure while loading yields null instead of throwing, so the markup still
            // loads.
            try
            {
                Uri sourceUri = new Uri(Source, UriKind.RelativeOrAbsolute);
                System.Windows.Resources.StreamResourceInfo streamInfo = null;
                try
                {
                    streamInfo = Application.GetResourceStream(sourceUri);
                }
                catch (System.NotSupportedException)
                {
                    // URI was not a pack URI, proceed with filesystem loading
                }
                catch (System.ArgumentException)
                {
                    // URI was not a pack URI, proceed with filesystem loading
                }
                catch (System.IO.IOException)
                {
                    // No such resource, proceed with filesystem loading
                }

                // A null result means no matching resource was found, and the source is then tried
                // as a file path.
                if (streamInfo != null && streamInfo.Stream != null)
                {
                    // The resource stream is disposed once the content has been read from it.
                    using (System.IO.Stream stream = streamInfo.Stream)
                    {
                        content = SvgContent.FromStream(stream, true);
                    }
                }
                else
                {
                    // Resolve relative paths against the current directory
                    path = sourceUri.IsAbsoluteUri ? sourceUri.LocalPath : System.IO.Path.GetFullPath(Source);

                    if (System.IO.File.Exists(path))
                        content = SvgContent.FromFile(path, true);
                }
            }
            catch (Exception)
            {
                // ignored - will return null below
            }

            if (content == null)
                return null;

            Rect bounds = content.GetViewbox();
            // A view area of zero width or height cannot size the image, so the drawn extent is
            // used instead.
            if (bounds.IsEmpty || bounds.Width == 0.0 || bounds.Height == 0.0)
                bounds = content.GetBounds();

            // If neither rectangle has a positive size, nothing is returned rather than an image
            // with no area.
            if (bounds.IsEmpty || bounds.Width <= 0.0 || bounds.Height <= 0.0)
                return null;

            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext dc = dv.RenderOpen())
            {
                // The same rectangle is the target and the source, so the drawing keeps its own
                // scale: a view area of 0,0,100,50 gives a 100 by 50 image.
                content.Draw(dc, bounds, bounds);
            }

            DrawingImage img = new DrawingImage(dv.Drawing);
            // Freezing makes the image read-only, so it can be shared and used from other threads.
            img.Freeze();
            return img;
        }
	}
}
