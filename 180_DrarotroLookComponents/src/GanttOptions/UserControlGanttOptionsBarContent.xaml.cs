namespace Drarotro.Look.Components.GanttOptions
{
    /// <summary>
    /// User control showing the properties of a Gannt chart's bars
    /// </summary>
    public partial class UserControlGanttOptionsBarContent
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserControlGanttOptionsBarContent()
        {
            // Creates the named font, colour, wrapping and highlighting controls; none exist
            // before this call.
            InitializeComponent();
        }
    }
}
