/*
 * Provides a collapsible panel made of a clickable header strip above a content panel. Clicking
 * the header toggles IsExpanded, whose setter calls UpdateContentSize to show or hide the content
 * and resize the control, then raises IsExpandedChanged, which Accordion uses to collapse sibling
 * items. UpdateContentSize sets the control's height to the header height plus a computed content
 * height, and the fill-docked content panel takes that remainder. The header is owner-drawn with
 * an optional 16x16 icon, the title and a triangle showing the state.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Common.WinForms
{
    /// <summary>
    /// Represents a child item of the <see cref="Accordion"/> component.
    /// </summary>
    [SuppressMessage("Design", "RCS1110:Declare type inside namespace.")]
    [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "<Pending>")]
    [SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable")]
    public partial class AccordionItem : UserControl
    {
        /// <summary>
        /// When null, the content height is measured from the first child of the content panel
        /// instead.
        /// </summary>
        private int? contentHeight;
        private string? title;
        private Image? icon;
        private bool isExpanded = true;
        private EventHandler? isExpandedChanged;

        /// <summary>
        /// Creates a new AccordionItem.
        /// </summary>
        public AccordionItem()
        {
            InitializeComponent();

            this.header.Paint += OnHeader_Paint;
            this.header.MouseClick += OnHeader_MouseClick;
            // Runs after InitializeComponent so the header's 30-pixel height is already in place;
            // a new item starts expanded with no content, so its height is just the header's.
            UpdateContentSize();
        }

        /// <summary>
        /// Gets or sets a title of the AccordionItem.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public string? Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        /// <summary>
        /// Gets or sets the icon visualized in the AccordionItem.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public System.Drawing.Image? Icon
        {
            get { return this.icon; }
            set { this.icon = value; }
        }

        /// <summary>
        /// Indicates whether the AccordionItem is expanded.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }
            set
            {
                // Only a real change resizes and raises the event, so assigning the current value
                // does nothing; the size is updated before handlers run, so they see the new
                // height.
                if (this.isExpanded != value)
                {
                    this.isExpanded = value;
                    UpdateContentSize();
                    OnIsExpandedChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Obtains the content panel.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Panel ContentPanel { get { return this.content; } }

        /// <summary>
        /// Gets or sets the height of the content panel.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public int? ContentHeight
        {
            get
            {
                return this.contentHeight;
            }

            set
            {
                this.contentHeight = value;
                // Takes effect immediately when expanded; while collapsed the height stays at the
                // header height until the item expands.
                UpdateContentSize();
            }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="IsExpanded"/> property has changed.
        /// </summary>
        public event System.EventHandler IsExpandedChanged
        {
            add { this.isExpandedChanged += value; }
            remove { this.isExpandedChanged -= value; }
        }

        /// <summary>
        /// Recalculates the overall height of the AccordionItem.
        /// </summary>
        /// <remarks>
        /// Call this method in case you add or remove controls in its
        /// <see cref="ContentPanel"/>.
        /// </remarks>
        public void UpdateContentSize()
        {
            this.content.Visible = this.isExpanded;

            int contentHeight = 0;
            if (this.isExpanded)
            {
                if (this.ContentHeight.HasValue)
                {
                    contentHeight = this.ContentHeight.Value;
                }
                else if (this.content.Controls.Count > 0)
                {
                    // Only the first child is measured, constrained to the content panel's current
                    // width with unbounded height; other children add nothing to the height.
                    contentHeight = this.content.Controls[0].GetPreferredSize(new Size(this.content.Width, 0)).Height;
                }
            }

            // Example: a 30-pixel header with ContentHeight 120 gives 150 when expanded and 30
            // when collapsed.
            Height = this.header.Height + contentHeight;
            // Repaints the header so the triangle matches the new state.
            this.header.Invalidate();
        }

        private void OnHeader_MouseClick(object? sender, MouseEventArgs e)
        {
            IsExpanded = !IsExpanded;
        }

        private void OnHeader_Paint(object? sender, PaintEventArgs e)
        {
            e.Graphics.Clear(this.header.BackColor);

            int x = 5;

            if (Icon != null)
            {
                // The icon is centred vertically: a 30-pixel header puts it at y = 7, and the
                // title then starts at x = 25 instead of 5.
                e.Graphics.DrawImage(Icon, x, (this.header.Height - 16) / 2, 16, 16);
                x += 20;
            }

            TextRenderer.DrawText(e.Graphics, Title, this.Font, new Point(x, (this.header.Height - this.Font.Height) / 2), this.ForeColor);

            Point[] triangle = new Point[3];
            int buttonWidth = 15;
            if (IsExpanded)
            {
                // Expanded draws a downward triangle: with a 150x30 header, rightBoundary is 130
                // and the points are (125,13), (135,13) and (130,18).
                int rightBoundary = this.header.Width - buttonWidth - 5;

                triangle[0] = new Point(rightBoundary - 5, this.header.Height / 2 - 2);
                triangle[1] = new Point(rightBoundary + 5, this.header.Height / 2 - 2);
                triangle[2] = new Point(rightBoundary, this.header.Height / 2 + 3);
            }
            else
            {
                // Collapsed draws a right-pointing triangle: with the same header, rightBoundary
                // is 135 and the points are (135,10), (135,20) and (140,15).
                int rightBoundary = this.header.Width - buttonWidth;

                triangle[0] = new Point(rightBoundary, this.header.Height / 2 - 5);
                triangle[1] = new Point(rightBoundary, this.header.Height / 2 + 5);
                triangle[2] = new Point(rightBoundary + 5, this.header.Height / 2);
            }

            e.Graphics.FillPolygon(SystemBrushes.ControlText, triangle);
        }

        ///<inheritdoc/>
        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged(e);
            // Recomputes the height whenever the item is placed into or taken out of a container.
            UpdateContentSize();
        }

        /// <summary>
        /// Raises the <see cref="IsExpandedChanged"/> event.
        /// </summary>
        protected virtual void OnIsExpandedChanged(System.EventArgs e)
        {
            // With no subscribers the field is null and nothing is raised.
            if (this.isExpandedChanged != null)
            {
                this.isExpandedChanged(this, e);
            }
        }
    }
}
