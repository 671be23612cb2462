namespace IxvoTran.Scheduling.Wpf
{
    /// <summary>
    /// Helper class describing the duration of an appointment
    /// </summary>
    public class DurationOfAppointment
    {
        /// <summary>
        /// Empty constructor
        /// </summary>
        public DurationOfAppointment()
        {
        }

        /// <summary>
        /// Constructor accepting the duration of the appointment, the time unit and display text
        /// </summary>
        /// <param name="duration">The duration</param>
        /// <param name="unit">Days, hours or minutes</param>
        /// <param name="txt">Display string</param>
        public DurationOfAppointment(double duration, TimeUnit unit, string txt)
        {
            // Duration is counted in Unit, so 2 with hours means two hours; Text is shown after
            // the number.
            this.Duration = duration;
            this.Unit = unit;
            this.Text = txt;
        }
        /// <summary>
        /// Days, hours, minutes
        /// </summary>
        public TimeUnit Unit { get; set; }
        /// <summary>
        /// How long it lasts
        /// </summary>
        public double Duration { get; set; }
        /// <summary>
        /// Display text
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Display string
        /// </summary>
        /// <returns>The desired string to display to the user</returns>
        public override string ToString()
        {
            base.ToString();
            // Duration uses the current culture, so 1.5 hours may read "1,5 hours" in some
            // locales.
            return this.Duration.ToString() + " " + this.Text;
        }
    }
}
