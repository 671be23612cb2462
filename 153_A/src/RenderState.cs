using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Reporting.Wpf;

/// <summary>
/// Represents the state of the render engine. Used mainly to simplify tasks 
/// that require the GraphicsUnit member.
/// </summary>
internal class RenderContext {

    private Report report;
    private Stack<FormatState> scopes;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="RenderContext"/> class.
    /// </summary>
    public RenderContext(Report report) {
        
        this.report = report;
        scopes = new Stack<FormatState>();
    }
    
    public void PushScope() {
        
        // A new scope starts as a copy of the current top scope, so settings are inherited and
        // changes stay local until PopScope.
        scopes.Push(new FormatState(scopes.Count > 0 ? scopes.Peek() : null));
    }
    
    public void PopScope() {
        
        // Each PushScope needs a matching PopScope; popping with no scope open throws.
        _ = scopes.Pop();
    }
    
    /// <summary>
    /// Gets the report that is being rendered.
    /// </summary>
    public Report Report {
        get {
            return report;
        }
    }
    
    /// <summary>
    /// Gets the current render unit.
    /// </summary>
    public GraphicsUnit MeasureUnit {
        
        // With no scope open, reads return defaults: Point, null, 0, Normal.
        get => scopes.Count > 0 ? scopes.Peek().MeasureUnit : GraphicsUnit.Point;
        
        set {
            
            // With no scope open, writes are dropped without any error.
            if (scopes.Count > 0)
                scopes.Peek().MeasureUnit = value;
        }
    }
    
    /// <summary>
    /// Gets or sets the current data context.
    /// </summary>
    public object DataContext {
        
        get => scopes.Count > 0 ? scopes.Peek().DataContext : null;
        
        set {
            
            if (scopes.Count > 0)
                scopes.Peek().DataContext = value;
        }
    }

    /// <summary>
    /// Gets or sets the default font name.
    /// </summary>
    public FontFamily FontFamily {
        
        get => scopes.Count > 0 ? scopes.Peek().FontFamily : null;
        
        set {
            
            if (scopes.Count > 0)
                scopes.Peek().FontFamily = value;
        }
    }
    
    /// <summary>
    /// Gets or sets the default font size.
    /// </summary>
    public double FontSize {
        
        get => scopes.Count > 0 ? scopes.Peek().FontSize : 0d;
        
        set {
            
            if (scopes.Count > 0)
                scopes.Peek().FontSize = value;
        }
    }

    /// <summary>
    /// Gets or sets the default font weight.
    /// </summary>
    public FontWeight FontWeight {
        
        get => scopes.Count > 0 ? scopes.Peek().FontWeight : FontWeights.Normal;
        
        set {
            
            if (scopes.Count > 0)
                scopes.Peek().FontWeight = value;
        }
    }

    /// <summary>
    /// Gets or sets the default font style.
    /// </summary>
    public FontStyle FontStyle {
        
        get => scopes.Count > 0 ? scopes.Peek().FontStyle : FontStyles.Normal;
        
        set {
            
            if (scopes.Count > 0)
                scopes.Peek().FontStyle = value;
        }
    }
}

/// <summary>
/// Represents a scope in the render state.
/// </summary>
internal class FormatState {
    
    private GraphicsUnit measureUnit;
    private object dataContext;
    private FontFamily fontFamily;
    private double fontSize;
    private System.Windows.FontWeight fontWeight;
    private System.Windows.FontStyle fontStyle;

    /// <summary>
    /// Initializes a new instance of the <see cref="FormatState"/> class using the 
    /// values of another render substate object.
    /// </summary>
    /// <param name="origin">A substate to copy from.</param>
    public FormatState(FormatState origin) {

        // A null origin leaves every field at its default: a zero size, null font family and
        // default struct values.
        if (origin != null) {

            MeasureUnit = origin.MeasureUnit;
            // The data context and font family are copied by reference, so parent and child scopes
            // share those objects.
            DataContext = origin.DataContext;
            FontFamily = origin.FontFamily;
            FontSize = origin.FontSize;
            FontWeight = origin.FontWeight;
            FontStyle = origin.FontStyle;
        }
    }

    /// <summary>
    /// Gets or sets the font family that should be used when rendering text.
    /// </summary>
    public FontFamily FontFamily {
        get {
            return fontFamily;
        }
        set {
            fontFamily = value;
        }
    }
    
    /// <summary>
    /// Gets or sets the font size that should be used when rendering text.
    /// </summary>
    public double FontSize {
        get {
            return fontSize;
        }
        set {
            fontSize = value;
        }
    }

    /// <summary>
    /// Gets or sets the font weight that should be used when rendering text.
    /// </summary>
    public System.Windows.FontWeight FontWeight {
        get {
            return fontWeight;
        }
        set {
            fontWeight = value;
        }
    }

    /// <summary>
    /// Gets or sets the font style that should be used when rendering text.
    /// </summary>
    public System.Windows.FontStyle FontStyle {
        get {
            return fontStyle;
        }
        set {
            fontStyle = value;
        }
    }

    /// <summary>
    /// Gets or sets the system of measure for the current rendering operation.
    /// </summary>
    public GraphicsUnit MeasureUnit {
        get {
            return measureUnit;
        }
        set {
            measureUnit = value;
        }
    }
    
    /// <summary>
    /// Gets or sets optional <see cref="DataContext"/> object.
    /// </summary>
    public object DataContext {
        get {
            return dataContext;
        }
        set {
            dataContext = value;
        }
    }
}
