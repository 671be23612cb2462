using System;
using System.Collections.Generic;
using System.Numerics;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Windows.Storage.Streams;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Brushes;
using Microsoft.Graphics.Canvas.Geometry;
using Microsoft.Graphics.Canvas.Text;
using Microsoft.Graphics.Canvas.UI.Xaml;
using Windows.UI;
using IxvoTran.Drawing;
using IPath = IxvoTran.Drawing.IGraphicsPath;
using Brush = IxvoTran.Drawing.Brush;
using Pen = IxvoTran.Drawing.Pen;
using Font = Xamarin.Forms.Font;
using Point = Xamarin.Forms.Point;
using Rectangle = Xamarin.Forms.Rectangle;
using Size = Xamarin.Forms.Size;
using ImageSource = Xamarin.Forms.ImageSource;

namespace IxvoTran.Common.Universal
{
    /// <summary>
    /// Implements IGraphics on UWP.
    /// </summary>
    public class UniversalGraphics : IxvoTran.Drawing.IGraphics
    {
        private ICanvasResourceCreator _canvas;
        private CanvasRenderTarget _renderTarget;
        private IMatrix _graphicsTransform;
        private Rectangle? _clipRect;
        private IPath _path;
        private CombineMode? _combineMode;
        private Stack<GraphicsState> _states;
        private float _width;
        private float _height;
        /// <summary>
        /// These are the layers opened by SetClip, innermost on top. Keeping them on a stack lets
        /// Restore end them in the reverse order they were opened.
        /// </summary>
        private Stack<CanvasActiveLayer> _activeClipLayers = new Stack<CanvasActiveLayer>();

        private Action<CanvasDrawingSession, Action<CanvasDrawingSession>, Rectangle?, IPath> DrawOnRenderTarget =
            (session, draw, clipRect, path) =>
            {
                // A null session draws nothing. The clip rectangle and path arguments are not read
                // here.
                if (session == null)
                    return;

                draw(session);
            };

        /// <summary>
        /// This cache is shared by every instance and keyed by ImageSource. Entries are only ever
        /// added here, so a bitmap stays for as long as the process runs. It was created with the
        /// resource creator of whichever instance loaded it first.
        /// </summary>
        private static Dictionary<ImageSource, CanvasBitmap> Images = new Dictionary<ImageSource, CanvasBitmap>();

        /// <summary>
        /// Initializes a new instance of the UniversalGraphics class.
        /// </summary>
        /// <param name="canvas">The resource creator to draw with.</param>
        public UniversalGraphics(ICanvasResourceCreator canvas)
        {
            _states = new Stack<GraphicsState>();
            _canvas = canvas;
            // Session is still null at this point, so only the stored fields are reset.
            ResetTransform();
            DpiX = 96;
            DpiY = 96;
            Width = 100;
            Height = 100;
        }

        /// <summary>
        /// The resolution and size must be set before CreateRenderTarget, which reads them when the
        /// canvas is not a control.
        /// </summary>
        internal UniversalGraphics(ICanvasResourceCreator canvas, float width, float height, float dpi)
            : this(canvas)
        {
            DpiX = dpi;
            DpiY = dpi;
            Width = width;
            Height = height;
            _renderTarget = CreateRenderTarget();
            Session = _renderTarget.CreateDrawingSession();
            // Starting from transparent means the exported PNG stays transparent wherever nothing
            // was drawn.
            Session.Clear(Colors.Transparent);
        }

        /// <summary>
        /// Releases the drawing session and the render target.
        /// </summary>
        public void Dispose()
        {
            // The session is closed before its render target. Nulling both makes a second Dispose
            // do nothing.
            if (Session != null)
            {
                Session.Dispose();
                Session = null;
            }

            if (_renderTarget != null)
            {
                _renderTarget.Dispose();
                _renderTarget = null;
            }
        }

        /// <summary>
        /// Creates an image from the content drawn so far.
        /// </summary>
        /// <param name="clip">An optional clip path to apply to the image.</param>
        /// <returns>The created image.</returns>
        public async Task<ImageSource> CreateImage(IGraphicsPath clip = null)
        {
            // Only the internal constructor creates a render target, so an instance built with the
            // public constructor, or one already disposed, returns null.
            if (_renderTarget == null)
                return null;

            ImageSource image = null;
            using (var stream = new InMemoryRandomAccessStream())
            {
                // Flush submits batched drawing commands so the saved PNG includes them.
                Session.Flush();
                await _renderTarget.SaveAsync(stream, CanvasBitmapFileFormat.Png);

                using (var reader = new DataReader(stream.GetInputStreamAt(0)))
                {
                    // The bytes are copied into an array so the ImageSource factory can open a
                    // fresh MemoryStream on every call, even after the native stream is disposed.
                    var bytes = new byte[stream.Size];
                    await reader.LoadAsync((uint)stream.Size);
                    reader.ReadBytes(bytes);
                    image = ImageSource.FromStream(() => new MemoryStream(bytes));
                }
            }

            if (clip == null)
                return image;

            // The exported PNG is decoded again and redrawn through the clip, which needs Session
            // and the render target to still exist.
            return await ClipImage(image, clip);
        }

        /// <summary>
        /// Clips an image to a polygon.
        /// </summary>
        /// <param name="source">The image to clip.</param>
        /// <param name="clipPoly">The points that define the clip polygon.</param>
        /// <returns>The clipped image.</returns>
        public async Task<ImageSource> ClipImage(ImageSource source, Point[] clipPoly)
        {
            var path = GraphicsFactory.CreatePath();
            path.AddPolygon(clipPoly);
            return await ClipImage(source, path);
        }

