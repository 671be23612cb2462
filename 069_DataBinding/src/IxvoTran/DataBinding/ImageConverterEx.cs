using System.Drawing;

namespace IxvoTran.DataBinding
{
	/// <summary>
	/// The converter of image members bound to data: images travel to and from data sources as
	/// byte arrays.
	/// </summary>
	internal class ImageConverterEx : ImageConverter
	{
	}
}
