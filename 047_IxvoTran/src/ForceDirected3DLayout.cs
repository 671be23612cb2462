/*
 * Lays out a diagram's nodes in three dimensions with repulsion and spring forces, keeping each
 * node's plane position in its box's Center and its depth in the box's Rotation. Initialize builds
 * the layout graph, applies stored View3D.Position tags, gives every box a starting depth, and
 * attaches a ForceVector and a size radius to each box. Iterate runs the force rounds and writes
 * each result back to the Position tag. Recenter then shifts the plane positions so the layout's
 * top-left corner matches where it started. ExecuteWithProgress calls the three in that order, and
 * Iterate and Recenter depend on the state that a successful Initialize sets up.
 */
using System;
using Microsoft.Maui.Graphics;
using IxvoTran.Layout;
using IxvoTran.Layout.Layout3D;
using View3D = IxvoTran.Layout.Layout3D.View3D;

#pragma warning disable CS1591

/// <summary>
/// Spring layout options plus the Surface that Initialize uses to choose each node's starting
/// depth.
/// </summary>
internal class Layout3DOptions : SpringLayoutOptions
{
  private Surface surface;

  public Layout3DOptions()
  {
  }

  public Layout3DOptions(int iterations, double idealLength, bool reduceCrossings, bool keepInBounds)
    : base(iterations, idealLength, reduceCrossings, keepInBounds)
  {
  }

  public Surface Surface
  {
    get => surface;
    set => surface = value;
  }
}

internal class ForceRuleSet : LinkData
{
  public ForceRuleSet()
  {
  }
}

/// <summary>
/// Per-box force record: the inherited VelocityX/Y, SpringForceX/Y and RepulsionForceX/Y hold the
/// plane terms, while X holds the depth spring force, Y the depth repulsion and Z the depth
/// velocity.
/// </summary>
internal class ForceVector : SpringNodeState
{
  private double x;
  private double y;
  private double z;

  public double X
  {
    get => x;
    set => x = value;
  }

  public double Y
  {
    get => y;
    set => y = value;
  }

  public double Z
  {
    get => z;
    set => z = value;
  }

  public ForceVector()
  {
  }
}

/// <summary>
/// Maps a plane point to a starting depth on a sphere, cone or cylinder fitted to a bounding
/// rectangle, or to a random depth for any other surface.
/// </summary>
internal class SurfaceMapper3D
{
  private double radius;
  private Rect bounds = IxvoTran.Empty.Rect;
  private Point3D center = new Point3D(0f, 0f, 0f);
  private Random random = new Random();

  public SurfaceMapper3D(Rect bounds)
  {
    this.bounds = bounds;
    // Radius is half the rectangle's diagonal, so every point inside the bounds lies within Radius
    // of the center in the plane; a 60 by 80 rectangle has diagonal 100 and Radius 50.
    radius = 0.5 * Distance2D(
      new Point(this.bounds.X, this.bounds.Y),
      new Point(this.bounds.Right, this.bounds.Bottom));
    center.X = (float)(this.bounds.X + this.bounds.Width / 2d);
    center.Y = (float)(this.bounds.Y + this.bounds.Height / 2d);
    // The center sits one Radius above the plane, so the sphere and cone heights below are all
    // raised by Radius.
    center.Z = (float)radius;
  }

  public static double Distance2D(Point a, Point b)
  {
    return Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
  }

  public static double Distance3D(Point a, double za, Point b, double zb)
  {
    return Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y) + (zb - za) * (zb - za));
  }

  public double SurfaceHeight(Point point, Surface surface)
  {
    // Upper hemisphere: sqrt(Radius² − d²) + Center.Z, with d the plane distance to the center.
    // For bounds (0, 0, 60, 80) the center point gives 50 + 50 = 100 and a corner gives 0 + 50 =
    // 50.
    if (surface == Surface.Sphere)
    {
      return Math.Sqrt(Math.Pow(Radius, 2d) -
        (Math.Pow(point.X - Center.X, 2d) + Math.Pow(point.Y - Center.Y, 2d))) + Center.Z;
    }

    if (surface == Surface.Cone)
    {
      // For a nonzero Radius the slope is one third, so the height rises three units per unit of
      // plane distance; d = 10 with Radius 50 gives 30 + 50 = 80.
      double slope = Radius / (3d * Radius);
      return Math.Sqrt((Math.Pow(point.X - Center.X, 2d) + Math.Pow(point.Y - Center.Y, 2d)) /
        Math.Pow(slope, 2d)) + Center.Z;
    }

    if (surface == Surface.Cylinder)
    {
      // Height follows Y as a share of the bounds' height, not the distance to the center; Y = 40
      // with Height 80 gives 50.
      return 100d * (point.Y / bounds.Height);
    }

    // Unspecified and any other value get a random height in [50, 250).
    return (float)(200d * random.NextDouble()) + 50f;
  }

  public Rect Bounds
  {
    get => bounds;
    set => bounds = value;
  }

  public double Radius
  {
    get => radius;
    set => radius = value;
  }

  public double Diameter => 2d * radius;

  public Point3D Center
  {
    get => center;
    set => center = value;
  }
}

