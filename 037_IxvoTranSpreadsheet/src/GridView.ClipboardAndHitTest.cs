using IxvoTran.Drawing;
using IxvoTran.Zip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;


namespace IxvoTran.Spreadsheet
{
	internal partial class GridView : Control
	{
		protected override void OnKeyDown( KeyEventArgs e )
		{
			base.OnKeyDown( e );

			if ( worksheet == null )
				return;


			// A handler that consumes the key suppresses all built-in handling below.
			if (ProcessNavigationKey(e.KeyCode, e.Shift, e.Control, e.Alt))
			{
				e.Handled = true;
				return;
			}

			if (  ( e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab) )
			{
				e.Handled = true;
				e.SuppressKeyPress = true;

				// Shift reverses the direction of travel, and Tab moves along the row instead of
				// down the column.
				Cell next = GetAdvanced( activeCell, !e.Shift, e.KeyCode == Keys.Tab );

				if ( next != null )
				{
					SetActiveCell( next );
					EnsureVisible( next );
				}

				// The selection follows the active cell only when it covers at most one cell. An
				// extended range stays in place while Enter and Tab move inside it.
				if ( Selection.IsEmpty || IsSelectionOneCell( Selection.Ranges[ 0 ] ) )
				{
					if ( !Selection.IsMultiple )
						SetCellSelection( next );
				}

				return;
			}

			if ( e.KeyCode == Keys.F2 )
			{
				bxb = false;

				BeginEdit( activeCell );

				if ( inputControl != null )
				{
					if ( inputTextBox != null )
						inputTextBox.SelectionStart = inputTextBox.Text.Length;
					inputControl.Focus();
				}
			}

			if ( e.KeyCode == Keys.F4 && e.Modifiers == Keys.None )
			{
				var localActiveCell = EffectiveActiveCell;
				IValidation validation = null;

				if ( localActiveCell != null )
					validation = localActiveCell.GetValidation();

				if ( validation != null && validation.Type == ValidationType.List && validation.ShowDropdownList )
					ToggleEditing();
			}

			if ( e.KeyCode == Keys.Back ||
				e.KeyCode == Keys.Delete)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;

				if ( Selection.Objects.Count > 0 )
				{
					// Selection.Objects is copied first because removing drawings may change the
					// selection while it is being iterated.
					List< InteractiveObject > objects = new List< InteractiveObject >( Selection.Objects );
					bool canDelete = true;

					// Every object must be confirmed before any is removed, so a single refusal
					// deletes nothing.
					foreach ( InteractiveObject obj in objects )
					{
						if ( !ConfirmObjectDeleting( obj ) )
						{
							canDelete = false;
							break;
						}
					}

					if ( canDelete )
					{
						// All removals share one composite command, so they undo together,
						// including the rollback in the catch.
						using ( CompositeCommand command = worksheet.Workbook.StartCompositeOperation() )
						{
							try
							{
								foreach ( InteractiveObject obj in objects )
								{
									worksheet.Drawing.Remove( obj );
								}

								// Deleted events are raised only after all removals have
								// succeeded.
								foreach ( InteractiveObject obj in objects )
								{
									RaiseObjectDeleted( obj );
								}
							}
							catch ( Exception )
							{
								if ( command != null )
									command.Undo();
							}
						}
					}
				}
				else
				{
					CellRange range = null;
					if ( !Selection.IsEmpty )
					{
						CellRef cr = Selection.Ranges[ 0 ];
						range = worksheet.CellRanges[ cr.Left, cr.Top, cr.Right, cr.Bottom ];
					}
					else
						range = worksheet.CellRanges[ activeCell.Column, activeCell.Row, activeCell.Column, activeCell.Row ];

					// check permission to change
					bool canChange = true;
					// The per-cell confirmation loop runs only when someone handles the changing
					// event.
					if ( worksheet.ShouldRaiseCellChanging() )
					{
						foreach ( CellStorage cell in range.GetCells() )
						{
							if ( !worksheet.ConfirmCellChanging( cell, null ) )
							{
								canChange = false;
								break;
							}
						}
					}

					if ( canChange )
					{
						using ( TrackChangesCommand command = TrackChangesIfPossible() )
						{
							try
							{
								range.Clear();
							}
							catch ( Exception )
							{
								if ( command != null )
									command.Undo();
							}
						}
					}
				}
			}

