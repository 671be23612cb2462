/*
 * Keeps a dependency graph of formula cells and of the cells and ranges they reference, and uses
 * it to decide what to evaluate after cells change. Every public recalculation entry point ends in
 * Recalculate, which runs Update under a lock between workbook.QC and workbook.PC. Update rewires
 * vertices and edges for each changed or removed cell and walks from the affected vertices with
 * MarkStale and MarkCircular. It then evaluates cells that have no vertex, and evaluates stale
 * cells in reversed topological order. When spilled arrays are enabled, Evaluate writes array
 * results into neighbouring cells and records them in the spill maps, and spill cells that change
 * seed further passes until no spill cell changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Graphs;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    /// <summary>
    /// All state lives in the fields below and Initialize rebuilds it as a whole. The graph, the
    /// two vertex dictionaries and the two per-sheet indexes must describe the same vertices.
    /// Vertices are only added through AddCellVertex and GetOrAddRangeVertex, and only removed
    /// through RemoveCellVertex and RemoveRangeVertex, which keep all four in step.
    /// </summary>
    class CalculationEngine
    {
        Workbook workbook;
        /// <summary>
        /// One context is created per engine and reused; Evaluate calls BM with each cell before
        /// asking the cell to compute.
        /// </summary>
        IxvoTran.Spreadsheet.Wpf.Expressions.EvaluationContext context;
        /// <summary>
        /// Every vertex holds a CellRef in Data. A formula cell has an edge to each cell or range
        /// it references, and a range has an edge to each cell vertex lying inside it.
        /// </summary>
        Graph graph;
        /// <summary>
        /// Cell vertices keyed by their point reference; the range vertices are kept apart in
        /// rangeVertices.
        /// </summary>
        Dictionary<CellRef, Vertex> cellVertices;
        Dictionary<CellRef, Vertex> rangeVertices;
        /// <summary>
        /// Sheet name, then row (the reference's Top), then the cell references that have a vertex,
        /// so a range reference can find existing cell vertices row by row.
        /// </summary>
        Dictionary<string, Dictionary<int, System.Collections.Generic.List<CellRef>>> cellsByRow;
        /// <summary>
        /// Range references with a vertex, grouped by sheet, scanned for every updated cell to find
        /// the ranges that may contain it.
        /// </summary>
        Dictionary<string, System.Collections.Generic.List<CellRef>> rangesBySheet;
        /// <summary>
        /// Filled by Evaluate and ClearSpill with cells whose spilled value appeared or went away;
        /// Update drains it at the end of each pass to seed the next one.
        /// </summary>
        HashSet<CellRef> changedSpillCells;
        /// <summary>
        /// Maps each spilled cell to the origin cell whose array result produced it.
        /// </summary>
        Dictionary<CellRef, CellRef> spillOrigins;
        /// <summary>
        /// Maps an origin cell to the whole rectangle its array result covers, origin included.
        /// </summary>
        Dictionary<CellRef, CellRef> spillRanges;
        /// <summary>
        /// Origins that have spilled during the current Update call; it is cleared once per call,
        /// not once per pass.
        /// </summary>
        HashSet<CellRef> spilledThisPass;

        public CalculationEngine(Workbook workbook)
        {
            
            this.workbook = workbook;
            context = new IxvoTran.Spreadsheet.Wpf.Expressions.EvaluationContext(workbook);
            // The constructor and Reset share Initialize, so a reset engine starts from the same
            // empty state as a new one.
            Initialize();
        }

        void Initialize()
        {
            graph = new Graph();
            cellVertices = new Dictionary<CellRef, Vertex>();
            rangeVertices = new Dictionary<CellRef, Vertex>();
            cellsByRow = new Dictionary<string, Dictionary<int, System.Collections.Generic.List<CellRef>>>();
            rangesBySheet = new Dictionary<string, System.Collections.Generic.List<CellRef>>();
            changedSpillCells = new HashSet<CellRef>();
            spillOrigins = new Dictionary<CellRef, CellRef>();
            spillRanges = new Dictionary<CellRef, CellRef>();
            spilledThisPass = new HashSet<CellRef>();
        }

        public void Reset()
        {
            // Drops the graph and spill bookkeeping without evaluating anything; the graph is only
            // rebuilt as cells are recalculated afterwards.
            Initialize();
        }

        /// <summary>
        /// Re-evaluates all cells in a single sheet.
        /// </summary>
        /// <param name="sheet">The specified worksheet.</param>
        public void RecalculateSheet(Worksheet sheet)
        {
            // The whole cell storage is passed as changed cells and nothing is marked removed, so
            // every cell is rewired and re-evaluated if needed.
            Recalculate(sheet.CellStorage);
        }

        public void RecalculateCell(HAF cell)
        {
            // A cell without Data is passed as both changed and removed, so Update tears down its
            // edges and clears its spill instead of wiring references.
            if (cell.Data == null)
            {
                Recalculate(new HAF[] { cell }, new HAF[] { cell });
            }
            else 
            {
                Recalculate(new HAF[] { cell });
            }
        }

        public void RemoveSheet(Worksheet sheet)
        {
            var cells = sheet.CellStorage;
            // Every cell of the sheet is treated as changed and removed at once, which detaches
            // them from the graph and lets their dependents be marked stale.
            Recalculate(cells, cells);
        }

        public void RecalculateReferencing(params string[] names)
        {
            // The comparer is built from the workbook locale and passed to Intersect, so names are
            // matched under its rules rather than by plain string equality.
            var comparer = new WAF(workbook.Locale);
 
            // Keeps only the cells from KC whose RM names share at least one entry with the
            // requested names.
            var cells = workbook.KC().Where((cell) =>
            {
                var cellNames = cell.RM();
                return cellNames.Intersect(names, comparer).Count() > 0;
            });
            Recalculate(cells);
        }

        public void Recalculate(IEnumerable<HAF> cells)
        {
            Recalculate(cells, null);
        }

        public void Recalculate(IEnumerable<HAF> cells, System.Collections.Generic.IEnumerable<HAF> removedCells)
        {
            // Removed cells are pushed first and changed cells second, because RecalculateCore
            // pops in the reverse order; swapping either side would swap the two arguments.
            Stack<object> state = new Stack<object>();
            state.Push(removedCells);
            state.Push(cells);
            RecalculateCore(state);
        }

        void RecalculateCore(object state)
        {
            var stack = state as Stack<object>;
            System.Collections.Generic.IEnumerable<HAF> cells = (state as Stack<object>).Pop() as System.Collections.Generic.IEnumerable<HAF>;
            System.Collections.Generic.IEnumerable<HAF> removedCells = stack.Pop() as System.Collections.Generic.IEnumerable<HAF>;

      
            // Recalculations on this engine are serialised by locking the instance; QC and PC
            // bracket the update, and PC sits in finally so it runs even when Update throws.
            lock (this)
            {
 
                workbook.QC();
                try
                {
                    Update(cells, removedCells);
                }
                finally
                {
                    workbook.PC();
                }
            }
        }

        void Update(IEnumerable<HAF> changedCells, System.Collections.Generic.IEnumerable<HAF> removedCells)
        {
            System.Collections.Generic.HashSet<Vertex> affectedVertices = new System.Collections.Generic.HashSet<Vertex>();
            System.Collections.Generic.HashSet<HAF> cellsToEvaluate = new System.Collections.Generic.HashSet<HAF>();
            // The working set starts as a copy of the changed cells, so the additions below never
            // alter the caller's sequence.
            System.Collections.Generic.HashSet<HAF> cells = new System.Collections.Generic.HashSet<HAF>(changedCells);
            var formulaCells = workbook.KC();
            if (formulaCells != null)
            {
                foreach (var cell in formulaCells)
                {
                    // Volatile and custom formula cells join every update whatever changed;
                    // dynamic ones are also evaluated right away, before any graph work.
                    if (cell.IsVolatile || cell.IsCustom)
                    {
                        if (cell.IsDynamic)
                        {
                            Evaluate(cell);
                        }
                        cells.Add(cell);
                    }
                }
            }
            
            // A change inside a spill rectangle, other than at the origin itself, must re-evaluate
            // the origin, because the edit may block or unblock the spill.
            foreach (var spill in spillRanges)
            {
				var origin = spill.Key;
				Worksheet sheet = workbook.Worksheets[origin.SheetRef];
				if (sheet != null)
				{
				    var spillRange = spill.Value;
				    foreach (var changed in changedCells)
				    {
				        // Changed cells are compared by column and row only, against the origin's
				        // Left and Top.
				        if (changed.Column != origin.Left || changed.Row != origin.Top)
				        {
				            if (spillRange.W(changed.Column, changed.Row))
				            {
				                var originCell = sheet.CellStorage[origin.Left, origin.Top];
				                // The scan stops at the first matching changed cell, since adding
				                // the origin once is enough; a missing origin cell is skipped.
				                if (originCell == null) break;
				                cells.Add(originCell);
				                break;
				            }
				        }
				    }
				} 
			}

            // Every cell is tagged false before removed cells are tagged true, so a cell that is
            // both changed and removed counts as removed, and the cast to bool below never meets
            // an untagged cell.
            foreach (var cell in cells)
            {
                cell.Tag = false;
            }

            // Removed cells not also in the changed set get a tag but are not processed by the
            // loop below.
            if (removedCells != null)
            {
                foreach (var cell in removedCells)
                {
                    cell.Tag = true;
                }
            }

            foreach (var cell in cells)
            {
                var cellRef = new CellRef(
                    new CellIndex(
                        cell.Column,
                        true,
                        cell.Row,
                        true),
                    cell.Worksheet.Name);
                bool removed = (bool)cell.Tag;
                if (removed && DevFlags.EnableSpilledArrays)
                {
                    ClearSpill(cell);
                }
                // References are read before any branch because both the removal test and the
                // wiring step need them.
                var references = cell.CM(workbook);
                Vertex vertex = null;
                bool orphaned = false;
                // A removed cell, or one with no references that is neither volatile nor custom,
                // loses its incoming edges accepted by BXF.U. The origins of those edges are
                // dependents or ranges, so they become traversal starts and their cells get marked
                // stale.
                if (removed || (references.Count == 0 && !cell.IsVolatile && !cell.IsCustom))
                {
                    if (cellVertices.TryGetValue(cellRef, out vertex))
                    {
                        // The incoming edges are copied first because RemoveEdge changes
                        // vertex.InEdges while the loop runs.
                        System.Collections.Generic.List<Edge> inEdges = new System.Collections.Generic.List<Edge>(vertex.InEdges);

                        foreach (var edge in inEdges)
                        {
                            if (BXF.U(edge))
                            {
                                affectedVertices.Add(edge.Origin);
                                graph.RemoveEdge(edge);
                            }
                        }

                        // With no incoming edges left, nothing depends on this cell, so its vertex
                        // can be dropped after its outgoing edges are cleaned up.
                        if (vertex.InEdges.Count == 0)
                        {
                            orphaned = true;
                        }
                    }
                }
                else
                {
                    if (!cellVertices.TryGetValue(cellRef, out vertex))
                    {
                        vertex = AddCellVertex(cellRef);
                    }
                }

                // The sheet's range list is copied before the loop; each range for which W accepts
                // this cell is affected by the change.
                var ranges = new System.Collections.Generic.List<CellRef>();
                var sheetName = cellRef.SheetRef;
                if (sheetName != null)
                {
                    if (rangesBySheet.ContainsKey(sheetName))
                    {
                        ranges.AddRange(rangesBySheet[sheetName]);
                    }
                }
                if (ranges.Count > 0)
                {
                    foreach (var range in ranges)
                    {
                        if (range.W(cellRef))
                        {
                            // The indexer relies on rangesBySheet and rangeVertices holding the
                            // same ranges, which the range helper methods maintain.
                            Vertex rangeVertex = rangeVertices[range];
                            affectedVertices.Add(rangeVertex);
                            // A surviving vertex is linked from each containing range, so formulas
                            // over the range depend on it even if the cell was created after the
                            // range vertex.
                            if (vertex != null && !orphaned)
                            {
                                GetOrAddEdge(rangeVertex, vertex);
                            }
                        } 
					}
                }
                // All outgoing edges, meaning this cell's old references, are removed, and the
                // current references are added back below. Targets that end up with nothing
                // attached are pruned so the graph does not keep stale vertices.
                if (vertex != null)
                {
					System.Collections.Generic.List<Edge> outEdges = new System.Collections.Generic.List<Edge>(vertex.OutEdges);
                    foreach (var edge in outEdges)
                    {
                        Vertex target = edge.Destination;
                        CellRef targetRef = (CellRef)target.Data;
                        graph.RemoveEdge(edge);
                        
                        if (targetRef.IsPoint)
                        {
                            // A referenced cell with no edges at all is no longer needed in the
                            // graph.
                            if (target.Edges.Count == 0)
                            {
                                RemoveCellVertex(target);
                            }
                        }
                        
                        if (!targetRef.IsPoint)
                        {
                            // A range that no formula references any more is dropped, together
                            // with any cell inside it whose only edge was from this range. The
                            // current vertex is spared because the code below may still use it.
                            if (target.InEdges.Count == 0)
                            {
                                System.Collections.Generic.List<Edge> rangeEdges = new System.Collections.Generic.List<Edge>(target.OutEdges);
                                foreach (var rangeEdge in rangeEdges)
                                {
                                    if (rangeEdge.Destination.Edges.Count == 1)
                                    {
                                        if (rangeEdge.Destination != vertex)
                                        {
                                            RemoveCellVertex(rangeEdge.Destination);
                                        }
                                    }
                                }
                                RemoveRangeVertex(target);
                            }
                        }    
                    }
                    // An orphaned vertex is removed only after its out-edges have been processed,
                    // since the pruning above reads its edges.
                    if (orphaned)
                    {
                        RemoveCellVertex(vertex);
                        vertex = null;
                    }
                }
                // Cells without a vertex cannot be reached by the traversal, so non-removed ones
                // are evaluated directly in each pass.
                if (vertex == null)
                {
                    if (!removed)
                    {
                        cellsToEvaluate.Add(cell);
					}
                }
                else
                {
                    // V is reset to false before the references are scanned, and set to true below
                    // only when the cell references itself.
                    BXF.V(vertex, false);
                    if (!removed)
                    {
                        foreach (var reference in references)
                        {
                            var referenced = reference.ToAbsolute();
                            // A reference with no sheet name is given the formula cell's sheet via
                            // RenameSheet before it becomes a key, so references from different
                            // sheets do not collide.
                            if (string.IsNullOrEmpty(referenced.SheetRef))
                            {
                                referenced = referenced.RenameSheet(cellRef.SheetRef);
                            }
                            if (referenced.IsPoint)
                            {
                                Vertex referencedVertex = GetOrAddCellVertex(referenced);
                                // A self-reference gets no self-loop edge; it is flagged through
                                // BXF.V instead.
                                if (vertex != referencedVertex)
                                {
                                    GetOrAddEdge(vertex, referencedVertex);
                                }
                                else
                                {
                                    BXF.V(vertex, true);
                                }
                            }
                            else
                            {
                                Vertex referencedRange = GetOrAddRangeVertex(referenced);
                                GetOrAddEdge(vertex, referencedRange);
                                string rangeSheet = referenced.SheetRef;
                                // Existing cell vertices inside the range are linked from the
                                // range vertex row by row. For a range with Top 2, Bottom 3, Left
                                // 2 and Right 3, rows 2 and 3 are checked, and a cell at column 3
                                // is linked while one at column 4 is not.
                                if (rangeSheet != null && cellsByRow.ContainsKey(rangeSheet))
                                {
                                    Dictionary<int, System.Collections.Generic.List<CellRef>> rows = cellsByRow[rangeSheet];
                                    for (int row = referenced.Top; row <= referenced.Bottom; row++)
                                    {
                                        if (rows.ContainsKey(row))
                                        {
                                            foreach (var rowCell in rows[row])
                                            {
                                                if (rowCell.Left >= referenced.Left)
                                                {
                                                    if (rowCell.Left <= referenced.Right)
                                                    {
                                                        // cellsByRow only lists references that have a cell
                                                        // vertex, which is why this lookup can use the
                                                        // indexer.
                                                        GetOrAddEdge(referencedRange, cellVertices[rowCell]);
                                                    }
                                                } 
											}
                                        } 
									}
                                } 
							}	
                        } 
                    }
                    affectedVertices.Add(vertex);
                }
            }
            // Because this set outlives the passes below, an origin evaluated a second time in the
            // same Update gets Error.EM in Evaluate.
            spilledThisPass.Clear();
            int pending;
            do
            {
                // Visited is fresh for each pass but shared across all starts in that pass, so
                // every vertex is walked at most once per pass.
                System.Collections.Generic.HashSet<Vertex> visited = new System.Collections.Generic.HashSet<Vertex>();
                PXF traversal = new PXF(graph);
                foreach (var start in affectedVertices)
                {
                    if (!visited.Contains(start))
                    {
                        traversal.J(start, visited, MarkStale, MarkCircular);
                    }
                }
                // Cells with no vertex are evaluated after stale marking but before the ordered
                // walk.
                foreach (var cell in cellsToEvaluate)
                {
                    Evaluate(cell);
                }
                System.Collections.Generic.List<Edge> reversedEdges = null;
                int[] order = graph.TopologicalSort();
                // When no order is found, MakeAcyclic is called and the sort is retried; if that
                // still fails, Update returns without evaluating the stale cells.
                if (order == null)
                {
                    reversedEdges = graph.MakeAcyclic();
                    order = graph.TopologicalSort();
                }

                if (order == null)
                {
                    return;
                }

                // The edges MakeAcyclic returned are reversed again once the order is taken, so
                // later passes and updates see the dependency directions as they were wired.
                if (reversedEdges != null)
                {
                    foreach (var edge in reversedEdges)
                    {
                        edge.Reverse();
                    }
                }
                // The sort's order is walked backwards, and only point references are evaluated;
                // range vertices exist only to carry dependencies.
                Array.Reverse(order);
                for (int i = 0; i < order.Length; i++)
                {
                    CellRef orderedRef = (CellRef)(graph.Vertices[order[i]].Data);
                    if (orderedRef.IsPoint)
                    {
                        var staleCell = GetCell(orderedRef);
                        if (staleCell != null)
                        {
                            // Cells that MarkCircular handled are no longer stale, so they keep
                            // Error.EM instead of being evaluated here.
                            if (staleCell.IsStale)
                            {
                                Evaluate(staleCell);
                            }
                        }   
                    }
				}
                affectedVertices.Clear();
                cellsToEvaluate.Clear();
                // Spill cells that changed during this pass become the starts of the next pass,
                // together with every range vertex for which W accepts them. The loop ends once a
                // pass produces no spill changes.
                if (changedSpillCells.Count > 0)
                {
                    foreach (CellRef spillCell in changedSpillCells)
                    {
                        Vertex spillVertex;
                        if (cellVertices.TryGetValue(spillCell, out spillVertex))
                        {
                            affectedVertices.Add(spillVertex);
                        }
                        foreach (CellRef range in rangeVertices.Keys)
                        {
                            if (range.W(spillCell))
                            {
                                Vertex rangeVertex = rangeVertices[range];
                                affectedVertices.Add(rangeVertex);
                            }	
                        }
                    }
                    changedSpillCells.Clear();
                }
                pending = affectedVertices.Count;
            }
            while (pending > 0);
        }

        /// <summary>
        /// Every structure keyed by sheet name is rebuilt: vertex data, both vertex dictionaries,
        /// the two per-sheet indexes and the two spill maps.
        /// </summary>
        public void RenameSheet(string oldName, string newName)
        {
            // Vertex data is rewritten in place; dictionary keys cannot be changed where they
            // stand, so each dictionary is rebuilt under the converted keys.
            foreach (Vertex vertex in graph.Vertices)
            {
                vertex.Data = ((CellRef)vertex.Data).O(oldName, newName);
            }

            Dictionary<CellRef, Vertex> cells = new Dictionary<CellRef, Vertex>();
            foreach (var pair in cellVertices)
            {
                cells.Add(pair.Key.O(oldName, newName), pair.Value);
            }
            cellVertices = cells;

            Dictionary<CellRef, Vertex> ranges = new Dictionary<CellRef, Vertex>();
            foreach (var pair in rangeVertices)
            {
                ranges.Add(pair.Key.O(oldName, newName), pair.Value);
            }
            rangeVertices = ranges;

            Dictionary<CellRef, CellRef> origins = new Dictionary<CellRef, CellRef>();
            foreach (var pair in spillOrigins)
            {
                origins.Add(pair.Key.O(oldName, newName), pair.Value.O(oldName, newName));
            }
            spillOrigins = origins;

            Dictionary<CellRef, CellRef> spills = new Dictionary<CellRef, CellRef>();
            foreach (var pair in spillRanges)
            {
                spills.Add(pair.Key.O(oldName, newName), pair.Value.O(oldName, newName));
            }
            spillRanges = spills;

            // The per-row lists are updated in place and the row dictionary is moved to the new
            // sheet name.
            if (cellsByRow.ContainsKey(oldName))
            {
                var rows = cellsByRow[oldName];
                cellsByRow.Remove(oldName);
                foreach (var rowCells in rows.Values)
                {
                    for (int i = 0; i < rowCells.Count; i++)
                    {
                        rowCells[i] = rowCells[i].O(oldName, newName);
                    }
                }
                cellsByRow[newName] = rows;
            }

            if (rangesBySheet.ContainsKey(oldName))
            {
                var sheetRanges = rangesBySheet[oldName];
                rangesBySheet.Remove(oldName);
                // ConvertAll yields a new list holding each range reference converted through O.
                rangesBySheet[newName] = sheetRanges.ConvertAll(r => r.O(oldName, newName));
            }
        }

        /// <summary>
        /// Only graph bookkeeping changes here: no cell is marked stale or evaluated, and the spill
        /// maps are left as they are.
        /// </summary>
        public void RemoveCells(IEnumerable<CellRef> cellRefs)
        {
            if (cellRefs == null)
            {
                return;
            }

            Vertex vertex;
            foreach(CellRef item in cellRefs)
            {
                CellRef cellRef = item;
                // A reference is looked up as a cell first and then as a range, and the matching
                // helper keeps the indexes in step.
                if (cellVertices.TryGetValue(cellRef, out vertex))
                {
                    RemoveCellVertex(vertex);
                }
                else if (rangeVertices.TryGetValue(cellRef, out vertex))
                {
                    RemoveRangeVertex(vertex);
                }
            }
        }

        void Evaluate(HAF cell)
        {
            // The context is bound to the cell through BM before KM computes the value, so the
            // context must not be shared by concurrent evaluations.
            context.BM(cell);
            cell.KM(context);
           	   
          	if (DevFlags.EnableSpilledArrays)
            {
                var origin = cell.CellRef;
                // The previous spill of this origin is cleared before the new result is placed, so
                // a smaller array leaves no leftover cells.
                ClearSpill(cell);

                var array = cell.Value as BGF;
                if (array != null)
                {
                    var sheet = cell.Worksheet; 
                    var storage = sheet.CellStorage;
                    
                    // The rectangle is recorded before the checks below. A blocked or repeated
                    // spill therefore stays registered, and a later edit inside it re-evaluates
                    // the origin through Update. Example: an origin at Left 2, Top 3 with 2 rows
                    // and 3 columns gives Left 2, Top 3, Right 4, Bottom 4.
                    spillRanges[origin] = new CellRef(origin.Left, origin.Top, origin.Left + array.Columns - 1, origin.Top + array.Rows - 1, origin.SheetRef);
    
                    if (spilledThisPass.Contains(origin))
                    {
                        cell.Value = Error.EM;
                        return;
                    }

                    spilledThisPass.Add(origin);
                    
                    // Every target except the origin is checked before anything is written. A cell
                    // holding Data, or one already spilled from another origin, makes the origin
                    // Error.XM and nothing spills.
                    for (int row = 0; row < array.Rows; row++)
                    {
                        for (int column = 0; column < array.Columns; column++)
                        {
                            if (column != 0 || row != 0)
                            {
                                int targetRow = cell.Row + row;
                                int targetColumn = cell.Column + column;
                                HAF existing = storage[targetColumn, targetRow];
                                if (existing != null)
                                {
                                    if (existing.Data != null || spillOrigins.ContainsKey(existing.CellRef))
                                    {
                                        cell.Value = Error.XM;
                                        return;
                                    }
                                } 
							}	
                        } 
					}

                    // The origin keeps the top-left element; the array is indexed column first,
                    // then row.
                    cell.Value = array.Value[0, 0];

                    for (int row = 0; row < array.Rows; row++)
                    {
                        for (int column = 0; column < array.Columns; column++)
                        {
                            if (column != 0 || row != 0)
                            {
                                Base value = array.Value[column, row];
                                // Blank elements create no cell, so those positions stay as they
                                // were. An existing cell there passed the check only if it had no
                                // Data, and it is replaced by the new spill cell.
                                if (!(value is Blank))
                                {
                                    int targetRow = cell.Row + row;
                                    int targetColumn = cell.Column + column;
                                    var spillCell = new HAF(sheet, targetColumn, targetRow);
                                    spillCell.Value = value;
                                    storage[targetColumn, targetRow] = spillCell;
                                    var spillRef = spillCell.CellRef;
                                    // Each new spill cell is recorded as changed so the next pass
                                    // in Update marks its dependents stale.
                                    changedSpillCells.Add(spillRef);
                                    spillOrigins[spillRef] = origin;
                                }
                            } 
						}
                    }
                }
            }
		}

        void ClearSpill(HAF cell)
        {
            // The method returns early only when both spill maps are empty.
            if (spillOrigins.Count == 0)
            {
                if (spillRanges.Count == 0)
                {
                    return;
                }
            }
            
            var origin = cell.CellRef;
            spillRanges.Remove(origin);
            var sheet = cell.Worksheet;
			// Spilled cells are collected first because removing from spillOrigins while
			// enumerating it would throw.
			System.Collections.Generic.List<CellRef> spilled = new System.Collections.Generic.List<CellRef>();
            foreach (var pair in spillOrigins)
            {
                if (origin == pair.Value)
                {
                    spilled.Add(pair.Key);
                }
            }
            foreach (var spillRef in spilled)
            {
                // Spill cells are looked up on the origin's own sheet, which is where Evaluate
                // creates them.
                HAF spillCell = sheet.CellStorage[spillRef.Left, spillRef.Top];
                // Only cells without Data are cleared, and such a cell is removed from storage if
                // clearing leaves it empty. The mapping is dropped and the cell is marked changed
                // in every case, so dependents refresh.
                if (spillCell != null && spillCell.Data == null)
                {
                    spillCell.Value = null;
                    if (spillCell.IsEmpty)
                    {
                        sheet.CellStorage[spillRef.Left, spillRef.Top] = null;
                    }
                } 
				spillOrigins.Remove(spillRef);
                changedSpillCells.Add(spillRef);
            }
        }

        Vertex GetOrAddCellVertex(CellRef cellRef)
        {
            Vertex vertex;
            if (cellVertices.TryGetValue(cellRef, out vertex))
            {
                return vertex;
            }
            return AddCellVertex(cellRef);
        }

        Vertex AddCellVertex(CellRef cellRef)
        {
            Vertex vertex = graph.AddVertex();
            vertex.Data = cellRef;
            // Add throws on a duplicate key, so callers check cellVertices first. References
            // without a sheet name get a vertex but are not indexed by row, so range wiring never
            // finds them.
            cellVertices.Add(cellRef, vertex);

            string sheetName = cellRef.SheetRef;
            if (!string.IsNullOrEmpty(sheetName))
            {
                Dictionary<int, System.Collections.Generic.List<CellRef>> rows;
                if (!cellsByRow.TryGetValue(sheetName, out rows))
                {
                    rows = new Dictionary<int, System.Collections.Generic.List<CellRef>>();
                    cellsByRow[sheetName] = rows;
                }

                System.Collections.Generic.List<CellRef> rowCells;
                if (!rows.TryGetValue(cellRef.Top, out rowCells))
                {
                    rowCells = new System.Collections.Generic.List<CellRef>();
                    rows[cellRef.Top] = rowCells;
                }
                rowCells.Add(cellRef);
            }

            return vertex;
        }

        Vertex GetOrAddRangeVertex(CellRef range)
        {
            Vertex vertex;
            if (rangeVertices.TryGetValue(range, out vertex))
            {
                return vertex;
            }

            vertex = graph.AddVertex();
            vertex.Data = range;
            rangeVertices.Add(range, vertex);

            string sheetName = range.SheetRef;
            System.Collections.Generic.List<CellRef> sheetRanges;
            // The sheet name is used as a dictionary key and must not be null; Update gives
            // sheetless references the formula's sheet before calling this.
            if (!rangesBySheet.TryGetValue(sheetName, out sheetRanges))
            {
                sheetRanges = new System.Collections.Generic.List<CellRef>();
                rangesBySheet[sheetName] = sheetRanges;
            }
            sheetRanges.Add(range);

            return vertex;
        }

        Edge GetOrAddEdge(Vertex origin, Vertex destination)
        {
            // Existing edges are searched first so repeated references never create parallel
            // edges; the cost grows with the origin's out-degree.
            foreach (Edge  edge in origin.OutEdges)
            {
                if (edge.Destination == destination)
                {
                    return edge;
                }
            }

            return graph.AddEdge(origin, destination);
        }

        void RemoveCellVertex(Vertex vertex)
        {
            CellRef cellRef = ((CellRef)vertex.Data);
            graph.RemoveVertex(vertex);
            cellVertices.Remove(cellRef);
            string sheetName = cellRef.SheetRef;
            if (!string.IsNullOrEmpty(sheetName))
            {
                Dictionary<int, System.Collections.Generic.List<CellRef>> rows;
                System.Collections.Generic.List<CellRef> rowCells;
                if (cellsByRow.TryGetValue(sheetName, out rows) && rows.TryGetValue(cellRef.Top, out rowCells))
                {
                    // Row lists that become empty are left in place; only the reference is
                    // removed.
                    rowCells.Remove(cellRef);
                }
            }
        }

        void RemoveRangeVertex(Vertex vertex)
        {
            CellRef range = ((CellRef)vertex.Data);
            graph.RemoveVertex(vertex);
            rangeVertices.Remove(range);
            string sheetName = range.SheetRef;
            System.Collections.Generic.List<CellRef> sheetRanges;
            if (rangesBySheet.TryGetValue(sheetName, out sheetRanges))
            {
                // The per-sheet list is pruned too, so Update never looks up a range that has no
                // vertex.
                sheetRanges.Remove(range);
            }
        }

        HAF GetCell(Vertex vertex)
        {
            CellRef cellRef = (CellRef)vertex.Data;
            if (!cellRef.IsPoint)
            {
                // Range vertices have no cell, so MarkStale and MarkCircular ignore them.
                return null;
            }
            return GetCell(cellRef);
        }

        HAF GetCell(CellRef cellRef)
        {
            // Returns null when the sheet is not found, and otherwise whatever the storage holds,
            // which may itself be null.
            Worksheet sheet = workbook.Worksheets[cellRef.SheetRef];
            if (sheet == null)
            {
                return null;
            }
            return sheet.CellStorage[cellRef.Left, cellRef.Top];
        }

        /// <summary>
        /// Accepts either an origin or one of its spilled cells. A spilled cell is mapped to its
        /// origin first, then to the origin's rectangle; null means the cell belongs to no spill.
        /// </summary>
        public CellRef GetSpillRange(CellRef cellRef)
        {
            CellRef range;
            if (spillRanges.TryGetValue(cellRef, out range))
            {
                return range;
            }

            CellRef origin;
            if (spillOrigins.TryGetValue(cellRef, out origin))
            {
                if (spillRanges.TryGetValue(origin, out range))
                {
                    return range;
                }
            }
            return null;
        }

        /// <summary>
        /// Only spilled cells have an entry; an origin itself returns null.
        /// </summary>
        public CellRef GetSpillOrigin(CellRef cellRef)
        {
            CellRef origin;
            if (spillOrigins.TryGetValue(cellRef, out origin))
            {
                return origin;
            }
            return null;
        }

        void MarkStale(Vertex vertex)
        {
            HAF cell = GetCell(vertex);
            if (cell != null)
            {
                cell.IsStale = true;
            }
        }

        /// <summary>
        /// Clearing IsStale keeps the ordered walk in Update from re-evaluating the cell, so
        /// Error.EM stays as its value.
        /// </summary>
        void MarkCircular(Vertex vertex)
        {
            HAF cell = GetCell(vertex);
            if (cell != null)
            {
                cell.Value = Error.EM;
                cell.IsStale = false;
            }
        }
    }
}
