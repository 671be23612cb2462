using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using IxvoTran.Spreadsheet.Expressions;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a spreadsheet document: its worksheets, named ranges and the settings shared by
	/// them (locale, undo, formula evaluation). Formula cells are recalculated by the workbook's
	/// calculation engine whenever the cells they depend on change.
	/// </summary>
	/// <remarks>
	/// Written from its callers (the worksheet, the collections, the commands, the serializers,
	/// the views and the designer classes); no part holds it.
	/// </remarks>
	[Designer(typeof(Design.WorkbookDesigner))]
	[DesignerSerializer(typeof(Design.WorkbookSerializer), typeof(CodeDomSerializer))]
	public class Workbook : Component, ISupportInitialize, INotifyPropertyValueChanged
	{
		/// <summary>
		/// The name of the property whose change renames an item of a named collection.
		/// </summary>
		internal const string PropName = "Name";

		private readonly WorksheetCollection worksheets;
		private readonly NamedRangeCollection namedRanges;
		private readonly UndoManager undoManager;
		private readonly CalcEngine calcEngine;
		private readonly Localization localization;
		private readonly List<NumericFormatInfo> customNumericFormats;
		private DefaultNumericFormats defaultNumericFormats;
		private IInformationProvider coreInformationProvider;
		private IInformationProvider extendedInformationProvider;
		private IExpressionEvaluator extendedEvaluator;
		private CultureInfo locale;
		private bool undoEnabled;
		private bool enableFormulaEvaluation;
		private bool enableTypeInference;
		private bool showLeadingApostrophes;
		private bool canUndo;
		private bool canRedo;
		private int initCount;
		private int suspendUpdatesCount;
		private int calculationMaxIterations;
		private double calculationPrecision;

		/// <summary>
		/// Initializes a new, empty workbook.
		/// </summary>
		public Workbook()
		{
			locale = CultureInfo.CurrentCulture;
			undoEnabled = true;
			enableFormulaEvaluation = true;
			enableTypeInference = true;
			calculationMaxIterations = 100;
			calculationPrecision = 0.001;

			// Without a source the localization cannot look up keys; an empty source makes every
			// lookup return its key, until the application sets its own strings.
			localization = new Localization();
			localization.SetSource(new MemoryStream(Encoding.UTF8.GetBytes("<Localization/>")));

			customNumericFormats = new List<NumericFormatInfo>();
			undoManager = new UndoManager(this);

			worksheets = new WorksheetCollection(this);
			worksheets.CollectionChanged += OnWorksheetsChanged;
			worksheets.ItemRenamed += OnWorksheetRenamed;

			namedRanges = new NamedRangeCollection(this);
			namedRanges.CollectionChanged += OnNamedRangesChanged;

			calcEngine = new CalcEngine(this);
		}

		#region Collections

		/// <summary>
		/// Gets the worksheets of the workbook.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WorksheetCollection Worksheets
		{
			get { return worksheets; }
		}

		/// <summary>
		/// Gets the named ranges of the workbook.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NamedRangeCollection NamedRanges
		{
			get { return namedRanges; }
		}

		/// <summary>
		/// Returns the cells holding data in all worksheets.
		/// </summary>
		internal IEnumerable<CellStorage> GetData()
		{
			// A snapshot, so callers may change cells while they go through it.
			return worksheets.SelectMany(w => w.CellStorage).Where(c => c != null).ToList();
		}

		/// <summary>
		/// Returns the drawing objects (pictures, charts, notes) of all worksheets.
		/// </summary>
		internal IEnumerable<InteractiveObject> GetObjects()
		{
			return worksheets.SelectMany(w => w.Drawing.Objects).ToList();
		}

		#endregion

		#region Settings

		/// <summary>
		/// Gets or sets the culture that formulas, numbers and dates are written and read in.
		/// </summary>
		public CultureInfo Locale
		{
			get { return locale; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (Equals(locale, value))
					return;

				object oldValue = locale;
				locale = value;
				if (defaultNumericFormats != null)
					defaultNumericFormats.Locale = value;
				OnPropertyValueChanged(new PropertyEventArgs("Locale", oldValue, value));
			}
		}

		/// <summary>
		/// Gets the localization of the workbook's forms and messages.
		/// </summary>
		[Browsable(false)]
		public Localization Localization
		{
			get { return localization; }
		}

		/// <summary>
		/// Gets or sets whether changes are recorded so that they can be undone.
		/// </summary>
		[DefaultValue(true)]
		public bool UndoEnabled
		{
			get { return undoEnabled; }
			set { undoEnabled = value; }
		}

		/// <summary>
		/// Gets or sets whether formulas are evaluated; otherwise formula cells show their text.
		/// </summary>
		[DefaultValue(true)]
		public bool EnableFormulaEvaluation
		{
			get { return enableFormulaEvaluation; }
			set
			{
				if (enableFormulaEvaluation == value)
					return;

				enableFormulaEvaluation = value;
				OnPropertyValueChanged(new PropertyEventArgs("EnableFormulaEvaluation", !value, value));
				if (value)
					foreach (Worksheet worksheet in worksheets)
						calcEngine.UpdateWorksheet(worksheet);
			}
		}

		/// <summary>
		/// Gets or sets whether text entered in cells is turned into numbers, dates and booleans.
		/// </summary>
		[DefaultValue(true)]
		public bool EnableTypeInference
		{
			get { return enableTypeInference; }
			set { enableTypeInference = value; }
		}

		/// <summary>
		/// Gets or sets whether the apostrophe that makes an entry text is shown.
		/// </summary>
		[DefaultValue(false)]
		public bool ShowLeadingApostrophes
		{
			get { return showLeadingApostrophes; }
			set { showLeadingApostrophes = value; }
		}

		/// <summary>
		/// Gets or sets the iteration limit of the financial functions that search a result.
		/// </summary>
		[DefaultValue(100)]
		public int CalculationMaxIterations
		{
			get { return calculationMaxIterations; }
			set { calculationMaxIterations = value; }
		}

		/// <summary>
		/// Gets or sets the precision of the financial functions that search a result.
		/// </summary>
		[DefaultValue(0.001)]
		public double CalculationPrecision
		{
			get { return calculationPrecision; }
			set { calculationPrecision = value; }
		}

		/// <summary>
		/// Gets the number formats offered for the workbook's locale.
		/// </summary>
		[Browsable(false)]
		public DefaultNumericFormats DefaultNumericFormats
		{
			get
			{
				if (defaultNumericFormats == null)
					defaultNumericFormats = new DefaultNumericFormats(locale);
				return defaultNumericFormats;
			}
		}

		/// <summary>
		/// Gets the number formats the user has defined in this workbook.
		/// </summary>
		[Browsable(false)]
		public IList<NumericFormatInfo> CustomNumericFormats
		{
			get { return customNumericFormats; }
		}

		/// <summary>
		/// Gets or sets an evaluator for the identifiers and functions the core evaluator does not
		/// know.
		/// </summary>
		[Browsable(false)]
		public IExpressionEvaluator ExtendedEvaluator
		{
			get { return extendedEvaluator; }
			set { extendedEvaluator = value; }
		}

		/// <summary>
		/// Gets the help on the built-in functions, for formula editing (read from the assembly's
		/// help resource on first use).
		/// </summary>
		[Browsable(false)]
		public IInformationProvider CoreInformationProvider
		{
			get
			{
				if (coreInformationProvider == null)
					coreInformationProvider = new CoreInformationProvider();
				return coreInformationProvider;
			}
		}

		/// <summary>
		/// Gets or sets the help on the functions of the <see cref="ExtendedEvaluator"/>.
		/// </summary>
		[Browsable(false)]
		public IInformationProvider ExtendedInformationProvider
		{
			get { return extendedInformationProvider; }
			set { extendedInformationProvider = value; }
		}

		#endregion

		#region Undo

		internal UndoManager UndoManager
		{
			get { return undoManager; }
		}

		/// <summary>
		/// Gets whether there is a change to undo.
		/// </summary>
		[Browsable(false)]
		public bool CanUndo
		{
			get { return canUndo; }
		}

		/// <summary>
		/// Gets whether there is an undone change to redo.
		/// </summary>
		[Browsable(false)]
		public bool CanRedo
		{
			get { return canRedo; }
		}

		/// <summary>
		/// Undoes the last change.
		/// </summary>
		public void Undo()
		{
			undoManager.Undo();
		}

		/// <summary>
		/// Redoes the last undone change.
		/// </summary>
		public void Redo()
		{
			undoManager.Redo();
		}

		/// <summary>
		/// Starts a group of changes that are undone as one. Disposing the returned command (or
		/// <see cref="CommitCompositeOperation"/>) ends the group; <see cref="CancelCompositeOperation"/>
		/// undoes it. Returns null when undo is disabled.
		/// </summary>
		public CompositeCommand StartCompositeOperation()
		{
			if (!undoEnabled)
				return null;

			return undoManager.StartComposite();
		}

		/// <summary>
		/// Ends a group of changes started by <see cref="StartCompositeOperation"/>.
		/// </summary>
		public void CommitCompositeOperation()
		{
			// Composites are also opened on the undo manager directly (UndoableCollection), so
			// the manager's own nesting level decides.
			if (!undoManager.InComposite)
				return;

			undoManager.EndComposite(true);
		}

		/// <summary>
		/// Ends a group of changes started by <see cref="StartCompositeOperation"/> and undoes it.
		/// </summary>
		public void CancelCompositeOperation()
		{
			if (!undoManager.InComposite)
				return;

			undoManager.EndComposite(false);
		}

		/// <summary>
		/// Starts recording the changes of a worksheet as one undoable change; disposing the
		/// returned command ends the recording. Returns null when undo is disabled.
		/// </summary>
		public TrackChangesCommand StartChangeOperation(Worksheet worksheet)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");

			return ((ICanTrackChanges)worksheet).TrackChanges();
		}

		internal void ExecuteCommand(Command command)
		{
			if (undoEnabled)
				undoManager.ExecuteCommand(command);
			else
				command.Execute();
		}

		internal void UpdateCanUndo()
		{
			bool oldCanUndo = canUndo;
			bool oldCanRedo = canRedo;
			canUndo = undoManager.CanUndo;
			canRedo = undoManager.CanRedo;

			if (oldCanUndo != canUndo)
				OnPropertyValueChanged(new PropertyEventArgs("CanUndo", oldCanUndo, canUndo));
			if (oldCanRedo != canRedo)
				OnPropertyValueChanged(new PropertyEventArgs("CanRedo", oldCanRedo, canRedo));
		}

		internal void RaiseActionUndone(Command command)
		{
			if (ActionUndone != null)
				ActionUndone(this, new UndoEventArgs(command));
		}

		internal void RaiseActionRedone(Command command)
		{
			if (ActionRedone != null)
				ActionRedone(this, new UndoEventArgs(command));
		}

		/// <summary>
		/// Raised after a change has been undone.
		/// </summary>
		public event EventHandler<UndoEventArgs> ActionUndone;

		/// <summary>
		/// Raised after a change has been redone.
		/// </summary>
		public event EventHandler<UndoEventArgs> ActionRedone;

		#endregion

		#region Initialization

		/// <summary>
		/// Starts a batch of changes; the dependent formulas are recalculated at the matching
		/// <see cref="EndInit"/>.
		/// </summary>
		public void BeginInit()
		{
			initCount++;
		}

		/// <summary>
		/// Ends a batch of changes started by <see cref="BeginInit"/>.
		/// </summary>
		public void EndInit()
		{
			if (initCount == 0)
				return;

			initCount--;
			if (initCount == 0)
			{
				calcEngine.Reset();
				foreach (Worksheet worksheet in worksheets)
					calcEngine.UpdateWorksheet(worksheet);

				if (InitializationCompleted != null)
					InitializationCompleted(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets whether a batch started by <see cref="BeginInit"/> is open.
		/// </summary>
		[Browsable(false)]
		public bool IsInitializing
		{
			get { return initCount > 0; }
		}

		/// <summary>
		/// Raised when the outermost <see cref="EndInit"/> has run.
		/// </summary>
		public event EventHandler InitializationCompleted;

		#endregion

		#region Calculation

		internal void UpdateCells(Worksheet worksheet, IEnumerable<CellRef> movedCells,
			IEnumerable<CellStorage> changedCells, IEnumerable<CellStorage> removedCells)
		{
			if (initCount > 0)
				return;

			if (movedCells != null)
				calcEngine.MoveCells(movedCells);
			calcEngine.UpdateCells(changedCells ?? Enumerable.Empty<CellStorage>(), removedCells);

			RaiseCellsUpdated(changedCells, removedCells);
		}

		internal void UpdateCell(Worksheet worksheet, CellStorage cell)
		{
			if (initCount > 0)
				return;

			calcEngine.UpdateCell(cell);

			RaiseCellsUpdated(new[] { cell }, cell.IsEmpty ? new[] { cell } : null);
		}

		private void RaiseCellsUpdated(IEnumerable<CellStorage> cells, IEnumerable<CellStorage> removedCells)
		{
			if (CellsUpdated != null && suspendUpdatesCount == 0)
				CellsUpdated(this, new CellsUpdatedEventArgs(
					cells ?? Enumerable.Empty<CellStorage>(),
					removedCells ?? Enumerable.Empty<CellStorage>()));
		}

		/// <summary>
		/// Stops <see cref="CellsUpdated"/> while the calculation engine writes results.
		/// </summary>
		internal void SuspendUpdates()
		{
			suspendUpdatesCount++;
		}

		internal void ResumeUpdates()
		{
			if (suspendUpdatesCount > 0)
				suspendUpdatesCount--;
		}

		/// <summary>
		/// Returns the area a dynamic-array formula in the specified cell spills into, or null.
		/// </summary>
		internal CellRef GetSpillRange(CellRef cell)
		{
			return calcEngine.GetSpillRange(cell);
		}

		/// <summary>
		/// Returns the cell whose dynamic-array formula spills into the specified cell, or null.
		/// </summary>
		internal CellRef GetSpillSource(CellRef cell)
		{
			return calcEngine.GetSpillSource(cell);
		}

		/// <summary>
		/// Raised after cells have changed and the formulas depending on them have been recalculated.
		/// </summary>
		internal event EventHandler<CellsUpdatedEventArgs> CellsUpdated;

		#endregion

		#region Change notification

		/// <summary>
		/// Raised when a property of the workbook changes.
		/// </summary>
		public event EventHandler<PropertyEventArgs> PropertyValueChanged;

		/// <summary>
		/// Raised when a property of one of the worksheets changes.
		/// </summary>
		public event EventHandler<WorksheetChangedEventArgs> WorksheetChanged;

		protected virtual void OnPropertyValueChanged(PropertyEventArgs e)
		{
			if (PropertyValueChanged != null)
				PropertyValueChanged(this, e);
		}

		private void OnWorksheetsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
				foreach (Worksheet worksheet in e.OldItems)
				{
					worksheet.PropertyValueChanged -= OnWorksheetPropertyValueChanged;
					worksheet.Disconnect();
					if (initCount == 0)
						calcEngine.RemoveWorksheet(worksheet);
				}

			if (e.NewItems != null)
				foreach (Worksheet worksheet in e.NewItems)
				{
					worksheet.PropertyValueChanged += OnWorksheetPropertyValueChanged;
					worksheet.Connect();
					if (initCount == 0)
						calcEngine.UpdateWorksheet(worksheet);
				}

			if (e.Action == NotifyCollectionChangedAction.Reset)
				calcEngine.Reset();
		}

		private void OnWorksheetRenamed(object sender, ItemRenamedEventArgs<Worksheet> e)
		{
			calcEngine.RenameWorksheet(e.OldName, e.Item.Name);
		}

		private void OnWorksheetPropertyValueChanged(object sender, PropertyEventArgs e)
		{
			if (WorksheetChanged != null)
				WorksheetChanged(this, new WorksheetChangedEventArgs((Worksheet)sender, e.PropertyName, e.OldValue, e.NewValue));
		}

		private void OnNamedRangesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (initCount > 0)
				return;

			var names = new List<string>();
			if (e.OldItems != null)
				names.AddRange(e.OldItems.Cast<NamedRange>().Select(r => r.Name));
			if (e.NewItems != null)
				names.AddRange(e.NewItems.Cast<NamedRange>().Select(r => r.Name));
			if (names.Count > 0)
				calcEngine.UpdateNamedRanges(names.ToArray());
		}

		#endregion

		#region Find and replace

		/// <summary>
		/// Finds the next cell after <paramref name="after"/> whose formula or value contains (or,
		/// with <paramref name="matchEntire"/>, equals) the text.
		/// </summary>
		/// <returns>The found cell, or null.</returns>
		public Cell Find(string text, Cell after, FindWithin within, LookIn lookIn, SearchOrder order,
			SearchDirection direction, bool matchCase, bool matchEntire)
		{
			List<Cell> cells = GetSearchCells(after != null ? after.Worksheet : null, within, order);
			if (cells.Count == 0)
				return null;

			int start = after != null ? cells.FindIndex(c => c.Worksheet == after.Worksheet && c.Column == after.Column && c.Row == after.Row) : -1;
			int step = direction == SearchDirection.Backward ? -1 : 1;
			if (start < 0)
				start = step > 0 ? -1 : cells.Count;

			for (int i = 1; i <= cells.Count; i++)
			{
				int index = ((start + step * i) % cells.Count + cells.Count) % cells.Count;
				if (Matches(cells[index], text, lookIn, matchCase, matchEntire))
					return cells[index];
			}

			return null;
		}

		/// <summary>
		/// Returns all cells whose formula or value contains (or equals) the text, in the
		/// specified worksheet or in the whole workbook.
		/// </summary>
		public IEnumerable<Cell> FindAll(string text, Worksheet worksheet, FindWithin within, LookIn lookIn,
			SearchOrder order, SearchDirection direction, bool matchCase, bool matchEntire)
		{
			List<Cell> cells = GetSearchCells(worksheet, within, order)
				.Where(c => Matches(c, text, lookIn, matchCase, matchEntire)).ToList();
			if (direction == SearchDirection.Backward)
				cells.Reverse();
			return cells;
		}

		/// <summary>
		/// Finds the next cell after <paramref name="after"/> whose data contains the text and
		/// replaces the text in it.
		/// </summary>
		/// <returns>The changed cell, or null.</returns>
		public Cell Replace(string text, string replacement, Cell after, FindWithin within, SearchOrder order,
			SearchDirection direction, bool matchCase, bool matchEntire)
		{
			Cell cell = Find(text, after, within, LookIn.Formula, order, direction, matchCase, matchEntire);
			if (cell != null)
				ReplaceIn(cell, text, replacement, matchCase, matchEntire);
			return cell;
		}

		/// <summary>
		/// Replaces the text in all cells of the specified worksheet or of the whole workbook.
		/// </summary>
		/// <returns>The number of changed cells.</returns>
		public int ReplaceAll(string text, string replacement, Worksheet worksheet, FindWithin within,
			bool matchCase, bool matchEntire)
		{
			List<Cell> cells = FindAll(text, worksheet, within, LookIn.Formula, SearchOrder.ByRows,
				SearchDirection.Forward, matchCase, matchEntire).ToList();

			using (StartCompositeOperation())
			{
				foreach (Cell cell in cells)
					ReplaceIn(cell, text, replacement, matchCase, matchEntire);
			}

			return cells.Count;
		}

		private List<Cell> GetSearchCells(Worksheet worksheet, FindWithin within, SearchOrder order)
		{
			IEnumerable<Worksheet> sheets = within == FindWithin.Workbook || worksheet == null
				? (IEnumerable<Worksheet>)worksheets
				: new[] { worksheet };

			var result = new List<Cell>();
			foreach (Worksheet sheet in sheets)
			{
				IEnumerable<CellStorage> storage = sheet.CellStorage.Where(c => c != null && c.Data != null);
				storage = order == SearchOrder.ByColumns
					? storage.OrderBy(c => c.Column).ThenBy(c => c.Row)
					: storage.OrderBy(c => c.Row).ThenBy(c => c.Column);
				result.AddRange(storage.Select(c => sheet.Cells[c.Column, c.Row]));
			}
			return result;
		}

		private bool Matches(Cell cell, string text, LookIn lookIn, bool matchCase, bool matchEntire)
		{
			if (string.IsNullOrEmpty(text))
				return false;

			string content = lookIn == LookIn.Value ? cell.GetDisplayValue() : Convert.ToString(cell.Data, locale);
			if (content == null)
				return false;

			StringComparison comparison = matchCase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;
			return matchEntire
				? string.Equals(content, text, comparison)
				: content.IndexOf(text, comparison) >= 0;
		}

		private void ReplaceIn(Cell cell, string text, string replacement, bool matchCase, bool matchEntire)
		{
			string content = Convert.ToString(cell.Data, locale);
			if (content == null)
				return;

			string result;
			if (matchEntire)
				result = replacement;
			else
			{
				var options = System.Text.RegularExpressions.RegexOptions.CultureInvariant;
				if (!matchCase)
					options |= System.Text.RegularExpressions.RegexOptions.IgnoreCase;
				result = System.Text.RegularExpressions.Regex.Replace(content,
					System.Text.RegularExpressions.Regex.Escape(text), replacement.Replace("$", "$$"), options);
			}

			cell.Data = result;
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Saves the workbook in its XML format to the specified file.
		/// </summary>
		public void SaveToXml(string fileName)
		{
			using (var stream = File.Create(fileName))
				SaveToXml(stream);
		}

		/// <summary>
		/// Saves the workbook in its XML format to the specified stream.
		/// </summary>
		public void SaveToXml(Stream stream)
		{
			var document = new XDocument();
			var root = new XElement("Workbook");
			document.Add(root);

			var context = new XmlContext(this, document, 1);
			var sheetsElement = new XElement("Worksheets");
			root.Add(sheetsElement);
			foreach (Worksheet worksheet in worksheets)
			{
				var sheetElement = new XElement("Worksheet");
				sheetsElement.Add(sheetElement);
				context.SaveWorksheet(worksheet, sheetElement);
			}

			var rangesElement = new XElement("NamedRanges");
			root.Add(rangesElement);
			context.WriteNamedRanges(rangesElement);

			// Brushes go before images: a texture brush adds its image to the image table.
			context.WriteSharedStrings(root);
			context.WriteBrushes(root);
			context.WriteImages(root);

			document.Save(stream);
		}

		/// <summary>
		/// Replaces the content of the workbook with the workbook in the specified XML file.
		/// </summary>
		public void LoadFromXml(string fileName)
		{
			using (var stream = File.OpenRead(fileName))
				LoadFromXml(stream);
		}

		/// <summary>
		/// Replaces the content of the workbook with the workbook in the specified XML stream.
		/// </summary>
		public void LoadFromXml(Stream stream)
		{
			XDocument document = XDocument.Load(stream);
			XElement root = document.Root;
			var context = new XmlContext(this, document, 1);

			bool undo = undoEnabled;
			undoEnabled = false;
			BeginInit();
			try
			{
				worksheets.Clear();
				namedRanges.Clear();

				// The tables come first: cells, styles and pictures refer to them by id.
				context.ReadSharedStrings(root);
				context.ReadImages(root);
				context.ReadBrushes(root);

				XElement sheetsElement = root.Element("Worksheets");
				if (sheetsElement != null)
					foreach (XElement sheetElement in sheetsElement.Elements("Worksheet"))
						context.LoadWorksheet(sheetElement);

				XElement rangesElement = root.Element("NamedRanges");
				if (rangesElement != null)
					context.ReadNamedRanges(rangesElement);
			}
			finally
			{
				EndInit();
				undoEnabled = undo;
			}
		}

		/// <summary>
		/// Saves the workbook in its binary format to the specified stream.
		/// </summary>
		public void SaveToStream(Stream stream)
		{
			var context = new BinaryContext(this, stream, BinaryContext.LatestFormat);
			context.WriteHeader();
			context.SaveWorksheets();
			context.WriteNamedRanges();
		}

		/// <summary>
		/// Replaces the content of the workbook with the workbook in the specified binary stream.
		/// </summary>
		public void LoadFromStream(Stream stream)
		{
			var context = new BinaryContext(this, stream, BinaryContext.LatestFormat);

			bool undo = undoEnabled;
			undoEnabled = false;
			BeginInit();
			try
			{
				worksheets.Clear();
				namedRanges.Clear();

				context.ReadHeader();
				context.LoadWorksheets();
				context.ReadNamedRanges();
			}
			finally
			{
				EndInit();
				undoEnabled = undo;
			}
		}

		/// <summary>
		/// Raised while saving to XML for each cell value, so that an application can write it
		/// itself; set Handled to skip the default writing.
		/// </summary>
		public event EventHandler<SerializeDataEventArgs> SerializeData;

		/// <summary>
		/// Raised while loading from XML for each cell value, so that an application can read
		/// what it wrote in <see cref="SerializeData"/>.
		/// </summary>
		public event EventHandler<SerializeDataEventArgs> DeserializeData;

		/// <summary>
		/// Raised while saving to XML for the tag of each worksheet.
		/// </summary>
		public event EventHandler<SerializeTagEventArgs> SerializeTag;

		/// <summary>
		/// Raised while loading from XML for the tag of each worksheet.
		/// </summary>
		public event EventHandler<SerializeTagEventArgs> DeserializeTag;

		/// <summary>
		/// Raised while saving to XML for the tag of each column.
		/// </summary>
		public event EventHandler<SerializeColumnTagEventArgs> SerializeColumnTag;

		/// <summary>
		/// Raised while loading from XML for the tag of each column.
		/// </summary>
		public event EventHandler<SerializeColumnTagEventArgs> DeserializeColumnTag;

		/// <summary>
		/// Raised while saving to XML for the tag of each row.
		/// </summary>
		public event EventHandler<SerializeRowTagEventArgs> SerializeRowTag;

		/// <summary>
		/// Raised while loading from XML for the tag of each row.
		/// </summary>
		public event EventHandler<SerializeRowTagEventArgs> DeserializeRowTag;

		internal bool ShouldRaiseSerializeData()
		{
			return SerializeData != null;
		}

		internal bool ShouldRaiseDeserializeData()
		{
			return DeserializeData != null;
		}

		internal bool RaiseSerializeData(Cell cell, object data, XElement element, XmlContext context)
		{
			var args = new SerializeDataEventArgs(cell, data, element, context);
			if (SerializeData != null)
				SerializeData(this, args);
			return args.Handled;
		}

		internal bool RaiseDeserializeData(Cell cell, ref object data, XElement element, XmlContext context)
		{
			var args = new SerializeDataEventArgs(cell, data, element, context);
			if (DeserializeData != null)
				DeserializeData(this, args);
			data = args.Data;
			return args.Handled;
		}

		internal bool RaiseSerializeTag(Worksheet worksheet, object tag, XElement element, XmlContext context)
		{
			var args = new SerializeTagEventArgs(worksheet, tag, element, context);
			if (SerializeTag != null)
				SerializeTag(this, args);
			return args.Handled;
		}

		internal bool RaiseDeserializeTag(Worksheet worksheet, ref object tag, XElement element, XmlContext context)
		{
			var args = new SerializeTagEventArgs(worksheet, tag, element, context);
			if (DeserializeTag != null)
				DeserializeTag(this, args);
			tag = args.Tag;
			return args.Handled;
		}

		internal bool RaiseSerializeColumnTag(Column column, object tag, XElement element, XmlContext context)
		{
			var args = new SerializeColumnTagEventArgs(column, tag, element, context);
			if (SerializeColumnTag != null)
				SerializeColumnTag(this, args);
			return args.Handled;
		}

		internal bool RaiseDeserializeColumnTag(Column column, ref object tag, XElement element, XmlContext context)
		{
			var args = new SerializeColumnTagEventArgs(column, tag, element, context);
			if (DeserializeColumnTag != null)
				DeserializeColumnTag(this, args);
			tag = args.Tag;
			return args.Handled;
		}

		internal bool RaiseSerializeRowTag(Row row, object tag, XElement element, XmlContext context)
		{
			var args = new SerializeRowTagEventArgs(row, tag, element, context);
			if (SerializeRowTag != null)
				SerializeRowTag(this, args);
			return args.Handled;
		}

		internal bool RaiseDeserializeRowTag(Row row, ref object tag, XElement element, XmlContext context)
		{
			var args = new SerializeRowTagEventArgs(row, tag, element, context);
			if (DeserializeRowTag != null)
				DeserializeRowTag(this, args);
			tag = args.Tag;
			return args.Handled;
		}

		#endregion
	}
}
