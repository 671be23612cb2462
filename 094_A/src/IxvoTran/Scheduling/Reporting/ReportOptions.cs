namespace IxvoTran.Scheduling.Reporting
{
	/// <summary>
	/// Defines how reports are generated.
	/// </summary>
	public class ReportOptions
	{
		/// <summary>
		/// Notifies a subscriber when the header style changes.
		/// </summary>
		private System.EventHandler headerStyleChanged;
		
		/// <summary>
		/// Notifies a subscriber when the content style changes.
		/// </summary>
		private System.EventHandler contentStyleChanged;
		
		/// <summary>
		/// Notifies a subscriber when the alternative content style changes.
		/// </summary>
		private System.EventHandler alternativeContentStyleChanged;
		
		/// <summary>
		/// Determines if header is shown in the report or not.
		/// </summary>
		private bool showHeader;
		
		/// <summary>
		/// Determines if header is shown on all pages or only on the first one.
		/// </summary>
		private bool showHeadersOnAllPages;
		
		/// <summary>
		/// Determines if the width is truly absolute in the report. If false, a column
		/// width of 50 is 50% of the width of all other columns combined.
		/// </summary>
		private bool absoluteColumnWidth;
		
		/// <summary>
		/// Specifies all margins around each page.
		/// </summary>
		private System.Windows.Thickness pageMargins;
		
		/// <summary>
		/// Determines if the report is printed in landscape or portrait mode.
		/// </summary>
		private bool landscape;
		
		/// <summary>
		/// Determines how many pixels there are between the border of a cell
		/// and the content in the cell.
		/// </summary>
		private int cellPadding;
		
		/// <summary>
		/// The height of the header, which includes the
		/// names of the columns.
		/// </summary>
		private int headerHeight;
		
		/// <summary>
		/// The height of single scheduling items.
		/// </summary>
		private int rowHeight;
		
		/// <summary>
		/// The height of the group header.
		/// </summary>
		private int headerSpacing;
		
		/// <summary>
		/// The spacing between two columns.
		/// </summary>
		private int columnSpacing;
		
		/// <summary>
		/// The spacing between two rows.
		/// </summary>
		private int rowSpacing;
		
		/// <summary>
		/// The string representation of the document name.
		/// </summary>
		private string documentName;
		
		/// <summary>
		/// Specifies if the row height is fixed or varies according
		/// the content displayed in the report.
		/// </summary>
		/// <remarks>
		/// Variable row height is very slow, but if you need it,
		/// use it. The fixed row height is much faster and pagination works
		/// correctly if the height is not very small.
		/// </remarks>
		private bool fixedRowHeight;
		
		/// <summary>
		/// Specifies the style for the header cell in a column.
		/// </summary>
		private ReportStyle headerStyle;
		
		/// <summary>
		/// Specifies the style for every cell except the header cell.
		/// </summary>
		private ReportStyle contentStyle;
		
		/// <summary>
		/// Specifies the style for every alternative cell except the header cell.
		/// </summary>
		private ReportStyle alternativeContentStyle;
		
		/// <summary>
		/// Specifies the style for the group header cell.
		/// </summary>
		private ReportStyle groupHeaderStyle;
		
		/// <summary>
		/// Specifies the type of grouping.
		/// </summary>
		private ReportGroupType groupType;

		internal ReportOptions()
		{
			this.showHeader = true;
			this.showHeadersOnAllPages = true;
			this.absoluteColumnWidth = false;
			// WPF uses 96 device-independent units per inch, so this sets a one-inch margin on
			// every side.
			this.pageMargins = new System.Windows.Thickness(96);
			this.landscape = false;
			this.cellPadding = 2;
			this.headerHeight = 25;
			this.rowHeight = 20;
			this.headerSpacing = 2;
			this.columnSpacing = 0;
			this.rowSpacing = 0;
			this.documentName = "IxvoTran.Scheduling Report";
			// Fixed height is the default because the options' remarks tie correct pagination and
			// speed to it.
			this.fixedRowHeight = true;
			this.groupType = ReportGroupType.None;
			
			this.headerStyle = new ReportStyle();
			this.headerStyle.Background = System.Windows.Media.Brushes.WhiteSmoke;
			this.headerStyle.FontFamily = "Times New Roman";
			this.headerStyle.FontSize = 8;
			this.headerStyle.FontWeight = System.Windows.FontWeights.Bold;
			this.headerStyle.HorizontalContentAlignment =
				System.Windows.Media.AlignmentX.Center;
			this.headerStyle.VerticalContentAlignment =
				System.Windows.Media.AlignmentY.Center;
			this.headerStyle.Foreground = System.Windows.Media.Brushes.Black;
			
			this.contentStyle = new ReportStyle();
			this.contentStyle.Background = System.Windows.Media.Brushes.White;
			this.contentStyle.FontFamily = "Times New Roman";
			this.contentStyle.FontSize = 8;
			this.contentStyle.FontWeight = System.Windows.FontWeights.Normal;
			this.contentStyle.HorizontalContentAlignment =
				System.Windows.Media.AlignmentX.Left;
			this.contentStyle.VerticalContentAlignment =
				System.Windows.Media.AlignmentY.Center;
			this.contentStyle.Foreground = System.Windows.Media.Brushes.Black;
			
			// The alternative style is built from the content style, so it differs only in
			// background and inherits every other value.
			this.alternativeContentStyle = new ReportStyle(this.contentStyle);
			this.alternativeContentStyle.Background = System.Windows.Media.Brushes.LightGoldenrodYellow;
			
			// The group header style is derived from the header style and starts with the same
			// look.
			this.groupHeaderStyle = new ReportStyle(this.headerStyle);
		}
		
		/// <summary>
		/// The field is null when there are no subscribers, so the event is raised only when
		/// someone is listening.
		/// </summary>
		private void OnHeaderStyleChanged(System.EventArgs e)
		{
			if (this.headerStyleChanged != null)
			{
				this.headerStyleChanged(this, e);
			}
		}
		
		private void OnContentStyleChanged(System.EventArgs e)
		{
			if (this.contentStyleChanged != null)
			{
				this.contentStyleChanged(this, e);
			}
		}
		
		private void OnAlternativeContentStyleChanged(System.EventArgs e)
		{
			if (this.alternativeContentStyleChanged != null)
			{
				this.alternativeContentStyleChanged(this, e);
			}
		}

		/// <summary>
		/// Determines if header is shown in the report or not.
		/// </summary>
		public bool ShowHeader
		{
			get
			{
				return this.showHeader;
			}
			set
			{
				this.showHeader = value;
			}
		}
		
		/// <summary>
		/// Determines if header is shown on all pages or only on the first one.
		/// </summary>
		public bool ShowHeadersOnAllPages
		{
			get
			{
				return this.showHeadersOnAllPages;
			}
			set
			{
				this.showHeadersOnAllPages = value;
			}
		}
		
		/// <summary>
		/// Determines if the width is truly absolute in the report. If false, a column
		/// width of 50 is 50% of the width of all other columns combined.
		/// </summary>
		public bool AbsoluteColumnWidth
		{
			get
			{
				return this.absoluteColumnWidth;
			}
			set
			{
				this.absoluteColumnWidth = value;
			}
		}
		
		/// <summary>
		/// Specifies the margins for each page.
		/// </summary>
		public System.Windows.Thickness PageMargins
		{
			get
			{
				return this.pageMargins;
			}
			set
			{
				this.pageMargins = value;
			}
		}
		
		/// <summary>
		/// Determines if the report is printed in landscape or portrait mode.
		/// </summary>
		public bool Landscape
		{
			get
			{
				return this.landscape;
			}
			set
			{
				this.landscape = value;
			}
		}
		
		/// <summary>
		/// Determines how many pixels there are between the border of a cell
		/// and the content in the cell.
		/// </summary>
		public int CellPadding
		{
			get
			{
				return this.cellPadding;
			}
			set
			{
				this.cellPadding = value;
			}
		}
		
		/// <summary>
		/// The height of the header, which includes the names of the columns.
		/// </summary>
		public int HeaderHeight
		{
			get
			{
				return this.headerHeight;
			}
			set
			{
				this.headerHeight = value;
			}
		}

		/// <summary>
		/// The height of single scheduling items.
		/// </summary>
		public int RowHeight
		{
			get
			{
				return this.rowHeight;
			}
			set
			{
				this.rowHeight = value;
			}
		}

		/// <summary>
		/// The height of the group header.
		/// </summary>
		public int HeaderSpacing
		{
			get
			{
				return this.headerSpacing;
			}
			set
			{
				this.headerSpacing = value;
			}
		}

		/// <summary>
		/// The spacing between two columns in a report.
		/// </summary>
		public int ColumnSpacing
		{
			get
			{
				return this.columnSpacing;
			}
			set
			{
				this.columnSpacing = value;
			}
		}

		/// <summary>
		/// The spacing between two rows in a report.
		/// </summary>
		public int RowSpacing
		{
			get
			{
				return this.rowSpacing;
			}
			set
			{
				this.rowSpacing = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the string representation of the document name.
		/// </summary>
		public string DocumentName
		{
			get
			{
				return this.documentName;
			}
			set
			{
				this.documentName = value;
			}
		}
		
		/// <summary>
		/// Gets or sets if the row height is fixed or varies according
		/// the content displayed in the report.
		/// </summary>
		/// <remarks>
		/// Variable row height is very slow, but if you need it,
		/// use it. The fixed row height is much faster and pagination works
		/// correctly.
		/// </remarks>
		public bool FixedRowHeight
		{
			get
			{
				return this.fixedRowHeight;
			}
			set
			{
				this.fixedRowHeight = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the type of grouping.
		/// </summary>
		public ReportGroupType GroupType
		{
			get
			{
				return this.groupType;
			}
			set
			{
				this.groupType = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the style for the header cell in a column.
		/// </summary>
		public ReportStyle HeaderStyle
		{
			get
			{
				return this.headerStyle;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("value");
				}
				
				this.headerStyle = value;
				// The group header style is re-pointed to the new header style, so it follows that
				// style instead of the replaced one.
				this.groupHeaderStyle.SetParent(this.headerStyle);
				// Subscribers are notified after the field and the parent link are updated, so
				// handlers see the new style.
				this.OnHeaderStyleChanged(System.EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Gets or sets the style for the content cells.
		/// </summary>
		public ReportStyle ContentStyle
		{
			get
			{
				return this.contentStyle;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("value");
				}
				
				this.contentStyle = value;
				// The alternative style is re-pointed to the new content style, so the two stay
				// linked.
				this.alternativeContentStyle.SetParent(value);
				this.OnContentStyleChanged(System.EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Gets or sets the style for the alternative content cells.
		/// </summary>
		public ReportStyle AlternativeContentStyle
		{
			get
			{
				return this.alternativeContentStyle;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("value");
				}
				
				// The old instance is detached from the content style before the new one takes its
				// place.
				this.alternativeContentStyle.SetParent(null);
				this.alternativeContentStyle = value;
				this.alternativeContentStyle.SetParent(this.contentStyle);
				this.OnAlternativeContentStyleChanged(System.EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Gets or sets the style for the group header cell.
		/// </summary>
		public ReportStyle GroupHeaderStyle
		{
			get
			{
				return this.groupHeaderStyle;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("value");
				}
				
				// The old instance is detached from the header style before the new one takes its
				// place.
				this.groupHeaderStyle.SetParent(null);
				this.groupHeaderStyle = value;
				this.groupHeaderStyle.SetParent(this.headerStyle);
			}
		}

		internal event System.EventHandler HeaderStyleChanged
		{
			add
			{
				// This is a lock-free add. If another thread changes the field between the read
				// and the swap, CompareExchange returns the newer value and the loop combines
				// again.
				System.EventHandler current = this.headerStyleChanged;
				System.EventHandler previous;
				do
				{
					previous = current;
					System.EventHandler comp = (System.EventHandler)
						System.Delegate.Combine(previous, value);
					
					current = System.Threading.Interlocked.CompareExchange(
						ref this.headerStyleChanged, comp, previous);
				}
				while (current != previous);
			}
			
			remove
			{
				// This is a lock-free remove with the same retry rule as add, so concurrent
				// subscribe and unsubscribe calls do not lose each other.
				System.EventHandler current = this.headerStyleChanged;
				System.EventHandler previous;
				do
				{
					previous = current;
					System.EventHandler comp = (System.EventHandler)
						System.Delegate.Remove(previous, value);
					
					current = System.Threading.Interlocked.CompareExchange(
						ref this.headerStyleChanged, comp, previous);
				}
				while (current != previous);
			}
		}

		internal event System.EventHandler ContentStyleChanged
		{
			add
			{
				// The same compare-and-swap retry is used as for the header style event.
				System.EventHandler current = this.contentStyleChanged;
				System.EventHandler previous;
				do
				{
					previous = current;
					System.EventHandler comp = (System.EventHandler)
						System.Delegate.Combine(previous, value);
					
					current = System.Threading.Interlocked.CompareExchange(
						ref this.contentStyleChanged, comp, previous);
				}
				while (current != previous);
			}
			
			remove
			{
				System.EventHandler current = this.contentStyleChanged;
				System.EventHandler previous;
				do
				{
					previous = current;
					System.EventHandler comp = (System.EventHandler)
						System.Delegate.Remove(previous, value);
					
					current = System.Threading.Interlocked.CompareExchange(
						ref this.contentStyleChanged, comp, previous);
				}
				while (current != previous);
			}
		}

		internal event System.EventHandler AlternativeContentStyleChanged
		{
			add
			{
				// The same compare-and-swap retry is used as for the header style event.
				System.EventHandler current = this.alternativeContentStyleChanged;
				System.EventHandler previous;
				do
				{
					previous = current;
					System.EventHandler comp = (System.EventHandler)
						System.Delegate.Combine(previous, value);
					
					current = 
						System.Threading.Interlocked.CompareExchange(
						ref this.alternativeContentStyleChanged, comp, previous);
				}
				while (current != previous);
			}
			
			remove
			{
				System.EventHandler current = this.alternativeContentStyleChanged;
				System.EventHandler previous;
				do
				{
					previous = current;
					System.EventHandler comp = (System.EventHandler)
						System.Delegate.Remove(previous, value);
					
					current =
						System.Threading.Interlocked.CompareExchange(
						ref this.alternativeContentStyleChanged, comp, previous);
				}
				while (current != previous);
			}
		}
	}
}
