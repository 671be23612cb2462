/*
 * Turns the command-line arguments into a key-to-value map. Parse splits each argument with a
 * pattern taken from StringResources and pairs a lone key with the plain argument that follows it.
 * Keys left without a value get a default string, and Lookup then reads the finished map. Parse
 * must run before Lookup, or every lookup returns null.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Linq;

namespace MapCacheTool
{
	internal sealed class ArgumentParser
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		List<string> arguments;
		
		public ArgumentParser(string[] args)
		{
			this.arguments = args.Cast<string>().Select((argument) => argument).ToList<string>();
		}
		
		static Regex KeyValueRegex = new Regex(StringResources.ReadString(327), RegexOptions.IgnoreCase);
	
		internal void Parse()
		{
			string currentKey=null;
			foreach (string argument in this.arguments)
			{
				// Split is called with a limit of 3, so parts has one element for a plain value,
				// two for a key alone and three for a key with an inline value.
				string[] parts = KeyValueRegex.Split(argument, 3);
				
				if (parts.Length == 1)
				{
					// value for the pending key
					if (currentKey != null)
					{
						// The first value given for a key wins; later values for the same key are
						// dropped.
						if (!this.values.ContainsKey(currentKey))
							this.values.Add(currentKey, parts[0]);
						currentKey = null;
					}
				}
				else if (parts.Length == 2)
				{
					// only a key!
					if (currentKey == null)
					{
						currentKey = parts[1];
					}
					else
					{
						// A key followed directly by another key gets the default string from
						// ReadString(318) as its value.
						if (!this.values.ContainsKey(currentKey))
						{
							this.values.Add(currentKey, StringResources.ReadString(318));
						}
						currentKey = parts[1];
					}
				}
				else if (parts.Length == 3)
				{
					// key with value
					if (currentKey != null)
					{
						if (!this.values.ContainsKey(currentKey))
						{
							this.values.Add(currentKey, StringResources.ReadString(318));
						}
					}
					currentKey = parts[1];
					if (!this.values.ContainsKey(currentKey))
						this.values.Add(currentKey, parts[2]);
					currentKey = null;
				}
			}
			// A key that ends the argument list also receives the default string.
			if (currentKey != null)
			{
				if (!this.values.ContainsKey(currentKey))
				{
					this.values.Add(currentKey, StringResources.ReadString(318));
				}
			}
		}
		
		internal string Lookup(string key)
		{
			string ret;
			if (this.values.TryGetValue(key, out ret))
				return ret;
			return null;
		}
	}
}
