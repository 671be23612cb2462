using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace IxvoTran.Diagramming
{
	// Xamarin.Forms' image view and layout options, not the image source (Image in this flavour)
	// and 047's LayoutOptions (global namespace).
	using Image = Xamarin.Forms.Image;
	using LayoutOptions = Xamarin.Forms.LayoutOptions;

	/// <summary>
	/// Represents the menu in <see cref="IxvoTran.Diagramming.Diagram"/>.
	/// </summary>
	public class RadialMenu : AbsoluteLayout
	{
		/// <summary>
		/// Starts empty with no default item; the first item added becomes the default, and items
		/// are only laid out once at least two exist.
		/// </summary>
		internal RadialMenu(Rectangle size)
		{
            BackgroundColor = new Color(0, 0, 0, 0);

			this.size = size;
			items = new List<IMenuItem>();
			inited = false;
			fDefaultItemsSize = new Size(30, 30);
            fDefaultFillBrush = new Drawing.SolidBrush(new Color(0,0,0,0.2));
            fDefaultStroke = new Drawing.Pen(Color.Black, 1);
            VerticalOptions = LayoutOptions.Start;
            HorizontalOptions = LayoutOptions.Start;
            fPosition = VisualizationPosition.Top;
        }

		private VisualizationPosition fPosition;

		#region Default buttons themes
		/// <summary>
		/// Shared by every menu, so a file name loads its image once per process and later menus
		/// reuse that source.
		/// </summary>
		private static Dictionary<string, ImageSource> imageCache = new Dictionary<string, ImageSource>();
		#endregion

		private Rectangle size;

        /// <summary>
        /// Adds an item to the menu. To be able to use this method for Windows Forms and Android, you need to
        /// copy the Icons folder from the build directory of this project to the corresponding
        /// build directory of the chosen platform.
        /// </summary>
        /// <param name="fileName">The file which contains the resource for the desired menu button.</param>
        /// <returns>A reference to the added menu button.</returns>
        public IMenuItem AddMenuItem(string fileName)
		{
			// Check if the resource we want to add is embedded into this assembly.
			var helpAssembly = typeof(RadialMenu).GetTypeInfo().Assembly;
			Assembly assembly = helpAssembly;

            // An exact, case-sensitive match against an embedded resource name decides whether the
            // image comes from this assembly or from the file system.
            String[] resourcesInAssembly = assembly.GetManifestResourceNames();
            bool isResource = false;
            for (int i = 0; i < resourcesInAssembly.Length; i++)
                if (resourcesInAssembly[i].CompareTo(fileName) == 0)
                    isResource = true;
			
			ImageSource source = null;
			// A null source is not cached, so the load is retried on the next call with the same
			// name.
			if (!imageCache.ContainsKey(fileName))
			{
				source = isResource ? ImageSource.FromResource(fileName, assembly) : ImageSource.FromFile(fileName);
				if (source != null)
				{
					imageCache.Add(fileName, source);
				}
			}
			else
			{
				source = imageCache[fileName];
			}

			Size imageSize = PlatformProvider.GetImageSize(source);

            var item = DiagramPlatformProvider.CreateMenuItem(
                    source, 
                    fDefaultItemsSize, 
                    fDefaultStroke, 
                    fDefaultFillBrush, 
                    imageSize
                );
			items.Add(item);

            if (PlatformProvider.PlatformType == PlatformType.UWP || PlatformProvider.PlatformType == PlatformType.WPF)
            {
                Children.Add(item as View);
            }

            if(PlatformProvider.PlatformType == PlatformType.Android)
            {
                Children.Add(item as Image);
            }

            // While ClearItems runs, inited is true, which suppresses re-layout on each step.
            if (!inited)
                Menu_Sizing();

            if (items.Count == 1)
				DefaultItem = item;

			return item;
		}

		/// <summary>
		/// Removes an item from the menu. 
		/// </summary>
		/// <param name="item">The item which is to be removed.</param>
        /// <returns>True, if the specified item was found and removed, false otherwise.</returns>
		public bool RemoveMenuItem(IMenuItem item){
			if (item==null) return false;
			if(!items.Remove(item))return false;

			if(item==DefaultItem){
				DefaultItem=null;
			}

			if(item==SelectedItem){
				SelectedItem=null;
			}

            if (PlatformProvider.PlatformType == PlatformType.UWP)
            {
                View v = item as View;
                if(Children.Contains(v))Children.Remove(v);
            }
            else if(PlatformProvider.PlatformType == PlatformType.WPF || PlatformProvider.PlatformType == PlatformType.Android)
            {
                Image im = item as Image;
                if(Children.Contains(im))Children.Remove(im);
            }

			// During ClearItems this skips layout for every removal; ClearItems lays out once at
			// the end.
			if(inited == true)return true;

			Menu_Sizing();
			return true;

		}

		/// <summary>
		/// Removes all items of the menu. 
		/// </summary>
		public void ClearItems(){
			// Items are removed from the end backwards so indices stay valid as the list shrinks.
			inited = true;
			int i;
			for(i=items.Count-1; i>=0;i--){
				IMenuItem temp=items[i];
				RemoveMenuItem(temp);
			}
			inited = false;
			Menu_Sizing();
		}

		internal System.Collections.Generic.List<IMenuItem> items;
		internal DiagramItem item;
		private bool inited;
        #region Private default values
        private Size fDefaultItemsSize;
        private Drawing.Brush fDefaultFillBrush;
        private Drawing.Pen fDefaultStroke;
        #endregion

        /// <summary>
        /// Gets or sets the the menu item which is visualized as currently selected.
        /// </summary>
        public IMenuItem SelectedItem{
			get{
				return selecteditem;
			}
			set{
				if(selecteditem!=null)
                {
					selecteditem.StrokeColor=pen;
			    }
                selecteditem = value;
				if(value!=null)
                {
					pen = selecteditem.StrokeColor;
					selecteditem.StrokeColor=new Drawing.Pen(Drawing.Colors.Orange, pen.Width);
                }
			}
		}
        private IMenuItem selecteditem;
        private Drawing.Pen pen;

        /// <summary>
        /// Gets or sets the default size of the elements.
        /// </summary>
        /// <remarks>
        /// This property specifies the size of the elements by a structure sizeStruct. The width and height of the elements will be changed
        /// only if they have the same size as the default size for the elements so far. 
        /// </remarks>
        public Size DefaultItemsSize
        {
            get
            {
                return fDefaultItemsSize;
            }
            set
            {
                if (fDefaultItemsSize == value) 
                    return;
                
                foreach (var item in items)
                {
                    if (item.ItemSize == fDefaultItemsSize)
                        item.ItemSize = value;
                }

                fDefaultItemsSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the fill pattern used for drawing the background of menu items.
        /// </summary>
        public Drawing.Brush DefaultFillBrush
        {
            get
            {
                return fDefaultFillBrush;
            }
            set
            {
                if (fDefaultFillBrush == value) 
                    return;
                
                foreach (var item in items)
                {
                    // Uses Equals, so a brush equal in value to the old default is also replaced.
                    if (item.FillBrush.Equals(fDefaultFillBrush))
                        item.FillBrush = value;
                }

                fDefaultFillBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the color used for drawing the borders of menu items.
        /// </summary>
        public Drawing.Pen DefaultStroke
        {
            get
            {
                return fDefaultStroke;
            }
            set
            {
                if (fDefaultStroke == value) 
                    return;
                
                foreach (var item in items)
                {
                    // Items are matched by pen colour only, so an item with the default colour but
                    // a different width also gets the new pen.
                    if (item.StrokeColor.Color == fDefaultStroke.Color)
                        item.StrokeColor = value;
                }

                fDefaultStroke = value;
            }
        }

        /// <summary>
        /// Gets whether the menu is currently visualized along the vertical or horizontal axes.
        /// </summary>
        public VisualizationPosition Position
        {
            get
            {
                return fPosition;
            }
            set
            {
                fPosition = value;
            }
        }

		/// <summary>
		/// Gets the location of the radial menu.
		/// </summary>
		public Point Location
		{
			get { return size.Location; }
		}


		/// <summary>
		/// Gets or sets the item which arrows originate from.
		/// </summary>
		public IMenuItem DefaultItem 
		{ 
			get 
			{ 
				return defaultitem; 
			}
			set
			{
				defaultitem = value;
			}
		}
        private IMenuItem defaultitem = null;

        /// <summary>
        /// Spreads items evenly along an arc of the ellipse inscribed in the menu bounds. The arc
        /// depends on Position: Top runs -180..0 degrees, Right -90..90, Bottom 0..180, otherwise
        /// 90..270. With 5 items over 180 degrees the step is 45, giving angles -180, -135, -90,
        /// -45, 0.
        /// </summary>
        internal void Menu_Sizing()
        {
            if (items.Count <= 1)
                return;

            int leftBound = 90, rightBound = 270; // default position
            if (Position == VisualizationPosition.Top)
            {
                leftBound = -180;
                rightBound = 0;
            }
            if (Position == VisualizationPosition.Right)
            {
                leftBound = -90;
                rightBound = 90;
            }
            if (Position == VisualizationPosition.Bottom)
            {
                leftBound = 0;
                rightBound = 180;
            }

            double centerX = size.Width / 2;
            double centerY = size.Height / 2;

            // The division is floating-point, so the step is not truncated. With 4 items, 180/3 = 60;
            // with 8 items, 180/7, so the last item sits at 180 degrees.
            double step = (double)Math.Abs(leftBound - rightBound) / (items.Count != 1 ? items.Count - 1 : Math.Abs(leftBound - rightBound));
            int j = 0;
            for (double alfa = leftBound; j < items.Count; alfa += step)
            {
                double radiusX = size.Width / 2;
                double radiusY = size.Height / 2;

                Rectangle src = Rectangle.Zero;
                // The cosine and sine place the item centre on the ellipse; half the item size is
                // subtracted to get its top-left corner.
                src.X = centerX + radiusX * Math.Cos(Utilities.Radians(alfa)) - items[j].ItemSize.Width / 2;
                src.Y = centerY + radiusY * Math.Sin(Utilities.Radians(alfa)) - items[j].ItemSize.Height / 2;
                src.Width = items[j].ItemSize.Width;
                src.Height = items[j].ItemSize.Height;

                SetLayoutBounds(items[j] as View, src);
                j++;
            }
        }

		/// <summary>
		/// p is in the parent's coordinates and is shifted by the menu location to compare with
		/// item bounds. Edges count as hits, and the first match in list order wins.
		/// </summary>
		internal IMenuItem GetItemFromPoint(Point p)
		{
			Point clickPos = new Point(p.X - size.X, p.Y - size.Y);
			foreach (IMenuItem item in items)
			{
				if (clickPos.X >= item.Bounds.X && clickPos.X <= item.Bounds.X + item.Bounds.Width)
					if (clickPos.Y >= item.Bounds.Y && clickPos.Y <= item.Bounds.Y + item.Bounds.Height)
						return item;
			}

			return null;
		}

		/// <summary>
		/// Unlike GetItemFromPoint, this uses the layout X and Y rather than the stored location.
		/// The result is null if the nearest centre is not strictly closer than maxDistance, or if
		/// the list is empty.
		/// </summary>
		internal IMenuItem GetNearestItem(double x, double y, double maxDistance)
		{
			double minDistance = double.MaxValue;
			IMenuItem nearest = null;
			for (int i = 0; i < items.Count; i++)
			{
				IMenuItem menuItem = items[i];
				double itemCenterX = menuItem.Bounds.X + X + menuItem.Bounds.Width / 2;
				double itemCenterY = menuItem.Bounds.Y + Y + menuItem.Bounds.Height / 2;
				double dx = itemCenterX - x;
				double dy = itemCenterY - y;
				double distance = Math.Sqrt(dx * dx + dy * dy);
				if (distance < minDistance)
				{
					minDistance = distance;
					nearest = menuItem;
				}
			}

			if (minDistance < maxDistance)
				return nearest;
			return null;
		}

        internal void menu_ItemClicked(object sender, MenuItemEventArgs e)
		{
			e.Item.Parent.ExpandItem(e.Item);
		}

        /// <summary>
        /// Picks the most specific editable target under the pointer: a table cell, a tree item or
        /// a link label, falling back to the item itself.
        /// </summary>
        internal void menu_ItemDoubleClicked(object sender, MenuItemEventArgs e)
		{
			InplaceEditable edited = null;

			if(e.Item is TableNode){
				TableNode n = e.Item as TableNode;
				int x = 0, y = 0;

				Point p = new Point(e.X, e.Y);
				// CellFromPoint returns column then row, while the indexer takes the row first.
				if(n.CellFromPoint(p.ToPointF(), true, ref x, ref y))
					edited = n[y,x];
				else
					edited = n; 
			}
			else if(e.Item is TreeViewNode){
				TreeViewNode n = e.Item as TreeViewNode;
				TreeViewItem item = n.ItemFromPoint(new Point(e.X,e.Y).ToPointF());
				if(item != null)
					edited = item;
				else
					edited = n;
			}
			else if(e.Item is DiagramNode){
				edited = e.Item as InplaceEditable;
			}
			else if(e.Item is DiagramLink){
				DiagramLink link = e.Item as DiagramLink;
				LinkLabel l = link.LabelFromPoint(new Point(e.X,e.Y).ToPointF());

				if(l!=null)
					edited = l;
				else
					edited = link as InplaceEditable;
			}

			e.Item.Parent.BeginEdit(e.Item, edited , new Point( e.X, e.Y ));
		}
	}
}
