using System;
using IxvoTran.Licensing;
using Xunit;

namespace IxvoTran.Licensing.Tests
{
	public class LicenseManagerTests
	{
		static readonly DateTime release = new DateTime(2020, 3, 5);

		[Fact]
		public void NoKeyLeavesEveryProductUnlicensed()
		{
			Assert.Equal(KeyValidity.Invalid, LicenseManager.CheckLicense(release, "NoSuchProduct"));
		}

		[Theory]
		[InlineData("")]
		[InlineData("not a base64 key!")]
		public void EmptyOrMalformedKeyIsRefused(string key)
		{
			LicenseManager.AddLicense(key);
			Assert.Equal(KeyValidity.Invalid, LicenseManager.CheckLicense(release, "IxvoTran.Diagramming"));
		}

		[Fact]
		public void KeyWithBadSignatureIsRefused()
		{
			// Head of three Int32 lengths, an info block naming the product, then 40 signature bytes.
			byte[] product = Array.ConvertAll("IxvoTran.Diagramming".ToCharArray(), c => (byte)~(byte)c);
			byte[] info = new byte[6 + product.Length + 8];
			info[4] = (byte)product.Length;
			info[5] = 8;
			product.CopyTo(info, 6);
			BitConverter.GetBytes(~DateTime.MaxValue.Ticks).CopyTo(info, 6 + product.Length);
			byte[] signature = new byte[40];
			for (int i = 0; i < signature.Length; i++)
				signature[i] = (byte)(i + 1);
			byte[] key = new byte[12 + info.Length + signature.Length];
			BitConverter.GetBytes(info.Length).CopyTo(key, 4);
			BitConverter.GetBytes(signature.Length).CopyTo(key, 8);
			info.CopyTo(key, 12);
			signature.CopyTo(key, 12 + info.Length);

			LicenseManager.AddLicense(Convert.ToBase64String(key));
			Assert.Equal(KeyValidity.Invalid, LicenseManager.CheckLicense(release, "IxvoTran.Diagramming"));
		}
	}
}
