/*
 * Reads a payload from a stream that starts with a three-byte header whose first byte, bitwise
 * inverted, holds flags: bit 2 asks for DES decryption and bit 8 for Deflate decompression.
 * Decrypted data is passed on to decompression, and each stage writes into one of two static
 * MemoryStreams that are reset on every call. ReadSynchronized serializes use of those shared
 * buffers with a lock, and ReadWithFallback calls ReadPayload without the lock when taking it
 * raises HostProtectionException. When neither stage produces output, the rest of the input is
 * returned unchanged.
 */
using System;
using System.Linq;
using System.Text;
using System.Security;
using System.Reflection;
using System.IO;

namespace App.About
{
    [ SecuritySafeCritical ]
    class ResourceDecryptor
    {
        /// <summary>
        /// The int.MaxValue and int.MinValue capacities act as markers that no fixed capacity was
        /// chosen for each buffer.
        /// </summary>
        static ResourceDecryptor()
        {
            decryptBuffer = null;
            inflateBuffer = null;
            decryptCapacity = int.MaxValue;
            inflateCapacity = int.MinValue;

            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);

            syncRoot = new object();
        }

        static string GetAssemblyShortName(Assembly assembly)
        {
            string name = assembly.FullName;
            int commaIndex = name.IndexOf(',');
            if (commaIndex >= 0)
            {
                name = name.Substring(0, commaIndex);
            }
            return name;
        }
		/// <summary>
		/// Returns the eight token bytes from the assembly's full name, or null when there is no
		/// token, the token is "null", or any parsing step throws.
		/// </summary>
		static byte[] GetPublicKeyToken(Assembly assembly)
		{
		    try
		    {
				var fullName = assembly.FullName;
			    
				var index = fullName.IndexOf("PublicKeyToken=");
				
				if (index < 0)
				{
					index = fullName.IndexOf("publickeytoken=");
				}
				
				if (index < 0)
				{
					return null;
				}
				// Skips the 15 characters of "PublicKeyToken=" so the index points at the token's
				// first hex digit.
				index += 15;

				if (fullName[index] == 'n' || fullName[index] == 'N')
				{
					return null;
				}

				string tokenText = fullName.Substring(index, 16);
				long tokenValue = Int64.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);            
				// BitConverter follows the machine's byte order, so on a little-endian platform
				// reversing the bytes restores the order of the hex text.
				byte[] tokenBytes = BitConverter.GetBytes(tokenValue);
				Array.Reverse(tokenBytes);
				return tokenBytes;
			}
			catch
			{

			}
			return null;
		}
		
		/// <summary>
		/// Guards the shared decrypt and inflate buffers, which every call overwrites.
		/// </summary>
		static readonly object syncRoot;

		internal static byte[] ReadSynchronized(Stream input)
        {
            lock (syncRoot)
            {
                return ReadPayload(97, input);
            }
        }

		internal static byte[] ReadWithFallback(long reserved, Stream input)
		{
			try
			{
				return ReadSynchronized(input);
			}
			catch(System.Security.HostProtectionException)
			{
				return ReadPayload(97, input);
			}
		}

		internal static byte[] ReadPayload(long reserved, Stream input)
		{
			var source = input;
			MemoryStream result = null;

			// Example: a first byte of 0xF5 inverts to 0xFF0A, which has both bit 2 and bit 8 set.
			// At end of stream ReadByte returns -1, which inverts to 0, so no flag is set.
			ushort flags = (ushort)input.ReadByte();
			flags = (ushort)~flags;
			// Consumes the two remaining header bytes so that reading continues after the header.
			for (int skip = 1; skip < 3; skip++)
			{
				int ignored = input.ReadByte();
			}

			if ((flags & 2) != 0)
			{
				System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();

				byte[] iv = new byte[8];
				int ivRead = input.Read(iv, 0, 8);
				des.IV = iv;

				byte[] key = new byte[8];
				int keyRead = input.Read(key, 0, 8);

				// A key made only of zero bytes is replaced with the executing assembly's public
				// key token.
				bool keyIsEmpty = true;
				foreach (byte keyByte in key)
				{
					if (keyByte != 0)
					{
						keyIsEmpty = false;
						break;
					}
				}
        		if (keyIsEmpty)
        		{
            		key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
        		}
				des.Key = key;

				if (decryptBuffer == null)
				{
					if (decryptCapacity == int.MaxValue)
					{
						decryptBuffer.Capacity = (int)input.Length;
					}
					else
					{
						decryptBuffer.Capacity = decryptCapacity;
					}
				}
				decryptBuffer.Position = 0;
				decryptBuffer.SetLength(0);

				int outputBlockSize = 0;
				{
					var decryptor = des.CreateDecryptor();
					{   
						var inputBlockSize = decryptor.InputBlockSize;
	
						outputBlockSize = decryptor.OutputBlockSize;
	
						var outputBuffer = new byte[decryptor.OutputBlockSize];
	
						var inputBuffer = new byte[decryptor.InputBlockSize];
	
						var i = (int)input.Position;
						// Only full blocks that are not the last one go through TransformBlock, so
						// the final block, which may be partial and padded, reaches
						// TransformFinalBlock. Example: with position 19 and length 43, blocks
						// start at 19 and 27, and the 8 bytes from 35 are the final block.
						for (; i + inputBlockSize < input.Length; i += inputBlockSize)
						{
	
							var blockRead = input.Read(inputBuffer, 0, inputBlockSize);
							var transformed = decryptor.TransformBlock(inputBuffer, 0, inputBlockSize, outputBuffer, 0);
							decryptBuffer.Write(outputBuffer, 0, transformed);
	
						}
	
						var finalRead = input.Read(inputBuffer, 0, (int)(input.Length - i));
	
						var finalBlock = decryptor.TransformFinalBlock(inputBuffer, 0, (int)(input.Length - i));
						decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
	
						// Rewinds the decrypted data so that decompression reads the plaintext
						// from its start and not the raw input.
						source = decryptBuffer;
						source.Position = 0;
	
						result = decryptBuffer;
					}
				}
			}

			if ((flags & 8) != 0)
			{
				try
				{
					if (inflateBuffer == null)
					{
						if (inflateCapacity == int.MinValue)
						{
							inflateBuffer.Capacity = (int)source.Length * 2;
						}
						else
						{
							inflateBuffer.Capacity = inflateCapacity;
						}
					}
					inflateBuffer.Position = 0;
					inflateBuffer.SetLength(0);

					System.IO.Compression.DeflateStream inflater = new System.IO.Compression.DeflateStream(source, System.IO.Compression.CompressionMode.Decompress);

					var chunkSize = 1000;
					var chunk = new byte[chunkSize];

					int bytesRead;
					do
					{
						// Reading stops at the first read that returns fewer than 1000 bytes.
						bytesRead = inflater.Read(chunk, 0, chunkSize);
						if (bytesRead > 0)
						{
							inflateBuffer.Write(chunk, 0, bytesRead);
						}
					}
					while (bytesRead >= chunkSize);

					result = inflateBuffer;
				}
				catch(Exception)
				{
				}
			}

			if (result != null)
			{
				// ToArray returns the buffer's current contents as a new array, so callers do not
				// hold the shared stream.
				return result.ToArray();
			}
			else
			{
				// Without a transform, returns the bytes from the current position, which is just
				// after the header, to the end of the stream.
				var remaining = new byte[input.Length - input.Position];

				var remainingRead = input.Read(remaining, 0, remaining.Length);

				return remaining;
			}
		}        
        static readonly int decryptCapacity;
        
        static readonly int inflateCapacity;
        
        static readonly MemoryStream decryptBuffer;
        
        static readonly MemoryStream inflateBuffer;
        
        static readonly byte reservedByte;
    }
}
