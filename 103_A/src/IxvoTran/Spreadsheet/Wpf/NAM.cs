/*
 * Keeps a dependency graph over workbook cells and the areas they read, and recalculates the
 * affected cells in dependency order. Every entry point passes its cells through EV to
 * Recalculate, which locks this instance and runs Update between the workbook calls YW and AW.
 * Update rebuilds each cell's outgoing edges from its current dependencies and marks reachable
 * vertices stale through DAM. It then evaluates stale point cells in reversed topological order,
 * repeating while evaluation spills arrays into cells or clears them. Spill state is held in two
 * maps that Evaluate and ClearSpill update together: spillSources maps each spilled cell to its
 * formula cell, and spillAreas maps each formula cell to its full rectangle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Graphs;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf
{
    class NAM
    {
        Workbook workbook;
        /// <summary>
        /// Shared evaluation context, prepared again for each cell just before that cell is
        /// evaluated.
        /// </summary>
        EvaluationContext context;
        /// <summary>
        /// Edges run from a dependent to what it reads: cell to cell, cell to area, and area to
        /// each known cell inside it.
        /// </summary>
        Graph graph;
        /// <summary>
        /// Point references (absolute, sheet-qualified) mapped to their vertices; each key is also
        /// stored as the vertex's Data, which removal relies on.
        /// </summary>
        Dictionary<CellRef, Vertex> cellVertices;
        /// <summary>
        /// Non-point ranges read by some cell, keyed the same way as cellVertices.
        /// </summary>
        Dictionary<CellRef, Vertex> areaVertices;
        /// <summary>
        /// Cells that a spill wrote or cleared during a pass; they seed the next pass of the loop
        /// in Update.
        /// </summary>
        HashSet<CellRef> changedCells;
        Dictionary<CellRef, CellRef> spillSources;
        Dictionary<CellRef, CellRef> spillAreas;
        /// <summary>
        /// Formula cells that produced an array during the current Update; a second array result
        /// for the same cell counts as circular.
        /// </summary>
        HashSet<CellRef> evaluatedArrays;

        internal NAM(Workbook workbook)
        {
            this.workbook = workbook;
            this.context = new EvaluationContext(workbook);

            this.Initialize();
        }

        /// <summary>
        /// Allocates every structure empty, so Reset drops all graph and spill state but leaves
        /// cell storage alone.
        /// </summary>
        void Initialize()
        {
            this.graph = new Graph();
            this.cellVertices = new Dictionary<CellRef, Vertex>();
            this.areaVertices = new Dictionary<CellRef, Vertex>();
            this.changedCells = new HashSet<CellRef>();
            this.spillSources = new Dictionary<CellRef, CellRef>();
            this.spillAreas = new Dictionary<CellRef, CellRef>();
            this.evaluatedArrays = new HashSet<CellRef>();
        }

        internal void Reset()
        {
            this.Initialize();
        }


        /// <summary>
        /// Recalculates every cell of the worksheet, with nothing treated as removed.
        /// </summary>
        internal void MV(Worksheet worksheet)
        {
            this.EV(worksheet.CellStorage);
        }

        /// <summary>
        /// A cell whose Data is null is passed as both changed and removed, so Update tears its
        /// vertex down instead of rebuilding it.
        /// </summary>
        internal void RV(CellStorage cell)
        {
            if (cell.Data == null)
            {
                this.EV(new CellStorage[] { cell }, new CellStorage[] { cell });
            }
            else
            {
                this.EV(new CellStorage[] { cell });
            }
        }

        /// <summary>
        /// Passes the whole worksheet as removed, which unlinks and clears its cells rather than
        /// re-evaluating them.
        /// </summary>
        internal void OV(Worksheet worksheet)
        {
            var storage = worksheet.CellStorage;
            this.EV(storage, storage);
        }

        /// <summary>
        /// Selects cells from IW whose identifiers share at least one of the given names, compared
        /// with an AKV built from the workbook locale.
        /// </summary>
        internal void LV(params string[] names)
        {
            var comparer = new AKV(this.workbook.Locale);
            var cells = this.workbook.IW().Where(cs =>
            {
                return cs.GetIdentifiers().Intersect(names, comparer).Count() > 0;
            });

            this.EV(cells);
        }

        internal void EV(IEnumerable<CellStorage> cells)
        {
            this.EV(cells, null);
        }

        /// <summary>
        /// Pushes removedCells first so that Recalculate pops cells first; removedCells may be
        /// null.
        /// </summary>
        internal void EV(IEnumerable<CellStorage> cells, IEnumerable<CellStorage> removedCells)
        {
            Stack<object> stack = new Stack<object>();
            stack.Push(removedCells);
            stack.Push(cells);
            this.Recalculate(stack);
        }

        void Recalculate(object state)
        {
            // Pops in reverse push order: the cells come off the stack first, then the removed
            // cells.
            Stack<object> stack = state as Stack<object>;
            IEnumerable<CellStorage> cells = (state as Stack<object>).Pop() as IEnumerable<CellStorage>;
            IEnumerable<CellStorage> removedCells = stack.Pop() as IEnumerable<CellStorage>;

            lock (this)
            {
                this.workbook.YW();
                this.Update(cells, removedCells);
                this.workbook.AW();
            }
        }

        void Update(IEnumerable<CellStorage> cells, IEnumerable<CellStorage> removedCells)
        {
            // An empty input returns at once, so volatile cells are not refreshed either.
            if (cells.Count() == 0)
                return;

            // Vertices that seed stale marking; rem holds cells left without a vertex, which are
            // evaluated directly.
            HashSet<Vertex> verticesToRecalc = new HashSet<Vertex>();
            HashSet<CellStorage> rem = new HashSet<CellStorage>();
            HashSet<CellStorage> allRecalc = new HashSet<CellStorage>(cells);

            // Volatile cells from IW always join the recalculation, and dynamic ones among them
            // are evaluated straight away.
            IEnumerable<CellStorage> namedCells = this.workbook.IW();
            if (namedCells != null)
            {
                foreach (CellStorage cs in namedCells)
                {
                    if (cs.IsVolatile)
                    {
                        if(cs.IsDynamic)
                        {
                            this.Evaluate(cs);
                        }

                        allRecalc.Add(cs);
                    }
                }
            }

            // If an input cell lies inside a recorded spill rectangle, but is not its formula
            // cell, the formula cell is recalculated so its spill is redone. For example, editing
            // C3 inside the spill B2:C4 adds B2.
            foreach (KeyValuePair<CellRef, CellRef> KVP in this.spillAreas)
            {
                CellRef refCell = KVP.Key;
                Worksheet ws = this.workbook.Worksheets[refCell.SheetRef];
                if (ws == null)
                    continue;

                CellRef spilled = KVP.Value;
                foreach (CellStorage cs in cells)
                {
                    if (cs.Column == refCell.Left && cs.Row == refCell.Top)
                        continue;

                    if (spilled.Contains(cs.Column, cs.Row))
                    {
                        CellStorage host = ws.CellStorage[refCell.Left, refCell.Top];
                        if (host == null)
                            break;

                        allRecalc.Add(host);
                        break;
                    }
                }
            }

            // Tag carries the remove flag. All cells are set to false first, then removed cells
            // are set to true, so a cell in both lists counts as removed.
            foreach (CellStorage cs in allRecalc)
            {
                cs.Tag = false;
            }

            if (removedCells != null)
            {
                foreach (CellStorage csRemove in removedCells)
                    csRemove.Tag = true;
            }

            foreach (CellStorage cs in allRecalc)
            {
                // Absolute, sheet-qualified key, matching the keys of cellVertices.
                CellRef cellRef = new CellRef(new CellIndex(cs.Column, true, cs.Row, true), cs.Worksheet.Name);
                bool remove = (bool)cs.Tag;
                if (remove && DevFlags.EnableSpilledArrays)
                    this.ClearSpill(cs);

                HashSet<CellRef> deps = cs.GetDependencies(this.workbook);
                Vertex vertex = null;
                bool needsRemove = false;

                // A removed cell, or one with no dependencies that is not volatile, loses each
                // in-edge that PAM.W accepts, and the origin of each such edge is queued. The
                // vertex itself is dropped only once no in-edges remain.
                if (remove || (deps.Count == 0 && !cs.IsVolatile))
                {
                    if (this.cellVertices.TryGetValue(cellRef, out vertex))
                    {
                        List<Edge> edgeList = new List<Edge>(vertex.InEdges);
                        foreach (Edge edge in edgeList)
                        {
                            if (PAM.W(edge))
                            {
                                verticesToRecalc.Add(edge.Origin);
                                this.graph.RemoveEdge(edge);
                            }
                        }

                        if (vertex.InEdges.Count == 0)
                            needsRemove = true;
                    }
                }
                else
                {
                    // A cell that still has dependencies, or is volatile, gets a vertex if it has
                    // none yet.
                    if (!this.cellVertices.TryGetValue(cellRef, out vertex))
                    {
                        vertex = this.CreateCellVertex(cellRef);
                    }
                }

                // Iterate over named vertices and add backlinks from dependents
                // If current vertex is removed, backlinks are removed too
                foreach (KeyValuePair<CellRef, Vertex> KVP in this.areaVertices)
                {
                    // Each area containing this cell is queued, and it is linked to the cell
                    // unless the vertex is about to be dropped.
                    if (KVP.Key.Contains(cellRef))
                    {
                        verticesToRecalc.Add(KVP.Value);

                        if (vertex != null && !needsRemove)
                        {
                            Edge e = this.GetOrAddEdge(KVP.Value, vertex);
                        }
                    }
                }

                // All out-edges are removed and later rebuilt from deps, so dependencies the
                // formula no longer has disappear from the graph.
                if (vertex != null)
                {
                    List<Edge> edgeList = new List<Edge>(vertex.OutEdges);
                    foreach (Edge edge in edgeList)
                    {                        
                        Vertex next = edge.Destination;
                        CellRef cr = (CellRef)next.Data;
                        
                        this.graph.RemoveEdge(edge);

                        // A point target left without any edges is dropped.
                        if (cr.IsPoint && next.Edges.Count == 0)
                            this.RemoveCellVertex(next);

                        // Named area
                        if (!cr.IsPoint)
                        {
                            // An area that no cell reads any more is removed, along with any cell
                            // it alone linked to.
                            if (next.InEdges.Count == 0)
                            {
                                List<Edge> remEdges = new List<Edge>(next.OutEdges);
                                foreach (Edge remEdge in remEdges)
                                {
                                    // Clean up and remove unused intermediate
                                    // named area vertices
                                    if (remEdge.Destination.Edges.Count == 1)
                                    {
                                        // The current vertex is kept here, because its removal is
                                        // decided by needsRemove below.
                                        if ((object) (remEdge.Destination) != vertex)
                                            this.RemoveCellVertex(remEdge.Destination);
                                    }
                                }

                                this.RemoveAreaVertex(next);
                            }
                        }
                    }

                    if (needsRemove)
                    {
                        this.RemoveCellVertex(vertex);
                        vertex = null;
                    }
                }

                // Without a vertex the cell is outside the graph; unless it was removed, it is
                // evaluated directly through rem.
                if (vertex == null)
                {
                    if (!remove)
                        rem.Add(cs);
                    continue;
                }
                else
                {
                    // The flag passed to PAM.O is reset here and set to true below only when a
                    // dependency resolves to this same vertex.
                    PAM.O(vertex, false);

                    if (!remove)
                    {
                        foreach (CellRef csr in deps)
                        {
                            // References without a sheet take the reading cell's sheet, so their
                            // keys match those in the maps.
                            CellRef dep = csr.ToAbsolute();

                            if (string.IsNullOrEmpty(dep.SheetRef))
                                dep = dep.RenameSheet(cellRef.SheetRef);

                            if (dep.IsPoint)
                            {
                                Vertex data = this.GetCellVertex(dep);
                                if (vertex != data)
                                {
                                    Edge e = this.GetOrAddEdge(vertex, data);
                                }
                                else
                                {
                                    PAM.O(vertex, true);
                                }
                            }
                            else // area
                            {
                                // Links the cell to the area, then the area to every existing cell
                                // vertex inside it. Cells created later inside the area are linked
                                // by the area loop above.
                                Vertex area = this.GetAreaVertex(dep);
                                Edge edge = this.GetOrAddEdge(vertex, area);

                                // Add links to any cells inside the area
                                foreach (KeyValuePair<CellRef, Vertex> KVP in this.cellVertices)
                                {
                                    if(dep.Contains(KVP.Key))
                                        this.GetOrAddEdge(area, KVP.Value);
                                }
                            }
                        }
                    }

                    verticesToRecalc.Add(vertex);
                }
            }

            // Cleared once per Update, not per pass, so an array evaluated again in a later pass
            // gets Error.RV.
            this.evaluatedArrays.Clear();

            do
            {
                // The visited set is shared across all seeds in a pass, so each vertex is walked
                // by DAM.K at most once per pass.
                HashSet<Vertex> visited = new HashSet<Vertex>();
                DAM strategy = new DAM(this.graph);
                
                foreach (Vertex vertex in verticesToRecalc)
                {
                    if (visited.Contains(vertex))
                        continue;

                    strategy.K(vertex, visited, this.MarkStale, this.MarkCircular);
                }

                // Cells without a vertex are evaluated before sorting; rem is emptied after the
                // first pass.
                foreach (CellStorage cs in rem)
                {
                    this.Evaluate(cs);
                }

                List<Edge> removed = null;
                int[] sorted = this.graph.TopologicalSort();
                // A null result is handled as a cycle. MakeAcyclic returns a list of edges and the
                // sort is retried. If the retry is also null, Update returns without evaluating
                // anything and runs no later passes.
                if (sorted == null)
                {
                    // cycle detected
                    removed = this.graph.MakeAcyclic();
                    sorted = this.graph.TopologicalSort();
                }

                if (sorted == null)
                    return;

                // The edges that MakeAcyclic returned are passed to Edge.Reverse once the order
                // has been computed.
                if (removed != null)
                {
                    foreach (IxvoTran.Graphs.Edge edge in removed)
                        edge.Reverse();
                }

                // With edges running from a dependent to what it reads, the reversed sort result
                // is the order used for evaluation below.
                Array.Reverse(sorted);

                for (int i = 0; i < sorted.Length; i++)
                {
                    // Skip named areas
                    CellRef cellRef = (CellRef)this.graph.Vertices[sorted[i]].Data;

                    // Only stale point cells are evaluated. MarkCircular clears IsStale, so cells
                    // it set to Error.RV are skipped.
                    if (cellRef.IsPoint)
                    {
                        CellStorage cs = this.GetCell(cellRef);
                        if (cs != null && cs.IsStale)
                            this.Evaluate(cs);
                    }
                }

                verticesToRecalc.Clear();
                rem.Clear();

                // Each cell that was spilled or cleared reseeds the next pass through its own
                // vertex and every area containing it. The loop ends when a pass produces no such
                // cells.
                if (this.changedCells.Count > 0)
                {
                    foreach (CellRef cr in this.changedCells)
                    {
                        Vertex refreshCell;

                        if (this.cellVertices.TryGetValue(cr, out refreshCell))
                            verticesToRecalc.Add(refreshCell);

                        foreach (CellRef out_cr in this.areaVertices.Keys)
                        {
                            if (out_cr.Contains(cr))
                            {
                                Vertex v = this.areaVertices[out_cr];
                                verticesToRecalc.Add(v);
                            }
                        }
                    }

                    this.changedCells.Clear();
                }

            } while (verticesToRecalc.Count > 0);
        }

        /// <summary>
        /// Renames a sheet in vertex Data and in all four maps. The maps are rebuilt because their
        /// keys change, which keeps each key equal to its vertex's Data.
        /// </summary>
        internal void AV(string oldName, string newName)
        {
            foreach (Vertex v in this.graph.Vertices)
            {
                v.Data = ((CellRef)v.Data).RefactorSheet(oldName, newName);
            }

            Dictionary<CellRef, Vertex> G2 = new Dictionary<CellRef, Vertex>();
            foreach (var kvp in this.cellVertices)
            {
                G2.Add(kvp.Key.RefactorSheet(oldName, newName), kvp.Value);
            }

            this.cellVertices = G2;

            Dictionary<CellRef, Vertex> T2 = new Dictionary<CellRef, Vertex>();
            foreach (var kvp in this.areaVertices)
            {
                T2.Add(kvp.Key.RefactorSheet(oldName, newName), kvp.Value);
            }

            this.areaVertices = T2;
            this.spillSources = RefactorSheet(this.spillSources, oldName, newName);
            this.spillAreas = RefactorSheet(this.spillAreas, oldName, newName);
        }

        // Renames the sheet in both the keys and the values of a spill map.
        static Dictionary<CellRef, CellRef> RefactorSheet(Dictionary<CellRef, CellRef> refs, string oldName, string newName)
        {
            // Uses the indexer, so if two keys rename to the same key, the later entry wins
            // instead of throwing.
            Dictionary<CellRef, CellRef> renamed = new Dictionary<CellRef, CellRef>();
            foreach (var kvp in refs)
            {
                renamed[kvp.Key.RefactorSheet(oldName, newName)] = kvp.Value.RefactorSheet(oldName, newName);
            }

            return renamed;
        }

        /// <summary>
        /// Removes the vertex for each reference, looking in the cell map before the area map.
        /// Unknown references are skipped, and nothing is marked stale or recalculated.
        /// </summary>
        internal void FV(IEnumerable<CellRef> refs)
        {
            if (refs == null)
                return;

            Vertex v;
            foreach (CellRef cr in refs)
            {
                if (this.cellVertices.TryGetValue(cr, out v))
                {
                    this.RemoveCellVertex(v);
                }
                else if (this.areaVertices.TryGetValue(cr, out v))
                {
                    this.RemoveAreaVertex(v);
                }
            }
        }

        /// <summary>
        /// Evaluates one cell. With spilled arrays enabled, it first clears the cell's previous
        /// spill and then lays out any array result across neighbouring cells.
        /// </summary>
        void Evaluate(CellStorage cell)
        {
            this.context.Prepare(cell);
            cell.Evaluate(this.context);

            // Handle array functions
            if (DevFlags.EnableSpilledArrays)
            {
                CellRef cr = cell.CellRef;

                this.ClearSpill(cell);

                var arr = cell.Value as IXM;
                if (arr != null)
                {
                    Worksheet sheet = cell.Worksheet;
                    SLM<CellStorage> cells = sheet.CellStorage;

                    // The rectangle is recorded before the error checks, so a blocked array keeps
                    // its area. For example, a 2-column, 3-row array at column 2, row 2 covers
                    // columns 2–3 and rows 2–4.
                    this.spillAreas[cr] = new CellRef(cr.Left, cr.Top, cr.Left + arr.Columns - 1,
                        cr.Top + arr.Rows - 1, cr.SheetRef);

                    // Circular reference error
                    if (this.evaluatedArrays.Contains(cr))
                    {
                        cell.Value = Error.RV;
                        return;
                    }
                        
                    this.evaluatedArrays.Add(cr);
                        
                    // Can't spill into existing cells with values
                    for (int row = 0; row < arr.Rows; row++)
                    {
                        for (int col = 0; col < arr.Columns; col++)
                        {
                            if (col == 0 && row == 0)
                                continue;

                            int nextRow = cell.Row + row;
                            int nextColumn = cell.Column + col;
                            CellStorage cs = cells[nextColumn, nextRow];
                            
                            if (cs != null && (cs.Data != null || this.spillSources.ContainsKey(cs.CellRef)))
                            {
                                cell.Value = Error.FV;
                                return;
                            }
                        }
                    }
                        
                    // The formula cell shows the array's first element; arr.Value is indexed
                    // column first.
                    cell.Value = arr.Value[0, 0];

                    // The formula used to evaluate to an array, so it spilled
                    // to additional cells
                    for (int row = 0; row < arr.Rows; row++)
                    {
                        for (int col = 0; col < arr.Columns; col++)
                        {
                            if (col == 0 && row == 0)
                                continue;

                            Base baseCell = arr.Value[col, row];
                            // Blank elements create no storage, so their positions stay as they
                            // are.
                            if (baseCell is Blank)
                                continue;

                            int nextRow = cell.Row + row;
                            int nextColumn = cell.Column + col;

                            // Fresh storage replaces whatever sat at that position. Each spilled
                            // cell is recorded as a changed cell and as a spill source.
                            CellStorage cs = new CellStorage(sheet, nextColumn, nextRow);
                            cs.Value = baseCell;
                            cells[nextColumn, nextRow] = cs;
                                
                            CellRef csRef = cs.CellRef;
                            this.changedCells.Add(csRef);
                            this.spillSources[csRef] = cr;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the cell's spill. Spilled cells lose their value only if they have no Data, and
        /// they are removed when empty. Every spilled reference is queued in changedCells. Returns
        /// at once when both spill maps are empty.
        /// </summary>
        void ClearSpill(CellStorage cell)
        {
            if (this.spillSources.Count == 0)
            {
                if (this.spillAreas.Count == 0)
                    return;
            }

            // Finding the spilled cells scans every entry of spillSources and compares each value
            // with this cell.
            CellRef baseRef = cell.CellRef;

            bool containedInArea = this.spillAreas.Remove(baseRef);

            Worksheet sheet = cell.Worksheet;

            List<CellRef> spilled = new List<CellRef>();
            foreach (var KVP in this.spillSources)
            {
                if (baseRef == KVP.Value)
                    spilled.Add(KVP.Key);
            }

            foreach (CellRef spilledRef in spilled)
            {
                CellStorage map = sheet.CellStorage[spilledRef.Left, spilledRef.Top];
                if (map != null)
                {
                    if (map.Data == null)
                    {
                        map.Value = null;

                        if (map.IsEmpty)
                            sheet.CellStorage[spilledRef.Left, spilledRef.Top] = null;
                    }
                }

                bool contains = this.spillSources.Remove(spilledRef);
                bool added = this.changedCells.Add(spilledRef);
            }
        }

        /// <summary>
        /// Looks up the point vertex and creates it on a miss.
        /// </summary>
        Vertex GetCellVertex(CellRef cellRef)
        {
            Vertex v;
            if (this.cellVertices.TryGetValue(cellRef, out v))
                return v;

            return this.CreateCellVertex(cellRef);
        }

        Vertex CreateCellVertex(CellRef cellRef)
        {
            Vertex v = this.graph.AddVertex();
            v.Data = cellRef;

            this.cellVertices.Add(cellRef, v);
            
            return v;
        }

        /// <summary>
        /// Area counterpart of GetCellVertex, keeping at most one vertex per range.
        /// </summary>
        Vertex GetAreaVertex(CellRef area)
        {
            Vertex v;

            if (this.areaVertices.TryGetValue(area, out v))
                return v;

            v = this.graph.AddVertex();
            v.Data = area;            
            this.areaVertices.Add(area, v);

            return v;
        }

        /// <summary>
        /// Compares destinations by reference across the origin's out-edges, so the same pair never
        /// gets two edges.
        /// </summary>
        Edge GetOrAddEdge(Vertex origin, Vertex destination)
        {
            foreach (Edge eOut in origin.OutEdges)
            {
                if ((object) eOut.Destination == destination)
                    return eOut;
            }

            return this.graph.AddEdge(origin, destination);
        }

        /// <summary>
        /// Removes the vertex from the graph, then from the map by its Data, which must still equal
        /// its key.
        /// </summary>
        void RemoveCellVertex(Vertex vertex)
        {
            this.graph.RemoveVertex(vertex);

            bool success = this.cellVertices.Remove((CellRef)vertex.Data);
        }

        void RemoveAreaVertex(Vertex vertex)
        {
            this.graph.RemoveVertex(vertex);

            bool success = this.areaVertices.Remove((CellRef)vertex.Data);
        }

        /// <summary>
        /// Returns null for area vertices.
        /// </summary>
        CellStorage GetCell(Vertex vertex)
        {            
            CellRef cr = (CellRef)vertex.Data;

            if(!cr.IsPoint)
                return null;

            return this.GetCell(cr);
        }

        /// <summary>
        /// Returns null when the sheet is missing or the position has no storage.
        /// </summary>
        CellStorage GetCell(CellRef cellRef)
        {
            Worksheet sheet = this.workbook.Worksheets[cellRef.SheetRef];
            if (sheet == null)
                return null;

            return sheet.CellStorage[cellRef.Left, cellRef.Top];
        }

        /// <summary>
        /// Returns the full spill rectangle for a formula cell or any cell spilled from it, and
        /// null otherwise. For example, querying C3 in the spill B2:C4 finds source B2 and returns
        /// B2:C4.
        /// </summary>
        public CellRef BV(CellRef cellRef)
        {
            CellRef area;

            if (this.spillAreas.TryGetValue(cellRef, out area))
                return area;

            CellRef source;
            if (this.spillSources.TryGetValue(cellRef, out source))
            {
                if (this.spillAreas.TryGetValue(source, out area))
                    return area;
            }

            return null;
        }

        /// <summary>
        /// Returns the formula cell a spilled cell came from; the formula cell itself gets null.
        /// </summary>
        public CellRef TV(CellRef cellRef)
        {
            CellRef source;

            if (this.spillSources.TryGetValue(cellRef, out source))
                return source;

            return null;
        }

        /// <summary>
        /// DAM callback that flags the cell stale; area vertices have no cell and are ignored.
        /// </summary>
        void MarkStale(Vertex vertex)
        {
            CellStorage cs = this.GetCell(vertex);
            if (cs != null)
                cs.IsStale = true;
        }

        /// <summary>
        /// Marks the cell with Error.RV and clears IsStale, so the evaluation loop leaves it as it
        /// is.
        /// </summary>
        void MarkCircular(Vertex vertex)
        {
            CellStorage cs = this.GetCell(vertex);
            if (cs != null)
            {
                cs.Value = Error.RV;
                cs.IsStale = false;
            }
        }
    }
}
