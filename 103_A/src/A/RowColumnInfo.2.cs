/*
 * Holds the settings for one row or column index and orders instances by that index; IsDefault is
 * true only while Title and Tag are null and both flags are false.
 */
using System;

namespace A {
  internal class RowColumnInfo : IComparable<RowColumnInfo> {
    private int index;
    private string title;
    private bool isCollapsed;
    private bool pageBreak;
    private object tag;

    public RowColumnInfo(int index) {
      this.Index = index;
    }

    /// <summary>
    /// Orders by Index alone, so two entries with the same index compare equal whatever their other
    /// settings. A null other throws NullReferenceException.
    /// </summary>
    public int CompareTo(RowColumnInfo other) {
      return this.Index.CompareTo(other.Index);
    }

    public int Index {
      get {
        return this.index;
      }
      set {
        this.index = value;
      }
    }

    public string Title {
      get {
        return this.title;
      }
      set {
        this.title = value;
      }
    }

    public bool IsCollapsed {
      get {
        return this.isCollapsed;
      }
      set {
        this.isCollapsed = value;
      }
    }

    public bool PageBreak {
      get {
        return this.pageBreak;
      }
      set {
        this.pageBreak = value;
      }
    }

    public object Tag {
      get {
        return this.tag;
      }
      set {
        this.tag = value;
      }
    }

    internal bool IsDefault {
      get {
        if (this.Title == null && !this.IsCollapsed && (!this.PageBreak)) {
          return this.Tag == null;
        }
        return false;
      }
    }
  }
}
