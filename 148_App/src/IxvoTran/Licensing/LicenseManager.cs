using System;
using System.Collections.Generic;

using App.Licensing;

namespace IxvoTran.Licensing
{
	/// <summary>
	/// Keeps the license keys given to the components and validates them.
	/// </summary>
	public static class LicenseManager
	{
		/// <summary>
		/// Adds a license key to the keys checked by <see cref="CheckLicense"/>.
		/// </summary>
		/// <param name="key">The license key.</param>
		public static void AddLicense(string key)
		{
			if (string.IsNullOrEmpty(key))
				return;

			lock (keys)
			{
				if (!keys.Contains(key))
					keys.Add(key);
			}
		}

		/// <summary>
		/// Checks whether a key for one of the specified products was added and is valid for
		/// a component released on the specified date.
		/// </summary>
		/// <param name="releaseDate">The release date of the component.</param>
		/// <param name="products">The names of the products whose license unlocks the component.</param>
		/// <returns>Valid when such a key has not expired by the release date; Expired when it has;
		/// otherwise Invalid.</returns>
		public static KeyValidity CheckLicense(DateTime releaseDate, params string[] products)
		{
			KeyValidity result = KeyValidity.Invalid;
			string[] added;
			lock (keys)
				added = keys.ToArray();

			foreach (string key in added)
			{
				LicenseInfo info = Load(key);
				if (info == null || Array.IndexOf(products, info.Product) < 0)
					continue;

				if (info.Expiration >= releaseDate)
					return KeyValidity.Valid;

				result = KeyValidity.Expired;
			}

			return result;
		}

		private static LicenseInfo Load(string key)
		{
			// Where the license loader can't run (no WPF on this runtime), the key counts as invalid.
			try
			{
				return LicenseLoader.LoadLicense(key);
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static readonly List<string> keys = new List<string>();
	}
}
