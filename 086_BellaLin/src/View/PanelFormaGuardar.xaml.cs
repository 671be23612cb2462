/*
 * Shows a fixed-size panel with its accept and cancel buttons hidden. It accepts through
 * SetModeAndCloseCommand, which first stores the chosen SaveMode.
 */
using System;
using System.Windows;
using ValmeZo.Language;
using ValmeZo;

namespace BellaLin.View
{

	public partial class PanelFormaGuardar : DorsaVel.Paneles.PanelBase
	{

		public PanelFormaGuardar() : base(Literals.WhereToSave)
		{
			// The parameter goes through Convert.ToInt32 before the cast, so a string "2" and a
			// boxed 2 both give mode 2, and a null parameter gives 0.
			SetModeAndCloseCommand = new DorsaVel.Comando((object a) => SetModeAndClose((SaveMode)Convert.ToInt32(a)));
			InitializeComponent();
			DataContext = new DorsaVel.Clon(this);
			this.StartSize = new Size(this.MinWidth, this.MinHeight);
			this.IsHeightSizable = false;
			this.IsWidthSizable = false;
			this.MostrarBtnAceptar = false;
			this.MostrarBtnCancelar = false;
		}

		private void SetModeAndClose(SaveMode mode)
		{
			this.SaveMode = mode;
			this.Aceptar();
		}
	}

}
