namespace IxvoTran.Diagramming.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Layout/ISwimlaneGrid.cs (other
	// platform's copy), with the GDI+ (float) sizes its caller DeferredSwimlaneGrid passes.
	/// <summary>
	/// A grid of lanes the SwimlaneLayout reads its lanes from and writes their sizes to.
	/// </summary>
	public interface ISwimlaneGrid
	{
		void SetRowCount(int value);

		void SetColumnCount(int value);

		int GetRowCount();

		int GetColumnCount();

		void SetRowHeight(int index, float value);

		void SetColumnWidth(int index, float value);

		float GetRowHeight(int index);

		float GetColumnWidth(int index);

		void SetLeftMargin(float value);

		void SetTopMargin(float value);
	}
}
