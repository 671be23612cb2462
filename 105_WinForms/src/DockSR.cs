/// <summary>
/// The names of the saved dock layout's XML elements and attributes, a hidden string table of the
/// part. Its resource isn't in the project (hidden strings), so this decodes nothing: every name
/// is empty, and writing or reading a layout stops at the first element it names.
/// </summary>
internal static class DockSR
{
    internal static string BackColor { get { return string.Empty; } }
    internal static string Blend { get { return string.Empty; } }
    internal static string Bold { get { return string.Empty; } }
    internal static string Bottom { get { return string.Empty; } }
    internal static string Brush { get { return string.Empty; } }
    internal static string CenterColor { get { return string.Empty; } }
    internal static string CenterPoint { get { return string.Empty; } }
    internal static string Color { get { return string.Empty; } }
    internal static string Colors { get { return string.Empty; } }
    internal static string CompoundArray { get { return string.Empty; } }
    internal static string ContentId { get { return string.Empty; } }
    internal static string ControlPosition { get { return string.Empty; } }
    internal static string DashOffset { get { return string.Empty; } }
    internal static string DashPattern { get { return string.Empty; } }
    internal static string DashStyle { get { return string.Empty; } }
    internal static string Day { get { return string.Empty; } }
    internal static string Dock { get { return string.Empty; } }
    internal static string DockPanelType { get { return string.Empty; } }
    internal static string DockSize { get { return string.Empty; } }
    internal static string DockStyle { get { return string.Empty; } }
    internal static string EndColor { get { return string.Empty; } }
    internal static string Factors { get { return string.Empty; } }
    internal static string FixedPanel { get { return string.Empty; } }
    internal static string FlowType { get { return string.Empty; } }
    internal static string ForeColor { get { return string.Empty; } }
    internal static string GdiCharSet { get { return string.Empty; } }
    internal static string GradientBrushType { get { return string.Empty; } }
    internal static string HatchBrushType { get { return string.Empty; } }
    internal static string HatchStyle { get { return string.Empty; } }
    internal static string Header { get { return string.Empty; } }
    internal static string HeaderPadding { get { return string.Empty; } }
    internal static string HeaderSize { get { return string.Empty; } }
    internal static string Hour { get { return string.Empty; } }
    internal static string Id { get { return string.Empty; } }
    internal static string Italic { get { return string.Empty; } }
    internal static string Item { get { return string.Empty; } }
    internal static string Items { get { return string.Empty; } }
    internal static string Left { get { return string.Empty; } }
    internal static string LineJoin { get { return string.Empty; } }
    internal static string MeasureLocation { get { return string.Empty; } }
    internal static string MeasureSize { get { return string.Empty; } }
    internal static string Millisecond { get { return string.Empty; } }
    internal static string Minute { get { return string.Empty; } }
    internal static string MiterLimit { get { return string.Empty; } }
    internal static string Month { get { return string.Empty; } }
    internal static string Name { get { return string.Empty; } }
    internal static string OldDockSize { get { return string.Empty; } }
    internal static string OldDockStyle { get { return string.Empty; } }
    internal static string OldLocation { get { return string.Empty; } }
    internal static string OldRootDockStyle { get { return string.Empty; } }
    internal static string Orientation { get { return string.Empty; } }
    internal static string Panel1 { get { return string.Empty; } }
    internal static string Panel2 { get { return string.Empty; } }
    internal static string PathGradientBrush { get { return string.Empty; } }
    internal static string Positions { get { return string.Empty; } }
    internal static string ProxyItem { get { return string.Empty; } }
    internal static string Right { get { return string.Empty; } }
    internal static string Second { get { return string.Empty; } }
    internal static string SelectedIndex { get { return string.Empty; } }
    internal static string Size { get { return string.Empty; } }
    internal static string SolidBrushType { get { return string.Empty; } }
    internal static string SplitType { get { return string.Empty; } }
    internal static string StartColor { get { return string.Empty; } }
    internal static string Strikeout { get { return string.Empty; } }
    internal static string TabAlignment { get { return string.Empty; } }
    internal static string TabbedDocumentType { get { return string.Empty; } }
    internal static string TempMeasureSize { get { return string.Empty; } }
    internal static string TempSize { get { return string.Empty; } }
    internal static string Top { get { return string.Empty; } }
    internal static string Type { get { return string.Empty; } }
    internal static string Underline { get { return string.Empty; } }
    internal static string Unit { get { return string.Empty; } }
    internal static string Width { get { return string.Empty; } }
    internal static string WindowCenter { get { return string.Empty; } }
    internal static string WindowState { get { return string.Empty; } }
    internal static string WindowType { get { return string.Empty; } }
    internal static string Year { get { return string.Empty; } }
}
