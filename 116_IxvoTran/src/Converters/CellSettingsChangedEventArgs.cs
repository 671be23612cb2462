using System;

namespace Converters
{
	/// <summary>
	/// Carries a settings change of the calendar: what it comes from and what it requires.
	/// </summary>
	internal class CellSettingsChangedEventArgs : EventArgs
	{
		internal CellSettingsChangedEventArgs(ChangeSources updateType, UpdateKind cellTypes)
		{
			UpdateType = updateType;
			CellTypes = cellTypes;
		}

		internal ChangeSources UpdateType { get; private set; }

		internal UpdateKind CellTypes { get; private set; }
	}
}
