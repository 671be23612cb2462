using System.Windows;

internal class ScrollViewportThickness : DependencyObject
{
	#region Fields
	/// <summary>
	/// The offset registered dependency property
	/// </summary>
	public static DependencyProperty OffsetProperty = DependencyProperty.Register(
		LocalizedStrings.beu(12238), typeof(double), typeof(ScrollViewportThickness),
		new PropertyMetadata(0.0, OnOffsetChanged));

	/// <summary>
	/// The extent registered dependency property
	/// </summary>
	public static DependencyProperty ExtentProperty = DependencyProperty.Register(
		LocalizedStrings.beu(12176), typeof(double), typeof(ScrollViewportThickness),
		new PropertyMetadata(0.0, OnExtentChanged));

	/// <summary>
	/// The view port registered dependency property
	/// </summary>
	public static DependencyProperty ViewPortProperty = DependencyProperty.Register(
		LocalizedStrings.beu(11358), typeof(double), typeof(ScrollViewportThickness),
		new PropertyMetadata(0.0, OnViewPortChanged));

	/// <summary>
	/// The thickness registered dependency property
	/// </summary>
	public static DependencyProperty ThicknessProperty = DependencyProperty.Register(
		LocalizedStrings.beu(11314), typeof(Thickness), typeof(ScrollViewportThickness));
	#endregion

	#region Ctor
	/// <summary>
	/// Initializes a new instance of the <see cref="ScrollViewportThickness"/> class.
	/// </summary>
	public ScrollViewportThickness()
	{
	}
	#endregion

	#region Event handlers
	/// <summary>
	/// Handles when the value of the Offset property is changed.
	/// </summary>
	private static void OnOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		((d as ScrollViewportThickness)).UpdateThickness();
	}

	/// <summary>
	/// Handles when the value of the Extent property is changed.
	/// </summary>
	private static void OnExtentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		((d as ScrollViewportThickness)).UpdateThickness();
	}

	/// <summary>
	/// Handles when the value of the ViewPort property is changed.
	/// </summary>
	private static void OnViewPortChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		((d as ScrollViewportThickness)).UpdateThickness();
	}
	#endregion

	#region Methods
	/// <summary>
	/// Updates the thickness based on the dependency properties.
	/// </summary>
	private void UpdateThickness()
	{
		// Thickness is a struct, so the copy is edited and then assigned back; changing the copy
		// alone would not update the property.
		Thickness thickness = Thickness;
		// Left is the content hidden before the viewport, Right the content hidden after it, e.g.
		// offset 20, viewport 100, extent 300 gives Left 20, Right 180.
		thickness.Left = (Offset);
		// Goes negative if the viewport end passes the extent; no clamping is done here.
		thickness.Right = ((Extent) - (Offset + (ViewPort)));
		Thickness = thickness;
	}
	#endregion

	#region Properties
	/// <summary>
	/// Gets or sets the offset.
	/// </summary>
	/// <value>The offset.</value>
	public double Offset
	{
		get
		{
			return ((double)GetValue(OffsetProperty));
		}
		set
		{
			SetValue(OffsetProperty, value);
		}
	}

	/// <summary>
	/// Gets or sets the extent.
	/// </summary>
	/// <value>The extent.</value>
	public double Extent
	{
		get
		{
			return ((double)GetValue(ExtentProperty));
		}
		set
		{
			SetValue(ExtentProperty, value);
		}
	}

	/// <summary>
	/// Gets or sets the view port.
	/// </summary>
	/// <value>The view port.</value>
	public double ViewPort
	{
		get
		{
			return ((double)GetValue(ViewPortProperty));
		}
		set
		{
			SetValue(ViewPortProperty, value);
		}
	}

	/// <summary>
	/// Gets or sets the thickness.
	/// </summary>
	/// <value>The thickness.</value>
	public Thickness Thickness
	{
		get
		{
			return ((Thickness)GetValue(ThicknessProperty));
		}
		set
		{
			SetValue(ThicknessProperty, value);
		}
	}
	#endregion
}
