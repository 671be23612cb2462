using System;
using System.Xml.Serialization;

namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// Used for clearing a text box input.
	/// </summary>
	[Serializable()]
	public class ClearKey : Key
	{
		/// <summary>
		/// Initialize a <b>ClearKey</b> instance.
		/// </summary>
		public ClearKey()
			: base()
		{
			Content = "Clear";
		}

		/// <summary>
		/// Initialize a <b>ClearKey</b> instance with a content.
		/// </summary>
		/// <param name="content">Label of the Key.</param>
		public ClearKey(object content)
			: base()
		{
			Content = content;
		}

		/// <summary>
		/// Sends <b>Control + End, Delete</b> to the input.
		/// </summary>
		/// <param name="releaseModifiers">Set to true to unpress pressed modifier keys. Set to false to only toggle modifier keys.</param>
		public override void Send(bool releaseModifiers)
		{
			NativeMethods.Clear();

			// Keyup modifier keys
			if (releaseModifiers)
			{
				NativeMethods.ModKeyUp();
			}
		}

		/// <summary>
		/// Creates a <b>ClearKey</b>.
		/// </summary>
		/// <returns>ClearKey.</returns>
		public override object Clone()
		{
			ClearKey ret = new ClearKey(Content);
			// Copy runs after construction, so anything it carries over from this key can
			// overwrite what the constructor set.
			Copy(ret);
			return ret;
		}

		/// <summary>
		/// Determines whether two <b>ClearKey</b> have the same value.
		/// </summary>
		/// <param name="obj">ClearKey to compare.</param>
		/// <returns>true if the two are equal.</returns>
		public override bool Equals(object obj)
		{
			ClearKey key = obj as ClearKey;
			if (key == (ClearKey)null)
				return false;

			// Two ClearKeys match when their labels match. Every other inherited property is
			// ignored.
			return Equals(Content, key.Content);
		}

		/// <summary>
		/// Returns a hash code for this ClearKey.
		/// </summary>
		/// <returns>The hash code of this ClearKey.</returns>
		public override int GetHashCode()
		{
			// One constant hash for the whole type stays consistent with Equals, since equal keys
			// always share it. All ClearKeys land in the same hash bucket.
			return typeof(ClearKey).GetHashCode();
		}
	}
}
