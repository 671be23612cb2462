using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Reporting.Wpf;

/// <summary>
/// Represents a container that can hold side-by-side data ranges.
/// </summary>
[Description("Represents a container that can hold side-by-side data ranges.")]
public class SideBySideContainer : DataRange {
    
    static readonly Type ownerType = typeof(SideBySideContainer);

    /// <summary>
    /// Identifies the <see cref="AlternatingBackground"/> dependency property.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public static readonly DependencyProperty AlternatingBackgroundProperty;

    /// <summary>
    /// Identifies the <see cref="AlternatingBorderBrush"/> dependency property.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public static readonly DependencyProperty AlternatingBorderBrushProperty;

    /// <summary>
    /// Identifies the <see cref="AlternatingBorderThickness"/> dependency property.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public static readonly DependencyProperty AlternatingBorderThicknessProperty;

    /// <summary>
    /// Identifies the <see cref="ArrangeByX"/> dependency property.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public static readonly DependencyProperty ArrangeByXProperty;

    /// <summary>
    /// Identifies the <see cref="DataSource"/> dependency property.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public static readonly DependencyProperty DataSourceProperty;

    /// <summary>
    /// Identifies the <see cref="Repeat"/> dependency property.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public static readonly DependencyProperty RepeatProperty;

    /// <summary>
    /// Initializes a new instance of the <see cref="SideBySideContainer"/> class.
    /// </summary>
    public SideBySideContainer() { }
    
    internal SideBySideContainer(SideBySideContainer origin) : base(origin) { }

    /// <summary>
    /// The copy gets every child item wrapped in one container that fills the full width and keeps
    /// this item's height in document units.
    /// </summary>
    internal override ReportItem CopyFor(RenderContext state) {
        
        SideBySideContainer result = new SideBySideContainer(this);

        ItemContainer container = new ItemContainer();
        // Overflow is turned off so the wrapped items cannot carry on past this container's
        // height.
        container.CanOverflow = false;

        container.Location = new Location(0, MeasureUnit.Percent, 0, MeasureUnit.Percent);
        container.Size = new Dimension(100, MeasureUnit.Percent, Size.Height, MeasureUnit.Document);

        foreach (ReportItem item in Items) {

            // Each child is copied with the same render context, so all children see the same
            // scope.
            container.Items.Add(item.CopyFor(state));
        }

        result.Items.Add(container);
        return result;
    }

    internal override LayoutNode BeginLayout(LayoutNode parent) {

        // A collapsed container takes no layout space and adds no node.
        if (Visibility == Visibility.Collapsed) {
            
            return null;
        }
        
        LayoutNode node = new SectionNode(this, parent);
        // The node is finished here, so this container's layout is done in one step and is not
        // split.
        EndLayout(node);
        return node;
    }

    /// <summary>
    /// Gets or sets the background brush that will be applied to items from every 
    /// even indexed data range.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new Brush AlternatingBackground {
        get {
            return base.AlternatingBackground;
        }
        set {
            base.AlternatingBackground = value;
        }
    }

    /// <summary>
    /// Gets or sets the brush that should be use to fill the border of the data range.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new Brush AlternatingBorderBrush {
        get {
            return base.AlternatingBorderBrush;
        }
        set {
            base.AlternatingBorderBrush = value;
        }
    }

    /// <summary>
    /// Gets or sets the border thickness that will be applied to the border of even indexed data ranges.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new Thickness AlternatingBorderThickness {
        get {
            return base.AlternatingBorderThickness;
        }
        set {
            base.AlternatingBorderThickness = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the ranges will be arranged horizontally 
    /// or vertically. 
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new bool ArrangeByX {
        get {
            return base.ArrangeByX;
        }
        set {
            base.ArrangeByX = value;
        }
    }

    /// <summary>
    /// Gets or sets the data source object of the data range.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new IEnumerable DataSource {
        get {
            return base.DataSource;
        }
        set {
            base.DataSource = value;
        }
    }

    /// <summary>
    /// Gets or sets the <see cref="ItemContainer"/> object that should be printed as header.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new ItemContainer Header {
        get {
            return base.Header;
        }
        set {
            base.Header = value;
        }
    }

    /// <summary>
    /// Gets or sets the <see cref="ItemContainer"/> object that should be printed as footer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new ItemContainer Footer {
        get {
            return base.Footer;
        }
        set {
            base.Footer = value;
        }
    }

    /// <summary>
    /// Gets a value indicating how many times the data range should be printed.
    /// If this value is set to anything less than 1, the range will be printed until the
    /// data source contains unprinted entries.
    /// <para>
    /// The default value for this property is 1.
    /// </para>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new int Repeat {
        get {
            return base.Repeat;
        }
        set {
            base.Repeat = value;
        }
    }

    /// <summary>
    /// Lets layout code tell this container apart from a plain data range without checking its
    /// type.
    /// </summary>
    internal override bool IsSideBySideContainer { 
        get {
            return true;
        }
    }
}
