/*
 * Assigns one ModifierKeyAction to each of the Control, Shift and Alt keys, with defaults set in
 * the constructor that the public properties can replace.
 */
using System.Windows.Forms;

namespace IxvoTran.Diagramming.WinForms
{
	public sealed class ModifierKeyActions
	{
		private ModifierKeyAction ctrl;
		private ModifierKeyAction shift;
		private ModifierKeyAction alt;

		internal ModifierKeyActions()
		{
			ctrl = ModifierKeyAction.ExtendSelection;
			shift = ModifierKeyAction.ConstrainMovement;
			alt = ModifierKeyAction.FollowLinks;
		}

		/// <summary>
		/// Combines every key assigned to the action into one flag set. For example, if Control and
		/// Shift both map to it, the result is Control | Shift; if no key does, it is Keys.None.
		/// </summary>
		internal Keys ToKeys(ModifierKeyAction action)
		{
			Keys keys = Keys.None;
			if (ctrl == action)
				keys |= Keys.Control;
			if (shift == action)
				keys |= Keys.Shift;
			if (alt == action)
				keys |= Keys.Alt;
			return keys;
		}

		public ModifierKeyAction Control
		{
			get { return ctrl; }
			set { ctrl = value; }
		}

		public ModifierKeyAction Shift
		{
			get { return shift; }
			set { shift = value; }
		}

		public ModifierKeyAction Alt
		{
			get { return alt; }
			set { alt = value; }
		}
	}
}
