using System;
using System.Collections;
using System.Drawing;

/// <summary>
/// Represents a tensor of information.
/// </summary>
internal class TensorInfo
{
    ArrayList infoArrayList;

    /// <summary>
    /// Initializes a new instance of the <see cref="TensorInfo"/> class.
    /// </summary>
    public TensorInfo()
    {
        infoArrayList = new ArrayList();
    }

    /// <summary>
    /// Calculates the bounding rectangle of all info objects in the tensor.
    /// </summary>
    /// <returns>
    /// A System.Drawing.RectangleF structure that represents the bounding
    /// rectangle of all info objects in the tensor.
    /// </returns>
    public RectangleF ComputeBounds()
    {
        // With no items these zeros are returned unchanged, so an empty tensor has zero-sized
        // bounds at the origin.
        float maxX = 0;
        float maxY = 0;
        float minX = 0;
        float minY = 0;

        if (InfoArrayList.Count > 0)
        {
            object obj = InfoArrayList[0];
            RectangleF rect;
            if (!(obj is RectangleF || obj is TensorInfo || obj is Rectangle ||
                  obj is ILayoutNode))
            {
                // Any item that is not a rectangle, TensorInfo or ILayoutNode makes the whole
                // result RectangleF.Empty, here and in the loop below.
                return RectangleF.Empty;
            }

            if (obj is ILayoutNode)
            {
                rect = (obj as ILayoutNode).Bounds;
            }
            else if (obj is TensorInfo)
            {
                // A nested TensorInfo contributes its own computed bounds, so groups of groups are
                // measured recursively.
                rect = (obj as TensorInfo).Bounds;
            }
            else if (obj is RectangleF)
            {
                rect = (RectangleF)obj;
            }
            else if (obj is Rectangle)
            {
                rect = (RectangleF)(Rectangle)obj;
            }
            else
            {
                return RectangleF.Empty;
            }

            // Seeding min and max from the first item keeps the zero start values out of the
            // result. Otherwise one rectangle at (10, 20, 5, 5) would give (0, 0, 15, 25) instead
            // of (10, 20, 5, 5).
            maxX = rect.Right;
            maxY = rect.Bottom;
            minX = rect.Left;
            minY = rect.Top;
        }

        // The loop starts at 0, so the first item is measured again. This changes nothing because
        // it only matches the seeded values.
        for (int i = 0; i < InfoArrayList.Count; i++)
        {
            object obj = InfoArrayList[i];
            RectangleF rect;
            if (!(obj is RectangleF || obj is TensorInfo || obj is Rectangle ||
                  obj is ILayoutNode))
            {
                return RectangleF.Empty;
            }

            if (obj is ILayoutNode)
            {
                rect = (obj as ILayoutNode).Bounds;
            }
            else if (obj is TensorInfo)
            {
                rect = (obj as TensorInfo).Bounds;
            }
            else if (obj is RectangleF)
            {
                rect = (RectangleF)obj;
            }
            else if (obj is Rectangle)
            {
                rect = (RectangleF)(Rectangle)obj;
            }
            else
            {
                return RectangleF.Empty;
            }

            if (maxX < rect.Right)
                maxX = rect.Right;
            if (maxY < rect.Bottom)
                maxY = rect.Bottom;
            if (minX > rect.Left)
                minX = rect.Left;
            if (minY > rect.Top)
                minY = rect.Top;
        }

        // After seeding, max is never below min, so Math.Abs leaves the width and height
        // unchanged.
        return new RectangleF(minX, minY, Math.Abs(maxX - minX), Math.Abs(maxY - minY));
    }

    /// <summary>
    /// Gets or sets the array list of info objects in the tensor.
    /// </summary>
    public ArrayList InfoArrayList { get => infoArrayList; set => infoArrayList = value; }

    /// <summary>
    /// Gets the bounding rectangle of all info objects in the tensor.
    /// </summary>
    public RectangleF Bounds => ComputeBounds();

    /// <summary>
    /// Gets the center of the rectangle of all info objects in the tensor.
    /// </summary>
    public PointF Center
    {
        // Bounds is recomputed over all items on every access, so it is read only once here.
        // Example: bounds (10, 20, 40, 30) give a centre of (30, 35).
        get
        {
            RectangleF rect = Bounds;
            return new PointF(rect.Left + (rect.Width / 2),
                              rect.Top + (rect.Height / 2));
        }
    }
}

