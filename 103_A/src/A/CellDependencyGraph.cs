/*
 * Keeps a graph of which cells reference which cells and ranges, and uses it to re-evaluate
 * formulas after changes. Each point reference gets a vertex in cells and each range a vertex in
 * areas. An edge runs from a formula's vertex to each point or range it references, and from a
 * range vertex to each known cell inside it. UpdateCore rebuilds the edges of the dirty cells,
 * marks stale the cells reached from changed vertices, then evaluates stale cells with inputs
 * ahead of the formulas using them. With spilled arrays enabled, Evaluate writes array results
 * into neighbouring cells and the update loop repeats until no spill change remains.
 */
namespace A
{
    using IxvoTran.Graphs;
    using IxvoTran.Spreadsheet.Wpf;
    using IxvoTran.Spreadsheet.Wpf.Expressions;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class CellDependencyGraph
    {
        Workbook workbook;
        EvaluationContext context;
        /// <summary>
        /// Every vertex created here holds a CellRef in Data and is registered in exactly one of
        /// cells or areas, keyed by that same CellRef.
        /// </summary>
        Graph topology;
        // maps points or areas to a corresponding vertex
        Dictionary<CellRef, Vertex> cells;
        Dictionary<CellRef, Vertex> areas;
        // tracks points which were filled by spilling an array
        HashSet<CellRef> normalizedPoints;
        // array formula cell by spilled point
        Dictionary<CellRef, CellRef> normalizedArrays;
        // spilled area by array
        Dictionary<CellRef, CellRef> spilledArrays;
        /// <summary>
        /// Array anchors already evaluated during the current UpdateCore call; evaluating the same
        /// anchor again before the call ends sets its value to Error.FC.
        /// </summary>
        HashSet<CellRef> evaluatedArrays;

        public CellDependencyGraph(Workbook workbook)
        {
            this.workbook = workbook;
            this.context = new EvaluationContext(workbook);

            Initialize();
        }

        void Initialize()
        {
            this.topology = new Graph();
            this.cells = new Dictionary<CellRef, Vertex>();
            this.areas = new Dictionary<CellRef, Vertex>();
            this.normalizedPoints = new HashSet<CellRef>();
            this.normalizedArrays = new Dictionary<CellRef, CellRef>();
            this.spilledArrays = new Dictionary<CellRef, CellRef>();
            this.evaluatedArrays = new HashSet<CellRef>();
        }

        /// <summary>
        /// Drops the whole graph and all spill bookkeeping; values already written into worksheet
        /// storage, including spilled cells, are left where they are.
        /// </summary>
        public void Reset()
        {
            Initialize();
        }

        public void Add(Worksheet worksheet)
        {
            Update(worksheet.CellStorage);
        }

        /// <summary>
        /// A cell whose Data is null is passed as forced as well as dirty, so its incoming range
        /// edges are dropped and no references are rebuilt for it.
        /// </summary>
        public void Add(ZAC cell)
        {
            if (cell.Data == null)
                Update(new[] { cell }, new[] { cell });
            else
                Update(new[] { cell });
        }

        /// <summary>
        /// Every cell in the worksheet is passed both as dirty and as forced.
        /// </summary>
        public void Reevaluate(Worksheet worksheet)
        {
            QJY<ZAC> qjy = worksheet.CellStorage;
            Update(qjy, qjy);
        }

        /// <summary>
        /// Re-evaluates the cells from workbook.DR() whose VC() shares at least one entry with
        /// additional, compared with a MAC built from the workbook locale.
        /// </summary>
        public void Add(params string[] additional)
        {
            MAC comparer = new MAC(this.workbook.Locale);

            var usingParameters = from c in workbook.DR()
                                  where c.VC().Intersect(additional, comparer).Count() > 0
                                  select c;

            Update(usingParameters);
        }

        public void Update(IEnumerable<ZAC> dirty)
        {
            Update(dirty, null);
        }

        /// <summary>
        /// Rebuilds the dependencies of the specified dirty cells
        /// and re-evaluates the formulas affected by them.
        /// </summary>
        public void Update(IEnumerable<ZAC> dirty, IEnumerable<ZAC> force)
        {
            // Pushed in reverse so that Update(object) pops dirty first and force second.
            Stack<object> parameters = new Stack<object>();
            parameters.Push(force);
            parameters.Push(dirty);

            Update(parameters);
        }


        /// <summary>
        /// Expects a Stack&lt;object&gt; with the dirty cells on top and the forced cells (possibly
        /// null) beneath, as the public overload builds it.
        /// </summary>
        void Update(object parameters)
        {
            Stack<object> stack = parameters as Stack<object>;

            IEnumerable<ZAC> dirty = (parameters as Stack<object>).Pop() as IEnumerable<ZAC>;
            IEnumerable<ZAC> force = stack.Pop() as IEnumerable<ZAC>;

            lock (this)
            {
                // The whole update runs inside the lock, between workbook.FR() and workbook.KR().
                this.workbook.FR();

                UpdateCore(dirty, force);

                this.workbook.KR();
            }
        }

        void UpdateCore(IEnumerable<ZAC> dirty, IEnumerable<ZAC> force)
        {
            // An empty dirty set returns at once, so volatile cells are not re-evaluated either.
            if (dirty.Count() == 0)
                return;

            HashSet<Vertex> changed = new HashSet<Vertex>();
            HashSet<ZAC> pending = new HashSet<ZAC>();
            HashSet<ZAC> evalList = new HashSet<ZAC>();

            foreach (ZAC dependee in dirty)
                evalList.Add(dependee);

            IEnumerable<ZAC> formulaCells = this.workbook.DR();
            if (formulaCells != null)
            {
                foreach (ZAC volatileCell in formulaCells)
                {
                    // Every volatile cell joins the evaluation list on each update regardless of
                    // what changed; dynamic ones are also evaluated up front.
                    if (volatileCell.IsVolatile)
                    {
                        if (volatileCell.IsDynamic)
                            Evaluate(volatileCell);

                        evalList.Add(volatileCell);
                    }
                }
            }

            // add dependents of spilled formulas to the dirty zone
            foreach (KeyValuePair<CellRef, CellRef> pair in spilledArrays)
            {
                // Key is the array's anchor cell, Value its spill area; e.g. a 2-column, 3-row
                // result anchored at B2 is stored as B2:C4.
                CellRef dependee = pair.Key;
                Worksheet worksheet = this.workbook.Worksheets[dependee.SheetRef];
                if (worksheet == null)
                    continue;

                CellRef array = pair.Value;
                foreach (ZAC cell in dirty)
                {
                    // make sure not to affect array itself
                    if (cell.Column == dependee.Left && cell.Row == dependee.Top)
                        continue;

                    // The first dirty cell other than the anchor for which array.V holds puts the
                    // anchor back in the list, so a value typed into its spill area makes the
                    // array re-check it; one hit is enough.
                    if (array.V(cell.Column, cell.Row))
                    {
                        ZAC presentCell = worksheet.CellStorage[dependee.Left, dependee.Top];
                        if (presentCell == null)
                            break;

                        evalList.Add(presentCell);
                        break;
                    }
                }
            }

            // Tag carries the forced flag for this update: false for every listed cell, then true
            // for the force set, which must come second so forcing wins.
            foreach (ZAC cell in evalList)
                cell.Tag = false;

            if (force != null)
                foreach (ZAC entry in force)
                    entry.Tag = true;

            // rebuild the dependencies of each cell in the evaluation list
            foreach (ZAC c in evalList)
            {
                CellRef cref = new CellRef(
                    new CellIndex(c.Column, true, c.Row, true),
                    c.Worksheet.Name);

                bool forced = (bool)c.Tag;
                if (forced && DevFlags.EnableSpilledArrays)
                    CleanSpilledArray(c);

                // get dependencies, that are ranges or points
                HashSet<CellRef> references = c.RC(this.workbook);

                // find the vertex for this node
                Vertex v = null;
                bool isRoot = false;
                // Forced cells, and non-volatile cells without references, get no new vertex; an
                // existing one loses its incoming range edges and is dropped below once nothing
                // else points to it.
                if (forced || (references.Count == 0 && !c.IsVolatile))
                {
                    if (this.cells.TryGetValue(cref, out v))
                    {
                        // remove all edges coming from areas
                        List<Edge> edges = new List<Edge>(v.InEdges);
                        foreach (Edge edge in edges)
                            if (edge.IsFromArea())
                            {
                                changed.Add(edge.Origin);
                                topology.RemoveEdge(edge);
                            }

                        if (v.InEdges.Count == 0)
                            isRoot = true;
                    }
                }
                else
                {
                    if (!this.cells.TryGetValue(cref, out v))
                    {
                        v = addVertex(cref);
                    }
                }

                // Each known range for which V holds on this cell becomes changed and, unless the
                // vertex is about to be dropped, gets an edge to it; this links cells created
                // after the range vertex.
                foreach (KeyValuePair<CellRef, Vertex> pair in this.areas)
                {
                    if (pair.Key.V(cref))
                    {
                        changed.Add(pair.Value);

                        if (v != null && !isRoot)
                            mergeVertices(pair.Value, v);
                    }
                }

                if (v != null)
                {
                    // remove all edges to successors - they will be rebuilt
                    List<Edge> edges = new List<Edge>(v.OutEdges);
                    foreach (Edge edge in edges)
                    {
                        Vertex destroyed = edge.Destination;
                        CellRef destroyedCRef = (CellRef)destroyed.Data;
                        topology.RemoveEdge(edge);
                        // A referenced point vertex left with no edges at all is deleted.
                        if (destroyedCRef.IsPoint)
                        {
                            if (destroyed.Edges.Count == 0)
                                removeVertex(destroyed);
                        }
                        else
                        {
                            if (destroyed.InEdges.Count == 0) // nobody references this area
                            {
                                // make sure not necessary link is not kept
                                List<Edge> backEdges = new List<Edge>(destroyed.OutEdges);
                                // Cell vertices whose only edge was the one from this range are
                                // deleted with it, except the cell being rebuilt.
                                foreach (Edge backEdge in backEdges)
                                {
                                    if (backEdge.Destination.Edges.Count == 1)
                                    {
                                        if(backEdge.Destination != v)
                                            removeVertex(backEdge.Destination);
                                    }
                                }

                                // remove area vertex
                                removeArea(destroyed);
                            }
                        }
                    }

                    // A vertex with no incoming edges is removed; its cell is then evaluated
                    // directly through pending unless it was forced.
                    if (isRoot)
                    {
                        removeVertex(v);
                        v = null;
                    }
                }

                if (v == null)
                {
                    if (!forced)
                        pending.Add(c);
                }
                else
                {
                    // The self-reference flag is recomputed from the current references below.
                    v.SetSelfReferencing(false);

                    // rebuild outgoing edges
                    if (!forced)
                    {
                        foreach (CellRef dep in references)
                        {
                            // Normalised with ToAbsolute and, when no sheet is named, given the
                            // formula's own sheet, so it can match keys built like cref.
                            CellRef norm = dep.ToAbsolute();
                            if (string.IsNullOrEmpty(norm.SheetRef))
                                norm = norm.RenameSheet(cref.SheetRef);

                            if (norm.IsPoint) // a points
                            {
                                Vertex pred = vertexFrom(norm);
                                if (this.cells[cref] != pred)  // disallow self dependencies
                                    this.mergeVertices(this.cells[cref], pred);
                                else
                                    this.cells[cref].SetSelfReferencing(true);
                            }
                            else // a range
                            {
                                // find or create predecessor area vertex for the referenced range
                                Vertex pred = areaFrom(norm);
                                this.mergeVertices(this.cells[cref], pred);
                                // The range vertex gets an edge to each cell vertex already inside
                                // it; when that includes the formula itself this forms a cycle,
                                // which MakeAcyclic later breaks.
                                foreach (KeyValuePair<CellRef, Vertex> pair in this.cells)
                                {
                                    CellRef current = pair.Key;
                                    if (norm.V(current)) // its contains current
                                    {
                                        Edge edge = this.mergeVertices(pred, pair.Value);
                                    }
                                }
                            }
                        }
                    }

                    changed.Add(this.cells[cref]);
                }
            }

            // Cleared once per update rather than per pass, so an anchor evaluated in two passes
            // of the loop below ends up with Error.FC.
            this.evaluatedArrays.Clear();

            // find formulas which depend on changed cells
            do
            {
                HashSet<Vertex> updated = new HashSet<Vertex>();
                // Each changed vertex not already in updated goes to graper.O with the two
                // callbacks, which set IsStale or write Error.FC on the vertex's cell.
                ALY graper = new ALY(this.topology);

                foreach (Vertex cell in changed)
                {
                    if (!updated.Contains(cell))
                        graper.O(cell, updated, onMakeDirty, onMakeErrorRef);
                }

                // Cells that have no vertex are evaluated directly, outside the sorted order.
                foreach (ZAC point in pending)
                {
                    Evaluate(point);
                }

                List<Edge> removedEdges = null;

                // Edges run from a formula to what it references, so the sort lists formulas
                // before inputs and is reversed below; e.g. A1 referencing B1 gives edge A1→B1,
                // sort [A1, B1], evaluation B1 then A1.
                int[] sorted = this.topology.TopologicalSort();
                if(sorted == null) //we have cycles, which MUST be removed
                {
                    // MakeAcyclic returns the edges it took out, and Reverse is called on each; if
                    // sorting still fails the loop stops without evaluating anything.
                    removedEdges = this.topology.MakeAcyclic();
                    sorted = this.topology.TopologicalSort();
                }

                if(sorted == null)
                {
                    break;
                }

                if (removedEdges != null)
                {
                    foreach (var edgesCollection in removedEdges)
                        edgesCollection.Reverse();
                }

                //reverse topologically sorted vertices
                Array.Reverse(sorted);

                // evaluate dirty formulas
                for (int i = 0; i < sorted.Length; ++i)
                {
                    // sorted holds indexes into topology.Vertices; range vertices are skipped and
                    // only stale cells are evaluated.
                    CellRef vertexRef = (CellRef)this.topology.Vertices[sorted[i]].Data;

                    if (vertexRef.IsPoint)
                    {
                        ZAC formulaCell = getCell(vertexRef);
                        if (formulaCell != null && formulaCell.IsStale)
                            this.Evaluate(formulaCell);
                    }
                }

                changed.Clear();
                pending.Clear();

                // Cells written or released by spills in this pass seed the next one: their own
                // vertex and each range vertex containing them become changed, and the loop ends
                // once a pass adds none.
                if (this.normalizedPoints.Count > 0)
                {
                    foreach (CellRef point in this.normalizedPoints)
                    {
                        Vertex area;
                        if (this.cells.TryGetValue(point, out area))
                            changed.Add(area);

                        foreach (CellRef range in this.areas.Keys)
                        {
                            if (range.V(point))
                            {
                                Vertex vertex = this.areas[range];
                                changed.Add(vertex);
                            }
                        }
                    }

                    this.normalizedPoints.Clear();
                }
            } while (changed.Count > 0);
        }

        /// <summary>
        /// Rewrites every vertex's CellRef through W(oldSheet, newSheet) and re-keys both
        /// dictionaries with the same call; new dictionaries are built because a key can't be
        /// replaced in place.
        /// </summary>
        public void ApplyTransform(string oldSheet, string newSheet)
        {
            foreach (Vertex vertex in this.topology.Vertices)
                vertex.Data = ((CellRef)vertex.Data).W(oldSheet, newSheet);

            Dictionary<CellRef, Vertex> updatedCells = new Dictionary<CellRef, Vertex>();
            foreach (KeyValuePair<CellRef, Vertex> kvp in this.cells)
                updatedCells.Add(kvp.Key.W(oldSheet, newSheet), kvp.Value);

            this.cells = updatedCells;

            Dictionary<CellRef, Vertex> updatedAreas = new Dictionary<CellRef, Vertex>();
            foreach (KeyValuePair<CellRef, Vertex> kvp in this.areas)
                updatedAreas.Add(kvp.Key.W(oldSheet, newSheet), kvp.Value);

            this.areas = updatedAreas;
        }

        /// <summary>
        /// A null list is ignored; each reference is removed as a point vertex if known, otherwise
        /// as a range vertex, and unknown ones are skipped.
        /// </summary>
        public void RemoveCellDependencies(IEnumerable<CellRef> removedCells)
        {
            if (removedCells == null)
                return;

            foreach (CellRef cell in removedCells)
            {
                Vertex v;
                if (this.cells.TryGetValue(cell, out v))
                    removeVertex(v);
                else if (this.areas.TryGetValue(cell, out v))
                    removeArea(v);
            }
        }

        void Evaluate(ZAC cell)
        {
            this.context.JC(cell);
            cell.MC(this.context);

            if (!DevFlags.EnableSpilledArrays)
                return;

            CellRef cellRef = cell.CellRef;
            // The previous spill of this anchor is released before the new result is placed.
            CleanSpilledArray(cell);

            TIY array = cell.Value as TIY;
            if (array == null)
                return;

            Worksheet worksheet = cell.Worksheet;
            QJY<ZAC> storage = worksheet.CellStorage;
            // The spill area is recorded before the checks below, so it stays recorded even when
            // the result is replaced by an error.
            this.spilledArrays[cellRef] = new CellRef(
                cellRef.Left, cellRef.Top,
                cellRef.Left + array.Columns - 1, cellRef.Top + array.Rows - 1,
                cellRef.SheetRef);

            // an array evaluated again during the same update is recursive
            if (this.evaluatedArrays.Contains(cellRef))
            {
                cell.Value = Error.FC;
                return;
            }

            this.evaluatedArrays.Add(cellRef);

            // make sure the spill area is free
            for (int row = 0; row < array.Rows; ++row)
            {
                for (int column = 0; column < array.Columns; ++column)
                {
                    if (column == 0 && row == 0)
                        continue;

                    // A position blocks the spill when its cell has Data or belongs to another
                    // array's spill; this anchor's own old spill cells were already released by
                    // CleanSpilledArray.
                    ZAC existing = storage[cell.Column + column, cell.Row + row];
                    if (existing != null)
                    {
                        if (existing.Data == null && !this.normalizedArrays.ContainsKey(existing.CellRef))
                            continue;

                        cell.Value = Error.IC;
                        return;
                    }
                }
            }

            // array.Value is indexed [column, row]; the anchor keeps element [0, 0], and Blank
            // elements create no cell.
            cell.Value = array.Value[0, 0];
            for (int row = 0; row < array.Rows; ++row)
            {
                for (int column = 0; column < array.Columns; ++column)
                {
                    if (column == 0 && row == 0)
                        continue;

                    Base value = array.Value[column, row];
                    if (value is Blank)
                        continue;

                    int spilledRow = cell.Row + row;
                    int spilledColumn = cell.Column + column;
                    ZAC spilledCell = new ZAC(worksheet, spilledColumn, spilledRow);
                    spilledCell.Value = value;
                    // Each value goes into a new cell that replaces the storage entry, is mapped
                    // back to its anchor and is queued in normalizedPoints so its dependents are
                    // refreshed on the next pass.
                    storage[spilledColumn, spilledRow] = spilledCell;

                    CellRef spilledRef = spilledCell.CellRef;
                    this.normalizedPoints.Add(spilledRef);
                    this.normalizedArrays[spilledRef] = cellRef;
                }
            }
        }

        /// <summary>
        /// Releases every cell spilled from this anchor and forgets its spill area; returns at once
        /// when nothing has spilled at all.
        /// </summary>
        void CleanSpilledArray(ZAC cell)
        {
            if (this.normalizedArrays.Count == 0 && this.spilledArrays.Count == 0)
                return;

            CellRef cellRef = cell.CellRef;
            bool removed = this.spilledArrays.Remove(cellRef);

            Worksheet worksheet = cell.Worksheet;
            List<CellRef> removedSpilledCells = new List<CellRef>();

            foreach (KeyValuePair<CellRef, CellRef> pair in this.normalizedArrays)
            {
                if (cellRef == pair.Value)
                    removedSpilledCells.Add(pair.Key);
            }

            foreach (CellRef removedSpilledCell in removedSpilledCells)
            {
                ZAC spilledCell = worksheet.CellStorage[removedSpilledCell.Left, removedSpilledCell.Top];
                if (spilledCell != null)
                {
                    // Only cells without Data lose their spilled value, and a cell that is then
                    // empty is removed from storage.
                    if (spilledCell.Data == null)
                    {
                        spilledCell.Value = null;
                        if (spilledCell.IsEmpty)
                            worksheet.CellStorage[removedSpilledCell.Left, removedSpilledCell.Top] = null;
                    }
                }

                this.normalizedArrays.Remove(removedSpilledCell);
                // The released position is queued so cells referencing it are re-evaluated in the
                // next pass.
                this.normalizedPoints.Add(removedSpilledCell);
            }
        }

        Vertex vertexFrom(CellRef top)
        {
            Vertex v;
            if (this.cells.TryGetValue(top, out v))
                return v;

            v = addVertex(top);
            return v;
        }

        /// <summary>
        /// Dictionary.Add throws on a key already present, so callers look the reference up in
        /// cells first.
        /// </summary>
        Vertex addVertex(CellRef top)
        {
            Vertex v = this.topology.AddVertex();
            v.Data = top;
            this.cells.Add(top, v);
            return v;
        }

        /// <summary>
        /// Returns the range's vertex, creating and registering one on first use.
        /// </summary>
        Vertex areaFrom(CellRef range)
        {
            Vertex v;
            if (this.areas.TryGetValue(range, out v))
                return v;

            v = this.topology.AddVertex();
            v.Data = range;
            this.areas.Add(range, v);
            return v;
        }

        /// <summary>
        /// Returns the existing pred-to-succ edge when there is one, so repeated references never
        /// create parallel edges.
        /// </summary>
        Edge mergeVertices(Vertex pred, Vertex succ)
        {
            foreach (Edge edge in pred.OutEdges)
                if (edge.Destination == succ)
                    return edge;

            return this.topology.AddEdge(pred, succ);
        }

        /// <summary>
        /// Both removers keep the dictionaries in step with the graph.
        /// </summary>
        void removeVertex(Vertex v)
        {
            this.topology.RemoveVertex(v);
            this.cells.Remove((CellRef)v.Data);
        }

        void removeArea(Vertex v)
        {
            this.topology.RemoveVertex(v);
            this.areas.Remove((CellRef)v.Data);
        }

        ZAC getCell(Vertex v)
        {
            CellRef cref = (CellRef)v.Data;
            if (!cref.IsPoint)
                return null;

            return getCell(cref);
        }

        /// <summary>
        /// Returns null when the sheet no longer exists, otherwise whatever storage holds at that
        /// position, which may be null.
        /// </summary>
        ZAC getCell(CellRef pt)
        {
            Worksheet ws = this.workbook.Worksheets[pt.SheetRef];
            if (ws == null)
                return null;

            return ws.CellStorage[pt.Left, pt.Top];
        }

        /// <summary>
        /// For an anchor returns its spill area; for a spilled cell returns the area of the anchor
        /// it came from; otherwise null.
        /// </summary>
        public CellRef SpilledFrom(CellRef cell)
        {
            CellRef spilledFrom;
            if (this.spilledArrays.TryGetValue(cell, out spilledFrom))
                return spilledFrom;

            CellRef normalizeTo;
            if (this.normalizedArrays.TryGetValue(cell, out normalizeTo))
                if (this.spilledArrays.TryGetValue(normalizeTo, out spilledFrom))
                    return spilledFrom;

            return null;
        }

        /// <summary>
        /// Returns the anchor a spilled cell came from, or null when the cell was not spilled.
        /// </summary>
        public CellRef ArrayFormula(CellRef cell)
        {
            CellRef normalizeTo;
            if (this.normalizedArrays.TryGetValue(cell, out normalizeTo))
                return normalizeTo;

            return null;
        }

        void onMakeDirty(Vertex v)
        {
            ZAC cell = getCell(v);
            if (cell != null)
                cell.IsStale = true;
        }

        /// <summary>
        /// Callback for graper.O: writes Error.FC and clears IsStale, so the sorted pass does not
        /// evaluate the cell.
        /// </summary>
        void onMakeErrorRef(Vertex v)
        {
            ZAC cell = getCell(v);
            if (cell != null)
            {
                cell.Value = Error.FC;
                cell.IsStale = false;
            }
        }
    }
}
