/// <summary>
/// Holds the flow direction and gap sizes the tree layout reads.
/// </summary>
internal class LayoutSettings
{
  public FlowDirection Options { get; set; }
  public double HorizontalGap { get; set; } = 12;
  public double VerticalGap { get; set; } = 4;
  public double BranchGap { get; set; } = 20;

}
