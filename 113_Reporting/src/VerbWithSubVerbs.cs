using System;
using System.Windows.Forms;
using System.ComponentModel.Design;

/// <summary>
/// Represents a verb that can be invoked from the designer host user 
/// interface (UI).
/// </summary>
abstract class VerbWithSubVerbs : DesignerVerb
{
	private DesignerVerbCollection subVerbs;

	/// <summary>
	/// Initializes a new instance of VerbWithSubVerbs.
	/// </summary>
	/// <param name="text">The text to display on the menu command.</param>
	/// <param name="clickHandler">The event to raise when the user clicks the menu 
	/// item representing this verb.</param>
	/// <param name="commandID">A unique version-independent ID for this verb type.</param>
	protected VerbWithSubVerbs(string text, 
		EventHandler clickHandler, CommandID commandID) 
		: base(text, clickHandler, commandID) 
	{
	}

	/// <summary>
	/// Gets or sets a value indicating whether this verb should
	/// appear in the menu.
	/// </summary>
	public override bool Visible
	{
		// Always hidden; the setter ignores assignments so nothing can make it visible.
		get {return false;} // make verb invisible
		set {}
	}

	/// <summary>
	/// When implemented, gets a collection of sub-verbs for the current verb.
	/// </summary>
	public virtual DesignerVerbCollection SubVerbs
	{
		get
		{
			// Created lazily on first access, so the result is never null.
			if (subVerbs == null)
				subVerbs = new DesignerVerbCollection();

			return subVerbs;
		}
	}
}
