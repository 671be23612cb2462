/*
 * Designer verb that is never shown itself but carries a collection of sub-verbs, created empty on
 * first access to SubVerbs and kept for later calls.
 */
using System;
using System.ComponentModel.Design;

namespace IxvoTran.Reporting.Design
{
internal abstract class ContainerDesignerVerb : DesignerVerb
{
	protected ContainerDesignerVerb(
		string text, 
		EventHandler handler, 
		CommandID startCommandID) : 
		base(text, handler, startCommandID)
	{

	}

	public override bool Visible
	{
		get { return false; }
		// Assignments are ignored, so Visible stays false.
		set { }
	}

	public virtual DesignerVerbCollection SubVerbs
	{
		get
		{
			if (subVerbs == null)
			{
				subVerbs = new DesignerVerbCollection();
			}
			return subVerbs;
		}
	}

	private DesignerVerbCollection subVerbs;
}

} // namespace IxvoTran.Reporting.Design