/// <summary>
/// Represents a tensor comprised of other info tensors.
/// </summary>
internal class ElementGrouper
{
    /// <summary>
    /// These are the column groups filled by GroupIntoColumns and GroupIntersectingColumns.
    /// yInfoTensor holds the row groups.
    /// </summary>
    ArrayList xInfoTensor;
    ArrayList yInfoTensor;

    /// <summary>
    /// Initializes a new instance of the <see cref="ElementGrouper"/> class.
    /// </summary>
    public ElementGrouper()
    {
        xInfoTensor = new ArrayList();
        yInfoTensor = new ArrayList();
    }

    /// <summary>
    /// Gets or sets an array list of <see cref="TensorInfo"/> objects
    /// that contains the tensors of objects with the same X coordinate.
    /// </summary>
    public ArrayList XInfoTensor { get => xInfoTensor; set => xInfoTensor = value; }

    /// <summary>
    /// Gets or sets an array list of <see cref="TensorInfo"/> objects
    /// that contains the tensors of objects with the same Y coordinate.
    /// </summary>
    public ArrayList YInfoTensor { get => yInfoTensor; set => yInfoTensor = value; }

    /// <summary>
    /// Creates a tensors of info objects sharing the same Y coordinates
    /// from a list of info objects.
    /// </summary>
    /// <param name="infoList">The list of info objects.</param>
    public void GroupIntoRows(ArrayList infoList)
    {
        for (int i = 0; i < infoList.Count;)
        {
            TensorInfo infoTensor = new TensorInfo();
            object info = infoList[i];
            RectangleF rect1;
            if (!(info is RectangleF || info is TensorInfo || info is Rectangle ||
                  info is ILayoutNode))
            {
                // An unsupported item stops grouping. Groups already built stay in YInfoTensor,
                // and the rest of the list is left ungrouped.
                return;
            }

            if (info is ILayoutNode)
            {
                rect1 = (info as ILayoutNode).Bounds;
            }
            else if (info is TensorInfo)
            {
                rect1 = (info as TensorInfo).Bounds;
            }
            else if (info is RectangleF)
            {
                rect1 = (RectangleF)info;
            }
            else if (info is Rectangle)
            {
                rect1 = (RectangleF)(Rectangle)info;
            }
            else
            {
                return;
            }

            // The inner loop starts at i, so the group's first item is compared with itself and
            // added by the same code as the rest. i advances once per added item.
            for (int j = i; j < infoList.Count; j++)
            {
                RectangleF rect2;
                info = infoList[j];
                if (!(info is RectangleF || info is TensorInfo || info is Rectangle ||
                      info is ILayoutNode))
                {
                    return;
                }

                if (info is ILayoutNode)
                {
                    rect2 = (info as ILayoutNode).Bounds;
                }
                else if (info is TensorInfo)
                {
                    rect2 = (info as TensorInfo).Bounds;
                }
                else if (info is RectangleF)
                {
                    rect2 = (RectangleF)info;
                }
                else if (info is Rectangle)
                {
                    rect2 = (RectangleF)(Rectangle)info;
                }
                else
                {
                    return;
                }

                // Items join the row only while their top edge is within 2 * Constants2.Epsilon of
                // the row's first item, so small offsets cannot pile up along a long run. Only
                // consecutive items are compared, so the list must be ordered by Y for equal rows
                // to come out as one group.
                if (!(Math.Abs(rect1.Y - rect2.Y) <= 2 * Constants2.Epsilon))
                    break;
                // The group holds the computed RectangleF, not the original object. FindXGroup and
                // FindYGroup must therefore be given a rectangle equal to those bounds to find a
                // node.
                infoTensor.InfoArrayList.Add(rect2);
                i++;
            }

            if (infoTensor.InfoArrayList.Count != 0)
                this.YInfoTensor.Add(infoTensor);
        }
    }

