// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
namespace DevExpress.Xpf.PivotGrid
{
    public enum FieldRowTotalsLocation { Near, Far, Tree }

    public enum FieldColumnTotalsLocation { Near, Far }

    public enum FieldArea { RowArea, ColumnArea, FilterArea, DataArea }

    public class PivotGridField : System.Windows.DependencyObject
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public FieldArea Area { get; set; }
        public int AreaIndex { get; set; }
    }

    /// <summary>
    /// A pivot table over a data source: its fields by area, the totals it shows, and its
    /// layout (where each field stands) written to and read from a stream.
    /// </summary>
    public class PivotGridControl : System.Windows.Controls.Control
    {
        public object DataSource { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<PivotGridField> Fields { get; } = new System.Collections.ObjectModel.ObservableCollection<PivotGridField>();
        public FieldRowTotalsLocation RowTotalsLocation { get; set; }
        public FieldColumnTotalsLocation ColumnTotalsLocation { get; set; }
        public bool ShowRowTotals { get; set; } = true;
        public bool ShowRowGrandTotals { get; set; } = true;
        public bool ShowColumnTotals { get; set; } = true;
        public bool ShowColumnGrandTotals { get; set; } = true;

        public void SaveLayoutToStream(System.IO.Stream stream)
        {
            var w = new System.IO.StreamWriter(stream);
            foreach (var f in Fields) w.WriteLine(string.Join("\t", f.FieldName, f.Area, f.AreaIndex));
            w.Flush();
        }

        public void RestoreLayoutFromStream(System.IO.Stream stream)
        {
            var r = new System.IO.StreamReader(stream);
            string line;
            while ((line = r.ReadLine()) != null)
            {
                var parts = line.Split('\t');
                var field = System.Linq.Enumerable.FirstOrDefault(Fields, f => f.FieldName == parts[0]);
                if (field == null || parts.Length < 3) continue;
                field.Area = (FieldArea)System.Enum.Parse(typeof(FieldArea), parts[1]);
                field.AreaIndex = int.Parse(parts[2]);
            }
        }
    }
}
