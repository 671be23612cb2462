namespace Drarotro.Look.Components.GanttOptions
{
    using System.Windows.Controls;

    /// <summary>
    ///     Interaction logic for UserControlGanttOptionsPageSetup.xaml
    /// </summary>
    public partial class UserControlGanttOptionsPageSetup : UserControl
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        public UserControlGanttOptionsPageSetup()
        {
            // The margin, sheet and title block fields are created here, so nothing may read them
            // before this call.
            InitializeComponent();
        }
    }
}
