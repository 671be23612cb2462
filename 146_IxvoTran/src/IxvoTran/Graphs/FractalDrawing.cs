/*
 * Lays out a graph as nested circles: the constructor picks a root, walks the graph depth-first
 * from it to build a tree of LayoutNode circles sized bottom-up, then walks that tree top-down to
 * turn each node's angle and distance into an absolute point. The nodes dictionary both records
 * each vertex's node and stops the walk from revisiting vertices, so a cycle is cut where a vertex
 * is first reached. Results land in output, read through VertexPoints, and are complete once the
 * constructor returns.
 */
using System;
using System.Collections.Generic;
using Layout;

namespace IxvoTran.Graphs
{
    /// <summary>
    /// 基于 Appollonian packing 按 &quot;Drawing Graph Using Modular Decomposition&quot;
    /// 和 &quot;Optimal Dynamic Vertex Ordering for Stress Majorization&quot; 中的描述实现了
    /// 分形图布局算法.
    /// 
    /// http://arxiv.org/PS_cache/arxiv/pdf/0902/0902.1680v1.pdf
    /// </summary>
    public class FractalDrawing
    {
        #region 公共接口
        /// <summary>
        /// 初始化 FractalDrawing 类的一个实例.
        /// </summary>
        /// <param name="graph">
        /// 使用分形布局算法要安排的图.
        /// </param>
        /// <param name="root">
        /// 指定根节点. 
        /// 如果需要将图安排为树或为了计算树形根, 则此参数
        /// 应为 null. 若要按层次方式绘制非树形图, 则显式传递
        /// 根节点.
        /// </param>
        /// <remarks>
        /// 如果根为 null, 则自动确定图树的根节点.
        /// 如果图不是树但包括循环, 则将基于给定根节点
        /// 与所有其他根节点之间的距离确定根节点.
        /// 应增加取得所需的图布局的机会.
        /// </remarks>
        public FractalDrawing(Graph graph, Vertex root)
        {
            if (root == null)
                root = graph.BestTreeRoot();

            // root must be set before createNodes runs, since createNodes and placeCircles both
            // compare against it to spare the root the 5° gap and the extra rotation.
            this.root = root;
            this.nodes = new Dictionary<Vertex, LayoutNode>();

            LayoutNode res = createNodes(root);
            LayoutNode rootNode = nodes[root];

            // The root's enclosing circle is centred on the origin with no rotation, so its vertex
            // lands at minus its offset.
            placeCircles(rootNode, new PointD(0, 0), 0);
        }

        /// <summary>
        /// Builds the node for current and, recursively, for each neighbour not yet in nodes, then
        /// sizes a circle holding the vertex box and the child ring; returns the node with Radius,
        /// offset and sorted Children set, and each child's Span, Angle and Distance filled in.
        /// </summary>
        private LayoutNode createNodes(Vertex current)
        {
            // 计算封闭节点的圆半径
            double width = GetWidth(current);
            double height = GetHeight(current);

            LayoutNode res = new LayoutNode();
            // r circumscribes the vertex rectangle as half its diagonal, e.g. width 6 and height 8
            // give r = 5.
            double r = Math.Sqrt(width * width + height * height) / 2;

            res.GraphVertex = current;
            // Registered before recursing so that a neighbour leading back here, or any cycle,
            // finds it already visited.
            nodes[current] = res;

            // 创建子节点
            List<LayoutNode> children = new List<LayoutNode>();
            double childWeightsSum = 0;

            foreach (Vertex child in current.GetNeighbors())
            {
                if (!nodes.ContainsKey(child))
                {
                    LayoutNode childNode = createNodes(child);
                    children.Add(childNode);

                    childWeightsSum += childNode.Radius;
                }
            }

            // Largest radius first, so only the first child can ever need the π clamp below.
            children.Sort(nodeComparison);

            // For non-root nodes the sum is inflated by 72/71 so the spans cover 71/72 of the
            // circle, leaving a 5° (π/36) gap.
            if (current != root)
                childWeightsSum = childWeightsSum * 72 / 71;

            // 计算外圈
            List<PointD> centers = new List<PointD>();
            centers.Add(new PointD(-width / 2, -height / 2));
            centers.Add(new PointD(width / 2, -height / 2));
            centers.Add(new PointD(width / 2, height / 2));
            centers.Add(new PointD(-width / 2, height / 2));

            double angleSum = 0;
            // Starting at 2.5° centres the non-root gap on angle 0.
            if (current != root)
                angleSum += (5 * Math.PI) / 360;

            double max = 2 * Math.PI;

            // Each span is the child's radius share of max; one wanting more than π is held to π
            // and the rest share π by their remaining weight. E.g. at the root with radii 10 and
            // 2: 2π·10/12 ≈ 5.24 > π gives π, then the second gets π·2/2 = π.
            for (int i = 0; i < children.Count; i++)
            {
                LayoutNode n = children[i];
                double ad = (double)(max * n.Radius / childWeightsSum);
                if (ad > Math.PI)
                {
                    ad = Math.PI;
                    max = Math.PI;
                    childWeightsSum -= n.Radius;
                }

                n.Span = ad;
            }

            for (int i = 0; i < children.Count; i++)
            {
                LayoutNode n = children[i];

                // Angle is the middle of the child's span, and angleSum moves on to the span's
                // end.
                double adHalf = n.Span / 2;
                angleSum += adHalf;
                n.Angle = angleSum;
                angleSum += adHalf;

                // The child sits at least just outside r, and at least R / sin(half span) out so
                // its circle fits inside its wedge.
                double rr = Math.Max(r + n.Radius, n.Radius / Math.Sin(adHalf));
                n.Distance = rr;

                // rrr is that same distance plus one child radius, the child's far point along its
                // angle; these points and the four box corners feed the enclosing circle.
                double rrr = Math.Max(r + 2 * n.Radius, n.Radius + n.Radius / Math.Sin(adHalf));

                PointD f = new PointD(rrr * Math.Cos(n.Angle), rrr * Math.Sin(n.Angle));
                centers.Add(f);
            }

            if (children.Count > 0)
            {
                // The circle FromPoints finds around these points gives the node's radius, and its
                // centre, relative to the vertex at the origin, becomes the offset placeCircles
                // subtracts.
                Circle cc = Circle.FromPoints(centers);

                res.Radius = cc.Radius;
                res.OffsetX = cc.CenterX;
                res.OffsetY = cc.CenterY;
            }
            else
            {
                // A leaf's circle is just its box's circumscribed circle centred on the vertex.
                res.Radius = r;
                res.OffsetX = res.OffsetY = 0;
            }
            
            res.Children = children;

            return res;
        }

