using System.Reflection;

namespace IxvoTran.Charting.Controls
{
	public partial class Dashboard
	{
		/// <summary>
		/// The notice drawn over an unlicensed dashboard.
		/// </summary>
		internal const string DesignMessage = "IxvoTran.Charting for Xamarin.Forms, trial version";

		/// <summary>
		/// The version line under the notice.
		/// </summary>
		internal static string ProductsVersionMessage =>
			"Version " + typeof(Dashboard).GetTypeInfo().Assembly.GetName().Version;
	}
}
