using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.IO.Compression;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;

namespace BarcodeSupport
{
	/// <summary>
	/// Decodes embedded resources that may be DES-encrypted and/or deflate-compressed.
	/// </summary>
	class ResourceDecoder
	{
		// This is used by the decoding code.  Instead of 
		// allocating a new memory stream each time, the code 
		// uses this one instead.  Reset the position when using.
		private static readonly MemoryStream _dataStream1 = null;
		/// <summary>
		/// These shared buffers are reused across calls, so concurrent decoding must hold
		/// _dataStreamLock.
		/// </summary>
		private static readonly MemoryStream _dataStream2 = null;

		// This lock is taken before the data streams are used
		private static readonly object _dataStreamLock;

		static ResourceDecoder()
		{
			_dataStream1 = new MemoryStream(0);
			_dataStream2 = new MemoryStream(0);
			
			_dataStreamLock = new object();
		}

		private static byte[] GetAssemblyPublicKey(Assembly entryAssembly)
		{
			try
			{
				string name = entryAssembly.FullName;
				int indexBeginHex = name.IndexOf("PublicKeyToken=");
				if (indexBeginHex < 0)
				{
					// Sometimes, lowercase
					indexBeginHex = name.IndexOf("publickeytoken=");
				}
				if (indexBeginHex < 0)
				{
					return null;
				}
				// 15 is the length of "PublicKeyToken=".
				indexBeginHex += 15;
				// A value of "null" means the assembly is unsigned.
				if (name[indexBeginHex] == 'n' ||
					name[indexBeginHex] == 'N')
				{
					// No public key token.
					return null;
				}
				// The token is 8 bytes written as 16 hex digits, parsed into a long and then
				// converted back to bytes.
				string publicKeyHex = name.Substring(indexBeginHex, 16);
				long publicKeyLong = long.Parse(publicKeyHex, 
					System.Globalization.NumberStyles.HexNumber);
				byte[] publicKey = BitConverter.GetBytes(publicKeyLong);
				// BitConverter is little endian, this means the data we
				// need is in reversed order.
				Array.Reverse(publicKey);
				return publicKey;
			}
			catch { }
			return null;
		}

		internal static byte[] DecodeLocked(Stream componentStream)
		{
			byte[] theBytes;
			lock (_dataStreamLock)
			{
				theBytes = DecodeStream(0x61, componentStream);
			}
			return theBytes;
		}

		internal static byte[] Decode(long check, Stream componentStream)
		{
			try
			{
				return DecodeLocked(componentStream);
			}
			catch (System.Security.HostProtectionException)
			{
				// Runs without the lock when the host forbids synchronisation, so the shared
				// buffers can then be used concurrently.
				return DecodeStream(0x61, componentStream);
			}
		}

		/// <summary>
		/// Reads the flags byte, then decrypts and decompresses the data of the stream.
		/// The flags are stored inverted and are defined as follows:
		///		0x02 encrypted
		///		0x08 compressed
		/// </summary>
		/// <param name="check">Not used.</param>
		/// <param name="componentStream">The stream holding the data to decode.</param>
		/// <returns>The decoded data.</returns>
		internal static byte[] DecodeStream(
			long check,
			Stream componentStream
			)
		{
			Stream compressed = componentStream;
			MemoryStream dataStreamToReturn = null;
			// The first byte holds inverted flags; after ~, a set bit means the feature is on.
			ushort myFlags = (ushort)(componentStream.ReadByte());

			// Reverse the sense of the flags.
			// Now a one means an "on" and a zero means an "off"
			myFlags = (ushort)(~myFlags);
			// This loop skips the next two header bytes.
			for (int i = 1; i < 3; i++)
			{
				int inByte = componentStream.ReadByte();
			}
			if ((myFlags & 0x2) != 0)
			{
				DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				int bytesRead = componentStream.Read(iv, 0, 8);
				dCSP.IV = iv;
				byte[] key = new byte[8];
				bytesRead = componentStream.Read(key, 0, 8);
				bool bZeroed = true;
				foreach (byte b in key)
				{
					if (b != 0)
					{
						bZeroed = false;
						break;
					}
				}
				// An all-zero stored key means the key comes from the assembly's public key token;
				// an unsigned assembly yields null here.
				if (bZeroed) key = GetAssemblyPublicKey(Assembly.GetExecutingAssembly());
				dCSP.Key = key;
				// Only Position is reset, not the length, so a longer earlier result can leave
				// stale trailing bytes that ToArray still returns.
				_dataStream1.Position = 0;
				int dataRead;
				ICryptoTransform decryptTransform = dCSP.CreateDecryptor();
				// This transform can only operate on blocks of this size, and these
				// are defined by the cryptography service provider.
				int inputBlockSize = decryptTransform.InputBlockSize;
				byte[] decryptedData = new byte[decryptTransform.OutputBlockSize];
				byte[] compressionData = new byte[decryptTransform.InputBlockSize];
				// Start place to decrypt from in the stream.
				int position = (int)(componentStream.Position);
				int bytesInBlock;
				// Uses strict less-than so the last block, even if full, is left for
				// TransformFinalBlock, which strips the padding.
				while (position + inputBlockSize < componentStream.Length)
				{
					int bytesRead1 = componentStream.Read(compressionData, 0, inputBlockSize);
					bytesInBlock = decryptTransform.TransformBlock(compressionData, 0, inputBlockSize, decryptedData, 0);
					_dataStream1.Write(decryptedData, 0, bytesInBlock);
					// Update the position.
					position += inputBlockSize;
				}
				// The remaining data is processed by the final transform.
				dataRead = componentStream.Read(compressionData, 0,(int) (componentStream.Length - position));
				byte[] final = decryptTransform.TransformFinalBlock(
					compressionData, 
					0, 
					(int) (componentStream.Length - position));
				_dataStream1.Write(final, 0, final.Length);
				// When the data is encrypted, decompression reads from the decrypted buffer
				// instead of the raw stream.
				compressed = _dataStream1;
				compressed.Position = 0;
				dataStreamToReturn = _dataStream1;
			}
			// If it's compressed, decompress it
			if ((myFlags & 0x8) != 0)
			{
				try
				{
					_dataStream2.Position = 0;

					DeflateStream deflateStream = 
						new DeflateStream(compressed, CompressionMode.Decompress);
					int dataRead;
					int myBuffer = 1000;
					byte[] tempBuffer = new byte[myBuffer];

					do
					{
						// It was written in chunks and read in chunks.
						dataRead = deflateStream.Read(tempBuffer, 0, myBuffer);

						if (dataRead > 0)
						{
							_dataStream2.Write(tempBuffer, 0, dataRead);
						}
					} while (dataRead >= myBuffer);

					dataStreamToReturn = _dataStream2;
				}
				catch (Exception)
				{
				}
			}

			if (dataStreamToReturn != null)
			{
				return dataStreamToReturn.ToArray();
			}
			else
			{
				// With neither flag set, the rest of the stream after the three header bytes is
				// returned unchanged.
				byte[] remainingData = new byte[componentStream.Length - componentStream.Position];
				componentStream.Read(remainingData, 0, (int)(remainingData.Length));
				return remainingData;
			}
		}
	}
}
