using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Diagramming;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Rules to be followed while laying out the graph represented
    /// by some instance of the <see cref="Graph"/> class.
    /// </summary>
    /// <remarks>
    /// <para>A LayoutRules object can be used when a <see cref="IxvoTran.Graphs.Layout"/> algorithm layouts a graph.
    /// It can also be used within the <see cref="IxvoTran.Graphs.CustomLayoutEventHandler"/> delegate when
    /// such delegate is implemented.</para>
    /// <para>The LayoutRule instance can hold custom layout data that will be used by the layout algorithm.
    /// The data are represented as pairs: key and value.</para>
    /// <para>The key is used as an identifier of a rule. Used for example in LayeredLayout
    /// algorithm, where the FromSketch rule holds SketchMode value.</para>
    /// <para>Developers can specify custom keys and values for their custom layout algorithms, or
    /// to override some of the predefined, demonstrated behaviors.</para>
    /// <para>For more details about the predefined rule keys please check the appropriate documentation
    /// for each layout algorithm.</para>
    /// <para>For very short examples of predefined rules and rule creations please check the Examples
    /// chapter.</para>
    /// </remarks>
    public class LayoutRules
    {
        //The key of the dictionary is represented as a pair of objects.
        //The pair can contain the same object twice.
        internal Hashtable _layoutRules;
        /// <summary>
        /// Initializes a new instance of the <see cref="IxvoTran.Layout.LayoutRules"/> class.
        /// </summary>
        /// <remarks>
        /// <para>This is the default constructor for the <see cref="IxvoTran.Layout.LayoutRules"/> class initializing
        /// an empty instance.</para>
        /// </remarks>
        public LayoutRules()
        {
            // The field is never set before the constructor runs, so this check always creates a
            // new table.
            if (_layoutRules == null)
                _layoutRules = new Hashtable();
        }

        /// <summary>
        /// Gets the rule for the given key.
        /// </summary>
        /// <remarks>
        /// <para>This method looks for the predefined rule with the given key. If the rule is found it
        /// returns true with the corresponding value, otherwise returns false.</para>
        /// <para>If you are developing a custom layout algorithm, or you want to control
        /// predefined behavior, this method should be considered.</para>
        /// </remarks>
        /// <param name="Key">Instance representing the used key to the rule.</param>
        /// <param name="Value">The output value that corresponds to the given key.</param>
        /// <returns>Returns true when the rule was found with the corresponding value. Otherwise returns false.</returns>
        /// <include file='include.xml' path='docs/members/LayoutRules/method[@name="GetLayoutRule(Object,Object)"]/*'/>        
        public virtual bool GetLayoutRule(
            object Key,
            out object Value)
        {

            // A stored null value still counts as found and returns true; callers must check the
            // return value, not whether Value is null.
            if (!_layoutRules.ContainsKey(Key))
            {
                Value = null;
                return false;
            }
            else
            {
                Value = _layoutRules[Key];
                return true;
            }
        }
        /// <summary>
        /// Adds a rule for the given key.
        /// </summary>
        /// <remarks>
        /// <para>This method allows users to define their own additional rules that will be
        /// analyzed by the used layout algorithm. If the rule is already defined the old value
        /// is overridden with the new value. The method return true if the new rule was successfully
        /// set, otherwise returns false.</para>
        /// <para>Be carefull using this method, since the same dictionary is used for the predefined
        /// rules. Some of the predefined rules are specified by an instance keys.</para>
        /// <para>For more details about the predefined rule keys please check the appropriate
        /// documentation for each layout algorithm.</para>
        /// <para>For a short example of how to use this method check the Examples chapter.</para>
        /// </remarks>
        /// <param name="Key">Instance representing the key to the new rule.</param>
        /// <param name="Value">Instance representing the value to the new rule.</param>
        /// <include file='include.xml' path='docs/members/LayoutRules/method[@name="AddLayoutRule(Object,Object)"]/*'/>        
        public bool AddLayoutRule(
            object Key,
            object Value)
        {

            // Duplicates overwrite the old value, so this always returns true on this path.
            if (_layoutRules.ContainsKey(Key))
                return SetLayoutRule(Key, Value);
            else
            {
                _layoutRules.Add(Key, Value);
                return true;
            }
        }

        /// <summary>
        /// Adds a rule for the given pair because object.
        /// </summary>
        /// <remarks>
        /// <para>This method allows users to define their own additional rules that will be
        /// analyzed by the used layout algorithm. The base of the rules is a dictionary based on certain key(pair).
        /// The pair is composed of two objects, each of type object.</para>
        /// <para>This method allows you to specify the two objects and the value that the set rule holds.
        /// The method return true if the new rule was successfully set, otherwise returns false.</para>
        /// <para>Be carefull using this method since you can rewrite some of the predefined rules.</para>
        /// <para>For more details about the predefined rule keys please check the appropriate documentation
        /// for each layout algorithm.</para>
        /// <para>For a short example of how to use this method check the Examples chapter.</para>
        /// </remarks>
        /// <param name="Object1">The first object which is a part of the key.</param>
        /// <param name="Object2">The second object which is a part of the key.</param>
        /// <param name="Value">The value which the new rule will have.</param>
        /// <include file='include.xml' path='docs/members/LayoutRules/method[@name="AddLayoutRule(Object,Object,Object)"]/*'/>        
        public bool AddLayoutRule(
            object Object1,
            object Object2,
            object Value
            )
        {

            // Pair keys only match an existing rule if Pair has value equality; two Pairs built
            // from the same objects must compare equal for a lookup to succeed.
            object key = BuildKey(Object1, Object2);

            return AddLayoutRule(key, Value);

        }
        /// <summary>
        /// Builds the key from the specified pair of objects.
        /// </summary>
        /// <param name="obj1">The first object which is a part of the key.</param>
        /// <param name="obj2">The second object which is a part of the key.</param>
        /// <returns>The key which is composed from the specified objects.</returns> 
        public object BuildKey(object obj1, object obj2)
        {
            return new Pair(obj1, obj2);
        }
        /// <summary>
        /// Returns false for a missing key; it never adds a rule.
        /// </summary>
        private bool SetLayoutRule(
           object Key,
           object Value)
        {

            if (!_layoutRules.ContainsKey(Key))
                return false;
            else
            {
                _layoutRules[Key] = Value;
                return true;
            }
        }
        /// <summary>
        /// Checks if the given keys are defined in the dictionary.
        /// </summary>
        /// <remarks>
        /// <para>This method is used, for example, if the user want to return an error specifying that
        /// a rule isn't set when something expected to happen in the layout algorithm doesn't.</para>
        /// <para>The keys of the given list must be of any "simple object" like int, double, bool etc.
        /// Pair is the only custom created object that is allowed to be set as an additional
        /// key element, and this is done in the <see cref="BuildKey"/> method. This is the reason
        /// nodes are not permited as the keys.</para>
        /// </remarks>
        /// <param name="KeyList">Collection holding all the keys used by certain layout algorithm.</param>
        /// <returns>Returns true if all the given keys were found in the dictionary, otherwise returns false.</returns>
        /// <include file='include.xml' path='docs/members/LayoutRules/method[@name="ValidateRules(ICollection)"]/*'/>
        public bool ValidateRules(System.Collections.ICollection KeyList)
        {

            // A copy is taken so that matched keys can be removed, and each stored string key
            // satisfies at most one requested string key.
            bool retVal = true;
            object dummyVal;
            Hashtable values = new Hashtable(_layoutRules);

            foreach (object item in KeyList)
            {
                if (!retVal)
                {
                    break;
                }
                // An exact match is looked up in the full table, not in the copy, so an exact key
                // can also satisfy a duplicate request.
                if (!GetLayoutRule(item, out dummyVal))
                {
                    retVal = false;
                    // For a string key with no exact match, any stored string key that contains it
                    // as a substring counts, e.g. "Layer" matches "LayerDistance".
                    if (item is string)
                    {
                        string str;
                        int indxDummy;

                        foreach (object objKey in values.Keys)
                        {
                            if (objKey is string)
                            {
                                str = (string)objKey;
                                if (Contain(str, (string)item, out indxDummy))//true if all the letters appear in both strings
                                {
                                    retVal = true;
                                    values.Remove(objKey);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A missing key that is not a string fails at once with no fallback
                        // search.
                        break;
                    }
                }
                else
                    values.Remove(item);
            }
            return retVal;
        }

        /// <summary>
        /// Checks if the string that is to be searched for contain all the letters is the given,
        /// pattern string.
        /// </summary>
        /// <param name="strCntn">String to be searched.</param>
        /// <param name="str">string with all the letters to be found in the search-string.</param>
        /// <param name="indx">Index of the searc-string at which all the leters appear.</param>
        /// <returns>Returns true if the pattern-string is contained in the search-string, otherwise
        /// returns false.</returns>
        internal bool Contain(string strCntn, string str, out int indx)
        {
            indx = 0;
            bool indc = false;
            char[] temp = strCntn.ToCharArray();

            int indxRun = 0;
            // Tries every start position where the pattern still fits. An empty pattern matches at
            // index 0, and a pattern longer than the text never matches.
            for (int i = indxRun; i <= temp.Length - str.Length; i++)
            {
                if (Compare(temp, str, i))
                {
                    indc = true;
                    indx = i;
                    break;
                }
            }
            return indc;
        }

        /// <summary>
        /// Checks if the both string contain all the letters in the same order.
        /// </summary>
        /// <param name="strCntnArry">Char array represtenting a search-string.</param>
        /// <param name="str">Pattern-string to be searched for.</param>
        /// <param name="indxStrt">Index of the search-string at which to start looking for.</param>
        /// <returns>Returns true if the both string contained all the letters of the
        /// pattern-string in the same order with no characters in between, otherwise
        /// returns false.</returns>
        internal bool Compare(char[] strCntnArry, string str, int indxStrt)
        {
            // Returns false when the pattern would run past the end of the array; the check is
            // ordinal and case-sensitive.
            int indxEnd = indxStrt + str.Length;

            bool indc = true;
            if (strCntnArry.Length < indxEnd)
                indc = false;
            else
            {
                for (int i = indxStrt; i < indxEnd; i++)
                {
                    if (strCntnArry[i] != str[i - indxStrt])
                    {
                        indc = false;
                        break;
                    }
                }
            }
            return indc;
        }
    }
}
