/*
 * Stateless helpers behind the style and conditional-format forms. They compare and copy IStyle
 * values, either by reflection or side by side. They also turn a rule's type, operator and
 * operands into the short text a collapsed rule panel shows. Size text typed into a form is parsed
 * back into a Measure. Nothing is kept between calls, so they can be called in any order.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal static class StandardFormUtilities
    {
        /// <summary>
        /// Copies the writable style properties that differ from one object to another.
        /// </summary>
        public static void CopyObjectProperties(IStyle source, IStyle target)
        {
            // Only properties declared on the IStyle interface are read, through the interface on
            // both objects, and read-only ones are skipped.
            PropertyInfo[] properties = typeof(IStyle).GetProperties();
            foreach (PropertyInfo property in properties)
            {
                if (property.CanWrite == false)
                    continue;
                object targetValue = property.GetValue(target, null);
                object value = property.GetValue(source, null);
                // A setter runs only for a real change: both null, or the target already equal to
                // the source, is skipped. A null source over a non-null target still clears the
                // target.
                if (targetValue == null && value == null)
                    continue;        
                if (targetValue != null)
                {
                    if (targetValue.Equals(value))
                        continue;
                }
                property.SetValue(target, value, null);
            }
        }

        /// <summary>
        /// Returns the first property of type whose value matches value. Colors match by their text
        /// form and DashStyles when they share the same Dashes collection. A value of any other
        /// type never matches, giving null.
        /// </summary>
        public static PropertyInfo GetProperty(Type type, object value)
        {
            PropertyInfo[] properties = type.GetProperties();
            
            foreach(PropertyInfo info in properties)
            {
                object propertyValue = info.GetValue(info, null);

                if (value.GetType() == typeof(System.Windows.Media.Color))
                {
                    if (value.ToString() == propertyValue.ToString())
                    {
                        return info;
                    }
                }
                else if(value.GetType() == typeof(System.Windows.Media.DashStyle))
                {
                    if(((System.Windows.Media.DashStyle)value).Dashes == ((System.Windows.Media.DashStyle)propertyValue).Dashes)
                    {
                        return info;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Checks whether a border of the style differs from the default grid line.
        /// </summary>
        public static bool IsBorderModified(BorderSide side, IStyle style)
        {
            // The four edges are compared against a default size of 1, the two diagonals against
            // 0; a side not listed here always counts as modified.
            if (side == BorderSide.Left)
                return IsBorderModified(style.BorderLeftBrush, style.BorderLeftSize, style.BorderLeftStyle, 1);
            if (side == BorderSide.Top)
                return IsBorderModified(style.BorderTopBrush, style.BorderTopSize, style.BorderTopStyle, 1);
            if (side == BorderSide.Right)
                return IsBorderModified(style.BorderRightBrush, style.BorderRightSize, style.BorderRightStyle, 1);
            if (side == BorderSide.Bottom)
                return IsBorderModified(style.BorderBottomBrush, style.BorderBottomSize, style.BorderBottomStyle, 1);
            if (side == BorderSide.PrimaryDiagonal)
                return IsBorderModified(style.PrimaryDiagonalBrush, style.PrimaryDiagonalSize, style.PrimaryDiagonalStyle, 0);
            if (side == BorderSide.SecondaryDiagonal)
                return IsBorderModified(style.SecondaryDiagonalBrush, style.SecondaryDiagonalSize, style.SecondaryDiagonalStyle, 0);
            return true;
        }

        private static bool IsBorderModified(Brush brush, Measure size, DashStyle dashStyle, double defaultSize)
        {
            // A border is unmodified only when its brush is null or has the fixed colour given
            // here, its size equals a Measure of the default size, and its dash style is solid.
            // For example, a null brush, Measure(1) and DashStyles.Solid on the left edge give
            // false.
            if (brush == null || ((SolidColorBrush)brush).Color == Color.FromArgb(255, 208, 215, 229))
            {
                if (new Measure(defaultSize).Equals(size))
                    return dashStyle != DashStyles.Solid;
            }
            return true;
        }

        public static string GetSummary(IConditionalFormat format)
        {
            ConditionalFormatType type = format.Type;
            ComparisonOperator comp = format.Operator;
            String ref1 = format.First;
            String ref2 = format.Second;

            StringBuilder sb = new StringBuilder();
            // Every type gets this prefix; only CellValue and Expression add more, and an empty
            // operand prints as "none".
            sb.AppendFormat("The cell value is : {0} - ", type.ToString());
            if (type == ConditionalFormatType.CellValue)
            {
                switch (comp)
                {
                    case ComparisonOperator.Between:
                    case ComparisonOperator.NotBetween:
                        // For example, Between with First "1" and Second empty gives "The cell
                        // value is : CellValue -  between 1 and none ".
                        sb.AppendFormat(" {0} {1} and {2} ", comp.ToString().ToLowerInvariant(), (String.IsNullOrEmpty(ref1)) ? "none" : ref1, (String.IsNullOrEmpty(ref2)) ? "none" : ref2);
                        break;
                    case ComparisonOperator.Greater:
                    case ComparisonOperator.Equal:
                        sb.AppendFormat(" {0} {1} ", comp.ToString().ToLowerInvariant(), (String.IsNullOrEmpty(ref1)) ? "none" : ref1);
                        break;

                    case ComparisonOperator.Less:
                    case ComparisonOperator.NotEqual:
                        sb.AppendFormat(" {0} {1} ", comp.ToString().ToLowerInvariant(), (String.IsNullOrEmpty(ref1)) ? "none" : ref1);
                        break;

                    case ComparisonOperator.GreaterOrEqual:
                        sb.AppendFormat(" {0} {1} ", comp.ToString().ToLowerInvariant(), (String.IsNullOrEmpty(ref1)) ? "none" : ref1);
                        break;

                    case ComparisonOperator.LessOrEqual:
                        sb.AppendFormat(" {0} {1} ", comp.ToString().ToLowerInvariant(), (String.IsNullOrEmpty(ref1)) ? "none" : ref1);
                        break;

                    case ComparisonOperator.EqualGreater:
                        // EqualGreater and EqualLess print the second operand, matching the only
                        // box the editor leaves visible for them.
                        sb.AppendFormat(" {0} {1} ", comp.ToString().ToLowerInvariant(), (String.IsNullOrEmpty(ref2)) ? "none" : ref2);
                        break;

                    case ComparisonOperator.EqualLess:
                        sb.AppendFormat(" {0} {1} ", comp.ToString().ToLowerInvariant(), (String.IsNullOrEmpty(ref2)) ? "none" : ref2);
                        break;
                }
            }
            else if (type == ConditionalFormatType.Expression)
            {
                sb.AppendFormat(" {0} ", (String.IsNullOrEmpty(ref1)) ? "none" : ref1);
            }
            return sb.ToString();
        }

        public static Measure UpdateMeasure(String value, Measure m )
        {
            // Bad text keeps the previous measure, since checkNull is false here.
            return UpdateMeasure(value, m, false);
        }
        public static Measure UpdateMeasure(String value, Measure m, bool checkNull)
        {
            try
            {
                // Empty text clears the measure. Text that parses as a number in the current
                // culture keeps m's unit, so "12" with an existing m gives 12 in that unit. Any
                // other text, or a number when m is null, goes to the string constructor. If
                // anything throws, the result is null when checkNull is set and m otherwise.
                if (String.IsNullOrEmpty(value))
                    return null;

                double d;
                if (Double.TryParse(value, out d))
                {
                    if (m != null)
                        return new Measure(d, m.Unit);
                }

                return new Measure(value);
            }
            catch
            {
                if (checkNull)
                    return null;

                return m;
            }
        }

    }
}
