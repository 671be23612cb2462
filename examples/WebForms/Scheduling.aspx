<%@ Page Language="C#" %>
<%@ Import Namespace="IxvoTran.Scheduling" %>
<%@ Register TagPrefix="ixs" Namespace="IxvoTran.Scheduling.WebForms" Assembly="IxvoTran.Scheduling.WebForms" %>
<script runat="server">
    // The WebForms Calendar in its timetable view, grouped by two resources (two rooms), over
    // two days: two appointments and a stand-up that repeats every weekday. The schedule goes
    // round in the view state, so it is built on the first request only; a postback of the
    // client's commands (the hidden field the control registers) moves items or the dates.
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
            return;
        Schedule schedule = calendar.Schedule;
        Resource roomA = new Resource();
        roomA.Name = "Room A";
        Resource roomB = new Resource();
        roomB.Name = "Room B";
        schedule.Resources.Add(roomA);
        schedule.Resources.Add(roomB);

        DateTime monday = new DateTime(2026, 3, 2);
        schedule.Items.Add(CreateAppointment("Planning", monday.AddHours(9), monday.AddHours(11), roomA));
        schedule.Items.Add(CreateAppointment("Review", monday.AddDays(1).AddHours(14), monday.AddDays(1).AddHours(15), roomB));
        Appointment standUp = CreateAppointment("Stand-up", monday.AddHours(8.5), monday.AddHours(8.75), roomA);
        Recurrence everyWeekday = new Recurrence();
        everyWeekday.Pattern = RecurrencePattern.Daily;
        everyWeekday.DailyRecurrence = DailyRecurrence.EveryWorkday;
        everyWeekday.StartDate = monday;
        everyWeekday.RecurrenceEnd = RecurrenceEnd.Never;
        standUp.Recurrence = everyWeekday;
        schedule.Items.Add(standUp);

        calendar.Date = monday;
        calendar.TimetableSettings.Dates.Clear();
        calendar.TimetableSettings.Dates.Add(new IxvoTran.Scheduling.WebForms.TimetableDate(monday));
        calendar.TimetableSettings.Dates.Add(new IxvoTran.Scheduling.WebForms.TimetableDate(monday.AddDays(1)));
    }

    static Appointment CreateAppointment(string text, DateTime start, DateTime end, Resource resource)
    {
        Appointment appointment = new Appointment();
        appointment.HeaderText = text;
        appointment.StartTime = start;
        appointment.EndTime = end;
        appointment.Resources.Add(resource);
        return appointment;
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Calendar</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="scripts" runat="server" />
        <ixs:Calendar ID="calendar" runat="server" CurrentView="Timetable" GroupType="GroupByResources"
            Width="640px" Height="420px" />
    </form>
</body>
</html>
