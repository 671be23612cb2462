using IxvoTran.Drawing;
using System.Drawing;
using System.Drawing.Drawing2D;
using System;

namespace IxvoTran.Gauges
{
    /// <summary>
    /// Represents a tick on a gauge scale.
    /// </summary>
    public class Tick : ScaleElement
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <b>Tick</b> class, using the specified settings.
        /// </summary>
        /// <param name="settings">The tick settings object that specifies the tick properties.</param>
        public Tick(TickSettings settings)
        {
            Settings = settings;
            CreateShape();
        }

        private void CreateShape()
        {
            VisualElement figure = null;

            // All built-in shapes are in relative coordinates within a unit box from -0.5 to 0.5,
            // which is then stretched to the tick's size; for example, a 4 by 10 tick turns the
            // rectangle into a 4 by 10 box.
            switch (Settings.TickShape)
            {
                case TickShape.Custom:
                    figure = new PathFigure(Settings.CustomTickShape);
                    break;
                case TickShape.Ellipse:
                    figure = new Ellipse();
                    break;
                case TickShape.Rectangle:
                    figure = new PathFigure("M -0.5, -0.5 L 0.5, -0.5 L 0.5, 0.5 L -0.5, 0.5z");
                    figure.Name = "rectangle";
                    break;
                case TickShape.RoundRect:
                    figure = new PathFigure("M -0.3, -0.5 L 0.3, -0.5 Q 0.5, -0.5 0.5, -0.3 L 0.5, 0.3 Q 0.5, 0.5 0.3, 0.5 L -0.3, 0.5 Q -0.5, 0.5 -0.5, 0.3 L -0.5, -0.3 Q -0.5, -0.5 -0.3, -0.5z");
                    break;
                case TickShape.Rhombus:
                    figure = new PathFigure("M -0.5, 0 L 0, -0.5 L 0.5, 0 L 0, 0.5z");
                    break;
                case TickShape.Line:
                    // A line has no area, so it is left open to avoid a closing segment being
                    // drawn back over itself.
                    figure = new PathFigure("M 0, -0.5 L 0, 0.5") { IsClosed = false };
                    break;
                case TickShape.Triangle:
                    figure = new PathFigure("M 0, -0.5 L 0.5, 0.4 L -0.5, 0.4z");
                    figure.Name = "triangle";
                    break;
                case TickShape.Arrow1:
                    figure = new PathFigure("M 0.5, 0.5 L 0.5, -0.5 L -0.5, -0.2 L -0.2, 0");
                    break;
                case TickShape.Arrow2:
                    figure = new PathFigure("M 0.5, 0.5 L 0.5, -0.5 L -0.5, 0 L 0.5, 0.5");
                    break;
                case TickShape.Arrow3:
                    figure = new PathFigure("M 0, -0.5 L 0.5, 0.5 L -0.5, 0.5");
                    break;
                default:
                    // Unrecognized shapes produce a tick with no child figure, which still takes
                    // part in layout.
                    break;
            }

            if (figure != null)
            {
                figure.RelativeCoordinates = true;
                Children.Add(figure);
            }
        }
        #endregion

        #region Methods

        public override string ToString()
        {
            return string.Format("{0} tick at {1}", Settings.TickType, Value);
        }

        protected override SizeF MeasureOverride(SizeF constraint)
        {
            // The base measure runs first for the children, and its size is then replaced by the
            // size the scale dictates for this tick.
            base.MeasureOverride(constraint);

            BaseScale scale = BaseScale.FindScale(this);
            if (scale != null)
                DesiredSize = scale.GetTickSize(this, constraint);

            return DesiredSize;
        }

        protected override void ArrangeOverride()
        {
            BaseScale scale = BaseScale.FindScale(this);
            if (scale != null)
                scale.ArrangeTick(this);

            base.ArrangeOverride();
        }

