using System.Windows.Threading;

namespace IxvoTran.Diagramming.Wpf.Visitors
{
	/// <summary>
	/// Base class of operation objects
	/// that visit diagram items.
	/// </summary>
	abstract class CollectionVisitor
	{
		/// <summary>
		/// Called during Accept(). Performs
		/// a certain operation on the visited entry.
		/// </summary>
		/// <param name="item">The diagram item to perform the operation on.</param>
		abstract public void Accept( DiagramItem item );
	}


	internal class EndModifyVisitor : CollectionVisitor
	{
		public EndModifyVisitor( InteractionState state )
		{
      this.state = state;
		}

		public override void Accept( DiagramItem item )
		{
			item.CompleteModify(false, this.state);
		}

		InteractionState state;
	}

	internal class GroupBoundsVisitor : CollectionVisitor
	{
		public GroupBoundsVisitor( System.Windows.Rect rc, System.Windows.Rect rrc )
		{
			bounds = rc; rotatedBounds = rrc;
		}

		public override void Accept( DiagramItem item )
		{
			// ignore links
			if ( item is DiagramNode )
			{
                bounds = InternalUtils.UnionRects(bounds, item.GetBounds());
                rotatedBounds = InternalUtils.UnionRects(rotatedBounds, item.GetRotatedBounds());
			}
		}

		internal System.Windows.Rect Bounds
		{
			get
			{
				return bounds;
			}
		}

		internal System.Windows.Rect RotatedBounds
		{
			get
			{
				return rotatedBounds;
			}
		}

		System.Windows.Rect bounds, rotatedBounds;
	}

	/// <summary>
	/// Updates diagram's invalid region.
	/// </summary>
	internal class InvalidAreaUpdater : CollectionVisitor
	{
		/// <summary>
		/// Initializes updater fields.
		/// </summary>
		/// <param name="rc">Initial update area.</param>
		/// <param name="cn">Indicates whether connections should be updated.</param>
		public InvalidAreaUpdater( System.Windows.Rect rc, bool cn )
		{
			this.invalidArea = rc;
			this.connections = cn;
		}

		/// <summary>
		/// Rule applied when an object is Accept()ed.
		/// </summary>
		/// <param name="item">Diagram item to calculate update rect for.</param>
		public override void Accept( DiagramItem item )
		{
            var repaint = item.GetRepaintRect(connections);
            invalidArea = InternalUtils.UnionRects(invalidArea, repaint);
		}

		/// <summary>
		/// Retrieves the accumulated invalid rectangle.
		/// </summary>
		/// <returns>Rectangle containing all updated parts.</returns>
		public System.Windows.Rect GetInvalidRect()
		{
			return this.invalidArea;
		}

		System.Windows.Rect invalidArea;
		bool connections;
	}

	/// <summary>
	/// Updates all items in the diagram collection.
	/// </summary>
	internal class VisualInvalidator : CollectionVisitor
	{
        internal static readonly VisualInvalidator INSTANCE = new VisualInvalidator();

		/// <summary>
		/// Repaints the item.
		/// </summary>
		/// <param name="item">Item to repaint.</param>
		public override void Accept( DiagramItem item )
		{
			item.Repaint(false);
		}
    }

	/// <summary>
	/// Calls a given method on all items in the diagram collection
	/// </summary>
	internal class MethodCallVisitor : CollectionVisitor
	{
		/// <summary>
		/// Initializes new instance of this class.
		/// </summary>
		/// <param name="opr">Method to call.</param>
		public MethodCallVisitor( VisitOperation opr )
		{
			this.operation = opr;
            operationIntr = null;
            ist = null;
		}

        /// <summary>
        /// Initializes new instance of this class.
        /// </summary>
        /// <param name="opr">The opr.</param>
        /// <param name="ist">The ist.</param>
        public MethodCallVisitor(VisitOperationIntr opr, InteractionState ist)
        {
            operation = null;
            operationIntr = opr;
            this.ist = ist;
        }

        /// <summary>
		/// Calls the predefined method over an item.
		/// </summary>
		/// <param name="item">Item to call the method upon.</param>
		public override void Accept( DiagramItem item )
		{
            if (operation != null)
            {
                operation.Invoke(item);
            }

            if (operationIntr != null)
            {
                operationIntr.Invoke(item, this.ist);
            }
        }

		VisitOperation operation;
		VisitOperationIntr operationIntr;
		InteractionState ist;
	}
}
