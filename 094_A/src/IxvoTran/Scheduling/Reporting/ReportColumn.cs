namespace IxvoTran.Scheduling.Reporting
{
	/// <summary>
	/// Defines a column of a report.
	/// </summary>
	public class ReportColumn
	{
		private Report owner;
		private string header;
		private string property;
		private int width;
		private bool visible;
		private Sort sort;
		private int sortPriority;
		
		/// <summary>
		/// Specifies the style for the header cell in the column.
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
		/// Each style is created from the matching report-wide style in the owner's options, and
		/// the setters below re-parent replacements to that same style. Without that link, a column
		/// would not follow the report defaults.
		/// </summary>
		internal ReportColumn(Report owner)
		{
			this.owner = owner;
			this.header = "";
			this.property = "Text";
			this.width = 0;
			this.visible = true;
			this.sort = Sort.None;
			this.sortPriority = 0;
			
			// The owner's Options must already exist here, because all three column styles are
			// derived from it.
			this.headerStyle = new ReportStyle(owner.Options.HeaderStyle);
			this.contentStyle = new ReportStyle(owner.Options.ContentStyle);
			this.alternativeContentStyle = new ReportStyle(
				owner.Options.AlternativeContentStyle);
		}
		
		/// <summary>
		/// Gets or sets the header text of this column.
		/// </summary>
		public string Header
		{
			get
			{
				return this.header;
			}
			set
			{
				this.header = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the property that will be used while reporting items.
		/// </summary>
		/// <remarks>
		/// A property can be a public property or field
		/// of the <see cref="IxvoTran.Scheduling.Wpf.Event"/> class, a  custom property
		/// of the <see cref="IxvoTran.Scheduling.Wpf.Event"/> class, a Resource custom property or 
		/// a custom expression parsed by IxvoTran.Scheduling component.
		/// </remarks>
		public string Property
		{
			get
			{
				return this.property;
			}
			set
			{
				this.property = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the width of the column.
		/// </summary>
		public int Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value specifying whether the column is visible.
		/// </summary>
		public bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				this.visible = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the sorting order of this column.
		/// </summary>
		public Sort Sort
		{
			get
			{
				return this.sort;
			}
			set
			{
				this.sort = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the priority of this column if it is sorted.
		/// </summary>
		/// <remarks>
		/// This property is used when multiple columns are sorted to determine the
		/// sorting priority.
		/// </remarks>
		public int SortPriority
		{
			get
			{
				return this.sortPriority;
			}
			set
			{
				this.sortPriority = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the style for the header cell in this column.
		/// </summary>
		public ReportStyle HeaderStyle
		{
			get
			{
				return this.headerStyle;
			}
			// Null is rejected, so the three column styles are never null and callers can read
			// them without checks.
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("value");
				}
				
				// The old style is detached before it is replaced, so that style no longer takes
				// values from the report-wide header style.
				this.headerStyle.SetParent(null);
				this.headerStyle = value;
				this.headerStyle.SetParent(this.owner.Options.HeaderStyle);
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
				
				// The old style is detached before it is replaced, so that style no longer takes
				// values from the report-wide content style.
				this.contentStyle.SetParent(null);
				this.contentStyle = value;
				this.contentStyle.SetParent(this.owner.Options.ContentStyle);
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
				
				// The old style is detached before it is replaced, so that style no longer takes
				// values from the report-wide alternative style.
				this.alternativeContentStyle.SetParent(null);
				this.alternativeContentStyle = value;
				this.alternativeContentStyle.SetParent(
					this.owner.Options.AlternativeContentStyle);
			}
		}
	}
}
