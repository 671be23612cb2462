// Stand-in for Enterprise Library's Exception Handling block (not served here): applies a policy
// named in the program's configuration file (section "exceptionHandling", read by
// ExceptionHandlingSettings).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
	public static class ExceptionPolicy
	{
		/// <summary>
		/// Logs the exception (through Trace) and tells whether the caller should throw it again:
		/// the post-handling action of the policy's entry for the exception's nearest type;
		/// an exception no entry covers is to be thrown again.
		/// </summary>
		public static bool HandleException(Exception exceptionToHandle, string policyName)
		{
			var policies = (IDictionary<string, IList<ExceptionTypeEntry>>)ConfigurationManager.GetSection("exceptionHandling");
			IList<ExceptionTypeEntry> entries;
			if (policies == null || !policies.TryGetValue(policyName, out entries))
			{
				throw new ConfigurationErrorsException("No exception policy named " + policyName + " is configured.");
			}
			Trace.TraceError("{0}: {1}", policyName, exceptionToHandle);
			for (Type type = exceptionToHandle.GetType(); type != null; type = type.BaseType)
			{
				foreach (ExceptionTypeEntry entry in entries)
				{
					if (entry.ExceptionType == type)
					{
						return entry.PostHandlingAction == PostHandlingAction.NotifyRethrow;
					}
				}
			}
			return true;
		}
	}
}