			if ( e.KeyCode == Keys.C && e.Modifiers == Keys.Control )
			{
				e.Handled = true;
				e.SuppressKeyPress = true;

				Copy();
			}

			if ( e.KeyCode == Keys.X && e.Modifiers == Keys.Control )
			{
				e.Handled = true;
				e.SuppressKeyPress = true;

				Cut();
			}

			if ( e.KeyCode == Keys.V && e.Modifiers == Keys.Control )
			{
				e.Handled = true;
				e.SuppressKeyPress = true;

				Paste();
			}
		}

		internal void Cut()
		{
			if ( !Selection.IsEmpty )
			{
				// Only a single range is placed on the clipboard; a multiple selection is ignored.
				if ( !Selection.IsMultiple )
				{
					// The clipboard is filled before the permission check, so a refused cut still
					// leaves a copy. Passing true keeps the data on the clipboard after the
					// application exits.
					Clipboard.SetDataObject( CreateDataObject( Selection.Range ), true );

					// check permission to change
					bool canChange = true;
					CellRange range = Selection.Range;
					if ( worksheet.ShouldRaiseCellChanging() )
					{
						foreach ( CellStorage cell in range.GetCells() )
						{
							if ( !worksheet.ConfirmCellChanging( cell, null ) )
							{
								canChange = false;
								break;
							}
						}
					}

					if ( canChange )
					{
						using ( TrackChangesCommand command = TrackChangesIfPossible() )
						{
							try
							{
								range.Clear();
							}
							catch ( Exception )
							{
								if ( command != null )
									command.Undo();
							}
						}
					}
				}
			}
		}

		internal void Copy()
		{
			if ( !Selection.IsEmpty )
			{
				if ( !Selection.IsMultiple )
					Clipboard.SetDataObject( CreateDataObject( Selection.Range ), true );
			}
		}