internal class ForceDirected3DLayout : SpringLayout
{
  /// <summary>
  /// Bounds taken right after stored positions are applied; Recenter aligns the final top-left
  /// corner back to this one.
  /// </summary>
  private Rect initialBounds;
  /// <summary>
  /// KeepInBounds limits: the initial bounds padded by 50 ideal lengths on each side, and a depth
  /// range of plus or minus (diameter + 50 ideal lengths).
  /// </summary>
  private double minX;
  private double minY;
  private double maxX;
  private double maxY;
  private double minZ;
  private double maxZ;
  private SurfaceMapper3D surfaceMapper = null!;
  private ProgressCallback? progress;
  /// <summary>
  /// Slots for per-box and per-edge data stored with SetData and read with GetData.
  /// </summary>
  private const int LinkDataKey = 1;
  private const int ForceKey = 2;
  private const int RadiusKey = 3;
  /// <summary>
  /// Spring forces are damped by damping / DampingBase = 0.7 for each edge beyond a node's first.
  /// </summary>
  private const double DampingBase = 100d;
  private IDiagramModel? model;
  private Layout3DOptions? options;
  private Random random;
  private const double SpringConstant = 0.15;
  private AdjacencyMatrix adjacency = null!;
  private double damping = 70d;

  public ForceDirected3DLayout()
  {
    layoutGraph = null;
    options = null;
    // Seeded from the current clock second; Initialize replaces this generator when
    // options.RandomSeed is nonzero.
    random = new Random(DateTime.Now.Second);
  }

  public override bool Initialize(IDiagramModel model, SpringLayoutOptions options, ProgressCallback? progress)
  {
    this.options = options as Layout3DOptions;
    // Options of any other type make Initialize return false before any state is built, and
    // ExecuteWithProgress then stops.
    if (this.options == null)
    {
      return false;
    }

    this.progress = progress;
    if (this.options.RandomSeed != 0)
    {
      random = new Random(this.options.RandomSeed);
    }

    this.model = model;
    layoutGraph = new GraphLayoutBuilder(model);

    // Stored positions set the plane centers first, so ComputeBounds below measures them wherever
    // they exist.
    foreach (NodeBox box in layoutGraph.Boxes)
    {
      if (box.Node.tags.Contains(View3D.Position))
      {
        var position = (Point3D)box.Node.tags[View3D.Position]!;
        box.Center = new Point(position.X, position.Y);
      }
    }

    initialBounds = ComputeBounds(layoutGraph);
    minX = initialBounds.Left - 50d * this.options.IdealLength;
    minY = initialBounds.Top - 50d * this.options.IdealLength;
    maxX = initialBounds.Right + 50d * this.options.IdealLength;
    maxY = initialBounds.Bottom + 50d * this.options.IdealLength;
    surfaceMapper = new SurfaceMapper3D(initialBounds);
    // The diameter equals the initial bounds' diagonal, so the depth range grows with the layout's
    // size.
    maxZ = Math.Abs(surfaceMapper.Diameter) + 50d * this.options.IdealLength;
    minZ = -Math.Abs(surfaceMapper.Diameter) - 50d * this.options.IdealLength;

    foreach (NodeBox box in layoutGraph.Boxes)
    {
      // A stored depth is kept only when no surface is chosen. With a surface, every node is
      // placed on it by its plane center. Under Unspecified, nodes without a stored position get a
      // random depth.
      if (box.Node.tags.Contains(View3D.Position) && this.options.Surface == Surface.Unspecified)
      {
        var position = (Point3D)box.Node.tags[View3D.Position]!;
        box.Rotation = position.Z;
      }
      else
      {
        box.Rotation = surfaceMapper.SurfaceHeight(box.Center, this.options.Surface);
      }
      box.SetData(ForceKey, new ForceVector());
    }

    foreach (BoxEdge edge in layoutGraph.EdgeBoxes)
    {
      edge.SetData(LinkDataKey, new LinkData());
    }

    foreach (NodeBox box in layoutGraph.Boxes)
    {
      Rect bounds = box.Bounds;
      // Size radius is the mean half-side; a 40 by 20 box gives 15. Iterate adds the mean of the
      // two ends' radii to each link's rest length.
      box.SetData(RadiusKey, (bounds.Width + bounds.Height) / 4d);
    }

    // Iterate indexes this matrix by each box's Level to skip repulsion between linked nodes.
    adjacency = new AdjacencyMatrix(layoutGraph);
    return true;
  }

