using System;
using System.ComponentModel;
using System.Windows;

namespace IxvoTran.Reporting.Wpf
{
    /// <summary>
    /// Represents a report item, which provides header and footer.
    /// </summary>
    [Description("Represents a report item, which provides header and footer.")]
    public abstract class ItemWithSections : ItemWithChildren
    {
        /// <summary>
        /// Owner type shared by the dependency property registrations below.
        /// </summary>
        private static readonly Type ownerType = typeof(ItemWithSections);

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemWithSections"/> class.
        /// </summary>
        protected ItemWithSections()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemWithSections"/> class.
        /// </summary>
        /// <param name="source">The element copy.</param>
        internal ItemWithSections(ItemWithSections source)
            : base(source)
        { }

        /// <summary>
        /// Initializes the item from the specified source item and creates its header and footer.
        /// </summary>
        /// <param name="source">Report item, used as data source.</param>
        /// <param name="context">Render context.</param>
        internal override void InitializeFrom(ReportItem source, RenderContext context)
        {
            // Base runs first, so the source's children are sorted before header and footer are
            // attached.
            base.InitializeFrom(source, context);

            // Templates are read from this item, but the header and footer are set on the source.
            var child = source as ItemWithSections;
            if (this.HeaderTemplate != null)
            {
                // Each call loads fresh template content and copies it for the render context, so
                // no header instance is shared between calls.
                var clone = this.HeaderTemplate.LoadContent() as ReportItem;
                if (clone != null)
                    child.Header = clone.CopyFor(context) as ItemContainer;
            }
            if (this.FooterTemplate != null)
            {
                var clone = this.FooterTemplate.LoadContent() as ReportItem;
                if (clone != null)
                    child.Footer = clone.CopyFor(context) as ItemContainer;
            }
        }

        /// <summary>
        /// Completes the layout of the item, including its visible header and footer.
        /// </summary>
        /// <param name="context">Layout node.</param>
        internal override void EndLayout(LayoutNode context)
        {
            // Children are laid out first, then the header, then the footer. The flag passed to
            // BandNode marks header (true) against footer (false).
            base.EndLayout(context);
            // Only Collapsed is skipped; a Hidden header is still laid out.
            if (this.Header != null && this.Header.Visibility != Visibility.Collapsed)
            {
                var ec = new BandNode(this.Header, context, true);
                this.Header.EndLayout(ec);
            }
            if (this.Footer != null && this.Footer.Visibility != Visibility.Collapsed)
            {
                var ec = new BandNode(this.Footer, context, false);
                this.Footer.EndLayout(ec);
            }
        }

        #region HeaderTemplate
        /// <summary>
        /// Identifies the <see cref="HeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register(
            "HeaderTemplate", typeof(DataTemplate), ownerType,
            new PropertyMetadata((object)null));

        /// <summary>
        /// Gets or sets template, used to create the header of this item.
        /// </summary>
        /// <value>Data template.</value>
        public DataTemplate HeaderTemplate
        {
            get
            {
                return this.GetValue(HeaderTemplateProperty) as DataTemplate;
            }

            set
            {
                this.SetValue(HeaderTemplateProperty, value);
            }
        }
        #endregion

        #region FooterTemplate
        /// <summary>
        /// Identifies the <see cref="FooterTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterTemplateProperty = DependencyProperty.Register(
            "FooterTemplate", typeof(DataTemplate), ownerType,
            new PropertyMetadata((object)null));

        /// <summary>
        /// Gets or sets template, used to create the footer of this item.
        /// </summary>
        /// <value>Data template.</value>
        public DataTemplate FooterTemplate
        {
            get
            {
                return this.GetValue(FooterTemplateProperty) as DataTemplate;
            }

            set
            {
                this.SetValue(FooterTemplateProperty, value);
            }
        }
        #endregion

        #region Header
        /// <summary>
        /// Internal and set during InitializeFrom, not from markup.
        /// </summary>
        internal static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(ItemContainer), ownerType,
            new PropertyMetadata(HeaderChanged));

        internal ItemContainer Header
        {
            get
            {
                return this.GetValue(HeaderProperty) as ItemContainer;
            }

            set
            {
                this.SetValue(HeaderProperty, value);
            }
        }

        /// <summary>
        /// Keeps the visual child list in step with Header. The old header is removed before the
        /// new one is added.
        /// </summary>
        private static void HeaderChanged(object control, DependencyPropertyChangedEventArgs args)
        {
            var item = control as ItemWithSections;
            if (args.OldValue != null)
                item.RemoveChild(args.OldValue as ReportItem);

            if (args.NewValue != null)
                item.AddChild(args.NewValue as ReportItem);
        }
        #endregion

        #region Footer
        internal static readonly DependencyProperty FooterProperty = DependencyProperty.Register(
            "Footer", typeof(ItemContainer), ownerType,
            new PropertyMetadata(FooterChanged));

        internal ItemContainer Footer
        {
            get
            {
                return this.GetValue(FooterProperty) as ItemContainer;
            }

            set
            {
                this.SetValue(FooterProperty, value);
            }
        }

        /// <summary>
        /// Same as HeaderChanged, for the footer.
        /// </summary>
        private static void FooterChanged(object control, DependencyPropertyChangedEventArgs args)
        {
            var item = control as ItemWithSections;
            if (args.OldValue != null)
                item.RemoveChild(args.OldValue as ReportItem);

            if (args.NewValue != null)
                item.AddChild(args.NewValue as ReportItem);
        }
        #endregion
    }
}