		internal void Paste()
		{
			IDataObject idata = Clipboard.GetDataObject();

			Dictionary<Pair<int, int>, object> cells = null;

			int sourceCol = -1, sourceRow = -1;
			int lastCol = -1, lastRow = -1;

			int dataCols = -1, dataRows = -1;

			// The internal CellData format is preferred because it keeps source positions. If it
			// cannot be read, cells is reset and the plain text formats are tried.
			if ( idata.GetDataPresent( typeof( CellData ) ) )
			{
				// -- Reading the custom, CellData object
				try
				{
					CellData data = (CellData)idata.GetData( typeof( CellData ) );

					sourceCol = data.SourceColumn;
					sourceRow = data.SourceRow;
					lastCol = data.LastColumn;
					lastRow = data.LastRow;

					cells = new Dictionary<Pair<int, int>, object>( data.Values.Count );
					foreach ( Pair<int, int> cellRef in data.Values.Keys )
					{
						cells.Add( cellRef, data.Values[ cellRef ] );
					}
				}
				catch
				{
					cells = null;
				}
			}

			if ( cells == null )
			{
				// -- Reading the basic clipboard formats that external programs support
				if ( idata.GetDataPresent( DataFormats.UnicodeText ) )
				{
					string txt = (string)idata.GetData( DataFormats.UnicodeText );
					// Trailing line breaks are trimmed first, so a copied block ending in a
					// newline does not add an empty last row.
					txt = txt.TrimEnd( '\r', '\n', '\0' );
					// Environment.NewLine is listed first so a "\r\n" pair is taken as one break
					// and not split twice into an empty row.
					string[] rows = txt.Split( new string[] { Environment.NewLine, "\n\r", "\n", "\r" }, StringSplitOptions.None );

					cells = new Dictionary<Pair<int, int>, object>();
					for ( int iRow = 0; iRow < rows.Length; ++iRow )
					{
						string[] cols = rows[ iRow ].Split( '\t' );

						for ( int iCol = 0; iCol < cols.Length; ++iCol )
						{
							cells.Add( new Pair<int, int>( iCol, iRow ), cols[ iCol ] );
						}

						// Rows may have different field counts, so the widest row sets the paste
						// width. Missing fields have no key and leave their target cells
						// unchanged.
						dataCols = Math.Max( dataCols, cols.Length );
					}

					dataRows = rows.Length;
				}
				else if ( Clipboard.ContainsData( bwc.Name ) )
				{
					MemoryStream ms = Clipboard.GetDataObject().GetData( bwc.Name ) as MemoryStream;

					if ( ms != null )
					{
						using ( ms )
						using ( StreamReader reader = new StreamReader( ms ) )
						{
							string txt = reader.ReadToEnd();
						}
					}
				}
			}

			if ( cells == null )
				return;

			int selLeft = this.Selection.Left;
			int selTop = this.Selection.Top;
			int selRight = this.Selection.Right;
			int selBottom = this.Selection.Bottom;

			CellRange pasteRange = null;
			int pasteCols = -1, pasteRows = -1;


			if ( sourceCol != -1 && sourceRow != -1 &&
				lastCol != -1 && lastRow != -1 )
			{
				pasteCols = lastCol - sourceCol + 1;
				pasteRows = lastRow - sourceRow + 1;

				int selCols = selRight - selLeft + 1;
				int selRows = selBottom - selTop + 1;
				// A copied block is tiled over a larger selection, so the selection is rounded up
				// to a whole number of copies. For example, 2 copied columns over 5 selected
				// columns give 5 % 2 = 1, so selCols becomes (5 / 2 + 1) * 2 = 6.
				if ( ( pasteCols < selCols ) && ( selCols % pasteCols != 0 ) )
					selCols = ( selCols / pasteCols + 1 ) * pasteCols;

				if ( ( pasteRows < selRows ) && ( selRows % pasteRows != 0 ) )
					selRows = ( selRows / pasteRows + 1 ) * pasteRows;

				// A selection smaller than the copied block is grown to the block's size, so the
				// whole block is always pasted.
				if ( selCols < pasteCols )
					selCols = pasteCols;

				if ( selRows < pasteRows )
					selRows = pasteRows;

				// The end is clamped to the sheet limits and then made inclusive. Left 3 with 6
				// columns gives right = 3 + 6 - 1 = 8.
				pasteRange = worksheet.CellRanges[ 
					selLeft, selTop, 
					Math.Min( selLeft + selCols, Constants.MaxColumn ) - 1, 
					Math.Min( selTop + selRows, Constants.MaxRow ) - 1 ];
			}
			else
			{
				pasteCols = dataCols;
				pasteRows = dataRows;

				pasteRange = worksheet.CellRanges[ 
					selLeft, selTop, 
					selLeft + dataCols - 1, 
					selTop + dataRows - 1 ];
			}


			// check permission to change
			bool canChange = true;
			if ( worksheet.ShouldRaiseCellChanging() )
			{
				// Every cell is confirmed before any is written, so a refusal leaves the sheet
				// untouched.
				for ( int iColumn = pasteRange.Left; iColumn <= pasteRange.Right; ++iColumn )
				{
					for ( int iRow = pasteRange.Top; iRow <= pasteRange.Bottom; ++iRow )
					{
						Pair<int, int> cellId = new Pair<int, int>(
							iColumn - pasteRange.Left + ( sourceCol != -1 ? sourceCol : 0 ),
							iRow - pasteRange.Top + ( sourceRow != -1 ? sourceRow : 0 ) );

						object val = null;
						if ( cells.TryGetValue( cellId, out val ) )
						{
							Cell c = worksheet.Cells[ iColumn, iRow ];
							// Cells whose data would not change skip the confirmation. The break
							// only leaves the row loop, but canChange stays false and the paste is
							// aborted.
							if ( c.Data != val && !worksheet.ConfirmCellChanging( c, val ) )
							{
								canChange = false;
								break;
							}
						}
					}
				}
			}

			if ( !canChange )
				return;

			using ( TrackChangesCommand command = TrackChangesIfPossible() )
			{
				// BeginInit and EndInit bracket the bulk write. The catch swallows the failure
				// after undoing it, so EndInit is still reached.
				worksheet.BeginInit();

				try
				{
					// The outer loops step one tile at a time and the inner loops fill that tile.
					// The inner loops are not bounded by pasteRange, so the last tile may reach
					// past it.
					for ( int iColumn = pasteRange.Left; iColumn <= pasteRange.Right; iColumn += pasteCols )
					{
						for ( int iRow = pasteRange.Top; iRow <= pasteRange.Bottom; iRow += pasteRows )
						{
							for ( int c = iColumn; c < iColumn + pasteCols; ++c )
							{
								for ( int r = iRow; r < iRow + pasteRows; ++r )
								{
									// CellData keys are absolute source coordinates, while text
									// keys start at (0, 0). Adding sourceCol and sourceRow maps a
									// tile-relative position onto either key scheme.
									Pair<int, int> cellId = new Pair<int, int>(
										c - iColumn + ( sourceCol != -1 ? sourceCol : 0 ),
										r - iRow + ( sourceRow != -1 ? sourceRow : 0 ) );

									object val = null;
									if ( cells.TryGetValue( cellId, out val ) )
									{
										// An empty text field clears the target cell instead of
										// storing an empty string.
										if ( val is string && string.IsNullOrEmpty( (string)val ) )
											val = null;

										Cell destCell = worksheet.Cells[ c, r ];
										// Source-based pastes pass the offset from the copied
										// block to the paste origin, so SetData can shift what it
										// needs to; text pastes have no source position and pass
										// zero offsets.
										if ( sourceCol != -1 && sourceRow != -1 )
											destCell.SetData( val, iColumn - sourceCol, iRow - sourceRow, false );
										else
											destCell.SetData( val, 0, 0, false );
									}
								}
							}
						}
					}
				}
				catch
				{
					if ( command != null )
						command.Undo();
				}

				worksheet.EndInit();
			}
		}

