/*
 * Stores a dock control and layout file version, set once at construction and read-only afterward;
 * the public constructor always uses version 6.
 */
using IxvoTran.UI.WinForms;

internal class LayoutSerializerBase
{
	private DockControl dockControl;
	private int fileVersion;

	internal LayoutSerializerBase(DockControl dockControl, int fileVersion)
	{
		this.dockControl = dockControl;
		this.fileVersion = fileVersion;
	}

	public LayoutSerializerBase(DockControl dockControl)
		: this(dockControl, 6)
	{
	}

	public int FileVersion
	{
		get { return fileVersion; }
	}

	public DockControl DockControl
	{
		get { return dockControl; }
	}
}
