namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// The labels a key of a keyboard layout shows: plain, with Shift, with Caps Lock and with
	/// AltGr.
	/// </summary>
	public class KeyLabels
	{
		public int VirtualKey { get; set; }
		public string Lower { get; set; }
		public string Shift { get; set; }
		public string Caps { get; set; }
		public string Alt { get; set; }
	}
}
