using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Web.UI;
using Xunit;

namespace IxvoTran.Scheduling.WebForms.Tests
{
	public class CalendarPageTests : IClassFixture<WebFormsHost>
	{
		readonly WebFormsHost host;

		public CalendarPageTests(WebFormsHost host)
		{
			this.host = host;
		}

		[Fact]
		public void PageStopsAtTheHiddenStringTable()
		{
			// Scheduling.aspx builds two resources and three appointments; every model object
			// (Resource, Appointment, Contact, Task) takes its id prefix from the hidden table.
			WebException e = Assert.Throws<WebException>(() => host.Get("Scheduling.aspx"));
			Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)e.Response).StatusCode);
			string page = new StreamReader(e.Response.GetResponseStream()).ReadToEnd();
			Assert.Contains("The type initializer for &#39;Converters.StringTable&#39; threw an exception.", page);
			Assert.Contains("at IxvoTran.Scheduling.Resource..ctor ()", page);
		}

		[Fact]
		public void NavigationPostBackMovesTheTimetableDates()
		{
			Calendar calendar = new Calendar { ID = "calendar", CurrentView = CalendarView.Timetable };
			DateTime monday = new DateTime(2026, 3, 2);
			calendar.TimetableSettings.Dates.Add(new TimetableDate(monday));
			calendar.TimetableSettings.Dates.Add(new TimetableDate(monday.AddDays(1)));
			calendar.TimetableSettings.ScrollStep = 7;
			DateChangedEventArgs changed = null;
			calendar.VisibleDateChanged += (sender, e) => changed = e;

			NameValueCollection form = new NameValueCollection();
			form[calendar.PostDataField] = "{\"action\":\"next\"}";
			Assert.True(((IPostBackDataHandler)calendar).LoadPostData(calendar.UniqueID, form));

			Assert.Equal(new[] { monday.AddDays(7), monday.AddDays(8) },
				calendar.TimetableSettings.Dates.Select(d => d.Value));
			Assert.Equal(monday.AddDays(8), changed.NewDate);
			Assert.Equal(monday.AddDays(1), changed.PreviousDate);

			// Without the field the calendar has nothing to do.
			Assert.False(((IPostBackDataHandler)calendar).LoadPostData(calendar.UniqueID, new NameValueCollection()));
		}

		[Fact]
		public void ResettingTheTimetableSettingsOfANewCalendarLeavesOneDateAndNothingToSave()
		{
			Calendar calendar = new Calendar { ID = "calendar" };
			// As the property grid does: reset, then ask whether the property is saved.
			PropertyDescriptor settings = TypeDescriptor.GetProperties(calendar)["TimetableSettings"];

			settings.ResetValue(calendar);

			Assert.Equal(new[] { calendar.Date.Date }, calendar.TimetableSettings.Dates.Select(d => d.Value));
			Assert.False(settings.ShouldSerializeValue(calendar));
		}
	}
}