        /// <summary>
        /// Clips an image to a path.
        /// </summary>
        /// <param name="source">The image to clip.</param>
        /// <param name="clip">The clip path.</param>
        /// <returns>The clipped image.</returns>
        public async Task<ImageSource> ClipImage(ImageSource source, IGraphicsPath clip)
        {
            // A null source is reported with a resource string, while a null clip returns the
            // source unchanged.
            if (source == null)
                throw new NullReferenceException(ResourceLookup.sa(19232));

            if (clip == null)
                return source;

            using var bitmap = await UniversalUtilities.LoadImageAsync(source, _renderTarget);
            // Clearing erases everything drawn so far, so afterwards the render target holds only
            // the clipped image.
            Session.Clear(Colors.Transparent);
            using (Session.CreateLayer(1, clip.ToCanvasGeometry()))
            {
                // The bitmap's pixel bounds are mapped into document units because the session's
                // transform is applied again when drawing.
                var rect = Utilities.DeviceToDoc(this, bitmap.Bounds.ToRect());
                Session.DrawImage(bitmap, rect.ToNativeRect());
            }

            Session.Flush();
            using (var stream = new InMemoryRandomAccessStream())
            {
                await _renderTarget.SaveAsync(stream, CanvasBitmapFileFormat.Png);

                using (var reader = new DataReader(stream.GetInputStreamAt(0)))
                {
                    var bytes = new byte[stream.Size];
                    await reader.LoadAsync((uint)stream.Size);
                    reader.ReadBytes(bytes);
                    return ImageSource.FromStream(() => new MemoryStream(bytes));
                }
            }
        }

        /// <summary>
        /// Gets or sets the drawing session.
        /// </summary>
        public CanvasDrawingSession Session { get; set; }

        /// <summary>
        /// Gets or sets the horizontal resolution.
        /// </summary>
        public double DpiX { get; set; }

        /// <summary>
        /// Gets or sets the vertical resolution.
        /// </summary>
        public double DpiY { get; set; }

        /// <summary>
        /// Gets a value indicating whether pens of zero width are supported.
        /// </summary>
        public bool SupportsPenWidth0
        {
            // Because this is false, ToScaledWidth replaces zero pen widths with a thin visible
            // width.
            get { return false; }
        }

        /// <summary>
        /// Returns Matrix
        /// </summary>
        /// <returns>Transform</returns>
        public IMatrix Transform
        {
            // With a session, this returns a new wrapper over a copy of Session.Transform, so
            // changing the result does not move the session. Without one, it returns the stored
            // matrix, which the transform methods then modify in place.
            get
            {
                if (Session != null)
                    return new UniversalMatrix(Session.Transform);

                if (_graphicsTransform == null)
                {
                    _graphicsTransform = new UniversalMatrix();
                }

                return _graphicsTransform;
            }
        }

        /// <summary>
        /// Marks the beginning of hyperlink area.
        /// </summary>
        /// <param name="hyperlink">The URL value.</param>
        /// <param name="target"></param>
        public void BeginHyperLink(string hyperlink, string target)
        {
        }

        /// <summary>
        /// Draws an arc.
        /// </summary>
        /// <param name="pen">The pen to use for drawing.</param>
        /// <param name="x">The arc ellipse's top-left corner X coordinate.</param>
        /// <param name="y">The arc ellipse's top-left corner Y coordinate.</param>
        /// <param name="width">The arc ellipse's width.</param>
        /// <param name="height">The arc ellipse's height.</param>
        /// <param name="startAngle">The starting angle in degrees.</param>
        /// <param name="sweepAngle">The sweeping angle in degrees.</param>
        public void DrawArc(Pen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            DrawArc(pen, new Rectangle(x, y, width, height), startAngle, sweepAngle);
        }

