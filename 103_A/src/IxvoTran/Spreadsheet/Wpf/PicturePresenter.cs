/*
 * Presents Picture objects on a WorksheetView, claiming only those through CanPresent and taking
 * its default style from a key of its own type.
 */
using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf
{
	public class PicturePresenter : InteractiveObjectPresenter
	{
		static PicturePresenter()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PicturePresenter),
				new FrameworkPropertyMetadata(typeof(PicturePresenter)));
		}

		internal PicturePresenter(WorksheetView view)
			: base(view)
		{
		}

		internal override bool CanPresent(InteractiveObject obj)
		{
			return obj is Picture;
		}
	}
}
