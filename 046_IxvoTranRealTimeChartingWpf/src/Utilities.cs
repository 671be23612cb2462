/*
 * Static helpers for color tests and conversions, axis step and label-format selection, point
 * distance, and text measurement. The color helpers take either WPF brushes with byte components
 * or SharpDX Color4/Vector4 values with components from 0 to 1. Each method uses its own
 * threshold. The axis helpers turn a value range into a grid step and a fixed-point format string.
 * Text is measured with a throwaway TextBlock, and no method keeps any state between calls.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  using System;
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Media;
  using System.Windows.Threading;
  using SharpDX;
  using Point = System.Windows.Point;

  internal static class Utilities
  {
    /// <summary>
    /// Counts how many of R, G and B fall below 180, and two or more means dark, so (100, 100, 250)
    /// is dark; any brush that is not a SolidColorBrush returns false.
    /// </summary>
    public static bool IsColorDarkForText(Brush brush)
    {
      SolidColorBrush scb = brush as SolidColorBrush;
      bool isDark = false;
      if (scb != null)
      {
        int nColorCompPairs = 0;
        int nColorCompThreshold = 180; //count components below 70.58% (180/255.)

        if (scb.Color.R < nColorCompThreshold)
          nColorCompPairs++;
        if (scb.Color.G < nColorCompThreshold)
          nColorCompPairs++;
        if (scb.Color.B < nColorCompThreshold)
          nColorCompPairs++;

        isDark = (nColorCompPairs >= 2);
      }

      return isDark;
    }

    /**
    * \brief convert a brush color to color component values (0.0 -> 1.0)
    */
    public static Color4 ConvertSolidBrushToColor4(SolidColorBrush colorBrush)
    {
      Color4 convertedColor = new Color4((float)(colorBrush.Color.R / (float)255.0), (float)(colorBrush.Color.G / (float)255.0), (float)(colorBrush.Color.B / (float)255.0), (float)(colorBrush.Color.A / (float)255.0));
      return convertedColor;
    }

    /// <summary>
    /// Aims for one grid line per 50 pixels, clamped to between 1 and 10 lines; for example, 0 to
    /// 100 over 230 pixels gives 4 lines and a step of 25, while an empty range returns 1.
    /// </summary>
    public static double DetermineAxisInterval(float fMin, float fMax, uint uPixelRange)
    {
      float diff = fMax - fMin;

      if (diff < 0.0)
        diff = -diff;
      if (diff == 0.0)
        return 1.0;

      uint uNumLines = uPixelRange / 50;
      if (uNumLines > 10)
        uNumLines = 10;
      else if (uNumLines < 1)
        uNumLines = 1;

      return diff / uNumLines;
    }

    /// <summary>
    /// Returns F0 when the step and both ends are whole; otherwise the step is scaled by 10 until
    /// it is whole. For example, 0 to 1 in 4 divisions gives 0.25, which becomes whole after two
    /// scalings, so the result is F2.
    /// </summary>
    public static string DetermineAxisLabelFormat(double dMin, double dMax, uint uNumDivisions)
    {
      if (uNumDivisions == 0)
        return "F0";

      double d = (dMax - dMin) / uNumDivisions;
      if (d >= 1.0 &&
        Math.Abs(d - Math.Truncate(d)) < 0.00001 &&
        Math.Abs(dMin - Math.Truncate(dMin)) < 0.00001 &&
        Math.Abs(dMax - Math.Truncate(dMax)) < 0.00001)
      {
        return "F0";
      }

      uint uDecPlaces = 0;
      const uint maxDecPlaces = 5;
      // Runs at most five times, and ending on a count of 4 or 5 gives F4 in both cases.
      for (; uDecPlaces < maxDecPlaces; uDecPlaces++)
      {
        if (Math.Abs(d - Math.Truncate(d)) < 0.00001)
          break;

        d *= 10.0;
      }

      switch (uDecPlaces)
      {
        case 0: return "F0";
        case 1: return "F1";
        case 2: return "F2";
        case 3: return "F3";
        default: return "F4";
      }
    }

    public static double Distance(Point p1, Point p2)
    {
      double xDist = p1.X - p2.X;
      double yDist = p1.Y - p2.Y;
      return Math.Sqrt((xDist * xDist) + (yDist * yDist));
    }

    public static Vector4 InvertColor(Vector4 color)
    {
      return new Vector4(1 - color.X, 1 - color.Y, 1 - color.Z, color.W);
    }

    public static Color4 InvertColor(Color4 color)
    {
      return new Color4(1 - color.Red, 1 - color.Green, 1 - color.Blue, color.Alpha);
    }

    /// <summary>
    /// Near-black means every RGB channel is below 0.02; alpha is ignored, as it is in the Vector4
    /// overload.
    /// </summary>
    public static bool IsBlackColor(Color4 color)
    {
      const float tolerance = 0.02f;
      return (color.Red < tolerance) && (color.Green < tolerance) && (color.Blue < tolerance);
    }

    public static bool IsBlackColor(Vector4 vector)
    {
      const float tolerance = 0.02f;
      return (vector.X < tolerance) && (vector.Y < tolerance) && (vector.Z < tolerance);
    }

    /// <summary>
    /// Dark means the RGB sum is at most 1.5, half of the 3.0 maximum, which is a different rule
    /// from the brush test above.
    /// </summary>
    public static bool IsDarkColor(Vector4 vector)
    {
      if (vector.X + vector.Y + vector.Z <= 1.5f)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Near-white means every RGB channel is above 0.98, and alpha is ignored.
    /// </summary>
    public static bool IsLightColor(Vector4 vector)
    {
      const float tolerance = 0.98f;
      return (vector.X > tolerance) && (vector.Y > tolerance) && (vector.Z > tolerance);
    }

    public static bool IsLightColor(Color4 color)
    {
      const float tolerance = 0.98f;
      return (color.Red > tolerance) && (color.Green > tolerance) && (color.Blue > tolerance);
    }

    public static Size MeasureText(string text, FontFamily fontFamily, double fontSize)
    {
      TextBlock tb = new TextBlock
      {
        Text = text,
        FontFamily = fontFamily,
        FontSize = fontSize
      };
      // The TextBlock is never added to a visual tree; it is only measured against a fixed 1000 by
      // 1000 limit.
      tb.Measure(new Size(1000, 1000));

      return tb.DesiredSize;
    }

    public static Size MeasureRotatedText(string text, FontFamily fontFamily, double fontSize, double angle)
    {
      TextBlock tb = new TextBlock
      {
        Text = text,
        FontFamily = fontFamily,
        FontSize = fontSize,
        LayoutTransform = new RotateTransform(angle)
      };
      // The rotation is a LayoutTransform, so the result is the rotated bounding box; at 90
      // degrees the width and height swap.
      tb.Measure(new Size(1000, 1000));

      return tb.DesiredSize;
    }

    /// <summary>
    /// Returns the longest string in the given list.
    /// </summary>
    /// <param name="labels">List of strings to look in.</param>
    /// <returns>Longest string in the list.</returns>
    public static string GetLongestLabel(List<string> labels)
    {
      int charNo = 0; //number of chars in the longest label
      string longest = "";
      foreach (string label in labels)
      {
        // Strict greater-than keeps the first of several equally long labels, and an empty list
        // returns the initial "".
        if (label.Length > charNo)
        {
          longest = label;
          charNo = label.Length;
        }
      }
      return longest;
    }
  }
}
