using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using IxvoTran.Scheduling.WinForms.Samples.CS.AdvancedItemDrawing;

namespace WinFormsScheduling
{
	/// <summary>
	/// A window with a Calendar in the resource view: two resources, a few appointments on this
	/// week, one of them recurring every weekday. Started with the argument "round", the items
	/// are RoundAppointment items (sample 001), drawn by their RoundAppointmentViewer.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			bool round = args.Length > 0 && args[0] == "round";

			Application.EnableVisualStyles();

			Calendar calendar = new Calendar { Dock = DockStyle.Fill };
			Schedule schedule = calendar.Schedule;

			Resource room = new Resource { Name = "Room A" };
			Resource projector = new Resource { Name = "Projector" };
			schedule.Resources.Add(room);
			schedule.Resources.Add(projector);

			DateTime monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
			Appointment standup = Add(schedule, round, "Stand-up", monday.AddHours(9), 0.25, room);
			Add(schedule, round, "Review", monday.AddDays(1).AddHours(13), 1.5, room, projector);
			Add(schedule, round, "Workshop", monday.AddDays(3).AddHours(10), 3, projector);

			Recurrence recurrence = new Recurrence
			{
				Pattern = RecurrencePattern.Daily,
				DailyRecurrence = DailyRecurrence.EveryWorkday,
				StartDate = monday,
				RecurrenceEnd = RecurrenceEnd.NumOccurrences,
				NumOccurrences = 10
			};
			standup.Recurrence = recurrence;

			calendar.Date = monday;
			calendar.CurrentView = CalendarView.ResourceView;
			calendar.GroupType = GroupType.GroupByResources;

			Form form = new Form { Text = round ? "Round appointments" : "WinForms scheduling", ClientSize = new Size(900, 600) };
			form.Controls.Add(calendar);
			Application.Run(form);
		}

		static Appointment Add(Schedule schedule, bool round, string header, DateTime start, double hours, params Resource[] resources)
		{
			Appointment item = round ? new RoundAppointment() : new Appointment();
			item.HeaderText = header;
			item.StartTime = start;
			item.EndTime = start.AddHours(hours);
			foreach (Resource resource in resources)
				item.Resources.Add(resource);
			schedule.Items.Add(item);
			return item;
		}
	}
}
