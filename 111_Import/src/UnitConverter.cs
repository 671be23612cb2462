/*
 * Converts values between diagram measure units and reads the screen's horizontal dpi.
 * ParseToPixels reads an inch value from text and passes it to ConvertValue, which queries
 * ScreenDpi and then calls ConvertWithDpi, where MeasureUnit.Convert on the source unit produces
 * the result. ParseUnit maps unit codes to MeasureUnit values, and ScreenDpi reaches user32 and
 * gdi32 through NativeMethods on Windows.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Xml.Serialization;
using IxvoTran.Diagramming;

internal static class UnitConverter
{
    static public MeasureUnit PixelUnit = MeasureUnit.Pixel;
    static public MeasureUnit InchUnit = MeasureUnit.Inch;

    static internal long ScreenDpi()
    {
        // user32/gdi32 stand on Windows alone; elsewhere the screen is taken at 96 dpi, as when the call is refused.
        if (!OperatingSystem.IsWindows())
            return (long)96;
        try
        {
            // The active window's device context is read for its logical pixels per inch along the
            // width, then released with the same window handle.
            IntPtr hwnd = NativeMethods.GetActiveWindow();
            IntPtr i = NativeMethods.GetDC(hwnd);
            long result = NativeMethods.GetDeviceCaps(i, NativeMethods.LOGPIXELSX);
            NativeMethods.ReleaseDC(hwnd, i);
            return result;
        }
        catch (System.Security.SecurityException)
        {
            // Only a SecurityException becomes the 96 dpi default; any other failure of these
            // calls propagates.
            return (long)96;
        }            
    }
    
    public static double ParseToPixels(string value)
    {
		return ConvertValue(
			Convert.ToDouble(value.Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)), 
			InchUnit, 
			PixelUnit,
            PixelUnit
		);
    }

    static public double ConvertValue(double value, MeasureUnit from, MeasureUnit to, MeasureUnit context)
    {
        // The screen dpi is queried again on every call.
        return ConvertWithDpi(value, from, to, context, ScreenDpi());
    }

    static public double ConvertWithDpi(double value, MeasureUnit from, MeasureUnit to, MeasureUnit context, float dpi)
    {
        // The source unit's own Convert produces the result, called with a null context.
        return from.Convert(value, to, null);
    }

    static public MeasureUnit ParseUnit(string s)
    {
		MeasureUnit unit = MeasureUnit.Pixel;
        // The code is upper-cased first, so matching ignores case; s must not be null, "DL", "IN"
        // and "IN_F" all give Inch, and any unrecognized code gives Pixel.
        switch (s.ToUpper())
        {
            case "DL":
                unit = InchUnit;
                break;
            case "IN":
                unit = MeasureUnit.Inch;
                break;
            case "IN_F":
                unit = MeasureUnit.Inch;
                break;
            case "MM":
                unit = MeasureUnit.Millimeter;
                break;
            case "PT":
                unit = MeasureUnit.Point;
                break;
            case "P":
                unit = MeasureUnit.Pixel;
                break;
            default:
                unit = MeasureUnit.Pixel;
                break;
        }
		return unit;
    }


    internal class NativeMethods
    {
        /// <summary>
        /// The GetDeviceCaps index for logical pixels per inch along the screen width.
        /// </summary>
        internal const int LOGPIXELSX = 88;

        [System.Runtime.InteropServices.DllImport("gdi32.dll", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
        [System.Runtime.InteropServices.DllImport("user32.dll", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal static extern IntPtr GetActiveWindow();
        [System.Runtime.InteropServices.DllImport("user32.dll", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal static extern IntPtr GetDC(IntPtr hwnd);
        [System.Runtime.InteropServices.DllImport("user32.dll", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal static extern int ReleaseDC(IntPtr hwnd, IntPtr dc);
    }
}
