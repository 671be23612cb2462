namespace IxvoTran.Spreadsheet.Wpf
{
	using IxvoTran.Graphs;
	using Expressions;
	using Spreadsheet.Wpf;

	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Maintains calculation dependencies graph and handles evaluations and updates to the
	/// values of the cells in response to cell modifications.
	/// </summary>
	class Dependencies
	{
		private Workbook workbook;
		private EvaluationContext context;

		private Graph dependencyGraph;
		private Dictionary<CellRef, Vertex> pointVertices;
		private Dictionary<CellRef, Vertex> rangeVertices;

		// refs of spilled cells whose dependents need to be re-evaluated
		private HashSet<CellRef> spilledDependees;

		// spilling formula -> spilled range
		private Dictionary<CellRef, CellRef> spilledCellTable;

		// spilled cell -> spilling formula
		private Dictionary<CellRef, CellRef> spillingCellTable;

		// needed to detect spill errors
		private HashSet<CellRef> spills;

		/// <summary>
		/// Creates collection of vertices and cached evaluation context.
		/// </summary>
		public Dependencies(Workbook workbook)
		{
			this.workbook = workbook;
			this.context = new EvaluationContext(workbook);
			ResetCollections();
		}

		/// <summary>
		/// Resets graphs and range vertices collections.
		/// </summary>
		private void ResetCollections()
		{
			dependencyGraph = new Graph();
			pointVertices = new Dictionary<CellRef, Vertex>();
			rangeVertices = new Dictionary<CellRef, Vertex>();
			spilledDependees = new HashSet<CellRef>();
			spilledCellTable = new Dictionary<CellRef, CellRef>();
			spillingCellTable = new Dictionary<CellRef, CellRef>();
			spills = new HashSet<CellRef>();
		}

		/// <summary>
		/// Resets the collection of vertices.
		/// </summary>
		public void Reset()
		{
			ResetCollections();
		}

		public void Rebuild(Worksheet worksheet)
		{
			Recalculate(worksheet.CellStorage);
		}

		public void Rebuild(Cell cell)
		{
			if (cell.Data == null)
			{
				Recalculate(new Cell[] { cell }, new Cell[] { cell });
			}
			else
			{
				Recalculate(new Cell[] { cell });
			}
		}

		public void RebuildRange(Worksheet worksheet)
		{
			var range = worksheet.CellStorage;
			Recalculate(range, range);
		}

		public void Recalculate(params string[] traits)
		{
			var comparer = new EqualityComparer(workbook.Locale);
			var cells = workbook.getCellsWithData()
				.Where(c => c.GetTraits().Intersect(traits, comparer).Count() > 0);
			Recalculate(cells);
		}

		public void Recalculate(IEnumerable<Cell> cells)
		{
			Recalculate(cells, null);
		}

		public void Recalculate(IEnumerable<Cell> cellsToRecalculate, IEnumerable<Cell> cellsToClear)
		{
			// The private overload takes one object, so both lists travel on a stack; recalculate
			// is pushed last because it is popped first.
			Stack<object> argument = new Stack<object>();
			argument.Push(cellsToClear);
			argument.Push(cellsToRecalculate);

			Recalculate((object)argument);
		}

		/// <summary>
		/// Refreshes the values of the specified cells and of the cells
		/// that depend on them, while the workbook is frozen.
		/// </summary>
		private void Recalculate(object parameter)
		{
			Stack<object> argument = parameter as Stack<object>;
			IEnumerable<Cell> cellsToCalculate = argument.Pop() as IEnumerable<Cell>;
			IEnumerable<Cell> cellsToClear = argument.Pop() as IEnumerable<Cell>;

			lock (this)
			{
				// Freeze and UnFreeze bracket the whole pass; UnFreeze runs even if
				// RecalculateCore throws.
				workbook.Freeze();
				try
				{
					RecalculateCore(cellsToCalculate, cellsToClear);
				}
				finally
				{
					workbook.UnFreeze();
				}
			}
		}

		private void RecalculateCore(
			IEnumerable<Cell> cellsToCalculate,
			IEnumerable<Cell> cellsToClear)
		{
			// With nothing to recalculate the method returns before the volatile scan, so volatile
			// cells are refreshed only as part of a non-empty request.
			if (cellsToCalculate.Count() == 0)
				return;

			var verticesToCalculate = new HashSet<Vertex>();
			var cellsToRemove = new HashSet<Cell>();

			// we cannot modify the IEnumerable, otherwise we can break the iteration in which we are iterating
			var cellsToReevealuate = new HashSet<Cell>(cellsToCalculate);
			
			var cells = workbook.getCellsWithData();
			if (cells != null)
			{
				foreach (var cell in cells)
				{
					// volatile cells are always re-evaluated; dynamic ones are evaluated right away
					if (cell.IsVolatile)
					{
						if (cell.IsDynamic)
						{
							EvaluateCell(cell);
						}
						cellsToReevealuate.Add(cell);
					}
				}
			}

			// re-evaluate spilling formulas whose spilled range contains a recalculated cell
			foreach (var entry in spilledCellTable)
			{
				var spillingFormulaRef = entry.Key;
				var worksheet = workbook.Worksheets[spillingFormulaRef.SheetRef];
				if (worksheet != null)
				{
					var spilledRangeRef = entry.Value;
					foreach (var cell in cellsToCalculate)
					{
						// the spilling formula itself is not taken into account
						if (cell.Column != spillingFormulaRef.Left || cell.Row != spillingFormulaRef.Top)
						{
							if (spilledRangeRef.Contains(cell.Column, cell.Row))
							{
								var spillingCell = worksheet.CellStorage[spillingFormulaRef.Left, spillingFormulaRef.Top];
								if (spillingCell == null)
								{
									// The inner break ends the scan for this formula only; the
									// outer loop goes on with the next spilling formula.
									break;
								}
								cellsToReevealuate.Add(spillingCell);
								break;
							}
						}
					}
				}
			}

			// mark the cells that are being cleared
			foreach (var cell in cellsToReevealuate)
				cell.Tag = false;

			// Cleared cells are tagged after the reset, so a cell in both lists counts as cleared;
			// the cast below assumes every reevaluated cell carries a bool Tag.
			if (cellsToClear != null)
			{
				foreach (var cell in cellsToClear)
					cell.Tag = true;
			}

			foreach (var cell in cellsToReevealuate)
			{
				var cellRef = new CellRef(
					new CellIndex(cell.Column, true, cell.Row, true),
					cell.Worksheet.Name
					);

				// cleared cells and cells without references are
				// removed from the graph so that dependents get notified.
				bool isCleared = (bool)cell.Tag;
				if (isCleared && DevFlags.EnableSpilledArrays)
				{
					ClearSpilledInRange(cell);
				}

				var values = cell.RefersTo(workbook);
				Vertex vertex = null;
				bool dependencyBecameTerminalVertex = false;
				// Only a cleared cell, or a non-volatile cell with no references, drops its links
				// from ranges; a volatile constant keeps its vertex so it is still re-evaluated.
				if (isCleared || values.Count == 0 && !cell.IsVolatile)
				{
					if (pointVertices.TryGetValue(cellRef, out vertex))
					{
						// no longer has dependencies, remove it and let dependents
						// recalculateAll
						var inEdges = new List<Edge>(vertex.InEdges);
						foreach (var edge in inEdges)
						{
							if (edge.IsRealDependency())
							{
								verticesToCalculate.Add(edge.Origin);
								dependencyGraph.RemoveEdge(edge);
							}
						}

						if (vertex.InEdges.Count == 0)
							dependencyBecameTerminalVertex = true;
					}
				}
				else
				{
					if (!pointVertices.TryGetValue(cellRef, out vertex))
						vertex = AddPointVertex(cellRef);
				}

				// Each range containing this cell is queued; the range-to-cell edge is skipped
				// when the vertex is about to be removed below.
				foreach (var entry in rangeVertices)
				{
					var rangeRef = entry.Key;
					if (rangeRef.Contains(cellRef))
					{
						var rangeVertex = entry.Value;
						verticesToCalculate.Add(rangeVertex);
						if (vertex != null && !dependencyBecameTerminalVertex)
						{
							// add edge for the range
							// dont add this edge to the terminal node, as it will become terminal and will be removed from the graph
							var edge = AddEdge(rangeVertex, vertex);
						}
					}
				}

				if (vertex != null)
				{
					// All outgoing edges are dropped and rebuilt from the current references, so
					// stale references do not linger; referenced cells and ranges left with no
					// edges are removed.
					var outEdges = new List<Edge>(vertex.OutEdges);
					foreach (var edge in outEdges)
					{
						var destinationVertex = edge.Destination;
						var destinationCellRef = (CellRef)destinationVertex.Data;
						dependencyGraph.RemoveEdge(edge);
						if (destinationCellRef.IsPoint)
						{
							if (destinationVertex.Edges.Count == 0)
								RemovePointVertex(destinationVertex);
						}
						else
						{
							if (destinationVertex.InEdges.Count == 0)
							{
								var rangeEdges = new List<Edge>(destinationVertex.OutEdges);
								foreach (var rangeEdge in rangeEdges)
								{
									// points linked only to this range and other
									// than this cell are removed as well
									if (rangeEdge.Destination.Edges.Count == 1
										&& rangeEdge.Destination != vertex)
									{
										RemovePointVertex(rangeEdge.Destination);
									}
								}
								RemoveRangeVertex(destinationVertex);
							}
						}
					}

					// terminal that we have found that shouldn't be one
					if (dependencyBecameTerminalVertex)
					{
						RemovePointVertex(vertex);
						vertex = null;
					}
				}

				// A cell without a vertex has no dependencies and does not appear in the
				// topological order, so it is evaluated directly in the loop below.
				if (vertex == null)
				{
					// constants don't have dependencies and consequently no
					// vertex is created - we must evaluate them explicitly
					if (!isCleared)
						cellsToRemove.Add(cell);
				}
				else
				{
					// The flag is set again only when the formula refers to its own cell, which
					// yields no edge because source and target would be the same vertex.
					vertex.SetVertexIsRealDependency(false);

					if (!isCleared)
					{
						// link the cell to each of the cells and ranges it refers to
						foreach (var cellRef2 in values)
						{
							var cellRef2_absolute = cellRef2.ToAbsolute();
							// A reference without a sheet name is taken to be on the same sheet as
							// the formula, for example A1 in Sheet2!B2 becomes Sheet2!A1.
							if (String.IsNullOrEmpty(cellRef2_absolute.SheetRef))
								cellRef2_absolute = cellRef2_absolute.RenameSheet(cellRef.SheetRef);
							if (cellRef2_absolute.IsPoint)
							{
								var vertex2 = AddPointVertex(cellRef2_absolute);
								if (vertex != vertex2)
								{
									var edge = AddEdge(vertex, vertex2);
								}
								else
									vertex.SetVertexIsRealDependency(true);
							}
							else
							{
								var vertex2 = AddRangeVertex(cellRef2_absolute);
								var edge1 = AddEdge(vertex, vertex2);
								// link the range to the points it contains
								foreach (var entry in pointVertices)
								{
									var cellRef3 = entry.Key;
									if (cellRef2_absolute.Contains(cellRef3))
									{
										var vertex3 = entry.Value;
										var edge2 = AddEdge(vertex2, vertex3);
									}
								}
							}
						}
					}

					verticesToCalculate.Add(vertex);
				}
			}

			// Spill claims are reset once per recalculation and not per loop pass, so a formula
			// that spills twice in one recalculation gets Error.Value.
			spills.Clear();

			// go over topologically sorted cells and re-evaluate the stale ones,
			// repeating while spilled cells have dependents to update
			do
			{
				var visited = new HashSet<Vertex>();
				// Traversal marks everything reachable from the queued vertices as stale; the
				// error callback gives cells on a circular reference Error.Value.
				var tarjan = new Tarjan(dependencyGraph);
				foreach (var vertex in verticesToCalculate)
				{
					if (!visited.Contains(vertex))
					{
						tarjan.Traverse(
							vertex,
							visited,
							MarkCellAsStale,
							SetCellEvaluationError);
					}
				}

				foreach (var cell in cellsToRemove)
				{
					EvaluateCell(cell);
				}

				List<Edge> reversedEdges = null;
				var reversed = dependencyGraph.TopologicalSort();
				// A null sort means a cycle; MakeAcyclic reverses some edges to allow a sort, and
				// they are reversed back afterwards so the graph keeps its true direction.
				if (reversed == null)
				{
					reversedEdges = dependencyGraph.MakeAcyclic();
					reversed = dependencyGraph.TopologicalSort();
				}
				if (reversed == null)
				{
					// If no order can be found even after MakeAcyclic, stale cells are left
					// unevaluated.
					return;
				}

				if (reversedEdges != null)
				{
					foreach (var edge in reversedEdges)
						edge.Reverse();
				}

				// Edges run from dependent to dependency, so the sort is reversed so that
				// referenced cells are evaluated before the formulas using them.
				Array.Reverse(reversed);
				for (int i = 0; i < reversed.Length; i++)
				{
					var cellRef = (CellRef)dependencyGraph.Vertices[reversed[i]].Data;
					if (cellRef.IsPoint)
					{
						var cell = GetCell(cellRef);
						if (cell != null && cell.IsStale)
						{
							EvaluateCell(cell);
						}
					}
				}

				verticesToCalculate.Clear();
				cellsToRemove.Clear();
				// Spilling writes values into other cells; their dependents and enclosing ranges
				// are queued, and the loop repeats until no new spills appear.
				if (spilledDependees.Count > 0)
				{
					foreach (var spilledDependee in spilledDependees)
					{
						var spilledDependeeRef = spilledDependee;
						if (pointVertices.TryGetValue(spilledDependeeRef, out var pointVertex))
							verticesToCalculate.Add(pointVertex);
						foreach (var rangeVertexRef in rangeVertices.Keys)
						{
							if (rangeVertexRef.Contains(spilledDependeeRef))
							{
								var rangeVertex = rangeVertices[rangeVertexRef];
								verticesToCalculate.Add(rangeVertex);
							}
						}
					}
					spilledDependees.Clear();
				}
			} while (verticesToCalculate.Count > 0);
			return;
		}

		/// <summary>
		/// Replaces ranges in the dependency graph that refer to the given
		/// sheet with ranges bearing the new sheet name.
		/// </summary>
		public void RenameSheet(string oldname, string name)
		{
			foreach (var vertex in dependencyGraph.Vertices)
			{
				vertex.Data = ((CellRef)vertex.Data).RenameSheet(oldname, name);
			}

			var newVertices = new Dictionary<CellRef, Vertex>();
			foreach (var entry in pointVertices)
			{
				newVertices.Add(entry.Key.RenameSheet(oldname, name), entry.Value);
			}
			pointVertices = newVertices;

			var newRanges = new Dictionary<CellRef, Vertex>();
			foreach (var entry in rangeVertices)
			{
				newRanges.Add(entry.Key.RenameSheet(oldname, name), entry.Value);
			}
			rangeVertices = newRanges;
		}

		/// <summary>
		/// Invalidates all dependents of the specified cells.
		/// </summary>
		public void InvalidateDependents(IEnumerable<CellRef> cells)
		{
			if (cells == null)
				return;

			foreach (var cellRef in cells)
			{
				Vertex vertex;
				if (pointVertices.TryGetValue(cellRef, out vertex))
					RemovePointVertex(vertex);
				else if (rangeVertices.TryGetValue(cellRef, out vertex))
					RemoveRangeVertex(vertex);
			}
		}

		private void EvaluateCell(Cell cell)
		{
			context.Pair(cell);
			cell.BuildResult(context);

			if (DevFlags.EnableSpilledArrays)
			{
				var cellRef = cell.CellRef;
				ClearSpilledInRange(cell);
				if (cell.Value is GridResult resultGrid)
				{
					var worksheet = cell.Worksheet;
					var storage = worksheet.CellStorage;
					// The spilled range is recorded before the checks, so GetSpilledRangeFor also
					// reports the intended range when the spill fails; for a 3x2 grid at B2 it is
					// B2:D3.
					spilledCellTable[cellRef] = new CellRef(
						cellRef.Left, cellRef.Top,
						cellRef.Left + resultGrid.Columns - 1, cellRef.Top + resultGrid.Rows - 1,
						cellRef.SheetRef);

					if (spills.Contains(cellRef))
					{
						cell.Value = Error.Value;
						return;
					}
					spills.Add(cellRef);

					// iterate only over the range where there are values to be spilled
					for (int rowIndex = 0; rowIndex < resultGrid.Rows; rowIndex++)
					{
						for (int colIndex = 0; colIndex < resultGrid.Columns; colIndex++)
						{
							if (colIndex == 0 && rowIndex == 0)
							{
								continue;
							}
							var cellAtRow = cell.Row + rowIndex;
							var cellAtCol = cell.Column + colIndex;
							var cellAtRowCol = storage[cellAtCol, cellAtRow];
							if (cellAtRowCol != null)
							{
								// cells without data that are not spilled by another formula are still available for spilling
								if (cellAtRowCol.Data != null || spillingCellTable.ContainsKey(cellAtRowCol.CellRef))
								{
									cell.Value = Error.Spill;
									return;
								}
							}
						}
					}


					cell.Value = resultGrid.Value[0, 0];
					for (int rowIndex = 0; rowIndex < resultGrid.Rows; rowIndex++)
					{
						for (int colIndex = 0; colIndex < resultGrid.Columns; colIndex++)
						{
							if (colIndex == 0 && rowIndex == 0)
							{
								continue;
							}
							var val = resultGrid.Value[colIndex, rowIndex];
							// Blank grid values are skipped, so those cells are neither created
							// nor recorded in spillingCellTable.
							if (val is Blank)
							{
								continue;
							}
							var cellAtRow = cell.Row + rowIndex;
							var cellAtCol = cell.Column + colIndex;
							// A new cell without Data replaces the storage slot; the blocking
							// check above has already ensured the slot held no data and no other
							// spill.
							var cellAtRowCol = new Cell(worksheet, cellAtCol, cellAtRow);
							cellAtRowCol.Value = val;
							storage[cellAtCol, cellAtRow] = cellAtRowCol;
							var spilledCellRef = cellAtRowCol.CellRef;
							// needed by the dependency graph builder to recalc the dependees
							spilledDependees.Add(spilledCellRef);
							// needed to find the formula that causes the spill hence to mark the spilled cells as stale
							spillingCellTable[spilledCellRef] = cellRef;
						}
					}
				}
			}
		}

		private void ClearSpilledInRange(Cell spilledRef)
		{
			// nothing has been spilled
			if (spillingCellTable.Count == 0 && spilledCellTable.Count == 0)
			{
				return;
			}
			var cellRef = spilledRef.CellRef;
			// Also drops the cell's own spilled range, so a formula that no longer returns a grid
			// stops being looked up as spilling.
			bool removed = spilledCellTable.Remove(cellRef);
			var worksheet = spilledRef.Worksheet;
			var cellsToClear = new List<CellRef>();
			foreach (var keyVal in spillingCellTable)
			{
				if (cellRef == keyVal.Value)
				{
					cellsToClear.Add(keyVal.Key);
				}
			}

			foreach (var spilledToClear in cellsToClear)
			{
				var spilledCell = worksheet.CellStorage[spilledToClear.Left, spilledToClear.Top];
				if (spilledCell != null)
				{
					// Only value-only cells are cleared; a cell that has gained Data since the
					// spill keeps its value.
					if (spilledCell.Data == null)
					{
						spilledCell.Value = null;
						if (spilledCell.IsEmpty)
						{
							worksheet.CellStorage[spilledToClear.Left, spilledToClear.Top] = null;
						}
					}
				}
				removed = spillingCellTable.Remove(spilledToClear);
				// also mark as stale because we don't know if these cell are refered somehow
				bool success = spilledDependees.Add(spilledToClear);
			}
		}

		/// <summary>
		/// Given the specified point in the grid, finds a vertex representing the
		/// corresponding cell in the dependency graph or creates one if necessary.
		/// </summary>
		private Vertex AddPointVertex(CellRef cellRef)
		{
			Vertex vertex;

			if (pointVertices.TryGetValue(cellRef, out vertex))
				return vertex;
			else
				return CreatePointVertex(cellRef);
		}

		/// <summary>
		/// Creates a vertex representing the specified point.
		/// </summary>
		private Vertex CreatePointVertex(CellRef cellRef)
		{
			var vertex = dependencyGraph.AddVertex();
			vertex.Data = cellRef;
			pointVertices.Add(cellRef, vertex);
			return vertex;
		}

		/// <summary>
		/// Creates tvertex representing the specified range.
		/// </summary>
		private Vertex AddRangeVertex(CellRef cellRef)
		{
			Vertex vertex;
			if (rangeVertices.TryGetValue(cellRef, out vertex))
				return vertex;

			vertex = dependencyGraph.AddVertex();
			vertex.Data = cellRef;
			rangeVertices.Add(cellRef, vertex);
			return vertex;
		}

		/// <summary>
		/// Creates an edge between the specified vertices, if one doesn't exist.
		/// </summary>
		private Edge AddEdge(Vertex vertexRef, Vertex vertexDep)
		{
			foreach (var edge in vertexRef.OutEdges)
			{
				if (edge.Destination == vertexDep)
					return edge;
			}

			var newEdge = dependencyGraph.AddEdge(vertexRef, vertexDep);
			return newEdge;
		}

		/// <summary>
		/// Removes a vertex representing the specified cell.
		/// </summary>
		private void RemovePointVertex(Vertex vertex)
		{
			dependencyGraph.RemoveVertex(vertex);
			var removed = pointVertices.Remove((CellRef)vertex.Data);
		}

		private void RemoveRangeVertex(Vertex vertex)
		{
			dependencyGraph.RemoveVertex(vertex);

			var removed = rangeVertices.Remove((CellRef)vertex.Data);
		}

		/// <summary>
		/// Retreives the cell for the point represented by the specified vetrtex.
		/// </summary>
		/// <param name="vertex"></param>
		/// <returns></returns>
		private Cell GetCellForVertex(Vertex vertex)
		{
			var cellRef = (CellRef)vertex.Data;
			if (!cellRef.IsPoint)
				return null;

			return GetCell(cellRef);
		}

		/// <summary>
		/// Returns the cell with the specified reference.
		/// </summary>
		private Cell GetCell(CellRef cellRef)
		{
			var worksheet = workbook.Worksheets[cellRef.SheetRef];
			if (worksheet == null)
				return null;
			return worksheet.CellStorage[cellRef.Left, cellRef.Top];
		}

		public CellRef GetSpilledRangeFor(CellRef spillingFormulaRef)
		{
			// Accepts either the spilling formula or any cell it spilled into, and returns the
			// whole spilled range in both cases.
			if (spilledCellTable.TryGetValue(spillingFormulaRef, out var spillRef))
				return spillRef;
			if (spillingCellTable.TryGetValue(spillingFormulaRef, out var key))
				if (spilledCellTable.TryGetValue(key, out spillRef))
					return spillRef;
			return null;
		}

		public CellRef GetSpillingCellRef(CellRef spilledRef)
		{
			if (spillingCellTable.TryGetValue(spilledRef, out var spillingRef))
				return spillingRef;
			return null;
		}

		private void MarkCellAsStale(Vertex vertex)
		{
			var cell = GetCellForVertex(vertex);
			if (cell != null)
				cell.IsStale = true;
		}

		private void SetCellEvaluationError(Vertex vertex)
		{
			var cell = GetCellForVertex(vertex);
			if (cell != null)
			{
				// Cells on a circular reference receive Error.Value and are no longer stale, so
				// the evaluation loop skips them.
				cell.Value = Error.Value;
				cell.IsStale = false;
			}
		}
	}
}
