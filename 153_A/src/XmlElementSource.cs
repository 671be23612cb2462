/*
 * Supplies values by key from the direct child elements of an XML container, returning an
 * element's text content. A null container or a missing element gives false or null.
 */
using System.Xml.Linq;

internal class XmlElementSource : IxvoTran.Reporting.IValueProvider
{
	private XContainer container;

	public XmlElementSource(XContainer container)
	{
		this.container = container;
	}

	public bool Contains(string key)
	{
		if (this.container == null)
			return false;

		return container.Element(key) != null;
	}

	public object GetValue(string key)
	{
		if (this.container == null)
			return null;

		XElement e = container.Element(key);
		if (e == null)
			return null;

		return e.Value;
	}
}
