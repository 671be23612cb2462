/*
 * Edits a data panel's query, data-input and chart settings through a view model. Show opens the
 * panel as a window on a chosen start view. Font properties are edited on a copy and are written
 * back to the panel only when the changes are saved.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ValmeZo;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Paneles;

namespace BellaLin.View
{
	public partial class PanelPropiedadesPanel : PanelBase
	{

		private PanelPropiedadesPanel(Common.DataPanel panel, VistasPropiedadesPanel view) : base(Common.Language.Literals.PanelProperties, "panel-properties")
		{
			this.Loaded += this.PanelBase_Loaded;
			this.GraficoAnimado = false;
			this.GraficoCeroSiempreVisible = true;
			// The lambda reads Panel when the command runs, not when it is built, so Panel is
			// already assigned by the time it is used.
			VerLogDataInputCommand = new Comando((object a) => PanelTexto.Show(this.Panel.LogDataInput.ToString(), true));
			InitializeComponent();
			this.Panel = panel;
			_StartView = view;
			if (panel.FontProperties == null)
			{
				this.FontProperties = new ValmeZo.FontProperties();
			}
			else
			{
				this.FontProperties = (ValmeZo.FontProperties)panel.FontProperties.SydadexClone();
			}
			// The flag is copied here and written back to the query in GuardarCambios.
			this.ConsultaIsSelectAll = this.Panel.Consulta.IsSelectAll;
			this.EstablecerViewModel(panel, false);
			this.StartSize = new Size(550, this.MinHeight);

		}

		private void PanelBase_Loaded(object sender, RoutedEventArgs e)
		{
			// The view and the bindings change only when the selected view differs from the
			// requested one.
			if (!_StartView.Equals(VistaSeleccionada))
			{
				VistaSeleccionada = _StartView;
				((Clon)ViewModelClon).NotifySomePropertiesMightHaveChanged();
			}
		}

		public override bool GuardarCambios()
		{
			Consulta.IsSelectAll = ConsultaIsSelectAll;
			// An empty font set is stored as null rather than as an empty object.
			if (this.FontProperties.IsEmpty())
			{
				this.Panel.FontProperties = null;
			}
			else
			{
				this.Panel.FontProperties = this.FontProperties;
			}
			return base.GuardarCambios();
		}

		public void AgregarTexto(string text)
		{
			// The text is set only when the selected tab holds a SQL editor; for any other tab the
			// call does nothing.
			Wpf.Controls.EditorSydadexSQL sqlTab = this.tabAcciones.SelectedItemContent as Wpf.Controls.EditorSydadexSQL;
			if (sqlTab != null)
			{
				sqlTab.Text = text;
			}

		}

		public static bool Show(Common.DataPanel panel, VistasPropiedadesPanel view)
		{
			return VentanaBase.MostrarVentana(new PanelPropiedadesPanel(panel, view));
		}

	}
}
