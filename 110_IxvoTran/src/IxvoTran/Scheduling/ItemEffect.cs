/*
 * Gives calendar items extra drawing effects: a base class whose hooks the calendar calls while
 * drawing an item, and a glass effect that paints glow and reflection layers over an item's
 * background. RenderItem passes the part and draw state from ItemParams to two virtual hooks,
 * StyleChanged first and ApplyDrawState second; the base hooks do nothing. GlassEffect overrides
 * StyleChanged and draws one of four layered styles chosen by Type, using the graphics, bounds,
 * colors and optional clip path held by the render context. Its property setters raise
 * PropertyChanged through NotifyPropertyChanged only when the stored value really changes.
 */
using System;
using System.ComponentModel;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Base class for custom item effects.
    /// </summary>
    public abstract class ItemEffect : INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the ItemEffect class.
        /// </summary>
        protected ItemEffect()
        {
        }

        /// <summary>
        /// Hook called once for each item part being drawn; the base does nothing, so an effect
        /// that does not override it adds nothing for that part.
        /// </summary>
        internal virtual void StyleChanged(Item item, ItemRenderContext context,
            ItemPartFlag part)
        {
        }

        /// <summary>
        /// Hook called with the state the item is drawn in; the base does nothing.
        /// </summary>
        internal virtual void ApplyDrawState(Item item, ItemRenderContext context,
            global::ItemDrawState state)
        {
        }

        // Calendar.ApplyItemEffects: each effect is handed the part being drawn and the item's state.
        internal void RenderItem(Item item, ItemParams p, ItemRenderContext context)
        {
            // StyleChanged runs before ApplyDrawState, so an override of ApplyDrawState sees
            // whatever the part hook has already painted.
            StyleChanged(item, context, p.Part);
            ApplyDrawState(item, context, p.State);
        }

        /// <summary>
        /// Convenience overload that always passes false for the ignore flag.
        /// </summary>
        internal void NotifyPropertyChanged(string property)
        {
            NotifyPropertyChanged(property, false);
        }

        /// <summary>
        /// The ignore flag travels to listeners inside PrepareAwareChangedEventArgs; when no
        /// handler is attached, nothing is raised.
        /// </summary>
        internal void NotifyPropertyChanged(string property, bool ignore)
        {
            if (PropertyChanged != null)
                PropertyChanged(this,
                    new PrepareAwareChangedEventArgs(property, ignore));
        }

        /// <summary>
        /// Occurs when the value of a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// Provides the glassy appearance of the calendar items.
    /// </summary>
    public sealed class GlassEffect : ItemEffect
    {
        /// <summary>
        /// These settings are read on every background draw. The defaults select Type1 with white
        /// glow and reflection, and the glow comes from glowColor unless usePenColorAsGlow is set.
        /// </summary>
        private GlassEffectType type = GlassEffectType.Type1;
        private Xamarin.Forms.Color glowColor = Xamarin.Forms.Color.White;
        private bool usePenColorAsGlow = false;
        private Xamarin.Forms.Color reflectionColor = Xamarin.Forms.Color.White;

        /// <summary>
        /// Initializs a new instance of the GlassEffect class.
        /// </summary>
        public GlassEffect()
        {
        }

        /// <summary>
        /// Paints the glass layers on top of an already drawn background; every other part, and any
        /// context that is a mask or has styles turned off, is left untouched.
        /// </summary>
        internal override void StyleChanged(Item item,
            ItemRenderContext context, ItemPartFlag part)
        {
            if (!context.ApplyStyles || context.Mask)
                return;

            if (part != ItemPartFlag.Background)
                return;

            IGraphics g = context.Graphics;
            Xamarin.Forms.Rectangle bounds = context.Bounds;

            // An empty or negative rectangle returns here, before g.Save, so no graphics state is
            // saved that would need restoring.
            if ((bounds.Width <= 0) || (bounds.Height <= 0))
                return;

            // With UsePenAsGlow set, the glow follows each item's own pen color instead of the
            // single GlowColor.
            Xamarin.Forms.Color clr = glowColor;
            if (usePenColorAsGlow)
                clr = context.PenColor;

            // The state is saved before clipping so that the clip set here, and any drawing done
            // under it, ends at the Restore at the end of the method.
            object save = g.Save();
            if (context.ClipPath != null)
                g.SetClip(context.ClipPath, CombineMode.Intersect);

            switch (type)
            {
                case GlassEffectType.Type1:
                    // Half bulb effect
                    IGraphicsPath path = GraphicsFactory.CreatePath();
                    // For bounds (0, 0, 100, 40) the ellipse starts at y 24 and is 32 high, so it
                    // reaches y 56, past the item's bottom at 40; only the clip path, when
                    // present, keeps the part that overhangs from showing.
                    path.AddEllipse(bounds.X, bounds.Y + bounds.Height * 60 / 100,
                        bounds.Width, bounds.Height * 80 / 100);

                    // The brush fades from opacity argument 175 to 0 across the ellipse's own
                    // path.
                    PathGradientBrush brush = new PathGradientBrush(path);
                    brush.Positions = new double[] { 0, 1 };
                    brush.Colors = new Xamarin.Forms.Color[] { clr.WithOpacity(175), clr.WithOpacity(0) };

                    g.FillPath(brush, path);

                    // reflection
                    {
                        double x = bounds.Left;
                        double y = bounds.Top;
                        double right = bounds.Right;
                        // The reflection covers the top 35 percent of the item; for a height of 40
                        // its bottom is at y 14.
                        double bottom = bounds.Top + bounds.Height * 35 / 100;

                        double width = right - x;
                        double height = bottom - y;

                        IGraphicsPath reflection = GraphicsFactory.CreatePath();

                        // In right-to-left layout the reflection is an ellipse rising 20 percent
                        // above the top; otherwise it is a closed shape that runs along the top
                        // and right edges and then curves back to the left edge at mid-height.
                        if (context.RTL)
                        {
                            reflection.AddEllipse(bounds.Left, bounds.Top - bounds.Height * 20 / 100,
                                bounds.Width, bounds.Height * 70 / 100);
                        }
                        else
                        {
                            reflection.AddLine(x, y, right, y);
                            reflection.AddLine(right, y, right, bottom);
                            reflection.AddLine(right, bottom, x + width / 2, bottom);
                            reflection.AddBezier(x + width / 2, bottom, x + width / 3, bottom, x, bottom, x, y + height / 2);
                            reflection.AddLine(x, y + height / 2, x, y);
                        }

                        Brush brReflection = new SolidBrush(reflectionColor.WithOpacity(75));
                        g.FillPath(brReflection, reflection);
                    }

                    break;
                case GlassEffectType.Type2:
                    // Invisible Bonds effect (from Hand-Crafted Design Elements)
                    {
                        // Lower half of the item, for example y 20 to 40 for bounds (0, 0, 100,
                        // 40), filled with a gradient between a transparent and a solid glow
                        // color.
                        Xamarin.Forms.Rectangle rect = new Xamarin.Forms.Rectangle(
                           bounds.Left,
                           bounds.Top + bounds.Height / 2,
                           bounds.Width,
                           bounds.Height / 2);

                        LinearGradientBrush br = new LinearGradientBrush(
                           clr.WithOpacity(0), clr, 90);

                        g.FillRectangle(br, rect);
                    }

                    {
                        // Top third of the item, with a weaker glow gradient going from opacity
                        // argument 125 to 0.
                        Xamarin.Forms.Rectangle rect = new Xamarin.Forms.Rectangle(
                            bounds.Left,
                            bounds.Top,
                            bounds.Width,
                            bounds.Height / 3);

                        LinearGradientBrush br = new LinearGradientBrush(
                            clr.WithOpacity(125), clr.WithOpacity(0), 90);

                        g.FillRectangle(br, rect);
                    }

                    {
                        double x = bounds.Left;
                        double y = bounds.Top;
                        double right = bounds.Right;
                        double bottom = bounds.Top + bounds.Height * 40 / 100;

                        double width = right - x;
                        double height = bottom - y;

                        IGraphicsPath reflection = GraphicsFactory.CreatePath();
                        reflection.AddLine(x, y, right, y);
                        reflection.AddLine(right, y, right, bottom);
                        // The Bezier bows upward by a quarter of the reflection height, so the
                        // reflection's lower edge is concave instead of straight.
                        reflection.AddBezier(right, bottom, right - width / 3, bottom - height / 4, x + width / 3, bottom - height / 4, x, bottom);
                        reflection.AddLine(x, bottom, x, y);

                        Brush br = new SolidBrush(reflectionColor.WithOpacity(60));
                        g.FillPath(br, reflection);
                    }

                    break;
                case GlassEffectType.Type3:
                    // Blazed Trail (from Hand-Crafted Desing Elements)
                    {
                        // This style needs the item's outline; without one, break leaves the
                        // switch and the saved state is still restored at the end.
                        IGraphicsPath outline = context.GetOutlinePath();
                        if (outline == null)
                            break;

                        IGraphicsPath ppgb = GraphicsFactory.CreatePath();
                        // The ellipse is 1.5 times the item's size, offset left by a quarter of
                        // the width and down by a quarter of the height; for bounds (0, 0, 100,
                        // 40) it is (-25, 10, 150, 60).
                        ppgb.AddEllipse(
                            bounds.X - bounds.Width * 25 / 100,
                            bounds.Y + bounds.Height * 25 / 100,
                            bounds.Width * 150 / 100,
                            bounds.Height * 150 / 100);

                        PathGradientBrush pgb = new PathGradientBrush(ppgb);
                        pgb.Positions = new double[] { 0, 1 };
                        pgb.Colors = new Xamarin.Forms.Color[] { clr.WithOpacity(175), clr.WithOpacity(0) };

                        g.FillPath(pgb, ppgb);

                        Xamarin.Forms.Rectangle rectReflection = new Xamarin.Forms.Rectangle(bounds.Left, bounds.Top, bounds.Width, bounds.Height / 4);

                        LinearGradientBrush br = new LinearGradientBrush(
                            reflectionColor.WithOpacity(125),
                            reflectionColor.WithOpacity(0),
                            90);

                        g.FillRectangle(br, rectReflection);

                        // The outline pen is three device pixels wider than the item's pen. It is
                        // clipped to the top quarter of the item, so the gradient stroke shows
                        // only along the upper edge; the inner Save and Restore drop that clip
                        // again.
                        double d = 3 * context.PixelSize;
                        Pen p = new Pen(new LinearGradientBrush(reflectionColor, reflectionColor.WithOpacity(0), 90), context.PenWidth + d);
                        object ss = g.Save();
                        g.SetClip(rectReflection, CombineMode.Intersect);
                        g.DrawPath(p, outline);
                        g.Restore(ss);
                    }

                    break;

                case GlassEffectType.Type4:
                    {
                        // The outline is only checked here and not drawn; an item without one gets
                        // no glass layers.
                        if (context.GetOutlinePath() == null)
                            break;

                        Xamarin.Forms.Rectangle rect = new Xamarin.Forms.Rectangle(
                           bounds.Left,
                           bounds.Top,
                           bounds.Width,
                           bounds.Height / 2);


                        // The top half gets a reflection that is transparent at one end and
                        // reaches opacity argument 114 at 31.4 percent, staying there to the other
                        // end.
                        LinearGradientBrush br = new LinearGradientBrush(
                            new double[] { 0, 0.314, 1 },
                            new Xamarin.Forms.Color[] {
                                reflectionColor.WithOpacity(0),
                                reflectionColor.WithOpacity(114),
                                reflectionColor.WithOpacity(114) },
                            90);

                        g.FillRectangle(br, rect);
                    }

                    {
                        // Seven stops build symmetric bands of glow across the whole item, using
                        // angle 0 where the other gradients in this method use 90.
                        LinearGradientBrush br = new LinearGradientBrush(
                           new double[] { 0, 0.037, 0.143, 0.4, 0.857, 0.963, 1 },
                           new Xamarin.Forms.Color[] {
                                clr.WithOpacity(51),
                                clr.WithOpacity(33),
                                clr.WithOpacity(0),
                                clr.WithOpacity(32),
                                clr.WithOpacity(0),
                                clr.WithOpacity(33),
                                clr.WithOpacity(51) },
                           0);

                        g.FillRectangle(br, bounds);
                    }

                    break;

                default:
                    break;
            }

            // Reached from every case, including the early breaks, so the clip set above never
            // carries over into the drawing that follows.
            g.Restore(save);
        }

        /// <summary>
        /// Gets or sets the type of the 3D glass effect.
        /// </summary>
        public GlassEffectType Type
        {
            get { return type; }
            set
            {
                // Assigning the current value raises no notification; this holds for every setter
                // of this class.
                if (type != value)
                {
                    type = value;
                    NotifyPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// Gets or sets the color which is shined on top of the item.
        /// </summary>
        public Xamarin.Forms.Color GlowColor
        {
            get { return glowColor; }
            set
            {
                if (glowColor != value)
                {
                    glowColor = value;
                    NotifyPropertyChanged("Color");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the glow color should be retrieved from the
        /// pen which draws the item.
        /// </summary>
        public bool UsePenAsGlow
        {
            get { return usePenColorAsGlow; }
            set
            {
                if (usePenColorAsGlow != value)
                {
                    usePenColorAsGlow = value;
                    NotifyPropertyChanged("UsePenAsGlow");
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the reflection effects.
        /// </summary>
        public Xamarin.Forms.Color ReflectionColor
        {
            get { return reflectionColor; }
            set
            {
                if (reflectionColor != value)
                {
                    reflectionColor = value;
                    NotifyPropertyChanged("ReflectionColor");
                }
            }
        }
    }
}
