/*
 * Abstract contract for how a child node stays attached to its master: UpdateFromChild records the
 * child's placement from current bounds, UpdateFromMaster reapplies it after the master changes,
 * and the save and load methods persist that state to XML and JSON.
 */
using System.Xml;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Abstract base for node attach methods.
	/// </summary>
	internal abstract class ContainmentDetails
	{
		internal abstract void UpdateFromChild(DiagramNode child, DiagramNode master);

		internal abstract void UpdateFromMaster(DiagramNode child, DiagramNode master);

		internal abstract void SaveToXml(XmlElement xmlElement, XmlPersistContext context);

		internal abstract void LoadFromXml(XmlElement xmlElement, XmlPersistContext context);

		internal abstract void SaveToJson(IxvoTran.Json.Wpf.JsonObject obj, JsonPersistContext context);

		internal abstract void LoadFromJson(IxvoTran.Json.Wpf.JsonObject obj, JsonPersistContext context);
	}
}
