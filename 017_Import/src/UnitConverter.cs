/*
 * Parses length strings and unit names from imported diagrams and converts lengths between
 * MeasureUnit values, with MeasureUnit.Convert doing the arithmetic. ParseLength passes through
 * ConvertLength and ConvertLengthAtDpi, and ConvertLength reads the screen dpi through Win32 calls
 * on each call. The two static unit fields are shared, mutable state, so setting them changes
 * every later ParseLength result.
 */
using System;
using System.Runtime.InteropServices;

using System.Security;
using IxvoTran.Diagramming;

internal static class UnitConverter
{
	internal class NativeMethods
	{
		[DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		internal static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

		[DllImport("user32.dll", EntryPoint = "GetActiveWindow", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		internal static extern IntPtr GetActiveWindow();

		[DllImport("user32.dll", EntryPoint = "GetDC", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		internal static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "ReleaseDC", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
	}

	public static MeasureUnit DefaultUnit = MeasureUnit.Pixel;
	public static MeasureUnit InputUnit = MeasureUnit.Inch;

	internal static long GetScreenDpi()
	{
		try
		{
			IntPtr hWnd = NativeMethods.GetActiveWindow();
			IntPtr windowDC = NativeMethods.GetDC(hWnd);

			// The device context is released right after the read so that no handle is held past
			// this call.
			long dpi = NativeMethods.GetDeviceCaps(windowDC, 88);
			NativeMethods.ReleaseDC(hWnd, windowDC);

			return dpi;
		}
		catch(SecurityException)
		{
		}
		// Reached only when the native calls throw SecurityException.
		return 96;
	}

	public static double ParseLength(string measure)
	{
		// Rewrites '.' to the current culture's decimal separator so a string such as "1.5" still
		// parses under a comma culture. With the default fields, the value is read as inches and
		// converted to pixels.
		return ConvertLength(
			Convert.ToDouble(
				measure.Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)), 
			InputUnit, 
			DefaultUnit, 
			DefaultUnit);
	}

	public static double ConvertLength(
		double measurement, 
		MeasureUnit from, 
		MeasureUnit to, 
		MeasureUnit defaultUnit)
	{
		return ConvertLengthAtDpi(measurement, from, to, defaultUnit, GetScreenDpi());
	}

	public static double ConvertLengthAtDpi(
		double measurement,
		MeasureUnit from, 
		MeasureUnit to, 
		MeasureUnit defaultUnit, 
		float dpi)
	{
		return from.Convert(measurement, to, null);
	}

	public static MeasureUnit ParseUnit(string unit)
	{
		MeasureUnit retVal = MeasureUnit.Pixel;
		// Matching is case-insensitive through ToUpper, and "NONE" maps to Point.
		switch (unit.ToUpper())
		{
			case "PT":
				retVal = MeasureUnit.Point;
				break;
			case "INCHES":
				retVal = MeasureUnit.Inch;
				break;
			case "IN":
				retVal = MeasureUnit.Inch;
				break;
			case "MM":
				retVal = MeasureUnit.Millimeter;
				break;
			case "NONE":
				retVal = MeasureUnit.Point;
				break;
			case "PX":
				retVal = MeasureUnit.Pixel;
				break;
			default:
				// Any unrecognised unit name falls back to Pixel.
				retVal = MeasureUnit.Pixel;
				break;
		}
		return retVal;
	}
}
