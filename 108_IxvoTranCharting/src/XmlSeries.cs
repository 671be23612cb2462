using System;
using System.Xml;
using System.Text;

namespace IxvoTran.Charting
{
  /// <summary>
  /// Takes XML data from a specified <see cref="System.Xml.XmlDocument">XmlDocument</see>.
  /// </summary>
  /// <remarks>
  /// Each data dimension and label of the series is taken from an XML node list qualified 
  /// by an XPath expression. A series must have at least one data dimension, 
  /// which is specified by the <b>XDataPath</b> property.
  /// If the first node list is to contain X coordinates of data points, 
  /// the <b>YDataPath</b> property holds the values for the ordinate axes.
  /// If a third node list is provided, it is taken as Z coordinates 
  /// of the data points.
  ///
  /// </remarks>
  /// <seealso cref="Series"/>
  /// <example>
  /// <para><b>Example</b>. Adding an XmlSeries to a chart.</para>
  /// <code>
  /// XmlDocument document = new XmlDocument();
  ///
  /// // load the XML document by appropriate means, e.g. with document.LoadXml()
  /// 
  /// XmlSeries series = new XmlSeries(document, 
  ///     "values/item/x", "values/item/y");
  ///        
  /// plot2D1.Data.Series.Add(series);
  /// </code>
  /// </example>
  public class XmlSeries : Series
  {
    string seriesTitle;

    XmlDocument xmlDocument;
    string xstr;
    string ystr;
    string zstr;
    string istr;
    string ostr;
    string tstr;
    string xlstr;
    string ylstr;
    string zlstr;

    XmlNodeList seriesX;
    XmlNodeList seriesY;
    XmlNodeList seriesZ;
    XmlNodeList seriesInnerLabels;
    XmlNodeList seriesOuterLabels;
    XmlNodeList seriesToolTips;
    XmlNodeList seriesXAxisLabels;
    XmlNodeList seriesYAxisLabels;
    XmlNodeList seriesZAxisLabels;

