/*
 * Builds a CultureInfo whose default calendar is a PersianCalendar, put ahead of the calendars the
 * base culture already offers. The constructor copies the base calendar list, uses reflection to
 * register the new calendar list with DateTimeFormat, and only then makes the Persian calendar
 * current. It then replaces the month, day and AM/PM texts with strings read from StringResources.
 * The Calendar and OptionalCalendars overrides return the fields set here instead of the base
 * values.
 */
using System;
using System.Reflection;
using System.Globalization;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents a Persian culture that uses Persian calendars.
	/// </summary>
	public class PersianCulture : CultureInfo
	{
        /// <exclude/>
        public PersianCulture() : this(StringResources.GetString(4478), false) { }

        /// <exclude/>
        public PersianCulture(string cultureName, bool useUserOverride) :
            base(cultureName, useUserOverride)
        {
            // This reads base.OptionalCalendars on purpose, because the override returns the field
            // that is still null at this point.
            var cc = base.OptionalCalendars;
            // There is one extra slot for the Persian calendar. For example, a base culture with 2
            // calendars gives an array of 3.
            optionalCalendars = new System.Globalization.Calendar[cc.Length + 1];
            optionalCalendars[0] = new PersianCalendar();
            // The base calendars shift up by one, so in the example they fill indexes 1 and 2 and
            // keep their order.
            Array.Copy(cc, 0, optionalCalendars, 1, cc.Length);

            // The non-public member names come from StringResources. If either lookup finds
            // nothing, the later GetValue or SetValue call fails on a null reference.
            var calIdProp = typeof(System.Globalization.Calendar).GetProperty(
                StringResources.GetString(7347), BindingFlags.NonPublic | BindingFlags.Instance);
            var dtField = typeof(DateTimeFormatInfo).GetField(
                StringResources.GetString(7357), BindingFlags.NonPublic | BindingFlags.Instance);
            // There is one integer per calendar, in the same order as optionalCalendars.
            int[] calendars = new int[optionalCalendars.Length];
            for (int c = 0; c < calendars.Length; c++)
                calendars[c] = (int)calIdProp.GetValue(optionalCalendars[c], null);
            // This runs before DateTimeFormat.Calendar is assigned. That setter throws for a
            // calendar the format info does not list as valid.
            dtField.SetValue(DateTimeFormat, calendars);

            // The Calendar override returns this field from now on.
            _Calendar = optionalCalendars[0];

            DateTimeFormat.Calendar = _Calendar;

            // DateTimeFormatInfo requires 13 entries in each month-name array, so every array here
            // has 13 strings.
            DateTimeFormat.MonthNames = new string[] {
                StringResources.GetString(7339), StringResources.GetString(7260), StringResources.GetString(7243), StringResources.GetString(7280), StringResources.GetString(7275), StringResources.GetString(7171), StringResources.GetString(8161), StringResources.GetString(8087), StringResources.GetString(8077), StringResources.GetString(8118), StringResources.GetString(7947), StringResources.GetString(7986), StringResources.GetString(7951) };

            // The genitive names reuse the same 13 strings as MonthNames.
            DateTimeFormat.MonthGenitiveNames = new string[]
            {
			    StringResources.GetString(7339), StringResources.GetString(7260), StringResources.GetString(7243), StringResources.GetString(7280), StringResources.GetString(7275), StringResources.GetString(7171), StringResources.GetString(8161), StringResources.GetString(8087), StringResources.GetString(8077), StringResources.GetString(8118), StringResources.GetString(7947), StringResources.GetString(7986), StringResources.GetString(7951)
            };

            // The abbreviated month names reuse the same strings as MonthNames.
            DateTimeFormat.AbbreviatedMonthNames = new string[]
			{
                StringResources.GetString(7339), StringResources.GetString(7260), StringResources.GetString(7243), StringResources.GetString(7280), StringResources.GetString(7275), StringResources.GetString(7171), StringResources.GetString(8161), StringResources.GetString(8087), StringResources.GetString(8077), StringResources.GetString(8118), StringResources.GetString(7947), StringResources.GetString(7986), StringResources.GetString(7951)
			};

			DateTimeFormat.AbbreviatedMonthGenitiveNames = new string[]
			{
                StringResources.GetString(7339), StringResources.GetString(7260), StringResources.GetString(7243), StringResources.GetString(7280), StringResources.GetString(7275), StringResources.GetString(7171), StringResources.GetString(8161), StringResources.GetString(8087), StringResources.GetString(8077), StringResources.GetString(8118), StringResources.GetString(7947), StringResources.GetString(7986), StringResources.GetString(7951)
			};

            // Day-name arrays must hold exactly 7 entries, starting at Sunday's position.
            DateTimeFormat.AbbreviatedDayNames = new string[]
			{
                StringResources.GetString(7924), StringResources.GetString(7911), StringResources.GetString(7767), StringResources.GetString(7746), StringResources.GetString(7689), StringResources.GetString(7718), StringResources.GetString(6792)
			};

            DateTimeFormat.ShortestDayNames = new string[]
			{
                StringResources.GetString(7924), StringResources.GetString(7911), StringResources.GetString(7767), StringResources.GetString(7746), StringResources.GetString(7689), StringResources.GetString(7718), StringResources.GetString(6792)
			};

            // The full day names come from separate strings, not the ones used for the
            // abbreviations.
            DateTimeFormat.DayNames = new string[]
			{
                StringResources.GetString(1527), StringResources.GetString(1421), StringResources.GetString(1456), StringResources.GetString(1441), StringResources.GetString(1360), StringResources.GetString(1345), StringResources.GetString(1238)
			};

            DateTimeFormat.AMDesignator = StringResources.GetString(1245);
            DateTimeFormat.PMDesignator = StringResources.GetString(1223);
		}

        /// <exclude/>
        public override System.Globalization.Calendar Calendar
        {
            get
            {
                // The fallback covers any read that happens before the constructor body sets
                // _Calendar, such as a virtual call from the base constructor.
                return _Calendar ?? base.Calendar;
            }
        }

        /// <exclude/>
        public override System.Globalization.Calendar[] OptionalCalendars
        {
            get
            {
                // This is null until the constructor body assigns it. Once assigned, it holds the
                // Persian calendar at index 0.
                return optionalCalendars;
            }
        }

        private readonly System.Globalization.Calendar _Calendar;
        private readonly System.Globalization.Calendar[] optionalCalendars;
	}
}
