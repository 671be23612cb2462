using System;

namespace IxvoTran.Spreadsheet.Charts
{
	/// <summary>
	/// Specifies an axis within a chart.
	/// </summary>
	public sealed class AxisSettings
	{
		#region fields-n-ctor

		private Chart chart;
		private bool visible;

        private string title;
        private string titleFontName;
        private double? titleFontSize;
        private bool? titleFontBold;
        private bool? titleFontItalic;
        private bool? titleFontUnderline;
        private bool? titleFontStrikeout;
        private System.Drawing.Color? titleTextColor;

        private bool showMajorGridLines;
		private bool showMajorTicks;
        private bool showMinorTicks;

		private double? minimum;
		private double? maximum;
		private double? majorUnit;
		private double? minorUnit;

		/// <summary>
		/// Only Visible and ShowMajorTicks start on; every other flag is false and every nullable
		/// setting starts as null.
		/// </summary>
		internal AxisSettings(Chart chart)
		{
			// Every setter dereferences this owner, so an AxisSettings without a chart fails on
			// its first change.
			this.chart = chart;
			visible = true;
            showMajorTicks = true;
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets or sets value indicating whether to draw the axis line, title and tickmarks.
        /// </summary>
        /// <value> true if the axis is visible; false otherwise. Default is true.</value>
	    internal bool Visible
        {
	        get => visible;
	        set
	        {
		        // Setting the current value returns early, so the chart is neither notified nor
		        // redrawn for a no-op assignment.
		        if (visible == value)
			        return;

                // The previous value is captured before overwriting so the change notification can
                // carry both old and new values.
                var old = visible;
                visible = value;

                // Notification comes before the redraw request, so listeners see the change before
                // the chart repaints.
                chart.OnPropertyChanged(this, nameof(Visible), old, value);
                chart.InvalidateChart();
            }
        }

        /// <summary>
        /// Gets or sets the title associated with this axis.
        /// </summary>
        public string Title
		{
			get => title;
            set
            {
                // String equality is by content, so null and an empty title are different values
                // and switching between them notifies.
                if (title == value)
                    return;

                var old = title;
                title = value;

                chart.OnPropertyChanged(this, nameof(Title), old, value);
                chart.InvalidateChart();
            }
        }

        /// <summary>
        /// Gets or sets the font name to use when drawing this axis's title.
        /// </summary>
        public string TitleFontName
        {
            get => titleFontName;
            set
            {
                if (titleFontName == value)
                    return;

                var old = titleFontName;
                titleFontName = value;

                chart.OnPropertyChanged(this, nameof(TitleFontName), old, value);
                chart.InvalidateChart();
            }
        }

        /// <summary>
        /// Gets or sets the font size to use when drawing this axis's title.
        /// </summary>
        public double? TitleFontSize
        {
            get => titleFontSize;

            set
            {
                // Lifted equality treats two nulls as equal and null versus a number as different,
                // so clearing an already-null size is a no-op.
                if (titleFontSize == value)
                    return;

                var old = titleFontSize;
                titleFontSize = value;

                chart.OnPropertyChanged(this, nameof(TitleFontSize), old, value);
                chart.InvalidateChart();
            }
        }

        /// <summary>
        /// Gets or sets whether to draw this axis's title in bold.
        /// </summary>
        public bool? TitleFontBold
        {
            get => titleFontBold;

            set
            {
                if (titleFontBold == value)
                    return;

                var old = titleFontBold;
                titleFontBold = value;

                chart.OnPropertyChanged(this, nameof(TitleFontBold), old, value);
                chart.InvalidateChart();
            }
        }

        /// <summary>
        /// Gets or sets whether to draw the axis title in italics.
        /// </summary>
        public bool? TitleFontItalic
        {
            get => titleFontItalic;
            set
            {
                if (titleFontItalic == value)
                    return;

                var old = titleFontItalic;
                titleFontItalic = value;

                chart.OnPropertyChanged(this, nameof(TitleFontItalic), old, value);
                chart.InvalidateChart();
            }
        }

        /// <summary>
        /// Gets or sets whether to draw this axis title with underline.
        /// </summary>
        public bool? TitleFontUnderline
        {
            get => titleFontUnderline;
            set
            {
                if (titleFontUnderline == value)
                    return;

                var old = titleFontUnderline;
                titleFontUnderline = value;

                chart.OnPropertyChanged(this, nameof(TitleFontUnderline), old, value);
                chart.InvalidateChart();
            }
        }

        /// <summary>
        /// Gets or sets whether to draw this axis title with strikeout.
        /// </summary>
        public bool? TitleFontStrikeout
        {
            get => titleFontStrikeout;
            set
            {
                if (titleFontStrikeout == value)
                    return;

                var old = titleFontStrikeout;
                titleFontStrikeout = value;

                chart.OnPropertyChanged(this, nameof(TitleFontStrikeout), old, value);
                chart.InvalidateChart();
            }
        }

        /// <summary>
        /// Gets or sets the color of this axis title's text.
        /// </summary>
        public System.Drawing.Color? TitleTextColor
        {
            get => titleTextColor;
            set
            {
                // Color equality also compares name and known-color state, so Color.Red and an
                // ARGB-built color with the same components count as different and still trigger a
                // notification.
                if (titleTextColor == value)
                    return;

                var old = titleTextColor;
                titleTextColor = value;

                chart.OnPropertyChanged(this, nameof(TitleTextColor), old, value);
                chart.InvalidateChart();
            }
        }

        public bool ShowMajorGridLines
        {
            get => showMajorGridLines;
            set
            {
                if (showMajorGridLines == value)
                    return;

                var old = showMajorGridLines;
                showMajorGridLines = value;

                chart.OnPropertyChanged(this, nameof(ShowMajorGridLines), old, value);
                chart.InvalidateChart();
            }
        }

	    public bool ShowMajorTicks
	    {
		    get => showMajorTicks;
            set
            {
                if (showMajorTicks == value)
                    return;

                var old = showMajorTicks;
                showMajorTicks = value;

                chart.OnPropertyChanged(this, nameof(ShowMajorTicks), old, value);
                chart.InvalidateChart();
            }
        }

	    public bool ShowMinorTicks
	    {
		    get => showMinorTicks;
		    set
		    {
			    if (showMinorTicks == value)
				    return;

			    var old = showMinorTicks;
			    showMinorTicks = value;

			    chart.OnPropertyChanged(this, nameof(ShowMinorTicks), old, value);
			    chart.InvalidateChart();
		    }
	    }

        /// <summary>
        /// Gets or sets the minimum value to display on the uncategorized value axis.
        /// </summary>
        public double? Minimum
        {
	        get => minimum;
	        set
	        {
		        // Minimum and Maximum are stored independently; setting one never checks or
		        // adjusts the other.
		        if (minimum == value)
			        return;

		        var old = minimum;
		        minimum = value;

		        chart.OnPropertyChanged(this, nameof(Minimum), old, value);
		        chart.InvalidateChart();
	        }
        }

        /// <summary>
        /// Gets or sets the maximum value to display on the uncategorized value axis.
        /// </summary>
        public double? Maximum
        {
	        get => maximum;
	        set
	        {
		        if (maximum == value)
			        return;

		        var old = maximum;
		        maximum = value;

		        chart.OnPropertyChanged(this, nameof(Maximum), old, value);
		        chart.InvalidateChart();
	        }
        }

        /// <summary>
        /// Gets or sets the step between major gridlines.
        /// </summary>
        /// <remarks>If you specify a gridline interval that is not greater than zero, an ArgumentOutOfRange exception will be thrown.</remarks>
        public double? MajorUnit
        {
            get => majorUnit;
            set
            {
	            // A lifted comparison with null is false, so null passes this check and clears the
	            // step, while zero, negatives and anything below NumberUtilities.Epsilon throw.
	            // The check runs before the equality test, so a rejected value throws even when it
	            // matches nothing stored and never reaches the field.
	            if (value < NumberUtilities.Epsilon && value != null)
		            throw new ArgumentOutOfRangeException(nameof(MajorUnit));

	            if (majorUnit == value)
		            return;

	            var old = majorUnit;
	            majorUnit = value;

	            chart.OnPropertyChanged(this, nameof(MajorUnit), old, value);
	            chart.InvalidateChart();
            }
        }

        /// <summary>
        /// Gets or sets the step between minor gridlines.
        /// </summary>
        /// <remarks>If you specify a gridline interval that is not greater than zero, an ArgumentOutOfRange exception will be thrown.</remarks>
        public double? MinorUnit
        {
            get => minorUnit;
            set
            {
	            // Same rule as MajorUnit: null clears the step, and a value below
	            // NumberUtilities.Epsilon throws before anything is stored or announced.
	            if (value < NumberUtilities.Epsilon && value != null)
		            throw new ArgumentOutOfRangeException(nameof(MinorUnit));

	            if (minorUnit == value)
		            return;

	            var old = minorUnit;
	            minorUnit = value;

	            chart.OnPropertyChanged(this, nameof(MinorUnit), old, value);
	            chart.InvalidateChart();
            }
        }
        #endregion
    }
}
