/*
 * Draws map shape labels and hides those that would overlap. DrawShapeLabels updates each shape
 * that has label text through the canvas, then runs the overlap pass only while the recalculate
 * flag is set, and ClearCache sets it again. ColorPalette holds the fill, line and highlight
 * colors used as the layer's palette.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using IxvoTran.Mapping;

class ShapeLabelLayer : MapLayerBase<Color, ColorPalette>
{
    /// <summary>
    /// True before the first overlap pass and again after each ClearCache.
    /// </summary>
    private bool recalculate = true;

    public void DrawShapeLabels(ICanvasWithPalette<Color> g, Rect bounds)
    {
        if (Map == null)
            return;

        foreach (Shape s in Map.Shapes.Where(s => !string.IsNullOrEmpty(s.Label.Text)))
            g.UpdateLabel(s);

        if (recalculate)
        {
            RecalculateLabels(g);
            recalculate = false;
        }

        DrawLabels(g, bounds);
    }

    internal void OffsetLabels(double dx, double dy)
    {
        if (Map != null)
        {
            // Only visible labels that have a box are shifted, so hidden labels keep their old
            // position.
            foreach (Shape shape in Map.Shapes
                .Where(s => s.Label.BoundingBox != null && s.Label.Visible))
                shape.Label.BoundingBox.Offset(dx, dy);
        }
    }


    private void RecalculateLabels(ICanvas g)
    {
        // This pass is greedy in enumeration order: a ZIndex 0 or 2 label stays visible only if it
        // misses every box already kept. If A and B overlap and A comes first, B is hidden.
        IEnumerable<Shape> largeShapes = Map.Shapes
            .Where(s => (s.ZIndex == 0 || s.ZIndex == 2) && s.Label.BoundingBox != null);

        List<Rect> liveRects = new();

        foreach (Shape s in largeShapes)
        {
            s.Label.Visible = true;

            foreach (Rect liveRect in liveRects)
                if (s.Label.BoundingBox.Intersects(liveRect))
                {
                    s.Label.Visible = false;
                    break;
                }

            if (s.Label.Visible)
                liveRects.Add(s.Label.BoundingBox);
        }

        IEnumerable<Shape> smallShapes = Map.Shapes
            .Where(s => s.ZIndex == 1 && s.Label.BoundingBox != null);

        foreach (Shape s in smallShapes)
        {
            s.Label.Visible = true;

            // ZIndex 1 labels are placed second, against every box kept so far, and are hidden
            // when ArrangeLabel returns false.
            if (!g.ArrangeLabel(s, liveRects))
                s.Label.Visible = false;
            else
            {
                Rect rotatedBounds = s.Label.BoundingBox.Clone();
                // The rotated bounds are stored, so later labels must avoid the area of the turned
                // label.
                rotatedBounds = g.GetRotatedBounds(
                    rotatedBounds,
                    (float)s.Label.RotationAngle);
                liveRects.Add(rotatedBounds);
            }
        }
    }

    public override void ClearCache()
    {
        base.ClearCache();
        recalculate = true;
    }
}


class ColorPalette : IPalette<Color>
{
    private Color[] fillColors = new Color[] {
          Color.LightGreen,
          Color.LightSkyBlue,
          Color.FromArgb(249, 227, 104),
          Color.LightPink,
          Color.Plum,
          Color.LightSalmon,
          Color.Gainsboro };

    private Color lineColor = Color.Black;
    private Color highlightColor = Color.FromArgb(180, Color.White);

    public Color[] FillColors
    {
        get => fillColors;
        set => fillColors = value;
    }

    public Color LineColor
    {
        get => lineColor;
        set => lineColor = value;
    }

    public Color HighlightColor
    {
        get => highlightColor;
        set => highlightColor = value;
    }
}
