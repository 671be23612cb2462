/*
 * Context handed to serialization participants: node and link record factories that take an object
 * and five flags, a SetState switch, and collections for nodes, links and items, including a list
 * of ignored link records and a map keyed by link record.
 */
using IxvoTran.Diagramming.Wpf;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace A
{
	internal interface ISerializationContext
	{
		TM CreateNodeRecord(object item, bool option1, bool option2, bool option3, bool option4, bool option5);

		PM CreateLinkRecord(object item, bool option1, bool option2, bool option3, bool option4, bool option5);

		void SetState(bool enabled);

		GM Nodes
		{
			get;
		}

		IM Links
		{
			get;
		}

		IDictionary Items
		{
			get;
		}

		List<PM> IgnoredLinks
		{
			get;
		}

		Dictionary<PM, List<PM>> IgnoredLinksMap
		{
			get;
		}
	}
}
