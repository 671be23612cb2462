/*
 * Static helpers for the style forms. They copy one IStyle onto another by reflection, find the
 * Colors or DashStyles property that holds a given value, and tell whether a border side differs
 * from the default plain border. They also write a sentence describing a conditional format and
 * parse measure text with fallbacks. The methods share no state and can be called in any order.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Media;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.StandardForms;
using IxvoTran.Spreadsheet;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal static class StyleHelper
    {
        public static void CopyStyle(IxvoTran.Spreadsheet.Wpf.IStyle source, IxvoTran.Spreadsheet.Wpf.IStyle target)
        {

            // Every writable property that IStyle exposes is read from both styles, and a value is
            // written only when it differs, so a target that already equals the source is not set
            // again. When both values are null nothing is written; when only the target is null,
            // the source value is copied.
            foreach (PropertyInfo property in typeof(IxvoTran.Spreadsheet.Wpf.IStyle).GetProperties())
            {
                if (property.CanWrite)
                {
                    object targetValue = property.GetValue(target, null);
                    object sourceValue = property.GetValue(source, null);
                    if (targetValue != null || sourceValue != null)
                    {
                        if (targetValue != null && targetValue.Equals(sourceValue))
                        {
                            continue;
                        }
                        property.SetValue(target, sourceValue, null);
                    }
                }
            }

        }
        /// <summary>
        /// Returns the first static property of the type whose value matches the given value. Color
        /// values match on their ToString text, and DashStyle values match when their Dashes
        /// compare equal with ==. Any other value type, or no match at all, gives null. The value
        /// must not be null.
        /// </summary>
        public static PropertyInfo FindProperty(Type type, object value)
        {


            foreach (PropertyInfo property in type.GetProperties())
            {
                object propertyValue = property.GetValue(property, null);
                if (value.GetType() == typeof(Color) && value.ToString() == propertyValue.ToString())
                {

                    return property;
                }
                if(value.GetType() == typeof(DashStyle) && ((DashStyle)value).Dashes == ((DashStyle)propertyValue).Dashes)
                {
                    return property;
                }
            }
            return null;
        }
        /// <summary>
        /// A side counts as default, and false is returned, only when all three conditions hold:
        /// the brush is null or a SolidColorBrush of ARGB 255, 208, 215, 229; the size equals
        /// Measure(1), or Measure(0) for the two diagonals; and the style is DashStyles.Solid. Any
        /// other combination, or a side not listed here, returns true. For example, a null left
        /// brush of size 1 with a dashed style returns true. A brush that is neither null nor a
        /// SolidColorBrush makes the cast throw.
        /// </summary>
        public static bool HasCustomBorder(BorderSide side, IxvoTran.Spreadsheet.Wpf.IStyle style)
        {
            if (side == BorderSide.Left)
            {
                if (style.BorderLeftBrush == null || ((SolidColorBrush)style.BorderLeftBrush).Color == Color.FromArgb(255, 208, 215, 229))
                {
                    if (new Measure(1d).Equals(style.BorderLeftSize))
                    {
                        return style.BorderLeftStyle != DashStyles.Solid;
                    }
                }

                return true;
            }
            if (side == BorderSide.Top)
            {
                if (style.BorderTopBrush == null || ((SolidColorBrush)style.BorderTopBrush).Color == Color.FromArgb(255, 208, 215, 229))
                {
                    if (new Measure(1d).Equals(style.BorderTopSize))
                    {
                        return style.BorderTopStyle != DashStyles.Solid;
                    }
                }

                return true;
            }
            if (side == BorderSide.Right)
            {
                if (style.BorderRightBrush == null || ((SolidColorBrush)style.BorderRightBrush).Color == Color.FromArgb(255, 208, 215, 229))
                {
                    if (new Measure(1d).Equals(style.BorderRightSize))
                    {
                        return style.BorderRightStyle != DashStyles.Solid;
                    }
                }

                return true;
            }
            if (side == BorderSide.Bottom)
            {
                if (style.BorderBottomBrush == null || ((SolidColorBrush)style.BorderBottomBrush).Color == Color.FromArgb(255, 208, 215, 229))
                {
                    if (new Measure(1d).Equals(style.BorderBottomSize))
                    {
                        return style.BorderBottomStyle != DashStyles.Solid;
                    }
                }

                return true;
            }
            if (side == BorderSide.PrimaryDiagonal)
            {
                if (style.PrimaryDiagonalBrush == null || ((SolidColorBrush)style.PrimaryDiagonalBrush).Color == Color.FromArgb(255, 208, 215, 229))
                {
                    if (new Measure(0d).Equals(style.PrimaryDiagonalSize))
                    {
                        return style.PrimaryDiagonalStyle != DashStyles.Solid;
                    }
                }

                return true;
            }
            if (side == BorderSide.SecondaryDiagonal)
            {
                if (style.SecondaryDiagonalBrush == null || ((SolidColorBrush)style.SecondaryDiagonalBrush).Color == Color.FromArgb(255, 208, 215, 229))
                {
                    if (new Measure(0d).Equals(style.SecondaryDiagonalSize))
                    {
                        return style.SecondaryDiagonalStyle != DashStyles.Solid;
                    }
                }

                return true;
            }

            return true;
        }
        /// <summary>
        /// Builds an English sentence from the format type and its operands, printing an empty
        /// operand as the word empty. For CellValue with Between, First "1" and Second "10", the
        /// text is "CellValue formatting where cells are between '1' and '10'". For Expression with
        /// First "A1&gt;0", it is "Expression formatting where cells are 'A1&gt;0' returns true."
        /// Any other type stops after "where cells are".
        /// </summary>
        public static String Describe(IxvoTran.Spreadsheet.Wpf.IConditionalFormat format)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.AppendFormat("{0} formatting where cells are", format.Type.ToString());
            if (format.Type == ConditionalFormatType.CellValue)
            {

                // An operator not listed below adds nothing after the prefix.
                switch (format.Operator)
                {
                    case ComparisonOperator.Between:
                    case ComparisonOperator.NotBetween:
                        builder.AppendFormat(" {0} '{1}' and '{2}'", format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.First) ? "empty" : format.First, string.IsNullOrEmpty(format.Second) ? "empty" : format.Second);
                        break;
                    case ComparisonOperator.Equal:
                    case ComparisonOperator.Greater:
                        builder.AppendFormat(" {0} '{1}'", format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.First) ? "empty" : format.First);
                        break;
                    case ComparisonOperator.NotEqual:
                    case ComparisonOperator.Less:
                        builder.AppendFormat(" {0} '{1}'", format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.First) ? "empty" : format.First);
                        break;
                    case ComparisonOperator.GreaterOrEqual:
                        builder.AppendFormat(" {0} '{1}'", format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.First) ? "empty" : format.First);
                        break;
                    case ComparisonOperator.LessOrEqual:
                        builder.AppendFormat(" {0} '{1}'", format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.First) ? "empty" : format.First);
                        break;
                    // Above and Below print Second rather than First.
                    case ComparisonOperator.Above:
                        builder.AppendFormat(" {0} '{1}'", format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.Second) ? "empty" : format.Second);
                        break;
                    case ComparisonOperator.Below:
                        builder.AppendFormat(" {0} '{1}'", format.Operator.ToString().ToLowerInvariant(), string.IsNullOrEmpty(format.Second) ? "empty" : format.Second);
                        break;
                }
            }
            else if (format.Type == ConditionalFormatType.Expression)
            {
                builder.AppendFormat(" '{0}' returns true.", string.IsNullOrEmpty(format.First) ? "empty" : format.First);
            }

            return builder.ToString();
        }
        /// <summary>
        /// Parses with nullOnError set to false, so a failed parse returns defaultValue.
        /// </summary>
        public static IxvoTran.Spreadsheet.Wpf.Measure ParseMeasure(String text, IxvoTran.Spreadsheet.Wpf.Measure defaultValue)
        {
            return ParseMeasure(text, defaultValue, false);
        }
        /// <summary>
        /// Null or empty text always returns null, whatever nullOnError says. A plain number,
        /// parsed with the current culture, takes defaultValue's unit, so "12" with a default in
        /// some unit U gives Measure(12, U). Other text, or any number when defaultValue is null,
        /// goes to the Measure(string) constructor.
        /// </summary>
        public static IxvoTran.Spreadsheet.Wpf.Measure ParseMeasure(String text, IxvoTran.Spreadsheet.Wpf.Measure defaultValue, Boolean nullOnError)
        {
            try
            {
                if (string.IsNullOrEmpty(text))
                    return null;

                double number = 0;
                if (double.TryParse(text, out number) && defaultValue != null)
                {
                    return new IxvoTran.Spreadsheet.Wpf.Measure(number, defaultValue.Unit);
                }
                else
                {
                    return new IxvoTran.Spreadsheet.Wpf.Measure(text);
                }
            }
            catch
            {
                // Any exception from parsing lands here. nullOnError picks null; otherwise
                // defaultValue is returned, which may itself be null.
                if (nullOnError)
                    return null;
                return defaultValue;
            }
        }
    }
}