		private bool UpdateScrollZone( Point point, bool horizontal, bool vertical )
		{
			if ( !horizontal && !vertical )
				return false;

			Rectangle zoneRect = ClientRectangle;
			int left = EffectiveRowHeaderWidth + ScrollZoneSize;
			int right = ScrollZoneSize;
			int top = EffectiveColumnHeaderHeight + ScrollZoneSize;
			int bottom = ScrollZoneSize;

			// Each margin is cut out only if the client area is larger than the margins, so a tiny
			// control keeps a non-empty zone.
			if ( zoneRect.Width > left + right )
			{
				zoneRect.X += left;
				zoneRect.Width -= left + right;
			}

			if ( zoneRect.Height > top + bottom )
			{
				zoneRect.Y += top;
				zoneRect.Height -= top + bottom;
			}

			// Outside the zone the pointer scrolls one column or row per 100 ms tick. Only the
			// direction is updated while the timer already exists.
			bool outside = !zoneRect.Contains( point );
			if ( outside )
			{
				int step = 1;
				scrollZoneOffsetX = 0;
				scrollZoneOffsetY = 0;

				if ( horizontal )
				{
					if ( point.X < zoneRect.Left )
						scrollZoneOffsetX = -step;
					if ( point.X > zoneRect.Right )
						scrollZoneOffsetX = step;
				}

				if ( vertical )
				{
					if ( point.Y < zoneRect.Top )
						scrollZoneOffsetY = -step;
					if ( point.Y > zoneRect.Bottom )
						scrollZoneOffsetY = step;
				}

				if ( scrollTimer == null )
				{
					scrollTimer = new System.Windows.Forms.Timer();
					scrollTimer.Interval = 100;
					scrollTimer.Tick += OnScrollTimerTick;
					scrollTimer.Enabled = true;
					// The first step runs at once so scrolling starts without waiting for the
					// first tick.
					ScrollByZoneOffset();
				}
			}
			else if ( scrollTimer != null )
			{
				// Back inside the zone, the timer is stopped and released so scrolling ends.
				scrollTimer.Enabled = false;
				scrollTimer.Dispose();
				scrollTimer = null;
			}

			return outside;
		}

		private void OnScrollTimerTick( object sender, EventArgs e )
		{
			ScrollByZoneOffset();
		}

		private void ScrollByZoneOffset()
		{
			int column = scrollX + scrollZoneOffsetX;
			// The first visible column and row are kept at or below the values that show the last
			// column and row.
			int maxColumn = GetScrollFromColumn( Constants.MaxColumn - 1 );
			if ( column > maxColumn )
				column = maxColumn;

			int row = scrollY + scrollZoneOffsetY;
			int maxRow = GetScrollFromRow( Constants.MaxRow - 1 );
			if ( row > maxRow )
				row = maxRow;

			SetFirstVisibleColumn( column );
			SetFirstVisibleRow( row );
		}

		DataObject CreateDataObject( CellRange range )
		{
			DataObject dataObject = new DataObject();
			dataObject.SetData( CreateCellData( range ) );

			string cfText = CreateClipboardText( range );
			if ( !string.IsNullOrEmpty( cfText ) )
				dataObject.SetText( cfText, TextDataFormat.UnicodeText );

			cfText = CreateCSVText( range );
			if ( !string.IsNullOrEmpty( cfText ) )
				dataObject.SetData( bwc.Name, cfText + "\0");

			return dataObject;
		}

