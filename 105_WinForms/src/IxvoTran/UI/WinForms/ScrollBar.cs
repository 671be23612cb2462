using System;
using System.Windows.Forms;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Base of the control's horizontal and vertical scroll bars: it holds the platform's scroll
    /// bar of that orientation and passes on its range, value and Scroll event, raised with this
    /// control as the sender.
    /// </summary>
    public abstract class ScrollBar : Control
    {
        private readonly System.Windows.Forms.ScrollBar bar;

        /// <summary>
        /// Creates a vertical or a horizontal scroll bar.
        /// </summary>
        protected ScrollBar(bool vertical)
        {
            bar = vertical ? (System.Windows.Forms.ScrollBar)new System.Windows.Forms.VScrollBar() :
                new System.Windows.Forms.HScrollBar();
            bar.Dock = DockStyle.Fill;
            bar.Scroll += delegate (object sender, ScrollEventArgs e) { OnScroll(e); };
            bar.ValueChanged += delegate (object sender, EventArgs e) { OnValueChanged(e); };
            Controls.Add(bar);
        }

        public int Minimum { get { return bar.Minimum; } set { bar.Minimum = value; } }

        public int Maximum { get { return bar.Maximum; } set { bar.Maximum = value; } }

        public int Value { get { return bar.Value; } set { bar.Value = value; } }

        public int LargeChange { get { return bar.LargeChange; } set { bar.LargeChange = value; } }

        public int SmallChange { get { return bar.SmallChange; } set { bar.SmallChange = value; } }

        /// <summary>Occurs when the user moves the scroll box.</summary>
        public event ScrollEventHandler Scroll;

        /// <summary>Occurs when Value changes.</summary>
        public event EventHandler ValueChanged;

        /// <summary>Occurs when a part of the bar is painted by its owner; the hosted platform
        /// bar paints itself, so only a derived bar that draws its own parts raises it.</summary>
        public event EventHandler<ScrollBarDrawEventArgs> Draw;

        protected virtual void OnDraw(ScrollBarDrawEventArgs e)
        {
            Draw?.Invoke(this, e);
        }

        protected virtual void OnScroll(ScrollEventArgs e)
        {
            Scroll?.Invoke(this, e);
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }
    }
}