        /// <summary>
        /// Draws an arc.
        /// </summary>
        /// <param name="pen">The pen to use for drawing.</param>
        /// <param name="rect">The arc rectangle.</param>
        /// <param name="startAngle">The starting angle in degrees.</param>
        /// <param name="sweepAngle">The sweeping angle in degrees.</param>
        public void DrawArc(Pen pen, Rectangle rect, double startAngle, double sweepAngle)
        {
            var geometry = new UniversalGraphicsPath(_canvas);
            geometry.StartFigure();
            geometry.AddArc(rect, startAngle, sweepAngle);

            Action<CanvasDrawingSession> draw = (session) =>
            {
                if (pen.Brush != null)
                    session.DrawGeometry(geometry.ToCanvasGeometry(),
                        UniversalUtilities.ToCanvasBrush(_canvas, pen.Brush, default(Rectangle)), (float)ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
                else
                    session.DrawGeometry(geometry.ToCanvasGeometry(),
                        pen.Color.ToNativeColor(), ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
            };

            if (Session == null)
            {
                // A using var declared later is disposed first. Declaring the session after the
                // render target means the session closes before its target does. The same order is
                // used in every drawing method.
                using var renderTarget = CreateRenderTarget();
                using var session = renderTarget.CreateDrawingSession();

                session.Clear(Colors.Black);
                DrawOnRenderTarget(session, draw, _clipRect, _path);
            }
            else
                DrawOnRenderTarget(Session, draw, _clipRect, _path);
        }

        /// <summary>
        /// Draws a Bezier curve.
        /// </summary>
        /// <param name="pen">The pen to use for drawing.</param>
        /// <param name="p1">The outer left starting point of the curve.</param>
        /// <param name="p2">The inner left starting point of the curve.</param>
        /// <param name="p3">The inner right starting point of the curve.</param>
        /// <param name="p4">The outer right starting point of the curve.</param>
        public void DrawBezier(Pen pen, Point p1, Point p2, Point p3, Point p4)
        {
            var geometry = new UniversalGraphicsPath(_canvas);
            geometry.StartFigure();
            geometry.AddBezier(p1, p2, p3, p4);

            Action<CanvasDrawingSession> draw = (session) =>
            {
                if (pen.Brush != null)
                    session.DrawGeometry(geometry.ToCanvasGeometry(),
                        UniversalUtilities.ToCanvasBrush(_canvas, pen.Brush, default(Rectangle)), (float)ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
                else
                    session.DrawGeometry(geometry.ToCanvasGeometry(),
                        pen.Color.ToNativeColor(), ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
            };

            if (Session == null)
            {
                using var renderTarget = CreateRenderTarget();
                using var session = renderTarget.CreateDrawingSession();

                session.Clear(Colors.Black);
                DrawOnRenderTarget(session, draw, _clipRect, _path);
            }
            else
                DrawOnRenderTarget(Session, draw, _clipRect, _path);
        }

        /// <summary>
        /// Draws a sequence of Bezier curves.
        /// </summary>
        /// <param name="pen">The pen to use for drawing.</param>
        /// <param name="points">The curves' endpoints.</param>
        public void DrawBeziers(Pen pen, IList<Point> points)
        {
            var geometry = new UniversalGraphicsPath(_canvas);
            geometry.StartFigure();
            geometry.AddBeziers(points);

            Action<CanvasDrawingSession> draw = (session) =>
            {
                if (pen.Brush != null)
                    session.DrawGeometry(geometry.ToCanvasGeometry(),
                        UniversalUtilities.ToCanvasBrush(_canvas, pen.Brush, default(Rectangle)), (float)ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
                else
                    session.DrawGeometry(geometry.ToCanvasGeometry(),
                        pen.Color.ToNativeColor(), ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
            };

            if (Session == null)
            {
                using var renderTarget = CreateRenderTarget();
                using var session = renderTarget.CreateDrawingSession();

                session.Clear(Colors.Black);
                DrawOnRenderTarget(session, draw, _clipRect, _path);
            }
            else
                DrawOnRenderTarget(Session, draw, _clipRect, _path);
        }

        /// <summary>
        /// Draws an ellipse.
        /// </summary>
        /// <param name="pen">The pen to use for drawing.</param>
        /// <param name="x">The X coordinate of the ellipse rectangle's top-left corner.</param>
        /// <param name="y">The Y coordinate of the ellipse rectangle's top-left corner.</param>
        /// <param name="width">The ellipse width.</param>
        /// <param name="height">The ellipse height.</param>
        public void DrawEllipse(Pen pen, double x, double y, double width, double height)
        {
            DrawEllipse(pen, new Rectangle(x, y, width, height));
        }

        /// <summary>
        /// Draws an ellipse.
        /// </summary>
        /// <param name="pen">The pen to use for drawing.</param>
        /// <param name="rect">The ellipse rectangle's bounds.</param>
        public void DrawEllipse(Pen pen, Rectangle rect)
        {
            Action<CanvasDrawingSession> draw = (session) =>
            {
                if (pen.Brush != null)
                    session.DrawEllipse(rect.Center.ToCanvasVector(), (float)rect.Width / 2,
                        (float)rect.Height / 2,
                        UniversalUtilities.ToCanvasBrush(_canvas, pen.Brush, default(Rectangle)), ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
                else
                    session.DrawEllipse(rect.Center.ToCanvasVector(), (float)rect.Width / 2,
                        (float)rect.Height / 2,
                        pen.Color.ToNativeColor(), ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
            };

            if (Session == null)
            {
                using var renderTarget = CreateRenderTarget();
                using var session = renderTarget.CreateDrawingSession();

                session.Clear(Colors.Black);
                DrawOnRenderTarget(session, draw, _clipRect, _path);
            }
            else
                DrawOnRenderTarget(Session, draw, _clipRect, _path);
        }

        /// <summary>
        /// Raised when image is loaded.
        /// </summary>
        public event EventHandler<EventArgs> ImageReady;

        /// <summary>
        /// Raises <see cref="ImageReady"/> event.
        /// </summary>
        private void RaiseImageReady()
        {
            if (ImageReady != null)
                ImageReady(this, EventArgs.Empty);
        }

        /// <summary>
        /// Draws an image at the specified point.
        /// </summary>
        /// <param name="image">The image to draw.</param>
        /// <param name="x">The X coordinate of the top-left corner location.</param>
        /// <param name="y">The Y coordinate of the top-left corner location.</param>
        public void DrawImage(ImageSource image, double x, double y)
        {
            // While the image is still loading, GetImageSize returns Size.Zero, and DrawImageImpl
            // draws nothing because the bitmap is not cached yet.
            DrawImage(image, new Rectangle(new Point(x, y), GetImageSize(image)),
                ImageAlignment.Fit, 0, new Point(0, 0));
        }

        /// <summary>
        /// Draws an image to fit the specified rectangle.
        /// </summary>
        /// <param name="image">The image to draw.</param>
        /// <param name="rect">The rectangle bounds to use.</param>
        public void DrawImage(ImageSource image, Rectangle rect)
        {
            DrawImage(image, rect, ImageAlignment.Fit, 0, new Point(0, 0));
        }

        /// <summary>
        /// Draws an image to fit the specified rectangle.
        /// </summary>
        /// <param name="image">The image to draw.</param>
        /// <param name="rect">The rectangle bounds to use.</param>
        /// <param name="imageAlign">The image alignment.</param>
        /// <param name="rotationAngle">The image rotation angle in degrees.</param>
        /// <param name="pivot">The pivot point of the image.</param>
        public void DrawImage(ImageSource image, Rectangle rect, ImageAlignment imageAlign,
            double rotationAngle, Point pivot)
        {
            DrawImageImpl(image, rect, imageAlign, rotationAngle, pivot);
        }

        private void DrawImageImpl(ImageSource image, Rectangle rect, ImageAlignment imageAlign,
            double rotationAngle, Point pivot)
        {
            double x, y, w, h, ix = 0, iy = 0, sx, sy;
            Point p1, p2;
            double left = rect.X, right = rect.X + rect.Width;
            double top = rect.Y, bottom = rect.Y + rect.Height;
            CanvasBitmap bitmap = GetCachedBitmap(image);
            int wstart = 0, hstart = 0;

            if (bitmap == null)
                return;

            var originalSize = bitmap.Size;
            var width = originalSize.Width;
            var height = originalSize.Height;
            // A bitmap with no area is skipped. This also keeps the w / h ratio below from
            // dividing by zero.
            if (width <= 0 || height <= 0) return;

            // Mapping the bitmap's pixel extent through DeviceToDoc gives its natural size in
            // document units. That size is used for w and h unless the alignment overrides it.
            p1 = Utilities.DeviceToDoc(this, new Point(0, 0));
            p2 = Utilities.DeviceToDoc(this, new Point(width, height));
            w = p2.X - p1.X;
            h = p2.Y - p1.Y;

            x = left + rect.Width / 2;
            y = top + rect.Height / 2;

            switch (imageAlign)
            {
                case ImageAlignment.TopCenter:
                case ImageAlignment.BottomCenter:
                case ImageAlignment.MiddleLeft:
                case ImageAlignment.MiddleRight:
                case ImageAlignment.TopLeft:
                case ImageAlignment.TopRight:
                case ImageAlignment.BottomLeft:
                case ImageAlignment.BottomRight:
                    ix = x - w / 2;
                    iy = y - h / 2;

                    // The Left and Right variants override the centred X, and the Top and Bottom
                    // variants override the centred Y. Corner values match one of each.
                    if (imageAlign == ImageAlignment.MiddleLeft
                        || imageAlign == ImageAlignment.TopLeft
                        || imageAlign == ImageAlignment.BottomLeft)
                        ix = left;
                    if (imageAlign == ImageAlignment.MiddleRight
                        || imageAlign == ImageAlignment.TopRight
                        || imageAlign == ImageAlignment.BottomRight)
                        ix = right - w;
                    if (imageAlign == ImageAlignment.TopCenter
                        || imageAlign == ImageAlignment.TopLeft
                        || imageAlign == ImageAlignment.TopRight)
                        iy = top;
                    if (imageAlign == ImageAlignment.BottomCenter
                        || imageAlign == ImageAlignment.BottomLeft
                        || imageAlign == ImageAlignment.BottomRight)
                        iy = bottom - h;

                    break;

                case ImageAlignment.Fit:
                case ImageAlignment.FitLeft:
                case ImageAlignment.FitTop:
                case ImageAlignment.FitRight:
                case ImageAlignment.FitBottom:
                    sx = rect.Width;
                    sy = rect.Height;

                    // A zero-height box leaves ix and iy at 0 and w and h at the natural size.
                    if (DoubleUtils.IsZero(sy))
                        break;

                    // This compares the box aspect ratio r with the image aspect ratio k. For a
                    // 200 x 100 box and a 50 x 50 image, r = 2 > k = 1, so the image becomes 100 x
                    // 100. It sits at the top and is centred horizontally, or pushed to the left
                    // or right edge for FitLeft and FitRight.
                    double r = sx / sy;
                    double k = w / h;

                    if (r > k)
                    {
                        h = sy;
                        w = k * h;

                        iy = top;
                        ix = x - w / 2;

                        if (imageAlign == ImageAlignment.FitLeft)
                            ix = left;

                        if (imageAlign == ImageAlignment.FitRight)
                            ix = right - w;
                    }
                    else
                    {
                        w = sx;

                        // This guards the division by k that follows.
                        if (DoubleUtils.IsZero(k))
                            break;

                        h = w / k;
                        ix = left;
                        iy = y - h / 2;

                        if (imageAlign == ImageAlignment.FitTop)
                            iy = top;

                        if (imageAlign == ImageAlignment.FitBottom)
                            iy = bottom - h;
                    }
                    break;

                case ImageAlignment.Stretch:
                    w = rect.Width;
                    h = rect.Height;
                    ix = left;
                    iy = top;
                    break;

                case ImageAlignment.Tile:
                    ix = left;
                    iy = top;
                    // One extra tile is added per axis so partial tiles cover the remainder. For a
                    // box 250 wide and tiles 100 wide, that gives 3 columns spanning 300. Tiles
                    // past the box edge are not cut here.
                    wstart = (int)(rect.Width / w) + 1;
                    hstart = (int)(rect.Height / h) + 1;
                    break;

                case ImageAlignment.Center:
                    ix = x - w / 2;
                    iy = y - h / 2;
                    break;

                // For any other alignment, the image is drawn at its natural size at the origin,
                // since ix and iy start at 0.
                default:
                    break;
            }

            Action<CanvasDrawingSession> draw = (session) =>
            {
                if (imageAlign == ImageAlignment.Tile)
                {
                    for (int i = 0; i < wstart; ++i)
                        for (int j = 0; j < hstart; ++j)
                        {
                            double xx = ix + i * w;
                            double yy = iy + j * h;
                            double ww = w;
                            double hh = h;
                            Rectangle innerRect = new Rectangle(xx, yy, ww, hh);
                            session.DrawImage(bitmap, innerRect.ToNativeRect());
                        }
                }
                else
                {
                    Rectangle innerRect = new Rectangle(ix, iy, w, h);
                    session.DrawImage(bitmap, innerRect.ToNativeRect());
                }
            };

            if (Session == null)
            {
                using var renderTarget = CreateRenderTarget();
                using var session = renderTarget.CreateDrawingSession();

                session.Clear(Colors.Black);
                DrawOnRenderTarget(session, draw, _clipRect, _path);
            }
            else
                DrawOnRenderTarget(Session, draw, _clipRect, _path);
        }

        internal CanvasBitmap GetCachedBitmap(ImageSource source)
        {
            if (source == null)
                return null;

            bool exists = false;
            if (Images.ContainsKey(source))
                exists = true;

            // On a cache miss, the bitmap is loaded in the background and this call returns null.
            // Callers draw nothing now and are expected to redraw when ImageReady fires.
            if (!exists)
            {
                var task = UniversalUtilities.LoadImageAsync(source, _canvas);
                var action = task.AsAsyncAction();
                // Every call made before the first load completes starts its own load of the same
                // source. That is why the handler checks the cache again before adding.
                action.Completed += (asyncAction, status) =>
                {
                    // When loading fails, nothing is cached and ImageReady is not raised, so the
                    // next call for this source tries again.
                    if (task.Exception != null)
                        return;

                    var image = task.Result;
                    // A null result is not cached, but ImageReady is still raised.
                    if (!Images.ContainsKey(source) && image != null)
                        Images.Add(source, task.Result);

                    RaiseImageReady();
                };

                return null;
            }

            if (Images.ContainsKey(source))
                return Images[source];

            return null;
        }

        /// <summary>
        /// Draws an open curve.
        /// </summary>
        /// <param name="pen">The pen to use for drawing.</param>
        /// <param name="points">The points.</param>
        public void DrawCurve(Pen pen, Point[] points)
        {
            var geometry = new UniversalGraphicsPath(_canvas);
            geometry.StartFigure();
            geometry.AddCurve(points);

            Action<CanvasDrawingSession> draw = (session) =>
            {
                if (pen.Brush != null)
                    session.DrawGeometry(geometry.ToCanvasGeometry(),
                        UniversalUtilities.ToCanvasBrush(_canvas, pen.Brush, default(Rectangle)), (float)ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
                else
                    session.DrawGeometry(geometry.ToCanvasGeometry(),
                        pen.Color.ToNativeColor(), ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
            };

            if (Session == null)
            {
                using var renderTarget = CreateRenderTarget();
                using var session = renderTarget.CreateDrawingSession();

                session.Clear(Colors.Black);
                DrawOnRenderTarget(session, draw, _clipRect, _path);
            }
            else
                DrawOnRenderTarget(Session, draw, _clipRect, _path);
        }

        /// <summary>
        /// Draws a line.
        /// </summary>
        /// <param name="pen">The pen to use for drawing.</param>
        /// <param name="x1">The X coordinate of the starting point.</param>
        /// <param name="y1">The Y coordinate of the starting point.</param>
        /// <param name="x2">The X coordinate of the ending point.</param>
        /// <param name="y2">The Y coordinate of the ending point.</param>
        public void DrawLine(Pen pen, double x1, double y1, double x2, double y2)
        {
            DrawLine(pen, new Point(x1, y1), new Point(x2, y2));
        }

        /// <summary>
        /// Draws a line.
        /// </summary>
        /// <param name="pen">The pen to use for drawing.</param>
        /// <param name="p1">The starting point.</param>
        /// <param name="p2">The ending point.</param>
        public void DrawLine(Pen pen, Point p1, Point p2)
        {
            Action<CanvasDrawingSession> draw = (session) =>
            {
                if (pen.Brush != null)
                    session.DrawLine(
                         new Vector2((float)p1.X, (float)p1.Y),
                         new Vector2((float)p2.X, (float)p2.Y),
                        UniversalUtilities.ToCanvasBrush(_canvas, pen.Brush, default(Rectangle)), ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
                else
                    session.DrawLine(
                        new Vector2((float)p1.X, (float)p1.Y),
                        new Vector2((float)p2.X, (float)p2.Y),
                        pen.Color.ToNativeColor(), ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
            };

            if (Session == null)
            {
                using var renderTarget = CreateRenderTarget();
                using var session = renderTarget.CreateDrawingSession();

                session.Clear(Colors.Black);
                DrawOnRenderTarget(session, draw, _clipRect, _path);
            }
            else
                DrawOnRenderTarget(Session, draw, _clipRect, _path);
        }

        /// <summary>
        /// Draws a sequence of lines defined by the specified points.
        /// </summary>
        /// <param name="pen">The pen to use for drawing.</param>
        /// <param name="points">The lines to draw.</param>
        public void DrawLines(Pen pen, IList<Point> points)
        {
            if (points.Count < 2)
                return;

            // Segments are stroked one at a time, so the pen's line join never applies between
            // them. Fewer than two points draw nothing.
            for (int i = 1; i < points.Count; i++)
                DrawLine(pen, points[i - 1], points[i]);
        }

        /// <summary>
        /// Draws a path.
        /// </summary>
        /// <param name="pen">The pen to use for drawing.</param>
        /// <param name="path">The path object to draw.</param>
        public void DrawPath(Pen pen, IGraphicsPath path)
        {
            Action<CanvasDrawingSession> draw = (session) =>
            {
                if (pen.Brush != null)
                    session.DrawGeometry(path.ToCanvasGeometry(),
                        UniversalUtilities.ToCanvasBrush(_canvas, pen.Brush, default(Rectangle)), (float)ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
                else
                    session.DrawGeometry(path.ToCanvasGeometry(),
                        pen.Color.ToNativeColor(), ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
            };

            if (Session == null)
            {
                using var renderTarget = CreateRenderTarget();
                using var session = renderTarget.CreateDrawingSession();

                session.Clear(Colors.Black);
                DrawOnRenderTarget(session, draw, _clipRect, _path);
            }
            else
                DrawOnRenderTarget(Session, draw, _clipRect, _path);
        }

        /// <summary>
        /// Draws a point with the specified coordinates.
        /// </summary>
        /// <param name="brush">The brush to use for drawing.</param>
        /// <param name="x">The X coordinate of the point.</param>
        /// <param name="y">The Y coordinate of the point.</param>
        /// <param name="size">The size of the point as a square side length.</param>
        public void DrawPoint(SolidBrush brush, double x, double y, double size)
        {
            // This fills a size x size circle centred on (x, y). For size 4 at (10, 10), the
            // bounds are (8, 8, 4, 4).
            FillEllipse(brush, x - size / 2, y - size / 2, size, size);
        }

        /// <summary>
        /// Draws a rectangle.
        /// </summary>
        /// <param name="pen">The pen to use for drawing.</param>
        /// <param name="x">The rectangle's top-left corner X coordinate.</param>
        /// <param name="y">The rectangle's top-left corner Y coordinate.</param>
        /// <param name="width">The rectangle width.</param>
        /// <param name="height">The rectangle height.</param>
        public void DrawRectangle(Pen pen, double x, double y, double width, double height)
        {
            DrawRectangle(pen, new Rectangle(x, y, width, height));
        }

        /// <summary>
        /// Draws a rectangle.
        /// </summary>
        /// <param name="pen">The pen to use for drawing.</param>
        /// <param name="rect">The rectangle bounds.</param>
        public void DrawRectangle(Pen pen, Rectangle rect)
        {
            Action<CanvasDrawingSession> draw = (session) =>
            {
                if (pen.Brush != null)
                    session.DrawRectangle((float)rect.X, (float)rect.Y,
                        (float)rect.Width, (float)rect.Height,
                        UniversalUtilities.ToCanvasBrush(_canvas, pen.Brush, default(Rectangle)), ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
                else
                    session.DrawRectangle((float)rect.X, (float)rect.Y,
                        (float)rect.Width, (float)rect.Height,
                        pen.Color.ToNativeColor(), ToScaledWidth(pen.Width),
                        pen.ToCanvasStrokeStyle());
            };

            if (Session == null)
            {
                using var renderTarget = CreateRenderTarget();
                using var session = renderTarget.CreateDrawingSession();

                session.Clear(Colors.Black);
                DrawOnRenderTarget(session, draw, _clipRect, _path);
            }
            else
                DrawOnRenderTarget(Session, draw, _clipRect, _path);
        }

        /// <summary>
        /// Draws a polygon.
        /// </summary>
        /// <param name="pen">The pen to use for drawing.</param>
        /// <param name="points">The point that define the polygon.</param>
        public void DrawPolygon(Pen pen, IList<Point> points)
        {
            var path = GraphicsFactory.CreatePath();
            path.AddPolygon(points);
            DrawPath(pen, path);
        }

        /// <summary>
        /// Draws text with rendering quality optimized for display.
        /// </summary>
        /// <param name="text">The text to render.</param>
        /// <param name="font">The font to use for drawing.</param>
        /// <param name="brush">The brush to use for drawing.</param>
        /// <param name="x">The X coordinate.</param>
        /// <param name="y">The Y coordinate.</param>
        public void DrawString(string text, Xamarin.Forms.Font font, Brush brush, double x, double y)
        {
            DrawString(text, font, brush, new Point(x, y), StringFormat.Default);
        }

        /// <summary>
        /// Draws text with rendering quality optimized for display.
        /// </summary>
        /// <param name="text">The text to render.</param>
        /// <param name="font">The font to use for drawing.</param>
        /// <param name="brush">The brush to use for drawing.</param>
        /// <param name="location">The point of start drawing.</param>
        /// <param name="format">Formatting information for the text.</param>
        public void DrawString(string text, Xamarin.Forms.Font font,
            Brush brush, Point location, StringFormat format)
        {
            if (string.IsNullOrEmpty(text))
                return;

            // A point has no box to wrap or clip against, so both are turned off on a copy. The
            // caller's format object stays as it was.
            var formatCopy = new StringFormat(format);
            formatCopy.WrapText = false;
            formatCopy.ClipText = false;

            Action<CanvasDrawingSession> draw = (session) =>
            {
                session.DrawText(text, location.ToCanvasVector(),
                    UniversalUtilities.ToCanvasBrush(_canvas, brush, default(Rectangle)), font.ToCanvasFont(formatCopy));
            };

            if (Session == null)
            {
                using var renderTarget = CreateRenderTarget();
                using var session = renderTarget.CreateDrawingSession();

                session.Clear(Colors.Black);
                DrawOnRenderTarget(session, draw, _clipRect, _path);
            }
            else
                DrawOnRenderTarget(Session, draw, _clipRect, _path);
        }

        /// <summary>
        /// Draws text with rendering quality optimized for display.
        /// </summary>
        /// <param name="text">The text to render.</param>
        /// <param name="font">The font to use for drawing.</param>
        /// <param name="brush">The brush to use for drawing.</param>
        /// <param name="rect">The area for drawing text.</param>
        public void DrawString(string text, Font font, Brush brush, Rectangle rect)
        {
            DrawString(text, font, brush, rect, StringFormat.Default);
        }

        /// <summary>
        /// Draws text with rendering quality optimized for display.
        /// </summary>
        /// <param name="text">The text to render.</param>
        /// <param name="font">The font to use for drawing.</param>
        /// <param name="brush">The brush to use for drawing.</param>
        /// <param name="rect">The area for drawing text.</param>
        /// <param name="format">Formatting information for the text.</param>
        public void DrawString(string text, Font font, Brush brush, Rectangle rect,
            StringFormat format)
        {
            if (string.IsNullOrEmpty(text))
                return;

            Action<CanvasDrawingSession> draw = (session) =>
            {
                session.DrawText(text, rect.ToNativeRect(), UniversalUtilities.ToCanvasBrush(_canvas, brush, default(Rectangle)),
                    font.ToCanvasFont(format));
            };

            if (Session == null)
            {
                using var renderTarget = CreateRenderTarget();
                using var session = renderTarget.CreateDrawingSession();

                session.Clear(Colors.Black);
                DrawOnRenderTarget(session, draw, _clipRect, _path);
            }
            else
                DrawOnRenderTarget(Session, draw, _clipRect, _path);
        }

        /// <summary>
        /// Marks the end of hyperlink area.
        /// </summary>
        public void EndHyperLink()
        {
        }

        /// <summary>
        /// Fills an ellipse.
        /// </summary>
        /// <param name="brush">The brush to use for filling.</param>
        /// <param name="x">The X coordinate of the ellipse rectangle's top-left corner.</param>
        /// <param name="y">The Y coordinate of the ellipse rectangle's top-left corner.</param>
        /// <param name="width">The ellipse width.</param>
        /// <param name="height">The ellipse height.</param>
        public void FillEllipse(Brush brush, double x, double y, double width, double height)
        {
            FillEllipse(brush, new Rectangle(x, y, width, height));
        }

        /// <summary>
        /// Fills an ellipse.
        /// </summary>
        /// <param name="brush">The brush to use for filling.</param>
        /// <param name="rect">The ellipse rectangle's bounds.</param>
        public void FillEllipse(Brush brush, Rectangle rect)
        {
            Action<CanvasDrawingSession> draw = (session) =>
            {
                session.FillEllipse(rect.Center.ToCanvasVector(), (float)rect.Width / 2,
                    (float)rect.Height / 2,
                    UniversalUtilities.ToCanvasBrush(_canvas, brush, rect));
            };

            if (Session == null)
            {
                using var renderTarget = CreateRenderTarget();
                using var session = renderTarget.CreateDrawingSession();

                session.Clear(Colors.Black);
                DrawOnRenderTarget(session, draw, _clipRect, _path);
            }
            else
                DrawOnRenderTarget(Session, draw, _clipRect, _path);
        }

        /// <summary>
        /// Fills a path.
        /// </summary>
        /// <param name="brush">The brush to use for filling.</param>
        /// <param name="path">The path to fill.</param>
        public void FillPath(Brush brush, IGraphicsPath path)
        {
            Action<CanvasDrawingSession> draw = (session) =>
            {
                var geometry = path.ToCanvasGeometry();
                // The brush is given the geometry's bounds so that bounds-dependent fills span the
                // shape. Stroke brushes elsewhere receive default(Rectangle) instead.
                var rect = geometry.ComputeBounds().ToRect();
                session.FillGeometry(geometry, UniversalUtilities.ToCanvasBrush(_canvas, brush, rect));
            };

            if (Session == null)
            {
                using var renderTarget = CreateRenderTarget();
                using var session = renderTarget.CreateDrawingSession();

                session.Clear(Colors.Black);
                DrawOnRenderTarget(session, draw, _clipRect, _path);
            }
            else
                DrawOnRenderTarget(Session, draw, _clipRect, _path);
        }

        /// <summary>
        /// Fills a rectangle.
        /// </summary>
        /// <param name="brush">The brush to use for filling.</param>
        /// <param name="x">The rectangle's top-left corner X coordinate.</param>
        /// <param name="y">The rectangle's top-left corner Y coordinate.</param>
        /// <param name="width">The rectangle width.</param>
        /// <param name="height">The rectangle height.</param>
        public void FillRectangle(Brush brush, double x, double y, double width, double height)
        {
            FillRectangle(brush, new Rectangle(x, y, width, height));
        }

        /// <summary>
        /// Fills a rectangle.
        /// </summary>
        /// <param name="brush">The brush to use for filling.</param>
        /// <param name="rect">The rectangle bounds.</param>
        public void FillRectangle(Brush brush, Rectangle rect)
        {
            Action<CanvasDrawingSession> draw = (session) =>
            {
                session.FillRectangle(rect.ToNativeRect(), UniversalUtilities.ToCanvasBrush(_canvas, brush, rect));
            };

            if (Session == null)
            {
                using var renderTarget = CreateRenderTarget();
                using var session = renderTarget.CreateDrawingSession();

                session.Clear(Colors.Black);
                DrawOnRenderTarget(session, draw, _clipRect, _path);
            }
            else
                DrawOnRenderTarget(Session, draw, _clipRect, _path);
        }

        /// <summary>
        /// Fills a polygon.
        /// </summary>
        /// <param name="brush">The brush to use for filling.</param>
        /// <param name="points">An array of points that define the polygon.</param>
        public void FillPolygon(Brush brush, IList<Point> points)
        {
            var path = GraphicsFactory.CreatePath();
            path.AddPolygon(points);
            FillPath(brush, path);
        }

        /// <summary>
        /// Calculates the size of the specified image.
        /// </summary>
        /// <param name="image">The image to measure.</param>
        /// <returns>The image size.</returns>
        public Size GetImageSize(ImageSource image)
        {
            // This returns Size.Zero both for a null image and on the first call while the bitmap
            // loads.
            CanvasBitmap bitmap = GetCachedBitmap(image);
            if (bitmap == null)
                return Size.Zero;

            return UniversalUtilities.ToFormsSize(bitmap.Size);
        }

        /// <summary>
        /// Measures the specified text under the specified font.
        /// </summary>
        /// <param name="text">The text to be examined.</param>
        /// <param name="font">The font being used.</param>
        /// <returns>The size of the string.</returns>
        public Size MeasureString(string text, Xamarin.Forms.Font font)
        {
            return MeasureString(text, font, double.MaxValue, StringFormat.Default);
        }

        /// <summary>
        /// Measures the specified text under the specified font.
        /// </summary>
        /// <param name="text">The text to be examined.</param>
        /// <param name="font">The font being used.</param>
        /// <param name="maxWidth">The maximum width of the string in device units.</param>
        /// <param name="format">The string format object to examine.</param>
        /// <returns>The size of the string.</returns>
        public Size MeasureString(string text, Xamarin.Forms.Font font,
            double maxWidth, StringFormat format)
        {
            // Wrapping is turned off on a copy so the caller's format is not changed. The layout
            // is created with zero size, so its bounds give the natural extent of the text.
            StringFormat formatCopy = new StringFormat(format) { WrapText = false };
            using (var textLayout = new CanvasTextLayout(
                ResourceCreator, text, font.ToCanvasFont(formatCopy), 0, 0))
            {
                // Only the width is capped, at maxWidth. The overload without maxWidth passes
                // double.MaxValue, which means no cap.
                return new Size(Math.Min(maxWidth, textLayout.LayoutBounds.Width),
                                textLayout.LayoutBounds.Height);
            }
        }

        /// <summary>
        /// Resets the transformation matrix.
        /// </summary>
        public void ResetTransform()
        {
            // The clip fields are cleared as well. Layers already open in ActiveClipLayers stay
            // open.
            if (Session != null)
                Session.Transform = Matrix3x2.Identity;

            _graphicsTransform = new UniversalMatrix();
            _clipRect = null;
            _path = null;
            _combineMode = null;
        }

        /// <summary>
        /// Restores the graphics state.
        /// </summary>
        /// <param name="state">The state.</param>
        public void Restore(object state)
        {
            // Without a session, Save pushes nothing, so this early return keeps the stack
            // balanced as long as Session does not change between the paired calls.
            if (Session == null)
                return;

            // Restore pops the most recently saved state whatever object it is given, so Save and
            // Restore calls must nest strictly. Calling it with nothing saved makes Stack.Pop
            // throw InvalidOperationException.
            var universalGraphicsState = _states.Pop();
            Session.Transform = universalGraphicsState.SavedTransform;
            _clipRect = universalGraphicsState.SavedClipRect;
            _path = universalGraphicsState.SavedClipPath;
            _combineMode = universalGraphicsState.SavedClipMode;
            // This disposes clip layers opened since the matching Save, newest first, which ends
            // them in reverse order of creation. For example, with 1 layer saved and 3 now open,
            // it pops 2. The Count > 0 test stops it from popping past an empty stack.
            for (var i = ActiveClipLayers.Count - universalGraphicsState.SavedLayerCount; i > 0 && ActiveClipLayers.Count > 0; i--)
                ActiveClipLayers.Pop().Dispose();
        }

        /// <summary>
        /// Rotates the local transformation by the specified angle. 
        /// That rotation will proceed any existing transformations.
        /// </summary>
        /// <param name="angle">The angle in degrees.</param>
        public void RotateTransform(double angle)
        {
            if (Session != null)
            {
                var matrix = new UniversalMatrix(Session.Transform);
                matrix.RotateAt(angle);
                Session.Transform = matrix.NativeMatrix;
                // This keeps the stored matrix in step with the session, so it still holds the
                // last transform if the session is cleared. Scale and Translate do the same.
                _graphicsTransform = matrix.Clone();
            }
            else
                Transform.RotateAt(angle);
        }

        /// <summary>
        /// Saves the current transformation and clip state.
        /// </summary>
        public object Save()
        {
            // A state is recorded only while a session exists. Otherwise this returns null and
            // Restore returns early, so the two stay paired.
            if (Session != null)
            {
                var state = new GraphicsState();
                state.SavedTransform = Session.Transform;
                state.SavedClipRect = _clipRect;
                state.SavedClipPath = _path;
                state.SavedClipMode = _combineMode;
                // The layer count lets Restore close only the clip layers opened after this point
                // and leave older ones open.
                state.SavedLayerCount = ActiveClipLayers.Count;
                _states.Push(state);
                return state;
            }

            return null;
        }

        /// <summary>
        /// This is a snapshot taken by Save. Matrix3x2 is a struct, so the transform is copied by
        /// value. The clip path is kept by reference, so later changes to that same path object
        /// show up after Restore.
        /// </summary>
        private class GraphicsState
        {
            private Matrix3x2 _transform;
            private Rectangle? _clipRect;
            private IPath _path;
            private CombineMode? _mode;
            private int _activeClipLayers;

            public Matrix3x2 SavedTransform { get => _transform; set => _transform = value; }
            public Rectangle? SavedClipRect { get => _clipRect; set => _clipRect = value; }
            public IPath SavedClipPath { get => _path; set => _path = value; }
            public CombineMode? SavedClipMode { get => _mode; set => _mode = value; }
            public int SavedLayerCount { get => _activeClipLayers; set => _activeClipLayers = value; }
        }

        /// <summary>
        /// Scales the local transformation by the specified amounts in both the X and Y directions.
        /// </summary>
        /// <param name="sx">The amount to scale in the x-axis direction.</param>
        /// <param name="sy">The amount to scale in the y-axis direction.</param>
        public void ScaleTransform(double sx, double sy)
        {
            if (Session != null)
            {
                var matrix = new UniversalMatrix(Session.Transform);
                matrix.Scale(sx, sy);
                Session.Transform = matrix.NativeMatrix;
                _graphicsTransform = matrix.Clone();
            }
            else
                Transform.Scale(sx, sy);
        }

        /// <summary>
        /// Sets the clip to a path.
        /// </summary>
        /// <param name="path">The new clip path.</param>
        public void SetClip(IGraphicsPath path)
        {
            SetClip(path, CombineMode.Intersect);
        }

        /// <summary>
        /// Sets the clip to a rectangle.
        /// </summary>
        /// <param name="rect">The new clip rectangle.</param>
        public void SetClip(Rectangle rect)
        {
            SetClip(rect, CombineMode.Intersect);
        }

        /// <summary>
        /// Sets the clip to a path with mode.
        /// </summary>
        /// <param name="path">The new clip path.</param>
        /// <param name="mode"></param>
        public void SetClip(IGraphicsPath path, CombineMode mode)
        {
            // The path and mode are recorded even when there is no session, so Save can capture
            // them later.
            _path = path;
            _combineMode = mode;
            if (Session != null)
            {
                // Each call opens another layer inside any that are still open, so successive
                // clips nest rather than replace one another until Restore disposes them.
                ActiveClipLayers.Push(Session.CreateLayer(1, _path.ToCanvasGeometry()));
            }
        }

        /// <summary>
        /// Stack of active clip layers
        /// </summary>
        public Stack<CanvasActiveLayer> ActiveClipLayers => _activeClipLayers;

        /// <summary>
        /// Sets the clip to a rectangle with mode.
        /// </summary>
        /// <param name="rect">The new clip rectangle.</param>
        /// <param name="mode"></param>
        public void SetClip(Rectangle rect, CombineMode mode)
        {
            SetClip(GraphicsFactory.CreatePath(rect), mode);
        }

        /// <summary>
        /// Updates the local transformation by prepending a translation by the specified amounts
        /// in the X and Y directions to its existing transformation.
        /// </summary>
        /// <param name="dx">The amount to translate in the x-axis direction.</param>
        /// <param name="dy">The amount to translate in the y-axis direction.</param>
        public void TranslateTransform(double dx, double dy)
        {
            if (Session != null)
            {
                var matrix = new UniversalMatrix(Session.Transform);
                matrix.Translate(dx, dy);
                Session.Transform = matrix.NativeMatrix;
                _graphicsTransform = matrix.Clone();
            }
            else
                Transform.Translate(dx, dy);
        }

        /// <summary>
        /// Calculates the height of the specified font.
        /// </summary>
        /// <param name="font">The font.</param>
        /// <returns>The height of the font.</returns>
        public double GetFontHeight(Font font)
        {
            return font.FontSize;
        }

        /// <summary>
        /// Draws a point with the specified coordinates.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="x">The x-coordinate.</param>
        /// <param name="y">The y-coordinate.</param>
        public void DrawPoint(Pen pen, double x, double y)
        {
            // This draws a 1 x 1 ellipse centred on (x, y), stroked with the pen's width.
            DrawEllipse(pen, new Rectangle(x - 0.5, y - 0.5, 1, 1));
        }

        /// <summary>
        /// Scales the pen width.
        /// </summary>
        /// <param name="width">The pen width.</param>
        /// <returns></returns>
        public float ToScaledWidth(double width)
        {
            // Zero widths are not supported, so widths that DoubleUtils.IsZero accepts become 0.3.
            // For example, 0 draws as 0.3 while 1.5 is kept.
            if (DoubleUtils.IsZero(width) && !SupportsPenWidth0)
                width = 0.3f;
            return (float)width;
        }

        internal float GetPixelScale()
        {
            // This is the reciprocal of the device distance between the images of (0, 0) and (0,
            // 1). If they map 2 units apart, the result is 0.5. If they map to the same point, the
            // result is infinity.
            return (float)(1 / Utilities.Distance(
                Utilities.DocToDevice(this, new Point(0, 1)),
                Utilities.DocToDevice(this, new Point(0, 0))));
        }

        /// <summary>
        /// Gets or sets a value indicating whether antialiasing is enabled.
        /// </summary>
        public bool EnableAntialiasing { get; set; }

        private CanvasRenderTarget CreateRenderTarget()
        {
            // A virtual control takes precedence and sizes the target to its actual on-screen
            // size. A CanvasControl uses its own Size.
            var virtualControl = VirtualControl;
            if (virtualControl != null)
                return new CanvasRenderTarget(virtualControl, new Windows.Foundation.Size(virtualControl.ActualWidth, virtualControl.ActualHeight));

            if (_canvas is CanvasControl)
            {
                var control = _canvas as CanvasControl;
                return new CanvasRenderTarget(control, control.Size);
            }

            // When the canvas is neither a virtual control nor a CanvasControl, the target takes
            // its size from Width and Height and its resolution from DpiX alone. The defaults are
            // 100 x 100 at 96 dpi.
            return new CanvasRenderTarget(_canvas, Width, Height, (float)this.DpiX);
        }

        ICanvasResourceCreator ResourceCreator
        {
            get
            {
                var virtualControl = VirtualControl;
                // A virtual control is used only once it is ReadyToDraw. Before that, the shared
                // device lets text be measured without a visible control.
                if (virtualControl != null && virtualControl.ReadyToDraw)
                    return virtualControl;

                return CanvasDevice.GetSharedDevice();
            }
        }

        private float Width { get => _width; set => _width = value; }
        private float Height { get => _height; set => _height = value; }
        private CanvasVirtualControl VirtualControl => _canvas as CanvasVirtualControl;
    }
}
