/*
 * Chooses how procedures are shown: as a list, a call-flow workflow, or project files.
 */
using Sydadex.Sql;
using ValmeZo.Language;

namespace Sydadex.Etl
{
    public enum ProceduresViewMode
	{
		[Description(typeof(Literals), "ShowProcedureList")]
		ProcedureList,
		[Description(typeof(Literals), "ShowCallFlowOfTheMainProcedures")]
		Workflow,
		[Description(typeof(Literals), "ShowProjectFiles")]
		FileList
	}
}
