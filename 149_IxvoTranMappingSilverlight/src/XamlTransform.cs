using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Mapping.Silverlight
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
			System.Windows.Point raw = LayerPresenter.ConvertPoint(point);
			System.Windows.Point TxPos = transform.Inverse.Transform(raw);
			return LayerPresenter.ConvertPoint(TxPos);
		}

		public IxvoTran.Mapping.Point DeviceToWorld(IxvoTran.Mapping.Point point)
		{
			System.Windows.Point raw = LayerPresenter.ConvertPoint(point);
			System.Windows.Point TxPos = transform.Transform(raw);
			return LayerPresenter.ConvertPoint(TxPos);
		}
	}
}