    /// <summary>
    /// Creates a tensors of info objects sharing the same X coordinates
    /// from a list of info objects.
    /// </summary>
    /// <param name="infoList">The list of info objects.</param>
    public void GroupIntoColumns(ArrayList infoList)
    {
        for (int i = 0; i < infoList.Count;)
        {
            TensorInfo infoTensor = new TensorInfo();
            object info = infoList[i];
            RectangleF rect1;
            if (!(info is RectangleF || info is TensorInfo || info is Rectangle ||
                  info is ILayoutNode))
            {
                return;
            }

            if (info is ILayoutNode)
            {
                rect1 = (info as ILayoutNode).Bounds;
            }
            else if (info is TensorInfo)
            {
                rect1 = (info as TensorInfo).Bounds;
            }
            else if (info is RectangleF)
            {
                rect1 = (RectangleF)info;
            }
            else if (info is Rectangle)
            {
                rect1 = (RectangleF)(Rectangle)info;
            }
            else
            {
                return;
            }

            for (int j = i; j < infoList.Count; j++)
            {
                RectangleF rect2;
                info = infoList[j];
                if (!(info is RectangleF || info is TensorInfo || info is Rectangle ||
                      info is ILayoutNode))
                {
                    return;
                }

                if (info is ILayoutNode)
                {
                    rect2 = (info as ILayoutNode).Bounds;
                }
                else if (info is TensorInfo)
                {
                    rect2 = (info as TensorInfo).Bounds;
                }
                else if (info is RectangleF)
                {
                    rect2 = (RectangleF)info;
                }
                else if (info is Rectangle)
                {
                    rect2 = (RectangleF)(Rectangle)info;
                }
                else
                {
                    return;
                }

                // This is the same test as for rows but on the left edge, so columns need the list
                // ordered by X.
                if (!(Math.Abs(rect1.X - rect2.X) <= 2 * Constants2.Epsilon))
                    break;
                infoTensor.InfoArrayList.Add(rect2);
                i++;
            }

            if (infoTensor.InfoArrayList.Count != 0)
                this.xInfoTensor.Add(infoTensor);
        }
    }

    /// <summary>
    /// Creates a tensors of touching info objects on the Y axis from a list of info objects.
    /// </summary>
    /// <param name="infoList">The list of info objects.</param>
    public void GroupIntersectingRows(ArrayList infoList)
    {
        for (int i = 0; i < infoList.Count;)
        {
            TensorInfo infoTensor = new TensorInfo();
            object info = infoList[i];
            RectangleF rect1;
            if (!(info is RectangleF || info is TensorInfo || info is Rectangle ||
                  info is ILayoutNode))
            {
                return;
            }

            if (info is ILayoutNode)
            {
                rect1 = (info as ILayoutNode).Bounds;
            }
            else if (info is TensorInfo)
            {
                rect1 = (info as TensorInfo).Bounds;
            }
            else if (info is RectangleF)
            {
                rect1 = (RectangleF)info;
            }
            else if (info is Rectangle)
            {
                rect1 = (RectangleF)(Rectangle)info;
            }
            else
            {
                return;
            }

            for (int j = i; j < infoList.Count; j++)
            {
                RectangleF rect2;
                info = infoList[j];
                if (!(info is RectangleF || info is TensorInfo || info is Rectangle ||
                      info is ILayoutNode))
                {
                    return;
                }

                if (info is ILayoutNode)
                {
                    rect2 = (info as ILayoutNode).Bounds;
                }
                else if (info is TensorInfo)
                {
                    rect2 = (info as TensorInfo).Bounds;
                }
                else if (info is RectangleF)
                {
                    rect2 = (RectangleF)info;
                }
                else if (info is Rectangle)
                {
                    rect2 = (RectangleF)(Rectangle)info;
                }
                else
                {
                    return;
                }

                // Each item is tested against the first item of the run, not against its
                // neighbour, and only consecutive items are tested. So for A, B, C where only B
                // and C overlap, the group ends after A. Rectangles that only share an edge do not
                // intersect and start a new group.
                if (!rect1.IntersectsWith(rect2))
                    break;
                infoTensor.InfoArrayList.Add(rect2);
                i++;
            }

            // RectangleF.IntersectsWith uses strict comparisons, so a rectangle with zero width or
            // height does not intersect even itself, and the inner loop then adds nothing. This
            // branch stores that item as a group of one and advances i, so the outer loop still
            // moves forward.
            if (infoTensor.InfoArrayList.Count == 0)
            {
                infoTensor.InfoArrayList.Add(rect1);
                i++;
            }

            if (infoTensor.InfoArrayList.Count != 0)
                this.YInfoTensor.Add(infoTensor);
        }
    }

