using System.ComponentModel;
using System.Xml;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Base class that defines themes.
	/// </summary>
	/// <remarks>
	/// Theme objects are created by loading them from standard theme
	/// XML files.
	/// </remarks>
	/// <example>
	/// <code>   
	/// SchedulePrintDocument document = 
	///		new SchedulePrintDocument();
	/// document.Theme = Theme.LoadFromXml("basic.xml");
	/// </code>
	/// </example>
	public abstract class Theme : Component
    {
		#region Ctor and utility methods

		/// <summary>
		/// Constructs a Theme instance.
		/// </summary>
		protected Theme()
		{
		}

		/// <summary>
		/// Loads a theme from XML file.
		/// </summary>
		/// <param name="fileName">Name of the XML file.</param>
		/// <returns>The theme object created from the file.</returns>
		public static Theme LoadFromXml(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);

			ConfigurableTheme theme = new ConfigurableTheme();
			theme.LoadFromXml2(doc);
			return theme;
		}

		/// <summary>
		/// Loads a theme from an XmlDocument instance.
		/// </summary>
		/// <param name="document">The XML document.</param>
		/// <returns>The theme object created from the document.</returns>
		public static Theme LoadFromXml(XmlDocument document)
		{
			ConfigurableTheme theme = new ConfigurableTheme();
			theme.LoadFromXml2(document);
			return theme;
		}

		/// <summary>
		/// Creates a new control style.
		/// </summary>
		/// <returns>The new control style.</returns>
		protected ControlStyle CreateControlStyle()
		{
			// The null argument is passed straight to the settings constructor. The same holds for
			// the other Create methods below.
			return new ControlStyle(null);
		}

		/// <summary>
		/// Creates new list overview settings.
		/// </summary>
		/// <returns>The new list overview settings.</returns>
		protected ListViewSettings CreateListViewSettings()
		{
			return new ListViewSettings(null);
		}

		/// <summary>
		/// Creates new item settings.
		/// </summary>
		/// <returns>The new item settings.</returns>
		protected ItemSettings CreateItemSettings()
		{
			return new ItemSettings(null);
		}

		/// <summary>
		/// Creates new MonthRangeSettings.
		/// </summary>
		/// <returns>The new month range settings.</returns>
		protected MonthRangeSettings CreateMonthRangeSettings()
		{
			return new MonthRangeSettings(null);
		}

		/// <summary>
		/// Creates new month overview settings.
		/// </summary>
		/// <returns>The new month overview settings.</returns>
		protected MonthSettings CreateMonthSettings()
		{
			return new MonthSettings(null);
		}

		/// <summary>
		/// Creates new ResourceViewSettings.
		/// </summary>
		/// <returns>The new ResourceViewSettings.</returns>
		protected ResourceViewSettings CreateResourceViewSettings()
		{
			return new ResourceViewSettings(null);
		}

		/// <summary>
		/// Creates new week view settings.
		/// </summary>
		/// <returns>The new week view settings.</returns>
		protected TimetableSettings CreateTimetableSettings()
		{
			return new TimetableSettings(null);
		}

		/// <summary>
		/// Creates new week range settings.
		/// </summary>
		/// <returns>The new week range settings.</returns>
		protected WeekRangeSettings CreateWeekRangeSettings()
		{
			return new WeekRangeSettings(null);
		}

		// retrive the settings object for specific type of cells
		internal CellSettings GetCellSettings(CellKind type)
		{
			// Only month, list and week-range cells have a per-theme settings object. Any other
			// kind returns null, so callers must handle that.
			switch (type)
			{
				case CellKind.MonthView: return MonthSettings.DaySettings;
				case CellKind.ListView: return ListViewSettings.CellSettings;
				case CellKind.WeekRange: return WeekRangeSettings.DaySettings;
				default: return null;
			}
		}

        #endregion Ctor and utility methods
		#region Abstracts

		/// <summary>
		/// Gets the month overview settings specified by this theme.
		/// </summary>
		public abstract MonthSettings MonthSettings
		{
			get;
		}

		/// <summary>
		/// Gets the month range settings specified by this theme.
		/// </summary>
		public abstract MonthRangeSettings MonthRangeSettings
		{
			get;
		}

		/// <summary>
		/// Gets the list overview settings specified by this theme.
		/// </summary>
		public abstract ListViewSettings ListViewSettings
		{
			get;
		}

		/// <summary>
		/// Gets the week range settings specified by this theme.
		/// </summary>
		public abstract WeekRangeSettings WeekRangeSettings
		{
			get;
		}

		/// <summary>
		/// Gets the timetable settings specified by this theme.
		/// </summary>
		public abstract TimetableSettings TimetableSettings
		{
			get;
		}

		/// <summary>
		/// Gets the resource view settings specified by this theme.
		/// </summary>
		public abstract ResourceViewSettings ResourceViewSettings { get; }

		/// <summary>
		/// Gets the item settings specified by this theme.
		/// </summary>
		public abstract ItemSettings ItemSettings
		{
			get;
		}
		
		/// <summary>
		/// Gets the selection style specified by this theme.
		/// </summary>
		public abstract SelectionStyle SelectionStyle
		{
			get;
		}

		/// <summary>
		/// Gets whether selection is enabled, as specified by this theme.
		/// </summary>
		public abstract State SelectionEnabled
		{
			get;
		}

		/// <summary>
		/// Gets the selection style specified by this theme.
		/// </summary>
		public abstract Style SelectionSelectedElementsStyle
		{
			get;
		}

		/// <summary>
		/// Gets whether multi-selection is enabled, as specified by this theme.
		/// </summary>
		public abstract State SelectionAllowMultiple
		{
			get;
		}

		/// <summary>
		/// Gets whether range selection is enabled, as specified by this theme.
		/// </summary>
		public abstract State SelectionContinuous 
		{
			get;
		}

		/// <summary>
		/// Gets the control appearance specified by this theme.
		/// </summary>
		public abstract ControlAppearance ControlAppearance
		{
			get;
		}

		/// <summary>
		/// Gets the control style specified by this theme.
		/// </summary>
		public abstract ControlStyle ControlStyle
		{
			get;
		}

        #endregion Abstracts
        #region Standard themes

		/// <summary>
		/// Gets the Standard control theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		public static Theme Standard
		{
			// The built-in presets are all obtained through BlackTheme.
			get { return BlackTheme.Standard; }
		}

		/// <summary>
		/// Gets the Windows 2003 control theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		public static Theme Windows2003
		{
			get { return BlackTheme.Windows2003; }
		}

		/// <summary>
		/// Gets the Lila control theme.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		public static Theme Lila
		{
			get { return BlackTheme.Lila; }
		}

        /// <summary>
        /// Gets the Silver control theme.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public static Theme Silver
        {
            get { return BlackTheme.Silver; }
        }

        /// <summary>
        /// Gets the Vista control theme.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public static Theme Vista
        {
            get { return BlackTheme.Vista; }
        }
        
        /// <summary>
        /// Gets the Black control theme.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public static Theme Black
        {
            get { return BlackTheme.Black; }
        }

        /// <summary>
        /// Gets the Dark control theme.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public static Theme Dark
        {
            get { return BlackTheme.Dark; }
        }

        /// <summary>
        /// Gets the Light control theme.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public static Theme Light
        {
            get { return BlackTheme.Light; }
        }

        #endregion Standard themes
    }


}
