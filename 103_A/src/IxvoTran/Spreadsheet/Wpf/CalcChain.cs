/*
 * Keeps a dependency graph of cell and range references for a workbook and uses it to recalculate
 * cells in dependency order. Each public Recalculate or Evaluate overload reduces to a set of
 * changed cells (precedents) plus optional seeds, which PriorityRecalc runs under a lock and
 * inside owner.BeginUpdate/EndUpdate. PriorityRecalcCore first rewires each changed cell's vertex
 * and marks reachable cells stale. It then evaluates stale cells in topological order. The points
 * and ranges dictionaries index the same vertices the graph holds, so every add or remove must
 * touch both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Graphs;

namespace IxvoTran.Spreadsheet.Wpf
{
	class CalcChain
	{
		Workbook owner;
		/// <summary>
		/// One evaluator instance is reused for every cell; UpdateExpression must evaluate before
		/// copying the result out of it.
		/// </summary>
		Evaluator evaluator;

		/// <summary>
		/// Edges run from a formula cell to the point or range vertex it references, and from a
		/// range vertex to each point vertex inside that range.
		/// </summary>
		Graph graph;
		Dictionary<CellRef, Vertex> points, ranges;

		/// <summary>
		/// Initializes a new instance of the CalcChain class.
		/// </summary>
		public CalcChain(Workbook owner)
		{
			this.owner = owner;
			this.evaluator = new Evaluator(owner);
			Init();
		}
	   
		/// <summary>
		/// Creates the graph structure and initializes its collections.
		/// </summary>
		private void Init()
		{
			graph = new Graph();
			points = new Dictionary<CellRef, Vertex>();
			ranges = new Dictionary<CellRef, Vertex>();
		}
	   
		/// <summary>
		/// Resets the calc chain.
		/// </summary>
		public void Reset()
		{
			// Replaces the graph and both indexes with new empty ones.
			Init();
		}

		/// <summary>
		/// Evaluates all cells in a worksheet.
		/// </summary>
		public void Evaluate(Worksheet ws)
		{
			// Cells are passed as precedents only, so each one's references are rebuilt from its
			// current expression.
			Recalculate(ws.CellStorage);
		}

		/// <summary>
		/// Evaluates a cell.
		/// </summary>
		public void Evaluate(Cell cell)
		{
			// A cell with null Data is also passed as a seed, so its vertex has its edges detached
			// instead of rebuilt.
			if (cell.Data == null)
				Recalculate(new Cell[] { cell }, new Cell[] { cell });
			else
				Recalculate(new Cell[] { cell });		
		}

		/// <summary>
		/// Recalculates a worksheet.
		/// </summary>
		public void Recalculate(Worksheet ws)
		{
			var cells = ws.CellStorage;
			// Every cell is also a seed, so the core loop removes each cell's outgoing reference
			// edges without adding new ones.
			Recalculate(cells, cells);
		}

		/// <summary>
		/// Recalculates all cells that depend on some specific defined names.
		/// </summary>
		public void Recalculate(params string[] names)
		{
			// Names are matched through the workbook locale's comparer, so a cell is picked if any
			// of its expression names equals any of the given names under that comparer.
			NameComparer comparer = new NameComparer(owner.Locale);

			var precedents = owner.GetAllCells().Where((cell) =>
				{
					var refs = cell.GetExpressionNames();
					return refs.Intersect(names, comparer).Count() > 0;
				});

			Recalculate(precedents);
		}

		/// <summary>
		/// Recalculates specific cells.
		/// </summary>
		public void Recalculate(IEnumerable<Cell> precedents)
		{
			Recalculate(precedents, null);
		}

		/// <summary>
		/// Recomputes cells using a topological sort algorithm.
		/// </summary>
		public void Recalculate(IEnumerable<Cell> precedents, IEnumerable<Cell> seeds)
		{
			// Precedents are pushed last so PriorityRecalc pops them first and seeds second; a
			// null seeds entry is popped back as null.
			Stack<object> stack = new Stack<object>();

			stack.Push(seeds);
			stack.Push(precedents);

			PriorityRecalc(stack);
		}

		/// <summary>
		/// Unpacks the cell sets and does the actual recalculation.
		/// </summary>
		private void PriorityRecalc(object data)
		{
			Stack<object> stack = data as Stack<object>;

			var precedents = stack.Pop() as IEnumerable<Cell>;
			var seeds = stack.Pop() as IEnumerable<Cell>;

			lock (this)
			{
				owner.BeginUpdate();
				PriorityRecalcCore(precedents, seeds);
				owner.EndUpdate();
			}
		}

		private void PriorityRecalcCore(IEnumerable<Cell> precedents, IEnumerable<Cell> seeds)
		{
			// An empty precedent set returns at once, so volatile cells are not refreshed on that
			// call.
			if (precedents.Count() == 0)
				return;

			var dirty = new HashSet<Vertex>();

			var stale = new HashSet<Cell>();
			var refresh = new HashSet<Cell>(precedents);
			var precedentCells = owner.GetAllCells();

			if (precedentCells != null)
			{
				// Volatile cells join every recalculation; dynamic ones are evaluated immediately,
				// before the graph is rewired.
				foreach (var cell in precedentCells)
					if (cell.IsVolatile)
					{
						if (cell.IsDynamic)
							UpdateExpression(cell);
						refresh.Add(cell);
					}
			}

			foreach (var cell in refresh)
				cell.Tag = false;

			// Tag is reset to false for the refresh set first, so only seeds end up true; seeds
			// outside the refresh set get tagged but are not visited by the loop.
			if (seeds != null)
			{
				// scheduled cells should be evaluated before
				// any precedents that depend on them
				foreach (var seed in seeds)
					seed.Tag = true;
			}

			foreach (var cell in refresh)
			{
				// Builds an absolute, sheet-qualified reference so it matches keys stored in
				// points and ranges.
				var rref = new CellRef(new CellIndex(cell.Column, true, cell.Row, true), cell.Worksheet.Name);
				var isScheduled = (bool)cell.Tag;

				var dependents = cell.GetExpressionRefs(owner);

				Vertex pos = null;
				bool deleted = false;

				// A scheduled cell, or a non-volatile cell with no references, keeps a vertex only
				// while a non-range vertex still points at it. Its in-edges from range vertices
				// are dropped, and those ranges are marked dirty.
				if(isScheduled || (dependents.Count == 0 && !cell.IsVolatile))
				{
					if (points.TryGetValue(rref, out pos))
					{
						var inEdges = new List<Edge>(pos.InEdges);
						foreach (var edge in inEdges)
							if (edge.IsEmpty())
							{
								dirty.Add(edge.Origin);
								graph.RemoveEdge(edge);
							}

						if (pos.InEdges.Count == 0)
							deleted = true;						
					}
				}
				else if (!points.TryGetValue(rref, out pos))
					pos = AddNewPoint(rref);

				// Every range that covers this cell is marked dirty, and the range gets an edge to
				// the cell's vertex, unless that vertex is about to be deleted.
				foreach (var el in ranges)
				{
					if (el.Key.Contains(rref))
					{
						var ok = dirty.Add(el.Value);
						// if the deleted vertex is in range dependence support vertex,
						// then its inedges are mandatory and should have been added as dependents
						// to the support vertex, so we can just ignore it
						if (pos != null && !deleted)
						{
							var newEdge = this.AddNewEdge(el.Value, pos);
						}
					}
				}

				if (pos != null)
				{
					// Old outgoing references are removed before new ones are added. A referenced
					// point left with no edges is removed. A range left with no in-edges is
					// removed together with any inner point whose only edge came from that range.
					var outEdges = new List<Edge>(pos.OutEdges);
					foreach (var edge in outEdges)
					{
						var dest = edge.Destination;
						var destRef = (CellRef)dest.Data;
						graph.RemoveEdge(edge);
						if (destRef.IsPoint)
						{
							if (dest.Edges.Count == 0)
								this.RemovePoint(dest);
						}

						if(!destRef.IsPoint && dest.InEdges.Count == 0)
						{
							// delete vertex if this was its last inedge

							var targetDestOutEdges = new List<Edge>(dest.OutEdges);
							foreach (var targetDestOutEdge in targetDestOutEdges)
							{
								if(targetDestOutEdge.Destination.Edges.Count == 1)
								{
									// the only out edge of a destination is the
									// edge we are deleting
									if(targetDestOutEdge.Destination != pos)
										this.RemovePoint(targetDestOutEdge.Destination);
								}
							}

							this.RemoveRange(dest);
						}
					}

					if (deleted)
					{
						this.RemovePoint(pos);
						pos = null;
					}
				}


				// A cell without a vertex is not ordered by the graph; unless scheduled it is
				// evaluated directly through the stale set.
				if (pos == null)
				{
					if (!isScheduled)
						stale.Add(cell);

					continue;
				}

				pos.SetBlank(false);

				if(!isScheduled)
				{
					foreach (var dependent in dependents)
					{
						// A reference without a sheet is resolved against the formula cell's own
						// sheet, so B1 on Sheet2 becomes Sheet2!B1.
						var depCell = dependent.Normalize();
						if (string.IsNullOrEmpty(depCell.SheetRef))
							depCell = depCell.WithSheetRef(rref.SheetRef);

						// CellRef.Parse gives a range cell ref
						// but a non-range ref may be expected
						if (depCell.IsPoint)
						{
							var support = GetPoint(depCell);
							if (pos != support)
							{
								var newEdge = this.AddNewEdge(pos, support);
							}
							else
							{
								// self cycle
								pos.SetBlank(true);
							}
						}
						else
						{
							// For =SUM(B1:B3) this adds A1 to range B1:B3, then the range to every
							// point vertex already indexed inside it, such as B2.
							var support = AddRange(depCell);

							var newEdge = this.AddNewEdge(pos, support);
							foreach (var el in points)
							{
								if (depCell.Contains(el.Key))
								{
									var concrete = this.AddNewEdge(support, el.Value);
								}
							}
						}
					}
				}

				dirty.Add(pos);
			}

			var processed = new HashSet<Vertex>();
			var traversal = new Traversal(graph);

			// The shared processed set makes each vertex be visited by at most one search, even
			// when it is reachable from several dirty starts.
			foreach (var start in dirty)
			{
				var vertex = start;
				if (processed.Contains(vertex))
					continue;
				
				traversal.DepthFirstSearch(vertex, processed, MarkTraversed, ClearVertex);
			}


			foreach (var computed in stale)
				UpdateExpression(computed);

			List<Edge> reversedCycles = null;
			// A null order means the graph has a cycle; MakeAcyclic reverses some edges so a
			// second sort can succeed, and if it still fails nothing is evaluated.
			int[] order = graph.TopologicalSort();
			if( order == null )
			{
				reversedCycles = graph.MakeAcyclic();
				order = graph.TopologicalSort();
			}

			if( order == null )
				return;

			if (reversedCycles != null)
			{
				// Reversing the returned edges again restores the graph's real direction once the
				// order has been taken.
				foreach (var reversedCycle in reversedCycles)
					reversedCycle.Reverse();
			}

			// Edges point from a cell to what it references, so A1=B1+1 sorts as [A1, B1];
			// reversing gives [B1, A1], evaluating inputs first.
			Array.Reverse(order);

			for (int i = 0; i < order.Length; i++)
			{
				var data = graph.Vertices[order[i]].Data;
				var cellRef = (CellRef)data;
				if (!cellRef.IsPoint)
					continue;

				var computed = GetCellFromVertex(cellRef);
				if (computed != null)
				{
					if (computed.IsStale)
						this.UpdateExpression(computed);
				}
			}
		}

		public void UpdateRefs(string worksheet, string renamed)
		{
			// Vertex data and both dictionary keys are rewritten, since dictionary keys cannot be
			// changed in place.
			foreach (var vertex in graph.Vertices)
				vertex.Data = ((CellRef)vertex.Data).RenameWorksheetRef(worksheet, renamed);

			var temp = new Dictionary<CellRef, Vertex>();
			foreach (var el in points)
				temp.Add(el.Key.RenameWorksheetRef(worksheet, renamed), el.Value);

			points = temp;

			var temp2 = new Dictionary<CellRef, Vertex>();
			foreach (var el in ranges)
				temp2.Add(el.Key.RenameWorksheetRef(worksheet, renamed), el.Value);

			this.ranges = temp2;
		}

		public void Erase(IEnumerable<CellRef> refs)
		{
			if (refs == null)
				return;

			Vertex vertex;
			foreach (var pref in refs)
			{
				// A reference is first looked up as a point and only then as a range.
				if (points.TryGetValue(pref, out vertex))
					RemovePoint(vertex);
				else if (ranges.TryGetValue(pref, out vertex))
					RemoveRange(vertex);
			}
		}

		private void UpdateExpression(Cell cell)
		{
			evaluator.Evaluate(cell);
			cell.UpdateValue(evaluator);
		}

		private Vertex GetPoint(CellRef pref)
		{
			Vertex vertex;
			if (points.TryGetValue(pref, out vertex))
				return vertex;

			return AddNewPoint(pref);
		}

		private Vertex AddNewPoint(CellRef pref)
		{
			var pos = graph.AddVertex();
			pos.Data = pref;
			points.Add(pref, pos);
			return pos;
		}

		private Vertex AddRange(CellRef pref)
		{
			Vertex vertex;
			if (ranges.TryGetValue(pref, out vertex))
				return vertex;

			vertex = graph.AddVertex();
			vertex.Data = pref;
			ranges.Add(pref, vertex);
			return vertex;
		}

		private Edge AddNewEdge(Vertex origin, Vertex destination)
		{
			// Returns the existing edge when one already links the two vertices, so repeated
			// references create no parallel edges.
			foreach (var edge in origin.OutEdges)
				if (edge.Destination == destination)
					return edge;

			return graph.AddEdge(origin, destination);
		}

		private void RemovePoint(Vertex support)
		{
			graph.RemoveVertex(support);
			var deleted = points.Remove((CellRef)support.Data);
		}

		private void RemoveRange(Vertex support)
		{
			graph.RemoveVertex(support);
			var deleted = ranges.Remove((CellRef)support.Data);
		}

		private Cell GetCellFromVertex(Vertex vertex)
		{
			var cell = (CellRef)vertex.Data;
			if (!cell.IsPoint)
				return null;

			return GetCellFromVertex(cell);
		}

		private Cell GetCellFromVertex(CellRef cellRef)
		{
			// Yields null when the sheet named in the reference is not found in the workbook.
			var ws = owner.Worksheets[cellRef.SheetRef];
			if (ws == null)
				return null;

			return ws.CellStorage[cellRef.Left, cellRef.Top];
		}

		/// <summary>
		/// Both handlers are callbacks for the depth-first search: one flags a point's cell stale,
		/// the other sets it to a reference error and clears the stale flag.
		/// </summary>
		private void MarkTraversed(Vertex vertex)
		{
			var cell = GetCellFromVertex(vertex);
			if (cell != null)
				cell.IsStale = true;
		}

		private void ClearVertex(Vertex vertex)
		{
			var cell = GetCellFromVertex(vertex);
			if (cell != null)
			{
				cell.Value = Expressions.Error.Ref;
				cell.IsStale = false;
			}
		}
	}

	/// <summary>
	/// Helper to store auxiliary data in a graph vertex.
	/// </summary>
	internal static class VertexExtensions
	{
		/// <summary>
		/// Blank is stored as the presence of the trait key, not by its value.
		/// </summary>
		public static bool IsBlank(this Vertex node)
		{
			return node.Traits.ContainsKey(VertexTraits.Blank);
		}

		public static void SetBlank(this Vertex node, bool blank)
		{
			if (blank)
				node.Traits[VertexTraits.Blank] = true;
			else
				node.Traits.Remove(VertexTraits.Blank);
		}

		public static bool IsEmpty(this Edge edge)
		{
			// An edge is treated as empty when it starts at a range vertex rather than at a single
			// cell.
			CellRef origin = (CellRef)edge.Origin.Data;
			return !origin.IsPoint;
		}
	}
}
