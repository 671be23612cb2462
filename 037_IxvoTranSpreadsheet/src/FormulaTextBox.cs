/*
 * Provides a rich text box for typing spreadsheet formulas, with background coloring of the
 * formula, its own undo and redo history, and help tooltips for functions. Each edit calls
 * ResetText, which sets exitWorker; DoWork on the BackgroundWorker wakes, waits out a short delay,
 * reads Text through Invoke and lexes up to 500 characters. It turns the tokens into UpdateAction
 * color runs and applies them on the UI thread with repaint suspended and the user's selection put
 * back. It also publishes the lexer for ShowToolTip and the reference map that raises Changed.
 * WndProc turns keys and clicks into TextHistory records on undoBuffer, which Undo and Redo
 * replay, and Done stops the worker before the control is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using IxvoTran.Spreadsheet.Expressions;
using System.Drawing;
using System.Threading;
using System.Runtime.InteropServices;
using System.Text;
using System.Linq;

namespace IxvoTran.Spreadsheet
{
    internal partial class FormulaTextBox : RichTextBox
    {
        #region Private Fields

        /// <summary>
        /// Win32 message identifiers and CHARFORMAT2 mask (CFM_) and effect (CFE_) bits that the
        /// control sends to its own native rich edit window through Interop.SendMessage; a mask bit
        /// selects which field of the structure applies, and an effect bit carries that field's on
        /// or off value.
        /// </summary>
        private const int WM_SETREDRAW = 0x000B;
        private const int WM_PAINT = 0x000F;
        private const int WM_ERASEBKGND = 0x0014;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_MBUTTONDOWN = 0x0207;
        private const int EM_SETSEL = 0x00B1;
        private const int EM_LINESCROLL = 0x00B6;
        private const int EM_GETFIRSTVISIBLELINE = 0x00CE;
        private const int EM_GETCHARFORMAT = 0x043A;
        private const int EM_GETEVENTMASK = 0x043B;
        private const int EM_SETCHARFORMAT = 0x0444;
        private const int EM_SETEVENTMASK = 0x0445;
        private const int SCF_SELECTION = 1;
        private const int SCF_ALL = 4;
        private const uint CFM_BOLD = 0x00000001;
        private const uint CFM_ITALIC = 0x00000002;
        private const uint CFM_UNDERLINE = 0x00000004;
        private const uint CFM_LCID = 0x02000000;
        private const uint CFM_COLOR = 0x40000000;
        private const uint CFM_ALL2 = 0xFEFFFFFF;
        private const uint CFE_BOLD = 0x00000001;
        private const uint CFE_ITALIC = 0x00000002;
        private const uint CFE_UNDERLINE = 0x00000004;
        private const uint CFE_AUTOBACKCOLOR = 0x04000000;
        private const uint CFE_AUTOCOLOR = 0x40000000;

        /// <summary>
        /// Checked by ResetText: while false, edits no longer wake the worker, so the existing
        /// colors stay as they are. Exposed through EnableAutoFormatting.
        /// </summary>
        private bool enableFormating;

        /// <summary>
        /// When false, OnKeyDown marks the caret and paging keys handled; pressing F2 sets it back
        /// to true. Exposed through AllowArrowNavigation.
        /// </summary>
        private bool arrowNavigation;

        /// <summary>
        /// Occurs when text is formatted.
        /// </summary>
        EventHandler changed;

        /// <summary>
        /// How long to wait before formatting on text change.
        /// </summary>
        const int formattingDelay = 100;

        /// <summary>
        /// Contains the colors for cell ranges.
        /// </summary>
        Color[] uiCellRangeColors;

        /// <summary>
        /// Core/Extended information providers.
        /// </summary>
        IInformationProvider 
            localCoreInformationProvider, 
            localExtendedInformationProvider;

        /// <summary>
        /// Culture info of the workbook.
        /// </summary>
        System.Globalization.CultureInfo localeInfo;

        /// <summary>
        /// The event mask saved while the painting of the control is suspended.
        /// </summary>
        int lockWindowUpdatePrevValue = 0;

        /// <summary>
        /// Maintained while the painting of the control is suspended.
        /// </summary>
        int lockWindowUpdateCount = 0;

        /// <summary>
        /// Counter changed under lock by SuspendWork and ResumeWork in the worker loop; WndProc
        /// drops WM_PAINT and WM_ERASEBKGND while it is above zero.
        /// </summary>
        private int workLock;

        /// <summary>
        /// Raised by LockPaint for the span of a formatting pass. While it is nonzero,
        /// OnSelectionChanged ignores the selection moves that coloring runs cause, so neither the
        /// SelectionChanged event nor the tooltip reacts to them.
        /// </summary>
        private int attributeChange;

        /// <summary>
        /// Used to set caret and selection color.
        /// </summary>
        private Interop.CHARFORMAT2 charFormat;

        /// <summary>
        /// The last valid lexer instance above the UI.
        /// </summary>
        Lexer theLexer;

        /// <summary>
        /// Indicates if the last valid lexer is up to date.
        /// </summary>
        bool validLexer;
        /// <summary>
        /// Maps each reference found in the formula to its ordinal, and the ordinal picks the range
        /// color. It is published by UpdateCellRefDict and stays null until the first pass
        /// completes.
        /// </summary>
        Dictionary<CellRef, int> cellRefs;

        /// <summary>
        /// Holds the control's history. OnTextChanged empties the native rich edit undo list on
        /// every change, so this stack is the only history that survives.
        /// </summary>
        FormulaTextBoxUndoRedoStack<FormulaTextBox.TextHistory> undoBuffer;
        /// <summary>
        /// A pending Insert record for a run of typed characters. Its text is not known while the
        /// user types; AddHistory reads it from Text between OldLocation and the caret when the run
        /// ends.
        /// </summary>
        TextHistory lastChange;

        /// <summary>
        /// Exists only when the workbook enables formula evaluation; while it is null, ResetText
        /// returns at once and no coloring happens.
        /// </summary>
        BackgroundWorker theWorker;
        /// <summary>
        /// Set by ResetText to wake the worker for a new pass. As a manual-reset event it stays set
        /// until DoWork resets it, so a signal that arrives during a pass is still seen by the
        /// token loop and by the next wait.
        /// </summary>
        System.Threading.ManualResetEvent exitWorker;
        /// <summary>
        /// Set by DoWork once its loop has ended; Done waits on it before releasing the worker.
        /// </summary>
        System.Threading.ManualResetEvent workerDone;

        /// <summary>
        /// Time of the last edit. DateTime.MinValue marks a paint-only request, for which the
        /// worker skips its delay.
        /// </summary>
        DateTime textChangedAt;

        ToolTip toolTip;
        /// <summary>
        /// Text of the last tooltip shown. ShowToolTip compares against it so the same text is not
        /// shown again, and hiding the tooltip clears it.
        /// </summary>
        string oldTooltip;
        /// <summary>
        /// Stays true until Ctrl+Shift+Space or Shift+9 opens the function tooltip; Escape sets it
        /// back.
        /// </summary>
        bool hideToolTip = true;
        /// <summary>
        /// Started whenever ShowToolTip finds no function to describe; its tick hides the tooltip.
        /// </summary>
        System.Windows.Forms.Timer ttTimer;

        #endregion

        #region Construction

        /// <summary>
        /// Creates a new instance of the formula text box.
        /// </summary>
        /// <param name="workbook">The workbook that contains the text box.</param>
        /// <param name="cellRangeColors">
        /// Collection of colors to highlight referenced
        /// cell ranges in the UI.
        /// </param>
        public FormulaTextBox(Workbook workbook, Color[] cellRangeColors)
        {
            // The array must hold at least one color, because DoWork indexes it by reference
            // ordinal modulo its length.
            uiCellRangeColors = cellRangeColors;

            // Without a workbook there are no information providers, so a tooltip carries only the
            // upper-cased name with empty parentheses and "No description available."; the lexer
            // then uses the current culture.
            if (workbook != null)
            {
                localCoreInformationProvider = workbook.CoreInformationProvider;
                localExtendedInformationProvider = workbook.ExtendedInformationProvider;
                localeInfo = workbook.Locale;
            }
            else
            {
                localeInfo = System.Globalization.CultureInfo.CurrentCulture;
            }

            undoBuffer = new FormulaTextBoxUndoRedoStack<TextHistory>();

            // cbSize must equal the marshaled size of CHARFORMAT2 so the rich edit control reads
            // the structure as that version; every format call reuses this one instance.
            this.charFormat = new Interop.CHARFORMAT2();
            charFormat.cbSize = Marshal.SizeOf(
                typeof(Interop.CHARFORMAT2));

            toolTip = new ToolTip();
            hideToolTip = true;

            ttTimer = new System.Windows.Forms.Timer();
            // The timer only ever hides the tooltip; ShowToolTip stops it when a function tip is
            // shown.
            ttTimer.Interval = 500;
            ttTimer.Tick += ttTimer_Tick;

            // The background formatter runs only for workbooks with formula evaluation. It loops
            // in DoWork until Done cancels it and does nothing until ResetText first signals
            // exitWorker.
            if ( workbook != null && workbook.EnableFormulaEvaluation )
            {
                theWorker = new BackgroundWorker();
                theWorker.WorkerSupportsCancellation = true;
                theWorker.DoWork += DoWork;

                exitWorker = new ManualResetEvent(false);
                workerDone = new ManualResetEvent(false);

                theWorker.RunWorkerAsync();
            }

            EnableAutoFormatting = true;
            AllowArrowNavigation = true;
        }

        #endregion

        #region Overrides
        protected override void Dispose(bool disposing)
        {
            // Only the tooltip and its timer are released here. The worker and its events are shut
            // down by Done, which calls toolTip.Hide and so belongs before disposal.
            if ( disposing )
            {
                toolTip.Dispose();
                ttTimer.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Shuts down formula formatting.
        /// </summary>
        public void Done()
        {
            toolTip.Hide(this);

            if ( theWorker != null )
            {
                // CancelAsync sets CancellationPending, which DoWork polls every 10 ms while idle
                // and at several points during a pass.
                theWorker.CancelAsync();
               
                // Messages are pumped while waiting because DoWork calls Invoke, which blocks
                // until the UI thread runs the delegate; a plain blocking wait on workerDone could
                // leave both threads stuck.
                while ( !workerDone.WaitOne(10) )
                    Application.DoEvents();

                theWorker.Dispose();
                exitWorker.Close();
                workerDone.Close();
                // With theWorker null, later ResetText calls return at once, so nothing signals
                // the closed events.
                exitWorker = null;
                workerDone = null;
                theWorker = null;
            }
        }

        /// <summary>
        /// Suppresses painting while the text is being formatted and
        /// records undo history for the user's input.
        /// </summary>
        /// <param name="m">The current Windows message.</param>
        protected override void WndProc(ref Message m)
        {
            switch ( m.Msg )
            {
                // Suppress painting while formatting.
                case WM_PAINT:
                case WM_ERASEBKGND:
                    // Painting and background erasing are skipped while workLock is positive.
                    if ( workLock > 0 )
                        return;

                    break;

                // A selection change, whether by message or by mouse, ends a run of typing. The
                // pending Insert is flushed before the caret moves so that its text is read up to
                // the old caret position.
                case EM_SETSEL:
                case WM_LBUTTONDOWN:
                case WM_RBUTTONDOWN:
                case WM_MBUTTONDOWN:
                    AddHistory();
                    break;

                case WM_KEYDOWN:
                    // The low word of WParam holds the virtual key code.
                    Keys key = (Keys)((int)m.WParam & 0xFFFF);
                    bool shift = (ModifierKeys & Keys.Shift) == Keys.Shift;
                    bool control = (ModifierKeys & Keys.Control) == Keys.Control;

                    // Ctrl+A only flushes pending typing here; ProcessCmdKey then selects
                    // everything.
                    if ( control && key == Keys.A )
                        AddHistory();

                    else
                    switch ( key )
                    {
                    // Escape key.
                    case Keys.Escape:
                    
                    // Page up, down and cursor keys.
                    case Keys.Prior:
                    case Keys.Next:
                    case Keys.Left:
                    case Keys.Right:
                    case Keys.Up:
                    case Keys.Down:

                    // Home, End.
                    case Keys.Home:
                    case Keys.End:

                    // Function keys F1 - F12.
                    case Keys.F1:
                    case Keys.F2:
                    case Keys.F3:
                    case Keys.F4:
                    case Keys.F5:
                    case Keys.F6:
                    case Keys.F7:
                    case Keys.F8:
                    case Keys.F9:
                    case Keys.F10:
                    case Keys.F11:
                    case Keys.F12:

                    // Modifier keys.
                    case Keys.Control:
                    case Keys.Alt:

                        // Navigation, function and modifier keys end the typing run without
                        // changing any text.
                        AddHistory();
                        
                        // Escape with a tooltip showing only hides the tooltip; returning skips
                        // base.WndProc, so the control never receives that key.
                        if (key == Keys.Escape 
                            && !string.IsNullOrEmpty(toolTip.GetToolTip(this)))
                        {
                            hideToolTip = true;
                            toolTip.Hide(this);
                            oldTooltip = null;
                            return;
                        }
                        break;

                    case Keys.Enter:
                        // Enter is recorded at once as an Insert of a newline that replaces the
                        // selection, with Location left at the old start.
                        AddHistoryItem(
                            TextHistory.TextChangeType.Insert,
                            SelectionStart,
                            SelectionStart,
                            SelectionLength,
                            SelectedText,
                            Environment.NewLine);
                        break;

                    case Keys.Space:
                        // Ctrl+Shift+Space opens the function tooltip if it was hidden; the space
                        // itself is still recorded below.
                        if ( hideToolTip && control && shift )
                        {
                            hideToolTip = false;
                            ShowToolTip();
                        }
                        // Location is one past the start, where the caret lands after the single
                        // space; redo uses it to place the caret.
                        AddHistoryItem(
                            TextHistory.TextChangeType.Insert,
                            SelectionStart,
                            SelectionStart + 1,
                            SelectionLength,
                            SelectedText,
                            " ");
                        break;

                    case Keys.Back:
                        // With a selection, Backspace removes the selected text. Without one, it
                        // removes the character before the caret: at caret 5 the record holds the
                        // character at 4 with Location 4, while OldLocation 5 puts the caret back
                        // on undo. At position 0 nothing is recorded.
                        if ( SelectionLength != 0 )
                        AddHistoryItem(
                            TextHistory.TextChangeType.Delete,
                            SelectionStart,
                            SelectionStart,
                            SelectionLength,
                            SelectedText,
                            "");
                        else if ( SelectionStart > 0 )
                        AddHistoryItem(
                            TextHistory.TextChangeType.Delete,
                            SelectionStart,
                            SelectionStart - 1,
                            SelectionLength,
                            Text.Substring(SelectionStart - 1, 1),
                            "");
                        break;

                    case Keys.Delete:
                        // Delete removes the selection, or else the character at the caret; the
                        // caret does not move, so OldLocation and Location are equal. At the end
                        // of the text nothing is recorded.
                        if ( SelectionLength != 0 )
                        AddHistoryItem(
                            TextHistory.TextChangeType.Delete,
                            SelectionStart,
                            SelectionStart,
                            SelectionLength,
                            SelectedText,
                            "");
                        else if ( SelectionStart < TextLength )
                        AddHistoryItem(
                            TextHistory.TextChangeType.Delete,
                            SelectionStart,
                            SelectionStart,
                            SelectionLength,
                            Text.Substring(SelectionStart, 1),
                            "");
                        break;

                    default:
                        // Shift+9 opens the function tooltip when it was hidden.
                        if ( hideToolTip && key == Keys.D9 && shift )
                        {
                            hideToolTip = false;
                            ShowToolTip();
                        }

                        // Ctrl+X is recorded as a Delete of the selection. With nothing selected,
                        // OldText is empty and AddHistoryItem drops the record.
                        if ( control && key == Keys.X )
                            AddHistoryItem(
                                TextHistory.TextChangeType.Delete,
                                SelectionStart,
                                SelectionStart,
                                SelectionLength,
                                SelectedText,
                                "");
                        else
                        if ( SelectionLength > 0 || lastChange == null )
                            AddHistory(
                                TextHistory.TextChangeType.Insert,
                                SelectionStart,
                                SelectionStart,
                                SelectionLength,
                                SelectedText,
                                "");
                        break;
                    }

                    break;
            }

            base.WndProc(ref m);
        }

        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            // Only plain Ctrl combinations are handled here; with Shift or Alt added, the keys go
            // to the base handling.
            if ((keyData & Keys.Modifiers) == Keys.Control) 
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Z:
                    // Each shortcut here changes the text through code rather than key presses, so
                    // it signals the formatter itself.
                    Undo();
                    ProcessTextChanged();
                    return true;

                case Keys.Y:
                    Redo();
                    ProcessTextChanged();
                    return true;
                
                case Keys.V:
                    // Pasting in the "Text" format inserts plain text only, so formatting from the
                    // clipboard does not mix with the formula colors.
                    Paste(DataFormats.GetFormat("Text"));
                    ProcessTextChanged();
                    return true;

                // Pending typing is flushed before the whole text is selected, and returning true
                // keeps the base from handling the key again.
                case Keys.A:
                    AddHistory();
                    SelectAll();
                    return true;
            }
            
            return base.ProcessCmdKey(ref m, keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Delete produces no KeyPress, so OnKeyPress would not signal the formatter for it.
            if (e.KeyCode == Keys.Delete)
                ProcessTextChanged();

            // While navigation is disallowed, the caret and paging keys are marked handled; F2
            // turns navigation back on just below.
            if (!AllowArrowNavigation)
            {
                if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Up ||
                    e.KeyCode == Keys.Right || e.KeyCode == Keys.Down ||
                    e.KeyCode == Keys.Home || e.KeyCode == Keys.End ||
                    e.KeyCode == Keys.PageDown || e.KeyCode == Keys.PageUp)
                {
                    e.Handled = true;
                }
            }
            if (e.KeyCode == Keys.F2)
                AllowArrowNavigation = true;
                

            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Every typed character, Backspace included, signals the formatter with a new
            // timestamp, which restarts the formatting delay.
            base.OnKeyPress(e);
            ProcessTextChanged();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Emptying the native rich edit undo list after each change leaves undoBuffer as the
            // only history.
            ClearUndo();

            base.OnTextChanged(e);
        }

        protected override void OnSelectionChanged(EventArgs e) 
        { 
            // Selection changes made while coloring, when attributeChange is nonzero, are
            // swallowed. Moves made by the user raise the event and refresh the tooltip for the
            // new caret position.
            if ( attributeChange == 0 )
            {
                base.OnSelectionChanged(e);

                ShowToolTip();
            }
        }

        #endregion

        #region PublicUtilities

        /// <summary>
        /// Clears all formatting, setting default colors and font.
        /// </summary>
        public void ClearAllFormatting()
        {
            EnsureHandle();

            // The mask covers every field except the locale. Text and back colors are reset to
            // automatic, the face comes from the control's font and the weight is normal (400).
            // yHeight is in twips, so a 10 pt font gives 200. SCF_ALL applies the format to the
            // whole text.
            charFormat.dwMask = CFM_ALL2;
            charFormat.dwEffects = CFE_AUTOBACKCOLOR | CFE_AUTOCOLOR;
            charFormat.szFaceName = Font.FontFamily.Name;
            charFormat.yHeight = (int)(Font.SizeInPoints * 20);
            charFormat.yOffset = 0;
            charFormat.crTextColor = 0;
            charFormat.bCharSet = 1;
            charFormat.bPitchAndFamily = 0;
            charFormat.wWeight = 400;
            charFormat.sSpacing = 0;
            charFormat.crBackColor = 0;
            charFormat.dwMask &= ~CFM_LCID;
            charFormat.dwReserved = 0;
            charFormat.sStyle = 0;
            charFormat.wKerning = 0;
            charFormat.bUnderlineType = 0;
            charFormat.bAnimation = 0;
            charFormat.bRevAuthor = 0;
            charFormat.bReserved1 = 0;

            Interop.SendMessage(
                Handle, 
                EM_SETCHARFORMAT, 
                SCF_ALL, 
                ref charFormat);
        }

        /// <summary>
        /// Selects the run with EM_SETSEL, which also passes through WndProc and flushes any
        /// pending history, then changes only the text color. With just CFM_COLOR in the mask, zero
        /// effects clear automatic color so crTextColor applies. Callers save and restore the
        /// user's selection around these calls.
        /// </summary>
        private void ColorTextRun(int start, int length, Color color) 
        { 
            EnsureHandle(); 
            Interop.SendMessage(Handle, EM_SETSEL, start, start + length); 
            
            charFormat.dwMask = CFM_COLOR;
            charFormat.dwEffects = 0;
            charFormat.crTextColor = ColorTranslator.ToWin32(color);
            Interop.SendMessage(
                Handle, 
                EM_SETCHARFORMAT, 
                SCF_SELECTION, 
                ref charFormat);
        }

        /// <summary>
        /// Applies the effect bits named in attrMask, turning on those also set in attrEffects, to
        /// the selection or to all the text.
        /// </summary>
        private void
        SetAttribute(uint attrMask, uint attrEffects, bool selection)
        {
            EnsureHandle();

            charFormat.dwMask = attrMask;
            charFormat.dwEffects = attrEffects;
            Interop.SendMessage(
                Handle,
                EM_SETCHARFORMAT,
                selection ? SCF_SELECTION : SCF_ALL,
                ref charFormat);
        }

        /// <summary>
        /// Fills the shared charFormat from the control and tests one effect bit. The read
        /// overwrites the shared structure, so later senders set the fields they need before
        /// sending.
        /// </summary>
        private bool 
        GetAttribute(uint attribute, bool selection)
        {
            EnsureHandle();
            Interop.SendMessage(
                Handle, 
                EM_GETCHARFORMAT, 
                selection ? SCF_SELECTION : SCF_ALL, 
                ref charFormat);
            return (charFormat.dwEffects & attribute) != 0;
        }

        /// <summary>
        /// Pending typing is flushed first so it becomes its own undo step; then the top record is
        /// reversed and moved to the redo stack.
        /// </summary>
        public void Undo()
        {
            AddHistory();

            if ( undoBuffer.CanUndo )
            {
                TextHistory h = undoBuffer.Undo();
                ApplyOppositeHistory(h);
            }
        }

        public void Redo()
        {
            // Pending typing is flushed first. A flush pushes through AddItem, which clears the
            // redo stack, so Redo right after new typing finds nothing to redo.
            AddHistory();

            if ( undoBuffer.CanRedo )
            {
                TextHistory h = undoBuffer.Redo();
                ApplyHistory(h);
            }
        }


        /// <summary>
        /// Formatting calls send messages to Handle, so the native window is created on demand,
        /// even before the control is shown.
        /// </summary>
        private void EnsureHandle()
        {
            if ( !IsHandleCreated )
                CreateHandle();
        }

        #endregion

        #region UndoRedo

        /// <summary>
        /// Opens a pending record rather than pushing one: any earlier pending record is flushed
        /// first, and the new one waits in lastChange until the next flush fills in its text.
        /// </summary>
        void AddHistory(
            TextHistory.TextChangeType type,
            int oldLocation,
            int location,
            int length,
            string oldText,
            string text)
        {
            AddHistory();

            lastChange = new TextHistory()
            {
                Type = type,
                OldLocation = oldLocation,
                Location = location,
                Length = length,
                OldText = oldText,
                Text = text
            };
        }

        /// <summary>
        /// Records a change whose text is already known and pushes it at once, after flushing any
        /// pending run; empty records are skipped.
        /// </summary>
        void AddHistoryItem(
            TextHistory.TextChangeType type,
            int oldLocation,
            int location,
            int length,
            string oldText,
            string text)
        {
            AddHistory();

            TextHistory h = new TextHistory()
            {
                Type = type,
                OldLocation = oldLocation,
                Location = location,
                Length = length,
                OldText = oldText,
                Text = text
            };

            if ( !h.IsEmpty )
                undoBuffer.AddItem(h);
        }

        /// <summary>
        /// Finishes the pending record. For an Insert, the typed text spans from OldLocation to the
        /// caret, in whichever direction: OldLocation 5 and caret 8 give Text = Text.Substring(5,
        /// 3) and Location 8. The record is pushed unless it is empty, so a run that ends with the
        /// caret back where it began adds nothing. lastChange is cleared whenever a record was
        /// pending.
        /// </summary>
        void AddHistory()
        {
            if ( lastChange == null )
                return;

            if ( lastChange.Type == TextHistory.TextChangeType.Insert )
            {
                lastChange.Text = Text.Substring(
                    Math.Min(SelectionStart, lastChange.OldLocation),
                    Math.Abs(SelectionStart - lastChange.OldLocation));
                lastChange.Location = Math.Min(
                    SelectionStart, lastChange.OldLocation)
                    + lastChange.Text.Length;
            }

            if ( !lastChange.IsEmpty )
                undoBuffer.AddItem(lastChange);

            lastChange = null;
        }

        /// <summary>
        /// Reverses a record. For an Insert, the inserted text at OldLocation is replaced by the
        /// text it had replaced. For a Delete, Text is empty, so an empty range at Location gets
        /// OldText back. The old selection is then restored: a Backspace at caret 5 that removed
        /// "d" puts "d" back at 4 and the caret back at 5.
        /// </summary>
        void ApplyOppositeHistory(TextHistory h)
        {
            switch (h.Type)
            {
                case TextHistory.TextChangeType.Insert:
                    Select(h.OldLocation, h.Text.Length);
                    SelectedText = h.OldText;
                    break;

                case TextHistory.TextChangeType.Delete:
                    Select(h.Location, h.Text.Length);
                    SelectedText = h.OldText;
                    break;
            }

            Select(h.OldLocation, h.Length);
        }

        /// <summary>
        /// Reapplies a record. An Insert replaces OldText at OldLocation with Text, and a Delete
        /// removes OldText.Length characters at Location. The caret ends at Location, which for a
        /// Space record lies after the space.
        /// </summary>
        void ApplyHistory(TextHistory h)
        {
            switch ( h.Type )
            {
                case TextHistory.TextChangeType.Insert:
                    Select(h.OldLocation, h.OldText.Length);
                    SelectedText = h.Text;
                    break;

                case TextHistory.TextChangeType.Delete:
                    Select(h.Location, h.OldText.Length);
                    SelectedText = "";
                    break;
            }

            Select(h.Location, 0);
        }

        #endregion

        #region Worker

        /// <summary>
        /// Accepts a token as a column reference. ColumnIndex tokens always pass. Identifier tokens
        /// pass only when they are 1 to 3 ASCII letters whose column index lies in [0, MaxColumn):
        /// "AB" reaches the lookup, while "A1" and "ABCD" fail before it.
        /// </summary>
        static bool IsIdentifier(Token t)
        {
            if ( t == null )
                return false;

            if ( t.Type == TokenType.ColumnIndex )
                return true;

            if ( t.Type == TokenType.Identifier )
            {
                string s = t.Text;

                if ( string.IsNullOrEmpty(s)
                     || s.Length > 3 )
                    return false;

                for ( int i = 0; i < s.Length; i++ )
                {
                    char c = s[i];
                    if ( c < 'a' || c > 'z' )
                        if ( c < 'A' || c > 'Z' ) 
                            return false;
                }

                int id = 
                    CellIndex.GetColumnIndex(s);
                return id >= 0 && id < Constants.MaxColumn; 
            }

            return false;
        }


        /// <summary>
        /// Accepts a token as a row reference. RowIndex tokens always pass. Number tokens pass only
        /// when their text, without a leading "#", parses as an int from 1 to MaxRow: "12" and
        /// "#12" qualify, while "0" and "1.5" do not.
        /// </summary>
        static bool IsRowIdentifier(Token t)
        {
            if ( t == null )
                return false;

            if ( t.Type == TokenType.RowIndex )
                return true;

            if ( t.Type == TokenType.IntNumber
                || t.Type == TokenType.FloatNumber )
            {
                string s = t.Text;
                if ( string.IsNullOrEmpty(s) ) 
                    return false;

                int id;
                if ( !int.TryParse(
                        s.StartsWith("#") ? s.Substring(1) : s, out id) )
                    return false;

                return id >= 1 && id <= Constants.MaxRow;
            }

            return false;
        }

        /// <summary>
        /// Each pass of the loop waits for the ResetText signal or for cancellation, then formats
        /// one snapshot of Text. An exception in a pass is swallowed and the loop goes on; only
        /// cancellation leaves the loop, after which workerDone is set.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            var w = sender as BackgroundWorker;
            
            while (true)
            {
                try
                {
                    ResumeWork();

                    // Polls every 10 ms so a cancellation from Done is noticed while the worker is
                    // idle.
                    while (!exitWorker.WaitOne(10))
                    {
                        if (w.CancellationPending)
                            break;
                    }

                    if (w.CancellationPending)
                        break;

                    // The event is reset before formatting, so a ResetText during this pass leaves
                    // it set again, where the token loop and the next wait both see it.
                    exitWorker.Reset();

                    SuspendWork();

                    // For a typed change, the worker waits about 100 ms in 10 ms steps while
                    // watching for cancellation. If fewer than formattingDelay milliseconds have
                    // passed since the last edit, the pass is dropped and the loop waits for the
                    // next signal.
                    if (textChangedAt != DateTime.MinValue)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            if (w.CancellationPending)
                                break;

                            Thread.Sleep(10);
                        }

                        if (w.CancellationPending)
                        {
                            ResumeWork();
                            break;
                        }

                        if (DateTime.Now - textChangedAt < new TimeSpan(0, 0, 0, 0, formattingDelay))
                            continue;
                    }

                    // From here until UnlockPaint, OnSelectionChanged ignores selection changes;
                    // each cancellation exit below calls UnlockPaint before leaving.
                    LockPaint();
                    var items = new List<UpdateAction>();
                    var tempCellRefs = new Dictionary<CellRef, int>();

                    if (w.CancellationPending)
                    {
                        UnlockPaint();
                        ResumeWork();
                        break;
                    }

                    
                    // Text belongs to the UI thread, so the worker reads it through Invoke.
                    var text = InvokeRequired ?
                        (string)Invoke((Func<string>)(
                            () => { return Text; })) : Text;

                    var ftext = text;
                    // Only the first 500 characters are lexed; for formula text, anything beyond
                    // them gets the default color from the final run added after the token loop.
                    const int CUT_SIZE = 500;
                    if (ftext.Length > CUT_SIZE)
                        ftext = ftext.Substring(0, CUT_SIZE);

                    var lastIndex = 0;
                    var isFormula = false;
                    // theLexer is replaced only for formula text. ResetText nulls it on each
                    // change, so for other text there is usually no lexer and no tokens are
                    // processed.
                    var isFormulaMeaningful = Utilities.IsFormula(ftext);

                    if (isFormulaMeaningful)
                    {
                        isFormula = true;
                        theLexer = new Lexer(ftext, localeInfo);
                    }

                    if (theLexer != null)
                    {
                        List<Token> tokens = null;

                        try
                        {
                            // If the lexer throws, tokens stays null and the pass adds only the
                            // trailing default run.
                            tokens = theLexer.GetTokens().ToList();
                        }
                        catch { }
                        
                        if (tokens != null) 
                        {
                            for (int i = 0; i < tokens.Count; i++)
                            {
                                // Every tenth token the worker checks for a newer edit. If one has
                                // arrived, the pass is abandoned and isFormula cleared so the
                                // remaining runs are not committed. Runs already committed stay
                                // until the next pass, which starts at once because the event is
                                // still set.
                                if (i % 10 == 0)
                                {
                                    if (exitWorker.WaitOne(0, false))
                                    {
                                        isFormula = false; // discard
                                        break;
                                    }

                                    if ( w.CancellationPending )
                                        break;
                                }

                                // Runs are committed in batches of just over 20, so a long formula
                                // is colored step by step rather than all at the end.
                                if (items.Count > 20)
                                {
                                    UiCommit(items);
                                    items.Clear();
                                }

                                var tt = tokens[i];
                                var found = false;
                                var skip = 0;

                                switch (tt.Type)
                                {
                                    // For a string, the default color first fills any gap since
                                    // the last colored run, then the string gets its own fixed
                                    // color.
                                    case TokenType.String:

                                        if (lastIndex != tt.Index)
                                            items.Add(new UpdateAction(
                                                lastIndex,
                                                tt.Index - lastIndex,
                                                ForeColor));

                                        items.Add(new UpdateAction(
                                            tt.Index,
                                            tt.Length,
                                            Color.FromArgb(0, 128, 0)));

                                        lastIndex = tt.Index + tt.Length;
                                        break;

                                    case TokenType.Error:
                                    case TokenType.RowIndex:
                                    case TokenType.FloatNumber:
                                    case TokenType.IntNumber:

                                        // A number may start a row range such as 1:3 (row,
                                        // OpCellRange, row); such a range goes to the reference
                                        // coloring below as three tokens.
                                        if (IsRowIdentifier(tt))
                                        {
                                            var r1 = 
                                                i < tokens.Count - 1 ? 
                                                    tokens[i + 1] : null;

                                            var r2 = 
                                                i < tokens.Count - 2 ? 
                                                    tokens[i + 2] : null;

                                            if (r1 != null
                                                && r1.Type == TokenType.OpCellRange
                                                && IsRowIdentifier(r2))
                                            {
                                                found = true;
                                                skip = 3;
                                                break;
                                            }
                                        }

                                        // Numbers and errors that do not start a range get a fixed
                                        // color. A lone RowIndex gets no run here and is covered
                                        // by the next gap fill.
                                        if (tt.Type != TokenType.RowIndex)
                                        {
                                            if (lastIndex != tt.Index)
                                                items.Add(new UpdateAction(
                                                    lastIndex,
                                                    tt.Index - lastIndex,
                                                    ForeColor));

                                            items.Add(new UpdateAction(
                                                tt.Index,
                                                tt.Length,
                                                Color.FromArgb(17, 145, 238)));

                                            lastIndex = tt.Index + tt.Length;
                                        }
                                        
                                        break;

                                    case TokenType.Identifier:
                                    case TokenType.ColumnIndex:

                                        // A column range such as A:C (column, OpCellRange, column)
                                        // becomes a three-token reference; a lone identifier is
                                        // left to the gap fill.
                                        if (IsIdentifier(tt))
                                        {
                                            var r1 = 
                                                i < tokens.Count - 1 ? 
                                                    tokens[i + 1] : null;

                                            var r2 = 
                                                i < tokens.Count - 2 ? 
                                                    tokens[i + 2] : null;

                                            if (r1 != null
                                                && r1.Type == TokenType.OpCellRange
                                                && IsIdentifier(r2))
                                            {
                                                found = true;
                                                skip = 3;
                                            }
                                        }

                                        break;

                                    // A sheet reference needs SheetRef followed by OpSheetRef, or
                                    // the token is skipped. A CellIndex after them makes a 3-token
                                    // reference, or 5 tokens when OpCellRange and another
                                    // CellIndex follow. Column or row ranges after the sheet
                                    // prefix count only in their full 5-token form.
                                    case TokenType.SheetRef:

                                        Token sheetMinus = null;

                                        if (i < tokens.Count - 1)
                                            sheetMinus = tokens[i + 1];
                                        if (sheetMinus == null
                                            || sheetMinus.Type != TokenType.OpSheetRef)
                                            continue;

                                        Token sheetCell = null;

                                        if (i < tokens.Count - 2)
                                            sheetCell = tokens[i + 2];
                                        
                                        if ( sheetCell == null )
                                            continue;

                                        if ( sheetCell.Type == TokenType.CellIndex )
                                        {
                                            var r3 = 
                                                i < tokens.Count - 3 ?
                                                        tokens[i + 3] : null;

                                            var r4 =
                                                i < tokens.Count - 4 ? 
                                                    tokens[i + 4] : null;

                                            if (r3 != null  
                                                && r3.Type == TokenType.OpCellRange 
                                                && r4 != null
                                                && r4.Type == TokenType.CellIndex)
                                            {
                                                found = true;
                                                skip = 5;
                                            }
                                            else
                                            {
                                                found = true;
                                                skip = 3;
                                            }
                                        }
                                        else if (IsIdentifier(sheetCell))
                                        {
                                            var r3 = 
                                                i < tokens.Count - 3 ?
                                                    tokens[i + 3] : null;

                                            var r4 = 
                                                i < tokens.Count - 4 ?
                                                    tokens[i + 4] : null;

                                            if (r3 != null
                                                && r3.Type == TokenType.OpCellRange 
                                                && IsIdentifier(r4))
                                            {
                                                found = true;
                                                skip = 5;
                                            }
                                        }
                                        else if (IsRowIdentifier(sheetCell))
                                        {
                                            var r3 = 
                                                i < tokens.Count - 3 ?
                                                    tokens[i + 3] : null;

                                            var r4 = 
                                                i < tokens.Count - 4 ? 
                                                    tokens[i + 4] : null;

                                            if (r3 != null
                                                && r3.Type == TokenType.OpCellRange
                                                && IsRowIdentifier(r4))
                                            {
                                                found = true;
                                                skip = 5;
                                            }
                                        }

                                        break;

                                    // A lone CellIndex is a 1-token reference. Followed by
                                    // OpCellRange and another CellIndex it becomes a 3-token
                                    // range; if that range is cut short, the token is skipped.
                                    case TokenType.CellIndex:

                                        Token ff = null;

                                        if (i < tokens.Count - 1)
                                            ff = tokens[i + 1];
                                        if (ff == null
                                            || ff.Type != TokenType.OpCellRange)
                                        {
                                            found = true;
                                            skip = 1;
                                        }
                                        else
                                        {
                                            Token ff1 = null;

                                            if (i < tokens.Count - 2)
                                                ff1 = tokens[i + 2];

                                            if (ff1 == null
                                                || ff1.Type != TokenType.CellIndex)
                                                continue;

                                            found = true;
                                            skip = 3;
                                        }
                                        break;
                                }

                                // skip is the number of tokens in the reference, so tokens[i +
                                // skip - 1] is its last token and the colored span runs from this
                                // token's start to that token's end. A reference not yet in
                                // tempCellRefs gets the next ordinal, and its color is
                                // uiCellRangeColors[ordinal % length]: with 3 colors the fourth
                                // new reference reuses the first color, and a repeated reference
                                // keeps its color.
                                if (found)
                                {
                                    var start = tokens[i + skip - 1];

                                    if (lastIndex != tt.Index)
                                        items.Add(new UpdateAction(
                                            lastIndex,
                                            tt.Index - lastIndex,
                                            ForeColor));

                                    // The address is cut from the full text using positions from
                                    // the 500-character prefix, which are also positions in the
                                    // full text.
                                    var addr = text.Substring(
                                        tt.Index, start.Index
                                        + start.Length - tt.Index);

                                    var cref = -1;
                                    var ref1 = new CellRef(addr);
                                    if (!tempCellRefs.TryGetValue(ref1, out cref))
                                    {
                                        cref = tempCellRefs.Count;
                                        tempCellRefs.Add(ref1, cref);
                                    }

                                    items.Add(new UpdateAction(
                                        tt.Index,
                                        start.Index
                                            + start.Length - tt.Index,
                                        uiCellRangeColors[
                                            cref % uiCellRangeColors.Length]));

                                    lastIndex = start.Index + start.Length;
                                    // Advances i so the loop continues with the token after the
                                    // reference's last token.
                                    i += skip - 1;
                                }
                            }
                        }
                    }

                    // Gives the default color to text after the last run, including anything past
                    // the 500-character prefix.
                    if (isFormula && lastIndex < text.Length)
                        items.Add(new UpdateAction(
                                    lastIndex, 
                                    text.Length - lastIndex, 
                                    ForeColor));

                    if (w.CancellationPending)
                    {
                        UnlockPaint();
                        ResumeWork();
                        break;
                    }

                    // The lexer and the reference map are published on the UI thread before the
                    // final colors are committed; UpdateLexer also refreshes the tooltip, and
                    // UpdateCellRefDict may raise Changed.
                    if (InvokeRequired)
                    {
                        Invoke(
                            new Action<Lexer>(UpdateLexer),
                            theLexer);

                        Invoke(
                           new Action<Dictionary<CellRef, int>>(UpdateCellRefDict),
                            tempCellRefs);
                    }
                    else
                    {
                        UpdateLexer(theLexer);
                        UpdateCellRefDict(tempCellRefs);
                    }

                    // For a formula, the remaining runs are committed. Text that is not empty and
                    // not a formula has all its colors reset to the default, and an abandoned pass
                    // commits nothing more.
                    if (isFormula)
                        UiCommit(items);
                    else
                    if (!isFormulaMeaningful && !string.IsNullOrEmpty(text))
                        UiClearColors();

                    UnlockPaint();
                }
                catch 
                {
                    // A failed round must not leave selection handling switched off.
                    lock (this)
                        attributeChange = 0;
                }
            }

            // Signals Done that the loop has ended and no further Invoke calls will come from this
            // worker.
            this.workerDone.Set();
        }

        /// <summary>
        /// Runs itself again on the UI thread when needed. It colors each run with redraw
        /// suspended, then restores the scroll position and selection that ColorTextRun changed.
        /// </summary>
        private void UiCommit(List<UpdateAction> items)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<List<UpdateAction>>(
                    UiCommit), items);

                return;
            }

            SuspendRepaint();
            var st = BeginSelectionRestore();
            foreach (var item in items)
                ColorTextRun(item.Start, item.Length, item.ForeColor);

            EndSelectionRestore(st);
            ResumeRepaint();
        }

        /// <summary>
        /// Resets the whole text to the control's ForeColor on the UI thread, with the same repaint
        /// suspension and selection restore as UiCommit.
        /// </summary>
        private void UiClearColors()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(UiClearColors));
                return;
            }

            SuspendRepaint();
            var st = BeginSelectionRestore();
            ColorTextRun(0, Text.Length, ForeColor);
            EndSelectionRestore(st);
            ResumeRepaint();
        }

        /// <summary>
        /// Calls nest: only the outermost call saves the event mask and turns redraw off, and each
        /// call must be matched by ResumeRepaint.
        /// </summary>
        public void SuspendRepaint()
        {
            EnsureHandle();

            // If 0 -> Suspend
            if (lockWindowUpdateCount == 0)
            {
                lockWindowUpdatePrevValue =
                    Interop.SendMessage(Handle, EM_GETEVENTMASK, 0, IntPtr.Zero);

                Interop.SendMessage(Handle, WM_SETREDRAW, 0, IntPtr.Zero);
            }
            lockWindowUpdateCount++;
        }

        /// <summary>
        /// When the count returns to zero, redraw is turned back on, the saved event mask is
        /// restored and the control is invalidated so the new colors paint at once.
        /// </summary>
        public void ResumeRepaint()
        {
            EnsureHandle();

            lockWindowUpdateCount--;
            // if 0 -> Resume
            if (lockWindowUpdateCount == 0)
            {
                Interop.SendMessage(Handle, WM_SETREDRAW, 1, IntPtr.Zero);
                Interop.SendMessage(Handle, EM_SETEVENTMASK, 0, lockWindowUpdatePrevValue);
                Invalidate();
            }
        }

        /// <summary>
        /// The worker thread changes these counters and the UI thread reads them, so each change is
        /// made under lock.
        /// </summary>
        private void SuspendWork()
        {
            lock (this)
                workLock++;
        }

        private void ResumeWork()
        {
            lock (this)
                workLock--;
        }

        private void LockPaint()
        {
            lock (this)
                attributeChange++;
        }

        private void UnlockPaint()
        {
            lock (this)
                attributeChange--;
        }

        /// <summary>
        /// Saves the first visible line and the selection start and length as an int[] for
        /// EndSelectionRestore.
        /// </summary>
        object BeginSelectionRestore()
        {
            var scroll = PreservedScrollPos;
            var start = SelectionStart;
            var length = SelectionLength;
            return new int[] { scroll, start, length };
        }

        void EndSelectionRestore(object state)
        {
            var s = (int[])state;

            ScrollPosTo(s[0] - PreservedScrollPos);
            Select(s[1], s[2]);
        }

        void ScrollPosTo(int y)
        {
            EnsureHandle();
            // EM_LINESCROLL scrolls by y lines from the current position; a negative y scrolls up.
            Interop.SendMessage(Handle, EM_LINESCROLL, 0, y);
        }

        /// <summary>
        /// Shows help for the function around the caret, but only once the worker has delivered a
        /// current lexer, nothing is selected and the tooltip has been opened by Ctrl+Shift+Space
        /// or Shift+9. In every other case it starts the timer that hides the tip.
        /// </summary>
        private void ShowToolTip()
        {
            bool tipShown = false;

            if (validLexer)
            {
                if (theLexer != null && SelectionLength == 0 && !hideToolTip)
                {
                    var tokens = new List<Token>(theLexer.GetTokens());
                    Token functionToken = GetTokenByIndex(tokens, SelectionStart);

                    if (functionToken != null && functionToken.Type == TokenType.FunctionCall)
                    {
                        ttTimer.Stop();
                        // The name is upper-cased for lookup; the extended provider is asked first
                        // and the core provider serves as fallback.
                        string functionName = functionToken.Text.ToUpper();

                        FunctionInformation info = null;

                        if (localExtendedInformationProvider != null)
                            info = localExtendedInformationProvider.
                                    GetFunctionInformation(functionName) as FunctionInformation;

                        if (info == null && localCoreInformationProvider != null)
                            info = localCoreInformationProvider.
                                    GetFunctionInformation(functionName) as FunctionInformation;

                        // The title is the signature: optional parameters are in brackets, each
                        // parameter but the last is followed by a comma and a line break, and
                        // "..." is added when any parameter starts a repeating sequence.
                        // Parameters a and optional b give "F(a," and then "[b])" on the next
                        // line.
                        StringBuilder description = new StringBuilder();
                        description.Append(functionName);
                        description.Append("(");

                        if (info != null && info.Parameters.Count > 0)
                        {
                            bool hasRepeatingParameters = false;
                            for (int i = 0; i < info.Parameters.Count; i++)
                            {
                                ParameterInformation p = info.Parameters[i] as ParameterInformation;
                                if (p.IsOptional)
                                    description.Append("[");
                                description.Append(p.Name);
                                if (p.IsOptional)
                                    description.Append("]");
                                if (i != info.Parameters.Count - 1)
                                    description.AppendLine(",");

                                if (p.IsSequenceStart)
                                    hasRepeatingParameters = true;
                            }

                            if (hasRepeatingParameters)
                                description.Append("...");
                        }

                        description.Append(")");

                        StringBuilder toolTipText = new StringBuilder();
                        string summary = info != null ? info.Summary : null;
                        if (!string.IsNullOrEmpty(summary))
                        {
                            toolTipText.AppendLine(WrapWithLineBreaks(summary));
                        }

                        // The parameter section lists parameters that have a summary, plus every
                        // parameter after a sequence start. The summary of the sequence-start
                        // parameter is held back and printed once under "... Repetitive
                        // parameters"; other summaries are indented eight spaces and marked when
                        // optional.
                        if (info != null)
                        {
                            bool paramsHeaderProcessed = false;
                            bool repetitionStart = false;
                            string repetetiveSpanSummary = "";
                            foreach (ParameterInformation pi in info.Parameters)
                            {
                                if (!string.IsNullOrEmpty(pi.Summary) || repetitionStart)
                                {
                                    if (!paramsHeaderProcessed)
                                    {
                                        toolTipText.AppendLine();
                                        toolTipText.AppendLine("Parameters:");
                                        paramsHeaderProcessed = true;
                                    }

                                    toolTipText.AppendLine(pi.Name);
                                    if (pi.IsSequenceStart)
                                    {
                                        repetetiveSpanSummary = pi.Summary;
                                        repetitionStart = true;
                                    }
                                    else
                                    {
                                        string argumentSummary = pi.Summary;
                                        if (!string.IsNullOrEmpty(pi.Summary))
                                        {
                                            if(pi.IsOptional)
                                                argumentSummary = "(Optional) " + argumentSummary;

                                            toolTipText.AppendLine(WrapWithLineBreaks(argumentSummary, "        "));
                                        }
                                    }
                                }
                            }

                            if (repetitionStart && !string.IsNullOrEmpty(repetetiveSpanSummary))
                            {
                                toolTipText.AppendLine("... Repetitive parameters");
                                toolTipText.AppendLine(WrapWithLineBreaks(repetetiveSpanSummary, "        "));
                            }
                        }

                        string example = info != null ? info.Example : null;
                        if (!string.IsNullOrEmpty(example))
                        {
                            toolTipText.AppendLine();
                            toolTipText.AppendLine("Exmaple:");
                            toolTipText.AppendLine(example);
                        }

                        string description1 = toolTipText.ToString();

                        if (string.IsNullOrEmpty(description1))
                            description1 = "No description available.";

                        toolTip.ToolTipTitle = description.ToString();
                        // The tip is shown again only when its text differs or none is showing, so
                        // repeated selection changes at the same place do not redraw it. It
                        // appears just below the control, at y = Height.
                        if ( oldTooltip != description1
                            || string.IsNullOrEmpty(toolTip.GetToolTip(this)))
                        {
                            toolTip.Show(
                                description1,
                                this,
                                0,
                                Height);
                            oldTooltip = description1;
                        }

                        tipShown = true;
                    }
                }
            }

            if (!tipShown)
                ttTimer.Start();
        }

        string WrapWithLineBreaks(string s)
        {
            return WrapWithLineBreaks(s, null);
        }

        /// <summary>
        /// Breaks s into lines of about 100 characters at whitespace, each trimmed and prefixed by
        /// indent. From start it looks at position start + 100 and walks back to whitespace; a tail
        /// of at most 100 characters becomes the last fragment. If a 100-character window has no
        /// whitespace, wrapping stops and the rest goes on one line. A 250-character text with
        /// spaces gives three lines; an empty s gives just the indent.
        /// </summary>
        string WrapWithLineBreaks(string s, string indent)
        {
            StringBuilder sb = new StringBuilder();
            int start = 0;
            int end = start;
            while (start < s.Length)
            {
                end = start + 100;
                bool lastFragment = false;
                if (end < s.Length)
                {
                    while (end > start && !char.IsWhiteSpace(s[end]))
                        end--;
                }
                else
                {
                    end = s.Length - 1;
                    lastFragment = true;
                }

                if (end == start)
                    break;

                if (indent != null)
                    sb.Append(indent);

                sb.Append(s.Substring(start, end - start + 1).Trim());

                if (!lastFragment)
                    sb.AppendLine();

                start = end + 1;
            }

            if (indent != null)
                sb.Append(indent);

            sb.Append(s.Substring(start).Trim());

            return sb.ToString();
        }

        /// <summary>
        /// Finds the function call around caret position i. The scan stops at the first token
        /// containing i, the first token after it, or the last token. A FunctionCall containing i
        /// is returned directly; otherwise the scan walks back and counts parentheses to find the
        /// call whose bracket is still open.
        /// </summary>
        private Token GetTokenByIndex(List<Token> tokens, int i)
        {
            for (int index = 0; index < tokens.Count; index++)
            {
                Token token = tokens[index];
                bool isWithinToken = token.Index <= i && i < token.Index + token.Length;
                if (isWithinToken || token.Index > i || index == tokens.Count - 1)
                {
                    if (isWithinToken && token.Type == TokenType.FunctionCall)
                        return token; // Cursor is in function

                    int openBr = 0; // If a fucntion exists it will return with 1 paranthesis open
                    if (token.Type == TokenType.Ob)
                        openBr++; // Example: SUM( - SUM token type is function and "(" token type is Ob because there is no whitespace between them.

                    // When the caret lies past the last token, index is bumped so the backward
                    // walk starts at that token itself; otherwise it starts at the token before.
                    if (!(isWithinToken || token.Index > i))
                        index++;

                    // Walking back, Ob raises openBr and Cb lowers it. The first FunctionCall met
                    // while openBr is at least 1 encloses the caret. For "=SUM(A1)+" with the
                    // caret at the end, the Cb and Ob cancel out, so SUM is passed over and the
                    // result is null.
                    while (--index >= 0)
                    {
                        var tokenTmp = tokens[index];
                        if (tokenTmp.Type == TokenType.FunctionCall && openBr >= 1)
                            return tokenTmp; // Cursor is after function name and some arguments are already entered 

                        if (tokenTmp.Type == TokenType.Ob)
                            openBr++;

                        if (tokenTmp.Type == TokenType.Cb)
                            openBr--;
                    }
                    break;
                }
            }

            return null;
        }

        /// <summary>
        /// Immediately processes text/color change.
        /// </summary>
        void ProcessTextChanged()
        {
            // Requests a full pass that waits out the formatting delay.
            ResetText(false);
        }

        /// <summary>
        /// Signals the text hilighter that the text has changed.
        /// </summary>
        void ResetText(bool paintOnly)
        {
            if (!enableFormating)
                return;

            if (theWorker == null)
                return;

            // The tooltip stays off until the worker publishes a new lexer through UpdateLexer.
            validLexer = false;
            theLexer = null;

            // A paint-only request lets the worker skip its delay; a real edit stamps the time so
            // rapid typing keeps postponing the pass.
            if (paintOnly)
                textChangedAt = DateTime.MinValue;
            else
                textChangedAt = DateTime.Now;

            exitWorker.Set();
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. The lexer is null for text that is not a formula,
        /// in which case ShowToolTip finds nothing and starts its hide timer.
        /// </summary>
        private void UpdateLexer(Lexer l)
        {
            theLexer = l;
            validLexer = true;
            ShowToolTip();
        }

        /// <summary>
        /// Replaces the map and raises Changed only when the new map differs in count, keys or
        /// ordinals; retyping =A1+B2 with an extra space yields the same map and no event.
        /// </summary>
        private void UpdateCellRefDict(Dictionary<CellRef, int> dict)
        {
            if (cellRefs != null)
            {
                if (cellRefs.Count == dict.Count)
                {
                    bool keysMatch = true;
                    foreach (CellRef key in dict.Keys)
                    {
                        int val = -1;
                        if (!cellRefs.TryGetValue(key, out val))
                        {
                            keysMatch = false;
                            break;
                        }

                        if( dict[key] != val)
                        {
                            keysMatch = false;
                            break;
                        }
                    }

                    if (keysMatch)
                        return;
                }
            }

            cellRefs = dict;
            OnChanged(EventArgs.Empty);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the text in the control.
        /// </summary>
        public override string Text
        {
            get
            {
                // Every "\n" in the rich edit text is turned into Environment.NewLine, so on
                // Windows "a\nb" reads back as "a\r\nb".
                string[] strings = base.Text.Split(
                    new string[] { Environment.NewLine }, StringSplitOptions.None);

                for (int i = 0; i < strings.Length; i++)
                    strings[i] = strings[i].Replace("\n", Environment.NewLine);

                return string.Join(Environment.NewLine, strings);
            }

            set
            {
                // Pending typing is flushed before the text is replaced. Setting base.Text raises
                // OnTextChanged, which empties the native undo list, and the formatter is then
                // signaled with the usual delay.
                AddHistory();
                base.Text = value;
                ProcessTextChanged();
            }
        }

        /// <summary>
        /// Gets or sets the selected text within the control.
        /// </summary>
        public override string SelectedText
        {
            get { return base.SelectedText; }

            set
            {
                // Undo and redo change the text through this setter; it signals a paint-only pass
                // that skips the formatting delay.
                AddHistory();
                base.SelectedText = value;
                ResetText(true);
            }
        }

        /// <summary>
        /// Gets a value indicating whether there are changes to undo.
        /// </summary>
        public bool CanUndo
        {
            get { return undoBuffer.CanUndo; }
        }

        /// <summary>
        /// Gets a value indicating whether there are changes to redo.
        /// </summary>
        public bool CanRedo
        {
            get { return undoBuffer.CanRedo; }
        }

        /// <summary>
        /// The Selection* properties read or change an effect on the current selection; Bold,
        /// Italic and Underlined use SCF_ALL instead.
        /// </summary>
        public bool SelectionBold
        {
            get
            {
                EnsureHandle();
                return GetAttribute(CFM_BOLD, true);
            }
            
            set
            {
                EnsureHandle();
                SetAttribute(CFM_BOLD, (uint)(value ? CFE_BOLD : 0), true);
            }
        }

        public bool Bold
        {
            get
            {
                EnsureHandle();
                return GetAttribute(CFM_BOLD, false);
            }

            set
            {
                EnsureHandle();
                SetAttribute(CFM_BOLD, (uint)(value ? CFE_BOLD : 0), false);
            }
        }

        public bool SelectionItalic
        {
            get
            {
                EnsureHandle();
                return GetAttribute(CFM_ITALIC, true);
            }
            
            set
            {
                EnsureHandle();
                SetAttribute(CFM_ITALIC, (uint)(value ? CFE_ITALIC : 0), true);
            }
        }

        public bool Italic
        {
            get
            {
                EnsureHandle();
                return GetAttribute(CFM_ITALIC, false);
            }

            set
            {
                EnsureHandle();
                SetAttribute(CFM_ITALIC, (uint)(value ? CFE_ITALIC : 0), false);
            }
        }

        public bool SelectionUnderlined
        {
            get
            {
                EnsureHandle();
                return GetAttribute(CFM_UNDERLINE, true);
            }
            
            set
            {
                EnsureHandle();
                SetAttribute(CFM_UNDERLINE, (uint)(value ? CFE_UNDERLINE : 0), true);
            }
        }
        public bool Underlined
        {
            get
            {
                EnsureHandle();
                return GetAttribute(CFM_UNDERLINE, false);
            }

            set
            {
                EnsureHandle();
                SetAttribute(CFM_UNDERLINE, (uint)(value ? CFE_UNDERLINE : 0), false);
            }
        }

        /// <summary>
        /// Gets or sets the vertical scroll position of the control.
        /// </summary>
        int PreservedScrollPos
        {
            get
            {
                EnsureHandle();
                // Returns the index of the first visible line.
                return Interop.SendMessage(Handle, EM_GETFIRSTVISIBLELINE, 0, 0);
            }

            set
            {
                EnsureHandle();
                // Scrolls by the difference between the wanted and the current first visible line.
                int current = PreservedScrollPos;
                int diff = value - current;
                Interop.SendMessage(Handle, EM_LINESCROLL, 0, diff);
            }
        }

        /// <summary>
        /// Null until the first pass has been published. Each published pass swaps in a new
        /// dictionary rather than changing the old one.
        /// </summary>
        public Dictionary<CellRef, int> CellRefs
        {
            get
            {
                return cellRefs;
            }
        }

        public bool EnableAutoFormatting 
        {
            get { return enableFormating; }
            set { enableFormating = value; }        
        }   

        public bool AllowArrowNavigation
        {
            get { return arrowNavigation; }
            set { arrowNavigation = value; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when text is formatted.
        /// </summary>
        public event EventHandler Changed
        {
            // Changed is raised through OnChanged whenever UpdateCellRefDict publishes a different
            // reference map.
            add { changed += value; }
            remove { changed -= value; }
        }
        #endregion

        /// <summary>
        /// One colored span: a start index, a length and a color. The worker builds these and
        /// UiCommit applies them on the UI thread.
        /// </summary>
        private class UpdateAction
        {
            public UpdateAction(int start, int length, Color color)
            {
                Start = start;
                Length = length;
                ForeColor = color;
            }

            public int Start { get; private set; }

            public int Length { get; private set; }

            public Color ForeColor { get; private set; }
        }

        /// <summary>
        /// Fires once per start; clearing oldTooltip makes the next ShowToolTip display the tip
        /// again even if its text is unchanged.
        /// </summary>
        private void ttTimer_Tick(object sender, EventArgs e)
        {
            ttTimer.Stop();
            toolTip.Hide(this);
            oldTooltip = null;
        }

        /// <summary>
        /// Raises Changed with this control as sender; nothing happens when there are no handlers.
        /// </summary>
        protected virtual void OnChanged(EventArgs e)
        {
            if (changed != null)
                changed(this, e);
        }        
    }
}
