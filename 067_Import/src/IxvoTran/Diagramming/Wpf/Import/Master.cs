/*
 * Holds the imported size, pin point, flip, rotation and visibility of a master shape, along with
 * its source XML and optional child shapes found by local id.
 */
namespace IxvoTran.Diagramming.Wpf.Import;

using System.Collections.Generic;
using System.Xml;

class Master
{
	public float Width = 40, Height = 40;
	public string Name = "", LocalId = "";
	public bool flipX, flipY;
	public double locPinX, locPinY, angle;
	public bool Hidden;
	public XmlElement MasterXml;
	public List<Master> SubShapes;

	public Master()
	{ }

	/// <summary>
	/// Returns the first child whose LocalId matches, or null when there are no children or no
	/// match.
	/// </summary>
	public Master SubShapeFromId(string id)
	{
		if (this.SubShapes != null)
		{
			foreach (Master m in this.SubShapes)
			{
				if (id == m.LocalId)
				{
					return m;
				}
			}
		}
		return null;
	}
}
