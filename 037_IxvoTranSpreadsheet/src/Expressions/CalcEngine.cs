/*
 * Keeps a dependency graph of cells and ranges for a workbook and recalculates whatever a change
 * reaches. Every update call ends in _updateCells, which rewires each changed cell's out-edges.
 * Those edges run from a formula cell to the cells and ranges it reads, and from a range to the
 * cell vertices inside it. It then repeats a pass: GraphWalker follows in-edges to mark readers
 * stale, and stale cells are evaluated in topological order. Spilled array results write
 * neighbouring cells, and those writes start another pass. The add and remove helpers keep
 * _cellVerts, _rangeVerts, _rows and _rangesInSheets in step with the graph.
 */
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Graphs;

#nullable enable

namespace IxvoTran.Spreadsheet.Expressions
{
    internal class CalcEngine
    {
        /// <summary>
        /// The evaluation context is built once and prepared again for each cell that is evaluated.
        /// </summary>
        public CalcEngine(Workbook workbook)
        {
            _workbook = workbook;
            _context = new EvaluationContext(workbook);

            // All graph state starts empty; cells enter the graph only through later update calls.
            ForgetEverything();
        }

        /// <summary>
        /// Replaces the graph, its indexes and every spill map with empty ones. Reset takes the
        /// same path, so nothing from earlier updates survives.
        /// </summary>
        void ForgetEverything()
        {
            _graph = new Graph();
            _cellVerts = new Dictionary<CellRef, Vertex>();
            _rangeVerts = new Dictionary<CellRef, Vertex>();
            _rows = new Dictionary<string, Dictionary<int, List<CellRef>>>();
            _rangesInSheets = new Dictionary<string, List<CellRef>>();
            _spills = new HashSet<CellRef>();
            _spillTargets = new Dictionary<CellRef, CellRef>();
            _spillSources = new Dictionary<CellRef, CellRef>();
            _spilling = new HashSet<CellRef>();
        }

        public void Reset()
        {
            ForgetEverything();
        }

        public void UpdateWorksheet(Worksheet worksheet)
        {
            UpdateCells(worksheet.CellStorage);
        }

        /// <summary>
        /// A cell whose Data is null is passed as both updated and removed, so its vertex is
        /// detached and any spill it made is cleared. Otherwise it is treated as an edit.
        /// </summary>
        public void UpdateCell(CellStorage cell)
        {
            if (cell.Data == null)
            {
                UpdateCells(new[]{ cell }, new[]{ cell });
            }
            else
            {
                UpdateCells(new[]{ cell });
            }
        }

        /// <summary>
        /// Every cell of the sheet is passed as both updated and removed, so its vertices are
        /// dropped while readers of those cells and ranges are still refreshed.
        /// </summary>
        public void RemoveWorksheet(Worksheet worksheet)
        {
            var cells = worksheet.CellStorage;
            UpdateCells(cells, cells);
        }

        /// <summary>
        /// Re-runs the update for every workbook cell whose identifiers match any of the given
        /// names, compared case-insensitively under the workbook locale.
        /// </summary>
        public void UpdateNamedRanges(params string[] rangeNames)
        {
            var comparer = new CaseInsensitiveComparer(_workbook.Locale);
            var cells = _workbook.GetData()
                .Where(cell => cell.GetIdentifiers().Intersect(rangeNames, comparer).Count() > 0);

            UpdateCells(cells);
        }

        public void UpdateCells(IEnumerable<CellStorage> cells)
        {
            UpdateCells(cells, null);
        }

        /// <summary>
        /// Removed cells are pushed first so that _spill pops the changed cells first; swapping the
        /// two pushes would swap the sets.
        /// </summary>
        public void UpdateCells(IEnumerable<CellStorage> cells, IEnumerable<CellStorage>? removedCells)
        {
            var list = new Stack<object?>();
            list.Push(removedCells);
            list.Push(cells);
            _spill(list);
        }