		CellData CreateCellData( CellRange range )
		{
			Dictionary<Pair<int, int>, object> cells = new Dictionary<Pair<int, int>, object>();

			foreach ( Cell cell in range )
			{
				cells.Add( new Pair<int, int>( cell.Column, cell.Row ), cell.Data );
			}

			return new CellData( cells, 
				range.Left, range.Top, range.Right, range.Bottom );
		}

		string  CreateClipboardText( CellRange range )
		{
			if ( range.Count() == 0 )
				return string.Empty;

			StringBuilder cfText = new StringBuilder();
			// The bounds come from the cells the range actually yields, not from its nominal
			// corners.
			Cell end = worksheet.Cells[ range.Max( c => c.Column ), range.Max( c => c.Row ) ];

			int startRow = range.Top;
			int endRow = end.Row;
			int startCol = range.Left;
			int endCol = end.Column;

			for ( int row = startRow; row <= endRow; ++row )
			{
				for ( int col = startCol; col <= endCol; ++col )
				{
					Cell cell = worksheet.Cells[ col, row ];
					if ( cell != null )
					{
						// Values containing line breaks are quoted, so the break is not read back
						// as a new row.
						if ( cell.Value != null && !string.IsNullOrEmpty( cell.Value.ToString() ) && Regex.IsMatch( cell.Value.ToString(), "[\r\n]" ) )
							cfText.Append( '\"' + cell.Value.ToString() + '\"' );
						else
							cfText.Append( cell.Value );
					}

					if ( col != endCol )
						cfText.Append( '\t' );
				}
				// Every row, including the last, ends with a newline. The trimming in Paste
				// removes it again.
				cfText.Append( Environment.NewLine );
			}
			return cfText.ToString();
		}

		private string CreateCSVText( CellRange range )
		{
			if ( range.Count() == 0 )
				return string.Empty;

			CsvExporter export = new CsvExporter();

			using ( MemoryStream ms = new MemoryStream() )
			{
				export.Export( range, ms );
				ms.Flush();
				ms.Seek( 0, SeekOrigin.Begin );

				// The stream is rewound before reading, otherwise ReadToEnd would return nothing.
				return new StreamReader( ms ).ReadToEnd();
			}
		}

		public bool EnsureVisible( Cell cell )
		{
			return EnsureVisible( cell, true, true );
		}

		private bool EnsureVisible( Cell cell, bool processColumns, bool processRows )
		{
			cell = CheckRangeDelimiter( cell );

			int? col = processColumns ? cell.Column : (int?)null;
			int? row = processRows ? cell.Row : (int?)null;

			return EnsureVisible( col, row );
		}

		private bool EnsureVisible( int? column, int? row )
		{
			// The result is false only when scrolling toward the far edge was needed.
			bool result = true;

			#region Horizontal
			if ( column.HasValue && worksheet.FrozenColumnCount <= 0 || column >= worksheet.FrozenColumnCount )
			{
				if ( column < FirstColumn || VisibleColumns <= 1 )
					SetFirstVisibleColumn( GetScrollFromColumn( column.Value ) );
				else if ( column >= FirstColumn + VisibleColumns - 1 )
				{
					// When the sheet is already scrolled to its last column and space is left
					// over, there is nothing further to scroll.
					if ( !( FirstColumn + VisibleColumns == Constants.MaxColumn &&
						GetColumnAt( ClientRectangle.Right ) == -1 ) )
					{
						Rectangle cellRect = GetCellRect( column.Value, 0 );
						int lastColumn = column.Value;
						// A negative difference means the viewport is wider than the cell, so
						// earlier columns are backed off until the target ends at the right edge.
						int widthDifference = cellRect.Width - ( ClientRectangle.Width - EffectiveRowHeaderWidth - GetFrozenColumnWidth() );
						if ( widthDifference < 0 )
						{
							lastColumn = TrySubtractWidthFromColumn( lastColumn, widthDifference );
							lastColumn = worksheet.Columns.GetNext( lastColumn );
						}

						if ( lastColumn != -1 )
						{
							SetFirstVisibleColumn( GetScrollFromColumn( lastColumn ) );
							result = false;
						}
					}
				}
			}
			#endregion

			#region Vertical
			if ( row.HasValue && worksheet.FrozenRowCount <= 0 || row >= worksheet.FrozenRowCount )
			{
				if ( row < FirstRow || cachedVisibleRows <= 1 )
					SetFirstVisibleRow( GetScrollFromRow( row.Value ) );
				else if ( row >= FirstRow + VisibleRows - 1 )
				{
					if ( !( FirstRow + VisibleRows == Constants.MaxRow &&
						GetRowAt( ClientRectangle.Bottom ) == -1 ) )
					{
						Rectangle cellRect = GetCellRect( 0, row.Value );
						int lastRow = row.Value;
						// A negative difference means the viewport is taller than the cell, so
						// earlier rows are backed off until the target ends at the bottom edge.
						int heightDifference = cellRect.Height - ( ClientRectangle.Height - EffectiveColumnHeaderHeight - GetFrozenRowHeight() );
						if ( heightDifference < 0 )
						{
							lastRow = TrySubtractHeightFromRow( lastRow, heightDifference );
							lastRow = worksheet.Rows.GetNext( lastRow );
						}

						if ( lastRow != -1 )
						{
							SetFirstVisibleRow( GetScrollFromRow( lastRow ) );
							result = false;
						}
					}
				}
			}
			#endregion

			return result;
		}

