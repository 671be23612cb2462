/*
 * Renders a Diagram's nodes and links as 3D models inside a Viewport3D taken from the control
 * template, and lets the user turn, pan and scale the view with the mouse. Each node becomes a
 * slab extruded from its outline, textured with a VisualBrush of the node, placed by the
 * Position3D attached property and turned by finalSceneRotation. Each link becomes a flat quad
 * whose ends are found this way: the node outlines are projected to the screen, the
 * center-to-center segment is clipped against them, and rays are cast back onto the node faces.
 * The camera and the Lights group share sceneTransform, so mouse input edits that transform and
 * then rebuilds every link, because link geometry depends on the current camera and projection.
 * Diagram events keep the models dictionary and the per-node outline caches in step, and a node's
 * outline must exist before any link touching it is built or updated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The template must contain a Viewport3D named PART_MainViewport. Without it no camera is set,
	/// and ComputeTriangleForLink returns null, so link meshes stay empty.
	/// </summary>
	public class DiagramView3D : Control
	{
		/// <summary>
		/// Trackball vector of the previous pointer position, on the hemisphere given by
		/// ScreenPointToSceneVector. Zoom rotates from it to the current vector and then replaces
		/// it.
		/// </summary>
		private Vector3D m_initialUp = new Vector3D(0, 0, 1);
		/// <summary>
		/// True between BeginInit and EndInit. While it is set, RegisterPosition3D skips model
		/// updates, and EndInit then refreshes all node positions and links at once.
		/// </summary>
		private bool canUpdate;
		/// <summary>
		/// Camera position in world space, with sceneTransform applied. Link widths and the choice
		/// of a node's nearer face are measured from it. RecalculateCameraParameters refreshes it.
		/// </summary>
		private Point3D cameraPos;
		private Vector3D cameraDir;
		/// <summary>
		/// Projects points of diagramItemVisual to viewport pixels. It depends on the camera and
		/// the viewport size, so it is refreshed after camera and size changes.
		/// </summary>
		private GeneralTransform3DTo2D visualTransform;
		private Viewport3D viewport;
		private Point mousePos;
		/// <summary>
		/// Rotation applied to the camera through sceneRotationMatrix. It follows RotationAxis and
		/// RotationAngle at once.
		/// </summary>
		private AxisAngleRotation3D sceneRotation;
		/// <summary>
		/// Rotation shared by every node model's transform. It equals sceneRotation in Instant
		/// mode, stays at angle 0 in None mode, and is animated toward sceneRotation in Animated
		/// mode. This decides whether node faces turn toward the camera.
		/// </summary>
		private AxisAngleRotation3D finalSceneRotation;
		/// <summary>
		/// Translate, rotate and scale, in that order. The group is used both as the camera's
		/// Transform and as the transform of the Lights visual.
		/// </summary>
		private Transform3DGroup sceneTransform;
		private RotateTransform3D sceneRotationMatrix;
		private TranslateTransform3D sceneTranslateMatrix;
		private ScaleTransform3D sceneScaleMatrix;
		/// <summary>
		/// Holds one GeometryModel3D per diagram item. Its visual has no transform, so each node
		/// model is placed only by its own rotation and translation.
		/// </summary>
		private Model3DGroup diagramItemModels;
		private ModelVisual3D diagramItemVisual;
		/// <summary>
		/// Holds the Lights collection. Its visual uses sceneTransform, so these lights move with
		/// the camera.
		/// </summary>
		private Model3DGroup sceneItemModels;
		private ModelVisual3D sceneVisual;
		private ModelVisual3D lightVisual;
		/// <summary>
		/// Holds StaticLights in an untransformed visual, so they stay fixed in world space while
		/// the view turns.
		/// </summary>
		private Model3DGroup lightModels;
		/// <summary>
		/// Set while MouseDown starts capture, so MouseMove does nothing during that call.
		/// </summary>
		private bool processing;
		private readonly Dictionary<DiagramItem, GeometryModel3D> models;
		/// <summary>
		/// Per node, the outline of the top face (z = +NodeThickness) in model-local space.
		/// CreateMeshPositions writes it and ComputeTriangleForLink reads it.
		/// </summary>
		private readonly Dictionary<DiagramItem, Point3D[]> oldTriangles;
		/// <summary>
		/// Per node, the same outline on the bottom face (z = -NodeThickness).
		/// </summary>
		private readonly Dictionary<DiagramItem, Point3D[]> newTriangles;
		/// <summary>
		/// Model-local centers of the top and bottom faces. Their distances to the camera decide
		/// which face a link end is clipped against.
		/// </summary>
		private readonly Dictionary<DiagramItem, Point3D> oldCenters;
		private readonly Dictionary<DiagramItem, Point3D> otherSideCenters;
		public static readonly DependencyProperty DiagramProperty;
		public static readonly DependencyProperty Position3DProperty;
		internal static readonly DependencyProperty Parent3DProperty;
		public static readonly DependencyProperty LightsProperty;
		public static readonly DependencyProperty StaticLightsProperty;
		public static readonly DependencyProperty RotationAxisProperty;
		public static readonly DependencyProperty RotationAngleProperty;
		public static readonly DependencyProperty NodeRotationTypeProperty;
		public static readonly DependencyProperty AnimationDurationProperty;
		public static readonly DependencyProperty NodeThicknessProperty;
		public static readonly DependencyProperty LinkThicknessProperty;
		public static readonly DependencyProperty ScaleProperty;
		public static readonly DependencyProperty LinkScalingModeProperty;
		public static readonly DependencyProperty CameraTypeProperty;
		public DiagramView3D()
		{
			models = new Dictionary<DiagramItem, GeometryModel3D>();
			oldTriangles = new Dictionary<DiagramItem, Point3D[]>();
			newTriangles = new Dictionary<DiagramItem, Point3D[]>();
			oldCenters = new Dictionary<DiagramItem, Point3D>();
			otherSideCenters = new Dictionary<DiagramItem, Point3D>();
			// Both rotations start from the default RotationAxis and RotationAngle, because
			// property callbacks do not run for default values.
			sceneRotation = new AxisAngleRotation3D { Axis = RotationAxis, Angle = RotationAngle };
			finalSceneRotation = new AxisAngleRotation3D { Axis = RotationAxis, Angle = RotationAngle };
			sceneTranslateMatrix = new TranslateTransform3D();
			sceneRotationMatrix = new RotateTransform3D { Rotation = sceneRotation };
			sceneScaleMatrix = new ScaleTransform3D { ScaleX = Scale, ScaleY = Scale, ScaleZ = Scale };
			// Transform3DGroup applies its children in order: the translation, then the rotation
			// about its own center, then the uniform scale about the origin. With Scale 500 the
			// camera placed at (0,0,1) ends up 500 units from the scaled rotation center.
			sceneTransform = new Transform3DGroup();
			sceneTransform.Children.Add(sceneTranslateMatrix);
			sceneTransform.Children.Add(sceneRotationMatrix);
			sceneTransform.Children.Add(sceneScaleMatrix);
			diagramItemModels = new Model3DGroup();
			// Node and link models live here, outside sceneTransform.
			diagramItemVisual = new ModelVisual3D { Content = diagramItemModels };
			sceneItemModels = new Model3DGroup();
			sceneVisual = new ModelVisual3D { Transform = sceneTransform, Content = sceneItemModels };
			lightModels = new Model3DGroup();
			lightVisual = new ModelVisual3D { Content = lightModels };
			// Assigning Lights runs OnLightsChanged, which fills sceneItemModels, so this line
			// must follow that group's creation. The default light points along -Z in
			// camera-following space, so it shines along the view direction.
			this.Lights = new ObservableCollection<Light>();
			Lights.Add(new DirectionalLight { Color = Colors.White, Direction = new Vector3D(0, 0, -40) });
			StaticLights = new ObservableCollection<Light>();
			// A non-null brush keeps empty areas of the control hit-testable for the mouse
			// handlers. An alpha of 1 out of 255 makes it nearly invisible.
			Background = new SolidColorBrush(Color.FromArgb(1, 255, 255, 255));
		}
		static DiagramView3D()
		{
			DiagramProperty = DependencyProperty.Register(
				"Diagram", 
				typeof(Diagram), 
				typeof(DiagramView3D), 
				new PropertyMetadata(null, RegisterDiagram));
			// Attached to nodes: the world-space position of a node model's center. Changing it
			// moves the node and rebuilds its links through RegisterPosition3D.
			Position3DProperty = DependencyProperty.RegisterAttached(
				"Position3D", 
				typeof(Point3D), 
				typeof(DiagramView3D), 
				new FrameworkPropertyMetadata(new Point3D(0, 0, 0), RegisterPosition3D));
			// Attached to each node to point back at the view that holds its model. It is set on
			// model creation and cleared on deletion, and RegisterPosition3D uses it to find the
			// view.
			Parent3DProperty = DependencyProperty.RegisterAttached(
				"Parent3D", 
				typeof(Control), 
				typeof(DiagramView3D), 
				new FrameworkPropertyMetadata(null, RegisterParent3D));
			LightsProperty = DependencyProperty.Register(
				"Lights", 
				typeof(ObservableCollection<Light>), 
				typeof(DiagramView3D), 
				new PropertyMetadata(null, OnLightsChanged));
			StaticLightsProperty = DependencyProperty.Register(
				"StaticLights", 
				typeof(ObservableCollection<Light>), 
				typeof(DiagramView3D), 
				new PropertyMetadata(null, RegisterStaticLights));
			RotationAxisProperty = DependencyProperty.Register(
				"RotationAxis", 
				typeof(Vector3D), 
				typeof(DiagramView3D), 
				new PropertyMetadata(new Vector3D(-0.5, 0.75, 0.25), RegisterRotationAxis));
			RotationAngleProperty = DependencyProperty.Register(
				"RotationAngle", 
				typeof(double), 
				typeof(DiagramView3D), 
				new PropertyMetadata(60.0, RegisterRotationAngle));
			NodeRotationTypeProperty = DependencyProperty.Register(
				"NodeRotationType", 
				typeof(NodeRotationType), 
				typeof(DiagramView3D), 
				new PropertyMetadata(NodeRotationType.Instant, RegisterNodeRotationType));
			// This property has no change callback. The duration is read when an animation starts,
			// so a new value only affects later animations.
			AnimationDurationProperty = DependencyProperty.Register(
				"AnimationDuration", 
				typeof(Duration), 
				typeof(DiagramView3D), 
				new PropertyMetadata(new Duration(TimeSpan.FromSeconds(0.5))));
			NodeThicknessProperty = DependencyProperty.Register(
				"NodeThickness", 
				typeof(double), 
				typeof(DiagramView3D), 
				new PropertyMetadata(
					2.0, 
					RegisterNodeThickness));
			LinkThicknessProperty = DependencyProperty.Register(
				"LinkThickness", 
				typeof(double), 
				typeof(DiagramView3D), 
				new PropertyMetadata(
					1.0, 
					RegisterLinkThickness));
			// Uniform scale of sceneTransform. Because the transform is applied to the camera, a
			// larger value moves the camera proportionally farther from the origin.
			ScaleProperty = DependencyProperty.Register(
				"Scale", 
				typeof(double), 
				typeof(DiagramView3D), 
				new PropertyMetadata(500.0, RegisterScale));
			LinkScalingModeProperty = DependencyProperty.Register(
				"LinkScalingMode", 
				typeof(ScalingMode), 
				typeof(DiagramView3D), 
				new PropertyMetadata(
					ScalingMode.Scale, 
					RegisterLinkScalingMode));
			CameraTypeProperty = DependencyProperty.Register(
				"CameraType", 
				typeof(CameraType), 
				typeof(DiagramView3D), 
				new PropertyMetadata(
					CameraType.Perspective, 
					RegisterCameraType));
			// The default style for this type supplies the template that OnApplyTemplate searches
			// for PART_MainViewport.
			DefaultStyleKeyProperty.OverrideMetadata(
				typeof(DiagramView3D),
				new FrameworkPropertyMetadata(typeof(DiagramView3D)));
		}
		#region Properties
		/// <summary>
		/// Marks the view as initializing, so position changes set in markup are not applied one by
		/// one.
		/// </summary>
		public override void BeginInit()
		{
			base.BeginInit();
			canUpdate = true;
		}
		public override void EndInit()
		{
			base.EndInit();
			canUpdate = false;
			// Nodes are refreshed before links because link ends are derived from node transforms.
			UpdateNodes();
			UpdateLinks();
		}
		public Diagram Diagram
		{
			get { return (Diagram)GetValue(DiagramProperty); }
			set { SetValue(DiagramProperty, value); }
		}
		private static void RegisterDiagram(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as DiagramView3D).OnDiagramChanged(d, e);
		}
		/// <summary>
		/// Handlers are removed from the old diagram and every cache is cleared before the new
		/// diagram is wired, so no model of the previous diagram remains in the scene.
		/// </summary>
		private void OnDiagramChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue != null)
			{
				Diagram oldD = e.OldValue as Diagram;
				oldD.ItemAdded -= new EventHandler<ItemEventArgs>(OnDiagramItemAdded);
				oldD.ItemRemoved -= new EventHandler<ItemEventArgs>(OnDiagramItemRemoved);
				oldD.NodeModifying -= new EventHandler<NodeValidationEventArgs>(OnNodeModified);
				oldD.NodeDeleted -= new EventHandler<NodeEventArgs>(OnNodeDeleted);
				diagramItemModels.Children.Clear();
				models.Clear();
				oldTriangles.Clear();
				newTriangles.Clear();
				oldCenters.Clear();
				otherSideCenters.Clear();
			}

			if (e.NewValue != null)
			{
				Diagram newD = e.NewValue as Diagram;
				newD.ItemAdded += new EventHandler<ItemEventArgs>(OnDiagramItemAdded);
				newD.ItemRemoved += new EventHandler<ItemEventArgs>(OnDiagramItemRemoved);
				newD.NodeModifying += new EventHandler<NodeValidationEventArgs>(OnNodeModified);
				newD.NodeDeleted += new EventHandler<NodeEventArgs>(OnNodeDeleted);
				// Items are built in list order. A link's model reads the models and outlines of
				// its origin and destination, so those nodes must come earlier in Items.
				for (int i = 0; i < newD.Items.Count; i++)
					CreateDiagramItemModel(newD.Items[i]);
			}
		}
		private void OnNodeDeleted(object sender, NodeEventArgs e)
		{
			DeleteDiagramItemModel(e.Node);
		}
		/// <summary>
		/// The node's mesh and transform are rebuilt first and then every attached link, since link
		/// ends come from the node's cached outlines and transform.
		/// </summary>
		private void OnNodeModified(object sender, NodeValidationEventArgs e)
		{
			UpdateDiagramItemModel(e.Node);
			for (int i = 0; i < e.Node.OutgoingLinks.Count; i++)
				UpdateDiagramItemModel(e.Node.OutgoingLinks[i]);
			for (int i = 0; i < e.Node.IncomingLinks.Count; i++)
				UpdateDiagramItemModel(e.Node.IncomingLinks[i]);
		}
		private void OnDiagramItemRemoved(object sender, ItemEventArgs e)
		{
			DeleteDiagramItemModel(e.Item as DiagramItem);
		}
		private void OnDiagramItemAdded(object sender, ItemEventArgs e)
		{
			CreateDiagramItemModel(e.Item as DiagramItem);
		}
		/// <summary>
		/// A link needs the viewport and its end nodes' models. With no viewport the triangle is
		/// null, and the link gets an empty mesh until a later update fills it.
		/// </summary>
		private void CreateDiagramItemModel(DiagramItem item)
		{
			if (item is DiagramLink)
			{
				DiagramLink link = item as DiagramLink;
				Point3D[] triangle = ComputeTriangleForLink(link);
				MeshGeometry3D mesh = new MeshGeometry3D();

				CreateMeshPositions(mesh, link, triangle);

				// The caching hint is set on a copy of the stroke, not on the link's own brush.
				Brush linkStroke = link.Stroke.Clone();
				System.Windows.Media.RenderOptions.SetCachingHint(linkStroke, CachingHint.Cache);
				DiffuseMaterial material = new DiffuseMaterial(linkStroke);
				GeometryModel3D model = new GeometryModel3D(mesh, material);
				diagramItemModels.Children.Add(model);
				models[link] = model;
			}
			else if (item is DiagramNode)
			{
				DiagramNode node = item as DiagramNode;
				// Lets RegisterPosition3D find this view when the node's Position3D changes.
				DiagramView3D.SetParent3D(node, this);

				MeshGeometry3D mesh = new MeshGeometry3D();
				CreateMeshPositions(mesh, node);

				// The node itself is the texture. AddTriangle writes the texture coordinates that
				// map this brush onto the mesh.
				VisualBrush brush = new VisualBrush(node);
				DiffuseMaterial material = new DiffuseMaterial(brush);
				System.Windows.Media.RenderOptions.SetCachingHint(brush, CachingHint.Cache);

				GeometryModel3D model = new GeometryModel3D(mesh, material);
				if (IsNodeRenderedOnBothSides(node))
					model.BackMaterial = material;
				diagramItemModels.Children.Add(model);
				models[node] = model;

				// The transform order is rotation about the model origin, then translation to
				// Position3D. The update methods replace child 1, so this order must be kept.
				RotateTransform3D rotationTransform = new RotateTransform3D(
					finalSceneRotation, new Point3D(0, 0, 0));
				TranslateTransform3D translateTransform = new TranslateTransform3D((Vector3D)GetPosition3D(node));

				Transform3DGroup group = new Transform3DGroup();
				group.Children.Add(rotationTransform);
				group.Children.Add(translateTransform);
				model.Transform = group;
			}
		}
		private void DeleteDiagramItemModel(DiagramItem item)
		{
			// An item without a model is skipped. Removing a node also removes
			// its links' models from the scene; a later removal of one of those links finds it
			// gone and changes nothing.
			GeometryModel3D model;
			if (!models.TryGetValue(item, out model))
				return;
			diagramItemModels.Children.Remove(model);
			models.Remove(item);
			if (item is DiagramNode)
			{
				DiagramNode node = item as DiagramNode;
				DiagramView3D.SetParent3D(node, null);
				oldTriangles.Remove(node);
				newTriangles.Remove(node);
				oldCenters.Remove(node);
				otherSideCenters.Remove(node);
				for (int i = 0; i < node.IncomingLinks.Count; i++)
					if (models.TryGetValue(node.IncomingLinks[i], out model))
						diagramItemModels.Children.Remove(model);
				for (int i = 0; i < node.OutgoingLinks.Count; i++)
					if (models.TryGetValue(node.OutgoingLinks[i], out model))
						diagramItemModels.Children.Remove(model);
			}
		}
		/// <summary>
		/// Full refresh. For a link it recomputes the end points and the quad. For a node it
		/// rebuilds the mesh, the outline caches, the back material and the translation. The
		/// dictionary is indexed directly, so an item with no entry in models throws
		/// KeyNotFoundException.
		/// </summary>
		private void UpdateDiagramItemModel(DiagramItem item)
		{
			if (item is DiagramLink)
			{
				DiagramLink link = item as DiagramLink;
				Point3D[] triangle = ComputeTriangleForLink(link);
				MeshGeometry3D mesh = models[link].Geometry as MeshGeometry3D;
				CreateMeshPositions(mesh, link, triangle);
			}
			else if (item is DiagramNode)
			{
				DiagramNode node = item as DiagramNode;

				GeometryModel3D model = models[node];
				MeshGeometry3D mesh = model.Geometry as MeshGeometry3D;
				CreateMeshPositions(mesh, node);

				DiffuseMaterial material = model.Material as DiffuseMaterial;
				model.BackMaterial = IsNodeRenderedOnBothSides(node) ? material : null;

				Transform3DGroup modelGroup = model.Transform as Transform3DGroup;
				TranslateTransform3D translateTransform = new TranslateTransform3D((Vector3D)GetPosition3D(node));
				modelGroup.Children[1] = translateTransform;
			}
		}
		/// <summary>
		/// Moves a node model to its current Position3D without rebuilding its mesh. Links are left
		/// unchanged and must be updated separately.
		/// </summary>
		private void UpdateDiagramItemModel(DiagramItem item, bool positionOnly)
		{
			if (item is DiagramNode)
			{
				DiagramNode node = item as DiagramNode;
				Transform3DGroup modelGroup = models[node].Transform as Transform3DGroup;
				TranslateTransform3D translateTransform = new TranslateTransform3D((Vector3D)GetPosition3D(node));
				modelGroup.Children[1] = translateTransform;
			}
		}
		/// <summary>
		/// Builds a four-vertex quad between the two end points. Each end gets two vertices offset
		/// by half the stroke thickness along Y. The scene rotation then turns them about that end,
		/// so the offset lies along the camera's up direction. A turn about the camera-to-end axis
		/// by the link's screen angle follows, so the strip lies across the link as seen on screen.
		/// </summary>
		private void CreateMeshPositions(MeshGeometry3D mesh, DiagramLink link, Point3D[] nodesTriangle)
		{
			if (nodesTriangle == null)
				return;

			Point3D triangle1 = nodesTriangle[0];
			Point3D triangle2 = nodesTriangle[1];

			double linkThickness = link.StrokeThickness / 2;
			RotateTransform3D rt1 = new RotateTransform3D(sceneRotationMatrix.Rotation, triangle1);
			RotateTransform3D rt2 = new RotateTransform3D(sceneRotationMatrix.Rotation, triangle2);

			Point3DCollection positions = new Point3DCollection(4);

			// compute distances to camera and use the difference for scaling
			double t1Thickness = linkThickness;
			double t2Thickness = linkThickness;
			// In Scale mode each end's half-width grows with its distance to the camera, so the
			// strip keeps about the same on-screen width under perspective. StrokeThickness 2
			// gives half-width 1, and an end 1200 units away gets 1 × 1200 / 600 = 2.
			if (LinkScalingMode == ScalingMode.Scale)
			{
				double dist1 = Get3DDistance(cameraPos, triangle1);
				double dist2 = Get3DDistance(cameraPos, triangle2);
				t1Thickness = linkThickness * dist1 / 600;
				t2Thickness = linkThickness * dist2 / 600;
			}

			positions.Add(new Point3D(triangle1.X, triangle1.Y + t1Thickness, triangle1.Z));
			positions.Add(new Point3D(triangle1.X, triangle1.Y - t1Thickness, triangle1.Z));
			positions.Add(new Point3D(triangle2.X, triangle2.Y - t2Thickness, triangle2.Z));
			positions.Add(new Point3D(triangle2.X, triangle2.Y + t2Thickness, triangle2.Z));

			positions[0] = rt1.Transform(positions[0]);
			positions[1] = rt1.Transform(positions[1]);
			positions[2] = rt2.Transform(positions[2]);
			positions[3] = rt2.Transform(positions[3]);

			RotateTransform3D rt3, rt4;
			// rt3 turns the origin end about the ray from the camera through triangle1, and rt4
			// turns the destination end about the ray through triangle2. The reference direction
			// and the segment are both negated between the two calls, so both yield the same
			// angle: the signed screen angle from +X to the direction from the origin end to the
			// destination end.
			rt3 = ComputeRotationForPoints(triangle2, triangle1, false);
			rt4 = ComputeRotationForPoints(triangle1, triangle2, true);

			positions[0] = rt3.Transform(positions[0]);
			positions[1] = rt3.Transform(positions[1]);
			positions[2] = rt4.Transform(positions[2]);
			positions[3] = rt4.Transform(positions[3]);

			mesh.Positions = positions;
			// Indices 0-1-2 and 2-3-0 split the quad into two triangles. They are set once per
			// mesh and reused, since later updates change only the positions.
			if (mesh.TriangleIndices.Count == 0)
			{
				Int32Collection indices = new Int32Collection();
				indices.Add(0);
				indices.Add(1);
				indices.Add(2);
				indices.Add(2);
				indices.Add(3);
				indices.Add(0);
				mesh.TriangleIndices = indices;
			}
		}
		/// <summary>
		/// Builds a slab centered on the model origin. The top face sits at z = +NodeThickness and
		/// the bottom at z = -NodeThickness, each a triangle fan from its center to the node's
		/// outline, plus two side triangles per outline edge. Outline points arrive in node
		/// coordinates with Y down; they are centered on the bounds and Y is flipped. For 100×50
		/// bounds, the outline point (0,0) becomes (-50, 25, t) and (100,50) becomes (50, -25, t).
		/// </summary>
		private void CreateMeshPositions(MeshGeometry3D mesh, DiagramNode node)
		{
			Size rectSize = node.Bounds.Size;
			double halfWidth = rectSize.Width / 2;
			double halfHeight = rectSize.Height / 2;
			double thickness = NodeThickness;

			Point3D center3D = new Point3D(0, 0, 0);
			Point3D topCenter3D = new Point3D(center3D.X, center3D.Y, center3D.Z + thickness);
			Point3D bottomCenter3D = new Point3D(center3D.X, center3D.Y, center3D.Z - thickness);
			Point3D topLeft3D = new Point3D(topCenter3D.X - halfWidth, topCenter3D.Y + halfHeight, topCenter3D.Z);

			PointCollection points = node.GetAdjustedOutline();
			List<Point3D> topBoundaryPoints = new List<Point3D>();
			for (int i = 0; i < points.Count; i++)
			{
				Point point = points[i];
				Point3D pt = new Point3D(topLeft3D.X + point.X, topLeft3D.Y - point.Y, topLeft3D.Z);
				topBoundaryPoints.Add(pt);
			}

			List<Point3D> bottomBoundaryPoints = new List<Point3D>();
			for (int i = 0; i < topBoundaryPoints.Count; i++)
				bottomBoundaryPoints.Add(new Point3D(
					topBoundaryPoints[i].X, 
					topBoundaryPoints[i].Y, 
					topBoundaryPoints[i].Z - thickness * 2));

			// The outlines and face centers are cached so ComputeTriangleForLink can clip links
			// against them without rebuilding the mesh.
			oldTriangles[node] = topBoundaryPoints.ToArray();
			newTriangles[node] = bottomBoundaryPoints.ToArray();
			oldCenters[node] = topCenter3D;
			otherSideCenters[node] = bottomCenter3D;

			Point3DCollection triangles = new Point3DCollection();
			System.Windows.Media.PointCollection textureCoords = new System.Windows.Media.PointCollection();
			Int32Collection indices = new Int32Collection();

			for (int i = 0; i < topBoundaryPoints.Count; i++)
			{
				// The last edge wraps back to the first outline point to close the ring.
				Point3D top1 = i == topBoundaryPoints.Count - 1 ? topBoundaryPoints[0] : topBoundaryPoints[i + 1];
				this.AddTriangle(topBoundaryPoints[i], 
					topCenter3D, 
					top1, 
					triangles, 
					textureCoords, 
					indices);
				// With NodeThickness of zero or less, only the top fan is built. At exactly 0,
				// IsNodeRenderedOnBothSides gives it a back material so the flat node shows from
				// both sides.
				if (thickness > 0)
				{
					Point3D bot1 = i == bottomBoundaryPoints.Count - 1 ? bottomBoundaryPoints[0] : bottomBoundaryPoints[i + 1];
					// The bottom fan uses the reverse winding of the top one, so its front side
					// faces down. The two triangles after it form the side quad between edge i on
					// the top and bottom faces.
					this.AddTriangle(bottomBoundaryPoints[i], 
						bot1, 
						bottomCenter3D, 
						triangles, 
						textureCoords, 
						indices);
					this.AddTriangle(topBoundaryPoints[i], 
						top1, 
						bot1, 
						triangles, 
						textureCoords, 
						indices);
					this.AddTriangle(bot1, 
						bottomBoundaryPoints[i], 
						topBoundaryPoints[i], 
						triangles, 
						textureCoords, 
						indices);
				}
			}

			mesh.TextureCoordinates = textureCoords;
			mesh.TriangleIndices = indices;
			mesh.Positions = triangles;
		}
		/// <summary>
		/// Each triangle gets three fresh vertices, so no vertex is shared between triangles.
		/// Texture coordinates copy X and negated Y, so the brush keeps the 2D layout with Y down.
		/// </summary>
		private void AddTriangle(Point3D p1, Point3D p2, Point3D p3, Point3DCollection triangles, 
			System.Windows.Media.PointCollection textureCoords, Int32Collection indices)
		{
			triangles.Add(p1);
			triangles.Add(p2);
			triangles.Add(p3);

			indices.Add(triangles.Count - 3);
			indices.Add(triangles.Count - 2);
			indices.Add(triangles.Count - 1);

			textureCoords.Add(new Point(p1.X, -p1.Y));
			textureCoords.Add(new Point(p2.X, -p2.Y));
			textureCoords.Add(new Point(p3.X, -p3.Y));
		}
		/// <summary>
		/// Returns a rotation centered at p2, about the line from the camera through p2. Its angle
		/// is the signed screen angle between a 10-pixel horizontal reference at p2's projection
		/// and the projected segment from p1 to p2. subtractFromX picks the reference's direction.
		/// Vector.AngleBetween gives degrees, as AxisAngleRotation3D expects.
		/// </summary>
		private RotateTransform3D ComputeRotationForPoints(Point3D p1, Point3D p2, bool subtractFromX)
		{
			Point transfP1 = visualTransform.Transform(p2);
			Point transfP2 = visualTransform.Transform(p1);
			Point point = subtractFromX ? new Point(transfP1.X - 10, transfP1.Y) : new Point(transfP1.X + 10, transfP1.Y);
			double angle = Vector.AngleBetween(transfP1 - point, transfP1 - transfP2);

			return new RotateTransform3D(new AxisAngleRotation3D(p2 - cameraPos, angle), p2);
		}
		/// <summary>
		/// Refreshes only node translations; meshes are kept.
		/// </summary>
		private void UpdateNodes()
		{
			if (Diagram == null)
				return;

			for (int i = 0; i < this.Diagram.Nodes.Count; i++)
			{
				DiagramNode node = Diagram.Nodes[i];
				UpdateDiagramItemModel(node, true);
			}
		}
		/// <summary>
		/// Rebuilds every link quad. Callers run it after camera, size, rotation or thickness
		/// changes, because link ends and widths depend on the projection.
		/// </summary>
		private void UpdateLinks()
		{
			if (Diagram == null)
				return;

			for (int i = 0; i < this.Diagram.Links.Count; i++)
			{
				DiagramLink link = Diagram.Links[i];
				UpdateDiagramItemModel(link);
			}
		}
		/// <summary>
		/// Only the two camera types that UpdateViewCamera creates are handled. The value is in the
		/// camera's own space, before its Transform.
		/// </summary>
		private Point3D GetUpdPosition()
		{
			if (viewport.Camera is PerspectiveCamera)
				return (viewport.Camera as PerspectiveCamera).Position;
			else 
				return (viewport.Camera as OrthographicCamera).Position;
		}
		private Vector3D GetLookDirection()
		{
			if (viewport.Camera is PerspectiveCamera)
				return (viewport.Camera as PerspectiveCamera).LookDirection;
			else 
				return (viewport.Camera as OrthographicCamera).LookDirection;
		}
		/// <summary>
		/// Camera position and direction are mapped through sceneTransform because the camera's
		/// Transform is that same group, which gives their world-space values. Does nothing before
		/// the template supplies a viewport.
		/// </summary>
		private void RecalculateCameraParameters()
		{
			if (viewport == null) 
				return;

			cameraPos = GetUpdPosition();
			cameraPos = sceneTransform.Transform(cameraPos);

			cameraDir = GetLookDirection();
			cameraDir = sceneTransform.Transform(cameraDir);

			visualTransform = diagramItemVisual.TransformToAncestor(viewport);
		}
		/// <summary>
		/// Finds the two link end points in world space. Node centers are projected to the screen,
		/// and the segment between them is clipped against each end node's projected outline. Each
		/// end takes one crossing, and a ray from the camera through that pixel is intersected with
		/// the plane of the node face the outline came from. An end with no crossing falls back to
		/// the node's center.
		/// </summary>
		private Point3D[] ComputeTriangleForLink(DiagramLink link)
		{
			if (viewport == null)
				return null;

			if (visualTransform == null) 
				RecalculateCameraParameters();

			// The origin and destination models must already exist, or the dictionary lookup
			// throws.
			Transform3DGroup fromGr = models[link.Origin].Transform as Transform3DGroup;
			Transform3DGroup toGr = models[link.Destination].Transform as Transform3DGroup;

			Point3D from3D = fromGr.Transform(new Point3D(0, 0, 0));
			Point3D to3D = toGr.Transform(new Point3D(0, 0, 0));
			Point from = visualTransform.Transform(from3D);
			Point to = visualTransform.Transform(to3D);

			Point3D[] ot = null;
			Point3D[] nt = null;

			// With no thickness, or with nodes turned to face the camera, the top face is used.
			// Otherwise each end uses the face whose center is nearer the camera, so the link
			// meets the visible side of the slab.
			if (NodeThickness == 0 || NodeRotationType == NodeRotationType.Instant)
			{
				ot = (Point3D[])oldTriangles[link.Origin].Clone();
				nt = (Point3D[])oldTriangles[link.Destination].Clone();
			}
			else
			{
				Point3D fromPos = fromGr.Transform(oldCenters[link.Origin]);
				Point3D toPos = toGr.Transform(oldCenters[link.Destination]);
				Point3D fromOpPos = fromGr.Transform(otherSideCenters[link.Origin]);
				Point3D toOpPos = toGr.Transform(otherSideCenters[link.Destination]);

				double fromZDist = Get3DDistance(cameraPos, fromPos);
				double fromZOpDist = Get3DDistance(cameraPos, fromOpPos);
				double toZDist = Get3DDistance(cameraPos, toPos);
				double toZOpDist = Get3DDistance(cameraPos, toOpPos);

				ot = (fromZDist < fromZOpDist) ? (Point3D[])oldTriangles[link.Origin].Clone() : (Point3D[])newTriangles[link.Origin].Clone();
				nt = (toZDist < toZOpDist) ? (Point3D[])oldTriangles[link.Destination].Clone() : (Point3D[])newTriangles[link.Destination].Clone();
			}

			// Transform3D.Transform on an array rewrites it in place, which is why the cached
			// outlines were cloned above.
			fromGr.Transform(ot);
			List<Point> otp = new List<Point>();
			for (int i = 0; i < ot.Length; i++)
				otp.Add(visualTransform.Transform(ot[i]));
			toGr.Transform(nt);
			List<Point> ntp = new List<Point>();
			for (int i = 0; i < nt.Length; i++)
				ntp.Add(visualTransform.Transform(nt[i]));

			Point from2Dpos = new Point();
			Point to2Dpos = new Point();
			List<Point> nearPoints = Utilities.lineSegmentConvexPolygonIntersection(otp, from, to);
			List<Point> fpPoints = Utilities.lineSegmentConvexPolygonIntersection(ntp, from, to);

			// With several crossings, the origin end takes the one nearest the destination center.
			if (nearPoints.Count > 1)
			{
				double dist = double.NaN;
				int index = 0;
				for (int i = 0; i < nearPoints.Count; i++)
				{
					double lineLength = GetLength(to, nearPoints[i]);
					if (double.IsNaN(dist) || dist > lineLength)
					{
						dist = lineLength;
						index = i;
					}
				}
				from2Dpos = nearPoints[index];
			}
			else if (nearPoints.Count == 1)
				from2Dpos = nearPoints[0];

			// Likewise, the destination end takes the crossing nearest the origin center.
			if (fpPoints.Count > 1)
			{
				double dist = double.NaN;
				int index = 0;
				for (int i = 0; i < fpPoints.Count; i++)
				{
					double lineLength = GetLength(from, fpPoints[i]);
					if (double.IsNaN(dist) || dist > lineLength)
					{
						dist = lineLength;
						index = i;
					}
				}
				to2Dpos = fpPoints[index];
			}
			else if (fpPoints.Count == 1)
				to2Dpos = fpPoints[0];

			RayHitTestParameters hitParams1 = RayFromViewportPoint(viewport, from2Dpos);
			RayHitTestParameters hitParams2 = RayFromViewportPoint(viewport, to2Dpos);

			// Only the first three outline points define the face plane, so outlines need at least
			// three points.
			Point3D p1 = ComputeTrianglePoint(new Point3D[] { ot[0], ot[1], ot[2] }, hitParams1);
			Point3D p2 = ComputeTrianglePoint(new Point3D[] { nt[0], nt[1], nt[2] }, hitParams2);

			// Rays are cast even when no crossing was found, but in that case the node center
			// replaces their result.
			Point3D fp3D = nearPoints.Count == 0 ? from3D : p1;
			Point3D tp3D = fpPoints.Count == 0 ? to3D : p2;

			return new Point3D[] { fp3D, tp3D };
		}
		/// <summary>
		/// Ray–plane intersection: t = ((P0 − O) · n) / (d · n), where n is the face normal and d
		/// the unit ray direction; the result is O + t·d. After normalizing, v2mag is 1, so
		/// dividing by it leaves t unchanged.
		/// </summary>
		private Point3D ComputeTrianglePoint(Point3D[] triangle, RayHitTestParameters rayParams)
		{
			Vector3D v1 = Vector3D.CrossProduct(triangle[1] - triangle[0], triangle[2] - triangle[0]);
			v1.Normalize();
			Vector3D v2 = rayParams.Direction;
			v2.Normalize();
			double v2mag = v2.Length;

			double len = Vector3D.DotProduct(triangle[0] - rayParams.Origin, v1) / Vector3D.DotProduct(v2, v1);
			Vector3D vec = v2 * (len / v2mag);
			return rayParams.Origin + vec;
		}
		private RayHitTestParameters RayFromViewportPoint(Viewport3D viewport, Point point)
		{
			// RayFromViewportPoint is a non-public member of Camera, reached by reflection.
			// The call depends on its name and parameter list matching this argument array.
			MethodInfo mi = typeof(Camera).GetMethod("RayFromViewportPoint", BindingFlags.Instance | BindingFlags.NonPublic);
			double hitTestForwardDistance = 0;
			// The returned parameters supply the ray origin and direction that
			// ComputeTrianglePoint intersects with a node face.
			object[] paramsArray = new object[] { point, new Size(viewport.ActualWidth, viewport.ActualHeight), null, hitTestForwardDistance };
			return (RayHitTestParameters)mi.Invoke(viewport.Camera, paramsArray);
		}
		private double Get3DDistance(Point3D p1, Point3D p2)
		{
			double dx = p1.X - p2.X;
			double dy = p1.Y - p2.Y;
			double dz = p1.Z - p2.Z;
			return Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}
		private double GetLength(Point p1, Point p2)
		{
			double dx = p1.X - p2.X;
			double dy = p1.Y - p2.Y;
			return Math.Sqrt(dx * dx + dy * dy);
		}
		/// <summary>
		/// The listed ShapeNode shapes, and any node when NodeThickness is 0, reuse the front
		/// material as BackMaterial. Faces seen from behind are then drawn rather than left out.
		/// </summary>
		private bool IsNodeRenderedOnBothSides(DiagramNode node)
		{
			if (node is ShapeNode)
			{
				ShapeNode shapeNode = node as ShapeNode;
				if (shapeNode.Shape == Shapes.Star
					|| shapeNode.Shape == Shapes.Arrow5
					|| shapeNode.Shape == Shapes.Arrow9
					|| shapeNode.Shape == Shapes.BeginLoop
					|| shapeNode.Shape == Shapes.Cloud
					|| shapeNode.Shape == Shapes.Collate
					|| shapeNode.Shape == Shapes.ConeDown
					|| shapeNode.Shape == Shapes.ConeUp
					|| shapeNode.Shape == Shapes.ConnectedIssues
					|| shapeNode.Shape == Shapes.CreateRequest
					|| shapeNode.Shape == Shapes.DataTransmition
					|| shapeNode.Shape == Shapes.DDelay
					|| shapeNode.Shape == Shapes.Decision2
					|| shapeNode.Shape == Shapes.DInDelay
					|| shapeNode.Shape == Shapes.DividedEvent
					|| shapeNode.Shape == Shapes.DividedProcess
					|| shapeNode.Shape == Shapes.DOutDelay
					|| shapeNode.Shape == Shapes.EndLoop
					|| shapeNode.Shape == Shapes.File
					|| shapeNode.Shape == Shapes.Hourglass
					|| shapeNode.Shape == Shapes.Input
					|| shapeNode.Shape == Shapes.InternalStorage
					|| shapeNode.Shape == Shapes.Interrupt
					|| shapeNode.Shape == Shapes.Interrupt2
					|| shapeNode.Shape == Shapes.Lightning
					|| shapeNode.Shape == Shapes.ManualOperation
					|| shapeNode.Shape == Shapes.MessageFromUser
					|| shapeNode.Shape == Shapes.MicroformProcessing
					|| shapeNode.Shape == Shapes.MicroformRecording
					|| shapeNode.Shape == Shapes.MultiProc
					|| shapeNode.Shape == Shapes.OfflineStorage
					|| shapeNode.Shape == Shapes.Pentagon
					|| shapeNode.Shape == Shapes.PrimitiveFromCall
					|| shapeNode.Shape == Shapes.PyramidDown
					|| shapeNode.Shape == Shapes.PyramidUp
					|| shapeNode.Shape == Shapes.RSave
					|| shapeNode.Shape == Shapes.Terminator
					|| shapeNode.Shape == Shapes.TransmittalTape
					|| shapeNode.Shape == Shapes.Arrow8
					)
					return true;
			}

			return NodeThickness == 0;
		}
		/// <summary>
		/// Acts only for nodes already shown in a view (Parent3D set) and not between BeginInit and
		/// EndInit. The node moves first, then its links are rebuilt from the new transform.
		/// </summary>
		private static void RegisterPosition3D(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DiagramNode)
			{
				DiagramNode node = d as DiagramNode;
				DiagramView3D view = DiagramView3D.GetParent3D(node) as DiagramView3D;
				if (view != null && !view.canUpdate)
				{
					view.UpdateDiagramItemModel(node, true);
					for (int i = 0; i < node.OutgoingLinks.Count; i++)
						view.UpdateDiagramItemModel(node.OutgoingLinks[i]);
					for (int i = 0; i < node.IncomingLinks.Count; i++)
						view.UpdateDiagramItemModel(node.IncomingLinks[i]);
				}
			}
		}
		public static void SetPosition3D(DiagramNode element, Point3D value)
		{
			element.SetValue(DiagramView3D.Position3DProperty, value);
		}
		public static Point3D GetPosition3D(DiagramNode element)
		{
			return (Point3D)element.GetValue(DiagramView3D.Position3DProperty);
		}
		private static void RegisterParent3D(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{

		}
		public static void SetParent3D(DiagramNode element, Control value)
		{
			element.SetValue(DiagramView3D.Parent3DProperty, value);
		}
		public static Control GetParent3D(DiagramNode element)
		{
			return (Control)element.GetValue(DiagramView3D.Parent3DProperty);
		}
		[CategoryAttribute("3DSettings"),
		DescriptionAttribute("Gets or sets a list of lights sources in the 3D scene.")]
		public ObservableCollection<Light> Lights
		{
			get { return (ObservableCollection<Light>)GetValue(LightsProperty); }
			set { SetValue(LightsProperty, value); }
		}
		internal static void OnLightsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramView3D view = d as DiagramView3D;
			// The handler moves from the old collection to the new one.
			ObservableCollection<Light> oldLights = e.OldValue as ObservableCollection<Light>;
			if (oldLights != null)
				oldLights.CollectionChanged -= view.Lights_CollectionChanged;
			if (view.Lights != null)
			{
				view.Lights.CollectionChanged += view.Lights_CollectionChanged;
				// Calls the handler directly with null arguments to fill the scene group from the
				// new collection.
				view.Lights_CollectionChanged(view.Lights, null);
			}
			else
				view.sceneItemModels.Children.Clear();
		}
		/// <summary>
		/// Rebuilds the whole group on any change instead of applying the event's details, so add,
		/// remove, replace and reset all give the same result.
		/// </summary>
		private void Lights_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			sceneItemModels.Children.Clear();
			foreach (Light light in Lights)
				sceneItemModels.Children.Add(light);
		}
		[CategoryAttribute("3DSettings"),
		DescriptionAttribute("Gets or sets a list of static light sources in the 3D scene.")]
		public ObservableCollection<Light> StaticLights
		{
			get { return (ObservableCollection<Light>)GetValue(StaticLightsProperty); }
			set { SetValue(StaticLightsProperty, value); }
		}
		/// <summary>
		/// Moves the change handler from the old collection to the new one and refills lightModels
		/// from it.
		/// </summary>
		private static void RegisterStaticLights(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramView3D view = d as DiagramView3D;
			ObservableCollection<Light> oldStaticLights = e.OldValue as ObservableCollection<Light>;
			if (oldStaticLights != null)
				oldStaticLights.CollectionChanged -= view.StaticLights_CollectionChanged;
			view.StaticLights.CollectionChanged += view.StaticLights_CollectionChanged;
			view.StaticLights_CollectionChanged(view.StaticLights, null);
		}
		private void StaticLights_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			lightModels.Children.Clear();
			foreach (Light light in StaticLights)
				lightModels.Children.Add(light);
		}
		[CategoryAttribute("3DSettings"),
		DescriptionAttribute("Gets or sets the axis of rotation of the view.")]
		public Vector3D RotationAxis
		{
			get { return (Vector3D)GetValue(RotationAxisProperty); }
			set { SetValue(RotationAxisProperty, value); }
		}
		/// <summary>
		/// The camera's rotation always follows the axis. Node models follow at once only in
		/// Instant mode; otherwise they catch up through an animation on mouse release or stay
		/// unrotated in None mode.
		/// </summary>
		private static void RegisterRotationAxis(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramView3D view = d as DiagramView3D;
			view.sceneRotation.Axis = (Vector3D)e.NewValue;
			if (view.NodeRotationType == NodeRotationType.Instant)
				view.finalSceneRotation.Axis = view.sceneRotation.Axis;
		}
		[CategoryAttribute("3DSettings"),
		DescriptionAttribute("Gets or sets the angle of rotation for the view.")]
		public double RotationAngle
		{
			get { return (double)GetValue(RotationAngleProperty); }
			set { SetValue(RotationAngleProperty, value); }
		}
		/// <summary>
		/// The angle follows the same rule as the axis in RegisterRotationAxis.
		/// </summary>
		private static void RegisterRotationAngle(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramView3D view = d as DiagramView3D;
			view.sceneRotation.Angle = (double)e.NewValue;
			if (view.NodeRotationType == NodeRotationType.Instant)
				view.finalSceneRotation.Angle = view.sceneRotation.Angle;
		}
		public NodeRotationType NodeRotationType
		{
			get { return (NodeRotationType)GetValue(NodeRotationTypeProperty); }
			set { SetValue(NodeRotationTypeProperty, value); }
		}
		/// <summary>
		/// Running animations are removed first (BeginAnimation with null), so the values set below
		/// take effect. None sets angle 0, so nodes stay flat in the scene. Animated turns nodes
		/// from their current rotation to the camera rotation over AnimationDuration, rebuilding
		/// links on every tick. Any other value copies the rotation at once.
		/// </summary>
		private static void RegisterNodeRotationType(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramView3D view = d as DiagramView3D;
			view.finalSceneRotation.BeginAnimation(AxisAngleRotation3D.AngleProperty, null);
			view.finalSceneRotation.BeginAnimation(AxisAngleRotation3D.AxisProperty, null);
			if (view.NodeRotationType == NodeRotationType.None)
			{
				view.finalSceneRotation.Angle = 0;
				view.finalSceneRotation.Axis = view.sceneRotation.Axis;
			}
			else if (view.NodeRotationType == NodeRotationType.Animated)
			{
				Duration duration = view.AnimationDuration;
				DoubleAnimation angleAnimation = new DoubleAnimation(
					view.finalSceneRotation.Angle, view.sceneRotation.Angle, duration);
				view.finalSceneRotation.BeginAnimation(AxisAngleRotation3D.AngleProperty, angleAnimation);

				Vector3DAnimation axisAnimation = new Vector3DAnimation(
					view.finalSceneRotation.Axis, view.sceneRotation.Axis, duration);
				axisAnimation.CurrentTimeInvalidated += (s, a) => view.UpdateLinks();
				axisAnimation.Completed += (s, a) => view.UpdateLinks();
				view.finalSceneRotation.BeginAnimation(AxisAngleRotation3D.AxisProperty, axisAnimation);
			}
			else
			{
				view.finalSceneRotation.Angle = view.sceneRotation.Angle;
				view.finalSceneRotation.Axis = view.sceneRotation.Axis;
			}
			view.UpdateLinks();
		}
		[CategoryAttribute("3DSettings"),
		DescriptionAttribute("Gets or sets the duration of animations in this view.")]
		public Duration AnimationDuration
		{
			get { return (Duration)GetValue(AnimationDurationProperty); }
			set { SetValue(AnimationDurationProperty, value); }
		}
		[CategoryAttribute("3DSettings"),
		DescriptionAttribute("Gets or sets the 3D thickness of node models in this view.")]
		public double NodeThickness
		{
			get { return (double)GetValue(NodeThicknessProperty); }
			set { SetValue(NodeThicknessProperty, value); }
		}
		/// <summary>
		/// Every node mesh is rebuilt with the new thickness before the links, since link ends are
		/// clipped against the cached outlines.
		/// </summary>
		private static void RegisterNodeThickness(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramView3D view = d as DiagramView3D;
			if (view.Diagram == null)
				return;
			for (int i = 0; i < view.Diagram.Items.Count; i++)
			{
				DiagramItem item = view.Diagram.Items[i];
				if (item is DiagramNode)
				{
					DiagramNode node = item as DiagramNode;
					view.UpdateDiagramItemModel(node);
				}
			}
			view.UpdateLinks();
		}
		[CategoryAttribute("3DSettings"),
		DescriptionAttribute("Gets or sets the 3D thickness of link models in this view.")]
		public double LinkThickness
		{
			get { return (double)GetValue(LinkThicknessProperty); }
			set { SetValue(LinkThicknessProperty, value); }
		}
		/// <summary>
		/// The view-level value is written into each link's StrokeThickness, which
		/// CreateMeshPositions reads as the strip width, so it replaces each link's own thickness.
		/// </summary>
		private static void RegisterLinkThickness(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramView3D view = d as DiagramView3D;
			if (view.Diagram == null)
				return;
			for (int i = 0; i < view.Diagram.Items.Count; i++)
			{
				DiagramItem item = view.Diagram.Items[i];
				if (item is DiagramLink)
				{
					(item as DiagramLink).StrokeThickness = (double)e.NewValue;
					view.UpdateDiagramItemModel(item);
				}
			}
		}
		[CategoryAttribute("3DSettings"),
		DescriptionAttribute("Gets or sets the scale factor of this view.")]
		public double Scale
		{
			get { return (double)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}
		/// <summary>
		/// Updates the scale and camera values but not link geometry. The mouse handlers run
		/// UpdateLinks afterwards.
		/// </summary>
		private static void RegisterScale(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramView3D view = d as DiagramView3D;
			view.sceneScaleMatrix.ScaleX = (double)e.NewValue;
			view.sceneScaleMatrix.ScaleY = (double)e.NewValue;
			view.sceneScaleMatrix.ScaleZ = (double)e.NewValue;
			view.RecalculateCameraParameters();
		}
		[CategoryAttribute("3DSettings"),
		DescriptionAttribute("Gets or sets the scaling mode of link models.")]
		public ScalingMode LinkScalingMode
		{
			get { return (ScalingMode)GetValue(LinkScalingModeProperty); }
			set { SetValue(LinkScalingModeProperty, value); }
		}
		/// <summary>
		/// Link widths depend on the scaling mode, so all links are rebuilt.
		/// </summary>
		private static void RegisterLinkScalingMode(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramView3D view = d as DiagramView3D;
			view.UpdateLinks();
		}
		[CategoryAttribute("3DSettings"),
		DescriptionAttribute("Gets or sets the projection type of the camera.")]
		public CameraType CameraType
		{
			get { return (CameraType)GetValue(CameraTypeProperty); }
			set { SetValue(CameraTypeProperty, value); }
		}
		private static void RegisterCameraType(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramView3D view = d as DiagramView3D;
			view.UpdateViewCamera();
		}
		/// <summary>
		/// A new camera replaces the old one each time. Both kinds sit at (0,0,1) in their own
		/// space, look along the default -Z and take sceneTransform, so view changes act on the
		/// camera rather than on the models.
		/// </summary>
		private void UpdateViewCamera()
		{
			if (viewport == null)
				return;

			ProjectionCamera newCamera = null;
			if (CameraType == CameraType.Perspective)
			{
				PerspectiveCamera Camera = new PerspectiveCamera();
				Camera.Position = new Point3D(0, 0, 1);
				Camera.Transform = this.sceneTransform;
				newCamera = Camera;
			}
			else
			{
				OrthographicCamera Camera = new OrthographicCamera();
				Camera.Position = new Point3D(0, 0, 1);
				Camera.Transform = this.sceneTransform;
				Camera.Width = 1;
				newCamera = Camera;
			}

			viewport.Camera = newCamera;
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Hit testing is turned off on the viewport so mouse input reaches the control itself.
		/// Visuals, camera and mouse handlers are added only when the template part exists.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			viewport = GetTemplateChild("PART_MainViewport") as Viewport3D;
			if (viewport != null)
			{
				viewport.ClipToBounds = false;
				viewport.IsHitTestVisible = false;
				System.Windows.Media.RenderOptions.SetEdgeMode(viewport, EdgeMode.Aliased);

				viewport.Children.Add(sceneVisual);
				viewport.Children.Add(lightVisual);
				viewport.Children.Add(diagramItemVisual);
				UpdateViewCamera();

				this.MouseDown += new MouseButtonEventHandler(DiagramView3D_MouseDown);
				this.MouseMove += new MouseEventHandler(DiagramView3D_MouseMove);
				this.MouseUp += new MouseButtonEventHandler(DiagramView3D_MouseUp);
				this.SizeChanged += new SizeChangedEventHandler(DiagramView3D_SizeChanged);
				this.MouseWheel += new MouseWheelEventHandler(DiagramView3D_MouseWheel);
			}
		}
		private void DiagramView3D_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Exponential steps keep zooming proportional. A Delta of +120 gives exp(-0.12) ≈
			// 0.887, so Scale 500 becomes about 443 and the camera moves closer; a negative Delta
			// enlarges Scale.
			double zoomValue = Math.Exp(-(double)e.Delta / 1000d);
			Scale *= zoomValue;
			RecalculateCameraParameters();
			UpdateLinks();
		}
		private void DiagramView3D_MouseDown(object sender, MouseButtonEventArgs e)
		{
			processing = true;
			DiagramView3D_BeginMouseCapture(viewport, e);
			processing = false;
		}
		private void DiagramView3D_BeginMouseCapture(object sender, MouseButtonEventArgs e)
		{
			Mouse.Capture(this, CaptureMode.Element);
			mousePos = e.GetPosition(viewport);
			// Starting vector for the trackball that Zoom uses.
			m_initialUp = ScreenPointToSceneVector(viewport.ActualWidth, viewport.ActualHeight, mousePos);
		}
		private void DiagramView3D_MouseMove(object sender, MouseEventArgs e)
		{
			if (processing)
				return;
			DiagramView3D_ProcessMouse(viewport, e);
		}
		/// <summary>
		/// Acts only while the mouse is captured. Left drag calls RotateScene, which shifts the
		/// view's center. Ctrl+left or right drag calls Zoom, which turns the view with a
		/// trackball. Middle drag calls Zoom2, which changes Scale. The stored position and camera
		/// values are then refreshed and links rebuilt.
		/// </summary>
		private void DiagramView3D_ProcessMouse(object sender, MouseEventArgs e)
		{
			if (IsMouseCaptured)
			{
				Point mousePosCurrent = e.GetPosition(viewport);
				if (e.LeftButton == MouseButtonState.Pressed)
					if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
						Zoom(mousePosCurrent);
					else
						RotateScene(mousePosCurrent);
				else if (e.RightButton == MouseButtonState.Pressed)
					Zoom(mousePosCurrent);
				else if (e.MiddleButton == MouseButtonState.Pressed)
					Zoom2(mousePosCurrent);
				mousePos = mousePosCurrent;
				RecalculateCameraParameters();
				UpdateLinks();
			}
		}
		private void DiagramView3D_MouseUp(object sender, MouseButtonEventArgs e)
		{
			DiagramView3D_EndMouseCapture(viewport, e);
		}
		/// <summary>
		/// In Animated mode, releasing the mouse starts turning the nodes toward the camera
		/// rotation reached during the drag, and link geometry follows each animation tick.
		/// </summary>
		private void DiagramView3D_EndMouseCapture(object sender, MouseButtonEventArgs e)
		{
			if (IsMouseCaptured)
			{
				Mouse.Capture(this, CaptureMode.None);
				if (this.NodeRotationType == NodeRotationType.Animated)
				{
					Duration duration = AnimationDuration;
					DoubleAnimation rotationAnimation = new DoubleAnimation(
						this.finalSceneRotation.Angle, this.sceneRotation.Angle, duration);
					finalSceneRotation.BeginAnimation(AxisAngleRotation3D.AngleProperty, rotationAnimation);

					Vector3DAnimation axisAnimation = new Vector3DAnimation(
						this.finalSceneRotation.Axis, this.sceneRotation.Axis, duration);
					axisAnimation.CurrentTimeInvalidated += (s, a) => UpdateLinks();
					axisAnimation.Completed += (s, a) => UpdateLinks();
					finalSceneRotation.BeginAnimation(AxisAngleRotation3D.AxisProperty, axisAnimation);
				}
			}
		}
		private void DiagramView3D_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// The projection to pixels depends on the viewport size.
			RecalculateCameraParameters();
			UpdateLinks();
		}
		/// <summary>
		/// Trackball rotation. The axis is the cross product of the previous and current hemisphere
		/// vectors, and the angle is the angle between them. That drag rotation is composed with
		/// the current scene rotation and written back through RotationAxis and RotationAngle,
		/// whose callbacks update the camera. A zero-length axis (no movement or parallel vectors)
		/// returns early, since the quaternion needs a non-zero axis.
		/// </summary>
		private void Zoom(Point mousePosCurrent)
		{
			Vector3D screenMousePos = ScreenPointToSceneVector(viewport.ActualWidth, viewport.ActualHeight, mousePosCurrent);
			Vector3D left = Vector3D.CrossProduct(m_initialUp, screenMousePos);
			double angle = Vector3D.AngleBetween(m_initialUp, screenMousePos);
			if (left.Length == 0)
				return;
			Quaternion dragRotation = new Quaternion(left, -angle);
			Quaternion oldRotation = new Quaternion(sceneRotation.Axis, sceneRotation.Angle);
			oldRotation *= dragRotation;
			RotationAxis = oldRotation.Axis;
			RotationAngle = oldRotation.Angle;

			m_initialUp = screenMousePos;
		}
		/// <summary>
		/// Maps a pixel to a point on a unit hemisphere. x and y run from -1 to 1 across the
		/// viewport with y up, and z = sqrt(1 − x² − y²), or 0 outside the circle. In a 400×300
		/// viewport, (300, 75) gives x = 0.5, y = 0.5, z ≈ 0.707.
		/// </summary>
		private Vector3D ScreenPointToSceneVector(double viewPortWidth, double viewPortHeight, Point p)
		{
			double rx = (p.X) / (viewPortWidth / 2);
			double ry = (p.Y) / (viewPortHeight / 2);
			rx -= 1;
			ry = 1 - ry;
			double t = 1 - rx * rx - ry * ry;
			double rz = t > 0 ? Math.Sqrt(t) : 0;
			return new Vector3D(rx, ry, rz);
		}
		/// <summary>
		/// Vertical drag scales exponentially: moving down 50 pixels multiplies Scale by exp(0.5) ≈
		/// 1.65, and moving up divides by the same factor.
		/// </summary>
		private void Zoom2(Point mousePosCurrent)
		{
			double delta = (mousePosCurrent.Y - mousePos.Y);
			double zoomValue = Math.Exp(delta / 100);
			Scale *= zoomValue;
		}
		/// <summary>
		/// Shifts the point the view orbits around. The drag, as a fraction of the viewport with X
		/// negated, is added to the rotation center. It is turned by the current rotation so it
		/// follows screen directions, then stored as both the translation and the new center. In a
		/// 400×300 viewport, a drag of 40 px right and 30 px down adds (-0.1, 0.1, 0) before
		/// rotation. The scale then multiplies this, giving 50 units at Scale 500.
		/// </summary>
		private void RotateScene(Point mousePosCurrent)
		{
			double dx = mousePosCurrent.X - mousePos.X;
			double dy = mousePosCurrent.Y - mousePos.Y;

			dx /= viewport.ActualWidth;
			dx = -dx;
			dy /= viewport.ActualHeight;

			Point3D newPos = new Point3D(
				sceneRotationMatrix.CenterX + dx,
				sceneRotationMatrix.CenterY + dy,
				sceneRotationMatrix.CenterZ);
			newPos = sceneRotationMatrix.Transform(newPos);

			sceneTranslateMatrix.OffsetX = newPos.X;
			sceneTranslateMatrix.OffsetY = newPos.Y;
			sceneTranslateMatrix.OffsetZ = newPos.Z;

			sceneRotationMatrix.CenterX = newPos.X;
			sceneRotationMatrix.CenterY = newPos.Y;
			sceneRotationMatrix.CenterZ = newPos.Z;
		}
		#endregion
	}
}
