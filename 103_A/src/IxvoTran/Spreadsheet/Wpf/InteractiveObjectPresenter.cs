using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Base of the presenters of the drawing objects of a worksheet view (pictures, charts, cell
	/// notes): the object shown, its selected state and the look of its adjustment handles; each
	/// presenter's theme template shows the object and, when selected, the handles. Written from
	/// its callers (DrawingPresenter, PicturePresenter); no part holds it.
	/// </summary>
	public class InteractiveObjectPresenter : Control
	{
		public static readonly DependencyProperty ObjectProperty = DependencyProperty.Register(
			"Object", typeof(InteractiveObject), typeof(InteractiveObjectPresenter));

		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
			"IsSelected", typeof(bool), typeof(InteractiveObjectPresenter), new PropertyMetadata(false));

		public static readonly DependencyProperty AdjustmentHandleSizeProperty = DependencyProperty.Register(
			"AdjustmentHandleSize", typeof(double), typeof(InteractiveObjectPresenter), new PropertyMetadata(7.0));

		public static readonly DependencyProperty AdjustmentHandleBackgroundProperty = DependencyProperty.Register(
			"AdjustmentHandleBackground", typeof(Brush), typeof(InteractiveObjectPresenter), new PropertyMetadata(Brushes.White));

		public static readonly DependencyProperty AdjustmentHandleBorderBrushProperty = DependencyProperty.Register(
			"AdjustmentHandleBorderBrush", typeof(Brush), typeof(InteractiveObjectPresenter), new PropertyMetadata(Brushes.Black));

		internal InteractiveObjectPresenter(WorksheetView view)
		{
			View = view;
		}

		/// <summary>
		/// Gets the worksheet view the presenter belongs to.
		/// </summary>
		internal WorksheetView View { get; private set; }

		/// <summary>
		/// Gets or sets the object shown; null marks a presenter free for reuse.
		/// </summary>
		public InteractiveObject Object
		{
			get { return (InteractiveObject)GetValue(ObjectProperty); }
			set { SetValue(ObjectProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the object is selected (its handles are shown).
		/// </summary>
		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		public double AdjustmentHandleSize
		{
			get { return (double)GetValue(AdjustmentHandleSizeProperty); }
			set { SetValue(AdjustmentHandleSizeProperty, value); }
		}

		public Brush AdjustmentHandleBackground
		{
			get { return (Brush)GetValue(AdjustmentHandleBackgroundProperty); }
			set { SetValue(AdjustmentHandleBackgroundProperty, value); }
		}

		public Brush AdjustmentHandleBorderBrush
		{
			get { return (Brush)GetValue(AdjustmentHandleBorderBrushProperty); }
			set { SetValue(AdjustmentHandleBorderBrushProperty, value); }
		}

		/// <summary>
		/// Whether this kind of presenter can show an object.
		/// </summary>
		internal virtual bool CanPresent(InteractiveObject obj)
		{
			return false;
		}

		/// <summary>
		/// Shows the object again after it or its bounds changed.
		/// </summary>
		internal virtual void Invalidate()
		{
			InvalidateVisual();
		}
	}
}
