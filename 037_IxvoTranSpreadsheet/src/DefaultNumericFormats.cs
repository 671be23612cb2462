/*
 * Builds the preset format lists that the spreadsheet offers per category (number, percent,
 * currency, date, time, scientific, fraction, boolean, text). Each category list is built lazily
 * on first read of its property and then cached, while the currency presets for every known
 * currency code are computed once in the constructor from that code's culture's currency patterns.
 * AllFormats concatenates the category lists into one de-duplicated cached list, which Add, Remove
 * and Reset discard so that the next read rebuilds it. Changing Locale calls Reset when
 * AutoResetFormats is on, so the locale-dependent lists are rebuilt from the new culture on next
 * access.
 */
using IxvoTran.Spreadsheet.Expressions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Defines default numeric format patterns built in the IxvoTran.Spreadsheet
    /// component.
    /// </summary>
    public sealed class DefaultNumericFormats
    {
        /// <summary>
        /// Never null after construction, but the Locale setter accepts null, so the date, time and
        /// currency getters fall back to LCID 1033 in that case.
        /// </summary>
        CultureInfo locale;
        bool autoResetFormats;

        List<NumericFormatInfo> allFormats;
        List<NumericFormatInfo> numberFormats;
        List<NumericFormatInfo> percentFormats;
        List<NumericFormatInfo> scientificFormats;
        List<NumericFormatInfo> fractionFormats;
        List<NumericFormatInfo> dateFormats;
        List<NumericFormatInfo> timeFormats;
        List<NumericFormatInfo> currencyFormats;
        List<NumericFormatInfo> booleanFormats;
        List<NumericFormatInfo> textFormats;

        /// <summary>
        /// One preset list per currency code, filled once by InitCurrencyFormats; neither Reset nor
        /// a Locale change rebuilds it.
        /// </summary>
        Dictionary<CurrencyCodeInfo, List<NumericFormatInfo>> allCurrencyFormats;

        /// <summary>
        /// A null locale means the current culture; all currency presets are built here eagerly,
        /// before any property is read.
        /// </summary>
        internal DefaultNumericFormats(CultureInfo locale)
        {
            if (locale == null)
                this.locale = CultureInfo.CurrentCulture;
            else
                this.locale = locale;

            this.autoResetFormats = true;
            InitCurrencyFormats();
        }

        private void InitCurrencyFormats()
        {
            allCurrencyFormats = new Dictionary<CurrencyCodeInfo, List<NumericFormatInfo>>();

            foreach (var cc in CurrencyCodes.DefaultCodes)
            {
                CultureInfo ci = null;
                try
                {
                    // Entries with this LCID can only be resolved by name, and without a name the
                    // code is skipped and gets no dictionary entry.
                    if (cc.LCID == 4096) // custom locale
                    {
                        if (!string.IsNullOrEmpty(cc.Name))
                            ci = CultureInfo.GetCultureInfo(cc.Name);
                        else
                            continue;
                    } else
                        ci = CultureInfo.GetCultureInfo(cc.LCID);
                }
                catch
                {
                    if (!string.IsNullOrEmpty(cc.Name))
                        ci = CultureInfo.GetCultureInfo(cc.Name);
                    else
                        continue;
                }

                var currencyFormats = new List<NumericFormatInfo>();
                // Yields three presets per currency, one per digit pattern, followed by the fixed
                // preset added below.
                foreach (var code in s_decimalDigits)
                {
                    // "n" is replaced before "{0}" so that an "n" inside the inserted currency
                    // text is not turned into digits. Example: positive pattern 2 gives "{0} n",
                    // then "{0} 0.00", then the symbol text is filled in; negative pattern 0 gives
                    // "({0}0.00)", and the two halves are joined with ";".
                    currencyFormats.Add(new NumericFormatInfo("Currency", 
                        string.Format("{0};{1}",
                            s_posCurrencyFormats[ci.NumberFormat.CurrencyPositivePattern]
                                .Replace("n", code)
                                .Replace("{0}", cc.LCID == 127 ? cc.ShortForm : cc.LongForm),
                            s_negCurrencyFormats[ci.NumberFormat.CurrencyNegativePattern]
                                .Replace("n", code)
                                .Replace("{0}", cc.LCID == 127 ? cc.ShortForm : cc.LongForm))));
                }

                // The fourth preset always uses ShortForm with a leading minus sign, whatever the
                // culture's patterns are.
                currencyFormats.Add(new NumericFormatInfo("Currency", string.Format("{0}0.00;{0}-0.00", cc.ShortForm)));

                allCurrencyFormats.Add(cc, currencyFormats);
            }
        }

        /// <summary>
        /// Indexed by NumberFormatInfo.CurrencyNegativePattern (0 to 15), so the order must follow
        /// .NET's numbering of those patterns; "n" marks the digits and "{0}" the currency text.
        /// </summary>
        static readonly string[] s_negCurrencyFormats = { 
                "({0}n)", "-{0}n", "{0}-n", "{0}n-", "(n{0})", "-n{0}", "n-{0}", "n{0}-",
                "-n {0}", "-{0} n", "n {0}-", "{0} n-", "{0} -n", "n- {0}", "({0} n)", "(n {0})"};

        /// <summary>
        /// Indexed by NumberFormatInfo.CurrencyPositivePattern (0 to 3), in .NET's order.
        /// </summary>
        static readonly string[] s_posCurrencyFormats = {
                "{0}n",
                "n{0}",
                "{0} n",
                "n {0}" };

        /// <summary>
        /// Each entry replaces "n" in the patterns above, giving two fixed decimals, an integer, or
        /// an optional single decimal.
        /// </summary>
        static readonly string[] s_decimalDigits = { "0.00", "#", "#.#" };

        /// <summary>
        /// Formats a value according to current locale and specified format.
        /// </summary>
        /// <param name="value">Value to format.</param>
        /// <param name="format">Format specifier.</param>
        /// <param name="locale">Current locale.</param>
        /// <returns>Formatted value.</returns>
        public static string Format(object value, string format, CultureInfo locale)
        {
            // The value is turned into a string and parsed again, so the formatter works on the
            // parsed value rather than the caller's object; a null value throws here.
            return FormatHelper.Format(ValueParser.ParseValue(value.ToString(), null), format, locale);
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether to reset
        /// (the collections with) format presets when locale is changed.
        /// </summary>
        public bool AutoResetFormats
        {
            get
            {
                return autoResetFormats;
            }
            set
            {
                autoResetFormats = value;
            }
        }

        /// <summary>
        /// Gets or sets the locale to use to build default formats.
        /// </summary>
        public CultureInfo Locale
        {
            get
            {
                return locale;
            }
            set
            {
                locale = value;
                // With AutoResetFormats off, the cached lists keep the previous locale's patterns
                // until Reset is called.
                if (AutoResetFormats)
                    Reset();
            }
        }

        /// <summary>
        /// Resets the cached result of the properties for date, time, currency
        /// and boolean format presets.
        /// </summary>
        public void Reset()
        {
            // Only the locale-dependent caches and the combined list are cleared; number, percent,
            // scientific, fraction and text lists survive with any additions. Added date, time and
            // boolean presets are lost, while currency additions persist because that list belongs
            // to allCurrencyFormats.
            allFormats = null;
            dateFormats = null;
            booleanFormats = null;
            timeFormats = null;
            currencyFormats = null;
        }

        internal NumericFormatInfo GetFormatInfo(string category, string format)
        {
            // AllFormats is de-duplicated by category and format, so at most one item matches and
            // SingleOrDefault returns null when none does.
            return AllFormats.Where(nfi => nfi.Category == category && nfi.Format == format).SingleOrDefault();
        }

        internal void Add(NumericFormatInfo nfi)
        {
            // Contains uses NumericFormatInfo.Equals, so an item with the same category and format
            // counts as present whatever its instance; an unknown category adds nothing.
            if (!AllFormats.Contains(nfi))
                switch (nfi.Category)
                {
                    case "Number":
                        NumberFormats.Add(nfi);
                        break;
                    case "Percent":
                        PercentFormats.Add(nfi);
                        break;
                    case "Currency":
                        CurrencyFormats.Add(nfi);
                        break;
                    case "Date":
                        DateFormats.Add(nfi);
                        break;
                    case "Time":
                        TimeFormats.Add(nfi);
                        break;
                    case "Scientific":
                        ScientificFormats.Add(nfi);
                        break;
                    case "Fraction":
                        FractionFormats.Add(nfi);
                        break;
                    case "Boolean":
                        BooleanFormats.Add(nfi);
                        break;
                    case "Text":
                        TextFormats.Add(nfi);
                        break;
                }
            // Dropping the combined cache makes the next AllFormats read include the change.
            allFormats = null;
        }

        internal void Remove(NumericFormatInfo nfi)
        {
            // Each List.Remove call drops the first item equal by category and format.
            if (AllFormats.Contains(nfi))
                switch (nfi.Category)
                {
                    case "Number":
                        NumberFormats.Remove(nfi);
                        break;
                    case "Percent":
                        PercentFormats.Remove(nfi);
                        break;
                    case "Currency":
                        CurrencyFormats.Remove(nfi);
                        break;
                    case "Date":
                        DateFormats.Remove(nfi);
                        break;
                    case "Time":
                        TimeFormats.Remove(nfi);
                        break;
                    case "Scientific":
                        ScientificFormats.Remove(nfi);
                        break;
                    case "Fraction":
                        FractionFormats.Remove(nfi);
                        break;
                    case "Boolean":
                        BooleanFormats.Remove(nfi);
                        break;
                    case "Text":
                        TextFormats.Remove(nfi);
                        break;
                }
            allFormats = null;
        }

        /// <summary>
        /// Gets list of predefined number formats.
        /// </summary>
        public List<NumericFormatInfo> NumberFormats
        {
            get
            {
                if (numberFormats == null) {
                    // Built once and never cleared by Reset, so these presets do not depend on the
                    // locale.
                    numberFormats = new List<NumericFormatInfo>(8);
                    numberFormats.Add(new NumericFormatInfo("Number", "n"));
                    numberFormats.Add(new NumericFormatInfo("Number", "n0"));
                    numberFormats.Add(new NumericFormatInfo("Number", "n2"));
                    numberFormats.Add(new NumericFormatInfo("Number", "n-"));
                    numberFormats.Add(new NumericFormatInfo("Number", "(n)"));
                    numberFormats.Add(new NumericFormatInfo("Number", "(n-)"));
                    numberFormats.Add(new NumericFormatInfo("Number", "n- "));
                    numberFormats.Add(new NumericFormatInfo("Number", "(n) "));
                }

                return numberFormats;
            }
        }

        /// <summary>
        /// Gets list of predefined percent formats.
        /// </summary>
        public List<NumericFormatInfo> PercentFormats
        {
            get {
                if (percentFormats == null) {
                    percentFormats = new List<NumericFormatInfo>(2);
                    percentFormats.Add(new NumericFormatInfo("Percent", "p"));
                    percentFormats.Add(new NumericFormatInfo("Percent", "p2"));
                }

                return percentFormats; 
            }
        }

        /// <summary>
        /// Gets list of predefined currency formats.
        /// </summary>
        public List<NumericFormatInfo> CurrencyFormats
        {
            get {
                // First throws if no default code has the locale's LCID, and the indexer throws if
                // that code was skipped during construction. The returned list is the dictionary's
                // own, so Add and Remove through this property change the stored per-code list.
                if (currencyFormats == null)
                    currencyFormats = allCurrencyFormats[CurrencyCodes.DefaultCodes.Where(a => a.LCID == (
                        Locale != null ? Locale.LCID : 1033)).First()];

                return currencyFormats;
            }
        }

        /// <summary>
        /// Gets list of predefined currency formats.
        /// </summary>
        public List<NumericFormatInfo> GetCurrencyFormats(CurrencyCodeInfo c)
        {
            // An unknown code falls back to the current locale's currency list instead of
            // throwing.
            if (allCurrencyFormats.ContainsKey(c))
                return allCurrencyFormats[c];

            return CurrencyFormats;
        }

        /// <summary>
        /// Gets list of predefined date formats.
        /// </summary>
        public List<NumericFormatInfo> DateFormats
        {
            get {
                if (dateFormats == null) {
                    dateFormats = new List<NumericFormatInfo>(5);
                    // ":ss" is removed from each pattern, so for en-US the full pattern "dddd,
                    // MMMM d, yyyy h:mm:ss tt" becomes "dddd, MMMM d, yyyy h:mm tt".
                    var dtf = (Locale ?? CultureInfo.GetCultureInfo(1033)).DateTimeFormat;
                    dateFormats.Add(new NumericFormatInfo("Date", dtf.ShortDatePattern.Replace(":ss", "")));
                    dateFormats.Add(new NumericFormatInfo("Date", dtf.LongDatePattern.Replace(":ss", "")));
                    dateFormats.Add(new NumericFormatInfo("Date", dtf.YearMonthPattern.Replace(":ss", "")));
                    dateFormats.Add(new NumericFormatInfo("Date", dtf.FullDateTimePattern.Replace(":ss", "")));
                }

                return dateFormats;
            }
        }

        /// <summary>
        /// Gets list of predefined time formats.
        /// </summary>
        public List<NumericFormatInfo> TimeFormats
        {
            get {
                if (timeFormats == null) {
                    timeFormats = new List<NumericFormatInfo>(3);
                    // Unlike the date presets, time patterns keep their seconds.
                    var dtf = (Locale ?? CultureInfo.GetCultureInfo(1033)).DateTimeFormat;
                    timeFormats.Add(new NumericFormatInfo("Time", dtf.ShortTimePattern));
                    timeFormats.Add(new NumericFormatInfo("Time", dtf.LongTimePattern));
                    timeFormats.Add(new NumericFormatInfo("Time", dtf.FullDateTimePattern));
                }

                return timeFormats;
            }
        }

        /// <summary>
        /// Gets list of predefined scientific formats.
        /// </summary>
        public List<NumericFormatInfo> ScientificFormats
        {
            get {
                if (scientificFormats == null) {
                    scientificFormats = new List<NumericFormatInfo>(2);
                    // Two exponent presets: "e" without a precision digit and "E2" with one.
                    scientificFormats.Add(new NumericFormatInfo("Scientific", "e"));
                    scientificFormats.Add(new NumericFormatInfo("Scientific", "E2"));
                }

                return scientificFormats;
            }
        }

        /// <summary>
        /// Gets list of predefined fraction formats.
        /// </summary>
        public List<NumericFormatInfo> FractionFormats
        {
            get {
                if (fractionFormats == null) {
                    fractionFormats = new List<NumericFormatInfo>(2);
                    // Three fraction presets, kept until the list is changed through Add or
                    // Remove.
                    fractionFormats.Add(new NumericFormatInfo("Fraction", "1/2"));
                    fractionFormats.Add(new NumericFormatInfo("Fraction", "12/32"));
                    fractionFormats.Add(new NumericFormatInfo("Fraction", "123/64"));
                }

                return fractionFormats;
            }
        }

        /// <summary>
        /// Gets list of predefined boolean formats.
        /// </summary>
        public List<NumericFormatInfo> BooleanFormats
        {
            get {
                if (booleanFormats == null) {
                    booleanFormats = new List<NumericFormatInfo>(1);
                    // A single preset whose two halves are separated by ";", as in the currency
                    // formats.
                    booleanFormats.Add(new NumericFormatInfo("Boolean", "true;false"));
                }

                return booleanFormats;
            }
        }

        /// <summary>
        /// Gets list of predefined text formats.
        /// </summary>
        public List<NumericFormatInfo> TextFormats
        {
            get {
                if (textFormats == null) {
                    textFormats = new List<NumericFormatInfo>(1);
                    // "@" is the only text preset.
                    textFormats.Add(new NumericFormatInfo("Text", "@"));
                }

                return textFormats;
            }
        }

        /// <summary>
        /// Gets list of all predefined formats.
        /// </summary>
        public List<NumericFormatInfo> AllFormats
        {
            get {
                // Categories are joined in a fixed order, and Distinct uses Equals and
                // GetHashCode, so an item appears once even if two category lists hold it; reading
                // this property builds every category list it has not built yet.
                if (allFormats == null)
                    allFormats = NumberFormats.Concat(
                        PercentFormats).Concat(
                        CurrencyFormats).Concat(
                        DateFormats).Concat(
                        TimeFormats).Concat(
                        ScientificFormats).Concat(
                        FractionFormats).Concat(
                        BooleanFormats).Concat(
                        TextFormats).Distinct().ToList();

                return allFormats;
            }
        }
    }
}
