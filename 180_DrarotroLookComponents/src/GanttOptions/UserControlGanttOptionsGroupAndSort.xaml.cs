namespace Drarotro.Look.Components.GanttOptions
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UserControlGanttOptionsGroupAndSort.xaml
    /// </summary>
    public partial class UserControlGanttOptionsGroupAndSort : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserControlGanttOptionsGroupAndSort()
        {
            // InitializeComponent builds the controls declared in the XAML; named fields such as
            // GroupingFieldsListBox stay null until this has run.
            InitializeComponent();
        }
    }
}
