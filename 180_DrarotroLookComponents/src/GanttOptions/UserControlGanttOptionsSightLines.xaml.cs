namespace Drarotro.Look.Components.GanttOptions
{
    using System.Windows.Controls;

    /// <summary>
    ///     Interaction logic for Sight lines
    /// </summary>
    public partial class UserControlGanttOptionsSightLines : UserControl
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        public UserControlGanttOptionsSightLines()
        {
            // The four show checkboxes and their line style pickers are created here.
            InitializeComponent();
        }
    }
}
