using System;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using DorsaVel;
using DorsaVel.Paneles;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using ValmeZo;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.PivotGrid;
using DevExpress.Xpf.Gauges;
using DevExpress.Xpf.Map;

namespace BellaLin.View
{
	public partial class PanelPropiedadesPanel
	{
		private VistasPropiedadesPanel _VistaSeleccionada;

		public VistasPropiedadesPanel VistaSeleccionada
		{
			get { return _VistaSeleccionada; }
			set { _VistaSeleccionada = value; }
		}

		private Common.Dashboard _Dashboard;

		[DorsaVel.ModelProperty()]
		public Common.Dashboard Dashboard
		{
			get { return _Dashboard; }
			set { _Dashboard = value; }
		}

		private string _Nombre;
		[DorsaVel.ModelProperty()]
		public string Nombre
		{
			get { return _Nombre; }
			set { _Nombre = value; }
		}

		private bool _IsSelectionRequired;
		[DorsaVel.ModelProperty()]
		public bool IsSelectionRequired
		{
			get { return _IsSelectionRequired; }
			set { _IsSelectionRequired = value; }
		}

		private bool _BloquearConsulta;
		[DorsaVel.ModelProperty()]
		public bool BloquearConsulta
		{
			get { return _BloquearConsulta; }
			set { _BloquearConsulta = value; }
		}

		private bool _PermitirMoverColumnas;
		[DorsaVel.ModelProperty()]
		public bool PermitirMoverColumnas
		{
			get { return _PermitirMoverColumnas; }
			set { _PermitirMoverColumnas = value; }
		}
		
		private bool _TablaPermitirOrdenar;
		[DorsaVel.ModelProperty()]
		public bool TablaPermitirOrdenar
		{
			get { return _TablaPermitirOrdenar; }
			set { _TablaPermitirOrdenar = value; }
		}

		private bool _TablaPermitirFiltrarResultado;
		[DorsaVel.ModelProperty()]
		public bool TablaPermitirFiltrarResultado
		{
			get { return _TablaPermitirFiltrarResultado; }
			set { _TablaPermitirFiltrarResultado = value; }
		}

		private bool _AllowPropagateFilters;

		[DorsaVel.ModelProperty()]
		public bool AllowPropagateFilters
		{
			get { return _AllowPropagateFilters; }
			set { _AllowPropagateFilters = value; }
		}

		private bool _DataInputAdmiteEliminar;
		[DorsaVel.ModelProperty()]
		public bool DataInputAdmiteEliminar
		{
			get { return _DataInputAdmiteEliminar; }
			set { _DataInputAdmiteEliminar = value; }
		}

		private bool _DataInputAdmiteInsertar;
		[DorsaVel.ModelProperty()]
		public bool DataInputAdmiteInsertar
		{
			get { return _DataInputAdmiteInsertar; }
			set { _DataInputAdmiteInsertar = value; }
		}

		private string _DataInputAccionDeNegocioParaRows;
		[DorsaVel.ModelProperty()]
		public string DataInputAccionDeNegocioParaRows
		{
			get { return _DataInputAccionDeNegocioParaRows; }
			set { _DataInputAccionDeNegocioParaRows = value; }
		}

		private string _DataInputAccionDeNegocioAlPrincipio;
		[DorsaVel.ModelProperty()]
		public string DataInputAccionDeNegocioAlPrincipio
		{
			get { return _DataInputAccionDeNegocioAlPrincipio; }
			set { _DataInputAccionDeNegocioAlPrincipio = value; }
		}

		private string _DataInputAccionDeNegocioAlFinal;
		[DorsaVel.ModelProperty()]
		public string DataInputAccionDeNegocioAlFinal
		{
			get { return _DataInputAccionDeNegocioAlFinal; }
			set { _DataInputAccionDeNegocioAlFinal = value; }
		}

		private Common.Query _Consulta;
		[DorsaVel.ModelProperty()]
		public Common.Query Consulta
		{
			get { return _Consulta; }
			set { _Consulta = value; }
		}

		private double? _ChartMaxYValue;
		[DorsaVel.ModelProperty()]
		public double? ChartMaxYValue
		{
			get { return _ChartMaxYValue; }
			set { _ChartMaxYValue = value; }
		}

		private double? _ChartMinYValue;
		[DorsaVel.ModelProperty()]
		public double? ChartMinYValue
		{
			get { return _ChartMinYValue; }
			set { _ChartMinYValue = value; }
		}

