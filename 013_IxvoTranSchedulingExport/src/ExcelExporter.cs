namespace IxvoTran.Scheduling.Export
{
	/// <summary>
	/// Exports Calendar content to an Excel file.
	/// </summary>
	/// <include file='doc.xml' path='doc/ExcelExporter/*'/>
	public class ExcelExporter 
	{
		/// <summary>
		/// Initializes a new instance of the ExcelExporter class.
		/// </summary>
		/// <include file='doc.xml' path='doc/ExcelExporter.ExcelExporter/*'/>
		public ExcelExporter()
		{
			// By default, only the visible part of the calendar is exported.
			this.visibleOnly = true;
		}

		private bool visibleOnly;

        /// <summary>
        /// Exports the content of a Calendar control to Excel format.
        /// </summary>
        /// <include file='doc.xml' path='doc/ExcelExporter.Export/*'/>
		public void Export(IxvoTran.Scheduling.WinForms.Calendar calendar, string fileName)
		{
            ExcelGraphics g = new ExcelGraphics();
            // Set before DrawDirect so gradients are already off while the calendar draws into the
            // spreadsheet.
            g.DisableGradients = true;
            calendar.DrawDirect(g, visibleOnly);
            // Saved only after DrawDirect returns, so the file holds everything drawn into g.
            g.SaveToFile(fileName);
		}

        /// <summary>
        /// Gets or sets whether to save only the visible part of the calendar.
        /// </summary>
        /// <include file='doc.xml' path='doc/ExcelExporter.VisibleOnly/*'/>
		public bool VisibleOnly
		{
			set { visibleOnly = value; }
			get { return visibleOnly; }
		}
	}
}