    /// <summary>
    /// Initializes a new instance of the XmlSeries class with values and labels
    /// extracted from the specified document and XPath queries.
    /// </summary>
    /// <param name="document">The XML document that holds chart values and labels.</param>
    /// <param name="xDataXPath">XPath expression for the X values.</param>
    /// <returns>XML series</returns>
    public XmlSeries(XmlDocument document, string xDataXPath)
      : this(document, xDataXPath, null, null, null, null, null, null, null, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the XmlSeries class with values and labels
    /// extracted from the specified document and XPath queries.
    /// </summary>
    /// <param name="document">The XML document that holds chart values and labels.</param>
    /// <param name="xDataXPath">XPath expression for the X values.</param>
    /// <param name="yDataXPath">XPath expression for the Y values.</param>
    /// <returns>XML series</returns>
    public XmlSeries(XmlDocument document,string xDataXPath, string yDataXPath)
      : this(document, xDataXPath, yDataXPath, null, null, null, null, null, null, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the XmlSeries class with values and labels
    /// extracted from the specified document and XPath queries.
    /// </summary>
    /// <param name="document">The XML document that holds chart values and labels.</param>
    /// <param name="xDataXPath">XPath expression for the X values.</param>
    /// <param name="yDataXPath">XPath expression for the Y values.</param>
    /// <param name="zDataXPath">XPath expression for the Z values.</param>
    /// <param name="innerLabelsXPath">XPath expression for the inner labels.</param>
    /// <param name="outerLabelsXPath">XPath expression for the outer labels.</param>
    /// <param name="tooltipsXPath">XPath expression for the tool tips.</param>
    /// <param name="xAxisLabelsXPath">XPath expression for the X axis labels.</param>
    /// <param name="yAxisLabelsXPath">XPath expression for the Y axis labels.</param>
    /// <param name="zAxisLabelsXPath">XPath expression for the Z axis labels.</param>
    /// <returns>XML series</returns>
    public XmlSeries(
      XmlDocument document,
      string xDataXPath,
      string yDataXPath, 
      string zDataXPath,
      string innerLabelsXPath,
      string outerLabelsXPath,
      string tooltipsXPath,
      string xAxisLabelsXPath,
      string yAxisLabelsXPath,
      string zAxisLabelsXPath
    )
      : this(
        GetNodes(document, xDataXPath),
        GetNodes(document, yDataXPath),
        GetNodes(document, zDataXPath),
        GetNodes(document, innerLabelsXPath),
        GetNodes(document, outerLabelsXPath),
        GetNodes(document, tooltipsXPath),
        GetNodes(document, xAxisLabelsXPath),
        GetNodes(document, yAxisLabelsXPath),
        GetNodes(document, zAxisLabelsXPath)
        )
    {
      // The document and paths are kept after the node lists are built so that the path setters
      // below can re-run their queries against the same document.
      this.xmlDocument = document;
      this.xstr = xDataXPath;
      this.ystr = yDataXPath;
      this.zstr = zDataXPath;
      this.istr = innerLabelsXPath;
      this.ostr = outerLabelsXPath;
      this.tstr = tooltipsXPath;
      this.xlstr = xAxisLabelsXPath;
      this.ylstr = yAxisLabelsXPath;
      this.zlstr = zAxisLabelsXPath;
    }

    /// <summary>
    /// Takes the data from an XDocument (the charts' XML DataSource), read as an XmlDocument.
    /// </summary>
    public XmlSeries(
      System.Xml.Linq.XDocument document,
      string xDataXPath,
      string yDataXPath,
      string zDataXPath,
      string innerLabelsXPath,
      string outerLabelsXPath,
      string tooltipsXPath,
      string xAxisLabelsXPath,
      string yAxisLabelsXPath,
      string zAxisLabelsXPath
    )
      : this(ToXmlDocument(document), xDataXPath, yDataXPath, zDataXPath, innerLabelsXPath,
        outerLabelsXPath, tooltipsXPath, xAxisLabelsXPath, yAxisLabelsXPath, zAxisLabelsXPath)
    {
    }

    static XmlDocument ToXmlDocument(System.Xml.Linq.XDocument document)
    {
      XmlDocument result = new XmlDocument();
      using (XmlReader reader = document.CreateReader())
        result.Load(reader);
      return result;
    }

    XmlSeries(XmlNodeList dataX,
      XmlNodeList dataY,
      XmlNodeList dataZ,
      XmlNodeList innerLabels,
      XmlNodeList outerLabels,
      XmlNodeList toolTips,
      XmlNodeList xAxisLabels,
      XmlNodeList yAxisLabels,
      XmlNodeList zAxisLabels
      )
    {
      // X is the only required dimension: a null, empty or matchless X query throws, so every
      // constructed series has at least one point and Size is never 0 after construction.
      if (dataX != null && (dataX.Count > 0))
        seriesX = dataX;
      else throw new ArgumentNullException(StringResources.GetString(20439));

      // Y is kept only when its query matched something; an empty match leaves seriesY null, so
      // Dimensions stays at 1 rather than reporting a Y dimension with no values.
      if (dataY != null && (dataY.Count > 0))
      {
        // Always false at this point, because the X check above has already thrown for a missing X
        // list; the test only restates that Y needs X.
        if (dataX == null || (dataX.Count == 0))
          throw new InvalidOperationException(StringResources.GetString(20428));

        seriesY = dataY;
      }

      if (dataZ != null && (dataZ.Count > 0))
      {
        // Z requires both X and Y. A Z list given without a usable Y list throws here instead of
        // being stored as the second dimension.
        if (dataX == null || (dataX.Count == 0) ||
            dataY == null || (dataY.Count == 0))
          throw new InvalidOperationException(StringResources.GetString(20405));

        seriesZ = dataZ;
      }

      // Label and tooltip lists follow the same rule as the data lists: an empty match is stored
      // as null, so SupportedLabels leaves that kind unset.
      if ((innerLabels != null) && (innerLabels.Count > 0))
      {
        seriesInnerLabels = innerLabels;
      }

      if ((outerLabels != null) && (outerLabels.Count > 0))
      {
        seriesOuterLabels = outerLabels;
      }

      if ((toolTips != null) && (toolTips.Count > 0))
      {
        seriesToolTips = toolTips;
      }

      if ((xAxisLabels != null) && (xAxisLabels.Count > 0))
      {
        seriesXAxisLabels = xAxisLabels;
      }

      if ((yAxisLabels != null) && (yAxisLabels.Count > 0))
      {
        seriesYAxisLabels = yAxisLabels;
      }

      if ((zAxisLabels != null) && (zAxisLabels.Count > 0))
      {
        seriesZAxisLabels = zAxisLabels;
      }
    }

    /// <summary>
    /// A null or empty XPath means the caller did not ask for this list, and null is returned
    /// instead of being passed to SelectNodes, which would throw on it.
    /// </summary>
    static XmlNodeList GetNodes(XmlDocument parent, string xpath)
    {
      if( string.IsNullOrEmpty(xpath))
        return null;

      return parent.SelectNodes(xpath);
    }


    /// <summary>
    /// Gets or sets an XPath expression used to query for data for the x coordinate axis.
    /// </summary>
    public string XDataPath
    {
      get 
      { 
        return xstr; 
      }
      set
      {
        // An unchanged path returns early, so DataChanged is raised only on an actual change.
        if (xstr == value)
          return;

        xstr = value;
        // The new list is stored even when it is empty, unlike in the constructor; the Count > 0
        // checks in the readers then treat it as absent.
        seriesX = xmlDocument.SelectNodes(xstr);
        this.OnDataChanged( );
      }
    }

    /// <summary>
    /// Gets or sets an XPath expression used to query for data for the y coordinate axis.
    /// </summary>
    public string YDataPath
    {
      get 
      { 
        return ystr; 
      }
      set
      {
        if (ystr == value)
          return;

        ystr = value;
        seriesY = GetNodes(xmlDocument, ystr);
        this.OnDataChanged( );
      }
    }

    /// <summary>
    /// Gets or sets an XPath expression used to query for data for the z coordinate axis.
    /// </summary>
    public string ZDataPath
    {
      get 
      { 
        return zstr; 
      }
      set
      {
        if (zstr == value)
          return;

        XmlNodeList nodes = GetNodes(xmlDocument, value);
        if ((nodes != null) && (nodes.Count > 0) && ((seriesY == null) || (seriesY.Count == 0)))
          throw new InvalidOperationException(StringResources.GetString(20405));

        zstr = value;
        seriesZ = nodes;
        this.OnDataChanged( );
      }
    }

    /// <summary>
    /// Gets or sets an XPath expression used to query for inner labels.
    /// </summary>
    public string InnerLabelsPath
    {
      get 
      { 
        return istr; 
      }
      set
      {
        if (istr == value)
          return;

        istr = value;
        seriesInnerLabels = xmlDocument.SelectNodes(istr);
        this.OnDataChanged( );
      }
    }

    /// <summary>
    /// Gets or sets an XPath expression used to query for outer labels.
    /// </summary>
    public string OuterLabelsPath
    {
      get 
      { 
        return ostr; 
      }
      set
      {
        if (ostr == value)
          return;

        ostr = value;
        seriesOuterLabels = xmlDocument.SelectNodes(ostr);
        this.OnDataChanged( );
      }
    }

    /// <summary>
    /// Gets or sets an XPath expression used to query for chart tips.
    /// </summary>
    public string ToolTipsPath
    {
      get 
      { 
        return tstr; 
      }
      set
      {
        if (tstr == value)
          return;

        tstr = value;
        seriesToolTips = xmlDocument.SelectNodes(tstr);
        this.OnDataChanged( );
      }
    }

    /// <summary>
    /// Gets or sets an XPath expression used to query for x axis labels.
    /// </summary>
    public string XAxisLabelsPath
    {
      get 
      { 
        return xlstr; 
      }
      set
      {
        if (xlstr == value)
          return;

        xlstr = value;
        seriesXAxisLabels = xmlDocument.SelectNodes(xlstr);
        this.OnDataChanged();
      }
    }

    /// <summary>
    /// Gets or sets an XPath expression used to query for y axis labels.
    /// </summary>
    public string YAxisLabelsPath
    {
      get 
      { 
        return ylstr; 
      }
      set
      {
        if (ylstr == value)
          return;

        ylstr = value;
        seriesYAxisLabels = xmlDocument.SelectNodes(ylstr);
        this.OnDataChanged();
      }
    }

    /// <summary>
    /// Gets or sets an XPath expression used to query for z axis labels.
    /// </summary>
    public string ZAxisLabelsPath
    {
      get 
      { 
        return zlstr; 
      }
      set
      {
        if (zlstr == value)
          return;

        zlstr = value;
        seriesZAxisLabels = xmlDocument.SelectNodes(zlstr);
        this.OnDataChanged();
      }
    }
    /// <summary>
    /// Values and labels are parsed with the invariant culture, so "1.5" reads as one and a half on
    /// every machine regardless of the user's locale.
    /// </summary>
    private static double ToDouble(object o )
    {
      return  System.Convert.ToDouble(o, cultureInfo);
    }

    private static string ToString(object o)
    {
      return Convert.ToString(o, cultureInfo);
    }

    #region Series Members
    /// <exclude />
    public double GetValue(int index, int dimension)
    {
      // Index is not bounds-checked: an index past the end of a shorter list returns null and
      // reading InnerText throws. A missing dimension yields 0.
      if(dimension == 0)
      {
        if ((seriesX != null) && (seriesX.Count > 0))
          return ToDouble(seriesX[index].InnerText);
      }

      if ((dimension == 1) && (seriesY != null) && (seriesY.Count > 0))
        return ToDouble(seriesY[index].InnerText);

      if ((dimension == 2) && (seriesZ != null) && (seriesZ.Count > 0))
        return ToDouble(seriesZ[index].InnerText);

      return 0;
    }

    /// <exclude />
    public string GetLabel(int index, LabelKinds kind)
    {
      // When kind holds several flags, the first supported kind in this order wins: inner, outer,
      // tooltip, then X, Y and Z axis labels. An empty string is returned if none is available.
      if ((kind & LabelKinds.InnerLabel) == LabelKinds.InnerLabel)
      {
        if ((seriesInnerLabels != null) && (seriesInnerLabels.Count > 0))
          return ToString( seriesInnerLabels[index].InnerText);
      }

      if ((kind & LabelKinds.OuterLabel) == LabelKinds.OuterLabel)
      {
        if ((seriesOuterLabels != null) && (seriesOuterLabels.Count > 0))
          return ToString(seriesOuterLabels[index].InnerText);
      }
      if ((kind & LabelKinds.ToolTip) == LabelKinds.ToolTip)
      {
        if ((seriesToolTips != null) && (seriesToolTips.Count > 0))
          return ToString( seriesToolTips[index].InnerText);
      }
      if ((kind & LabelKinds.XAxisLabel) == LabelKinds.XAxisLabel)
      {
        if ((seriesXAxisLabels != null) && (seriesXAxisLabels.Count > 0))
          return ToString( seriesXAxisLabels[index].InnerText);
      }

      if ((kind & LabelKinds.YAxisLabel) == LabelKinds.YAxisLabel)
      {
        if ((seriesYAxisLabels != null) && (seriesYAxisLabels.Count > 0))
          return ToString( seriesYAxisLabels[index].InnerText);
      }

      if ((kind & LabelKinds.ZAxisLabel) == LabelKinds.ZAxisLabel)
      {
        if ((seriesZAxisLabels != null) && (seriesZAxisLabels.Count > 0))
          return ToString(seriesZAxisLabels[index].InnerText);
      }

      return "";
    }


    /// <exclude />
    public bool IsEmphasized(int index)
    {
      return false;
    }


    /// <exclude />
    public bool IsSorted(int dimension)
    {
      return false;
    }


    /// <exclude />
    public int Size
    {
      get 
      {
        // Size is the count of X nodes only; Y and Z lists with fewer nodes make GetValue fail for
        // the higher indexes.
        if(seriesX == null)
          return 0;

        return seriesX.Count;
      }
    }


    /// <exclude />
    public int Dimensions
    {
      // Counts the non-empty X, Y and Z lists, so the result ranges from 0 to 3 and is 1 for a
      // series built from an X path alone.
      get 
      {
        int n = 0;
        if((seriesX != null) && (seriesX.Count > 0))
          n ++;

        if((seriesY != null) && (seriesY.Count > 0))
          n ++;

        if((seriesZ != null) && (seriesZ.Count > 0))
          n ++;

        return n; 
      }
    }

    /// <exclude />
    public string Title
    {
      get
      {
        return seriesTitle;
      }
      set
      {
        seriesTitle = value;
      }
    }

    /// <exclude />
    public LabelKinds SupportedLabels
    {
      get 
      {
        LabelKinds kinds = LabelKinds.None;
        if ((seriesInnerLabels != null) && (seriesInnerLabels.Count > 0))
          kinds |= LabelKinds.InnerLabel;

        if ((seriesOuterLabels != null) && (seriesOuterLabels.Count > 0))
          kinds |= LabelKinds.OuterLabel;

        if ((seriesToolTips != null) && (seriesToolTips.Count > 0))
          kinds |= LabelKinds.ToolTip;

        if ((seriesXAxisLabels != null) && (seriesXAxisLabels.Count > 0))
          kinds |= LabelKinds.XAxisLabel;

        if ((seriesYAxisLabels != null) && (seriesYAxisLabels.Count > 0))
          kinds |= LabelKinds.YAxisLabel;

        if ((seriesZAxisLabels != null) && (seriesZAxisLabels.Count > 0))
          kinds |= LabelKinds.ZAxisLabel;

        return kinds;
      }
    }
    #endregion

    #region Data change notification

    ///<exclude />
    protected virtual void OnDataChanged()
    {
      // The handler is read twice, so removing the last subscriber between the check and the call
      // on another thread would cause a null reference.
      if (this.DataChanged != null)
        DataChanged(this, EventArgs.Empty);
    }

    /// <exclude />
    public event EventHandler DataChanged;

    #endregion

    static System.Globalization.CultureInfo cultureInfo = 
      System.Globalization.CultureInfo.InvariantCulture;
  }
}
