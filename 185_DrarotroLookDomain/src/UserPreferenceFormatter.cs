/*
 * Turns dates, hour-based durations and enum members into display text according to a
 * UserPreferences object passed to the constructor. Assigning the preference runs ResetFormats,
 * which caches the day, month and year custom format strings that Format(DateTime) later joins in
 * the preferred order. Format(double, FieldTypeEnum) treats its input as hours, converts it
 * through GetValueForUnit and, when sub-units are shown, splits off the fraction with
 * SplitDurationForUnits. FormatStaticValue reads the CaptionAttribute on an enum member and may
 * pass its LanguageId to an ITranslator resolved from DomainRepository.Container. When the
 * preference is null or lacks the month-name or leading-zero setting, both Format overloads fall
 * back to the value's own ToString.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using Microsoft.Practices.Unity;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.Domain {
    public class UserPreferenceFormatter {
        /// <summary>
        /// These defaults stay in force when a null preference is given. A lone custom specifier
        /// carries a leading % so .NET reads it as a custom pattern rather than a standard one such
        /// as "d" (short date).
        /// </summary>
        private string dayFormat = "%d";
        private string monthFormat = "MMM";
        private string yearFormat = "yyy";

        private UserPreferences _preference;
        private UserPreferences Preference {
            get { return _preference; }
            // Every assignment recomputes the cached formats, so they always match the current
            // preference; only the constructor assigns it.
            set {
                _preference = value;
                ResetFormats();
            }
        }

        /// <summary>
        /// Both Format overloads skip custom formatting when this is true. It dereferences
        /// Preference, so callers check that for null first.
        /// </summary>
        private bool  IsNullUserPreferece() {
            return (Preference.UseMonthNames == null) || (Preference.UseLeadingZeroes == null);
        }

        public UserPreferenceFormatter(UserPreferences up) {
            Preference = up;
        }

        private void ResetFormats() {
            if (_preference == null) {
                return;
            }

            // Month names win whenever UseMonthNames is unset or true; only with names off does
            // UseLeadingZeroes choose between "MM" (03) and "%M" (3).
            if ((Preference.UseMonthNames == null) || (Preference.UseMonthNames == true)) {
                monthFormat = @"MMM";
            }
            else if ((Preference.UseLeadingZeroes == null) || (Preference.UseLeadingZeroes == true)) {
                monthFormat = @"MM";
            }
            else {
                monthFormat = @"%M";
            }

            if ((Preference.FourDigitYear == null) || (Preference.FourDigitYear == true)) {
                // "yyy" pads to at least three digits, so a four-digit year prints in full; "yy"
                // keeps only the last two.
                yearFormat = @"yyy";
            }
            else {
                yearFormat = @"yy";
            }

            if ((Preference.UseLeadingZeroes == null) || (Preference.UseLeadingZeroes == true)) {
                dayFormat = @"dd";
            }
            else {
                dayFormat = @"%d";
            }
        }

        /// <summary>
        /// A count of 0 or 1 gives fixed-point with that many digits. A count of 2 gives "F", which
        /// uses the current culture's default decimal digits. Any other count gives the empty
        /// format, which prints in general format.
        /// </summary>
        private string GetFormatString(int decimalCount) {
            switch (decimalCount) {
                case 0:
                    return "F0";
                case 1:
                    return "F1";
                case 2:
                    return "F";
                default:
                    return "";
           }
        }


        /// <summary>
        /// Returns the next smaller unit used for the remainder of a split duration; for example,
        /// Day gives Hour. Minute has no smaller unit, so it falls to the default and yields Hour.
        /// </summary>
        private DurationQuantityTypeEnum GetSubUnit(DurationQuantityTypeEnum durationQuantityType) {
            switch (durationQuantityType) {
                case DurationQuantityTypeEnum.QT_Hour:
                    return DurationQuantityTypeEnum.QT_Minute;
                case DurationQuantityTypeEnum.QT_Day:
                    return DurationQuantityTypeEnum.QT_Hour;
                case DurationQuantityTypeEnum.QT_Week:
                    return DurationQuantityTypeEnum.QT_Day;
                case DurationQuantityTypeEnum.QT_Month:
                    return DurationQuantityTypeEnum.QT_Week;
                case DurationQuantityTypeEnum.QT_Year:
                    return DurationQuantityTypeEnum.QT_Month;
                default:
                    return DurationQuantityTypeEnum.QT_Hour;
            }
        }



      	/// <summary>
      	/// One-letter suffixes are appended after numbers; minutes use "n" so they stay distinct
      	/// from months' "m". Unknown values get no suffix.
      	/// </summary>
      	private static string GetUnitLabel(DurationQuantityTypeEnum durationType) {
        	switch (durationType) {
           		case DurationQuantityTypeEnum.QT_Minute:
           			return "n";

           		case DurationQuantityTypeEnum.QT_Hour:
           			return "h";

           		case DurationQuantityTypeEnum.QT_Day:
           			return "d";

           		case DurationQuantityTypeEnum.QT_Week:
           			return "w";

           		case DurationQuantityTypeEnum.QT_Month:
           			return "m";

           		case DurationQuantityTypeEnum.QT_Year:
           			return "y";

           		default:
        			return string.Empty;
        	}
        }


		/// <summary>
		/// Converts aDuration from hours into durationQuantityType. With split on, the whole units
		/// stay in aDuration and the fraction goes to subUnits in the next smaller unit. Example:
		/// 30 hours as days with 8 hours per day is 3.75, so aDuration becomes 3 and subUnits 0.75
		/// * 8 = 6 hours. With split off, subUnits is left untouched.
		/// </summary>
		private void SplitDurationForUnits(ref double aDuration, ref double subUnits, DurationQuantityTypeEnum durationQuantityType, bool split) {
			aDuration = GetValueForUnit(aDuration, durationQuantityType);
			if (!split) {
				return;
			}

			double totalUnits = System.Math.Floor(aDuration);
			subUnits          = GetSubunitValue(aDuration - totalUnits, durationQuantityType);
			aDuration         = totalUnits;
		}


		/// <summary>
		/// Turns a fraction of one unit into an amount of the next smaller unit. It multiplies by
		/// the hours in one unit and, for sub-units of a day or larger, divides back by the hours
		/// in a sub-unit. Example: 0.5 week with 40 hours per week and 8 per day gives 20 hours,
		/// then 2.5 days.
		/// </summary>
		private double GetSubunitValue(double units, DurationQuantityTypeEnum durationQuantityType) {
			DurationQuantityTypeEnum subunits = GetSubUnit(durationQuantityType);

			switch (subunits) {
				case DurationQuantityTypeEnum.QT_Minute:
					return units * 60;

				case DurationQuantityTypeEnum.QT_Hour:
					// HoursPerDay and the other hours-per fields are read with .Value, so each
					// must be set or InvalidOperationException is thrown.
					return units * Preference.HoursPerDay.Value;

				case DurationQuantityTypeEnum.QT_Day:
					return GetValueForUnit(units * Preference.HoursPerWeek.Value, DurationQuantityTypeEnum.QT_Day);

				case DurationQuantityTypeEnum.QT_Week:
					return GetValueForUnit(units * Preference.HoursPerMonth.Value, DurationQuantityTypeEnum.QT_Week);

				case DurationQuantityTypeEnum.QT_Month:
					return GetValueForUnit(units * Preference.HoursPerYear.Value, DurationQuantityTypeEnum.QT_Month);
				default:
					return 0;
			}
		}


		/// <summary>
		/// The input is in hours. Hour, and any unit without a case (Minute included), return it
		/// unchanged; the others divide by the hours in one such unit, e.g. 80 hours with 40 hours
		/// per week is 2 weeks. A zero divisor yields infinity or NaN rather than an exception,
		/// since this is double arithmetic.
		/// </summary>
		private double GetValueForUnit(double aDuration, DurationQuantityTypeEnum unitType) {
			switch (unitType) {
				case DurationQuantityTypeEnum.QT_Hour:
					return aDuration;

				case DurationQuantityTypeEnum.QT_Day:
					return aDuration / Preference.HoursPerDay.Value;

				case DurationQuantityTypeEnum.QT_Week:
					return aDuration / Preference.HoursPerWeek.Value;

				case DurationQuantityTypeEnum.QT_Month:
					return aDuration / Preference.HoursPerMonth.Value;

				case DurationQuantityTypeEnum.QT_Year:
					return aDuration / Preference.HoursPerYear.Value;

				default: 
					return aDuration;
			}
		}

		/// <summary>
		/// Only an explicit true gives two-digit hours; inside Format the earlier null check
		/// already guarantees UseLeadingZeroes is set. 12-hour time uses h, any other format uses
		/// H.
		/// </summary>
		private string GetHourFormat(TimeFormatEnum aFormat) {
			if(Preference.UseLeadingZeroes == true) {
				if(aFormat == TimeFormatEnum.tf12Hour) {
					return "hh";

				}else{
					return "HH";
				}
			}else{
				if(aFormat == TimeFormatEnum.tf12Hour) {
					return "%h";

				}else{
					return "%H";
				}
			}

		}

		/// <summary>
		/// Minutes follow the same leading-zero setting as hours.
		/// </summary>
		private string GetMinuteFormat() {
			if(Preference.UseLeadingZeroes == true) {
				return "mm";
			}

			return "%m";
		}


		public string Format(DateTime aDate) {
			if(Preference == null) {
				return aDate.ToString();
			}

			if (IsNullUserPreferece()) {
				return aDate.ToString();
			}

			// Each part is formatted on its own and joined with a literal separator, so the
			// culture's date separator applies only when DateSeparator is null or empty.
			string aDayString   = aDate.ToString(dayFormat);
			string aMonthString = aDate.ToString(monthFormat);
			string aYearString  = aDate.ToString(yearFormat);
			string aDateSep     = string.IsNullOrEmpty(Preference.DateSeparator) ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator : Preference.DateSeparator;

			StringBuilder dateBuilder = new StringBuilder();		
			// A DateOrder outside the three cases leaves the date part empty, and any time text
			// then begins with the space.
			switch (Preference.DateOrder) {
				case DateOrderEnum.doDMY:
		    		dateBuilder.Append(aDayString).Append(aDateSep).Append(aMonthString).Append(aDateSep).Append(aYearString).ToString();
					break;

				case DateOrderEnum.doMDY:
		    		dateBuilder.Append(aMonthString).Append(aDateSep).Append(aDayString).Append(aDateSep).Append(aYearString).ToString();
					break;

				case DateOrderEnum.doYMD:
		    		dateBuilder.Append(aYearString).Append(aDateSep).Append(aMonthString).Append(aDateSep).Append(aDayString).ToString();
					break;
			}

			// The time separator always comes from the current culture. ShowMinutes must be set,
			// and the AM/PM designator is added only for 12-hour time.
			if (Preference.TimeFormat != TimeFormatEnum.tfDontShowTime) {
				dateBuilder.Append(" ");
				String timeSep  = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;

		    	dateBuilder.Append(aDate.ToString(GetHourFormat(Preference.TimeFormat)));

		    	if (Preference.ShowMinutes.Value) {
					dateBuilder.Append(timeSep).Append(aDate.ToString(GetMinuteFormat()));
		    	}

			    if (Preference.TimeFormat == TimeFormatEnum.tf12Hour) {
			    	dateBuilder.Append(" ").Append(aDate.ToString("tt"));
			    }

			}

			return dateBuilder.ToString();
		}

		/// <summary>
		/// aDuration is in hours. FT_DURATION selects the Duration settings; every other field type
		/// uses the TimeUnit settings. The bool and count settings are read with .Value wherever
		/// they are used, so they must be set.
		/// </summary>
		public string Format(double aDuration, FieldTypeEnum aFieldType) {
            if (Preference == null) {
		            return aDuration.ToString();
		    }

            if (IsNullUserPreferece()) {
                return aDuration.ToString();
			}

		    bool? unitsOnInd      = aFieldType == FieldTypeEnum.FT_DURATION ? Preference.ShowDuration : Preference.ShowTimeUnits;
		    bool? splitOnInd      = aFieldType == FieldTypeEnum.FT_DURATION ? Preference.ShowDurationSubUnits : Preference.ShowTimeSubUnits;
		    var  aQuantityType    = aFieldType == FieldTypeEnum.FT_DURATION ? Preference.DurationQuantityType : Preference.TimeUnitQuantityType;
		    var  aDecimalCount    = aFieldType == FieldTypeEnum.FT_DURATION ? Preference.DurationDecimalCount : Preference.TimeUnitsDecimalCount;

            var retBuilder = new StringBuilder();

			// With units off, only the converted number prints; e.g. 30 hours as days with 8 hours
			// per day and 0 decimals prints "4".
			if (!unitsOnInd.Value) {

                aDuration = GetValueForUnit(aDuration, aQuantityType);  
               	retBuilder.Append(aDuration.ToString(GetFormatString(aDecimalCount.Value)));

			}else{
				double subunitsDuration = 0;
				SplitDurationForUnits(ref aDuration, ref subunitsDuration, aQuantityType, splitOnInd.Value);
				string unitDesignator = GetUnitLabel(aQuantityType);

				
				// Split output prints whole units without decimals and adds the sub-unit part only
				// when it is positive. With 8 hours per day and 0 decimals, 30 hours in days gives
				// "3d 6h", while 32 hours gives just "4d".
				if (splitOnInd.Value) {
					retBuilder.Append(aDuration.ToString("F0")).Append(unitDesignator);

					if(subunitsDuration > 0) {
						string subUnitDesignator = GetUnitLabel(GetSubUnit(aQuantityType));
						retBuilder.Append(" ").Append(subunitsDuration.ToString(GetFormatString(aDecimalCount.Value))).Append(subUnitDesignator);
					}
	            }else{
					retBuilder.Append(aDuration.ToString(GetFormatString(aDecimalCount.Value))).Append(unitDesignator);
	            }
			}

		    return retBuilder.ToString();
		}

	    /// <summary>
	    /// Expects an enum member: it looks up the field named by value.ToString(), so a null
	    /// value, or one that names no declared member, fails before any caption is read. A member
	    /// without CaptionAttribute, such as FieldTypeEnum.FT_TEXT, returns its name. One with a
	    /// LanguageId, such as ActivityStatusEnum.TK_Active, is translated. Otherwise the Caption
	    /// text is returned.
	    /// </summary>
	    public string FormatStaticValue(Object value) {
		    Type enumType = value.GetType();
		    System.Reflection.FieldInfo fieldInfo = enumType.GetField(value.ToString());
		    CaptionAttribute[] attribs = fieldInfo.GetCustomAttributes(typeof(CaptionAttribute), false) as CaptionAttribute[];

		    if (attribs.Length == 0) {
		        return value.ToString();
		    }

		    if (!string.IsNullOrEmpty(attribs[0].LanguageId)) { 
		        return TranslateId(attribs[0]);
		    }

			return attribs[0].Caption;
		}

	    /// <summary>
	    /// Falls back to the untranslated Caption when DomainRepository.Container is null or
	    /// resolves no ITranslator. Otherwise the translator's result for the LanguageId is
	    /// returned as is.
	    /// </summary>
	    private string TranslateId(CaptionAttribute attrib) {
			if (DomainRepository.Container == null) {
				return attrib.Caption;
			}

			var translator = DomainRepository.Container.Resolve<ITranslator>();
			if (translator == null) {
				return attrib.Caption;
			}

		    return translator.Translate(attrib.LanguageId);
		}
    }
}