		Interaction HitTest( Point p )
		{
			if ( worksheet == null )
				return null;

			if ( !Enabled )
				return null;

			// Hit tests run in priority order: outline, header, then objects, autofill, cell move
			// and selection.
			OutlineInteraction outlineInteraction = HitTestGroupOutline( p );
			if ( outlineInteraction != null )
				return outlineInteraction;

			HeaderInteraction headerInteraction = HitTestHeader( p );
			if ( headerInteraction != null )
				return headerInteraction;

			SelectionInteraction selectionInteraction = HitTestSelection( p );

			// Within the header strips the selection wins over objects, autofill and move handles.
			if ( p.X <= EffectiveRowHeaderWidth && p.X >= cachedGroupRowHeaderWidth || // left corner (row  selection)
				p.Y <= EffectiveColumnHeaderHeight && p.Y >= cachedGroupColumnHeaderHeight ) // top corner (column  selection)
			{
				// selection gets preference when hit above columns
				return selectionInteraction;
			}

			ObjectInteraction objectInteraction = HitTestObject( p );
			if ( objectInteraction != null )
				return objectInteraction;

			AutoFillInteraction autoFillInteraction = HitTestAutoFill( p );
			if ( autoFillInteraction != null )
				return autoFillInteraction;

			CellMoveInteraction cellMoveInteraction = HitTestCellMove( p );
			if ( cellMoveInteraction != null )
				return cellMoveInteraction;

			if ( selectionInteraction != null )
				return selectionInteraction;

			return null;
		}

		OutlineInteraction HitTestGroupOutline( Point p )
		{
			int groupHeaderHeight = GroupColumnHeaderHeight;
			if ( p.Y >= 0 && p.Y < groupHeaderHeight )
			{
				return new OutlineInteraction( this, false );
			}

			int groupHeaderWidth = GroupRowHeaderWidth;
			if ( p.X >= 0 && p.X < groupHeaderWidth )
			{
				return new OutlineInteraction( this, true );
			}

			return null;
		}

		HeaderInteraction HitTestHeader( Point p )
		{
			HeaderHitTestResult result;

			Rectangle headerRect;
			int index;
			result = HitTestColumn( p, out headerRect, out index );

			if ( result == HeaderHitTestResult.Resize )
			{
				return new HeaderInteraction( this, index, false, headerRect );
			}

			if ( result == HeaderHitTestResult.Inside )
			{
				// A click inside a header yields a header interaction only when that column is
				// already selected and allowMoveHeaders is set; otherwise the click falls through to selection.
				if ( Selection.IsColumnSelected( index ) && allowMoveHeaders )
				{
					return new HeaderInteraction( this, index, false, headerRect, false );
				}
			}

			result = HitTestRow( p, out headerRect, out index );

			if ( result == HeaderHitTestResult.Resize )
			{
				return new HeaderInteraction( this, index, true, headerRect );
			}

			if ( result == HeaderHitTestResult.Inside &&
				Selection.IsRowSelected( index ) && allowMoveHeaders )
			{
				return new HeaderInteraction( this, index, true, headerRect, false );
			}

			return null;
		}

