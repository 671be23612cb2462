using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IxvoTran.Reporting;

/// <summary>
/// A HighlightingRichTextBox adds support for highlighting text in a RichTextBox.
/// </summary>
[ToolboxItem(false)]
internal class HighlightingRichTextBox : RichTextBox, ISupportInitialize
{
	public HighlightingRichTextBox()
	{
		// The lists start null, so EndInit builds null keyword, function, data member and
		// parameter regexes and those passes are skipped. Patterns must be rebuilt with
		// BuildHighlightPatterns after the lists are assigned.
		BeginInit();

		Keywords = null;
		Functions = null;
		DataMembers = null;
		ReportParameters = null;

		// Highlighting starts on, matching the designer default.
		EnableHighlighting = true;
		HighlightKeywords = true;
		HighlightFunctions = true;
		HighlightStrings = true;
		HighlightDataMembers = true;
		HighlightReportParameters = true;
		HighlightNumbers = true;

		keywordColor = Color.Blue;
		functionColor = Color.FromArgb(43, 145, 175);
		dataMemberColor = Color.Green;
		reportParametersColor = Color.Green;
		stringColor = Color.FromArgb(96, 96, 96);
		numberColor = Color.Maroon;

		windowsFormsEventsSuppressed = false;
		updatingInternally = false;

		this.AcceptsTab = true;
		this.Font = new Font(System.Drawing.FontFamily.GenericMonospace, 8);
		this.EnableAutoDragDrop = true;

		this.SelectionHangingIndent = 10;		
		this.DetectUrls = false;		
		this.AutoWordSelection = true;

		EndInit();
	}

	#region Overridden Methods
	/// <summary>
	/// Part of ISupportInitialize; does nothing.
	/// </summary>
	public void BeginInit()
	{
		// Empty.
	}

	/// <summary>
	/// Rebuilds the highlighting patterns.
	/// </summary>
	public void EndInit()
	{
		BuildHighlightPatterns();
	}

	/// <summary>
	/// Raises the KeyUp event.
	/// </summary>
	/// <param name="e"></param>
	protected override void OnKeyUp(KeyEventArgs e)
	{
		base.OnKeyUp (e);
	}

	/// <summary>
	/// Suppresses painting while the text is being highlighted.
	/// </summary>
	/// <param name="m"></param>
	protected override void WndProc(ref Message m)
	{
		const int WM_PAINT = 0x0F;

		// While highlighting, WM_PAINT is swallowed so the many selection changes are not drawn
		// one by one, which would cause flicker.
		if(m.Msg == WM_PAINT)
		{
			if(windowsFormsEventsSuppressed)
				m.Result = (System.IntPtr)0;
			else
				base.WndProc (ref m);
		}
		else
			base.WndProc (ref m);
	}

	/// <summary>
	/// Handles the TextChanged event of the control. In it the current line is
	/// re-highlighted.
	/// </summary>
	/// <param name="e"></param>
	protected override void OnTextChanged(EventArgs e)
	{				
		base.OnTextChanged (e);

		// Colouring changes the selection but not the text. This guard stops a full re-highlight,
		// which sets updatingInternally, from also triggering a per-line pass.
		if(updatingInternally || !EnableHighlighting)
			return;

		// Only the caret's line is re-coloured on each change, so a multi-line paste colours just
		// the line where the caret ends up.
		windowsFormsEventsSuppressed = true;

		string currentLine = GetCurrentLine();
		int caretIndex = this.SelectionStart;
		int currentLineOffset = caretIndex > 0 ? this.Text.LastIndexOf('\n', caretIndex - 1) + 1 : 0;
		HighlightText(currentLine, currentLineOffset);

		windowsFormsEventsSuppressed = false;
	}
	#endregion

	#region Methods

	/// <summary>
	/// Replaces the word at the caret with the specified text.
	/// </summary>
	/// <param name="insertingText"></param>
	public void ReplaceCurrentWord(string insertingText)
	{
		// The word, which is becoming replaced.
		string overwrittenWord = GetCurrentWord();

		// Selects the last word in the text and deletes it.
		if(!string.IsNullOrEmpty(overwrittenWord))
		{
			// The caret sits at the end of the word returned by GetCurrentWord, so stepping back
			// by its length selects exactly that word. Only the last dotted segment is replaced,
			// so "VAR.Person.Fi" becomes "VAR.Person." followed by the inserted text.
			int start = this.SelectionStart;
			this.SelectionStart = start - overwrittenWord.Length;
			this.SelectionLength = overwrittenWord.Length;
			this.CutPreservingClipboard();
		}

		// Inserts the new text.
		this.PasteText(insertingText);		
	}

