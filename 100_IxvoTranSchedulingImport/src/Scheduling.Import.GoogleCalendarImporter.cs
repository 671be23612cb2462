/*
 * Downloads the events of one Google Calendar from the Calendar v3 REST endpoint and parses the
 * JSON reply with the IxvoTran JSON parser. Each entry under "items" becomes an Appointment in a
 * new Schedule. Start and end come from either a "dateTime" or a "date" field, and a date-only
 * start marks an all-day event. Each recurrence line that begins with "RRULE:" is broken into a
 * key/value dictionary by RecurrenceParser.ParseRule, and Import maps those keys onto a
 * Recurrence. SplitByDay separates a leading ordinal digit from a weekday code for the monthly and
 * yearly cases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Scheduling.Import
{
	/// <summary>
	/// Imports a Google calendar into a Schedule object.
	/// </summary>
	public class GoogleCalendarImporter
	{
		/// <summary>
		/// Imports the primary calendar of the authorized Google user.
		/// </summary>
		/// <param name="accessToken">Required OAuth token.</param>
		/// <returns>A Task whose result is the imported schedule.</returns>
		public async Task<Schedule> Import(string accessToken)
		{
			// Delegates with the literal calendar id "primary", which the Calendar API resolves to
			// the authorized user's main calendar.
			return await Import(accessToken, "primary");
		}

		/// <summary>
		/// Imports the specified calendar of the authorized Google user.
		/// </summary>
		/// <param name="accessToken">Required OAuth token.</param>
		/// <param name="calendarId">ID of the user calendar that should be imported. "primary" imports the primary calendar.</param>
		/// <returns>A Task whose result is the imported schedule.</returns>
		public async Task<Schedule> Import(string accessToken, string calendarId)
		{
			var schedule = new Schedule();

			// calendarId is appended to the URL path as given, with no escaping.
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.googleapis.com/calendar/v3/calendars/" + calendarId + "/events");

			request.Method = "GET";
			// Headers.Add with a single "name: value" string splits at the colon, so this sends an
			// Authorization header using the "OAuth" scheme.
			request.Headers.Add(string.Format("Authorization: OAuth {0}", accessToken));
			request.ContentType = "application/x-www-form-urlencoded";
			request.Accept = "*/*";

			// A non-success status, such as 401 for an expired token, makes GetResponseAsync throw
			// a WebException, so no Schedule is returned.
			var response = await request.GetResponseAsync();
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				string data = await reader.ReadToEndAsync();
				var rcConverter = new RecurrenceParser();
				var parser = new Parser();
				var context = new JsonContext();
				// The cast throws InvalidCastException unless the top level of the reply is a JSON
				// object.
				var responseObj =	(JsonObject)parser.ReadJsonObject(data, context);
				// The indexer is used without a ContainsKey check, so a reply with no "items" key
				// throws KeyNotFoundException.
				IEnumerator events = ((Dictionary<string, JsonValue>)responseObj)["items"].ToArrayList().GetEnumerator();
				while(events.MoveNext())
				{
					JsonObject googleAppo = (JsonObject)events.Current;
					// If "description" or "summary" is missing, the subject or details stay empty
					// strings.
					bool allDay = false;
					string details = "";
					if (((Dictionary<string, JsonValue>)googleAppo).ContainsKey("description"))
						details = (string)((Dictionary<string, JsonValue>)googleAppo)["description"];
					string subject = "";
					if (((Dictionary<string, JsonValue>)googleAppo).ContainsKey("summary"))
						subject = (string)((Dictionary<string, JsonValue>)googleAppo)["summary"];

					// If "start" is missing, or has neither "dateTime" nor "date", the start falls
					// back to the current local time.
					DateTime startTime = DateTime.Now;

					if (((Dictionary<string, JsonValue>)googleAppo).ContainsKey("start"))
					{
						JsonObject start = (JsonObject)((Dictionary<string, JsonValue>)googleAppo)["start"];
						if (((Dictionary<string, JsonValue>)start).ContainsKey("dateTime"))
							startTime = DateTime.Parse((string)((Dictionary<string, JsonValue>)start)["dateTime"], System.Globalization.CultureInfo.InvariantCulture);
						else if (((Dictionary<string, JsonValue>)start).ContainsKey("date"))
						{
							startTime = DateTime.Parse((string)((Dictionary<string, JsonValue>)start)["date"], System.Globalization.CultureInfo.InvariantCulture);
							// A date-only start parses to midnight and is the only thing that sets
							// allDay.
							allDay = true;
						}
					}

					// The end uses the same fallback as the start, but its "date" form does not
					// affect allDay.
					DateTime endTime = DateTime.Now;

					if (((Dictionary<string, JsonValue>)googleAppo).ContainsKey("end"))
					{
						JsonObject end = (JsonObject)((Dictionary<string, JsonValue>)googleAppo)["end"];
						if (((Dictionary<string, JsonValue>)end).ContainsKey("dateTime"))
							endTime = DateTime.Parse((string)((Dictionary<string, JsonValue>)end)["dateTime"], System.Globalization.CultureInfo.InvariantCulture);
						else if (((Dictionary<string, JsonValue>)end).ContainsKey("date"))
							endTime = DateTime.Parse((string)((Dictionary<string, JsonValue>)end)["date"], System.Globalization.CultureInfo.InvariantCulture);
					}

					// recurrence stays null for events without rules. If an event has several
					// RRULE lines, each builds a new Recurrence and the last one wins.
					Recurrence recurrence = null;
					if (((Dictionary<string, JsonValue>)googleAppo).ContainsKey("recurrence"))
					{
						foreach (JsonValue ruleValue in ((Dictionary<string, JsonValue>)googleAppo)["recurrence"].ToArrayList())
						{
							string rule = (string)ruleValue;
							// Lines that do not start with "RRULE:" are skipped.
							if (rule.StartsWith("RRULE:"))
							{
								var properties = rcConverter.ParseRule(rule) as Dictionary<string, object>;

								recurrence = new Recurrence();
								recurrence.StartDate = startTime.Date;

								// If INTERVAL is absent the step is 1. For example,
								// "FREQ=HOURLY;INTERVAL=3" gives a three-hour Interval.
								int interval = 1;    // the default interval
								if (properties.ContainsKey("interval"))
									interval = (int)properties["interval"];

								// Read without a check, so a rule with no FREQ throws
								// KeyNotFoundException. An unrecognized value matches no case and
								// leaves Pattern at its default.
								var freq = (string)properties["freq"];
								switch (freq)
								{
									case "SECONDLY":
										recurrence.Pattern = RecurrencePattern.ByTimeInterval;
										recurrence.Interval = TimeSpan.FromSeconds(interval);
										break;
									case "MINUTELY":
										recurrence.Pattern = RecurrencePattern.ByTimeInterval;
										recurrence.Interval = TimeSpan.FromMinutes(interval);
										break;
									case "HOURLY":
										recurrence.Pattern = RecurrencePattern.ByTimeInterval;
										recurrence.Interval = TimeSpan.FromHours(interval);
										break;
									// From DAILY through YEARLY only the pattern is set. The
									// parsed interval is applied only by the three time-based
									// cases above.
									case "DAILY":
										recurrence.Pattern = RecurrencePattern.Daily;
										break;
									case "WEEKLY":
										recurrence.Pattern = RecurrencePattern.Weekly;
										break;
									case "MONTHLY":
										recurrence.Pattern = RecurrencePattern.Monthly;
										break;
									case "YEARLY":
										recurrence.Pattern = RecurrencePattern.Yearly;
										break;
								}

								// BYDAY codes are ORed into one flag set. For example, "MO,WE,FR"
								// gives Monday | Wednesday | Friday. Unrecognized codes add
								// nothing.
								if (recurrence.Pattern == RecurrencePattern.Weekly && properties.ContainsKey("byday"))
								{
									DaysOfWeek daysOfWeek = 0;
									foreach (string day in (string[])properties["byday"])
									{
										switch (day)
										{
											case "SU":
												daysOfWeek |= DaysOfWeek.Sunday;
												break;
											case "MO":
												daysOfWeek |= DaysOfWeek.Monday;
												break;
											case "TU":
												daysOfWeek |= DaysOfWeek.Tuesday;
												break;
											case "WE":
												daysOfWeek |= DaysOfWeek.Wednesday;
												break;
											case "TH":
												daysOfWeek |= DaysOfWeek.Thursday;
												break;
											case "FR":
												daysOfWeek |= DaysOfWeek.Friday;
												break;
											case "SA":
												daysOfWeek |= DaysOfWeek.Saturday;
												break;
										}
									}
									recurrence.DaysOfWeek = daysOfWeek;
								}

								// Only the first BYDAY token is used, because the loop breaks
								// after one pass. It also stops at once if the token has no
								// leading digit, which leaves Day and Occurrence unset. For
								// example, "2TU" gives Tuesday with Occurrence.Second.
								if (recurrence.Pattern == RecurrencePattern.Monthly && properties.ContainsKey("byday"))
								{
									string[] values = (string[])properties["byday"];
									for (int i = 0; i < values.Length; i++)
									{
										int month;
										string day;
										if (!SplitByDay(values[i], out month, out day))
											break;

										// Day is reset first, so an unrecognized weekday code
										// leaves the enum default rather than a value from an
										// earlier rule.
										recurrence.Day = default(DayOfWeekType);
										switch (day)
										{
											case "SU":
												recurrence.Day = DayOfWeekType.Sunday;
												break;
											case "MO":
												recurrence.Day = DayOfWeekType.Monday;
												break;
											case "TU":
												recurrence.Day = DayOfWeekType.Tuesday;
												break;
											case "WE":
												recurrence.Day = DayOfWeekType.Wednesday;
												break;
											case "TH":
												recurrence.Day = DayOfWeekType.Thursday;
												break;
											case "FR":
												recurrence.Day = DayOfWeekType.Friday;
												break;
											case "SA":
												recurrence.Day = DayOfWeekType.Saturday;
												break;
										}

										recurrence.MonthlyRecurrence = MonthlyRecurrence.ByDayType;

										// The ordinal digit picks Occurrence. Values without a
										// case, such as 5, leave Occurrence unchanged.
										switch (month)
										{
											case 1:
												recurrence.Occurrence = Occurrence.First;
												break;
											case 2:
												recurrence.Occurrence = Occurrence.Second;
												break;
											case 3:
												recurrence.Occurrence = Occurrence.Third;
												break;
											case 4:
												recurrence.Occurrence = Occurrence.Fourth;
												break;
											case -1:
												recurrence.Occurrence = Occurrence.Last;
												break;
										}
										break;
									}
								}

								if (recurrence.Pattern == RecurrencePattern.Yearly)
								{
									// As in the monthly case, only the first BYDAY token is read.
									// Here the ordinal is split off but not stored, and the day
									// and month are taken from the start.
									if (properties.ContainsKey("byday"))
									{
										string[] values = (string[])properties["byday"];
										for (int i = 0; i < values.Length; i++)
										{
											int month;
											string day;
											if (!SplitByDay(values[i], out month, out day))
												break;

											recurrence.Day = default(DayOfWeekType);
											switch (day)
											{
												case "SU":
													recurrence.Day = DayOfWeekType.Sunday;
													break;
												case "MO":
													recurrence.Day = DayOfWeekType.Monday;
													break;
												case "TU":
													recurrence.Day = DayOfWeekType.Tuesday;
													break;
												case "WE":
													recurrence.Day = DayOfWeekType.Wednesday;
													break;
												case "TH":
													recurrence.Day = DayOfWeekType.Thursday;
													break;
												case "FR":
													recurrence.Day = DayOfWeekType.Friday;
													break;
												case "SA":
													recurrence.Day = DayOfWeekType.Saturday;
													break;
											}

											recurrence.YearlyRecurrence = YearlyRecurrence.ByDayType;
											recurrence.DayOfMonth = startTime.Day;
											recurrence.MonthOfYear = startTime.Month;
											break;
										}
									}
									else
									{
										// Without BYDAY the yearly rule repeats on the start's day
										// and month. For example, a start on day 14 of month 7
										// gives DayOfMonth 14 and MonthOfYear 7.
										recurrence.YearlyRecurrence = YearlyRecurrence.SpecificDate;
										recurrence.DayOfMonth = startTime.Day;
										recurrence.MonthOfYear = startTime.Month;
									}
								}

								if (properties.ContainsKey("until"))
								{
									recurrence.EndDate = (DateTime)properties["until"];
									recurrence.RecurrenceEnd = RecurrenceEnd.EndDate;
								}

								// COUNT is applied after UNTIL, so when both are present
								// RecurrenceEnd ends up as NumOccurrences. With neither,
								// RecurrenceEnd is left untouched.
								if (properties.ContainsKey("count"))
								{
									recurrence.NumOccurrences = (int)properties["count"];
									recurrence.RecurrenceEnd = RecurrenceEnd.NumOccurrences;
								}
							}
						}
					}

					// Each item yields exactly one appointment, even when its times came from the
					// DateTime.Now fallbacks.
					Appointment appo = new Appointment();
					appo.Subject = subject;
					appo.Details = details;
					appo.StartTime = startTime;
					appo.EndTime = endTime;
					appo.AllDayEvent = allDay;
					appo.Recurrence = recurrence;
					schedule.Items.Add(appo);
				}
			}

			return schedule;
		}

		/// <summary>
		/// Captures exactly one leading digit. For "2TU", Value is "2". For "10MO" it is "1",
		/// leaving "0MO" as the day.
		/// </summary>
		static readonly Regex rx = new Regex("^(\\d)");

		/// <summary>
		/// On success, month holds the ordinal and day holds the rest of the token. On failure,
		/// month is -1, day is the whole token, and the caller stops reading BYDAY.
		/// </summary>
		static bool SplitByDay(string token, out int month, out string day)
		{
			Match m = rx.Match(token);
			if (m.Success)
			{
				month = int.Parse(m.Value);
				day = token.Substring(m.Value.Length);

				return true;
			}
			else
			{
				month = -1;
				day = token;
				return false;
			}
		}
	}
}

