using System;
using System.ComponentModel;

namespace IxvoTran.Reporting.Wpf;

/// <summary>
/// Represents a single parameter that can be used by a report. 
/// </summary>
public class ReportParameter {

    private string mx;
    private ReportParameterType my;
    private object mz;
    private string na;

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportParameter"/> class.
    /// </summary>
    public ReportParameter() {
        mx = "";
        my = ReportParameterType.Text;
        mz = null;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportParameter"/> class.
    /// </summary>
    /// <param name="name">The name of the report parameter.</param>
    /// <param name="value">The value of the report parameter.</param>
    public ReportParameter(string name, object value) {

        Name = name;
        Value = value;
    }

    /// <summary>
    /// Gets or sets the name of the report parameter.
    /// </summary>
    public string Name {
        get {
            return mx;
        }
        set {
            mx = value;
        }
    }

    /// <summary>
    /// Gets or sets the report parameter type.
    /// </summary>
    public ReportParameterType Type {
        get {
            return my;
        }
        set {
            // Setting the same type again returns early, so the stored value is not converted a
            // second time.
            if (my == value) {
                return;
            }
            
            my = value;
            // A null value stays null under every type; only a non-null value is converted.
            if (mz != null) {
                switch (my) {
                    
                    case ReportParameterType.Boolean:
                        // When parsing fails the old value is kept unchanged, so the value may not
                        // match the new type.
                        if (bool.TryParse(mz.ToString(), out var bol)) {
                            mz = bol;
                        }
                        break;
                        
                    case ReportParameterType.Date:
                        // DateTime.TryParse uses the current culture here, unlike the numeric
                        // cases below.
                        if (DateTime.TryParse(mz.ToString(), out var date)) {
                            mz = date;
                        }
                        break;
                        
                    case ReportParameterType.Double:
                        // Use InvariantCulture for locale-independent parsing, and format a
                        // number the same way so it reads back unchanged
                        if (double.TryParse(System.Convert.ToString(mz, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any, 
                                           System.Globalization.CultureInfo.InvariantCulture, out var d0)) {
                            mz = d0;
                        }
                        break;

                    case ReportParameterType.Expression:
                        // Expression and Text both keep the value as its string form.
                        mz = mz.ToString();
                        break;
                        
                    case ReportParameterType.Integer:
                        // Use InvariantCulture for locale-independent parsing, and format a
                        // number the same way so it reads back unchanged
                        if (int.TryParse(System.Convert.ToString(mz, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any,
                                        System.Globalization.CultureInfo.InvariantCulture, out var i0)) {
                            mz = i0;
                        }
                        break;
                        
                    case ReportParameterType.Text:
                        mz = mz.ToString();
                        break;
                        
                    case ReportParameterType.Unknown:
                        // Unknown discards the value, so switching back to another type cannot
                        // restore it.
                        mz = null;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Gets or sets the value of the report parameter.
    /// </summary>
    public object Value {
        get {
            return mz;
        }
        set {
            // This compares references, so a boxed number equal to the current one still counts as
            // a new value and sets the type again.
            if (mz == value) {
                return;
            }
            
            mz = value;
            // Assigning a value also sets the type; this write goes straight to the field and does
            // no conversion.
            if (value is int) {
                my = ReportParameterType.Integer;
            }
            else if (value is double) {
                my = ReportParameterType.Double;
            }
            else if (value is string) {
                // A string keeps the type as Expression when it is already Expression; any other
                // type becomes Text.
                if (my != ReportParameterType.Text && my != ReportParameterType.Expression) {
                    my = ReportParameterType.Text;
                }
            }
            else if (value is bool) {
                my = ReportParameterType.Boolean;
            }
            else if (value is DateTime) {
                my = ReportParameterType.Date;
            }
            else {
                // Null and any type not listed here, for example long or decimal, give Unknown.
                my = ReportParameterType.Unknown;
            }
        }
    }

    /// <summary>
    /// Gets or sets a custom message that describes the report parameter.
    /// </summary>
    public string Description {
        get {
            return na;
        }
        set {
            na = value;
        }
    }
}
