/*
 * Holds the report and the graphics surface and font settings used while layout measures items.
 * Only the report is fixed when the object is built.
 */
using System.Drawing;

using IxvoTran.Reporting;

internal sealed class MeasureContext
{
    public MeasureContext(Report report)
    {
        Report = report;
    }

    public Report Report { get; private set; }

    public Graphics MeasureGraphics { get; set; }

    public string FontName { get; set; }
    public float FontSize { get; set; }
    public FontStyle FontStyle { get; set; }
}
