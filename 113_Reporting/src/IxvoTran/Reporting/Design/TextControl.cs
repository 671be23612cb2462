/*
 * Script editor built on a RichTextBox that colours keywords, functions, data members, report
 * parameters, numbers and string literals by selecting each regex match and setting
 * SelectionColor. CompileRegex turns the four name lists into alternation patterns and always
 * builds the string and number patterns; the list setters do not rebuild them, so CompileRegex
 * must run after the lists change. Typing recolours only the caret's line, while assigning Text
 * recolours everything; both clear paintControl so WndProc drops WM_PAINT during the selection
 * juggling. Helpers read the word, member or enclosing function before the caret and edit through
 * the clipboard, restoring its earlier contents.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;


namespace IxvoTran.Reporting.Design
{
	/// <summary>
	/// Represents a text window to input scripts.
	/// </summary>
	[ToolboxItem(false)]
	internal class TextControl : RichTextBox, ISupportInitialize
	{
		// Constructor
		public TextControl()
		{
			// Set default control properties.
            this.BeginInit();
            {
                // With null lists EndInit leaves the four name regexes null, so until lists are
                // assigned and CompileRegex runs again only strings and numbers are coloured.
                this.keywords = null;
                this.functions = null;
                this.dataMembers = null;
                this.reportParameters = null;
                // EnableHighlighting starts as true, matching its DefaultValue attribute.
                this.enableHighlighting = true;
                this.highlightKeywords = true;
                this.highlightFunctions = true;
                this.highlightStrings = true;
                this.highlightNumbers = true;
                this.highlightDataMembers = true;
                this.highlightReportParameters = true;
                this.keywordColor = Color.Blue;
                this.functionColor = Color.FromArgb(43, 145, 175);
                this.dataMemberColor = Color.Green;
                this.reportParametersColor = Color.Green;
                this.stringColor = Color.FromArgb(96, 96, 96);
                this.numberColor = Color.Maroon;
                this.paintControl = true;
                this.suppressHightlighting = false;
                this.AcceptsTab = true;
                this.Font = new Font( FontFamily.GenericMonospace, 8 );
                this.EnableAutoDragDrop = true;
                this.SelectionHangingIndent = 10;
                this.DetectUrls = false;
                this.AutoWordSelection = true;
            }
            // BeginInit is empty, so this pair amounts to one CompileRegex call after all defaults
            // are set.
            this.EndInit();
		}


        public void BeginInit()
        {
        }


        public void EndInit()
        {
            CompileRegex();
        }


		// Key event
		protected override void OnKeyUp (KeyEventArgs e)
		{
			base.OnKeyUp (e);
		}


		// Paint
		protected override void WndProc (ref Message m)
		{
			const int WM_PAINT = 0xF;

			// While paintControl is false the paint message gets a zero result and is not passed
			// on, so the temporary selections made while colouring are never drawn.
			if ((m.Msg == WM_PAINT) && !this.paintControl)
				m.Result = IntPtr.Zero;
			else
				base.WndProc (ref m);
		}


		// Text changed
		protected override void OnTextChanged (EventArgs e)
		{
			base.OnTextChanged (e);

			// ProcessAllLines raises suppressHightlighting, so any TextChanged fired while it
			// recolours does not start a nested line pass.
			if (this.suppressHightlighting || !this.EnableHighlighting)
				return;

			this.paintControl = false;

			string line = GetCurrentLine();
			// The line starts one past the last '\n' before the caret; for Text "ab\ncd" and caret
			// 4, LastIndexOf finds 2 and lineStart is 3. With no '\n', LastIndexOf gives -1 and
			// lineStart 0.
			int lineStart = this.SelectionStart > 0 ? this.Text.LastIndexOf('\n', this.SelectionStart - 1) + 1 : 0;
			
			ProcessLine (line, lineStart);

            this.paintControl = true;
		}


        /// <summary>
        /// Replaces current member.
        /// </summary>
        public void ReplaceCurrent(string text)
        {
            // The member is the text after the last dot of the word ending at the caret, so it is
            // removed by selecting that many characters back from the caret. For "Fields.Na" with
            // the caret after "Na", two characters are cut and the new text is pasted in their
            // place; an empty member means the text is only inserted.
            string member = this.GetLastMember();

            if (!string.IsNullOrEmpty(member))
            {
                // Remove member
                int pos = this.SelectionStart;
                this.SelectionStart = pos - member.Length;
                this.SelectionLength = member.Length;
                // Delete
                this.DeleteSelection();
            }

            // Insert text
            this.InsertAtCaret(text);
        }


        /// <summary>
        /// Deletes selected value.
        /// </summary>
        public void DeleteSelection()
        {
            // Save clipboard
            IDataObject cData = CopyClipboard();

            // Cut moves the selection onto the clipboard; the snapshot is then put back so the
            // earlier clipboard survives, but when the clipboard held nothing the cut text stays
            // on it.
            this.Cut();

            // Restore clipboard
            if (cData != null)
                Clipboard.SetDataObject(cData);
        }


        /// <summary>
        /// Inserts text at cursor position.
        /// </summary>
        /// <param name="text">Text to insert</param>
        public void InsertAtCaret(string text)
        {
            // Save clipboard
            IDataObject cData = CopyClipboard();

            // Paste
            Clipboard.SetText(text);

            // Insertion goes through the clipboard and Paste, so it replaces any current
            // selection, followed by the same restore as DeleteSelection.
            this.Paste();

            // Restore clipboard
            if (cData != null)
                Clipboard.SetDataObject(cData);
        }


		// Copies the current clipboard contents into a separate data object.
		private static IDataObject CopyClipboard()
		{
			// Each format is copied into a new DataObject so the snapshot stands apart from the
			// clipboard contents that Cut or SetText then replace. Formats whose data is null are
			// dropped, and autoConvert false lists only native formats.
			IDataObject source = Clipboard.GetDataObject();
			if (source == null)
				return null;

			DataObject copy = new DataObject();
			foreach (string format in source.GetFormats(false))
			{
				object data = source.GetData(format, false);
				if (data != null)
					copy.SetData(format, false, data);
			}
			return copy;
		}


		/// <summary>
		/// Gets the word at cursor position.
		/// </summary>
		/// <returns>The word at the cursor position.</returns>
		private string GetWordAtCursor()
		{
			// Get word at cursor position.
			int pos = this.GetCharIndexFromPosition( this.PointToClient( Cursor.Position ) );

			// The index comes from the mouse pointer, not the caret; the result is the word ending
			// at that character.
			if (pos == -1)
				return "";

			return GetLastWord (pos);
		}


        /// <summary>
        ///  Returns last member from dot-paths.
        /// </summary>
        /// <returns>Last member of path.</returns>
        public string GetLastMember()
        {
            return GetLastMember(GetLastWord());
        }


        // Returns last member
        public string GetLastMember(string word)
        {
            // "Fields.Customer.Name" gives "Name"; "Parameters.Year" has one dot after a
            // Parameters. or Report. prefix and is returned whole; "Report.Parameters.X" has two
            // dots and gives "X"; "Fields." gives an empty string; a word without a dot is
            // returned unchanged.
            int pos = word.LastIndexOf('.');

            if (pos != -1)
            {
                bool endsWithParameters = word.IndexOf('.') == pos && 
                    (word.StartsWith("Parameters.") ||
                    word.StartsWith("Report."));

                if(!endsWithParameters)
                    return word.Substring(pos + 1, word.Length - pos - 1);
            }

            return word;
        }


		/// <summary>
		///  Returns last word before current position.
		/// </summary>
		/// <returns>The word that ends before the current position in the textbox.</returns>
		public string GetLastWord()
		{
			return this.GetLastWord (this.SelectionStart);
		}


		// Returns last word before specified position
		private string GetLastWord (int p)
		{
			// Walks back while the previous character is a letter, digit, '_' or '.', so dot paths
			// count as one word. For "x = Fields.Name" and p 15 it stops at the space at index 3
			// and returns "Fields.Name"; p 0 returns an empty string.
			for (int i = p; i > 0; i--)
			{
				string c = this.Text.Substring (i-1, 1);
				if ( !Char.IsLetterOrDigit (c, 0) && c[0] != '_' && c[0] != '.')
                    return this.Text.Substring (i, p-i);
			}

			return this.Text.Substring (0, p);
		}


        /// <summary>
        ///  Returns last line of the text.
        /// </summary>
        /// <returns>Last line of the text.</returns>
        public string GetLastLine()
        {
            if (this.Lines.Length == 0)
                return "";

            int pos = this.SelectionStart;
            // The line index is the number of '\n' before the caret; for "a\nb" with the caret at
            // 3 the split gives two parts, index 1, line "b". An index past the end of Lines
            // returns the last line, whereas GetCurrentLine returns an empty string.
            int line = this.Text.Substring(0, pos).Split('\n').Length - 1;

            return this.Lines.Length > line ?
                this.Lines[line] :
                this.Lines[this.Lines.Length - 1];
        }


		// Returns current line.
		private string GetCurrentLine()
		{
			if (this.Lines.Length == 0)
				return "";

			int pos = this.SelectionStart;
			int line = this.Text.Substring(0, pos).Split('\n').Length - 1;

            return line < this.Lines.Length ?
        		this.Lines[line] : string.Empty;
 		}


		/// <summary>
		///  Gets the last function name before caret.
		/// </summary>
		/// <returns>The name of the function that ends before the caret.</returns>
		public string GetContextFunction()
		{
			// Get position of the caret
            int pos = this.SelectionStart;
            // count tracks ')' passed while walking back, so a call already closed before the
            // caret is skipped and the walk stops at the first unmatched '('. For "Round(Sum(a), "
            // with the caret at the end, the ')' at 11 and '(' at 9 cancel, the scan stops at
            // index 5 and GetLastWord returns "Round". With no open parenthesis pos reaches 0 and
            // the result is empty; parentheses inside string literals are counted too.
            int count = 0;

            while (pos > 0)
            {
                pos--;
                if ( Text[ pos ] == ')' )
                {
                    count++;
                }
                else if ( Text[ pos ] == '(' )
                {
                    if ( count == 0 )
                        break;
                    count--;
                }
            }

            return GetLastWord( pos );
		}


		// Procces regex
		private void ProcessRegex (string line, int lineStart, Regex regex, Color color)
		{
            if (regex == null)
                return;

			for (Match match = regex.Match (line); match.Success; match = match.NextMatch())
			{
				// Match positions are relative to the given text, so lineStart makes them
				// absolute; end holds the match length, which Select takes as its second argument.
				int start = lineStart + match.Index,
						end = match.Length;

				this.Select (start, end);
				this.SelectionColor = color;
			}
		}


        // Compile regexes
        public void CompileRegex()
        {
            // Keywords go in verbatim between \b anchors joined by |, so ["if","else"] yields
            // \bif\b|\belse\b and regex characters in a keyword act as regex syntax; only data
            // member names pass through Regex.Escape.
            StringBuilder pattern = new StringBuilder();
            // Keywords regular expression
            if (this.keywords != null)
            {
                for (int i = 0; i < keywords.Count; i++)
                {
                    string keyword = this.keywords[i];
                    pattern.Append("\\b");
                    pattern.Append(keyword);
                    pattern.Append("\\b");

                    if (i != this.keywords.Count - 1)
                    {
                        pattern.Append("|");
                    }
                }

                this.keywordsRegex = new Regex(pattern.ToString(),
                    RegexOptions.Multiline | RegexOptions.Compiled);
            }
            else
                this.keywordsRegex = null;

            // Functions regular expression
            string functionPattern = string.Empty;
            if (this.functions != null)
            {
                for (int i = 0; i < functions.Count; i++)
                {
                    functionPattern += "\\b" + functions[i].Name + "\\b";
                    if (i != functions.Count - 1)
                        functionPattern += "|";
                }

                this.functionsRegex = new Regex(functionPattern,
                    RegexOptions.Multiline | RegexOptions.Compiled);
            }
            else
                this.functionsRegex = null;

            // Data members regular expression
            if (this.dataMembers != null)
            {
                string dataMembersPattern = string.Empty;
                for (int i = 0; i < dataMembers.Count; i++)
                {
                    dataMembersPattern += "\\b" + Regex.Escape(dataMembers[i].Name) + "\\b";
                    if (i != dataMembers.Count - 1)
                        dataMembersPattern += "|";
                }

                this.dataMembersRegex = new Regex(dataMembersPattern,
                    RegexOptions.Multiline | RegexOptions.Compiled);
            }
            else
                this.dataMembersRegex = null;

            // Report parameters regular expression
            if (this.reportParameters != null)
            {
                string reportParametersPattern = string.Empty;
                for (int i = 0; i < reportParameters.Count; i++)
                {
                    reportParametersPattern += "\\b" + reportParameters[i].Name + "\\b";
                    if (i != reportParameters.Count - 1)
                        reportParametersPattern += "|";
                }

                this.reportParametersRegex = new Regex(reportParametersPattern,
                    RegexOptions.Multiline | RegexOptions.Compiled);
            }
            else
                this.reportParametersRegex = null;


            // String regular expression
            this.stringsRegex = new Regex("\"[^\"\\\\\\r\\n]*(?:\\\\.[^\"\\\\\\r\\n]*)*\"",
                RegexOptions.Multiline | RegexOptions.Compiled);

            // Number regular expression
            this.numbersRegex = new Regex(@"\b(?:[0-9]*\.)?[0-9]+\b",
                RegexOptions.Multiline | RegexOptions.Compiled);
        }


        // Proccess line
        private void ProcessLine (string line, int lineStart)
        {
            // Select moves the caret, so it is saved and restored. Categories are applied in a
            // fixed order and later ones overwrite earlier ones, so a keyword or number inside a
            // string literal ends up string-coloured.
            int oldPos = this.SelectionStart;
            
            this.SelectionStart = lineStart;
            this.SelectionLength = line.Length;
            // Resetting the line to black first makes a word that no longer matches, such as an
            // edited keyword, lose its old colour.
            this.SelectionColor = Color.Black;

            // Find keyword
            if (this.highlightKeywords)
                ProcessRegex(line, lineStart, keywordsRegex, keywordColor);

			// Find functions
            if (this.highlightFunctions)
                ProcessRegex(line, lineStart, functionsRegex, functionColor);

            // Find data members
            if (this.highlightDataMembers)
                ProcessRegex(line, lineStart, dataMembersRegex, dataMemberColor);

            // Find parameters data members
            if (this.highlightReportParameters)
                ProcessRegex(line, lineStart, reportParametersRegex, reportParametersColor);

            // Find numbers
            if (this.highlightNumbers)
                ProcessRegex(line, lineStart, numbersRegex, numberColor);

            // Find strings
            if (this.highlightStrings)
                ProcessRegex(line, lineStart, stringsRegex, stringColor);
 
            // Reset properties.
            this.SelectionStart = oldPos;
            this.SelectionLength = 0;
            // Leaves the insertion colour black so newly typed text does not inherit the last
            // match's colour.
            this.SelectionColor = Color.Black;
        }


        // Process all lines
        private void ProcessAllLines()
        {
            // Same colouring as ProcessLine over the whole Text at offset 0; suppressHightlighting
            // stays set until the caret is restored so OnTextChanged cannot recolour a line in
            // between.
            this.paintControl = false;
            this.suppressHightlighting = true;

            int oldPos = this.SelectionStart;
            
            this.SelectionStart = 0;
            this.SelectionLength = this.Text.Length;
            this.SelectionColor = Color.Black;

            if (this.highlightKeywords)
                ProcessRegex(this.Text, 0, keywordsRegex, keywordColor);

            if (this.highlightFunctions)
                ProcessRegex(this.Text, 0, functionsRegex, functionColor);

            if (this.highlightDataMembers)
                ProcessRegex(this.Text, 0, dataMembersRegex, dataMemberColor);
            
            if (this.highlightReportParameters)
                ProcessRegex(this.Text, 0, reportParametersRegex, reportParametersColor);

            if (this.highlightNumbers)
                ProcessRegex(this.Text, 0, numbersRegex, numberColor);

            if (this.highlightStrings)
                ProcessRegex(this.Text, 0, stringsRegex, stringColor);

            // Reset properties.
            this.SelectionStart = oldPos;
            this.SelectionLength = 0;
            this.SelectionColor = Color.Black;

            this.suppressHightlighting = false;
            this.paintControl = true;
        }


        /// <summary>
        /// Returns types and names in a method as a string.
        /// </summary>
        /// <param name="info">The MethodInfo whose parameters are processed.</param>
        /// <returns>String in the form "(type1 name1, type2 name2 ...)"</returns>
        public static string BuildParamString(MethodInfo info)
        {
            // For a method taking (double value, int digits) the result is "(Double value, Int32
            // digits)", using Type.Name without namespaces; no parameters gives "()".
            StringBuilder sb = new StringBuilder();

            sb.Append("(");
            ParameterInfo[] parameters = info.GetParameters();
            for (int i = 0; i < parameters.Length; i++)
            {
                sb.Append(parameters[i].ParameterType.Name + " " + parameters[i].Name);

                if (i < parameters.Length - 1)
                    sb.Append(", ");
            }
            sb.Append(")");

            return sb.ToString();
        }


		// Properties


		public override string Text
		{
			get
			{
				return base.Text;
			}

			set
			{
				// base.Text can raise TextChanged, so OnTextChanged may first colour the caret's
				// line; ProcessAllLines then recolours everything unless suppressHightlighting is
				// already set.
				base.Text = value;
				// The whole text is coloured when EnableHighlighting is true.
				if (!this.suppressHightlighting && this.enableHighlighting)
					ProcessAllLines();
			}
		}


        /// <summary>
        /// The list setters only store the list; call CompileRegex afterwards, then assign Text to
        /// recolour text already present.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> Keywords
        {
            get { return this.keywords; }
            set { this.keywords = value; }
        }


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<MethodInfo> Functions
        {
            get { return this.functions; }
            set { this.functions = value; }
        }


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertyDescriptorCollection DataMembers
        {
            get { return this.dataMembers; }
            set { this.dataMembers = value; }
        }


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ReportParameter> ReportParameters
        {
            get { return this.reportParameters; }
            set { this.reportParameters = value; }
        }


		/// <summary>
		/// Colour setters only store the value; existing text keeps its colours until its line is
		/// reprocessed or Text is assigned.
		/// </summary>
		[Category("Appearance")]
		[Description("The color of keywords.")]
		[DefaultValue(typeof(Color), "Blue")]
		public Color KeywordColor
		{
			get { return this.keywordColor; }
			set { this.keywordColor = value; }
		}


		[Category("Appearance")]
		[Description("The color of functions.")]
		[DefaultValue(typeof(Color), "43, 145, 175")]
		public Color FunctionColor
		{
			get { return this.functionColor; }
			set { this.functionColor = value; }
		}


		[Category("Appearance")]
		[Description("The color of data members.")]
		[DefaultValue(typeof(Color), "Green")]
		public Color DataMemberColor
		{
			get { return this.dataMemberColor; }
			set { this.dataMemberColor = value; }
		}


        [Category("Appearance")]
        [Description("The color of report parameters.")]
        [DefaultValue(typeof(Color), "Green")]
        public Color ReportParametersColor
        {
            get { return this.reportParametersColor; }
            set { this.reportParametersColor = value; }
        }


		[Category("Appearance")]
		[Description("The color of strings.")]
		[DefaultValue(typeof(Color), "96, 96, 96")]
		public Color StringColor
		{
			get { return this.stringColor; }
			set { this.stringColor = value; }
		}


		[Category("Appearance")]
		[Description("The color of numbers.")]
		[DefaultValue(typeof(Color), "Maroon")]
		public Color NumberColor
		{
			get { return this.numberColor; }
			set { this.numberColor = value; }
		}


		/// <summary>
		/// Switching off stops further colouring but leaves colours already applied; switching on
		/// recolours nothing until the next edit or Text assignment.
		/// </summary>
		[Category("Appearance")]
		[Description("Specifies whether highlighting is enabled.")]
		[DefaultValue(true)]
		public bool EnableHighlighting
        {
            get { return this.enableHighlighting; }
            set { this.enableHighlighting = value; }
        }


        [Category("Appearance")]
        [Description("Specifies whether to highlight keywords.")]
        [DefaultValue(true)]
        public bool HighlightKeywords
        {
            get { return this.highlightKeywords; }
            set { this.highlightKeywords = value; }
        }


        [Category("Appearance")]
        [Description("Specifies whether to highlight functions.")]
        [DefaultValue(true)]
        public bool HighlightFunctions
        {
            get { return this.highlightFunctions; }
            set { this.highlightFunctions = value; }
        }


        [Category("Appearance")]
        [Description("Specifies whether to highlight data members.")]
        [DefaultValue(true)]
        public bool HighlightDataMembers
        {
            get { return this.highlightDataMembers; }
            set { this.highlightDataMembers = value; }
        }


        [Category("Appearance")]
        [Description("Specifies whether to highlight report parameters.")]
        [DefaultValue(true)]
        public bool HighlightReportParameters
        {
            get { return this.highlightReportParameters; }
            set { this.highlightReportParameters = value; }
        }


        [Category("Appearance")]
        [Description("Specifies whether to highlight strings.")]
        [DefaultValue(true)]
        public bool HighlightStrings
        {
            get { return this.highlightStrings; }
            set { this.highlightStrings = value; }
        }


        [Category("Appearance")]
        [Description("Specifies whether to highlight numbers.")]
        [DefaultValue(true)]
        public bool HighlightNumbers
        {
            get { return this.highlightNumbers; }
            set { this.highlightNumbers = value; }
        }


		// Fields

        private bool paintControl,
                     suppressHightlighting;

		private List<string>						keywords;
		private List<MethodInfo>					functions;
		private PropertyDescriptorCollection		dataMembers;
        private List<ReportParameter>               reportParameters;

        /// <summary>
        /// Set only by CompileRegex; the four name regexes are null when their list is null, while
        /// strings and numbers are always built.
        /// </summary>
        private Regex keywordsRegex,
                      functionsRegex,
                      dataMembersRegex,
                      reportParametersRegex,
                      stringsRegex,
                      numbersRegex;

		private Color keywordColor,
					  functionColor,
					  dataMemberColor,
                      reportParametersColor,
					  stringColor,
					  numberColor;
        
        private bool enableHighlighting,
                     highlightKeywords,
                     highlightFunctions,
                     highlightDataMembers,
                     highlightReportParameters,
                     highlightStrings,
                     highlightNumbers;
	}
}
