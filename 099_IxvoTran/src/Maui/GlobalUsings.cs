#if MAUI
// The MAUI.Graphics flavour of the diagram core. The item model's files name the GDI+ flavour's
// geometry, color, text and drawing types; in this flavour those names stand for the float
// MAUI.Graphics types (which convert to and from the double ones that 047 takes) and for the
// MAUI flavour of IxvoTran.Drawing (IxvoTran.Common). The GDI+ brushes and pens that the
// GDI+ flavour makes from IxvoTran.Drawing's are IxvoTran.Drawing's themselves here.
global using PointF = Microsoft.Maui.Graphics.PointF;
global using SizeF = Microsoft.Maui.Graphics.SizeF;
global using RectangleF = Microsoft.Maui.Graphics.RectF;
global using Font = IxvoTran.Drawing.Font;
global using FontStyle = IxvoTran.Drawing.FontStyle;
global using GraphicsUnit = IxvoTran.Drawing.GraphicsUnit;
global using StringFormat = IxvoTran.Drawing.StringFormat;
global using StringAlignment = IxvoTran.Drawing.StringAlignment;
global using DashStyle = IxvoTran.Drawing.DashStyle;
global using FillMode = IxvoTran.Drawing.FillMode;
global using Brush = IxvoTran.Drawing.Brush;
global using SolidBrush = IxvoTran.Drawing.SolidBrush;
global using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
global using PathGradientBrush = IxvoTran.Drawing.PathGradientBrush;
global using HatchBrush = IxvoTran.Drawing.HatchBrush;
global using TextureBrush = IxvoTran.Drawing.TextureBrush;
global using Pen = IxvoTran.Drawing.Pen;
global using MatrixOrder = IxvoTran.Drawing.MatrixOrder;
global using FontFamily = IxvoTran.Drawing.FontFamily;
global using Blend = IxvoTran.Drawing.Blend;
global using ColorBlend = IxvoTran.Drawing.ColorBlend;
global using CharacterRange = IxvoTran.Drawing.CharacterRange;
global using SmoothingMode = IxvoTran.Drawing.SmoothingMode;
global using StringFormatFlags = IxvoTran.Drawing.StringFormatFlags;
global using StringTrimming = IxvoTran.Drawing.StringTrimming;
global using WrapMode = IxvoTran.Drawing.WrapMode;
global using PenAlignment = IxvoTran.Drawing.PenAlignment;
global using LineJoin = IxvoTran.Drawing.LineJoin;
global using CombineMode = IxvoTran.Drawing.CombineMode;
global using Brushes = IxvoTran.Drawing.Brushes;
global using HatchStyle = IxvoTran.Drawing.HatchStyle;
global using GraphicsState = System.Object;
global using ImageFormat = Microsoft.Maui.Graphics.ImageFormat;
// The color, image, path and matrix types of the MAUI.Graphics flavour; the Xamarin.Forms flavour
// (MAUI and XAMARIN defined) names its own in ../Xamarin/GlobalUsings.cs.
#if !XAMARIN
global using Color = Microsoft.Maui.Graphics.Color;
global using Image = Microsoft.Maui.Graphics.IImage;
global using GraphicsPath = IxvoTran.Drawing.MauiGraphicsPath;
global using Matrix = IxvoTran.Drawing.MauiMatrix;
global using LineCap = Microsoft.Maui.Graphics.LineCap;
#endif
#endif
