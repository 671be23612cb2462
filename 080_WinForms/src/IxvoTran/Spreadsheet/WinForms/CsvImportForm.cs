/*
 * Previews a CSV file in a read-only worksheet that belongs to a separate workbook, and lets the
 * user choose the locale, encoding, quote mark, separator and a type for each column before the
 * real import. The constructor sets up one CsvImporter with the given quote, separator and
 * encoding, builds the preview sheet, fills it, and only then subscribes the option handlers, so
 * the control setup does not trigger previews. Each option handler updates the importer or the
 * helper workbook and calls SetPreviewData, which imports the file again and resets every column's
 * type to "String". The columnTitles map, keyed by zero-based column index, carries the per-column
 * choices to Import, which reads the whole file into the caller's worksheet and then applies the
 * formats.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxvoTran.Spreadsheet;
using IxvoTran.Spreadsheet.WinForms;

namespace IxvoTran.Spreadsheet.WinForms
{
	/// <summary>
	/// Represents the dialog shown when the user opens a CSV file.
	/// </summary>
	public class CsvImportForm : Form
	{
		/// <summary>
		/// Creates a new instance of the CsvImportForm class.
		/// </summary>
		/// <param name="workbook">The host workbook instance.</param>
		/// <param name="filePath">Path to the CSV file which is about to be opened.</param>
		public CsvImportForm(Workbook workbook, string filePath)
			: this(workbook, filePath, '"', ',', System.Text.Encoding.UTF8)
		{
		}

		/// <summary>
		/// Creates a new instance of the CsvImportForm class.
		/// </summary>
		/// <param name="workbook">The host workbook instance.</param>
		/// <param name="filePath">Path to the CSV file which is about to be opened.</param>
		/// <param name="quoteDelimiter">The quote delimiter character used in the CSV file.</param>
		/// <param name="separator">The separator character used in the CSV file.</param>
		public CsvImportForm(Workbook workbook, string filePath, char quoteDelimiter, char separator)
			: this(workbook, filePath, quoteDelimiter, separator, System.Text.Encoding.UTF8)
		{
		}

		/// <summary>
		/// Creates a new instance of the CsvImportForm class.
		/// </summary>
		/// <param name="workbook">The host workbook instance.</param>
		/// <param name="filePath">Path to the CSV file which is about to be opened.</param>
		/// <param name="quoteDelimiter">The quote delimiter character used in the CSV file.</param>
		/// <param name="separator">The separator character used in the CSV file.</param>
		/// <param name="encoding">Encoding type used for the csv file.</param>
		public CsvImportForm(Workbook workbook, string filePath, char quoteDelimiter, char separator, System.Text.Encoding encoding)
		{
			// Must run first, because every following step reads or changes controls that are
			// created here.
			InitializeComponent();

			workbook.Localization.Localize(this);

			this.workbook = workbook;
			// Maps a zero-based column index to the type name chosen in cmbColumnFormat;
			// SetPreviewData refills it and Import reads it.
			columnTitles = new Dictionary<int, string>();

			// A positive value limits the preview import to that many rows. It starts at 100
			// because checkAllRows starts checked, and labelAllRows says that the first 100 values
			// are parsed.
			numRows = 100;

			// The designer sets each Tag to an empty string; these assignments replace it with a
			// boxed char. InitWorksheetForPreview compares that char with the separator, and
			// OnSeparatorChanged copies it into the importer.
			radioTab.Tag = '\t';
			radioSemicolon.Tag = ';';
			radioComma.Tag = ',';
			radioSpace.Tag = ' ';

			this.filePath = filePath;

			// These fields keep the constructor values only to preselect the option controls.
			// Later changes in the dialog go to the importer and not to these fields.
			this.quote = quoteDelimiter;
			this.separator = separator;
			this.encoding = encoding;

			// The same importer serves both the preview and Import, so the options the user chose
			// in the dialog also apply to the final import.
			importer = new CsvImporter();
			importer.Quote = quote;
			importer.Separator = separator;
			importer.Encoding = encoding;

			// Set the title of the form to contain the name of the CSV file.
			FileInfo fileInfo = new FileInfo(filePath);
			// If the file does not exist, the title set by the designer stays unchanged.
			if (fileInfo.Exists)
			{
				Text = string.Format(workbook.Localization["Workbook.CsvImport.Title"], fileInfo.Name);
			}

			// Must come before SetPreviewData, because this call creates helperSheet, which the
			// preview imports into.
			InitWorksheetForPreview();

			SetPreviewData();

			// Subscribing last keeps the SelectedItem and Checked assignments in
			// InitWorksheetForPreview from raising the handlers, each of which would rebuild the
			// preview.
			SubscribePropertiesPaneEvents();
		}

		/// <summary>
		/// Imports the csv file contents into the specified worksheet instance.
		/// </summary>
		/// <param name="worksheet">The worksheet instance where csv content is to be imported.</param>
		public void Import(Worksheet worksheet)
		{
			// This call passes no row limit, so the whole file is read with the importer's current
			// quote, separator and encoding.
			importer.Import(this.filePath, worksheet);

			// A column whose title equals ResourceStrings.GetString(12356) is hidden rather than
			// formatted. Any other title goes through the chained conditional, and a title that
			// matches none of its names, such as the default "String", sets the format to null.
			foreach (int columnIndex in columnTitles.Keys)
			{
				if (columnTitles[columnIndex] != ResourceStrings.GetString(12356))
				{
					worksheet.Columns[columnIndex].Style.Format = columnTitles[columnIndex] == "Hidden" ?
						"Hidden" : columnTitles[columnIndex] == "Boolean" ?
						ResourceStrings.GetString(12635) : (columnTitles[columnIndex] == "Money" ?
						ResourceStrings.GetString(12633) : columnTitles[columnIndex] == "Number" ?
						ResourceStrings.GetString(12631) : columnTitles[columnIndex] == "Date" ?
						worksheet.Locale.DateTimeFormat.ShortDatePattern : columnTitles[columnIndex] == "Text" ?
						ResourceStrings.GetString(12629) : null);
				}
				else
				{
					worksheet.Columns[columnIndex].IsHidden = true;
				}
			}
		}

		/// <summary>
		/// Gets the quote delimiter character used to parse the CSV file.
		/// </summary>
		public char Quote {
			// This returns the importer's value: the one given to the constructor, or the latest
			// choice made in the dialog.
			get { return importer.Quote; }
		}

		/// <summary>
		/// Gets the separator character used to parse the CSV file.
		/// </summary>
		public char Separator {
			get { return importer.Separator; }
		}

		/// <summary>
		/// Gets the encoding used to read the csv file. By default UTF8.
		/// </summary>
		public System.Text.Encoding Encoding {
			get { return importer.Encoding; }
		}

		#region ' Initialization '

		/// <summary>
		/// Shows the preview in a new Workbook instead of the host workbook, so the preview never
		/// changes the host's data. Then it fills the option controls and preselects the
		/// constructor values in them.
		/// </summary>
		private void InitWorksheetForPreview()
		{
			Workbook helperWb = new Workbook();
			helperSheet = helperWb.Worksheets.Add(this.workbook.Localization["Workbook.CsvImport.WorksheetName"]);
			worksheetView.Worksheet = helperSheet;
			worksheetView.ShowHiddenHeaderIndicators = false;

			var cultureList = CultureInfo.GetCultures(CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures)
				.Where(c => c.IsNeutralCulture == false)
				.OrderBy(c => c.DisplayName)
				.ToList();

			cmbLocale.DataSource = cultureList;
			// Preselects the helper workbook's own locale. This is also the locale that
			// OnLocaleChanged later replaces.
			cmbLocale.SelectedItem = helperWb.Locale;

			// Init combobox for encodings
			List<System.Text.Encoding> encodings = System.Text.Encoding
				.GetEncodings()
				.Select(e => e.GetEncoding())
				.OrderBy(e => e.EncodingName)
				.ToList();

			cmbEncoding.DataSource = encodings;
			// The encoding is preselected by matching the constructor's Encoding against the list
			// built from Encoding.GetEncodings.
			cmbEncoding.SelectedItem = encoding;

			// Init combobox for quote delimiters
			cmbQuote.DataSource = new char[] { '\"', '\'' };
			cmbQuote.SelectedItem = quote;

			// Init column format combobox
			cmbColumnFormat.SelectedIndex = 0;

			// Init separator radio buttons
			bool found = false;
			// The Controls collection also contains txtOther and radioOther, which the type check
			// and the null Tag filter out. char.Equals(object) is true only for a boxed char of
			// the same value. For example, a separator of ';' checks radioSemicolon and stops the
			// loop, while '|' matches nothing and leaves found false.
			foreach (var control in grpSeparator.Controls)
			{
				if (control is RadioButton)
				{
					RadioButton radio = control as RadioButton;
					radio.Checked = this.separator.Equals(radio.Tag);
					found = radio.Checked;
					if (found)
					{
						break;
					}
				}
			}

			if (!found)
			{
				// Select the "Other ..." option and enable text box for custome separator character
				radioOther.Checked = true;
			}

			// The text box is editable only when "Other" is selected. In that case it shows the
			// constructor's separator, for example "|".
			txtOther.Enabled = radioOther.Checked;

			if (txtOther.Enabled)
			{
				txtOther.Text = this.separator.ToString();
			}
		}

		private void SubscribePropertiesPaneEvents()
		{
			cmbLocale.SelectedIndexChanged += OnLocaleChanged;
			cmbEncoding.SelectedIndexChanged += OnEncodingChanged;
			cmbQuote.SelectedIndexChanged += OnQuoteChanged;
			cmbColumnFormat.SelectedIndexChanged += OnColumnFormatChanged;

			radioTab.CheckedChanged += OnSeparatorChanged;
			radioSemicolon.CheckedChanged += OnSeparatorChanged;
			radioComma.CheckedChanged += OnSeparatorChanged;
			radioSpace.CheckedChanged += OnSeparatorChanged;
			radioOther.CheckedChanged += OnSeparatorChanged;

			txtOther.GotFocus += OnSeparLostFocus;
			txtOther.Leave += OnSeparLeave;

			worksheetView.PropertyChanged += OnWorksheetViewSelectionChanged;
			worksheetView.ColumnClicked += OnWorksheetViewColumnClicked;
			// Cancelling every cell change and every in-place edit keeps the preview read-only.
			helperSheet.CellChanging += delegate(object sender, CellValidationEventArgs args) { args.Cancel = true; }; // i.e.: readonly
			worksheetView.InplaceEditStarting += delegate(object sender, InplaceEditValidationEventArgs args) { args.Cancel = true; };
		}

		private void SetPreviewData()
		{
			// A value of -1, set when checkAllRows is unchecked, takes the else branch and imports
			// the entire file.
			if (numRows > 0)
			{
				importer.Import(this.filePath, helperSheet, numRows);
			}
			else
			{
				importer.Import(this.filePath, helperSheet);
			}

			// An empty file leaves no cells, in which case both maxima default to zero.
			int maxColumns = helperSheet.Cells.Select(cell => cell.Column).DefaultIfEmpty().Max();
			worksheetView.ResizeColumnsToFit(0, maxColumns);
			int maxRows = helperSheet.Cells.Select(cell => cell.Row).DefaultIfEmpty().Max();

			// Init column title
			columnTitles.Clear();
			// Every imported column is reset to "String", so any change to an option throws away
			// the per-column types chosen before it. For example, data ending in column 3 gives
			// the entries 0 to 3.
			for (int columnIndex = 0; columnIndex <= maxColumns; ++columnIndex)
			{
				helperSheet.Columns[columnIndex].Title = "String";
				columnTitles.Add(columnIndex, "String");
			}

			// Hide unused columns and rows.
			helperSheet.BeginInit();
			helperSheet.Columns[(maxColumns + 1), helperSheet.Columns.Count - 1].Style.IsHidden = true;
			helperSheet.Columns[0, maxColumns].Style.IsHidden = false;
			helperSheet.Rows[(maxRows + 1), helperSheet.Rows.Count - 1].Style.IsHidden = true;
			helperSheet.Rows[0, maxRows].Style.IsHidden = false;
			helperSheet.EndInit();

			worksheetView.Selection.Set(0, 0);
		}

		#endregion

		#region ' Event Handlers '

		/// <summary>
		/// The chosen locale is set only on the helper workbook. Then the preview is rebuilt, so
		/// the Date format in OnColumnFormatChanged uses that locale's short date pattern.
		/// </summary>
		private void OnLocaleChanged(object sender, EventArgs args)
		{
			if (helperSheet != null)
			{
				helperSheet.Workbook.Locale = cmbLocale.SelectedItem as CultureInfo;

				SetPreviewData();
			}
		}

		private void OnEncodingChanged(object sender, EventArgs args)
		{
			importer.Encoding = cmbEncoding.SelectedItem as System.Text.Encoding;
			SetPreviewData();
		}

		private void OnQuoteChanged(object sender, EventArgs args)
		{
			importer.Quote = (char)cmbQuote.SelectedItem;
			SetPreviewData();
		}

		private void OnColumnFormatChanged(object sender, EventArgs args)
		{
			// The text is empty when OnWorksheetViewSelectionChanged clears the combo by setting
			// SelectedIndex to -1. Returning here keeps that reset from overwriting the titles of
			// the selected columns.
			if (string.IsNullOrEmpty(cmbColumnFormat.Text))
			{
				return;
			}

			int left = worksheetView.Selection.Left;
			int right = worksheetView.Selection.Right;

			// Records the type for each selected column, with both ends included. For example,
			// Left 1 and Right 3 set the entries 1, 2 and 3.
			while (left <= right)
			{
				this.columnTitles[left] = cmbColumnFormat.Text;
				left++;
			}

			// Format based on combo
			worksheetView.Selection.Range.Style.Format = cmbColumnFormat.Text == "Hidden" ? "Hidden" :
			cmbColumnFormat.Text == "Boolean" ? ResourceStrings.GetString(13842) : cmbColumnFormat.Text == "Money" ?
			ResourceStrings.GetString(13840) : cmbColumnFormat.Text == "Number" ? ResourceStrings.GetString(13870) :
			cmbColumnFormat.Text == "Date" ? helperSheet.Locale.DateTimeFormat.ShortDatePattern :
			cmbColumnFormat.Text == "Text" ? ResourceStrings.GetString(13868) : null;

			// Writes the type name into the header of each selected column, so the preview shows
			// the type of each column.
			helperSheet.Columns.Where(IsInSelection).ToList().ForEach(SetTitle);
		}

		private void OnSeparatorChanged(object sender, EventArgs args)
		{
			// CheckedChanged fires both on the radio button being cleared and on the one being
			// checked. Returning on the cleared one means only the new choice acts.
			RadioButton radio = sender as RadioButton;
			if (!radio.Checked)
			{
				return;
			}

			if (sender == radioOther)
			{
				// Only the first character of the text counts. An empty box leaves the previous
				// separator in the importer.
				if (txtOther.Text.Length != 0)
				{
					importer.Separator = txtOther.Text.ToCharArray()[0];
				}
			}
			else
			{
				importer.Separator = (char)((sender as RadioButton).Tag);
			}

			txtOther.Enabled = radioOther.Checked;

			// If the user has entered a separator in the text box it is used, not the radio button. One of them has to be selected!
			if (!txtOther.Enabled || txtOther.Text.Length != 0)
			{
				SetPreviewData();
			}

			if (sender == radioOther)
			{
				// The GotFocus handler selects the box's text, so anything the user types replaces
				// the old separator.
				txtOther.Focus();
			}
		}

		/// <summary>
		/// This handler is attached to GotFocus despite its name. Selecting all the text lets the
		/// next key press overwrite it.
		/// </summary>
		private void OnSeparLostFocus(object sender, EventArgs args)
		{
			txtOther.SelectAll();
		}

		private bool IsInSelection(Column column)
		{
			return column.Index >= worksheetView.Selection.Left && column.Index <= worksheetView.Selection.Right;
		}

		private void SetTitle(Column column)
		{
			column.Title = cmbColumnFormat.Text;
		}

		/// <summary>
		/// When focus leaves the box, its first character becomes the separator and the preview is
		/// rebuilt. For example, "|;" gives '|'. An empty box changes nothing.
		/// </summary>
		private void OnSeparLeave(object sender, EventArgs args)
		{
			if (txtOther.Text.Length != 0)
			{
				importer.Separator = txtOther.Text.ToCharArray()[0];
				SetPreviewData();
			}
		}

		private void OnWorksheetViewSelectionChanged(object sender, PropertyChangedEventArgs args)
		{
			if (args.PropertyName == "Selection")
			{
				// Update the combobox based on the selected column's title.
				// E.g. If a column having Boolean title formatting is selected new value "Boolean" should be set in the combobox.
				// If several colums are selected and they have different title formatting corresponding value should be set
				// on the combobox. E.g. SelectedColumn1.Title = "Boolean"; SelectedColumn2.Title="Date"; combobox.Value -> ""
				string value = null;
				// Columns that have no entry in columnTitles are skipped. If no selected column
				// has one, the value stays null and the combo is cleared.
				int index = worksheetView.Selection.Left;
				while (index <= worksheetView.Selection.Right)
				{
					string title;
					if (columnTitles.TryGetValue(index++, out title))
					{
						if (value == null)
						{
							value = title;
						}

						if (value != title)
						{
							value = "";
							break;
						}
					}
				}

				// Reset combobox value.
				if (string.IsNullOrEmpty(value))
				{
					// Setting the index to -1 raises SelectedIndexChanged with empty text, and
					// OnColumnFormatChanged returns early on that.
					cmbColumnFormat.SelectedIndex = -1;
				}
				else
				{
					cmbColumnFormat.Text = value;
				}
			}
		}

		/// <summary>
		/// Shows the clicked column's type in the combo. Setting Text on a drop-down list selects
		/// the matching item, which may raise OnColumnFormatChanged.
		/// </summary>
		private void OnWorksheetViewColumnClicked(object sender, ColumnMouseEventArgs args)
		{
			string title;
			if (columnTitles.TryGetValue(args.Column.Index, out title))
			{
				cmbColumnFormat.Text = title;
			}
		}

		/// <summary>
		/// Owner-draws the locale list with each culture's DisplayName. An Index of -1 means there
		/// is no item to draw. The brushes follow the item's state: disabled, selected, or the
		/// combo's own colors. Both brushes are disposed after drawing.
		/// </summary>
		private void OnLocaleListDrawItem(object sender, DrawItemEventArgs args)
		{
			if (args.Index == -1)
			{
				return;
			}

			ComboBox cmb = sender as ComboBox;
			args.DrawBackground();
			args.DrawFocusRectangle();

			Brush backBrush;
			Brush foreBrush;
			if ((args.State & DrawItemState.Disabled) == DrawItemState.Disabled)
			{
				backBrush = new SolidBrush(SystemColors.Control);
				foreBrush = new SolidBrush(SystemColors.ControlDark);
			}
			else if ((args.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				backBrush = new SolidBrush(SystemColors.Highlight);
				foreBrush = new SolidBrush(SystemColors.HighlightText);
			}
			else
			{
				backBrush = new SolidBrush(cmb.BackColor);
				foreBrush = new SolidBrush(cmb.ForeColor);
			}

			args.Graphics.FillRectangle(backBrush, args.Bounds);

			CultureInfo culture = cmb.Items[args.Index] as CultureInfo;
			args.Graphics.DrawString(culture.DisplayName, this.Font, foreBrush, args.Bounds);

			foreBrush.Dispose();
			backBrush.Dispose();
		}

		/// <summary>
		/// Draws the encoding list with each encoding's EncodingName, using the same colors for
		/// each state as the locale list.
		/// </summary>
		private void OnEncodingListDrawItem(object sender, DrawItemEventArgs args)
		{
			if (args.Index == -1)
			{
				return;
			}

			ComboBox cmbEnc = sender as ComboBox;
			args.DrawBackground();
			args.DrawFocusRectangle();

			Brush backBrush;
			Brush foreBrush;
			if ((args.State & DrawItemState.Disabled) == DrawItemState.Disabled)
			{
				backBrush = new SolidBrush(SystemColors.Control);
				foreBrush = new SolidBrush(SystemColors.ControlDark);
			}
			else if ((args.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				backBrush = new SolidBrush(SystemColors.Highlight);
				foreBrush = new SolidBrush(SystemColors.HighlightText);
			}
			else
			{
				backBrush = new SolidBrush(cmbEnc.BackColor);
				foreBrush = new SolidBrush(cmbEnc.ForeColor);
			}

			args.Graphics.FillRectangle(backBrush, args.Bounds);

			System.Text.Encoding encod = cmbEnc.Items[args.Index] as System.Text.Encoding;
			args.Graphics.DrawString(encod.EncodingName, this.Font, foreBrush, args.Bounds);

			foreBrush.Dispose();
			backBrush.Dispose();
		}

		/// <summary>
		/// Used for both the quote combo and the column type combo, and draws each item's ToString
		/// text.
		/// </summary>
		private void OnStringListDrawItem(object sender, DrawItemEventArgs args)
		{
			if (args.Index == -1)
			{
				return;
			}

			ComboBox cmb = sender as ComboBox;
			args.DrawBackground();
			args.DrawFocusRectangle();

			Brush backBrush;
			Brush foreBrush;
			if ((args.State & DrawItemState.Disabled) == DrawItemState.Disabled)
			{
				backBrush = new SolidBrush(SystemColors.Control);
				foreBrush = new SolidBrush(SystemColors.ControlDark);
			}
			else if ((args.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				backBrush = new SolidBrush(SystemColors.Highlight);
				foreBrush = new SolidBrush(SystemColors.HighlightText);
			}
			else
			{
				backBrush = new SolidBrush(cmb.BackColor);
				foreBrush = new SolidBrush(cmb.ForeColor);
			}

			args.Graphics.FillRectangle(backBrush, args.Bounds);

			string value = cmb.Items[args.Index].ToString();
			args.Graphics.DrawString(value, this.Font, foreBrush, args.Bounds);

			foreBrush.Dispose();
			backBrush.Dispose();
		}

		private void OnCheckAllRowsParsed(object sender, EventArgs args)
		{
			labelAllRows.Visible = this.checkAllRows.Checked;
			// Checked limits the preview to 100 rows. Unchecked sets -1, which makes
			// SetPreviewData import the whole file, and hides the label about the first 100
			// values.
			numRows = this.checkAllRows.Checked ? 100 : -1;

			SetPreviewData();
		}

		/// <summary>
		/// Processes a command key.
		/// </summary>
		/// <param name="msg">A System.Windows.Forms.Message, passed by reference, that represents the Win32 message to process.</param>
		/// <param name="keyData">One of the System.Windows.Forms.Keys values that represents the key to process.</param>
		/// <returns>True if the character was processed by the control; otherwise, false.</returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Controls can be focused via Tab key.
			if (this.ActiveControl == worksheetView)
			{
				// While the grid has focus, Tab moves to OK and Shift+Tab moves to the type combo.
				// Returning true keeps the grid from handling these keys itself.
				switch (keyData)
				{
					case Keys.Tab:
						buttonOK.Focus();
						return true;
					case Keys.Shift | Keys.Tab:
						cmbColumnFormat.Focus();
						return true;
				}
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		#endregion

		#region ' Form Designer '

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxOptions = new System.Windows.Forms.GroupBox();
			this.cmbEncoding = new System.Windows.Forms.ComboBox();
			this.labelEncoding = new System.Windows.Forms.Label();
			this.cmbQuote = new System.Windows.Forms.ComboBox();
			this.grpSeparator = new System.Windows.Forms.GroupBox();
			this.txtOther = new System.Windows.Forms.TextBox();
			this.radioOther = new System.Windows.Forms.RadioButton();
			this.radioSpace = new System.Windows.Forms.RadioButton();
			this.radioComma = new System.Windows.Forms.RadioButton();
			this.radioSemicolon = new System.Windows.Forms.RadioButton();
			this.radioTab = new System.Windows.Forms.RadioButton();
			this.cmbLocale = new System.Windows.Forms.ComboBox();
			this.labelQuote = new System.Windows.Forms.Label();
			this.labelLocale = new System.Windows.Forms.Label();
			this.grpPreview = new System.Windows.Forms.GroupBox();
			this.worksheetView = new WorksheetView();
			this.panelColumns = new System.Windows.Forms.Panel();
			this.labelAllRows = new System.Windows.Forms.Label();
			this.checkAllRows = new System.Windows.Forms.CheckBox();
			this.labelColumns = new System.Windows.Forms.Label();
			this.cmbColumnFormat = new System.Windows.Forms.ComboBox();
			this.panelProperties = new System.Windows.Forms.Panel();
			this.panelPreview = new System.Windows.Forms.Panel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.panel1 = new global::BufferedPanel();
			this.groupBoxOptions.SuspendLayout();
			this.grpSeparator.SuspendLayout();
			this.grpPreview.SuspendLayout();
			this.panelColumns.SuspendLayout();
			this.panelProperties.SuspendLayout();
			this.panelPreview.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxOptions
			// 
			this.groupBoxOptions.Controls.Add(this.cmbEncoding);
			this.groupBoxOptions.Controls.Add(this.labelEncoding);
			this.groupBoxOptions.Controls.Add(this.cmbQuote);
			this.groupBoxOptions.Controls.Add(this.grpSeparator);
			this.groupBoxOptions.Controls.Add(this.cmbLocale);
			this.groupBoxOptions.Controls.Add(this.labelQuote);
			this.groupBoxOptions.Controls.Add(this.labelLocale);
			this.groupBoxOptions.Dock = System.Windows.Forms.DockStyle.Left;
			this.groupBoxOptions.Location = new System.Drawing.Point(10, 10);
			this.groupBoxOptions.Name = "groupBoxOptions";
			this.groupBoxOptions.Size = new System.Drawing.Size(408, 118);
			this.groupBoxOptions.TabIndex = 0;
			this.groupBoxOptions.TabStop = false;
			this.groupBoxOptions.Text = "Options";
			// 
			// cmbEncoding
			// 
			this.cmbEncoding.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbEncoding.DropDownWidth = 250;
			this.cmbEncoding.FormattingEnabled = true;
			this.cmbEncoding.Location = new System.Drawing.Point(277, 19);
			this.cmbEncoding.Name = "cmbEncoding";
			this.cmbEncoding.Size = new System.Drawing.Size(117, 21);
			this.cmbEncoding.TabIndex = 3;
			this.cmbEncoding.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnEncodingListDrawItem);
			// 
			// labelEncoding
			// 
			this.labelEncoding.AutoSize = true;
			this.labelEncoding.Location = new System.Drawing.Point(219, 22);
			this.labelEncoding.Name = "labelEncoding";
			this.labelEncoding.Size = new System.Drawing.Size(52, 13);
			this.labelEncoding.TabIndex = 2;
			this.labelEncoding.Text = "Encoding";
			// 
			// cmbQuote
			// 
			this.cmbQuote.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbQuote.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbQuote.FormattingEnabled = true;
			this.cmbQuote.Location = new System.Drawing.Point(317, 89);
			this.cmbQuote.Name = "cmbQuote";
			this.cmbQuote.Size = new System.Drawing.Size(77, 21);
			this.cmbQuote.TabIndex = 6;
			this.cmbQuote.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnStringListDrawItem);
			// 
			// grpSeparator
			// 
			this.grpSeparator.Controls.Add(this.txtOther);
			this.grpSeparator.Controls.Add(this.radioOther);
			this.grpSeparator.Controls.Add(this.radioSpace);
			this.grpSeparator.Controls.Add(this.radioComma);
			this.grpSeparator.Controls.Add(this.radioSemicolon);
			this.grpSeparator.Controls.Add(this.radioTab);
			this.grpSeparator.Location = new System.Drawing.Point(9, 46);
			this.grpSeparator.Name = "grpSeparator";
			this.grpSeparator.Size = new System.Drawing.Size(299, 64);
			this.grpSeparator.TabIndex = 4;
			this.grpSeparator.TabStop = false;
			this.grpSeparator.Text = "Separator";
			// 
			// txtOther
			// 
			this.txtOther.Enabled = false;
			this.txtOther.Location = new System.Drawing.Point(210, 20);
			this.txtOther.Name = "txtOther";
			this.txtOther.Size = new System.Drawing.Size(77, 20);
			this.txtOther.TabIndex = 5;
			// 
			// radioOther
			// 
			this.radioOther.AutoSize = true;
			this.radioOther.Location = new System.Drawing.Point(153, 21);
			this.radioOther.Name = "radioOther";
			this.radioOther.Size = new System.Drawing.Size(51, 17);
			this.radioOther.TabIndex = 4;
			this.radioOther.TabStop = true;
			this.radioOther.Text = "Other";
			this.radioOther.UseVisualStyleBackColor = true;
			// 
			// radioSpace
			// 
			this.radioSpace.AutoSize = true;
			this.radioSpace.Location = new System.Drawing.Point(87, 44);
			this.radioSpace.Name = "radioSpace";
			this.radioSpace.Size = new System.Drawing.Size(56, 17);
			this.radioSpace.TabIndex = 3;
			this.radioSpace.TabStop = true;
			this.radioSpace.Tag = "";
			this.radioSpace.Text = "Space";
			this.radioSpace.UseVisualStyleBackColor = true;
			// 
			// radioComma
			// 
			this.radioComma.AutoSize = true;
			this.radioComma.Location = new System.Drawing.Point(87, 21);
			this.radioComma.Name = "radioComma";
			this.radioComma.Size = new System.Drawing.Size(60, 17);
			this.radioComma.TabIndex = 2;
			this.radioComma.TabStop = true;
			this.radioComma.Tag = "";
			this.radioComma.Text = "Comma";
			this.radioComma.UseVisualStyleBackColor = true;
			// 
			// radioSemicolon
			// 
			this.radioSemicolon.AutoSize = true;
			this.radioSemicolon.Location = new System.Drawing.Point(7, 44);
			this.radioSemicolon.Name = "radioSemicolon";
			this.radioSemicolon.Size = new System.Drawing.Size(74, 17);
			this.radioSemicolon.TabIndex = 1;
			this.radioSemicolon.TabStop = true;
			this.radioSemicolon.Tag = "";
			this.radioSemicolon.Text = "Semicolon";
			this.radioSemicolon.UseVisualStyleBackColor = true;
			// 
			// radioTab
			// 
			this.radioTab.AutoSize = true;
			this.radioTab.Location = new System.Drawing.Point(7, 20);
			this.radioTab.Name = "radioTab";
			this.radioTab.Size = new System.Drawing.Size(44, 17);
			this.radioTab.TabIndex = 0;
			this.radioTab.TabStop = true;
			this.radioTab.Tag = "";
			this.radioTab.Text = "Tab";
			this.radioTab.UseVisualStyleBackColor = true;
			// 
			// cmbLocale
			// 
			this.cmbLocale.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbLocale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLocale.DropDownWidth = 250;
			this.cmbLocale.FormattingEnabled = true;
			this.cmbLocale.Location = new System.Drawing.Point(67, 19);
			this.cmbLocale.Name = "cmbLocale";
			this.cmbLocale.Size = new System.Drawing.Size(146, 21);
			this.cmbLocale.TabIndex = 1;
			this.cmbLocale.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnLocaleListDrawItem);
			// 
			// labelQuote
			// 
			this.labelQuote.AutoSize = true;
			this.labelQuote.Location = new System.Drawing.Point(314, 69);
			this.labelQuote.Name = "labelQuote";
			this.labelQuote.Size = new System.Drawing.Size(69, 13);
			this.labelQuote.TabIndex = 5;
			this.labelQuote.Text = "Quote mark:";
			// 
			// labelLocale
			// 
			this.labelLocale.AutoSize = true;
			this.labelLocale.Location = new System.Drawing.Point(6, 22);
			this.labelLocale.Name = "labelLocale";
			this.labelLocale.Size = new System.Drawing.Size(55, 13);
			this.labelLocale.TabIndex = 0;
			this.labelLocale.Text = "Locale ID:";
			// 
			// grpPreview
			// 
			this.grpPreview.AutoSize = true;
			this.grpPreview.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.grpPreview.Controls.Add(this.worksheetView);
			this.grpPreview.Controls.Add(this.panelColumns);
			this.grpPreview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpPreview.Location = new System.Drawing.Point(10, 0);
			this.grpPreview.Name = "grpPreview";
			this.grpPreview.Padding = new System.Windows.Forms.Padding(7, 3, 7, 7);
			this.grpPreview.Size = new System.Drawing.Size(414, 278);
			this.grpPreview.TabIndex = 1;
			this.grpPreview.TabStop = false;
			this.grpPreview.Text = "Preview";
			// 
			// worksheetView
			// 
			this.worksheetView.AllowAutoFill = false;
			this.worksheetView.AllowMoveCells = false;
			this.worksheetView.AllowMoveHeaders = false;
			this.worksheetView.AutoSize = true;
			this.worksheetView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.worksheetView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.worksheetView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.worksheetView.Location = new System.Drawing.Point(7, 45);
			this.worksheetView.Name = "worksheetView";
			this.worksheetView.ShowScrollToolTips = false;
			this.worksheetView.Size = new System.Drawing.Size(400, 226);
			this.worksheetView.TabIndex = 1;
			// 
			// panelColumns
			// 
			this.panelColumns.Controls.Add(this.labelAllRows);
			this.panelColumns.Controls.Add(this.checkAllRows);
			this.panelColumns.Controls.Add(this.labelColumns);
			this.panelColumns.Controls.Add(this.cmbColumnFormat);
			this.panelColumns.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelColumns.Location = new System.Drawing.Point(7, 16);
			this.panelColumns.Name = "panelColumns";
			this.panelColumns.Size = new System.Drawing.Size(400, 29);
			this.panelColumns.TabIndex = 0;
			// 
			// labelAllRows
			// 
			this.labelAllRows.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.labelAllRows.AutoSize = true;
			this.labelAllRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelAllRows.Location = new System.Drawing.Point(254, 6);
			this.labelAllRows.Name = "labelAllRows";
			this.labelAllRows.Size = new System.Drawing.Size(143, 13);
			this.labelAllRows.TabIndex = 3;
			this.labelAllRows.Text = "(first 100 values are parsed)";
			// 
			// checkAllRows
			// 
			this.checkAllRows.AutoSize = true;
			this.checkAllRows.Checked = true;
			this.checkAllRows.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkAllRows.Location = new System.Drawing.Point(166, 5);
			this.checkAllRows.Name = "checkAllRows";
			this.checkAllRows.Size = new System.Drawing.Size(64, 17);
			this.checkAllRows.TabIndex = 2;
			this.checkAllRows.Text = "Preview";
			this.checkAllRows.UseVisualStyleBackColor = true;
			this.checkAllRows.CheckedChanged += new System.EventHandler(this.OnCheckAllRowsParsed);
			// 
			// labelColumns
			// 
			this.labelColumns.AutoSize = true;
			this.labelColumns.Location = new System.Drawing.Point(-1, 6);
			this.labelColumns.Name = "labelColumns";
			this.labelColumns.Size = new System.Drawing.Size(34, 13);
			this.labelColumns.TabIndex = 0;
			this.labelColumns.Text = "Type:";
			// 
			// cmbColumnFormat
			// 
			this.cmbColumnFormat.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbColumnFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbColumnFormat.FormattingEnabled = true;
			this.cmbColumnFormat.Items.AddRange(new object[] {
            "String",
            "Number",
            "Boolean",
            "Date",
            "Money",
            "Hidden",
            "Text"});
			this.cmbColumnFormat.Location = new System.Drawing.Point(39, 3);
			this.cmbColumnFormat.Name = "cmbColumnFormat";
			this.cmbColumnFormat.Size = new System.Drawing.Size(121, 21);
			this.cmbColumnFormat.TabIndex = 1;
			this.cmbColumnFormat.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnStringListDrawItem);
			// 
			// panelProperties
			// 
			this.panelProperties.Controls.Add(this.groupBoxOptions);
			this.panelProperties.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelProperties.Location = new System.Drawing.Point(0, 0);
			this.panelProperties.Name = "panelProperties";
			this.panelProperties.Padding = new System.Windows.Forms.Padding(10);
			this.panelProperties.Size = new System.Drawing.Size(434, 138);
			this.panelProperties.TabIndex = 0;
			// 
			// panelPreview
			// 
			this.panelPreview.Controls.Add(this.grpPreview);
			this.panelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPreview.Location = new System.Drawing.Point(0, 138);
			this.panelPreview.Name = "panelPreview";
			this.panelPreview.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
			this.panelPreview.Size = new System.Drawing.Size(434, 278);
			this.panelPreview.TabIndex = 1;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(349, 10);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(268, 10);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.buttonCancel);
			this.panel1.Controls.Add(this.buttonOK);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 416);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(434, 45);
			this.panel1.TabIndex = 2;
			// 
			// CsvImportForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(434, 461);
			this.Controls.Add(this.panelPreview);
			this.Controls.Add(this.panelProperties);
			this.Controls.Add(this.panel1);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(440, 330);
			this.Name = "CsvImportForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "CsvImportForm - csv file";
			this.groupBoxOptions.ResumeLayout(false);
			this.groupBoxOptions.PerformLayout();
			this.grpSeparator.ResumeLayout(false);
			this.grpSeparator.PerformLayout();
			this.grpPreview.ResumeLayout(false);
			this.grpPreview.PerformLayout();
			this.panelColumns.ResumeLayout(false);
			this.panelColumns.PerformLayout();
			this.panelProperties.ResumeLayout(false);
			this.panelPreview.ResumeLayout(false);
			this.panelPreview.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
		/// <summary>
		/// The file is read again on every preview rebuild and once more by Import.
		/// </summary>
		private readonly string filePath;
		private Workbook workbook;
		/// <summary>
		/// Belongs to the private workbook created in InitWorksheetForPreview. It is null until
		/// that method runs.
		/// </summary>
		private Worksheet helperSheet;
		private Dictionary<int, string> columnTitles;
		private CsvImporter importer;
		/// <summary>
		/// A positive value is the row limit for the preview; -1 means the whole file is read.
		/// </summary>
		private int numRows;

		/// <summary>
		/// Starting values only; the current choices are read back through the Quote, Separator and
		/// Encoding properties.
		/// </summary>
		private char quote;
		private char separator;
		private System.Text.Encoding encoding;

		private IContainer components;
		private GroupBox groupBoxOptions;
		private ComboBox cmbLocale;
		private Label labelLocale;
		private GroupBox grpSeparator;
		private TextBox txtOther;
		private RadioButton radioOther;
		private RadioButton radioSpace;
		private RadioButton radioComma;
		private RadioButton radioSemicolon;
		private RadioButton radioTab;
		private GroupBox grpPreview;
		private WorksheetView worksheetView;
		private ComboBox cmbColumnFormat;
		private Label labelColumns;
		private BufferedPanel panel1;
		private Button buttonCancel;
		private Button buttonOK;
		private ComboBox cmbEncoding;
		private Label labelEncoding;
		private ComboBox cmbQuote;
		private Label labelQuote;
		private Panel panelColumns;
		private Panel panelProperties;
		private Panel panelPreview;
		private CheckBox checkAllRows;
		private Label labelAllRows;
	}
}
