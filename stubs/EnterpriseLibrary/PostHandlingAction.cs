// Stand-in for Enterprise Library's Exception Handling block: what a policy does after logging.
namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
	public enum PostHandlingAction
	{
		/// <summary>The exception is swallowed.</summary>
		None,
		/// <summary>The caller is told to throw it again.</summary>
		NotifyRethrow
	}
}
