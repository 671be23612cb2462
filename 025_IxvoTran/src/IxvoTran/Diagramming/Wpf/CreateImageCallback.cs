using System.IO;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Creates an image from a stream.
	/// </summary>
	public delegate ImageSource CreateImageCallback(Stream stream);
}
