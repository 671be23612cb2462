using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Reporting.Wpf
{
	/// <summary>
	/// Represents a report item, which repeats its items once for every row of its data.
	/// </summary>
	/// <remarks>
	/// The rows are the DataSource, or else the data context when it is a list. A data context that
	/// is a single object is a master row: its detail rows come from the report's QueryDetails
	/// event. Without rows the items are repeated Repeat times.
	/// </remarks>
	[Description("Represents a report item, which repeats its items for every row of its data.")]
	public class DataRange : ItemWithSections
	{
		private static readonly Type ownerType = typeof(DataRange);

		/// <summary>
		/// Initializes a new instance of the DataRange class.
		/// </summary>
		public DataRange()
		{
		}

		internal DataRange(DataRange origin)
			: base(origin)
		{
			AlternatingBackground = origin.AlternatingBackground;
			AlternatingBorderBrush = origin.AlternatingBorderBrush;
			AlternatingBorderThickness = origin.AlternatingBorderThickness;
			ArrangeByX = origin.ArrangeByX;
			CollideOnRun = origin.CollideOnRun;
			Repeat = origin.Repeat;
		}

		/// <summary>
		/// The range draws nothing itself; its row instances, header and footer are drawn as
		/// child nodes.
		/// </summary>
		internal override void Render(Rect bounds, RenderTargetContext context)
		{
		}

		/// <summary>
		/// Makes one item container a row, holding copies of the items bound to that row. Even
		/// rows take the range's background and border, odd rows the alternating ones where set.
		/// </summary>
		internal override ReportItem CopyFor(RenderContext context)
		{
			DataRange result = new DataRange(this);

			context.PushScope();
			if (ReadLocalValue(DataContextProperty) != DependencyProperty.UnsetValue)
				context.DataContext = DataContext;

			IEnumerable rows = DataSource;
			if (rows == null)
			{
				object data = context.DataContext;
				rows = data as IEnumerable;
				if ((rows == null || data is string) && data != null && Report != null)
					rows = Report.GetEnumerableContext(this, data);
			}

			int index = 0;
			if (rows != null)
			{
				foreach (object row in rows)
					result.Items.Add(CreateRow(row, index++, context));
			}
			else
			{
				for (; index < Repeat; index++)
					result.Items.Add(CreateRow(context.DataContext, index, context));
			}

			InitializeFrom(result, context);
			context.PopScope();

			return result;
		}

		private ItemContainer CreateRow(object row, int index, RenderContext context)
		{
			ItemContainer container = new ItemContainer();
			container.CanOverflow = false;
			container.Location = new Location(0, MeasureUnit.Percent, 0, MeasureUnit.Percent);
			container.Size = new Dimension(100, MeasureUnit.Percent, Size.Height, Size.HeightUnit);
			container.DataContext = row;

			bool alternate = index % 2 == 1;
			container.Background = alternate && AlternatingBackground != null ? AlternatingBackground : Background;
			container.BorderBrush = alternate && AlternatingBorderBrush != null ? AlternatingBorderBrush : BorderBrush;
			container.BorderThickness = alternate && ReadLocalValue(AlternatingBorderThicknessProperty) != DependencyProperty.UnsetValue
				? AlternatingBorderThickness : BorderThickness;

			context.PushScope();
			context.DataContext = row;
			foreach (ReportItem item in Items)
				container.Items.Add(item.CopyFor(context));
			context.PopScope();

			return container;
		}

		internal override LayoutNode BeginLayout(LayoutNode parent)
		{
			if (Visibility == Visibility.Collapsed)
				return null;

			LayoutNode node = new DataRangeLayout(this, parent);
			EndLayout(node);
			return node;
		}

		internal virtual bool IsSideBySideContainer
		{
			get { return false; }
		}

		#region Properties

		/// <summary>
		/// Gets or sets the data rows. When null, the data context supplies them.
		/// </summary>
		[Category("Data")]
		[Description("The data rows of the range.")]
		public IEnumerable DataSource
		{
			get { return (IEnumerable)GetValue(DataSourceProperty); }
			set { SetValue(DataSourceProperty, value); }
		}

		public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
			"DataSource", typeof(IEnumerable), ownerType, new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets how many times the items are repeated when there are no data rows.
		/// </summary>
		[Category("Data")]
		[Description("How many times the items are repeated when there are no data rows.")]
		public int Repeat
		{
			get { return (int)GetValue(RepeatProperty); }
			set { SetValue(RepeatProperty, value); }
		}

		public static readonly DependencyProperty RepeatProperty = DependencyProperty.Register(
			"Repeat", typeof(int), ownerType, new PropertyMetadata(1));

		/// <summary>
		/// Gets or sets whether the rows are arranged from left to right instead of top to bottom.
		/// </summary>
		[Category("Layout")]
		[Description("Whether the rows are arranged horizontally.")]
		public bool ArrangeByX
		{
			get { return (bool)GetValue(ArrangeByXProperty); }
			set { SetValue(ArrangeByXProperty, value); }
		}

		public static readonly DependencyProperty ArrangeByXProperty = DependencyProperty.Register(
			"ArrangeByX", typeof(bool), ownerType, new PropertyMetadata(false));

		/// <summary>
		/// Gets or sets whether the items that follow the range are moved down by its grown height.
		/// </summary>
		[Category("Layout")]
		[Description("Whether the items below the range are moved down by its grown height.")]
		public bool CollideOnRun
		{
			get { return (bool)GetValue(CollideOnRunProperty); }
			set { SetValue(CollideOnRunProperty, value); }
		}

		public static readonly DependencyProperty CollideOnRunProperty = DependencyProperty.Register(
			"CollideOnRun", typeof(bool), ownerType, new PropertyMetadata(false));

		/// <summary>
		/// Gets or sets the background of the odd rows.
		/// </summary>
		[Category("Appearance")]
		[Description("The background of the odd rows.")]
		public Brush AlternatingBackground
		{
			get { return (Brush)GetValue(AlternatingBackgroundProperty); }
			set { SetValue(AlternatingBackgroundProperty, value); }
		}

		public static readonly DependencyProperty AlternatingBackgroundProperty = DependencyProperty.Register(
			"AlternatingBackground", typeof(Brush), ownerType, new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the border brush of the odd rows.
		/// </summary>
		[Category("Appearance")]
		[Description("The border brush of the odd rows.")]
		public Brush AlternatingBorderBrush
		{
			get { return (Brush)GetValue(AlternatingBorderBrushProperty); }
			set { SetValue(AlternatingBorderBrushProperty, value); }
		}

		public static readonly DependencyProperty AlternatingBorderBrushProperty = DependencyProperty.Register(
			"AlternatingBorderBrush", typeof(Brush), ownerType, new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the border thickness of the odd rows.
		/// </summary>
		[Category("Appearance")]
		[Description("The border thickness of the odd rows.")]
		public Thickness AlternatingBorderThickness
		{
			get { return (Thickness)GetValue(AlternatingBorderThicknessProperty); }
			set { SetValue(AlternatingBorderThicknessProperty, value); }
		}

		public static readonly DependencyProperty AlternatingBorderThicknessProperty = DependencyProperty.Register(
			"AlternatingBorderThickness", typeof(Thickness), ownerType, new PropertyMetadata(new Thickness()));

		#endregion
	}
}
