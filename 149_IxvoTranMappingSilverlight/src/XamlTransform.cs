using System.Windows;
using System.Windows.Media;

#if SILVERLIGHT
namespace IxvoTran.Mapping.Silverlight
#else
namespace IxvoTran.Mapping.Wpf
#endif
{
	public class XamlTransform : IxvoTran.Mapping.ITransform
	{
		private GeneralTransform transform;

		/// <summary>
		/// The wrapped transform maps device to world, so WorldToDevice applies its inverse.
		/// </summary>
		public XamlTransform(GeneralTransform transform)
		{
			this.transform = transform;
		}

		public IxvoTran.Mapping.Point WorldToDevice(IxvoTran.Mapping.Point point)
		{
			System.Windows.Point raw = LayerPresenter.ToPoint(point);
			System.Windows.Point TxPos = transform.Inverse.Transform(raw);
			return LayerPresenter.ToPoint(TxPos);
		}

		public IxvoTran.Mapping.Point[] WorldToDevice(IxvoTran.Mapping.Point[] points)
		{
			IxvoTran.Mapping.Point[] result = new IxvoTran.Mapping.Point[points.Length];
			for (int i = 0; i < points.Length; i++)
				result[i] = WorldToDevice(points[i]);
			return result;
		}

		/// <summary>
		/// Maps two opposite corners; the result is the box between them.
		/// </summary>
		public IxvoTran.Mapping.Rect WorldToDevice(IxvoTran.Mapping.Rect rect)
		{
			return new IxvoTran.Mapping.Rect(
				WorldToDevice(new IxvoTran.Mapping.Point(rect.XMin, rect.YMin)),
				WorldToDevice(new IxvoTran.Mapping.Point(rect.XMax, rect.YMax)));
		}

		public IxvoTran.Mapping.Point DeviceToWorld(IxvoTran.Mapping.Point point)
		{
			System.Windows.Point raw = LayerPresenter.ToPoint(point);
			System.Windows.Point TxPos = transform.Transform(raw);
			return LayerPresenter.ToPoint(TxPos);
		}
	}
}
