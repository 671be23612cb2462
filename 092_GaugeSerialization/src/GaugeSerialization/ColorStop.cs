/*
 * Holds one gradient stop, a float position paired with a color, both readable and writable. It
 * has only the two-argument constructor, and ColorStopConverter builds and reads it when gradient
 * brushes are converted.
 */
using System.Web;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GaugeSerialization
{
    class ColorStop
    {
        private float position;
        private Color color;

        public ColorStop(float position, Color color)
        {
            this.position = position;
            this.color = color;
        }

        public float Position
        {
            get { return position; }
            set { position = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
    }
}
