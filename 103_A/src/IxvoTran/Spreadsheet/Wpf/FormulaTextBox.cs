using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Globalization;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Represents a rich-text box for editing formulas in a spreadsheet.
    /// </summary>
    public class FormulaTextBox : RichTextBox, ITextEditor
    {
        bool autoFormat;
        bool arrowNavigation;
        EventHandler changedEvt;

        static readonly Brush refBrush; // cell references
        static readonly Brush otherBrush; // named ranges

        Workbook workbook;
        Color[] colorPalette
            ;
        CultureInfo locale;

        Dictionary<CellRef, int> cellRefs;

        DispatcherTimer updateTimer;

        bool updating;

        bool updatingText;

        static FormulaTextBox()
        {
            refBrush = new SolidColorBrush(Color.FromRgb(0x00, 0x80, 0x00));
            refBrush.Freeze();
            otherBrush = new SolidColorBrush(Color.FromRgb(0x11, 0x91, 0xEE));
            otherBrush.Freeze();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaTextBox"/> class.
        /// </summary>
        /// <param name="workbook">The workbook.</param>
        /// <param name="cellRangeColors">The cell range colors.</param>
        public FormulaTextBox(Workbook workbook, Color[] cellRangeColors)
        {
            this.workbook = workbook;
            colorPalette = cellRangeColors;
            locale = workbook != null ? workbook.Locale : CultureInfo.CurrentCulture;

            // A very wide page keeps the single formula line from wrapping.
            Document.PageWidth = 10000;
            Document.PagePadding = new Thickness(0);
            // The default block is replaced by one paragraph with no margin, which the Text
            // property and the offset helpers rely on.
            Document.Blocks.Clear();

            Paragraph par = new Paragraph();
            par.Margin = new Thickness(0);
            par.Padding = new Thickness(0);
            Document.Blocks.Add(par);

            BorderThickness = new Thickness(0);
            Padding = new Thickness(0);
            AcceptsReturn = false;
            AcceptsTab = false;
            VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;

            EnableAutoFormatting = true;
            AllowArrowNavigation = true;

            updateTimer = new DispatcherTimer();
            updateTimer.Interval = TimeSpan.FromMilliseconds(100);
            updateTimer.Tick += updateTimer_Tick;
        }

        /// <summary>
        /// Releases all resources used by the component.
        /// </summary>
        public void Done()
        {
            // Stopping the timer keeps a pending tick from coloring the box after it is discarded.
            if (updateTimer != null)
                updateTimer.Stop();
        }

        /// <summary>
        /// Gets or sets the plain textual content of the control.
        /// </summary>
        public new string Text
        {
            get
            {
                var valueRange = new TextRange(Document.ContentStart, Document.ContentEnd);
                string text = valueRange.Text;
                // The document always ends in a paragraph break, which is stripped so the text
                // matches what was typed.
                if (text.EndsWith("\r\n"))
                    text = text.Substring(0, text.Length - 2);
                else if (text.EndsWith("\n"))
                    text = text.Substring(0, text.Length - 1);
                return text;
            }
            set
            {
                // Assigning text while coloring is in progress is ignored, so the document being
                // styled is not replaced under the loop.
                if (updating)
                    return;

                // This suppresses the delayed coloring pass from OnTextChanged, because an
                // immediate pass follows below.
                updatingText = true;
                try
                {
                    Paragraph par = EnsureParagraph();
                    par.Inlines.Clear();
                    if (!string.IsNullOrEmpty(value))
                        par.Inlines.Add(new System.Windows.Documents.Run(value));
                }
                finally
                {
                    updatingText = false;
                }

                // to color added single line text that does not start with an equals sign
                InvalidateColoring(true);
            }
        }

        /// <summary>
        /// Gets or sets the start character position of the selection.
        /// </summary>
        public int SelectionStart
        {
            get
            {
                return GetCharacterIndexFromPointer(Selection.Start);
            }
            set
            {
                // The current length is kept, so only the start moves. SelectionLength's setter
                // keeps the start in the same way.
                int length = SelectionLength;
                this.Select(value, length);
            }
        }

        /// <summary>
        /// Gets or sets the character length of the selection.
        /// </summary>
        public int SelectionLength
        {
            get
            {
                int startIndex = GetCharacterIndexFromPointer(Selection.Start);
                int endIndex = GetCharacterIndexFromPointer(Selection.End);
                // This is clamped so a reversed pair of pointers never gives a negative length.
                return Math.Max(0, endIndex - startIndex);
            }
            set
            {
                int start = SelectionStart;
                this.Select(start, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected text.
        /// </summary>
        /// <value>
        /// The selected text.
        /// </value>
        public string SelectedText
        {
            get
            {
                return Selection.Text;
            }
            set
            {
                Selection.Text = value ?? string.Empty;
                InvalidateColoring(true);
            }
        }

        /// <summary>
        /// Selects the text in the specified character range.
        /// </summary>
        /// <param name="start">Start character offset.</param>
        /// <param name="length">Character length of the selection.</param>
        public void Select(int start, int length)
        {
            TextPointer startPointer = GetPointerFromCharacterIndex(start);
            // Asking for a zero or negative length collapses the selection to the caret at the
            // start.
            TextPointer endPointer = length > 0 ? GetPointerFromCharacterIndex(start + length) : startPointer;

            if (startPointer != null && endPointer != null)
            {
                Selection.Select(startPointer, endPointer);
                if (length == 0)
                    CaretPosition = startPointer;
            }
        }

        /// <summary>
        /// Raises the <see cref="TextBoxBase.TextChanged"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            if (updating || updatingText)
                return;

            InvalidateColoring(false);
        }

        /// <summary>
        /// Schedules an update to the syntax coloring of the document.
        /// </summary>
        /// <param name="immediate">
        /// If set to <c>true</c> the syntax coloring is updated immediately,
        /// otherwise an update is scheduled.
        /// </param>
        public void InvalidateColoring(bool immediate)
        {
            if (!EnableAutoFormatting)
                return;

            // Each edit restarts the 100 ms delay, so fast typing causes a single coloring pass
            // after a pause.
            updateTimer.Stop();

            if (immediate)
                updateColoring();
            else
                updateTimer.Start();
        }

        /// <summary>
        /// Updates the syntax coloring.
        /// </summary>
        private void updateColoring()
        {
            if (updating)
                return;

            // This flag stops re-entry, because applying foreground colors to the document raises
            // OnTextChanged, which would otherwise schedule another pass.
            updating = true;
            try
            {
                string text = this.Text;

                // Map from referenced cell/range to its color index
                Dictionary<CellRef, int> newRefs = new Dictionary<CellRef, int>();

                // Text that is empty or not a formula is shown in the plain color, and its
                // references are cleared, which can raise Changed.
                if (string.IsNullOrEmpty(text) || !Utilities.IsFormula(text))
                {
                    applyStandardColoring();
                    updateCellRefs(newRefs);
                    return;
                }

                // Only the first 500 characters are lexed, so references past that point are
                // neither colored nor collected in CellRefs.
                Lexer lexer = new Lexer(text.Length > 500 ? text.Substring(0, 500) : text, locale);
                List<Token> tokens = null;

                try
                {
                    tokens = lexer.GetTokens().ToList();
                }
                catch
                {
                    // if the lexer throws an exception just ignore it, nothing else really matters here
                }

                // Text that fails to lex, or yields no tokens, is treated like plain text and not
                // left half colored.
                if (tokens == null || tokens.Count == 0)
                {
                    applyStandardColoring();
                    updateCellRefs(newRefs);
                    return;
                }

                List<StyledRange> list = new List<StyledRange>();
                for (int i = 0; i < tokens.Count; i++)
                {
                    Token token = tokens[i];

                    bool cellRange = false;
                    int consumedCount = 0;
                    switch (token.Type)
                    {
                        case TokenType.String:
                            list.Add(new StyledRange(token.Index, token.Length, refBrush));
                            break;

                        // cell range
                        case TokenType.Error:
                        case TokenType.RowIndex:
                        case TokenType.IntNumber:
                        case TokenType.FloatNumber:
                            // The lexer may produce a number, or even an error token, where a
                            // whole-row range such as 1:3 is meant. Both ends must pass the row
                            // range check before the three tokens count as one reference.
                            if (isRowIndex(token))
                            {
                                Token delimToken = i < tokens.Count - 1 ? tokens[i + 1] : null;
                                Token nextToken = i < tokens.Count - 2 ? tokens[i + 2] : null;
                                if (delimToken != null && delimToken.Type == TokenType.OpCellRange && isRowIndex(nextToken))
                                {
                                    cellRange = true;
                                    consumedCount = 3;
                                    break;
                                }
                            }
                            // A lone row token is left in the default color, while numbers and
                            // errors take the second brush.
                            if (token.Type != TokenType.RowIndex)
                                list.Add(new StyledRange(token.Index, token.Length, otherBrush));
                            break;

                        // cell range
                        case TokenType.Identifier:
                        case TokenType.ColumnIndex:
                            // An identifier such as A in A:C can stand for a column. Only three or
                            // fewer ASCII letters within the column limit qualify.
                            if (isColumnIndex(token))
                            {
                                Token delimToken = i < tokens.Count - 1 ? tokens[i + 1] : null;
                                Token nextToken = i < tokens.Count - 2 ? tokens[i + 2] : null;
                                if (delimToken != null && delimToken.Type == TokenType.OpCellRange && isColumnIndex(nextToken))
                                {
                                    cellRange = true;
                                    consumedCount = 3;
                                }
                            }
                            break;

                        case TokenType.SheetRef:
                            Token a1TokenS = i < tokens.Count - 1 ? tokens[i + 1] : null;
                            if (a1TokenS == null || a1TokenS.Type != TokenType.OpSheetRef)
                                break;

                            Token a2TokenS = i < tokens.Count - 2 ? tokens[i + 2] : null;
                            if (a2TokenS == null)
                                break;

                            // A sheet reference is followed by its operator and then either a
                            // cell, an optional cell range, or a whole-column or whole-row range.
                            if (a2TokenS.Type == TokenType.CellIndex)
                            {
                                Token a3TokenS = i < tokens.Count - 3 ? tokens[i + 3] : null;
                                Token a4TokenS = i < tokens.Count - 4 ? tokens[i + 4] : null;

                                if (a3TokenS != null && a3TokenS.Type == TokenType.OpCellRange &&
                                    a4TokenS != null && a4TokenS.Type == TokenType.CellIndex)
                                {
                                    cellRange = true;
                                    consumedCount = 5;
                                }
                                else
                                {
                                    cellRange = true;
                                    consumedCount = 3;
                                }
                            }
                            else if (isColumnIndex(a2TokenS))
                            {
                                Token a3TokenS = i < tokens.Count - 3 ? tokens[i + 3] : null;
                                Token a4TokenS = i < tokens.Count - 4 ? tokens[i + 4] : null;

                                if (a3TokenS != null && a3TokenS.Type == TokenType.OpCellRange &&
                                    isColumnIndex(a4TokenS))
                                {
                                    cellRange = true;
                                    consumedCount = 5;
                                }
                            }
                            else if (isRowIndex(a2TokenS))
                            {
                                Token a3TokenS = i < tokens.Count - 3 ? tokens[i + 3] : null;
                                Token a4TokenS = i < tokens.Count - 4 ? tokens[i + 4] : null;

                                if (a3TokenS != null && a3TokenS.Type == TokenType.OpCellRange &&
                                    isRowIndex(a4TokenS))
                                {
                                    cellRange = true;
                                    consumedCount = 5;
                                }
                            }
                            break;

                        // reference
                        case TokenType.CellIndex:
                            Token a1Token = i < tokens.Count - 1 ? tokens[i + 1] : null;
                            // A cell index without a following range operator is a single-cell
                            // reference.
                            if (a1Token == null || a1Token.Type != TokenType.OpCellRange)
                            {
                                cellRange = true;
                                consumedCount = 1;
                                break;
                            }
                            a1Token = i < tokens.Count - 2 ? tokens[i + 2] : null;
                            // A range operator not followed by a second cell index leaves this
                            // token uncolored and unrecorded.
                            if (a1Token == null || a1Token.Type != TokenType.CellIndex)
                                break;
                            cellRange = true;
                            consumedCount = 3;
                            break;
                    }

                    if (cellRange)
                    {
                        // The last consumed token ends the reference, so its end minus the first
                        // token's start gives the whole span. For example, A1:B2 at index 1 with
                        // B2 at index 4, length 2, gives a length of 5.
                        Token current = tokens[i + consumedCount - 1];
                        int refStart = token.Index;
                        int refLength = current.Index + current.Length - token.Index;

                        // Tokens come from the same text, but the bound guards Substring against a
                        // span that runs past the end.
                        if (refStart + refLength <= text.Length)
                        {
                            string rangeRef = text.Substring(refStart, refLength);

                            try
                            {
                                CellRef here = new CellRef(rangeRef);
                                // A reference that repeats keeps the color index of its first
                                // occurrence, so both copies share one brush. New references take
                                // the next index in order of appearance: 0, 1, 2 and so on.
                                if (!newRefs.TryGetValue(here, out int colorIndex)) {
                                    colorIndex = newRefs.Count;
                                    newRefs.Add(here, colorIndex);
                                }

                                Brush bl = colorPalette != null && colorPalette.Length > 0
                                    ? new SolidColorBrush(colorPalette[colorIndex % colorPalette.Length])
                                    : WorkbookView.GetCellRangeBrush(colorIndex);

                                list.Add(new StyledRange(refStart, refLength, bl));
                            }
                            catch { } // ignore invalid cell ref
                        }
                        // The loop's own increment adds the last step, so the tokens of a matched
                        // reference are never scanned again.
                        i += consumedCount - 1;
                    }
                }

                // Reapplying property values can move the caret and selection, so both are read as
                // character offsets first and restored afterwards.
                int selectionStart = SelectionStart;
                int selectionLength = SelectionLength;

                // Everything is reset to the default foreground first, so text that is no longer
                // part of a reference loses its old color.
                applyStandardColoring();

                foreach (var range in list)
                {
                    if (range.Start + range.Length <= text.Length)
                    {
                        TextPointer a = GetPointerFromCharacterIndex(range.Start);
                        TextPointer b = GetPointerFromCharacterIndex(range.Start + range.Length);
                        if (a != null && b != null)
                        {
                            TextRange styledRange = new TextRange(a, b);
                            styledRange.ApplyPropertyValue(TextElement.ForegroundProperty, range.Brush);
                        }
                    }
                }

                Select(selectionStart, selectionLength);

                updateCellRefs(newRefs);
            }
            finally
            {
                updating = false;
            }
        }

        /// <summary>
        /// Applies the standard coloring to the formula text.
        /// </summary>
        private void applyStandardColoring()
        {
            TextRange textRange = new TextRange(Document.ContentStart, Document.ContentEnd);
            // If no Foreground is set, black is used.
            textRange.ApplyPropertyValue(TextElement.ForegroundProperty, Foreground ?? Brushes.Black);
        }

        /// <summary>
        /// Updates the <see cref="CellRefs"/> property and raises <see cref="Changed"/> event if needed.
        /// </summary>
        /// <param name="newRefs">New value of the <see cref="CellRefs"/> property.</param>
        private void updateCellRefs(Dictionary<CellRef, int> newRefs)
        {
            // hasChanged returns true when the two maps hold the same keys with the same color
            // indexes, so the negation here is true only when they differ.
            bool changed = !hasChanged(cellRefs, newRefs);
            cellRefs = newRefs;

            if (changed)
                changedEvt?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Compares the previous and the new list of referenced cells.
        /// </summary>
        /// <param name="previous">Previous list of cell refs.</param>
        /// <param name="now">Current list of cell refs.</param>
        /// <returns>Boolean value indicating whether the dependencies are the same in the old and the new values.</returns>
        private static bool hasChanged(Dictionary<CellRef, int> previous, Dictionary<CellRef, int> now)
        {
            // Two null maps count as equal. A null on only one side counts as different, so the
            // first non-null result after construction always raises Changed.
            if (previous == null)
            {
                if (now == null)
                    return true;
            }

            if (previous == null || now == null)
                return false;

            if (previous.Count != now.Count)
                return false;

            foreach (KeyValuePair<CellRef, int> pair in previous)
            {
                if (!now.TryGetValue(pair.Key, out int value) || value != pair.Value)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Ensures an existing first paragraph in the document.
        /// </summary>
        /// <returns>The first paragraph in the document.</returns>
        private Paragraph EnsureParagraph()
        {
            // The first block is reused if it is a paragraph. Otherwise a zero-margin paragraph is
            // appended to hold the text.
            Paragraph par = Document.Blocks.FirstBlock as Paragraph;
            if (par == null)
            {
                par = new Paragraph();
                par.Margin = new Thickness(0);
                par.Padding = new Thickness(0);
                Document.Blocks.Add(par);
            }
            return par;
        }

        /// <summary>
        /// Obtains the character index of a text pointer in the contents.
        /// </summary>
        /// <param name="pointer">The pointer.</param>
        /// <returns>The character offset, or 0 if the pointer is null.</returns>
        private int GetCharacterIndexFromPointer(TextPointer pointer)
        {
            if (pointer == null)
                return 0;

            int index = 0;
            TextPointer pos = Document.ContentStart;

            // Only text runs add to the offset. Element boundaries are skipped, so the index
            // matches positions in Text.
            while (pos != null && pos.CompareTo(pointer) < 0)
            {
                if (pos.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    int count = pos.GetTextRunLength(LogicalDirection.Forward);
                    TextPointer next = pos.GetNextContextPosition(LogicalDirection.Forward);

                    if (next != null && next.CompareTo(pointer) >= 0)
                    {
                        index += pos.GetOffsetToPosition(pointer);
                        break;
                    }

                    index += count;
                    pos = next;
                }
                else
                {
                    pos = pos.GetNextContextPosition(LogicalDirection.Forward);
                }
            }

            return index;
        }

        /// <summary>
        /// Obtains a text pointer in the contents corresponding to a character index.
        /// </summary>
        /// <param name="charIndex">The character index.</param>
        /// <returns>The text pointer, or null if the value is not valid.</returns>
        private TextPointer GetPointerFromCharacterIndex(int charIndex)
        {
            // Negative indexes clamp to the document start, and indexes past the end return the
            // document end. The result is never null.
            if (charIndex <= 0)
                return Document.ContentStart;

            int currentIndex = 0;
            TextPointer navigator = Document.ContentStart;

            while (navigator != null)
            {
                if (navigator.GetPointerContext(LogicalDirection.Forward) ==
                    TextPointerContext.Text)
                {
                    int count = navigator.GetTextRunLength(LogicalDirection.Forward);
                    // Using >= makes an index on a run boundary resolve to the end of the earlier
                    // run.
                    if (currentIndex + count >= charIndex)
                    {
                        int offset = charIndex - currentIndex;
                        return navigator.GetPositionAtOffset(offset);
                    }

                    currentIndex += count;
                }

                navigator = navigator.GetNextContextPosition(LogicalDirection.Forward);
            }

            return Document.ContentEnd;
        }

        /// <summary>
        /// Checks whether a token can be interpreted as a column index.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>true if the token denotes a valid column; otherwise, false.</returns>
        private static bool isColumnIndex(Token token)
        {
            if (token == null)
                return false;

            if (token.Type == TokenType.ColumnIndex)
                return true;

            if (token.Type == TokenType.Identifier)
            {
                string name = token.Text;
                if (string.IsNullOrEmpty(name) || name.Length > 3)
                    return false;

                foreach (char ch in name)
                {
                    if ((ch < 'a' || ch > 'z') && (ch < 'A' || ch > 'Z'))
                        return false;
                }

                int column = CellIndex.GetColumnIndex(name);
                return column >= 0 && column < Constants.MaxColumn;
            }

            return false;
        }

        /// <summary>
        /// Checks whether a token can be interpreted as a row index.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>true if the token denotes a valid row; otherwise, false.</returns>
        private static bool isRowIndex(Token token)
        {
            if (token == null)
                return false;

            if (token.Type == TokenType.RowIndex)
                return true;

            if (token.Type == TokenType.IntNumber || token.Type == TokenType.FloatNumber)
            {
                string number = token.Text;
                if (string.IsNullOrEmpty(number))
                    return false;

                int row;
                // The number is checked against the valid row range, so larger numbers are not
                // taken as rows.
                if (!int.TryParse(number.StartsWith("<prefix>") ? number.Substring(1) : number, out row))
                    return false;

                return row >= 1 && row <= Constants.MaxRow;
            }

            return false;
        }

        /// <summary>
        /// Gets the references from the last syntax coloring update.
        /// </summary>
        public Dictionary<CellRef, int> CellRefs
        {
            get { return cellRefs; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the formula appearance should updated automatically.
        /// </summary>
        public bool EnableAutoFormatting
        {
            get
            {
                return autoFormat;
            }
            set
            {
                autoFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether arrow keys can be used to change the selected cell.
        /// </summary>
        public bool AllowArrowNavigation
        {
            get
            {
                return arrowNavigation;
            }
            set
            {
                arrowNavigation = value;
            }
        }

        /// <summary>
        /// Fires when the syntax coloring of the formula is updated, and the <see cref="P:CellRefs"/> property changes.
        /// </summary>
        public event EventHandler Changed
        {
            add { changedEvt += value; }
            remove { changedEvt -= value; }
        }

        /// <summary>
        /// Rich text range and its associated brush.
        /// </summary>
        private class StyledRange
        {
            /// <summary>
            /// Initializes a new instance of the class.
            /// </summary>
            /// <param name="start">Range start character.</param>
            /// <param name="length">Range length in characters.</param>
            /// <param name="brush">The brush.</param>
            public StyledRange(int start, int length, Brush brush)
            {
                startPos = start;
                this.length = length;
                this.brush = brush;
            }

            /// <summary>
            /// Gets the range start character.
            /// </summary>
            public int Start
            {
                get { return startPos; }
            }

            /// <summary>
            /// Gets the range length in characters.
            /// </summary>
            public int Length
            {
                get { return length; }
            }

            /// <summary>
            /// Gets the brush.
            /// </summary>
            public Brush Brush
            {
                get { return brush; }
            }

            readonly int startPos;
            readonly int length;
            readonly Brush brush;
        }

        /// <summary>
        /// Fires when the selection changes inside the control.
        /// </summary>
        event RoutedEventHandler ITextEditor.SelectionChanged
        {
            add { base.SelectionChanged += value; }
            remove { base.SelectionChanged -= value; }
        }

        /// <summary>
        /// Fires when the document contents are changed.
        /// </summary>
        event TextChangedEventHandler ITextEditor.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        /// <summary>
        /// Handles the Tick event of the updateTimer control.
        /// </summary>
        /// <remarks>
        /// This event is raised by the <see cref="DispatcherTimer"/> class instance when
        /// the formula editor needs to reformat the text from the editor using colored fonts.
        /// </remarks>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void updateTimer_Tick(object sender, EventArgs e)
        {
            // The timer is one-shot: it stops before each pass and restarts only on the next edit.
            updateTimer.Stop();
            updateColoring();
        }
    }
}
