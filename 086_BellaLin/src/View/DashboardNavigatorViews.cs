/*
 * Names the views a dashboard navigator can show: catalog or reports.
 */
namespace BellaLin.View;

public enum DashboardNavigatorViews
{
	Catalog,
	Reports
}