	/// <summary>
	/// Cuts the selection and restores the previous clipboard contents afterwards.
	/// </summary>
	public void CutPreservingClipboard()
	{
		// Cut goes through the clipboard, so the prior contents are saved and put back afterwards.
		// If the clipboard cannot be read, the cut text stays on it.
		IDataObject existing = CopyClipboard();
		base.Cut();
		if(existing != null)
			Clipboard.SetDataObject(existing);
	}

	/// <summary>
	/// Inserts at the current position a specified text.
	/// </summary>
	/// <param name="insertingText">The text, which will be inserted.</param>
	public void PasteText(string insertingText)
	{
		// The text is inserted by pasting, which keeps the edit in the control's undo history. The
		// clipboard is set only for the duration of the paste and then restored.
		IDataObject existing = CopyClipboard();
		Clipboard.SetText(insertingText);
		
		base.Paste();

		if(existing != null)
			Clipboard.SetDataObject(existing);
	}

	/// <summary>
	/// Copies the current clipboard contents into a separate data object.
	/// </summary>
	private static IDataObject CopyClipboard()
	{
		IDataObject source = Clipboard.GetDataObject();
		if(source == null)
			return null;

		DataObject copy = new DataObject();
		foreach(string format in source.GetFormats(false))
		{
			object data = source.GetData(format, false);
			if(data != null)
				copy.SetData(format, false, data);
		}
		return copy;
	}

	/// <summary>
	/// Returns the word, above which the mouse is.
	/// </summary>
	/// <returns></returns>
	private string GetMouseWord()
	{			
		// Gets the character index nearest to the position of the mouse.
		int index = this.GetCharIndexFromPosition(this.PointToClient(Cursor.Position));
		// GetCharIndexFromPosition returns the nearest character, so a mouse past the end of a
		// line still yields a word.
		if(index == -1)
			return "";

		// Gets the word under the mouse.
		return GetWord(index);			
	}

	/// <summary>
	/// Returns the word at the current position.
	/// </summary>
	/// <returns></returns>
	public string GetCurrentWord()
	{
		return GetLastSegment(GetWordAtCaret());			
	}

	/// <summary>
	/// Returns the data member from a given qualified name.
	/// e.g. if given VAR.Person.FirstName this method would return FirstName.
	/// </summary>
	/// <param name="qualifiedName"></param>
	/// <returns></returns>
	public string GetLastSegment(string qualifiedName)
	{
		int index = qualifiedName.LastIndexOf('.');
		if(index != -1)
		{
			// A name with a single dot that starts with "VAR" or "#" is returned whole, so
			// "VAR.Person" stays intact while "VAR.Person.FirstName" gives "FirstName". A name
			// with no dot is returned unchanged.
			if(qualifiedName.IndexOf('.') != index || 
			  (!qualifiedName.StartsWith("VAR") && !qualifiedName.StartsWith("#")))
				return qualifiedName.Substring(index+1);
		}

		return qualifiedName;
	}

	/// <summary>
	/// Returns the text typed by the user at the current position.
	/// </summary>
	/// <returns></returns>
	public string GetWordAtCaret()
	{
		return GetWord(this.SelectionStart);
	}

	private string GetWord(int position)
	{
		// Walks left from position while the preceding character is a letter, digit, '_' or '.',
		// so dotted names come back whole. With text "x = VAR.Name" and position 12 it returns
		// "VAR.Name". Position 0 returns "".
		for(int i = position; i > 0; --i)
		{			
			string character = this.Text.Substring(i-1,1);

			if(char.IsLetterOrDigit(character,0) || 
			   character[0] == '_' || 
			   character[0] == '.')
			   continue;
			else
				return this.Text.Substring(i,position-i);
		}

		return this.Text.Substring(0,position);
	}

	/// <summary>
	/// Returns the text of the current line.
	/// </summary>
	/// <returns></returns>
	public string GetCaretLineText()
	{
		if(this.Lines.Length == 0)
			return "";

		int start = this.SelectionStart;
		int number = this.Text.Substring(0, start).Split('\n').Length - 1;
		string line;

		// Unlike GetCurrentLine, this falls back to the last line when the caret is past the end
		// of Lines.
		if(this.Lines.Length <= number)
			line = this.Lines[this.Lines.Length - 1];
		else				
			line = this.Lines[number];

		return line;
	}

