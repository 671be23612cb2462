extern alias IxvoTranCommon;

using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using IxvoTran.Drawing;
using System.Reflection;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Allows specifying a menu when using charting controls.
	/// </summary>
	public class RadialMenu : AbsoluteLayout
	{
		/// <summary>
		/// Shared by all menus and keyed by the exact file name string, so the same icon added
		/// twice or by two menus reuses one ImageSource.
		/// </summary>
		private static Dictionary<string, ImageSource> sImageCache = new Dictionary<string, ImageSource>();


		private IMenuItem mSelectedItem;
		private Pen mSelectedItemStrokeColor;
		private IMenuItem mDefaultItem;
		private VisualizationPosition mPosition;
		internal List<IMenuItem> mItems;

		Rectangle mMenuBounds;
		Size mItemSize;
		Brush mItemBrush;
		Pen mItemStroke;

		internal RadialMenu(Rectangle bounds) : base()
		{
			// Make the background completely transparent in order to count only for the clicked item
			BackgroundColor = new Xamarin.Forms.Color(0, 0, 0, 0);

			mMenuBounds = bounds;
			mItems = new List<IMenuItem>();
			mItemSize = new Size(30, 30);
			// Add a halfway transparent standard brush
			mItemBrush = new SolidBrush(Xamarin.Forms.Color.FromRgba(0, 0, 0, 0.2));
			// Standard item stroke
			mItemStroke = new Pen(Xamarin.Forms.Color.FromRgb(0, 0, 0), 1);

			// Don't grow when scaling
			VerticalOptions = LayoutOptions.Start;
			HorizontalOptions = LayoutOptions.Start;

			// Show at the top by default
			Position = VisualizationPosition.Top;
		}

		/// <summary>
		/// Places the items evenly on an ellipse that fills the menu bounds, over a half turn whose
		/// side depends on Position. With one item or none nothing is positioned.
		/// </summary>
		internal void UpdateLayout()
		{
			if (mItems.Count <= 1)
				return;

			int angleStart = 90;
			int angleEnd = 270;

			// Angles are in degrees with Y growing downward, so -180 to 0 is the upper half (Top)
			// and 0 to 180 the lower half (Bottom).
			switch (Position)
			{
				case VisualizationPosition.Top:
					angleStart = -180;
					angleEnd = 0;
					break;
				case VisualizationPosition.Right:
					angleStart = -90;
					angleEnd = 90;
					break;
				case VisualizationPosition.Bottom:
					angleStart = 0;
					angleEnd = 180;
					break;
				case VisualizationPosition.Left:
				default:
					angleStart = 90;
					angleEnd = 270;
					break;
			}

			double midX = mMenuBounds.Width / 2;
			double midY = mMenuBounds.Height / 2;

			// Floating-point division on the angle span: with 180 degrees and 4 items the step is
			// 60, and with 18 items it is 180/17, so each item gets exactly one angle.
			double dA = (double)Math.Abs(angleStart - angleEnd) / (mItems.Count != 1 ? mItems.Count - 1 : Math.Abs(angleStart - angleEnd));

			int i = 0;
			// Both ends are included, so the first item sits at angleStart and the last at
			// angleEnd.
			for (double itA = angleStart; i < mItems.Count; itA += dA)
			{
				double r1 = mMenuBounds.Width / 2;
				double r2 = mMenuBounds.Height / 2;

				Rectangle itemBounds = new Rectangle();
				// The centre of the item is placed on the ellipse, so half its size is subtracted
				// to get the top-left corner.
				itemBounds.X = midX + r1 * Math.Cos(IxvoTranCommon::IxvoTran.Utilities.Radians(itA)) - mItems[i].ItemSize.Width / 2;
				itemBounds.Y = midY + r2 * Math.Sin(IxvoTranCommon::IxvoTran.Utilities.Radians(itA)) - mItems[i].ItemSize.Height / 2;
				itemBounds.Width = mItems[i].ItemSize.Width;
				itemBounds.Height = mItems[i].ItemSize.Height;

				AbsoluteLayout.SetLayoutBounds(mItems[i] as View, itemBounds);
				i++;
			}
		}

		/// <summary>
		/// The point is made relative to the menu bounds before it is compared with each item's
		/// bounds. The first item that contains it wins, and null is returned when none does.
		/// </summary>
		internal IMenuItem ItemFromPoint(Point pt)
		{
			Point lastPosition = new Point(pt.X - mMenuBounds.X, pt.Y - mMenuBounds.Y);
			foreach (IMenuItem mi in mItems)
			{
				if (lastPosition.X >= mi.Bounds.X)
					if (lastPosition.X <= mi.Bounds.X + mi.Bounds.Width)
						if (lastPosition.Y >= mi.Bounds.Y)
							if (lastPosition.Y <= mi.Bounds.Y + mi.Bounds.Height)
								return mi;
			}
			return null;
		}

		/// <summary>
		/// Add a new MenuItem to the RadialMenu with the specified icon image.
		/// The name of the icon image could either be a path to a file in the local device storage
		/// or a resource name.
		/// </summary>
		/// <param name="fileName">The path to the device storage or resource name.</param>
		/// <returns>The created MenuItem.</returns>
		public IMenuItem AddMenuItem(string fileName)
		{
			// A name counts as an embedded resource only if it matches a manifest resource of this
			// assembly, ignoring case. Any other name is loaded as a file.
			Assembly assembly = typeof(RadialMenu).GetTypeInfo().Assembly;
			string[] names = assembly.GetManifestResourceNames();
			bool isResource = false;
			foreach (string n in names)
				if (string.Equals(n, fileName, StringComparison.OrdinalIgnoreCase))
					isResource = true;

			ImageSource source;
			// The cache lookup is case-sensitive, unlike the resource check above.
			if (!sImageCache.ContainsKey(fileName))
			{
				source = isResource ? ImageSource.FromResource(fileName, assembly) : ImageSource.FromFile(fileName);
				if (source != null)
					sImageCache.Add(fileName, source);
			}
			else
				source = sImageCache[fileName];

			Size itemSource = PlatformProvider.GetImageSize(source);

			IMenuItem newMenuItem = ChartPlatformProvider.CreateMenuItem(source, DefaultItemsSize, DefaultStroke, DefaultFillBrush, itemSource);
			mItems.Add(newMenuItem);

			// Only iOS and Android add the item as a child. On any other platform it is tracked in
			// mItems but never shown.
			if(PlatformProvider.PlatformType == PlatformType.IOS)
				Children.Add(newMenuItem as View);

			if (PlatformProvider.PlatformType == PlatformType.Android)
				Children.Add(newMenuItem as Xamarin.Forms.Image);
			
			UpdateLayout();
			return newMenuItem;
		}

		/// <summary>
		/// Finds the item whose centre, in the parent's coordinates, is nearest to (x, y). It
		/// returns that item only if the distance is strictly below tolerance, otherwise null.
		/// </summary>
		internal IMenuItem ClosestMenuItem(double x, double y, double tolerance)
		{
			double minD = double.MaxValue;
			IMenuItem reqIm = null;
			foreach (IMenuItem im in mItems)
			{
				double itX  = im.Bounds.X + this.X + im.Bounds.Width / 2;
				double itY = im.Bounds.Y + this.Y + im.Bounds.Height / 2;

				double dx = itX - x;
				double dy = itY - y;
				// This is the real distance, not its square, so tolerance is in the same units as
				// the coordinates.
				double distianceSq = Math.Sqrt(dx * dx + dy * dy);

				if (distianceSq < minD)
				{
					minD = distianceSq;
					reqIm = im;
				}
			}

			if (minD < tolerance)
				return reqIm;
			else
				return null;
		}

		/// <summary>
		/// This property allows specifying what menu item should be considered the default.
		/// </summary>
		public IMenuItem DefaultItem
		{
			get { return mDefaultItem; }
			set
			{
				mDefaultItem = value;
				// The SelectedItem setter below remembers the default item's stroke and restores
				// it when selection moves away.
				SelectedItem = value;
			}
		}

		/// <summary>
		/// The selected MenuItem.
		/// </summary>
		public IMenuItem SelectedItem
		{
			get { return mSelectedItem; }
			set
			{
				// Restores the stroke saved for the previously selected item before the orange
				// highlight moves to the new one.
				if (mSelectedItem != null)
				{
					mSelectedItem.StrokeColor = mSelectedItemStrokeColor;
				}
				mSelectedItem = value;
				if (mSelectedItem != null)
				{
					mSelectedItemStrokeColor = mSelectedItem.StrokeColor;
					// The highlight keeps the item's own stroke width and changes only the colour.
					mSelectedItem.StrokeColor = new Pen(IxvoTran.Drawing.Colors.Orange, mSelectedItemStrokeColor.Width);
				}
			}
		}

		/// <summary>
		/// Sets or takes the default size of the item in this menu.
		/// </summary>
		public Size DefaultItemsSize
		{
			get { return mItemSize; }
			set
			{
				// Only items still using the old default size are resized. Items given a custom
				// size keep it.
				if (mItemSize == value)
					return;
				foreach (IMenuItem i in mItems)
					if (i.ItemSize == mItemSize)
						i.ItemSize = value;
				mItemSize = value;
			}
		}

		/// <summary>
		/// Sets or takes the default fill style applied to all items on the menu.
		/// </summary>
		public Brush DefaultFillBrush
		{
			get { return mItemBrush; }
			set
			{
				if (mItemBrush == value)
					return;
				foreach (IMenuItem i in mItems)
					if (i.FillBrush.Equals(mItemBrush))
						i.FillBrush = value;
				mItemBrush = value;
			}
		}

		/// <summary>
		/// Sets or takes the default stroke applied to all items on this menu.
		/// </summary>
		public Pen DefaultStroke
		{
			get { return mItemStroke; }
			set
			{
				if (mItemStroke == value)
					return;

				// Items are matched on the stroke colour alone, so an item whose pen differs only
				// in width still gets the new default.
				foreach (IMenuItem i in mItems)
					if (i.StrokeColor.Color == mItemStroke.Color)
						i.StrokeColor = value;
				mItemStroke = value;
			}
		}

		/// <summary>
		/// Sets or takes the alignment of the menu around the chart.
		/// </summary>
		public VisualizationPosition Position
		{
			get { return mPosition; }
			set { mPosition = value; }
		}
	}
}
