/*
 * Turns cell input text into a typed expression value by trying interpretations in a fixed order:
 * percent, plain number, currency, time, date, and then, in Parse, a boolean or literal text. The
 * first interpretation that succeeds wins, so text that is both a plain number and valid currency
 * becomes a Number.
 */
namespace A
{
    using System;
    using System.Globalization;
    using IxvoTran.Spreadsheet.Wpf.Expressions;

    internal static class ValueParser
    {
        private static CultureInfo invariantCurrencyCulture;

        static ValueParser()
        {
            // CultureInfo.InvariantCulture is read-only, so a clone is needed to change the
            // currency symbol; the clone serves only invariant-culture input that starts with that
            // symbol.
            ValueParser.invariantCurrencyCulture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            ValueParser.invariantCurrencyCulture.NumberFormat.CurrencySymbol = AMV.K(9562);
        }

        public static IxvoTran.Spreadsheet.Wpf.Expressions.Base ParseValue(string text, CultureInfo culture)
        {
            // Parse never passes null here, because it turns null and empty input into Blank
            // first.
            if (text == null)
                return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)IxvoTran.Spreadsheet.Wpf.Expressions.Error.CQ;
            if (culture == null)
                culture = CultureInfo.CurrentCulture;
            double number;
            NumberFormatInfo instance = NumberFormatInfo.GetInstance((IFormatProvider)culture);
            // The percent symbol is stripped, the rest is parsed with NumberStyles.Any, and the
            // result is divided by 100, so "50%" becomes Percent 0.5.
            if (text.EndsWith(instance.PercentSymbol) && double.TryParse(text.Substring(0, text.Length - instance.PercentSymbol.Length), NumberStyles.Any, (IFormatProvider)culture, out number))
                return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new IxvoTran.Spreadsheet.Wpf.Expressions.Percent(number / 100.0);
            if (TCV.K(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, culture, out number))
                return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new IxvoTran.Spreadsheet.Wpf.Expressions.Number(number);
            // Taken only when culture is the very InvariantCulture instance, compared by
            // reference; another CultureInfo object for the invariant culture goes straight to the
            // general currency attempt.
            if (text.StartsWith(AMV.K(9562)) && (object)culture == (object)CultureInfo.InvariantCulture && TCV.K(text, NumberStyles.Currency, ValueParser.invariantCurrencyCulture, out number))
                return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new IxvoTran.Spreadsheet.Wpf.Expressions.Currency(number);
            if (TCV.K(text, NumberStyles.Currency, culture, out number))
                return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new IxvoTran.Spreadsheet.Wpf.Expressions.Currency(number);
            TimeSpan timeSpan;
            if (ITV.K(text, (IFormatProvider)culture, out timeSpan))
                return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new IxvoTran.Spreadsheet.Wpf.Expressions.Time(timeSpan);
            DateTime dateTime;
            // A parsed value dated on DateTime.MinValue's date is taken as time-only and becomes a
            // Time; any other date becomes a Date.
            if (UNV.J(text, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.NoCurrentDateDefault, culture, out dateTime))
                return dateTime.Date == DateTime.MinValue ? (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new IxvoTran.Spreadsheet.Wpf.Expressions.Time(dateTime.TimeOfDay) : (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new IxvoTran.Spreadsheet.Wpf.Expressions.Date(dateTime);
            // Null tells Parse that no typed interpretation applied.
            return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)null;
        }

        public static IxvoTran.Spreadsheet.Wpf.Expressions.Base Parse(string text, CultureInfo culture)
        {
            // Null or empty input is a blank cell, not an error.
            if (string.IsNullOrEmpty(text))
                return (IxvoTran.Spreadsheet.Wpf.Expressions.Base)IxvoTran.Spreadsheet.Wpf.Expressions.Blank.Instance;
            IxvoTran.Spreadsheet.Wpf.Expressions.Base parsed = ValueParser.ParseValue(text, culture);
            if (parsed != null)
                return parsed;
            bool result;
            // The boolean attempt comes only after every typed parse fails. If it also fails, the
            // original text, with its case unchanged, becomes Text: "TRUE" gives Logical true,
            // "abc" gives Text "abc".
            return bool.TryParse(text.ToLowerInvariant(), out result) ? (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new IxvoTran.Spreadsheet.Wpf.Expressions.Logical(result) : (IxvoTran.Spreadsheet.Wpf.Expressions.Base)new IxvoTran.Spreadsheet.Wpf.Expressions.Text(text);
        }
    }
}
