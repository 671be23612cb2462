/*
 * Lays out a data range as a report section. BeginLayout shifts the running offset by the
 * section's design bounds, remembers it and opens a new row. EndLayout closes the row, undoes the
 * shift and, unless the range collides on run, puts the vertical offset back to the remembered
 * value. Header and footer nodes are placed directly above and below the section's bounds.
 * CreateInstance copies this node's bounds into a new node and creates header and footer instances
 * under it.
 */
using System;

using System.Windows;

using IxvoTran.Reporting.Silverlight;

namespace ReportLayout2
{	
	class DataRangeSection : ReportItemLayoutNode
	{
		public DataRangeSection (DataRange dataRange, LayoutNode parent)
			: base (dataRange, parent)
		{
		}

		public override string ToString ()
		{
			return "Data Range";
		}

		public override void Render (RenderState context)
		{
		}

		/// <summary>
		/// Offset as it stands after BeginLayout's shift; EndLayout uses its Y when the range does
		/// not collide on run.
		/// </summary>
		private Point collideReset;
		protected override void BeginLayout (LayoutProgress progress)
		{
			base.BeginLayout(progress);

			Point newOffset = progress.Offset;

			// add left margin of the parent
			newOffset.X += DesignBounds.Left;
			newOffset.Y += DesignBounds.Top;

			progress.Offset = newOffset;

			collideReset = progress.Offset;

			progress.NewRow(newOffset);
		}

		protected override void EndLayout (LayoutProgress progress)
		{
			progress.CompleteRow();
			Point newOffset = progress.Offset;

			// subtract left margin of the parent
			newOffset.X -= DesignBounds.Left;
			// Subtracts Bottom rather than Top: with Top 10, Bottom 50 and children leaving the
			// offset at Y 200, the result is Y 150.
			newOffset.Y -= DesignBounds.Bottom;

			// if range does not collide, reset y offset to previous position.
			if (!((DataRange)this.Item).CollideOnRun)
				newOffset.Y = collideReset.Y;

			progress.Offset = newOffset;

			base.EndLayout(progress);

			ResizeToFitChildren(false, true);
		}
		
		public override void CalculateSectionBounds (LayoutContext context)
		{
			// set position of header and footer

			Rect bounds = this.Bounds;

			if (this.HeaderNode != null)
			{
				Rect r = bounds;
				// Places the header directly above the range: with bounds Y 100 and header height
				// 20, the header gets Y 80 and height 20.
				r.Y -= this.HeaderNode.DesignBounds.Height;
				r.Height = this.HeaderNode.DesignBounds.Height;

				this.HeaderNode.Bounds = r;
				this.HeaderNode.DesignBounds = r;
				this.HeaderNode.CalculateChildrenBounds(context);
			}

			if (this.FooterNode != null)
			{
				Rect r = bounds;
				// Places the footer at the range's bottom edge, keeping its own design height.
				r.Y = bounds.Bottom;
				r.Height = this.FooterNode.DesignBounds.Height;

				this.FooterNode.Bounds = r;
				this.FooterNode.DesignBounds = r;
				this.FooterNode.CalculateChildrenBounds(context);
			}
		}

		public override LayoutNode CreateInstance (PageTracker progress, LayoutNode parentNode)
		{			
			DataRangeSection instance = new DataRangeSection((DataRange)this.Item, parentNode);
			instance.CopyBounds(this);	

			if (HeaderNode != null)
			{
				// The new instance is passed as parent; the returned header and footer nodes are
				// not stored here.
				this.HeaderNode.CreateInstance(progress, instance);
			}

			if (FooterNode != null)
			{
				this.FooterNode.CreateInstance(progress, instance);
			}

			return instance;
		}

		public override Thickness Margin
		{
			get { return ((DataRange)Item).Margin;}
		}

		public override bool UseMargin
		{
			get {
				return false;
			}
		}

		public override Thickness Padding
		{
			get {return EmptyMargin;}
		}

		public override bool IsHorizontal
		{
			get {return ((DataRange)Item).ArrangeByX;}
		}

		public override bool CanSplit
		{
			get {return true;}
		}

		public override bool WrapChildren
		{
			get {return true;}
		}

	}
}
