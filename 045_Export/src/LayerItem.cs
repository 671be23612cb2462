/*
 * Holds a kind byte and a location fixed at construction, plus a done flag that can be set but not
 * cleared, and orders export shapes for sorting.
 */
using IxvoTran.Diagramming;
using System.Collections.Generic;
using System;
using DrawingPoint = Microsoft.Maui.Graphics.PointF;
using IxvoTran.Drawing;

class LayerItem
{
    internal readonly byte kind;
    internal readonly DrawingPoint location = DrawingPoint.Zero;

    internal LayerItem(byte k, DrawingPoint p)
    {
        kind = k; location = p;
    }

    bool isDone = false;
    internal bool IsDone => isDone;

    internal void MarkDone()
    {
        isDone = true;
    }
}


    /// <summary>
    /// Sorts by Source first, then by Id among shapes with the same Source.
    /// </summary>
    internal class ItemComparer : IComparer<ExportShape>
    {

        public int Compare(ExportShape x, ExportShape y)
        {
            if (x.Source != y.Source)
                return x.Source.CompareTo(y.Source);
            else
                return x.Id.CompareTo(y.Id);
        }
    }
