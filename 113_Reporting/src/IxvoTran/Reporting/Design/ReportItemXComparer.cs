/*
 * Orders components from left to right by the X of their designers' bounding boxes. Ties are
 * broken by position in the current page's Items list, so items at the same X keep the
 * collection's order. Designers are looked up through the host given at construction, and the
 * report and page index pick the list.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Reporting;

namespace IxvoTran.Reporting.Design
{
    internal sealed class ReportItemXComparer : IComparer<System.ComponentModel.IComponent>
    {
        IxvoTran.Reporting.Report report;
        int currentPage;
        System.ComponentModel.Design.IDesignerHost host;

        public ReportItemXComparer(IxvoTran.Reporting.Report report, int currentPage, System.ComponentModel.Design.IDesignerHost host)
        {
            this.report = report;
            this.currentPage = currentPage;
            this.host = host;
        }

        #region IComparer<IComponent> Members

        public int Compare(System.ComponentModel.IComponent x, System.ComponentModel.IComponent y)
        {
            // Both components must have a ReportItemDesigner in the host, or reading BoundingBox
            // fails.
            ReportItemDesigner xDesigner = this.host.GetDesigner(x) as ReportItemDesigner;
            System.Drawing.RectangleF xRect = xDesigner.BoundingBox;
            ReportItemDesigner yDesigner = this.host.GetDesigner(y) as ReportItemDesigner;
            System.Drawing.RectangleF yRect = yDesigner.BoundingBox;

            if (xRect.X == yRect.X)
            {
                // If two ReportItems have the same X, 
                // then the ReportItems which is first in 
                // ReportPage Items collection comes first
                int xIndex = this.report.Pages[this.currentPage].Items.IndexOf(x as IxvoTran.Reporting.ReportItem);
                int yIndex = this.report.Pages[this.currentPage].Items.IndexOf(y as IxvoTran.Reporting.ReportItem);
                // Example: both boxes at X 10, with Items indexes 3 for x and 1 for y, gives a
                // positive result, so y sorts first.
                return xIndex.CompareTo(yIndex);
            }
            else
            {
                return xRect.X.CompareTo(yRect.X);
            }

        }

        #endregion
    }
}
