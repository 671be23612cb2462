/*
 * Implements a color picker control that keeps one SelectedColor in step with a grid of basic and
 * custom color boxes, a hue/saturation palette with a draggable grabber, a luminance strip and six
 * HSL/RGB text boxes. Each input path writes the SelectedColor dependency property: clicking or
 * arrow-keying a box, dragging in the palette or the strip, and typing in a box. Its change
 * callback runs UpdateArrangement, which refills the text boxes, repaints the luminance gradient
 * and repositions both grabbers. The buttonClick field tells UpdateArrangement which group of text
 * boxes to refresh, and doUpdate stops those programmatic text writes from re-entering the
 * TextChanged handler. OnApplyTemplate must run before any of this is visible: it resolves the
 * named template parts, wires the handlers and sets isLoaded, and until then UpdateArrangement
 * does no visual work. Custom boxes start transparent and are filled by the add button, and three
 * events report clicks to the host.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace IxvoTran.UI.Silverlight
{
	/// <summary>Represents the color editor.</summary>	
	public class ColorEditor : Control
	{
		/// <summary>SelectedColor dependency property.</summary>
		public static readonly DependencyProperty SelectedColorProperty =
			DependencyProperty.Register("SelectedColor", typeof(System.Windows.Media.Color), typeof(IxvoTran.UI.Silverlight.ColorEditor),
			new PropertyMetadata(Colors.Transparent, new PropertyChangedCallback(OnSelectedColorChanged)));
        /// <summary>ButtonForeground dependency property.</summary>
        public static readonly DependencyProperty ButtonForegroundProperty =
            DependencyProperty.Register("ButtonForeground", typeof(System.Windows.Media.Brush), typeof(IxvoTran.UI.Silverlight.ColorEditor),
            new PropertyMetadata(null));
        /// <summary>ButtonBackground dependency property.</summary>
        public static readonly DependencyProperty ButtonBackgroundProperty =
            DependencyProperty.Register("ButtonBackground", typeof(System.Windows.Media.Brush), typeof(IxvoTran.UI.Silverlight.ColorEditor),
            new PropertyMetadata(null));
        /// <summary>ButtonOverBackground dependency property.</summary>
        public static readonly DependencyProperty ButtonOverBackgroundProperty =
            DependencyProperty.Register("ButtonOverBackground", typeof(System.Windows.Media.Brush), typeof(IxvoTran.UI.Silverlight.ColorEditor),
            new PropertyMetadata(null));
        /// <summary>ButtonPressedBackground dependency property.</summary>
        public static readonly DependencyProperty ButtonPressedBackgroundProperty =
            DependencyProperty.Register("ButtonPressedBackground", typeof(System.Windows.Media.Brush), typeof(IxvoTran.UI.Silverlight.ColorEditor),
            new PropertyMetadata(null));
        /// <summary>ButtonBorderBrush dependency property.</summary>
        public static readonly DependencyProperty ButtonBorderBrushProperty =
            DependencyProperty.Register("ButtonBorderBrush", typeof(System.Windows.Media.Brush), typeof(IxvoTran.UI.Silverlight.ColorEditor),
            new PropertyMetadata(null));
        /// <summary>ButtonBorderThickness dependency property.</summary>
        public static readonly DependencyProperty ButtonBorderThicknessProperty =
            DependencyProperty.Register("ButtonBorderThickness", typeof(Thickness), typeof(IxvoTran.UI.Silverlight.ColorEditor),
            new PropertyMetadata(new Thickness()));
		/// <summary>ColorEditorMode dependency property.</summary>
		public static readonly DependencyProperty ColorEditorModeProperty =
			DependencyProperty.Register("ColorEditorMode", typeof(IxvoTran.UI.Silverlight.ColorEditorMode), typeof(IxvoTran.UI.Silverlight.ColorEditor),
			new PropertyMetadata(IxvoTran.UI.Silverlight.ColorEditorMode.ShowAllColors, new PropertyChangedCallback(OnColorEditorModeChanged)));

		/// <summary>
		/// Every visual descendant of the control, collected by SetColorBoxPosition after the
		/// template is applied; OnApplyTemplate scans it for ColorBox instances, so its order
		/// decides which box is selected first.
		/// </summary>
		private List<FrameworkElement> frameworkElements;
		/// <summary>
		/// Boxes of type Custom, forced transparent in OnApplyTemplate; OnAddCustomColorClick
		/// treats a transparent one as empty and fills the first it finds.
		/// </summary>
		private List<ColorBox> customColorBoxes;
		/// <summary>
		/// All ColorBox instances in visual-tree order; OnKeyDown looks here for the box sharing
		/// the selection border's row and column.
		/// </summary>
		private List<ColorBox> colorBoxes;
		/// <summary>
		/// Incremented only when the add button fills an empty custom box, not when it overwrites
		/// the active one.
		/// </summary>
		private int customColorCount;
		/// <summary>
		/// Border marking the selected cell; clicks and arrow keys move it through the Grid.Row and
		/// Grid.Column attached properties.
		/// </summary>
		private Border isSelectedColorBorder;
		private Border grabberCircle;
		private IxvoTranButton addCustomColorButton;
		private Grid colorPaletteSelector;
		private Grid luminanceBorderCanvas;
		private Border luminanceBorderGrabberPath;
		private Border luminanceBorderPainter;
		/// <summary>
		/// Set on mouse down in the palette or the luminance strip and cleared on mouse up; the
		/// MouseMove handlers update only while their flag is set.
		/// </summary>
		private bool dragColorSelector;
		private bool dragLuminanceGrabber;
		/// <summary>
		/// False until OnApplyTemplate has resolved the parts; while it is false UpdateArrangement
		/// skips all visual work, because the text boxes and borders are still null.
		/// </summary>
		private bool isLoaded;
		/// <summary>
		/// Separate from the SelectedColor dependency property; only the not-yet-loaded branch of
		/// UpdateArrangement reads or writes it.
		/// </summary>
		private System.Windows.Media.Color selectedColor;
		/// <summary>
		/// Last Basic or Custom box that received a press, so it may be a basic box; the add button
		/// checks its type before overwriting it.
		/// </summary>
		private ColorBox activeCustomColorBox;
		private Grid buttonGrid2;
		private Grid buttonGrid1;
		/// <summary>
		/// While false, OnTextBoxTextChanged ignores events; UpdateArrangement clears it while
		/// writing the text boxes so that its own text is not parsed back into SelectedColor.
		/// </summary>
		private bool doUpdate;
		/// <summary>
		/// Tells UpdateArrangement which text boxes to refresh: HslColors only the HSL boxes,
		/// RgbColors only the RGB boxes, All both. Input paths set it before writing SelectedColor
		/// and reset it to All afterwards.
		/// </summary>
		private ColorEditorUpdateType buttonClick;
		private TextBox tbHue;
		private TextBox tbSaturation;
		private TextBox tbLuminance;
		private TextBox tbRed;
		private TextBox tbGreen;
		private TextBox tbBlue;
		/// <summary>
		/// Text box that has focus, or null; while it is set, arrow keys do not move the selection,
		/// and the HSL handlers leave its typed text unformatted.
		/// </summary>
		private TextBox activeTextBox;
		/// <summary>
		/// Alpha on the 0..255 scale, used for every color built from the HSL or RGB fields; only
		/// the constructor assigns it, so those colors are opaque.
		/// </summary>
		private double alpha;
		/// <summary>
		/// Hue is in degrees 0..360, while saturation and luminance are fractions 0..1 even though
		/// their text boxes show percentages; red, green and blue hold 0..255 as doubles.
		/// </summary>
		private double hue;
		private double saturation;
		private double luminance;
		private double red;
		private double green;
		private double blue;

		/// <summary>Constructor.</summary>
		public ColorEditor()
		{
			frameworkElements = new List<FrameworkElement>();
			customColorBoxes = new List<ColorBox>();
			colorBoxes = new List<ColorBox>();
			selectedColor = System.Windows.Media.Color.FromArgb(255, 255, 128, 128);
			doUpdate = true;
			alpha = 255d;
			// Lets the Focus calls in the mouse handlers succeed, so that KeyDown reaches the
			// control after a click.
			IsTabStop = true;
			// Makes the default style for this type supply the template whose named parts
			// OnApplyTemplate looks up.
			DefaultStyleKey = typeof(IxvoTran.UI.Silverlight.ColorEditor);
		}
				
        /// <summary>Gets or sets a color value that represents the currently selected color.</summary>
		public System.Windows.Media.Color SelectedColor
		{
            get { return (System.Windows.Media.Color)GetValue(SelectedColorProperty); }
			set { SetValue(SelectedColorProperty, value); }
		}	   

		/// <summary>Provides class handling for the SelectedColor dependency property.</summary>		
		private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{			
            (d as IxvoTran.UI.Silverlight.ColorEditor).UpdateArrangement();			
		}

        /// <summary>Gets or sets a Brush that is used to paint the button foreground.</summary>
        public System.Windows.Media.Brush ButtonForeground
        {
            get { return (System.Windows.Media.Brush)GetValue(ButtonForegroundProperty); }
            set { SetValue(ButtonForegroundProperty, value); }
        }

        /// <summary>Gets or sets a Brush that is used to paint the button background.</summary>
        public System.Windows.Media.Brush ButtonBackground
        {
            get { return (System.Windows.Media.Brush)GetValue(ButtonBackgroundProperty); }
            set { SetValue(ButtonBackgroundProperty, value); }
        }

        /// <summary>Gets or sets a Brush that is used to paint the button background when the mouse is over it.</summary>
        public System.Windows.Media.Brush ButtonOverBackground
        {
            get { return (System.Windows.Media.Brush)GetValue(ButtonOverBackgroundProperty); }
            set { SetValue(ButtonOverBackgroundProperty, value); }
        }

        /// <summary>Gets or sets a Brush that is used to paint the button while it is down.</summary>
        public System.Windows.Media.Brush ButtonPressedBackground
        {
            get { return (System.Windows.Media.Brush)GetValue(ButtonPressedBackgroundProperty); }
            set { SetValue(ButtonPressedBackgroundProperty, value); }
        }

        /// <summary>Gets or sets a object of type Brush that represents the color of a button border.</summary>
        public System.Windows.Media.Brush ButtonBorderBrush
        {
            get { return (System.Windows.Media.Brush)GetValue(ButtonBorderBrushProperty); }
            set { SetValue(ButtonBorderBrushProperty, value); }
        }

        /// <summary>Gets or sets a object of type Thickness that represents the border thickness.</summary>
        public System.Windows.Thickness ButtonBorderThickness
        {
            get { return (System.Windows.Thickness)GetValue(ButtonBorderThicknessProperty); }
            set { SetValue(ButtonBorderThicknessProperty, value); }
        }

		/// <summary>Get or set a value indicating whether the control will show all color or either custom or basic colors.</summary>
		public IxvoTran.UI.Silverlight.ColorEditorMode ColorEditorMode
		{
			get { return (IxvoTran.UI.Silverlight.ColorEditorMode)GetValue(ColorEditorModeProperty); }
			set { SetValue(ColorEditorModeProperty, value); }
		}

		/// <summary>Provides class handling for the ColorEditorMode dependency property.</summary>
		private static void OnColorEditorModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{			
			IxvoTran.UI.Silverlight.ColorEditor colorEditor = d as IxvoTran.UI.Silverlight.ColorEditor;
			colorEditor.UpdateColorEditorMode();
		}

		/// <summary>Arranges the color grids according to the ColorEditorMode.</summary>
		private void UpdateColorEditorMode()
		{
			// The mode can be set before the template is applied, when both grids are still null;
			// OnApplyTemplate calls this again once they exist.
			if ((buttonGrid1 == null) || (buttonGrid2 == null))
				return;

			// Only the row and row-span attached properties change; visibility is not touched. In
			// ShowAllColors, grid1 takes row 0 and grid2 takes row 1.
			if (this.ColorEditorMode == IxvoTran.UI.Silverlight.ColorEditorMode.ShowAllColors)
			{
				Grid.SetRow(buttonGrid1, 0);
				Grid.SetRow(buttonGrid2, 1);
				Grid.SetRowSpan(buttonGrid1, 1);
				Grid.SetRowSpan(buttonGrid2, 1);
			}
			else if (this.ColorEditorMode == IxvoTran.UI.Silverlight.ColorEditorMode.ShowBasicColors)
			{
				// Both grids sit in row 0 and grid1 spans two rows; ShowCustomColors mirrors this
				// with grid2 spanning two rows. Any other mode value leaves the placement as it
				// was.
				Grid.SetRow(buttonGrid1, 0);
				Grid.SetRow(buttonGrid2, 0);
				Grid.SetRowSpan(buttonGrid1, 2);
				Grid.SetRowSpan(buttonGrid2, 1);
			}
			else if (this.ColorEditorMode == IxvoTran.UI.Silverlight.ColorEditorMode.ShowCustomColors)
			{
				Grid.SetRow(buttonGrid1, 0);
				Grid.SetRow(buttonGrid2, 0);
				Grid.SetRowSpan(buttonGrid1, 1);
				Grid.SetRowSpan(buttonGrid2, 2);
			}

			// Refreshes the displayed values; this has no visual effect until isLoaded is true.
			UpdateArrangement();
		}

		/// <summary>Occurs when the button with right mouse button has been clicked over a custom color area.</summary>
		public event EventHandler CustomColorRightButtonClick;

		/// <summary>Occurs when the button for adding new custom colors has been clicked.</summary>
		public event EventHandler AddCustomColorClick;

		/// <summary>Occurs when the button to select color has been clicked.</summary>
		public event EventHandler ColorBoxClick;

        /// <summary>Creates the template parts.</summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Each part is cast with as and then used directly, so the template must supply every
            // named part with these types, or a null dereference follows.
            this.isSelectedColorBorder = this.GetTemplateChild("IsSelectedColorBorder") as Border;
            this.grabberCircle = this.GetTemplateChild("GrabberCircle") as Border;
			
             this.luminanceBorderCanvas = this.GetTemplateChild("LuminanceBorderCanvas") as Grid;
             this.luminanceBorderCanvas.MouseLeftButtonDown += new MouseButtonEventHandler(OnLuminanceMouseLeftButtonDown);
             this.luminanceBorderCanvas.MouseMove += new MouseEventHandler(OnLuminanceMouseMove);
             this.luminanceBorderCanvas.MouseLeftButtonUp += new MouseButtonEventHandler(OnLuminanceMouseLeftButtonUp);

            this.luminanceBorderGrabberPath = this.GetTemplateChild("LuminanceBorderGrabberPath") as Border;
            this.luminanceBorderPainter = this.GetTemplateChild("IsSelectedColorBorder2") as Border;

            this.tbHue = this.GetTemplateChild("tbHue") as TextBox;
            this.tbSaturation = this.GetTemplateChild("tbSaturation") as TextBox;

            this.tbLuminance = this.GetTemplateChild("tbLuminance") as TextBox;

            this.tbRed = this.GetTemplateChild("tbRed") as TextBox;
            this.tbGreen = this.GetTemplateChild("tbGreen") as TextBox;
            this.tbBlue = this.GetTemplateChild("tbBlue") as TextBox;
			
			// All six text boxes share one set of handlers; OnTextBoxTextChanged tells them apart
			// by reference.
			List<TextBox> editorTextBoxes = new List<TextBox>();
			editorTextBoxes.Add(tbHue);
			editorTextBoxes.Add(tbSaturation);
			editorTextBoxes.Add(tbLuminance);
			editorTextBoxes.Add(tbRed);
			editorTextBoxes.Add(tbGreen);
			editorTextBoxes.Add(tbBlue);

			foreach (TextBox tb in editorTextBoxes)
			{
				tb.TextChanged += new TextChangedEventHandler(OnTextBoxTextChanged);
				tb.GotFocus += new RoutedEventHandler(OnTextBoxGotFocus);
				tb.LostFocus += new RoutedEventHandler(OnTextBoxLostFocus);
			}

			this.addCustomColorButton = this.GetTemplateChild("AddCustomColorButton") as IxvoTranButton;
			this.addCustomColorButton.Click += new EventHandler(OnAddCustomColorClick);
			this.addCustomColorButton.IsTabStop = false;

			// A press on the palette captures the mouse, a move drags the grabber and a release
			// ends the drag.
			this.colorPaletteSelector =  this.GetTemplateChild("ColorPaletteSelector2") as Grid;
            this.colorPaletteSelector.MouseLeftButtonDown += new MouseButtonEventHandler(OnPaletteAreaMouseLeftButtonDown);
            this.colorPaletteSelector.MouseMove += new MouseEventHandler(OnPaletteAreaMouseMove);
            this.colorPaletteSelector.MouseLeftButtonUp += new MouseButtonEventHandler(OnPaletteAreaMouseLeftButtonUp);

            // The palette picture is built in code, and Z-index -1 draws it beneath the palette's
            // other children.
            Grid defaultHues = new Grid()
            {
                VerticalAlignment = VerticalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch
            };
            Canvas.SetZIndex(defaultHues, -1);

            // create the horizontal gradient for the hues of the colors:
            LinearGradientBrush hueBrush = new LinearGradientBrush();
            hueBrush.StartPoint = new Point(0, 0.5);
            hueBrush.EndPoint = new Point(1, 0.5);
            // There are 360 stops, one per whole degree, at full saturation and half luminance.
            // Each offset is i/360 (0.00277... is 1/360), so hue 90 sits at 0.25 and the last
            // stop, 359, sits at about 0.9972. Horizontal position therefore maps linearly to hue,
            // matching UpdatePaletteGrabber.
            for (int i = 0; i < 360; i++)
            {
				HslColor current = new HslColor() { A = 255, H = i, S = 1.0, L = 0.5 };				
                hueBrush.GradientStops.Add(new GradientStop()
                {
					Color = current.ToColor(),
                    Offset = 0.002777777777777778 * i
                });
            }
            
            defaultHues.Children.Add(new Border() { Background = hueBrush });

            LinearGradientBrush BrightnessBrush;
            BrightnessBrush = new LinearGradientBrush();
            BrightnessBrush.StartPoint = new Point(0.5, 0);
            BrightnessBrush.EndPoint = new Point(0.5, 1);

            // Create a pattern to paint the hue areas with from transparent (top) to gray (bottom).
            for (int i = 0; i < 2; i++)
            {				
				// There are only two stops: at i = 0, transparent gray at the top; at i = 1,
				// opaque mid gray at the bottom. H does not matter because S is 0. Laid over the
				// hue strip, colors fade toward gray going down, which matches saturation =
				// (height - y) / height: 1 at the top, 0 at the bottom.
				HslColor current = new HslColor() { A = 255, H = i, S = 0.0, L = 0.5 };
                if (i == 0)                
					current = new HslColor() { A = 0, H = i, S = 0.0, L = 0.5 };
                
                BrightnessBrush.GradientStops.Add(new GradientStop()
                {
					Color = current.ToColor(),
                    Offset = i
                });
            }
            
            // Added second, so this border is drawn above the hue border inside the same grid.
            defaultHues.Children.Add(new Border() { Background = BrightnessBrush });

            this.colorPaletteSelector.Children.Add(defaultHues);

            // Grabber positions depend on ActualWidth and ActualHeight, so a resize recomputes
            // them.
            this.SizeChanged += new SizeChangedEventHandler(ColorEditor_SizeChanged);

            this.KeyDown += new KeyEventHandler(ColorEditor_KeyDown);

			// A click anywhere on the editor takes focus, so arrow keys reach ColorEditor_KeyDown.
			this.MouseLeftButtonDown += new MouseButtonEventHandler(OnColorEditorMouseLeftButtonDown);

            this.buttonGrid1 = this.GetTemplateChild("ColorEditorButtonGrid1") as Grid;
            this.buttonGrid2 = this.GetTemplateChild("ColorEditorButtonGrid2") as Grid;

            // Runs while isLoaded is still false, so its UpdateArrangement does nothing; the
            // visual refresh comes from the SelectedColor assignment below.
            UpdateColorEditorMode();
            isLoaded = true;

            // The walk starts at the control itself, whose template children exist by now.
            SetColorBoxPosition(this);
			
			// The first ColorBox in frameworkElements order becomes the initial selection.
			bool selectionInited = false;
			
            for (int i = 0; i < frameworkElements.Count; i++)
            {
				if (frameworkElements[i] is ColorBox)
				{			
                    ColorBox cb = frameworkElements[i] as ColorBox;
					colorBoxes.Add(cb);
                    if (cb.ColorBoxType == IxvoTran.UI.Silverlight.ColorBoxType.Custom)
                    {
                        // Custom boxes are reset to transparent whatever the template gave them,
                        // and the empty-box test in OnAddCustomColorClick relies on this. Each box
                        // must have a SolidColorBrush background, because the code casts it.
                        cb.Background = new SolidColorBrush(Colors.Transparent);
                        customColorBoxes.Add(cb);
                    }
                    cb.MouseLeftButtonDown += new MouseButtonEventHandler(OnColorBoxLeftButtonDown);
                    cb.MouseRightButtonDown += new MouseButtonEventHandler(OnColorBoxRightButtonDown);
                    cb.MouseLeftButtonUp += new MouseButtonEventHandler(OnColorBoxLeftButtonUp);

                    if (!selectionInited)
                    {
						selectionInited = true;						
                        Grid.SetRow(isSelectedColorBorder, Grid.GetRow(cb));
                        Grid.SetColumn(isSelectedColorBorder, Grid.GetColumn(cb));

						// Alpha is forced to 255. If the first box is a custom one, its
						// Colors.Transparent (#00FFFFFF) therefore selects opaque white. With
						// isLoaded already true, the assignment runs UpdateArrangement whenever
						// the value differs from the current one.
						var c = (cb.Background as SolidColorBrush).Color;
						SelectedColor = Color.FromArgb(255, c.R, c.G, c.B);
                    }
                }
            }
        }

		private void OnColorEditorMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			bool isFocused = Focus();
		}

		private void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
		{			
			// Clearing it re-enables arrow-key navigation and lets later HSL writes reformat this
			// box again.
			activeTextBox = null;
		}

		private void OnTextBoxGotFocus(object sender, RoutedEventArgs e)
		{			
			// remember wich textbox has the focus:
			activeTextBox = sender as TextBox;
		}

		private void ColorEditor_KeyDown(object sender, KeyEventArgs e)
        {
			// While a text box has focus, arrow keys move its caret and leave the selection alone.
			if (activeTextBox == null)
				OnKeyDown(e.Key);            
        }

		/// <summary>Handles the keyboard events.</summary>
        private void OnKeyDown(Key key)
        {
            bool processedKey = false;

            if (key == Key.Down)
            {
                // Down clamps at row 9 and skips row 7: from row 6 it lands on 8. Up clamps at row
                // 1 and from row 8 lands on 6. Columns clamp to 0..7.
                int newRow = Math.Min((int)isSelectedColorBorder.GetValue(Grid.RowProperty) + 1, 9);
                if (newRow == 7)
                    newRow++;
                isSelectedColorBorder.SetValue(Grid.RowProperty, newRow);
                processedKey = true;
            }
            if (key == Key.Up)
            {
                int newRow = Math.Max((int)isSelectedColorBorder.GetValue(Grid.RowProperty) - 1, 1);
                if (newRow == 7)
                    newRow--;
                isSelectedColorBorder.SetValue(Grid.RowProperty, newRow);
                processedKey = true;
            }
            if (key == Key.Left)
            {
                int newColumn = Math.Max((int)isSelectedColorBorder.GetValue(Grid.ColumnProperty) - 1, 0);
                isSelectedColorBorder.SetValue(Grid.ColumnProperty, newColumn);
                processedKey = true;
            }
            if (key == Key.Right)
            {
                int newColumn = Math.Min((int)isSelectedColorBorder.GetValue(Grid.ColumnProperty) + 1, 7);
                isSelectedColorBorder.SetValue(Grid.ColumnProperty, newColumn);
                processedKey = true;
            }

            if (processedKey)
            {
                // Finds the box in the border's new cell. If no box shares that cell, the border
                // moves but SelectedColor stays unchanged. Alpha is forced to 255 here, unlike the
                // mouse path, which keeps the box's own alpha.
                for (int i = 0; i < colorBoxes.Count; i++)
                {
                    if ((int)colorBoxes[i].GetValue(Grid.RowProperty) ==
                        (int)isSelectedColorBorder.GetValue(Grid.RowProperty))
                    {
                        if ((int)colorBoxes[i].GetValue(Grid.ColumnProperty) ==
                            (int)isSelectedColorBorder.GetValue(Grid.ColumnProperty))
                        {
                            var c = (colorBoxes[i].Background as SolidColorBrush).Color;
							SelectedColor = Color.FromArgb(255, c.R, c.G, c.B);
                        }
                    }
                }
                
            }
        }

        private void ColorEditor_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Recomputes the grabber positions from the current hue, saturation and luminance at
            // the new actual size.
            UpdateAfterToneChange();
        }

        private void OnLuminanceMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            dragLuminanceGrabber = false;
            luminanceBorderCanvas.ReleaseMouseCapture();
            // Resetting to All means a SelectedColor set from outside later refreshes both groups
            // of text boxes.
            buttonClick = ColorEditorUpdateType.All;
        }

        private void OnLuminanceMouseMove(object sender, MouseEventArgs e)
        {
            if (dragLuminanceGrabber == true)
            {
				UpdateLuminanceGrabber(e.GetPosition(luminanceBorderCanvas));
            }
        }

        private void OnLuminanceMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            dragLuminanceGrabber = true;
            // Capture keeps MouseMove arriving after the pointer leaves the strip;
            // UpdateLuminanceGrabber clamps positions beyond its edges.
            bool captured = luminanceBorderCanvas.CaptureMouse();
            buttonClick = ColorEditorUpdateType.RgbColors;
			UpdateLuminanceGrabber(e.GetPosition(luminanceBorderCanvas));
        }

        private void OnPaletteAreaMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            dragColorSelector = false;
            colorPaletteSelector.ReleaseMouseCapture();
            buttonClick = ColorEditorUpdateType.All;
        }

        /// <summary>Updates the active object with the current mouse coordinates</summary>
        private void OnPaletteAreaMouseMove(object sender, MouseEventArgs e)
        {
            if (dragColorSelector == true)
            {
				UpdatePaletteGrabber(e.GetPosition(colorPaletteSelector));
            }
        }

        /// <summary>Handles the OnMouseLeftButtonDown event.</summary>
        private void OnPaletteAreaMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            dragColorSelector = true;
            // Capture keeps the drag alive outside the palette; UpdatePaletteGrabber clamps the
            // position to its bounds.
            colorPaletteSelector.CaptureMouse();
			UpdatePaletteGrabber(e.GetPosition(colorPaletteSelector));
            // UpdatePaletteGrabber has already reset buttonClick to All, so this leaves it at
            // RgbColors until mouse up. Any SelectedColor change during the drag then refreshes
            // only the RGB boxes.
            buttonClick = ColorEditorUpdateType.RgbColors;
        }

		/// <summary>Handles the add custom color button click.</summary>
		private void OnAddCustomColorClick(object sender, EventArgs e)
		{			
			// If the last pressed box is Custom, its color is replaced. Otherwise the first
			// transparent custom box is filled. If every custom box is colored and none is active,
			// nothing changes, but the event still fires.
			if ((this.activeCustomColorBox != null) && (activeCustomColorBox.ColorBoxType == ColorBoxType.Custom))
			{
				this.activeCustomColorBox.Background = new SolidColorBrush(SelectedColor);
			}
			else
			{
				for (int i = 0; i < customColorBoxes.Count; i++)
				{				
					// Compares the full ARGB value with Colors.Transparent, so a box holding any
					// other fully transparent color counts as occupied.
					if ((customColorBoxes[i].Background as SolidColorBrush).Color == Colors.Transparent)
					{					
						customColorBoxes[i].Background = new SolidColorBrush(SelectedColor);
						customColorCount++;
						break;
					}
				}
			}

			// Raised in both branches, whether or not a box changed.
			OnAddCustomColorClick(new EventArgs());
		}
		
		/// <summary>Handles the text box text changed event.</summary>
        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
			// While UpdateArrangement writes the text boxes, doUpdate is false and these events
			// are ignored.
			if (this.doUpdate)
			{
				TextBox tb = sender as TextBox;

				if (tb == tbHue)
				{
					// TryParse writes the field even when it fails, so the old value is saved and
					// restored. For example, "abc" keeps the previous hue and "400" clamps to 360.
					double previous = this.hue;
					if (!Double.TryParse(tb.Text, out hue))
					{
						hue = previous;
					}
					else
					{
						this.hue = Math.Min(Math.Max(hue, 0), 360);
					}
					// Writing back the formatted text raises TextChanged again, and this time
					// doUpdate is true. The second pass parses the formatted text, which gives the
					// same value, and its write-back of equal text does not raise the event again.
					// Text typed into the focused box is left as entered.
					if (tb != activeTextBox)
						tbHue.Text = this.hue.ToString("N2");
				}
				else if (tb == tbSaturation)
				{
					double previous = this.saturation;
					if (!Double.TryParse(tb.Text, out saturation))
					{
						saturation = previous;
					}
					else
					{
						// The text is a percentage: "50" gives 0.5, "150" clamps to 100 and gives
						// 1.0, and a negative value gives 0.
						this.saturation = Math.Min(Math.Max(saturation, 0), 100);
						this.saturation = this.saturation / 100;
					}
					if (tb != activeTextBox)
						tbSaturation.Text = (saturation * 100).ToString("N2");
				}
				else if (tb == tbLuminance)
				{
					double previous = this.luminance;
					// Same percentage handling as saturation: a failed parse restores the old
					// value, and 0..100 maps to 0..1.
					if (!Double.TryParse(tb.Text, out luminance))
					{
						luminance = previous;					  
					}
					else
					{
						this.luminance = Math.Min(Math.Max(luminance, 0), 100);
						this.luminance = this.luminance / 100;
					}
					if (tb != activeTextBox)
						tbLuminance.Text = (luminance * 100).ToString("N2");                 
				}
				else if (tb == tbRed)
				{
					// A failed parse falls back to the current SelectedColor channel, not the
					// previous field value. The text is always written back, even in the focused
					// box: "300" becomes "255", TextChanged fires again, and the second pass
					// parses 255 and writes equal text, so the chain stops.
					if (!Double.TryParse(tb.Text, out red))
					{
						red = this.SelectedColor.R;                   
					}
					else
					{
						this.red = Math.Min(Math.Max(red, 0), 255);                        
					}
					tbRed.Text = red.ToString();
				}
				else if (tb == tbGreen)
				{
					// Same handling as red, using the green channel of SelectedColor as the
					// fallback.
					if (!Double.TryParse(tb.Text, out green))
					{
						green = this.SelectedColor.G;                        
					}
					else
					{
						this.green = Math.Min(Math.Max(green, 0), 255);
					}
					tbGreen.Text = green.ToString();
				}
				else if (tb == tbBlue)
				{
					// Same handling as red, using the blue channel of SelectedColor as the
					// fallback.
					if (!Double.TryParse(tb.Text, out blue))
					{
						blue = this.SelectedColor.B;                      
					}
					else
					{
						this.blue = Math.Min(Math.Max(blue, 0), 255);						
					}
					tbBlue.Text = blue.ToString();
				}
				
				// Editing an HSL box sets RgbColors, so UpdateArrangement refreshes only the RGB
				// boxes and leaves the HSL text as typed; editing an RGB box refreshes only the
				// HSL boxes.
				if ((tb == tbHue) || (tb == tbSaturation) || (tb == tbLuminance))
				{
					buttonClick = ColorEditorUpdateType.RgbColors;
					HslColor c = new HslColor() { A = alpha, H = hue, S = saturation, L = luminance };
					SelectedColor = c.ToColor();
				}
				else
				{
					buttonClick = ColorEditorUpdateType.HslColors;
					// The channels are clamped to 0..255, so the byte casts stay in range;
					// fractional parts are truncated, so "12.7" gives 12.
					SelectedColor = Color.FromArgb((byte)alpha, (byte)red, (byte)green, (byte)blue);
				}
				
				// The SelectedColor change callback has already run synchronously, so resetting
				// here affects only later updates.
				buttonClick = ColorEditorUpdateType.All;
			}
        }

        private void UpdateArrangement()
        {
            // Before the template is applied, only the selectedColor field below is touched.
            if (isLoaded)
            {
                // Keeps the text writes below from being parsed back by OnTextBoxTextChanged; it
                // is restored before returning.
                this.doUpdate = false;

				if ((this.buttonClick == ColorEditorUpdateType.HslColors) || (this.buttonClick == ColorEditorUpdateType.All))
				{
					// HSL is recomputed from the byte color, so these values can differ slightly
					// from values typed or dragged earlier.
					this.hue = HslColor.FromColor(SelectedColor).H;
					this.saturation = HslColor.FromColor(SelectedColor).S;
					this.luminance = HslColor.FromColor(SelectedColor).L;
					tbHue.Text = this.hue.ToString("N2");
					tbSaturation.Text = (saturation * 100).ToString("N2");
					tbLuminance.Text = (luminance * 100).ToString("N2");
				}

				if ((this.buttonClick == ColorEditorUpdateType.RgbColors) || (this.buttonClick == ColorEditorUpdateType.All))
				{
					this.red = SelectedColor.R;
					this.green = SelectedColor.G;
					this.blue = SelectedColor.B;
					this.tbRed.Text = this.red.ToString();
					this.tbGreen.Text = this.green.ToString();
					this.tbBlue.Text = this.blue.ToString();
				}

                // Paints the luminance strip at the current hue and saturation: L = 1 at the top,
                // 0.5 in the middle and 0 at the bottom. This matches UpdateLuminanceGrabber,
                // where y = 0 gives luminance 1.
                GradientStopCollection gsc = new GradientStopCollection();

                GradientStop gs0;
                gs0 = new GradientStop();
                gs0.Offset = 0;

				HslColor color = new HslColor() { A = alpha, H = this.hue, S = this.saturation, L = 1 };
                gs0.Color = color.ToColor();

                gsc.Add(gs0);

                GradientStop gs1;
                gs1 = new GradientStop();
                gs1.Offset = 0.5;

				color = new HslColor() { A = alpha, H = this.hue, S = this.saturation, L = 0.5 };
                gs1.Color = color.ToColor();
                gsc.Add(gs1);

                GradientStop gs2;
                gs2 = new GradientStop();
                gs2.Offset = 1;

				color = new HslColor() { A = alpha, H = this.hue, S = this.saturation, L = 0 };
                gs2.Color = color.ToColor();
                gsc.Add(gs2);

				var linRgbBrush = new System.Windows.Media.LinearGradientBrush();
                linRgbBrush.GradientStops = gsc;
                linRgbBrush.StartPoint = new Point(0.5, 0);
                linRgbBrush.EndPoint = new Point(0.5, 1);
                luminanceBorderPainter.Background = linRgbBrush;

                // Runs after the fields are final, so the grabbers reflect the new values.
                UpdateAfterToneChange();
                this.doUpdate = true;
                return;
            }

            // Outside the loaded state, the selectedColor field is overwritten only while it
            // equals Transparent.
            if (this.selectedColor == Colors.Transparent)
            {
                this.selectedColor = SelectedColor;
            }            
        }

        private void UpdateAfterToneChange()
        {
			// This is the inverse of UpdatePaletteGrabber: the value named top is the horizontal
			// offset and left is the vertical one. With width 360, hue 90 gives 90 and hue 360
			// clamps to 359; with height 100, saturation 0 gives 100, clamped to 99, which keeps
			// the point inside.
			var palletteSelectorWidth = colorPaletteSelector.ActualWidth;
			var palletteSelectorHeight = colorPaletteSelector.ActualHeight;
            double top = Math.Min((palletteSelectorWidth / 360) * hue, palletteSelectorWidth - 1);
            double left = Math.Min((palletteSelectorHeight - palletteSelectorHeight / 100 * (saturation * 100)), palletteSelectorHeight - 1);            

            // Subtracting half the circle's width and height centers it on the computed point.
            grabberCircle.Margin = new Thickness(top - grabberCircle.Width / 2,
               left - grabberCircle.Height / 2, -top, -left);

            // Luminance 1 puts the marker at the top and 0 at the bottom; with height 200,
            // luminance 0.25 gives 150, which is then shifted up 5 with a matching negative bottom
            // margin.
            left = luminanceBorderCanvas.ActualHeight - luminanceBorderCanvas.ActualHeight / 100 * (luminance * 100);
            luminanceBorderGrabberPath.Margin = new Thickness(2, left - 5, 0, -5);
        }


        private void UpdatePaletteGrabber(Point pos)
        {            
            var palletteSelectorWidth = colorPaletteSelector.ActualWidth;
			var palletteSelectorHeight = colorPaletteSelector.ActualHeight;

			// Clamping handles captured positions outside the palette. With width 360, x = 90
			// gives hue 90; with height 100, y = 25 gives saturation 0.75 and the text "75.00".
			pos.X = Math.Min(Math.Max(pos.X, 0), palletteSelectorWidth);
            pos.Y = Math.Min(Math.Max(pos.Y, 0), palletteSelectorHeight);            

            hue = 360.0 * (pos.X / palletteSelectorWidth);
            tbHue.Text = hue.ToString("N2");

            saturation = (palletteSelectorHeight - pos.Y) / palletteSelectorHeight;
            tbSaturation.Text = (saturation * 100).ToString("N2");

            this.buttonClick = ColorEditorUpdateType.RgbColors;

			HslColor color = new HslColor() { A = alpha, H = this.hue, S = this.saturation, L = this.luminance };
			// The property callback runs only when the color value changes, so the explicit
			// UpdateArrangement makes the grabber and gradient follow the mouse even when the byte
			// color stays the same. Both calls run with RgbColors, so hue and saturation keep
			// their dragged values.
			SelectedColor = color.ToColor();
            UpdateArrangement();
            this.buttonClick = ColorEditorUpdateType.All;
        }

        private void UpdateLuminanceGrabber(Point pos)
        {
			var height = luminanceBorderCanvas.ActualHeight;            

            // With height 200, y = 50 gives luminance 0.75 and the text "75.00". Unlike the
            // palette path, there is no explicit UpdateArrangement, so the marker moves only when
            // SelectedColor actually changes.
            pos.Y = Math.Min(Math.Max(pos.Y, 0), height);            

            luminance = (height - pos.Y) / height;
            tbLuminance.Text = (luminance * 100).ToString("N2");

            this.buttonClick = ColorEditorUpdateType.RgbColors;
			HslColor color = new HslColor() { A = alpha, H = this.hue, S = this.saturation, L = this.luminance };            
			SelectedColor = color.ToColor();
            this.buttonClick = ColorEditorUpdateType.All;
        }

        /// <summary>Handles the OnLeftButtonDown event.</summary>
        private void OnColorBoxLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Taking focus here makes the arrow keys work right after a box is clicked.
            bool isFocused = Focus();
            ContentMouseDown(sender, false);
        }

        private void OnColorBoxRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            bool isFocused = Focus();
            ContentMouseDown(sender, true);
        }

        /// <summary>Handles the ColorBox OnMouseLeftButtonUp event.</summary>
        private void OnColorBoxLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
			// ColorBoxClick fires only when the button is released over the box that
			// ContentMouseDown last recorded.
			if ((sender as ColorBox) == this.activeCustomColorBox)
			{
				OnColorBoxClick(new EventArgs());
			}
        }

		/// <summary>Handles the ColorBox mouse down event.</summary>
		private void ContentMouseDown(object owner, bool isRightClick)
        {
            ColorBox owner1 = owner as ColorBox;

            // A left press selects a Basic or Custom box, while a right press selects only a
            // Custom box; other box types are ignored. The box's own alpha is kept, so pressing an
            // empty custom box selects a transparent color.
            if (owner1.ColorBoxType == IxvoTran.UI.Silverlight.ColorBoxType.Basic ||
                owner1.ColorBoxType == IxvoTran.UI.Silverlight.ColorBoxType.Custom)
            {
                if ((isRightClick == false) || (owner1.ColorBoxType == ColorBoxType.Custom))
                {
                    Grid.SetRow(isSelectedColorBorder, (int)owner1.GetValue(Grid.RowProperty));
                    Grid.SetColumn(isSelectedColorBorder, (int)owner1.GetValue(Grid.ColumnProperty));
					var c = (owner1.Background as SolidColorBrush).Color;
					SelectedColor = Color.FromArgb(c.A, c.R, c.G, c.B);
                    activeCustomColorBox = owner1;
                }
            }

            // A right press on a custom box raises the event after the selection has already moved
            // to it.
            if ((isRightClick == true) && (owner1.ColorBoxType == IxvoTran.UI.Silverlight.ColorBoxType.Custom))
            {
                OnCustomColorRightButtonClick(new EventArgs());
            }
        }

		/// <summary>
		/// Recursively collects every descendant, but not the root itself: all children of a node
		/// are added before the walk descends into the first of them. Each visual child is cast to
		/// FrameworkElement.
		/// </summary>
		private void SetColorBoxPosition(DependencyObject o)
        {
            int lastLocalValue = VisualTreeHelper.GetChildrenCount(o);
            for (int i = 0; i < lastLocalValue; i++)
            {
                frameworkElements.Add((FrameworkElement)VisualTreeHelper.GetChild(o, i));
            }

            for (int i = 0; i < lastLocalValue; i++)
            {
                SetColorBoxPosition((FrameworkElement)VisualTreeHelper.GetChild(o, i));
            }
        }

		/// <summary>
		/// Raised only when a handler is attached, with the editor as the sender.
		/// </summary>
		private void OnCustomColorRightButtonClick(EventArgs e)		
		{
			if (this.CustomColorRightButtonClick != null)			
			{				
				this.CustomColorRightButtonClick(this, e);				
			}
		}

		private void OnAddCustomColorClick(EventArgs e)		
		{			
			if (this.AddCustomColorClick != null)			
			{				
				this.AddCustomColorClick(this, e);				
			}
		}

		private void OnColorBoxClick(EventArgs e)
		{
			if (this.ColorBoxClick != null)
			{
				this.ColorBoxClick(this, e);
			}
		}
    }
}
