// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
namespace DevExpress.Xpf.PivotGrid
{
    public enum FieldRowTotalsLocation { Near, Far, Tree }

    public enum FieldColumnTotalsLocation { Near, Far }
}
