#if MAUI
// The MAUI.Graphics flavour of the chart engine. The engine's files name the GDI+ flavour's
// geometry, color and text types; in this flavour those names stand for the MAUI.Graphics types
// and for the MAUI flavour of IxvoTran.Drawing (IxvoTran.Common), which the Blazor charts hand in.
global using PointD = Microsoft.Maui.Graphics.Point;
global using RectD = Microsoft.Maui.Graphics.Rect;
global using PointF = Microsoft.Maui.Graphics.Point;
global using SizeF = Microsoft.Maui.Graphics.Size;
global using RectangleF = Microsoft.Maui.Graphics.Rect;
global using Color = Microsoft.Maui.Graphics.Color;
global using Font = IxvoTran.Drawing.Font;
global using FontStyle = IxvoTran.Drawing.FontStyle;
global using StringFormat = IxvoTran.Drawing.StringFormat;
global using StringAlignment = IxvoTran.Drawing.StringAlignment;
global using DashStyle = IxvoTran.Drawing.DashStyle;
global using CursorHint = IxvoTran.Drawing.CursorHint;
global using Visibility = IxvoTran.Drawing.Visibility;
global using Brush = IxvoTran.Drawing.Brush;
global using SolidBrush = IxvoTran.Drawing.SolidBrush;
global using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
global using PathGradientBrush = IxvoTran.Drawing.PathGradientBrush;
global using Pen = IxvoTran.Drawing.Pen;
global using Brushes = IxvoTran.Drawing.Brushes;
global using Image = Microsoft.Maui.Graphics.IImage;
global using GraphicsPath = IxvoTran.Drawing.MauiGraphicsPath;
global using Matrix = IxvoTran.Drawing.MauiMatrix;
global using MatrixOrder = IxvoTran.Drawing.MatrixOrder;
global using GraphicsState = System.Object;
#endif