        /// <summary>
        /// Runs the update under a lock on the engine with workbook updates suspended.
        /// ResumeUpdates is in finally, so an exception from the update still re-enables them.
        /// </summary>
        void _spill(object? state) {
            var stack = state as Stack<object?>;
            var cells = stack.Pop() as IEnumerable<CellStorage>;
            var removedCells = stack.Pop() as IEnumerable<CellStorage>;
            lock (this)
            {
                _workbook.SuspendUpdates();
                try
                {
                    _updateCells(cells, removedCells);
                }
                finally
                {
                    _workbook.ResumeUpdates();
                }
            }
        }

        /// <summary>
        /// Rewires the graph for each cell in the update set, then loops: mark readers of changed
        /// vertices stale, evaluate stale cells, and reseed from spills until a pass spills
        /// nothing. A removed cell must also be in cells, because removedCells only sets a flag on
        /// cells already in the set.
        /// </summary>
        private void _updateCells(IEnumerable<CellStorage>? cells, IEnumerable<CellStorage>? removedCells)
        {
            var changedVerts = new HashSet<Vertex>();
            var orphanCells = new HashSet<CellStorage>();
            var cellsToUpdate = new HashSet<CellStorage>(cells);
            var allCells = _workbook.GetData();
            // Volatile and custom cells join every update, and the dynamic ones among them are
            // also evaluated immediately.
            if (allCells != null) {
                foreach (var cell in allCells) {
                    if (cell.IsVolatile || cell.IsCustom) {
                        if (cell.IsDynamic) {
                            _updateCell(cell);
                        }
                        cellsToUpdate.Add(cell);
                    }
                }
            }
            // Writing inside another anchor's spill range re-queues that anchor so it can re-check
            // the area. For example, with anchor A1 spilling A1:B2, an edit to B2 adds A1, while
            // an edit to A1 itself is excluded by the corner check. One matching edit per anchor
            // is enough, hence the break.
            foreach (var kvp in _spillTargets) {
                var c = kvp.Key;
                var w = _workbook.Worksheets[c.SheetRef];
                if (w != null)
                {
                    var r = kvp.Value;
                    foreach (var cell in cells)
                    {
                        if (cell.Column != c.Left || cell.Row != c.Top) {
                            if (r.Contains(cell.Column, cell.Row)) {
                                var spilledCell = w.CellStorage[c.Left, c.Top];
                                if (spilledCell == null)
                                    break;
                                cellsToUpdate.Add(spilledCell);
                                break;
                            }
                        }
                    }
                }
            }
            // Tag serves as a removal flag: it is cleared for the whole set, then set on removed
            // cells, and read back in the loop below.
            foreach (var cell in cellsToUpdate)
            {
                cell.Tag = false;
            }
            if (removedCells != null)
            {
                foreach (var cell in removedCells)
                {
                    cell.Tag = true;
                }
            }
            foreach (var cell in cellsToUpdate)
            {
                // Vertex keys are absolute references carrying the sheet name, matching how
                // dependencies are normalised below.
                var cellRef = new CellRef(
                    new CellIndex(cell.Column, true, cell.Row, true), cell.Worksheet.Name);
                var removed = (bool)cell.Tag;
                // A removed cell's earlier spill is cleared before its vertex is handled.
                if (removed && DevFlags.EnableSpilledArrays) {
                    _spillBegin(cell);
                }
                var dependencies = cell.GetDependencies(_workbook);
                Vertex? vert = null;
                var removeVert = false;
                // A removed cell, or one with no dependencies that is neither volatile nor custom,
                // keeps a vertex only while other cells still read it. Edges arriving from ranges
                // are dropped and those ranges are marked changed so their readers refresh. With
                // no in-edges left, the vertex is deleted once its out-edges are cleared.
                if (removed ||
                    (dependencies.Count == 0 &&
                    !cell.IsVolatile &&
                    !cell.IsCustom)) {
                    if (_cellVerts.TryGetValue(cellRef, out vert))
                    {
                        foreach (var edge in new List<Edge>(vert.InEdges))
                        {
                            if (edge.IsWeakRef())
                            {
                                changedVerts.Add(edge.Origin);
                                _graph.RemoveEdge(edge);
                            }
                        }
                        if (vert.InEdges.Count == 0)
                        {
                            removeVert = true;
                        }
                    }
                } else {
                    // Any other cell needs a vertex so that its dependencies can be attached.
                    if (!_cellVerts.TryGetValue(cellRef, out vert)) {
                        vert = _addCellVert(cellRef);
                    }
                }

                // Cell vertices created after a range vertex are linked here. Every known range on
                // the same sheet that contains the cell is marked changed, and it gets an edge to
                // the cell unless the cell is being removed.
                var ranges = new List<CellRef>();
                if (cellRef.SheetRef != null && _rangesInSheets.ContainsKey(cellRef.SheetRef))
                {
                    ranges.AddRange(_rangesInSheets[cellRef.SheetRef]);
                }
                if (ranges.Count > 0) {
                    foreach (var refRange in ranges) {
                        if (refRange.Contains(cellRef)) {
                            var rangeVert = _rangeVerts[refRange];
                            changedVerts.Add(rangeVert);
                            if (vert != null && !removeVert) {
                                _addEdge(rangeVert, vert);
                            }
                        }
                    }
                }
                // All previous out-edges are dropped before dependencies are re-added, so a
                // formula that stopped reading a cell loses that edge. A point vertex left with no
                // edges is deleted. A range that nobody reads is deleted together with cell
                // vertices whose only edge came from it, except the current cell's vertex.
                if (vert != null) {
                    foreach (var edge in new List<Edge>(vert.OutEdges)) {
                        var v1 = edge.Destination;
                        var v2 = (CellRef)v1.Data;
                        _graph.RemoveEdge(edge);
                        if (v2.IsPoint && v1.Edges.Count == 0)
                            _removeCellVert(v1);
                        if (!v2.IsPoint && v1.InEdges.Count == 0) {
                            foreach (var edge2 in new List<Edge>(v1.OutEdges)) {
                                if (edge2.Destination.Edges.Count == 1 && edge2.Destination != vert)
                                    _removeCellVert(edge2.Destination);
                            }
                            _removeRangeVert(v1);
                        }
                    }
                    if (removeVert) {
                        _removeCellVert(vert);
                        vert = null;
                    }
                }
                // A cell without a vertex cannot be reached by the walk or the sort, so unless it
                // was removed it is evaluated directly after the walk.
                if (vert == null) {
                    if (!removed) {
                        orphanCells.Add(cell);
                    }
                } else {
                    // The reflexive trait is recomputed on every update. A self-reference sets it
                    // instead of adding a self-edge, and the walker reports it as a cycle.
                    vert.SetReflexive(false);
                    if (!removed) {
                        foreach (var dependency in dependencies) {
                            var v1 = dependency;
                            // Dependencies are made absolute, and a reference without a sheet is
                            // taken to mean the cell's own sheet.
                            var v2 = v1.ToAbsolute();
                            if (string.IsNullOrEmpty(v2.SheetRef))
                                v2 = v2.RenameSheet(cellRef.SheetRef);
                            if (v2.IsPoint) {
                                var depVert = _addVertex(v2);
                                if (vert != depVert) {
                                    _addEdge(vert, depVert);
                                } else {
                                    vert.SetReflexive(true);
                                }
                            } else {
                                // A range vertex is connected to every cell vertex already inside
                                // it. These are found by reading the per-row index for rows Top to
                                // Bottom and filtering by column. For example, a range over
                                // columns 2–3 and rows 2–3 reads rows 2 and 3 and keeps entries
                                // whose Left is 2 or 3.
                                var depVert = _addRangeVert(v2);
                                _addEdge(vert, depVert);
                                if (v2.SheetRef != null && _rows.ContainsKey(v2.SheetRef))
                                {
                                    var localRows = _rows[v2.SheetRef];
                                    for (int i = v2.Top; i <= v2.Bottom; i++)
                                    {
                                        if (localRows.ContainsKey(i))
                                        {
                                            foreach (var item in localRows[i])
                                            {
                                                if (item.Left >= v2.Left && item.Left <= v2.Right)
                                                {
                                                    _addEdge(depVert, _cellVerts[item]);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    changedVerts.Add(vert);
                }
            }
            // _spilling lists anchors that have spilled during this call, so an anchor spilling
            // again in a later pass gets Error.Ref. It is reset once per call, not once per pass.
            _spilling.Clear();
            do
            {
                // A fresh visited set per pass lets several changed vertices share readers without
                // marking any vertex twice.
                var visited = new HashSet<Vertex>();
                var walker = new GraphWalker(_graph);
                foreach (var vert in changedVerts)
                {
                    if (visited.Contains(vert))
                        continue;
                    walker.Walk(vert, visited, _handleStale, _handleCycle);
                }
                foreach (var cell in orphanCells)
                {
                    _updateCell(cell);
                }
                orphanCells.Clear();
                List<Edge>? removedBackEdges = null;
                // If the first sort fails on a cycle, MakeAcyclic removes back edges and the graph
                // is sorted again. The removed edges are reversed afterwards. If sorting still
                // fails, the update stops without evaluating anything.
                var sorted = _graph.TopologicalSort();
                if (sorted == null) {
                    removedBackEdges = _graph.MakeAcyclic();
                    sorted = _graph.TopologicalSort();
                }
                if (sorted == null)
                    return;
                if (removedBackEdges != null)
                {
                    foreach (var edge in removedBackEdges)
                    {
                        edge.Reverse();
                    }
                }
                // Edges run from a reader to what it reads, and the sorted order is reversed
                // before evaluation. Only point vertices whose cells are stale are evaluated;
                // range vertices are skipped.
                System.Array.Reverse(sorted);
                for (int i = 0; i < sorted.Length; i++)
                {
                    var item = sorted[i];
                    var rRef = (CellRef)_graph.Vertices[item].Data;
                    if (rRef.IsPoint)
                    {
                        var cell = _lookup(rRef);
                        if (cell != null && cell.IsStale)
                            _updateCell(cell);
                    }
                }
                // Each spilled or cleared cell seeds the next pass through its own vertex and
                // through every range vertex containing it, so formulas reading spill areas are
                // recalculated. The loop ends when a pass produces no spills.
                changedVerts.Clear();
                if (_spills.Count > 0) {
                    foreach (var spilledCell in _spills) {
                        if (_cellVerts.TryGetValue(spilledCell, out var spillTarget))
                            changedVerts.Add(spillTarget);
                        foreach (var rangeVert in _rangeVerts.Keys) {
                            if (rangeVert.Contains(spilledCell)) {
                                var rangeTarget = _rangeVerts[rangeVert];
                                changedVerts.Add(rangeTarget);
                            }
                        }
                    }
                    _spills.Clear();
                }
            } while (changedVerts.Count > 0);
        }

        /// <summary>
        /// CellRef keys include the sheet name, so each dictionary is rebuilt with renamed keys
        /// instead of edited in place. Both sides of the spill maps are renamed. Vertex data and
        /// the per-sheet lists are rewritten in place and moved under the new name.
        /// </summary>
        public void RenameWorksheet(string oldName, string newName)
        {
            foreach (var vert in _graph.Vertices)
            {
                vert.Data = ((CellRef)vert.Data).RefactorSheet(oldName, newName);
            }
            var cellVerts = new Dictionary<CellRef, Vertex>();
            foreach (var entry in _cellVerts)
            {
                cellVerts.Add(entry.Key.RefactorSheet(oldName, newName), entry.Value);
            }
            _cellVerts = cellVerts;
            var rangeVerts = new Dictionary<CellRef, Vertex>();
            foreach (var entry in _rangeVerts)
            {
                rangeVerts.Add(entry.Key.RefactorSheet(oldName, newName), entry.Value);
            }
            _rangeVerts = rangeVerts;
            var spillTargets = new Dictionary<CellRef, CellRef>();
            foreach (var entry in _spillTargets)
            {
                spillTargets.Add(entry.Key.RefactorSheet(oldName, newName), entry.Value.RefactorSheet(oldName, newName));
            }
            _spillTargets = spillTargets;
            var spillSources = new Dictionary<CellRef, CellRef>();
            foreach (var entry in _spillSources)
            {
                spillSources.Add(entry.Key.RefactorSheet(oldName, newName), entry.Value.RefactorSheet(oldName, newName));
            }
            _spillSources = spillSources;
            if (_rows.ContainsKey(oldName))
            {
                var sheetRows = _rows[oldName];
                _rows.Remove(oldName);
                foreach (var rowRefs in sheetRows.Values)
                {
                    for (int i = 0; i < rowRefs.Count; i++)
                        rowRefs[i] = rowRefs[i].RefactorSheet(oldName, newName);
                }
                _rows[newName] = sheetRows;
            }
            if (_rangesInSheets.ContainsKey(oldName))
            {
                var rangesInSheet = _rangesInSheets[oldName];
                _rangesInSheets.Remove(oldName);
                for (int i = 0; i < rangesInSheet.Count; i++)
                    rangesInSheet[i] = rangesInSheet[i].RefactorSheet(oldName, newName);
                _rangesInSheets[newName] = rangesInSheet;
            }
        }

        /// <summary>
        /// Drops the vertex for each given reference, trying cell vertices before range vertices.
        /// The references stay out of the graph until a later update adds them again. Null input
        /// does nothing.
        /// </summary>
        public void MoveCells(IEnumerable<CellRef>? cells)
        {
            if (cells == null)
                return;
            foreach (var cell in cells)
            {
                if (_cellVerts.TryGetValue(cell, out var vert))
                {
                    _removeCellVert(vert);
                }
                else if (_rangeVerts.TryGetValue(cell, out vert))
                {
                    _removeRangeVert(vert);
                }
            }
        }

        /// <summary>
        /// Evaluates one cell with the shared context and, when spilled arrays are enabled, spreads
        /// a Matrix result over neighbouring cells. The old spill is cleared first, then the target
        /// runs from the anchor to Left+Columns-1 and Top+Rows-1. For example, a result of 3
        /// columns and 2 rows at column 4, row 10 covers columns 4–6 and rows 10–11.
        /// </summary>
        private void _updateCell(CellStorage cell)
        {
            _context.Prepare(cell);
            cell.Evaluate(_context);
            if (DevFlags.EnableSpilledArrays) {
                var cellRef = cell.CellRef;
                _spillBegin(cell);
                if (cell.Value is Matrix matrix) {
                    var w = cell.Worksheet;
                    var cs = w.CellStorage;
                    // The target is stored before the checks below, so it stays recorded even when
                    // the cell ends with an error.
                    _spillTargets[cellRef] = new CellRef(
                        cellRef.Left, cellRef.Top,
                        cellRef.Left+matrix.Columns-1, cellRef.Top+matrix.Rows-1, cellRef.SheetRef);
                    if (_spilling.Contains(cellRef)) {
                        cell.Value = Error.Ref;
                        return;
                    }
                    _spilling.Add(cellRef);
                    // Every non-anchor target is checked before anything is written. A cell
                    // holding its own Data, or one already spilled by another anchor, turns the
                    // whole result into Error.Spill. _spillBegin has already cleared this cell's
                    // old spill, so that spill cannot block the new one.
                    for (int i = 0; i < matrix.Rows; i++) {
                        for (int j = 0; j < matrix.Columns; j++) {
                            if (j == 0 && i == 0)
                                continue;
                            var row = cell.Row+i;
                            var col = cell.Column+j;
                            var spillCell = cs[col, row];
                            if (spillCell != null) {
                                if (spillCell.Data != null || _spillSources.ContainsKey(spillCell.CellRef)) {
                                    cell.Value = Error.Spill;
                                    return;
                                }
                            }
                        }
                    }
                    // The anchor keeps the top-left element, and Matrix.Value is indexed column
                    // first, then row. Blank elements write nothing. Spilled cells get storage
                    // created on demand and are recorded in _spills and _spillSources.
                    cell.Value = matrix.Value[0, 0];
                    for (int i = 0; i < matrix.Rows; i++) {
                        for (int j = 0; j < matrix.Columns; j++) {
                            if (j == 0 && i == 0)
                                continue;
                            var val = matrix.Value[j, i];
                            if (val is Blank)
                                continue;
                            var row = cell.Row+i;
                            var col = cell.Column+j;
                            var spillCell = cs[col, row] ?? new CellStorage(w, col, row);
                            spillCell.Value = val;
                            cs[col, row] = spillCell;
                            var spilledRef = spillCell.CellRef;
                            _spills.Add(spilledRef);
                            _spillSources[spilledRef] = cellRef;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Undoes the spill anchored at this cell by forgetting its target range and clearing each
        /// cell it spilled into. Storage that ends up empty is removed, and cells holding their own
        /// Data keep their value. Each cleared reference goes into _spills so its readers are
        /// recalculated. Returns at once when no spill state exists.
        /// </summary>
        private void _spillBegin(CellStorage cell) {
            if (_spillSources.Count == 0 && _spillTargets.Count == 0)
                return;
            var cellRef = cell.CellRef;
            _spillTargets.Remove(cellRef);
            var w = cell.Worksheet;
            var spillRefs = new List<CellRef>();
            foreach (var kvp in _spillSources) {
                if (cellRef == kvp.Value) {
                    spillRefs.Add(kvp.Key);
                }
            }
            foreach (var spillRef in spillRefs) {
                var spilledCell = w.CellStorage[spillRef.Left, spillRef.Top];
                if (spilledCell != null && spilledCell.Data == null) {
                    spilledCell.Value = null;
                    if (spilledCell.IsEmpty)
                        w.CellStorage[spillRef.Left, spillRef.Top] = null;
                }
                _spillSources.Remove(spillRef);
                _spills.Add(spillRef);
            }
        }

        /// <summary>
        /// Returns the existing cell vertex or creates one; _addCellVert assumes the key is new and
        /// adds it with Add.
        /// </summary>
        Vertex _addVertex(CellRef cRef)
        {
            if (_cellVerts.TryGetValue(cRef, out var vert))
                return vert;
            return _addCellVert(cRef);
        }

        /// <summary>
        /// Registers the vertex in _cellVerts and, when it has a sheet, in the per-sheet, per-row
        /// index that range vertices read to find the cells inside them.
        /// </summary>
        Vertex _addCellVert(CellRef cRef)
        {
            var vert = _graph.AddVertex();
            vert.Data = cRef;
            _cellVerts.Add(cRef, vert);
            var sheetRef = cRef.SheetRef;
            if (!string.IsNullOrEmpty(sheetRef)) {
                if (!_rows.TryGetValue(sheetRef, out var locals)) {
                    locals = new Dictionary<int, List<CellRef>>();
                    _rows[sheetRef] = locals;
                }
                if (!locals.TryGetValue(cRef.Top, out var inlocal)) {
                    inlocal = new List<CellRef>();
                    locals[cRef.Top] = inlocal;
                }
                inlocal.Add(cRef);
            }
            return vert;
        }

        /// <summary>
        /// Get-or-create for range vertices. Each new range is listed under its sheet so that cell
        /// vertices added later on that sheet can be linked to it.
        /// </summary>
        Vertex _addRangeVert(CellRef cRef)
        {
            if (_rangeVerts.TryGetValue(cRef, out var vert))
                return vert;
            vert = _graph.AddVertex();
            vert.Data = cRef;
            _rangeVerts.Add(cRef, vert);
            var sheetRef = cRef.SheetRef;
            if (!_rangesInSheets.TryGetValue(sheetRef, out var lst)) {
                lst = new List<CellRef>();
                _rangesInSheets[sheetRef] = lst;
            }
            lst.Add(cRef);
            return vert;
        }

        /// <summary>
        /// Returns the existing edge between the two vertices instead of adding a parallel one, so
        /// wiring the same dependency twice still leaves one edge.
        /// </summary>
        private Edge _addEdge(Vertex origin, Vertex destination)
        {
            foreach (var edge in origin.OutEdges)
            {
                if (edge.Destination == destination)
                    return edge;
            }
            return _graph.AddEdge(origin, destination);
        }

        /// <summary>
        /// Removes the vertex from the graph and from both indexes; its row list may be left empty.
        /// </summary>
        void _removeCellVert(Vertex vert)
        {
            var cRef = (CellRef)vert.Data;
            _graph.RemoveVertex(vert);
            _cellVerts.Remove(cRef);
            var sheetRef = cRef.SheetRef;
            if (!string.IsNullOrEmpty(sheetRef) && _rows.TryGetValue(sheetRef, out var locals) && locals.TryGetValue(cRef.Top, out var inlocal))
                inlocal.Remove(cRef);
        }

        /// <summary>
        /// Counterpart of _removeCellVert for range vertices and the per-sheet range list.
        /// </summary>
        void _removeRangeVert(Vertex vert)
        {
            var cRef = (CellRef)vert.Data;
            _graph.RemoveVertex(vert);
            _rangeVerts.Remove(cRef);
            var sheetRef = cRef.SheetRef;
            if (_rangesInSheets.TryGetValue(sheetRef, out var lst)) {
                lst.Remove(cRef);
            }
        }

        /// <summary>
        /// Range vertices map to no cell and yield null, so the stale and cycle handlers skip them.
        /// </summary>
        CellStorage? _cellStorageFromVertex(Vertex vert)
        {
            var data = (CellRef)vert.Data;
            if (!data.IsPoint)
                return null;
            return _lookup(data);
        }

        /// <summary>
        /// Null when the sheet name is unknown or the position has no storage.
        /// </summary>
        CellStorage? _lookup(CellRef cellRef)
        {
            var sheet = _workbook.Worksheets[cellRef.SheetRef];
            if (sheet == null)
                return null;
            var cell = sheet.CellStorage[cellRef.Left, cellRef.Top];
            return cell;
        }

        /// <summary>
        /// Accepts either an anchor or a cell inside its spill and returns the anchor's full target
        /// range, or null if neither map holds the reference.
        /// </summary>
        public CellRef? GetSpillRange(CellRef spilledCell) {
            if (_spillTargets.TryGetValue(spilledCell, out var spillTarget))
                return spillTarget;
            if (_spillSources.TryGetValue(spilledCell, out var spillSource)) {
                if (_spillTargets.TryGetValue(spillSource, out var spillTarget2))
                    return spillTarget2;
            }
            return null;
        }

        public CellRef? GetSpillSource(CellRef spilledCell) {
            if (_spillSources.TryGetValue(spilledCell, out var spillSource))
                return spillSource;
            return null;
        }

        /// <summary>
        /// Walk callback: marks each reached cell stale so the sorted evaluation picks it up.
        /// </summary>
        void _handleStale(Vertex vert)
        {
            var cell = _cellStorageFromVertex(vert);
            if (cell != null)
                cell.IsStale = true;
        }

        /// <summary>
        /// Cycle callback: a cell on a cycle gets Error.Ref and is marked not stale, so the
        /// evaluation loop keeps that value.
        /// </summary>
        void _handleCycle(Vertex vert)
        {
            var cell = _cellStorageFromVertex(vert);
            if (cell != null) {
                cell.Value = Error.Ref;
                cell.IsStale = false;
            }
        }

        Workbook _workbook;
        EvaluationContext _context;
        Graph _graph;
        Dictionary<CellRef, Vertex> _cellVerts;
        Dictionary<CellRef, Vertex> _rangeVerts;
        /// <summary>
        /// Sheet name to row (Top) to the cell-vertex references on that row, so a range can find
        /// its cells without scanning every vertex.
        /// </summary>
        Dictionary<string, Dictionary<int, List<CellRef>>> _rows;
        /// <summary>
        /// Sheet name to the range-vertex references on that sheet, read when a cell is updated.
        /// </summary>
        Dictionary<string, List<CellRef>> _rangesInSheets;
        /// <summary>
        /// References spilled into or cleared during the current pass; they seed the next pass.
        /// </summary>
        HashSet<CellRef> _spills;
        /// <summary>
        /// Anchor to the full range its last Matrix result covers.
        /// </summary>
        Dictionary<CellRef, CellRef> _spillTargets;
        /// <summary>
        /// Spilled cell to its anchor; an entry blocks other anchors from spilling there.
        /// </summary>
        Dictionary<CellRef, CellRef> _spillSources;
        /// <summary>
        /// Anchors that have spilled during the current _updateCells call.
        /// </summary>
        HashSet<CellRef> _spilling;
    }
}
