using System.Text.RegularExpressions;
using System.Globalization;
using System;
using System.Linq;

namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Represents a condition in a spreadsheet formula or FitlerBy function.
    /// </summary>
    internal class Criterion
    {
        /// <summary>
        /// Alternatives are tried left to right, so "&lt;&gt;", "&lt;=" and "&gt;=" are matched
        /// before their one-character prefixes "&lt;", "&gt;" and "=".
        /// </summary>
        private static readonly Regex regex = new Regex(@"^(?<prefix>\s*)(?<operator><>|<=|>=|>|<|=)?(?<value>.*)$", RegexOptions.Singleline);

        public static readonly Criterion Empty = new Criterion(string.Empty);
        /// <summary>
        /// The True and False criteria always give their fixed result, whatever value they test.
        /// </summary>
        public static readonly Criterion True = new Criterion(true);
        public static readonly Criterion False = new Criterion(false);

        private bool? logical;
        private double? value;
        private string text;
        private Regex matcher;

        private CriterionOp op;


        /// <summary>
        /// Initializes a new instance of the <see cref="Criterion"/> class.
        /// </summary>
        /// <param name="logical">A Boolean value that specifies result of the evaluation of this criterion.</param>
        private Criterion(bool logical)
        {
            // When logical is set, IsMatch returns it before looking at the value or the operator.
            this.logical = logical;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Criterion"/> class.
        /// </summary>
        /// <param name="value">A numeric value to construct the criterion with.</param>
        public Criterion(double value)
        {
            // A numeric criterion always tests for equality.
            this.value = value;
            this.op = CriterionOp.Equal;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Criterion"/> class.
        /// </summary>
        /// <param name="value">A text to construct the criterion with.</param>
        public Criterion(string value)
        {
            // Every part of the pattern is optional, so it matches any text.
            Match match = regex.Match(value);
            Group opt = match.Groups["operator"];
            if (opt.Length > 0)
            {
                switch (opt.Value)
                {
                    case "<>":
                        op = CriterionOp.NotEqual;
                        break;
                    case "<":
                        op = CriterionOp.LessThan;
                        break;
                    case "<=":
                        op = CriterionOp.LessThanOrEqual;
                        break;
                    case ">":
                        op = CriterionOp.GreaterThan;
                        break;
                    case ">=":
                        op = CriterionOp.GreaterThanOrEqual;
                        break;
                    case "=":
                        op = CriterionOp.Equal;
                        break;
                }

                text = match.Groups["value"].Value;
            }
            else
            {
                op = CriterionOp.Equal;
                text = match.Groups["prefix"].Value + match.Groups["value"].Value;
            }

            // A '*' or '?' anywhere in the text turns the criterion into a wildcard match, which
            // is used only when testing Text values.
            if (text.Contains('*') || text.Contains('?'))
                matcher = new Regex(TranslatePattern(text), RegexOptions.Compiled);
        }

        /// <summary>
        /// Determines whether the <see cref="Criterion">criterion</see> matches specified value.
        /// </summary>
        /// <param name="value">A value to match against the criterion.</param>
        /// <param name="locale">A culture info that specifies the language of the strings to compare.</param>
        /// <returns>True if value matches the criterion; false otherwise.</returns>
        public bool IsMatch(Base value, CultureInfo locale)
        {
            // A fixed Boolean criterion gives the same answer for every value.
            if (this.logical != null)
                return logical.Value;

            if (value is Numeric)
            {
                double left = ((Numeric)value).Value;
                // Criterion text is parsed as a number with the current culture; text that does
                // not parse never matches a number, and an empty criterion never matches a number.
                double right = 0;
                if (this.value != null)
                    right = this.value.Value;
                else if (!string.IsNullOrEmpty(text))
                {
                    if (!double.TryParse(text, out right))
                        return false;
                }
                else return false;

                // Comparisons go through the Util tolerance helpers, so values that are very close
                // count as equal.
                switch(op)
                {
                    case CriterionOp.Equal:
                        return Util.AreClose(left, right);
                    case CriterionOp.NotEqual:
                        return !Util.AreClose(left, right);
                    case CriterionOp.LessThan:
                        return Util.LessThan(left, right);
                    case CriterionOp.LessThanOrEqual:
                        return Util.LessThanOrClose(left, right);
                    case CriterionOp.GreaterThan:
                        return Util.GreaterThan(left, right);
                    case CriterionOp.GreaterThanOrEqual:
                        return Util.GreaterThanOrClose(left, right);
                    default:
                        return false;
                }
            }
            else if (value is Blank)
            {
                // A blank cell matches only an empty criterion: "=" means "is empty", and "<>" or
                // any ordering operator does not match.
                if (this.value != null)
                    return false;

                if(!string.IsNullOrEmpty(text))
                    return false;

                return op == CriterionOp.Equal;     //blank means 'is empty' for '=' criterion, and 'is not empty' for '<>' criterion
            }
            else if (value is Text)
            {
                // Text cells never satisfy ordering operators; only "=" and "<>" can match them.
                if(op == CriterionOp.GreaterThan || op == CriterionOp.GreaterThanOrEqual || op == CriterionOp.LessThan || op == CriterionOp.LessThanOrEqual)
                    return false;

                string vtext = ((Text)value).Value;
                if(this.value != null)
                {
                    // A numeric criterion is formatted in the given culture and compared with the
                    // cell text case-sensitively, so 1.5 matches "1.5" only where the decimal
                    // separator is '.'.
                    string ctext = this.value.Value.ToString(locale);
                    if (op == CriterionOp.Equal)
                        return string.Equals(vtext, ctext, StringComparison.Ordinal);
                    else
                        return !string.Equals(vtext, ctext, StringComparison.Ordinal);
                }
                else if (matcher == null)
                {
                    // Plain text is compared without regard to case, using the rules of the given
                    // culture.
                    if (op == CriterionOp.Equal)
                        return string.Compare(text, vtext, locale, CompareOptions.IgnoreCase) == 0;
                    else
                        return string.Compare(text, vtext, locale, CompareOptions.IgnoreCase) != 0;
                }
                else
                {
                    Match match = matcher.Match(vtext);
                    if (op == CriterionOp.Equal)
                        return match.Success;
                    else
                        return !match.Success;
                }
            }
            return false;
        }

        private static string TranslatePattern(string pattern)
        {
            // The pattern is anchored at both ends, so it must match the whole text. For example,
            // "a*b?" becomes "^a.*b.$", which matches "axxbz" but not "xab1".
            return "^" + Regex.Escape(pattern).Replace(@"\?", ".").Replace(@"\*", ".*") + "$";
        }

        /// <summary>
        /// Gets a value indicating whether this criterion is
        /// set on blank values.
        /// </summary>
        /// <value><c>true</c> if this instance is blank; otherwise, <c>false</c>.</value>
        public bool IsBlank
        {
            // An empty "=" criterion selects blank cells, and IsMatch treats it the same way.
            get { return this.value == null && string.IsNullOrEmpty(text) && this.op == CriterionOp.Equal; }
        }

        /// <summary>
        /// Gets a value indicating whether this criterion is
        /// set on non blank values.
        /// </summary>
        /// <value><c>true</c> if this instance is non blank; otherwise, <c>false</c>.</value>
        public bool IsNonBlank
        {
            // An empty "<>" criterion selects non-blank cells.
            get { return this.value == null && string.IsNullOrEmpty(text) && this.op == CriterionOp.NotEqual; }
        }

    }
}
