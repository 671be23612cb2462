using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;
using IxvoTran.Reporting;
using System.Drawing.Design;

/// <summary>
/// Abstract base class for report item designers.
/// </summary>
abstract class DesignerBase : ReportItemAdorner
{
	/// <summary>
	/// Width 0 gives a one-pixel pen regardless of the graphics transform.
	/// </summary>
	private static Pen selectorPen;

	static DesignerBase()
	{
		selectorPen = new Pen(Color.Magenta, 0);
	}

	public DesignerBase()
	{
	}
}
