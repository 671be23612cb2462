/*
 * Parses a criterion string into a comparison and an operand, then tests spreadsheet values
 * against it. The string constructor matches the input against a pattern and maps the captured
 * operator to a CriterionComparison. It keeps the operand text, and builds a wildcard regex when
 * that text holds '*' or '?'. Matches branches on the value's runtime type: numeric values use
 * DoubleUtil's tolerant comparisons, blanks match only an empty equality criterion, and text
 * compares case-insensitively, by wildcard, or against the formatted number. Constant criteria
 * bypass all of this.
 */
namespace A
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using IxvoTran.Spreadsheet.Wpf;
    using IxvoTran.Spreadsheet.Wpf.Expressions;

    internal class Criterion
    {
        /// <summary>
        /// Every string-built criterion uses this one pattern; its named groups supply the operator
        /// and operand read by the string constructor.
        /// </summary>
        private static readonly Regex criterionPattern = new Regex(AMV.K(52364));
        public static readonly Criterion Empty = new Criterion(string.Empty);
        /// <summary>
        /// These two hold only a constant, so Matches returns that constant for any value, blanks
        /// and errors included.
        /// </summary>
        public static readonly Criterion AlwaysTrue = new Criterion(true);
        public static readonly Criterion AlwaysFalse = new Criterion(false);
        /// <summary>
        /// Set only by the bool constructor; when present it overrides every other field in
        /// Matches.
        /// </summary>
        private bool? constant;
        /// <summary>
        /// Set only by the double constructor. It takes precedence over text both as the numeric
        /// operand and, formatted with the culture, as the text to compare.
        /// </summary>
        private double? number;
        private string text;
        /// <summary>
        /// Non-null only when the string constructor found '*' or '?' in the operand text.
        /// </summary>
        private Regex wildcard;
        private CriterionComparison comparison;

        private Criterion(bool value) => this.constant = new bool?(value);

        /// <summary>
        /// A numeric criterion always tests equality and leaves text null, so IsBlank and
        /// IsNonBlank are both false for it.
        /// </summary>
        public Criterion(double value)
        {
            this.number = new double?(value);
            this.comparison = CriterionComparison.Equal;
        }

        public Criterion(string value)
        {
            // Regex.Match throws ArgumentNullException on a null value, so callers must pass a
            // string.
            Match match = Criterion.criterionPattern.Match(value);
            if (match.Success)
            {
                Group operatorGroup = match.Groups[AMV.K(52461)];
                // With no operator the criterion means equality, and the operand is rebuilt from
                // two captured groups joined in order.
                if (operatorGroup.Length == 0)
                {
                    this.comparison = CriterionComparison.Equal;
                    this.text = match.Groups[AMV.K(52466)].Value + match.Groups[AMV.K(3331)].Value;
                }
                else
                {
                    // The operator is checked against six encoded strings, each selecting one
                    // comparison; an operator matching none of them leaves comparison at the
                    // enum's default value.
                    string op = operatorGroup.Value;
                    if (!(op == AMV.K(904)))
                    {
                        if (!(op == AMV.K(780)))
                        {
                            if (!(op == AMV.K(870)))
                            {
                                if (!(op == AMV.K(848)))
                                {
                                    if (!(op == AMV.K(808)))
                                    {
                                        if (op == AMV.K(752))
                                            this.comparison = CriterionComparison.Equal;
                                    }
                                    else
                                        this.comparison = CriterionComparison.Greater;
                                }
                                else
                                    this.comparison = CriterionComparison.GreaterOrEqual;
                            }
                            else
                                this.comparison = CriterionComparison.Less;
                        }
                        else
                            this.comparison = CriterionComparison.NotEqual;
                    }
                    else
                        this.comparison = CriterionComparison.LessOrEqual;
                    // When an operator is present, only the operand group is kept.
                    this.text = match.Groups[AMV.K(3331)].Value;
                }
            }
            else
            {
                // Input the pattern rejects becomes equality on empty text, so IsBlank is true and
                // Matches accepts Blank values and Text that compares equal to the empty string.
                this.comparison = CriterionComparison.Equal;
                this.text = string.Empty;
            }
            // For example "ab*" gets a wildcard regex and "abc" does not, so "abc" keeps plain
            // text comparison.
            if (!Enumerable.Contains<char>((IEnumerable<char>)this.text, '*') && !Enumerable.Contains<char>((IEnumerable<char>)this.text, '?'))
                return;
            this.wildcard = new Regex(Criterion.WildcardToRegex(this.text), RegexOptions.Compiled);
        }

        /// <summary>
        /// The culture only formats a numeric operand and drives plain text comparison; a text
        /// operand is parsed with double.TryParse without it, so the thread's current culture
        /// applies there.
        /// </summary>
        public bool Matches(IxvoTran.Spreadsheet.Wpf.Expressions.Base value, System.Globalization.CultureInfo culture)
        {
            if (this.constant.HasValue)
                return this.constant.Value;
            switch (value)
            {
                case IxvoTran.Spreadsheet.Wpf.Expressions.Numeric _:
                    double cellValue = ((IxvoTran.Spreadsheet.Wpf.Expressions.Numeric)value).Value;
                    double operand = 0.0;
                    if (this.number.HasValue)
                        operand = this.number.Value;
                    else if (!string.IsNullOrEmpty(this.text))
                    {
                        // A text operand that does not parse, such as "abc" against a numeric
                        // cell, makes the test false with no fallback to text comparison.
                        if (!double.TryParse(this.text, out operand))
                            return false;
                    }
                    else
                        return false;
                    // Comparisons are tolerant: a cell holding 0.1 + 0.2 against operand 0.3
                    // differs by about 5.6e-17, under AreClose's tolerance of about 1.2e-15, so
                    // Equal succeeds and NotEqual fails.
                    switch (this.comparison)
                    {
                        case CriterionComparison.Equal:
                            return DoubleUtil.AreClose(cellValue, operand);
                        case CriterionComparison.NotEqual:
                            return !DoubleUtil.AreClose(cellValue, operand);
                        case CriterionComparison.Less:
                            return DoubleUtil.IsLess(cellValue, operand);
                        case CriterionComparison.LessOrEqual:
                            return DoubleUtil.IsLessOrClose(cellValue, operand);
                        case CriterionComparison.Greater:
                            return DoubleUtil.IsGreater(cellValue, operand);
                        case CriterionComparison.GreaterOrEqual:
                            return DoubleUtil.IsGreaterOrClose(cellValue, operand);
                        default:
                            return false;
                    }
                // This is the same condition IsBlank reports.
                case IxvoTran.Spreadsheet.Wpf.Expressions.Blank _:
                    if (this.number.HasValue)
                        return false;
                    if (!string.IsNullOrEmpty(this.text))
                        return false;
                    return this.comparison == CriterionComparison.Equal;
                case IxvoTran.Spreadsheet.Wpf.Expressions.Text _:
                    // Ordering comparisons never match text cells.
                    if (this.comparison == CriterionComparison.Less || this.comparison == CriterionComparison.LessOrEqual || this.comparison == CriterionComparison.Greater || this.comparison == CriterionComparison.GreaterOrEqual)
                        return false;
                    string cellText = ((IxvoTran.Spreadsheet.Wpf.Expressions.Text)value).Value;
                    if (this.number.HasValue)
                    {
                        // The number is formatted with the given culture and compared ordinally,
                        // so 1.5 in a culture with a comma decimal separator yields "1,5" and does
                        // not match the text "1.5".
                        string numberText = this.number.Value.ToString((IFormatProvider)culture);
                        return this.comparison == CriterionComparison.Equal ? string.Equals(cellText, numberText, StringComparison.Ordinal) : !string.Equals(cellText, numberText, StringComparison.Ordinal);
                    }
                    // Without wildcards, equality is a culture-aware, case-insensitive comparison,
                    // so "ABC" matches "abc".
                    if (this.wildcard == null)
                        return this.comparison == CriterionComparison.Equal ? string.Compare(this.text, cellText, culture, CompareOptions.IgnoreCase) == 0 : string.Compare(this.text, cellText, culture, CompareOptions.IgnoreCase) != 0;
                    Match wildcardMatch = this.wildcard.Match(cellText);
                    return this.comparison == CriterionComparison.Equal ? wildcardMatch.Success : !wildcardMatch.Success;
            }
            // Values of any other type, such as errors, never match a non-constant criterion.
            return false;
        }

        /// <summary>
        /// Regex.Escape makes every character of the pattern literal; the two replacements then
        /// rewrite two escaped token sequences, and the result is wrapped in a fixed prefix and
        /// suffix.
        /// </summary>
        private static string WildcardToRegex(string pattern) => AMV.K(50627) + Regex.Escape(pattern).Replace(AMV.K(52349), AMV.K(52354)).Replace(AMV.K(52359), AMV.K(3259)) + AMV.K(9562);

        /// <summary>
        /// True only for an equality criterion with no number and null or empty text; IsNonBlank
        /// applies the same test with NotEqual.
        /// </summary>
        public bool IsBlank
        {
            get
            {
                if (this.number.HasValue || !string.IsNullOrEmpty(this.text))
                    return false;
                return this.comparison == CriterionComparison.Equal;
            }
        }

        public bool IsNonBlank
        {
            get
            {
                if (this.number.HasValue || !string.IsNullOrEmpty(this.text))
                    return false;
                return this.comparison == CriterionComparison.NotEqual;
            }
        }
    }
}
