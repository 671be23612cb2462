using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace A
{
/// <summary>
/// Represents a WPF frameworkElement that can wrap a drawingVisual.
/// </summary>
class VisualHost : FrameworkElement
{
private DrawingVisual contentVisual;

public VisualHost(DrawingVisual ContentVisual)
{
contentVisual = ContentVisual;
AddVisualChild(ContentVisual);
}

/// <summary>
/// Always returns the single wrapped visual, whatever the index, matching the fixed count of 1.
/// </summary>
protected override Visual GetVisualChild(int index)
{
return contentVisual;
}

protected override int VisualChildrenCount
{
get
{
return 1;
}
}
}
}
