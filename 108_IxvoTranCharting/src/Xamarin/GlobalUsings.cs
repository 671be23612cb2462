#if XAMARIN
// The Xamarin.Forms flavour of the chart engine. The engine's files name the GDI+ flavour's
// geometry, color and text types; in this flavour those names stand for the Xamarin.Forms types
// and for the Xamarin.Forms flavour of IxvoTran.Drawing (IxvoTran.Common), which the
// Xamarin.Forms controls (Controls/) hand in.
global using PointD = Xamarin.Forms.Point;
global using RectD = Xamarin.Forms.Rectangle;
global using PointF = Xamarin.Forms.Point;
global using SizeF = Xamarin.Forms.Size;
global using RectangleF = Xamarin.Forms.Rectangle;
global using Color = Xamarin.Forms.Color;
global using Font = Xamarin.Forms.Font;
global using FontStyle = IxvoTran.Drawing.FontStyle;
global using StringFormat = IxvoTran.Drawing.StringFormat;
global using StringAlignment = IxvoTran.Drawing.StringAlignment;
global using DashStyle = IxvoTran.Drawing.DashStyle;
global using CursorHint = IxvoTran.Drawing.CursorHint;
global using Brush = IxvoTran.Drawing.Brush;
global using SolidBrush = IxvoTran.Drawing.SolidBrush;
global using PathGradientBrush = IxvoTran.Drawing.PathGradientBrush;
global using Pen = IxvoTran.Drawing.Pen;
global using Brushes = IxvoTran.Drawing.Brushes;
global using Image = Xamarin.Forms.ImageSource;
global using GraphicsPath = IxvoTran.Drawing.IGraphicsPath;
global using Matrix = IxvoTran.Drawing.IMatrix;
global using MatrixOrder = IxvoTran.Drawing.MatrixOrder;
global using GraphicsState = System.Object;
global using ImageAlign = IxvoTran.Drawing.ImageAlignment;
global using Visibility = IxvoTran.Charting.Components.Visibility;

// The GDI+ namespaces that the files import beside these names hold nothing the engine uses in
// this flavour.
namespace System.Drawing.Drawing2D { }
namespace System.Drawing.Design { }
namespace System.Drawing.Text { }
namespace System.Drawing.Imaging { }
namespace System.Windows.Forms { }
namespace IxvoTran.Common { }
namespace IxvoTran.Charting.Data { }
#endif
