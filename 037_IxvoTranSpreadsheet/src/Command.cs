using System;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Base class for Worksheet commands.
	/// </summary>
	public abstract class Command
	{
		#region Construction

		/// <summary>Initializes a new instance of the <see cref="Command"/> class for the specified workbook.</summary>
		/// <param name="workbook">The workbook to which this command is being added.</param>
		/// <exception cref="ArgumentException"><i>workbook</i> parameter is null.</exception>
		protected Command(Workbook workbook)
		{
			// Rejecting null here means Workbook is never null for derived commands.
			if (workbook == null) throw new ArgumentException("workbook");
			Workbook = workbook;
		}

		#endregion

		#region Operations

		/// <summary>Applies the command to the worksheet it was created for.</summary>
		/// <returns><code>true</code> if the operation was successful, <code>false</code> otherwise.</returns>
		protected internal abstract bool Execute();

		/// <summary>Restores the worksheet to its state it was before the command was executed.</summary>
		protected internal abstract void Undo();

		/// <summary>Repeats the effect of the command after it has been undone.</summary>
		protected internal abstract void Redo();

		/// <summary>
		/// Committing hands the command to the workbook instead of calling Execute directly. It is
		/// virtual, so derived commands may change this.
		/// </summary>
		internal virtual void Commit() { Workbook.ExecuteCommand(this); }

		#endregion

		#region Properties

		/// <summary>Gets the workbook to which the command has been added.</summary>
		protected internal Workbook Workbook { get; private set; }

        /// <summary>Gets whether the command actually performs a change in the workbook.</summary>
        /// <remarks>This property is supposed to return <code>false</code> when the command results in no changes in the workbook, for example when an attempt to insert several columns if done two columns before the end of the worksheet, the last two columns will be ignored by an InsertColumnCommand.</remarks>
        protected internal virtual bool HasEffect { get { return true; } }
		#endregion
	}
}
