namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Manages the constant values used in the application.
	/// </summary>
	public static class Constants
	{
        /// <summary>
        /// Maximum number of columns.
        /// </summary>
		public static readonly int MaxColumn = 1024;

        /// <summary>
        /// Maximum number of columns that Excel 2007 suports.
        /// </summary>
        public static readonly int MaxExcelColumn = 16384;

        /// <summary>
        /// Letter representation of the maximum colum.
        /// </summary>
		public static readonly string MaxColumnLetter = CellIndex.GetColumnLetter(MaxColumn - 1);

        /// <summary>
        /// Maximum number of rows.
        /// </summary>
		public static readonly int MaxRow = 1048576;

        /// <summary>
        /// Maximum number of parameters to a function.
        /// </summary>
		public static readonly int MaxFunctionParams = 64;

        /// <summary>
        /// Default width of a newly-created spreadsheet column.
        /// </summary>
        public static readonly Measure DefaultColumnWidth = new Measure(48, MeasureUnit.Point);

        /// <summary>
        /// Default height of a newly-created spreadsheet row.
        /// </summary>
        public static readonly Measure DefaultRowHeight = new Measure(14.25, MeasureUnit.Point);

        /// <summary>
        /// Default height of a column header.
        /// </summary>
        public static readonly int DefaultColumnHeaderHeight = 18;
        
        /// <summary>
        /// Default width of a row header.
        /// </summary>
        public static readonly int DefaultRowHeaderWidth = 32;

        /// <summary>
        /// Maximum number of frozen/locked columns which can be set programmatically.
        /// </summary>
        public static readonly int MaxFrozenColumnCount = 20;

        /// <summary>
        /// Maximum number of frozen/locked rows which can be set programmatically.
        /// </summary>
        public static readonly int MaxFrozenRowCount = 20;

        /// <summary>
        /// Threshold used for moving objects; its unit is not stated.
        /// </summary>
        public static readonly int ObjectMoveThreshold = 4;

        #region Outlining
        /// <summary>
        /// Maximum supported outline level.
        /// </summary>
        public static int MaxOutlineLevel = 7;
        #endregion

        #region Tooltip window (Win32 commctrl)
        internal const string TOOLTIPS_CLASS = "tooltips_class32";
        internal const int TTS_NOANIMATE = 0x10;
        internal const int TTS_NOFADE = 0x20;
        internal const int WM_SETFONT = 0x0030;
        internal const int TTM_SETDELAYTIME = 0x0403;
        internal const int TTM_TRACKACTIVATE = 0x0411;
        internal const int TTM_TRACKPOSITION = 0x0412;
        internal const int TTM_SETTIPBKCOLOR = 0x0413;
        internal const int TTM_SETTIPTEXTCOLOR = 0x0414;
        internal const int TTM_SETMAXTIPWIDTH = 0x0418;
        internal const int TTM_SETMARGIN = 0x041A;
        internal const int TTDT_AUTOMATIC = 0;
        internal const int TTDT_RESHOW = 1;
        internal const int TTDT_AUTOPOP = 2;
        internal const int TTDT_INITIAL = 3;
        #endregion
    }
}

