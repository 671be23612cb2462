using System.Collections.Generic;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents an undo buffer command that combines multiple child commands.
	/// </summary>
	/// <remarks>
	/// All child commands of a composite command are executed/undone/redone
	/// simultaneously.
	/// </remarks>
	/// <seealso cref="Command"/>
	public class CompositeCommand : Command
	{
		/// <summary>
		/// Initializes a new instance of the <b>CompositeCommand</b> class.
		/// </summary>
		/// <param name="schedule">The schedule whose items will be affected by the command.</param>
		public CompositeCommand(Schedule schedule) :
			base(schedule)
		{
		}

		/// <summary>
		/// Executes the commands held by this instance, if any.
		/// </summary>
		/// <returns>
		/// <b>true</b> if execution of at least one child command results in
		/// change to the schedule.
		/// </returns>
		protected internal override bool Execute()
		{
			// With no child commands this stays false, so an empty composite reports no change.
			bool changed = false;

			foreach (Command command in commands)
			{
				// Execute is called before the OR so that short-circuiting never skips a child
				// after an earlier one reported a change.
				changed = command.Execute() || changed;
			}

			return changed;
		}

		/// <summary>
		/// Restores the schedule that existed before executing this command.
		/// </summary>
		protected internal override void Undo()
		{
			// Children are undone in reverse order, so each sees the state its own Execute left
			// behind.
			for (int c = commands.Count - 1; c >= 0; c--)
			{
				commands[c].Undo();
			}
		}

		/// <summary>
		/// Reapplies the changes made by execution of this command.
		/// </summary>
		protected internal override void Redo()
		{
			foreach (Command command in commands)
			{
				command.Redo();
			}
		}

		/// <summary>
		/// Gets the child commands of this composite command.
		/// </summary>
		public List<Command> Commands
		{
			// The live list is returned, so children added through it take part in later execute,
			// undo and redo calls.
			get { return commands; }
		}

		private List<Command> commands = new List<Command>();
	}
}
