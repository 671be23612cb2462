/*
 * Holds the chart and the file version that serialization reads. The public constructor sets the
 * version to 6, while internal callers may pass a different version.
 */
using System.Windows.Forms;

using System.Resources;
using IxvoTran.Drawing;
using IxvoTran.Charting.Design;

namespace IxvoTran.Charting
{
	#region SerializationContext
	public class SerializationContext
	{
		private Chart m_chart;
		private int m_version;

		internal SerializationContext(Chart chart, int version)
		{
			m_chart = chart;
			m_version = version;
		}

		public SerializationContext(Chart chart) : this(chart, 6)
		{
		}

		public int FileVersion
		{
			get
			{
				return m_version;
			}
		}

		public Chart Chart
		{
			get
			{
				return m_chart;
			}
		}
	}
	#endregion 
}
