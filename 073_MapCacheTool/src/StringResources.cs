/*
 * Loads a packed string table from an embedded resource once, in the static constructor, through
 * ResourceLoader. ReadString returns the string stored at a byte offset in that table. Each entry
 * is a length prefix followed by UTF-16 text, and each result is interned.
 */
using System;
using System.IO;

using System.Data;
using System.Reflection;
using System.Security.Cryptography;

namespace MapCacheTool
{
	internal sealed class StringResources
	{
		//cached strings
		internal static readonly byte[] StringData;
		
		static StringResources()
		{
			if(StringData == null)
			{
				string str1="TWFwSW1hZ2VHZW4k";
				byte[] temp1=Convert.FromBase64String(str1);
				str1=System.Text.Encoding.UTF8.GetString(temp1, 0, temp1.Length);
				
				Stream stream1=Assembly.GetExecutingAssembly().GetManifestResourceStream(str1);
				StringData=ResourceLoader.ReadResource(97, stream1);
			}
		}
		
		internal static string ReadString(int index)
		{
			int length=0;
			// The top bits choose the prefix width. A clear top bit gives a one-byte length, bits
			// 10 give two bytes holding 14 bits, and bits 11 give four bytes holding 30 bits. For
			// example, bytes 0x81 0x02 give a length of 0x102, which is 258 bytes.
			if((StringData[index]&0x80)==0)
			{
				length=StringData[index];
				index++;
			}
			else if((StringData[index]&0x40)==0)
			{
				length=(StringData[index]&~0x80)<<8;
				length|=StringData[index+1];
				index+=2;
			}
			else
			{
				length=(StringData[index]&~0xc0)<<24;
				length|=StringData[index+1]<<16;
				length|=StringData[index+2]<<8;
				length|=StringData[index+3];
				index+=4;
			}

			if(length<1)
				return string.Empty;
				
			string result=System.Text.Encoding.Unicode.GetString(StringData, index, length);
			return string.Intern(result);
		}
	}
	
}
