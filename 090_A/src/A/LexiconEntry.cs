/*
 * Holds one entry's key, two integer ids, a cost and a value as plain settable properties with no
 * validation, so any value, including null strings, is accepted and stored as given.
 */
using System;
namespace A {
  internal class LexiconEntry {
    private string key;
    private Int32 leftId;
    private Int32 rightId;
    private Int32 cost;
    private string value;
    public LexiconEntry() {
    }
    public string Key {
      get {
        return key;
      }
      set {
        key = value;
      }
    }
    /// <summary>
    /// Lid reads and writes the leftId field and Rid reads and writes rightId; nothing here relates
    /// the two.
    /// </summary>
    public Int32 Lid {
      get {
        return leftId;
      }
      set {
        leftId = value;
      }
    }
    public Int32 Rid {
      get {
        return rightId;
      }
      set {
        rightId = value;
      }
    }
    public Int32 Cost {
      get {
        return cost;
      }
      set {
        cost = value;
      }
    }
    public string Value {
      get {
        return this.value;
      }
      set {
        this.value = value;
      }
    }
  }
}
