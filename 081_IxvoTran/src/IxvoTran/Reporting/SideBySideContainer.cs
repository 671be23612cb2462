using System;
using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Represents a container that lays out its items (usually data ranges) side by side: every item
	/// starts at the container's top, and the container grows to the tallest of them.
	/// </summary>
	[Designer("IxvoTran.Reporting.Design.SideBySideContainerDesigner, IxvoTran.Reporting.Design")]
	[ToolboxBitmap(typeof(SideBySideContainer), "SideBySideContainer")]
	[ToolboxItem(false)]
	[ToolboxItemFilter("IxvoTran.Reporting.Design", ToolboxItemFilterType.Require)]
	[Description("Represents a container that can hold side-by-side data ranges.")]
	public class SideBySideContainer : DataRange
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SideBySideContainer"/> class.
		/// </summary>
		public SideBySideContainer()
		{
		}

		internal SideBySideContainer(SideBySideContainer prototype)
			: base(prototype)
		{
		}

		/// <summary>
		/// The copy gets every item wrapped in one container that fills the full width and keeps
		/// this item's height in document units; the container itself has no data to bind.
		/// </summary>
		internal override ReportItem Run(Report report)
		{
			SideBySideContainer result = new SideBySideContainer(this);

			ItemContainer container = new ItemContainer();
			container.Location = new Location(0, MeasureUnit.Percent, 0, MeasureUnit.Percent);
			if (Size != null)
				container.Size = new Dimension(100, MeasureUnit.Percent, Size.Value.Height, MeasureUnit.Document);

			foreach (ReportItem item in Items)
				container.Items.Add(item.Run(report));

			result.Items.Add(container);
			return result;
		}

		/// <summary>
		/// The container's node is a ContinuousNode; the wrapping container then gives each of its
		/// items a node of its own, so that they all start at the same offset.
		/// </summary>
		internal override LayoutNode CreateVisibleWrapper(LayoutNode parent)
		{
			if (!Visible)
				return null;

			LayoutNode result = new ContinuousNode(this, parent);
			PrepareLayout(result);
			return result;
		}

		internal override bool IsSideBySideContainer
		{
			get { return true; }
		}
	}
}
