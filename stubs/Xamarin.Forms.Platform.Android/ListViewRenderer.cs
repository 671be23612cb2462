// Stand-in for Xamarin.Forms.Platform.Android's ListViewRenderer: a list view's rows in a native
// ListView (position 0 is the list's header row, as the platform's list adapter puts it, then one
// row per item).
using System.Collections;
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using AListView = Android.Widget.ListView;

namespace Xamarin.Forms.Platform.Android
{
	public class ListViewRenderer : ViewRenderer<ListView, AListView>
	{
		/// <summary>The row height of a list whose RowHeight is unset.</summary>
		public const int DefaultRowHeight = 48;

		public ListViewRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement != null)
			{
				if (Control == null)
					SetNativeControl(new AListView(Context));
				UpdateRows();
			}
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
			Control.Count = count + 1;
			Control.RowHeight = Element.RowHeight > 0 ? Element.RowHeight : DefaultRowHeight;
		}
	}
}
