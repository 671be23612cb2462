/*
 * Configures a scheduling calendar with three resources and three locations, groups its items by
 * resource, and adds tomorrow to the timetable dates. The timetable header style is stretched in
 * both directions so its content fills the header cell. A mouse-down handler on a grid shows the
 * text of that grid's first child in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace CustomTimetableHeader
{
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();

            this.calendar1.ItemResources.Add(new Resource() { Name = "C1" });
            this.calendar1.ItemResources.Add(new Resource() { Name = "C2" });
            this.calendar1.ItemResources.Add(new Resource() { Name = "C3" });

            this.calendar1.ItemLocations.Add(new Location() { Name = "L1" });
            this.calendar1.ItemLocations.Add(new Location() { Name = "L2" });
            this.calendar1.ItemLocations.Add(new Location() { Name = "L3" });

            this.calendar1.GroupType = IxvoTran.Scheduling.Wpf.GroupType.GroupByResources;

            this.calendar1.ItemSettings.Size = 40;
            // Tomorrow is computed once, when the window is constructed.
            this.calendar1.TimetableSettings.Dates.Add(DateTime.Today.AddDays(1));
            this.calendar1.TimetableSettings.HeaderStyle.HorizontalAlignment = HorizontalAlignment.Stretch;
            this.calendar1.TimetableSettings.HeaderStyle.VerticalAlignment = VerticalAlignment.Stretch;
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Grid grid = sender as Grid;
            // The sender must be a Grid whose first child is a TextBlock.
            TextBlock block = grid.Children[0] as TextBlock;
            MessageBox.Show(block.Text);
        }
    }
}