// rrule string \ tokens converter

internal class RecurrenceParser
{
	/// <summary>
	/// Each pattern searches anywhere in the rule, and "[^;]+" captures up to the next semicolon.
	/// </summary>
	private readonly Regex freqRegEx = new Regex("FREQ=([^;]+)");
	private readonly Regex intervalRegEx = new Regex("INTERVAL=(\\d+)");
	private readonly Regex countRegEx = new Regex("COUNT=(\\d+)");
	private readonly Regex bydayRegEx = new Regex("BYDAY=([^;]+)");
	private readonly Regex untilRegEx = new Regex("UNTIL=([^;]+)");
	private readonly Regex bymonthRegEx = new Regex("BYMONTH=([^;]+)");
	private readonly Regex byweekRegEx = new Regex("BYWEEKNO=([^;]+)");

	//parses a recurrence rule string
	public Dictionary<string, object> ParseRule(string rrule)
	{
		// Keys are added only for parts that matched, so callers must test ContainsKey before
		// reading any of them.
		var result = new Dictionary<string, object>();

		var m = freqRegEx.Match(rrule);
		if (m.Success)
			result["freq"] = m.Groups[1].Value;

		m = intervalRegEx.Match(rrule);
		if (m.Success)
			result["interval"] = int.Parse(m.Groups[1].Value);

		m = countRegEx.Match(rrule);
		if (m.Success)
			result["count"] = int.Parse(m.Groups[1].Value);

		m = untilRegEx.Match(rrule);
		if (m.Success)
			result["until"] = ConvertFromIcalDate(m.Groups[1].Value);
		
		m = bydayRegEx.Match(rrule);
		if (m.Success)
			result["byday"] = m.Groups[1].Value.Split(',');

		m = bymonthRegEx.Match(rrule);
		// int.Parse takes a single number, so a list such as "1,7" throws FormatException.
		if (m.Success)
			result["bymonth"] = int.Parse(m.Groups[1].Value);

		m = byweekRegEx.Match(rrule);
		if (m.Success)
			result["byweek"] = int.Parse(m.Groups[1].Value);

		return result;
	}