	private string GetCurrentLine()
	{
		if(this.Lines.Length == 0)
			return "";

		int start = this.SelectionStart;
		int number = this.Text.Substring(0, start).Split('\n').Length - 1;
		
		// After a trailing newline the caret can sit on a line that Lines does not contain. In
		// that case an empty string is returned, so nothing is coloured.
		if(number < this.Lines.Length)
			return this.Lines[number];

		return string.Empty;
	}

	/// <summary>
	/// Returns the name of the call whose parentheses enclose the caret.
	/// </summary>
	/// <returns></returns>
	public string GetEnclosingCallName()
	{
		int index = this.SelectionStart;
		int parantheses = 0;

		// Scans left from the caret and counts each ')' so that '(' pairs belonging to closed
		// inner calls are skipped. It stops at the first unmatched '('. For "Max(Len(a), b|" it
		// stops at the '(' after "Max" and returns "Max". If none is found, index reaches 0 and
		// the result is "".
		while(index > 0)			
		{				
			--index;

			if(Text[index] == ')')
			{
				++parantheses;
				continue;
			}
			
			if(Text[index] == '(')
			{
				if(parantheses == 0)
					break;
				else
					--parantheses;
			}
		}			

		return GetWord(index);
	}

	/// <summary>
	/// Sets the colors of the specifed regex if the regex is not empty.
	/// </summary>
	/// <param name="text"></param>
	/// <param name="offset"></param>
	/// <param name="regex"></param>
	/// <param name="color"></param>
	private void SetRegexColor(string text,int offset, Regex regex, Color color)
	{			
		if(regex == null)
			return;

		for(Match match = regex.Match(text); match.Success; match = match.NextMatch())
		{
			int start = offset + match.Index;
			int length = match.Length;

			this.SelectionStart = start;
			this.SelectionLength = length;
			this.SelectionColor = color;
		}
	}

	/// <summary>
	/// Reinitializes the regexps used for highlighting.
	/// </summary>
	public void BuildHighlightPatterns()
	{
		// No error checking just need to be sure the regex are right
		// so no try-catch fo catching runtime exceptions.

		StringBuilder keywordPatterns = new StringBuilder();

		if(Keywords != null)
		{
			for(int i = 0; i < Keywords.Count; ++i)
			{
				string keyword = Keywords[i];
				// Each keyword is inserted into the pattern unescaped and wrapped in \b word
				// boundaries, so regex metacharacters in a keyword change the pattern.
				// Alternatives are joined with "|".
				keywordPatterns.Append(@"\b");
				keywordPatterns.Append(keyword);
				keywordPatterns.Append(@"\b");

				if(i != Keywords.Count - 1)
					keywordPatterns.Append("|");
			}

			// A non-null but empty list gives an empty pattern, which matches at every position
			// with length zero. Each such match only selects zero characters.
			keywordRegex = new Regex(keywordPatterns.ToString(),RegexOptions.Multiline | RegexOptions.Compiled);
		}
		else
		{
			keywordRegex = null;
		}

		string functionPattern = string.Empty;

		if(Functions != null)
		{
			for(int i = 0; i < Functions.Count; ++i)
			{
				functionPattern += @"\b" + Functions[i].Name + @"\b";

				if(i != Functions.Count - 1)
					functionPattern += "|";
			}
			functionRegex = new Regex(functionPattern,RegexOptions.Multiline | RegexOptions.Compiled);
		}
		else
		{
			functionRegex = null;
		}

		if(DataMembers != null)
		{
			string dataMemberPatterns = string.Empty;
			for(int i = 0; i < DataMembers.Count; ++i)
			{
				dataMemberPatterns += @"\b" + Regex.Escape(DataMembers[i].Name) + @"\b";

				if(i != DataMembers.Count - 1)
					dataMemberPatterns += "|";
			}
			dataMemberRegex = new Regex(dataMemberPatterns,RegexOptions.Multiline | RegexOptions.Compiled);
		}
		else
		{
			dataMemberRegex = null;
		}

		if(ReportParameters != null)
		{
			string reportParameterPatterns = string.Empty;
			for(int i = 0; i < ReportParameters.Count; ++i)
			{
				reportParameterPatterns += @"\b" + ReportParameters[i].Name + @"\b";

				if(i != ReportParameters.Count - 1)
					reportParameterPatterns += "|";
			}
			reportParametersRegex = new Regex(reportParameterPatterns,RegexOptions.Multiline | RegexOptions.Compiled);
		}
		else
		{
			reportParametersRegex = null;
		}			

		// This pattern matches whole quoted runs, so the quote marks and the text between them
		// are coloured.
		stringRegex = new Regex(@"""[^""]*""",RegexOptions.Multiline | RegexOptions.Compiled);
		// Matches integers and decimals such as "12" or "3.5". The \b boundaries keep digits
		// inside identifiers like "a1" from matching.
		numberRegex = new Regex(@"\b([0-9]*\.)?[0-9]+\b",RegexOptions.Multiline | RegexOptions.Compiled);
	}

