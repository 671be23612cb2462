/*
 * Sets and reads a swimlane grid's row and column counts and its per-index row heights and column
 * widths; the left and top margins can only be set.
 */
namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Provides access to a swimlane grid.
	/// </summary>
	public interface ISwimlaneGrid
	{
		void SetRowCount(int value);

		void SetColumnCount(int value);

		int GetRowCount();

		int GetColumnCount();

		void SetRowHeight(int index, double value);

		void SetColumnWidth(int index, double value);

		double GetRowHeight(int index);

		double GetColumnWidth(int index);

		void SetLeftMargin(double value);

		void SetTopMargin(double value);
	}
}
