// Stand-in for Xamarin.Forms.Platform.iOS' ListViewRenderer: a list view's items as the rows of a
// UITableView (of the list's row height when set).
using System.Collections;
using System.ComponentModel;
using UIKit;

namespace Xamarin.Forms.Platform.iOS
{
	public class ListViewRenderer : ViewRenderer<ListView, UITableView>
	{
		protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
		{
			if (e.NewElement != null)
			{
				if (Control == null)
					SetNativeControl(new UITableView());
				UpdateRows();
			}
			base.OnElementChanged(e);
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == ListView.ItemsSourceProperty.PropertyName || e.PropertyName == ListView.RowHeightProperty.PropertyName)
				UpdateRows();
		}

		void UpdateRows()
		{
			int count = 0;
			if (Element.ItemsSource != null)
				foreach (var item in (IEnumerable)Element.ItemsSource)
					count++;
			Control.NumberOfRows = count;
			if (Element.RowHeight > 0)
				Control.RowHeight = Element.RowHeight;
		}
	}
}
