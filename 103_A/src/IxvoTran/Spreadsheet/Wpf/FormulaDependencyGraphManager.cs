/*
 * Keeps a dependency graph of the workbook's formulas and uses it to re-evaluate cells after
 * edits. Each referenced single cell and each referenced range gets a vertex, looked up by its
 * CellRef in one of two dictionaries. Edges run from a formula cell to the cells and ranges it
 * references, and from a range to the stored cells inside it. Every public recalculation entry
 * point funnels into RecalculateCellsCore under a lock. That method rewires the edges of the
 * changed cells, marks dependent cells stale, and re-evaluates stale cells in the reversed order
 * of a topological sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Graphs;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Holds the graph, plus the two lookup tables that must stay in step with it; RemoveNode and
    /// RemoveRange keep them in step.
    /// </summary>
    class FormulaDependencyGraphManager
    {
        Workbook book;
        FormulaDependencyChecker checker;
        Graph graph;
        /// <summary>
        /// Single-cell vertices keyed by their absolute, sheet-qualified reference.
        /// </summary>
        Dictionary<CellRef, Vertex> nodes;
        /// <summary>
        /// Range vertices, kept apart so that point lookups never return a range.
        /// </summary>
        Dictionary<CellRef, Vertex> rangeNodes;

        public FormulaDependencyGraphManager(Workbook book)
        {
            this.book = book;
            this.checker = new FormulaDependencyChecker(book);
            ResetGraph();
        }

        #region Public Members

        /// <summary>
        /// Discards every vertex and edge by replacing the graph and both dictionaries together.
        /// </summary>
        private void ResetGraph()
        {
            this.graph = new Graph { };
            this.nodes = new Dictionary<CellRef, Vertex>();
            this.rangeNodes = new Dictionary<CellRef, Vertex>();
        }

        public void Reset()
        {
            ResetGraph();
        }

        public void RecalculateSheet(Worksheet sheet)
        {
            // The lazy approach is to rebuild the whole graph.
            RecalculateCells(sheet.CellStorage);
        }

        /// <summary>
        /// A cell whose data was cleared is also passed as its own volatile-descendant set. It is
        /// then tagged true, so its old edges are dropped, no new ones are added, and it is not
        /// queued for direct re-evaluation.
        /// </summary>
        public void RecalculateCell(ACell cell)
        {
            if (cell.Data == null)
            {
                // Removing the contents, so the contents removal changes
                // would cause volatility, but ignore them virtually.
                RecalculateCells(new ACell[] { cell }, new ACell[] { cell });
            }
            else
            {
                RecalculateCells(new ACell[] { cell });
            }
        }

        /// <summary>
        /// Every cell of the sheet is passed in both roles, so each one is tagged true and only
        /// loses its stale range and outgoing edges.
        /// </summary>
        public void RecalculateSheetChanges(Worksheet sheet)
        {
            CellCollection<ACell> cells = sheet.CellStorage;

            // In case of sheet changes, we have to ignore
            // the volatility of the changed cells.
            RecalculateCells(cells, cells);
        }

        /// <summary>
        /// Selects every workbook cell whose formula names at least one of the given functions,
        /// compared with the workbook locale's rules, and recalculates them as changed cells.
        /// </summary>
        public void RecalculateSheetsOfFunctions(params string[] functionNames)
        {
            FunctionNameComparer comparer = new FunctionNameComparer(book.Locale);

            Func<ACell, bool> predicate = (cell) =>
            {
                IEnumerable<string> functions = cell.GetFunctionNamesInFormula();
                int matches = functions.Intersect(functionNames, comparer).Count();
                return matches > 0;
            };

            IEnumerable<ACell> changedCells = book.GetAllCells().Where(predicate);

            RecalculateCells(changedCells);
        }

        public void RecalculateCells(IEnumerable<ACell> cells)
        {
            RecalculateCells(cells, null);
        }

        /// <summary>
        /// The two sets travel on a stack typed as object. The changed cells are pushed last so
        /// that they are popped first.
        /// </summary>
        public void RecalculateCells(IEnumerable<ACell> cellWithChanges, IEnumerable<ACell> cellsWithVolatileDescendants)
        {
            Stack<object> stack = new Stack<object>();
            stack.Push(cellsWithVolatileDescendants);
            stack.Push(cellWithChanges);

            RecalculateCellsFromStack(stack);
        }

        /// <summary>
        /// Pops in the reverse order of the pushes. The lock serializes graph updates, and the
        /// workbook's start and end calls bracket the whole rebuild.
        /// </summary>
        private void RecalculateCellsFromStack(object state)
        {
            Stack<object> stack = state as Stack<object>;
            IEnumerable<ACell> cells = stack.Pop() as IEnumerable<ACell>;
            IEnumerable<ACell> cellsWithVolatileDescendants = stack.Pop() as IEnumerable<ACell>;
            lock (this)
            {
                book.StartRecalculateGraph();
                RecalculateCellsCore(cells, cellsWithVolatileDescendants);
                book.EndRecalculateGraph();
            }
        }

        /// <summary>
        /// An empty change set returns before any volatile cell is gathered.
        /// </summary>
        private void RecalculateCellsCore(IEnumerable<ACell> cellWithChanges, IEnumerable<ACell> cellsWithVolatileDescendants)
        {
            int count = cellWithChanges.Count();
            if (count == 0)
            {
                return;
            }
            HashSet<Vertex> dirtyNodes = new HashSet<Vertex>();
            HashSet<ACell> dirtyCells = new HashSet<ACell>();
            HashSet<ACell> cells = new HashSet<ACell>(cellWithChanges);
            IEnumerable<ACell> allCells = book.GetAllCells();

            if (allCells != null)
            {
                // Every volatile cell in the workbook joins the change set. Dynamic ones are also
                // re-evaluated at once, before any rewiring.
                foreach (ACell volatileCell in allCells)
                {
                    if (volatileCell.IsVolatile)
                    {
                        if (volatileCell.IsDynamic)
                        {
                            ReevaluateCell(volatileCell);
                        }
                        cells.Add(volatileCell);
                    }
                }
            }

            // Tag carries a per-cell flag for this pass. All changed cells start false, which
            // keeps the later unboxing cast from failing. Cells also in the volatile-descendant
            // set are then set true.
            foreach (ACell cell in cells)
            {
                cell.Tag = false;
            }
            if (cellsWithVolatileDescendants != null)
            {
                foreach (ACell cell in cellsWithVolatileDescendants)
                {
                    cell.Tag = true;
                }
            }

            foreach (ACell cellWithChange in cells)
            {
                // Both column and row are marked absolute and qualified with the sheet name, which
                // is the key form used in the node dictionary.
                CellRef cellRef = new CellRef(new CellIndex(cellWithChange.Column, true, cellWithChange.Row, true), cellWithChange.Worksheet.Name);
                bool hasVolatileDescendants = (bool)cellWithChange.Tag;
                HashSet<CellRef> predecessors = cellWithChange.GetPredecessors(book);
                
                Vertex cellNode = null;
                bool cellNodeIsVolatile = false;
                // This branch covers cells tagged true, and cells that reference nothing and are
                // not volatile. They keep no new edges of their own. An existing node loses only
                // the edges coming from ranges, and those ranges become dirty.
                if (hasVolatileDescendants || (predecessors.Count == 0 && !cellWithChange.IsVolatile))
                {
                    if (nodes.TryGetValue(cellRef, out cellNode))
                    {
                        List<Edge> edges = new List<Edge>(cellNode.InEdges);
                        foreach (Edge edge in edges.ToList())
                        {
                            // only delete edges coming from a range
                            if (edge.IsFromRange())
                            {
                                dirtyNodes.Add(edge.Origin);
                                graph.RemoveEdge(edge);
                            }
                        }
                        // With no incoming edge left, nothing depends on this cell's node, so it
                        // is flagged here for removal after its outgoing edges are cleared.
                        if (cellNode.InEdges.Count == 0)
                        {
                            cellNodeIsVolatile = true;
                        }
                    }
                }
                else 
                {
                    // A cell with references always gets a node, even when it had none before.
                    if (!nodes.TryGetValue(cellRef, out cellNode))
                    {
                        cellNode = CreateNode(cellRef);
                    }
                }

                // Any stored range covering this cell is dirtied and linked to the node, so later
                // changes to the range reach this cell. For example, an existing vertex for A1:A10
                // gets an edge to a new node for A5. No edge is added when the node is absent or
                // about to be removed.
                foreach (var entry in this.rangeNodes)
                {
                    CellRef rangeCellRef = entry.Key;
                    if (rangeCellRef.Intersects(cellRef))
                    {
                        dirtyNodes.Add(entry.Value);
                        if (cellNode != null && !cellNodeIsVolatile)
                        {
                            Edge edge = EnsureEdge(entry.Value, cellNode);
                        }
                    }
                }

                // The cell's old references are dropped before new ones are added, so references
                // deleted from the formula do not linger.
                if (cellNode != null)
                {
                    // Remove previous out edges
                    List<Edge> outEdges = new List<Edge>(cellNode.OutEdges);
                    foreach (Edge edge in outEdges)
                    {
                        Vertex successor = edge.Destination;
                        CellRef dependentCell = (CellRef)successor.Data;
                        graph.RemoveEdge(edge);
                        if (dependentCell.IsPoint)
                        {
                            // A referenced single cell with no edges at all is no longer watched
                            // by anything and is dropped.
                            if (successor.Edges.Count == 0)
                            {
                                // Not used and is not a range, so is no longer monitored
                                RemoveNode(successor);
                            }
                        }
                        else
                        {
                            // A range that no formula references any more is removed. First its
                            // member cells whose sole edge came from the range are removed, except
                            // the cell being processed.
                            if (successor.InEdges.Count == 0)
                            {
                                // Dont remove the range if there are other vertices referencing it
                                var successorOutEdges = new List<Edge>(successor.OutEdges);
                                foreach (Edge rangeOutEdge in successorOutEdges)
                                {
                                    if (rangeOutEdge.Destination.Edges.Count == 1)
                                    {
                                        if (rangeOutEdge.Destination != cellNode)
                                        {
                                            RemoveNode(rangeOutEdge.Destination);
                                        }
                                    }
                                }
                                RemoveRange(successor);
                            }
                        }
                    }

                    if (cellNodeIsVolatile)
                    {
                        RemoveNode(cellNode);
                        cellNode = null;
                    }
                }

                // A cell left without a node is re-evaluated directly after the traversal, unless
                // it was tagged true.
                if (cellNode == null)
                {
                    if (!hasVolatileDescendants)
                    {
                        dirtyCells.Add(cellWithChange);
                    }
                }
                else
                {
                    // Clears any self-reference flag from an earlier pass; it is set again below
                    // if the formula still refers to itself.
                    cellNode.MarkAsVolatile(false);

                    if (!hasVolatileDescendants)
                    {
                        // Add new out edges
                        foreach (CellRef predecessor in predecessors)
                        {
                            CellRef path = predecessor.GetPath();

                            // A reference without a sheet name is taken to point into the changed
                            // cell's own sheet.
                            if (string.IsNullOrEmpty(path.SheetRef))
                            {
                                path = path.WithSheet(cellRef.SheetRef);
                            }

                            if (path.IsPoint)
                            {
                                // Ensure that there is a node representing the reference
                                Vertex referencedCell = GetOrCreateNode(path);

                                if (cellNode != referencedCell)
                                {
                                    Edge edge = EnsureEdge(cellNode, referencedCell);
                                }
                                else
                                {
                                    // Referencing itself
                                    cellNode.MarkAsVolatile(true);
                                }
                            }
                            else
                            {
                                // Ensure that the node for the range is present
                                Vertex rangeNode = GetOrCreateRange(path);
                                Edge rangeEdge = EnsureEdge(cellNode, rangeNode);

                                // Save the explicit predecessors for recalculation
                                foreach (var entry in this.nodes)
                                {
                                    var storedCellRef = entry.Key;
                                    if (path.Intersects(storedCellRef))
                                    {
                                        Edge referenceEdge = EnsureEdge(rangeNode, entry.Value);
                                    }
                                }
                            }
                        }
                    }

                    dirtyNodes.Add(cellNode);
                }
            }

            HashSet<Vertex> visitedNodes = new HashSet<Vertex>();
            LevelAlgorithm levelAlgorithm = new LevelAlgorithm(this.graph);

            // The shared visited set makes a vertex reachable from several dirty vertices get
            // traversed only once. MarkVolatile and RecalculateStepVolatile are handed to the
            // traversal as its callbacks.
            foreach (Vertex dirtyNode in dirtyNodes)
            {
                if (!visitedNodes.Contains(dirtyNode))
                {
                    levelAlgorithm.TraverseFrom(dirtyNode, visitedNodes, new Action<Vertex>(MarkVolatile), new Action<Vertex>(RecalculateStepVolatile));
                }
            }

            foreach (ACell cellWithoutNode in dirtyCells)
            {
                ReevaluateCell(cellWithoutNode);
            }

            List<Edge> acyclicEdges = null;
            // A null result is treated as a cycle. MakeAcyclic is then called and the sort
            // retried. If that still fails, no stale cell is re-evaluated.
            int[] sortedOrder = graph.TopologicalSort();
            if (sortedOrder == null)
            {
                // break the cycles in the graph so that it can be traversed in topological order
                acyclicEdges = graph.MakeAcyclic();
                sortedOrder = graph.TopologicalSort();
            }

            if (sortedOrder == null)
            {
                return;
            }

            // The edges returned by MakeAcyclic are reversed only after the order has been
            // computed.
            if (acyclicEdges != null)
            {
                foreach (Edge acyclicEdge in acyclicEdges)
                {
                    acyclicEdge.Reverse();
                }
            }

            // The order is walked backwards. Range vertices are skipped, and only point cells
            // still marked stale are re-evaluated.
            Array.Reverse(sortedOrder);
            for (int i = 0; i < sortedOrder.Length; i++)
            {
                Vertex cell = graph.Vertices[sortedOrder[i]];
                CellRef cellRef = (CellRef)cell.Data;
                if (cellRef.IsPoint)
                {
                    ACell actualCell = FindPointCell(cellRef);
                    if (actualCell != null)
                    {
                        if (actualCell.IsStale)
                        {
                            ReevaluateCell(actualCell);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites every vertex's reference after a sheet reference changes, then rebuilds both
        /// dictionaries under the new keys. Dictionary.Add throws if two rewritten keys become
        /// equal.
        /// </summary>
        public void CellReferenceChanged(string oldSheetRef, string newSheetRef)
        {
            foreach (var node in graph.Vertices)
            {
                node.Data = ((CellRef)node.Data).CellReferenceChanged(oldSheetRef, newSheetRef);
            }
            
            Dictionary<CellRef, Vertex> newNodes = new Dictionary<CellRef, Vertex>();
            foreach (var entry in nodes)
            {
                newNodes.Add(entry.Key.CellReferenceChanged(oldSheetRef, newSheetRef), entry.Value);
            }
            nodes = newNodes;

            Dictionary<CellRef, Vertex> newRanges = new Dictionary<CellRef, Vertex>();
            foreach (var entry in rangeNodes)
            {
                newRanges.Add(entry.Key.CellReferenceChanged(oldSheetRef, newSheetRef), entry.Value);
            }
            rangeNodes = newRanges;
        }

        /// <summary>
        /// Each reference is looked up first among single cells, then among ranges. References with
        /// no vertex are ignored, and a null sequence does nothing.
        /// </summary>
        public void RemoveSheet(IEnumerable<CellRef> references)
        {
            if (references == null)
            {
                return;
            }

            foreach (CellRef reference in references)
            {
                Vertex node;
                if (nodes.TryGetValue(reference, out node))
                {
                    RemoveNode(node);
                }
                else if (rangeNodes.TryGetValue(reference, out node))
                {
                    RemoveRange(node);
                }
            }
        }
        
        #endregion

        #region Private Members

        /// <summary>
        /// The checker is reset to the cell's sheet and position before each evaluation, so its
        /// state belongs to one cell at a time.
        /// </summary>
        private void ReevaluateCell(ACell cell)
        {
            checker.Reset(cell.Worksheet, cell.Column, cell.Row);
            cell.ReevaluateFormula(checker);
        }

        private Vertex GetOrCreateNode(CellRef reference)
        {
            Vertex node;
            if (nodes.TryGetValue(reference, out node))
            {
                return node;
            }
            return CreateNode(reference);
        }

        private Vertex CreateNode(CellRef reference)
        {
            Vertex node = graph.AddVertex();
            node.Data = reference;
            nodes.Add(reference, node);
            return node;
        }

        /// <summary>
        /// Range vertices are created only through this method, so each range reference has at most
        /// one vertex.
        /// </summary>
        private Vertex GetOrCreateRange(CellRef range)
        {
            Vertex node;
            if (rangeNodes.TryGetValue(range, out node))
               { 
                return node;
               }

            node = graph.AddVertex();
            node.Data = range;
            rangeNodes.Add(range, node);
            return node;
        }

        /// <summary>
        /// Scans the origin's outgoing edges so that repeated references never add a parallel edge.
        /// The cost grows with the origin's out-degree.
        /// </summary>
        private Edge EnsureEdge(Vertex origin, Vertex destination)
        {
            foreach (Edge edge in origin.OutEdges)
            {
                if (edge.Destination == destination)
                {
                    return edge;
                }
            }

            return graph.AddEdge(origin, destination);
        }

        /// <summary>
        /// The vertex's Data is its dictionary key, so removing it from the graph and from the
        /// table uses the same reference.
        /// </summary>
        private void RemoveNode(Vertex node)
        {
            graph.RemoveVertex(node);
            nodes.Remove((CellRef)node.Data);
        }

        private void RemoveRange(Vertex node)
        {
            graph.RemoveVertex(node);
            rangeNodes.Remove((CellRef)node.Data);
        }

        /// <summary>
        /// Returns null when the sheet cannot be found. Left and Top index the storage as column
        /// and row.
        /// </summary>
        private ACell FindPointCell(CellRef cellRef)
        {
            Worksheet sheet = this.book.Worksheets[cellRef.SheetRef];
            if (sheet == null)
            {
                return null;
            }
            return sheet.CellStorage[cellRef.Left, cellRef.Top];
        }

        private void MarkVolatile(Vertex node)
        {
            ACell cell = GetCellFromNode(node);
            if (cell != null)
            {
                cell.IsStale = true;
            }
        }

        /// <summary>
        /// Sets the cell's value to the #N/A error and clears its stale flag.
        /// </summary>
        private void RecalculateStepVolatile(Vertex node)
        {
            ACell cell = GetCellFromNode(node);
            if (cell != null)
            {
                cell.Value = Error.Na;
                cell.IsStale = false;
            }
        }

        /// <summary>
        /// Range vertices have no single cell, so they yield null and the callbacks leave them
        /// alone.
        /// </summary>
        private ACell GetCellFromNode(Vertex node)
        {
            CellRef cellRef = (CellRef)node.Data;
            if (!cellRef.IsPoint)
            {
                return null;
            }
            return FindPointCell(cellRef);
        }
        
        #endregion
    }

    static class VertexExtensions
    {
        /// <summary>
        /// The flag is stored as the presence of a trait key; its stored value is never read.
        /// </summary>
        public static bool IsVolatile(this Vertex node)
        {
            return (node.Traits.ContainsKey(VertexTraits.IsVolatile));
        }

        public static void MarkAsVolatile(this Vertex node, bool isVolatile)
        {
            if (isVolatile)
            {
                node.Traits[VertexTraits.IsVolatile] = true;
            }
            else
            {
                node.Traits.Remove(VertexTraits.IsVolatile);
            }
        }

        /// <summary>
        /// An edge counts as coming from a range when its origin vertex holds a reference that is
        /// not a single point.
        /// </summary>
        public static bool IsFromRange(this Edge edge)
        {
            CellRef cellRef = (CellRef)edge.Origin.Data;
            return !cellRef.IsPoint;
        }
    }

}
