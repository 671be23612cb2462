/*
 * Holds one row or column outline group: its start and end index, its level, and a list of nested
 * sub-outlines. A new outline starts with IsTopLevel true, End at 0 and an empty SubOutlines list.
 * End, IsImplicit and IsTopLevel have public setters, so other code fills them in later. Sorting
 * orders outlines by Start.
 */
using System;
using System.Collections.Generic;
namespace IxvoTran.Spreadsheet {
		internal class Outline : IComparable< Outline >{

				public Outline(bool isRow, int startColumnOrRow, int outlineLevel) {
						IsRow = isRow;
						Start = startColumnOrRow;
						OutlineLevel = outlineLevel;
						SubOutlines = new List< Outline >();
						IsTopLevel = true;
				}

				#region Properties

				private bool isRow;
				
				public bool IsRow {
						get => isRow;
						private set => isRow = value;
				}

				private bool isImplicit;

				public bool IsImplicit {
						get => isImplicit;
						set => isImplicit = value;
				}

				private bool isTopLevel;

				public bool IsTopLevel {
						get => isTopLevel;
						set => isTopLevel = value;
				}

				private int start;
				
				public int Start {
						get => start;
						private set => start = value;
				}

				private int end;

				public int End {
						get => end;
						set => end = value;
				}

				private int outlineLevel;

				public int OutlineLevel {
						get => outlineLevel;
						private set => outlineLevel = value;
				}

				private List<Outline> subOutlines;

				public List<Outline> SubOutlines {
						get => subOutlines;
						private set => subOutlines = value;
				}
				#endregion

				/// <summary>
				/// On equal Start, the larger End sorts first, so an enclosing outline comes before
				/// those nested in it; for example, (2,9) sorts before (2,5).
				/// </summary>
				public int CompareTo(Outline other) {
						if (Start == other.Start) {
								return -1 * End.CompareTo(other.End);
						}
						return Start.CompareTo(other.Start);
				}

				public override string ToString() {
						return String.Format(global::ig.fkn(10524), Start, End, OutlineLevel);
				}
		}
}
