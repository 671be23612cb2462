using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Presents the cell notes that are always shown; the theme's template shows the note's text.
	/// Written from its caller (DrawingPresenter), like PicturePresenter.
	/// </summary>
	public class CellAnnotationPresenter : InteractiveObjectPresenter
	{
		static CellAnnotationPresenter()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(CellAnnotationPresenter),
				new FrameworkPropertyMetadata(typeof(CellAnnotationPresenter)));
		}

		internal CellAnnotationPresenter(WorksheetView view)
			: base(view)
		{
		}

		internal override bool CanPresent(InteractiveObject obj)
		{
			return obj is CellAnnotation;
		}
	}
}
