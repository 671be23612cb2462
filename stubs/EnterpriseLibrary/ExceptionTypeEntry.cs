// Stand-in for Enterprise Library's Exception Handling block: one exception type of a policy.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
	public class ExceptionTypeEntry
	{
		public Type ExceptionType { get; set; }
		public PostHandlingAction PostHandlingAction { get; set; }
	}
}
