using System;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Lays out children in one horizontal row and measures only those from the scroll position
	/// until the available width runs out. FirstTab picks the scroll position, and a negative value
	/// anchors the row at its last visible item.
	/// </summary>
	internal class VirtualizingStackPanelPlus : Panel
	{
		#region Constructor

		/// <summary>
		/// Initializes static members of the VirtualizingStackPanelPlus class.
		/// </summary>
		static VirtualizingStackPanelPlus()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VirtualizingStackPanelPlus), new FrameworkPropertyMetadata(typeof(VirtualizingStackPanelPlus)));
		}

		#endregion

		#region Dependency Property Definitions

		/// <summary>
		/// Gets/sets the index of the first visible item; a negative value gives the index of the last visible item.
		/// </summary>
		public static readonly DependencyProperty FirstTabProperty = DependencyProperty.Register("FirstTab", typeof(int), typeof(VirtualizingStackPanelPlus),
			new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		#endregion Dependency Property Definitions

		#region Fields

		/// <summary>
		/// Index of the first child actually shown. It is computed by MeasureOverride and read by
		/// ArrangeOverride and the scroll methods.
		/// </summary>
		private int firstIndex;
		/// <summary>
		/// Number of children that fit completely after firstIndex. A child that only partly fits
		/// is not counted.
		/// </summary>
		private int countOfVisible;

		#endregion Fields

		#region Protected Methods

		/// <summary>
		/// Measure the children.
		/// </summary>
		/// <param name="availableSize">Size available.</param>
		/// <returns>Size desired.</returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			double accumulatedWidth = 0.0;
			double maxHeight = 0.0;

			countOfVisible = 0;

			// With zero or a positive value the row is filled forward from FirstTab. With a
			// negative value it is filled backward from item -FirstTab, then any space left is
			// filled forward.
			if (FirstTab >= 0)
			{
				firstIndex = FirstTab;
				for (int i = FirstTab; i < InternalChildren.Count; i++)
				{
					UIElement child = InternalChildren[i];
					child.Measure(availableSize);

					Size childSize = child.DesiredSize;
					if (maxHeight < childSize.Height)
						maxHeight = childSize.Height;
					accumulatedWidth += childSize.Width;

					// The overflowing child stays measured but is not counted, and the reported
					// width is clamped to the available width.
					if (accumulatedWidth > availableSize.Width)
					{
						accumulatedWidth = availableSize.Width;
						break;
					}

					// For example, with FirstTab 2, when i is 4 and still fits, three items (2, 3,
					// 4) are visible.
					countOfVisible = i - FirstTab + 1;
				}
			}
			else
			{
				// Walks backward from the anchor item so that it ends flush at the right edge. An
				// anchor past the last child stops the loop at once, leaving nothing visible from
				// this pass.
				firstIndex = -FirstTab;
				for (int i = -FirstTab; i >= 0; i--)
				{
					if (i >= InternalChildren.Count)
						break;

					UIElement child = InternalChildren[i];
					child.Measure(availableSize);

					Size childSize = child.DesiredSize;
					if (maxHeight < childSize.Height)
						maxHeight = childSize.Height;
					accumulatedWidth += childSize.Width;

					if (accumulatedWidth > availableSize.Width)
					{
						// The child that does not fit is subtracted again, so the forward pass
						// below starts from the real used width.
						accumulatedWidth -= childSize.Width;
						break;
					}

					firstIndex = i;
					// For example, with FirstTab -5, when i is 3 and still fits, items 3 to 5 give
					// a count of 3.
					countOfVisible = -FirstTab - i + 1;
				}

				// Uses space left over after the backward pass by appending items that follow the
				// anchor.
				for (int i = firstIndex + countOfVisible; i < InternalChildren.Count; i++)
				{
					UIElement child = InternalChildren[i];
					child.Measure(availableSize);

					Size childSize = child.DesiredSize;
					if (maxHeight < childSize.Height)
						maxHeight = childSize.Height;
					accumulatedWidth += childSize.Width;

					if (accumulatedWidth > availableSize.Width)
					{
						accumulatedWidth = availableSize.Width;
						break;
					}

					countOfVisible++;
				}
			}

			Size desiredSize = new Size(accumulatedWidth, maxHeight);
			return desiredSize;
		}

		/// <summary>
		/// Arrange the children.
		/// </summary>
		/// <param name="finalSize">Size available.</param>
		/// <returns>Arrange size.</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			double right = 0.0;

			for (int i = 0; i < InternalChildren.Count; i++)
			{
				UIElement child = InternalChildren[i];

				// Arranges up to two children past the counted ones, so a partly visible tab still
				// gets drawn. The others get an empty rect, which hides them without removing
				// them.
				if (i < firstIndex || i > firstIndex + countOfVisible + 1)
				{
					child.Arrange(new Rect());
				}
				else
				{
					// Every visible child takes the panel's desired height, so all tabs line up to
					// the tallest.
					Size childDesiredSize = new Size(child.DesiredSize.Width, DesiredSize.Height);
					child.Arrange(new Rect(right, 0, childDesiredSize.Width, childDesiredSize.Height));
					right += childDesiredSize.Width;
				}
			}

			return finalSize;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Scroll to beginning of the list.
		/// </summary>
		public void KeyHome()
		{
			FirstTab = 0;
		}

		/// <summary>
		/// Scrolls one item back.
		/// </summary>
		public void KeyUp()
		{
			if (firstIndex > 0)
				FirstTab = firstIndex - 1;
		}

		/// <summary>
		/// Scrolls one item forward.
		/// </summary>
		public void KeyDown()
		{
			// Scrolls forward only while some child lies beyond the last fully visible one.
			if (firstIndex + countOfVisible < InternalChildren.Count)
				FirstTab = firstIndex + 1;
		}

		/// <summary>
		/// Scroll to end of the list.
		/// </summary>
		public void KeyEnd()
		{
			// A negative index makes the last child the right-edge anchor.
			FirstTab = -(InternalChildren.Count - 1);
		}

		/// <summary>
		/// Scrolls the specified Item into view.
		/// </summary>
		/// <param name="index">The item to scroll into view.</param>
		public void MakeVisible(int index)
		{
			// An item before the view becomes the first item. An item after the view becomes the
			// right-edge anchor through the negative form.
			if (index < firstIndex)
				FirstTab = index;
			if (index >= firstIndex + countOfVisible)
				FirstTab = -index;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets/sets the index of the first visible item; a negative value gives the index of the last visible item.
		/// </summary>
		public int FirstTab
		{
			get { return (int)GetValue(FirstTabProperty); }
			set { SetValue(FirstTabProperty, value); }
		}

		#endregion Public Properties
	}
}
