using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Base of the row and column headers of a worksheet view: the header's title is its content;
	/// the theme's templates show the selected state and the marks of hidden neighbours. Written from
	/// its callers (HeadersPresenter, ColumnHeader, RowHeader); no part holds it.
	/// </summary>
	public class Header : ContentControl
	{
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
			"IsSelected", typeof(bool), typeof(Header), new PropertyMetadata(false));

		public static readonly DependencyProperty HasHiddenBeforeProperty = DependencyProperty.Register(
			"HasHiddenBefore", typeof(bool), typeof(Header), new PropertyMetadata(false));

		public static readonly DependencyProperty HasHiddenAfterProperty = DependencyProperty.Register(
			"HasHiddenAfter", typeof(bool), typeof(Header), new PropertyMetadata(false));

		static Header()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Header),
				new FrameworkPropertyMetadata(typeof(Header)));
		}

		/// <summary>
		/// Gets or sets whether the header's row or column is in the selection.
		/// </summary>
		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the row or column before this one is hidden.
		/// </summary>
		public bool HasHiddenBefore
		{
			get { return (bool)GetValue(HasHiddenBeforeProperty); }
			set { SetValue(HasHiddenBeforeProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the row or column after this one is hidden.
		/// </summary>
		public bool HasHiddenAfter
		{
			get { return (bool)GetValue(HasHiddenAfterProperty); }
			set { SetValue(HasHiddenAfterProperty, value); }
		}
	}
}
