using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// What lies under a point of a 3D chart: the chart elements of its labels and the mesh hit.
	/// </summary>
	public class ChartHitTestResult3D
	{
		/// <summary>
		/// Gets the chart elements found under the point.
		/// </summary>
		public List<ChartElement> ChartElements { get; internal set; } = new List<ChartElement>();

		/// <summary>
		/// Gets the point of the mesh that was hit, in model space.
		/// </summary>
		public Point3D MeshPoint { get; internal set; }

		internal RayMeshGeometry3DHitTestResult _3DResult;
	}
}
