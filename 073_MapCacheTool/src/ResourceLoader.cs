/*
 * Reads a resource stream into a byte array, undoing DES encryption and Deflate compression as its
 * header byte directs. ReadResource first tries ReadSynchronized, which holds a lock while
 * DecodeStream fills the two shared static buffers, and calls DecodeStream without the lock if a
 * HostProtectionException is thrown. DecodeStream reads a three-byte header, optionally decrypts
 * into DecryptBuffer, then optionally inflates into InflateBuffer. It returns the buffer of the
 * last step that ran.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;
using System.Reflection;

namespace MapCacheTool
{
	// Decompression class for input streams
	internal class ResourceLoader
	{
		//lock object for static buffers
		private static readonly object SyncRoot=new object();
		
		//static buffers for loading compressed resources
		private static readonly MemoryStream DecryptBuffer=null;
		private static readonly MemoryStream InflateBuffer=null;
		
		static ResourceLoader()
		{
			DecryptBuffer=new MemoryStream(0);
			InflateBuffer=new MemoryStream(0);
		}

		/// <summary>
		/// Parses the 16 hex digits after the public key token marker in the assembly's full name
		/// into eight bytes. A token of null, a missing marker or any parse error yields null.
		/// BitConverter writes the low byte first on little-endian machines, so the reversal puts
		/// the bytes back in the order the hex text lists them.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				string text=assembly.FullName;
				int num=text.IndexOf("PublicKeyToken=");
				if (num < 0)
				{
					num=text.IndexOf("publickeytoken=");
				}
				
				if (num < 0)
				{
					return null;
				}
				// 15 is the length of the "PublicKeyToken=" prefix, so num now points at the first
				// hex digit.
				num+=15;
				if (text[num]=='n' || text[num]=='N')
				{
					return null;
				}
				string value=text.Substring(num, 16);
				long lvalue=long.Parse(value, NumberStyles.HexNumber);
				byte[] bytes=BitConverter.GetBytes(lvalue);
				Array.Reverse(bytes);

				return bytes;
			}
			catch
			{
			}
			return null;
		}

		//resource loading procedure that detects whether the resource is encrypted and/or 
		//compressed and handles the decryption and decompression
		internal static byte[] ReadSynchronized(Stream input)
		{
			byte[] result;
			lock(SyncRoot)
			{
				result=DecodeStream(0x61, input);
			}
			return result;
		}

		internal static byte[] ReadResource(long seed, Stream input)
		{
			try
			{
				return ReadSynchronized(input);
			}
			catch(System.Security.HostProtectionException)
			{
				return DecodeStream(0x61, input);
			}
		}

		internal static byte[] DecodeStream(long seed, Stream input)
		{
			Stream stream=input;
			MemoryStream memoryStream=null;
			ushort flags=unchecked((ushort)input.ReadByte());
			// The first byte is stored inverted. Flag bit 2 selects decryption and bit 8 selects
			// inflation; the next two header bytes are read and skipped.
			flags=unchecked((ushort)~flags);
			for(int i=1; i < 3; i++)
			{
				int read=input.ReadByte();
			}
			
			if((flags&2)!=0)
			{
				DESCryptoServiceProvider descrypt=new DESCryptoServiceProvider();
				
				byte[] iv=new byte[8];
				int read=input.Read(iv, 0, 8);
				descrypt.IV=iv;
				
				byte[] key=new byte[8];
				read=input.Read(key, 0, 8);
				bool allZero=true;
				foreach(byte b in key)
				{
					if(b!=0)
					{
						allZero=false;
						break;
					}
				}
				if(allZero)
				{
					key=GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				descrypt.Key=key;
				
				DecryptBuffer.Position=0;
				
				ICryptoTransform transform=descrypt.CreateDecryptor();

				int blockSize=transform.InputBlockSize;

				byte[] unencryptedBlock=new byte[transform.OutputBlockSize];
				byte[] encryptedBlock=new byte[transform.InputBlockSize];
				
				int left=(int)input.Position;
				int cryptBytes=0;
				// Whole blocks are decrypted while more than one block remains, and the last part
				// always goes through TransformFinalBlock. For example, with 20 encrypted bytes
				// and 8-byte blocks, two blocks pass through the loop and the last 4 bytes are
				// finished separately.
				while(left + blockSize < input.Length)
				{
					read=input.Read(encryptedBlock, 0, blockSize);
					cryptBytes=transform.TransformBlock(encryptedBlock, 0, blockSize, unencryptedBlock, 0);
					DecryptBuffer.Write(unencryptedBlock, 0, cryptBytes);
					left+=blockSize;
				}

				int read1=input.Read(encryptedBlock, 0, (int)(input.Length - left));

				byte[] temp=transform.TransformFinalBlock(encryptedBlock, 0, (int)(input.Length - left));
				DecryptBuffer.Write(temp, 0, temp.Length);
				
				// The decrypted bytes become the source for the inflate step.
				stream=DecryptBuffer;
				stream.Position=0;
				memoryStream=DecryptBuffer;
			}
			
			if((flags&0x8)!=0)
			{
				try
				{
					InflateBuffer.Position=0;
					
					// Inflates from DecryptBuffer when both flags are set, otherwise directly from
					// the input stream.
					DeflateStream deflate=new DeflateStream(stream, CompressionMode.Decompress);
					
					int chunkSize=1000;
					byte[] buffer=new byte[chunkSize];
					
					int read;
					do
					{
						read=deflate.Read(buffer, 0, chunkSize);
						if(read > 0)
							InflateBuffer.Write(buffer, 0, read);
					}
					while(read >= chunkSize);
					
					memoryStream=InflateBuffer;
				}
				catch(Exception)
				{
				}
			}
			
			// With neither flag set, the bytes left in the input after the header are returned as
			// read.
			if(memoryStream != null)
				return memoryStream.ToArray();
			else
			{
				byte[] buffer=new byte[input.Length-input.Position];
				int length=input.Read(buffer, 0, buffer.Length);
				return buffer;
			}
		}
	}
}
