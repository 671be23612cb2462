namespace BellaLin.View
{
	public partial class PanelFormaGuardar
	{
		private ValmeZo.SaveMode _SaveMode;

		public ValmeZo.SaveMode SaveMode
		{
			get { return _SaveMode; }
			set { _SaveMode = value; }
		}

		private DorsaVel.Comando _SetModeAndCloseCommand;

		public DorsaVel.Comando SetModeAndCloseCommand
		{
			get { return _SetModeAndCloseCommand; }
			set { _SetModeAndCloseCommand = value; }
		}
	}
}
