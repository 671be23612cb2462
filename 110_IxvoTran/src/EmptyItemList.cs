/*
 * A single shared list of ViewElement that is always empty. Lookups report nothing found, and
 * enumeration hands out the shared empty enumerator. Every member that would add or remove an
 * element throws NotSupportedException.
 */
using System.Collections;
using System.Collections.Generic;

internal class EmptyItemList : IList<ViewElement>
{
    /// <summary>
    /// Created on the first call to GetInstance and reused on every later call.
    /// </summary>
    private static EmptyItemList instance;


    /// <summary>
    /// Private, so GetInstance is the only way to obtain the list.
    /// </summary>
    private EmptyItemList()
    {
    }

    public static EmptyItemList GetInstance()
    {
        if (instance == null)
            instance = new EmptyItemList();
        return instance;
    }


    #region IList<ViewElement> Members

    public void RemoveAt(int _)
    {
        // Removal is refused like every other change, because the single instance is shared and
        // must stay empty for all its users.
        throw new System.NotSupportedException(StringResources.GetString(12270));
    }

    public void Insert(int _, ViewElement Item)
    {
        throw new System.NotSupportedException(StringResources.GetString(12210));
    }

    public bool Remove(ViewElement Item)
    {
        throw new System.NotSupportedException(StringResources.GetString(12120));
    }

    /// <summary>
    /// Nothing is ever stored, so no element is found; IndexOf returns -1 for the same reason.
    /// </summary>
    public bool Contains(ViewElement Item)
    {
        return false;
    }

    public void Clear()
    {
        throw new System.NotSupportedException(StringResources.GetString(12158));
    }

    public int IndexOf(ViewElement Item)
    {
        return -1;
    }

    public void Add(ViewElement Item)
    {
        throw new System.NotSupportedException(StringResources.GetString(12058));
    }

    /// <summary>
    /// With zero elements there is nothing to copy, so the target array is left untouched.
    /// </summary>
    public void CopyTo(ViewElement[] array, int arrayIndex)
    {
    }

    IEnumerator<ViewElement> IEnumerable<ViewElement>.GetEnumerator()
    {
        return EmptyEnumerator.GetInstance();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return EmptyEnumerator.GetInstance();
    }

    public int Count
    {
        get { return 0; }
    }

    public ViewElement this[int index]
    {
        // Any index returns null instead of throwing, and the setter discards the value, so Count
        // stays 0.
        get
        {
            return null;
        }
        set
        {
        }
    }

    #endregion

    #region ICollection<ViewElement> Members

    public bool IsReadOnly
    {
        get { return true; }
    }

    #endregion
}
