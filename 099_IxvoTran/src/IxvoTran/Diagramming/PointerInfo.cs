#if XAMARIN
using Xamarin.Forms;
#else
using Windows.Foundation;
#endif

namespace IxvoTran.Diagramming
{
	public class PointerInfo
	{
		public PointerInfo(uint id, Point location)
		{
			Id = id;
			Location = location;
		}

		/// <summary>
		/// Id and Location are set only by the constructor. Offset can change afterwards.
		/// </summary>
		public uint Id { get; private set; }
		public Point Location { get; private set; }
		public Point Offset { get; set; }
	}
}