	/// <summary>
	/// ParseExact accepts the value if it matches any one of these patterns in full. The escaped \Z
	/// is a literal, so a trailing Z is matched but the result has Kind Unspecified and is not
	/// converted from UTC.
	/// </summary>
	static readonly string[] dateFormats = { "yyyyMMdd\\T000000\\Z", "yyyyMMdd\\T000000", "yyyyMMdd\\T000000\\Z", "yyyyMMdd\\T000000\\Z",
		"yyyyMMdd\\THHmmss\\Z", "yyyyMMdd\\THHmmss", "yyyyMMdd\\THHmmss\\Z", "yyyyMMdd\\THHmmss\\Z",
		"yyyyMMdd\\THHmm\\Z", "yyyyMMdd\\THHmm", "yyyyMMdd\\THHmm\\Z", "yyyyMMdd\\THHmm\\Z",
		"yyyy-MM-dd", "yyyy-MM-dd\\THH:mm:ss.000\\Z", "yyyy-MM-dd\\THH:mm:ss", "yyyy-MM-dd\\THH:mm",
		"yyyy-MM-dd\\THH:mm\\Z", "MM/dd/yyyy", "yyyyMMdd" };

	// converts an rfc date/time string into a C# DateTime object
	static DateTime ConvertFromIcalDate(string icalDate)
	{
		// A string that matches none of the formats throws FormatException, which propagates out
		// of ParseRule and Import.
		return DateTime.ParseExact(icalDate, dateFormats, System.Globalization.CultureInfo.InvariantCulture,
			System.Globalization.DateTimeStyles.None);
	}
}
