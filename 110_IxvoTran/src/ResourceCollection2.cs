using System;
using System.Collections.Generic;
using IxvoTran.Scheduling;

class ResourceCollection2 : IEnumerable<Resource>
{
    private List<Resource> resources;

    public ResourceCollection2()
    {
        this.resources = new List<Resource>();
    }

    public ResourceCollection2(IEnumerable<Resource> resources)
    {
        // Copies the source, so later additions never change the sequence it came from.
        this.resources = new List<Resource>(resources);
    }

    /// <summary>
    /// Checks whether two lists of resources are equal.
    /// </summary>
    /// <param name="obj">A list of resource to compare to
    /// current list.</param>
    /// <returns>Returns true if both lists contain resources
    /// in the same order and the references to resources are
    /// equal.</returns>
    public override bool Equals(Object obj)
    {
        // Equal to another collection or to a Resource array holding the same references in the
        // same order.
        ResourceCollection2 rp = obj as ResourceCollection2;
        if (rp != null)
        {
            if (Length != rp.Length) return false;
            for (int i = 0; i < Length; i++)
            {
                // Compares with the != operator, which is reference comparison unless Resource
                // overloads it.
                if (resources[i] != rp.resources[i])
                    return false;
            }
            return true;
        }

        Resource[] array = obj as Resource[];
        if (array != null)
        {
            if (Length != array.Length) return false;
            for (int i = 0; i < Length; i++)
            {
                if (resources[i] != array[i])
                    return false;
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Calculates hashtable code for the lists of resources.
    /// </summary>
    /// <returns>Returns the combined value of the hash codes
    /// of all contained resources.</returns>
    public override int GetHashCode()
    {
        int hash = 0;
        foreach (Resource resource in resources)
        {
            // XOR ignores order, so equal lists hash the same. Reordered lists also collide, and a
            // duplicated resource cancels out. A null entry would throw here.
            hash ^= resource.GetHashCode();
        }
        return hash;
    }

    #region IEnumerable<Resource> Members

    public IEnumerator<Resource> GetEnumerator()
    {
        return resources.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return resources.GetEnumerator();
    }

    #endregion

    /// <summary>
    /// Creates a copy of the current list and adds a
    /// new resource to the copy.
    /// </summary>
    /// <param name="resource">The new resource to be added.</param>
    /// <returns>Returns a copy of the list with the
    /// new resource added.</returns>
    public ResourceCollection2 WithResource(Resource resource)
    {
        // WithResource leaves this instance unchanged, so it can be shared safely as a key.
        ResourceCollection2 rp =
            new ResourceCollection2(resources);
        rp.AddResource(resource);
        return rp;
    }

    /// <summary>
    /// Appends a resource to the list.
    /// </summary>
    /// <param name="resource">The resource to append.</param>
    public void AddResource(Resource resource)
    {
        resources.Add(resource);
    }

    /// <value>
    /// Gets the lists of appended resources as an
    /// array of references.
    /// </value>
    public Resource[] Resources
    {
        get
        {
            // Returns a fresh array on each call, so changes to it do not reach the list.
            return resources.ToArray();
        }
    }

    /// <value>
    /// Gets the length of the list (number of resources).
    /// </value>
    public int Length
    {
        get
        {
            return resources.Count;
        }
    }
}
