/*
 * Holds the replaceable UI strings used by calendar forms: form headers, field captions, button
 * captions, unit and ordinal words, and recurrence description patterns. Each string lives under
 * one key in a StateBag that is created lazily. Every getter falls back to a hard-coded default
 * when its key is absent, and every setter removes the key when given that same default, so
 * through the setters the bag holds only overrides. The IStateManager members let an owning
 * control track, save and restore that bag across postbacks, and ShouldSerialize reports whether
 * any entry exists. SaveToXml and LoadFromXml copy all the strings to and from a flat XML file
 * under a Localization root, using the view state keys as element names.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Xml;
using Converters;
namespace IxvoTran.Scheduling.WebForms {
    /// <summary>
    /// Implementing IStateManager lets an owning control fold these strings into its own view
    /// state. Under that contract the owner calls TrackViewState before the changes it wants
    /// persisted, calls SaveViewState when saving state, and calls LoadViewState with that saved
    /// object on the next request.
    /// </summary>
    [Description("A container of localized strings, used by various UI elements accross the Calendar.")]
    public class LocalizationInfo : IStateManager {
        /// <summary>
        /// Nothing is set up here because the StateBag is created on first access through
        /// ViewState. A fresh instance therefore reports every property at its default, and
        /// ShouldSerialize returns false.
        /// </summary>
        public LocalizationInfo() {
        }
        /// <summary>
        /// The DefaultValue literal, the getter fallback and the setter comparison must all hold
        /// exactly the same text. If they drift apart, design tools treat one string as the default
        /// while the setter still stores it as an override.
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("The string to be displayed in the header of the New item form.")]
        [DefaultValue("New Appointment")]
        public string NewFormHeader {
            // Indexing a StateBag with an absent key yields null, the cast keeps it null, and ??
            // substitutes the default. Before any assignment this returns "New Appointment".
            get => (string)ViewState["newFormHeader"] ?? "New Appointment";
            set {
                // The comparison is ordinal and case-sensitive. Assigning "New Appointment"
                // deletes the key, while "new appointment" or "New Appointment " with a trailing
                // space is kept as an override and later returned exactly as written.
                if (value == "New Appointment") {
                    // Removing instead of storing keeps default values out of the bag. That keeps
                    // the saved view state smaller and means ShouldSerialize counts only real
                    // overrides.
                    ViewState.Remove("newFormHeader");
                } else {
                    // Any other string, including an empty one, is stored here and from then on
                    // replaces the default in the getter.
                    ViewState["newFormHeader"] = value;
                }
            }
        }
        /// <summary>
        /// EditFormHeader and every property after it repeat the NewFormHeader scheme, each with
        /// its own key. Each key is also the element name that SaveToXml writes and LoadFromXml
        /// reads, so renaming a key means changing all three places and makes older files
        /// unreadable for that string.
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("The string to be displayed in the header of the Edit item form.")]
        [DefaultValue("Edit Appointment")]
        public string EditFormHeader {
            // With "editFormHeader" absent this yields "Edit Appointment". After EditFormHeader =
            // "Modify" it yields "Modify" until it is assigned "Edit Appointment" again, which
            // removes the key.
            get => (string)ViewState["editFormHeader"] ?? "Edit Appointment";
            set {
                if (value == "Edit Appointment") {
                    ViewState.Remove("editFormHeader");
                } else {
                    ViewState["editFormHeader"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string to be displayed in the header of the New recurrence form.")]
        [DefaultValue("New Recurrence")]
        public string NewRecurrenceFormHeader {
            get => (string)ViewState["newRecurrenceFormHeader"] ?? "New Recurrence";
            set {
                // This default differs from NewFormHeader's default only in its second word, so
                // each setter must compare against its own literal. A setter copied without
                // updating the literal would keep storing this property's default as an override.
                if (value == "New Recurrence") {
                    ViewState.Remove("newRecurrenceFormHeader");
                } else {
                    ViewState["newRecurrenceFormHeader"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string to be displayed in the header of the Edit recurrence form.")]
        [DefaultValue("Edit Recurrence")]
        public string EditRecurrenceFormHeader {
            get => (string)ViewState["editRecurrenceFormHeader"] ?? "Edit Recurrence";
            set {
                if (value == "Edit Recurrence") {
                    ViewState.Remove("editRecurrenceFormHeader");
                } else {
                    ViewState["editRecurrenceFormHeader"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string to be displayed in the header of the Cue items form.")]
        [DefaultValue("Cue items")]
        public string CueFormHeader {
            // The default keeps a lowercase second word, "Cue items". Because the setter compares
            // exactly, "Cue Items" is stored as an override.
            get => (string)ViewState["cueFormHeader"] ?? "Cue items";
            set {
                if (value == "Cue items") {
                    ViewState.Remove("cueFormHeader");
                } else {
                    ViewState["cueFormHeader"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'date' caption.")]
        [DefaultValue("Date")]
        public string DateCaption {
            get => (string)ViewState["dateCaption"] ?? "Date";
            set {
                if (value == "Date") {
                    ViewState.Remove("dateCaption");
                } else {
                    ViewState["dateCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'dates' caption.")]
        [DefaultValue("Dates")]
        public string DatesCaption {
            // The keys "dateCaption" and "datesCaption" differ by one letter. Nothing ties a key
            // to its property except these literals, so mixing them up in SaveToXml or LoadFromXml
            // would silently swap the singular and plural captions.
            get => (string)ViewState["datesCaption"] ?? "Dates";
            set {
                if (value == "Dates") {
                    ViewState.Remove("datesCaption");
                } else {
                    ViewState["datesCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'subject' caption.")]
        [DefaultValue("Subject")]
        public string SubjectCaption {
            get => (string)ViewState["subjectCaption"] ?? "Subject";
            set {
                if (value == "Subject") {
                    ViewState.Remove("subjectCaption");
                } else {
                    ViewState["subjectCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'start time' caption.")]
        [DefaultValue("Start time")]
        public string StartTimeCaption {
            // Example: after StartTimeCaption = "Begins", the bag holds startTimeCaption with the
            // text Begins, and SaveToXml writes that text. A later assignment of "Start time"
            // deletes the entry, and the getter falls back again.
            get => (string)ViewState["startTimeCaption"] ?? "Start time";
            set {
                if (value == "Start time") {
                    ViewState.Remove("startTimeCaption");
                } else {
                    ViewState["startTimeCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'end time' caption.")]
        [DefaultValue("End time")]
        public string EndTimeCaption {
            // Pairs with StartTimeCaption under a separate key, so overriding one caption leaves
            // the other at its default.
            get => (string)ViewState["endTimeCaption"] ?? "End time";
            set {
                if (value == "End time") {
                    ViewState.Remove("endTimeCaption");
                } else {
                    ViewState["endTimeCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'all day event' caption.")]
        [DefaultValue("All day event")]
        public string AllDayEventCaption {
            // The default is a three-word phrase. Matching it requires the exact spacing and
            // lowercase letters shown, or the value is kept as an override.
            get => (string)ViewState["allDayEventCaption"] ?? "All day event";
            set {
                if (value == "All day event") {
                    ViewState.Remove("allDayEventCaption");
                } else {
                    ViewState["allDayEventCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'reminder' caption.")]
        [DefaultValue("Reminder")]
        public string ReminderCaption {
            get => (string)ViewState["reminderCaption"] ?? "Reminder";
            set {
                if (value == "Reminder") {
                    ViewState.Remove("reminderCaption");
                } else {
                    ViewState["reminderCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'details' caption.")]
        [DefaultValue("Details")]
        public string DetailsCaption {
            // Like every caption, this returns whatever string was stored last. The class does no
            // trimming or validation, so leading or trailing spaces survive into the UI text.
            get => (string)ViewState["detailsCaption"] ?? "Details";
            set {
                if (value == "Details") {
                    ViewState.Remove("detailsCaption");
                } else {
                    ViewState["detailsCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'contacts' caption.")]
        [DefaultValue("Contacts")]
        public string ContactsCaption {
            get => (string)ViewState["contactsCaption"] ?? "Contacts";
            set {
                if (value == "Contacts") {
                    ViewState.Remove("contactsCaption");
                } else {
                    ViewState["contactsCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'today' caption.")]
        [DefaultValue("Today")]
        public string TodayCaption {
            get => (string)ViewState["todayCaption"] ?? "Today";
            set {
                if (value == "Today") {
                    ViewState.Remove("todayCaption");
                } else {
                    ViewState["todayCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'location' caption.")]
        [DefaultValue("Location")]
        public string LocationCaption {
            // A value restored by LoadViewState for "locationCaption" is returned here just like
            // one set through the setter, because both write to the same StateBag entry.
            get => (string)ViewState["locationCaption"] ?? "Location";
            set {
                if (value == "Location") {
                    ViewState.Remove("locationCaption");
                } else {
                    ViewState["locationCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'pattern' caption.")]
        [DefaultValue("Pattern")]
        public string PatternCaption {
            get => (string)ViewState["patternCaption"] ?? "Pattern";
            set {
                if (value == "Pattern") {
                    ViewState.Remove("patternCaption");
                } else {
                    ViewState["patternCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'range' caption.")]
        [DefaultValue("Range of recurrence")]
        public string RangeCaption {
            // The stored key follows the property name, while the default text reads "Range of
            // recurrence". XML files therefore carry this caption in an element named
            // rangeCaption.
            get => (string)ViewState["rangeCaption"] ?? "Range of recurrence";
            set {
                if (value == "Range of recurrence") {
                    ViewState.Remove("rangeCaption");
                } else {
                    ViewState["rangeCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing an 'every' caption.")]
        [DefaultValue("Every")]
        public string EveryCaption {
            get => (string)ViewState["everyCaption"] ?? "Every";
            set {
                if (value == "Every") {
                    ViewState.Remove("everyCaption");
                } else {
                    ViewState["everyCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing an 'of every' caption.")]
        [DefaultValue("of every")]
        public string OfEveryCaption {
            // The default begins in lowercase. The setter compares exactly, so "Of every" is
            // stored as an override rather than treated as the default.
            get => (string)ViewState["ofEveryCaption"] ?? "of every";
            set {
                if (value == "of every") {
                    ViewState.Remove("ofEveryCaption");
                } else {
                    ViewState["ofEveryCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'start' caption.")]
        [DefaultValue("Start")]
        public string StartCaption {
            get => (string)ViewState["startCaption"] ?? "Start";
            set {
                if (value == "Start") {
                    ViewState.Remove("startCaption");
                } else {
                    ViewState["startCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'no end' caption.")]
        [DefaultValue("No end date")]
        public string NoEndCaption {
            // The default text "No end date" is longer than the property name suggests. All three
            // copies of that literal must change together.
            get => (string)ViewState["noEndCaption"] ?? "No end date";
            set {
                if (value == "No end date") {
                    ViewState.Remove("noEndCaption");
                } else {
                    ViewState["noEndCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'end after' caption.")]
        [DefaultValue("End after")]
        public string EndAfterCaption {
            get => (string)ViewState["endAfterCaption"] ?? "End after";
            set {
                if (value == "End after") {
                    ViewState.Remove("endAfterCaption");
                } else {
                    ViewState["endAfterCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'end date' caption.")]
        [DefaultValue("End by")]
        public string EndDateCaption {
            // The property and key mention an end date, but the default is "End by". The
            // DefaultValue attribute repeats that text, so edit all three copies at once.
            get => (string)ViewState["endDateCaption"] ?? "End by";
            set {
                if (value == "End by") {
                    ViewState.Remove("endDateCaption");
                } else {
                    ViewState["endDateCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string to be displayed as a caption for a 'save' button.")]
        [DefaultValue("Save")]
        public string SaveButtonCaption {
            // Button captions follow the same override scheme. An empty string is a valid override
            // and comes back empty; it is not replaced by the default.
            get => (string)ViewState["saveButtonCaption"] ?? "Save";
            set {
                if (value == "Save") {
                    ViewState.Remove("saveButtonCaption");
                } else {
                    ViewState["saveButtonCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string to be displayed as a caption for a 'options' button.")]
        [DefaultValue("Options")]
        public string OptionsButtonCaption {
            get => (string)ViewState["optionsButtonCaption"] ?? "Options";
            set {
                if (value == "Options") {
                    ViewState.Remove("optionsButtonCaption");
                } else {
                    ViewState["optionsButtonCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string to be displayed as a caption for a 'cancel' button.")]
        [DefaultValue("Cancel")]
        public string CancelButtonCaption {
            // Example: CancelButtonCaption = "" stores an empty entry, ShouldSerialize turns true,
            // and SaveToXml writes an empty cancelButtonCaption element. Assigning "Cancel" clears
            // the entry again.
            get => (string)ViewState["cancelButtonCaption"] ?? "Cancel";
            set {
                if (value == "Cancel") {
                    ViewState.Remove("cancelButtonCaption");
                } else {
                    ViewState["cancelButtonCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string to be displayed as a caption for a 'recurrence' button.")]
        [DefaultValue("Recurrence")]
        public string RecurrenceButtonCaption {
            get => (string)ViewState["recurrenceButtonCaption"] ?? "Recurrence";
            set {
                if (value == "Recurrence") {
                    ViewState.Remove("recurrenceButtonCaption");
                } else {
                    ViewState["recurrenceButtonCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string to be displayed as a caption for a 'delete' button.")]
        [DefaultValue("Delete")]
        public string DeleteButtonCaption {
            // Each button caption has its own key, so the five captions can be overridden in any
            // combination without affecting one another.
            get => (string)ViewState["deleteButtonCaption"] ?? "Delete";
            set {
                if (value == "Delete") {
                    ViewState.Remove("deleteButtonCaption");
                } else {
                    ViewState["deleteButtonCaption"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'seconds' value.")]
        [DefaultValue("seconds")]
        public string SecondsValue {
            // Do not confuse this with SecondValue below. "secondsValue" holds the plural word
            // seconds and "secondValue" holds the ordinal word second, and the two keys differ by
            // a single letter.
            get => (string)ViewState["secondsValue"] ?? "seconds";
            set {
                if (value == "seconds") {
                    ViewState.Remove("secondsValue");
                } else {
                    ViewState["secondsValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'minute' value.")]
        [DefaultValue("minute")]
        public string MinuteValue {
            // The singular and plural unit words are kept as separate strings, so a translation
            // can supply both forms instead of relying on a suffix.
            get => (string)ViewState["minuteValue"] ?? "minute";
            set {
                if (value == "minute") {
                    ViewState.Remove("minuteValue");
                } else {
                    ViewState["minuteValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'minutes' value.")]
        [DefaultValue("minutes")]
        public string MinutesValue {
            get => (string)ViewState["minutesValue"] ?? "minutes";
            set {
                if (value == "minutes") {
                    ViewState.Remove("minutesValue");
                } else {
                    ViewState["minutesValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'hour' value.")]
        [DefaultValue("hour")]
        public string HourValue {
            // Singular partner of HoursValue. The defaults "hour" and "hours" are both lowercase,
            // and each is compared exactly by its own setter.
            get => (string)ViewState["hourValue"] ?? "hour";
            set {
                if (value == "hour") {
                    ViewState.Remove("hourValue");
                } else {
                    ViewState["hourValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'hours' value.")]
        [DefaultValue("hours")]
        public string HoursValue {
            get => (string)ViewState["hoursValue"] ?? "hours";
            set {
                if (value == "hours") {
                    ViewState.Remove("hoursValue");
                } else {
                    ViewState["hoursValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'day' value.")]
        [DefaultValue("day")]
        public string DayValue {
            // Singular partner of DaysValue. The keys "dayValue" and "daysValue" differ by one
            // letter and must not be swapped in the XML methods.
            get => (string)ViewState["dayValue"] ?? "day";
            set {
                if (value == "day") {
                    ViewState.Remove("dayValue");
                } else {
                    ViewState["dayValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'days' value.")]
        [DefaultValue("days")]
        public string DaysValue {
            get => (string)ViewState["daysValue"] ?? "days";
            set {
                if (value == "days") {
                    ViewState.Remove("daysValue");
                } else {
                    ViewState["daysValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'weeks' value.")]
        [DefaultValue("weeks")]
        public string WeeksValue {
            // Plural unit word under the key "weeksValue". As with the other unit words,
            // overriding it changes only the text the getter returns.
            get => (string)ViewState["weeksValue"] ?? "weeks";
            set {
                if (value == "weeks") {
                    ViewState.Remove("weeksValue");
                } else {
                    ViewState["weeksValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'month' value.")]
        [DefaultValue("month")]
        public string MonthValue {
            get => (string)ViewState["monthValue"] ?? "month";
            set {
                if (value == "month") {
                    ViewState.Remove("monthValue");
                } else {
                    ViewState["monthValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'daily' value.")]
        [DefaultValue("Daily")]
        public string DailyValue {
            // The Daily, Weekly, Monthly and Yearly defaults are capitalized, unlike the lowercase
            // unit words above. Each setter checks its own exact literal.
            get => (string)ViewState["dailyValue"] ?? "Daily";
            set {
                if (value == "Daily") {
                    ViewState.Remove("dailyValue");
                } else {
                    ViewState["dailyValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'weekly' value.")]
        [DefaultValue("Weekly")]
        public string WeeklyValue {
            get => (string)ViewState["weeklyValue"] ?? "Weekly";
            set {
                if (value == "Weekly") {
                    ViewState.Remove("weeklyValue");
                } else {
                    ViewState["weeklyValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'monthly' value.")]
        [DefaultValue("Monthly")]
        public string MonthlyValue {
            get => (string)ViewState["monthlyValue"] ?? "Monthly";
            set {
                if (value == "Monthly") {
                    ViewState.Remove("monthlyValue");
                } else {
                    ViewState["monthlyValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'yearly' value.")]
        [DefaultValue("Yearly")]
        public string YearlyValue {
            get => (string)ViewState["yearlyValue"] ?? "Yearly";
            set {
                if (value == "Yearly") {
                    ViewState.Remove("yearlyValue");
                } else {
                    ViewState["yearlyValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'interval' value.")]
        [DefaultValue("By time interval")]
        public string IntervalValue {
            // The default "By time interval" is worded differently from the key. An XML file
            // stores it in an element named intervalValue.
            get => (string)ViewState["intervalValue"] ?? "By time interval";
            set {
                if (value == "By time interval") {
                    ViewState.Remove("intervalValue");
                } else {
                    ViewState["intervalValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'first' value.")]
        [DefaultValue("first")]
        public string FirstValue {
            // The ordinal words first through fourth and last are stored as separate strings. This
            // class only stores them and does no ordering or numbering itself.
            get => (string)ViewState["firstValue"] ?? "first";
            set {
                if (value == "first") {
                    ViewState.Remove("firstValue");
                } else {
                    ViewState["firstValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'second' value.")]
        [DefaultValue("second")]
        public string SecondValue {
            get => (string)ViewState["secondValue"] ?? "second";
            set {
                if (value == "second") {
                    ViewState.Remove("secondValue");
                } else {
                    ViewState["secondValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'third' value.")]
        [DefaultValue("third")]
        public string ThirdValue {
            get => (string)ViewState["thirdValue"] ?? "third";
            set {
                if (value == "third") {
                    ViewState.Remove("thirdValue");
                } else {
                    ViewState["thirdValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'fourth' value.")]
        [DefaultValue("fourth")]
        public string FourthValue {
            get => (string)ViewState["fourthValue"] ?? "fourth";
            set {
                if (value == "fourth") {
                    ViewState.Remove("fourthValue");
                } else {
                    ViewState["fourthValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'last' value.")]
        [DefaultValue("last")]
        public string LastValue {
            // The default is lowercase "last". Assigning "Last" keeps a stored override that
            // differs from the default only in case.
            get => (string)ViewState["lastValue"] ?? "last";
            set {
                if (value == "last") {
                    ViewState.Remove("lastValue");
                } else {
                    ViewState["lastValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'weekend' value.")]
        [DefaultValue("weekend")]
        public string WeekendValue {
            // The keys "weekendValue" and "weekdayValue" differ in two letters. Keep them distinct
            // when editing the save and load lists below.
            get => (string)ViewState["weekendValue"] ?? "weekend";
            set {
                if (value == "weekend") {
                    ViewState.Remove("weekendValue");
                } else {
                    ViewState["weekendValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The string representing a 'weekday' value.")]
        [DefaultValue("weekday")]
        public string WeekdayValue {
            get => (string)ViewState["weekdayValue"] ?? "weekday";
            set {
                if (value == "weekday") {
                    ViewState.Remove("weekdayValue");
                } else {
                    ViewState["weekdayValue"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The pattern used for daily recurrences with DailyRecurrence set to ByDayInterval and Days value equalst to 1.")]
        [DefaultValue("Occurs every day")]
        public string RecurrenceDailyOnePattern {
            // Pattern strings are stored and returned verbatim, brackets included. This class
            // performs no token replacement, so any bracketed token in an override reaches callers
            // unchanged.
            get => (string)ViewState["recurrenceDailyOnePattern"] ?? "Occurs every day";
            set {
                if (value == "Occurs every day") {
                    ViewState.Remove("recurrenceDailyOnePattern");
                } else {
                    ViewState["recurrenceDailyOnePattern"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The pattern used for daily recurrences with DailyRecurrence set to ByDayInterval and Days value is more than to 1.")]
        [DefaultValue("Occurs every [Days] days")]
        public string RecurrenceDailyTwoPattern {
            get => (string)ViewState["recurrenceDailyTwoPattern"] ?? "Occurs every [Days] days";
            set {
                // Example: setting "Every [Days] days" stores that text, while setting "Occurs
                // every [Days] days" removes the key because it matches the default character for
                // character, brackets included.
                if (value == "Occurs every [Days] days") {
                    ViewState.Remove("recurrenceDailyTwoPattern");
                } else {
                    ViewState["recurrenceDailyTwoPattern"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The pattern used for daily recurrences with DailyRecurrence set to EveryWorkday.")]
        [DefaultValue("Occurs every weekday")]
        public string RecurrenceDailyThreePattern {
            get => (string)ViewState["recurrenceDailyThreePattern"] ?? "Occurs every weekday";
            set {
                if (value == "Occurs every weekday") {
                    ViewState.Remove("recurrenceDailyThreePattern");
                } else {
                    ViewState["recurrenceDailyThreePattern"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The pattern used for daily recurrences with DailyRecurrence set to EveryWeekend.")]
        [DefaultValue("Occurs every weekend day")]
        public string RecurrenceDailyFourPattern {
            // The default ends in "weekend day", two words. A value such as "Occurs every
            // weekend-day" does not match and is stored.
            get => (string)ViewState["recurrenceDailyFourPattern"] ?? "Occurs every weekend day";
            set {
                if (value == "Occurs every weekend day") {
                    ViewState.Remove("recurrenceDailyFourPattern");
                } else {
                    ViewState["recurrenceDailyFourPattern"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The pattern used for weekly recurrences with Weeks value set to 1.")]
        [DefaultValue("Occurs every [DaysOfWeek]")]
        public string RecurrenceWeeklyOnePattern {
            // The token [DaysOfWeek] appears in both weekly defaults. Here it is ordinary text
            // inside the string, compared like any other characters.
            get => (string)ViewState["recurrenceWeeklyOnePattern"] ?? "Occurs every [DaysOfWeek]";
            set {
                if (value == "Occurs every [DaysOfWeek]") {
                    ViewState.Remove("recurrenceWeeklyOnePattern");
                } else {
                    ViewState["recurrenceWeeklyOnePattern"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The pattern used for weekly recurrences with Weeks value set to more than 1.")]
        [DefaultValue("Occurs every [Weeks] weeks on [DaysOfWeek]")]
        public string RecurrenceWeeklyTwoPattern {
            // This default carries two tokens, [Weeks] and [DaysOfWeek]. An override may drop or
            // reorder them and is still stored as given.
            get => (string)ViewState["recurrenceWeeklyTwoPattern"] ?? "Occurs every [Weeks] weeks on [DaysOfWeek]";
            set {
                if (value == "Occurs every [Weeks] weeks on [DaysOfWeek]") {
                    ViewState.Remove("recurrenceWeeklyTwoPattern");
                } else {
                    ViewState["recurrenceWeeklyTwoPattern"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The pattern used for monthly recurrences with MonthlyRecurrence set to ByDayNumber.")]
        [DefaultValue("Occurs day [DayOfMonth] of every [Months] month(s)")]
        public string RecurrenceMonthlyOnePattern {
            // The default contains "month(s)" with literal parentheses, and equality with the
            // setter literal requires them as well.
            get => (string)ViewState["recurrenceMonthlyOnePattern"] ?? "Occurs day [DayOfMonth] of every [Months] month(s)";
            set {
                if (value == "Occurs day [DayOfMonth] of every [Months] month(s)") {
                    ViewState.Remove("recurrenceMonthlyOnePattern");
                } else {
                    ViewState["recurrenceMonthlyOnePattern"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The pattern used for monthly recurrences with MonthlyRecurrence set to ByDayType.")]
        [DefaultValue("Occurs the [Occurrence] [Day] of every [Months] month(s)")]
        public string RecurrenceMonthlyTwoPattern {
            // [Occurrence] and [Day] appear here and in RecurrenceYearlyTwoPattern. Each pattern
            // has its own key, so overriding one leaves the other at its default.
            get => (string)ViewState["recurrenceMonthlyTwoPattern"] ?? "Occurs the [Occurrence] [Day] of every [Months] month(s)";
            set {
                if (value == "Occurs the [Occurrence] [Day] of every [Months] month(s)") {
                    ViewState.Remove("recurrenceMonthlyTwoPattern");
                } else {
                    ViewState["recurrenceMonthlyTwoPattern"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The pattern used for yearly recurrences with YearlyRecurrence set to SpecificDate.")]
        [DefaultValue("Occurs every [MonthOfYear] [DayOfMonth]")]
        public string RecurrenceYearlyOnePattern {
            // Tokens [MonthOfYear] and [DayOfMonth] appear in this order in the default. Any
            // reordering in an override is kept as written.
            get => (string)ViewState["recurrenceYearlyOnePattern"] ?? "Occurs every [MonthOfYear] [DayOfMonth]";
            set {
                if (value == "Occurs every [MonthOfYear] [DayOfMonth]") {
                    ViewState.Remove("recurrenceYearlyOnePattern");
                } else {
                    ViewState["recurrenceYearlyOnePattern"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The pattern used for yearly recurrences with YearlyRecurrence set to ByDayType.")]
        [DefaultValue("Occurs the [Occurrence] [Day] of [MonthOfYear]")]
        public string RecurrenceYearlyTwoPattern {
            get => (string)ViewState["recurrenceYearlyTwoPattern"] ?? "Occurs the [Occurrence] [Day] of [MonthOfYear]";
            set {
                if (value == "Occurs the [Occurrence] [Day] of [MonthOfYear]") {
                    ViewState.Remove("recurrenceYearlyTwoPattern");
                } else {
                    ViewState["recurrenceYearlyTwoPattern"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The pattern used for recurrences with RecurrencePattern set to TimeInterval.")]
        [DefaultValue("Occurs every [Interval.Days] days [Interval.Hours] hours [Interval.Minutes] minutes [Interval.Seconds] seconds")]
        public string RecurrenceIntervalPattern {
            // This is the longest default, repeated verbatim in the DefaultValue attribute, the
            // getter and the setter. A one-character mismatch among the three copies would make
            // the default itself be stored as an override.
            get => (string)ViewState["recurrenceIntervalPattern"] ?? "Occurs every [Interval.Days] days [Interval.Hours] hours [Interval.Minutes] minutes [Interval.Seconds] seconds";
            set {
                if (value == "Occurs every [Interval.Days] days [Interval.Hours] hours [Interval.Minutes] minutes [Interval.Seconds] seconds") {
                    ViewState.Remove("recurrenceIntervalPattern");
                } else {
                    ViewState["recurrenceIntervalPattern"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The pattern used for denoting the start date of a recurrence.")]
        [DefaultValue("effective [StartDate]")]
        public string RecurrenceStartDatePattern {
            // The key is spelled "recurrentStartDatePattern", not after the property, and the same
            // recurrent spelling is used by this and the next three properties. SaveToXml and
            // LoadFromXml use those same names, so XML files must too.
            get => (string)ViewState["recurrentStartDatePattern"] ?? "effective [StartDate]";
            set {
                if (value == "effective [StartDate]") {
                    ViewState.Remove("recurrentStartDatePattern");
                } else {
                    ViewState["recurrentStartDatePattern"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The pattern used for denoting the end date of a recurrence.")]
        [DefaultValue("until [EndDate]")]
        public string RecurrenceEndDatePattern {
            // Shares the recurrent key spelling with the start-date pattern. The token [EndDate]
            // is kept as literal text.
            get => (string)ViewState["recurrentEndDatePattern"] ?? "until [EndDate]";
            set {
                if (value == "until [EndDate]") {
                    ViewState.Remove("recurrentEndDatePattern");
                } else {
                    ViewState["recurrentEndDatePattern"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The pattern used for denoting the the start and end time of a recurrence.")]
        [DefaultValue("from [StartTime] to [EndTime]")]
        public string RecurrenceTimeOnePattern {
            // [StartTime] appears in both time patterns, but the two overrides are stored under
            // separate keys and change independently.
            get => (string)ViewState["recurrentTimeOnePattern"] ?? "from [StartTime] to [EndTime]";
            set {
                if (value == "from [StartTime] to [EndTime]") {
                    ViewState.Remove("recurrentTimeOnePattern");
                } else {
                    ViewState["recurrentTimeOnePattern"] = value;
                }
            }
        }
        [NotifyParentProperty(true)]
        [Description("The pattern used for denoting the time of a recurrence.")]
        [DefaultValue("at [StartTime]")]
        public string RecurrenceTimeTwoPattern {
            // This is the last string property. Its key "recurrentTimeTwoPattern" is the final
            // element written by SaveToXml and the final one read by LoadFromXml.
            get => (string)ViewState["recurrentTimeTwoPattern"] ?? "at [StartTime]";
            set {
                if (value == "at [StartTime]") {
                    ViewState.Remove("recurrentTimeTwoPattern");
                } else {
                    ViewState["recurrentTimeTwoPattern"] = value;
                }
            }
        }
        /// <summary>
        /// Returns true when the bag holds any entry. Through the setters an entry exists only for
        /// a non-default value, so an instance at all defaults reports false. Reading ViewState
        /// here creates an empty bag if none exists yet.
        /// </summary>
        internal bool ShouldSerialize() {
            return ViewState.Count > 0;
        }
        /// <summary>
        /// Writes every string as a child element of a Localization root and saves the document to
        /// fileName, replacing any file already there. The getters supply the values, so an
        /// untouched instance still produces a full file of defaults rather than an empty one.
        /// </summary>
        public void SaveToXml(string fileName) {
            XmlDocument doc = new XmlDocument();
            // Creates a declaration for version 1.0 with no encoding or standalone value; the
            // encoding is set on the next line instead.
            XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", null, null);
            // The declaration names us-ascii, and XmlDocument.Save uses the declaration's encoding
            // when writing to a file name.
            decl.Encoding = "us-ascii";
            // The declaration is appended before the root element so that it becomes the
            // document's first node, as XML requires.
            XmlNode root = doc.AppendChild(decl);
            // LoadFromXml looks up this same root name, Localization, so the two names must stay
            // equal.
            XmlElement localizationElement = doc.CreateElement("Localization");
            XmlNode node = doc.AppendChild(localizationElement);
            // Each SaveString call appends one element named by the key and holding the getter's
            // value. With no override, this line writes an element newFormHeader whose text is New
            // Appointment.
            XmlElement newFormHeaderElement = SaveString(NewFormHeader, "newFormHeader", localizationElement, doc);
            XmlElement editFormHeaderElement = SaveString(EditFormHeader, "editFormHeader", localizationElement, doc);
            XmlElement newRecurrenceFormHeaderElement = SaveString(NewRecurrenceFormHeader, "newRecurrenceFormHeader", localizationElement, doc);
            XmlElement editRecurrenceFormHeaderElement = SaveString(EditRecurrenceFormHeader, "editRecurrenceFormHeader", localizationElement, doc);
            XmlElement cueFormHeaderElement = SaveString(CueFormHeader, "cueFormHeader", localizationElement, doc);
            XmlElement dateCaptionElement = SaveString(DateCaption, "dateCaption", localizationElement, doc);
            XmlElement datesCaptionElement = SaveString(DatesCaption, "datesCaption", localizationElement, doc);
            XmlElement subjectCaptionElement = SaveString(SubjectCaption, "subjectCaption", localizationElement, doc);
            XmlElement startTimeCaptionElement = SaveString(StartTimeCaption, "startTimeCaption", localizationElement, doc);
            XmlElement endTimeCaptionElement = SaveString(EndTimeCaption, "endTimeCaption", localizationElement, doc);
            XmlElement allDayEventCaptionElement = SaveString(AllDayEventCaption, "allDayEventCaption", localizationElement, doc);
            XmlElement reminderCaption = SaveString(ReminderCaption, "reminderCaption", localizationElement, doc);
            XmlElement detailsCaption = SaveString(DetailsCaption, "detailsCaption", localizationElement, doc);
            XmlElement contactsCaption = SaveString(ContactsCaption, "contactsCaption", localizationElement, doc);
            XmlElement todayCaptionElement = SaveString(TodayCaption, "todayCaption", localizationElement, doc);
            XmlElement locationCaptionElement = SaveString(LocationCaption, "locationCaption", localizationElement, doc);
            XmlElement patternCaptionElement = SaveString(PatternCaption, "patternCaption", localizationElement, doc);
            XmlElement rangeCaptionElement = SaveString(RangeCaption, "rangeCaption", localizationElement, doc);
            XmlElement everyCaptionElement = SaveString(EveryCaption, "everyCaption", localizationElement, doc);
            XmlElement ofEveryCaption = SaveString(OfEveryCaption, "ofEveryCaption", localizationElement, doc);
            XmlElement startCaption = SaveString(StartCaption, "startCaption", localizationElement, doc);
            XmlElement noEndCaption = SaveString(NoEndCaption, "noEndCaption", localizationElement, doc);
            XmlElement endAfterCaption = SaveString(EndAfterCaption, "endAfterCaption", localizationElement, doc);
            XmlElement endDateCaption = SaveString(EndDateCaption, "endDateCaption", localizationElement, doc);
            XmlElement saveButtonCaption = SaveString(SaveButtonCaption, "saveButtonCaption", localizationElement, doc);
            XmlElement optionsButtonCaption = SaveString(OptionsButtonCaption, "optionsButtonCaption", localizationElement, doc);
            XmlElement cancelButtonCaption = SaveString(CancelButtonCaption, "cancelButtonCaption", localizationElement, doc);
            XmlElement recurrenceButtonCaption = SaveString(RecurrenceButtonCaption, "recurrenceButtonCaption", localizationElement, doc);
            XmlElement deleteButtonCaption = SaveString(DeleteButtonCaption, "deleteButtonCaption", localizationElement, doc);
            XmlElement secondsValue = SaveString(SecondsValue, "secondsValue", localizationElement, doc);
            XmlElement minuteValue = SaveString(MinuteValue, "minuteValue", localizationElement, doc);
            XmlElement minutesValue = SaveString(MinutesValue, "minutesValue", localizationElement, doc);
            XmlElement hourValue = SaveString(HourValue, "hourValue", localizationElement, doc);
            XmlElement hoursValue = SaveString(HoursValue, "hoursValue", localizationElement, doc);
            XmlElement dayValue = SaveString(DayValue, "dayValue", localizationElement, doc);
            XmlElement daysValue = SaveString(DaysValue, "daysValue", localizationElement, doc);
            XmlElement weeksValue = SaveString(WeeksValue, "weeksValue", localizationElement, doc);
            XmlElement monthValue = SaveString(MonthValue, "monthValue", localizationElement, doc);
            XmlElement dailyValue = SaveString(DailyValue, "dailyValue", localizationElement, doc);
            XmlElement weeklyValue = SaveString(WeeklyValue, "weeklyValue", localizationElement, doc);
            XmlElement monthlyValue = SaveString(MonthlyValue, "monthlyValue", localizationElement, doc);
            XmlElement yearlyValue = SaveString(YearlyValue, "yearlyValue", localizationElement, doc);
            XmlElement intervalValue = SaveString(IntervalValue, "intervalValue", localizationElement, doc);
            XmlElement firstValue = SaveString(FirstValue, "firstValue", localizationElement, doc);
            XmlElement secondValue = SaveString(SecondValue, "secondValue", localizationElement, doc);
            XmlElement thirdValue = SaveString(ThirdValue, "thirdValue", localizationElement, doc);
            XmlElement fourthValue = SaveString(FourthValue, "fourthValue", localizationElement, doc);
            XmlElement lastValue = SaveString(LastValue, "lastValue", localizationElement, doc);
            XmlElement weekendValue = SaveString(WeekendValue, "weekendValue", localizationElement, doc);
            XmlElement weekdayValue = SaveString(WeekdayValue, "weekdayValue", localizationElement, doc);
            // Pattern strings are written with their brackets intact. InnerText handles escaping
            // of characters such as ampersand and less-than, so such characters in an override are
            // written as valid XML.
            XmlElement recurrenceDailyOnePattern = SaveString(RecurrenceDailyOnePattern, "recurrenceDailyOnePattern", localizationElement, doc);
            XmlElement recurrenceDailyTwoPattern = SaveString(RecurrenceDailyTwoPattern, "recurrenceDailyTwoPattern", localizationElement, doc);
            XmlElement recurrenceDailyThreePattern = SaveString(RecurrenceDailyThreePattern, "recurrenceDailyThreePattern", localizationElement, doc);
            XmlElement recurrenceDailyFourPattern = SaveString(RecurrenceDailyFourPattern, "recurrenceDailyFourPattern", localizationElement, doc);
            XmlElement recurrenceWeeklyOnePattern = SaveString(RecurrenceWeeklyOnePattern, "recurrenceWeeklyOnePattern", localizationElement, doc);
            XmlElement recurrenceWeeklyTwoPattern = SaveString(RecurrenceWeeklyTwoPattern, "recurrenceWeeklyTwoPattern", localizationElement, doc);
            XmlElement recurrenceMonthlyOnePattern = SaveString(RecurrenceMonthlyOnePattern, "recurrenceMonthlyOnePattern", localizationElement, doc);
            XmlElement recurrenceMonthlyTwoPattern = SaveString(RecurrenceMonthlyTwoPattern, "recurrenceMonthlyTwoPattern", localizationElement, doc);
            XmlElement recurrenceYearlyOnePattern = SaveString(RecurrenceYearlyOnePattern, "recurrenceYearlyOnePattern", localizationElement, doc);
            XmlElement recurrenceYearlyTwoPattern = SaveString(RecurrenceYearlyTwoPattern, "recurrenceYearlyTwoPattern", localizationElement, doc);
            XmlElement recurrenceIntervalPattern = SaveString(RecurrenceIntervalPattern, "recurrenceIntervalPattern", localizationElement, doc);
            // These four elements use the recurrent spelling of the view state keys, matching the
            // names LoadFromXml reads below.
            XmlElement recurrenceStartDatePattern = SaveString(RecurrenceStartDatePattern, "recurrentStartDatePattern", localizationElement, doc);
            XmlElement recurrenceEndDatePattern = SaveString(RecurrenceEndDatePattern, "recurrentEndDatePattern", localizationElement, doc);
            XmlElement recurrenceTimeOnePattern = SaveString(RecurrenceTimeOnePattern, "recurrentTimeOnePattern", localizationElement, doc);
            XmlElement recurrenceTimeTwoPattern = SaveString(RecurrenceTimeTwoPattern, "recurrentTimeTwoPattern", localizationElement, doc);
            // Nothing reaches disk before this call, so an exception in any earlier step leaves
            // the target file untouched.
            doc.Save(fileName);
        }
        /// <summary>
        /// Reads a file in the SaveToXml layout and assigns each string through its setter. A value
        /// equal to the default removes the key, and any other value becomes an override. The root
        /// is found through ScheduleDateHelpers.SelectSingleElement, and each child element through
        /// LoadString.
        /// </summary>
        public void LoadFromXml(string fileName) {
            XmlDocument doc = new XmlDocument();
            // With no resolver, the parser does not fetch external DTDs or entities that the file
            // refers to; only the file's own content is read.
            doc.XmlResolver = null;
            // Load throws on an unreadable file or malformed XML before any property changes, so a
            // failed load leaves the current strings as they were.
            doc.Load(fileName);
            XmlElement localizationElement = ScheduleDateHelpers.SelectSingleElement(doc, "Localization");
            // load strings
            NewFormHeader = LoadString("newFormHeader", localizationElement);
            // When the lookup yields no element, LoadString returns an empty string and the setter
            // stores it as an override, so the property then reads as empty rather than its
            // default. For example, a file lacking editFormHeader leaves EditFormHeader equal to
            // "" after this call.
            EditFormHeader = LoadString("editFormHeader", localizationElement);
            NewRecurrenceFormHeader = LoadString("newRecurrenceFormHeader", localizationElement);
            EditRecurrenceFormHeader = LoadString("editRecurrenceFormHeader", localizationElement);
            CueFormHeader = LoadString("cueFormHeader", localizationElement);
            DateCaption = LoadString("dateCaption", localizationElement);
            DatesCaption = LoadString("datesCaption", localizationElement);
            SubjectCaption = LoadString("subjectCaption", localizationElement);
            StartTimeCaption = LoadString("startTimeCaption", localizationElement);
            EndTimeCaption = LoadString("endTimeCaption", localizationElement);
            AllDayEventCaption = LoadString("allDayEventCaption", localizationElement);
            ReminderCaption = LoadString("reminderCaption", localizationElement);
            DetailsCaption = LoadString("detailsCaption", localizationElement);
            ContactsCaption = LoadString("contactsCaption", localizationElement);
            TodayCaption = LoadString("todayCaption", localizationElement);
            LocationCaption = LoadString("locationCaption", localizationElement);
            PatternCaption = LoadString("patternCaption", localizationElement);
            RangeCaption = LoadString("rangeCaption", localizationElement);
            EveryCaption = LoadString("everyCaption", localizationElement);
            OfEveryCaption = LoadString("ofEveryCaption", localizationElement);
            StartCaption = LoadString("startCaption", localizationElement);
            NoEndCaption = LoadString("noEndCaption", localizationElement);
            EndAfterCaption = LoadString("endAfterCaption", localizationElement);
            EndDateCaption = LoadString("endDateCaption", localizationElement);
            SaveButtonCaption = LoadString("saveButtonCaption", localizationElement);
            OptionsButtonCaption = LoadString("optionsButtonCaption", localizationElement);
            CancelButtonCaption = LoadString("cancelButtonCaption", localizationElement);
            RecurrenceButtonCaption = LoadString("recurrenceButtonCaption", localizationElement);
            DeleteButtonCaption = LoadString("deleteButtonCaption", localizationElement);
            SecondsValue = LoadString("secondsValue", localizationElement);
            MinuteValue = LoadString("minuteValue", localizationElement);
            MinutesValue = LoadString("minutesValue", localizationElement);
            HourValue = LoadString("hourValue", localizationElement);
            HoursValue = LoadString("hoursValue", localizationElement);
            DayValue = LoadString("dayValue", localizationElement);
            DaysValue = LoadString("daysValue", localizationElement);
            WeeksValue = LoadString("weeksValue", localizationElement);
            MonthValue = LoadString("monthValue", localizationElement);
            DailyValue = LoadString("dailyValue", localizationElement);
            WeeklyValue = LoadString("weeklyValue", localizationElement);
            MonthlyValue = LoadString("monthlyValue", localizationElement);
            YearlyValue = LoadString("yearlyValue", localizationElement);
            IntervalValue = LoadString("intervalValue", localizationElement);
            FirstValue = LoadString("firstValue", localizationElement);
            SecondValue = LoadString("secondValue", localizationElement);
            ThirdValue = LoadString("thirdValue", localizationElement);
            FourthValue = LoadString("fourthValue", localizationElement);
            LastValue = LoadString("lastValue", localizationElement);
            WeekendValue = LoadString("weekendValue", localizationElement);
            WeekdayValue = LoadString("weekdayValue", localizationElement);
            // Pattern text is read back exactly as stored, so bracketed tokens written by
            // SaveToXml return unchanged.
            RecurrenceDailyOnePattern = LoadString("recurrenceDailyOnePattern", localizationElement);
            RecurrenceDailyTwoPattern = LoadString("recurrenceDailyTwoPattern", localizationElement);
            RecurrenceDailyThreePattern = LoadString("recurrenceDailyThreePattern", localizationElement);
            RecurrenceDailyFourPattern = LoadString("recurrenceDailyFourPattern", localizationElement);
            RecurrenceWeeklyOnePattern = LoadString("recurrenceWeeklyOnePattern", localizationElement);
            RecurrenceWeeklyTwoPattern = LoadString("recurrenceWeeklyTwoPattern", localizationElement);
            RecurrenceMonthlyOnePattern = LoadString("recurrenceMonthlyOnePattern", localizationElement);
            RecurrenceMonthlyTwoPattern = LoadString("recurrenceMonthlyTwoPattern", localizationElement);
            RecurrenceYearlyOnePattern = LoadString("recurrenceYearlyOnePattern", localizationElement);
            RecurrenceYearlyTwoPattern = LoadString("recurrenceYearlyTwoPattern", localizationElement);
            RecurrenceIntervalPattern = LoadString("recurrenceIntervalPattern", localizationElement);
            // These four names use the recurrent spelling, matching what SaveToXml writes for the
            // same properties.
            RecurrenceStartDatePattern = LoadString("recurrentStartDatePattern", localizationElement);
            RecurrenceEndDatePattern = LoadString("recurrentEndDatePattern", localizationElement);
            RecurrenceTimeOnePattern = LoadString("recurrentTimeOnePattern", localizationElement);
            RecurrenceTimeTwoPattern = LoadString("recurrentTimeTwoPattern", localizationElement);
        }
        /// <summary>
        /// Creates an element named elementName, sets its text to str, appends it to parentNode and
        /// returns the new element. Setting InnerText replaces any children with a single text
        /// node.
        /// </summary>
        XmlElement SaveString(string str, string elementName, XmlElement parentNode, XmlDocument doc) {
            XmlElement stringElement = doc.CreateElement(elementName);
            stringElement.InnerText = str;
            XmlNode stringNode = parentNode.AppendChild(stringElement);
            return stringElement;
        }
        /// <summary>
        /// Looks up the named child through ScheduleDateHelpers.SelectSingleElement and returns its
        /// InnerText, which joins the text of all descendant nodes.
        /// </summary>
        string LoadString(string elementName, XmlElement parentNode) {
            XmlElement element = ScheduleDateHelpers.SelectSingleElement(parentNode, elementName);
            // A null lookup result becomes an empty string rather than null, so the caller's
            // setter always receives a string. That empty string still counts as an override.
            if (element == null) return "";
            return element.InnerText;
        }
        /// <summary>
        /// Lazily creates the StateBag that backs every property. Because it is protected virtual,
        /// a derived class can supply its own bag. All getters, setters and IStateManager members
        /// go through this property, except TrackViewState, which reads the field directly.
        /// </summary>
        protected virtual StateBag ViewState {
            get {
                // The bag is created on first access, so an instance that is never read has no
                // bag.
                if (_viewState == null) {
                    _viewState = new StateBag();
                    // If tracking began before the bag existed, the new bag is switched into
                    // tracking at once. Changes made after TrackViewState are then marked dirty
                    // and included by SaveViewState even though the bag was created later.
                    if (IsTrackingViewState)
                        ((IStateManager)_viewState).TrackViewState();
                }
                return _viewState;
            }
        }
        /// <summary>
        /// Browsable(false) keeps this out of the property grid. It returns the flag set by
        /// TrackViewState, which stays false until that call.
        /// </summary>
        [Browsable(false)]
        public bool IsTrackingViewState => _tracking;
        /// <summary>
        /// A null state, which StateBag.SaveViewState returns when nothing changed, is ignored.
        /// Otherwise the StateBag applies the saved entries, and the getters return them from then
        /// on.
        /// </summary>
        public void LoadViewState(object state) {
            if (state != null)
                ((IStateManager)ViewState).LoadViewState(state);
        }
        /// <summary>
        /// Reading ViewState creates the bag if needed, so sm refers to a bag. The StateBag returns
        /// only entries changed while tracking, or null when there are none.
        /// </summary>
        public object SaveViewState() {
            IStateManager sm = ViewState;
            return sm?.SaveViewState();
        }
        public void TrackViewState() {
            // The flag is set before the Calendar call so that a bag created later by the
            // ViewState getter also starts tracking.
            _tracking = true;
            // _viewState is passed as it stands and is still null if nothing has touched ViewState
            // yet.
            Calendar.TrackState(_viewState);
        }
        /// <summary>
        /// Set only by TrackViewState; nothing here clears it again.
        /// </summary>
        bool _tracking;
        /// <summary>
        /// Backing field for ViewState, which stays null until its first access.
        /// </summary>
        StateBag _viewState;
    }
}
