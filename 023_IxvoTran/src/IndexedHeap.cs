/// <summary>
/// Keeps integer edge ids in a one-based 3-ary min-heap keyed by a weights array held by reference,
/// so a caller can lower a weight and then call DecreaseKey to sift that edge up. Swap keeps the
/// positions array pointing at each edge's slot, and edge ids must lie in 0..capacity. Slot i has
/// parent (i+1)/3 and children 3i-1 to 3i+1: slot 1 has children 2, 3 and 4, and slot 5 has parent
/// 2.
/// </summary>
class IndexedHeap
{		
    private int count; // number of edges in heap
    private double[] weights; // array of edge weights
    private int[] heap; // the heap
    private int[] positions; // maps edges to elements in heap
	
    private int arity = 3; // arity of heap
	
    public IndexedHeap(int capacity, double[] edgeWeights)
	{
        weights = edgeWeights;
        count = 0;
        heap = new int[capacity + 2];
        positions = new int[capacity + 1];
		for (int i=0; i<=capacity; i++) {
			heap[i] = 0;
			positions[i] = 0;
		}
    }
	
    public bool IsEmpty()
	{
		return count == 0;
	}
	
    public void Insert(int edge)
	{
        heap[++count] = edge;
        positions[edge] = count;
        SiftUp(count);
    }
	
    // can only be called on non-empty queue
    public int Pop()
	{
		Swap(1, count);
		SiftDown(1, count-1);
        return heap[count--];
    }
	
    public void DecreaseKey(int edge)
	{
		SiftUp(positions[edge]);
	}
	
    // =========================================================
    private bool Less(int first, int second)
	{
        return weights[heap[first]] < weights[heap[second]];
    }
	
    private void Swap(int first, int second)
	{
        int temp = heap[first];
        heap[first] = heap[second];
        heap[second] = temp;

        positions[heap[first]] = first;
        positions[heap[second]] = second;
    }
	
    private void SiftUp(int index)
	{
		for (; (index>1) && Less(index, (index+arity-2)/arity); index=(index+arity-2)/arity) {
			Swap(index, (index+arity-2)/arity);
		}
    }
	
    private void SiftDown(int index, int last)
	{
		int child;
		while ((child = arity*(index-1)+2) <= last) {
			for (int other=child+1; other<child+arity && other<=last; other++) if (Less(other, child)) child = other;
			if (!Less(child, index))
				break;
			Swap(index, child);
			index = child;		
		}
    }
	
}
