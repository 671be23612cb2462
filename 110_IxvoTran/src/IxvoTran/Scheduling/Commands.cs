namespace IxvoTran.Scheduling
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Base class for all Commands classes.
	/// </summary>
	/// <remarks>The Command class itself is abstract, so you cannot
	/// create instances of this class.</remarks>
	public abstract class Command
	{
		private Schedule _schedule;
		protected internal abstract bool Execute();
		protected internal abstract void Undo();
		protected internal abstract void Redo();

		/// <summary>
		/// Initializes a new instance of the Command class.
		/// </summary>
		protected Command(Schedule schedule)
		{
			_schedule = schedule;
		}

		/// <summary>
		/// Gets the schedule that owns the command.
		/// </summary>
		public Schedule Schedule
		{
			get{return _schedule;}
		}
	}
	
	/// <summary>
	/// A command that records the changes made to the properties
	/// of an item.
	/// </summary>
	/// <remarks>The state of the item is saved when the command is
	/// created; undoing and redoing the command swap the saved state
	/// with the current one.</remarks>
	public class ChangeItemCommand : Command
	{
		private ItemState _state;
		private Item _item;

		/// <summary>
		/// Initializes a new instance of the ChangeItemCommand class.
		/// </summary>
		public ChangeItemCommand(Schedule schedule, Item item) : 
			base(schedule)
		{
			_state = item.SaveState();
			_item = item;
		}

		protected internal override bool Execute()
		{
			return !_item.SaveState().Equals(_state);
		}
	
		protected internal override void Undo()
		{
			Swap();
		}
		
		protected internal override void Redo()
		{
			Swap();
		}
		
		private void Swap()
		{
			ItemState curState = _item.SaveState();
			_item.RestoreState(_state);
			_state = curState;
		}
	}	

	/// <summary>
	/// Groups several scheduler commands together.
	/// </summary>
	public class CompositeCommand : Command
	{
		private List<Command> _commands = new List<Command>();
		
		/// <summary>
		/// Initializes a new instance of the CompositeCommand class.
		/// </summary>
		public CompositeCommand(Schedule schedule) : base(schedule)
		{
		}
		
		protected internal override bool Execute()
		{
			bool result = false;
			foreach (Command command in _commands)
				result = result || command.Execute();
			return result;
		}

		protected internal override void Undo()
		{
			for (int i = _commands.Count - 1; i >= 0; --i)
				_commands[i].Undo();
		}

		protected internal override void Redo()
		{
			foreach (Command command in Commands)
				command.Redo();
		}

		/// <summary>
		/// Gets the commands contained inside a composite command.
		/// </summary>
		public List<Command> Commands
		{
			get{return _commands;}
		}
	}
}
