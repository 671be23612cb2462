/*
 * Fills the calendar with three resources and 100 grouped appointments, then runs a report over
 * the schedule's resource collection and shows its rendered pages in the viewer. The calendar is
 * filled between BeginInit and EndInit. The report supplies each resource's appointments to its
 * "ItemsRange" on drill-down, and it is run, laid out and rendered to a fixed document in that
 * order.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Documents;

using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

using IxvoTran.Reporting.Wpf;

namespace WpfPlannerIntegration
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
        public MainWindow()
		{
            this.InitializeComponent();

            calendar.BeginInit();

            // configure resources
            calendar.ItemResources.Add( new Resource { Name="Resource #1" });
            calendar.ItemResources.Add( new Resource { Name="Resource #2" });
            calendar.ItemResources.Add( new Resource { Name="Resource #3" });

            // group appointments by resource
            calendar.GroupType = GroupType.GroupByResources;

            // populate calendar with some appointments
            for ( int n=0; n < 100; n++ )
            {
                // n % Count cycles through the three resources, so n = 0, 1, 2, 3 maps to #1, #2,
                // #3, #1, giving them 34, 33 and 33 appointments.
                Resource resource = calendar.ItemResources[n % calendar.ItemResources.Count];
                Appointment app = new Appointment();

                // Every appointment takes the same slot, from midnight today to 3:00.
                app.StartTime = DateTime.Today;
                app.EndTime = DateTime.Today.AddHours( 3 );
                app.HeaderText = string.Format( "Sample appointment for resource {0}", resource.Name );
                app.Resources.Add( resource );

                calendar.Schedule.Items.Add( app );
            }

            calendar.EndInit();

            // load a report from the application's resources and
            // set the resource collection as the report data context
            Report report = Report.FromDictionary( new Uri("ListBoundReport.xaml", UriKind.Relative), "listBoundReport" );
            report.DataContext = calendar.Schedule.Resources;

            // handle item drill down
            report.QueryDetails +=
                (s, e) =>
                {
                    DataRange dataRange = s as DataRange;
                    if ( dataRange != null )
                    {
                        // Only the range named "ItemsRange" gets details; other ranges keep
                        // theirs.
                        if ( dataRange.Name == "ItemsRange" )
                        {
                            Resource resource = e.MasterRow as Resource;
                            // The LINQ query is deferred and selects the items whose resources
                            // include the master row's resource.
                            e.Details = calendar.Schedule.Items.Where( item => item.Resources.Contains( resource ) );
                        }
                    }
                };

            // The layout below uses WPF units of 1/96 inch, so 816 x 1056 is an 8.5 x 11 inch page
            // and 48 is a half-inch margin.
            report.Run();

            // layout the report on letter size page
            ReportLayout layout = report.Layout(new Size(816, 1056), new Thickness(48), PageOrientation.Portrait);

            FixedDocumentRenderTarget target = new FixedDocumentRenderTarget();
            layout.RenderAllPages( target );

            // The viewer shows the fixed document built from every laid-out page.
            viewer.Document = target.Document;
		}
	}
}
