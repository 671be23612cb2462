/*
 * Holds the render target for one rendering pass, plus two flags that can be changed afterwards:
 * design mode, which starts off, and drawing of children, which starts on.
 */
using System.Windows;
using IxvoTran.Reporting.Wpf;

/// <summary>
/// Keeps data related with real-time rendering of reports.
/// </summary>
internal class RenderTargetContext
{
	bool designMode;
	bool drawChildren;

	IRenderTarget renderTarget;

	public RenderTargetContext(IRenderTarget renderTarget)
	{
		this.designMode = false;
		this.drawChildren = true;

		this.renderTarget = renderTarget;
	}

	internal bool DesignMode
	{
		get { return designMode; }
		set { designMode = value; }
	}

	internal bool DrawChildren
	{
		get { return drawChildren; }
		set { drawChildren = value; }
	}

	/// <summary>
	/// Only the constructor assigns the target, so it cannot change once the context is built.
	/// </summary>
	public IRenderTarget RenderTarget
	{
		get { return renderTarget; }
	}
}
