/*
 * Static helpers for the style dialogs. They copy changed values from one IStyle to another by
 * reflection, find the property of a type whose value matches a color or dash style, and decide
 * whether a border side counts as visible. They also build a readable description of a conditional
 * format and parse measure text with a fallback. The methods share no state, so they can be called
 * in any order.
 */
using System;
using System.Text;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
    {
    internal static class CustomStyle
        {

        /// <summary>
        /// Copies each property that IStyle declares with a setter from source to target, and
        /// writes only when the two values differ. GetProperties on an interface type does not
        /// return properties of the interfaces it inherits, so those are not copied.
        /// </summary>
        public static void ChangeDialogOptions(IStyle source, IStyle target)
            {
            System.Reflection.PropertyInfo[] properties = typeof(IStyle).GetProperties();

            foreach (var prop in properties)
                {
                if (prop.CanWrite)
                    {
                    object tValue = prop.GetValue(target, null);
                    object sValue = prop.GetValue(source, null);

                    // When both values are null, nothing is written. A null target takes the
                    // source value. A target value that Equals the source is skipped; in every
                    // other case the source value, null included, overwrites the target.
                    if (tValue != null || sValue != null)
                        {
                        if (tValue != null)
                            {
                            if (tValue.Equals(sValue))
                                continue;
                            }
                        prop.SetValue(target, sValue, null);
                        }
                    }
                }
            }

        /// <summary>
        /// Finds the property of the given type whose value matches the given <c>Color</c> or <c>DashStyle</c>.
        /// </summary>
        /// <param name="name">Type whose properties are searched</param>
        /// <param name="val">Color or dash style to look for</param>
        /// <returns>PropertyInfo</returns>
        public static System.Reflection.PropertyInfo GetBrush(Type name, object val)
            {
            System.Reflection.PropertyInfo[] pInfo = name.GetProperties();

            foreach (System.Reflection.PropertyInfo t in pInfo)
                {
                // For static properties, such as those of Colors or DashStyles, the object passed
                // to GetValue is ignored.
                object value = t.GetValue(t, null);
                #region Color or DashStyle
                if (val.GetType() == typeof(Color))
                    {
                    // Colors match on their ToString text, so two Colors with the same ARGB values
                    // match, and the first property enumerated wins.
                    if (val.ToString() == value.ToString())
                        {
                        return t;
                        }
                    }

                if (val.GetType() == typeof(DashStyle))
                    {
                    // The == operator on the two Dashes collections compares references, so a
                    // match needs the same collection instance, not just the same numbers.
                    if (((DashStyle)val).Dashes == ((DashStyle)value).Dashes)
                        {
                        return t;
                        }
                    }
                #endregion
                }

            // A val that is neither a Color nor a DashStyle, or one that matches no property,
            // gives null.
            return null;
            }

        /// <summary>
        /// Check if there are no any visible borders - from Set borders
        /// </summary>
        /// <param name="name">Direction Style (e.g. Left, Right...))</param>
        /// <param name="style">Style closed in Selection</param>
        /// <returns>Returns true if there are some visible DirectionStyle, otherwise returns false.</returns>
        public static bool CheckBorder(MyDirectionStyle name, IStyle style)
            {

            #region DirectionStyle - Left
            // Every side follows the same three steps. A set brush of any color other than ARGB
            // 255,208,215,229 counts as visible. Otherwise a size equal to Measure(1) is visible
            // only with a non-Solid dash style, and any other size counts as visible. Example:
            // Left with no brush, size 1 and Solid gives false; with size 2 it gives true.
            if (name == MyDirectionStyle.Left)
                {
                // A set brush is cast to SolidColorBrush, so the brush must be of that type.
                if (style.BorderLeftBrush != null && ((SolidColorBrush)style.BorderLeftBrush).Color != Color.FromArgb(255, 208, 215, 229))
                    return true;

                if (new Measure(1).Equals(style.BorderLeftSize))
                    return style.BorderLeftStyle != DashStyles.Solid;

                return true;
                }
            #endregion

            #region DirectionStyle - Top
            if (name == MyDirectionStyle.Top)
                {
                if (style.BorderTopBrush!=null && ((SolidColorBrush)style.BorderTopBrush).Color != Color.FromArgb(255, 208, 215, 229))
                    return true;

                if (new Measure(1).Equals(style.BorderTopSize))
                    return style.BorderTopStyle != DashStyles.Solid;

                return true;
                }
            #endregion

            #region DirectionStyle - Right
            if (name == MyDirectionStyle.Right)
                {
                if (style.BorderRightBrush != null && ((SolidColorBrush)style.BorderRightBrush).Color != Color.FromArgb(255, 208, 215, 229))
                    return true;

                if (new Measure(1).Equals(style.BorderRightSize))
                    return style.BorderRightStyle != DashStyles.Solid;

                return true;
                }
            #endregion

            #region DirectionStyle - Bottom
            if (name == MyDirectionStyle.Bottom)
                {
                if (style.BorderBottomBrush != null && ((SolidColorBrush)style.BorderBottomBrush).Color != Color.FromArgb(255, 208, 215, 229))
                    return true;

                if (new Measure(1).Equals(style.BorderBottomSize))
                    return style.BorderBottomStyle != DashStyles.Solid;

                return true;
                }
            #endregion

            #region DirectionStyle - Diagonal
            if (name == MyDirectionStyle.Diagonal)
                {
                if (style.PrimaryDiagonalBrush != null && ((SolidColorBrush)style.PrimaryDiagonalBrush).Color != Color.FromArgb(255, 208, 215, 229))
                    return true;

                // The diagonals compare against Measure(0) instead of Measure(1). A diagonal is
                // reported as not visible only when its size is 0, its style is Solid, and its
                // brush is unset or has that same color.
                if (new Measure(0).Equals(style.PrimaryDiagonalSize))
                    return style.PrimaryDiagonalStyle != DashStyles.Solid;

                return true;
                }
            #endregion

            #region DirectionStyle - SecondaryDiagonal
            if (name == MyDirectionStyle.SecondaryDiagonal)
                {
                if (style.SecondaryDiagonalBrush != null && ((SolidColorBrush)style.SecondaryDiagonalBrush).Color != Color.FromArgb(255, 208, 215, 229))
                    return true;

                if (new Measure(0).Equals(style.SecondaryDiagonalSize))
                    return style.SecondaryDiagonalStyle != DashStyles.Solid;

                return true;
                }
            #endregion
            // A direction that matches none of the branches counts as visible.
            return true;
            }

        /// <summary>
        /// Return Conditional format string - based on ConditionalFormatType (ComparingValues or Formula)
        /// </summary>
        /// <param name="format"></param>
        /// <returns>Conditional format string</returns>
        public static string SetCondFormatStr(IConditionalFormat format)
            {
            // The text always starts with Strings.Format filled in with the name of the format
            // type, and the part for that type is appended after it.
            var sb = new StringBuilder();
            sb.AppendFormat(Strings.Format, format.Type.ToString());
            if (format.Type == ConditionalFormatType.ComparingValues)
                {
                // Each case fills its template with the operator name in lowercase and the operand
                // text; a null or empty operand becomes Strings.UspProcess. Example: Between with
                // First "1" and Second "" fills Strings.Between with "between", "1" and
                // Strings.UspProcess. An operator with no case adds nothing after the prefix.
                switch (format.Operator)
                    {
                    case ComparisonOperator.Between:
                    case ComparisonOperator.NotBetween:
                    var sb2 = sb.AppendFormat(Strings.Between,
                                     format.Operator.ToString().ToLowerInvariant(),

                                     (string.IsNullOrEmpty(format.First) ? Strings.UspProcess : format.First),
                                     (string.IsNullOrEmpty(format.Second) ? Strings.UspProcess : format.Second));
                    break;

                    case ComparisonOperator.EqualTo:
                    case ComparisonOperator.NotEqualTo:
                    var sb4 = sb.AppendFormat(Strings.EqualNotEqual,
                                     format.Operator.ToString().ToLowerInvariant(),
                                     (string.IsNullOrEmpty(format.First) ? Strings.UspProcess : format.First));
                    break;

                    case ComparisonOperator.GreatherThan:
                    case ComparisonOperator.NotGreatherThan:
                    // Less-or-equal is the same relation as not-greater, so it shares that template.
                    case ComparisonOperator.LessThanOrEqualTo:
                    case ComparisonOperator.NotLessThanOrEqualTo:
                    var sb6 = sb.AppendFormat(Strings.GreaterNotGreater,
                                     format.Operator.ToString().ToLowerInvariant(),
                                     (string.IsNullOrEmpty(format.First) ? Strings.UspProcess : format.First));
                    break;

                    case ComparisonOperator.LessThan:
                    var sb8 = sb.AppendFormat(Strings.Less,
                                     format.Operator.ToString().ToLowerInvariant(),
                                     (string.IsNullOrEmpty(format.First) ? Strings.UspProcess : format.First));
                    break;

                    case ComparisonOperator.GreatherThanOrEqualTo:
                    sb.AppendFormat(Strings.GreaterEqual,
                                     format.Operator.ToString().ToLowerInvariant(),
                                     (string.IsNullOrEmpty(format.First) ? Strings.UspProcess : format.First));
                    break;
                    }
                return sb.ToString();
                }

            if (format.Type == ConditionalFormatType.Formula)
                {
                // A formula condition uses only First.
                var sb11 = sb.AppendFormat(Strings.ActIfFormula,
                                 (string.IsNullOrEmpty(format.First) ? Strings.UspProcess : format.First));
                return sb.ToString();
                }
            // Any other format type returns just the prefix.
            return sb.ToString();
            }

        /// <summary>
        /// Uses isCreation false, so when parsing throws, the result is sizeMeasure.
        /// </summary>
        public static Measure TryGetMeasure(string strVal, Measure sizeMeasure)
        {
            return TryGetMeasure(strVal, sizeMeasure, false);
        }

        /// <summary>
        /// Tries parsing the measure string.
        /// </summary>
        /// <param name="strVal">A string to be parsed.</param>
        /// <param name="sizeMeasure">Default measure.</param>
        /// <param name="isCreation">A bool flag indicating whether or not the spreadsheet is created.</param>
        /// <returns>The parsed measure or the default measure, depending on the method's success.</returns>
        public static Measure TryGetMeasure(string strVal, Measure sizeMeasure, bool isCreation)
            {
            try
                {
                // Null or empty text gives null in both modes, not the default measure.
                if (String.IsNullOrEmpty(strVal))
                    {
                    return null;
                    }

                double val;

                // A plain number takes the unit of sizeMeasure: "12" becomes 12 in that unit.
                // Double.TryParse uses the current culture, so the decimal separator depends on
                // it. Text that is not a bare number, and any text when sizeMeasure is null, goes
                // to the Measure string constructor.
                if (Double.TryParse(strVal, out val) && sizeMeasure != null)
                    {
                    return new Measure(val, sizeMeasure.Unit);
                    }
                else
                    {
                    return new Measure(strVal);
                    }
                }

            catch
                {
                // Every exception in the try block ends up here. During creation the result is
                // null; otherwise the caller's sizeMeasure is returned unchanged.
                if (isCreation)
                    {
                    return null;
                    }
                return sizeMeasure;
                }
            }
        }
    }
