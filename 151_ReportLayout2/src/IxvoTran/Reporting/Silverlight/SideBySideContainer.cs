using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ReportLayout2;

namespace IxvoTran.Reporting.Silverlight
{
    /// <summary>
    /// Represents a container that can hold side-by-side data ranges.
    /// </summary>
    [Description("Represents a container that can hold side-by-side data ranges.")]
    public class SideBySideContainer : DataRange
    {
        /// <summary>
        /// Identifies the AlternatingBackground dependency property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty AlternatingBackgroundProperty;

        /// <summary>
        /// Identifies the AlternatingBorderBrush dependency property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty AlternatingBorderBrushProperty;

        /// <summary>
        /// Identifies the AlternatingBorderThickness dependency property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty AlternatingBorderThicknessProperty;

        /// <summary>
        /// Identifies the ArrangeByX dependency property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty ArrangeByXProperty;

        /// <summary>
        /// Identifies the DataSource dependency property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty DataSourceProperty;

        /// <summary>
        /// Identifies the Repeat dependency property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty RepeatProperty;

        private static readonly Type type_ = typeof(SideBySideContainer);


        /// <summary>
        /// Initializes a new instance of the SideBySideContainer class.
        /// </summary>
        public SideBySideContainer()
            : base()
        {
        }


        internal SideBySideContainer(SideBySideContainer source)
            : base(source)
        {
        }


        /// <summary>
        /// Wraps all copied items in one non-overflowing container that fills the full width and
        /// takes this container's height in document units.
        /// </summary>
        internal override ReportItem CopyForRender(FrameStack state)
        {
            SideBySideContainer newContainer = new SideBySideContainer(this);
            ItemContainer newItem = new ItemContainer();
            newItem.CanOverflow = false;
            newItem.Location = new Location(0, MeasureUnit.Percent, 0, MeasureUnit.Percent);
            // Width is 100 percent of the parent; the height is fixed at this.Size.Height, read as
            // document units.
            newItem.Size = new Dimension(100, MeasureUnit.Percent, this.Size.Height, MeasureUnit.Document);

            foreach (ReportItem item in this.Items)
                newItem.Items.Add(item.CopyForRender(state));

            newContainer.Items.Add(newItem);
            return newContainer;
        }


        internal override LayoutNode CreateLayout(LayoutNode parent)
        {
            // A collapsed container produces no layout node, so it takes no space.
            if (this.Visibility == Visibility.Collapsed)
                return null;

            // Children are exported under a plain container layout.
            LayoutNode result = new ContainerLayout(this, parent);
            ExportRecursive(result);
            return result;
        }


        /// <summary>
        /// Always reports itself as a container.
        /// </summary>
        internal override bool IsContainer
        {
            get { return true; }
        }


        /// <summary>
        /// Gets or sets the background color of items inside the container when the AlternatingIndex values are odd.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Brush AlternatingBackground
        {
            get { return base.AlternatingBackground; }
            set { base.AlternatingBackground = value; }
        }


        /// <summary>
        /// Gets or sets the border brush of items inside the container when the AlternatingIndex values are odd.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Brush AlternatingBorderBrush
        {
            get { return base.AlternatingBorderBrush; }
            set { base.AlternatingBorderBrush = value; }
        }


        /// <summary>
        /// Gets or sets the border thickness of items inside the container when the AlternatingIndex values are odd.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Thickness AlternatingBorderThickness
        {
            get { return base.AlternatingBorderThickness; }
            set { base.AlternatingBorderThickness = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the side by side items are arranged along the X axis.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool ArrangeByX
        {
            get { return base.ArrangeByX; }
            set { base.ArrangeByX = value; }
        }


        /// <summary>
        /// Gets or sets a collection of objects from which the data rows are rendered.
        /// </summary>
        /// <value>A value, which is a collection of objects from which the data rows are rendered.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new IEnumerable DataSource
        {
            get { return base.DataSource; }
            set { base.DataSource = value; }
        }


        /// <summary>
        /// Gets or sets a container of data rows representing a section's header.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new ItemContainer Header
        {
            // Header and Footer hide the base members and use the header and footer fields
            // directly.
            get { return header; }
            set { header = value; }
        }


        /// <summary>
        /// Gets or sets a container of data rows representing a section's footer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new ItemContainer Footer
        {
            get { return footer; }
            set { footer = value; }
        }


        /// <summary>
        /// Gets or sets the number of times the data is repeated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new int Repeat
        {
            get { return base.Repeat; }
            set { base.Repeat = value; }
        }
    }
}
