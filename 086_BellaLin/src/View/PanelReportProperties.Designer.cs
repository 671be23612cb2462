using DorsaVel;
using DorsaVel.Paneles;
using ValmeZo;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace BellaLin.View
{
	public partial class PanelReportProperties
	{
		private string _Name;
		[DorsaVel.ModelProperty()]
		public new string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}
	}
}