  public override void Iterate(int from, int to)
  {
    double repulsion = options!.RepulsionStrength;
    int iterations = options.Iterations;
    // iterations / 100 is integer division, so the step exceeds 1 only from 200 iterations on; 250
    // iterations give step 2 and a reported total of 250 / 2 + 1 = 126.
    double ratio = iterations / 100;
    int step = 1;

    if (ratio > 1d)
    {
      step = (int)Math.Floor(ratio);
      iterations = iterations / step + 1;
    }

    progress?.Invoke(0, iterations);

    for (int iteration = from; iteration <= to; iteration++)
    {
      // Progress is reported on every step-th round, scaled to that reduced total.
      if (progress != null && iteration % step == 0)
      {
        progress(iteration / step, iterations);
      }

      // repulsion between nodes that are not adjacent
      foreach (NodeBox box in layoutGraph.Boxes)
      {
        var force = (ForceVector)box.GetData(ForceKey);
        // Every accumulator is cleared at the start of each round, so a node's move is that
        // round's net force alone, with no velocity carried over.
        force.VelocityX = force.VelocityY = force.Z = 0d;
        force.SpringForceX = force.SpringForceY = force.X = 0d;
        force.RepulsionForceX = force.RepulsionForceY = force.Y = 0d;

        foreach (NodeBox other in layoutGraph.Boxes)
        {
          if (other == box)
          {
            continue;
          }

          // Linked nodes are not pushed apart; only their spring acts between them.
          if (adjacency.Adjacency[box.Level, other.Level])
          {
            continue;
          }

          // Coincident nodes would make the distance zero and divide by it below. To prevent this,
          // other is moved by a random plane offset below IdealLength, with a zero draw replaced
          // by half of it, and its depth is set to IdealLength/2 − offset. This repeats until the
          // two nodes differ.
          while (box.Center == other.Center && box.Rotation == other.Rotation)
          {
            double angle = random.NextDouble() * 2d * Math.PI;
            double offset = options.IdealLength * random.NextDouble();
            if (offset == 0d)
            {
              offset = options.IdealLength / 2d;
            }

            Point moved = other.Center;
            moved.X += (float)(offset * Math.Cos(angle));
            moved.Y -= (float)(offset * Math.Sin(angle));
            other.Center = moved;
            other.Rotation = (float)(options.IdealLength / 2d - offset);
          }

          double dx = other.Center.X - box.Center.X;
          double dy = other.Center.Y - box.Center.Y;
          double dz = other.Rotation - box.Rotation;
          double distanceSq = dx * dx + dy * dy + dz * dz;
          double distance = Math.Sqrt(distanceSq);

          // Push of size repulsion / distance² away from other. Repulsion 100 at distance 10 along
          // X adds −1 to box's X force. Each node gets its own term from every other node.
          force.RepulsionForceX += -(repulsion / distanceSq) * (dx / distance);
          force.RepulsionForceY += -(repulsion / distanceSq) * (dy / distance);
          force.Y += -(repulsion / distanceSq) * (dz / distance);
        }
      }

      // spring forces along the links
      foreach (BoxEdge link in layoutGraph.EdgeBoxes)
      {
        NodeBox source = link.Source;
        NodeBox target = link.Target;
        if (source == target)
          continue;

        // Same separation as above, moving the target, so that the unit vector below is defined.
        while (source.Center == target.Center && source.Rotation == target.Rotation)
        {
          double angle = random.NextDouble() * 2d * Math.PI;
          double offset = options.IdealLength * random.NextDouble();
          if (offset == 0d)
          {
            offset = options.IdealLength / 2d;
          }

          Point moved = target.Center;
          moved.X += (float)(offset * Math.Cos(angle));
          moved.Y -= (float)(offset * Math.Sin(angle));
          target.Center = moved;
          target.Rotation = (float)(options.IdealLength / 2d - offset);
        }

        Point sourceCenter = source.Center;
        Point targetCenter = target.Center;
        double dx = targetCenter.X - sourceCenter.X;
        double dy = targetCenter.Y - sourceCenter.Y;
        double dz = target.Rotation - source.Rotation;
        double distance = Math.Sqrt(dx * dx + dy * dy + dz * dz);

        double length = options.IdealLength;
        // IdealLength 50 with radii 15 and 25 gives a rest length of 70 before the multiplier.
        length += ((double)source.GetData(RadiusKey) + (double)target.GetData(RadiusKey)) / 2d;
        // With KeepInBounds, a link whose two ends both have more than four edges uses a
        // multiplier of 4 instead of the link's weight.
        bool heavy = options.KeepInBounds && (source.EdgeCount > 4 && target.EdgeCount > 4);
        length *= heavy ? 4d : ((IAnnotatedElement)link.Edge).weight;

        // Hooke force along the link: stretched links pull the ends together and compressed ones
        // push them apart. Distance 100 along X against length 70 gives fx = 0.15 · 30 = 4.5,
        // added to the source and subtracted from the target.
        double fx = SpringConstant * (distance - length) * dx / distance;
        double fy = SpringConstant * (distance - length) * dy / distance;
        double fz = SpringConstant * (distance - length) * dz / distance;

        var sourceForce = (ForceVector)source.GetData(ForceKey);
        sourceForce.SpringForceX += fx;
        sourceForce.SpringForceY += fy;
        sourceForce.X += fz;

        var targetForce = (ForceVector)target.GetData(ForceKey);
        targetForce.SpringForceX -= fx;
        targetForce.SpringForceY -= fy;
        targetForce.X -= fz;
      }

      // move the nodes
      foreach (NodeBox box in layoutGraph.Boxes)
      {
        var force = (ForceVector)box.GetData(ForceKey);
        int edgeCount = box.EdgeCount;

        // Three edges give a factor of 0.7² = 0.49; repulsion is never damped.
        if (edgeCount > 1)
        {
          double factor = Math.Pow(damping / DampingBase, edgeCount - 1);
          force.SpringForceX *= factor;
          force.SpringForceY *= factor;
          force.X *= factor;
        }

        force.VelocityX += force.RepulsionForceX + force.SpringForceX;
        force.VelocityY += force.RepulsionForceY + force.SpringForceY;
        force.Z += force.Y + force.X;

        Point position = box.Center;
        position.X += force.VelocityX;
        position.Y += force.VelocityY;
        double z = box.Rotation + force.Z;

        // A move that would leave the padded box on any axis is dropped for this round rather than
        // clipped.
        if (options.KeepInBounds)
        {
          if (position.X < minX || position.Y < minY || z < minZ ||
            position.X > maxX || position.Y > maxY || z > maxZ)
          {
            position = box.Center;
            z = box.Rotation;
          }
        }

        // A set Boundary clamps the plane center so the node's whole rectangle stays inside it;
        // depth is not clamped.
        if (options.Boundary != IxvoTran.Empty.Rect)
        {
          double halfWidth = box.Bounds.Width / 2d;
          double halfHeight = box.Bounds.Height / 2d;

          if (position.X < options.Boundary.Left + halfWidth)
          {
            position.X = options.Boundary.Left + halfWidth;
          }
          if (position.X > options.Boundary.Right - halfWidth)
          {
            position.X = options.Boundary.Right - halfWidth;
          }
          if (position.Y < options.Boundary.Top + halfHeight)
          {
            position.Y = options.Boundary.Top + halfHeight;
          }
          if (position.Y > options.Boundary.Bottom - halfHeight)
          {
            position.Y = options.Boundary.Bottom - halfHeight;
          }
        }

        box.Center = position;
        box.Rotation = z;
      }
    }

    // Results are stored as float Point3D tags, which Initialize reads back on a later run.
    foreach (NodeBox box in layoutGraph.Boxes)
    {
      box.Node.tags[View3D.Position] = new Point3D((float)box.Center.X, (float)box.Center.Y, (float)box.Rotation);
    }

    progress?.Invoke(iterations, iterations);
  }

  /// <summary>
  /// Shifts plane positions only, by how far the bounds' top-left has moved since Initialize.
  /// Bounds now at (130, 90) against an initial (100, 100) move every node by (−30, +10).
  /// </summary>
  public override void Recenter()
  {
    Rect bounds = ComputeBounds(layoutGraph);
    double dx = bounds.Left - initialBounds.Left;
    double dy = bounds.Top - initialBounds.Top;

    foreach (NodeBox box in layoutGraph.Boxes)
    {
      Point position = box.Center;
      position.X -= dx;
      position.Y -= dy;
      box.Center = position;
    }

    // Tags are rewritten because Iterate stored the positions before this shift.
    foreach (NodeBox box in layoutGraph.Boxes)
    {
      box.Node.tags[View3D.Position] = new Point3D((float)box.Center.X, (float)box.Center.Y, (float)box.Rotation);
    }
  }

  public override bool ExecuteWithProgress(IDiagramModel model, SpringLayoutOptions options, ProgressCallback? progress)
  {
    if (!Initialize(model, options, progress))
    {
      return false;
    }

    // Runs rounds 1 through Iterations in one call before recentering.
    Iterate(1, this.options!.Iterations);
    Recenter();
    return true;
  }
}
