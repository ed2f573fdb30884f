/*
 * Keeps the items in a list as an array-based binary heap with the highest-comparing item at slot
 * 0. Each item carries its own HeapIndex, which Swap keeps equal to its list slot, so Contains and
 * UpdateItem find an item without searching. Add and UpdateItem sift an item up, and RemoveFirst
 * sifts the moved last item down.
 */
using System.Collections.Generic;

/// <summary>
/// Binary heap whose first item is the one that compares highest; each item keeps its own slot.
/// </summary>
public class Heap<T> where T : IHeapItem<T>
{
    List<T> items = new List<T>();

    public int Count
    {
        get
        {
            return items.Count;
        }
    }

    public void Add(T item)
    {
        // Set before the add, so it equals the slot the item gets at the end of the list.
        item.HeapIndex = items.Count;
        items.Add(item);
        SortUp(item);
    }

    public T RemoveFirst()
    {
        // Needs at least one item, because on an empty list items[0] throws.
        T firstItem = items[0];
        T lastItem = items[items.Count - 1];
        items.RemoveAt(items.Count - 1);
        // When the only item was taken out, there is nothing left to move.
        if (items.Count > 0)
        {
            items[0] = lastItem;
            lastItem.HeapIndex = 0;
            SortDown(lastItem);
        }
        return firstItem;
    }

    /// <summary>
    /// Only sifts up, so it is meant for an item that now compares higher; an item that dropped
    /// stays where it is.
    /// </summary>
    public void UpdateItem(T item)
    {
        SortUp(item);
    }

    public bool Contains(T item)
    {
        return item.HeapIndex >= 0 && item.HeapIndex < items.Count && Equals(items[item.HeapIndex], item);
    }

    void SortDown(T item)
    {
        while (true)
        {
            // The children of slot i are 2i+1 and 2i+2, so slot 1 has children 3 and 4.
            int childIndexLeft = item.HeapIndex * 2 + 1;
            int childIndexRight = item.HeapIndex * 2 + 2;
            if (childIndexLeft >= items.Count)
            {
                return;
            }
            int swapIndex = childIndexLeft;
            // Takes the higher child, so the parent ends up above both children.
            if (childIndexRight < items.Count && items[childIndexLeft].CompareTo(items[childIndexRight]) < 0)
            {
                swapIndex = childIndexRight;
            }
            if (item.CompareTo(items[swapIndex]) < 0)
            {
                Swap(item, items[swapIndex]);
            }
            else
            {
                return;
            }
        }
    }

    void SortUp(T item)
    {
        while (item.HeapIndex > 0)
        {
            // Integer division gives the parent at (i-1)/2, so slots 3 and 4 both give 1.
            T parentItem = items[(item.HeapIndex - 1) / 2];
            if (item.CompareTo(parentItem) > 0)
            {
                Swap(item, parentItem);
            }
            else
            {
                break;
            }
        }
    }

    void Swap(T itemA, T itemB)
    {
        items[itemA.HeapIndex] = itemB;
        items[itemB.HeapIndex] = itemA;
        int itemAIndex = itemA.HeapIndex;
        itemA.HeapIndex = itemB.HeapIndex;
        itemB.HeapIndex = itemAIndex;
    }
}
