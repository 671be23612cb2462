/*
 * Lays out a report data range during XPS output. Arranging shifts the layout offset by the
 * range's design position and pushes it. Rearranging pops that offset and resets it, then commits.
 * Placement sets header and footer bounds around the range. It draws nothing itself.
 */
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Reporting.Wpf
{
	class DataRangeXps : ElementXps
	{
		/// <summary>
		/// Offset after adding the design Left/Top in ArrangeNode. RearrangeNode restores its Y
		/// when the range does not collide on run.
		/// </summary>
		Point arrangedOffset;

        public DataRangeXps(DataRange item, ContainerXps parent) : base(item, parent)
        {
        }

        public override string ToString()
        {
            return "DataRange";
        }

		public override void Draw(DrawingContext dc)
		{
		}

		protected override void ArrangeNode(LayoutContext context)
		{
			base.ArrangeNode(context);
			Point loc = context.Offset;
			loc.X += DesignBounds.Left;
			loc.Y += DesignBounds.Top;
			context.Offset = loc;
			arrangedOffset = context.Offset;

            context.Push(loc);
		}

		protected override void RearrangeNode(LayoutContext context)
		{
            // Pop matches the Push in ArrangeNode. For example, if the offset is (5,100) and the
            // design Left/Bottom is (5,40), the result is (0,60).
            context.Pop();
            Point loc = context.Offset;
			loc.X -= DesignBounds.Left;
			loc.Y -= DesignBounds.Bottom;
            if (!(Item as DataRange).CollideOnRun)
                loc.Y = arrangedOffset.Y;

			context.Offset = loc;
			base.RearrangeNode(context);

			Commit(false, true);
		}

		public override void Place(PlacementContext context)
		{
			Rect r = Bounds;
			if (HeaderNode != null)
			{
				Rect hr = r;
				// The header sits directly above the range, keeping its design height.
				hr.Y -= HeaderNode.DesignBounds.Height;
				hr.Height = HeaderNode.DesignBounds.Height;
				HeaderNode.Bounds = hr;
				HeaderNode.DesignBounds = hr;
				HeaderNode.Place(context);
			}

			if (FooterNode != null)
			{
				Rect fr = r;
				// The footer starts at the range's bottom edge.
				fr.Y = fr.Bottom;
				fr.Height = FooterNode.DesignBounds.Height;
				FooterNode.Bounds = fr;
				FooterNode.DesignBounds = fr;
				FooterNode.Place(context);
			}
		}

		public override ContainerXps NewFragment(PageContext dc, ContainerXps container)
		{
            DataRangeXps dr = new DataRangeXps(Item as DataRange, container);
			// A split fragment gets its own header and footer, attached under the new copy.
			dr.Copy(this);

            if (HeaderNode != null)
                HeaderNode.NewFragment(dc, dr);

            if (FooterNode != null)
                FooterNode.NewFragment(dc, dr);

			return dr;
		}

		public override Thickness Margin
		{
            get { return (Item as DataRange).Margin; }
		}

		public override bool UseMargin
		{
			get { return false; }
		}

		public override Thickness Padding
		{
			get { return ContainerXps.EmptyMargin; }
		}

		public override bool IsHorizontal
		{
            get { return (Item as DataRange).ArrangeByX; }
		}

		public override bool CanSplit
		{
			get { return true; }
		}

		public override bool WrapChildren
		{
			get { return true; }
		}
	}
}
