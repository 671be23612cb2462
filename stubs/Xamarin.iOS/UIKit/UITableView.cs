// Stand-in for UIKit's UITableView (rows of one height in one section, hit-tested by point, with its
// selected row), UIPinchGestureRecognizer (its scale, 1 until a pinch), and Foundation's
// NSIndexPath.
using System;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	public enum UITableViewScrollPosition { None, Top, Middle, Bottom }

	public class UITableView : UIView
	{
		public nfloat RowHeight { get; set; } = 44;

		/// <summary>The number of rows of its one section.</summary>
		public int NumberOfRows { get; set; }

		public bool ScrollEnabled { get; set; } = true;

		public bool DragInteractionEnabled { get; set; }

		public NSIndexPath IndexPathForSelectedRow { get; private set; }

		public NSIndexPath IndexPathForRowAtPoint(CGPoint point)
		{
			if (point.Y < 0 || RowHeight <= 0)
				return null;
			int row = (int)Math.Floor(point.Y / RowHeight);
			return row < NumberOfRows ? NSIndexPath.FromRowSection(row, 0) : null;
		}

		public void SelectRow(NSIndexPath indexPath, bool animated, UITableViewScrollPosition scrollPosition)
		{
			IndexPathForSelectedRow = indexPath;
		}
	}

	public class UIPinchGestureRecognizer : UIGestureRecognizer
	{
		public nfloat Scale { get; set; } = 1;
	}
}

namespace Foundation
{
	public class NSIndexPath : NSObject
	{
		public int Row { get; private set; }
		public int Section { get; private set; }

		public static NSIndexPath FromRowSection(int row, int section) => new NSIndexPath { Row = row, Section = section };
	}
}
