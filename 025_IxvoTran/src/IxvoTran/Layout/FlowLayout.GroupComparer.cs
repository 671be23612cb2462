/*
 * Orders Group objects by the lane and rounded position of each group's start node, with a
 * separate rule for each SimpleOrientation; NodeComparer keeps the same orientation setting,
 * defaulting to LeftToRight.
 */
using System;
using System.Collections;

namespace IxvoTran.Layout
{
    internal partial class FlowLayout
    {
        /// <summary>
        /// Compare casts both arguments to Group, so a non-null argument of any other type throws
        /// InvalidCastException.
        /// </summary>
        [Access(AccessType.Internal)]
        internal class GroupComparer : IComparer
        {
            SimpleOrientation _sortOrder;

            public GroupComparer()
            {
                // Without an argument the order is LeftToRight.
                _sortOrder = SimpleOrientation.LeftToRight;
            }

            public GroupComparer(SimpleOrientation sortOrder)
            {
                _sortOrder = sortOrder;
            }

            public int Compare(Object x, Object y)
            {
                // The same reference compares equal, and null sorts before any group.
                if (x == y) return 0;

                if (x == null) return -1;

                if (y == null) return 1;

                Group xGroup = (Group)x;
                Group yGroup = (Group)y;

                INode xNode = xGroup.StartGroupNode;
                INode yNode = yGroup.StartGroupNode;

                // A start node without the lane trait keeps a freshly constructed Lane.
                Lane xLane = new Lane();
                Lane yLane = new Lane();

                if (xNode.Traits.Contains(FlowLayoutTraits.Lane))
                {
                    xLane = (Lane)xNode.Traits[FlowLayoutTraits.Lane];
                }
                if (yNode.Traits.Contains(FlowLayoutTraits.Lane))
                {
                    yLane = (Lane)yNode.Traits[FlowLayoutTraits.Lane];
                }

                // Rounding to two decimals makes 10.004 and 10.001 both 10.00, so tiny layout
                // differences fall through to the tie-break.
                double xPositionX = Math.Round(xNode.GetLayoutBounds().X, 2);
                double yPositionX = Math.Round(yNode.GetLayoutBounds().X, 2);
                double xPositionY = Math.Round(xNode.GetLayoutBounds().Y, 2);
                double yPositionY = Math.Round(yNode.GetLayoutBounds().Y, 2);

                if (_sortOrder == SimpleOrientation.LeftToRight)
                {
                    // Only LeftToRight looks at lanes: different lanes sort by OrderNumber,
                    // falling back to X when the numbers are equal; within one lane the order is
                    // X, then Y.
                    if (xLane != yLane)
                    {
                        if (xLane.OrderNumber == yLane.OrderNumber)
                        {
                            return Comparer.Default.Compare(xPositionX, yPositionX);
                        }
                        return Comparer.Default.Compare(xLane.OrderNumber, yLane.OrderNumber);
                    }

                    if(xPositionX == yPositionX)
                    {
                        return Comparer.Default.Compare(xPositionY, yPositionY);
                    }
                    return Comparer.Default.Compare(xPositionX, yPositionX);

                }

                // BottomToTop sorts by descending Y with ties in ascending X; TopToBottom below
                // uses ascending Y, then ascending X.
                if (_sortOrder == SimpleOrientation.BottomToTop)
                {                   
                    if (xPositionY == yPositionY)
                    {
                        return Comparer.Default.Compare(xPositionX, yPositionX);
                    }

                    return Comparer.Default.Compare(yPositionY, xPositionY);

                }

                if (_sortOrder == SimpleOrientation.TopToBottom)
                {                    
                    if (xPositionY == yPositionY)
                    {
                        return Comparer.Default.Compare(xPositionX, yPositionX);
                    }
                    return Comparer.Default.Compare(xPositionY, yPositionY);
                }

                // RightToLeft and any other value reach this point. Ties in X are broken by
                // descending Y, and the X comparison itself is descending.
                if (xPositionX == yPositionX)
                {
                    return Comparer.Default.Compare(yPositionY, xPositionY);
                }               

                return Comparer.Default.Compare(yPositionX, xPositionX);

            }


        }

        [Access(AccessType.Internal)]
        internal partial class NodeComparer : IComparer
        {
            /// <summary>
            /// Defaults to LeftToRight, as in GroupComparer.
            /// </summary>
            SimpleOrientation _sortOrder;

            public NodeComparer()
            {
                _sortOrder = SimpleOrientation.LeftToRight;
            }

            public NodeComparer(SimpleOrientation sortOrder)
            {
                _sortOrder = sortOrder;
            }
        }

    }

}
