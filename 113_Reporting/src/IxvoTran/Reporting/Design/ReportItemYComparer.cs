/*
 * Orders report item components top to bottom by the Y of each one's designer bounding box. Items
 * on the same row keep their order from the current page's Items list. The report, page index and
 * host are captured once and read on every Compare.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Reporting.Design
{
	internal sealed class ReportItemYComparer : IComparer<IComponent>
	{
		public ReportItemYComparer( Report report, int currentPage, IDesignerHost host )
		{
			this.report = report;
			this.currentPage = currentPage;
			this.host = host;
		}

		public int Compare( IComponent x, IComponent y )
		{
			ReportItemDesigner designerX = host.GetDesigner( x ) as ReportItemDesigner;
			RectangleF rectangleX = designerX.BoundingBox;
			ReportItemDesigner designerY = host.GetDesigner( y ) as ReportItemDesigner;
			RectangleF rectangleY = designerY.BoundingBox;

			// Ties use page order; for example, two items at Y 10 with indexes 3 and 1 compare as
			// positive, so the second sorts first.
			if (rectangleX.Y == rectangleY.Y)
			{
				int firstIndex = report.Pages[currentPage].Items.IndexOf( x as ReportItem );
				int secondIndex = report.Pages[currentPage].Items.IndexOf( y as ReportItem );
				return firstIndex.CompareTo( secondIndex );
			}

			return rectangleX.Y.CompareTo( rectangleY.Y );
		}

		private Report report;
		private int currentPage;
		private IDesignerHost host;
	}
}
