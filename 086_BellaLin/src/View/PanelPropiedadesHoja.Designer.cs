using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using DorsaVel;
using DorsaVel.Paneles;
using ValmeZo;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.PivotGrid;
using DevExpress.Xpf.Gauges;
using DevExpress.Xpf.Map;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace BellaLin.View
{
	public partial class PanelPropiedadesHoja
	{
		private string _Nombre;
		[DorsaVel.ModelProperty()]
		public string Nombre
		{
			get { return _Nombre; }
			set { _Nombre = value; }
		}

		private PropagationMode _PropagationMode;
		[DorsaVel.ModelProperty()]
		public PropagationMode PropagationMode
		{
			get { return _PropagationMode; }
			set { _PropagationMode = value; }
		}

		private IImageBytes _Image;

		[DorsaVel.ModelProperty()]
		public IImageBytes Image
		{
			get { return _Image; }
			set { _Image = value; }
		}
	}
}
