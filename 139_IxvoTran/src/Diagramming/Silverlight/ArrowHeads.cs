#if WPF
namespace IxvoTran.Diagramming.Wpf
#else
namespace IxvoTran.Diagramming.Silverlight
#endif
{
    /// <summary>
    /// Provides predefined shapes that can be used at the ends of links.
    /// </summary>
    public static class ArrowHeads
    {
        // static constructor
        static ArrowHeads()
        {
            // Coordinates are percentages of the arrowhead's box, and most shapes put the tip at
            // (50, 0). Two segments from the tip to (87, 95) and (13, 95) form a V with no base,
            // unlike Triangle, which uses the same three points as a polygon.
            Arrow = new Shape(null,
                              new LineTemplate[] {
                                  new LineTemplate(50, 0, 87, 95),
                                  new LineTemplate(50, 0, 13, 95)
                              },
                              null, System.Windows.Media.FillRule.EvenOdd,
                              "Arrow");

            // Byte arrays list x,y pairs, so 6 values give 3 vertices. Bytes cannot hold negative
            // values, so points such as y = -37 have to be given through LineTemplate.
            Triangle = new Shape(new byte[] { 50, 0, 87, 95, 13, 95 }, "Triangle");

            // A full 360-degree arc filling the 0..100 box gives a circle whose top touches the
            // tip point.
            Circle = new Shape(new ArcTemplate[] { new ArcTemplate(0, 0, 100, 100, 0, 360) },
                System.Windows.Media.FillRule.EvenOdd,
                "Circle");

            Tetragon = new Shape(new byte[] { 50, 0, 83, 80, 50, 100, 17, 80 }, "Tetragon");
            Rhombus = new Shape(new byte[] { 50, 0, 83, 55, 50, 100, 17, 55 }, "Rhombus");
            BowArrow = new Shape(new byte[] { 50, 0, 94, 95, 60, 75, 60, 95, 40, 95, 40, 75, 6, 95 }, "BowArrow");
            PointerArrow = new Shape(new byte[] { 50, 0, 87, 95, 50, 60, 13, 95 }, "PointerArrow");
            Pentagon = new Shape(new byte[] { 50, 0, 87, 37, 87, 95, 13, 95, 13, 37 }, "Pentagon");
            // The y values reach 190, nearly twice the box height, so a second triangle sits below
            // the first. The outline passes through (50, 95) between the two triangles.
            DoubleArrow = new Shape(new byte[] { 50, 0, 87, 95, 50, 95, 87, 190, 13, 190, 50, 95, 50, 95, 13, 95 }, "DoubleArrow");

            // Mirrors Arrow vertically: the apex is at (50, 95) and the arms open toward y = 0.
            Reversed = new Shape(null,
                                 new LineTemplate[] {
                                    new LineTemplate(50, 95, 87, 0),
                                    new LineTemplate(50, 95, 13, 0)
                                 },
                                 null, System.Windows.Media.FillRule.EvenOdd,
                                 "Reversed");

            // The same inversion as Reversed, closed into a triangle with its apex at (50, 95).
            RevTriangle = new Shape(new byte[] { 87, 0, 50, 95, 13, 0 }, "RevTriangle");
            Quill = new Shape(new byte[] { 50, 0, 87, 37, 87, 95, 50, 58, 13, 95, 13, 37 }, "Quill");

            // The third segment at y = 110 lies just past the box, drawing a bar beyond the apex.
            RevWithLine = new Shape(null,
                          new LineTemplate[] {
                              new LineTemplate(50, 95, 87, 0),
                              new LineTemplate(50, 95, 13, 0),
                              new LineTemplate(13, 110, 87, 110)
                          },
                          null, System.Windows.Media.FillRule.EvenOdd,
                          "RevWithLine");

            // The circle's box spans x 10..84 and y 110..184, so it is centred at (47, 147), below
            // the apex.
            RevWithCirc = new Shape(new ArcTemplate[] { new ArcTemplate(10, 110, 74, 74, 0, 360) },
                          new LineTemplate[] {
                              new LineTemplate(50, 95, 87, 0),
                              new LineTemplate(50, 95, 13, 0)
                          },
                          null, System.Windows.Media.FillRule.EvenOdd,
                          "RevWithCirc");

            // From (13, -37) to (87, 37), with its midpoint at the tip (50, 0), so the stroke
            // crosses the box's top edge.
            BackSlash = new Shape(null,
                                  new LineTemplate[] { 
                                      new LineTemplate(13, -37, 87, 37) 
                                  },
                                  null, System.Windows.Media.FillRule.EvenOdd,
                                  "BackSlash");

            // Mirror of BackSlash. Its midpoint is also at (50, 0).
            Slash = new Shape(null,
                              new LineTemplate[] { 
                                 new LineTemplate(13, 37, 87, -37) 
                              },
                              null, System.Windows.Media.FillRule.EvenOdd,
                              "Slash");

            // From (13, 111) to (87, 37). This crosses x = 50 at y = 74.
            DefaultFlow = new Shape(null,
                                    new LineTemplate[] { 
                                      new LineTemplate(13, 111, 87, 37) 
                                    },
                                   null, System.Windows.Media.FillRule.EvenOdd,
                                   "DefaultFlow");

            // The box spans y -50..50, which centres the circle on the tip point (50, 0).
            CenteredCircle = new Shape(new ArcTemplate[] { new ArcTemplate(0, -50, 100, 100, 0, 360) },
                              System.Windows.Media.FillRule.EvenOdd,
                              "CenteredCircle");
        }
        
        /// <summary>
        /// Gets a null shape.
        /// </summary>
        public static Shape None
        {
            // mNone is not set in the static constructor, so None stays null until assigned.
            get { return ArrowHeads.mNone; }
            set { ArrowHeads.mNone = value; }
        }

        /// <summary>
        /// Gets an arrow shape.
        /// </summary>
        public static Shape Arrow
        {
            // Every property has a public setter. Assigning one replaces the shared static shape
            // for all later readers.
            get { return ArrowHeads.mArrow; }
            set { ArrowHeads.mArrow = value; }
        }
        
        /// <summary>
        /// Gets a triangle shape.
        /// </summary>
        public static Shape Triangle
        {
            get { return ArrowHeads.mTriangle; }
            set { ArrowHeads.mTriangle = value; }
        }
        
        /// <summary>
        /// Gets a circle shape.
        /// </summary>
        public static Shape Circle
        {
            get { return ArrowHeads.mCircle; }
            set { ArrowHeads.mCircle = value; }
        }
        

        /// <summary>
        /// Gets a tetragon shape.
        /// </summary>
        public static Shape Tetragon
        {
            get { return ArrowHeads.mTetragon; }
            set { ArrowHeads.mTetragon = value; }
        }
        
        /// <summary>
        /// Gets a rhombus shape.
        /// </summary>
        public static Shape Rhombus
        {
            get { return ArrowHeads.mRhombus; }
            set { ArrowHeads.mRhombus = value; }
        }
        
        /// <summary>
        /// Gets a bow arrow shape.
        /// </summary>
        public static Shape BowArrow
        {
            get { return ArrowHeads.mBowArrow; }
            set { ArrowHeads.mBowArrow = value; }
        }
        
        /// <summary>
        /// Gets a pointer arrow shape.
        /// </summary>
        public static Shape PointerArrow
        {
            get { return ArrowHeads.mPointerArrow; }
            set { ArrowHeads.mPointerArrow = value; }
        }
        
        /// <summary>
        /// Gets a pentagon shape.
        /// </summary>
        public static Shape Pentagon
        {
            get { return ArrowHeads.mPentagon; }
            set { ArrowHeads.mPentagon = value; }
        }
        
        /// <summary>
        /// Gets a double arrow shape.
        /// </summary>
        public static Shape DoubleArrow
        {
            get { return ArrowHeads.mDoubleArrow; }
            set { ArrowHeads.mDoubleArrow = value; }
        }
        
        /// <summary>
        /// Gets a reversed shape.
        /// </summary>
        public static Shape Reversed
        {
            get { return ArrowHeads.mReversed; }
            set { ArrowHeads.mReversed = value; }
        }
        
        /// <summary>
        /// Gets a reversed triangle.
        /// </summary>
        public static Shape RevTriangle
        {
            get { return ArrowHeads.mRevTriangle; }
            set { ArrowHeads.mRevTriangle = value; }
        }
        
        /// <summary>
        /// Gets a quill shape.
        /// </summary>
        public static Shape Quill
        {
            get { return ArrowHeads.mQuill; }
            set { ArrowHeads.mQuill = value; }
        }
        
        /// <summary>
        /// Gets a reversed line plus arrow.
        /// </summary>
        public static Shape RevWithLine
        {
            get { return ArrowHeads.mRevWithLine; }
            set { ArrowHeads.mRevWithLine = value; }
        }
        
        /// <summary>
        /// Gets a reversed circle plus arrow.
        /// </summary>
        public static Shape RevWithCirc
        {
            get { return ArrowHeads.mRevWithCirc; }
            set { ArrowHeads.mRevWithCirc = value; }
        }
        

        /// <summary>
        /// Gets a shape that reminds of backslash.
        /// </summary>
        public static Shape BackSlash
        {
            get { return ArrowHeads.mBackSlash; }
            set { ArrowHeads.mBackSlash = value; }
        }
        
        /// <summary>
        /// Gets a shape that reminds of slash.
        /// </summary>
        public static Shape Slash
        {
            get { return ArrowHeads.mSlash; }
            set { ArrowHeads.mSlash = value; }
        }
        
        /// <summary>
        /// Gets a shape that can be used as a default sequence flow symbol (used in BPMN diagrams).
        /// </summary>
        public static Shape DefaultFlow
        {
            get { return ArrowHeads.mDefaultFlow; }
            set { ArrowHeads.mDefaultFlow = value; }
        }
        
        /// <summary>
        /// Gets a shape that can be used as a conditional sequence flow symbol (used in BPMN diagrams). 
        /// </summary>
        public static Shape CenteredCircle
        {
            get { return ArrowHeads.mCenteredCircle; }
            set { ArrowHeads.mCenteredCircle = value; }
        }

        private static Shape mNone;
        private static Shape mArrow;
        private static Shape mTriangle;
        private static Shape mCircle;
        private static Shape mTetragon;
        private static Shape mRhombus;
        private static Shape mBowArrow;
        private static Shape mPointerArrow;
        private static Shape mPentagon;
        private static Shape mDoubleArrow;
        private static Shape mReversed;
        private static Shape mRevTriangle;
        private static Shape mQuill;
        private static Shape mRevWithLine;
        private static Shape mRevWithCirc;
        private static Shape mBackSlash;
        private static Shape mSlash;
        private static Shape mDefaultFlow;
        private static Shape mCenteredCircle;
    }
}
