namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The scrolling helper of a grid view. Its only caller (the GridView constructor) creates it
	/// for the view; the automatic scrolling itself runs in GridView (UpdateScrollZone).
	/// </summary>
	internal class Scroller
	{
		private readonly GridView view;

		public Scroller(GridView view)
		{
			this.view = view;
		}
	}
}
