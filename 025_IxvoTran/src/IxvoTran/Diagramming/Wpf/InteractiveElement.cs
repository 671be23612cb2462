#nullable disable
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>       
	/// Abstract class for all interactive elements.  
	/// </summary>  
	internal abstract class InteractiveElement : FrameworkElement
	{
        /// <summary>
        ///  Identifies the StrokeDashStyle dependency property, which defines style 
        ///  of the stroke, outlining the element. This is a dependency property.
        ///  Default value is Solid.
        /// </summary>
        /// <seealso cref="StrokeColorProperty" />
        /// <seealso cref="StrokeThicknessProperty" />
        /// <seealso cref="StrokeDashStyle" />
        public static DependencyProperty StrokeDashStyleProperty =
			DependencyProperty.Register(ResourceStrings.GetString(57070),
				typeof(DashStyle), typeof(ElementBuilder),
				new FrameworkPropertyMetadata(DashStyles.Solid,
					FrameworkPropertyMetadataOptions.AffectsRender,
					new PropertyChangedCallback(OnStrokeDashStyleChanged)));

        /// <summary>
        ///  Identifies the StrokeColor dependency property, which defines color 
        ///  of the stroke, outlining the element. This is a dependency property.
        ///  When no color is set, the stroke is drawn in Black.
        /// </summary>
        /// <seealso cref="StrokeThicknessProperty" />
        /// <seealso cref="StrokeDashStyleProperty" />
        /// <seealso cref="StrokeColor" />
        public static DependencyProperty StrokeColorProperty =
			DependencyProperty.Register(ResourceStrings.GetString(57118),
				typeof(Color), typeof(ElementBuilder),
				new FrameworkPropertyMetadata(InternalUtils.Empty,
					FrameworkPropertyMetadataOptions.AffectsRender,
					new PropertyChangedCallback(OnStrokeColorChanged)));

        /// <summary>
        ///  Identifies the StrokeThickness dependency property, which defines thickness 
        ///  of the stroke, outlining the element. This is a dependency property.
        ///  Default value is -1.
        /// </summary>
        /// <seealso cref="StrokeColorProperty" />
        /// <seealso cref="StrokeDashStyleProperty" />
        /// <seealso cref="StrokeThickness" />
        public static DependencyProperty StrokeThicknessProperty =
			DependencyProperty.Register(ResourceStrings.GetString(58340),
				typeof(double), typeof(ElementBuilder),
				new FrameworkPropertyMetadata(-1.0,
					FrameworkPropertyMetadataOptions.AffectsRender,
					new PropertyChangedCallback(OnStrokeThicknessChanged)));

		/// <summary>
		/// Every interactive element accepts drops by default, and the value is inherited by its
		/// descendants.
		/// </summary>
		static InteractiveElement()
		{
			UIElement.AllowDropProperty.OverrideMetadata(typeof(InteractiveElement),
				new FrameworkPropertyMetadata(true,
					FrameworkPropertyMetadataOptions.Inherits));
		}

		/// <summary>
		/// Defines style of the stroke outlining the element.
		/// </summary>
		/// <seealso cref="StrokeColorProperty" />
        public DashStyle StrokeDashStyle
		{
			get { return (DashStyle)GetValue(StrokeDashStyleProperty); }
			set { SetValue(StrokeDashStyleProperty, value); }
		}

        /// <summary>
        /// Each stroke callback forwards the property with its old and new values, so listeners can
        /// record the change for undo.
        /// </summary>
        private static void OnStrokeDashStyleChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var shape = (InteractiveElement)d;
			shape.OnUndoablePropertyChanged(new PropertyChangeArgs(e.Property,
				e.OldValue, e.NewValue));
        }

        /// <summary>
        /// Defines color of the stroke, outlining the element.
        /// </summary>
        /// <seealso cref="StrokeDashStyleProperty" />
        public Color StrokeColor
		{
			get { return (Color)GetValue(StrokeColorProperty); }
			set { SetValue(StrokeColorProperty, value); }
		}

        private static void OnStrokeColorChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var shape = (InteractiveElement)d;
			shape.OnUndoablePropertyChanged(new PropertyChangeArgs(e.Property,
				e.OldValue, e.NewValue));
        }

        /// <summary>
        /// Defines the thickness of the stroke, outlining the element.
        /// </summary>
        /// <remarks>When set to -1 (default value) 
        /// stroke uses the thickness of the owner canvas</remarks>
        /// <seealso cref="StrokeColorProperty" />
        /// <seealso cref="StrokeDashStyleProperty" />
        public double StrokeThickness
		{
			get { return (double)GetValue(StrokeThicknessProperty); }
			set { SetValue(StrokeThicknessProperty, value); }
		}

        private static void OnStrokeThicknessChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var shape = (InteractiveElement)d;
			shape.OnUndoablePropertyChanged(new PropertyChangeArgs(e.Property,
				e.OldValue, e.NewValue));
        }

        /// <summary>
        /// Returns a Pen object that is consistent with current custom pen configuration.
        /// </summary>
        protected internal Pen CreatePen()
        {
			// -1 is the "not set" value. The width then follows the canvas zoom instead, so at
			// zoom 2 the stroke is 2 wide.
			double strokeWidth = StrokeThickness != -1 ?
				StrokeThickness : PixelSize();

			// The registered default colour counts as unset and is drawn in black.
			return new Pen(new SolidColorBrush(
				StrokeColor != InternalUtils.Empty ? StrokeColor : Colors.Black), strokeWidth)
			{ DashStyle = StrokeDashStyle };
        }

        /// <summary>
        /// Draws the control point as a small square.
        /// </summary>
        protected void DrawControlPoint(DrawingContext drawingContext,
            Point pt, Brush fillBrush)
        {
            // The square is 4 by 4 and is shifted by half its size so it is centred on the point.
            // For example, a point at (10,10) gives a square from (8,8) to (12,12). Its border
            // width follows the zoom factor.
            Rect r = new Rect(pt, new Size(4, 4));
            r.Offset(-2, -2);
            drawingContext.DrawRectangle(fillBrush,
                new Pen(Brushes.Black, PixelSize()), r);
        }
        
		/// <summary>
		/// Abstract method to be implemented by the heirs.
		/// </summary>
		internal abstract void DrawControlPoints(DrawingContext c, Brush stroke);

        /// <summary>
        /// Fields are written as colour, dash style, then thickness, and LoadState reads them in
        /// that same order. An override that adds data must write and read it at the same position
        /// in both methods.
        /// </summary>
        internal virtual void SaveState(BinaryWriter writer)
        {
            BinaryExtensions.WriteColor(writer, StrokeColor);
            BinaryExtensions.WriteDashStyle(writer, StrokeDashStyle);
            writer.Write(StrokeThickness);
        }

        internal virtual void LoadState(BinaryReader reader)
        {
            StrokeColor = BinaryExtensions.ReadColor(reader);
            StrokeDashStyle = BinaryExtensions.ReadDashStyle(reader);
            StrokeThickness = reader.ReadDouble();
        }

        internal object SaveState()
        {
            // GetBuffer returns the stream's underlying array, which can be longer than the bytes
            // written. LoadState reads only the fields it expects, so any trailing bytes are left
            // unread.
            MemoryStream memoryStream = new MemoryStream();
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                SaveState(binaryWriter);
                return memoryStream.GetBuffer();
            }
        }

        /// <summary>
        /// The state must be a byte array in the layout that SaveState() produces. Any other
        /// type fails the cast with an InvalidCastException.
        /// </summary>
        internal void LoadState(object state)
        {
            using (BinaryReader binaryReader = new BinaryReader(new
                MemoryStream((byte[])state)))
            {
                LoadState(binaryReader);
            }
        }

		internal abstract double Distance(Point point);

		/// <summary>
		/// Elements without handles return 0 here and leave UpdateFromHandle empty.
		/// </summary>
		internal virtual int HitTestHandle(Point point, double radius)
		{
			return 0;
		}

        internal virtual void UpdateFromHandle(int handle, Point point)
        {
        }

		/// <summary>
		/// An element whose visual parent is not a ShapeDesignerCanvas, including one with no
		/// parent, uses a zoom of 1.0.
		/// </summary>
		internal double PixelSize()
		{
			ShapeDesignerCanvas canvas = VisualParent as ShapeDesignerCanvas;
			return canvas != null ? canvas.GetZoomFactor() : 1.0;
		}

        internal event EventHandler<PropertyChangeArgs> UndoablePropertyChanged;

        internal void OnUndoablePropertyChanged(PropertyChangeArgs args)
        {
            if (UndoablePropertyChanged != null)
            {
                UndoablePropertyChanged(this, args);
            }
        }
	}
}