		public bool IsChartMaxYValueAuto
		{
			get { return !ChartMaxYValue.HasValue; }
			set
			{
				if (value)
				{
					ChartMaxYValue = new Double?();
				}
				else
				{
					ChartMaxYValue = 0;
				}
			}

		}

		public bool IsChartMinYValueAuto
		{
			get { return !ChartMinYValue.HasValue; }
			set
			{
				if (value)
				{
					ChartMinYValue = new Double?();
				}
				else
				{
					ChartMinYValue = 0;
				}
			}

		}

		private bool _GraficoMostrarEtiquetas;
		[DorsaVel.ModelProperty()]
		public bool GraficoMostrarEtiquetas
		{
			get { return _GraficoMostrarEtiquetas; }
			set { _GraficoMostrarEtiquetas = value; }
		}

		private bool _GraficoMostrarLeyenda;
		[DorsaVel.ModelProperty()]
		public bool GraficoMostrarLeyenda
		{
			get { return _GraficoMostrarLeyenda; }
			set { _GraficoMostrarLeyenda = value; }
		}

		private bool _GraficoMostrarMarcadores;
		[DorsaVel.ModelProperty()]
		public bool GraficoMostrarMarcadores
		{
			get { return _GraficoMostrarMarcadores; }
			set { _GraficoMostrarMarcadores = value; }
		}

		private bool _GraficoArgumentosIntercambiados;
		[DorsaVel.ModelProperty()]
		public bool GraficoArgumentosIntercambiados
		{
			get { return _GraficoArgumentosIntercambiados; }
			set { _GraficoArgumentosIntercambiados = value; }
		}

		private bool _GraficoAnimado;
		[DorsaVel.ModelProperty()]
		public bool GraficoAnimado
		{
			get { return _GraficoAnimado; }
			set { _GraficoAnimado = value; }
		}

		private bool _GraficoMostrarLineasPosicion;
		[DorsaVel.ModelProperty()]
		public bool GraficoMostrarLineasPosicion
		{
			get { return _GraficoMostrarLineasPosicion; }
			set { _GraficoMostrarLineasPosicion = value; }
		}

		private ChartPalette _GraficoPaletaColores;
		[DorsaVel.ModelProperty()]
		public ChartPalette GraficoPaletaColores
		{
			get { return _GraficoPaletaColores; }
			set { _GraficoPaletaColores = value; }
		}

		private bool _GraficoPermitirNavegacionHorizontal;
		[DorsaVel.ModelProperty()]
		public bool GraficoPermitirNavegacionHorizontal
		{
			get { return _GraficoPermitirNavegacionHorizontal; }
			set { _GraficoPermitirNavegacionHorizontal = value; }
		}

		private bool _GraficoPermitirNavegacionVertical;
		[DorsaVel.ModelProperty()]
		public bool GraficoPermitirNavegacionVertical
		{
			get { return _GraficoPermitirNavegacionVertical; }
			set { _GraficoPermitirNavegacionVertical = value; }
		}

		private bool _GraficoCeroSiempreVisible;

		[DorsaVel.ModelProperty()]
		public bool GraficoCeroSiempreVisible
		{
			get { return _GraficoCeroSiempreVisible; }
			set { _GraficoCeroSiempreVisible = value; }
		}

		private bool _ConsultaIsSelectAll;
		public bool ConsultaIsSelectAll
		{
			get { return _ConsultaIsSelectAll; }
			set { _ConsultaIsSelectAll = value; }
		}

		private FontProperties _FontProperties;


		public FontProperties FontProperties
		{
			get { return _FontProperties; }
			set { _FontProperties = value; }
		}

		private Comando _VerLogDataInputCommand;
		public DorsaVel.Comando VerLogDataInputCommand
		{
			get { return _VerLogDataInputCommand; }
			set { _VerLogDataInputCommand = value; }
		}

		private readonly Common.DataPanel Panel;

		private readonly VistasPropiedadesPanel _StartView;

		internal virtual DevExpress.Xpf.Ribbon.RibbonPage RibbonTabInicio
		{
			get { return _RibbonTabInicio; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _RibbonTabInicio = value; }
		}

		private DevExpress.Xpf.Ribbon.RibbonPage _RibbonTabInicio;

	}
}