		ObjectInteraction HitTestObject( Point p )
		{
			InteractiveObject obj = GetObjectAt( p.X, p.Y );
			if ( obj == null )
				return null;

			if (IsObjectInteractive(obj))
			{
				int handle;
				if (HitTestObjectHandle(obj, p, out handle))
				{
					return new ObjectInteraction( this, obj, handle, GetQuadrant( p ) );
				}
			}

			return null;
		}

		SelectionInteraction HitTestSelection( Point p )
		{
			// Points left of cachedGroupRowHeaderWidth or above cachedGroupColumnHeaderHeight never start a selection.
			if ( p.X < cachedGroupRowHeaderWidth || p.Y < cachedGroupColumnHeaderHeight )
				return null;

			Cell hit = GetNearestCellAt( p );

			if ( hit != null )
				return new SelectionInteraction( this, hit );

			return null;
		}

		InplaceRangeSelectionInteraction HitTestInplaceRangeSelection(Point p)
		{
			if (p.X < cachedGroupRowHeaderWidth || p.Y < cachedGroupColumnHeaderHeight)
				return null;

			Cell hit = GetNearestCellAt(p);

			if (hit != null)
				return new InplaceRangeSelectionInteraction(this, hit);

			return null;
		}

		AutoFillInteraction HitTestAutoFill( Point p )
		{
			if ( !allowAutoFill )
				return null;

			if ( Selection.IsMultiple )
				return null;

			Cell sel = activeCell;
			var originalSelectionLocation = GetActiveCellBounds();
			int selectionRight = sel.Column;
			int selectionBottom = sel.Row;

			CellRange mergedRange = worksheet.GetMergedCell( sel );
			CellRef selectedRange = null;
			if ( mergedRange != null )
			{
				selectedRange = mergedRange.CellRef;
				originalSelectionLocation = GetMergedRangeRect(mergedRange);
				selectionRight = mergedRange.Right;
				selectionBottom = mergedRange.Bottom;
			}
			else
				selectedRange = new CellRef( sel.Column, sel.Row, sel.Column, sel.Row, sel.Worksheet.Name );
			

			Rectangle[] currentSelection = GetRangeSelectionBounds();
			Rectangle autoFillPoint = Rectangle.Empty;

			if ( currentSelection.Length == 0 )
			{
				// With no range selected, the autofill handle sits at the bottom-right corner of
				// the active cell or its merged area. It is a 4 by 4 box, grown to 6 by 6.
				autoFillPoint = new Rectangle( originalSelectionLocation.Right, originalSelectionLocation.Bottom, 4, 4 );
			}
			else
			{
				selectedRange = Selection.Ranges[ 0 ];

				bool rangeSelectionInvalid;
				Rectangle[] selectionBounds = GetSelectionBounds( out rangeSelectionInvalid );
				if ( !rangeSelectionInvalid && selectionBounds.Length == 1 )
				{
					autoFillPoint = new Rectangle( selectionBounds[ 0 ].Right, selectionBounds[ 0 ].Bottom, 4, 4 );
				}

				selectionRight = Selection.Ranges[ 0 ].Right;
				selectionBottom = Selection.Ranges[ 0 ].Bottom;
			}
			autoFillPoint.Inflate( 1, 1 );

			// The handle is ignored when it lies within 2 pixels of the headers or when its cell
			// is scrolled out of view.
			if ( !autoFillPoint.IsEmpty && autoFillPoint.Top >= ( EffectiveColumnHeaderHeight + 2 ) && autoFillPoint.Left >= ( EffectiveRowHeaderWidth + 2 ) )
			{
				if ( ( selectionRight >= FirstColumn || selectionRight < worksheet.FrozenColumnCount ) &&
					( selectionBottom >= FirstRow || selectionBottom < worksheet.FrozenRowCount ) &&
					( autoFillPoint.Contains( p ) ) )
				{
					return new AutoFillInteraction( this, selectedRange, GetQuadrant( selectionRight, selectionBottom ) ){AutoFillCopyOnly = AutoFillCopyOnly};
				}
			}

			return null;
		}

