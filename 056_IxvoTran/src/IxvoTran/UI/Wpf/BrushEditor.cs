/*
 * A WPF templated control that edits the Brush held in OutputBrush as a solid colour, a linear
 * gradient, a radial gradient or no brush. OnApplyTemplate looks up named template parts and hooks
 * their events, and ProcessGradientView reruns whenever OutputBrush or SelectedStop changes,
 * binding the hex text box and the EditorColor to the solid brush's colour or to the selected
 * stop's colour. Picking an editor tab sets BrushType and replaces OutputBrush when its type does
 * not match, while the coordinate properties push each new value into the brush through their
 * change callbacks. ProcessGradientView calls that arrive before the template is applied are held
 * by bindPending and replayed at the end of OnApplyTemplate, and suspendGradientViewUpdate lets
 * the handlers ignore the empty selection produced while the stop list is reassigned.
 */
namespace IxvoTran.UI.Wpf
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using System.Text;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Data;
	using System.Windows.Media;
	using System.Windows.Media.Animation;

	public class BrushEditor : Control
	{
		/// <summary>
		/// Changes go through OnGradientViewChanged, so assigning a new brush rebinds the text box,
		/// the colour and the stop list unless an update is suspended.
		/// </summary>
		public static readonly DependencyProperty OutputBrushProperty =
			DependencyProperty.Register(nameof(OutputBrush), typeof(Brush),
			typeof(BrushEditor), new PropertyMetadata(null, OnGradientViewChanged));

		public static readonly DependencyProperty ColorOffsetProperty =
			DependencyProperty.Register(nameof(ColorOffset), typeof(double),
			typeof(BrushEditor), new PropertyMetadata((double)0));

		/// <summary>
		/// No default instance is registered; ProcessGradientView creates an EditorColor when it
		/// finds this null.
		/// </summary>
		public static readonly DependencyProperty ColorProperty =
			DependencyProperty.Register(nameof(Color),
			typeof(EditorColor), typeof(BrushEditor), new PropertyMetadata());

		/// <summary>
		/// Shares the OutputBrush callback, because the colour bindings of a gradient brush point
		/// at the selected stop and must be rebuilt when it changes.
		/// </summary>
		public static readonly DependencyProperty SelectedStopProperty =
			DependencyProperty.Register(nameof(SelectedStop), typeof(GradientStop),
			typeof(BrushEditor),
			new PropertyMetadata(null, OnGradientViewChanged));

		/// <summary>
		/// The four linear-point properties start at 0 and each callback copies one coordinate into
		/// the linear brush; for any other brush type the value stays only in the property.
		/// </summary>
		public static readonly DependencyProperty StartPointXProperty =
			DependencyProperty.Register(nameof(StartPointX), typeof(double),
			typeof(BrushEditor), new PropertyMetadata((double)0,
				new PropertyChangedCallback((a, b) => (a as BrushEditor).StartPointX_PropChanged())));

		public static readonly DependencyProperty StartPointYProperty =
			DependencyProperty.Register(nameof(StartPointY), typeof(double),
			typeof(BrushEditor), new PropertyMetadata((double)0,
				new PropertyChangedCallback((a, b) => (a as BrushEditor).StartPointY_PropChanged())));

		public static readonly DependencyProperty EndPointXProperty =
			DependencyProperty.Register(nameof(EndPointX), typeof(double),
			typeof(BrushEditor), new PropertyMetadata((double)0,
				new PropertyChangedCallback((a, b) => (a as BrushEditor).EndPointX_PropChanged())));

		public static readonly DependencyProperty EndPointYProperty =
			DependencyProperty.Register(nameof(EndPointY), typeof(double),
			typeof(BrushEditor), new PropertyMetadata((double)0,
				new PropertyChangedCallback((a, b) => (a as BrushEditor).EndPointY_PropChanged())));

		/// <summary>
		/// Origin and centre default to 0.5, the middle of the bounding box in relative units, and
		/// the callbacks write into a radial brush only.
		/// </summary>
		public static readonly DependencyProperty GradientOriginXProperty =
			DependencyProperty.Register(nameof(GradientOriginX), typeof(double),
			typeof(BrushEditor), new PropertyMetadata(0.5,
				new PropertyChangedCallback((a, b) =>
					(a as BrushEditor).GradientOriginX_PropChanged())));

		public static readonly DependencyProperty GradientOriginYProperty =
			DependencyProperty.Register(nameof(GradientOriginY), typeof(double),
			typeof(BrushEditor), new PropertyMetadata(0.5,
				new PropertyChangedCallback((a, b) =>
					(a as BrushEditor).GradientOriginY_PropChanged())));

		public static readonly DependencyProperty CenterXProperty =
			DependencyProperty.Register(nameof(CenterX), typeof(double),
			typeof(BrushEditor), new PropertyMetadata(0.5,
				new PropertyChangedCallback((a, b) => (a as BrushEditor).CenterX_PropChanged())));

		public static readonly DependencyProperty CenterYProperty =
			DependencyProperty.Register(nameof(CenterY), typeof(double),
			typeof(BrushEditor), new PropertyMetadata(0.5,
				new PropertyChangedCallback((a, b) => (a as BrushEditor).CenterY_PropChanged())));

		/// <summary>
		/// Has no callback: for radial brushes ProcessGradientView binds RadiusX and RadiusY
		/// two-way to the brush, so edits reach it through the binding.
		/// </summary>
		public static readonly DependencyProperty RadiusXProperty =
			DependencyProperty.Register(nameof(RadiusX), typeof(double),
			typeof(BrushEditor), new PropertyMetadata((double)0));

		public static readonly DependencyProperty RadiusYProperty =
			DependencyProperty.Register(nameof(RadiusY), typeof(double),
			typeof(BrushEditor), new PropertyMetadata((double)0));

		/// <summary>
		/// Records the brush kind last applied by the tab handler, which compares against it so
		/// reselecting the current tab changes nothing.
		/// </summary>
		public static readonly DependencyProperty BrushTypeProperty =
			DependencyProperty.Register(nameof(BrushType), typeof(BrushType),
			typeof(BrushEditor), new PropertyMetadata(BrushType.None));

		/// <summary>
		/// Filled by a binding from the template's brush TextBlock, so it mirrors the text shown
		/// for the current brush.
		/// </summary>
		public static readonly DependencyProperty OutputBrushTextProperty =
			DependencyProperty.Register(nameof(OutputBrushText), typeof(string),
			typeof(BrushEditor), new PropertyMetadata(""));

		/// <summary>
		/// Template parts, assigned in OnApplyTemplate; each is null when the template has no part
		/// of that name.
		/// </summary>
		private TextBlock tbBrushText;
		private System.Windows.Controls.TabControl tcEditorTabs;
		private ComboBox cbCurrentBrush;
		private Button btnAddStop;
		private Button btnRemoveStop;
		private ComboBox cbGradientStops;
		private Grid gBrushStops;
		private TextBox hueTextBox;
		/// <summary>
		/// Scratch matrix for RotatePoint, which resets it to identity after every use so one
		/// rotation never carries into the next.
		/// </summary>
		private Matrix matrix;
		private ComboBox cbColorPicker;

		private ComboBox cbColorInterpolationMode;
		private ComboBox cbMappingMode;
		private ComboBox cbSpreadMethod;

		private Slider horizontalSlider;
		private Slider verticalSlider;
		private Slider saturationSlider;
		private Slider luminositySlider;

		/// <summary>
		/// True while the stop list is being swapped; the selection handler then keeps
		/// SelectedStop, and OnGradientViewChanged skips the rebind.
		/// </summary>
		private bool suspendGradientViewUpdate = false;
		/// <summary>
		/// Stays false until OnApplyTemplate has looked up the parts, since ProcessGradientView
		/// uses them.
		/// </summary>
		private bool canBind;
		private bool bindPending;
		/// <summary>
		/// Static, so it is shared by every BrushEditor instance; set while the brush-type
		/// drop-down is open.
		/// </summary>
		internal static bool isBrushTypeDropDownOpen = false;
		/// <summary>
		/// Read when the brush drop-down opens to decide whether the tab control is shown.
		/// </summary>
		private bool canChangeBrushType = true;


		public BrushEditor()
		{
		}

		/// <summary>
		/// Registers the default style key so the theme style for BrushEditor supplies the template
		/// and its named parts.
		/// </summary>
		static BrushEditor()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(BrushEditor),
					new FrameworkPropertyMetadata(typeof(BrushEditor)));
		}

		/// <summary>
		/// Looks up every named part, hooks its events, then enables binding and replays a
		/// ProcessGradientView call that arrived earlier.
		/// </summary>
		public override void OnApplyTemplate()
		{
			cbCurrentBrush = GetTemplateChild("_currentBrush") as ComboBox;
			tcEditorTabs = GetTemplateChild("_editorTabs") as System.Windows.Controls.TabControl;
			cbGradientStops = GetTemplateChild(ResourceStrings.GetString(26667)) as ComboBox;
			cbColorPicker = GetTemplateChild("_colorPicker") as ComboBox;
			btnAddStop = GetTemplateChild("_btnAddStop") as Button;
			btnRemoveStop = GetTemplateChild("_btnRemoveStop") as Button;
			gBrushStops = GetTemplateChild("_gBrushStops") as Grid;
			hueTextBox = GetTemplateChild("_hueTextBox") as TextBox;
			cbColorInterpolationMode = GetTemplateChild("_cbColorInterpolationMode") as ComboBox;
			cbMappingMode = GetTemplateChild("_cbMappingMode") as ComboBox;
			cbSpreadMethod = GetTemplateChild("_cbSpreadMethod") as ComboBox;
			horizontalSlider = GetTemplateChild("_gradientVector_Horizontal") as Slider;
			verticalSlider = GetTemplateChild("_gradientVector_Vertical") as Slider;
			saturationSlider = GetTemplateChild("_saturationSlider") as Slider;
			luminositySlider = GetTemplateChild("_luminositySlider") as Slider;
			tbBrushText = GetTemplateChild("_brushText") as TextBlock;

			if (tbBrushText != null)
			{
				// The TextBlock is the source and this control the target, so OutputBrushText
				// follows whatever the block displays.
				var outputBrushTextBinding = new Binding("Text"){ Source = tbBrushText };
				SetBinding(OutputBrushTextProperty, outputBrushTextBinding);
			}

			if (cbColorInterpolationMode != null)
			{
				// The selection handler compares against these exact strings, and the tab handler
				// selects them by index (0 maps to ScRgb interpolation, 1 to sRGB), so order and
				// wording must stay in step.
				Array values = new string[]{"Straight colors", "Premultiplied colors"};
				cbColorInterpolationMode.ItemsSource = values;
				cbColorInterpolationMode.SelectionChanged += CmbColorInterpolationMode_SelectionChanged;
			}

			if (cbMappingMode != null)
			{
				// Index 0 maps to RelativeToBoundingBox and index 1 to Absolute, matching both the
				// mapping-mode handler and the tab handler.
				Array values = new string[] { "Object bounding box units", "User space units" };
				cbMappingMode.ItemsSource = values;
				cbMappingMode.SelectionChanged += CmbMappingMode_SelectionChanged;
			}

			if (cbSpreadMethod != null)
			{
				// The items are the enum values themselves, so the handler casts SelectedItem
				// directly and the tab handler can select the brush's SpreadMethod as an item.
				cbSpreadMethod.ItemsSource = Enum.GetValues(typeof(GradientSpreadMethod)).Cast<GradientSpreadMethod>();
				cbSpreadMethod.SelectionChanged += CmbSpreadMethod_SelectionChanged;
			}

			if (hueTextBox != null)
			{
				// Committing on focus loss lets the handler push the typed colour and then
				// redisplay the stored value.
				hueTextBox.LostFocus += HueTextBox_LostFocus;
			}

			if (cbCurrentBrush != null)
			{
				// Index 0 is also restored when the drop-down closes.
				cbCurrentBrush.SelectedIndex = 0;
				cbCurrentBrush.DropDownOpened += CbCurrentBrush_DropDownOpened;
				cbCurrentBrush.DropDownClosed += CbCurrentBrush_DropDownClosed;
			}

			if (cbColorPicker != null)
			{
				cbColorPicker.SelectionChanged += CmbColorPicker_SelectionChanged;
			}

			if (btnAddStop != null)
				btnAddStop.Click += OnAddButtonClick;

			if (btnRemoveStop != null)
				btnRemoveStop.Click += OnRemoveButtonClick;

			if (tcEditorTabs != null)
				tcEditorTabs.SelectionChanged += OnEditorTabsSelectionChanged;

			if (cbGradientStops != null)
			{
				cbGradientStops.SelectionChanged += CbGradientStops_SelectionChanged;
				cbGradientStops.DropDownOpened += CbGradientStops_DropDownOpened;
			}

			// Set only after all handlers are attached, so the replayed ProcessGradientView finds
			// the parts ready.
			canBind = true;
			if (bindPending)
			{
				bindPending = false;
				ProcessGradientView();
			}
		}

		/// <summary>
		/// Rebinds the colour editors to the current brush; for a gradient brush it also attaches
		/// the stop list, whose selection feeds SelectedStop and so calls this method again with
		/// the new stop.
		/// </summary>
		private void ProcessGradientView()
		{
			if (!canBind)
			{
				bindPending = true;
				return;
			}

			if (OutputBrush != null)
			{
				// A frozen brush cannot be changed, so no two-way bindings are made; the
				// BrushIsFrozen event is raised and only SelectedStop is synced to the combo
				// index. Setting SelectedStop re-enters this method, but the second pass assigns
				// the same stop, which raises no further change.
				if (OutputBrush.IsFrozen)
				{
					OnBrushIsFrozen(EventArgs.Empty);

					if (OutputBrush is GradientBrush)
					{
						int selIndex = cbGradientStops.SelectedIndex;
						if (selIndex > -1 && selIndex <
							(OutputBrush as GradientBrush).GradientStops.Count)
						{
							SelectedStop = (OutputBrush as GradientBrush).GradientStops[selIndex];
						}
					}

					return;
				}
			}

			if (OutputBrush is SolidColorBrush)
			{
				// UpdateTarget makes the text box show the brush's colour at once, and the same
				// binding object is reused for the EditorColor.
				var textHexBinding = new Binding("Color"){ Source = OutputBrush, Mode = BindingMode.TwoWay};
				hueTextBox.SetBinding(TextBox.TextProperty, textHexBinding);
				hueTextBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
				if (Color == null)
					Color = new EditorColor();
				Color.SetBinding(EditorColor.ColorProperty, textHexBinding);
			}

			if (OutputBrush is GradientBrush)
			{
				// The source is the stop selected at this moment; when SelectedStop changes, its
				// callback runs this method again and rebinds to the new stop.
				var textHexBinding = new Binding("Color"){ Source = SelectedStop, Mode = BindingMode.TwoWay};
				hueTextBox.SetBinding(TextBox.TextProperty, textHexBinding);

				if (Color == null)
					Color = new EditorColor();
				Color.SetBinding(EditorColor.ColorProperty, textHexBinding);

				if (OutputBrush is RadialGradientBrush)
				{
					// Linear brushes skip these bindings; the tab handler zeroes RadiusX and
					// RadiusY when it creates a new brush.
					var radiusWidthBinding = new Binding("RadiusX"){ Source = OutputBrush, Mode = BindingMode.TwoWay};
					SetBinding(RadiusXProperty, radiusWidthBinding);

					var radiusHeightBinding = new Binding("RadiusY"){ Source = OutputBrush, Mode = BindingMode.TwoWay};
					SetBinding(RadiusYProperty, radiusHeightBinding);
				}

				// Rebuilt only when the combo is not already showing this brush's collection,
				// which ends the loop started when selecting index 0 sets SelectedStop. The empty
				// collection comes first under the suspend flag so the null selection it produces
				// does not clear SelectedStop.
				if (cbGradientStops.ItemsSource != (OutputBrush as GradientBrush).GradientStops)
				{
					suspendGradientViewUpdate = true;
					cbGradientStops.ItemsSource = new GradientStopCollection();
					suspendGradientViewUpdate = false;

					cbGradientStops.ItemsSource = (OutputBrush as GradientBrush).GradientStops;
					cbGradientStops.DataContext = OutputBrush;
					cbGradientStops.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Reassigns the items so the list is regenerated from the brush's current stops; the index
		/// is saved first because the temporary empty collection clears the selection.
		/// </summary>
		private void CbGradientStops_DropDownOpened(object sender, EventArgs e)
		{
			if (OutputBrush is GradientBrush)
			{
				int selIndex = cbGradientStops.SelectedIndex;
				suspendGradientViewUpdate = true;
				cbGradientStops.ItemsSource = new GradientStopCollection();
				suspendGradientViewUpdate = false;
				cbGradientStops.ItemsSource = (OutputBrush as GradientBrush).GradientStops;
				cbGradientStops.DataContext = OutputBrush;
				cbGradientStops.SelectedIndex = selIndex;
			}
		}

		private void CbGradientStops_SelectionChanged(
			object sender, SelectionChangedEventArgs e)
		{
			// A null item during a suspended swap is a passing state, so SelectedStop is kept; any
			// other null selection clears it.
			if (cbGradientStops.SelectedItem != null)
			{
				SelectedStop = cbGradientStops.SelectedItem as GradientStop;
			}
			else
			{
				if (!suspendGradientViewUpdate)
					SelectedStop = null;
			}
		}

		/// <summary>
		/// Removes the last stop, not the selected one. With stops A, B, C and C selected, C is
		/// removed and B selected; with A selected, A stays selected; removing the only stop clears
		/// the selection.
		/// </summary>
		private void OnRemoveButtonClick(object sender, RoutedEventArgs e)
		{
			if (OutputBrush is GradientBrush)
			{
				var gbrush = OutputBrush as GradientBrush;
				if (gbrush.GradientStops.Count > 0)
				{
					GradientStop gs = gbrush.GradientStops[gbrush.GradientStops.Count - 1];
					gbrush.GradientStops.Remove(gs);

					if (cbGradientStops.SelectedItem == gs)
					{
						if (gbrush.GradientStops.Count > 0)
							cbGradientStops.SelectedItem =
								gbrush.GradientStops[gbrush.GradientStops.Count - 1];
						else
							cbGradientStops.SelectedItem = null;
					}
				}
				else
					cbGradientStops.SelectedItem = null;
			}
		}

		/// <summary>
		/// Appends a white stop, selects it, then spaces every stop evenly, overwriting existing
		/// offsets: with four stops the offsets become 0, 0.25, 0.5 and 0.75, so the last stop sits
		/// at (n-1)/n.
		/// </summary>
		private void OnAddButtonClick(object sender, RoutedEventArgs e)
		{
			if (OutputBrush is GradientBrush)
			{
				GradientStop gs = new GradientStop();
				gs.Color = Colors.White;
				var gbrush = OutputBrush as GradientBrush;
				gbrush.GradientStops.Add(gs);
				cbGradientStops.SelectedItem = gs;

				for (int i = 0; i < gbrush.GradientStops.Count; i++)
				{
					gbrush.GradientStops[i].Offset = i * (1.0 / gbrush.GradientStops.Count);
				}
			}
		}

		/// <summary>
		/// Tab indexes 0 to 3 map to Solid, Linear, Radial and None. A branch acts only when
		/// BrushType differs, and creates a new brush only when OutputBrush is of the wrong type,
		/// so a matching brush set from outside keeps its stops and settings.
		/// </summary>
		private void OnEditorTabsSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (tcEditorTabs.SelectedIndex == 0)
			{
				if (this.BrushType != BrushType.Solid)
				{
					this.BrushType = BrushType.Solid;
					if (!(OutputBrush is SolidColorBrush))
					{
						OutputBrush = new SolidColorBrush();
						SelectedStop = null;
						RadiusX = 0;
						RadiusY = 0;
					}

					BindingOperations.ClearBinding(tbBrushText, TextBlock.TextProperty);
					BindingOperations.ClearBinding(cbCurrentBrush, ToolTipProperty);

					// The source here is the brush instance current at this point, so a later
					// replacement of OutputBrush is not followed; the gradient branches bind to
					// this control's OutputBrush path instead.
					var brushBinding = new Binding("Color"){ Source = OutputBrush };
					tbBrushText.SetBinding(TextBlock.TextProperty, brushBinding);
					cbCurrentBrush.SetBinding(ToolTipProperty, brushBinding);
				}
			}

			if (tcEditorTabs.SelectedIndex == 1)
			{
				if (this.BrushType != BrushType.Linear)
				{
					this.BrushType = BrushType.Linear;
					if (!(OutputBrush is LinearGradientBrush))
					{
						OutputBrush = new LinearGradientBrush();
						SelectedStop = null;
						RadiusX = 0;
						RadiusY = 0;
					}
					var gradientBrush = OutputBrush as GradientBrush;

					// Setting these selections fires the combo handlers, which write the same
					// values back into the brush.
					cbColorInterpolationMode.SelectedIndex =
						gradientBrush.ColorInterpolationMode !=
							ColorInterpolationMode.ScRgbLinearInterpolation ? 1 : 0;
					cbMappingMode.SelectedIndex =
						gradientBrush.MappingMode == BrushMappingMode.RelativeToBoundingBox ? 0 : 1;
					cbSpreadMethod.SelectedItem =
						(OutputBrush as GradientBrush).SpreadMethod;

					// Assigning the properties fires their callbacks, which write the unchanged
					// points back into the brush.
					StartPointX = (OutputBrush as LinearGradientBrush).StartPoint.X;
					StartPointY = (OutputBrush as LinearGradientBrush).StartPoint.Y;
					EndPointX = (OutputBrush as LinearGradientBrush).EndPoint.X;
					EndPointY = (OutputBrush as LinearGradientBrush).EndPoint.Y;

					BindingOperations.ClearBinding(tbBrushText, TextBlock.TextProperty);
					BindingOperations.ClearBinding(cbCurrentBrush, ToolTipProperty);

					var linearBrushBinding = new Binding("OutputBrush") { Source = this };
					tbBrushText.SetBinding(TextBlock.TextProperty, linearBrushBinding);
					cbCurrentBrush.SetBinding(ToolTipProperty, linearBrushBinding);
				}
			}

			if (tcEditorTabs.SelectedIndex == 2)
			{
				if (this.BrushType != BrushType.Radial)
				{
					this.BrushType = BrushType.Radial;
					if (!(OutputBrush is RadialGradientBrush))
					{
						OutputBrush = new RadialGradientBrush();
						SelectedStop = null;
						GradientOriginX = 0.5;
						GradientOriginY = 0.5;
						CenterX = 0.5;
						CenterY = 0.5;
					}
					else
					{
						// An existing radial brush keeps its geometry; only the properties are
						// loaded from it.
						GradientOriginX = (OutputBrush as RadialGradientBrush).GradientOrigin.X;
						GradientOriginY = (OutputBrush as RadialGradientBrush).GradientOrigin.Y;
						CenterX = (OutputBrush as RadialGradientBrush).Center.X;
						CenterY = (OutputBrush as RadialGradientBrush).Center.Y;
					}

					var gradientBrush = OutputBrush as GradientBrush;
					cbColorInterpolationMode.SelectedIndex = gradientBrush.ColorInterpolationMode !=
						ColorInterpolationMode.ScRgbLinearInterpolation ? 1 : 0;
					cbMappingMode.SelectedIndex =
						gradientBrush.MappingMode == BrushMappingMode.RelativeToBoundingBox ? 0 : 1;
					cbSpreadMethod.SelectedItem =
						(OutputBrush as GradientBrush).SpreadMethod;

					BindingOperations.ClearBinding(tbBrushText, TextBlock.TextProperty);
					BindingOperations.ClearBinding(cbCurrentBrush, ToolTipProperty);

					var radialBrushBinding = new Binding("OutputBrush"){ Source = this };
					tbBrushText.SetBinding(TextBlock.TextProperty, radialBrushBinding);
					cbCurrentBrush.SetBinding(ToolTipProperty, radialBrushBinding);
				}
			}

			if (tcEditorTabs.SelectedIndex == 3)
			{
				if (this.BrushType != BrushType.None)
				{
					this.BrushType = BrushType.None;
					// With no brush, ProcessGradientView passes over the solid and gradient
					// branches and leaves the old colour bindings in place.
					OutputBrush = null;
					SelectedStop = null;
					RadiusX = 0;
					RadiusY = 0;

					BindingOperations.ClearBinding(tbBrushText, TextBlock.TextProperty);
					BindingOperations.ClearBinding(cbCurrentBrush, ToolTipProperty);
				}
			}
		}

		public Brush OutputBrush
		{
			get { return (Brush)GetValue(OutputBrushProperty); }
			set { SetValue(OutputBrushProperty, value); }
		}

		private static void OnGradientViewChanged(DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			(d as BrushEditor).OnGradientViewChanged();
		}

		/// <summary>
		/// Changes made while suspended are dropped, not queued.
		/// </summary>
		private void OnGradientViewChanged()
		{
			if (!suspendGradientViewUpdate)
			{
				ProcessGradientView();
			}
		}

		public double ColorOffset
		{
			get { return (double)GetValue(ColorOffsetProperty); }
			set { SetValue(ColorOffsetProperty, value); }
		}

		public EditorColor Color
		{
			get { return (EditorColor)GetValue(ColorProperty); }
			set { SetValue(ColorProperty, value); }
		}

		public GradientStop SelectedStop
		{
			get { return (GradientStop)GetValue(SelectedStopProperty); }
			set { SetValue(SelectedStopProperty, value); }
		}

		public double StartPointX
		{
			get { return (double)GetValue(StartPointXProperty); }
			set { SetValue(StartPointXProperty, value); }
		}

		/// <summary>
		/// Replaces only the X coordinate and keeps the other one: StartPointX 0.2 with a
		/// StartPoint of (0, 1) gives (0.2, 1).
		/// </summary>
		private void StartPointX_PropChanged()
		{
			if (OutputBrush is LinearGradientBrush)
			{
				var b = OutputBrush as LinearGradientBrush;
				b.StartPoint = new Point(StartPointX, b.StartPoint.Y);
			}
		}

		public double StartPointY
		{
			get { return (double)GetValue(StartPointYProperty); }
			set { SetValue(StartPointYProperty, value); }
		}

		private void StartPointY_PropChanged()
		{
			if (OutputBrush is LinearGradientBrush)
			{
				var b = OutputBrush as LinearGradientBrush;
				b.StartPoint = new Point(b.StartPoint.X, StartPointY);
			}
		}

		public double EndPointX
		{
			get { return (double)GetValue(EndPointXProperty); }
			set { SetValue(EndPointXProperty, value); }
		}

		private void EndPointX_PropChanged()
		{
			if (OutputBrush is LinearGradientBrush)
			{
				var b = OutputBrush as LinearGradientBrush;
				b.EndPoint = new Point(EndPointX, b.EndPoint.Y);
			}
		}

		public double EndPointY
		{
			get { return (double)GetValue(EndPointYProperty); }
			set { SetValue(EndPointYProperty, value); }
		}

		private void EndPointY_PropChanged()
		{
			if (OutputBrush is LinearGradientBrush)
			{
				var b = OutputBrush as LinearGradientBrush;
				b.EndPoint = new Point(b.EndPoint.X, EndPointY);
			}
		}

		public double GradientOriginX
		{
			get { return (double)GetValue(GradientOriginXProperty); }
			set { SetValue(GradientOriginXProperty, value); }
		}

		/// <summary>
		/// Same pattern for the radial origin: one coordinate changes and the other is read back
		/// from the brush.
		/// </summary>
		private void GradientOriginX_PropChanged()
		{
			if (OutputBrush is RadialGradientBrush)
			{
				var b = OutputBrush as RadialGradientBrush;
				b.GradientOrigin = new Point(GradientOriginX, b.GradientOrigin.Y);
			}
		}

		public double GradientOriginY
		{
			get { return (double)GetValue(GradientOriginYProperty); }
			set { SetValue(GradientOriginYProperty, value); }
		}

		private void GradientOriginY_PropChanged()
		{
			if (OutputBrush is RadialGradientBrush)
			{
				var b = OutputBrush as RadialGradientBrush;
				b.GradientOrigin = new Point(b.GradientOrigin.X, GradientOriginY);
			}
		}

		public double CenterX
		{
			get { return (double)GetValue(CenterXProperty); }
			set { SetValue(CenterXProperty, value); }
		}

		private void CenterX_PropChanged()
		{
			if (OutputBrush is RadialGradientBrush)
			{
				var b = OutputBrush as RadialGradientBrush;
				b.Center = new Point(CenterX, b.Center.Y);
			}
		}

		public double CenterY
		{
			get { return (double)GetValue(CenterYProperty); }
			set { SetValue(CenterYProperty, value); }
		}

		private void CenterY_PropChanged()
		{
			if (OutputBrush is RadialGradientBrush)
			{
				var b = OutputBrush as RadialGradientBrush;
				b.Center = new Point(b.Center.X, CenterY);
			}
		}

		public double RadiusX
		{
			get { return (double)GetValue(RadiusXProperty); }
			set { SetValue(RadiusXProperty, value); }
		}

		public double RadiusY
		{
			get { return (double)GetValue(RadiusYProperty); }
			set { SetValue(RadiusYProperty, value); }
		}

		/// <summary>
		/// Rotates p about originPoint by angle in degrees; counterclockwise negates the angle.
		/// With y pointing down, (1, 0) turned 90 degrees clockwise about (0, 0) gives (0, 1).
		/// </summary>
		private Point RotatePoint(Point p, Point originPoint, Double angle, SweepDirection direction)
		{
			if (direction == SweepDirection.Clockwise)
				matrix.RotateAt(angle, originPoint.X, originPoint.Y);
			else
				matrix.RotateAt(-angle, originPoint.X, originPoint.Y);

			p = matrix.Transform(p);
			matrix.SetIdentity();

			return p;
		}

		public BrushType BrushType
		{
			get { return (BrushType)GetValue(BrushTypeProperty); }
			set { SetValue(BrushTypeProperty, value); }
		}

		public string OutputBrushText
		{
			get { return (string)GetValue(OutputBrushTextProperty); }
			set { SetValue(OutputBrushTextProperty, value); }
		}

		/// <summary>
		/// A plain field, not a dependency property, so it cannot be bound; it is read when the
		/// brush-type drop-down opens.
		/// </summary>
		public bool CanChangeBrushType
		{
			get
			{ return canChangeBrushType; }
			set
			{ canChangeBrushType = value; }
		}

		private void OnBrushIsFrozen(EventArgs e)
		{
			BrushIsFrozen?.Invoke(this, e);
		}

		/// <summary>
		/// Raised by ProcessGradientView each time it meets a frozen OutputBrush.
		/// </summary>
		internal event EventHandler BrushIsFrozen;

		private void CmbColorInterpolationMode_SelectionChanged(
			object sender, SelectionChangedEventArgs e)
		{
			// Any label other than "Straight colors" selects sRGB interpolation.
			if (cbColorInterpolationMode.SelectedItem == null)
				return;

			(OutputBrush as GradientBrush).ColorInterpolationMode =
				(string)cbColorInterpolationMode.SelectedItem == "Straight colors" ?
					ColorInterpolationMode.ScRgbLinearInterpolation :
				ColorInterpolationMode.SRgbLinearInterpolation;
		}

		private void CmbMappingMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (cbMappingMode.SelectedItem == null)
				return;

			var gradientBrush = OutputBrush as GradientBrush;

			// Any label other than "Object bounding box units" selects absolute mapping.
			gradientBrush.MappingMode = (string)cbMappingMode.SelectedItem == "Object bounding box units" ?
				BrushMappingMode.RelativeToBoundingBox :
				BrushMappingMode.Absolute;

			// Slider ranges depend on the mapping mode only for linear brushes. In the relative
			// branch the points are also clamped to at most 1, and each clamped value reaches the
			// brush through its change callback.
			if (gradientBrush is LinearGradientBrush)
			{
				if ((gradientBrush as LinearGradientBrush).MappingMode ==
					BrushMappingMode.RelativeToBoundingBox)
				{
					// Relative coordinates run from 0 to 1, and in absolute mode the sliders allow
					// up to 100.
					horizontalSlider.Maximum = 1;
					verticalSlider.Maximum = 1;
					saturationSlider.Maximum = 1;
					luminositySlider.Maximum = 1;

					StartPointX = Math.Min(StartPointX, 1);
					StartPointY = Math.Min(StartPointY, 1);
					EndPointX = Math.Min(EndPointX, 1);
					EndPointY = Math.Min(EndPointY, 1);
				}
				else
				{
					horizontalSlider.Maximum = 100;
					verticalSlider.Maximum = 100;
					saturationSlider.Maximum = 100;
					luminositySlider.Maximum = 100;
				}
			}
		}

		private void CmbSpreadMethod_SelectionChanged(
			object sender, SelectionChangedEventArgs e)
		{
			if (cbSpreadMethod.SelectedItem == null)
				return;

			(OutputBrush as GradientBrush).SpreadMethod =
				(GradientSpreadMethod)cbSpreadMethod.SelectedItem;
		}

		/// <summary>
		/// UpdateSource pushes the typed text into the bound colour; UpdateTarget then rewrites the
		/// box from the source, so text that could not be converted is replaced by the stored
		/// colour.
		/// </summary>
		private void HueTextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			if (hueTextBox.GetBindingExpression(TextBox.TextProperty) != null)
			{
				hueTextBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
				hueTextBox.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
			}
		}

		/// <summary>
		/// Selects the tab matching the current brush, which runs the tab handler; if BrushType was
		/// out of step, it adopts the existing brush instead of replacing it. The stop grid is
		/// hidden while the drop-down is open.
		/// </summary>
		private void CbCurrentBrush_DropDownOpened(object sender, EventArgs e)
		{
			isBrushTypeDropDownOpen = true;
			gBrushStops.Visibility = Visibility.Collapsed;

			if (OutputBrush is SolidColorBrush)
			{
				tcEditorTabs.SelectedIndex = 0;
			}
			else if (OutputBrush is LinearGradientBrush)
			{
				tcEditorTabs.SelectedIndex = 1;
			}
			else if (OutputBrush is RadialGradientBrush)
			{
				tcEditorTabs.SelectedIndex = 2;
			}
			else
				tcEditorTabs.SelectedIndex = 3;

			tcEditorTabs.Visibility = canChangeBrushType ? Visibility.Visible : Visibility.Collapsed;
		}

		private void CbCurrentBrush_DropDownClosed(object sender, EventArgs e)
		{
			// Returns the combo to its first item and shows the stop grid again.
			cbCurrentBrush.SelectedIndex = 0;
			gBrushStops.Visibility = Visibility.Visible;
			isBrushTypeDropDownOpen = false;
		}

		private void CmbColorPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (cbColorPicker.SelectedItem == null)
				return;

			// Each item is a PropertyInfo whose Name is parsed by ColorConverter as a colour name;
			// with no brush, or a gradient with no selected stop, nothing changes.
			var n = cbColorPicker.SelectedItem as PropertyInfo;

			if (this.BrushType == BrushType.Solid)
			{
				(OutputBrush as SolidColorBrush).Color = (Color)ColorConverter.ConvertFromString(n.Name);
			}
			else if (this.BrushType == BrushType.Linear || this.BrushType == BrushType.Radial)
			{
				if (SelectedStop != null)
					SelectedStop.Color = (Color)ColorConverter.ConvertFromString(n.Name);
			}
		}
	}
}
