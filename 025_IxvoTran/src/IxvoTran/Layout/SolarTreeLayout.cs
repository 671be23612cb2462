/*
 * Computes a radial layout for a tree of nodes and links: each node's child branches are placed
 * around it at chosen angles, pushed outward until they clear branches already placed, and links
 * may be rerouted with curved detours around branches they would cross. The public Arrange builds
 * a Tree and lays it out bottom-up, so every subtree is finished before its parent moves it as one
 * unit. It then copies the computed bounds back onto the original nodes. Branch bounds, branch
 * shifts and the final copy all go through Tree.WalkTree with a MethodCallVisitor whose data slots
 * are keyed by the three private key objects. _info and _tree are set per call and read throughout
 * the layout, so the public Arrange must run first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Geometry2D;

using SL = IxvoTran.Layout;
using Convert = IxvoTran.Geometry2D.Convert;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Holds per-call state in fields (the layout options and the working tree), so one instance
    /// lays out one tree at a time.
    /// </summary>
    [Access(AccessType.Public)]
    class SolarTreeLayout : ITreeLayout
    {
        /// <summary>
        /// Identity keys for the visitor's data slots: the running union of branch bounds, then the
        /// x and y shift used by OffsetBranch; each needs its own instance so the slots do not
        /// collide.
        /// </summary>
        private readonly object _CalcBoundsData = new object();
        private readonly object _XOffsetData = new object();
        private readonly object _YOffsetData = new object();


        #region ITreeLayout Members

        public bool Arrange(SL.INode rootNode, TreeLayoutInfo info)
        {
            // Same as the three-argument overload, with no progress object.
            return Arrange(rootNode, info, null);
        }

        public bool Arrange(INode rootNode, TreeLayoutInfo info, LayoutProgress progress)
        {
            // Returns false only when Tree.Build fails; otherwise the recursive arrangement runs
            // and Apply then writes each TreeNode's new bounds onto its INode in one tree walk.
            _info = info;

            _tree = new Tree(info.Balance, info.BalanceFunction);
            if (!_tree.Build(rootNode, false, false, false))
            {
                // The tree cannot be arranged because its root node is null
                return false;
            }

            TreeNode root = _tree.Root;

            // The private Arrange changes only TreeNode bounds and link points; INode bounds stay
            // as they were until the walk below.
            if (Arrange(root))
            {
                _tree.WalkTree(_tree.Root, new MethodCallVisitor(new VisitOperation(Apply)));

                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Lays out the subtree under root around the center of root's own bounds and returns true.
        /// Children that have children are arranged first, so each child's branch already has its
        /// final internal shape and only needs shifting as a whole; leaf children need no pass of
        /// their own. When root's own parent is processed, OffsetBranch moves everything arranged
        /// here along with root.
        /// </summary>
        private bool Arrange(TreeNode root)
        {
            foreach (TreeNode child in root.Children)
            {
                if (child.Children.Count > 0) Arrange(child);
            }

            // MakeSquare keeps the rectangle's center, so c is simply the center of root's bounds.
            Point c = Center(MakeSquare(root.Bounds));
            
            // Keyed by angle in degrees; SortedList makes the placement loop go round in
            // increasing angle, and keys must be unique.
            SortedList<double, TreeNode> angles = new SortedList<double, TreeNode>();

            if (_info.HonorInitialNodeDisposition)
            {
                for (int index = 0; index < root.Children.Count; ++index)
                {
                    TreeNode node = root.Children[index];

                    Point nodeCenter = GetBranchCenter(node);
                    // InLinks[0] is taken as the link joining the child to root; the point used is
                    // the link's end at root (first point when root is the origin, last
                    // otherwise), so the child keeps the direction in which its link left the
                    // parent.
                    ILink link = node.Node.InLinks[0];
                    // Determine the initial disposition: left or right of the parent node

                    Point point = link.Origin == root.Node ? link.Points.First : link.Points.Last;

                    double dx = point.X - c.X;
                    double dy = point.Y - c.Y;

                    double angle = 0;
                    double radius = 0;
                    Convert.CartesianToPolar(c, new Point(c.X + dx, c.Y + dy), ref angle, ref radius);

                    // If the radius is zero, then the position of child node will be random
                    // that's why we have to use another method to calculate the angle in that case 

                    if (radius == 0)
                        Convert.CartesianToPolar(c, nodeCenter, ref angle, ref radius);

                    // Brings the angle into 0..360, e.g. -90 becomes 270 and 450 becomes 90.
                    if (angle < 0) angle += 360;
                    while (angle > 360) angle -= 360;

                    // Two children at the same angle would clash as keys, so a later one is nudged
                    // by 0.71 degrees until a free key is found; two children at 45 end up at 45
                    // and about 45.71.
                    while (angles.ContainsKey(angle))
                    {
                        angle += 0.71f;
                        if (angle > 360) angle -= 360;
                    }

                    angles[angle] = node;

                }
            }
            else
            {
                // Without initial dispositions, children are spread evenly in list order: three
                // children get 0, 120 and 240 degrees.
                if (root.Children.Count > 0)
                {
                    double angle = 0;
                    // Arrange vertices starting on center top
                    double angleIncrement = 360.0f / (float)root.Children.Count;
                    for (int index = 0; index < root.Children.Count; ++index)
                    {
                        angles.Add(angle, root.Children[index]);
                        angle += angleIncrement;
                    }
                }
            }

            // Update the bounds of the subordinates
            Point start = c;
            // Branches are placed one at a time in angle order, each at the nearest allowed
            // distance from c, pushed outward along its direction past every already placed branch
            // it would come within NodeDistance of.
            if (angles.Count > 0)
            {
                List<Rect> visited = new List<Rect>();            

                for (int nodeIndex = 0; nodeIndex < angles.Keys.Count; ++nodeIndex)
                {
                    double angle = angles.Keys[nodeIndex];
                    TreeNode node = angles[angle];

                    // A branch is treated as the circle through the corners of its bounds. The
                    // starting distance is root's half-diagonal plus LevelDistance plus the branch
                    // radius; e.g. root radius 10, LevelDistance 20 and branch radius 5 give 35.
                    double branchLen = GetBranchRadius(node);
                    double branchToLen = Radius(root) + _info.LevelDistance + branchLen; // Distance between branch center and new center

                    // A point one unit along the direction; only the line from start through it
                    // matters to IntersectEllipse.
                    Point aimAngle = Convert.PolarToCartesian(start, angle, 1);
                    Interval interval = new Interval();

                    // Growing each placed circle by this branch's radius plus NodeDistance turns
                    // the clearance test into a point test: if the new center lies outside the
                    // grown circle, the two branch circles stay at least NodeDistance apart. The
                    // signed distances where the ray crosses each grown circle are merged into
                    // interval.
                    foreach (Rect visitedRect in visited)
                    {
                        Rect rect = visitedRect;
                        rect.Inflate(branchLen + _info.NodeDistance, branchLen + _info.NodeDistance);
                        IntersectEllipse(rect, start, aimAngle, interval);
                    }

                    // Moves the distance to the far end of the blocked range containing it, if
                    // any: with [30, 50] blocked, 35 becomes 50 while 25 stays.
                    branchToLen = interval.NextFree(branchToLen);

                    Point newCenter = Convert.PolarToCartesian(start, angle, branchToLen);
                    // The shift is measured from the center of the whole branch's bounds, so after
                    // OffsetBranch that center sits exactly at newCenter.
                    Point oldPosition = GetBranchCenter(node);
                    ILink parentLink = node.Node.InLinks[0];
                    Point linkToPoint = parentLink.Points.Last;
                    double offsetX = 0;
                    double offsetY = 0;

                    offsetX = newCenter.X - oldPosition.X;
                    offsetY = newCenter.Y - oldPosition.Y;

                    OffsetBranch(node, offsetX, offsetY);

                    // Stored as the square around the new center; its inscribed circle of radius
                    // branchLen is what later branches are tested against.
                    visited.Add(new Rect(newCenter.X - branchLen, newCenter.Y - branchLen, branchLen * 2, branchLen * 2));
                }

                // Rebuilds each link from root to a child as a straight line between the two
                // nodes' circumscribed circles, adding arcs wherever that line passes through or
                // close to another branch of root's subtree.
                if (_info.BendLinks)
                {
                    foreach (TreeNode n in root.Children)
                    {
                        ILink link = n.Node.InLinks[0];
                        // sph and ssh are the link's two end nodes; when root is the link's
                        // destination the roles swap, and the points below are always added
                        // starting at sph.
                        TreeNode sph = root;
                        TreeNode ssh = n;

                        if (root.Node == link.Destination) // The child is parent
                        {
                            sph = n;
                            ssh = root;
                        }

                        Point sph_c = sph.Center;
                        Point ssh_c = ssh.Center;
                        double angle = 0;
                        double range = 0;
                        // angle is the direction from sph's center to ssh's center; every point of
                        // the straight part is placed along it from sph_c.
                        Convert.CartesianToPolar(sph_c, ssh_c, ref angle, ref range);
                        angle = Normalize(angle);
                        // The ends are pulled in to the circles through the corners of each node's
                        // own bounds: sph_c moves toward ssh by Radius(sph), then ssh_c moves
                        // toward the new sph_c by Radius(ssh).
                        sph_c = AwayFrom(ssh_c, sph_c, -Radius(sph));
                        ssh_c = AwayFrom(sph_c, ssh_c, -Radius(ssh));

                        // Half the node spacing is both the gap a detour keeps from a crossed
                        // circle and the width of the band around each circle that also counts as
                        // a crossing.
                        double spaceBetweenLinks = _info.NodeDistance / 2.0;

                        // root_int collects signed distances along sph_c to ssh_c where the line
                        // meets an obstacle; the dictionaries map each exact (start, end) pair,
                        // stored as a Point, to the center of the circle that produced it.
                        Interval root_int = new Interval();
                        Dictionary<Point, Point> disk_owners = new Dictionary<Point, Point>();
                        Dictionary<Point, Point> channel_owners = new Dictionary<Point, Point>();

                        // Every descendant of root except the link's own ends is an obstacle,
                        // including nodes inside the child's branch. A line through a branch's
                        // circle is a disk hit; a line that misses it but passes within
                        // spaceBetweenLinks is a channel hit, tested on the grown circle. Both
                        // kinds are added to root_int.
                        foreach (TreeNode trn in AllChildren(root))
                        {
                            if (trn != ssh && trn != sph)
                            {
                                Rect bounds = GetContainingCircleBounds(GetBranchBounds(trn));

                                Nullable<Point> res = IntersectEllipse(bounds, sph_c, ssh_c, root_int);
                                if (res != null)
                                {
                                    disk_owners[res.Value] = Center(bounds);
                                    continue;
                                }
                                else
                                    bounds.Inflate(spaceBetweenLinks, spaceBetweenLinks);

                                res = IntersectEllipse(bounds, sph_c, ssh_c, root_int);

                                if (res != null)
                                    channel_owners[res.Value] = Center(bounds);
                            }
                        }

                        // The link starts on sph's circle, followed by a point one unit further
                        // along toward ssh.
                        link.Points.Clear();
                        link.Points.Add(sph_c);
                        link.Points.Add(AwayFrom(ssh_c, sph_c, -1));

                        double rstart = 0.0;
                        double rend = Math.Sqrt((Math.Pow(sph_c.X - ssh_c.X, 2) + Math.Pow(sph_c.Y - ssh_c.Y, 2)));

                        // Only ranges lying wholly between the two ends become detours, in
                        // increasing distance; one reaching behind sph_c or past ssh_c is skipped.
                        // A range merged from several circles in root_int matches no dictionary
                        // key and stays straight.
                        double[] intersections = root_int.GetRanges(rstart, rend);

                        for (int idx = 0; idx < intersections.Length; idx += 2)
                        {
                            double t0 = intersections[idx + 0];
                            double t1 = intersections[idx + 1];
                            // The pair is rebuilt as a Point so it matches the keys taken from
                            // IntersectEllipse's return values.
                            Point control_s = new Point(t0, t1);

                            if (disk_owners.ContainsKey(control_s))
                            {
                                // The line cuts through a branch circle, and the detour follows a
                                // larger circle around the same center; p1 lies on the original
                                // circle, so control_m_distance is its radius r.
                                Point circ_c = disk_owners[control_s];

                                Point p1 = Convert.PolarToCartesian(sph_c, angle, t0);
                                Point p2 = Convert.PolarToCartesian(sph_c, angle, t1);
                                Point control_m = Convert.PolarToCartesian(sph_c, angle, (t0 + t1) / 2.0);
                                double control_m_distance = Distance(p1, circ_c);
                                double control_m_angle = 0.0;
                                double control_m_range = 0.0;

                                // The first ref receives the direction from circ_c to the chord
                                // midpoint and the second its distance, so control_m_range holds
                                // the angle and control_m_angle the distance.
                                Convert.CartesianToPolar(circ_c, control_m, ref control_m_range, ref control_m_angle);

                                // The apex goes past r by spaceBetweenLinks scaled by how far the
                                // chord midpoint lies from the center, so shallow cuts get a
                                // smaller bump; control_t lies at r + control_m_d on the ray from
                                // the center through the midpoint.
                                double control_m_d = (control_m_angle / control_m_distance) * spaceBetweenLinks;
                                control_m_angle = control_m_distance + control_m_d;

                                Point control_t = Convert.PolarToCartesian(circ_c, control_m_range, control_m_angle);
                                // Widens the chord so p1 and p2 lie on the grown circle. With r
                                // 10, midpoint 6 from center and spaceBetweenLinks 5: control_m_d
                                // 3, apex at 13, old half chord 8, correction sqrt(169 - 36) - 8,
                                // about 3.53.
                                double corection = (Math.Sqrt(Math.Pow(control_m_distance + control_m_d, 2) - Math.Pow(Distance(control_m, circ_c), 2)) - Math.Abs(t0 - t1) / 2);

                                t0 -= corection;
                                t1 += corection;

                                p1 = Convert.PolarToCartesian(sph_c, angle, t0);
                                p2 = Convert.PolarToCartesian(sph_c, angle, t1);

                                // Points go in order: a lead-in one unit back toward sph, p1, two
                                // Bezier controls, the apex, two more controls, p2, then a
                                // lead-out one unit on toward ssh; each half of the arc comes from
                                // BezierFromArc around circ_c.
                                link.Points.Add(AwayFrom(ssh_c, p1, 1));
                                link.Points.Add(p1);
                                
                                Point[] curve = BezierFromArc(circ_c, p1, control_t);

                                link.Points.Add(curve[1]);
                                link.Points.Add(curve[2]);
                                link.Points.Add(control_t);

                                curve = BezierFromArc(circ_c, control_t, p2);

                                link.Points.Add(curve[1]);
                                link.Points.Add(curve[2]);
                                link.Points.Add(p2);
                                link.Points.Add(AwayFrom(sph_c, p2, 1));
                            }
                            else if (channel_owners.ContainsKey(control_s))
                            {
                                // The line crosses only the band around a circle; circ_c's circle
                                // already includes spaceBetweenLinks, so p1 and p2 need no
                                // correction and the apex sits on that circle, on the ray through
                                // the chord midpoint. retranse holds the direction and
                                // control_m_angle_n the distance.
                                Point circ_c = channel_owners[control_s];

                                Point p1 = Convert.PolarToCartesian(sph_c, angle, t0);
                                Point p2 = Convert.PolarToCartesian(sph_c, angle, t1);
                                Point control_m = Convert.PolarToCartesian(sph_c, angle, (t0 + t1) / 2.0);
                                double control_m_distance = Distance(p1, circ_c);
                                double control_m_angle_n = 0.0;
                                double retranse = 0.0;
                                Convert.CartesianToPolar(circ_c, control_m, ref retranse, ref control_m_angle_n);

                                Point control_t = Convert.PolarToCartesian(circ_c, retranse, control_m_distance);

                                link.Points.Add(AwayFrom(ssh_c, p1, 1));
                                link.Points.Add(p1);

                                Point[] curve = BezierFromArc(circ_c, p1, control_t);

                                link.Points.Add(curve[1]);
                                link.Points.Add(curve[2]);
                                link.Points.Add(control_t);

                                curve = BezierFromArc(circ_c, control_t, p2);

                                link.Points.Add(curve[1]);
                                link.Points.Add(curve[2]);
                                link.Points.Add(p2);
                                link.Points.Add(AwayFrom(sph_c, p2, 1));
                            }
                        }

                        // The link ends with a point one unit short of ssh_c on the line, then
                        // ssh_c itself.
                        link.Points.Add(AwayFrom(sph_c, ssh_c, -1));
                        link.Points.Add(ssh_c);

                        link.IsModified = true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Every descendant of node in depth-first pre-order, node itself excluded.
        /// </summary>
        private List<TreeNode> AllChildren(TreeNode node)
        {
            List<TreeNode> node_children = new List<TreeNode>();
            CollectChildren(node, node_children);
            return node_children;
        }

        private void CollectChildren(TreeNode node, List<TreeNode> children)
        {
            foreach (TreeNode child in node.Children)
            {
                children.Add(child);
                CollectChildren(child, children);
            }
        }

        /// <summary>
        /// Union of the bounds of every node the walk visits from node; CalcBounds starts the union
        /// with the first visited node, since the slot is empty then.
        /// </summary>
        private Rect GetBranchBounds(TreeNode node)
        {
            MethodCallVisitor visitor = new MethodCallVisitor(new VisitOperation(CalcBounds));
            _tree.WalkTree(node, visitor);
            return (Rect)visitor.GetData(_CalcBoundsData);
        }

        /// <summary>
        /// Square centered on rect whose inscribed circle passes through rect's corners; a 6 by 8
        /// rect gives r 5 and a 10 by 10 square.
        /// </summary>
        private Rect GetContainingCircleBounds(Rect rect)
        {
            double r = Radius(rect);
            return new Rect(rect.X + rect.Width / 2.0 - r, rect.Y + rect.Height / 2.0 - r, r * 2, r * 2);
        }

        private void OffsetBranch(TreeNode node, double dx, double dy)
        {
            // Moves a whole branch by dx, dy: the walk shifts each visited node's bounds and each
            // visited link's points, reading the shift from the visitor's slots.
            MethodCallVisitor visitor = new MethodCallVisitor(new VisitOperation(OffsetNode), new VisitLinkOperation(OffsetLink));
            visitor.SetData(_XOffsetData, dx);
            visitor.SetData(_YOffsetData, dy);

            _tree.WalkTree(node, visitor);
        }

        private void CalcBounds(TreeNode node, MethodCallVisitor visitor)
        {
            object data = visitor.GetData(_CalcBoundsData);

            Rect bounds;

            if (data == null)
            {
                bounds = node.Bounds;
            }
            else
            {
                bounds = Rect.Union((Rect)data, node.Bounds);
            }

            // Rect is a value, so the grown union is written back into the slot on each visit.
            visitor.SetData(_CalcBoundsData, bounds);
        }

        private void OffsetNode(TreeNode node, MethodCallVisitor visitor)
        {
            double dx = (double)visitor.GetData(_XOffsetData);
            double dy = (double)visitor.GetData(_YOffsetData);

            // Rect is a struct: the copy is offset and assigned back, or the node would keep its
            // old position.
            Rect r = node.Bounds;
            r.Offset(dx, dy);
            node.Bounds = r;
        }

        private void OffsetLink(ILink link, MethodCallVisitor visitor)
        {
            double dx = (double)visitor.GetData(_XOffsetData);
            double dy = (double)visitor.GetData(_YOffsetData);

            for (int i = 0; i < link.Points.Count; ++i)
            {
                // Point is a struct, so each shifted copy is stored back into the list.
                Point pt = link.Points[i];
                pt.X += dx;
                pt.Y += dy;
                link.Points[i] = pt;
            }
        }

        private Point GetBranchCenter(TreeNode node)
        {
            return Center(GetBranchBounds(node));
        }

        /// <summary>
        /// Square with the side of rect's longer edge and the same center; 4 by 10 at (0, 0)
        /// becomes 10 by 10 at (-3, 0).
        /// </summary>
        private Rect MakeSquare(Rect rect)
        {
            if (rect.Width < rect.Height)
            {
                return new Rect(rect.X + rect.Width / 2.0 - rect.Height / 2.0, rect.Y, rect.Height, rect.Height);
            }
            else
            {
                return new Rect(rect.X, rect.Y + rect.Height / 2.0 - rect.Width / 2.0, rect.Width, rect.Width);
            }
        }

        private Nullable<Point> IntersectEllipse(Rect ellipse, Point start, Point end, Interval e)
        {
            
            // Crosses the infinite line through start and end with the ellipse inscribed in the
            // rect, recording the crossing as signed distances from start: positive toward end,
            // negative behind start. The range is added to e and returned as (min, max); a miss
            // adds nothing and returns null.
            double m = 0;
            double moduleIsIgnored = 0;

            Convert.CartesianToPolar(start, end, ref m, ref moduleIsIgnored);

            m = Normalize(m);

            Point p1 = new Point();
            Point p2 = new Point();

            GetEllipseIntr(ellipse, start, end, ref p1, ref p2);

            // GetEllipseIntr yields NaN coordinates when the line passes outside the ellipse, from
            // the square root of a negative discriminant.
            if (double.IsNaN(p1.X) || double.IsNaN(p1.Y) || double.IsNaN(p2.X) || double.IsNaN(p2.Y))
                return null; // Miss

            // Calc vector angle

            double w1 = 0;
            double r1 = 0;
            double w2 = 0;
            double r2 = 0;

            Convert.CartesianToPolar(start, p1, ref w1, ref r1);
            Convert.CartesianToPolar(start, p2, ref w2, ref r2);

            w1 = Normalize(w1);
            w2 = Normalize(w2);

            // A crossing whose direction from start differs from the line's direction lies behind
            // start, so its distance gets a minus sign.
            if (Math.Abs(w1 - m) > 0.001)
                r1 = -r1;

            if (Math.Abs(w2 - m) > 0.001)
                r2 = -r2;

            double min = Math.Min(r1, r2);
            double max = Math.Max(r1, r2);

            e.Add(min, max);
      
            return new Point(min, max);
        }

        private static double Distance(Point a, Point b)
        {
            return Math.Sqrt(Math.Pow(a.X - b.X, 2) + Math.Pow(a.Y - b.Y, 2));
        }

        private static Point AwayFrom(Point center, Point point, double distance)
        {
            // Moves point along the ray from center by distance: positive goes farther from
            // center, negative toward it.
            double angle = 0;
            double r = 0;

            Convert.CartesianToPolar(center, point, ref angle, ref r);
            r = r + distance;

            return Convert.PolarToCartesian(center, angle, r);
        }

        private static Point[] BezierFromArc(Point center, Point start, Point end)
        {
            // Cubic Bezier approximation of the arc around center from start to end, returned as
            // start, two controls, end. Each control leaves its end at a right angle to the
            // radius, on the side chosen by where end lies relative to start's inward direction.
            // Handle length is arc length over 2.9: radius 10 over 90 degrees gives about 15.71 /
            // 2.9, near 5.42.
            double radius = Distance(start, center); // radius

            double sX = 0;
            double sraX = 0;
            double sraY = 0;
            double eraY = 0;
            double angleIgnored = 0;

            // sX is the direction from start to center, sraX from start to end, sraY from end to
            // center; the second ref is discarded.
            Convert.CartesianToPolar(start, center, ref sX, ref angleIgnored);
            Convert.CartesianToPolar(start, end, ref sraX, ref angleIgnored);
            Convert.CartesianToPolar(end, start, ref eraY, ref angleIgnored);
            Convert.CartesianToPolar(end, center, ref sraY, ref angleIgnored);

            sX = Normalize(sX);
            sraX = Normalize(sraX);
            eraY = Normalize(eraY);
            sraY = Normalize(sraY);

            double cp;
            double cp2;

            if (Ccw(sX, sraX))
            {
                cp = sX + 90;
                cp2 = sraY - 90;
            }
            else
            {
                cp = sX - 90;
                cp2 = sraY + 90;
            }

            // The angle between the two inward directions equals the arc's central angle, taken
            // the short way round.
            double dist = 0;

            if (Ccw(sX, sraY))
            {
                dist = Normalize(sraY - sX);
            }
            else
            {
                dist = Normalize(sX - sraY);
            }

            double d = dist / 180 * Math.PI * radius / 2.9;

            Point p1 = Convert.PolarToCartesian(start, cp, d);
            Point p2 = Convert.PolarToCartesian(end, cp2, d);

            return new Point[] { start, p1, p2, end };
        }

        /// <summary>
        /// Set of disjoint closed ranges stored flat as start, end, start, end in ascending order.
        /// </summary>
        class Interval
        {
            private List<double> inner;

            public Interval()
            {
                inner = new List<double>();
            }

            public void Add(double start, double end)
            {                
                // Merges [start, end] with every stored range it overlaps or touches, then inserts
                // the result in order; start should not exceed end. [0,2, 5,7] plus (1,6) becomes
                // [0,7]; plus (3,4) instead gives [0,2, 3,4, 5,7].
                double n0 = start;
                double n1 = end;

                int s = -1;
                int e = -1;

                for (int i = 0; i < inner.Count; i += 2)
                {
                    double t0 = inner[i + 0];
                    double t1 = inner[i + 1];

                    if (t0 <= n1 && t1 >= n0)
                    {
                        if (s == -1)
                            s = i;

                        e = i + 1;

                        if (t0 < n0)
                            n0 = t0;

                        if (t1 > n1)
                            n1 = t1;
                    }
                }
                
                // Merged ranges are adjacent in the sorted list, so removing at s repeatedly
                // deletes the whole run from s to e.
                if(s != -1)
                {
                    for (int i = s; i <= e; ++i)
                        inner.RemoveAt(s);
                }

                // Inserts before the first stored value above the merged end, or at the end of the
                // list.
                int insIndex = inner.Count;

                for (int i = 0; i < inner.Count; ++i)
                {
                    if (inner[i] > n1)
                    {
                        insIndex = i;
                        break;
                    }
                }

                inner.Insert(insIndex, n0);
                inner.Insert(insIndex + 1, n1);
            }


            // Returns intervals contained in a range
            public double[] GetRanges(double from, double to)
            {
                List<double> list = new List<double>();

                for (int i = 0; i < inner.Count; i += 2)
                    if (inner[i + 0] >= from && inner[i + 0] <= to && inner[i + 1] >= from && inner[i + 1] <= to)
                    {
                        list.Add(inner[i + 0]);
                        list.Add(inner[i + 1]);
                    }

                return list.ToArray();
            }

            // Finds next free interval
            public double NextFree(double from)
            {
                // Returns from when it lies in a gap, otherwise the end of the stored range
                // containing it; touching ranges are merged on Add, so that end is not inside
                // another range.
                if (inner.Count == 0)
                    return from;

                if (inner[0] > from)
                    return from;

                for (int i = 0; i < inner.Count; i += 2)
                {
                    if (inner[i] > from)
                        return from;

                    if (inner[i + 1] > from)
                        return inner[i + 1];
                }

                return from;
            }
        }

        private static bool Ccw(double a, double b)
        {
            // True when turning from a to b by increasing angle is shorter than 180 degrees, with
            // wrap-around: (10, 100) and (350, 10) give true, (100, 10) gives false.
            if (a < b)
            {
                if (b - a < 180)
                    return true;

                return false;
            }
            else
            {
                if (a - b < 180)
                    return false;

                return true;
            }
        }

        private static double Normalize(double angle)
        {
            // Folds angles above -360 into 0..360, with 360 itself kept: -30 gives 330 and 725
            // gives 5.
            if (angle < 0)
                angle += 360 * ((int)angle / 360 + 1);

            if (angle > 360)
                angle -= 360 * ((int)angle / 360);

            return angle;
        }

        private static Point Center(Rect rect)
        {
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        /// <summary>
        /// Returns points where line from pt1 to pt2 intersects the ellipse inscribed in rcBox.
        /// </summary>
        private static void GetEllipseIntr(Rect rcBox, Point pt1, Point pt2, ref Point r1, ref Point r2)
        {
            double x1, y1, x2, y2;

            x1 = pt1.X;
            y1 = pt1.Y;
            x2 = pt2.X;
            y2 = pt2.Y;

            // For a non-vertical line, writing it as y = kx + p and substituting into ((x -
            // cx)/a)² + ((y - cy)/b)² = 1 gives A x² + B x + C = 0, whose roots are the crossing x
            // values; a negative discriminant makes D and both points NaN.
            if (Math.Abs(x1 - x2) > 0.0001)
            {
                double cx = (rcBox.Left + rcBox.Right) / 2;
                double cy = (rcBox.Top + rcBox.Bottom) / 2;
                double a = (rcBox.Right - rcBox.Left) / 2;
                double b = (rcBox.Bottom - rcBox.Top) / 2;

                double k = (y1 - y2) / (x1 - x2);
                double p = (x1 * y2 - x2 * y1) / (x1 - x2);

                double A = b * b + k * k * a * a;
                double B = 2 * k * (p - cy) * a * a - 2 * cx * b * b;
                double C = b * b * cx * cx + a * a * (p - cy) * (p - cy) - a * a * b * b;
                double D = Math.Sqrt(B * B - 4 * A * C);

                double xa = (-B + D) / (2 * A);
                double xb = (-B - D) / (2 * A);
                double ya = k * xa + p;
                double yb = k * xb + p;

                r1.X = xa;
                r1.Y = ya;
                r2.X = xb;
                r2.Y = yb;

                return;
            }
            else
            {
                // Near-vertical line: x is fixed at x1 and y is read off the ellipse on both sides
                // of cy; NaN when x1 lies outside the ellipse's width.
                double cx = (rcBox.Left + rcBox.Right) / 2;
                double cy = (rcBox.Top + rcBox.Bottom) / 2;
                double a = (rcBox.Right - rcBox.Left) / 2;
                double b = (rcBox.Bottom - rcBox.Top) / 2;

                double xa = x1;
                double ya = cy - Math.Sqrt((1 - Math.Pow((xa - cx), 2) / Math.Pow(a, 2)) * Math.Pow(b, 2));
                double yb = cy + Math.Sqrt((1 - Math.Pow((xa - cx), 2) / Math.Pow(a, 2)) * Math.Pow(b, 2));

                r1.X = xa;
                r1.Y = ya;

                r2.X = xa;
                r2.Y = yb;
                return;
            }
        }

        private double GetBranchRadius(TreeNode node)
        {
            // Half-diagonal of the whole branch's bounds, unlike Radius(TreeNode), which uses only
            // the node's own bounds.
            Rect rect = GetBranchBounds(node);

            return Radius(rect);
        }
        
        private double Radius(TreeNode node)
        {
            return Radius(node.Bounds);
        }

        private double Radius(Rect bounds)
        {
            return Math.Sqrt(Math.Pow(bounds.Width / 2, 2) + Math.Pow(bounds.Height / 2, 2));
        }

        private void Apply(TreeNode node, MethodCallVisitor visitor)
        {
            // Copies the computed bounds onto the underlying node; run for each node after
            // arrangement succeeds.
            node.Node.Bounds = node.Bounds;
        }

        /// <summary>
        /// Set by each public Arrange call and read by the helpers; a later call on the same
        /// instance replaces them.
        /// </summary>
        private TreeLayoutInfo _info;
        private Tree _tree;
    }
}