        /// <summary>
        /// Orders by descending radius; equal radii compare as 0.
        /// </summary>
        private static int nodeComparison(LayoutNode left, LayoutNode right)
        {
            double wr = left.Radius;
            double wE = right.Radius;

            if (wr < wE)
                return 1;
            else if (wr > wE)
                return -1;
            return 0;
        }

        /// <summary>
        /// Puts n's enclosing circle centre at parent, turns its vertex and children about parent
        /// by the accumulated rotation, recurses into each child, and writes the vertex's point
        /// after its subtree.
        /// </summary>
        private void placeCircles(LayoutNode n, PointD parent, double alphaN)
        {
            double alpha = alphaN;

            // Non-root nodes add π minus their angle in the parent's ring, so each subtree is
            // turned relative to where it sits around its parent; the root keeps alphaN.
            if (n.GraphVertex != root)
                alpha += Math.PI - n.Angle;

            PointD translated = new PointD(
                parent.X - n.OffsetX,
                parent.Y - n.OffsetY);

            foreach (LayoutNode cl in n.Children)
            {
                PointD f = new PointD(
                    translated.X + cl.Distance * Math.Cos(cl.Angle),
                    translated.Y + cl.Distance * Math.Sin(cl.Angle));

                // Each child's centre is rotated about parent by the same alpha before recursion,
                // so the subtree turns as one.
                f = GeometryUtil.Rotate(f, parent, alpha);

                placeCircles(cl, f, alpha);
            }

            translated = GeometryUtil.Rotate(translated, parent, alpha);

            output[n.GraphVertex] = translated;
        }
        #endregion

        #region 权重抽象
        private static double GetWidth(Vertex v)
        {
            // The Width trait must hold a boxed double for this unboxing cast to succeed; the same
            // holds for Height below.
            return (double)v.Traits[LayoutTraits.Width];
        }

        private static double GetHeight(Vertex v)
        {
            return (double)v.Traits[LayoutTraits.Height];
        }
        #endregion

        #region 私有成员
        /// <summary>
        /// Maps each vertex to its layout node and serves as the visited set of the walk in
        /// createNodes.
        /// </summary>
        private Dictionary<Vertex, LayoutNode> nodes;

        /// <summary>
        /// Filled by placeCircles and handed out as-is by VertexPoints, so callers get this same
        /// dictionary.
        /// </summary>
        private Dictionary<Vertex, PointD> output = new Dictionary<Vertex, PointD>();
        private Vertex root;
        #endregion

        #region Public properties
        /// <summary>
        /// 返回计算出的图顶点的位置.
        /// </summary>
        public Dictionary<Vertex, PointD> VertexPoints
        {
            get { return output; }
        }
        #endregion
    }
}
