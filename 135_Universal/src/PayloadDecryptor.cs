using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Security.Cryptography;
using Windows.Security.Cryptography.Core;
using Windows.Storage.Streams;

internal class PayloadDecryptor
{
	/// <summary>
	/// Reads two flag bytes, a UInt16 length, that many masked header bytes, a 4-byte mask, then
	/// the payload to end of stream.
	/// </summary>
	public static MemoryStream DecryptPayload(Stream source, Assembly assembly)
	{
		MemoryStream decrypted = new MemoryStream();

		BinaryReader reader = new BinaryReader(source);

		bool encrypted = reader.ReadBoolean();
		bool compressed = reader.ReadBoolean();

		int keyLenght = reader.ReadUInt16();

		byte[] key = new byte[keyLenght];
		reader.Read(key, 0, keyLenght);

		byte[] password = new byte[4];

		reader.Read(password, 0, 4);

		// The mask repeats every 4 bytes, so key[5] is XORed with password[1].
		for (int i = 0; i < keyLenght; i++)
			key[i] = (byte)(key[i] ^ password[i % 4]);

		BinaryReader keyReader = new BinaryReader(
			new MemoryStream(key, false));

		// The read order must match the writer: context, algorithm, encryption, salt.
		string context = keyReader.ReadString();
		string algorithm = keyReader.ReadString();
		string encryption = keyReader.ReadString();
		string salt = keyReader.ReadString();

		if (encrypted)
		{
			MemoryStream buffered = new MemoryStream();
			reader.BaseStream.CopyTo(buffered);

			using (Stream ebs = DecryptDataAndGetStream(
				buffered.GetWindowsRuntimeBuffer(), 
				context, salt, algorithm, encryption))
			{
				if (compressed)
					Inflate.Decompress(ebs, decrypted);
				else
					ebs.CopyTo(decrypted);
			}
		}
		else
		{
			if (compressed)
				Inflate.Decompress(reader.BaseStream, decrypted);
			else
				reader.BaseStream.CopyTo(decrypted);
		}

		// Rewinds so the caller reads from the start.
		decrypted.Position = 0;
		return decrypted;
	}

	private static Stream DecryptDataAndGetStream(
		IBuffer encryptedStream,
		string context, 
		string saltStr, 
		string algorithm, 
		string encryption)
	{
		IBuffer pwBuffer = 
			CryptographicBuffer.ConvertStringToBinary(
				context, BinaryStringEncoding.Utf8);

		IBuffer salt = 
			CryptographicBuffer.ConvertStringToBinary(
				saltStr, BinaryStringEncoding.Utf8);

		// Derive Password based salt
		KeyDerivationAlgorithmProvider pbkdf2SaltAlgo = 
			KeyDerivationAlgorithmProvider.OpenAlgorithm(algorithm);

		// The salt and iteration count must match those used to encrypt, or different key material
		// comes out.
		KeyDerivationParameters pbkdf2Params = 
			KeyDerivationParameters.BuildForPbkdf2(salt, 1000);

		Windows.Security.Cryptography.Core.CryptographicKey pwKey =
			pbkdf2SaltAlgo.CreateKey(pwBuffer);

		IBuffer ksBuffer = 
			CryptographicEngine.DeriveKeyMaterial(pwKey, pbkdf2Params, 32);

		// It uses the same key and parameters as the key material, so the IV equals its first 16
		// bytes.
		IBuffer iv = 
			CryptographicEngine.DeriveKeyMaterial(pwKey, pbkdf2Params, 16);

		// Decrypt content
		SymmetricKeyAlgorithmProvider symProvider = 
			SymmetricKeyAlgorithmProvider.OpenAlgorithm(encryption);

		IBuffer decrypted = 
			CryptographicEngine.Decrypt
				(symProvider.CreateSymmetricKey(ksBuffer), 
					encryptedStream, iv);

		return decrypted.AsStream();
	}
}
