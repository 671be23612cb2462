namespace IxvoTran.Layout
{
	/// <summary>
	/// Holds the connector layout rules: the bend orientation and, for each of the four directions,
	/// which node types follow it.
	/// </summary>
	public class ConnectorRules : LayoutRules
	{
		/// <summary>
		/// Working list of node types for the direction whose setter is running. The setter reloads
		/// it from the stored rule when one exists, then stores it back.
		/// </summary>
		System.Collections.ArrayList directionTypes;

		internal ConnectorRules(System.Collections.Hashtable options)
		{
			// The options table passed in is kept as given, so rules are read from and written to
			// the caller's table.
			bga = options;
			this.directionTypes = new System.Collections.ArrayList();
		}

		public bool HorizontalBendOrientation
		{
			get
			{
				object y;

				// Defaults to true when no rule is stored or the stored value is neither a bool nor
				// a SimpleOrientation. A stored bool false, or the LeftToRight the setter stores for
				// false, yields false.
				return 
					!this.GetLayoutRule(global::StringDecoder.Lookup(36025), out y) ||
					(y is SimpleOrientation ? (SimpleOrientation)y == SimpleOrientation.TopToBottom :
					(!(y is bool) || (bool)y));
			}

			set
			{
				// True stores TopToBottom and false stores LeftToRight, under a key looked up
				// separately from the one the getter reads.
				if (value)
				{
					this.AddLayoutRule(global::StringDecoder.Lookup(36006), SimpleOrientation.TopToBottom);
				}
				else this.AddLayoutRule(global::StringDecoder.Lookup(36006), SimpleOrientation.LeftToRight);
			}
		}

		/// <summary>
		/// Returns whatever was last assigned for the downward direction, as an ArrayList, string
		/// array or single string. It returns null when nothing is stored or the stored value is
		/// any other type.
		/// </summary>
		public object DownOriented
		{
			get
			{
				object rule;

				if(GetLayoutRule(OrderDirection.Downward, out rule))
				{
					if (rule is System.Collections.ArrayList)
					{
						// The rule is an ArrayList with the types for which this rule is valid.
						return (System.Collections.ArrayList)rule;
					}
					else if (rule is string[])
					{
						// The rule is an array with the types for which this rule is valid.
						return (string[])rule;
					}
					else if (rule is string)
					{
						// The rule is a string with the type for which this rule is valid.
						return (string)rule;
					}
					else return null;
				}
				else 
				{
					// There is no rule for this direction
					return null;
				}
			}

			set
			{ 
				// The assigned value is stored under the direction first, so the getter returns it
				// unchanged. This happens even when the value is null or of a type the branches
				// below ignore.
				this.AddLayoutRule(OrderDirection.Downward, value);
				object stored;
				directionTypes = GetLayoutRule(global::StringDecoder.Lookup(35971), out stored) && stored is System.Collections.ArrayList ? (System.Collections.ArrayList)stored : new System.Collections.ArrayList();

				if (value is string)
				{
					object lRule;

					// Picks up the types already listed for this direction, so repeated
					// assignments add to the list rather than replace it. The cast throws if the
					// stored value is not an ArrayList.
					if(GetLayoutRule(global::StringDecoder.Lookup(35971), out lRule))
					{
						directionTypes = (System.Collections.ArrayList)lRule;
					}
				
					// Maps the type back to its direction, so the direction can be found from a
					// node type.
					this.AddLayoutRule(value, OrderDirection.Downward);

					// Skips duplicates: assigning the same type twice leaves it in the list once.
					if(!directionTypes.Contains(value))
					{
						directionTypes.Add(value);
					}
				}
				else if (value is string[])
				{
					string[] types = (string[])value;
					object lRule;

					if(GetLayoutRule(global::StringDecoder.Lookup(35971), out lRule))
					{
						directionTypes = (System.Collections.ArrayList)lRule;
					}
				
					// An empty array adds nothing, but the list is still written back below.
					for(int i=0; i<types.Length; i++)
					{
						this.AddLayoutRule(types[i], OrderDirection.Downward);

						if(!directionTypes.Contains(types[i]))
						{
							directionTypes.Add(types[i]);
						}
					}
				}
				else if(value is System.Collections.ArrayList)
				{
					System.Collections.ArrayList types = (System.Collections.ArrayList)value;
					object lRule;
				
					if(GetLayoutRule(global::StringDecoder.Lookup(35971), out lRule))
					{
						directionTypes = (System.Collections.ArrayList)lRule;
					}
				
					// Elements are used as keys as they are, without checking that they are
					// strings.
					for(int i=0; i<types.Count; i++)
					{
						this.AddLayoutRule(types[i], OrderDirection.Downward);
					
						if(!directionTypes.Contains(types[i]))
						{
							directionTypes.Add(types[i]);
						}
					}
				}
				// Runs for every assigned value, including null and unhandled types, so the list
				// key is always rewritten with the current working list.
				this.AddLayoutRule(global::StringDecoder.Lookup(35971), directionTypes);	
		}
		}

		/// <summary>
		/// Same rules as DownOriented, for the leftward direction and its own list key.
		/// </summary>
		public object LeftOriented
		{
			get
			{
				object rule;

				if(GetLayoutRule(OrderDirection.Leftward, out rule))
				{
					if (rule is System.Collections.ArrayList)
					{
						// The rule is an ArrayList with the types for which this rule is valid.
						return (System.Collections.ArrayList)rule;
					}
					else if (rule is string[])
					{
						// The rule is an array with the types for which this rule is valid.
						return (string[])rule;
					}
					else if (rule is string)
					{
						// The rule is a string with the type for which this rule is valid.
						return (string)rule;
					}
					else return null;
				}
				else 
				{
					// There is no rule for this direction
					return null;
				}
			}

			set
			{ 
				// Stored first, so LeftOriented returns exactly the assigned value.
				this.AddLayoutRule(OrderDirection.Leftward, value);
				object stored;
				directionTypes = GetLayoutRule(global::StringDecoder.Lookup(35854), out stored) && stored is System.Collections.ArrayList ? (System.Collections.ArrayList)stored : new System.Collections.ArrayList();

				if (value is string)
				{
					object lRule;

					// Reloads the leftward list so earlier leftward types are kept. The cast
					// throws on a non-ArrayList value.
					if(GetLayoutRule(global::StringDecoder.Lookup(35854), out lRule))
					{
						directionTypes = (System.Collections.ArrayList)lRule;
					}
				
					this.AddLayoutRule(value, OrderDirection.Leftward);

					if(!directionTypes.Contains(value))
					{
						directionTypes.Add(value);
					}
				}
				else if (value is string[])
				{
					string[] types = (string[])value;
					object lRule;

					if(GetLayoutRule(global::StringDecoder.Lookup(35854), out lRule))
					{
						directionTypes = (System.Collections.ArrayList)lRule;
					}
				
					for(int i=0; i<types.Length; i++)
					{
						this.AddLayoutRule(types[i], OrderDirection.Leftward);

						if(!directionTypes.Contains(types[i]))
						{
							directionTypes.Add(types[i]);
						}
					}
				}
				else if(value is System.Collections.ArrayList)
				{
					System.Collections.ArrayList types = (System.Collections.ArrayList)value;
					object lRule;
				
					if(GetLayoutRule(global::StringDecoder.Lookup(35854), out lRule))
					{
						directionTypes = (System.Collections.ArrayList)lRule;
					}
				
					for(int i=0; i<types.Count; i++)
					{
						this.AddLayoutRule(types[i], OrderDirection.Leftward);
					
						if(!directionTypes.Contains(types[i]))
						{
							directionTypes.Add(types[i]);
						}
					}
				}
				this.AddLayoutRule(global::StringDecoder.Lookup(35854), directionTypes);	
			}
		}

		/// <summary>
		/// Same rules as DownOriented, for the rightward direction and its own list key.
		/// </summary>
		public object RightOriented
		{
			get
			{
				object rule;

				if(GetLayoutRule(OrderDirection.Rightward, out rule))
				{
					if (rule is System.Collections.ArrayList)
					{
						// The rule is an ArrayList with the types for which this rule is valid.
						return (System.Collections.ArrayList)rule;
					}
					else if (rule is string[])
					{
						// The rule is an array with the types for which this rule is valid.
						return (string[])rule;
					}
					else if (rule is string)
					{
						// The rule is a string with the type for which this rule is valid.
						return (string)rule;
					}
					else return null;
				}
				else 
				{
					// There is no rule for this direction
					return null;
				}
			}

			set
			{ 
				this.AddLayoutRule(OrderDirection.Rightward, value);
				object stored;
				directionTypes = GetLayoutRule(global::StringDecoder.Lookup(36262), out stored) && stored is System.Collections.ArrayList ? (System.Collections.ArrayList)stored : new System.Collections.ArrayList();

				if (value is string)
				{
					object lRule;

					// Reloads the rightward list so earlier rightward types are kept. The cast
					// throws on a non-ArrayList value.
					if(GetLayoutRule(global::StringDecoder.Lookup(36262), out lRule))
					{
						directionTypes = (System.Collections.ArrayList)lRule;
					}
				
					this.AddLayoutRule(value, OrderDirection.Rightward);

					if(!directionTypes.Contains(value))
					{
						directionTypes.Add(value);
					}
				}
				else if (value is string[])
				{
					string[] types = (string[])value;
					object lRule;

					if(GetLayoutRule(global::StringDecoder.Lookup(36262), out lRule))
					{
						directionTypes = (System.Collections.ArrayList)lRule;
					}
				
					for(int i=0; i<types.Length; i++)
					{
						this.AddLayoutRule(types[i], OrderDirection.Rightward);

						if(!directionTypes.Contains(types[i]))
						{
							directionTypes.Add(types[i]);
						}
					}
				}
				else if(value is System.Collections.ArrayList)
				{
					System.Collections.ArrayList types = (System.Collections.ArrayList)value;
					object lRule;
				
					if(GetLayoutRule(global::StringDecoder.Lookup(36262), out lRule))
					{
						directionTypes = (System.Collections.ArrayList)lRule;
					}
				
					for(int i=0; i<types.Count; i++)
					{
						this.AddLayoutRule(types[i], OrderDirection.Rightward);
					
						if(!directionTypes.Contains(types[i]))
						{
							directionTypes.Add(types[i]);
						}
					}
				}
				this.AddLayoutRule(global::StringDecoder.Lookup(36262), directionTypes);	
			}
		}

		/// <summary>
		/// Same rules as DownOriented, for the upward direction and its own list key.
		/// </summary>
		public object UpOriented
		{
			get
			{
				object rule;

				if(GetLayoutRule(OrderDirection.Upward, out rule))
				{
					if (rule is System.Collections.ArrayList)
					{
						// The rule is an ArrayList with the types for which this rule is valid.
						return (System.Collections.ArrayList)rule;
					}
					else if (rule is string[])
					{
						// The rule is an array with the types for which this rule is valid.
						return (string[])rule;
					}
					else if (rule is string)
					{
						// The rule is a string with the type for which this rule is valid.
						return (string)rule;
					}
					else return null;
				}
				else 
				{
					// There is no rule for this direction
					return null;
				}
			}

			set
			{ 
				this.AddLayoutRule(OrderDirection.Upward, value);
				object stored;
				directionTypes = GetLayoutRule(global::StringDecoder.Lookup(36168), out stored) && stored is System.Collections.ArrayList ? (System.Collections.ArrayList)stored : new System.Collections.ArrayList();

				if (value is string)
				{
					object lRule;

					// Reloads the upward list so earlier upward types are kept. The cast throws on
					// a non-ArrayList value.
					if(GetLayoutRule(global::StringDecoder.Lookup(36168), out lRule))
					{
						directionTypes = (System.Collections.ArrayList)lRule;
					}
				
					this.AddLayoutRule(value, OrderDirection.Upward);

					if(!directionTypes.Contains(value))
					{
						directionTypes.Add(value);
					}
				}
				else if (value is string[])
				{
					string[] types = (string[])value;
					object lRule;

					if(GetLayoutRule(global::StringDecoder.Lookup(36168), out lRule))
					{
						directionTypes = (System.Collections.ArrayList)lRule;
					}
				
					for(int i=0; i<types.Length; i++)
					{
						this.AddLayoutRule(types[i], OrderDirection.Upward);

						if(!directionTypes.Contains(types[i]))
						{
							directionTypes.Add(types[i]);
						}
					}
				}
				else if(value is System.Collections.ArrayList)
				{
					System.Collections.ArrayList types = (System.Collections.ArrayList)value;
					object lRule;
				
					if(GetLayoutRule(global::StringDecoder.Lookup(36168), out lRule))
					{
						directionTypes = (System.Collections.ArrayList)lRule;
					}
				
					for(int i=0; i<types.Count; i++)
					{
						this.AddLayoutRule(types[i], OrderDirection.Upward);
					
						if(!directionTypes.Contains(types[i]))
						{
							directionTypes.Add(types[i]);
						}
					}
				}
				this.AddLayoutRule(global::StringDecoder.Lookup(36168), directionTypes);	
			}
		}
	}
}
