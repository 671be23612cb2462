/*
 * Hit-tests a container node's scroll bar and does nothing else: a point counts as a hit only if
 * the container is unfolded, the chosen scroll bar is visible and its repaint rectangle contains
 * the point; drawing, repaint-area and click handling do nothing, and clipping is turned off.
 */
using System;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows;
using IxvoTran.Diagramming.Wpf;

/// <summary>
/// Represents a manipulator for a container node's scroll bar.
/// </summary>
internal class ScrollBarManipulator : Manipulator
{
    public ScrollBarManipulator
        (DiagramItem item,
        ScrollBar scrollbar,
        bool isVScrollBar)
		: base(item)
    {
        sb = scrollbar;
        isVerticalScroll = isVScrollBar;
    }

    public override void Draw(DrawingContext dc)
    {
    }

    public override void AddToRepaintRect(ref Rect dr)
    {
    }

    public override void OnClick(Point pt)
    {
    }

	public override bool HitTest(Point pt)
	{
		// Items that are not container nodes never report a hit.
		ContainerNode cn = Item as ContainerNode;
		if (cn != null)
		{
			if (!cn.Folded && cn.VScrollBar != null)
			{
				if (isVerticalScroll && cn.VScrollBar.Visibility == Visibility.Visible)
				{
					if ((cn.VScrollBarRepaintRect()).Contains(pt))
						return true;
				}
				if (!isVerticalScroll && cn.HScrollBar.Visibility == Visibility.Visible)
				{
					if (cn.HScrollBarRepaintRect().Contains(pt))
						return true;
				}
			}
		}
		return false;
	}

    public override bool SupportClipping() 
    {
        return false;
    }

    private ScrollBar sb;
    /// <summary>
    /// Picks which repaint rectangle HitTest checks: vertical when true, horizontal when false.
    /// </summary>
    private bool isVerticalScroll;
}
