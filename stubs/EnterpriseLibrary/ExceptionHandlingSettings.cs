// Stand-in for Enterprise Library's Exception Handling block: reads the "exceptionHandling"
// configuration section,
//   <exceptionPolicies><add name="policy"><exceptionTypes>
//     <add type="System.Exception, mscorlib" postHandlingAction="NotifyRethrow" />
// into the policies by name.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
	public class ExceptionHandlingSettings : IConfigurationSectionHandler
	{
		public object Create(object parent, object configContext, XmlNode section)
		{
			var policies = new Dictionary<string, IList<ExceptionTypeEntry>>();
			foreach (XmlElement policy in section.SelectNodes("exceptionPolicies/add"))
			{
				var entries = new List<ExceptionTypeEntry>();
				foreach (XmlElement type in policy.SelectNodes("exceptionTypes/add"))
				{
					entries.Add(new ExceptionTypeEntry
					{
						ExceptionType = Type.GetType(type.GetAttribute("type"), true),
						PostHandlingAction = (PostHandlingAction)Enum.Parse(typeof(PostHandlingAction), type.GetAttribute("postHandlingAction"))
					});
				}
				policies.Add(policy.GetAttribute("name"), entries);
			}
			return policies;
		}
	}
}
