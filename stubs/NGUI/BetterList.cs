// Stand-in for NGUI's BetterList: a list that is filled with Add and emptied from the end with Pop.
using System.Collections.Generic;

public class BetterList<T>
{
    List<T> items = new List<T>();

    public void Add(T item)
    {
        items.Add(item);
    }

    // Removes and returns the last item, or default(T) when the list is empty.
    public T Pop()
    {
        if (items.Count == 0) { return default(T); }
        int last = items.Count - 1;
        T item = items[last];
        items.RemoveAt(last);
        return item;
    }
}