	/// <summary>
	/// Highlights the specified text starting at the specifed location.
	/// </summary>
	/// <param name="text"></param>
	/// <param name="offset"></param>
	private void HighlightText(string text,int offset)
	{
		// Colouring works by moving the selection, so the caret is saved here and restored at the
		// end.
		int originalStart = this.SelectionStart;

		// Reset.
		this.SelectionStart = offset;
		this.SelectionLength = text.Length;
		// Everything is reset to black first, so text that no longer matches loses its old colour.
		this.SelectionColor = Color.Black;

		// The passes run in a fixed order and later ones overwrite earlier colours. A match in
		// more than one list takes the colour of the last pass that hits it; for example, a number
		// inside quotes ends up coloured as a string.
		if(HighlightKeywords)
			SetRegexColor(text, offset, keywordRegex, keywordColor);

		if(HighlightFunctions)
			SetRegexColor(text, offset, functionRegex, functionColor);

		if(HighlightDataMembers)
			SetRegexColor(text, offset, dataMemberRegex, dataMemberColor);

		if(HighlightReportParameters)
			SetRegexColor(text, offset, reportParametersRegex, reportParametersColor);

		if(HighlightNumbers)
			SetRegexColor(text, offset, numberRegex, numberColor);

		if(HighlightStrings)
			SetRegexColor(text, offset, stringRegex, stringColor);

		this.SelectionStart = originalStart;
		this.SelectionLength = 0;
		this.SelectionColor = Color.Black;
	}

	/// <summary>
	/// Re-highlights all the text in the RichTextBox.
	/// </summary>
	private void HighlightText()
	{
		// Suppress WndProc of the control in order to avoid painting.
		windowsFormsEventsSuppressed = true;
		// Setting this flag makes the Text setter and OnTextChanged skip their own highlighting
		// while this full pass runs.
		updatingInternally = true;

		int originalStart = this.SelectionStart;

		// Reset.
		this.SelectionStart = 0;
		this.SelectionLength = this.Text.Length;
		this.SelectionColor = Color.Black;

		if(HighlightKeywords)
			SetRegexColor(this.Text, 0, keywordRegex, keywordColor);

		if(HighlightFunctions)
			SetRegexColor(this.Text, 0, functionRegex, functionColor);

		if(HighlightDataMembers)
			SetRegexColor(this.Text, 0, dataMemberRegex, dataMemberColor);
		
		if(HighlightReportParameters)
			SetRegexColor(this.Text, 0, reportParametersRegex, reportParametersColor);

		if(HighlightNumbers)
			SetRegexColor(this.Text, 0, numberRegex, numberColor);

		if(HighlightStrings)
			SetRegexColor(this.Text, 0, stringRegex, stringColor);

		this.SelectionStart = originalStart;
		this.SelectionLength = 0;
		this.SelectionColor = Color.Black;

		updatingInternally = false;
		windowsFormsEventsSuppressed = false;
	}

	/// <summary>
	/// Builds a function signature from its parameters' types and names.
	/// </summary>
	/// <param name="function"></param>
	/// <returns></returns>
	public static string GetFunctionSignature(MethodInfo function)
	{
		StringBuilder signature = new StringBuilder();

		// The opening, separator and closing strings come from resources. Each parameter is
		// rendered as its type name, a separator, then its name, with a delimiter between
		// parameters but not after the last one.
		signature.Append(ResourceStrings.ahd(16308));
		ParameterInfo[] parameters = function.GetParameters();
		for(int index = 0; index < parameters.Length; ++index)
		{
			signature.Append(parameters[index].ParameterType.Name + 
				ResourceStrings.ahd(16258) + parameters[index].Name);
			
			if(index < parameters.Length - 1) signature.Append(ResourceStrings.ahd(16265));
		}
		signature.Append(ResourceStrings.ahd(16268));

		return signature.ToString();
	}

	#endregion

