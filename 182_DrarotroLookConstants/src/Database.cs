namespace Drarotro.Look.Constants.Database.Project
{
	/// <summary>
	/// The P6 project tables whose generated domain classes name them (as the alias Field); no
	/// member is read.
	/// </summary>
	public static class ProjectEstimate { }
	public static class ProjectFunding { }
	public static class ProjectIssue { }
	public static class ProjectNote { }
	public static class ProjectPortfolio { }
	public static class ProjectProfile { }
	public static class ProjectResource { }
	public static class ProjectResourceCategory { }
	public static class ProjectResourceQuantity { }
	public static class ProjectRisk { }
	public static class ProjectSpendingPlan { }
	public static class ProjectThreshold { }
	public static class Relationship { }
}

namespace Drarotro.Look.Constants.Database.Resource
{
	/// <summary>
	/// The P6 resource tables whose generated domain classes name them.
	/// </summary>
	public static class Resource { }
	public static class ResourceAccess { }
}
