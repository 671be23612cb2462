using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Resources;

using IxvoTran.Licensing;

namespace App.Licensing
{
	/// <summary>
	/// Represents licensing information
	/// </summary>
	internal class LicenseInfo
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LicenseInfo"/> class.
		/// </summary>
		/// <param name="key">Licensing information in binary format.</param>
		public LicenseInfo(byte[] key)
		{
			// The layout is six header bytes, then the licensee, product and expiration fields in
			// that order. The version byte is read but does not change the parsing.
			int version = key[0];

			// The byte is cast without a range check, so a value above 4 gives a LicenseType with
			// no named member.
			LicenseType = (LicenseType)key[1];
			SourceCode = key[2] != 0;
			byte nameLength = key[3];
			byte productLength = key[4];
			byte expirationLength = key[5];

			// Each field starts where the previous one ends. For example, name length 5 and
			// product length 7 put the expiration at offset 18.
			int start = 6;

			byte[] licensee = SubArray(key, start, nameLength);
			start += nameLength;
			byte[] product = SubArray(key, start, productLength);
			start += productLength;
			byte[] expiration = SubArray(key, start, expirationLength);

			// Fields are stored bitwise inverted, and this restores them in place.
			Normalize(licensee);
			Normalize(product);
			Normalize(expiration);

			Licensee = GetString(licensee);
			Product = GetString(product);
			// The expiration is read as Int64 ticks, so it needs at least 8 bytes or BitConverter
			// throws.
			Expiration = new DateTime(BitConverter.ToInt64(expiration, 0));
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the name, to whom the license is assigned.
		/// </summary>
		/// <value>The name, to whom the license is assigned.</value>
		public string Licensee { get; set; }

		/// <summary>
		/// Gets the full product name.
		/// </summary>
		/// <value>The full product name.</value>
		public string Product { get; set; }

		/// <summary>
		/// Gets the date when the license expires.
		/// </summary>
		/// <value>The date when the license expires.</value>
		public DateTime Expiration { get; set; }

		/// <summary>
		/// Gets the license type.
		/// </summary>
		/// <value>The license type.</value>
		public LicenseType LicenseType { get; set; }

		/// <summary>
		/// Gets a value indicating whether the license includes source code.
		/// </summary>
		/// <value><c>true</c> if the license includes source code; otherwise, <c>false</c>.</value>
		public bool SourceCode { get; set; }

		#endregion

		private static T[] SubArray<T>(T[] data, int index, int length)
		{
			T[] result = new T[length];
			Array.Copy(data, index, result, 0, length);
			return result;
		}

		private static string GetString(byte[] bytes)
		{
			StringBuilder builder = new StringBuilder();
			foreach (byte b in bytes)
				builder.Append((char)b);

			return builder.ToString();
		}

		private static void Normalize(byte[] bytes)
		{
			for (int i = 0; i < bytes.Length; i++)
				bytes[i] = (byte)~bytes[i];
		}
	}
}
