/*
 * Resizes a swim-lane header in the diagram's lane grid as the mouse is dragged. The constructor
 * records the header and, when the grid preserves its total size, the sibling header. OnMouseDown
 * stores the press point and the original sizes, first inserting a new header when Ctrl is held.
 * OnMouseMove sets the sizes from the offset to that point, and OnMouseUp clears the header. Row
 * headers change height with vertical movement, and other headers change width with horizontal
 * movement.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Diagramming.Wpf.Lanes
{
    /// <summary>
    /// Handles interaction with swim-lane headers.
    /// </summary>
	internal class LaneGridInteraction : Interaction
	{
		private Header resizedHeader;
		private Header resizedNeighbor;

		private Point dragInitialPos;
		private double originalHeaderSize;
		private double originalNeighborSize;	

        /// <summary>
        /// Under PreserveTotalSize the sibling gets the opposite change, so the pair keeps its
        /// combined size. Otherwise resizedNeighbor stays null and only the header changes.
        /// </summary>
        internal LaneGridInteraction( Diagram diagram, Header header ) : base( diagram )
		{
			this.resizedHeader = header;
			this.dragInitialPos = Porting.EmptyPoint;

			Grid grid = this.Diagram.LaneGrid;
			if ( grid.ResizeType == LaneResizeType.PreserveTotalSize )
			{
				this.resizedNeighbor = grid.GetSiblingHeader( this.resizedHeader );
            }
		}

        #region overrides
		protected override internal void OnMouseDown( Point mousePosition, MouseButton mouseButton )
		{
			this.dragInitialPos = mousePosition;

			// ctrl held and the grid allows adding headers
			if( (int)(ModifierKeys.Control & Keyboard.Modifiers) != 0 &&
				this.Diagram.LaneGrid.AllowAddHeaders )
			{
				// insert after this one
				this.resizedHeader = this.Diagram.LaneGrid.InsertAfter( this.resizedHeader );
				
				// send add header notification
				this.Diagram.LaneGrid.RaiseHeaderAdded( this.resizedHeader );
			}

			// Sizes are captured after any Ctrl insertion, so the drag resizes the inserted
			// header.
			this.originalHeaderSize = this.resizedHeader.IsRowHeader ? 
				this.resizedHeader.Height:
				this.resizedHeader.Width;

			if( this.resizedNeighbor!= null )
			{
				this.originalNeighborSize= this.resizedNeighbor.IsRowHeader ? 
					this.resizedNeighbor.Height:
					this.resizedNeighbor.Width;
			}
		}

		protected override internal void OnMouseMove( Point mousePosition )
		{
			// Offsets are taken from the press point, not from the previous move, so each move
			// recomputes the sizes from the originals and rounding does not build up.
			double deltaX = mousePosition.X-this.dragInitialPos.X;
			double deltaY = mousePosition.Y-this.dragInitialPos.Y;
			
			if( this.resizedNeighbor != null )
			{
				Grid grid = this.Diagram.LaneGrid;

				// check is new size is not smaller than min size
                if (this.resizedHeader.IsRowHeader)
                {
                    // Both sizes must stay at or above MinHeaderSize, or the whole move is
                    // ignored. For example, with header 100, neighbor 60, minimum 20 and deltaY
                    // 50, the neighbor would become 10, so both headers keep their previous sizes.
                    if ((this.originalHeaderSize + deltaY >= grid.MinHeaderSize) &&
                        (this.originalNeighborSize - deltaY >= grid.MinHeaderSize))
                    {
                        this.resizedHeader.Height = this.originalHeaderSize + deltaY;
                        this.resizedNeighbor.Height = this.originalNeighborSize - deltaY;
                    }
                }
                else if ((this.originalHeaderSize + deltaX >= grid.MinHeaderSize) &&
                        (this.originalNeighborSize - deltaX >= grid.MinHeaderSize))
                {
                    this.resizedHeader.Width = this.originalHeaderSize + deltaX;
                    this.resizedNeighbor.Width = this.originalNeighborSize - deltaX;
                }
			}
			else
			{
				// Without a neighbor, the size is clamped rather than the move being rejected. For
				// example, with original 50, minimum 20 and delta -40, the new size is 20.
				if( this.resizedHeader.IsRowHeader )
				{
					this.resizedHeader.Height = Math.Max( this.Diagram.LaneGrid.MinHeaderSize, this.originalHeaderSize + deltaY );
				}
				else
				{
					this.resizedHeader.Width = Math.Max( this.Diagram.LaneGrid.MinHeaderSize, this.originalHeaderSize + deltaX );
				}
			}

			// Header sizes are drawn in the foreground layer, so that layer must be redrawn after
			// each move.
			this.Diagram.InvalidateForeground();
		}
		
		protected override internal void OnMouseUp( Point mousePosition, MouseButton mouseButton )
		{
			this.resizedHeader = null;
        }
        #endregion
    }
}
