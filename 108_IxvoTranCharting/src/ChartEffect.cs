using System.Drawing.Drawing2D;
using IxvoTran.Common;
using System.Drawing.Design;
using IxvoTran.Graphics;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using IxvoTran.Common.UITypeEditors;

namespace IxvoTran.Charting
{
	/// <summary>
	/// ChartEffect is implemented by classes that enhance the visualization and appearance
	/// of chart series or elements.
	/// </summary>
	public abstract class ChartEffect : INotifyPropertyChanged
	{
		protected ChartEffect()
		{
		}

		/// <summary>
		/// Does nothing by default; effects override it to act before drawing.
		/// </summary>
		internal virtual void ApplyBefore(ChartElement owner)
		{
		}

		internal virtual void ApplyBefore(Canvas canvas, PlotCalculator plCalc)
		{
		}

		internal void NotifyPropertyChanged(string name)
		{
			// Changes reported through this overload are flagged as not only visual.
			NotifyPropertyChanged(name, false);
		}

		internal void NotifyPropertyChanged(string name, bool visual)
		{
			// Nothing is raised without handlers; the arguments carry the visual flag so listeners
			// can tell appearance-only changes apart.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyEffectChangedEventArgs(name, visual));
		}

		/// <summary>
		/// Raised when the value of a property changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
	}
}
