/*
 * Keeps a dependency graph of worksheet cells and referenced ranges and uses it to re-evaluate
 * formulas after edits, loads or sheet-wide changes. Every public change handler funnels into
 * OnRangeChanged, which passes the dirty and cleared cells through Recalculate to RecalculateCells
 * under a lock. RecalculateCells rebuilds the edges of each dirty cell, then repeats passes of
 * traversal, topological ordering and evaluation. A pass ends with a new one when spilled array
 * values written or removed by Evaluate leave entries in pendingCells. The spill dictionaries,
 * pendingCells and evaluatedArrays are shared between Evaluate, ClearSpill and the pass loop, and
 * the sheet name inside each CellRef key is rewritten by RenameSheet.
 */
using IxvoTran.Graphs;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace A
{
    /// <summary>
    /// A faster way to recalculate a worksheet, while preserving formula dependencies.
    /// </summary>
    internal class WorksheetRecalculator
    {
        private Workbook workbook;
        private EvaluationContext context;
        /// <summary>
        /// Edges run from a formula cell to each cell or range it depends on, and from a range
        /// vertex to the cell vertices inside it, so a dependent always points at what it reads.
        /// </summary>
        private Graph graph;
        /// <summary>
        /// Single-cell references mapped to their vertices; each vertex's Data holds the same
        /// CellRef, which RemoveCellVertex relies on to find the key.
        /// </summary>
        private Dictionary<CellRef, Vertex> cellVertices;
        /// <summary>
        /// Multi-cell references mapped to their range vertices, keyed the same way as
        /// cellVertices.
        /// </summary>
        private Dictionary<CellRef, Vertex> rangeVertices;
        /// <summary>
        /// Cells written or cleared by spilling during a pass; they seed the start vertices of the
        /// next pass and are emptied after use.
        /// </summary>
        private HashSet<CellRef> pendingCells;
        /// <summary>
        /// Maps each spilled cell other than the top-left one to the origin cell whose array filled
        /// it.
        /// </summary>
        private Dictionary<CellRef, CellRef> spillOrigins;
        /// <summary>
        /// Maps each array origin cell to the full rectangle its last array result covered.
        /// </summary>
        private Dictionary<CellRef, CellRef> spillRanges;
        /// <summary>
        /// Array origins evaluated during the current RecalculateCells call; a second evaluation of
        /// the same origin in that call yields an error value.
        /// </summary>
        private HashSet<CellRef> evaluatedArrays;

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public WorksheetRecalculator(Workbook workbook)
        {
            this.workbook = workbook;
            context = new EvaluationContext(workbook);
            Initialize();
        }

        /// <summary>
        /// Replaces every collection instead of clearing them, so Reset also discards all graph and
        /// spill state.
        /// </summary>
        private void Initialize()
        {
            graph = new Graph();
            cellVertices = new Dictionary<CellRef, Vertex>();
            rangeVertices = new Dictionary<CellRef, Vertex>();
            pendingCells = new HashSet<CellRef>();
            spillOrigins = new Dictionary<CellRef, CellRef>();
            spillRanges = new Dictionary<CellRef, CellRef>();
            evaluatedArrays = new HashSet<CellRef>();
        }

        /// <summary>
        /// Resets existing dependence information.
        /// </summary>
        public void Reset()
        {
            Initialize();
        }

        /// <summary>
        /// Called after a worksheet is loaded.
        /// Recalculates all cell formulas.
        /// </summary>
        public void OnWorksheetLoaded(Worksheet worksheet)
        {
            // The whole cell store is marked dirty but not cleared, so existing vertices are
            // reused and their edges rebuilt.
            OnRangeChanged(worksheet.CellStorage);
        }

        /// <summary>
        /// Called after a formula is changed.
        /// Recalculates the corresponding cell.
        /// </summary>
        public void OnFormulaChanged(VAQ cell)
        {
            // A cell without Data is passed as both dirty and cleared, so its vertex loses its
            // dependency edges instead of getting new ones.
            if (cell.Data == null)
            {
                OnRangeChanged(new VAQ[] { cell }, new VAQ[] { cell });
                return;
            }
            OnRangeChanged(new VAQ[] { cell });
        }

        /// <summary>
        /// Called after a worksheet-wide change (e.g. calculate autofilters)
        /// that has invalidated most of the cell graph.
        /// Recalculates the whole worksheet.
        /// </summary>
        public void OnWorksheetChanged(Worksheet worksheet)
        {
            var cells = worksheet.CellStorage;
            // Passing the same cells as dirty and cleared drops the range edges into each of them
            // and rebuilds from scratch.
            OnRangeChanged(cells, cells);
        }

        /// <summary>
        /// Called after changes in the table headers (e.g. autofilters).
        /// Recalculates all formulas that reference the header text.
        /// </summary>
        public void OnHeadersChanged(params string[] headers)
        {
            // The locale-based comparer is used as the string equality comparer for Intersect.
            var comparer = new YAQ(workbook.Locale);
            var cells = workbook.YY().Where((VAQ cell) =>
            {
                // Keeps cells for which the strings from PQ share at least one entry with the
                // given headers.
                return cell.PQ().Intersect(headers, comparer).Count() > 0;
            });
            OnRangeChanged(cells);
        }

        /// <summary>
        /// Called after range changes - either propagates value
        /// to several cells or carries the time-of-change data.
        /// </summary>
        public void OnRangeChanged(IEnumerable<VAQ> dirtyCells)
        {
            OnRangeChanged(dirtyCells, null);
        }

        /// <summary>
        /// Called after range changes - either propagates value
        /// to several cells or carries the time-of-change data.
        /// </summary>
        public void OnRangeChanged(IEnumerable<VAQ> dirtyCells, IEnumerable<VAQ> clearedCells)
        {
            // Pushed in reverse so that Recalculate pops dirty cells first and cleared cells
            // second.
            var arguments = new Stack<object>();
            arguments.Push(clearedCells);
            arguments.Push(dirtyCells);
            Recalculate(arguments);
        }

        /// <summary>
        /// Can recalculate worksheets, range or single cells.
        /// </summary>
        private void Recalculate(object state)
        {
            var arguments = state as Stack<object>;
            var dirty = arguments.Pop() as IEnumerable<VAQ>;
            var cleared = arguments.Pop() as IEnumerable<VAQ>;
            // The lock keeps concurrent calls from interleaving graph and spill updates; QY and JY
            // bracket the recalculation on the workbook.
            lock (this)
            {
                workbook.QY();
                RecalculateCells(dirty, cleared);
                workbook.JY();
            }
        }

        /// <summary>
        /// Iterates over dirtyRange and evaluates cells by dependence order.
        /// </summary>
        private void RecalculateCells(IEnumerable<VAQ> dirtyRange, IEnumerable<VAQ> clearedCells)
        {
            // An empty input returns at once, before volatile cells are gathered, so nothing is
            // evaluated.
            if (dirtyRange.Count() == 0)
                return;
            var startVertices = new HashSet<Vertex>();
            var standaloneCells = new HashSet<VAQ>();
            var dirtyCells = new HashSet<VAQ>(dirtyRange);
            var formulaCells = workbook.YY();
            if (formulaCells != null)
            {
                // Volatile formula cells are always re-evaluated; dynamic ones are also evaluated
                // right away, before the graph is updated.
                foreach (var cell in formulaCells)
                    if (cell.IsVolatile)
                    {
                        if (cell.IsDynamic)
                        {
                            Evaluate(cell);
                        }
                        dirtyCells.Add(cell);
                    }
            }
            foreach (var item in spillRanges)
            {
                var origin = item.Key;
                var worksheet = workbook.Worksheets[origin.SheetRef];
                if (worksheet == null)
                    continue;
                var range = item.Value;
                foreach (var cell in dirtyRange)
                {
                    if (cell.Column == origin.Left && cell.Row == origin.Top)
                        continue;
                    else if (range.I(cell.Column, cell.Row))
                    {
                        var originCell = worksheet.CellStorage[origin.Left, origin.Top];
                        if (originCell == null)
                            break;
                        dirtyCells.Add(originCell);
                        break;
                    }
                }
            }
            // Tag holds a per-call cleared flag; cleared cells are set after dirty ones so that
            // true wins for cells in both lists.
            foreach (var cell in dirtyCells)
                cell.Tag = false;
            if (clearedCells != null)
            {
                foreach (var cell in clearedCells)
                    cell.Tag = true;
            }
            foreach (VAQ dirtyCell in dirtyCells)
            {
                // Key used for cellVertices, built from the cell's column, row and sheet name.
                var cellRef = new CellRef(new CellIndex(dirtyCell.Column, true, dirtyCell.Row, true), dirtyCell.Worksheet.Name);
                bool isCleared = (bool)dirtyCell.Tag;
                // A cleared cell drops the values it had spilled before its edges are reworked.
                if (isCleared && DevFlags.EnableSpilledArrays)
                {
                    ClearSpill(dirtyCell);
                }
                HashSet<CellRef> dependencies = dirtyCell.YQ(workbook);
                Vertex vertex;
                bool vertexDeleted = false;
                // Cleared cells, and non-volatile cells with no dependencies, lose the edges
                // coming from range vertices; each such range vertex is queued so its dependents
                // get revisited.
                if (isCleared || (dependencies.Count == 0 && !dirtyCell.IsVolatile))
                {
                    if (cellVertices.TryGetValue(cellRef, out vertex))
                    {
                        List<Edge> inEdges = new List<Edge>(vertex.InEdges);
                        foreach (var edge in inEdges)
                        {
                            if (edge.K())
                            {
                                startVertices.Add(edge.Origin);
                                graph.RemoveEdge(edge);
                            }
                        }
                        // If no point cell still has an edge into this vertex, it is deleted after
                        // its own dependency edges are handled below.
                        if (vertex.InEdges.Count == 0)
                        {
                            vertexDeleted = true;
                        }
                    }
                }
                else
                {
                    // Cells that still have dependencies get a vertex if they lack one.
                    if (!cellVertices.TryGetValue(cellRef, out vertex))
                        vertex = AddCellVertex(cellRef);
                }
                foreach (var item in rangeVertices)
                {
                    if (item.Key.I(cellRef))
                    {
                        startVertices.Add(item.Value);
                        if (vertex != null && !vertexDeleted)
                            Connect(item.Value, vertex);
                    }
                }
                if (vertex != null)
                {
                    // All dependency edges of this cell are dropped and rebuilt from the current
                    // dependencies below; a copy of the list is walked since RemoveEdge changes
                    // it.
                    foreach (Edge edge in new List<Edge>(vertex.OutEdges))
                    {
                        Vertex target = edge.Destination;
                        CellRef targetRef = (CellRef)target.Data;
                        graph.RemoveEdge(edge);
                        if (targetRef.IsPoint)
                        {
                            // A dependency cell left with no edges at all is taken out of the
                            // graph.
                            if (target.Edges.Count == 0)
                                RemoveCellVertex(target);
                        }
                        else
                        {
                            // A range no formula reads any more is removed, along with member
                            // cells whose only edge came from that range; the current cell is
                            // skipped because its removal is decided by vertexDeleted.
                            if (target.InEdges.Count == 0)
                            {
                                foreach (var rangeEdge in new List<Edge>(target.OutEdges))
                                {
                                    if (rangeEdge.Destination.Edges.Count == 1)
                                    {
                                        if (rangeEdge.Destination != vertex)
                                            RemoveCellVertex(rangeEdge.Destination);
                                    }
                                }
                                RemoveRangeVertex(target);
                            }
                        }
                    }
                    if (vertexDeleted)
                    {
                        RemoveCellVertex(vertex);
                        vertex = null;
                    }
                }
                // A cell without a vertex is either deleted or has no dependencies; non-cleared
                // ones are evaluated directly in the next pass.
                if (vertex == null)
                {
                    if (!isCleared)
                        standaloneCells.Add(dirtyCell);
                    continue;
                }
                // The trait set by U is reset here and set again only if the cell lists itself
                // among its dependencies, where no self-edge is added.
                VertexTraitHelpers.U(vertex, false);
                if (!isCleared)
                {
                    foreach (CellRef dependency in dependencies)
                    {
                        // References without a sheet name are given the dirty cell's sheet, so
                        // keys match across sheets.
                        var reference = dependency.ToAbsolute();
                        if (string.IsNullOrEmpty(reference.SheetRef))
                            reference = reference.RenameSheet(cellRef.SheetRef);
                        if (reference.IsPoint)
                        {
                            var dependencyVertex = GetCellVertex(reference);
                            if (vertex != dependencyVertex)
                            {
                                Connect(vertex, dependencyVertex);
                            }
                            else
                            {
                                VertexTraitHelpers.U(vertex, true);
                            }
                        }
                        else
                        {
                            var rangeVertex = GetRangeVertex(reference);
                            Connect(vertex, rangeVertex);
                            foreach (var pair in cellVertices)
                            {
                                if (reference.I(pair.Key))
                                {
                                    Connect(rangeVertex, pair.Value);
                                }
                            }
                        }
                    }
                }
                startVertices.Add(vertex);
            }
            evaluatedArrays.Clear();
            // Each pass marks and evaluates cells reachable from startVertices; spills written or
            // cleared during a pass fill pendingCells, which restart the loop until no new start
            // vertices appear.
            do
            {
                var visited = new HashSet<Vertex>();
                var traversal = new OGR(graph);
                foreach (Vertex start in startVertices)
                {
                    if (!visited.Contains(start))
                        traversal.O(start, visited, MarkStale, MarkCircular);
                }
                foreach (VAQ cell in standaloneCells)
                    Evaluate(cell);
                List<Edge> reversedEdges = null;
                int[] order = graph.TopologicalSort();
                // When no order is produced, MakeAcyclic reverses some edges so the sort can run;
                // those edges are reversed back after sorting so the graph keeps its true
                // directions.
                if (order == null)
                {
                    reversedEdges = graph.MakeAcyclic();
                    order = graph.TopologicalSort();
                }
                if (order == null)
                {
                    // If the graph still cannot be ordered, the recalculation stops without
                    // evaluating and without draining pendingCells.
                    return;
                }
                if (reversedEdges != null)
                {
                    foreach (var edge in reversedEdges)
                        edge.Reverse();
                }
                // Since edges point from a dependent to what it reads, a topological order lists
                // dependents first; reversing it evaluates dependencies before the cells that use
                // them.
                Array.Reverse(order);
                for (int i = 0; i < order.Length; ++i)
                {
                    CellRef reference = (CellRef)graph.Vertices[order[i]].Data;
                    if (reference.IsPoint)
                    {
                        VAQ cell = GetCell(reference);
                        // Only stale point cells are evaluated; range vertices and cells cleared
                        // by MarkCircular are skipped.
                        if (cell != null && cell.IsStale)
                            Evaluate(cell);
                    }
                }
                startVertices.Clear();
                standaloneCells.Clear();
                if (pendingCells.Count > 0)
                {
                    foreach (var pending in pendingCells)
                    {
                        Vertex cellVertex;
                        if (cellVertices.TryGetValue(pending, out cellVertex))
                            startVertices.Add(cellVertex);
                        foreach (var range in rangeVertices.Keys)
                        {
                            if (range.I(pending))
                            {
                                var rangeVertex = rangeVertices[range];
                                startVertices.Add(rangeVertex);
                            }
                        }
                    }
                    pendingCells.Clear();
                }
            } while (startVertices.Count > 0);
        }

        /// <summary>
        /// Every vertex's Data and every dictionary key and value go through P with both names; the
        /// dictionaries are rebuilt because keys cannot be replaced in place.
        /// </summary>
        public void RenameSheet(string oldName, string newName)
        {
            foreach (var vertex in graph.Vertices)
            {
                vertex.Data = ((CellRef)vertex.Data).P(oldName, newName);
            }
            var cells = new Dictionary<CellRef, Vertex>();
            foreach (var item in cellVertices)
            {
                cells.Add(item.Key.P(oldName, newName), item.Value);
            }
            cellVertices = cells;
            var ranges = new Dictionary<CellRef, Vertex>();
            foreach (var item in rangeVertices)
            {
                var itemCopy = item;
                var itemKey = itemCopy.Key;
                ranges.Add(itemKey.P(oldName, newName), itemCopy.Value);
            }
            rangeVertices = ranges;
            var origins = new Dictionary<CellRef, CellRef>();
            foreach (var item in spillOrigins)
            {
                origins.Add(item.Key.P(oldName, newName), item.Value.P(oldName, newName));
            }
            spillOrigins = origins;
            var spills = new Dictionary<CellRef, CellRef>();
            foreach (var item in spillRanges)
            {
                spills.Add(item.Key.P(oldName, newName), item.Value.P(oldName, newName));
            }
            spillRanges = spills;
        }

        /// <summary>
        /// A null list is ignored; each reference is looked up first as a cell key and then as a
        /// range key.
        /// </summary>
        public void RemoveReferences(IEnumerable<CellRef> references)
        {
            if (references == null)
                return;
            foreach (var reference in references)
            {
                Vertex vertex;
                if (cellVertices.TryGetValue(reference, out vertex))
                    RemoveCellVertex(vertex);
                else if (rangeVertices.TryGetValue(reference, out vertex))
                    RemoveRangeVertex(vertex);
            }
        }

        // Evaluate a statement in the context of a given cell
        // and set its value.
        private void Evaluate(VAQ cell)
        {
            // The context is given the cell through LQ before FQ evaluates it.
            context.LQ(cell);
            cell.FQ(context);
            if (DevFlags.EnableSpilledArrays)
            {
                CellRef reference = cell.CellRef;
                // Old spills of this cell are removed first so that a shrunken array does not
                // leave stale values behind.
                ClearSpill(cell);
                var array = cell.Value as SDR;
                if (array != null)
                {
                    var worksheet = cell.Worksheet;
                    var storage = worksheet.CellStorage;
                    // The spill rectangle is recorded before the collision checks; e.g. an origin
                    // at column 2, row 3 with a 3-column, 2-row array covers columns 2 to 4 and
                    // rows 3 to 4.
                    spillRanges[reference] = new CellRef(
                        reference.Left,
                        reference.Top,
                        reference.Left + (array.Columns - 1),
                        reference.Top + (array.Rows - 1),
                        reference.SheetRef);
                    // An origin evaluated twice within one RecalculateCells call gets the same
                    // error value MarkCircular assigns, which stops repeated spilling between
                    // passes.
                    if (evaluatedArrays.Contains(reference))
                    {
                        cell.Value = Error.JQ;
                        return;
                    }
                    evaluatedArrays.Add(reference);
                    for (int row = 0; row < array.Rows; row++)
                    {
                        for (int column = 0; column < array.Columns; column++)
                        {
                            // Any target cell that has Data or already belongs to another spill
                            // blocks the whole array, and the origin gets an error value instead;
                            // the origin's own old spills were cleared above and do not block.
                            if (column != 0 || row != 0)
                            {
                                var targetRow = cell.Row + row;
                                var targetColumn = cell.Column + column;
                                var item = storage[targetColumn, targetRow];
                                if (item != null)
                                {
                                    if (item.Data != null || spillOrigins.ContainsKey(item.CellRef))
                                    {
                                        cell.Value = Error.DQ;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    // The origin keeps the top-left element; the array is indexed as [column,
                    // row].
                    cell.Value = array.Value[0, 0];
                    for (int row = 0; row < array.Rows; row++)
                    {
                        for (int column = 0; column < array.Columns; column++)
                        {
                            if (column != 0 || row != 0)
                            {
                                var value = array.Value[column, row];
                                // Blank elements create no cell, so those targets stay as they
                                // were.
                                if (value is Blank)
                                    continue;
                                var targetRow = cell.Row + row;
                                var targetColumn = cell.Column + column;
                                // Each spilled value goes into a new cell that replaces the
                                // storage entry and is queued so its readers are revisited next
                                // pass.
                                var spilledCell = new VAQ(worksheet, targetColumn, targetRow);
                                spilledCell.Value = value;
                                storage[targetColumn, targetRow] = spilledCell;
                                CellRef spilledRef = spilledCell.CellRef;
                                pendingCells.Add(spilledRef);
                                spillOrigins[spilledRef] = reference;
                            }
                        }
                    }
                }
            }
        }

        private void ClearSpill(VAQ cell)
        {
            // Nothing to clear when no spills are recorded.
            if (spillOrigins.Count == 0 && spillRanges.Count == 0)
                return;
            var reference = cell.CellRef;
            spillRanges.Remove(reference);
            var worksheet = cell.Worksheet;
            var spilled = new List<CellRef>();
            // Members are collected first because spillOrigins cannot be changed while it is
            // enumerated.
            foreach (var item in spillOrigins)
            {
                if (reference == item.Value)
                    spilled.Add(item.Key);
            }
            foreach (var spilledRef in spilled)
            {
                var spilledCell = worksheet.CellStorage[spilledRef.Left, spilledRef.Top];
                if (spilledCell != null)
                {
                    // Only cells without their own Data lose the spilled value, and they leave
                    // storage if they are then empty; every former member is queued so its readers
                    // are recalculated.
                    if (spilledCell.Data == null)
                    {
                        spilledCell.Value = null;
                        if (spilledCell.IsEmpty)
                            worksheet.CellStorage[spilledRef.Left, spilledRef.Top] = null;
                    }
                }
                spillOrigins.Remove(spilledRef);
                pendingCells.Add(spilledRef);
            }
        }

        private Vertex GetCellVertex(CellRef reference)
        {
            Vertex vertex;
            if (cellVertices.TryGetValue(reference, out vertex))
                return vertex;
            return AddCellVertex(reference);
        }

        private Vertex AddCellVertex(CellRef reference)
        {
            var vertex = graph.AddVertex();
            vertex.Data = reference;
            cellVertices.Add(reference, vertex);
            return vertex;
        }

        private Vertex GetRangeVertex(CellRef reference)
        {
            Vertex vertex;
            if (rangeVertices.TryGetValue(reference, out vertex))
                return vertex;
            vertex = graph.AddVertex();
            vertex.Data = reference;
            rangeVertices.Add(reference, vertex);
            return vertex;
        }

        /// <summary>
        /// Scans existing out-edges so a repeated dependency never adds a parallel edge.
        /// </summary>
        private Edge Connect(Vertex origin, Vertex destination)
        {
            foreach (var edge in origin.OutEdges)
            {
                if (edge.Destination == destination)
                    return edge;
            }
            return graph.AddEdge(origin, destination);
        }

        /// <summary>
        /// The graph vertex is removed first; the key comes from the vertex's Data, which must
        /// match its dictionary key.
        /// </summary>
        private void RemoveCellVertex(Vertex vertex)
        {
            graph.RemoveVertex(vertex);
            cellVertices.Remove((CellRef)vertex.Data);
        }

        private void RemoveRangeVertex(Vertex vertex)
        {
            graph.RemoveVertex(vertex);
            rangeVertices.Remove((CellRef)vertex.Data);
        }

        /// <summary>
        /// Range vertices yield null, which is how MarkStale and MarkCircular skip them.
        /// </summary>
        private VAQ GetCell(Vertex vertex)
        {
            CellRef reference = (CellRef)vertex.Data;
            if (!reference.IsPoint)
                return null;
            return GetCell(reference);
        }

        /// <summary>
        /// Returns null when the sheet named in the reference is not in the workbook.
        /// </summary>
        private VAQ GetCell(CellRef reference)
        {
            Worksheet worksheet = workbook.Worksheets[reference.SheetRef];
            if (worksheet == null)
                return null;
            return worksheet.CellStorage[reference.Left, reference.Top];
        }

        // The range of the dropped array that contains the specified cell.
        public CellRef GetSpillRange(CellRef reference)
        {
            // An origin is found directly; a spilled member is resolved through its origin; any
            // other cell gives null.
            CellRef range;
            if (spillRanges.TryGetValue(reference, out range))
                return range;
            CellRef origin;
            if (spillOrigins.TryGetValue(reference, out origin))
            {
                if (spillRanges.TryGetValue(origin, out range))
                    return range;
            }
            return null;
        }

        // The top-left cell for a reference to a cell that's part
        // of a dropped array.
        public CellRef GetSpillOrigin(CellRef reference)
        {
            // The origin itself is not a key in spillOrigins, so this returns null for the
            // top-left cell.
            CellRef origin;
            if (spillOrigins.TryGetValue(reference, out origin))
                return origin;
            return null;
        }

        /// <summary>
        /// Used to mark a vertex as requiring recalculation.
        /// </summary>
        private void MarkStale(Vertex vertex)
        {
            VAQ cell = GetCell(vertex);
            if (cell != null)
                cell.IsStale = true;
        }

        /// <summary>
        /// Called when a vertex cannot be evaluated because it has fallen within a circular reference.
        /// </summary>
        private void MarkCircular(Vertex vertex)
        {
            VAQ cell = GetCell(vertex);
            if (cell != null)
            {
                cell.Value = Error.JQ;
                // Clearing IsStale keeps the evaluation loop from overwriting the error value.
                cell.IsStale = false;
            }
        }
    }
}
