using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;    
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using IxvoTran.Licensing;
using LicenseManager = IxvoTran.Licensing.LicenseManager;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Represents a base class for all three-dimensional charts.
	/// </summary>
	[ContentProperty("Series")]
	[TemplatePart(Name = "Viewport3DControl", Type = typeof(Viewport3D))]
	[TemplatePart(Name = "LabelCanvas", Type = typeof(Canvas))]
	[TemplatePart(Name = "LayoutPanel", Type = typeof(LayoutPanel))]
	public abstract class Chart3D : Control
	{
		#region License

		private ReleaseDateAttribute releaseDate;
		private bool designMode;

		#endregion

		#region Dependency Properties

		/// <summary>
		/// Represents the <see cref="CornerRadius"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
			"CornerRadius", typeof(CornerRadius), typeof(Chart3D),
				new PropertyMetadata(new CornerRadius(3)));

		/// <summary>
		/// Represents the <see cref="Title"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
			"Title", typeof(string), typeof(Chart3D),
				new PropertyMetadata("Untitled"));

		/// <summary>
		/// Represents the <see cref="TitleVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleVisibilityProperty = DependencyProperty.Register(
			"TitleVisibility", typeof(Visibility), typeof(Chart3D),
				new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// Represents the <see cref="TitleMargin"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleMarginProperty = DependencyProperty.Register(
			"TitleMargin", typeof(Thickness), typeof(Chart3D),
				new PropertyMetadata(new Thickness(0, 10, 0, 0)));

		/// <summary>
		/// Represents the <see cref="TitleFontFamily"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleFontFamilyProperty = DependencyProperty.Register(
			"TitleFontFamily", typeof(FontFamily), typeof(Chart3D),
				new PropertyMetadata(new FontFamily("Tahoma")));

		/// <summary>
		/// Represents the <see cref="TitleFontSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleFontSizeProperty = DependencyProperty.Register(
			"TitleFontSize", typeof(double), typeof(Chart3D),
				new PropertyMetadata((double)14));

		/// <summary>
		/// Represents the <see cref="TitleFontStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleFontStyleProperty = DependencyProperty.Register(
			"TitleFontStyle", typeof(FontStyle), typeof(Chart3D),
				new PropertyMetadata(FontStyles.Normal));

		/// <summary>
		/// Represents the <see cref="TitleFontWeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleFontWeightProperty = DependencyProperty.Register(
			"TitleFontWeight", typeof(FontWeight), typeof(Chart3D),
				new PropertyMetadata(FontWeights.Normal));

		/// <summary>
		/// Represents the <see cref="PlotAreaMargin"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PlotAreaMarginProperty = DependencyProperty.Register(
			"PlotAreaMargin", typeof(Thickness), typeof(Chart3D),
				new PropertyMetadata(new Thickness(0)));

		/// <summary>
		/// Represents the <see cref="DataSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
			"DataSource", typeof(IEnumerable), typeof(Chart3D),
				new PropertyMetadata((PropertyChangedCallback)null));

		/// <summary>
		/// Represents the <see cref="Lights"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LightsProperty = DependencyProperty.Register(
			"Lights", typeof(ObservableCollection<Light>), typeof(Chart3D),
				new PropertyMetadata(null, new PropertyChangedCallback(OnLightsPropertyChanged)));

		/// <summary>
		/// Represents the <see cref="StaticLights"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StaticLightsProperty = DependencyProperty.Register(
			"StaticLights", typeof(ObservableCollection<Light>), typeof(Chart3D),
				new PropertyMetadata(null, new PropertyChangedCallback(OnStaticLightsPropertyChanged)));

		/// <summary>
		/// Represents the <see cref="AllowCameraInteraction"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AllowCameraInteractionProperty = DependencyProperty.Register(
			"AllowCameraInteraction", typeof(bool), typeof(Chart3D),
			new ChartPropertyMetadata(
				true,
				new PropertyChangedCallback(OnRebuildPropertyChanged),
				false,
				"AllowCameraInteraction"
		));

		/// <summary>
		/// Represents the <see cref="RotationAxis"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RotationAxisProperty = DependencyProperty.Register(
			"RotationAxis", typeof(Vector3D), typeof(Chart3D),
				new PropertyMetadata(new Vector3D(-0.5, 0.75, 0.25), OnRotationAxisPropertyChanged));

		/// <summary>
		/// Represents the <see cref="RotationAngle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RotationAngleProperty = DependencyProperty.Register(
			"RotationAngle", typeof(double), typeof(Chart3D),
				new PropertyMetadata(60.0, OnRotationAnglePropertyChanged));

		/// <summary>
		/// Represents the <see cref="Scale"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register(
			"Scale", typeof(double), typeof(Chart3D),
				new PropertyMetadata(200.0, OnScalePropertyChanged, ConstrainSizeValue));

		/// <summary>
		/// Represents the <see cref="CameraType"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CameraTypeProperty = DependencyProperty.Register(
			"CameraType", typeof(CameraType), typeof(Chart3D),
			new ChartPropertyMetadata(
				IxvoTran.Charting.Wpf.CameraType.Perspective,
				new PropertyChangedCallback(OnCameraTypeChanged),
				true,
				"CameraType"
		));

		/// <summary>
		/// Represents the <see cref="ModelWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ModelWidthProperty = DependencyProperty.Register(
			"ModelWidth", typeof(double), typeof(Chart3D),
			new ChartPropertyMetadata(
				double.NaN,
				new PropertyChangedCallback(OnRebuildPropertyChanged),
				true,
				"ModelWidth"
		));

		/// <summary>
		/// Represents the <see cref="ModelHeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ModelHeightProperty = DependencyProperty.Register(
			"ModelHeight", typeof(double), typeof(Chart3D),
			new ChartPropertyMetadata(
				double.NaN,
				new PropertyChangedCallback(OnRebuildPropertyChanged),
				true,
				"ModelWidth"
		));

		/// <summary>
		/// Represents the <see cref="ModelDepth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ModelDepthProperty = DependencyProperty.Register(
			"ModelDepth", typeof(double), typeof(Chart3D),
			new ChartPropertyMetadata(
				double.NaN,
				new PropertyChangedCallback(OnRebuildPropertyChanged),
				true,
				"ModelWidth"));

		/// <summary>
		/// Represents the <see cref="MeshFaceSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MeshFaceSizeProperty = DependencyProperty.Register(
			"MeshFaceSize", typeof(double), typeof(Chart3D),
			new ChartPropertyMetadata(1.0,
				new PropertyChangedCallback(OnRebuildPropertyChanged),
				true,
				"MeshFaceSize"));

		/// <summary>
		/// Represents the <see cref="RenderBackSides"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RenderBackSidesProperty = DependencyProperty.Register(
			"RenderBackSides", typeof(bool), typeof(Chart3D),
				new ChartPropertyMetadata(false,
					new PropertyChangedCallback(OnRebuildPropertyChanged),
					true,
					"RenderBackSides"));

		/// <summary>
		/// Represents the <see cref="Behavior"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BehaviorProperty = DependencyProperty.Register(
			"Behavior", typeof(Behavior3D), typeof(Chart3D),
				new ChartPropertyMetadata(
					Behavior3D.ChangePerspective,
					new PropertyChangedCallback(OnRebuildPropertyChanged),
					true,
					"Behavior"));

		/// <summary>
		/// Represents the <see cref="AllowMeshSelection"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AllowMeshSelectionProperty = DependencyProperty.Register(
			"AllowMeshSelection", typeof(bool), typeof(Chart3D),
				new ChartPropertyMetadata(
				false,
				new PropertyChangedCallback(OnRebuildPropertyChanged),
				true,
				"AllowMeshSelection"));

		/// <summary>
		/// Represents the <see cref="MeshSelectionBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MeshSelectionBrushProperty = DependencyProperty.Register(
			"MeshSelectionBrush", typeof(Brush), typeof(Chart3D),
				new ChartPropertyMetadata(
					new SolidColorBrush(Colors.Red),
					new PropertyChangedCallback(OnRebuildPropertyChanged),
					true,
					"MeshSelectionBrush"));

		/// <summary>
		/// Represents the <see cref="Effect3D"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty Effect3DProperty = DependencyProperty.Register(
			"Effect3D", typeof(ChartEffect3D), typeof(Chart3D),
				new ChartPropertyMetadata(
					ChartEffect3D.None,
					new PropertyChangedCallback(OnRebuildPropertyChanged),
					true,
					"Effect3D"));

		#endregion

		#region Fields

		/// <summary>
		/// Provides access to the chart theme.
		/// </summary>
		internal ChartTheme Theme;

		/// <summary>
		/// Indicates whether the chart is currently initialized.
		/// </summary>
		internal bool Initializing;

		/// <summary>
		/// Represents the <see cref="Series"/> property.
		/// </summary>
		internal ChartSeriesCollection SeriesItems;

		/// <summary>
		/// Represents the <see cref="Legends"/> property.
		/// </summary>
		private LegendsCollection legends;

		/// <summary>
		/// The layout panel of the chart.
		/// </summary>
		private LayoutPanel layoutPanel;

		/// <summary>
		/// Provides viewport for 3D chart models;
		/// </summary>
		internal Viewport3D Viewport;

		/// <summary>
		/// Provides access to the labels displayed on 3D charts.
		/// </summary>
		internal Canvas LabelCanvas;

		/// <summary>
		/// Contains all visuals that build the 3D model.
		/// </summary>
		internal ModelVisual3D BaseVisual;

		/// <summary>
		/// Contains the lights of the chart model.
		/// </summary>
		internal ModelVisual3D LightsVisual;

		/// <summary>
		/// Contains lights with main purpose to illuminate the chart in regions where the dynamic lights do not have access.
		/// </summary>
		internal ModelVisual3D StaticLightsVisual;

		/// <summary>
		/// Contains the chart model.
		/// </summary>
		internal Model3DGroup ChartModel;

		/// <summary>
		/// Contains the lights of the chart model.
		/// </summary>
		internal Model3DGroup LightsModel;

		/// <summary>
		/// Contains static lights.
		/// </summary>
		internal Model3DGroup StaticLightsModel;

		/// <summary>
		/// Holds data primitives for the background walls.
		/// </summary>
		internal Model3DGroup FixedMeshes;

		/// <summary>
		/// Holds the meshes that can be selected with the mouse.
		/// </summary>
		internal Model3DGroup SelectableMeshes;

		/// <summary>
		/// A reference point that is used during calculations when the chart needs to be rotated.
		/// </summary>
		private Point lastMousePosition;

		/// <summary>
		/// The last mouse position projected on the virtual sphere used for rotation.
		/// </summary>
		private Vector3D lastPoint = new Vector3D(0, 0, 1);

		/// <summary>
		/// The axis-angle rotation used to apply rotation to the chart visuals.
		/// </summary>
		private AxisAngleRotation3D axisAngleRotation;

		/// <summary>
		/// Groups all transformations applied to the chart.
		/// </summary>
		internal Transform3DGroup ModelTransform;

		/// <summary>
		/// Used to rotate the chart.
		/// </summary>
		private RotateTransform3D rotateTransform;

		/// <summary>
		/// Used to move the chart.
		/// </summary>
		private TranslateTransform3D translateTransform;

		/// <summary>
		/// Used to scale the chart.
		/// </summary>
		private ScaleTransform3D scaleTransform;

		/// <summary>
		/// A matrix used by the chart to perform certain 3D calculations.
		/// </summary>
		private Matrix3D matrix;

		/// <summary>
		/// A matrix used by the chart to perform certain 2D calculations.
		/// </summary>
		private Matrix matrix2D;

		/// <summary>
		/// Used to detect 2D elements associated with the 3D chart
		/// after a mouse hit test was performed.
		/// </summary>
		private List<HitTestResult> hitsFilter;

		/// <summary>
		/// Represents the mesh selected last with the mouse.
		/// </summary>
		private GeometryModel3D selectedMesh;

		/// <summary>
		/// Provides access to the bottom y wall of the chart model.
		/// </summary>
		internal GeometryModel3D ExcludedMesh;

		/// <summary>
		/// Temporarily holds material for the selected mesh.
		/// </summary>
		private Material selectedMeshMaterial;

		/// <summary>
		/// Indicates whether the chart is currently processing a MouseDown event.
		/// </summary>
		private bool inMouseDown;

		#endregion

		#region Construction

		static Chart3D()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(Chart3D),
				new FrameworkPropertyMetadata(typeof(Chart3D)));
		}

		/// <summary>
		/// Initializes the chart.
		/// </summary>
		protected Chart3D()
		{
			designMode = DesignerProperties.GetIsInDesignMode(this);

			#region Core Properties

			SeriesItems = new ChartSeriesCollection();
			SeriesItems.CollectionChanged += OnSeriesCollectionChanged;

			legends = new LegendsCollection();
			legends.CollectionChanged += OnLegendsCollectionChanged;

			#endregion

			#region Initialize 3D model

			axisAngleRotation = new AxisAngleRotation3D()
			{
				Axis = RotationAxis,
				Angle = RotationAngle
			};

			rotateTransform = new RotateTransform3D(axisAngleRotation);

			translateTransform = new TranslateTransform3D();

			scaleTransform = new ScaleTransform3D()
			{
				ScaleX = Scale,
				ScaleY = Scale,
				ScaleZ = Scale
			};

			ModelTransform = new Transform3DGroup();
			ModelTransform.Children.Add(scaleTransform);
			ModelTransform.Children.Add(rotateTransform);

			translateTransform = new TranslateTransform3D();

			FixedMeshes = new Model3DGroup();
			SelectableMeshes = new Model3DGroup();
			ChartModel = new Model3DGroup();
			// Both groups sit under the single translated ChartModel, so walls and selectable
			// meshes move together.
			ChartModel.Children.Add(FixedMeshes);
			ChartModel.Children.Add(SelectableMeshes);

			BaseVisual = new ModelVisual3D()
			{
				Transform = translateTransform,
				Content = ChartModel
			};

			LightsModel = new Model3DGroup();
			LightsVisual = new ModelVisual3D()
			{
				Transform = ModelTransform,
				Content = LightsModel
			};

			StaticLightsModel = new Model3DGroup();
			// The static lights get no transform, so they stay put in world space while the
			// dynamic lights follow the camera.
			StaticLightsVisual = new ModelVisual3D()
			{
				Content = StaticLightsModel
			};

			// Lights is assigned before the default light is added. That way the change callback
			// has already subscribed Lights_CollectionChanged, and the light reaches LightsModel.
			Lights = new ObservableCollection<Light>();
			DirectionalLight dl = new DirectionalLight();
			dl.Color = System.Windows.Media.Colors.White;
			// The light points along -Z, from the camera side into the scene.
			dl.Direction = new Vector3D(0, 0, -40);
			Light l = dl as Light;
			Lights.Add(l);

			StaticLights = new ObservableCollection<Light>();

			#endregion

			#region Default style

			// The default appearance is applied as a local Style. Assigning ChartTheme replaces it
			// with the theme's style.
			Style style = new Style();
			style.Setters.Add(new Setter(
				BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(255, 240, 240, 255))
			));

			style.Setters.Add(new Setter(
				BorderBrushProperty,
				new SolidColorBrush(Color.FromArgb(255, 206, 206, 255))
			));

			style.Setters.Add(new Setter(
				BorderThicknessProperty,
				new Thickness(1)
			));

			Style = style;

			#endregion
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets a list with all chart series.
		/// </summary>
		public ChartSeriesCollection Series
		{
			get { return SeriesItems; }
		}

		/// <summary>
		/// Gets a list with the chart legends.
		/// </summary>
		[Category("Appearance")]
		[Description("Gets or sets a list with the chart legends.")]
		public LegendsCollection Legends
		{
			get { return legends; }
		}

		/// <summary>
		/// Gets or sets the corner radius of the chart control's bounding rectangle.
		/// </summary>
		[Category("Settings")]
		[Description("The corner radius of the chart control's bounding rectangle.")]
		public CornerRadius CornerRadius
		{
			get { return (CornerRadius)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}

		/// <summary>
		/// Gets or sets the title of the chart.
		/// </summary>
		[Category("Settings")]
		[Description("The title of the chart.")]
		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the visibility of the chart's title.
		/// </summary>
		[Category("Settings")]
		[Description("The visibility of the chart's title.")]
		public Visibility TitleVisibility
		{
			get { return (Visibility)GetValue(TitleVisibilityProperty); }
			set { SetValue(TitleVisibilityProperty, value); }
		}

		/// <summary>
		/// Gets or sets the margin around the title.
		/// </summary>
		[Category("Settings")]
		[Description("The margin around the title.")]
		public Thickness TitleMargin
		{
			get { return (Thickness)GetValue(TitleMarginProperty); }
			set { SetValue(TitleMarginProperty, value); }
		}

		/// <summary>
		/// Gets or sets the font family for the title.
		/// </summary>
		[Category("Settings")]
		[Description("The font family for the title.")]
		public FontFamily TitleFontFamily
		{
			get { return (FontFamily)GetValue(TitleFontFamilyProperty); }
			set { SetValue(TitleFontFamilyProperty, value); }
		}

		/// <summary>
		/// Gets or sets the font size for the title.
		/// </summary>
		[Category("Settings")]
		[Description("The font size for the title.")]
		public double TitleFontSize
		{
			get { return (double)GetValue(TitleFontSizeProperty); }
			set { SetValue(TitleFontSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the font style for the title.
		/// </summary>
		[Category("Settings")]
		[Description("The font style for the title.")]
		public FontStyle TitleFontStyle
		{
			get { return (FontStyle)GetValue(TitleFontStyleProperty); }
			set { SetValue(TitleFontStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the font weight for the title.
		/// </summary>
		[Category("Settings")]
		[Description("The font weight for the title.")]
		public FontWeight TitleFontWeight
		{
			get { return (FontWeight)GetValue(TitleFontWeightProperty); }
			set { SetValue(TitleFontWeightProperty, value); }
		}

		/// <summary>
		/// Gets or sets the margin around the plot area.
		/// </summary>
		[Category("Settings")]
		[Description("The margin around the plot area.")]
		public Thickness PlotAreaMargin
		{
			get { return (Thickness)GetValue(PlotAreaMarginProperty); }
			set { SetValue(PlotAreaMarginProperty, value); }
		}

		/// <summary>
		/// Gets or sets the data source.
		/// </summary>
		[Category("Settings")]
		[Description("The data source.")]
		public IEnumerable DataSource
		{
			get { return (IEnumerable)GetValue(DataSourceProperty); }
			set { SetValue(DataSourceProperty, value); }
		}

		/// <summary>
		/// Gets or sets the lights in the chart model.
		/// </summary>
		[Category("3DSettings")]
		[Description("The lights in the chart model.")]
		public ObservableCollection<Light> Lights
		{
			get { return (ObservableCollection<Light>)GetValue(LightsProperty); }
			set { SetValue(LightsProperty, value); }
		}

		/// <summary>
		/// Gets or sets the static lights in the chart model.
		/// </summary>
		[Category("3DSettings")]
		[Description("The static lights in the chart model.")]
		public ObservableCollection<Light> StaticLights
		{
			get { return (ObservableCollection<Light>)GetValue(StaticLightsProperty); }
			set { SetValue(StaticLightsProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the position of the
		/// camera changes when the user clicks at the chart
		/// and drags with the mouse.
		/// </summary>
		[Category("3DSettings")]
		[Description("Specifies whether the position of the camera changes when the user clicks " +
			"at the chart and drags with the mouse.")]
		public bool AllowCameraInteraction
		{
			get { return (bool)GetValue(AllowCameraInteractionProperty); }
			set { SetValue(AllowCameraInteractionProperty, value); }
		}

		/// <summary>
		/// Gets or sets the axis of rotation of the chart.
		/// </summary>
		[Category("3DSettings")]
		[Description("The axis of rotation of the chart.")]
		public Vector3D RotationAxis
		{
			get { return (Vector3D)GetValue(RotationAxisProperty); }
			set { SetValue(RotationAxisProperty, value); }
		}

		/// <summary>
		/// Called when the value of the <see cref="RotationAxis"/> dependency property has changed.
		/// </summary>
		private static void OnRotationAxisPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Chart3D).axisAngleRotation.Axis = (Vector3D)e.NewValue;
		}

		/// <summary>
		/// Gets or sets the angle of rotation for the chart.
		/// </summary>
		[Category("3DSettings")]
		[Description("The angle of rotation for the chart.")]
		public double RotationAngle
		{
			get { return (double)GetValue(RotationAngleProperty); }
			set { SetValue(RotationAngleProperty, value); }
		}

		/// <summary>
		/// Called when the value of the <see cref="RotationAngle"/> dependency property has changed.
		/// </summary>
		private static void OnRotationAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Chart3D).axisAngleRotation.Angle = (double)e.NewValue;
		}

		/// <summary>
		/// Gets or sets the scale factor of the chart.
		/// </summary>
		[Category("3DSettings")]
		[Description("The scale factor of the chart.")]
		public double Scale
		{
			get { return (double)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}

		/// <summary>
		/// Called when the value of the <see cref="Scale"/> dependency property has changed.
		/// </summary>
		private static void OnScalePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Chart3D chart = d as Chart3D;
			chart.scaleTransform.ScaleX = (double)e.NewValue;
			chart.scaleTransform.ScaleY = (double)e.NewValue;
			chart.scaleTransform.ScaleZ = (double)e.NewValue;
			chart.RefreshViewport();
		}

		/// <summary>
		/// Ensures that the value for the <see cref="Scale"/> property is a number
		/// between 1 and 1000.
		/// </summary>
		private static object ConstrainSizeValue(DependencyObject d, object value)
		{
			// Values below 1 become 1 and values above 1000 become 1000. For example, 0.5 is
			// stored as 1 and 5000 as 1000.
			return Math.Min(Math.Max((double)value, 1), 1000);
		}

		/// <summary>
		/// Gets or sets the type of the camera.
		/// </summary>
		[Category("3DSettings")]
		[Description("The type of the camera.")]
		public CameraType CameraType
		{
			get { return (CameraType)GetValue(CameraTypeProperty); }
			set { SetValue(CameraTypeProperty, value); }
		}

		/// <summary>
		/// Called when the value of the <see cref="CameraType"/> dependency property has changed.
		/// </summary>
		private static void OnCameraTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((Chart3D)d).UpdateCameraType();
		}

		/// <summary>
		/// Called when the value of the <see cref="CameraType"/> dependency property has changed.
		/// </summary>
		private void UpdateCameraType()
		{
			// Before the template is applied there is no viewport. OnApplyTemplate calls this
			// method again once there is one.
			if (Viewport == null)
				return;

			ProjectionCamera camera = null;
			if (CameraType == CameraType.Perspective)
			{
				PerspectiveCamera perspectiveCamera = new PerspectiveCamera();
				// At unit distance, the Scale factor in ModelTransform sets the real camera
				// distance. For example, Scale 200 puts it 200 units away.
				perspectiveCamera.Position = new Point3D(0, 0, 1);
				// The camera and the lights share ModelTransform, while the model itself is only
				// translated. Rotation and Scale therefore move the viewpoint, and the dynamic
				// lights move with it.
				perspectiveCamera.Transform = ModelTransform;
				camera = perspectiveCamera;
			}
			else
			{
				OrthographicCamera orthographicCamera = new OrthographicCamera();
				orthographicCamera.Position = new Point3D(0, 0, 1);
				orthographicCamera.Transform = ModelTransform;
				// The unit width is scaled by ModelTransform too, so the orthographic view widens
				// as Scale grows.
				orthographicCamera.Width = 1;

				camera = orthographicCamera;
			}

			Viewport.Camera = camera;
			// A new camera object is created on every call, and the chart is rebuilt so that it
			// matches the new projection.
			UpdateChart();
		}

		/// <summary>
		/// Gets or sets the width of the 3D model that holds the chart.
		/// </summary>
		[Category("3DSettings")]
		[Description("The width of the 3D model that holds the chart.")]
		public double ModelWidth
		{
			get { return (double)GetValue(ModelWidthProperty); }
			set { SetValue(ModelWidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the height of the 3D model that holds the chart.
		/// </summary>
		[Category("3DSettings")]
		[Description("The height of the 3D model that holds the chart.")]
		public double ModelHeight
		{
			get { return (double)GetValue(ModelHeightProperty); }
			set { SetValue(ModelHeightProperty, value); }
		}

		/// <summary>
		/// Gets or sets the depth of the 3D model that holds the chart.
		/// </summary>
		[Category("3DSettings")]
		[Description("The depth of the 3D model that holds the chart.")]
		public double ModelDepth
		{
			get { return (double)GetValue(ModelDepthProperty); }
			set { SetValue(ModelDepthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the size of the faces that build the mesh of the 3D chart.
		/// </summary>
		[Category("3DSettings")]
		[Description("The size of the faces that build the mesh of the 3D chart.")]
		public double MeshFaceSize
		{
			get { return (double)GetValue(MeshFaceSizeProperty); }
			set { SetValue(MeshFaceSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the back sides of the chart and the wire frame,
		/// if present, are rendered.
		/// </summary>
		[Category("3DSettings")]
		[Description("Specifies whether the back sides of the chart and the wire frame, if present, are rendered.")]
		public bool RenderBackSides
		{
			get { return (bool)GetValue(RenderBackSidesProperty); }
			set { SetValue(RenderBackSidesProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value that determines how the chart control
		/// responds to actions with the mouse.
		/// </summary>
		[Category("3DSettings")]
		[Description("Specifies how the chart control responds to actions with the mouse.")]
		public Behavior3D Behavior
		{
			get { return (Behavior3D)GetValue(BehaviorProperty); }
			set { SetValue(BehaviorProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the individual mesh objects
		/// in the chart model can be selected with the mouse.
		/// </summary>
		[Category("3DSettings")]
		[Description("Specifies whether the individual mesh objects in the chart model can be selected with the mouse.")]
		public bool AllowMeshSelection
		{
			get { return (bool)GetValue(AllowMeshSelectionProperty); }
			set { SetValue(AllowMeshSelectionProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush used to highlight selected objects in the chart model.
		/// </summary>
		[Category("3DSettings")]
		[Description("The brush used to highlight selected objects in the chart model.")]
		public Brush MeshSelectionBrush
		{
			get { return (Brush)GetValue(MeshSelectionBrushProperty); }
			set { SetValue(MeshSelectionBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the 3D effect of the chart.
		/// </summary>
		[Category("3DSettings")]
		[Description("The 3D effect of the chart.")]
		public ChartEffect3D Effect3D
		{
			get { return (ChartEffect3D)GetValue(Effect3DProperty); }
			set { SetValue(Effect3DProperty, value); }
		}

		#endregion

		#region Design-time Support

		/// <summary>
		/// Gets or sets the theme used to apply style to the chart.
		/// </summary>
		public ChartTheme ChartTheme
		{
			get { return Theme; }
			set
			{
				Theme = value;
				Style = Theme.ThemeStyle;

				if (Series != null)
				{
					// Series styles are handed out in a cycle. For example, with 5 series and 3
					// styles, the series get styles 0, 1, 2, 0, 1.
					if (Theme.SeriesStyles != null && Theme.SeriesStyles.Count > 0)
					{
						int styleIdx = 0;
						for (int i = 0; i < Series.Count; i++)
						{
							Series[i].Style = Theme.SeriesStyles[styleIdx];

							styleIdx++;
							if (styleIdx >= Theme.SeriesStyles.Count)
								styleIdx = 0;
						}
					}
				}
			}
		}

		#endregion

		#region Licensing Support

		/// <summary>
		/// Gets a value that indicates whether the component
		/// is displayed in trial mode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Visibility TrialVisibility
		{
			get
			{
				// The trial display is shown only at run time and only without a valid licence. It
				// is never shown in the designer.
				if (!IsLicensed && !IsDesignMode)
					return Visibility.Visible;

				return Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Checks whether this is a licensed or a trial version.
		/// </summary>
		internal bool IsLicensed
		{
			get
			{
				if (releaseDate == null)
				{
					// The release attribute is read once and cached. The licence check itself runs
					// on every access.
					object[] attr = Assembly.GetExecutingAssembly().GetCustomAttributes(
						typeof(ReleaseDateAttribute), false);
					releaseDate = attr[0] as ReleaseDateAttribute;
				}

				return LicenseManager.CheckLicense(releaseDate.ToDateTime(),
					"IxvoTran.Charting", "IxvoTran.Charting.Wpf",
					"IxvoTran.Charting.Silverlight", "IxvoTran.Charting.WP7")
					== KeyValidity.Valid;
			}
		}

		/// <summary>
		/// Checks whether we are in design mode.
		/// </summary>
		internal bool IsDesignMode
		{
			get { return designMode; }
		}

		#endregion

		#region Eventing

		/// <summary>
		/// Called when the value of the <see cref="Lights"/> dependency has changed.
		/// </summary>
		private void Lights_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// The lights group is rebuilt from the whole collection on any change, so its order
			// always matches Lights.
			LightsModel.Children.Clear();

			foreach (Light l in Lights)
			{
				LightsModel.Children.Add(l);
			}
		}

		/// <summary>
		/// Called when the value of the <see cref="StaticLights"/> dependency has changed.
		/// </summary>
		private void StaticLights_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			StaticLightsModel.Children.Clear();

			foreach (Light l in StaticLights)
				StaticLightsModel.Children.Add(l);
		}

		#endregion

		#region Operation

		/// <summary>
		/// Suspends rebuilding of the chart until <see cref="EndInit"/> is called.
		/// </summary>
		public override void BeginInit()
		{
			base.BeginInit();
			// While Initializing is set, AllowRebuild is false, so property changes made during
			// XAML loading do not each rebuild. EndInit then rebuilds once.
			Initializing = true;
		}

		/// <summary>
		/// Ends the initialization and rebuilds the chart.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Initializing = false;
			UpdateChart();
		}

		/// <summary>
		/// Rebuilds the chart.
		/// </summary>
		public virtual void UpdateChart()
		{
			Rebuild(true, "UpdateChart", this);
		}

		#endregion

		#region Template Overrides

		/// <summary>
		/// Locates a <see cref="Viewport3D"/> control.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			Viewport = GetTemplateChild("Viewport3DControl") as Viewport3D;
			LabelCanvas = GetTemplateChild("LabelCanvas") as Canvas;

			if (Viewport != null)
			{
				// The three visuals are added only when the template contains the viewport. The
				// mouse and size handlers are wired on the control, not on the viewport.
				Viewport.Children.Add(BaseVisual);
				Viewport.Children.Add(LightsVisual);
				Viewport.Children.Add(StaticLightsVisual);
				UpdateCameraType();
				this.MouseDown += new MouseButtonEventHandler(Viewport3DControl_MouseDown);
				this.MouseMove += new MouseEventHandler(Viewport3DControl_MouseMove);
				this.MouseUp += new MouseButtonEventHandler(Viewport3DControl_MouseUp);
				this.SizeChanged += OnViewport3DControlSizeChanged;
			}

			layoutPanel = GetTemplateChild("LayoutPanel") as LayoutPanel;
			if (layoutPanel != null)
			{
				foreach (Legend legend in Legends)
				{
					layoutPanel.Children.Add(legend);

					// A legend with no explicit items is bound to the series collection.
					if (legend.Items.Count == 0)
						legend.ItemsSource = Series;
				}
			}
		}

		#endregion
		
		#region HitTesting

        /// <summary>
        /// Determines whether the mouse pointer is over an area
        /// of the control that contains a graphical object.
        /// </summary>
        /// <param name="p">Point, in control coordinates, to test for hit.</param>
        /// <returns>Contains hit test results for 2D and 3D objects.</returns>
        public virtual ChartHitTestResult3D HitTest(Point p)
        {
            // Modify the coordinates in order to traverse the 3D specific visuals in the main Viewport3D.
            p = TranslatePoint(p, Viewport);

            ChartHitTestResult3D result = new ChartHitTestResult3D();

            // A new list is made on every call, so results from an earlier hit test never leak in.
            // The callback below fills it.
            hitsFilter = new List<HitTestResult>();

            // Performs a hit test over the visuals that build the 2D user motifs.
            VisualTreeHelper.HitTest(LabelCanvas, null, hitFilterCallback, new PointHitTestParameters(p));

            List<ChartElement> elements = new List<ChartElement>();

            foreach (HitTestResult hit in hitsFilter)
            {
                if (hit.VisualHit is FrameworkElement)
                {
                    FrameworkElement el = hit.VisualHit as FrameworkElement;
                    if (el.Tag is ChartElement)
                        elements.Add(el.Tag as ChartElement);
                }                        
            }

            result.ChartElements = elements;

            // Determines whether the mouse is over a renderable object in the chart viewport.
            RayMeshGeometry3DHitTestResult _hit3DResult = VisualTreeHelper.HitTest(Viewport, p) as RayMeshGeometry3DHitTestResult;
            // Only mesh hits yield a 3D result. Any other kind of hit, or no hit, leaves _3DResult
            // and MeshPoint unset.
            if (_hit3DResult != null)
            {
                result._3DResult = _hit3DResult;

                Point3D pointHit = _hit3DResult.PointHit;
                result.MeshPoint = pointHit;
            }

            return result;
        }
        private HitTestResultBehavior hitFilterCallback(HitTestResult hit)
        {
            hitsFilter.Add(hit);
            // Continue collects every element under the point, not only the topmost one. The loop
            // below keeps those whose Tag is a ChartElement.
            return HitTestResultBehavior.Continue;
        }

		#endregion

        #region Operation with Meshes

		/// <summary>
		/// Clears the highlights from the mesh, which was selected last.
		/// </summary>
		public void ClearMeshSelection()
		{
			if (selectedMesh != null)
			{
				selectedMesh.Material = selectedMeshMaterial;

				if (this.RenderBackSides == true)
					selectedMesh.BackMaterial = selectedMeshMaterial;
			}
		}

		#endregion

        #region MouseActions

		private void Viewport3DControl_MouseDown(object sender, MouseButtonEventArgs e)
		{
			inMouseDown = true;
			HandleMouseDown(Viewport, e);
			inMouseDown = false;
		}

		/// <summary>
		/// Called when the mouse is down and the chart responds to mouse actions.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal virtual void HandleMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (Behavior == Behavior3D.ChangePerspective && AllowCameraInteraction)
			{
				// Capturing the mouse keeps move events coming to the viewport while dragging
				// outside its bounds. HandleMouseMove acts only while this capture is held.
				Mouse.Capture(Viewport, CaptureMode.Element);
				lastMousePosition = e.GetPosition(Viewport);

				// The press position is stored both as a 2D point, which zoom uses, and as a
				// sphere point, which rotation uses. The first move is measured against both.
				lastPoint = ConvertPoint(Viewport.ActualWidth, Viewport.ActualHeight,
					lastMousePosition);
			}

			if (AllowMeshSelection)
			{
				ChartHitTestResult3D hitResults = HitTest(e.GetPosition(this));
				RayMeshGeometry3DHitTestResult _3DMeshHit = hitResults._3DResult;
                
				if (_3DMeshHit != null)
				{
					// The previously highlighted mesh gets its saved material back before a new
					// one can be chosen. ClearMeshSelection does this only when a 3D hit exists,
					// so clicking empty space keeps the current highlight.
					ClearMeshSelection();

					GeometryModel3D mesh = _3DMeshHit.ModelHit as GeometryModel3D;

					// Only meshes placed in SelectableMeshes can be highlighted. Meshes in
					// FixedMeshes, such as walls, are never selected even when hit.
					if (SelectableMeshes.Children.Contains(mesh))
					{
						// && binds tighter than ||. Any selectable mesh other than ExcludedMesh
						// qualifies. ExcludedMesh qualifies only on a BarChart3D whose
						// AllowGroundLevelSelection is set.
						if (mesh != ExcludedMesh || this is BarChart3D &&
							(this as BarChart3D).AllowGroundLevelSelection)
						{
							selectedMesh = mesh;
							// The original front material is kept so that ClearMeshSelection can
							// put it back. The same material is also restored to the back side
							// when RenderBackSides is on.
							selectedMeshMaterial = mesh.Material;
							mesh.Material = new DiffuseMaterial(MeshSelectionBrush);

							if (RenderBackSides == true)
								mesh.BackMaterial = new DiffuseMaterial(MeshSelectionBrush);
						}
					}
				}
			}
		}

		private void Viewport3DControl_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			// A move raised while the down handler is still running, for example during mouse
			// capture, is ignored. This way a rotation is never computed from half-updated drag
			// state.
			if (inMouseDown)
				return;

			HandleMouseMove(Viewport, e);
		}

		/// <summary>
		/// Called when the mouse is moving within the chart bounds.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal virtual void HandleMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if (Behavior == Behavior3D.ChangePerspective)
			{
				if (Viewport.IsMouseCaptured)
				{
					Point currentPosition = e.GetPosition(Viewport);

					// A left-button drag rotates the model and a right-button drag zooms it. With
					// both buttons pressed, only rotation happens.
					if (e.LeftButton == MouseButtonState.Pressed)
					{
						HandleMouseMove(currentPosition);
					}
					else if (e.RightButton == MouseButtonState.Pressed)
					{
						HandleZoom(currentPosition);
					}
   
					// The position is updated after either action, so the next zoom step uses only
					// the vertical distance since this event.
					lastMousePosition = currentPosition;
				}
			}
		}

		private void Viewport3DControl_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			HandleMouseUp(Viewport, e);
		}

		/// <summary>
		/// Called when the mouse clicked at the chart stops.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal virtual void HandleMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (Behavior == Behavior3D.ChangePerspective)
			{
				if (Viewport.IsMouseCaptured)
				{
					// Capture is released here, so HandleMouseMove stops acting until the next
					// press.
					Mouse.Capture(Viewport, CaptureMode.None);
				}
			}
		}

		private void HandleMouseMove(Point currentPosition)
		{
			// Determine the new position of the chart control.
			Vector3D currentPoint = ConvertPoint(Viewport.ActualWidth,
				Viewport.ActualHeight, currentPosition);

			// Compute the axis and rotation angle.
			Vector3D axis = Vector3D.CrossProduct(lastPoint, currentPoint);

			// A zero cross product means the two sphere points are parallel, for example when the
			// mouse has not moved. No rotation axis can be defined from it, so the move is
			// ignored.
			if (axis.Length == 0)
				return;

			double angle = Vector3D.AngleBetween(lastPoint, currentPoint);

			// Construct resulting quaternion.
			Quaternion rotation = new Quaternion(axis, -angle);

			// Combine rotation quaternion with last rotation quaternion.
			Quaternion currentRotation = new Quaternion(axisAngleRotation.Axis, axisAngleRotation.Angle);
			// The drag rotation is multiplied onto the rotation already applied, so each move adds
			// to the orientation instead of replacing it. Swapping the operands would turn the
			// model about the wrong frame.
			currentRotation *= rotation;

			// Assigning these properties runs their change callbacks. Those callbacks copy the
			// values into axisAngleRotation, which the camera and lights transform uses.
			RotationAxis = currentRotation.Axis;
			RotationAngle = currentRotation.Angle;

			// The new point becomes the reference for the next move, so each MouseMove adds only
			// the change since the previous one.
			lastPoint = currentPoint;

			RefreshViewport();
		}

		/// <summary>
		/// Resolves the z-component of a mouse coordinate in 2-dimensional space.
		/// </summary>
		/// <param name="width">The width of the source of the 2-dimensional coordinate space.</param>
		/// <param name="height">The height of the source of the 2-dimensional coordinate space.</param>
		/// <param name="position">The point in 2-dimensional space to resolve a z-component for.</param>
		private Vector3D ConvertPoint(double width, double height, Point position)
		{
			// scale the mouse coordinates
			double x = position.X / (width / 2);
			// The mouse position is mapped onto a virtual trackball. The viewport centre maps to
			// (0,0), the left and right edges to x = -1 and 1, and the top and bottom edges to y =
			// 1 and -1, because screen Y grows downward. For example, a 400x200 viewport at
			// (300,50) gives x = 0.5 and y = 0.5.
			double y = position.Y / (height / 2);
			x = x - 1;
			y = 1 - y;

			// components of vector must have a length of 1
			double z2 = 1.0 - x * x - y * y;
			// Inside the unit circle, z lifts the point onto the sphere: for x = y = 0.5, z =
			// sqrt(0.5), about 0.707. Outside the circle, z is 0, so the vector lies flat and is
			// longer than 1. AngleBetween still works on it because it only uses the direction.
			double z = z2 > 0 ? Math.Sqrt(z2) : 0.0;
			return new Vector3D(x, y, z);
		}

		/// <summary>
		/// Zooms the chart on mouse move.
		/// </summary>
		/// <param name="currentPosition">The new mouse position.</param>
		private void HandleZoom(Point currentPosition)
		{
			// zoom factor
			double z = Math.Exp((currentPosition.Y - lastMousePosition.Y) / 100);
			// The zoom is exponential in the vertical drag distance. Dragging 100 px down
			// multiplies Scale by e, about 2.718, and 100 px up multiplies it by about 0.368.
			// Equal drags up and down therefore cancel out. The coercion callback then keeps the
			// result between 1 and 1000.
			Scale *= z;
			RefreshViewport();
		}
		#endregion

        #region Event handling

        private void OnViewport3DControlSizeChanged(object sender, SizeChangedEventArgs e)
        {
			Rebuild(true, "OnViewport3DControlSizeChanged", this);
        }

        internal static void OnRebuildPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Chart3D chart = d as Chart3D;
            ChartPropertyMetadata metaData = e.Property.GetMetadata(d) as ChartPropertyMetadata;
            chart.OnRebuildPropertyChanged(metaData);
        }

        internal static void OnLightsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Chart3D chart = d as Chart3D;
            ObservableCollection<Light> oldLights = e.OldValue as ObservableCollection<Light>;
            if (oldLights != null)
                oldLights.CollectionChanged -= chart.Lights_CollectionChanged;
            // Removing before adding keeps the handler attached exactly once, even if the callback
            // runs again for the same collection.
            chart.Lights.CollectionChanged -= chart.Lights_CollectionChanged;
            chart.Lights.CollectionChanged += chart.Lights_CollectionChanged;
            chart.Lights_CollectionChanged(chart.Lights, null);
        }

        internal static void OnStaticLightsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Chart3D chart = d as Chart3D;
            ObservableCollection<Light> oldLights = e.OldValue as ObservableCollection<Light>;
            if (oldLights != null)
                oldLights.CollectionChanged -= chart.StaticLights_CollectionChanged;
            chart.StaticLights.CollectionChanged -= chart.StaticLights_CollectionChanged;
            chart.StaticLights.CollectionChanged += chart.StaticLights_CollectionChanged;
            chart.StaticLights_CollectionChanged(chart.StaticLights, null);
        }

        private void OnRebuildPropertyChanged(ChartPropertyMetadata metaData)
        {
            Rebuild(metaData.Rebuild, metaData.PropertyName, this);
        }

        internal void OnSeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The series handlers are attached to added items and detached from removed ones, so a
            // removed series no longer triggers rebuilds of this chart.
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    ChartSeries series = item as ChartSeries;
                    if (series != null)
                    {
                        series.DataChanged += OnSeriesDataChanged;
                        series.DataMinorChanged += OnSeriesDataMinorChanged;
                        series.AppearanceChanged += OnSeriesAppearanceChanged;
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    ChartSeries series = item as ChartSeries;
                    if (series != null)
                    {
                        series.DataChanged -= OnSeriesDataChanged;
                        series.DataMinorChanged -= OnSeriesDataMinorChanged;
                        series.AppearanceChanged -= OnSeriesAppearanceChanged;
                    }
                }
            }

            // Before the control is loaded, no rebuild happens. The template and the size change
            // will rebuild later.
            if (IsLoaded)
                UpdateChart();
        }

        internal void OnLegendsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Old legends are handled before new ones, so a replaced legend leaves the panel
            // before its successor is added.
            if (e.OldItems != null)
            {
                foreach (Legend item in e.OldItems)
                {
                    if (layoutPanel != null)
                        layoutPanel.Children.Remove(item);

                    item.ItemsSource = null;
                    item.AppearanceChanged -= OnLegendAppearanceChanged;
                }
            }

            if (e.NewItems != null)
            {
                foreach (Legend item in e.NewItems)
                {
                    if (layoutPanel != null)
                        layoutPanel.Children.Add(item);

                    if (item.Items.Count == 0)
                        item.ItemsSource = Series;

                    item.AppearanceChanged += OnLegendAppearanceChanged;
                }
            }
        }

        internal void OnSeriesDataChanged(object sender, EventArgs e)
        {
            // Data changes pass rebuild = false and appearance changes pass true. The series
            // builder gets the flag and the event name to decide how much to rebuild.
            Rebuild(false, "Chart_DataChanged", sender);
        }

        internal void OnSeriesDataMinorChanged(object sender, EventArgs e)
        {
            Rebuild(false, "Chart_DataMinorChanged", sender);
        }

        internal void OnSeriesAppearanceChanged(object sender, EventArgs e)
        {
            Rebuild(true, "Series_AppearanceChanged", sender);
        }

        internal void OnLegendAppearanceChanged(object sender, EventArgs e)
        {
            Rebuild(true, "Legend_AppearanceChanged", sender);
        }

        #endregion

        #region Internal

        internal bool AllowRebuild
        {
            get
            {
                // if internal stuff are in initialization state, 
                // if the control still isn't rendered on the screen or 
                // scale is too small the render of the model must be discarded
                return Viewport != null
                && !Initializing
                && Viewport.ActualWidth > 2
                && Viewport.ActualHeight > 2
                && this.Scale > 0;
            }
        }

        #endregion

		#region Helper code

		internal double GetEffectiveWidth()
		{
			// A pie model uses the larger of width and depth for both sizes, so its base stays
			// square. For example, a width of 80 with an unset depth gives 80.
			if (this is PieChart3D)
			{
				// NaN and infinite sizes fall back to 60 model units.
				double width = Double.IsNaN(ModelWidth) || double.IsInfinity(ModelWidth) ? 60 : ModelWidth;
				double depth = Double.IsNaN(ModelDepth) || double.IsInfinity(ModelDepth) ? 60 : ModelDepth;
				return Math.Max(width, depth);
			}

			return !Double.IsNaN(ModelWidth) && !double.IsInfinity(ModelWidth) ? ModelWidth : 60;
		}

		internal double GetEffectiveHeight()
		{
			return !double.IsNaN(ModelHeight) && !double.IsInfinity(ModelHeight) ? ModelHeight : 60;
		}

		internal double GetEffectiveDepth()
		{
			if (this is PieChart3D)
			{
				double width = Double.IsNaN(ModelWidth) || double.IsInfinity(ModelWidth) ? 60 : ModelWidth;
				double depth = Double.IsNaN(ModelDepth) || double.IsInfinity(ModelDepth) ? 60 : ModelDepth;
				return Math.Max(width, depth);
			}

			return !double.IsNaN(ModelDepth) && !double.IsInfinity(ModelDepth) ? ModelDepth : 60;
		}

		/// <summary>
		/// Rebuilds the chart model.
		/// </summary>
		/// <param name="rebuild">Indicates whether the chart needs rebuilding.</param>
		/// <param name="propertyName">The name of the property that changed.</param>
		/// <param name="sender">The source of the event.</param>
		internal virtual void Rebuild(bool rebuild, string propertyName, object sender)
		{
			if (!AllowRebuild)
				return;

			// The model is moved so that its centre sits at the origin, which makes rotation and
			// scaling pivot around the middle. For example, a 60-unit width gives OffsetX = -30.
			var tg = BaseVisual.Transform as TranslateTransform3D;
			tg.OffsetX = -(GetEffectiveWidth() / 2);
			tg.OffsetY = -(GetEffectiveHeight() / 2);
			tg.OffsetZ = -(GetEffectiveDepth() / 2);

			// Geometry is built first and the viewport is refreshed last, so labels, series and
			// legends are laid out against the current model.
			BuildGeometry();
			BuildLabels();
			BuildSeries(propertyName, rebuild);
			UpdateLegends();
			UpdateDataLabels(propertyName);
			RefreshViewport();
		}

		internal virtual void BuildGeometry()
		{
		}

		internal virtual void BuildLabels()
		{
		}

		/// <summary>
		/// Populates the chart model with the series.
		/// </summary>
		internal virtual void BuildSeries(string propertyName, bool rebuild)
		{
		}

		internal virtual void UpdateLegends()
		{
		}

		internal virtual void UpdateDataLabels(string propertyName)
		{
		}

		/// <summary>
		/// Updates the rendering of the chart in the 3D space.
		/// </summary>
		internal virtual void RefreshViewport()
		{
		}

		/// <summary>
		/// Adds two triangles to model.
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <param name="p3"></param>
		/// <param name="p4"></param>
		/// <param name="p5"></param>
		/// <param name="p6"></param>
		/// <param name="positions">The point collection where the points from the model are added.</param>
		/// <param name="indices"></param>
		/// <param name="textureCoords"></param>
		/// <param name="planeOrientation"></param>
		/// <param name="addedPositions"></param>
		internal void AddTwoTriangleSets(Point3D p1, Point3D p2, Point3D p3,
			Point3D p4, Point3D p5, Point3D p6,
			Point3DCollection positions,
			Int32Collection indices, PointCollection textureCoords,
			Orientation? planeOrientation, Dictionary<Point3D, int> addedPositions)
		{
			AddTriangles(p1, p2, p3, positions, indices, textureCoords, planeOrientation, addedPositions);
			AddTriangles(p4, p5, p6, positions, indices, textureCoords, planeOrientation, addedPositions);
		}

		/// <summary>
		/// Adds triangle to model.
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <param name="p3"></param>
		/// <param name="positions">The point collection where the points from the model are added.</param>
		/// <param name="indices"></param>
		/// <param name="textureCoords"></param>
		/// <param name="planeOrientation"></param>
		/// <param name="addedPositions"></param>
		internal void AddTriangles(Point3D p1, Point3D p2, Point3D p3,
			Point3DCollection positions,
			Int32Collection indices, PointCollection textureCoords,
			Orientation? planeOrientation, Dictionary<Point3D, int> addedPositions)
		{
			AddVertex(p1, positions, indices, textureCoords, planeOrientation, addedPositions);
			AddVertex(p2, positions, indices, textureCoords, planeOrientation, addedPositions);
			AddVertex(p3, positions, indices, textureCoords, planeOrientation, addedPositions);
		}

		internal void AddVertex(Point3D p, Point3DCollection positions,
			Int32Collection indices, PointCollection textureCoords,
			Orientation? planeOrientation,
			Dictionary<Point3D,int> addedPositions)
		{
			// With the shader effect and an index list, vertices are shared. A point already
			// emitted reuses its index, so a closed surface has one vertex per corner and can be
			// shaded smoothly. Sharing needs exact Point3D equality, which is why callers round
			// coordinates first.
			if (Effect3D == ChartEffect3D.ShaderEffect && indices != null)
			{
				if (addedPositions.ContainsKey(p))
				{
					indices.Add(addedPositions[p]);
				}
				else
				{
					positions.Add(p);
					// The new vertex is the last entry, so its index is Count - 1. For example,
					// after adding the eighth position, index 7 is stored and emitted.
					addedPositions[p] = positions.Count - 1;
					indices.Add(positions.Count - 1);

					// A texture coordinate is added only together with a new position, so both
					// lists stay the same length and matched by index.
					if (textureCoords != null)
						textureCoords.Add(ToPoint2D(planeOrientation, p));
				}
			}
			else
			{
				// In this path, no indices are written, even when an index list is given. Every
				// three consecutive positions then form one triangle, and shared corners are
				// repeated.
				positions.Add(p);

				if (textureCoords != null)
					textureCoords.Add(ToPoint2D(planeOrientation, p));
			}
		}

		internal Point ToPoint2D(Orientation? planeOrientation, Point3D p)
		{
			// A null orientation is treated like Vertical, so the texture is projected on X/Y.
			// Horizontal projects on X/Z.
			if (planeOrientation == null ||
				planeOrientation == Orientation.Vertical)
			{
				return new Point(p.X, p.Y);
			}
			else
			{
				return new Point(p.X, p.Z);
			}
		}

		internal MeshGeometry3D AddQuad(Point3D p1, Point3D p2, Point3D p3, Point3D p4,
			MeshGeometry3D mesh, Orientation planeOrientation)
		{
			mesh.Positions.Add(p1);
			mesh.Positions.Add(p2);
			mesh.Positions.Add(p3);
			mesh.Positions.Add(p4);

			// The four positions just added are referenced relative to the new Count. The
			// triangles are (0,1,2) and (2,3,0). For example, if Count is 8 after adding, the
			// indices are 4,5,6,6,7,4. The winding order decides which side is the front face.
			mesh.TriangleIndices.Add(mesh.Positions.Count - 4);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 3);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 2);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 2);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 1);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 4);

			// The texture coordinates are a planar projection of the corners, on X/Z for
			// Horizontal and on X/Y for Vertical. Any other orientation adds no coordinates.
			if (planeOrientation == Orientation.Horizontal)
			{
				mesh.TextureCoordinates.Add(new Point(p1.X, p1.Z));
				mesh.TextureCoordinates.Add(new Point(p2.X, p2.Z));
				mesh.TextureCoordinates.Add(new Point(p3.X, p3.Z));
				mesh.TextureCoordinates.Add(new Point(p4.X, p4.Z));
			}
			else if (planeOrientation == Orientation.Vertical)
			{
				mesh.TextureCoordinates.Add(new Point(p1.X, p1.Y));
				mesh.TextureCoordinates.Add(new Point(p2.X, p2.Y));
				mesh.TextureCoordinates.Add(new Point(p3.X, p3.Y));
				mesh.TextureCoordinates.Add(new Point(p4.X, p4.Y));
			}

			return mesh;
		}

		internal void AddExtrudedQuad(Point3D p1, Point3D p2, Point3D p3, Point3D p4,
			Point3DCollection positions,
			PointCollection textureCoords, Int32Collection indices,
			string direction, double barWidth, Dictionary<Point3D, int> addedPositions)
		{
			Point3D[] tmp = new Point3D[4];
			tmp[0] = FixPointRoundingErrors(p1);
			tmp[1] = FixPointRoundingErrors(p2);
			tmp[2] = FixPointRoundingErrors(p3);
			tmp[3] = FixPointRoundingErrors(p4);

			// The first face is wound p1, p2, p3, p4. The offset face below is wound p1, p4, p3,
			// p2, so it faces the opposite way and both caps of the extrusion point outward.
			AddTriangles(tmp[0], tmp[1], tmp[2], positions, indices, textureCoords, Orientation.Horizontal, addedPositions);
			AddTriangles(tmp[2], tmp[3], tmp[0], positions, indices, textureCoords, Orientation.Horizontal, addedPositions);

			if (direction == "X")
			{
				// Point3D is a value type, so shifting these parameters does not change the
				// caller's points. Only "X", "Y" and "Z" move the second face. Any other string
				// leaves it at the same place as the first.
				p1.X -= barWidth;
				p2.X -= barWidth;
				p3.X -= barWidth;
				p4.X -= barWidth;
			}

			if (direction == "Z")
			{
				p1.Z -= barWidth;
				p2.Z -= barWidth;
				p3.Z -= barWidth;
				p4.Z -= barWidth;
			}

			if (direction == "Y")
			{
				p1.Y -= barWidth;
				p2.Y -= barWidth;
				p3.Y -= barWidth;
				p4.Y -= barWidth;
			}

			tmp[0] = FixPointRoundingErrors(p1);
			tmp[1] = FixPointRoundingErrors(p2);
			tmp[2] = FixPointRoundingErrors(p3);
			tmp[3] = FixPointRoundingErrors(p4);

			AddTriangles(tmp[0], tmp[3], tmp[2], positions, indices, textureCoords, Orientation.Horizontal, addedPositions);
			AddTriangles(tmp[2], tmp[1], tmp[0], positions, indices, textureCoords, Orientation.Horizontal, addedPositions);
		}

		internal void AddQuadToMesh(Point3D p1, Point3D p2, Point3D p3, Point3D p4,
			Point3DCollection positions,
			PointCollection textureCoords, Int32Collection indices,
			Orientation planeOrientation)
		{
			AddRotatedQuadToMesh(p1, p2, p3, p4, positions, textureCoords, indices, planeOrientation,
				new Point3D(), 0, Orientation.Horizontal);
		}

		internal void AddRotatedQuadPoints(Point3D p1, Point3D p2, Point3D p3, Point3D p4,
			Point3DCollection positions,
			PointCollection textureCoords, Int32Collection indices,
			Orientation planeOrientation, Point3D cylinderAxisCenter, double cylinderRotationAngle,
			Orientation cylinderRotationPlane, Dictionary<Point3D, int> addedPositions)
		{
			// A rotation angle of 0 skips rotation. Points are still rounded before the two
			// triangles are added.
			if (cylinderRotationAngle != 0)
			{
				p1 = RotatePointInOrientation(p1, cylinderAxisCenter, cylinderRotationAngle,
					cylinderRotationPlane);
				p2 = RotatePointInOrientation(p2, cylinderAxisCenter, cylinderRotationAngle,
					cylinderRotationPlane);
				p3 = RotatePointInOrientation(p3, cylinderAxisCenter, cylinderRotationAngle,
					cylinderRotationPlane);
				p4 = RotatePointInOrientation(p4, cylinderAxisCenter, cylinderRotationAngle,
					cylinderRotationPlane);
			}

			p1 = FixPointRoundingErrors(p1);
			p2 = FixPointRoundingErrors(p2);
			p3 = FixPointRoundingErrors(p3);
			p4 = FixPointRoundingErrors(p4);

			// The quad is split along the p1-p3 diagonal into (p1,p2,p3) and (p3,p4,p1). Both
			// triangles keep the winding order of the input corners.
			AddTriangles(p1, p2, p3, positions, indices, textureCoords, planeOrientation, addedPositions);
			AddTriangles(p3, p4, p1, positions, indices, textureCoords, planeOrientation, addedPositions);
		}

		internal void AddQuadPoints(Point3D p1, Point3D p2, Point3D p3, Point3D p4,
			Point3DCollection positions,
			Int32Collection indices, PointCollection textureCoords,
			Orientation? planeOrientation, Dictionary<Point3D, int> addedPositions)
		{
			p1 = FixPointRoundingErrors(p1);
			p2 = FixPointRoundingErrors(p2);
			p3 = FixPointRoundingErrors(p3);
			p4 = FixPointRoundingErrors(p4);

			// The two triangles share the p1-p3 diagonal, with the same split as
			// AddRotatedQuadPoints.
			AddTwoTriangleSets(p1, p2, p3, p3, p4, p1, positions, indices, textureCoords,
				planeOrientation, addedPositions);
		}

		internal void AddRotatedQuadToMesh(Point3D p1, Point3D p2, Point3D p3, Point3D p4,
			Point3DCollection positions,
			PointCollection textureCoords, Int32Collection indices,
			Orientation planeOrientation,
			Point3D cylinderAxisCenter, double cylinderRotationAngle,
			Orientation cylinderRotationPlane)
		{
			if (cylinderRotationAngle != 0)
			{
				p1 = RotatePointInOrientation(p1, cylinderAxisCenter, cylinderRotationAngle,
					cylinderRotationPlane);
				p2 = RotatePointInOrientation(p2, cylinderAxisCenter, cylinderRotationAngle,
					cylinderRotationPlane);
				p3 = RotatePointInOrientation(p3, cylinderAxisCenter, cylinderRotationAngle,
					cylinderRotationPlane);
				p4 = RotatePointInOrientation(p4, cylinderAxisCenter, cylinderRotationAngle,
					cylinderRotationPlane);
			}

			p1 = FixPointRoundingErrors(p1);
			p2 = FixPointRoundingErrors(p2);
			p3 = FixPointRoundingErrors(p3);
			p4 = FixPointRoundingErrors(p4);

			// The four positions are always added. The index and texture lists are filled only
			// when they are given, so callers may pass null for either.
			positions.Add(p1);
			positions.Add(p2);
			positions.Add(p3);
			positions.Add(p4);

			if (indices != null)
			{
				indices.Add(positions.Count - 4);
				indices.Add(positions.Count - 3);
				indices.Add(positions.Count - 2);
				indices.Add(positions.Count - 2);
				indices.Add(positions.Count - 1);
				indices.Add(positions.Count - 4);
			}

			if (textureCoords != null)
			{
				if (planeOrientation == Orientation.Horizontal)
				{
					textureCoords.Add(new Point(p1.X, p1.Z));
					textureCoords.Add(new Point(p2.X, p2.Z));
					textureCoords.Add(new Point(p3.X, p3.Z));
					textureCoords.Add(new Point(p4.X, p4.Z));
				}
				else if (planeOrientation == Orientation.Vertical)
				{
					textureCoords.Add(new Point(p1.X, p1.Y));
					textureCoords.Add(new Point(p2.X, p2.Y));
					textureCoords.Add(new Point(p3.X, p3.Y));
					textureCoords.Add(new Point(p4.X, p4.Y));
				}
			}
		}

		internal void AddBeveledBox(Point3D p1, Point3D p2, Point3D p3, Point3D p4,
			Point3DCollection positions, PointCollection textureCoords,
			Int32Collection indices, Orientation planeOrientation,
			double barWidth, string direction, bool turnBottom)
		{
			double delta = barWidth;

			// The given quad is one face. The five AddQuadToMesh calls below add the offset face
			// and the four sides joining the two, which closes a box of depth barWidth along the
			// given direction.
			AddQuadToMesh(p1, p2, p3, p4, positions, textureCoords, indices, planeOrientation);

			if (direction == "X")
			{
				Point3D _p1 = new Point3D(p1.X - delta, p1.Y, p1.Z);
				Point3D _p2 = new Point3D(p2.X - delta, p2.Y, p2.Z);
				// With turnBottom, two of the offset corners are pulled back by the same delta
				// along a second axis, which slants the far face.
				if (turnBottom) _p2.Z -= delta;
				Point3D _p3 = new Point3D(p3.X - delta, p3.Y, p3.Z);
				if (turnBottom) _p3.Z -= delta;
				Point3D _p4 = new Point3D(p4.X - delta, p4.Y, p4.Z);

				AddQuadToMesh(_p1, _p4, _p3, _p2, positions, textureCoords, indices, planeOrientation);
				AddQuadToMesh(_p1, p1, p4, _p4, positions, textureCoords, indices, planeOrientation);
				AddQuadToMesh(_p2, _p3, p3, p2, positions, textureCoords, indices, planeOrientation);
				AddQuadToMesh(p1, _p1, _p2, p2, positions, textureCoords, indices, planeOrientation);
				AddQuadToMesh(p4, p3, _p3, _p4, positions, textureCoords, indices, planeOrientation);
			}

			if (direction == "Z")
			{
				Point3D _p1 = new Point3D(p1.X, p1.Y, p1.Z - delta);
				if (turnBottom) _p1.X -= delta;
				Point3D _p2 = new Point3D(p2.X, p2.Y, p2.Z - delta);
				Point3D _p3 = new Point3D(p3.X, p3.Y, p3.Z - delta);
				Point3D _p4 = new Point3D(p4.X, p4.Y, p4.Z - delta);
				if (turnBottom) _p4.X -= delta;

				AddQuadToMesh(_p1, _p4, _p3, _p2, positions, textureCoords, indices, planeOrientation);
				AddQuadToMesh(p2, _p2, _p3, p3, positions, textureCoords, indices, planeOrientation);
				AddQuadToMesh(p1, p4, _p4, _p1, positions, textureCoords, indices, planeOrientation);
				AddQuadToMesh(p1, _p1, _p2, p2, positions, textureCoords, indices, planeOrientation);
				AddQuadToMesh(p4, p3, _p3, _p4, positions, textureCoords, indices, planeOrientation);
			}

			if (direction == "Y")
			{
				Point3D _p1 = new Point3D(p1.X, p1.Y - delta, p1.Z);
				Point3D _p2 = new Point3D(p2.X, p2.Y - delta, p2.Z);
				Point3D _p3 = new Point3D(p3.X, p3.Y - delta, p3.Z);
				Point3D _p4 = new Point3D(p4.X, p4.Y - delta, p4.Z);

				AddQuadToMesh(_p1, _p4, _p3, _p2, positions, textureCoords, indices, planeOrientation);
				AddQuadToMesh(_p1, _p2, p2, p1, positions, textureCoords, indices, planeOrientation);
				AddQuadToMesh(p2, _p2, _p3, p3, positions, textureCoords, indices, planeOrientation);
				AddQuadToMesh(_p4, p4, p3, _p3, positions, textureCoords, indices, planeOrientation);
				AddQuadToMesh(_p1, p1, p4, _p4, positions, textureCoords, indices, planeOrientation);
			}
		}

		internal MeshGeometry3D AddBeveledBoxMesh(Point3D p1, Point3D p2, Point3D p3, Point3D p4,
			MeshGeometry3D mesh, Orientation planeOrientation,
			double barWidth, string direction, bool turnBottom)
		{
			double delta = barWidth;

			// Same box layout as AddBeveledBox, written straight into a MeshGeometry3D through
			// AddQuad. The same mesh instance is returned.
			mesh = AddQuad(p1, p2, p3, p4, mesh, planeOrientation);

			if (direction == "X")
			{
				Point3D _p1 = new Point3D(p1.X - delta, p1.Y, p1.Z);
				Point3D _p2 = new Point3D(p2.X - delta, p2.Y, p2.Z);
				if (turnBottom) _p2.Z -= delta;
				Point3D _p3 = new Point3D(p3.X - delta, p3.Y, p3.Z);
				if (turnBottom) _p3.Z -= delta;
				Point3D _p4 = new Point3D(p4.X - delta, p4.Y, p4.Z);

				mesh = AddQuad(_p1, _p4, _p3, _p2, mesh, planeOrientation);
				mesh = AddQuad(_p1, p1, p4, _p4, mesh, planeOrientation);
				mesh = AddQuad(_p2, _p3, p3, p2, mesh, planeOrientation);
				mesh = AddQuad(p1, _p1, _p2, p2, mesh, planeOrientation);
				mesh = AddQuad(p4, p3, _p3, _p4, mesh, planeOrientation);
			}

			if (direction == "Z")
			{
				Point3D _p1 = new Point3D(p1.X, p1.Y, p1.Z - delta);
				if (turnBottom) _p1.X -= delta;
				Point3D _p2 = new Point3D(p2.X, p2.Y, p2.Z - delta);
				Point3D _p3 = new Point3D(p3.X, p3.Y, p3.Z - delta);
				Point3D _p4 = new Point3D(p4.X, p4.Y, p4.Z - delta);
				if (turnBottom) _p4.X -= delta;

				mesh = AddQuad(_p1, _p4, _p3, _p2, mesh, planeOrientation);
				mesh = AddQuad(p2, _p2, _p3, p3, mesh, planeOrientation);
				mesh = AddQuad(p1, p4, _p4, _p1, mesh, planeOrientation);
				mesh = AddQuad(p1, _p1, _p2, p2, mesh, planeOrientation);
				mesh = AddQuad(p4, p3, _p3, _p4, mesh, planeOrientation);
			}

			if (direction == "Y")
			{
				Point3D _p1 = new Point3D(p1.X, p1.Y - delta, p1.Z);
				Point3D _p2 = new Point3D(p2.X, p2.Y - delta, p2.Z);
				Point3D _p3 = new Point3D(p3.X, p3.Y - delta, p3.Z);
				Point3D _p4 = new Point3D(p4.X, p4.Y - delta, p4.Z);

				mesh = AddQuad(_p1, _p4, _p3, _p2, mesh, planeOrientation);
				mesh = AddQuad(_p1, _p2, p2, p1, mesh, planeOrientation);
				mesh = AddQuad(p2, _p2, _p3, p3, mesh, planeOrientation);
				mesh = AddQuad(_p4, p4, p3, _p3, mesh, planeOrientation);
				mesh = AddQuad(_p1, p1, p4, _p4, mesh, planeOrientation);
			}

			return mesh;
		}

		/// <summary>
		/// Adds a cylinder segment with optionally rounded corners to the model.
		/// </summary>
		internal void AddRoundedCylinder(object bar, Point3D axisCenter,
			double startAngle, double sweepAngle, double rotationAngle,
			double radius, RoundCornerType corners, double cornerSize,
			double indent, double barWidth, double roundFrequency,
			bool drawEnds, bool drawCaps,
			Orientation planeOrientation,
			Point3DCollection positions,
			PointCollection textureCoords,
			Int32Collection indices,
			Dictionary<Point3D, int> addedPositions)
		{
			Orientation backPlane = planeOrientation == Orientation.Horizontal ?
				Orientation.Vertical : Orientation.Horizontal;

			// A corner radius is used only when corners are requested and positive. It is capped
			// at half the bar width so the top and bottom corners never overlap. For example, with
			// cornerSize 8 and barWidth 10, the corner radius becomes 5.
			cornerSize = cornerSize <= 0 || corners == RoundCornerType.None ? 0 :
				Math.Min(cornerSize, barWidth / 2);

			// The outer radius must hold the corner, and the inner radius (indent) must leave room
			// for it. For example, with radius 10 and cornerSize 3, an indent of 9 is reduced to
			// 7.
			radius = Math.Max(radius, cornerSize);
			indent = Math.Min(indent, radius - cornerSize);

			double t = sweepAngle / 360;

			// The number of segments follows the arc length divided by roundFrequency, and is at
			// least 1. For example, radius 10, sweep 90 and roundFrequency 1 give an arc of about
			// 15.7, so 15 segments and 16 rows of points.
			int frequency = Math.Max((int)((2 * Math.PI * radius * t) / roundFrequency), 1);

			// The second dimension holds two rings: j = 0 at the base and j = 1 at base +
			// barWidth. The inner ring out_p exists only when indent > 0.
			Point3D[,] in_p = new Point3D[frequency + 1, 2];
			Point3D[,] out_p = indent > 0 ? new Point3D[frequency + 1, 2] : new Point3D[0, 0];
			Point3D[,] out_t = new Point3D[0, 0];
			Point3D[,] out_b = new Point3D[0, 0];
			int cornerFrequency = 0;
			double cornerAngle = 90;

			if (corners != RoundCornerType.None)
			{
				t = cornerAngle / 360;
				// The corner arcs are a quarter circle, sampled the same way. For example,
				// cornerSize 2 with roundFrequency 1 gives an arc of about 3.14, so 3 steps.
				cornerFrequency = Math.Max((int)((2 * Math.PI * cornerSize * t) / roundFrequency), 1);

				if (corners == RoundCornerType.Top || corners == RoundCornerType.All)
				{
					out_t = new Point3D[frequency + 1, cornerFrequency + 1];
				}

				if (corners == RoundCornerType.Bottom || corners == RoundCornerType.All)
				{
					out_b = new Point3D[frequency + 1, cornerFrequency + 1];
				}
			}

			// When any corner array exists, its first length is frequency + 1, the same as in_p.
			// The loops below rely on this when they index in_p and out_p with the same i.
			int circleIs = Math.Max(out_t.GetLength(0), out_b.GetLength(0));
			int circleJs = Math.Max(out_t.GetLength(1), out_b.GetLength(1));
			// hasInnerCircle means the top-corner array was allocated, and hasBottomCircle means
			// the bottom-corner array was.
			bool hasInnerCircle = out_t.GetLength(0) > 0;
			bool hasBottomCircle = out_b.GetLength(0) > 0;

			if (planeOrientation == Orientation.Horizontal)
			{
				// main circle x/y
				for (int i = 0; i < in_p.GetLength(0); i++)
				{
					double angle = startAngle + ((sweepAngle / frequency) * i);

					for (int j = 0; j < in_p.GetLength(1); j++)
					{
						Point3D p1 = new Point3D(axisCenter.X, axisCenter.Y + j * barWidth, axisCenter.Z);
						Point3D p2 = new Point3D(axisCenter.X - radius, axisCenter.Y + j * barWidth, axisCenter.Z);

						// make room for the rounded corners
						if (corners != RoundCornerType.None)
						{
							// The base and top rings are moved inward by the corner radius so that
							// the corner arcs can join them to the flat caps.
							if (j == 0 && (corners == RoundCornerType.All || corners == RoundCornerType.Bottom))
							{
								p1.Y += cornerSize;
								p2.Y += cornerSize;
							}
							else if (j == in_p.GetLength(1) - 1 &&
								(corners == RoundCornerType.All || corners == RoundCornerType.Top))
							{
								p1.Y -= cornerSize;
								p2.Y -= cornerSize;
							}
						}

						in_p[i, j] = RotatePointInOrientation(p2, p1, angle, planeOrientation);

						if (indent > 0)
						{
							p1 = new Point3D(axisCenter.X, axisCenter.Y + j * barWidth, axisCenter.Z);
							p2 = new Point3D(axisCenter.X - indent, axisCenter.Y + j * barWidth, axisCenter.Z);
							out_p[i, j] = RotatePointInOrientation(p2, p1, angle, planeOrientation);
						}
					}
				}

				// corners
				if (corners != RoundCornerType.None)
				{
					for (int i = 0; i < circleIs; i++)
					{
						double angle = startAngle + ((sweepAngle / frequency) * i);

						// The corners are computed from the top ring when top corners exist, and
						// otherwise from the base ring. The other side is mirrored from these.
						Point3D center = corners == RoundCornerType.Top || corners == RoundCornerType.All ?
							in_p[i, 1] : in_p[i, 0];

						for (int j = 0; j < circleJs; j++)
						{
							Point3D p = new Point3D(center.X - cornerSize, center.Y, center.Z);

							if (corners == RoundCornerType.Top || corners == RoundCornerType.All)
							{
								// The corner arc turns in the back plane. Its sign is opposite to
								// the bottom case, so each arc bends toward its own cap.
								p = RotatePointInOrientation(p, center, cornerAngle / cornerFrequency * j, backPlane);
							}
							else
							{
								p = RotatePointInOrientation(p, center, -(cornerAngle / cornerFrequency * j), backPlane);
							}

							p.X += cornerSize;
							p = RotatePointInOrientation(p, center, angle, planeOrientation);

							if (corners == RoundCornerType.Top || corners == RoundCornerType.All)
							{
								if (hasInnerCircle)
								{
									out_t[i, j] = p;
								}

								if (hasBottomCircle)
								{
									// The bottom corners are the top ones mirrored about the bar's
									// mid-height. Written out, y' = 2 * (axisCenter.Y + barWidth /
									// 2) - p.Y. For example, with axisCenter.Y = 0 and barWidth =
									// 10, a point at 9 maps to 1.
									double wly = barWidth + axisCenter.Y - p.Y;
									out_b[i, j] = new Point3D(p.X, p.Y - barWidth + (wly * 2), p.Z);
								}
							}
							else
							{
								if (hasBottomCircle)
								{
									out_b[i, j] = p;
								}

								if (hasInnerCircle)
								{
									// This is the same mid-height mirror, used when the bottom
									// corners were computed first.
									double wly = p.Y - axisCenter.Y;
									out_t[i, j] = new Point3D(p.X, p.Y + barWidth - (wly * 2), p.Z);
								}
							}
						}
					}
				}
			}
			else if (planeOrientation == Orientation.Vertical)
			{
				// main circle y/z
				for (int i = 0; i < in_p.GetLength(0); i++)
				{
					double angle = startAngle + ((sweepAngle / frequency) * i);

					for (int j = 0; j < in_p.GetLength(1); j++)
					{
						Point3D p1 = new Point3D(axisCenter.X, axisCenter.Y,
							axisCenter.Z + j * barWidth);
						Point3D p2 = new Point3D(axisCenter.X - radius, axisCenter.Y,
							axisCenter.Z + j * barWidth);

						// make room for the rounded corners
						if (corners != RoundCornerType.None)
						{
							if (j == 0 && (corners == RoundCornerType.All || corners == RoundCornerType.Bottom))
							{
								p1.Z += cornerSize;
								p2.Z += cornerSize;
							}
							else if (j == in_p.GetLength(1) - 1 &&
								(corners == RoundCornerType.All || corners == RoundCornerType.Top))
							{
								p1.Z -= cornerSize;
								p2.Z -= cornerSize;
							}
						}

						in_p[i, j] = RotatePointInOrientation(p2, p1, angle, planeOrientation);

						if (indent > 0)
						{
							p1 = new Point3D(axisCenter.X, axisCenter.Y,
								axisCenter.Z + j * barWidth);
							p2 = new Point3D(axisCenter.X - indent, axisCenter.Y,
								axisCenter.Z + j * barWidth);
							out_p[i, j] = RotatePointInOrientation(p2, p1, angle, planeOrientation);
						}
					}
				}

				// corners
				if (corners != RoundCornerType.None)
				{
					for (int i = 0; i < circleIs; i++)
					{
						double angle = startAngle + ((sweepAngle / frequency) * i);

						Point3D center = corners == RoundCornerType.Top || corners == RoundCornerType.All ?
							in_p[i, 1] : in_p[i, 0];

						for (int j = 0; j < circleJs; j++)
						{
							Point3D p = new Point3D(center.X - cornerSize, center.Y, center.Z);

							if (corners == RoundCornerType.Top || corners == RoundCornerType.All)
							{
								// In this orientation, the back plane is Horizontal, so the arc
								// signs are the reverse of the Horizontal branch. This keeps the
								// arcs bending toward the caps.
								p = RotatePointInOrientation(p, center, -(cornerAngle / cornerFrequency * j), backPlane);
							}
							else
							{
								p = RotatePointInOrientation(p, center, cornerAngle / cornerFrequency * j, backPlane);
							}

							p.X += cornerSize;
							p = RotatePointInOrientation(p, center, angle, planeOrientation);

							if (corners == RoundCornerType.Top || corners == RoundCornerType.All)
							{
								if (hasInnerCircle)
								{
									out_t[i, j] = p;
								}

								if (hasBottomCircle)
								{
									double wlz = barWidth + axisCenter.Z - p.Z;
									out_b[i, j] = new Point3D(p.X, p.Y, p.Z - barWidth + (wlz * 2));
								}
							}
							else
							{
								if (hasBottomCircle)
								{
									out_b[i, j] = p;
								}

								if (hasInnerCircle)
								{
									double wlz = p.Z - axisCenter.Z;
									out_t[i, j] = new Point3D(p.X, p.Y, p.Z + barWidth - (wlz * 2));
								}
							}
						}
					}
				}
			}

			Point3D pp1 = new Point3D();
			Point3D pp2 = new Point3D();
			Point3D pp3 = new Point3D();
			Point3D pp4 = new Point3D();

			int iL = in_p.GetLength(0) - 1;
			int jL = in_p.GetLength(1) - 1;

			// Each cell between neighbouring rows and the two rings forms one quad of the outer
			// wall. Every quad then gets the whole segment rotation around axisCenter.
			for (int i = 0; i < iL; i++)
			{
				for (int j = 0; j < jL; j++)
				{
					pp1 = in_p[i, j];
					pp2 = in_p[i, j + 1];
					pp3 = in_p[i + 1, j + 1];
					pp4 = in_p[i + 1, j];

					AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
						Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);

					if (out_p.GetLength(0) > 0)
					{
						pp1 = out_p[i, j];
						pp2 = out_p[i + 1, j];
						pp3 = out_p[i + 1, j + 1];
						pp4 = out_p[i, j + 1];

						// The inner wall is stretched back over the space the corners took from
						// the outer rings. This happens only on the sides without rounded corners,
						// so the inner wall reaches the flat cap there.
						if (planeOrientation == Orientation.Horizontal)
						{
							if (corners != RoundCornerType.Top)
							{
								pp1.Y += cornerSize;
								pp2.Y += cornerSize;
							}

							if (corners != RoundCornerType.Bottom)
							{
								pp3.Y -= cornerSize;
								pp4.Y -= cornerSize;
							}
						}
						else
						{
							if (corners != RoundCornerType.Top)
							{
								pp1.Z += cornerSize;
								pp2.Z += cornerSize;
							}

							if (corners != RoundCornerType.Bottom)
							{
								pp3.Z -= cornerSize;
								pp4.Z -= cornerSize;
							}
						}

						AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
							Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);
					}

					if (drawCaps)
					{
						// A flat top cap is drawn here only when there are no top corners. It fans
						// from the outer ring to the centre line, or to the inner ring when
						// indented. With top corners, the cap is drawn from the corner loop
						// instead.
						if (out_t.GetLength(0) == 0)
						{
							Point3D c = planeOrientation == Orientation.Horizontal ?
								new Point3D(axisCenter.X, axisCenter.Y + barWidth, axisCenter.Z) :
								new Point3D(axisCenter.X, axisCenter.Y, axisCenter.Z + barWidth);

							Point3D cO = c;

							if (indent > 0)
							{
								c = out_p[i, 1];
								cO = out_p[i + 1, 1];
							}

							pp1 = in_p[i + 1, 1];
							pp2 = in_p[i, 1];
							pp3 = c;
							pp4 = cO;
							AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
								Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);
						}

						// This is the flat base cap when there are no bottom corners. It is wound
						// the other way from the top cap so that it faces outward.
						if (out_b.GetLength(0) == 0)
						{
							Point3D c = axisCenter;
							Point3D cO = axisCenter;

							if (indent > 0)
							{
								c = out_p[i + 1, 0];
								cO = out_p[i, 0];
							}

							pp1 = in_p[i + 1, 0];
							pp2 = c;
							pp3 = cO;
							pp4 = in_p[i, 0];
							AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
								Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);
						}
					}
				}
			}

			// fill top corners
			if (corners == RoundCornerType.Top || corners == RoundCornerType.All)
			{
				iL = out_t.GetLength(0) - 1;
				jL = out_t.GetLength(1) - 1;

				for (int i = 0; i < iL; i++)
				{
					for (int j = 0; j < jL; j++)
					{
						pp1 = out_t[i, j];
						pp2 = out_t[i, j + 1];
						pp3 = out_t[i + 1, j + 1];
						pp4 = out_t[i + 1, j];

						AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
							Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);

						if (indent > 0)
						{
							if (planeOrientation == Orientation.Horizontal)
							{
								pp1 = new Point3D(out_p[i, 1].X, out_t[i, j + 1].Y, out_p[i, 1].Z);
								pp2 = new Point3D(out_p[i, 1].X, out_t[i, j].Y, out_p[i, 1].Z);
								pp3 = new Point3D(out_p[i + 1, 1].X, out_t[i + 1, j].Y, out_p[i + 1, 1].Z);
								pp4 = new Point3D(out_p[i + 1, 1].X, out_t[i + 1, j + 1].Y, out_p[i + 1, 1].Z);
							}
							else
							{
								pp1 = new Point3D(out_p[i, 1].X, out_p[i, 1].Y, out_t[i, j + 1].Z);
								pp2 = new Point3D(out_p[i, 1].X, out_p[i, 1].Y, out_t[i, j].Z);
								pp3 = new Point3D(out_p[i + 1, 1].X, out_p[i + 1, 1].Y, out_t[i + 1, j].Z);
								pp4 = new Point3D(out_p[i + 1, 1].X, out_p[i + 1, 1].Y, out_t[i + 1, j + 1].Z);
							}

							AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
								Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);
						}

						// The ends are closed only once per corner band (i == 0), at the first row
						// (k = 0) and the last row (k = 1). The two ends use opposite winding
						// because they face opposite ways.
						if (drawEnds && i == 0)
						{
							for (int k = 0; k < 2; k++)
							{
								int icP = k == 0 ? 0 : out_t.GetLength(0) - 1;

								pp1 = out_t[icP, j + 1];
								pp2 = out_t[icP, j];

								if (planeOrientation == Orientation.Horizontal)
								{
									pp3 = new Point3D(axisCenter.X, out_t[icP, j].Y, axisCenter.Z);
									pp4 = new Point3D(axisCenter.X, out_t[icP, j + 1].Y, axisCenter.Z);

									if (indent > 0)
									{
										pp3 = new Point3D(out_p[icP, 0].X, out_t[icP, j].Y, out_p[icP, 0].Z);
										pp4 = new Point3D(out_p[icP, 0].X, out_t[icP, j + 1].Y, out_p[icP, 0].Z);
									}
								}
								else
								{
									pp3 = new Point3D(axisCenter.X, axisCenter.Y, out_t[icP, j].Z);
									pp4 = new Point3D(axisCenter.X, axisCenter.Y, out_t[icP, j + 1].Z);

									if (indent > 0)
									{
										pp3 = new Point3D(out_p[icP, 0].X, out_p[icP, 0].Y, out_t[icP, j].Z);
										pp4 = new Point3D(out_p[icP, 0].X, out_p[icP, 0].Y, out_t[icP, j + 1].Z);
									}
								}

								if (icP != 0)
								{
									AddRotatedQuadPoints(pp1, pp4, pp3, pp2, positions, textureCoords, indices,
										Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);
								}
								else
								{
									AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
										Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);
								}
							}
						}

						// The cap attaches to the innermost step of the corner arc, which is the
						// last j cell.
						if (drawCaps && j == out_t.GetLength(1) - 2)
						{
							Point3D c = planeOrientation == Orientation.Horizontal ?
								new Point3D(axisCenter.X, axisCenter.Y + barWidth, axisCenter.Z) :
								new Point3D(axisCenter.X, axisCenter.Y, axisCenter.Z + barWidth);
							Point3D cO = c;

							if (indent > 0)
							{
								c = out_p[i, 1];
								cO = out_p[i + 1, 1];
							}

							pp1 = out_t[i + 1, j + 1];
							pp2 = out_t[i, j + 1];
							pp3 = c;
							pp4 = cO;

							AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
								Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);
						}
					}
				}
			}

			// fill bottom corners
			if (corners == RoundCornerType.Bottom || corners == RoundCornerType.All)
			{
				iL = out_b.GetLength(0) - 1;
				jL = out_b.GetLength(1) - 1;

				for (int i = 0; i < iL; i++)
				{
					for (int j = 0; j < jL; j++)
					{
						pp1 = out_b[i, j];
						pp2 = out_b[i + 1, j];
						pp3 = out_b[i + 1, j + 1];
						pp4 = out_b[i, j + 1];

						AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
							Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);

						if (indent > 0)
						{
							if (planeOrientation == Orientation.Horizontal)
							{
								pp1 = new Point3D(out_p[i, 1].X, out_b[i, j + 1].Y, out_p[i, 1].Z);
								pp2 = new Point3D(out_p[i + 1, 1].X, out_b[i + 1, j + 1].Y, out_p[i + 1, 1].Z);
								pp3 = new Point3D(out_p[i + 1, 1].X, out_b[i + 1, j].Y, out_p[i + 1, 1].Z);
								pp4 = new Point3D(out_p[i, 1].X, out_b[i, j].Y, out_p[i, 1].Z);
							}
							else
							{
								pp1 = new Point3D(out_p[i, 1].X, out_p[i, 1].Y, out_b[i, j + 1].Z);
								pp2 = new Point3D(out_p[i + 1, 1].X, out_p[i + 1, 1].Y, out_b[i + 1, j + 1].Z);
								pp3 = new Point3D(out_p[i + 1, 1].X, out_p[i + 1, 1].Y, out_b[i + 1, j].Z);
								pp4 = new Point3D(out_p[i, 1].X, out_p[i, 1].Y, out_b[i, j].Z);
							}

							AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
								Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);
						}

						if (drawEnds && i == 0)
						{
							for (int k = 0; k < 2; k++)
							{
								int icP = k == 0 ? 0 : out_b.GetLength(0) - 1;

								pp1 = out_b[icP, j + 1];
								pp2 = out_b[icP, j];

								if (planeOrientation == Orientation.Horizontal)
								{
									pp3 = new Point3D(axisCenter.X, out_b[icP, j].Y, axisCenter.Z);
									pp4 = new Point3D(axisCenter.X, out_b[icP, j + 1].Y, axisCenter.Z);

									if (indent > 0)
									{
										pp3 = new Point3D(out_p[icP, 0].X, out_b[icP, j].Y, out_p[icP, 0].Z);
										pp4 = new Point3D(out_p[icP, 0].X, out_b[icP, j + 1].Y, out_p[icP, 0].Z);
									}
								}
								else
								{
									pp3 = new Point3D(axisCenter.X, axisCenter.Y, out_b[icP, j].Z);
									pp4 = new Point3D(axisCenter.X, axisCenter.Y, out_b[icP, j + 1].Z);

									if (indent > 0)
									{
										pp3 = new Point3D(out_p[icP, 0].X, out_p[icP, 0].Y, out_b[icP, j].Z);
										pp4 = new Point3D(out_p[icP, 0].X, out_p[icP, 0].Y, out_b[icP, j + 1].Z);
									}
								}

								if (icP == 0)
								{
									AddRotatedQuadPoints(pp1, pp4, pp3, pp2, positions, textureCoords, indices,
										Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);
								}
								else
								{
									AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
										Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);
								}
							}
						}

						// This base cap attaches to the last step of the bottom corner arc.
						if (drawCaps && j == out_b.GetLength(1) - 2)
						{
							Point3D c = axisCenter;
							Point3D cO = axisCenter;

							if (indent > 0)
							{
								c = out_p[i + 1, 0];
								cO = out_p[i, 0];
							}

							pp1 = out_b[i + 1, j + 1];
							pp2 = c;
							pp3 = cO;
							pp4 = out_b[i, j + 1];

							AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
								Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);
						}
					}
				}
			}

			// close the start and end sides of the segment
			if (drawEnds)
			{
				int last = in_p.GetLength(0) - 1;

				// With rounded corners, the end faces span only the straight part between the two
				// rings. The corner bands close their own ends above.
				if (corners != RoundCornerType.None)
				{
					if (planeOrientation == Orientation.Horizontal)
					{
						pp1 = in_p[0, 0];
						pp2 = new Point3D(axisCenter.X, in_p[0, 0].Y, axisCenter.Z);

						if (indent > 0)
						{
							pp2 = new Point3D(out_p[0, 0].X, in_p[0, 0].Y, out_p[0, 0].Z);
						}

						pp3 = new Point3D(axisCenter.X, in_p[0, 1].Y, axisCenter.Z);

						if (indent > 0)
						{
							pp3 = new Point3D(out_p[0, 1].X, in_p[0, 1].Y, out_p[0, 1].Z);
						}

						pp4 = in_p[0, 1];

						AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
							Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);

						pp1 = new Point3D(axisCenter.X, in_p[0, 1].Y, axisCenter.Z);

						if (indent > 0)
						{
							pp1 = new Point3D(out_p[last, 1].X, in_p[0, 1].Y, out_p[last, 1].Z);
						}

						pp2 = new Point3D(axisCenter.X, in_p[0, 0].Y, axisCenter.Z);

						if (indent > 0)
						{
							pp2 = new Point3D(out_p[last, 0].X, in_p[0, 0].Y, out_p[last, 0].Z);
						}

						pp3 = in_p[last, 0];
						pp4 = in_p[last, 1];

						AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
							Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);
					}
					else
					{
						pp1 = in_p[0, 0];
						pp2 = new Point3D(axisCenter.X, axisCenter.Y, in_p[0, 0].Z);

						if (indent > 0)
						{
							pp2 = new Point3D(out_p[0, 0].X, out_p[0, 0].Y, in_p[0, 0].Z);
						}

						pp3 = new Point3D(axisCenter.X, axisCenter.Y, in_p[0, 1].Z);

						if (indent > 0)
						{
							pp3 = new Point3D(out_p[0, 1].X, out_p[0, 1].Y, in_p[0, 1].Z);
						}

						pp4 = in_p[0, 1];

						AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
							Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);

						pp1 = new Point3D(axisCenter.X, axisCenter.Y, in_p[0, 1].Z);

						if (indent > 0)
						{
							pp1 = new Point3D(out_p[last, 1].X, out_p[last, 1].Y, in_p[0, 1].Z);
						}

						pp2 = new Point3D(axisCenter.X, axisCenter.Y, in_p[0, 0].Z);

						if (indent > 0)
						{
							pp2 = new Point3D(out_p[last, 0].X, out_p[last, 0].Y, in_p[0, 0].Z);
						}

						pp3 = in_p[last, 0];
						pp4 = in_p[last, 1];

						AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
							Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);
					}
				}
				else
				{
					// Without corners, each end is one quad from the outer edge to the centre
					// line, or to the inner ring when indented.
					pp1 = in_p[0, 0];
					pp2 = axisCenter;

					if (indent > 0)
						pp2 = out_p[0, 0];

					if (planeOrientation == Orientation.Horizontal)
						pp3 = new Point3D(axisCenter.X, axisCenter.Y + barWidth, axisCenter.Z);
					else
						pp3 = new Point3D(axisCenter.X, axisCenter.Y, axisCenter.Z + barWidth);

					if (indent > 0)
						pp3 = out_p[0, 1];

					pp4 = in_p[0, 1];

					AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
						Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);

					if (planeOrientation == Orientation.Horizontal)
						pp1 = new Point3D(axisCenter.X, axisCenter.Y + barWidth, axisCenter.Z);
					else
						pp1 = new Point3D(axisCenter.X, axisCenter.Y, axisCenter.Z + barWidth);

					if (indent > 0)
						pp1 = out_p[last, 1];

					pp2 = axisCenter;

					if (indent > 0)
						pp2 = out_p[last, 0];

					pp3 = in_p[last, 0];
					pp4 = in_p[last, 1];

					AddRotatedQuadPoints(pp1, pp2, pp3, pp4, positions, textureCoords, indices,
						Orientation.Vertical, axisCenter, rotationAngle, backPlane, addedPositions);
				}
			}
		}

		internal Point3D RotatePointAroundAxis(Point3D p,
			Point3D axis, double angle, string plane)
		{
			Vector3D vector = new Vector3D();

			if (plane == StringResources.GetResource(11976))
			{
				vector = new Vector3D(0, 1, 0);
			}
			else if (plane == StringResources.GetResource(12003))
			{
				vector = new Vector3D(0, 0, 1);
			}
			else if (plane == StringResources.GetResource(11956))
			{
				vector = new Vector3D(1, 0, 0);
			}

			// The angle is negated, matching RotatePointInOrientation. The matrix is reset after
			// use because the field is shared by the rotation helpers.
			var q = new Quaternion(vector, -angle);
			matrix = new Matrix3D();

			matrix.RotateAt(q, axis);

			p = matrix.Transform(p);
			matrix.SetIdentity();

			return p;
		}

		internal Point3D RotatePointToPlane(Point3D p, Point3D axis, Point3D p2)
		{
			return RotatePointByAngleToPlane(p, axis, p2, double.NaN);
		}

		internal Point3D RotatePointByAngleToPlane(Point3D p, Point3D axis, Point3D p2, double angle)
		{
			Vector3D normal = new Vector3D(p2.X - axis.X, p2.Y - axis.Y, p2.Z - axis.Z);
			Vector3D toPoint = new Vector3D(p.X - axis.X, p.Y - axis.Y, p.Z - axis.Z);
			Vector3D vector = Vector3D.CrossProduct(normal, toPoint);

			// A zero cross product means the two directions are collinear, so there is no unique
			// axis. The point is returned unchanged.
			if (vector.X == 0 && vector.Y == 0 && vector.Z == 0)
				return p;

			// A NaN angle means the point is turned by the full angle between the two directions,
			// onto the line from axis to p2.
			double _angle = double.IsNaN(angle) ? -Vector3D.AngleBetween(normal, toPoint) : angle;
			var q = new Quaternion(vector, _angle);
			matrix = new Matrix3D();
			matrix.RotateAt(q, axis);
			p = matrix.Transform(p);
			matrix.SetIdentity();

			return p;
		}

		internal Point3D RotatePointInOrientation(Point3D p,
			Point3D axis, double angle, Orientation plane)
		{
			// Horizontal rotates about Y and Vertical about Z. No other axis is possible here.
			Vector3D vector = plane == Orientation.Horizontal ?
				new Vector3D(0, 1, 0) : new Vector3D(0, 0, 1);

			var q = new Quaternion(vector, -angle);
			matrix = new Matrix3D();
			matrix.RotateAt(q, axis);
			p = matrix.Transform(p);
			matrix.SetIdentity();

			return p;
		}

		internal Point RotatePoint2D(Point p, Point c, double angle, SweepDirection sweep)
		{
			if (sweep == SweepDirection.Clockwise)
			{
				// matrix2D is applied and then reset to identity, so each call starts from a clean
				// matrix. Clockwise uses the angle as given and counter-clockwise negates it.
				matrix2D.RotateAt(angle, c.X, c.Y);
			}
			else
			{
				matrix2D.RotateAt(-angle, c.X, c.Y);
			}

			p = matrix2D.Transform(p);
			matrix2D.SetIdentity();

			return p;
		}

		internal double GetDistance(Point3D p1, Point3D p2)
		{
			double dx = p1.X - p2.X;
			double dy = p1.Y - p2.Y;
			double dz = p1.Z - p2.Z;

			return Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		internal Point3D FindNearestPoint(Point3D[] pList, Point3D target)
		{
			// An empty list returns (0,0,0). On equal distances, the first point wins.
			Point3D nearest = new Point3D();
			double distance = double.NaN;

			for (int i = 0; i < pList.Length; i++)
			{
				double _distance = GetDistance(target, pList[i]);
				if (double.IsNaN(distance) || _distance < distance)
				{
					nearest = pList[i];
					distance = _distance;
				}
			}

			return nearest;
		}

		/// <summary>
		/// Fixes the floating point rounding errors in 3D point.
		/// </summary>
		/// <param name="p">The point to fix.</param>
		/// <returns>A point where rounding errors are handled.</returns>
		Point3D FixPointRoundingErrors(Point3D p)
		{
			// Each coordinate is rounded to three decimals, for example 2.71828 to 2.718. Points
			// computed along different paths then compare equal and merge in the shared-vertex
			// dictionary.
			p.X = Math.Round(p.X * 1000) / 1000;
			p.Y = Math.Round(p.Y * 1000) / 1000;
			p.Z = Math.Round(p.Z * 1000) / 1000;

			return p;
		}

		#endregion
    }
}
