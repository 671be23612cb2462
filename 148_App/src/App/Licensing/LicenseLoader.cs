/*
 * Turns a Base64 license key into a LicenseInfo only when its signature checks out against four
 * numbers read from the embedded LicenseKey.xml resource. The key is split into a 12-byte header
 * of three lengths, an info block and a 40-byte signature. The info block is hashed with SHA-1,
 * and the hash and signature go through modular arithmetic over the XML numbers. Failures yield
 * null, not an exception.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Resources;
using System.Security.Cryptography;
using IxvoTran.Licensing;

namespace App.Licensing
{
	/// <summary>
	/// Encapsulates methods for validating licenses
	/// </summary>
	internal class LicenseLoader
	{
		#region Static Methods

		/// <summary>
		/// Creates the license instance.
		/// </summary>
		/// <param name="licenseKey">The license key.</param>
		public static LicenseInfo LoadLicense(string licenseKey)
		{
			// Bad Base64, a missing XML element or a key too short for its stated lengths all end
			// in the catch and return null.
			try
			{
				StreamResourceInfo info = Application.GetResourceStream(new Uri("IxvoTran.Licensing.LicenseKey.xml", UriKind.Relative));
				Stream keyStream = info.Stream;
				if (keyStream == null)
					return null;

				XDocument keyXml = XDocument.Load(keyStream);
				string exponentString = keyXml.Root.Element("Exponent").Value;
				string modulusString = keyXml.Root.Element("Modulus").Value;
				string primeString = keyXml.Root.Element("Prime").Value;
				string supplementString = keyXml.Root.Element("Supplement").Value;

				BigNumber exponent = GetNumber(exponentString);
				BigNumber modulus = GetNumber(modulusString);
				BigNumber prime = GetNumber(primeString);
				BigNumber supplement = GetNumber(supplementString);
	
				byte[] bytes = Convert.FromBase64String(licenseKey);

				byte[] head = SubArray(bytes, 0, 12);
				int[] lengths = new int[3];
				// The 12 header bytes fill three ints in machine byte order; on little-endian
				// hardware, header bytes 4 to 7 of 50, 0, 0, 0 make lengths[1] 50, so infoBytes
				// spans key bytes 12 to 61.
				Buffer.BlockCopy(head, 0, lengths, 0, head.Length);

				int start = head.Length;
				byte[] infoBytes = SubArray(bytes, start, lengths[1]);
				start += lengths[1];
				byte[] signatureBytes = SubArray(bytes, start, lengths[2]);

				SHA1Managed asImplementation = new SHA1Managed();
				byte[] hash = asImplementation.ComputeHash(infoBytes);

				
				// r comes from signature bytes 0 to 19 and s from bytes 20 to 39, each 20 bytes
				// like the SHA-1 hash.
				BigNumber[] signatureParts = GetSignatureParts(signatureBytes);
				BigNumber r = signatureParts[0];
				BigNumber s = signatureParts[1];

				BigNumber hashBN = new BigNumber(1, hash);

				// signature is invalid, if one of r or s is out of range
				if (BigNumber.Comparer.CompareTo(r) > 0 || r.CompareTo(modulus) > 0 ||
					BigNumber.Comparer.CompareTo(s) > 0 || s.CompareTo(modulus) > 0)
					return null;

				// The hash and r are each scaled by the inverse of s modulo modulus, and the key
				// is accepted only when the resulting v equals r.
				BigNumber w = s.ModInverse(modulus);
				BigNumber u1 = hashBN.Multiply(w).Mod(modulus);
				BigNumber u2 = r.Multiply(w).Mod(modulus);
				BigNumber v = prime.ModPow(u1, exponent).Multiply(supplement.ModPow(u2, exponent)).Mod(exponent).Mod(modulus);

				if (v.CompareTo(r) == 0)
					return new LicenseInfo(infoBytes);
				return null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static BigNumber GetNumber(string base64Seq)
		{
			byte[] bytes = Convert.FromBase64String(base64Seq);
			return new BigNumber(1, bytes);
		}

		static BigNumber[] GetSignatureParts(byte[] signatureBytes)
		{
			byte[] subBytes = new byte[20];
			Array.Copy(signatureBytes, 0, subBytes, 0, 20);
			BigNumber part1 = new BigNumber(1, subBytes);

			subBytes = new byte[20];
			Array.Copy(signatureBytes, 20, subBytes, 0, 20);
			BigNumber part2 = new BigNumber(1, subBytes);

			return new BigNumber[] { part1, part2 };
		}
		#endregion

		private static T[] SubArray<T>(T[] data, int index, int length)
		{
			T[] result = new T[length];
			Array.Copy(data, index, result, 0, length);
			return result;
		}
	}
}
