/*
 * Stores layout rules in a Hashtable keyed by any object and can check that a list of keys is
 * present. BuildKey turns two nodes that both carry a base-node-name tag into a Pair of those
 * names, so a rule matches any nodes sharing the names; other inputs become a Pair of the objects
 * themselves. AddLayoutRule overwrites an existing key.
 */
using IxvoTran.Diagramming;
using System;
using System.Collections;

namespace IxvoTran.Layout
{
	public class LayoutRules
	{
		internal Hashtable rules;

		public LayoutRules()
		{
			if (this.rules == null)
			{
				this.rules = new Hashtable();
			}
		}

		public virtual bool GetLayoutRule(object Key, out object Value)
		{
			if (!this.rules.ContainsKey(Key))
			{
				Value = null;
				return false;
			}
			Value = this.rules[Key];
			return true;
		}

		public bool AddLayoutRule(object Key, object Value)
		{
			if (this.rules.ContainsKey(Key))
			{
				return this.UpdateRule(Key, Value);
			}
			this.rules.Add(Key, Value);
			return true;
		}

		public bool AddLayoutRule(object Object1, object Object2, object Value)
		{
			object key = this.BuildKey(Object1, Object2);
			return this.AddLayoutRule(key, Value);
		}

		public object BuildKey(object obj1, object obj2)
		{
			if (obj1 is ITreeMapNode && obj2 is ITreeMapNode)
			{
				if ((obj1 as ITreeMapNode).tags.Contains(FlowLayoutTraits.BaseNodeName) && (obj2 as ITreeMapNode).tags.Contains(FlowLayoutTraits.BaseNodeName))
				{
					return new Pair((obj1 as ITreeMapNode).tags[FlowLayoutTraits.BaseNodeName].ToString(), (obj2 as ITreeMapNode).tags[FlowLayoutTraits.BaseNodeName].ToString());
				}
				return new Pair(obj1, obj2);
			}
			return new Pair(obj1, obj2);
		}

		private bool UpdateRule(object key, object value)
		{
			if (!this.rules.ContainsKey(key))
			{
				return false;
			}
			this.rules[key] = value;
			return true;
		}

		/// <summary>
		/// A missing string key still passes if some unmatched string rule key contains it
		/// (ordinal, case-sensitive); that rule key is then used up. Example: rule
		/// "FirstGroupLevelPstv" vouches once for "GroupLevel". A missing non-string key, or a
		/// string key with no match, yields false and ends the check.
		/// </summary>
		public bool ValidateRules(ArrayList KeyList)
		{
			bool result = true;
			object value;
			Hashtable remaining = (Hashtable)this.rules.Clone();
			foreach (object key in KeyList)
			{
				if (!result)
				{
					break;
				}
				if (!this.GetLayoutRule(key, out value))
				{
					result = false;
					if (!(key is string))
					{
						break;
					}
					foreach (object candidate in remaining.Keys)
					{
						if (candidate is string)
						{
							string candidateName = (string)candidate;
							int position;
							if (this.FindSubstring(candidateName, (string)key, out position))
							{
								result = true;
								remaining.Remove(candidate);
								break;
							}
						}
					}
					continue;
				}
				remaining.Remove(key);
			}
			return result;
		}

		/// <summary>
		/// Finds the first match index. A part longer than the text is not found; an empty part
		/// matches at 0.
		/// </summary>
		internal bool FindSubstring(string text, string part, out int position)
		{
			position = 0;
			bool found = false;
			char[] chars = text.ToCharArray();
			for (int i = 0; i <= chars.Length - part.Length; i++)
			{
				if (this.MatchesAt(chars, part, i))
				{
					found = true;
					position = i;
					break;
				}
			}
			return found;
		}

		internal bool MatchesAt(char[] chars, string part, int start)
		{
			int end = start + part.Length;
			bool result = true;
			if (chars.Length < end)
			{
				result = false;
			}
			else
			{
				for (int i = start; i < end; i++)
				{
					if (chars[i] != part[i - start])
					{
						result = false;
						break;
					}
				}
			}
			return result;
		}
	}
}