	#region Properties
	[
	Browsable(false),
	DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	public List<string> Keywords { get; set; }

	/// <summary>
	/// The custom functions for which autocompletion would work.
	/// </summary>
	[
	Browsable(false),
	DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	public List<MethodInfo> Functions { get; set; }

	/// <summary>
	/// The nested data member for which autocompletion would work.
	/// </summary>
	[
	Browsable(false),
	DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	public PropertyDescriptorCollection DataMembers { get; set; }		

	/// <summary>
	/// List of the available to the report parameters.
	/// </summary>
	[
	Browsable(false),
	DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	public List<ReportParameter> ReportParameters { get; set; }

	[
	Category("Appearance"), 
	Description("The color of keywords."),
	DefaultValue(typeof(Color), "Blue")
	]
	public Color KeywordColor
	{
		set { keywordColor = value; }
		get { return keywordColor; }
	}

	[
	Category("Appearance"), 
	Description("The color of functions."),
	DefaultValue(typeof(Color), "43, 145, 175")
	]
	public Color FunctionColor
	{
		set { functionColor = value; }
		get { return functionColor; }
	}

	[
	Category("Appearance"), 
	Description("The color of data members."), 
	DefaultValue(typeof(Color), "Green")]
	public Color DataMemberColor
	{
		set { dataMemberColor = value; }
		get { return dataMemberColor; }
	}

	[
	Category("Appearance"), 
	Description("The color of report parameters."), 
	DefaultValue(typeof(Color), "Green")]
	public Color ReportParametersColor
	{
		set { reportParametersColor = value; }
		get { return reportParametersColor; }
	}

	[
	Category("Appearance"), 
	Description("The color of strings."),
	DefaultValue(typeof(Color), "96, 96, 96")
	]
	public Color StringColor
	{
		set { stringColor = value; }
		get { return stringColor; }
	}

	[
	Category("Appearance"), 
	Description("The color of numbers."),
	DefaultValue(typeof(Color), "Maroon")]
	public Color NumberColor
	{		
		set { numberColor = value; }
		get { return numberColor; }
	}

	/// <summary>
	/// Gets or sets the text; setting it re-highlights the whole text.
	/// </summary>
	public override string Text
	{			
		get { return base.Text; }
		set
		{
			// Assigning Text re-colours everything when highlighting is enabled, so a program-loaded
			// script is coloured without any typing.
			base.Text = value;
			if (!updatingInternally && EnableHighlighting)
			{
				HighlightText();
			}
		}
	}
	
	[
	Category("Appearance"),
	Description("Specifies whether highlighting is enabled."),
	DefaultValue(true)
	]
	public bool EnableHighlighting
	{
		set { enableHighlighting = value; }
		get { return enableHighlighting; }
	}

	[
	Category("Appearance"),
	Description("Specifies whether to highlight keywords."),
	DefaultValue(true)
	]
	public bool HighlightKeywords
	{
		set { highlightKeywords = value; }
		get { return highlightKeywords; }
	}

	[
	Category("Appearance"),
	Description("Specifies whether to highlight functions."),
	DefaultValue(true)
	]
	public bool HighlightFunctions
	{
		set { highlightFunctions = value; }
		get { return highlightFunctions; }
	}

	[
	Category("Appearance"),
	Description("Specifies whether to highlight data members."),
	DefaultValue(true)
	]
	public bool HighlightDataMembers
	{
		set { highlightDataMembers = value; }
		get { return highlightDataMembers; }
	}

	[
	Category("Appearance"),
	Description("Specifies whether to highlight report parameters."),
	DefaultValue(true)
	]
	public bool HighlightReportParameters
	{
		set { highlightReportParameters = value; }
		get { return highlightReportParameters; }
	}		

	[
	Category("Appearance"),
	Description("Specifies whether to highlight strings."),
	DefaultValue(true)
	]
	public bool HighlightStrings
	{
		set { highlightStrings = value; }
		get { return highlightStrings; }
	}

	[
	Category("Appearance"),
	Description("Specifies whether to highlight numbers."),
	DefaultValue(true)
	]
	public bool HighlightNumbers
	{
		set { highlightNumbers = value; }
		get { return highlightNumbers; }
	}

	#endregion

	#region Variables

	// Regular expression and colors for highlighting text in the control.
	Regex keywordRegex;
	Regex functionRegex;
	Regex dataMemberRegex;
	Regex reportParametersRegex;
	Regex stringRegex;
	Regex numberRegex;

	Color keywordColor;
	Color functionColor;
	Color dataMemberColor;
	Color reportParametersColor;
	Color stringColor;
	Color numberColor;

	bool enableHighlighting;

	// Highlighting control variables.
	bool highlightKeywords;
	bool highlightFunctions;
	bool highlightDataMembers;
	bool highlightReportParameters;		
	bool highlightStrings;
	bool highlightNumbers;		

	// Wndproc suppression to avoid unnecessary flickering while coloring the text.
	bool windowsFormsEventsSuppressed;

	// Highlighting update control variables.
	bool updatingInternally;
	#endregion
}
