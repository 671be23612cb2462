// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
}
