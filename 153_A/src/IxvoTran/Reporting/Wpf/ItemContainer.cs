namespace IxvoTran.Reporting.Wpf
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.ComponentModel;


	/// <summary>
	/// Represents a special type of item container
	/// </summary>
	[Description("Represents a special type of item container")]
	public class ItemContainer : ItemWithChildren
	{
		private static readonly Type _ownerType = typeof(ItemContainer);

		/// <summary>
		/// Initializes a new instance of the ItemContainer class.
		/// </summary>
		public ItemContainer()
			: base()
		{
		}

		/// <summary>
		/// Besides CanOverflow, only locally set values whose metadata for this type is marked
		/// Inherits are copied here.
		/// </summary>
		internal ItemContainer(ItemContainer template)
			: base(template)
		{
			CanOverflow = template.CanOverflow;
			LocalValueEnumerator localValues = template.GetLocalValueEnumerator();
			while (localValues.MoveNext())
			{
				LocalValueEntry entry = localValues.Current;
				FrameworkPropertyMetadata metadata = entry.Property.GetMetadata(_ownerType)
						as FrameworkPropertyMetadata;
				if (metadata != null && metadata.Inherits)
					SetValue(entry.Property, template.GetValue(entry.Property));
			}
		}

		#region IReportRenderItem Members

		internal override void Render(Rect rcLayout, RenderTargetContext ctx)
		{
			Border rtnBorder = new Border();
			rtnBorder.Width = rcLayout.Width;
			rtnBorder.Height = rcLayout.Height;
			rtnBorder.Background = Background;
			rtnBorder.BorderBrush = BorderBrush;
			rtnBorder.BorderThickness = BorderThickness;
			bool use = true;
			UIElement elem = rtnBorder;
			// The report may replace the element or veto it. A veto also skips every child,
			// because the method returns before the loop.
			if (Report != null)
				use = Report.TryPrerender(this, elem, RectExtensions.GetSize(rcLayout), out elem);

			if (!use)
				return;

			ctx.RenderTarget.Render(elem, rcLayout.Left, rcLayout.Top);

			// layout children
			if (ctx.DrawChildren)
				foreach (ReportItem item in Items)
					item.Render(
						new Rect(item.Location, item.Size), ctx);
		}

		internal override ReportItem CopyFor(RenderContext ctx)
		{
			ItemContainer rtnCont = new ItemContainer(this);
			// The scope stays pushed while the children are copied and InitializeFrom runs, so
			// both see this container's DataContext.
			ctx.PushScope();
			ctx.DataContext = DataContext;

			// clone & add children
			foreach (ReportItem child in Items)
				rtnCont.Items.Add(child.CopyFor(ctx));

			InitializeFrom(rtnCont, ctx);
			ctx.PopScope();

			return rtnCont;
		}

		internal override LayoutNode BeginLayout(LayoutNode overflow)
		{
			// A collapsed container takes no part in pagination.
			if (Visibility == Visibility.Collapsed)
				return null;

			// throw page overflow in
			if (overflow is SectionNode)
			{
				// traverse children
				for(int i = 0; i < Items.Count; i++)
				{
					// embrace the preceeding paginator
					ReportItem item = Items[i];
					LayoutNode childPag = new SplittableNode(
						this, overflow, i == (Items.Count - 1));

					// build a paginator for the child item
					item.BeginLayout(childPag);
				}

				// done, return the outermost
				return overflow;
			}

			// Otherwise a single node is built, and whether it may break across pages follows
			// CanOverflow.
			LayoutNode paginator = new ItemContainerLayoutNode(this, overflow, CanOverflow);
			EndLayout(paginator);
			return paginator;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets whether this container can split across several pages when laid out.
		/// </summary>
		[Category("Layout")]
		[Description("Specifies whether this container can split across several pages when laid out.")]
		public bool CanOverflow
		{
			get { return (bool)GetValue(CanOverflowProperty); }
			set { SetValue(CanOverflowProperty, value); }
		}

		#endregion

		#region DependencyProperties

		/// <summary>
		/// Specifies whether this container can split across several pages when laid out.
		/// </summary>
		public static readonly DependencyProperty CanOverflowProperty = DependencyProperty.Register(
			"CanOverflow", typeof(bool), _ownerType,
			new PropertyMetadata(true));
		#endregion
	}
}
