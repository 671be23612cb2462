/*
 * Keeps a graph of formula cells and the ranges they read, and recalculates stale cells in
 * dependency order, with optional spilling of array results into neighbouring cells. Every public
 * recalculation entry point ends in TrackRecalcImpl, run under a lock on the tracker between
 * workbook PW and FW calls. That method rebuilds the edges of the given cells and collects root
 * vertices. It then runs JDV.P from the roots with MarkStale and MarkCircular as callbacks,
 * evaluates stale cells in topological order, and repeats while spilling changes cells. Vertices
 * carry CellRef data mirrored in lookup dictionaries that the add and remove helpers keep in step,
 * and spill state persists between calls until Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using IxvoTran.Spreadsheet.Wpf.Utils;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Performs dependency tracking and recalculation.
    /// </summary>
    /// <preliminary/>
    internal class DependencyTracker
    {
        #region Fields

        /// <summary>
        /// Owner of the cells being tracked; its worksheets are looked up by sheet name to resolve
        /// vertices back to cells.
        /// </summary>
        private Workbook workbook;

        /// <summary>
        /// One evaluation context built in the constructor and reused by every EvaluateCell call.
        /// </summary>
        private EvaluationContext context;

        /// <summary>
        /// Edges run from a dependent to what it reads: from a formula cell to a point or range it
        /// references, and from a range to cells inside it.
        /// </summary>
        private IxvoTran.Graphs.Graph graph;
        /// <summary>
        /// Maps single-cell references to their vertices; AddCellVertex and RemoveCellVertex keep
        /// it in step with the graph and cellIndex.
        /// </summary>
        private Dictionary<CellRef, IxvoTran.Graphs.Vertex> cellVertices;
        /// <summary>
        /// Maps multi-cell references to their vertices; kept in step with rangeIndex by
        /// GetOrAddRangeVertex and RemoveRangeVertex.
        /// </summary>
        private Dictionary<CellRef, IxvoTran.Graphs.Vertex> rangeVertices;
        /// <summary>
        /// Sheet name to row (the reference's Top) to the point references that have vertices, so a
        /// range precedent can find existing cells row by row instead of scanning every vertex.
        /// </summary>
        private Dictionary<string, Dictionary<int, List<CellRef>>> cellIndex;
        /// <summary>
        /// Sheet name to the range references that have vertices, used to find which ranges cover a
        /// newly tracked cell.
        /// </summary>
        private Dictionary<string, List<CellRef>> rangeIndex;

        /// <summary>
        /// Positions written or cleared by spilling during the current pass; drained at the end of
        /// each recalculation loop iteration to seed the next one.
        /// </summary>
        private HashSet<CellRef> changedCells;
        /// <summary>
        /// Spilled position to the anchor cell whose array produced it.
        /// </summary>
        private Dictionary<CellRef, CellRef> spilledCells;
        /// <summary>
        /// Anchor cell to the full extent of its array result, anchor included.
        /// </summary>
        private Dictionary<CellRef, CellRef> arrayRanges;
        /// <summary>
        /// Anchors already evaluated as arrays during the current TrackRecalcImpl call; a second
        /// evaluation of the same anchor in that call yields Error.HQ, which stops endless respill
        /// cycles.
        /// </summary>
        private HashSet<CellRef> evaluatedArrays;

        #endregion
        #region Constructors

        public DependencyTracker(Workbook workbook)
        {
            this.workbook = workbook;
            // Created once here, so the context outlives Reset, which only replaces the graph and
            // the index fields.
            context = new EvaluationContext(workbook);

            ResetImpl();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Starts every graph, index and spill field empty; cells already spilled into storage
        /// remain there, but the tracker no longer records their anchors.
        /// </summary>
        private void ResetImpl()
        {
            graph = new IxvoTran.Graphs.Graph();

            cellVertices = new Dictionary<CellRef, IxvoTran.Graphs.Vertex>();
            rangeVertices = new Dictionary<CellRef, IxvoTran.Graphs.Vertex>();
            cellIndex = new Dictionary<string, Dictionary<int, List<CellRef>>>();
            rangeIndex = new Dictionary<string, List<CellRef>>();

            changedCells = new HashSet<CellRef>();
            spilledCells = new Dictionary<CellRef, CellRef>();
            arrayRanges = new Dictionary<CellRef, CellRef>();
            evaluatedArrays = new HashSet<CellRef>();
        }

        /// <summary>
        /// Clear cached graph and evaluation flags.
        /// </summary>
        public void Reset()
        {
            ResetImpl();
        }

        /// <summary>
        /// Detect and cache dependencies in the specified worksheet.
        /// </summary>
        public void Track(Worksheet sheet)
        {
            TrackRecalc(sheet.CellStorage);
        }

        /// <summary>
        /// Update dependencies of the specified cell.
        /// </summary>
        public void Track(QQV cell)
        {
            // A cell whose Data is null is passed as both tracked and reset, so its dependency
            // edges and any array it had spilled are cleared instead of rebuilt.
            if (cell.Data == null)
            {
                TrackRecalc(
                    new QQV[] { cell },
                    new QQV[] { cell });
            }
            else TrackRecalc(new QQV[] { cell });
        }

        /// <summary>
        /// Evaluate all formulas in the specified worksheet.
        /// </summary>
        public void EvaluateAll(Worksheet sheet)
        {
            var cells = sheet.CellStorage;
            TrackRecalc(cells, cells);
        }

        /// <summary>
        /// Retracks every workbook cell whose XQ() sequence has at least one element in common with
        /// names, compared with an ESV built from the workbook locale.
        /// </summary>
        public void Clear(params string[] names)
        {
            var comparer = new ESV(this.workbook.Locale);
            // The Where query is lazy, so it is run only when TrackRecalcImpl enumerates it inside
            // the lock, and again on each enumeration there.
            var cells = this.workbook.CM().Where(
                cell =>
                {
                    var cellNames = cell.XQ();
                    var common = cellNames.Intersect(names, comparer);
                    return common.Count() > 0;
                });
            TrackRecalc(cells);
        }

        /// <summary>
        /// Evaluate only stale formulas.
        /// </summary>
        public void TrackRecalc(IEnumerable<QQV> cells)
        {
            TrackRecalc(cells, null);
        }

        /// <summary>
        /// Evaluate only stale formulas.
        /// </summary>
        public void TrackRecalc(
            IEnumerable<QQV> cells,
            IEnumerable<QQV> resetCells)
        {
            // resetCells is pushed first so that the private overload pops cells first; both
            // arguments travel as one object to match its object parameter.
            var state = new Stack<object>();
            state.Push(resetCells);
            state.Push(cells);
            TrackRecalc((object)state);
        }

        private void TrackRecalc(object state)
        {
            var stack = state as Stack<object>;
            // Pop order mirrors the push order above; resetCells may be null, which
            // TrackRecalcImpl treats as no cells to reset.
            var cells = stack.Pop() as IEnumerable<QQV>;
            var resetCells = stack.Pop() as IEnumerable<QQV>;

            // Locking on the tracker serializes recalculations, since they all mutate the shared
            // graph and spill dictionaries.
            lock (this)
            {
                // Every recalculation is bracketed by workbook PW before and FW after.
                this.workbook.PW();

                TrackRecalcImpl(cells, resetCells);

                this.workbook.FW();
            }
        }

        private void TrackRecalcImpl(
            IEnumerable<QQV> cells,
            IEnumerable<QQV> resetCells)
        {
            // roots gathers vertices from which staleness is propagated; pending gathers cells
            // that end up without a vertex but still need evaluating.
            var roots = new HashSet<IxvoTran.Graphs.Vertex>();
            var pending = new HashSet<QQV>();

            // Update dependencies only in specified cells
            var tracked = new HashSet<QQV>(cells);

            // Add to graph all volatile/custom formula cells
            // that were not specified.
            var workbookCells = this.workbook.CM();
            // Volatile and custom cells are always re-tracked even when not passed in; dynamic
            // ones among them are evaluated right away, before the graph is rebuilt.
            if (workbookCells != null) foreach (var cell in workbookCells)
                {
                    if (cell.IsVolatile || cell.IsCustom)
                    {
                        if (cell.IsDynamic)
                            EvaluateCell(cell);
                        tracked.Add(cell);
                    }
                }

            #region Spilled Arrays

            // Check if we need to add the top left cell of an
            // array to the graph.
            foreach (var entry in this.arrayRanges)
            {
                // For every recorded array, if an input cell other than the anchor passes range.I,
                // the anchor cell is added to tracked so it is rebuilt and becomes a root.
                var anchor = entry.Key;
                var sheet = this.workbook.Worksheets[anchor.SheetRef];
                if (sheet == null) continue;
                var range = entry.Value;
                foreach (var cell in cells)
                {
                    if (cell.Column == anchor.Left &&
                        cell.Row == anchor.Top) continue;
                    if (range.I(cell.Column, cell.Row))
                    {
                        var topLeft = sheet.CellStorage[anchor.Left, anchor.Top];
                        // A missing anchor cell stops the scan for this array without adding
                        // anything; one hit is enough, so the inner loop also breaks after adding.
                        if (topLeft == null) break;
                        // Make sure the top left cell is in the graph.
                        tracked.Add(topLeft);
                        break;
                    }
                }
            }

            #endregion

            // Tag holds a per-pass reset flag: false for every tracked cell, then true for reset
            // cells, so the bool cast below is defined for each tracked cell.
            foreach (var cell in tracked) cell.Tag = false;

            if (resetCells != null) foreach (var cell in resetCells)
                    cell.Tag = true;

            foreach (var cell in tracked)
            {
                var cellRef = new CellRef(
                    new CellIndex(cell.Column, true, cell.Row, true),
                    cell.Worksheet.Name);

                // A reset cell drops its spilled array and its outgoing edges and is not
                // reconnected to precedents.
                var reset = (bool)cell.Tag;
                if (reset && DevFlags.EnableSpilledArrays)
                {
                    ClearSpilled(cell);
                }

                // Precedents are read from the cell's current content via MQ and used both to
                // choose the branch below and to rebuild outgoing edges.
                var precedents = cell.MQ(this.workbook);
                IxvoTran.Graphs.Vertex vertex = null; bool remove = false;

                // Taken for reset cells and for cells with no precedents that are neither volatile
                // nor custom; such a cell keeps a vertex only while something still depends on it.
                if (reset || precedents.Count == 0 && (!cell.IsVolatile && !cell.IsCustom))
                {
                    if (cellVertices.TryGetValue(cellRef, out vertex))
                    {
                        // Incoming edges come from dependents and covering ranges; those passing
                        // TDV.J are cut and their origins become roots so they recalculate. The
                        // list is copied because removal changes InEdges.
                        var inEdges = new List<IxvoTran.Graphs.Edge>(vertex.InEdges);
                        foreach (var edge in inEdges)
                        {
                            if (TDV.J(edge))
                            {
                                roots.Add(edge.Origin);
                                this.graph.RemoveEdge(edge);
                            }
                        }

                        // With no incoming edge left nothing depends on this cell, so its vertex
                        // is dropped after the out-edge cleanup below.
                        if (vertex.InEdges.Count == 0) remove = true;
                    }
                }
                else if (!cellVertices.TryGetValue(cellRef, out vertex))
                {
                    vertex = AddCellVertex(cellRef);
                }

                // Ranges on the cell's sheet are copied out of rangeIndex; each one for which
                // range.I accepts the cell becomes a root and, unless the vertex is being dropped,
                // gets an edge to the cell.
                var ranges = new List<CellRef>();

                var sheetName = cellRef.SheetRef;

                if (sheetName != null)
                {
                    if (this.rangeIndex.ContainsKey(sheetName))
                    {
                        ranges.AddRange(this.rangeIndex[sheetName]);
                    }
                }

                if (ranges.Count > 0)
                {
                    foreach (var range in ranges)
                    {
                        if (range.I(cellRef))
                        {
                            // rangeIndex and rangeVertices are kept in step by GetOrAddRangeVertex
                            // and RemoveRangeVertex, so this lookup finds the vertex.
                            var rangeVertex = rangeVertices[range];
                            roots.Add(rangeVertex);

                            if (vertex != null && !remove)
                            {
                                Connect(rangeVertex, vertex);
                            }
                        }
                    }
                }

                if (vertex != null)
                {
                    // All outgoing edges are removed and later rebuilt from the current
                    // precedents; the copy is needed because RemoveEdge changes OutEdges.
                    var outEdges = new List<IxvoTran.Graphs.Edge>(vertex.OutEdges);
                    foreach (var edge in outEdges)
                    {
                        var precedentVertex = edge.Destination;
                        var precedentRef = (CellRef)precedentVertex.Data;
                        this.graph.RemoveEdge(edge);

                        #region Spilled Arrays

                        // A point precedent left with no edges at all is no longer read or
                        // reading, so its vertex is discarded.
                        if (precedentRef.IsPoint)
                        {
                            if (precedentVertex.Edges.Count == 0)
                                RemoveCellVertex(precedentVertex);
                        }

                        #endregion

                        // A range nobody reads any more is removed, together with cells inside it
                        // whose only edge was from this range, except the cell now being
                        // processed.
                        if (!precedentRef.IsPoint)
                        {
                            if (precedentVertex.InEdges.Count == 0)
                            {
                                var rangeEdges = new List<IxvoTran.Graphs.Edge>(precedentVertex.OutEdges);
                                foreach (var rangeEdge in rangeEdges)
                                {
                                    if (rangeEdge.Destination.Edges.Count == 1)
                                    {
                                        if (rangeEdge.Destination != vertex)
                                            RemoveCellVertex(rangeEdge.Destination);
                                    }
                                }
                                RemoveRangeVertex(precedentVertex);
                            }
                        }
                    }


                    if (remove)
                    {
                        RemoveCellVertex(vertex);
                        vertex = null;
                    }
                }

                // A cell without a vertex that is not being reset is evaluated directly from
                // pending; for example a formula such as =1+2 with no precedents never enters the
                // graph.
                if (vertex == null)
                {
                    if (!reset)
                    {
                        pending.Add(cell);
                    }
                }
                else
                {
                    // TDV.K is called with false first and with true only if one precedent
                    // resolves to this same cell.
                    TDV.K(vertex, false);

                    if (!reset)
                    {
                        foreach (var precedent in precedents)
                        {
                            // Precedents are made absolute and given this cell's sheet when they
                            // name none, so they match the keys stored in cellVertices and
                            // rangeVertices.
                            var absolute = precedent.ToAbsolute();

                            if (string.IsNullOrEmpty(absolute.SheetRef))
                                absolute = absolute.RenameSheet(cellRef.SheetRef);

                            if (absolute.IsPoint)
                            {
                                var pointVertex = GetOrAddCellVertex(absolute);

                                if (vertex != pointVertex)
                                {
                                    // Edge from dependent to precedent; Connect reuses an existing
                                    // edge, so a cell referenced twice gets one edge.
                                    Connect(vertex, pointVertex);
                                }
                                else
                                {
                                    TDV.K(vertex, true);
                                }
                            }
                            else
                            {
                                var rangeVertex = GetOrAddRangeVertex(absolute);
                                Connect(vertex, rangeVertex);

                                #region Spilled Arrays

                                var rangeSheet = absolute.SheetRef;
                                // Connects the range to cells already in the graph that lie inside
                                // it; for B2:C3 rows 2 and 3 are scanned and cells with Left 2 or
                                // 3 are linked. Cells added later get their link through the
                                // rangeIndex pass above.
                                if (rangeSheet != null && cellIndex.ContainsKey(rangeSheet))
                                {
                                    var rows = cellIndex[rangeSheet];
                                    for (int row = absolute.Top; row <= absolute.Bottom; row++)
                                    {
                                        if (rows.ContainsKey(row))
                                        {
                                            foreach (var rowCell in rows[row])
                                            {
                                                if (rowCell.Left >= absolute.Left && rowCell.Left <= absolute.Right)
                                                {
                                                    Connect(rangeVertex, cellVertices[rowCell]);
                                                }
                                            }
                                        }
                                    }
                                }

                                #endregion
                            }
                        }
                    }

                    // Every cell that keeps a vertex is a root, so its dependents are reached by
                    // the search.
                    roots.Add(vertex);
                }
            }

            // Cleared once per call, not per iteration, so an anchor evaluated twice across
            // respill iterations yields Error.HQ.
            evaluatedArrays.Clear();

            do
            {
                // One visited set is shared by all roots, so a root already reached from an
                // earlier root is skipped.
                var visited = new HashSet<IxvoTran.Graphs.Vertex>();

                var search = new JDV(graph);
                foreach (var root in roots)
                {
                    if (!visited.Contains(root))
                        search.P(root, visited, MarkStale, MarkCircular);
                }

                // Pending cells have no vertex and so are absent from the sort below; they are
                // evaluated here directly.
                foreach (var cell in pending)
                {
                    EvaluateCell(cell);
                }

                List<IxvoTran.Graphs.Edge> removedEdges = null;

                // If the graph has a cycle, MakeAcyclic is applied and the sort retried; the edges
                // it returns have Reverse called on them after the sort, before evaluation.
                var order = graph.TopologicalSort();
                if (order == null)
                {
                    removedEdges = graph.MakeAcyclic();
                    order = graph.TopologicalSort();
                }
                // Still has cycles? Impossible.
                if (order == null) break;

                if (removedEdges != null)
                    foreach (var edge in removedEdges)
                        edge.Reverse();

                // Since edges point from dependent to precedent, reversing the sorted order brings
                // precedents before the cells that read them.
                Array.Reverse(order);
                for (int index = 0; index < order.Length; index++)
                {
                    // The sort yields indices into graph.Vertices; range vertices are skipped and
                    // only point cells still marked stale are evaluated.
                    var reference = (CellRef)graph.Vertices[order[index]].Data;
                    
                    if (reference.IsPoint)
                    {
                        var cell = FindCell(reference);
                        if (cell != null)
                        {
                            if (cell.IsStale)
                                EvaluateCell(cell);
                        }
                    }
                }

                // The next iteration starts only from roots seeded by spill changes below; when
                // none were recorded the loop ends.
                roots.Clear();
                pending.Clear();

                #region Spilled Arrays

                if (changedCells.Count > 0)
                {
                    // Each spilled or cleared position seeds its own vertex, if any, and every
                    // range vertex for which range.I accepts it, so readers of spilled values
                    // recalculate.
                    foreach (var changed in changedCells)
                    {
                        IxvoTran.Graphs.Vertex vertex;
                        if (this.cellVertices.TryGetValue(changed, out vertex))
                            roots.Add(vertex);

                        foreach (var range in this.rangeVertices.Keys)
                        {
                            if (range.I(changed))
                            {
                                var rangeVertex = rangeVertices[range];
                                roots.Add(rangeVertex);
                            }
                        }
                    }
                    changedCells.Clear();
                }

                #endregion

            } while (roots.Count > 0);
        }

        /// <summary>
        /// Update references due to a sheet rename.
        /// </summary>
        public void RenameSheet(string oldName, string newName)
        {
            // Vertex data and every key and value pass through O(oldName, newName); the
            // dictionaries are rebuilt rather than edited in place because their keys may change.
            foreach (var vertex in this.graph.Vertices)
            {
                vertex.Data = ((CellRef)vertex.Data).O(oldName, newName);
            }

            var cells = new Dictionary<CellRef, IxvoTran.Graphs.Vertex>();
            foreach (var entry in this.cellVertices)
            {
                cells.Add(entry.Key.O(oldName, newName), entry.Value);
            }
            this.cellVertices = cells;

            var ranges = new Dictionary<CellRef, IxvoTran.Graphs.Vertex>();
            foreach (var entry in this.rangeVertices)
            {
                ranges.Add(entry.Key.O(oldName, newName), entry.Value);
            }
            this.rangeVertices = ranges;

            var spilled = new Dictionary<CellRef, CellRef>();
            foreach (var entry in this.spilledCells)
            {
                spilled.Add(entry.Key.O(oldName, newName), entry.Value.O(oldName, newName));
            }
            this.spilledCells = spilled;

            var arrays = new Dictionary<CellRef, CellRef>();
            foreach (var entry in this.arrayRanges)
            {
                arrays.Add(entry.Key.O(oldName, newName), entry.Value.O(oldName, newName));
            }
            this.arrayRanges = arrays;

            // The row dictionary is moved to the new sheet key and its references rewritten in
            // place; the range list is converted into a new list.
            if (this.cellIndex.ContainsKey(oldName))
            {
                var rows = this.cellIndex[oldName];
                this.cellIndex.Remove(oldName);
                foreach (var rowCells in rows.Values)
                {
                    for (int i = 0; i < rowCells.Count; i++)
                    {
                        rowCells[i] = rowCells[i].O(oldName, newName);
                    }
                }
                this.cellIndex[newName] = rows;
            }

            if (this.rangeIndex.ContainsKey(oldName))
            {
                var sheetRanges = this.rangeIndex[oldName];
                this.rangeIndex.Remove(oldName);
                this.rangeIndex[newName] = sheetRanges.ConvertAll(r => r.O(oldName, newName));
            }
        }

        /// <summary>
        /// Remove the specified cells and ranges from the dependency graph.
        /// </summary>
        public void ResetValues(IEnumerable<CellRef> references)
        {
            // Each reference is looked up as a cell first and as a range only if no cell vertex
            // matches; unknown references are ignored.
            if (references == null) return;
            IxvoTran.Graphs.Vertex vertex;
            foreach (var reference in references)
            {
                if (this.cellVertices.TryGetValue(reference, out vertex))
                {
                    RemoveCellVertex(vertex);
                }
                else if (this.rangeVertices.TryGetValue(reference, out vertex))
                {
                    RemoveRangeVertex(vertex);
                }
            }
        }

        #region Spilled Arrays

        /// <summary>
        /// Evaluates a cell through the shared context via CQ then UQ and, when spilling is
        /// enabled, writes an array result across the cells to its right and below.
        /// </summary>
        private void EvaluateCell(QQV cell)
        {
            context.CQ(cell);

            cell.UQ(context);

            if (IxvoTran.Spreadsheet.Wpf.DevFlags.EnableSpilledArrays)
            {
                var anchor = cell.CellRef;
                // Previous spill of this anchor is cleared first so its own old cells do not block
                // the new spill.
                ClearSpilled(cell);

                var array = cell.Value as TWV;
                if (array != null)
                {
                    var sheet = cell.Worksheet;
                    var storage = sheet.CellStorage;

                    // The extent is recorded before the checks below, so it stays even when they
                    // end in an error; a 3-column, 2-row array at Left 3, Top 5 gives Right 5,
                    // Bottom 6.
                    this.arrayRanges[anchor] = new CellRef(
                                anchor.Left, anchor.Top,
                                anchor.Left + array.Columns - 1,
                                anchor.Top + array.Rows - 1, anchor.SheetRef);

                    // A second evaluation of the same anchor within one TrackRecalcImpl call
                    // returns Error.HQ instead of spilling again.
                    if (this.evaluatedArrays.Contains(anchor))
                    {
                        cell.Value = Error.HQ;
                        return;
                    }

                    this.evaluatedArrays.Add(anchor);

                    // First pass only checks: any target holding Data or already spilled by
                    // another anchor blocks the whole spill with Error.DQ, leaving nothing
                    // written.
                    for (int r = 0; r < array.Rows; r++)
                    {
                        for (int c = 0; c < array.Columns; c++)
                        {
                            if (c == 0 && r == 0) continue;

                            var row = cell.Row + r;
                            var column = cell.Column + c;

                            var other = storage[column, row];
                            if (other != null)
                            {
                                if (other.Data != null ||
                                    this.spilledCells.ContainsKey(other.CellRef))
                                {
                                    cell.Value = Error.DQ;
                                    return;
                                }
                            }
                        }
                    }

                    // The anchor shows the top-left element; array.Value is indexed column first,
                    // then row.
                    cell.Value = array.Value[0, 0];
                    for (int r = 0; r < array.Rows; r++)
                    {
                        for (int c = 0; c < array.Columns; c++)
                        {
                            if (c == 0 && r == 0) continue;

                            Base b = array.Value[c, r];
                            // Blank elements are not written, so those positions keep whatever
                            // cell, if any, was there.
                            if (b is Blank) continue;

                            var row = cell.Row + r;
                            var column = cell.Column + c;

                            // Spilled cells get a value but no formula, so MQ finds no precedents
                            // for them and they depend on the array only through the anchor.
                            var spilled = new QQV(sheet, column, row);

                            // 
                            // Do not track precedents here!
                            // All cells in array must depend on the top left cell.
                            // 
                            spilled.Value = b;

                            storage[column, row] = spilled;

                            var spilledRef = spilled.CellRef;
                            // Recording the position in changedCells makes the recalculation loop
                            // run again for its readers.
                            this.changedCells.Add(spilledRef);

                            this.spilledCells[spilledRef] = anchor;
                        }
                    }
                }
            }
        }

        private void ClearSpilled(QQV cell)
        {
            // Returns early when no array was ever recorded, avoiding a scan of spilledCells.
            if (
                this.spilledCells.Count == 0 &&
                this.arrayRanges.Count == 0) return;

            var anchor = cell.CellRef;
            this.arrayRanges.Remove(anchor);

            var sheet = cell.Worksheet;
            var storage = sheet.CellStorage;

            // Keys are gathered first because spilledCells cannot be modified while it is being
            // enumerated.
            var cells = new List<CellRef>();
            foreach (var entry in this.spilledCells)
            {
                if (anchor == entry.Value)
                {
                    cells.Add(entry.Key);
                }
            }

            foreach (var spilledRef in cells)
            {
                var spilled = storage[spilledRef.Left, spilledRef.Top];
                if (spilled != null)
                {
                    // Only cells without Data are cleared, and removed from storage when left
                    // empty; a cell that now holds Data is kept, though its spill record is still
                    // dropped.
                    if (spilled.Data == null)
                    {
                        spilled.Value = null;
                        if (spilled.IsEmpty)
                            storage[spilledRef.Left, spilledRef.Top] = null;
                    }
                }
                
                this.spilledCells.Remove(spilledRef);

                // Cleared positions are reported like written ones, so cells reading them
                // recalculate.
                this.changedCells.Add(spilledRef);
            }
        }

        #endregion

        #region Dependency Tree

        /// <summary>
        /// If cell is already in graph gets its node,
        /// otherwise creates one.
        /// </summary>
        private IxvoTran.Graphs.Vertex GetOrAddCellVertex(CellRef cellRef)
        {
            IxvoTran.Graphs.Vertex vertex;
            if (cellVertices.TryGetValue(cellRef, out vertex))
                return vertex;
            return AddCellVertex(cellRef);
        }

        /// <summary>
        /// Adds node and indexes it by sheet and row
        /// to reduce reference searches.
        /// </summary>
        private IxvoTran.Graphs.Vertex AddCellVertex(CellRef cellRef)
        {
            // Callers check cellVertices first, because Dictionary.Add throws on a duplicate key.
            var vertex = graph.AddVertex();
            vertex.Data = cellRef;
            cellVertices.Add(cellRef, vertex);

            var sheetName = cellRef.SheetRef;
            // References with no sheet name get a vertex but stay out of the row index, so range
            // lookups never find them.
            if (!string.IsNullOrEmpty(sheetName))
            {
                Dictionary<int, List<CellRef>> rows;
                if (!this.cellIndex.TryGetValue(sheetName, out rows))
                {
                    rows = new Dictionary<int, List<CellRef>>();
                    this.cellIndex[sheetName] = rows;
                }

                List<CellRef> rowCells;
                if (!rows.TryGetValue(cellRef.Top, out rowCells))
                {
                    rowCells = new List<CellRef>();
                    rows[cellRef.Top] = rowCells;
                }

                rowCells.Add(cellRef);
            }

            return vertex;
        }

        /// <summary>
        /// If range is already in graph gets its node,
        /// otherwise creates one.
        /// </summary>
        private IxvoTran.Graphs.Vertex GetOrAddRangeVertex(CellRef rangeRef)
        {
            IxvoTran.Graphs.Vertex vertex;
            if (rangeVertices.TryGetValue(rangeRef, out vertex))
                return vertex;

            vertex = graph.AddVertex();
            vertex.Data = rangeRef;
            rangeVertices.Add(rangeRef, vertex);

            // The range is indexed under its sheet name so TrackRecalcImpl can find ranges
            // covering a cell on that sheet.
            var sheetName = rangeRef.SheetRef;
            List<CellRef> ranges;
            if (!this.rangeIndex.TryGetValue(sheetName, out ranges))
            {
                ranges = new List<CellRef>();
                this.rangeIndex[sheetName] = ranges;
            }
            ranges.Add(rangeRef);

            return vertex;
        }

        /// <summary>
        /// Create a dependency link between two cells.
        /// </summary>
        private IxvoTran.Graphs.Edge Connect(
            IxvoTran.Graphs.Vertex origin,
            IxvoTran.Graphs.Vertex destination)
        {
            // Returns an existing edge between the same pair, so at most one edge links any two
            // vertices.
            foreach (var edge in origin.OutEdges)
            {
                if (edge.Destination == destination) return edge;
            }
            return graph.AddEdge(origin, destination);
        }

        /// <summary>
        /// Remove node from graph and actualize internal node index.
        /// </summary>
        private void RemoveCellVertex(IxvoTran.Graphs.Vertex vertex)
        {
            var cellRef = (CellRef)vertex.Data;
            // The vertex is removed from the graph, then from cellVertices and the row index; an
            // emptied row list is left in place.
            graph.RemoveVertex(vertex);

            cellVertices.Remove(cellRef);

            var sheetName = cellRef.SheetRef;
            if (!string.IsNullOrEmpty(sheetName))
            {
                Dictionary<int, List<CellRef>> rows;
                if (cellIndex.TryGetValue(sheetName, out rows))
                {
                    List<CellRef> rowCells;
                    if (rows.TryGetValue(cellRef.Top, out rowCells))
                    {
                        rowCells.Remove(cellRef);
                    }
                }
            }
        }

        /// <summary>
        /// Remove node from graph and actualize internal node index.
        /// </summary>
        private void RemoveRangeVertex(IxvoTran.Graphs.Vertex vertex)
        {
            var rangeRef = (CellRef)vertex.Data;
            // Removed from the graph, rangeVertices and rangeIndex together so the range lookups
            // in TrackRecalcImpl stay consistent.
            this.graph.RemoveVertex(vertex);

            rangeVertices.Remove(rangeRef);

            var sheetName = rangeRef.SheetRef;
            List<CellRef> ranges;
            if (this.rangeIndex.TryGetValue(sheetName, out ranges))
            {
                ranges.Remove(rangeRef);
            }
        }

        #endregion

        private QQV GetCell(IxvoTran.Graphs.Vertex vertex)
        {
            var cellRef = (CellRef)vertex.Data;
            // Range vertices have no single cell, so the search callbacks do nothing for them.
            if (!cellRef.IsPoint)
                return null;
            return FindCell(cellRef);
        }

        /// <summary>
        /// Gets the cell at the specified reference.
        /// </summary>
        private QQV FindCell(CellRef cellRef)
        {
            // Null is returned when the sheet no longer exists or storage holds no cell at that
            // position, letting callers skip vertices for deleted content.
            var sheet = this.workbook.Worksheets[cellRef.SheetRef];
            if (sheet == null)
                return null; // Sheet deleted.

            var cell = sheet.CellStorage[cellRef.Left, cellRef.Top];
            return cell; // Cell removed
        }

        #region Spilled Arrays

        public CellRef GetArrayRange(CellRef cellRef)
        {
            CellRef range;
            // An anchor maps directly to its extent; a spilled position resolves through its
            // anchor; any other reference gives null.
            if (this.arrayRanges.TryGetValue(cellRef, out range))
            {
                return range;
            }

            CellRef anchor;
            if (this.spilledCells.TryGetValue(cellRef, out anchor))
            {
                if (this.arrayRanges.TryGetValue(anchor, out range))
                {
                    return range;
                }
            }

            return null;
        }

        /// <summary>
        /// Only spilled positions have an anchor; the anchor cell itself returns null here.
        /// </summary>
        public CellRef GetArrayAnchor(CellRef cellRef)
        {
            CellRef anchor;
            if (this.spilledCells.TryGetValue(cellRef, out anchor))
            {
                return anchor;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Callback for JDV.P; only cells marked stale here are evaluated by the ordered pass in
        /// TrackRecalcImpl.
        /// </summary>
        private void MarkStale(IxvoTran.Graphs.Vertex vertex)
        {
            var cell = GetCell(vertex);
            if (cell != null)
            {
                cell.IsStale = true;
            }
        }

        private void MarkCircular(IxvoTran.Graphs.Vertex vertex)
        {
            var cell = GetCell(vertex);
            if (cell != null)
            {
                // Clearing IsStale after setting Error.HQ keeps the ordered pass from evaluating
                // the cell again and overwriting the error.
                cell.Value = Error.HQ;

                cell.IsStale = false;
            }
        }

        #endregion
    }
}
