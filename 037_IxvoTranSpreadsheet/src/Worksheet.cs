using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using CultureInfo = System.Globalization.CultureInfo;
using Rectangle = System.Drawing.Rectangle;
using CellStorages = IxvoTran.Spreadsheet.SparseGridStorage<IxvoTran.Spreadsheet.CellStorage>;
using ColumnStorages = IxvoTran.Spreadsheet.SparseListStorage<IxvoTran.Spreadsheet.ColumnStorage>;
using RowStorages = IxvoTran.Spreadsheet.SparseListStorage<IxvoTran.Spreadsheet.RowStorage>;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a single sheet in a <see cref="Spreadsheet.Workbook">Workbook</see>.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A <c>Worksheet</c> object can be added to a <see cref="Spreadsheet.Workbook">Workbook</see>
	/// via the <see cref="WorksheetCollection">Worksheets</see> collection.
	/// </para>
	/// </remarks>
	public class Worksheet : ICanTrackChanges, IHasName, System.ComponentModel.ISupportInitialize,
		INotifyPropertyValueChanged, System.ComponentModel.INotifyPropertyChanged
	{
		// Names of the PropertyValueChanged notifications the grid view reacts to.
		internal const string HeightPropertyName = "DefaultRowHeight";
		internal const string WidthPropertyName = "DefaultColumnWidth";
		internal const string HiddenPropertyName = "Visible";
		internal const string StylePropertyName = "Style";
		internal const string MergedRangePropertyName = "CellRange";
		internal const string ImagesPropertyName = "Images";
		internal const string ConditionalFormatsPropertyName = "ConditionalFormats";
		internal const string DataBindingsPropertyName = "DataBindings";
		#region Constructors

		internal Worksheet(Workbook workbook)
		{
			this.workbook = workbook;

			cellData = new CellStorages();
			colStyles = new ColumnStorages();
			rowStyles = new RowStorages();

			cells = new CellCollection(this);
			cellRanges = new CellRangeCollection(this);
			columns = new ColumnCollection(this);
			rows = new RowCollection(this);
			mergedCells = new MergedCellsCollection(this);

			styles = new StyleCollection(this);

			drawing = new WorksheetDrawing(this);

			changedCellRefs = new HashSet<CellRef>();
			changedCells = new HashSet<CellStorage>();
			removedCells = new HashSet<CellStorage>();
			cellChanges = new HashSet<CellStorage>();

			defaultColumnWidth = Constants.DefaultColumnWidth;
			defaultRowHeight = Constants.DefaultRowHeight;

			visible = true;

			// 100 corresponds to a ZoomFactor of 1.0.
			zoom = 100;
		}
		#endregion

		/// <summary>
		/// Returns the name of the worksheet.
		/// </summary>
		/// <returns>The worksheet name.</returns>
		public override string ToString()
		{
			return name;
		}

		#region Serialization

		internal void SaveToXml(XElement xmlElement, XmlContext context)
		{
			context.WriteStringAttribute(Name, "Name", xmlElement);
			context.WriteMeasureAttribute(defaultColumnWidth, "DefaultColumnWidth", xmlElement);
			context.WriteMeasureAttribute(defaultRowHeight, "DefaultRowHeight", xmlElement);
			// Frozen counts are written only when non-zero. On load a missing attribute leaves the
			// current value.
			if (frozenColumnCount != 0)
				context.WriteIntAttribute(frozenColumnCount, "FrozenColumnCount", xmlElement);
			if (frozenRowCount != 0)
				context.WriteIntAttribute(frozenRowCount, "FrozenRowCount", xmlElement);

			context.WriteColumnStyles(this, xmlElement);
			context.WriteRowStyles(this, xmlElement);
			context.WriteStyles(this, xmlElement);
			context.WriteMergedCells(this, xmlElement);
			context.WriteColumns(this, xmlElement);
			context.WriteCellData(this, xmlElement);
			context.WriteHyperlinks(this, xmlElement);
			context.WriteDrawing(this, xmlElement);
			context.WriteTag(this, tag, "Tag", xmlElement);
			context.WriteAutoFilter(this, xmlElement);
		}

		internal void LoadFromXml(XElement xmlElement, XmlContext context)
		{
			// Every attribute is optional on load. A missing one keeps the value the sheet already
			// has.
			string sheetName = context.ReadStringAttribute("Name", xmlElement);
			if (sheetName != null)
				Name = sheetName;

			Measure columnWidth = context.ReadMeasureAttribute("DefaultColumnWidth", xmlElement);
			if (columnWidth != null)
				defaultColumnWidth = columnWidth;

			Measure rowHeight = context.ReadMeasureAttribute("DefaultRowHeight", xmlElement);
			if (rowHeight != null)
				defaultRowHeight = rowHeight;

			int? frozenColumns = context.ReadIntAttribute("FrozenColumnCount", xmlElement);
			if (frozenColumns.HasValue)
				frozenColumnCount = frozenColumns.Value;

			int? frozenRows = context.ReadIntAttribute("FrozenRowCount", xmlElement);
			if (frozenRows.HasValue)
				frozenRowCount = frozenRows.Value;

			context.ReadColumnStyles(this, xmlElement);
			context.ReadRowStyles(this, xmlElement);
			context.ReadStyles(this, xmlElement);
			context.ReadMergedCells(this, xmlElement);
			context.ReadColumns(this, xmlElement);
			context.ReadCellData(this, xmlElement);
			context.ReadHyperlinks(this, xmlElement);
			context.ReadDrawing(this, xmlElement);
			tag = context.ReadTag(this, "Tag", xmlElement);
			autoFilter = context.ReadAutoFilter(this, xmlElement);
		}

		/// <summary>
		/// The binary layout is positional, so LoadFrom must read these items in exactly this
		/// order.
		/// </summary>
		internal void SaveTo(BinaryWriter writer, BinaryContext context)
		{
			writer.Write(Name);

			context.WriteColumnStyles(this);
			context.WriteRowStyles(this);
			context.WriteStyles(this);
			context.WriteMergedCells(this);
			context.WriteColumns(this);
			context.WriteRows(this);
			context.WriteCells(this);
			context.WriteDrawing(this);
			context.WriteTag(tag);
			context.WriteMeasure(defaultColumnWidth);
			context.WriteMeasure(defaultRowHeight);

			writer.Write(frozenColumnCount);
			writer.Write(frozenRowCount);

			// A one-byte flag precedes the optional auto-filter. ReadBoolean on load treats 1 as
			// present.
			if (autoFilter != null)
			{
				writer.Write((byte)1);
				autoFilter.SaveTo(writer, context);
			}
			else
			{
				writer.Write((byte)0);
			}
		}

		internal void LoadFrom(BinaryReader reader, BinaryContext context)
		{
			Name = reader.ReadString();

			context.ReadColumnStyles(this);
			context.ReadRowStyles(this);
			context.ReadStyles(this);
			context.ReadMergedCells(this);
			context.ReadColumns(this);
			context.ReadRows(this);
			context.ReadCells(this);
			context.ReadDrawing(this);
			tag = context.ReadTag();
			defaultColumnWidth = context.ReadMeasure();
			defaultRowHeight = context.ReadMeasure();

			frozenColumnCount = reader.ReadInt32();
			frozenRowCount = reader.ReadInt32();

			// Streams older than version 4 carry no auto-filter flag, so nothing is read and the
			// current filter is kept.
			if (context.Version >= 4)
			{
				if (reader.ReadBoolean())
				{
					autoFilter = new AutoFilter(this);
					autoFilter.LoadFrom(reader, context);
				}
				else
				{
					autoFilter = null;
				}
			}
		}

		#endregion

		#region Initialization

		/// <summary>
		/// Signals the worksheet that initialization is starting.
		/// </summary>
		public void BeginInit()
		{
			// Every call increments the counter, but the initializing flag is set only on the
			// first call.
			suspendCounter++;

			if (initializing)
				return;

			initializing = true;
		}

		/// <summary>
		/// Signals the worksheet that initialization is complete.
		/// </summary>
		public void EndInit()
		{
			// BeginInit calls nest through suspendCounter, and only the outermost EndInit flushes.
			// An EndInit without a matching BeginInit is ignored.
			if (suspendCounter == 0)
				return;

			// The counter must reach zero before UpdateCells is called below. Otherwise
			// UpdateCells would add the sets back into themselves instead of passing them to the
			// workbook.
			suspendCounter--;

			if (suspendCounter > 0)
				return;

			if (changedCellRefs.Count > 0 || changedCells.Count > 0 || removedCells.Count > 0)
			{
				// The workbook must consume the sets before this call returns, because they are
				// cleared right after it.
				UpdateCells(changedCellRefs, changedCells, removedCells);

				changedCellRefs.Clear();
				changedCells.Clear();
				removedCells.Clear();
			}
			else if (IsLoading)
			{
				// When a load queued nothing, every stored cell is reported as changed, so the
				// workbook processes all loaded data once.
				UpdateCells(null, cellData, null);
			}

			columnCount = null;
			rowCount = null;

			OnInitializationCompleted(EventArgs.Empty);

			// Cleared only after InitializationCompleted, so handlers still see IsInitializing as
			// true.
			initializing = false;
		}

		#endregion

		#region Copy and move

		/// <summary>
		/// Copies the worksheet to the end of the specified workbook.
		/// </summary>
		/// <param name="workbook">The target workbook.</param>
		/// <returns><b>true</b> if the worksheet was copied successfully, <b>false</b> otherwise.</returns>
		public bool Copy(Workbook workbook)
		{
			return Copy(workbook, -1, null);
		}

		/// <summary>
		/// Copies the worksheet to the specified position in the specified workbook.
		/// </summary>
		/// <param name="workbook">The target workbook.</param>
		/// <param name="index">The position of the copy, or -1 to append it.</param>
		/// <returns><b>true</b> if the worksheet was copied successfully, <b>false</b> otherwise.</returns>
		public bool Copy(Workbook workbook, int index)
		{
			return Copy(workbook, index, null);
		}

		/// <summary>
		/// Copies the worksheet to the specified position in the specified workbook,
		/// assigning a new name to the copy.
		/// </summary>
		/// <param name="workbook">The target workbook.</param>
		/// <param name="index">The position of the copy, or -1 to append it.</param>
		/// <param name="name">The name of the copy, or <b>null</b> to keep the current name.</param>
		/// <returns><b>true</b> if the worksheet was copied successfully, <b>false</b> otherwise.</returns>
		public bool Copy(Workbook workbook, int index, string name)
		{
			CheckConnected();

			if (workbook == null)
				throw new ArgumentNullException("workbook");

			// -1 means append. Otherwise the index must lie between 0 and the current count
			// inclusive, where the count also appends.
			int targetIndex = index;
			if (targetIndex == -1)
				targetIndex = workbook.Worksheets.Count;

			if (targetIndex < 0 || targetIndex > workbook.Worksheets.Count)
				throw new ArgumentOutOfRangeException("index");

			return CopyToWorkbook(workbook, targetIndex, name);
		}

		/// <summary>
		/// Moves the worksheet to the end of the specified workbook.
		/// </summary>
		/// <param name="workbook">The target workbook.</param>
		/// <returns><b>true</b> if the worksheet was moved successfully, <b>false</b> otherwise.</returns>
		public bool Move(Workbook workbook)
		{
			return Move(workbook, -1, null);
		}

		/// <summary>
		/// Moves the worksheet to the specified position in the specified workbook.
		/// </summary>
		/// <param name="workbook">The target workbook.</param>
		/// <param name="index">The new position of the worksheet, or -1 to append it.</param>
		/// <returns><b>true</b> if the worksheet was moved successfully, <b>false</b> otherwise.</returns>
		public bool Move(Workbook workbook, int index)
		{
			return Move(workbook, index, null);
		}

		/// <summary>
		/// Moves the worksheet to the specified position in the specified workbook,
		/// assigning a new name to it.
		/// </summary>
		/// <param name="workbook">The target workbook.</param>
		/// <param name="index">The new position of the worksheet, or -1 to append it.</param>
		/// <param name="name">The new name of the worksheet, or <b>null</b> to keep the current name.</param>
		/// <returns><b>true</b> if the worksheet was moved successfully, <b>false</b> otherwise.</returns>
		public bool Move(Workbook workbook, int index, string name)
		{
			CheckConnected();

			if (workbook == null)
				throw new ArgumentNullException("workbook");

			// Meaningful only when the target is this sheet's own workbook, which is the only
			// branch that reads it.
			int currentIndex = workbook.Worksheets.IndexOf(this);
			int targetIndex = index;
			if (targetIndex == -1)
				targetIndex = workbook.Worksheets.Count;

			if (targetIndex < 0 || targetIndex > workbook.Worksheets.Count)
				throw new ArgumentOutOfRangeException("index");

			// Within the same workbook the sheet is only reordered and optionally renamed. Moving
			// to another workbook adds a copy there and removes the sheet here only once the copy
			// has succeeded.
			if (workbook == this.workbook)
			{
				// Already at the requested position: nothing changes, and a new name, if given, is
				// not applied.
				if (currentIndex == targetIndex)
					return true;

				using (workbook.StartCompositeOperation())
				{
					try
					{
						workbook.Worksheets.Move(this, targetIndex);

						if (name != null)
						{
							using (TrackChanges())
							{
								Name = name;
							}
						}
					}
					catch
					{
						workbook.CancelCompositeOperation();
						return false;
					}
				}

				return true;
			}

			if (!CopyToWorkbook(workbook, targetIndex, name))
				return false;

			this.workbook.Worksheets.Remove(this);
			return true;
		}

		/// <summary>
		/// Copies through an XML round trip. The sheet is written with a context of the target
		/// workbook, then read into a new sheet already added and placed at the index. Any
		/// exception cancels the composite operation, which also covers the Add, and returns false.
		/// </summary>
		bool CopyToWorkbook(Workbook target, int index, string newName)
		{
			using (target.StartCompositeOperation())
			{
				try
				{
					Worksheet copy = target.Worksheets.Add(newName ?? name);
					target.Worksheets.Move(copy, index);

					using (copy.TrackChanges())
					{
						// IsLoading stays set until after EndInit. That keeps CellChanged quiet
						// during the load and lets EndInit report all loaded cells.
						copy.IsLoading = true;
						copy.BeginInit();

						XElement sheetElement = new XElement("Worksheet");
						XmlContext context = new XmlContext(target, null, XmlContext.LatestFormat);
						SaveToXml(sheetElement, context);

						// The resources are written after the sheet content, from the same context
						// the content was written through.
						XElement resourcesElement = context.AddChildElement("Resources", sheetElement);
						context.WriteSharedStrings(resourcesElement);
						context.WriteBrushes(resourcesElement);
						context.WriteImages(resourcesElement);

						// Keep the name assigned to the copy
						XAttribute nameAttribute = sheetElement.Attribute("Name");
						if (nameAttribute != null)
							nameAttribute.Remove();

						// The resources are read into a fresh context of the target workbook
						// before LoadFromXml, so the sheet element can refer to them.
						context = new XmlContext(copy.workbook, null, XmlContext.LatestFormat);
						context.ReadSharedStrings(resourcesElement);
						context.ReadBrushes(resourcesElement);
						context.ReadImages(resourcesElement);
						copy.LoadFromXml(sheetElement, context);

						copy.EndInit();
						copy.IsLoading = false;
					}
				}
				catch
				{
					target.CancelCompositeOperation();
					return false;
				}
			}

			return true;
		}

		#endregion

		#region Update suspension and change tracking

		/// <summary>
		/// Not reentrant: a second SuspendUpdates before ResumeUpdates throws, as does resuming
		/// when not suspended.
		/// </summary>
		internal void SuspendUpdates()
		{
			if (updatesSuspended)
				throw new InvalidOperationException();

			updatesSuspended = true;
		}

		internal void ResumeUpdates()
		{
			if (!updatesSuspended)
				throw new InvalidOperationException();

			updatesSuspended = false;

			// Reports the bounding box of all cells changed while suspended as one range. For
			// example, cells at (2,5) and (4,1) give columns 2..4 and rows 1..5.
			if (cellChanges.Count > 0)
			{
				int left = int.MaxValue;
				int top = int.MaxValue;
				int right = int.MinValue;
				int bottom = int.MinValue;

				foreach (CellStorage cell in cellChanges)
				{
					left = Math.Min(left, cell.Column);
					top = Math.Min(top, cell.Row);
					right = Math.Max(right, cell.Column);
					bottom = Math.Max(bottom, cell.Row);
				}

				RaiseCellsUpdated(new CellRef(left, top, right, bottom, name));
				cellChanges.Clear();
			}
		}

		TrackChangesCommand ICanTrackChanges.TrackChanges()
		{
			return TrackChanges();
		}

		/// <summary>
		/// Returns null when undo is disabled. Callers wrap it in using, which accepts a null
		/// resource.
		/// </summary>
		internal TrackChangesCommand TrackChanges()
		{
			if (!workbook.UndoEnabled)
				return null;

			return new ChangeWorksheetCommand(workbook, this);
		}

		/// <summary>
		/// Connect and Disconnect must alternate. Each Connect adds one more subscription to the
		/// workbook event.
		/// </summary>
		internal void Disconnect()
		{
			disconnected = true;
			workbook.PropertyValueChanged -= OnWorkbookPropertyValueChanged;
		}

		internal void Connect()
		{
			disconnected = false;
			workbook.PropertyValueChanged += OnWorkbookPropertyValueChanged;
		}

		/// <summary>
		/// Guards Copy and Move once the sheet has been taken out of its workbook.
		/// </summary>
		internal void CheckConnected()
		{
			if (disconnected)
				throw new InvalidOperationException("The worksheet no longer belongs to a workbook.");
		}

		void OnWorkbookPropertyValueChanged(object sender, PropertyEventArgs e)
		{
			// A locale change only resets cached values of the cells, while a FormulaCulture
			// change resets each cell's value. Both are re-raised as this sheet's own property
			// events.
			if (e.PropertyName == "Locale")
			{
				foreach (CellStorage cell in cellData)
					cell.ResetCachedValues();

				NotifyPropertyValueChanged("Locale", e.OldValue, e.NewValue);
				NotifyPropertyChanged("Locale");
				return;
			}

			if (e.PropertyName == "FormulaCulture")
			{
				foreach (CellStorage cell in cellData)
					cell.ResetValue();

				NotifyPropertyValueChanged("FormulaCulture", e.OldValue, e.NewValue);
				NotifyPropertyChanged("FormulaCulture");
			}
		}

		#endregion

		#region CLR properties and events

		/// <summary>
		/// Occurs when the value of a property has changed.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The <c>PropertyChanged</c> event notifies the observer that a property of the <c>Worksheet</c> object
		/// is about to change or has changed. The <c>PropertyChanged</c> event is raised when a <c>Worksheet</c> property
		/// is changed by some source other than the observer. <c>PropertyChanged</c> has an event data class
		/// associated with it (the <see cref="PropertyEventArgs"/> class). This class provides information about
		/// the old and the new property value.
		/// </para>
		/// <para>
		/// Use the <see cref="PropertyChanged" /> event to track changes to certain cell properties
		/// (such as column width, row height or worksheet name) and perform custom action when
		/// the particular property changes.
		/// </para>
		/// </remarks>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref = "PropertyChanged" /> event.
		/// </summary>
		/// <param name = "e">The event data.</param>
		protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		void NotifyPropertyChanged(string propertyName)
		{
			OnPropertyChanged(
				new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Occurs when the value of a property has changed.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The <c>PropertyValueChanged</c> event notifies the observer that a property of the <c>Worksheet</c> object
		/// is about to change or has changed. The <c>PropertyValueChanged</c> event is raised when a <c>Worksheet</c> property
		/// is changed by some source other than the observer. <c>PropertyValueChanged</c> has an event data class
		/// associated with it (the <see cref="PropertyEventArgs"/> class). This class provides information about
		/// the old and the new property value.
		/// </para>
		/// <para>
		/// Use the <see cref="PropertyValueChanged" /> event to track changes to certain cell properties
		/// (such as column width, row height or worksheet name) and perform custom action when
		/// the particular property changes.
		/// </para>
		/// </remarks>
		public event EventHandler<PropertyEventArgs> PropertyValueChanged;

		/// <summary>
		/// Raises the <see cref = "PropertyValueChanged" /> event.
		/// </summary>
		/// <param name = "e">The event data.</param>
		protected virtual void OnPropertyValueChanged(PropertyEventArgs e)
		{
			if (PropertyValueChanged != null)
				PropertyValueChanged(this, e);
		}

		void NotifyPropertyValueChanged(string propertyName, object oldValue, object newValue)
		{
			// A name or formula culture change drops the cached column and row counts.
			if (propertyName == "Name" || propertyName == "FormulaCulture")
			{
				columnCount = null;
				rowCount = null;
			}

			OnPropertyValueChanged(
				new PropertyEventArgs(propertyName, oldValue, newValue));
		}



		/// <summary>
		/// Occurs when a worksheet cell is modified.
		/// </summary>
		/// <remarks>
		/// <c>CellChanging</c> notifies the client application that a cell value is about to
		/// change. The <c>CellChanging</c> event handler will report the cell object and the new value,
		/// but will not report the old value. The validation event handler can cancel the
		/// modification of the cell, or verify the new value and accept it if valid.
		/// </remarks>
		public event EventHandler<CellValidationEventArgs> CellChanging;

		/// <summary>
		/// Raises the <see cref = "CellChanging" /> event.
		/// </summary>
		/// <param name = "e">The event data.</param>
		protected virtual void OnCellChanging(CellValidationEventArgs e)
		{
			if (CellChanging != null)
				CellChanging(this, e);
		}

		internal bool ShouldRaiseCellChanging()
		{
			return CellChanging != null;
		}

		/// <summary>
		/// With no handler the change is always accepted. A handler cancels it through Cancel.
		/// </summary>
		internal bool ConfirmCellChanging(Cell cell, object newData)
		{
			if (CellChanging == null) return true;

			CellValidationEventArgs args =
				new CellValidationEventArgs(cell, newData);

			OnCellChanging(args);

			return !args.Cancel;
		}

		/// <summary>
		/// A null storage is accepted without raising the event. Handlers receive the Cell wrapper
		/// at the storage's position.
		/// </summary>
		internal bool ConfirmCellChanging(CellStorage cell, object newData)
		{
			if (CellChanging == null) return true;
			if (cell == null) return true;

			CellValidationEventArgs args =
				new CellValidationEventArgs(cells[cell.Column, cell.Row], newData);

			OnCellChanging(args);

			return !args.Cancel;
		}



		/// <summary>
		/// Occurs when a cell is modified, after all validations have been performed.
		/// </summary>
		/// <remarks>
		/// <c>CellChanged</c> notifies the client application that a cell value has been
		/// modified. The <c>CellChanged</c> event handler will report both the old and the
		/// new value of the cell. The <c>CellChanged</c> notifications will be raised when
		/// the cell value was modified as a result of user interaction (data input), program
		/// customization of the worksheet data, or a recalculation of a depending cell.
		/// </remarks>
		public event EventHandler<CellChangedEventArgs> CellChanged;

		/// <summary>
		/// Raises the <see cref = "CellChanged" /> event.
		/// </summary>
		/// <param name = "e">The event data.</param>
		protected virtual void OnCellChanged(CellChangedEventArgs e)
		{
			if (CellChanged != null)
				CellChanged(this, e);
		}

		/// <summary>
		/// Not raised while the sheet is loading.
		/// </summary>
		internal void RaiseCellChanged(Cell cell, object oldData, object newData)
		{
			if (IsLoading) return;

			OnCellChanged(new CellChangedEventArgs(cell, oldData, newData));
		}


		internal event EventHandler<CellStorageEventArgs> CellUpdated;
		
		internal virtual void OnCellUpdated(CellStorageEventArgs e)
		{
			if (CellUpdated != null)
				CellUpdated(this, e);
		}

		/// <summary>
		/// Inside BeginInit/EndInit single-cell updates are neither raised nor queued. Under
		/// SuspendUpdates they are gathered into cellChanges for one range event.
		/// </summary>
		internal void RaiseCellUpdated(CellStorage cell)
		{
			if (suspendCounter == 0)
			{
				if (updatesSuspended)
				{
					cellChanges.Add(cell);
					return;
				}

				OnCellUpdated(new CellStorageEventArgs(cell));
			}
		}


		internal event EventHandler<CellRangeEventArgs> CellsUpdated;
		
		internal virtual void OnCellsUpdated(CellRangeEventArgs e)
		{
			if (CellsUpdated != null)
				CellsUpdated(this, e);
		}

		/// <summary>
		/// Dropped while inside BeginInit/EndInit, like RaiseCellUpdated.
		/// </summary>
		internal void RaiseCellsUpdated(CellRef cellRef)
		{
			if (suspendCounter == 0)
			{
				OnCellsUpdated(new CellRangeEventArgs(cellRef));
			}
		}


		internal event EventHandler<CellsEventArgs> CellsClearing;

		internal virtual void OnCellsClearing(CellsEventArgs e)
		{
			if (CellsClearing != null)
				CellsClearing(this, e);
		}

		internal void RaiseCellsClearing(IEnumerable<CellStorage> cells)
		{
			OnCellsClearing(new CellsEventArgs(cells));
		}



		/// <summary>
		/// Occurs after <see cref="WorksheetCells.Clear"/> has been called for the worksheet.
		/// </summary>
		public event EventHandler CellsCleared;

		/// <summary>
		/// Raises the <see cref = "CellsCleared" /> event.
		/// </summary>
		/// <param name = "e">The event data.</param>
		protected virtual void OnCellsCleared(EventArgs e)
		{
			if (CellsCleared != null)
				CellsCleared(this, e);
		}

		internal void RaiseCellsCleared()
		{
			OnCellsCleared(EventArgs.Empty);
		}



		internal event EventHandler<CellsInsertedEventArgs> CellsInserted;

		internal virtual void OnCellsInserted(CellsInsertedEventArgs e)
		{
			if (CellsInserted != null)
				CellsInserted(this, e);
		}

		internal void RaiseCellsInserted(
			CellRef cellRef, PushDirection direction,
			IEnumerable<PlainRegion> oldCellRegions,
			IEnumerable<PlainRegion> newCellRegions,
			IEnumerable<PlainRegion> oldColumnRegions,
			IEnumerable<PlainRegion> newColumnRegions,
			IEnumerable<PlainRegion> oldRowRegions,
			IEnumerable<PlainRegion> newRowRegions
			)
		{
			OnCellsInserted(new CellsInsertedEventArgs(
				cellRef, direction,
				oldCellRegions, newCellRegions,
				oldColumnRegions, newColumnRegions,
				oldRowRegions, newRowRegions
				));
		}

		/// <summary>
		/// Callers check these before gathering the costly before-and-after data that the matching
		/// Raise method needs.
		/// </summary>
		internal bool ShouldRaiseCellsInserted()
		{
			return CellsInserted != null;
		}




		internal event EventHandler<CellsRemovedEventArgs> CellsRemoved;

		internal virtual void OnCellsRemoved(CellsRemovedEventArgs e)
		{
			if (CellsRemoved != null)
				CellsRemoved(this, e);
		}

		internal void RaiseCellsRemoved(
			CellRef cellRef, ShiftDirection direction,
			IEnumerable<CellStorage> deletedCells,
			List<Pair<CellStorage, object>> originalCellData,
			List<Pair<InteractiveObject, object>> originalObjectData,
			List<Pair<CellRange, CellRef>> originalMergedCellData,
			List<Pair<int, CellRange>> deletedMergedCellData,
			List<Pair<NamedRange, CellRef>> originalNamedRangeData,
			IEnumerable<PlainRegion> oldCellRegions,
			IEnumerable<PlainRegion> newCellRegions,
			IEnumerable<PlainRegion> oldColumnRegions,
			IEnumerable<PlainRegion> newColumnRegions,
			IEnumerable<PlainRegion> oldRowRegions,
			IEnumerable<PlainRegion> newRowRegions
			, List<CellAnnotation> oldAnnotations
			)
		{
			OnCellsRemoved(new CellsRemovedEventArgs(
				cellRef, direction,
				deletedCells,
				originalCellData, originalObjectData,
				originalMergedCellData, deletedMergedCellData,
				originalNamedRangeData,
				oldCellRegions, newCellRegions,
				oldColumnRegions, newColumnRegions,
				oldRowRegions, newRowRegions
				, oldAnnotations
				));
		}

		internal bool ShouldRaiseCellsRemoved()
		{
			return CellsRemoved != null;
		}




		internal event EventHandler<CellsMovedEventArgs> CellsMoved;

		internal virtual void OnCellsMoved(CellsMovedEventArgs e)
		{
			if (CellsMoved != null)
				CellsMoved(this, e);
		}

		internal void RaiseCellsMoved(
			int sourceColumn, int sourceRow, int width, int height,
			int targetColumn, int targetRow,
			List<Pair<CellStorage, object>> originalCellData,
			IEnumerable<CellStorage> deletedCells,
			List<Pair<InteractiveObject, object>> originalObjectData,
			List<Pair<CellRange, CellRef>> originalMergedCellData,
			List<Pair<int, CellRange>> deletedMergedCellData,
			List<Pair<NamedRange, CellRef>> originalNamedRangeData,
			HashSet<PlainRegion> oldCellRegions,
			HashSet<PlainRegion> newCellRegions
			, List<CellAnnotation> oldAnnotations
			)
		{
			OnCellsMoved(new CellsMovedEventArgs(
				sourceColumn, sourceRow, width, height,
				targetColumn, targetRow,
				originalCellData, deletedCells,
				originalObjectData,
				originalMergedCellData, deletedMergedCellData,
				originalNamedRangeData,
				oldCellRegions, newCellRegions
				, oldAnnotations
				));
		}

		internal bool ShouldRaiseCellsMoved()
		{
			return CellsMoved != null;
		}


		internal event EventHandler<CellsSortedEventArgs> CellsSorted;

		internal virtual void OnCellsSorted(CellsSortedEventArgs e)
		{
			if (CellsSorted != null)
				CellsSorted(this, e);
		}

		internal void RaiseCellsSorted(Dictionary<CellStorage, Pair<int, int>> changedCells, SortDirection direction)
		{
			OnCellsSorted(new CellsSortedEventArgs(changedCells, direction));
		}




		/// <summary>
		/// Occurs when a worksheet column is modified.
		/// </summary>
		public event EventHandler<ColumnChangedEventArgs> ColumnChanged;

		/// <summary>
		/// Raises the <see cref = "ColumnChanged" /> event.
		/// </summary>
		/// <param name = "e">The event data.</param>
		protected virtual void OnColumnChanged(ColumnChangedEventArgs e)
		{
			if (ColumnChanged != null)
				ColumnChanged(this, e);
		}

		internal void RaiseColumnChanged(Column column, string propertyName, object oldValue, object newValue)
		{
			OnColumnChanged(new ColumnChangedEventArgs(column, propertyName, oldValue, newValue));
			if (propertyName == "IsHidden")
			{
				if (!columnVisibilityUpdate && !IsLoading)
				{
					// Stops nested handling while the outline's own columns are hidden or shown
					// below. If those IsHidden assignments raise this method again, they are not
					// treated as outline toggles.
					columnVisibilityUpdate = true;

					bool isHidden = (bool)newValue;

					// A column directly after an explicit outline controls that outline. Hiding it
					// hides the whole outline; showing it expands the outline again, leaving
					// collapsed sub-outlines hidden. Only the first matching outline is handled.
					foreach (Outline outline in GetColumnOutlines())
					{
						if (outline.End == column.Index - 1 && !outline.IsImplicit)
						{
							if (isHidden)
								columns[outline.Start, outline.End].IsHidden = true;
							else
								ExpandColumnOutline(outline);

							break;
						}
					}

					columnVisibilityUpdate = false;
				}
			}
		}

		internal void ExpandColumnOutline(Outline outline)
		{
			int startIndex = outline.Start;
			startIndex = ExpandInnerColumnOutlines(startIndex, outline);

			if (startIndex <= outline.End)
				columns[startIndex, outline.End].IsHidden = false;
		}

		/// <summary>
		/// Walks the sub-outlines in order and returns the first column index not yet dealt with. A
		/// collapsed sub-outline keeps its columns hidden, and only the gap before it is shown. For
		/// example, outline 0..9 with collapsed sub-outline 3..5 shows columns 0..2 here and
		/// returns 6, and the caller then shows 6..9.
		/// </summary>
		int ExpandInnerColumnOutlines(int startIndex, Outline outline)
		{
			for (int s = 0; s < outline.SubOutlines.Count; s++)
			{
				Outline subOutline = outline.SubOutlines[s];

				// The collapsed flag of an outline lives on the column right after its End. An
				// implicit or non-collapsed sub-outline is entered recursively so its own
				// collapsed children stay hidden.
				if (subOutline.IsImplicit || !columns[subOutline.End + 1].IsCollapsed)
				{
					startIndex = ExpandInnerColumnOutlines(startIndex, subOutline);
				}
				else
				{
					if (startIndex < subOutline.Start)
						columns[startIndex, subOutline.Start - 1].IsHidden = false;

					startIndex = subOutline.End + 1;
				}
			}

			return startIndex;
		}




		/// <summary>
		/// Occurs when one or more worksheet columns are inserted.
		/// </summary>
		internal event EventHandler<ColumnsEventArgs> ColumnsInserted;

        /// <summary>
        /// Raises the <see cref = "ColumnsInserted" /> event.
        /// </summary>
        /// <param name = "e">The event data.</param>
        internal virtual void OnColumnsInserted(ColumnsEventArgs e)
		{
			if (ColumnsInserted != null)
				ColumnsInserted(this, e);
		}

		internal void RaiseColumnsInserted(
			int index, int count,
			IEnumerable<PlainRegion> oldCellRegions,
			IEnumerable<PlainRegion> newCellRegions,
			IEnumerable<PlainRegion> oldColumnRegions,
			IEnumerable<PlainRegion> newColumnRegions,
			object originalAutoFilter)
		{
			OnColumnsInserted(new ColumnsEventArgs(
				index, count,
				oldCellRegions, newCellRegions,
				oldColumnRegions, newColumnRegions,
				originalAutoFilter));
			// The outline cache is dropped after the handlers run. A handler that reads outlines
			// during the event gets the list built before the insertion.
			outlinesColumn = null;
		}

		internal bool ShouldRaiseColumnsInserted()
		{
			return ColumnsInserted != null;
		}



		internal event EventHandler<ColumnsRemovedEventArgs> ColumnsRemoved;

		internal virtual void OnColumnsRemoved(ColumnsRemovedEventArgs e)
		{
			if (ColumnsRemoved != null)
				ColumnsRemoved(this, e);
		}

		internal void RaiseColumnsRemoved(
			int index, int count,
			IEnumerable<CellStorage> deletedCells,
			IEnumerable<ColumnStorage> deletedColumns,
			List<Pair<CellStorage, object>> originalCellData,
			List<Pair<InteractiveObject, object>> originalObjectData,
			List<Pair<CellRange, CellRef>> originalMergedCellData,
			List<Pair<int, CellRange>> deletedMergedCellData,
			List<Pair<NamedRange, CellRef>> originalNamedRangeData,
			IEnumerable<PlainRegion> oldCellRegions,
			IEnumerable<PlainRegion> newCellRegions,
			IEnumerable<PlainRegion> oldColumnRegions,
			IEnumerable<PlainRegion> newColumnRegions 
			, List<CellAnnotation> oldAnnotations 
			, object originalAutoFilter)
		{
			OnColumnsRemoved(new ColumnsRemovedEventArgs(
				index, count, deletedCells, deletedColumns,
				originalCellData, originalObjectData,
				originalMergedCellData, deletedMergedCellData,
				originalNamedRangeData,
				oldCellRegions, newCellRegions,
				oldColumnRegions, newColumnRegions 
				, oldAnnotations
				, originalAutoFilter));
			outlinesColumn = null;
		}

		internal bool ShouldRaiseColumnsRemoved()
		{
			return ColumnsRemoved != null;
		}


		/// <summary>
		/// Occurs when one or more worksheet columns are moved.
		/// </summary>
		internal event EventHandler<ColumnsMovedEventArgs> ColumnsMoved;

        /// <summary>
        /// Raises the <see cref = "ColumnsMoved" /> event.
        /// </summary>
        /// <param name = "e">The event data.</param>
        internal virtual void OnColumnsMoved(ColumnsMovedEventArgs e)
		{
			if (ColumnsMoved != null)
				ColumnsMoved(this, e);
		}

		internal void RaiseColumnsMoved(
			int index, int count, int target,
			List<Pair<CellStorage, object>> originalCellData,
			List<Pair<InteractiveObject, object>> originalObjectData,
			List<Pair<CellRange, CellRef>> originalMergedCellData,
			List<Pair<NamedRange, CellRef>> originalNamedRangeData,
			IEnumerable<PlainRegion> oldCellRegions,
			IEnumerable<PlainRegion> newCellRegions,
			IEnumerable<PlainRegion> oldColumnRegions,
			IEnumerable<PlainRegion> newColumnRegions,
			object originalAutoFilter)
		{
			OnColumnsMoved(new ColumnsMovedEventArgs(
				index, count, target,
				originalCellData, originalObjectData,
				originalMergedCellData, originalNamedRangeData,
				oldCellRegions, newCellRegions,
				oldColumnRegions, newColumnRegions,
				originalAutoFilter));
			outlinesColumn = null;
		}

		internal bool ShouldRaiseColumnsMoved()
		{
			return ColumnsMoved != null;
		}




		/// <summary>
		/// Occurs when a worksheet row is modified.
		/// </summary>
		public event EventHandler<RowChangedEventArgs> RowChanged;

        /// <summary>
        /// Raises the <see cref = "RowChanged" /> event.
        /// </summary>
        /// <param name = "e">The event data.</param>
        protected virtual void OnRowChanged(RowChangedEventArgs e)
		{
			if (RowChanged != null)
				RowChanged(this, e);
		}

		internal void RaiseRowChanged(Row row, string propertyName, object oldValue, object newValue)
		{
			OnRowChanged(new RowChangedEventArgs(row, propertyName, oldValue, newValue));
			if (propertyName == "IsHidden")
			{
				if (!rowVisibilityUpdate && !IsLoading)
				{
					rowVisibilityUpdate = true;

					bool isHidden = (bool)newValue;

					foreach (Outline outline in GetRowOutlines())
					{
						if (outline.End == row.Index - 1 && !outline.IsImplicit)
						{
							if (isHidden)
								rows[outline.Start, outline.End].IsHidden = true;
							else
								ExpandRowOutline(outline);

							break;
						}
					}

					rowVisibilityUpdate = false;
				}
			}
		}

		internal void ExpandRowOutline(Outline outline)
		{
			int startIndex = outline.Start;
			startIndex = ExpandInnerRowOutlines(startIndex, outline);

			if (startIndex <= outline.End)
				rows[startIndex, outline.End].IsHidden = false;
		}

		int ExpandInnerRowOutlines(int startIndex, Outline outline)
		{
			for (int s = 0; s < outline.SubOutlines.Count; s++)
			{
				Outline subOutline = outline.SubOutlines[s];

				if (subOutline.IsImplicit || !rows[subOutline.End + 1].IsCollapsed)
				{
					startIndex = ExpandInnerRowOutlines(startIndex, subOutline);
				}
				else
				{
					if (startIndex < subOutline.Start)
						rows[startIndex, subOutline.Start - 1].IsHidden = false;

					startIndex = subOutline.End + 1;
				}
			}

			return startIndex;
		}


		/// <summary>
		/// Occurs when one or more worksheet rows are inserted.
		/// </summary>
		internal event EventHandler<RowsEventArgs> RowsInserted;

        /// <summary>
        /// Raises the <see cref = "RowsInserted" /> event.
        /// </summary>
        /// <param name = "e">The event data.</param>
        internal virtual void OnRowsInserted(RowsEventArgs e)
		{
			if (RowsInserted != null)
				RowsInserted(this, e);
		}

		internal void RaiseRowsInserted(
			int index, int count,
			IEnumerable<PlainRegion> oldCellRegions,
			IEnumerable<PlainRegion> newCellRegions,
			IEnumerable<PlainRegion> oldRowRegions,
			IEnumerable<PlainRegion> newRowRegions,
			object originalAutoFilter)
		{
			OnRowsInserted(new RowsEventArgs(
				index, count,
				oldCellRegions, newCellRegions,
				oldRowRegions, newRowRegions,
				originalAutoFilter));
			outlinesRow = null;
		}

		internal bool ShouldRaiseRowsInserted()
		{
			return RowsInserted != null;
		}



		internal event EventHandler<RowsRemovedEventArgs> RowsRemoved;

		internal virtual void OnRowsRemoved(RowsRemovedEventArgs e)
		{
			if (RowsRemoved != null)
				RowsRemoved(this, e);
		}

		internal void RaiseRowsRemoved(
			int index, int count,
			IEnumerable<CellStorage> deletedCells,
			IEnumerable<RowStorage> deletedRows,
			List<Pair<CellStorage, object>> originalCellData,
			List<Pair<InteractiveObject, object>> originalObjectData,
			List<Pair<CellRange, CellRef>> originalMergedCellData,
			List<Pair<int, CellRange>> deletedMergedCellData,
			List<Pair<NamedRange, CellRef>> originalNamedRangeData,
			IEnumerable<PlainRegion> oldCellRegions,
			IEnumerable<PlainRegion> newCellRegions,
			IEnumerable<PlainRegion> oldRowRegions,
			IEnumerable<PlainRegion> newRowRegions
			, List<CellAnnotation> oldAnnotations
			, object originalAutoFilter)
		{
			OnRowsRemoved(new RowsRemovedEventArgs(
				index, count, deletedCells, deletedRows,
				originalCellData, originalObjectData,
				originalMergedCellData, deletedMergedCellData,
				originalNamedRangeData,
				oldCellRegions, newCellRegions,
				oldRowRegions, newRowRegions
				, oldAnnotations
				, originalAutoFilter));
			outlinesRow = null;
		}

		internal bool ShouldRaiseRowsRemoved()
		{
			return RowsRemoved != null;
		}


		/// <summary>
		/// Occurs when one or more worksheet rows are moved.
		/// </summary>
		internal event EventHandler<RowsMovedEventArgs> RowsMoved;

        /// <summary>
        /// Raises the <see cref = "RowsMoved" /> event.
        /// </summary>
        /// <param name = "e">The event data.</param>
        internal virtual void OnRowsMoved(RowsMovedEventArgs e)
		{
			if (RowsMoved != null)
				RowsMoved(this, e);
		}

		internal void RaiseRowsMoved(
			int index, int count, int target,
			List<Pair<CellStorage, object>> originalCellData,
			List<Pair<InteractiveObject, object>> originalObjectData,
			List<Pair<CellRange, CellRef>> originalMergedCellData,
			List<Pair<NamedRange, CellRef>> originalNamedRangeData,
			IEnumerable<PlainRegion> oldCellRegions,
			IEnumerable<PlainRegion> newCellRegions,
			IEnumerable<PlainRegion> oldRowRegions,
			IEnumerable<PlainRegion> newRowRegions,
			object originalAutoFilter)
		{
			OnRowsMoved(new RowsMovedEventArgs(
				index, count, target,
				originalCellData, originalObjectData,
				originalMergedCellData, originalNamedRangeData,
				oldCellRegions, newCellRegions,
				oldRowRegions, newRowRegions,
				originalAutoFilter));
			outlinesRow = null;
		}

		internal bool ShouldRaiseRowsMoved()
		{
			return RowsMoved != null;
		}




		/// <summary>
		/// Occurs after a <see cref="Worksheet"/> has completed initialization in the designer
		/// or was loaded from a file.
		/// </summary>
		internal event EventHandler InitializationCompleted;

        /// <summary>
        /// Raises the <see cref = "InitializationCompleted" /> event.
        /// </summary>
        /// <param name = "e">The event data.</param>
        internal virtual void OnInitializationCompleted(EventArgs e)
		{
			if (InitializationCompleted != null)
				InitializationCompleted(this, e);
		}


		internal event EventHandler<StyleChangedEventArgs> CellStyleChanged;

		internal virtual void OnCellStyleChanged(StyleChangedEventArgs e)
		{
			if (CellStyleChanged != null)
				CellStyleChanged(this, e);
		}

		internal void RaiseCellStyleChanged(
			IEnumerable<PlainRegion> oldCellRegions,
			IEnumerable<PlainRegion> newCellRegions)
		{
			OnCellStyleChanged(new StyleChangedEventArgs(
				oldCellRegions, newCellRegions,
				null, null, null, null));
		}

		internal bool ShouldRaiseCellStyleChanged()
		{
			return CellStyleChanged != null;
		}


		/// <summary>
		/// Occurs when the style of a column has changed.
		/// </summary>
		internal event EventHandler<StyleChangedEventArgs> ColumnStyleChanged;

        /// <summary>
        /// Raises the <see cref = "ColumnStyleChanged" /> event.
        /// </summary>
        /// <param name = "e">The event data.</param>
        internal virtual void OnColumnStyleChanged(StyleChangedEventArgs e)
		{
			if (ColumnStyleChanged != null)
				ColumnStyleChanged(this, e);
		}

		internal void RaiseColumnStyleChanged(
			IEnumerable<PlainRegion> oldColumnRegions,
			IEnumerable<PlainRegion> newColumnRegions)
		{
			OnColumnStyleChanged(new StyleChangedEventArgs(
				null, null,
				oldColumnRegions, newColumnRegions,
				null, null));
		}

		/// <summary>
		/// True when any outline, explicit or implicit, ends on the column just before the index.
		/// </summary>
		bool IsColumnCollapsed(int index)
		{
			foreach (Outline outline in GetColumnOutlines())
			{
				if (outline.End == index - 1)
					return true;
			}
			return false;
		}

		internal bool ShouldRaiseColumnStyleChanged()
		{
			return ColumnStyleChanged != null;
		}


		internal event EventHandler NotifyColumnStyleChanged;

		internal virtual void OnNotifyColumnStyleChanged(EventArgs e)
		{
			if (NotifyColumnStyleChanged != null)
				NotifyColumnStyleChanged(this, e);

			columnCount = null;
		}

		internal void RaiseNotifyColumnStyleChanged()
		{
			OnNotifyColumnStyleChanged(EventArgs.Empty);
			// Drops the outline cache before GetColumnOutlines below, so the flags are recomputed
			// from the current column styles.
			outlinesColumn = null;

			// Recomputes IsCollapsedInternal for every styled column from the hidden state of the
			// column before it. This is skipped while an outline toggle is under way, because that
			// toggle is itself changing IsHidden.
			if (!columnVisibilityUpdate)
			{
				HashSet<Column> collapsed = new HashSet<Column>();
				HashSet<Column> expanded = new HashSet<Column>();
				
				// Clear collapse flag from columns, which had it previously
				foreach (ColumnStorage colStyle in colStyles)
				{
					// Column 0 has no column before it and so can never carry the flag.
					if (colStyle.Index == 0)
						continue;

					bool hidden = columns[colStyle.Index - 1].IsHidden;
					if (colStyle.IsCollapsed)
					{
						if (!hidden || !IsColumnCollapsed(colStyle.Index))
							collapsed.Add(columns[colStyle.Index]);
					}
					else if (hidden)
						expanded.Add(columns[colStyle.Index]);
				}

				// Set collapse flag to all columns, which are outlined endings
				foreach (Outline outline in GetColumnOutlines())
				{
					// The flag goes on the column after an outline whose last column is hidden.
					// The bound keeps End + 1 inside the column range.
					if (columns[outline.End].IsHidden && outline.End < columns.Count - 1)
					{
						expanded.Add(columns[outline.End + 1]);
					}
				}

				// Flags are cleared before they are set, so a column found in both sets ends up
				// flagged.
				foreach (Column col in collapsed)
					columns[col.Index].IsCollapsedInternal = false;

				foreach (Column col in expanded)
					columns[col.Index].IsCollapsedInternal = true;
			}
		}

		/// <summary>
		/// Occurs when the style of a row has changed.
		/// </summary>
		internal event EventHandler<StyleChangedEventArgs> RowStyleChanged;

        /// <summary>
        /// Raises the <see cref = "RowStyleChanged" /> event.
        /// </summary>
        /// <param name = "e">The event data.</param>
        internal virtual void OnRowStyleChanged(StyleChangedEventArgs e)
		{
			if (RowStyleChanged != null)
				RowStyleChanged(this, e);
		}

		internal void RaiseRowStyleChanged(
			IEnumerable<PlainRegion> oldRowRegions,
			IEnumerable<PlainRegion> newRowRegions)
		{
			OnRowStyleChanged(new StyleChangedEventArgs(
				null, null,
				null, null,
				oldRowRegions, newRowRegions));
		}

		bool IsRowCollapsed(int index)
		{
			foreach (Outline outline in GetRowOutlines())
			{
				if (outline.End == index - 1)
					return true;
			}
			return false;
		}

		internal bool ShouldRaiseRowStyleChanged()
		{
			return RowStyleChanged != null;
		}


		internal event EventHandler NotifyRowStyleChanged;

		internal virtual void OnNotifyRowStyleChanged(EventArgs e)
		{
			if (NotifyRowStyleChanged != null)
				NotifyRowStyleChanged(this, e);

			rowCount = null;
		}

		internal void RaiseNotifyRowStyleChanged()
		{
			OnNotifyRowStyleChanged(EventArgs.Empty);
			outlinesRow = null;

			if (!rowVisibilityUpdate)
			{
				HashSet<Row> collapsed = new HashSet<Row>();
				HashSet<Row> expanded = new HashSet<Row>();

				// Clear collapse flag from rows, which had it previously
				foreach (RowStorage rowStyle in rowStyles)
				{
					if (rowStyle.Index == 0)
						continue;

					bool hidden = rows[rowStyle.Index - 1].IsHidden;
					if (rowStyle.IsCollapsed)
					{
						if (!hidden || !IsRowCollapsed(rowStyle.Index))
							collapsed.Add(rows[rowStyle.Index]);
					}
					else if (hidden)
						expanded.Add(rows[rowStyle.Index]);
				}

				// Set collapse flag to all rows, which are outlined endings
				foreach (Outline outline in GetRowOutlines())
				{
					if (rows[outline.End].IsHidden && outline.End < rows.Count - 1)
					{
						expanded.Add(rows[outline.End + 1]);
					}
				}

				foreach (Row row in collapsed)
					rows[row.Index].IsCollapsedInternal = false;

				foreach (Row row in expanded)
					rows[row.Index].IsCollapsedInternal = true;
			}
		}


		/// <summary>
		/// Occurs when a range of cells is merged.
		/// </summary>
		internal event EventHandler<CellRangeEventArgs> CellsMerged;

		void NotifyCellsMerged(CellRef cellRef)
		{
			OnCellsMerged(new CellRangeEventArgs(cellRef));
		}

		/// <summary>
		/// Raises the <see cref = "CellsMerged" /> event.
		/// </summary>
		/// <param name = "e">The event data.</param>
		internal virtual void OnCellsMerged(CellRangeEventArgs e)
		{
			if (CellsMerged != null)
				CellsMerged(this, e);
		}


		/// <summary>
		/// Occurs when a new object was added to the worksheet (a drawing object or a link button).
		/// </summary>
		internal event EventHandler<ObjectEventArgs> ObjectAdded;

        /// <summary>
        /// Raises the <see cref = "ObjectAdded" /> event.
        /// </summary>
        /// <param name = "e">The event data.</param>
        internal virtual void OnObjectAdded(ObjectEventArgs e)
		{
			if (ObjectAdded != null)
				ObjectAdded(this, e);
		}

		internal void RaiseObjectAdded(InteractiveObject obj)
		{
			OnObjectAdded(new ObjectEventArgs(obj));
		}





		/// <summary>
		/// Occurs when a drawing object was deleted.
		/// </summary>
		internal event EventHandler<ObjectEventArgs> ObjectRemoved;

        /// <summary>
        /// Raises the <see cref = "ObjectRemoved" /> event.
        /// </summary>
        /// <param name = "e">The event data.</param>
        internal virtual void OnObjectRemoved(ObjectEventArgs e)
		{
			if (ObjectRemoved != null)
				ObjectRemoved(this, e);
		}

		internal void RaiseObjectRemoved(InteractiveObject obj)
		{
			OnObjectRemoved(new ObjectEventArgs(obj));
		}




		/// <summary>
		/// Occurs when a property of a drawing object has changed.
		/// </summary>
		internal event EventHandler<ObjectChangedEventArgs> ObjectChanged;

        /// <summary>
        /// Raises the <see cref = "ObjectChanged" /> event.
        /// </summary>
        /// <param name = "e">The event data.</param>
        internal virtual void OnObjectChanged(ObjectChangedEventArgs e)
		{
			if (ObjectChanged != null)
				ObjectChanged(this, e);
		}

		internal void RaiseObjectChanged(object obj, string propertyName, object oldValue, object newValue)
		{
			OnObjectChanged(new ObjectChangedEventArgs(
				obj, propertyName, oldValue, newValue));
		}

		internal void RaiseObjectChanged(
			object obj, string propertyName,
			object oldValue, object newValue,
			object tag)
		{
			OnObjectChanged(new ObjectChangedEventArgs(
				obj, propertyName, oldValue, newValue,
				tag));
		}




		/// <summary>
		/// Occurs when a drawing object has lost or gained focus.
		/// </summary>
		internal event EventHandler<ObjectEventArgs> ObjectUpdated;

        /// <summary>
        /// Raises the <see cref = "ObjectUpdated" /> event.
        /// </summary>
        /// <param name = "e">The event data.</param>
        internal virtual void OnObjectUpdated(ObjectEventArgs e)
		{
			if (ObjectUpdated != null)
				ObjectUpdated(this, e);
		}

		internal void RaiseObjectUpdated(InteractiveObject obj)
		{
			OnObjectUpdated(new ObjectEventArgs(obj));
		}


		#endregion

		#region Event Handlers used by the UI

		/// <summary>
		/// Occurs when the data input in a cell does not match the cell data type.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The <c>ValidationFailed</c> event notifies the client application that the
		/// data input in one of the worksheet cells does not match the expected data type.
		/// The <c>ValidationFailed</c> event handler can verify the user input and report it
		/// valid, can substitute the invalid input with another value, or can disallow the data input.
		/// </para>
		/// </remarks>
		public event EventHandler<ValidationFailedEventArgs> ValidationFailed;

        /// <summary>
        /// Raises the <see cref = "ValidationFailed" /> event.
        /// </summary>
        /// <param name = "e">The event data.</param>
        protected virtual void OnValidationFailed(ValidationFailedEventArgs e)
		{
			if (ValidationFailed != null)
				ValidationFailed(this, e);
		}

		internal bool ConfirmValidationFailed(string data, Cell cell)
		{
			ValidationFailedEventArgs args =
				new ValidationFailedEventArgs(data, cell);

			OnValidationFailed(args);

			return args.AcceptInput;
		}



		internal event EventHandler<AutoFilterChangedEventArgs> AutoFilterChanged;

		internal virtual void OnAutoFilterChanged(AutoFilterChangedEventArgs e)
		{
			if (AutoFilterChanged != null)
				AutoFilterChanged(this, e);
		}

		internal void RaiseAutoFilterChanged(object oldState, object newState)
		{
			OnAutoFilterChanged(new AutoFilterChangedEventArgs(oldState, newState));
		}

#endregion

		#region Public members

		/// <summary>
		/// Deletes all data in the sheet.
		/// </summary>
		public void Clear()
		{
			// CellsClearing is raised before any data changes. The data is then nulled inside
			// BeginInit/EndInit so per-cell updates are batched. The cells are reported as changed
			// and removed before the storage is emptied, so the workbook still sees them.
			RaiseCellsClearing(cellData);

			BeginInit();

			foreach (CellStorage cell in cellData)
				cell.Data = null;

			EndInit();

			UpdateCells(null, cellData, cellData);

			cellData.Clear();

			RaiseCellsCleared();
		}

		/// <summary>
		/// Outside BeginInit/EndInit, changes go straight to the workbook. Inside, they are merged
		/// into the pending sets and passed on by the outermost EndInit. changedCells must not be
		/// null here, because HashSet.UnionWith throws on null.
		/// </summary>
		internal void UpdateCells(IEnumerable<CellRef> movedCells, IEnumerable<CellStorage> changedCells, IEnumerable<CellStorage> removedCells)
		{
			if (suspendCounter == 0)
			{
				workbook.UpdateCells(this, movedCells, changedCells, removedCells);

				// Only removals can shrink the used area, so dimensions are recomputed just then.
				// Count() enumerates the whole sequence.
				if (removedCells != null && removedCells.Count() > 0)
					cellData.UpdateDimensions();
			}
			else
			{
				if (movedCells != null)
					this.changedCellRefs.UnionWith(movedCells);
				this.changedCells.UnionWith(changedCells);
				if (removedCells != null)
					this.removedCells.UnionWith(removedCells);
			}
		}

		/// <summary>
		/// A cell that became empty is handled as both changed and removed.
		/// </summary>
		internal void UpdateCell(CellStorage cell)
		{
			if (suspendCounter == 0)
			{
				workbook.UpdateCell(this, cell);

				if (cell.IsEmpty)
					cellData.UpdateDimensions();
			}
			else
			{
				// Queued as removed so that the flush in EndInit also recomputes dimensions.
				if (cell.IsEmpty)
					this.removedCells.Add(cell);
				this.changedCells.Add(cell);
			}
		}

		/// <summary>
		/// Merges the specified cell range.
		/// </summary>
		/// <param name="range">A <see cref="Spreadsheet.CellRange"/> that identifies a range
		/// of cells to merge.</param>
		/// <returns><b>true</b> if the specified range of cells was successfully merged,
		/// <b>false</b> otherwise.</returns>
		public bool Merge(CellRange range)
		{
			// A single cell cannot be merged.
			if (range.CellRef.IsPoint)
				return false;

			// Cannot merge ranges that intersect with other merged cell ranges,
			// but are not contained completely in them
			foreach (CellRange mergedRange in mergedCells)
			{
				if (range.Intersects(mergedRange))
				{
					if (!range.Contains(mergedRange))
						return false;
				}
			}

			using (workbook.StartCompositeOperation())
			{
				// Remove any ranges that are inside the new merged range
				int index = 0;
				// The index advances only when nothing was removed, because RemoveAt shifts the
				// later items down.
				while (index < mergedCells.Count)
				{
					if (range.Contains(mergedCells[index]))
						mergedCells.RemoveAt(index);
					else ++index;
				}

				// Add the new merged range
				mergedCells.Add(range);
			}

			// Raised after the composite operation has been closed.
			NotifyCellsMerged(range.CellRef);

			return true;
		}

		/// <summary>
		/// Merges the range of cells with the specified address.
		/// </summary>
		/// <param name="range">A <see cref="System.String"/> that identifies the
		/// address of a cell range to merge.</param>
		/// <returns><b>true</b> if the specified range of cells was successfully merged,
		/// <b>false</b> otherwise.</returns>
		/// <exception cref="System.FormatException"><b>range</b> is not a valid range address.</exception>
		public bool Merge(string range)
		{
			return Merge(cellRanges[range]);
		}

		/// <summary>
		/// Merges the range of cells defined by the specified coordinates.
		/// </summary>
		/// <param name="topLeftColumn"><b>Integer</b> specifying the column coordinate of the top-left
		/// corner of the range of cells.</param>
		/// <param name="topLeftRow"><b>Integer</b> specifying the row coordinate of the top-left
		/// corner of the range of cells.</param>
		/// <param name="bottomRightColumn"><b>Integer</b> specifying the column coordinate of the
		/// bottom-right corner of the range of cells.</param>
		/// <param name="bottomRightRow"><b>Integer</b> specifying the row coordinate of the bottom-right
		/// corner of the range of cells.</param>
		/// <returns><b>true</b> if the specified range of cells was successfully merged,
		/// <b>false</b> otherwise.</returns>
		/// <exception cref="System.IndexOutOfRangeException">The method argument(s) are not valid
		/// cells column or row coordinates (i.e. not in the range [0, 4095] for columns and
		/// [0, 1048575] for rows).</exception>
		public bool Merge(int topLeftColumn, int topLeftRow, int bottomRightColumn, int bottomRightRow)
		{
			return Merge(cellRanges[topLeftColumn, topLeftRow, bottomRightColumn, bottomRightRow]);
		}

		/// <summary>
		/// Unmerges the specified cell range.
		/// </summary>
		/// <param name="range">A <see cref="Spreadsheet.CellRange"/> that identifies a range
		/// of cells to unmerge.</param>
		public void Unmerge(CellRange range)
		{
			using (workbook.StartCompositeOperation())
			{
				// Remove any ranges, which intersect the specified one
				int index = 0;
				// Any merged range touching the given range is removed whole. For example,
				// unmerging one cell of A1:C3 drops the entire A1:C3 merge.
				while (index < mergedCells.Count)
				{
					if (range.Intersects(mergedCells[index]))
						mergedCells.RemoveAt(index);
					else ++index;
				}
			}
		}

		/// <summary>
		/// Unmerges the range of cells with the specified address.
		/// </summary>
		/// <param name="range">A <see cref="System.String"/> that identifies the
		/// address of a cell range to unmerge.</param>
		/// <exception cref="System.FormatException"><b>range</b> is not a valid range address.</exception>
		public void Unmerge(string range)
		{
			Unmerge(cellRanges[range]);
		}

		/// <summary>
		/// Unmerges the range of cells defined by the specified coordinates.
		/// </summary>
		/// <param name="topLeftColumn"><b>Integer</b> specifying the column coordinate of the top-left
		/// corner of the range of cells.</param>
		/// <param name="topLeftRow"><b>Integer</b> specifying the row coordinate of the top-left
		/// corner of the range of cells.</param>
		/// <param name="bottomRightColumn"><b>Integer</b> specifying the column coordinate of the
		/// bottom-right corner of the range of cells.</param>
		/// <param name="bottomRightRow"><b>Integer</b> specifying the row coordinate of the bottom-right
		/// corner of the range of cells.</param>
		/// <exception cref="System.IndexOutOfRangeException">The method argument(s) are not valid
		/// cells column or row coordinates (i.e. not in the range [0, 4095] for columns and
		/// [0, 1048575] for rows).</exception>
		public void Unmerge(int topLeftColumn, int topLeftRow, int bottomRightColumn, int bottomRightRow)
		{
			Unmerge(cellRanges[topLeftColumn, topLeftRow, bottomRightColumn, bottomRightRow]);
		}

		/// <summary>
		/// Returns the range which contains the specified cell if this cell is merged
		/// with other cells.
		/// </summary>
		/// <param name="cell">Cell to search for.</param>
		/// <returns>Range of cells containing the specified cell if the specified
		/// cell is contained in a merged range, <b>null</b> if the cell
		/// does not belong to a merged range.</returns>
		public CellRange GetMergedCell(Cell cell)
		{
			if (cell == null)
				return null;

			return GetMergedCell(cell.Column, cell.Row);
		}

		/// <summary>
		/// Returns the range which contains the specified cell if this cell is merged
		/// with other cells.
		/// </summary>
		/// <param name="column">Cell column index.</param>
		/// <param name="row">Cell row index.</param>
		/// <returns>Range of cells containing the specified cell if the specified
		/// cell is contained in a merged range, <b>null</b> if the cell
		/// does not belong to a merged range.</returns>
		public CellRange GetMergedCell(int column, int row)
		{
			// Bounds are inclusive, and the first matching range is returned.
			foreach (CellRange mergedRange in mergedCells)
			{
				if (mergedRange.Left > column || column > mergedRange.Right)
					continue;

				if (mergedRange.Top > row || row > mergedRange.Bottom)
					continue;

				return mergedRange;
			}

			return null;
		}

		internal HashSet<CellRange> GetMergedCells(int left, int top, int right, int bottom)
		{
			// Inclusive overlap test on both axes.
			return new HashSet<CellRange>(mergedCells.Where(m => {
				return m.Left <= right && left <= m.Right &&
					m.Top <= bottom && top <= m.Bottom;
			}));
		}

		#endregion

		#region Cell data manipulation methods

		/// <summary>
		/// Sorts the cells in the specified region.
		/// </summary>
		/// <param name="range">The range of cells to sort.</param>
		/// <param name="options">Determines the sorting direction and key(s).</param>
		public bool Sort(CellRange range, SortOptions options)
		{
			return new DataSorter().Sort(this, range.CellRef, options);
		}

		/// <summary>
		/// Creates a copy of the data in the specified cell range, so that it can later be
		/// pasted to a certain location.
		/// </summary>
		/// <param name="range">The range of cells to copy.</param>
		/// <returns>A <see cref="CellData"/> object that represents the contents of the
		/// cells in the specified range, or <b>null</b> if all copied cells are empty.</returns>
		public CellData CopyData(CellRange range)
		{
			if (range == null)
				throw new ArgumentNullException("range", "The value for the parameter 'range' is null.");

			// An invalid range gives null. Otherwise the result holds every cell of the range,
			// keyed by absolute source column and row.
			if (!range.CellRef.IsValid)
				return null;

			Dictionary<Pair<int, int>, object> values = new Dictionary<Pair<int, int>, object>();

			foreach (Cell data in range)
			{
				values.Add(new Pair<int, int>(data.Column, data.Row), data.Data);
			}

			return new CellData(values, range.Left, range.Top, range.Right, range.Bottom);
		}

		/// <summary>
		/// Pastes cell data copied with the <see cref="CopyData"/> method to the specified
		/// contiguous worksheet region.
		/// </summary>
		/// <param name="cell">A <see cref="Cell"/> object that represents the destination
		/// cell where <paramref name="cellData"/> is to be pasted.</param>
		/// <param name="cellData">A <see cref="CellData"/> object that represents the contents
		/// of the range of cells to be pasted, as returned by a call to <see cref="CopyData"/>.</param>
		public void PasteData(Cell cell, CellData cellData)
		{
			if (cell == null)
				throw new ArgumentNullException("cell", "The value for the parameter 'cell' is null.");

			if (cellData == null)
				return;

			Dictionary<Pair<int, int>, object> values =
				new Dictionary<Pair<int, int>, object>(cellData.Values.Count);

			foreach (Pair<int, int> pos in cellData.Values.Keys)
			{
				values.Add(pos, cellData.Values[pos]);
			}

			BeginInit();

			// Clears a destination area the size of the source, clipped to the sheet limits.
			// Clearing and writing happen inside one BeginInit/EndInit, so they reach the workbook
			// as a single batch.
			CellRanges[cell.Column, cell.Row,
				Math.Min(Constants.MaxColumn, cell.Column + (cellData.LastColumn - cellData.SourceColumn)),
				Math.Min(Constants.MaxRow, cell.Row + (cellData.LastRow - cellData.SourceRow))].Clear();
			
			foreach (Pair<int, int> pos in values.Keys)
			{
				// Each value moves by the paste offset. For example, a source spanning columns
				// 2..4 and rows 2..3 pasted at (0,0) clears columns 0..2 and rows 0..1, and the
				// value at (3,2) lands on (1,0).
				Cell dataDestination = Cells[
					cell.Column + pos.First - cellData.SourceColumn, 
					cell.Row + pos.Second - cellData.SourceRow];

				object data = values[pos];
				// SetData receives that offset, here -2 columns and -2 rows, along with the value.
				dataDestination.SetData(data, cell.Column - cellData.SourceColumn, cell.Row - cellData.SourceRow);
			}

			EndInit();
		}

		/// <summary>
		/// Creates a copy of all styles in the specified cell range, so that they can later be
		/// pasted to a certain location.
		/// </summary>
		/// <param name="range">The range of cells whose styles to copy.</param>
		/// <returns>A <see cref="StyleData"/> object that represents the styles of the
		/// cells in the specified range, or <b>null</b> if all copied cells have default styling.</returns>
		public StyleData CopyStyles(CellRange range)
		{
			if (range == null)
				throw new ArgumentNullException("range", "The value for the parameter 'range' is null.");

			if (!range.CellRef.IsValid)
				return null;

			// Rectangle right and bottom are exclusive, hence the +1. For example, columns 1..3
			// give X = 1 and Width = 3.
			Rectangle rect = Rectangle.FromLTRB(range.Left, range.Top, range.Right + 1, range.Bottom + 1);
			List<PlainRegion> styleRegions = styles.CopyCellStyles(rect);
			return new StyleData(rect, styleRegions);
		}

		/// <summary>
		/// Pastes cell styles copied with the <see cref="CopyStyles"/> method to the specified
		/// contiguous worksheet region.
		/// </summary>
		/// <param name="cell">A <see cref="Cell"/> object that represents the destination
		/// cell where <paramref name="styleData"/> is to be pasted.</param>
		/// <param name="styleData">A <see cref="StyleData"/> object that represents the contents
		/// of the range of cells whose styles are to be pasted, as returned by a call to <see cref="CopyStyles"/>.</param>
		public void PasteStyles(Cell cell, StyleData styleData)
		{
			if (cell == null)
				throw new ArgumentNullException("cell", "The value for the parameter 'cell' is null.");

			if (styleData == null)
				return;

			HashSet<PlainRegion> oldStyleRegions = null;
			HashSet<PlainRegion> newStyleRegions = null;

			// Old and new style regions are collected only when a handler is attached.
			bool raiseStylesReplaced = ShouldRaiseCellStyleChanged();
			if (raiseStylesReplaced)
			{
				oldStyleRegions = new HashSet<PlainRegion>();
				newStyleRegions = new HashSet<PlainRegion>();
			}

			Rectangle sourceRect = styleData.SourceRect;
			// The destination has the same size as the source, anchored at the target cell.
			Rectangle destRect = Rectangle.FromLTRB(
				cell.Column, cell.Row,
				cell.Column + sourceRect.Width, cell.Row + sourceRect.Height);

			styles.PasteCellStyles(sourceRect, destRect, destRect, styleData.StyleRegions, oldStyleRegions, newStyleRegions);

			if (raiseStylesReplaced)
				RaiseCellStyleChanged(oldStyleRegions, newStyleRegions);
		}

		#endregion

		#region Outlines control methods

		internal System.Collections.Generic.List<Outline> GetColumnOutlines()
		{
			if (outlinesColumn != null)
				return outlinesColumn;

			outlinesColumn = new List<Outline>();

			List<Outline> pendingOutlines = new List<Outline>();

			// Retrieve outline markers
			int currentLevel;
			// Builds the column outline list by sweeping the outline markers left to right. A
			// pending outline stays open until a marker with a lower level arrives. It then ends
			// one column before that marker. For example, with level 1 starting at column 2 and
			// level 0 at column 5, the result is an outline spanning columns 2 to 4. The list is
			// cached in outlinesColumn until a structural or style change sets it back to null.
			int currentIndex = columns.GetFirstOutline(out currentLevel);
			if (currentLevel > 0)
			{
				pendingOutlines.Add(new Outline(false, currentIndex, currentLevel));
			}
			while (true)
			{
				if (currentIndex != -1)
					currentIndex = columns.GetNextOutline(currentIndex, out currentLevel);

				// The sweep stops only when no markers remain and no outline is still pending.
				if (currentIndex == -1 && pendingOutlines.Count == 0)
					break;

				int maxOutlinesIndex = -1;

				// From all active non-empty outlines, remove those with outline withing their bounds
				for (int p = 0; p < pendingOutlines.Count; )
				{
					Outline outline = pendingOutlines[p];

					if (outline.OutlineLevel > currentLevel)
					{
						// Records the smallest start among the outlines closed at this marker. An
						// outline at the current level opened in the same step starts there, so it
						// encloses the ones just closed. For example, level 2 from column 3 closed
						// by a level 1 marker at column 6 gives a level 2 outline of 3 to 5 and a
						// new level 1 outline starting at 3.
						if (maxOutlinesIndex == -1 || maxOutlinesIndex > outline.Start)
							maxOutlinesIndex = outline.Start;

						outline.End = currentIndex - 1;

						outlinesColumn.Add(outline);

						pendingOutlines.RemoveAt(p);
					}
					else
					{
						p++;
					}
				}

				if (currentLevel > 0)
				{
					// At most one outline per level is pending at a time. A marker repeating an
					// open level extends that outline instead of starting another.
					bool found = false;
					for (int p = 0; p < pendingOutlines.Count; p++)
					{
						if (pendingOutlines[p].OutlineLevel == currentLevel)
						{
							found = true;
							break;
						}
					}

					if (!found)
						pendingOutlines.Add(new Outline(
							false, maxOutlinesIndex != -1 ? maxOutlinesIndex : currentIndex,
							currentLevel));
				}
			}

			outlinesColumn.Sort();   // Sort by descending outline length

			// Mark chained outlines, which should be ignored
			int minIndex = -1;
			// After sorting, an outline with the same End as the outline before it in the list is
			// marked IsImplicit. Only the first outline with a given End stays explicit. Explicit
			// outlines are the only ones toggled by hiding the column after them, and implicit
			// sub-outlines are always walked into during expansion.
			for (int o = 0; o < outlinesColumn.Count; o++)
			{
				Outline link = outlinesColumn[o];

				if (link.End == minIndex)
					link.IsImplicit = true;

				minIndex = link.End;
			}

			// Compute sub-rootOutlines
			Stack<Outline> outlineStack = new Stack<Outline>();

			// Nests each outline under the nearest stacked outline whose End reaches its Start,
			// and clears its IsTopLevel. Stacked outlines that end before the current Start are
			// popped first. The nesting depends on the sort order placing enclosing outlines ahead
			// of the outlines they contain.
			for (int o = 0; o < outlinesColumn.Count; o++)
			{
				Outline outline = outlinesColumn[o];

				if (outlineStack.Count == 0)
				{
					outlineStack.Push(outlinesColumn[o]);
					continue;
				}

				while (outlineStack.Count > 0)
				{
					Outline parent = outlineStack.Peek();
					if (parent.End < outline.Start)
						outlineStack.Pop();
					else
					{
						parent.SubOutlines.Add(outline);
						outline.IsTopLevel = false;
						outlineStack.Push(outline);                        
						break;
					}
				}
			}

			return outlinesColumn;
		}

		internal IEnumerable<Outline> GetColumnRootOutlines()
		{
			return GetColumnOutlines().Where((o) => { return o.IsTopLevel; });
		}

		internal List<Outline> GetRowOutlines()
		{
			if (outlinesRow != null)
				return outlinesRow;

			outlinesRow = new List<Outline>();

			List<Outline> pendingOutlines = new List<Outline>();

			// Retrieve outline markers
			int currentLevel;
			int currentIndex = rows.GetFirstOutline(out currentLevel);
			if (currentLevel > 0)
			{
				pendingOutlines.Add(new Outline(true, currentIndex, currentLevel));
			}
			while (true)
			{
				if (currentIndex != -1)
					currentIndex = rows.GetNextOutline(currentIndex, out currentLevel);

				if (currentIndex == -1 && pendingOutlines.Count == 0)
					break;

				int maxOutlinesIndex = -1;

				// From all active non-empty outlines, remove those with outline withing their bounds
				for (int p = 0; p < pendingOutlines.Count; )
				{
					Outline outline = pendingOutlines[p];

					if (outline.OutlineLevel > currentLevel)
					{
						if (maxOutlinesIndex == -1 || maxOutlinesIndex > outline.Start)
							maxOutlinesIndex = outline.Start;

						outline.End = currentIndex - 1;

						outlinesRow.Add(outline);

						pendingOutlines.RemoveAt(p);
					}
					else
					{
						p++;
					}
				}

				if (currentLevel > 0)
				{
					bool found = false;
					for (int p = 0; p < pendingOutlines.Count; p++)
					{
						if (pendingOutlines[p].OutlineLevel == currentLevel)
						{
							found = true;
							break;
						}
					}

					if (!found)
						pendingOutlines.Add(new Outline(
							true, maxOutlinesIndex != -1 ? maxOutlinesIndex : currentIndex,
							currentLevel));
				}
			}

			outlinesRow.Sort();   // Sort by descending outline length

			// Mark chained outlines, which should be ignored
			int minIndex = -1;
			for (int o = 0; o < outlinesRow.Count; o++)
			{
				Outline link = outlinesRow[o];

				if (link.End == minIndex)
					link.IsImplicit = true;

				minIndex = link.End;
			}

			// Compute sub-rootOutlines
			Stack<Outline> outlineStack = new Stack<Outline>();

			for (int o = 0; o < outlinesRow.Count; o++)
			{
				Outline outline = outlinesRow[o];

				if (outlineStack.Count == 0)
				{
					outlineStack.Push(outlinesRow[o]);
					continue;
				}

				while (outlineStack.Count > 0)
				{
					Outline parent = outlineStack.Peek();
					if (parent.End < outline.Start)
						outlineStack.Pop();
					else
					{
						parent.SubOutlines.Add(outline);
						outline.IsTopLevel = false;
						outlineStack.Push(outline);
						break;
					}
				}
			}

			return outlinesRow;
		}

		internal IEnumerable<Outline> GetRowRootOutlines()
		{
			return GetRowOutlines().Where((o) => { return o.IsTopLevel; });
		}

		#endregion

		#region Auto-filter support

		internal bool DoAutoFilter(CellRange range)
		{
			// Toggle autoFilter
			if (AutoFilterMode)
			{
				using (TrackChanges())
				{
					AutoFilter = null;
				}
			}
			else
			{
				// A single-cell range is grown to the block of data around it. A single empty cell
				// cannot start a filter and returns false.
				if (range.Left == range.Right && range.Top == range.Bottom)
				{
					// Cannot turn on autofilter for just one empty cell
					if (cells[range.Left, range.Top].Value == null)
						return false;

					range = GetAutoFilterRange(range.Left, range.Top);
				}

				using (TrackChanges())
				{
					AutoFilter = new AutoFilter(this, range);
				}
			}

			return true;
		}

		/// <summary>
		/// Assigns the field directly, so no property change events are raised.
		/// </summary>
		internal void RestoreAutoFilter(object state)
		{
			if (state == null)
				autoFilter = null;
			else
			{
				if (autoFilter == null)
					autoFilter = new AutoFilter(this);

				autoFilter.RestoreState(state);
			}
		}

		/// <summary>
		/// Must be paired with EndAutoFilterChange. It opens a composite operation and snapshots
		/// the filter state, and the end call raises both states and commits.
		/// </summary>
		internal void BeginAutoFilterChange()
		{
			workbook.StartCompositeOperation();
			preChangeAutoFilterState = autoFilter.SaveState();
		}

		internal void EndAutoFilterChange()
		{
			using (TrackChanges())
			{
				RaiseAutoFilterChanged(preChangeAutoFilterState, autoFilter.SaveState());
			}

			workbook.CommitCompositeOperation();
			preChangeAutoFilterState = null;   // not really necessary..
		}

		/// <summary>
		/// Grows the range one step on each side per pass until no neighbouring column or row strip
		/// holds stored cells. For example, starting at (2,2) with data at (1,2) and (1,3), the
		/// range becomes columns 1..2 and rows 2..3.
		/// </summary>
		CellRange GetAutoFilterRange(int startColumn, int startRow)
		{
			int left = startColumn;
			int top = startRow;

			int right = startColumn;
			int bottom = startRow;

			bool adjust = true;

			while (adjust)
			{
				adjust = false;

				// Some non-empty cells on the left => expand range on the left
				if (cellData.GetRange(left - 1, top, left - 1, bottom).Count() > 0)
				{
					--left;
					adjust = true;
				}

				// Some non-empty cells on the top => expand range on the top
				if (cellData.GetRange(left, top - 1, right, top - 1).Count() > 0)
				{
					--top;
					adjust = true;
				}

				// Some non-empty cells on the right => expand range on the right                
				if (cellData.GetRange(right + 1, top, right + 1, bottom).Count() > 0)
				{
					++right;
					adjust = true;
				}

				// Some non-empty cells on the bottom => expand range on the bottom
				if (cellData.GetRange(left, bottom + 1, right, bottom + 1).Count() > 0)
				{
					++bottom;
					adjust = true;
				}
			}

			return cellRanges[left, top, right, bottom];
		}

		#endregion

		#region Non-public members

		/// <summary>
		/// Gets the workbook to which the worksheet belongs.
		/// </summary>
		public Workbook Workbook { get { return workbook; } }

		/// <summary>
		/// Gets or set the name of the worksheet.
		/// </summary>
		[System.ComponentModel.Category("Worksheet")]
		[System.ComponentModel.Description("The name of the worksheet.")]
		public string Name
		{
			get { return name; }
			set
			{
				// Null and empty names are rejected. Assigning the current name does nothing.
				if (string.IsNullOrEmpty(value))
					throw new ArgumentException("Value cannot be null or the empty string.");

				if (name == value)
					return;

				string oldValue = name;
				name = value;
				NotifyPropertyValueChanged("Name", oldValue, value);
				NotifyPropertyChanged("Name");
			}
		}

		internal CellStorages CellStorage { get { return cellData; } }

		/// <summary>
		/// Gets a collection of objects representing the cells in this worksheet.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public CellCollection Cells { get { return cells; } }

		/// <summary>
		/// Gets a collection of objects representing the cell ranges in this worksheet.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public CellRangeCollection CellRanges { get { return cellRanges; } }

		internal ColumnStorages ColumnStorage { get { return colStyles; } }

		/// <summary>
		/// Gets a collection of objects representing the columns in this worksheet.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public ColumnCollection Columns { get { return columns; } }

		internal RowStorages RowStorage { get { return rowStyles; } }

		/// <summary>
		/// Gets a collection of objects representing the rows in this worksheet.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public RowCollection Rows { get { return rows; } }

		/// <summary>
		/// Provides access to the collection of merged cells of the worksheet.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public MergedCellsCollection MergedCells { get { return mergedCells; } }

		internal StyleCollection Styles { get { return styles; } }

		/// <summary>
		/// Gets or sets the number of frozen columns in the worksheet.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("Worksheet")]
		[System.ComponentModel.Description("The number of frozen columns in the worksheet.")]
		[System.ComponentModel.DefaultValue(0)]
		public int FrozenColumnCount
		{
			get { return frozenColumnCount; }
			set
			{
				// Frozen columns must lie between 0 and Constants.MaxFrozenColumnCount inclusive.
				if (value < 0 || value > Constants.MaxFrozenColumnCount)
					throw new ArgumentOutOfRangeException(
						"value", string.Format("FrozenColumnCount must be between 0 and {0}.", Constants.MaxFrozenColumnCount));

				if (frozenColumnCount == value)
					return;

				int oldValue = frozenColumnCount;
				frozenColumnCount = value;
				NotifyPropertyValueChanged("FrozenColumnCount", oldValue, value);
				NotifyPropertyChanged("FrozenColumnCount");
			}
		}

		/// <summary>
		/// Gets or sets the number of frozen rows in the worksheet.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("Worksheet")]
		[System.ComponentModel.Description("The number of frozen rows in the worksheet.")]
		[System.ComponentModel.DefaultValue(0)]
		public int FrozenRowCount
		{
			get { return frozenRowCount; }
			set
			{
				if (value < 0 || value > Constants.MaxFrozenRowCount)
					throw new ArgumentOutOfRangeException(
						"value", string.Format("FrozenRowCount must be between 0 and {0}.", Constants.MaxFrozenRowCount));

				if (frozenRowCount == value)
					return;

				int oldValue = frozenRowCount;
				frozenRowCount = value;
				NotifyPropertyValueChanged("FrozenRowCount", oldValue, value);
				NotifyPropertyChanged("FrozenRowCount");
			}
		}

		/// <summary>
		/// Gets the culture info for this worksheet.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public CultureInfo Locale { get { return workbook.Locale; } }

		internal bool EnableFormulaEvaluation { get { return workbook.EnableFormulaEvaluation; } }
		internal bool EnableTypeInference { get { return workbook.EnableTypeInference; } }
		internal bool ShowLeadingApostrophes { get { return workbook.ShowLeadingApostrophes; } }

		internal bool IsDisconnected { get { return disconnected; } }

		internal bool IsInitializing { get { return initializing; } }

		internal bool IsLoading { get; set; }

		/// <summary>
		/// Gets or sets the default width of all columns in the worksheet.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public Measure DefaultColumnWidth
		{
			get { return defaultColumnWidth; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				// Compared with Equals, so assigning an equal Measure raises no events.
				if (object.Equals(defaultColumnWidth, value))
					return;

				Measure oldValue = defaultColumnWidth;
				defaultColumnWidth = value;
				NotifyPropertyValueChanged("DefaultColumnWidth", oldValue, value);
				NotifyPropertyChanged("DefaultColumnWidth");
			}
		}

		/// <summary>
		/// Gets or sets the default height of all rows in the worksheet.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public Measure DefaultRowHeight
		{
			get { return defaultRowHeight; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				if (object.Equals(defaultRowHeight, value))
					return;

				Measure oldValue = defaultRowHeight;
				defaultRowHeight = value;
				NotifyPropertyValueChanged("DefaultRowHeight", oldValue, value);
				NotifyPropertyChanged("DefaultRowHeight");
			}
		}

		/// <summary>
		/// Cached column count. It is reset by EndInit, by Name and FormulaCulture changes, and by
		/// column style notifications. When the last column is hidden, the count is taken from the
		/// position of the segment before the last, so a trailing hidden run is not counted. That
		/// case needs at least two segments.
		/// </summary>
		internal int ColumnCount
		{
			get
			{
				if (!columnCount.HasValue)
				{
					// The last segment indicates where a predicted change will take place
					if (columns.IsHidden(columns.Count - 1))
						columnCount = columns.Segments[columns.Segments.Count - 2].Pos;

					// It is not necessary to examine the rest of the segments, because
					// to reach this point they must be presetted to !hidden.

					if (!columnCount.HasValue)
						columnCount = columns.Count;
				}

				return columnCount.Value;
			}
		}

		/// <summary>
		/// Row counterpart of ColumnCount, with the same caching and the same two-segment
		/// requirement when the last row is hidden.
		/// </summary>
		internal int RowCount
		{
			get
			{
				if (!rowCount.HasValue)
				{
					// The last segment indicates where a predicted change will take place
					if (rows.IsHidden(rows.Count - 1))
						rowCount = rows.Segments[rows.Segments.Count - 2].Pos;

					// It is not necessary to examine the rest of the segments, because
					// to reach this point they must be presetted to !hidden.

					if (!rowCount.HasValue)
						rowCount = rows.Count;
				}

				return rowCount.Value;
			}
		}

		#endregion

		#region Drawing support

		/// <summary>
		/// Gets the collection of images and link buttons in this worksheet.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public WorksheetDrawing Drawing { get { return drawing; } }

		#endregion

		#region Visibility

		/// <summary>
		/// Gets or sets a value indicating whether the worksheet is visible.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("Worksheet")]
		[System.ComponentModel.Description("Specifies whether this worksheet is visible.")]
		[System.ComponentModel.DefaultValue(true)]
		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible == value)
					return;

				object oldValue = visible;
				visible = value;
				NotifyPropertyValueChanged("Visible", oldValue, value);
				NotifyPropertyChanged("Visible");
			}
		}

		#endregion

		#region User-defined data

		/// <summary>
		/// Gets or sets an object associated with this worksheet.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("Worksheet")]
		[System.ComponentModel.Description("A custom object associated with the worksheet.")]
		[System.ComponentModel.DefaultValue(null)]
		public object Tag
		{
			get { return tag; }
			set
			{
				// Reference comparison: two separately boxed equal values, such as two boxed 5s,
				// still count as a change.
				if (tag == value)
					return;

				object oldValue = tag;
				tag = value;
				NotifyPropertyValueChanged("Tag", oldValue, value);
				NotifyPropertyChanged("Tag");
			}
		}

		#endregion

		#region Print properties

		/// <summary>
		/// Gets or sets the zoom factor of the worksheet when displayed in a view.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("Worksheet")]
		[System.ComponentModel.Description("The zoom factor of the worksheet when displayed in a view.")]
		[System.ComponentModel.DefaultValue(100)]
		public int Zoom
		{
			get { return zoom; }
			set
			{
				// Values outside 20..400 are clamped rather than rejected. For example, 500
				// becomes 400.
				if (value < 20) value = 20;
				if (value > 400) value = 400;

				if (zoom == value)
					return;

				int oldValue = zoom;
				zoom = value;
				NotifyPropertyValueChanged("Zoom", oldValue, value);
				NotifyPropertyChanged("Zoom");
			}
		}

		/// <summary>
		/// Zoom as a scale. For example, 150 gives 1.5.
		/// </summary>
		internal float ZoomFactor { get { return zoom / 100f; } }



		/// <summary>
		/// Gets or sets the autoFilter object.
		/// Can be setted to null to erase the autoFilter.
		/// </summary>
		public AutoFilter AutoFilter
		{
			get { return autoFilter; }
			internal set
			{
				// The cast forces reference comparison, so any == operator defined on AutoFilter
				// is not used.
				if ((object)autoFilter == value)
					return;

				AutoFilter oldValue = autoFilter;
				autoFilter = value;
				NotifyPropertyValueChanged("AutoFilter", oldValue, value);
				NotifyPropertyChanged("AutoFilter");
			}
		}

		/// <summary>
		/// Gets or sets whether AutoFltering is enabled for this worksheet.
		/// </summary>
		public bool AutoFilterMode
		{
			get { return autoFilter != null; }
			set
			{
				if (AutoFilterMode == value)
					return;

				// Only false can be assigned. DoAutoFilter is the only way to turn filtering on.
				if (value == true)
					throw new ArgumentException("Cannot set AutoFilterMode to true. Use DoAutoFilter method instead.", "value");
				else AutoFilter = null;
			}
		}

		#endregion

		#region Fields

		Workbook workbook;
		bool disconnected;
		string name;

		CellStorages cellData;
		ColumnStorages colStyles;
		RowStorages rowStyles;

		CellCollection cells;
		CellRangeCollection cellRanges;
		ColumnCollection columns;
		RowCollection rows;
		MergedCellsCollection mergedCells;

		int frozenColumnCount;
		int frozenRowCount;

		Measure defaultColumnWidth;
		Measure defaultRowHeight;

		StyleCollection styles;
		WorksheetDrawing drawing;

		int suspendCounter;
		bool initializing;
		bool updatesSuspended;

		HashSet<CellRef> changedCellRefs;
		HashSet<CellStorage> changedCells;
		HashSet<CellStorage> removedCells;
		HashSet<CellStorage> cellChanges;

		int? columnCount;
		int? rowCount;

		List<Outline> outlinesColumn;
		List<Outline> outlinesRow;

		bool columnVisibilityUpdate;
		bool rowVisibilityUpdate;

		bool visible;
		object tag;
		int zoom;

		AutoFilter autoFilter;
		object preChangeAutoFilterState;

		#endregion
	}
}
