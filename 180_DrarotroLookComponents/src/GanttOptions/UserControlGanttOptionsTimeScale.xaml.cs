namespace Drarotro.Look.Components.GanttOptions
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UserControlGanttOptionsTimeScale.xaml
    /// </summary>
    public partial class UserControlGanttOptionsTimeScale : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserControlGanttOptionsTimeScale()
        {
            // The start and finish pickers and the timescale lines list are created here.
            InitializeComponent();
        }
    }
}
