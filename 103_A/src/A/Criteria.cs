/*
 * Parses a condition into a comparison kind plus a number or text operand, then tests spreadsheet
 * values against it in Matches. The string constructor splits the input with ConditionPattern. A
 * value with no operator group becomes an equality test, and any '*' or '?' in the operand
 * compiles a wildcard regex. Numbers are compared with DoubleComparer tolerances, blanks match
 * only an empty equality condition, and text supports only equality or inequality, either
 * case-insensitively or through the wildcard. The three constant instances skip all of this and
 * return a fixed answer.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace A
{
  internal class Criteria
  {
    private static readonly Regex ConditionPattern;
    public static readonly Criteria Empty;
    public static readonly Criteria AlwaysTrue;
    public static readonly Criteria AlwaysFalse;
    /// <summary>
    /// Set only by the private boolean constructor; when present, Matches returns it and ignores
    /// every other field.
    /// </summary>
    private bool? constant;
    /// <summary>
    /// Operand from the numeric constructor; string criteria leave it null and keep their operand
    /// in text.
    /// </summary>
    private double? number;
    private string text;
    private Regex wildcard;
    private PLH comparison;

    static Criteria()
    {
      Criteria.ConditionPattern = new Regex(WSH.I(51565));
      Criteria.Empty = new Criteria(string.Empty);
      Criteria.AlwaysTrue = new Criteria(true);
      Criteria.AlwaysFalse = new Criteria(false);
    }

    private Criteria(bool result)
    {
      this.constant = new bool?(result);
    }

    public Criteria(double value)
    {
      this.number = new double?(value);
      this.comparison = PLH.J;
    }

    public Criteria(string criteria)
    {
      Match match = Criteria.ConditionPattern.Match(criteria);
      if (match.Success)
      {
        Group group = match.Groups[WSH.I(51662)];
        if (group.Length == 0)
        {
          // No operator was captured, so the condition takes the equality kind and the operand is
          // rebuilt by joining two captured groups.
          this.comparison = PLH.J;
          this.text = match.Groups[WSH.I(51667)].Value + match.Groups[WSH.I(513)].Value;
        }
        else
        {
          string op = group.Value;
          // Maps the captured operator onto a comparison kind; an operator matching none of these
          // leaves comparison unassigned.
          if (op == WSH.I(1571))
            this.comparison = PLH.V;
          else if (op == WSH.I(1579))
            this.comparison = PLH.I;
          else if (op == WSH.I(1568))
            this.comparison = PLH.K;
          else if (op == WSH.I(1563))
            this.comparison = PLH.O;
          else if (op == WSH.I(1560))
            this.comparison = PLH.W;
          else if (op == WSH.I(1554))
            this.comparison = PLH.J;
          this.text = match.Groups[WSH.I(513)].Value;
        }
      }
      else
      {
        // Input the pattern cannot parse becomes an empty equality condition, which IsBlank
        // reports as true.
        this.comparison = PLH.J;
        this.text = string.Empty;
      }
      // Only operands containing '*' or '?' get a regex; without one, text matching uses a
      // culture-aware, case-insensitive compare.
      if (!Enumerable.Contains<char>((IEnumerable<char>) this.text, '*') && !Enumerable.Contains<char>((IEnumerable<char>) this.text, '?'))
        return;
      this.wildcard = new Regex(Criteria.WildcardToPattern(this.text), RegexOptions.Compiled);
    }

    public bool Matches(Base value, CultureInfo culture)
    {
      if (this.constant.HasValue)
        return this.constant.Value;
      Numeric numeric = value as Numeric;
      if (numeric != null)
      {
        double actual = numeric.Value;
        // A numeric value needs a numeric operand: the stored number, or the text parsed with the
        // current culture. For example, operand text "abc" fails to parse, so no number matches
        // it.
        double expected = 0.0;
        if (this.number.HasValue)
          expected = this.number.Value;
        else if (!string.IsNullOrEmpty(this.text))
        {
          if (!double.TryParse(this.text, out expected))
            return false;
        }
        else
          return false;
        switch (this.comparison)
        {
          case PLH.J:
            return DoubleComparer.AreClose(actual, expected);
          case PLH.I:
            return !DoubleComparer.AreClose(actual, expected);
          case PLH.K:
            return DoubleComparer.IsLess(actual, expected);
          case PLH.V:
            return DoubleComparer.IsLessOrClose(actual, expected);
          case PLH.W:
            return DoubleComparer.IsGreater(actual, expected);
          case PLH.O:
            return DoubleComparer.IsGreaterOrClose(actual, expected);
        }
      }
      else
      {
        // A blank cell matches only a condition with no operand and the equality kind, the same
        // shape IsBlank describes.
        if (value is Blank)
        {
          if (this.number.HasValue)
            return false;
          if (!string.IsNullOrEmpty(this.text))
            return false;
          return this.comparison == PLH.J;
        }
        Text textValue = value as Text;
        if (textValue != null)
        {
          // Text values never satisfy ordering comparisons; only equality and inequality are
          // evaluated.
          switch (this.comparison)
          {
            case PLH.K:
            case PLH.V:
            case PLH.W:
            case PLH.O:
              return false;
            default:
              string actualText = textValue.Value;
              if (this.number.HasValue)
              {
                // A numeric operand is formatted in the given culture and compared ordinally, so
                // text "5" equals operand 5 but "5.0" does not.
                string numberText = this.number.Value.ToString(culture);
                if (this.comparison == PLH.J)
                  return string.Equals(actualText, numberText, StringComparison.Ordinal);
                return !string.Equals(actualText, numberText, StringComparison.Ordinal);
              }
              if (this.wildcard == null)
              {
                if (this.comparison == PLH.J)
                  return string.Compare(this.text, actualText, culture, CompareOptions.IgnoreCase) == 0;
                return string.Compare(this.text, actualText, culture, CompareOptions.IgnoreCase) != 0;
              }
              Match match = this.wildcard.Match(actualText);
              if (this.comparison == PLH.J)
                return match.Success;
              return !match.Success;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Escapes the operand with Regex.Escape, applies two replacements to the escaped text and
    /// wraps it in fixed strings, all taken from WSH.I.
    /// </summary>
    private static string WildcardToPattern(string wildcardText)
    {
      return WSH.I(1557) + Regex.Escape(wildcardText).Replace(WSH.I(51550), WSH.I(51555)).Replace(WSH.I(51560), WSH.I(1551)) + WSH.I(2801);
    }

    /// <summary>
    /// True for a condition with no operand and the equality kind, such as the one built from
    /// unparsable input.
    /// </summary>
    public bool IsBlank
    {
      get
      {
        if (!this.number.HasValue && string.IsNullOrEmpty(this.text))
          return this.comparison == PLH.J;
        return false;
      }
    }

    /// <summary>
    /// True for a condition with no operand and the inequality kind; Matches rejects blanks under
    /// such a condition.
    /// </summary>
    public bool IsNonBlank
    {
      get
      {
        if (!this.number.HasValue && string.IsNullOrEmpty(this.text))
          return this.comparison == PLH.I;
        return false;
      }
    }
  }
}
