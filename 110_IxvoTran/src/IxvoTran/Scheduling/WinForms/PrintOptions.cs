namespace IxvoTran.Scheduling.WinForms
{
    /// <summary>
    /// Specifies the options used when printing a Calendar control.
    /// </summary>
    /// <seealso cref="IxvoTran.Scheduling.WinForms.Calendar.PrintEx(System.Drawing.Printing.PrintDocument, IxvoTran.Scheduling.WinForms.PrintOptions)">Calendar.PrintEx</seealso>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public sealed class PrintOptions
	{
		bool _approximateScreen;
		string _documentName;
		string _headerText;
		float _scale;
		bool _fitToPage;
		System.Drawing.Printing.Margins _pageMargins;
		bool _landscape;
		bool _skipHeaderTexts;
		bool _fillContents;
		bool _customIcons;
		System.Windows.Forms.ImageList _icons;
		System.Collections.Generic.Dictionary<PreviewTextKey, string> _texts;

		/// <summary>
		/// Initializes a new instance of the <see cref="PrintOptions"/> class.
		/// </summary>
		public PrintOptions ()
		{
			// This name appears in the print progress dialog; the setter rejects null, so the
			// field is never null.
			this._documentName = "Calendar Print";
			// Placeholders in braces are replaced at print time; literal text between them is
			// printed unchanged.
			this._headerText = "{date}, {view}";
			this._scale = 1;
			this._fitToPage = false;
			// Margins are in hundredths of an inch, so 75 gives three quarters of an inch on every
			// side.
			this._pageMargins = new System.Drawing.Printing.Margins (75, 75, 75, 75);
			this._landscape = false;
			this._skipHeaderTexts = false;
			this._fillContents = true;
			this._customIcons = false;
			this._icons = null;
			// Starts empty and is never replaced, so callers add or remove entries through the
			// getter rather than by assigning a new dictionary.
			this._texts = new System.Collections.Generic.Dictionary<PreviewTextKey, string> ();
			// Defaults to measuring text close to screen resolution, so printed pages match the
			// screen layout at the cost of fitting less text.
			_approximateScreen = true;
		}

		/// <summary>
		/// Gets or sets the name of the print job.
		/// </summary>
		/// <value>A string representing the name of the print job. The default value is "Calendar Print".</value>
		/// <exception cref="System.ArgumentNullException"><paramref name="DocumentName"/> is <b>null</b>.</exception>
        /// <remarks>
        /// This string appears in the progress dialog while the calendar is being printed.
        /// </remarks>
        public string DocumentName
		{
			get { return this._documentName; }
			// Null is rejected with ArgumentNullException, while an empty string is accepted and
			// stored as given.
			set { if (value == null) throw new System.ArgumentNullException ("DocumentName", "DocumentName cannot be null"); else this._documentName = value; }
		}

		/// <summary>
		/// Gets or sets the format of header text when printing day and week views.
		/// </summary>
		/// <value>A string that represents header text when printing timetables. The default value is "{date}, {view}".</value>
		/// <exception cref="System.ArgumentNullException"><paramref name="HeaderFormat"/> is <b>null</b>.</exception>
		/// <remarks>
		/// <para>The HeaderFormat property can be any text you want but it can also contains several
		/// placeholders that will be replaced with actual values during printing. Here's a list 
		/// of the available placeholders. 
		/// 
		/// <list type="table">
		/// <listheader>
		///		<description>Placeholder</description>
		///		<description>Description</description>
		/// </listheader>
		/// <item>
		///		<description>{date}</description>
		///		<description>The long date representation of the current date in the calendar - e.g. "Wednesday, March 14"</description>
		///	</item>
		///	<item>
		///		<description>{date:&lt;format&gt;}</description>
		///		<description>The date representation of the current date in thecalendar according to the specified format, e.g. {date:yyyy MCM d}. See <a href="ms-help://Ebag/netStuttFx/cpref/html/frlrfSystemGlobalizationDateTimeFormatInfoClassTopic.htm">DateTimeFormatInfo Class</a> for the list of valid character for date time formatting.</description>
		///	</item>
		/// <item>
		///		<description>{date:sh}</description>
		///		<description>The short date representation of the current date in the calendar.</description>
		///	</item>
		/// <item>
		///		<description>{date:lg}</description>
		///		<description>The long date representation of the current date in the calendar.</description>
		///	</item>
		/// <item>
		///		<description>{range:&lt;format&gt;&lt;separator&gt;&lt;format&gt;}</description>
		///		<description>
		///		A .NET like date format for a date range with a separator between the start and end date. E.g. for the format "MM/d yyyy ~ MM/d yyyy" produces "03/24 2009 ~ 03/30 2009"
		///		</description>
		///	</item>
		/// <item>
		///		<description>{view}</description>
		///		<description>The name of the view being printed - either Day or Week, for example.</description>
		///	</item>
		///	<item>
		///		<description>{page}</description>
		///		<description>The page number of the print preview page.</description>
		///	</item>
		///	<item>
		///		<description>{total}</description>
		///		<description>Total page count of the print preview pages.</description>
		///	</item>
		/// </list>
		///
		/// </para>
		/// </remarks>
		public string HeaderFormat
		{
			get { return this._headerText; }
			// Null is rejected; any other string, including one with no placeholders, is accepted
			// as a fixed header.
			set { if (value == null) throw new System.ArgumentNullException ("HeaderFormat", "HeaderFormat cannot be null"); else this._headerText = value; }
		}

		/// <summary>
		/// Gets or sets the scaling factor of the printed calendar.
		/// </summary>
		/// <value>A positive value that is the scaling factor of the printed calendar. The default value is 1.</value>
		/// <exception cref="System.ArgumentOutOfRangeException"><paramref name="Scale"/> must be between 0.1 and 10.</exception>
		public float Scale
		{
			get { return this._scale; }
			set
			{
				// Both bounds are inclusive, so 0.1 and 10 are accepted. NaN fails both
				// comparisons and so passes this check and is stored.
				if (value < 0.1f || value > 10.0f)
					ScheduleHelpers.ThrowArgumentOutOfRange ("Scale", "Scale must be between " + 0.1f + " and " + 10.0f);
				// Reached only when the range check passes, provided ThrowArgumentOutOfRange
				// always throws; otherwise an out-of-range value would be stored here.
				this._scale = value;
			}
		}

		/// <summary>
		/// Specifies if the printer will fit the calendar on as few pages as possible.
		/// </summary>
		/// <value>True if the generated contents of the Calendar control will be fit as few pages as possible, Otherwise, false. The default value is false.</value>
		public bool FitToPage
		{
			get { return this._fitToPage; }
			set { this._fitToPage = value; }
		}

		/// <summary>
		/// Gets or sets the page margins used when printing.
		/// </summary>
		/// <value>A <b>System.Drawing.Printing.Margins</b> that specifies the margins used when printing.</value>
		/// <remarks>
		/// PageMargin property is not used when GDIOnly property is set to true. 
		/// To adjust the margins when this flag in set you must scales the whole document. 
		/// The simplest way to do so is to to use System.Drawing.Printing.PrintPageEventArgs.Graphics.ScaleTransform method 
		/// in the event handler for System.Drawing.Printing.PrintDocument.PrintPage event. 
		/// </remarks>
		public System.Drawing.Printing.Margins PageMargins
		{
			get { return _pageMargins; }
			// Stored by reference with no null check, so the Margins object passed in is kept and
			// later changes to it show up in printing.
			set { _pageMargins = value; }
		}

		/// <summary>
		/// Gets or sets a value that indicates if landscape page orientation is used.
		/// </summary>
		/// <value><b>True</b> will specify landscape (portrait when the property is set to <b>true</b>) page orientation of the printed output. Default value is <b>false</b>.</value>
		/// <remarks>
		/// Landscape property is not used when GDIOnly property is set to true. 
		/// To achieve landscape output when this flag in set you must rotate the whole document. 
		/// The simplest way to do so is to to use System.Drawing.Printing.PrintPageEventArgs.Graphics.RotateTransform method 
		/// in the event handler for System.Drawing.Printing.PrintDocument.PrintPage event. 
		/// </remarks>
		public bool Landscape
		{
			get { return this._landscape; }
			set { this._landscape = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether resource header texts should be printed on each page or only on the first page that print resource over.
		/// </summary>
		/// <value><b>True</b> to print resource header texts only on the first page, Otherwise, <b>false</b>. The default value is false.</value>
		public bool ResourceHeaderTextsPerPage
		{
			// The public name differs from the field, but both refer to the same flag; true means
			// resource header texts are printed only on the first page that shows the resource.
			get { return this._skipHeaderTexts; }
			set { this._skipHeaderTexts = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the cells within a select interval contain some content.
		/// </summary>
		/// <value><b>True</b> to fill the cells within a select interval with some content, Otherwise, <b>false</b>. The default value is true.</value>
		public bool FillContents
		{
			get { return this._fillContents; }
			set { this._fillContents = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the calendar will print its items using the following specified icons during printing: 
		/// </summary>
		/// <value><b>True</b> to print the Calendar items using the icons specified in the <see cref="PrintOptions.CustomPreviewIcons"/> property, Otherwise, <b>false</b>. The default value is false.</value>
		/// <seealso cref="IxvoTran.Scheduling.WinForms.PrintOptions.CustomPreviewIcons"/>
		public bool UseCustomPreviewIcons
		{
			get { return this._customIcons; }
			// Only turns on use of CustomPreviewIcons; it does not check that the image list has
			// been assigned.
			set { this._customIcons = value; }
		}

		/// <summary>
		/// Gets or sets a value that specifies a custom image list containing icons that are used during print. 
		/// </summary>
		/// <value>A <b>System.Windows.Forms.ImageList</b> that specifies an image list containing icons that are used during print.</value>
		/// <seealso cref="IxvoTran.Scheduling.WinForms.PrintOptions.UseCustomPreviewIcons"/>
		public System.Windows.Forms.ImageList CustomPreviewIcons
		{
			get { return this._icons; }
			// Null by default, and no check ties it to UseCustomPreviewIcons, so that flag may be
			// true while this is still null.
			set { this._icons = value; }
		}

		/// <summary>
		/// Determines if the calendar print preview document will try to measure strings as close as possible to screen resolution or as close to printer device resolution.
		/// </summary>
		/// <remarks>
		/// <para>Setting this property to false and measuring texts in printer resolution results in smaller texts in the output and more texts can fit in specific rectangle. When set to true the measurment results in means the printed range will look the same as when printed though it will contain less text.</para>
		/// <para>The default value is true.</para>
		/// </remarks>
		/// <value>True to measure texts as close as possible to screen resolution.</value>
		public bool ApproximateScreen
		{
			get { return this._approximateScreen; }
			set { this._approximateScreen = value; }
		}

		/// <summary>
		/// Gets the collection of texts used in calendar print preview.
		/// </summary>
		/// <value>A <b>System.Collections.Generic.Dictionary&lt;PreviewTextKey, string&gt;</b> that contains user defined text for different calendar print preview items.</value>
		public System.Collections.Generic.Dictionary<PreviewTextKey, string> CustomPreviewTexts
		{
			// Read-only reference to the live dictionary, so entries added by callers change what
			// print preview shows.
			get { return this._texts; }
		}

	}
}
