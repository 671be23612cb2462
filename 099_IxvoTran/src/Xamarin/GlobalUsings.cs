#if XAMARIN
// The Xamarin.Forms flavour of the diagram core. It keeps the MAUI.Graphics flavour's float geometry,
// text, brush, path and matrix names (../Maui/GlobalUsings.cs, MAUI is defined too); its colors and
// images are Xamarin.Forms', as IxvoTran.Common's Xamarin.Forms IxvoTran.Drawing takes them, and it
// draws through that flavour's IGraphics (GdiNames.cs beside this file).
global using Color = Xamarin.Forms.Color;
global using Image = Xamarin.Forms.ImageSource;
global using GraphicsPath = IxvoTran.Drawing.MauiGraphicsPath;
global using Matrix = IxvoTran.Drawing.MauiMatrix;
global using LineCap = Xamarin.Forms.Shapes.PenLineCap;

// The model's files import these GDI+ namespaces for the names aliased above; netstandard2.0 has none.
namespace System.Drawing.Drawing2D { }
namespace System.Drawing.Imaging { }
namespace System.Drawing.Text { }
// 099's Xamarin.Forms view files import IxvoTran.Common, which holds nothing they use in this flavour.
namespace IxvoTran.Common { }
#endif