		CellMoveInteraction HitTestCellMove( Point p )
		{
			if ( !allowMoveCells )
				return null;

			if ( Selection.IsMultiple )
				return null;

			Rectangle[] currentSelection = GetSelectionBounds();
			if (currentSelection.Length != 1)
				return null;
			Rectangle selectionOutter = currentSelection[0];
			Rectangle selectionInner = selectionOutter;

			// 7 >> 1 gives 3, so the move gesture uses a band of about 6 pixels centred on the
			// selection border.
			int interactionWidth = 7;
			int halfInteractionWidth = interactionWidth >> 1;
			selectionInner.Inflate( -halfInteractionWidth, -halfInteractionWidth );
			selectionOutter.Inflate( halfInteractionWidth, halfInteractionWidth );

			if ( selectionOutter.Contains( p ) && !selectionInner.Contains( p ) )
			{
				return new CellMoveInteraction( this, GetNearestCellAt( p ) );
			}

			return null;
		}

		public int GetQuadrant( Point point )
		{
			// Quadrant 0 is the frozen rows and columns, 1 the scrolling columns in the frozen
			// rows, 2 the frozen columns in the scrolling rows, and 3 the scrolling area.
			int quadrant = 0;

			if ( point.X > EffectiveRowHeaderWidth + GetFrozenColumnWidth() )
				quadrant = 1;

			if ( point.Y > EffectiveColumnHeaderHeight + GetFrozenRowHeight() )
				quadrant += 2;

			return quadrant;
		}

		public int GetQuadrant( int column, int row )
		{
			int quadrant = 0;

			if ( column >= worksheet.FrozenColumnCount )
				quadrant = 1;

			if ( row >= worksheet.FrozenRowCount )
				quadrant += 2;

			return quadrant;
		}

		public Rectangle GetClientRect( int quadrant )
		{
			int frozenRowHeight = GetFrozenRowHeight();
			int frozenColumnWidth = GetFrozenColumnWidth();
			int rowHeaderWidth = EffectiveRowHeaderWidth;
			int columnHeaderHeight = EffectiveColumnHeaderHeight;

			// Each rectangle starts after the headers. Scrolling quadrants take the rest of the
			// client area.
			if ( quadrant == 0 )
				return new Rectangle( rowHeaderWidth, columnHeaderHeight, frozenColumnWidth, frozenRowHeight );

			if ( quadrant == 1 )
				return new Rectangle( rowHeaderWidth + frozenColumnWidth, columnHeaderHeight, ClientRectangle.Width - (rowHeaderWidth + frozenColumnWidth), frozenRowHeight );

			if ( quadrant == 2 )
				return new Rectangle( rowHeaderWidth, columnHeaderHeight + frozenRowHeight, frozenColumnWidth, ClientRectangle.Height - ( columnHeaderHeight + frozenRowHeight ) );

			return new Rectangle( rowHeaderWidth + frozenColumnWidth, columnHeaderHeight + frozenRowHeight, ClientRectangle.Width - ( rowHeaderWidth + frozenColumnWidth ), ClientRectangle.Height - ( columnHeaderHeight + frozenRowHeight ) );
		}

		public Cell GetNearestCellAt( Point point )
		{
			Cell cell = GetCellAt( point );
			if ( cell != null )
				return cell;

			int column = ColumnFromPoint( point.X );
			int row = RowFromPoint( point.Y );

			// A point outside the cells is clamped to the first visible column or row when it is
			// before the grid, and to the last one when it is past the grid.
			if ( column == -1 )
			{
				if ( point.X <= EffectiveRowHeaderWidth )
				{
					column = worksheet.Columns.GetNext( FirstColumn - 1 );
				}
				else
				{
					column = worksheet.Columns.GetPrevious( Constants.MaxColumn );
				}
			}

			if ( row == -1 )
			{
				if ( point.Y <= EffectiveColumnHeaderHeight )
				{
					row = worksheet.Rows.GetNext( FirstRow - 1 );
				}
				else
				{
					row = worksheet.Rows.GetLast();
				}
			}

			if ( column != -1 && row != -1 )
				return worksheet.Cells[ column, row ];

			return null;
		}

		protected override void OnKeyPress( KeyPressEventArgs e )
		{
			base.OnKeyPress( e );

			if ( worksheet == null )
				return;

			// Control characters (below 32) never start editing; only printable input does.
			if ( e.KeyChar < 32 )
				return;

			bxb = true;

			BeginEdit( activeCell );
			if ( inputControl != null )
			{
				// The editor's text is replaced by the pressed character, as when typing over a
				// cell.
				inputControl.Text = e.KeyChar.ToString();
				if ( inputTextBox != null )
				{
					// The caret is placed after the typed character so typing continues from
					// there.
					inputTextBox.SelectionStart = 1;
				}
				inputControl.Focus();
			}
		}
	}
}
