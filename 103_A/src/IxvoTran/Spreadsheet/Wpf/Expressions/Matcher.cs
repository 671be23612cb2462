/*
 * Parses a criterion string such as ">=10", "<>abc" or "a*c" into a relation and a parameter, then
 * tests spreadsheet values against it. The static constructor builds the shared parse pattern
 * before the Default, AlwaysTrue and AlwaysFalse instances, because constructing Default runs that
 * pattern. Test picks its comparison by the item's kind: tolerant numeric comparison for Numeric
 * items, emptiness for Blank, and ordinal, culture or wildcard text comparison for Text. Any other
 * item gives false.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Linq;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
/// <summary>
/// Modelling the criteria char in the *CL *IF 
/// </summary>
/// <remarks>This class is intended mostly for implementation of the *CLS *IF functions.
/// To be used in other occasions it should be changed to avoid allocating the fields that are not necessary.</remarks>
internal class Matcher
{
    static readonly Regex parseRegex;
    static Matcher()
    {
        // Two-character operators come before "<", ">" and "!" in the alternation, so "<=5" reads
        // as "<=" with parameter "5" rather than "<" with "=5". A leading "~" is captured apart
        // from the operators, and the lazy parameter group still runs to the end because of the
        // anchor.
        parseRegex = new Regex(@"^\s*(?:(?<operator>!=|<=|<>|>=|!|<|>|=)|(?<then>~))?(?<parameter>.*?)$");
        Default = new Matcher(string.Empty);
        AlwaysTrue = new Matcher(true);
        AlwaysFalse = new Matcher(false);
    }

    public static readonly Matcher Default;
    public static readonly Matcher AlwaysTrue;
    public static readonly Matcher AlwaysFalse;

    /// <summary>
    /// When set, Test returns this value for every item without looking at the other fields.
    /// </summary>
    private bool? inverted;
    private double? numericParameter;
    private string stringParameter;
    private Regex parameterRegex;
    private Relation relation;

    private Matcher(bool inverted)
    {
        this.inverted = inverted; 
    }
    public Matcher(double parameter)
    {
        this.numericParameter = parameter;
        relation = Relation.Equal;
    }
    public Matcher(string criteria)
    {
        var parsed = parseRegex.Match(criteria);
        if (parsed.Success)
        {
            var operatorGroup = parsed.Groups["operator"];
            if (operatorGroup.Length == 0)
            {
                relation = Relation.Equal;
                // With no operator, the tilde, if any, stays as the first character of the
                // parameter: "~abc" gives Equal with "~abc".
                stringParameter = parsed.Groups["then"].Value + parsed.Groups["parameter"].Value;
            }
            else
            {
                switch (operatorGroup.Value)
                {
                    case "<":
                        relation = Relation.LessThan;
                        break;
                    case ">":
                        relation = Relation.GreaterThan;
                        break;
                    case "=":
                        relation = Relation.Equal;
                        break;
                    case "<=":
                        relation = Relation.LessThanOrEqual;
                        break;
                    case ">=":
                        relation = Relation.GreaterThanOrEqual;
                        break;
                    case "<>":
                    case "!=":
                    case "!":
                        relation = Relation.NotEqual;
                        break;
                }
                stringParameter = parsed.Groups["parameter"].Value;
            }
        }
        else
        {
            // Reached when the pattern fails, for example on text with a line break inside; the
            // result then behaves like an empty criterion.
            relation = Relation.Equal;
            stringParameter = string.Empty;
        }

        // Wildcards switch text tests to a whole-string regular expression; the check runs only in
        // this constructor, so numeric criteria never get one.
        if (stringParameter.Contains('*') || stringParameter.Contains('?'))
        {
            parameterRegex = new Regex(WildcardToRegex(stringParameter), RegexOptions.Compiled);
        }
    }

    public bool Test(Base item, CultureInfo culture)
    {
        if (this.inverted.HasValue)
        {
            return this.inverted.Value;
        }

        if (item is Numeric)
        {
            var itemNumber = ((Numeric)item).Value;
            var parameter = 0d;
            if (numericParameter.HasValue)
            {
                parameter = numericParameter.Value;
            }
            else if (!string.IsNullOrEmpty(stringParameter))
            {
                // Parsed with the current culture; a parameter such as "abc" or "1*" makes every
                // numeric item fail.
                if (!double.TryParse(stringParameter, out parameter))
                {
                   return false;
                }
            }
            else
            {
                return false;
            }

            // Comparisons allow a small relative tolerance, so with ">=10" an item of 10 passes
            // through the equivalence branch of AreNonEqualGreaterOrEqual.
            switch (relation)
            {
                case Relation.Equal:
                    return NumericComparer.AreEquivalent(itemNumber, parameter);
                case Relation.NotEqual:
                    return !NumericComparer.AreEquivalent(itemNumber, parameter);
                case Relation.LessThanOrEqual:
                    return NumericComparer.AreNonEqualLessOrEqual(itemNumber, parameter);
                case Relation.GreaterThanOrEqual:
                    return NumericComparer.AreNonEqualGreaterOrEqual(itemNumber, parameter);
                case Relation.LessThan:
                    return NumericComparer.AreNonEqualLess(itemNumber, parameter);
                case Relation.GreaterThan:
                    return NumericComparer.AreNonEqualGreater(itemNumber, parameter);
            }
        }
        if (item is Blank)
        {
            // A blank item matches only an empty Equal criterion, such as "" or "=".
            if (this.numericParameter.HasValue)
            {
                return false;
            }
            if (!string.IsNullOrEmpty(this.stringParameter))
            {
                return false;
            }
            return this.relation == Relation.Equal;
        }
        if (item is Text)
        {
            // Ordering relations never match text.
            switch (relation)
            {
                case Relation.GreaterThan:
                case Relation.GreaterThanOrEqual:
                case Relation.LessThan:
                case Relation.LessThanOrEqual:
                    return false;
            }

            var itemText = ((Text)item).Value;
            if (this.numericParameter.HasValue)
            {
                // A numeric parameter is formatted with the culture and compared ordinally, so
                // Matcher(5) matches the text "5".
                var parameter = this.numericParameter.Value.ToString(culture);
                if (relation == Relation.Equal)
                {
                    return string.Equals(itemText, parameter, StringComparison.Ordinal);
                }
                else
                {
                    return !string.Equals(itemText, parameter, StringComparison.Ordinal);
                }
            }
            else
            {
                if (parameterRegex == null)
                {
                    if (relation == Relation.Equal)
                    {
                        // Culture-aware comparison with CompareOptions.None, so case and accents
                        // count.
                        return string.Compare(stringParameter, itemText, culture, CompareOptions.None) == 0;
                    }
                    else
                    {
                        return !(string.Compare(stringParameter, itemText, culture, CompareOptions.None) == 0);
                    }
                }
                else
                {
                    var match = parameterRegex.Match(itemText);
                    if (relation == Relation.Equal)
                    {
                        return match.Success;
                    }
                    else
                    {
                        return !match.Success;
                    }
                }
            }
        }
        return false;
    }

    private static string WildcardToRegex(string pattern)
    {
        // For example "a?c*" becomes ^(?:a.c.*)$, which matches "abc" and "abcde" but not "ac";
        // other characters are escaped and match literally.
        return @"^(?:" + Regex.Escape(pattern).Replace(@"\?", ".").Replace(@"\*", ".*") + ")$";
    }

    public bool IsBlank
    {
        // True for the criteria "" and "=".
        get
        {
            return !this.numericParameter.HasValue &&
                   string.IsNullOrEmpty(this.stringParameter) &&
                   this.relation == Relation.Equal;
        }
    }

    public bool IsNonBlank
    {
        // True for "<>", "!=" and "!" with nothing after the operator.
        get
        {
            return !this.numericParameter.HasValue &&
                   string.IsNullOrEmpty(this.stringParameter) &&
                   this.relation == Relation.NotEqual;
        }
    }
}
}