        internal override void Paint(IGraphics graphics)
        {
            base.Paint(graphics);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value representing the position of the tick on the associated scale.
        /// </summary>
        public float Value { get; internal set; }

        /// <summary>
        /// Gets a value representing the unmodified position of the tick on the associated scale.
        /// </summary>
        public float RawValue { get; internal set; }

        /// <summary>
        /// Gets the settings used to generate the tick.
        /// </summary>
        public TickSettings Settings { get; private set; }
        #endregion
    }

    /// <summary>
    /// Represents a label of a scale tick.
    /// </summary>
    public class TickLabel : ScaleElement
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <b>TickLabel</b> class.
        /// </summary>
        /// <param name="settings">The tick settings object that specifies the tick label properties.</param>
        public TickLabel(TickSettings settings)
        {
            Settings = settings;
        }
        #endregion

        #region Methods

        protected override SizeF MeasureOverride(SizeF constraint)
        {
            BaseScale scale = BaseScale.FindScale(this);
            if (scale != null)
            {
                // The font size is kept in FontSize so that Paint uses the same size the label was
                // measured with.
                FontSize = (float)scale.ScaleWidth(Settings.FontSize);

                using (Font font = CreateFont(FontSize))
                {
                    if (font != null)
                    {
                        SizeF textSize = BaseScale.MeasureString(ValueAsString, font);
                        Width = textSize.Width;
                        Height = textSize.Height;
                    }
                    else
                    {
                        // Labels too small to get a font collapse to zero size instead of keeping
                        // a stale size.
                        Width = 0;
                        Height = 0;
                    }
                }
            }

            return base.MeasureOverride(new SizeF(WidthF, HeightF));
        }

        protected override void ArrangeOverride()
        {
            // The label is positioned by the scale after the base arrange, so the scale's
            // placement is not overwritten.
            base.ArrangeOverride();

            BaseScale scale = BaseScale.FindScale(this);
            if (scale != null)
                scale.ArrangeLabel(this);
        }

        internal override void Paint(IGraphics graphics)
        {
            if (!IsVisible || !RaisePrepaint(graphics))
                return;

            Matrix savedTransform = Utils.SaveTransform(graphics);

            graphics.Transform = ApplyFullTransform(graphics.Transform);

            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(Foreground);
            using (Font font = CreateFont(FontSize))
            {
                if (font != null)
                {
                    try
                    {
                        // Text is drawn at the local origin; the full transform set above already
                        // moves it to the label's position.
                        graphics.DrawString(ValueAsString, font, brush, new PointF());
                    }
                    catch { }
                }
            }
            brush.Dispose();
            Utils.RestoreTransform(graphics, savedTransform);

            base.Paint(graphics);
        }

        private Font CreateFont(float size)
        {
            if (size < 0.01f)
                return null;

            return new Font(Settings.FontFamily, size, Settings.FontStyle, GraphicsUnit.Pixel);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the value displayed in the tick label.
        /// </summary>
        public object Value { get; internal set; }

        private string ValueAsString
        {
            get
            {
                if (Value == null)
                    return "";

                // Numeric and other formattable values use LabelFormat with the invariant culture,
                // so labels do not vary with machine locale; for example, 2.5 always shows with a
                // period.
                IFormattable formattable = Value as IFormattable;
                if (formattable != null)
                    return formattable.ToString(Settings.LabelFormat, System.Globalization.CultureInfo.InvariantCulture);

                return Value.ToString();
            }
        }

        /// <summary>
        /// Gets the unmodified value displayed in the tick label.
        /// </summary>
        public float RawValue { get; internal set; }

        /// <summary>
        /// Gets the font size applied to the tick label.
        /// </summary>
        public float FontSize { get; internal set; }

        /// <summary>
        /// Gets the foreground color applied to the tick label.
        /// </summary>
        public Color Foreground { get; internal set; }

        /// <summary>
        /// Gets the settings used to generate the tick label.
        /// </summary>
        public TickSettings Settings { get; private set; }

        #endregion
    }
}