    /// <summary>
    /// Creates a tensors of touching info objects on the X axis from a list of info objects.
    /// </summary>
    /// <param name="infoList">The list of info objects.</param>
    public void GroupIntersectingColumns(ArrayList infoList)
    {
        for (int i = 0; i < infoList.Count;)
        {
            TensorInfo infoTensor = new TensorInfo();
            object info = infoList[i];
            RectangleF rect1;
            if (!(info is RectangleF || info is TensorInfo || info is Rectangle ||
                  info is ILayoutNode))
            {
                return;
            }

            if (info is ILayoutNode)
            {
                rect1 = (info as ILayoutNode).Bounds;
            }
            else if (info is TensorInfo)
            {
                rect1 = (info as TensorInfo).Bounds;
            }
            else if (info is RectangleF)
            {
                rect1 = (RectangleF)info;
            }
            else if (info is Rectangle)
            {
                rect1 = (RectangleF)(Rectangle)info;
            }
            else
            {
                return;
            }

            for (int j = i; j < infoList.Count; j++)
            {
                RectangleF rect2;
                info = infoList[j];
                if (!(info is RectangleF || info is TensorInfo || info is Rectangle ||
                      info is ILayoutNode))
                {
                    return;
                }

                if (info is ILayoutNode)
                {
                    rect2 = (info as ILayoutNode).Bounds;
                }
                else if (info is TensorInfo)
                {
                    rect2 = (info as TensorInfo).Bounds;
                }
                else if (info is RectangleF)
                {
                    rect2 = (RectangleF)info;
                }
                else if (info is Rectangle)
                {
                    rect2 = (RectangleF)(Rectangle)info;
                }
                else
                {
                    return;
                }

                // The same rule as GroupIntersectingRows applies, and a degenerate rectangle
                // becomes a group of one below.
                if (!rect1.IntersectsWith(rect2))
                    break;
                infoTensor.InfoArrayList.Add(rect2);
                i++;
            }

            if (infoTensor.InfoArrayList.Count == 0)
            {
                infoTensor.InfoArrayList.Add(rect1);
                i++;
            }

            if (infoTensor.InfoArrayList.Count != 0)
                XInfoTensor.Add(infoTensor);
        }
    }

    /// <summary>
    /// Determines whether the tensor of info objects created from
    /// the list of info objects created from the X axis
    /// contains an info.
    /// </summary>
    /// <param name="info">The info to find.</param>
    /// <param name="infoTensor">The info tensor to find.</param>
    public bool FindXGroup(object info, out TensorInfo infoTensor)
    {
        // On a miss the out value is a new empty TensorInfo, never null. Contains compares with
        // Equals, so boxed rectangles match by value. When several groups hold an equal item, the
        // first group wins.
        infoTensor = new TensorInfo();
        TensorInfo tensor;
        for (int i = 0; i < xInfoTensor.Count; i++)
        {
            tensor = (TensorInfo)xInfoTensor[i];
            if (tensor.InfoArrayList.Contains(info))
            {
                infoTensor = tensor;

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Determines whether the tensor of info objects created from
    /// the list of info objects created from the Y axis
    /// contains an info.
    /// </summary>
    /// <param name="info">The info to find.</param>
    /// <param name="infoTensor">The info tensor to find.</param>
    public bool FindYGroup(object info, out TensorInfo infoTensor)
    {
        // This is the same lookup as FindXGroup, run over the row groups.
        infoTensor = new TensorInfo();
        TensorInfo tensor;
        for (int i = 0; i < yInfoTensor.Count; i++)
        {
            tensor = (TensorInfo)yInfoTensor[i];
            if (tensor.InfoArrayList.Contains(info))
            {
                infoTensor = tensor;

                return true;
            }
        }

        return false;
    }
}
