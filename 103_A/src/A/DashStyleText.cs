/*
 * Converts a WPF DashStyle to text and back. Format gives a fixed text from CPK.P for each of the
 * five built-in DashStyles instances, and otherwise writes the offset, a CPK.P separator and the
 * dash list in invariant culture. Parse checks the same five texts first, then splits on a
 * semicolon to rebuild a custom style.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Resources;
using System.Windows.Threading;

namespace A
{
  /// <summary>
  /// Holds no state; both conversions are static.
  /// </summary>
  internal class DashStyleText
  {
    public DashStyleText()
    {
    }

    /// <summary>
    /// The == tests compare object references, so only the shared DashStyles instances get a fixed
    /// name. A separately built style with the same offset and dashes takes the numeric form. A
    /// null argument reaches dashStyle.Offset and throws NullReferenceException.
    /// </summary>
    public static string Format(DashStyle dashStyle)
    {
      bool flag = dashStyle == DashStyles.Solid;
      string result;
      if (flag)
      {
        result = CPK.P(11844);
      }
      else
      {
        bool flag2 = dashStyle == DashStyles.Dash;
        if (flag2)
        {
          result = CPK.P(11855);
        }
        else
        {
          bool flag3 = dashStyle == DashStyles.Dot;
          if (flag3)
          {
            result = CPK.P(11864);
          }
          else
          {
            bool flag4 = dashStyle == DashStyles.DashDot;
            if (flag4)
            {
              result = CPK.P(11871);
            }
            else
            {
              bool flag5 = dashStyle == DashStyles.DashDotDot;
              if (flag5)
              {
                result = CPK.P(11886);
              }
              else
              {
                // Invariant culture keeps the text the same in every locale: an offset of 0.5 is
                // written as 0.5 even where the user's decimal separator is a comma.
                result = dashStyle.Offset.ToString(CultureInfo.InvariantCulture) + CPK.P(1536) + new DoubleCollectionConverter().ConvertToInvariantString(dashStyle.Dashes);
              }
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Inverse of Format: the five fixed names are checked first, then the offset and dash form.
    /// </summary>
    public static DashStyle Parse(string text)
    {
      bool flag = text == CPK.P(11844);
      DashStyle result;
      if (flag)
      {
        result = DashStyles.Solid;
      }
      else
      {
        bool flag2 = text == CPK.P(11855);
        if (flag2)
        {
          result = DashStyles.Dash;
        }
        else
        {
          bool flag3 = text == CPK.P(11864);
          if (flag3)
          {
            result = DashStyles.Dot;
          }
          else
          {
            bool flag4 = text == CPK.P(11871);
            if (flag4)
            {
              result = DashStyles.DashDot;
            }
            else
            {
              bool flag5 = text == CPK.P(11886);
              if (flag5)
              {
                result = DashStyles.DashDotDot;
              }
              else
              {
                // Only the first two parts are read: part 0 is the offset and part 1 is the dash
                // list, and any further parts are ignored. Text that does not parse makes
                // double.Parse or the converter throw rather than fall back.
                string[] array = text.Split(new char[]
                {
                  ';'
                });
                bool flag6 = array.Length > 1;
                if (flag6)
                {
                  result = new DashStyle((DoubleCollection)new DoubleCollectionConverter().ConvertFromInvariantString(array[1]), double.Parse(array[0], CultureInfo.InvariantCulture));
                }
                else
                {
                  // Text that matches no fixed name and contains no semicolon gives Solid instead
                  // of an error.
                  result = DashStyles.Solid;
                }
              }
            }
          }
        }
      }
      return result;
    }
  }
}
