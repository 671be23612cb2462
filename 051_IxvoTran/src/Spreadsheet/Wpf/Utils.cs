/*
 * Static helpers for the WPF spreadsheet layer. They copy the writable IStyle properties from one
 * style to another by reflection, find a public property of a type whose Color or DashStyle value
 * matches a given one, and test whether one border side of a style differs from its default look.
 * They also build a text description of a conditional format from format strings returned by
 * zi.afb, and turn user-entered text into a Measure. The methods keep no shared state and can be
 * called in any order.
 */
using System;
using System.Linq;
using System.Text;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal static class Utils
    {
        /// <summary>
        /// Walks the properties declared on IStyle and assigns each writable one on target from
        /// source, but only when the values differ. For example, a null target value with a
        /// non-null source value is written, and two equal values are left alone.
        /// </summary>
        public static void CopyStyle(IStyle source, IStyle target)
        {
            foreach (var property in typeof(IStyle).GetProperties())
                if (property.CanWrite)
                {
                    var current = property.GetValue(target, null);
                    var value = property.GetValue(source, null);
                    // Both values null means there is nothing to copy; otherwise current's own
                    // Equals decides, so a null current always takes the source value.
                    if (current != null || value != null)
                        if (current == null || !current.Equals(value))
                            property.SetValue(target, value, null);
                }
        }

        /// <summary>
        /// Returns the first public property of type whose value matches value, or null. A match is
        /// tested only when value is a Color or a DashStyle.
        /// </summary>
        public static System.Reflection.PropertyInfo FindStaticProperty(Type type, object value)
        {
            foreach (var item in type.GetProperties())
            {
                // The item passed as target is ignored for static properties, so each property is
                // read as a static value.
                var r = item.GetValue(item, null);
                // Colors are matched by their text form, so two colors with the same ARGB channels
                // match.
                if (value.GetType() == typeof(System.Windows.Media.Color) && value.ToString() == r.ToString())
                    return item;
                if (value.GetType() == typeof(System.Windows.Media.DashStyle) && ((System.Windows.Media.DashStyle)value).Dashes == ((System.Windows.Media.DashStyle)r).Dashes)
                    return item;
            }
            // Also reached when value is of any other type, because neither test can succeed.
            return null;
        }

        /// <summary>
        /// Reports true as soon as one of three checks differs from the default for that side. The
        /// defaults are an opaque brush of RGB 208, 215, 229, a size of 1 (0 for diagonals) and a
        /// Solid dash style.
        /// </summary>
        public static bool IsBorderModified(yv side, IStyle style)
        {
            if (side is yv.Left)
            {
                // A null brush is not counted as a colour change, so the result then rests on size
                // and dash style.
                if (style.BorderLeftBrush != null && ((System.Windows.Media.SolidColorBrush)style.BorderLeftBrush).Color != System.Windows.Media.Color.FromArgb(255, 208, 215, 229))
                    return true;
                if (!new Measure(1d).Equals(style.BorderLeftSize))
                    return true;
                return style.BorderLeftStyle != System.Windows.Media.DashStyles.Solid;
            }
            else if (side is yv.Top)
            {
                if (style.BorderTopBrush != null && ((System.Windows.Media.SolidColorBrush)style.BorderTopBrush).Color != System.Windows.Media.Color.FromArgb(255, 208, 215, 229))
                    return true;
                if (!new Measure(1d).Equals(style.BorderTopSize))
                    return true;
                return style.BorderTopStyle != System.Windows.Media.DashStyles.Solid;
            }
            else if (side is yv.Right)
            {
                if (style.BorderRightBrush != null && ((System.Windows.Media.SolidColorBrush)style.BorderRightBrush).Color != System.Windows.Media.Color.FromArgb(255, 208, 215, 229))
                    return true;
                if (!new Measure(1d).Equals(style.BorderRightSize))
                    return true;
                return style.BorderRightStyle != System.Windows.Media.DashStyles.Solid;
            }
            else if (side is yv.Bottom)
            {
                if (style.BorderBottomBrush != null && ((System.Windows.Media.SolidColorBrush)style.BorderBottomBrush).Color != System.Windows.Media.Color.FromArgb(255, 208, 215, 229))
                    return true;
                if (!new Measure(1d).Equals(style.BorderBottomSize))
                    return true;
                return style.BorderBottomStyle != System.Windows.Media.DashStyles.Solid;
            }
            else if (side is yv.PrimaryDiagonal)
            {
                if (style.PrimaryDiagonalBrush != null && ((System.Windows.Media.SolidColorBrush)style.PrimaryDiagonalBrush).Color != System.Windows.Media.Color.FromArgb(255, 208, 215, 229))
                    return true;
                // Diagonals default to size 0, so any non-zero diagonal width counts as modified.
                if (!new Measure(0d).Equals(style.PrimaryDiagonalSize))
                    return true;
                return style.PrimaryDiagonalStyle != System.Windows.Media.DashStyles.Solid;
            }
            else if (side is yv.SecondaryDiagonal)
            {
                if (style.SecondaryDiagonalBrush != null && ((System.Windows.Media.SolidColorBrush)style.SecondaryDiagonalBrush).Color != System.Windows.Media.Color.FromArgb(255, 208, 215, 229))
                    return true;
                if (!new Measure(0d).Equals(style.SecondaryDiagonalSize))
                    return true;
                return style.SecondaryDiagonalStyle != System.Windows.Media.DashStyles.Solid;
            }
            // Any yv value other than the six listed is always reported as modified.
            return true;
        }

        /// <summary>
        /// Starts with the format type's name. Cell formats then add the lowercased operator and
        /// one or two operands, and Expression formats add First. An empty operand is replaced by
        /// the zi.afb(30410) text. Other types give only the type part.
        /// </summary>
        public static string DescribeConditionalFormat(IConditionalFormat format)
        {
            var builder = default(StringBuilder);
            builder = new StringBuilder();
            builder.AppendFormat(zi.afb(29698), format.Type.ToString());
            if (format.Type == ConditionalFormatType.Cell)
            {
                switch (format.Operator)
                {
                    case ComparisonOperator.Between:
                    case ComparisonOperator.NotBetween:
                        builder.AppendFormat(zi.afb(30443), format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.First) ? zi.afb(30410) : format.First, string.IsNullOrEmpty(format.Second) ? zi.afb(30410) : format.Second);
                        break;
                    case ComparisonOperator.GreaterThanOrEqual:
                    case ComparisonOperator.LessThan:
                        builder.AppendFormat(zi.afb(30263), format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.First) ? zi.afb(30410) : format.First);
                        break;
                    case ComparisonOperator.GreaterThan:
                    case ComparisonOperator.LessThanOrEqual:
                        builder.AppendFormat(zi.afb(30270), format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.First) ? zi.afb(30410) : format.First);
                        break;
                    case ComparisonOperator.Equal:
                        builder.AppendFormat(zi.afb(30241), format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.First) ? zi.afb(30410) : format.First);
                        break;
                    case ComparisonOperator.NotEqual:
                        builder.AppendFormat(zi.afb(30230), format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.First) ? zi.afb(30410) : format.First);
                        break;
                    // EqualOrGreater and EqualOrLess reuse the Equal and NotEqual format keys but
                    // take their operand from Second rather than First.
                    case ComparisonOperator.EqualOrGreater:
                        builder.AppendFormat(zi.afb(30241), format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.Second) ? zi.afb(30410) : format.Second);
                        break;
                    case ComparisonOperator.EqualOrLess:
                        builder.AppendFormat(zi.afb(30230), format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.Second) ? zi.afb(30410) : format.Second);
                        break;
                    // Operators without a case add nothing after the type part.
                    default:
                        break;
                }
            }
            else if (format.Type == ConditionalFormatType.Expression)
                builder.AppendFormat(zi.afb(30216), string.IsNullOrEmpty(format.First) ? zi.afb(30410) : format.First);
            return builder.ToString();
        }

        /// <summary>
        /// On a thrown error this overload returns current rather than null.
        /// </summary>
        public static Measure ParseMeasure(string text, Measure current)
        {
            return ParseMeasure(text, current, false);
        }

        public static Measure ParseMeasure(string text, Measure current, bool nullOnError)
        {
            // Empty text gives null whatever nullOnError is. A plain number keeps current's unit,
            // so "12" with a current in some unit yields 12 of that unit. Text that is not a
            // number, or any text when current is null, goes to the Measure text constructor. If
            // anything throws, the result is null or current, chosen by nullOnError.
            try
            {
                if (string.IsNullOrEmpty(text))
                    return null;
                if (!double.TryParse(text, out double d) || current == null)
                    return new Measure(text);
                return new Measure(d, current.Unit);
            }
            catch { if (nullOnError) return null; return current; }
        }
    }
}
